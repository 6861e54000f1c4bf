/*
 * While switched on through ActivateListener, polls player 0 each frame for the action picked by
 * the serialized selection, and on a press with controller input in use fires the configured event
 * and clicks the optional button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Rewired;

public class BasicStartActivity : MonoBehaviour
{
    [SerializeField] ActivityButtonSelection _activityButtonSelection;
    [SerializeField] UnityEvent _action;
    [SerializeField] Button _activityButton;
    private Player _player;

    private string _actionString;

    private bool _active;

    void Awake()
    {
        _player = ReInput.players.GetPlayer(0);

        // Maps the selected button to the action name polled in Update.
        switch (_activityButtonSelection)
        {
            case ActivityButtonSelection.UpButton:
                _actionString = "ActionTopButton";
                break;
            case ActivityButtonSelection.LeftButton:
                _actionString = "ActionButton";
                break;
            case ActivityButtonSelection.RightButton:
                _actionString = "Escape";
                break;
        }
    }

    void Update()
    {
        if (!_active)
        {
            return;
        }
        if (_player.GetButtonDown(_actionString))
        {
            // The press is ignored when the controller selector reports that no controller is in
            // use.
            if (!ControllerSelector.instance.useController)
            {
                return;
            }
            // The event runs before the button's onClick, so a single press triggers both.
            _action.Invoke();
            
            if(_activityButton != null)
            {
                // Invoking onClick directly runs its listeners without going through the UI's own
                // press handling.
                _activityButton.onClick.Invoke();
            }
        }
    }

    public void ActivateListener()
    {
        _active = true;
    }

    public void DeactivateListener()
    {
        _active = false;
    }
}
