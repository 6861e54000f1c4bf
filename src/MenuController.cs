/*
 * Base for controller-driven menus: subclasses gate their Update on _active and read input from
 * Rewired player 0, fetched in OnAwake.
 */
using UnityEngine;
using Rewired;
using UnityEngine.Events;

[System.Serializable]
public class MenuController : MonoBehaviour
{
    [SerializeField] private UnityEvent _onActivate;
    [SerializeField] private UnityEvent _onDisable;
    protected bool _active;
    protected Player _player;

    private void Awake()
    {
        OnAwake();
    }

    public virtual void OnAwake()
    {
        _player = ReInput.players.GetPlayer(0);
    }

    public virtual void ActivateController()
    {
        // Nothing turns on in mouse mode; subclass overrides still run their own steps after this.
        if (ControllerSelector.instance.useController)
        {
            _active = true;
            _onActivate?.Invoke();
        }
    }

    public virtual void DeactivateController()
    {
        _active = false;
        _onDisable?.Invoke();
    }
}
