/*
 * Lets a controller move a highlight among the interactables of one sub-room and use them. Awake
 * registers the controller with SubRoomManager under its room name. ActivateController works only
 * with controller input: it highlights the first interactable that CheckInteractable accepts and
 * raises the activate event; DeactivateController turns the controller off. While active, Update
 * skips the first frame, then follows the highlighted node's link in the pressed direction, and on
 * Enter runs DoAction when the activity, tutorial and current-activity checks pass.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN;
using Rewired;
using UnityEngine.Events;

public class SubRoomController : MonoBehaviour
{
    [SerializeField]
    private string _roomName;
    [SerializeField]
    private List<SubRoomInteractable> _interactables = new List<SubRoomInteractable>();
    [SerializeField]
    private UnityEvent _onActivate;
    [SerializeField]
    private UnityEvent _onDisable;

    private SubRoomInteractable _currentSubRoomInteractable;
    private bool _active;
    /// <summary>
    /// Update returns on the first frame after each activation, so input read on that frame is not
    /// acted on.
    /// </summary>
    private bool _firstTime = true;
    private Player _player;
    private DialogueImplementation _dialogueImplementation;

    /// <summary>
    /// Exposes the highlighted interactable, which may be null before any node is chosen.
    /// </summary>
    public SubRoomInteractable currentSubRoomInteractable { get { return _currentSubRoomInteractable; } }

    public void ActivateController()
    {
        if (!ControllerSelector.instance.useController)
            return;

        _active = true;

        if (_interactables.Count > 0)
        {
            for (int i = 0; i < _interactables.Count; i++)
            {
                // Takes the first interactable in list order that passes the check; if none
                // passes, the field keeps whatever it held before.
                if (_interactables[i].CheckInteractable())
                {
                    _currentSubRoomInteractable = _interactables[i];
                    break;
                }
            }
        }



        if (_currentSubRoomInteractable != null)
        {
            _currentSubRoomInteractable.SetActiveAsset(true);
        }

        _onActivate?.Invoke();
        _firstTime = true;
    }

    public void DeactivateController()
    {
        _active = false;
        _firstTime = true;
        _onDisable?.Invoke();
    }

    void Awake()
    {
        // SubRoomManager.instance must already exist when this Awake runs.
        SubRoomManager.instance.AddSubRoomController(this, _roomName);
        _player = ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        if (!_active)
            return;
        if (_firstTime)
        {
            _firstTime = false;
            return;
        }
        if (_player == null)
            _player = ReInput.players.GetPlayer(0);
        if (GConsoleSimpleToggle.IsAnyConsoleActive())
            return;

        if(_dialogueImplementation == null)
        {
            // The dialogue object is looked up once and then cached; FindObjectOfType returns null
            // when none is in the scene.
            _dialogueImplementation = FindObjectOfType<DialogueImplementation>();
        }

        // Only one direction is handled per frame, with priority Down, Up, Right, Left.
        if (_player.GetButtonDown("DownButton"))
        {
            GetSubRoom(SubRoomDirection.Down);
        }
        else if (_player.GetButtonDown("UpButton"))
        {
            GetSubRoom(SubRoomDirection.Up);
        }
        else if (_player.GetButtonDown("RightButton"))
        {
            GetSubRoom(SubRoomDirection.Right);
        }
        else if (_player.GetButtonDown("LeftButton"))
        {
            GetSubRoom(SubRoomDirection.Left);
        }

        if (_player.GetButtonDown("Enter"))
        {
            if (_currentSubRoomInteractable != null)
            {
                // Enter acts only while HideAndSeek or Draw is started, or when no activity is
                // started, then only if no tutorial notification is showing and no current
                // activity is active.
                if (Singleton<ActivityService>.Instance.IsActivityStarted("HideAndSeek") || Singleton<ActivityService>.Instance.IsActivityStarted("Draw") || !Singleton<ActivityService>.Instance.IsAnyActivityStarted())
                {
                    if (!_dialogueImplementation.IsTutorialNotificationShowing())
                    {
                        if (ActivityManager.instance.currentActivity == null || !ActivityManager.instance.currentActivity.active)
                            _currentSubRoomInteractable.DoAction();
                    }
                }
            }
        }
    }

    private void GetSubRoom(SubRoomDirection subRoomDirection)
    {
        if (_currentSubRoomInteractable != null)
        {
            // When the node has no link in that direction, the highlight stays where it is.
            SubRoomInteractable tempInteractable = _currentSubRoomInteractable.GetNodeConnection(subRoomDirection);
            if (tempInteractable != null)
            {
                _currentSubRoomInteractable.SetActiveAsset(false);
                _currentSubRoomInteractable = tempInteractable;
                _currentSubRoomInteractable.SetActiveAsset(true);
            }
        }
        else
        {
            // With no highlighted node, any direction press picks the first interactable node
            // instead of moving.
            if (_interactables.Count > 0)
            {
                for (int i = 0; i < _interactables.Count; i++)
                {
                    if (_interactables[i].CheckInteractable())
                    {
                        _currentSubRoomInteractable = _interactables[i];
                        _currentSubRoomInteractable.SetActiveAsset(true);
                        break;
                    }
                }
            }
        }
    }
}
