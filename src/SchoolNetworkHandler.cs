/*
 * Implements the school network calls against the address from GetBaseURL. Each request method
 * builds a web request with WebRequestCreator, wraps it in a SchoolDataLoader and downloads it.
 * The success callback parses the response text into API types and raises the matching event on
 * the SchoolNetworkService singleton. Only the two authentication calls pass a failure callback.
 * Supergroup and group replies are also cached in _cachedGroups, keyed by supergroup id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild.School;
using UnityEngine;
using UnityEngine.Networking;

public class SchoolNetworkHandler : AbstractNetworkHandler
{
    private const string URL = "https://api.school-app.example/app/v1/";

    private List<ApiSuperGroupResponse> _cachedSuperGroups;
    /// <summary>
    /// Maps a supergroup id to its groups. A supergroup reply that carries groups replaces the
    /// whole dictionary, while a group reply updates one entry.
    /// </summary>
    private Dictionary<int, List<ApiGroupResponse>> _cachedGroups;

    /// <summary>
    /// The setting SCHOOL_SERVER_URL points the game at the school server; it defaults to the
    /// local stand-in, so no run calls the address above.
    /// </summary>
    public override string GetBaseURL()
    {
        // The ?? operator falls back only when the variable is unset, and the variable is read
        // again on every call.
        return Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL") ?? "http://127.0.0.1:5187/app/v1/";
    }

    protected override string GetLogCategory
    {
        get
        {
            return "SchoolNetworkHandler";
        }
    }

    public override void InitializeHandler()
    {
        InitPropertiesAndVariables();
    }

    /// <summary>
    /// Creates empty caches, so calling this again discards everything cached so far.
    /// </summary>
    private void InitPropertiesAndVariables()
    {
        _cachedSuperGroups = new List<ApiSuperGroupResponse>();
        _cachedGroups = new Dictionary<int, List<ApiGroupResponse>>();
    }

    public override string GetUUID()
    {
        // Unity's per-device identifier, sent as deviceID with the login requests below.
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public override void RequestSuperGroupIDs(bool withGroups = false, bool force = false)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiGetParamsRequest(SchoolNetworkService.RequestEndpoint.SuperGroups, new ApiSupergroupRequest() {
            withGroups = withGroups
        }));

        loader.Download(OnSuperGroupIDsSuccessful);
    }

    private void OnSuperGroupIDsSuccessful(string responseText)
    {
        var superGroups = ApiSuperGroupResponse.ParseData(responseText);

        // True if at least one supergroup came back with a non-empty groups list. For example, two
        // supergroups with empty lists give false and leave the cache untouched.
        bool superGroupsHaveTheirGroupsDownloaded = superGroups.Any(t => t.groups != null && t.groups.Count > 0);

        //Store supergroups and groups cached locally
        Singleton<SchoolNetworkService>.Instance.OnSuperGroupSuccess.Invoke(superGroups);

        if (superGroupsHaveTheirGroupsDownloaded)
        {
            // A fresh dictionary drops groups cached earlier for supergroups missing from this
            // reply.
            _cachedGroups = new Dictionary<int, List<ApiGroupResponse>>();

            foreach (var superGroup in superGroups)
            {
                // Add throws if a supergroup id repeats; a supergroup without groups is stored
                // with its null or empty list.
                _cachedGroups.Add(superGroup.id, superGroup.groups);
            }
        }
    }


    public override void RequestGroupIDs(int superGroupID, bool force = false)
    {
        // The reply is cached under the supergroup id read from the reply itself, not under
        // superGroupID.
        var request = WebRequestCreator.CreateApiGetParamsRequest(SchoolNetworkService.RequestEndpoint.Groups, new ApiGroupRequest() { supergroupID = superGroupID });

        var loader = new SchoolDataLoader(request);

        loader.Download(OnGroupIDsSuccessful);
    }

    private void OnGroupIDsSuccessful(string responseText)
    {
        var groups = ApiGroupResponse.ParseData(responseText);

        Singleton<SchoolNetworkService>.Instance.OnGroupSuccess.Invoke(groups);

        // Takes the supergroup id from the first group; an empty response leaves the cache as it is.
        if (!groups.Any())
            return;

        var superGroupID = groups.First().supergroupId;

        if (_cachedGroups == null)
            _cachedGroups = new Dictionary<int, List<ApiGroupResponse>>();

        // Assigning through the indexer, unlike Add above, overwrites an existing entry for the
        // same supergroup.
        _cachedGroups[superGroupID] = groups;
    }

    public override string GetChosenGroupID()
    {
        throw new NotImplementedException();
    }

    public override UnityWebRequest GenerateLoginRequest()
    {
        return null;
    }

    public override void SubmitChat(string message, string createdBy)
    {
        var loaderChatMessage = new SchoolDataLoader(WebRequestCreator.CreateApiPostRequest(SchoolNetworkService.RequestEndpoint.Chat, new ApiAddChatMessageRequest() { message = message, createdBy = createdBy }));

        loaderChatMessage.Download(OnSubmitChatSuccessful);
    }

    private void OnSubmitChatSuccessful(string responseText)
    {
        var chatMessage = ChatMessage.ParseData(responseText);

        Singleton<SchoolNetworkService>.Instance.OnChatMessageSubmitted.Invoke(chatMessage);
    }

    public override void RequestAuthentication(string userLicense)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiLoginRequest(new ApiLoginRequest() { userLicense = userLicense, deviceID = GetUUID() }));
        // The failure callback forwards only the error text and drops the response code.
        loader.Download(OnLoginSuccess, (responseCode, error) =>
        {
            Singleton<SchoolNetworkService>.Instance.OnAuthenticationFailure.Invoke(error);
        });
    }

    /// <summary>
    /// Sends the same request as RequestAuthentication, but yielding the download lets a calling
    /// coroutine wait on it.
    /// </summary>
    public override System.Collections.IEnumerator RequestAndWaitForAuthentication(string userLicense)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiLoginRequest(new ApiLoginRequest() { userLicense = userLicense, deviceID = GetUUID() }));
        yield return loader.DownloadCoroutine(OnLoginSuccess, (responseCode, error) =>
        {
            Singleton<SchoolNetworkService>.Instance.OnAuthenticationFailure.Invoke(error);
        });
    }

    private void OnLoginSuccess(string responseText)
    {
        var loginResponse = ApiLoginResponse.ParseData(responseText);
        // Joins type and token with one space; for example, type X and token Y give "X Y".
        Singleton<SchoolNetworkService>.Instance.OnAuthenticationSuccess.Invoke(loginResponse.type + " " + loginResponse.token);
    }

    public override void RequestComments(int groupID)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiGetParamsRequest(SchoolNetworkService.RequestEndpoint.Comments, new ApiCommentsRequest() { groupID = groupID }));

        loader.Download(OnCommentsSuccess);
    }

    private void OnCommentsSuccess(string responseText)
    {
        var comments = ApiCommentResponse.ParseData(responseText);

        Singleton<SchoolNetworkService>.Instance.OnCommentsDownloaded.Invoke(comments);
    }


    public override void SubmitCommentMessage(string message, string createdBy, int commentID, int groupID)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiPostRequest(SchoolNetworkService.RequestEndpoint.Message, new ApiMessageRequest()
        {
            commentID = commentID,
            createdBy = createdBy,
            groupID = groupID,
            message = message
        }));

        loader.Download(OnSubmitMessageSuccess);
    }

    private void OnSubmitMessageSuccess(string responseText)
    {
        var commentResponce = ApiCommentSubmitResponce.ParseData(responseText);

        Singleton<SchoolNetworkService>.Instance.OnCommentSubmitted.Invoke(commentResponce);
    }

    /// <summary>
    /// pageAfter and pageBefore default to 0 and are sent together with the order exactly as given.
    /// </summary>
    public override void RequestChat(ApiGetChatMessageRequest.ChatOrder order, int pageAfter = 0, int pageBefore = 0)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiGetParamsRequest(SchoolNetworkService.RequestEndpoint.Chat, new ApiGetChatMessageRequest()
        {
            order = order,
            pageAfter = pageAfter,
            pageBefore = pageBefore
        }));

        loader.Download(OnRequestChatSuccessfull);
    }

    private void OnRequestChatSuccessfull(string responseText)
    {
        var messages = ApiChatResponse.ParseData(responseText);

        Singleton<SchoolNetworkService>.Instance.OnChatDownloaded.Invoke(messages);
    }

    /// <summary>
    /// Posts the per-key flags for one chapter and group; the reply body is not parsed.
    /// </summary>
    public override void SubmitStatistics(int chapter, int groupID, Dictionary<string, bool> statistics)
    {
        var loader = new SchoolDataLoader(WebRequestCreator.CreateApiPostRequest(SchoolNetworkService.RequestEndpoint.Statistics, new ApiStatisticsRequest()
        {
            chapter = chapter,
            groupID = groupID,
            statistics = statistics
        }));

        loader.Download(OnStatisticsSubmitted);
    }

    private void OnStatisticsSubmitted(string responseText)
    {
    }
}
