/*
 * Ties the indicator to an activity named by _activityType. Initialisation checks that the name
 * exists in the game rules and caches the activity before the base setup runs. The indicator is
 * interactable when ActivityService allows the activity to run. It is mandatory when the current
 * mandatory activity's name starts with _activityType, or when HaveLabel holds.
 */
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;

public class InteractableIndicator : BaseIndicator
{
    [Activity]
    [SerializeField]
    public string _activityType;
    
    public Button button;
   

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    protected override bool OnInitialize()
    {
        if (string.IsNullOrEmpty(_activityType))
        {
            Log.Error("Indicator", "Indicator " + name + " has null or empty activity. Disabling self",
                      gameObject);
            
            return false;
        }

        if (GameRules<MyChildRules>.Contains<Activity>(_activityType) == false)
        {
            Log.Error("Indicator", "Indicator " + name + " has invalid activity named " + _activityType + ". Disabling self", gameObject);
            enabled = false;
            return false;
        }
        
        _activity = GameRules<MyChildRules>.Get<Activity>(_activityType, false);
        return base.OnInitialize();
    }
    
    protected override bool IsMandatory()
    {
        // A prefix match, so a current mandatory whose name is _activityType followed by any
        // suffix also counts.
        return ActivityService.Instance.GetCurrentMandatoryActivity().StartsWith(_activityType)
               || (HaveLabel());
    }

    protected override bool IsInteractable()
    {
        return ActivityService.Instance.CanRunActivity(_activity, false, false);
    }
    
    /// <summary>
    /// Finds the mandatory entry under which this activity is listed. An empty result or the
    /// AnyActivity entry never counts; otherwise that entry must be the highest-priority one.
    /// </summary>
    private bool HaveLabel()
    {
        string result = ActivityService.Instance.GetMandatoryNameIfListedInCurrentMandatories(_activity);

        if (string.IsNullOrEmpty(result))
        {
            return false;
        }
        
        if (result == "AnyActivity")
        {
            return false;
        }
        
        return ActivityService.Instance.CheckIfActivityIsHighestPriority(result);
    }
    
}
