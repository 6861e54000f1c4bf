using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Serialization;
using Newtonsoft.Json.Bson;

namespace Lantaro.MyChild.School
{ // InitializeServices in LoadingChecker handles the startup so that it happens with the correct order to our other services
    public class SchoolNetworkService : Service<SchoolNetworkService>
    {
        #region ENUM/SIMPLE_CLASSES

        /// <summary>
        /// The order matches GetRequestURL; Chat is the only endpoint whose URL depends on the
        /// cached state.
        /// </summary>
        public enum RequestEndpoint
        {
            Login, SuperGroups, Groups, Comments, Message, Chat, Statistics
        };

        public class StringEvent : UnityEvent<string> { }
        public class SuperGroupEvent : UnityEvent<List<ApiSuperGroupResponse>> { }
        public class GroupEvent : UnityEvent<List<ApiGroupResponse>> { }
        public class CommentsEvent : UnityEvent<List<ApiCommentResponse>> { }
        public class PostedCommentEvent : UnityEvent<ApiCommentSubmitResponce> { }
        public class ChatEvent : UnityEvent<ApiChatResponse> { }
        public class PostedChatEvent : UnityEvent<ChatMessage> { }
        public class SchoolDownloadErrorEvent : UnityEvent<string, long, string> { }

        #endregion

        [SerializeField]
        AbstractNetworkHandler _networkHandler = null;

        [SerializeField]
        public SchoolErrorHandler errorHandler;

        public StringEvent OnAuthenticationSuccess = new StringEvent();
        public StringEvent OnAuthenticationFailure = new StringEvent();
        public SuperGroupEvent OnSuperGroupSuccess = new SuperGroupEvent();
        public GroupEvent OnGroupSuccess = new GroupEvent();
        [FormerlySerializedAs("OnCommentsSuccess")]
        public CommentsEvent OnCommentsDownloaded = new CommentsEvent();
        public PostedCommentEvent OnCommentSubmitted = new PostedCommentEvent();
        public ChatEvent OnChatDownloaded = new ChatEvent();
        public PostedChatEvent OnChatMessageSubmitted = new PostedChatEvent();
        /// <summary>
        /// Raised for every failed download unless the loader turned off the default error handler.
        /// </summary>
        public SchoolDownloadErrorEvent OnDownloadDownloadError = new SchoolDownloadErrorEvent();
        
        // local field member in case we accept a license request but not the data request initiated after a succesful authentication
        string _userLicenseCurrentlyAuthenticating = String.Empty;

        /// <summary>
        /// Only the property is defined here; this class never reads it.
        /// </summary>
        public bool IsRunningIOSWithoutCredentials { get; set; }

        /// <summary>
        /// Saved as Base64 BSON under STORED_DATA_KEY, so renaming a field loses that value from
        /// existing saves.
        /// </summary>
        class CachedSchoolNetworkHandlerData
        {
            public string License;
            public string Credentials;
            public DateTime CredentialsCreated;

            public int ChosenSuperGroupID;
            public string ChosenSuperGroupName;

            public int ChosenGroupID;
            public string ChosenGroupName;

            public string UserName;
        }

        CachedSchoolNetworkHandlerData _cachedNetworkData;
        
        // Key under which data is in the player's options file
        private const string STORED_DATA_KEY = "OUC_StoredSchoolData";
        /// <summary>
        /// Limits used by HasValidUserName and HasValidMessage; a value is valid when its length is
        /// at or under the limit.
        /// </summary>
        private const int SCHOOL_USERNAME_LENGHT_LIMIT = 100;
        private const int SCHOOL_MESSAGE_LENGHT_LIMIT = 255;

        public void DownloadError(string url, long responseCode, string error)
        {
            OnDownloadDownloadError?.Invoke(url, responseCode, error);
        }

        public string GetRequestURL(RequestEndpoint requestEndpoint)
        {
            switch (requestEndpoint)
            {
                case RequestEndpoint.Login      : return GetBaseURL() + "/login"; 
                case RequestEndpoint.SuperGroups: return GetBaseURL() + "/supergroups";
                case RequestEndpoint.Groups     : return GetBaseURL() + "/groups";
                case RequestEndpoint.Comments   : return GetBaseURL() + "/comments";
                case RequestEndpoint.Message    : return GetBaseURL() + "/comments/message"; 
                // Uses the cached group, so with no group chosen the path contains -1, or 0 after
                // a reset.
                case RequestEndpoint.Chat       : return GetBaseURL() + "/groups/" + _cachedNetworkData.ChosenGroupID + "/chat";
                case RequestEndpoint.Statistics : return GetBaseURL() + "/statistics";
                default                         : return null;
            }
        }

        public string GetBaseURL()
        {
            return _networkHandler.GetBaseURL();
        }

        public string GetUUID()
        {
            return _networkHandler.GetUUID();
        }


        /// <summary>
        /// Loading the stored data replaces the -1 defaults set here. The listener saves the
        /// credentials of every later login.
        /// </summary>
        protected override void OnSetup()
        {
            base.OnSetup();

            // -1 means no choice. StoreUserOptions treats -1 as "leave unchanged".
            _cachedNetworkData = new CachedSchoolNetworkHandlerData
            {
                ChosenSuperGroupID = -1,
                ChosenGroupID = -1
            };

            // If a save exists, it replaces the defaults above.
            LoadStoredDataIfAny();
            OnAuthenticationSuccess.AddListener(AuthenticationSuccess);
            PrintOutStoredData();

            // Runs last, so the handler already sees any restored credentials.
            _networkHandler.InitializeHandler();
        }

#region SAMPLE_OPERATIONS
        public void LoadPresetStoredData()
        {
        }
#endregion

        /// <summary>
        /// This is an alternative to cache data. The school's IDs (per client) might be set directly from a suitable place (for instance a text/control panel)
        /// so that this data do not have to be requested through the API later.
        /// Any user data set here will however not have the opportunity to be set through the API as the option already exists.
        /// </summary>
        public void StoreUserOptions(int superGroupID = -1, string superGroupName = "", int groupID = -1, string groupName = "", string userName = "")
        {
            // Each value is written only when it differs from its default, so this method cannot
            // clear a stored value.
            if (superGroupID != -1)
                _cachedNetworkData.ChosenSuperGroupID = superGroupID;

            if (!String.IsNullOrEmpty(superGroupName))
                _cachedNetworkData.ChosenSuperGroupName = superGroupName;

            if (groupID != -1)
                _cachedNetworkData.ChosenGroupID = groupID;

            if (!String.IsNullOrEmpty(groupName))
                _cachedNetworkData.ChosenGroupName = groupName;

            if (!String.IsNullOrEmpty(userName))
                _cachedNetworkData.UserName = userName;

            SaveStoredData();
        }

        /// <summary>
        /// Determine whether the session has any cached credential data. Used to determine whether we want to create a cached session at all, or 
        /// always request it from the service.
        /// </summary>
        /// <returns>True if we have stored credential data</returns>
        public bool HasCachedCredentials()
        {
            return !String.IsNullOrEmpty(_cachedNetworkData.Credentials);
        }

        /// <summary>
        /// Is there a cached license?
        /// </summary>
        public bool HasCachedLicense()
        {
            return !String.IsNullOrEmpty(_cachedNetworkData.License);
        }

        /// <summary>
        /// Get cached license
        /// </summary>
        public string GetCachedLicense()
        {
            return _cachedNetworkData.License;
        }

        /// <summary>
        /// Is there cached user details? This is used to decide whether a details request is needed before updating score post chapter.
        /// </summary>
        public bool HasCachedUserDetails()
        {
            bool hasCredentials = !String.IsNullOrEmpty(_cachedNetworkData.Credentials);
            // Unset IDs are -1 after OnSetup, or 0 after a reset or from older saves.
            bool hasChosenSuperGroupID = _cachedNetworkData.ChosenSuperGroupID != 0 && _cachedNetworkData.ChosenSuperGroupID != -1;
            bool hasChosenGroupID = _cachedNetworkData.ChosenGroupID != 0 && _cachedNetworkData.ChosenGroupID != -1;
            bool hasChosenUserName = !String.IsNullOrEmpty(_cachedNetworkData.UserName);

            return hasCredentials && hasChosenSuperGroupID && hasChosenGroupID && hasChosenUserName;
        }

        /// <summary>
        /// Is it within expected range of logging the user in normally or should they reauthenticate?
        /// </summary>
        public bool HasLoggedInWithinTimeLimit()
        {
            DateTime currentTime = DateTime.UtcNow;
            DateTime authenticationTime = _cachedNetworkData.CredentialsCreated;
            // MinValue means no successful login was ever recorded.
            if (authenticationTime == DateTime.MinValue)
                return false;

            // A stored time later than the current date, for example after the device clock was
            // set back, forces a new login.
            if (currentTime.Date < authenticationTime.Date)
                return false;

            // Example: credentials from 10 days ago give 10 <= 30, so no new login is needed; 31
            // days ago fails.
            return (currentTime - authenticationTime).TotalDays <= 30; // server default is 30 days
        }

        /// <summary>
        /// Used to automatically store user credentials if a authentication request has been successful.
        /// Also store the license, as this is the most convenient place to do so.
        /// </summary>
        /// <param name="credentials">The Basic Auth credentials received upon successful authentication</param>
        public void AuthenticationSuccess(string credentials)
        {
            _cachedNetworkData.Credentials = credentials;
            _cachedNetworkData.CredentialsCreated = DateTime.UtcNow;

            // Stored only when the login went through RequestAuthentication; otherwise the
            // previous licence is kept.
            if (!String.IsNullOrEmpty(_userLicenseCurrentlyAuthenticating))
                _cachedNetworkData.License = _userLicenseCurrentlyAuthenticating;

            SaveStoredData();
            // Cleared so a later success without a new request cannot store a stale licence.
            _userLicenseCurrentlyAuthenticating = String.Empty;
        }

        void ClearStoredData()
        {
            AppSettings.DeletePlayerKey(STORED_DATA_KEY);
        }

        public void ClearStoredDataAndResetCachedValues() {
            // Only memory is reset, with IDs at 0 rather than -1. Stored prefs stay until saved or
            // deleted.
            _cachedNetworkData = new CachedSchoolNetworkHandlerData();
        }

        void LoadStoredDataIfAny() {
            string cachedData = AppSettings.GetPlayerPref(STORED_DATA_KEY, "");
            if (string.IsNullOrEmpty(cachedData)) {
                return;
            }

            // Mirrors SaveStoredData: Base64 string, then BSON bytes, then the object. Bad data
            // throws here, during setup.
            using (var reader = new Newtonsoft.Json.Bson.BsonReader(new System.IO.MemoryStream(System.Convert.FromBase64String(cachedData)))) {
                var jsonSerializer = new Newtonsoft.Json.JsonSerializer();
                // The whole object is replaced, so fields missing from older saves get their type
                // defaults (IDs 0, not -1).
                _cachedNetworkData = jsonSerializer.Deserialize<CachedSchoolNetworkHandlerData>(reader);
            }
        }

        void PrintOutStoredData()
        {
        }
        public void SaveStoredData() {
            if (_cachedNetworkData == null) {
                _cachedNetworkData = new CachedSchoolNetworkHandlerData();
            }
            
            var stream = new System.IO.MemoryStream();
            string input;
            // The writer must be disposed before ToArray so that all BSON bytes are flushed.
            using (BsonWriter writer = new BsonWriter(stream)) {
                new JsonSerializer().Serialize(writer, _cachedNetworkData);
            }
            input = System.Convert.ToBase64String(stream.ToArray());

            AppSettings.SetPlayerPref(STORED_DATA_KEY, input);
        }

        /// <summary>
        /// Request authentication with the service
        /// </summary>
        public void RequestAuthentication(string userLicense)
        {
            // Kept until AuthenticationSuccess runs, so a new login request replaces the pending
            // licence.
            _userLicenseCurrentlyAuthenticating = userLicense;
            _networkHandler.RequestAuthentication(userLicense);
        }

        /// <summary>
        /// Request super group ids from service
        /// </summary>
        public void RequestSupergroups(bool withGroups = false) {

            _networkHandler.RequestSuperGroupIDs(withGroups);
        }

        /// <summary>
        /// Request super group ids from service with force, meaning no cache is in use
        /// </summary>
        public void ForceRequestSupergroups(bool withGroups = false)
        {
            // The second argument turns off the handler's cache use.
            _networkHandler.RequestSuperGroupIDs(withGroups, false);
        }

        /// <summary>
        /// Request groups from service
        /// </summary>
        public void RequestGroups()
        {
            RequestGroups(_cachedNetworkData.ChosenSuperGroupID);
        }

        /// <summary>
        /// Request groups from sevice
        /// </summary>
        /// <param name="superGroupID">Get group from specified supergroup ID</param>
        public void RequestGroups(int superGroupID)
        {
            _networkHandler.RequestGroupIDs(superGroupID);
        }

        /// <summary>
        /// Request comments from service
        /// </summary>
        public void RequestComments()
        {
            _networkHandler.RequestComments(_cachedNetworkData.ChosenGroupID);
        }
        
        /// <summary>
        /// Submit comment to groub
        /// </summary>
        public void SubmitCommentsMessage(int commentID, string message)
        {
            _networkHandler.SubmitCommentMessage(message, _cachedNetworkData.UserName, commentID, _cachedNetworkData.ChosenGroupID);
        }

        /// <summary>
        /// Request chat from service
        /// </summary>
        public void RequestChat(ApiGetChatMessageRequest.ChatOrder order = ApiGetChatMessageRequest.ChatOrder.DESC, int pageAfter = 0, int pageBefore = 0)
        {
            _networkHandler.RequestChat(order, pageAfter, pageBefore);
        }

        public void SubmitChat(string message)
        {
            _networkHandler.SubmitChat(message, _cachedNetworkData.UserName);
        }

        /// <summary>
        /// Submit statistics to service
        /// </summary>
        public void SubmitStatistics(int chapter, Dictionary<string, bool> statistic)
        {
            _networkHandler.SubmitStatistics(chapter, _cachedNetworkData.ChosenGroupID, statistic);
        }

        /// <summary>
        /// Get the currently used credentials (if any).
        /// </summary>
        public string GetCachedCredentials()
        {
            return _cachedNetworkData.Credentials;
        }

        /// <summary>
        /// Get cached username
        /// </summary>
        public string GetCachedUsername()
        {
            return _cachedNetworkData.UserName;
        }

        /// <summary>
        /// Get cached supergroup id
        /// </summary>
        public int GetCachedSupergroup()
        {
            return _cachedNetworkData.ChosenSuperGroupID;
        }

        /// <summary>
        /// Get cached group id
        /// </summary>
        public int GetCachedGroup()
        {
            return _cachedNetworkData.ChosenGroupID;
        }


        /// <summary>
        /// Determine whether or not server will accept the message in question (for either chat or comment)
        /// </summary>
        public static bool HasValidMessage(string message) {
            // Both chat and comments use the 255-symbol limit. Null or empty is invalid.
            return StringMeetsRestrictedLength(message, SCHOOL_MESSAGE_LENGHT_LIMIT);
        }

        /// <summary>
        /// Determine whether or not server will accept the username in question
        /// </summary>
        public static bool HasValidUserName(string userName) {
            return StringMeetsRestrictedLength(userName, SCHOOL_USERNAME_LENGHT_LIMIT);
        }

        /// <summary>
        /// Utility for to determine if a string is under a restricted amount of symbols for the school service.
        /// </summary>
        private static bool StringMeetsRestrictedLength(string text, int length) {
            // An empty message or name is rejected before the length check.
            if (string.IsNullOrEmpty(text)) {
                return false;
            }

            return text.Length <= length;
        }

        /// <summary>
        /// An editor menu action; it runs ChapterSaving for each named chapter in turn.
        /// </summary>
        [ContextMenu("Create Dummy Chapter Saves")]
        void CreateDummyChapterSaves()
        {
            StartCoroutine(CreateDummyChapterSavesCoroutine());
        }

        IEnumerator CreateDummyChapterSavesCoroutine()
        {
            var chapters = GameRules<MyChildRules>.Get<Chapter>();
            foreach (Chapter chapter in chapters) {
                if (!string.IsNullOrEmpty(chapter.Name)) {
                    yield return Game.Find<SceneLoader>().ChapterSaving(chapter.Name);
                }
            }
        }
    }
}
