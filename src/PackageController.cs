/*
 * Shows the unopened and opened package visuals based on two boolean global properties. In
 * OnGameLoaded it registers change handlers and then calls each handler once with the current
 * value, so the view matches the saved state. Opening shows the opened canvas group, then fades it
 * out after a delay.
 */
using System.Collections;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class PackageController : ManagedBehaviour
{
    [SerializeField] private bool _hasPackage;
    [SerializeField] private bool _hasOpenedPackage;
    
    [SerializeField] private Image _unopenedPackageImage;
    [SerializeField] private CanvasGroup _openedPackageCanvasGroup;
    [Range(0.5f, 2.0f)] [SerializeField] private float _openedPackageFadeoutTime = 0.75f;
    
    protected override void OnStart() 
    {
        base.OnStart();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        
        // Registering only notifies about later changes, so the two direct calls below bring the
        // visuals in line with the values already stored.
        GlobalProperties.Register("HasMothersPackage", OnMothersPackageChanged);
        GlobalProperties.Register("HasOpenedMothersPackage", OnMothersPackageOpenedChanged);

        OnMothersPackageChanged(GlobalProperties.Instance["HasMothersPackage"]);
        OnMothersPackageOpenedChanged(GlobalProperties.Instance["HasOpenedMothersPackage"]);
    }

    private void OnMothersPackageChanged(GameProperty property)
    {
        // Get<bool> reads the property's value; a true value shows the unopened image and a false
        // one hides it.
        var hasPackage = property.Get<bool>();
            
        if (hasPackage == true)
        {
            _unopenedPackageImage.enabled = true;
            
            return;
        }
        
        _unopenedPackageImage.enabled = false;
    }
    
    private void OnMothersPackageOpenedChanged(GameProperty property)
    {
        var isOpened = property.Get<bool>();
            
        if (isOpened == true)
        {
            // Makes the opened canvas group clickable and fully visible before the fade coroutine
            // starts.
            _openedPackageCanvasGroup.interactable = true;
            _openedPackageCanvasGroup.blocksRaycasts = true;
            
            _unopenedPackageImage.enabled = true;
            
            _openedPackageCanvasGroup.alpha = 1.0f;
            
            // Runs on GameManager.Instance, so the fade's lifetime depends on that object rather
            // than on this one.
            GameManager.Instance.StartCoroutine(OpenPackage("TestPackage"));
            
            return;
        }
        
        _openedPackageCanvasGroup.alpha = 0.0f;
        
        _openedPackageCanvasGroup.interactable = false;
        _openedPackageCanvasGroup.blocksRaycasts = false;
    }

    private IEnumerator OpenPackage(string item)
    {
        yield return new WaitForSeconds(0.75f);
        // Waits a fixed 0.75 seconds, then fades the opened group to alpha 0 over
        // _openedPackageFadeoutTime, which is limited to 0.5–2 seconds in the inspector. The item
        // argument is not used.
        yield return _openedPackageCanvasGroup.FadeTo(0.0f, _openedPackageFadeoutTime, () => { });
    }
}
