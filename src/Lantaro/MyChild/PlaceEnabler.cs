/*
 * Shows or hides this game object whenever the "Place" global property changes, depending on
 * whether the current place falls inside the room-location flag mask.
 */
using PRIBEVAN;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	public class PlaceEnabler : ManagedBehaviour
	{
		[EnumFlag, SerializeField] private RoomLocation _activeRoomLocation;

		//----------------------------------------------
		// Protected methods
		//----------------------------------------------

		protected override void OnGameLoaded()
		{
			base.OnStart();
			GlobalProperties.Register("Place", OnChangedObserver);
		}

        private void OnChangedObserver(GameProperty property)
        {
			ChangedTimeInternal();
		}

        //----------------------------------------------
        // Interface methods
        //----------------------------------------------

        public void ChangedTimeInternal()
		{
			// An empty mask turns the check off and leaves the active state untouched.
			if(_activeRoomLocation == 0)
			{
				return;
			}

			try
			{
				string place = Singleton<GameTimeService>.Instance.Place;
				if(place == "Undefined")
				{
					return;
				}

				RoomLocation roomLocation = (RoomLocation)Enum.Parse(typeof(RoomLocation), place, ignoreCase:true);
				// The object is active only when every bit of the parsed place is in the mask. For
				// example, mask 0b0110 with place 0b0100 gives 0b0100, so the object is enabled.
				if((_activeRoomLocation & roomLocation) == roomLocation)
				{
					gameObject.SetActive(true);
				}
				else
				{
					gameObject.SetActive(false);
				}
			} 
			catch(Exception e)
			{
				Log.ErrorOnce("Time", "Time.ChangedTime", "Caught exception when trying to parse " +Singleton<GameTimeService>.Instance.Place+ " to RoomLocation enum " + e);
			}
		}
	}
}
