/*
 * Runs this handler's Run whenever the configured game event fires. It subscribes once the game
 * has loaded.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class ObserableEventFiredHandler : AbstractHandler
    {
        [Space]
        [GameEvent(AllowNull = true)]
        [SerializeField]
        [MenuMethod("Refresh")]
        private string _eventName;
        
		public string GetEventName()
		{
			return _eventName;
		}

		protected override void OnGameLoaded()
		{
			// The listener is added before base.OnGameLoaded runs.
			GameEventService.AddListener(_eventName, OnEventFired);
			base.OnGameLoaded();
		}

		public void OnEventFired()
		{
			Run();
		}
	}
}
