/*
 * Starts or stops hide-and-seek by choosing a scene and firing a dialogue event. When Starting is
 * true, it picks one scene name at random from the "HideAndSeek" grouped navigation rule, stores
 * it in "HideAndSeekNavigation" and fires "ActivityDialogue@HideAndSeekStart". Otherwise it clears
 * that property and fires "ActivityDialogue@HideAndSeekStop".
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Lantaro.MyChild.Model
{
	public class HideAndSeekEvent : ObserveableGameEvent<IHideAndSeekEvent>, IHideAndSeekEvent
	{
		public bool Starting { get; set; }

		protected override bool InvokeInternal()
		{
            Log.Error("Firing hide and seek!!!!!");
            Log.Error("Invoking hide and seek");
			if (Starting)
			{
				List<string> nav = GameRules<MyChildRules>.GetAs<INavigation, GroupedNavigation>("HideAndSeek").Navigations.Select(t => t.SceneName).ToList();
				// UnityEngine.Random.Range with ints excludes the upper bound, so the index stays
				// within 0 to Count - 1; an empty navigation list leaves no valid index.
				int randomNavigationNumber = Random.Range(0, nav.Count);
				string randomNavigation = nav[randomNavigationNumber];

                Log.Error("Firing hide and seek");
				GameProperties.Set<string>("HideAndSeekNavigation", randomNavigation);
				GameEventService.FireASAP("ActivityDialogue@HideAndSeekStart", Singleton<GameEventService>.Instance);
			}
			else
			{
                Log.Error("Firing hide and seek");
                // An empty string marks that no hide-and-seek scene is active.
                GameProperties.Set<string>("HideAndSeekNavigation", "");
				GameEventService.FireASAP("ActivityDialogue@HideAndSeekStop", Singleton<GameEventService>.Instance, (eventName) =>
                {
                    Debug.LogError("Fired event: " + eventName);
                });
			}

            return base.InvokeInternal();
		}
	}
}
