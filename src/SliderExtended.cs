/*
 * Exposes Slider's protected Set, so callers can change the value with or without firing
 * onValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderExtended : Slider
{
    public void SetValue(float val, bool sendCallback)
    {
        Set(val, sendCallback);
    }
}
