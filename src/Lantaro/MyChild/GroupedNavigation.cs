/*
 * Treats a named list of navigation rules as one unit. Locking or unlocking it locks or unlocks
 * each member, and it counts as unlocked only when every member's navigation property is true. The
 * names come from JSON and are resolved to Navigation rules in OnPostProcess, so the three state
 * methods need post-processing to have filled Navigations first.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	public class GroupedNavigation : AbstractRule, INavigation
	{

		[JsonProperty] public List<string> NavigationNames;

		[JsonIgnore] public List<Navigation> Navigations;

		public static GroupedNavigation Create(string name, List<string> navigationNames)
		{
			GroupedNavigation groupedNavigations = new GroupedNavigation();
			groupedNavigations.Name = name;
			groupedNavigations.NavigationNames = navigationNames;
			return groupedNavigations;
		}
		
		public void Unlock()
		{
			foreach (Navigation navigation in Navigations)
			{
				navigation.Unlock();
			}
		}

		public bool IsUnlocked()
		{
			// Reads each member's property directly rather than calling its IsUnlocked, so
			// members' parents are not checked; an empty group returns true.
			foreach (Navigation navigation in Navigations)
			{
				if (!navigation.NavigationProperty.Get<bool>())
				{
					return false;	
				}	
			}
			return true;
		}

		public void Lock()
		{
			foreach (Navigation navigation in Navigations)
			{
				navigation.Lock();
			}
		}

		protected override void OnInitialise()
		{
			if (NavigationNames == null)
			{
				// Turning a null list into an empty one means OnPostProcess iterates nothing
				// instead of failing on null.
				NavigationNames = new List<string>();
			}
		}
	
		protected override void OnPostProcess()
		{
			Navigations = new List<Navigation>();
			foreach (string navigationName in NavigationNames)
			{
				Navigations.Add(MyChildRules.Get<INavigation>(navigationName, false) as Navigation);
			}
		}
	}
}
