using Lantaro.MyChild.School;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to the FakeSchool Prefab, this should be used to mimic the sort of commands that the school login system does.
/// </summary>
public class SchoolTestFunctions : MonoBehaviour
{
    public int commentID = 0;

    [Space]
    public string MessageText;

    public string UserName;

    /// <summary>
    /// Sends MessageText under commentID as set in the inspector.
    /// </summary>
    public void SubmitMessage()
    {
        SchoolNetworkService.Instance.SubmitCommentsMessage(commentID, MessageText);
    }

    public void GetChat()
    {
        SchoolNetworkService.Instance.RequestChat(ApiGetChatMessageRequest.ChatOrder.DESC, 0, 0);
    }

    public void SubmitStatistics()
    {
        // Submits a fixed set of three flags, all true, with 1 as the first argument.
        SchoolNetworkService.Instance.SubmitStatistics(1, new Dictionary<string, bool>()
        {
            {"Ch1BackPackBought", true },
            {"Ch1ExplainAboutParentsGermanKid", true },
            {"Ch1WarnStrangeWords", true },
        });
    }
}
