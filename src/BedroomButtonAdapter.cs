/*
 * Shows the bedroom button only while the bedroom is accessible and the child's away state is one
 * of the bed-related states. Both properties are watched, and each handler re-checks the other
 * property. Hiding uses the canvas group's alpha, raycast and interactable flags instead of
 * deactivating the object. Registration is deferred by one frame through a GameManager coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Rendering;

public class BedroomButtonAdapter : AbstractNamedPanel
{
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        GameManager.Instance.StartCoroutine(DelayedOnGameLoaded());
    }

    private IEnumerator DelayedOnGameLoaded()
    {
        // Waits one frame before registering listeners and reading the current state.
        yield return null;

        base.OnGameLoaded();
        GlobalProperties.Register("ChildAwayState",OnPropertyChanged);
        GlobalProperties.Register("Navigation/Bedroom/IsAccessible", OnBedroomAccessible);
        // Evaluates the current away state once, so the button is correct before any change
        // arrives.
        OnPropertyChanged(GlobalProperties.Instance["ChildAwayState"]);
    }

    private void OnPropertyChanged(GameProperty property)
    {
        // An unset accessibility flag counts as accessible.
        if (!GlobalProperties.Get("Navigation/Bedroom/IsAccessible", true))
        {
            SetActive(false);
            return;
        }

        AwayState state = property.Get<AwayState>();

        switch (state)
        {
            case AwayState.Ill:
            case AwayState.InBed:
            case AwayState.OnBedStudy:
            case AwayState.OnBedDrawing:
                SetActive(true);
                return;
            default:
                SetActive(false);
                break;
        }
    }
    
    private void OnBedroomAccessible(GameProperty property)
    {
        if (!property.Get<bool>())
        {
            SetActive(false);
            return;
        }
        
        // An unset away state defaults to Available, which hides the button.
        AwayState state = GlobalProperties.Get("ChildAwayState", AwayState.Available);

        switch (state)
        {
            case AwayState.Ill:
            case AwayState.InBed:
            case AwayState.OnBedStudy:
            case AwayState.OnBedDrawing:
                SetActive(true);
                return;
            default:
                SetActive(false);
                break;
        }
    }
    
    /// <summary>
    /// All three flags change together, so a hidden button neither shows nor receives clicks.
    /// </summary>
    private void SetActive(bool isActive)
    {
        if (!isActive)
        {
            _canvasGroup.alpha = 0f;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.interactable = false;
        }
        else
        {
            _canvasGroup.alpha = 1f;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.interactable = true;
        }
    }
}
