using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Lantaro.MyChild.School
{
    /// Needs to provide a handler to send all the requests we need for Supervisor statistics.
    public abstract class AbstractNetworkHandler : PRIBEVAN.ManagedBehaviour
    {
        /// <summary>
        /// Base for supervisor-server clients; subclasses perform the requests and keep state such
        /// as the chosen group.
        /// </summary>
        protected abstract string GetLogCategory { get; }

        public abstract void InitializeHandler(); // this should initialize links and get requests going.
        public abstract string GetBaseURL();
        public abstract string GetUUID();
        public abstract void RequestSuperGroupIDs(bool withGroups = false, bool force = false); // request all the schools.
        public abstract void RequestGroupIDs(int superGroupID, bool force = false); // request all the classes for a particular School
        public abstract string GetChosenGroupID(); //get the chosenGroupID for requesting other things
        public abstract UnityWebRequest GenerateLoginRequest();
        public abstract void RequestAuthentication(string userLicense); // this should initialize project id with toekn with authentication.
        /// <summary>
        /// Coroutine form of authentication, so a caller can yield until it is done.
        /// </summary>
        public abstract System.Collections.IEnumerator RequestAndWaitForAuthentication(string userLicense); // this should initialize project id with toekn with authentication.
        public abstract void RequestComments(int groupID); // this should request all questions.
        /// <summary>
        /// A page value of zero means that page bound is left out.
        /// </summary>
        public abstract void RequestChat(ApiGetChatMessageRequest.ChatOrder order, int pageAfter = 0, int pageBefore = 0); // this should request chat till certain data.
        public abstract void SubmitChat(string message, string createdBy); // this handles submitting chat from where we selected current groupID.
        public abstract void SubmitCommentMessage(string message, string createdBy, int commentID, int groupID); // this handles sending a comments from the device.
        public abstract void SubmitStatistics(int chapter, int groupID, Dictionary<string, bool> statistics); // submit Activity Result
    }
}
