/*
 * Holds one UI button, set in the inspector or through AddButton, and raises that button's click
 * listeners when DoOnClick is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickButtonEvent : MonoBehaviour
{
    [SerializeField]
    private Button _button;

    public void DoOnClick()
    {
        // With no button assigned, DoOnClick does nothing.
        if (_button != null)
        {
            _button.onClick.Invoke();
        }

    }

    public void AddButton(Button button)
    {
        _button = button;
    }
}
