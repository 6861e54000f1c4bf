/*
 * Base for a player activity that, while active, takes control from the current sub-room
 * controller and hands it back when disabled; player 0 is cached in Awake for subclasses to poll.
 */
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;
using Rewired;

public class ActivityController : MonoBehaviour
{
    [SerializeField] activityName _activityName;
    [SerializeField] UnityEvent _onEnabled;
    [SerializeField] UnityEvent _onDisabled;

    protected bool _active;

    protected Player _player;

    public bool active
    {
        get { return _active; }
    }

    private void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
    }

    public virtual void ActivateActivity()
    {
        // Registers first because the manager may disable the previous activity, which re-enables
        // the sub-room controller, so the next line must disable it again afterwards.
        ActivityManager.instance.SetCurrentActivity(this);
        SubRoomManager.instance.DisableCurrentSubRoomController();
        _active = true;
    }
    
    public virtual void DisableActivity()
    {
        _active = false;
        SubRoomManager.instance.EnableCurrentSubRoomController();
    }

    private void OnEnable()
    {
        _onEnabled.Invoke();
    }

    private void OnDisable()
    {
        _onDisabled.Invoke();
    }
}
