/*
 * A Button that shows one set of GameObjects while usable and another while disabled. On each
 * state transition of an active object, Normal, Highlighted and Pressed select the interactable
 * set and Disabled selects the disabled set; any other state changes nothing. The switch runs in a
 * coroutine that applies both lists at once and clears its handle a frame later. A repeat request
 * for the same state while the handle is set is ignored, and a request for a different state stops
 * the pending coroutine first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;
using Object = UnityEngine.Object;


public class UtilityButton : Button
{
    [SerializeField]
    public List<GameObject> ActiveGameobjectsWhenInteractable;
    [SerializeField]
    public List<GameObject> ActiveGameobjectsWhenDisabled;

    private Coroutine _settingActiveStateCoroutine;
    private SelectionState _coroutineSettingState;
    
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        base.DoStateTransition(state, instant);

        // Coroutines cannot start on an inactive GameObject, so only the base visual transition
        // runs here.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        
        if (state == SelectionState.Normal ||
            state == SelectionState.Highlighted ||
            state == SelectionState.Pressed)
        {
            if (IsSameCoroutineRunning(state))
            {
                return;
            }
            
            StopCurrentCoroutineIfRunning();
            _coroutineSettingState = state;
            _settingActiveStateCoroutine = StartCoroutine(HandleNormal());
        }
        else if (state == SelectionState.Disabled)
        {
            if (IsSameCoroutineRunning(state))
            {
                return;
            }
            
            StopCurrentCoroutineIfRunning();
            _coroutineSettingState = state;
            _settingActiveStateCoroutine = StartCoroutine(HandleDisabled());
        }
    }

    /// <summary>
    /// True while a coroutine for the same state still holds its handle, which lasts until the
    /// frame after it started.
    /// </summary>
    private bool IsSameCoroutineRunning(SelectionState wantedState)
    {
        return _settingActiveStateCoroutine != null && _coroutineSettingState == wantedState;
    }
    
    private void StopCurrentCoroutineIfRunning()
    {
        if (_settingActiveStateCoroutine != null)
        {
            StopCoroutine(_settingActiveStateCoroutine);
        }
    }

    /// <summary>
    /// The objects are switched before the yield. The one-frame wait only keeps the handle set, so
    /// duplicate requests in that frame are dropped.
    /// </summary>
    private IEnumerator HandleNormal()
    {
        
            
        SetObjectsToActiveValue(ActiveGameobjectsWhenInteractable, true);
        SetObjectsToActiveValue(ActiveGameobjectsWhenDisabled, false);

            
        yield return null;
        _settingActiveStateCoroutine = null; 
    }

    private IEnumerator HandleDisabled()
    {
        
        SetObjectsToActiveValue(ActiveGameobjectsWhenDisabled, true);
        SetObjectsToActiveValue(ActiveGameobjectsWhenInteractable, false);

            
        yield return null;
        _settingActiveStateCoroutine = null;
    }

    /// <summary>
    /// Null or empty lists and null entries are skipped.
    /// </summary>
    private void SetObjectsToActiveValue(List<GameObject> objects, bool activeValue)
    {
        if (objects == null
            || objects.Count == 0)
        {
            return;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
            {
                objects[i].SetActive(activeValue);
            }   
        }
    }
}
