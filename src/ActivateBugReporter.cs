/*
 * Lets UI events open the SRDebugger bug report sheet, either plainly or wrapped by two
 * inspector-set events: one invoked before the sheet opens and one from the sheet's completion
 * callback.
 */
using UnityEngine;
using SRDebugger.Services;
using SRDebugger;
using UnityEngine.Events;

public class ActivateBugReporter : MonoBehaviour
{
    public UnityEvent preBugReportEvent = new UnityEvent();
    public UnityEvent postBugReportEvent = new UnityEvent();

    public void ShowBugPanel()
    {
        SRDebug.Instance.ShowBugReportSheet();
    }

    public void ShowBugPanelWithEvents()
    {

        if (this.preBugReportEvent != null)
        {
            this.preBugReportEvent.Invoke();
        }

        SRDebug.Instance.ShowBugReportSheet(PostBugReportSheet);
    }

    /// <summary>
    /// Completion callback handed to ShowBugReportSheet; success is not read, so the post event
    /// fires whatever the outcome.
    /// </summary>
    void PostBugReportSheet(bool success)
    {
        if (this.postBugReportEvent != null)
        {
            this.postBugReportEvent.Invoke();
        }
    }
}
