/*
 * Single-button prompt outside the MenuController family: while turned on through its public
 * methods, Enter clicks the assigned button, and the on/off events fire with each switch. It stays
 * active after clicking until DeactivateController is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Rewired;

public class StoryButtonController : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private UnityEvent _onActivate;
    [SerializeField] private UnityEvent _onDeactivate;

    private bool _active;

    protected Player _player;

    private void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
    }

    private void Update()
    {
        if (!_active)
        {
            return;
        }
        if (_player.GetButtonDown("Enter"))
        {
            _button.onClick.Invoke();
        }
    }

    public void ActivateController()
    {
        _active = true;
        _onActivate?.Invoke();
    }

    public void DeactivateController()
    {
        _active = false;
        _onDeactivate?.Invoke();
    }
}
