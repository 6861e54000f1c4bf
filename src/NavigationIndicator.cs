/*
 * Ties the indicator to a navigation step. Initialisation resolves the activity named by
 * _activityType, then the Navigation that activity refers to. The indicator is interactable while
 * that navigation is unlocked. It is mandatory only when a path exists and the path's next
 * navigation is this one.
 */
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;

public class NavigationIndicator : BaseIndicator
{
    [Activity(typeof(NavigationActivity), false)]
    [SerializeField]
    private string _activityType;
    
    public NavigationButton navigationButton;
    
    private Navigation _navigation;
    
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
        _navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(_activity.Navigation, false);

        return base.OnInitialize();
    }
    
    protected override bool IsMandatory()
    {
        // Without a path nothing is mandatory here, so the indicator pulses only when
        // _mustBeMandatory is off.
        if (NavigationService.Instance.HasAnyPath() == false)
        {
            return false;
        }
        
        return NavigationService.Instance.NextNavigationInPath() == _navigation;
    }

    protected override bool IsInteractable()
    {
        return _navigation.IsUnlocked();
    }
    
    /// <summary>
    /// Unlike IsInteractable, this returns false for a navigation that was never resolved.
    /// </summary>
    public override bool CanInteract()
    {
        return _navigation != null && _navigation.IsUnlocked();
    }
}
