/*
 * Turns download errors from the school network service into modal screens, log entries and an
 * authorization event. A response code of 0 is handled as no internet. Any other error text is
 * parsed as JSON into WaveErrorData, and each error entry in it is dispatched by numeric code.
 * Unparseable text, or JSON without an errors array, ends in a generic error screen that shows the
 * code and the raw text.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild.School
{
    /// <summary>
    /// Handles Errors fired back from the School Network Service
    /// For references Wave 4XX / 5XX return the following error structure:
    /// https://api-type/:resource/:id: {
    ///"status": 400,
    ///  "errors": [{
    ///    "code": 21612,
    ///    "message": "Pseudonym contains unsupported characters",
    ///    "field": "pseudonym",
    ///    "validation": "pseudonym"
    ///  }]
    ///}
    /// </summary>
    public class SchoolErrorHandler : PRIBEVAN.ManagedBehaviour
    {
        /// <summary>
        /// Field names match the JSON keys in the summary above, which lets Json.NET fill them by
        /// name.
        /// </summary>
        private class WaveErrorData
        {
            public int status;
            public List<WaveErrorObject> errors;
        }
        
        private class WaveErrorObject
        {
            public long code;
            public string message;
            public string field;
            public string validation;
        }

        /// <summary>
        /// Listeners attached here get the server's message text when an authorization code or a
        /// missing connection is reported.
        /// </summary>
        public SchoolNetworkService.StringEvent OnAuthorizationFailure = new SchoolNetworkService.StringEvent();
        public SchoolNetworkService.StringEvent OnNoInternetAccess = new SchoolNetworkService.StringEvent();

        protected override void OnStart()
        {
            base.OnStart();
            
            Singleton<SchoolNetworkService>.Instance.OnDownloadDownloadError.AddListener(OnSchoolDownloadError);
        }

        /// <summary>
        /// Handles the errors thrown out by School Network Service's OnDownloadError
        /// </summary>
        /// <param name="url">The URL that was requested</param>
        /// <param name="responseCode">The Status Code returned from the Network Service</param>
        /// <param name="errorMessage">Error message - sometimes bespoke, sometimes system / unity generated</param>
        private void OnSchoolDownloadError(string url, long responseCode, string errorMessage)
        {
            // A code of 0 means no HTTP status came back, so no JSON body is attempted.
            if (responseCode == 0)
            {
                Singleton<ModalService>.Instance.ShowNoGenericInternetScreen(errorMessage);
                OnNoInternetAccess?.Invoke(errorMessage);
                return;
            }

            WaveErrorData errorResponse = null;

            // A body that is not valid JSON throws here and takes the generic unhandled-error
            // path.
            try
            {
                errorResponse = JsonConvert.DeserializeObject<WaveErrorData>(errorMessage);
            }
            catch (System.Exception)
            {
                PRIBEVAN.Log.Error("SchoolErrorHandler", "Unhandled error occurred, responseCode = " + responseCode + ", error is : " + errorMessage);
                Singleton<ModalService>.Instance.ShowGenericErrorScreen($"Unhandled error occurred ({responseCode}, {errorMessage})");
                return;
            }

            // Catches JSON that parses but has no errors array, and also a body that deserializes
            // to null.
            if (errorResponse?.errors == null)
            {
                PRIBEVAN.Log.Error("SchoolErrorHandler", "Unhandled error occurred, responseCode = " + responseCode + ", error is : " + errorMessage);
                Singleton<ModalService>.Instance.ShowGenericErrorScreen($"Unhandled error occurred ({responseCode}, {errorMessage})");
                return;
            }

            PRIBEVAN.Log.Error("SchoolErrorHandler", "Received the following errors following status code " + errorResponse.status);
            
            // Errors are handled one at a time, so a response with several entries can open
            // several modals or raise the event several times.
            foreach (var errorObject in errorResponse.errors)
            {
                HandleWaveErrorData(errorObject);    
            }
        }

        private void HandleWaveErrorData(WaveErrorObject errorObject)
        {
            PRIBEVAN.Log.Error("SchoolErrorHandler", "Code: " + errorObject.code + ", message : " + errorObject.message);

            // Codes 11100, 11200 and 11300 only raise OnAuthorizationFailure without a modal.
            // Codes 10000 and 21000 show a modal whose callback just logs. Every other code shows
            // a plain modal with the server message.
            switch (errorObject.code)
            {
                case 10000:
                    Singleton<ModalService>.Instance.ShowGenericErrorScreen(errorObject.message,
                        () => { Debug.Log("Should log player out"); });
                    break;

                case 11100:
                case 11200:
                case 11300:
                    OnAuthorizationFailure.Invoke(errorObject.message);
                    break;

                case 21000:
                    Singleton<ModalService>.Instance.ShowGenericErrorScreen(errorObject.message,
                        () => { Debug.Log("Should send player back to group select menu"); });
                    break;

                default:
                    Singleton<ModalService>.Instance.ShowGenericErrorScreen(errorObject.message);
                    break;
            }


        }
    }
}
