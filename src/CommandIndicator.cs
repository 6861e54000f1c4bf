/*
 * Pulsed from outside through SetIndicatorState. It stores one flag that answers both
 * IsInteractable and IsMandatory, then re-evaluates at once, so true starts the pulse and false
 * stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

public class CommandIndicator : BaseIndicator
{
    private bool _isEnabled;
    
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }


    public void SetIndicatorState(bool state)
    {
        _isEnabled = state;
        
        OnGameStateUpdated();
    }

    protected override bool IsMandatory()
    {
        return _isEnabled;
    }

    protected override bool IsInteractable()
    {
        return _isEnabled;
    }
  
}
