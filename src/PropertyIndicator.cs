/*
 * Drives the indicator from one boolean global property. Initialisation checks that the name is
 * set and registered, caches the property, then runs the base setup. The property's value answers
 * both IsInteractable and IsMandatory. It is read only when the base's activity, time or path
 * events fire, so changing the property alone does not trigger an update.
 */
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;

public class PropertyIndicator : BaseIndicator
{
    [GlobalProperty(typeof(bool))]
    [SerializeField]
    private string _propertyName;
    
    private GameProperty _gameProperty;
    
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        Initialize();
    }

    protected override bool OnInitialize()
    {
        if (string.IsNullOrEmpty(_propertyName))
        {
            Log.Error("Indicator", "PropertyIndicator has null or empty property name");
            return false;
        }
        
        if (GlobalProperties.Contains(_propertyName) == false)
        {
            Log.Error("Indicator", "PropertyIndicator has invalid property name " + _propertyName);
            return false;
        }
        
        _gameProperty = GlobalProperties.Instance[_propertyName];
        return base.OnInitialize();
    }

    protected override bool IsMandatory()
    {
        return _gameProperty.Get<bool>();
    }

    protected override bool IsInteractable()
    {
        return _gameProperty.Get<bool>();
    }
    
}
