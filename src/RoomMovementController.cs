/*
 * Lets a controller step through the rooms. Awake reads the current room index from the "Place"
 * global property. A RightNavigation or LeftNavigation press searches forward or backward,
 * wrapping around, for the next navigation button whose CurrentState is true, runs it and makes it
 * the current room. Input is ignored with mouse input, while a console is open, while
 * HideAndSeekNavigation is started, or while ActivityManager's current activity is active.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Rewired;
using Lantaro.MyChild;
using UnityEngine;

public class RoomMovementController : MonoBehaviour
{
    [SerializeField]
    private List<NavigationButton> _navigationButtons;

    private Player _player;

    private int _currentRoom;
    void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
        // A place name that is not listed leaves the room index at its default of 0.
        GetCurrentRoom(GlobalProperties.Get<string>("Place"));
    }

    private void Update()
    {
        if (!ControllerSelector.instance.useController)
        {
            return;
        }

        if ((Singleton<ActivityService>.Instance.IsAnyActivityStarted() && Singleton<ActivityService>.Instance.IsActivityStarted("HideAndSeekNavigation")) || (ActivityManager.instance.currentActivity != null && ActivityManager.instance.currentActivity.active))
            return;
        if (GConsoleSimpleToggle.IsAnyConsoleActive())
            return;
        if (_player.GetButtonDown("RightNavigation"))
        {
            bool searching = true;
            int tempRoomIndex = 0;
            // The search starts one room to the right and wraps from the last room to 0; for
            // example, with five rooms and current room 4 it starts at 0.
            if (_currentRoom != _navigationButtons.Count - 1)
                tempRoomIndex = _currentRoom + 1;

            while (searching)
            {
                
                // Reaching the current room ends the search after this pass, so the current room
                // is checked last and can be run again when no other room is available.
                if (tempRoomIndex == _currentRoom)
                {
                    searching = false;
                }

                if (_navigationButtons[tempRoomIndex].CurrentState())
                {
                    _navigationButtons[tempRoomIndex].Run();
      
                    _currentRoom = tempRoomIndex;

                    searching = false;
                }
               
                
                // The index advances even after a hit; this is harmless because searching is
                // already false and the loop exits.
                tempRoomIndex += 1;
                if (tempRoomIndex > _navigationButtons.Count - 1)
                    tempRoomIndex = 0;
            }
        }

        if (_player.GetButtonDown("LeftNavigation"))
        {
            bool searching = true;
            // The search starts one room to the left and wraps from 0 to the last room; for
            // example, with five rooms and current room 0 it starts at 4.
            int tempRoomIndex = _navigationButtons.Count - 1;
            if (_currentRoom != 0)
                tempRoomIndex = _currentRoom - 1;

            while (searching)
            {
                if (tempRoomIndex == _currentRoom)
                {
                    searching = false;
                }

                if (_navigationButtons[tempRoomIndex].CurrentState())
                {
                    _navigationButtons[tempRoomIndex].Run();

                    _currentRoom = tempRoomIndex;

                    searching = false;
                }


                // Going left, the wrap to the last room is checked at once, unless a room was
                // already found.
                tempRoomIndex -= 1;
                // With five rooms and current room 4, indices 3, 2, 1 and 0 are tried, then 4 is
                // tried immediately after the wrap.
                if (tempRoomIndex < 0)
                {
                    tempRoomIndex = _navigationButtons.Count - 1;
                    if (searching && _navigationButtons[tempRoomIndex].CurrentState())
                    {
                        _navigationButtons[tempRoomIndex].Run();

                        _currentRoom = tempRoomIndex;

                        searching = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a place name to a fixed room index; unknown names leave _currentRoom unchanged.
    /// </summary>
    void GetCurrentRoom(string roomName)
    {
        switch (roomName)
        {
            case "Workroom":
                _currentRoom = 0;
                break;
            case "Kitchen":
                _currentRoom = 1;
                break;
            case "Bathroom":
                _currentRoom = 2;
                break;
            case "Bedroom":
                _currentRoom = 3;
                break;
            case "LivingRoom":
                _currentRoom = 4;
                break;
        }
    }

}
