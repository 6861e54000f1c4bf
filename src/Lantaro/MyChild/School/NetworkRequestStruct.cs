/*
 * Serialisable request shapes for the school server calls. Types that implement
 * IGetParamsConvertible turn their fields into a query string starting with '?', while the others
 * only hold fields for serialisation.
 */
using System.Collections.Generic;

namespace Lantaro.MyChild.School
{
    /// every request should have this struct per se to follow.

    #region Authentication Request
    [System.Serializable]
    public class ApiLoginRequest
    {
        public string userLicense;
        public string deviceID;
    }
    #endregion

    #region Group Requests
    [System.Serializable]
    public class ApiSupergroupRequest : IGetParamsConvertible
    {
        public bool withGroups;

        /// <summary>
        /// A bool prints as "True" or "False", so it is lowered to give "?withGroups=true".
        /// </summary>
        public string ToParamURLString()
        {
            return "?withGroups=" + withGroups.ToString().ToLower();
        }
    }

    [System.Serializable]
    public class ApiGroupRequest  : IGetParamsConvertible
    {
        public int supergroupID;

        public string ToParamURLString()
        {
            // A supergroupID of 7 gives "?supergroupID=7".
            return "?supergroupID=" + supergroupID.ToString();
        }
    }
    #endregion

    [System.Serializable]
    public class ApiCommentsRequest  : IGetParamsConvertible
    {
        public int groupID;

        public string ToParamURLString()
        {
            return "?groupID=" + groupID.ToString();
        }
    }

    #region Message Submit Request
    [System.Serializable]
    public class ApiMessageRequest
    {
        public string message;
        public string createdBy;
        public int commentID; // should be nullable, but 0 is safe to use == null
        public int groupID;

        /// <summary>
        /// Limits message to 255 characters and createdBy to 100. Both must be non-null, because
        /// Length is read directly.
        /// </summary>
        public bool ValidMessageLength()
        {
            return (message.Length <= 255 && createdBy.Length <= 100);
        }
    }
    #endregion

    #region Message GetRequest
    [System.Serializable]
    public class ApiGetChatMessageRequest  : IGetParamsConvertible
    {
        public int pageAfter = 0; // on pagination this may not be zero.
        public int pageBefore = 0;

        /// <summary>
        /// The enum name itself, DESC or ASC, is the value sent in the order parameter.
        /// </summary>
        public enum ChatOrder {DESC, ASC};
        public ChatOrder order;

        public int pageSize = 20;

        /// <summary>
        /// Page markers of zero are left out: pageSize 20, pageAfter 5, pageBefore 0 and order DESC
        /// give "?page[size]=20&amp;page[after]=5&amp;order=DESC".
        /// </summary>
        public string ToParamURLString()
        {
            return "?page[size]=" + pageSize.ToString()
                + ((pageAfter != 0) ? "&page[after]=" + pageAfter.ToString() : "")
                + ((pageBefore != 0) ? "&page[before]=" + pageBefore.ToString() : "")
                + "&order=" + order.ToString();
        }
    }

    [System.Serializable]
    public class ApiAddChatMessageRequest
    {
        public string message;
        public string createdBy;
    }
    #endregion

    #region Statistics Submit Request
    [System.Serializable]
    public class ApiStatisticsRequest
    {
        public int chapter;
        public int groupID;
        public Dictionary<string, bool> statistics;
    }
    #endregion
}
