/*
 * Keeps the first instance as a persistent singleton that records the current activity, and once
 * the dialogue service has an instance, answers its dialogue-input check with player 0's
 * configured button.
 */
using UnityEngine;

using System.Collections;
using PRIBEVAN;
using Rewired;

public class ActivityManager : MonoBehaviour
{
    public static ActivityManager instance;
    public string dialogInputButton;
    
    private ActivityController _currentActivity;

    public ActivityController currentActivity
    {
        get { return _currentActivity; }
    }
    
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        StartCoroutine(WaitUntilDialogueServiceReady(ReInput.players.GetPlayer(0)));
    }

    private IEnumerator WaitUntilDialogueServiceReady(Player player)
    {
        yield return new WaitUntil(() => DialogueService.HasInstance(false));
        // The lambda reads dialogInputButton at each call, so changing the field later changes the
        // button checked.
        DialogueService.Instance.CheckDialogInputButton += () => player.GetButtonDown(dialogInputButton);
    }
    
    public void SetCurrentActivity(ActivityController activity)
    {
        // An activity is disabled only while still marked active; if the same active activity is
        // passed again, it is disabled before being stored once more.
        if (_currentActivity != null && _currentActivity.active)
        {
            _currentActivity.DisableActivity();
        }

        _currentActivity = activity;
    }
}
