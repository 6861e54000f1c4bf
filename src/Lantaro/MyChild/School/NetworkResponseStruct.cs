using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild.School
{
    /// every response should be able to parse a data from the string into JSON, and then spit out a nice neat struct for usage everywhere that will be simplier than writing out a whole bunch of FromJSON all over the place.

    /// the strings we will get are like this:
    /// {"data":{/* data */}}
    public static class ResponseUtils 
    { 
        /// <summary>
        /// Assumes the response has exactly the shape {"data":...}; the first 8 characters and the
        /// last one are removed. Whitespace or any other shape makes the result invalid, and input
        /// shorter than 9 characters throws.
        /// </summary>
        public static string GetStrippedData(string json){
            var strippedResult = json.Remove(0, 8); // remove {"data":
            return strippedResult.Remove(strippedResult.Length - 1); // remove } at the end.
        }
    }

    #region Authentication Response
    public class ApiLoginResponse
    {
        public string type;
        public string token;

        public static ApiLoginResponse ParseData(string json){
            return JsonConvert.DeserializeObject<ApiLoginResponse>(ResponseUtils.GetStrippedData(json));
        }
    }
    #endregion

    #region Admin structure
    public class ApiSuperGroupResponse  // MC data model equivalent "School".
    {
        public int id;
        public string name;
        /// <summary>
        /// Initialised so that it is empty rather than null when the response has no groups.
        /// </summary>
        public List<ApiGroupResponse> groups = new List<ApiGroupResponse>();

        public static List<ApiSuperGroupResponse> ParseData(string json){
            return JsonConvert.DeserializeObject<List<ApiSuperGroupResponse>>(ResponseUtils.GetStrippedData(json));
        }
    }

    public class ApiGroupResponse  // MC data model equivalent "Class".
    {
        public int id;
        public string name;
        public int supergroupId;

        public static List<ApiGroupResponse> ParseData(string json){
            return JsonConvert.DeserializeObject<List<ApiGroupResponse>>(ResponseUtils.GetStrippedData(json));
        }
    }
    #endregion

    #region Comment Roster
    public class ApiCommentResponse // MC Data model equivalent "Comment".
    {
        public int id;
        public string title; // location in activity to connect.
        public string question; // We will filter the comments to only get the ones where we need.
        public bool answered;

        public static List<ApiCommentResponse> ParseData(string json){
            return JsonConvert.DeserializeObject<List<ApiCommentResponse>>(ResponseUtils.GetStrippedData(json));
        }
    }

    public class ApiCommentSubmitResponce // MC Data model equivalent "Comment".
    {
        public int id;
        public string message;
        public string createdBy;
        public int commentID;
        public DateTime createdAt;

        public static ApiCommentSubmitResponce ParseData(string json){
            return JsonConvert.DeserializeObject<ApiCommentSubmitResponce>(ResponseUtils.GetStrippedData(json));
        }
    }
    #endregion

    #region Chat Roster
    public class ApiChatResponse
    {
        public ChatPage page;
        public List<ChatMessage> messages;
        public static ApiChatResponse ParseData(string json){
            return JsonConvert.DeserializeObject<ApiChatResponse>(ResponseUtils.GetStrippedData(json));
        }
    }

    public class ChatPage
    {
        /// <summary>
        /// Null when no further page exists in that direction.
        /// </summary>
        public Nullable<int> after;
        public Nullable<int> before;
        public int size;
    }

    public class ChatMessage // MC data model equivalent "ChatMessage"
    {
        public int id;
        public string message;
        public string createdBy;
        public int groupID;
        public DateTime createdAt;

        public static ChatMessage ParseData(string json){
            return JsonConvert.DeserializeObject<ChatMessage>(ResponseUtils.GetStrippedData(json));
        }
    }
    #endregion
}
