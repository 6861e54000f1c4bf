/*
 * Closes a first-boot panel: while active, Enter clicks the panel button and fires a close event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FirstBootController : MenuController
{
    [SerializeField] private Button _panelButton;
    [SerializeField] private UnityEvent _onCloseEvent;

    private void Update()
    {
        if (!_active)
        {return;}

        if (_player.GetButtonDown("Enter"))
        {
            // Cleared directly, not through DeactivateController, so _onDisable is not fired.
            _active = false;
            _panelButton.onClick.Invoke();
            _onCloseEvent.Invoke();
        }
    }
}
