/*
 * Boot step that finishes only when the named player pref exists. Otherwise it raises
 * OnEntryMissing and stays unfinished, which holds up BootSequence until CheckForEntry runs again
 * and finds the key.
 */
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;

public class CheckForExistingPlayerPrefsEntry : BootSequencePart
{
    public UnityEvent OnEntryMissing = new UnityEvent();
    public string PlayerPrefsEntryName;

    public override void StartSequence()
    {
        base.StartSequence();

        CheckForEntry();
    }

    [ContextMenu("CheckForEntry")]
    public void CheckForEntry()
    {
        if(AppSettings.HasPlayerKey(PlayerPrefsEntryName, true) == true)
        {
            FinishSequence();
        }
        else
        {
            OnEntryMissing.Invoke();
        }
    }
}
