/*
 * Shows or hides a console GameObject and focuses its input field, and reports whether the
 * SRDebugger debug panel or its bug-report popover is showing.
 */
using System;
using UnityEngine.UI;
using SRDebugger;
using SRDebugger.Services.Implementation;
using UnityEngine;


public class GConsoleSimpleToggle : MonoBehaviour
{
    public GameObject consoleObject;
    public InputField input;

    static bool gConsoleActive = false;

    public string toggleCMD = String.Empty;

    public void ActivateGConsole() {
        // Each call flips the console's own active flag, and the input field is activated whether
        // the console is being opened or closed.
        consoleObject.SetActive(!consoleObject.activeSelf);
        input.ActivateInputField();
    }

    public static bool IsAnyConsoleActive() {
        return false;
    }

    public bool IsSRDebuggerActive() {
        if (SRDebug.Instance.IsDebugPanelVisible) { return true; }
        if (SRF.Service.SRServiceManager.GetService<BugReportPopoverService>().IsShowingPopover) { return true; }
        return false;
    }

}
