/*
 * Holds replacement RectTransform layout values and writes them onto TargetRectTransform when
 * ApplyOverrideValues runs. The method is also offered in the component's Inspector context menu
 * as "Apply override values".
 */
using PRIBEVAN;
using UnityEngine;

public class iPhoneXOverrideRectSize : MonoBehaviour
{
    [SerializeField] private RectTransform TargetRectTransform;
    [Space]
    [SerializeField] private Vector2 _offsetMin;
    [SerializeField] private Vector2 _offsetMax;
    [SerializeField] private Vector2 _anchorMin;
    [SerializeField] private Vector2 _anchorMax;
    [SerializeField] private Vector2 _pivot;

    [ContextMenu("Apply override values")]
    public void ApplyOverrideValues()
    {
        // Without a target, the method logs an error and changes nothing.
        if(TargetRectTransform == null)
        {
            Log.Error("iPhoneX Override", "No TargetRectTransform is set, unable to override values for iPhoneX", this);
            return;
        }
        TargetRectTransform.offsetMin = _offsetMin;
        TargetRectTransform.offsetMax = _offsetMax;
        TargetRectTransform.anchorMin = _anchorMin;
        TargetRectTransform.anchorMax = _anchorMax;
        TargetRectTransform.pivot = _pivot;
    }
}
