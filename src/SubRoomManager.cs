/*
 * Persistent registry of sub-room controllers keyed by room name. ChangedPlace switches the active
 * one: it notifies the outside and shop return helpers, deactivates every registered controller
 * and activates the one for the new room if registered. A controller registered later for the
 * current room, or the first one while no room is set, is activated on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubRoomManager : MonoBehaviour
{
    public static SubRoomManager instance;

    private Dictionary<string, SubRoomController> _subRoomControllers = new Dictionary<string, SubRoomController>();

    private string _currentRoom;

    private SubRoomController _currentSubRoom;

    private bool _firstTime = true;

    public string currentRoom { get { return _currentRoom; } }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void ChangedPlace(string place)
    {
        // Repeat calls for the same room do nothing, so helpers and controllers are not reset.
        if (_currentRoom == place)
        {
            return;
        }
        _currentRoom = place;
        if (GoBackFromOutside.instance != null)
        {
            GoBackFromOutside.instance.CheckOutside(_currentRoom);
        }
        if (GoBackFromShop.instance != null)
        {
            GoBackFromShop.instance.CheckShop(_currentRoom);
        }
        foreach (var ctr in _subRoomControllers)
        {
            ctr.Value.DeactivateController();
        }

        // For an unregistered place _currentRoom still changes but _currentSubRoom keeps its old,
        // now inactive, controller.
        if (_subRoomControllers.ContainsKey(place))
        {
            if (_currentSubRoom != null)
            {
                _currentSubRoom.DeactivateController();
            }
            _subRoomControllers[place].ActivateController();
            _currentSubRoom = _subRoomControllers[place];

        }
    }

    public void AddSubRoomController(SubRoomController subRoomController, string roomName)
    {
        // Duplicate names are ignored; the first controller registered for a name keeps it.
        if(!_subRoomControllers.ContainsKey(roomName))
        {
            _subRoomControllers.Add(roomName, subRoomController);


            if (roomName == _currentRoom || _currentRoom == null)
            {
                _currentSubRoom = subRoomController;
                subRoomController.ActivateController();
                _currentRoom = roomName;
            }
        }
    }

    public void DisableCurrentSubRoomController()
    {
        // Needs a current controller, set by registration or ChangedPlace.
        _currentSubRoom.DeactivateController();
        if (_currentSubRoom.currentSubRoomInteractable != null)
        {
            _currentSubRoom.currentSubRoomInteractable.SetActiveAsset(false);
        }
    }

    public void EnableCurrentSubRoomController()
    {
        _currentSubRoom.ActivateController();
    }

}
