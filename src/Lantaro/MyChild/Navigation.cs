/*
 * Defines a navigable location rule whose unlocked state lives in a named global game property and
 * whose scene is loaded from the Locations folder. Unlocking walks up the parent chain, while
 * locking affects only this rule and may run macros if the player is inside it. Both raise
 * UnityEvents, and listeners registered through the Register methods are added once.
 * ChangeToNavigation loads the scene through a coroutine when needed, then runs the rule's macros
 * and switches screen. A static coroutine handle lets only one such switch run at a time across
 * all navigations.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using Event = System.Object;
using Debug = UnityEngine.Debug;

namespace Lantaro.MyChild
{
	/// <summary>
	/// A concrete non-generic subclass exists so Unity can serialize the event, since a generic
	/// UnityEvent&lt;T&gt; field is not serialized directly.
	/// </summary>
	[System.Serializable]
	public class NavigationChangedEvent : UnityEvent<INavigation>
	{
	}

	public class Navigation : AbstractRule, INavigation
	{
		private GameProperty _navigationProperty;

		[JsonProperty] public bool KeepSceneLoadedAfterLeaving;
		[JsonProperty("NavigationProperty")] public string NavigationPropertyName { get; protected set; }
#pragma warning disable 612
		[JsonIgnore]
		public GameProperty NavigationProperty
		{
			get
			{
				// Looked up by name on first use and cached; while the cached value is null, the
				// lookup is repeated on each access.
				if (_navigationProperty == null)
				{
					_navigationProperty = AbstractGameProperties<GlobalProperties>.Instance[NavigationPropertyName];
				}
				return _navigationProperty;
			}
		}
#pragma warning restore 612
		[JsonProperty("LeaveRoomName")] public string LeaveRoomName { get; protected set; }

		[JsonProperty("ParentNavigation")] public string ParentNavigationName { get; protected set; }

		[JsonIgnore] public INavigation ParentNavigation { get; private set; }

		[JsonProperty("AmbientSound")]
		[SerializeField]
		public string AmbientSound { get; private set; }

		[JsonProperty("AmbientSoundEvening")]
		[SerializeField]
		public string AmbientSoundEvening { get; private set; }

		[JsonProperty] public List<string> RunMacros { get; protected set; }

		[JsonIgnore]
		public string IsUnlockedPropertyName
		{
			get
			{
				// Derived from Name rather than read from JSON; for Name "Kitchen" this gives
				// "KitchenIsUnlocked".
				return Name + "IsUnlocked";
			}
		}

		public NavigationChangedEvent OnUnlock = new NavigationChangedEvent();
		public NavigationChangedEvent OnLock = new NavigationChangedEvent();

		[JsonProperty("SceneName")]
		[SerializeField]
		public string SceneName { get; private set; }

		[JsonProperty]
		[SerializeField]
		public bool IsSubRoom { get; private set; }

		[JsonProperty]
		[SerializeField]
		public List<string> InsideOnLockMacros { get; protected set; }

		[JsonProperty]
		[SerializeField]
		public List<string> InsideOnLockNoChildMacros { get; protected set; }

		[JsonProperty]
		public List<string> DontUnloadIfAnySceneLoaded { get; protected set; }
		
		public bool AreDontUnloadConditionsMet()
		{
			// A null or empty list means nothing holds this scene loaded; otherwise any one listed
			// navigation whose scene is loaded is enough to return true.
			if (DontUnloadIfAnySceneLoaded.IsNullOrEmpty())
			{
				return false;
			}
			foreach (string  sceneName in DontUnloadIfAnySceneLoaded)
			{
				Navigation navigation = MyChildRules.GetAs<INavigation, Navigation>(sceneName, true);
				if (navigation.IsLoaded())
				{
					return true;
				}
			}

			return false;
		}
		
		public static Navigation Create(string name, string sceneName, string parentNavigationName, bool isSubRoom, bool keepSceneLoadedAfterLeaving, List<string> dontUnloadIfAnySceneLoaded, string ambientSound, string ambientSoundEvening, List<string> runMacros, string navigationPropertyName, List<string> insideOnLockMacros, List<string> insideOnLockNoChildMacros)
		{
			Navigation newNavigation = new Navigation();
			newNavigation.Name = name;
			// Derived from the name rather than passed in; for name "Kitchen" this gives
			// "LeaveKitchen".
			newNavigation.LeaveRoomName = "Leave" + name;
			newNavigation.SceneName = sceneName;
			newNavigation.ParentNavigationName = parentNavigationName;
			newNavigation.IsSubRoom = isSubRoom;
			newNavigation.KeepSceneLoadedAfterLeaving = keepSceneLoadedAfterLeaving;
			newNavigation.DontUnloadIfAnySceneLoaded = dontUnloadIfAnySceneLoaded;
			newNavigation.AmbientSound = ambientSound;
			newNavigation.AmbientSoundEvening = ambientSoundEvening;
			newNavigation.RunMacros = runMacros;
			newNavigation.NavigationPropertyName = navigationPropertyName;
			newNavigation.InsideOnLockMacros = insideOnLockMacros;
			newNavigation.InsideOnLockNoChildMacros = insideOnLockNoChildMacros;
			return newNavigation;
		
		}


		public void Unlock()
		{
			// Unlocks the parent first through its own Unlock, so unlocking a child also unlocks
			// every ancestor reachable through ParentNavigation before this rule's listeners are
			// told.
			if (ParentNavigation != null)
			{
				ParentNavigation.Unlock();
			}
#pragma warning disable 612
			if (NavigationProperty != null)
#pragma warning restore 612
			{
#pragma warning disable 612
				NavigationProperty.Set(true);
#pragma warning restore 612
			}
			OnUnlock.Invoke(this);
		}

		/// <summary>
		/// Same as Unlock but leaves the parent chain untouched; OnUnlock fires whether or not the
		/// property exists.
		/// </summary>
		public void UnlockOnly()
		{
#pragma warning disable 612
			if (NavigationProperty != null)
#pragma warning restore 612
			{
#pragma warning disable 612
				NavigationProperty.Set(true);
#pragma warning restore 612
			}
			OnUnlock.Invoke(this);
		}

		public bool IsUnlocked()
		{
#pragma warning disable 612
			if (NavigationProperty == null)
#pragma warning restore 612
			{
				return false;
			}
			// Counts as unlocked only if its own property is true and its parent, checked
			// recursively, is unlocked too; a missing property gives false.
			if (ParentNavigation != null)
			{
#pragma warning disable 612
				return NavigationProperty.Get<bool>() && ParentNavigation.IsUnlocked();
#pragma warning restore 612
			}
#pragma warning disable 612
			return NavigationProperty.Get<bool>();
#pragma warning restore 612
		}

		public void Lock()
		{
#pragma warning disable 612
			if (NavigationProperty != null)
#pragma warning restore 612
			{
#pragma warning disable 612
				NavigationProperty.Set(false);
#pragma warning restore 612
			}
			// Locking does not touch parents. When the player is inside this navigation, one of
			// two macro lists runs, chosen by whether ChildAwayState (defaulting to Available)
			// says the child is available.
			if (Restrictions.Navigation.IsInsideNavigation(Name))
			{
				if (AbstractGameProperties<GlobalProperties>.Get<AwayState>("ChildAwayState", AwayState.Available) == AwayState.Available)
				{
					ActivityService.Instance.FoundAndRunMacros(InsideOnLockMacros);
				}
				else
				{
					ActivityService.Instance.FoundAndRunMacros(InsideOnLockNoChildMacros);
				}
			}
			OnLock.Invoke(this);
		}

		public void RegisterOnUnlock(UnityAction<INavigation> action)
		{
			// Removing before adding keeps an action from being registered twice when it is
			// registered again.
			OnUnlock.RemoveListener(action);
			OnUnlock.AddListener(action);
		}

		public void RegisterOnLock(UnityAction<INavigation> action)
		{
			OnLock.RemoveListener(action);
			OnLock.AddListener(action);
		}

		/// <summary>
		/// Static, so one handle is shared by every Navigation; while it is set, each
		/// ChangeToNavigation call on any navigation returns without effect.
		/// </summary>
		private static Coroutine _loadAndSwitchNavigationCoroutine = null;

		public static bool IsNavigationSwitchInProgress()
		{
			return _loadAndSwitchNavigationCoroutine != null;
		}
		
		public void ChangeToNavigation()
		{
			if (IsNavigationSwitchInProgress())
			{
				return; // prevent navigating twice
			}

			// An already loaded scene switches within this call; otherwise the switch happens
			// frames later, once the coroutine has loaded it.
			if (!SceneService.IsSceneLoaded("Locations/" + SceneName))
			{
				_loadAndSwitchNavigationCoroutine = SceneService.Instance.StartCoroutine(LoadAndSwitchNavigation());				
			}
			else
			{
				RunSceneMacroAndSwitch();
			}
		}

		public bool IsLoaded()
		{
			return SceneService.IsSceneLoaded("Locations/" + SceneName);
		}

		public void SetAsUnloaded()
		{
			SceneService.MarkSceneAsUnloaded(PRIBEVAN.Utils.SceneAttribute.GetAssetPathWithExtension("Locations/" + SceneName));
		}
		
		IEnumerator LoadAndSwitchNavigation()
		{
			UISceneRoot artRoot = Game.Find<UISceneRoot>("Art");

			// Clears the art root's earlier dependencies so that only this location's scene is
			// waited on.
			artRoot.ResetDependencies();
			artRoot.AddSceneDependency("Locations/" + SceneName);

			yield return artRoot.WaitFOrLoadDependencies();

			// Waits one further frame after the dependencies report loaded before switching.
			yield return null;

			// The handle is cleared before switching, so the in-progress check is already false
			// while the macros and screen change run.
			_loadAndSwitchNavigationCoroutine = null;

			RunSceneMacroAndSwitch();
		}

		void RunSceneMacroAndSwitch()
		{
			ActivityService.Instance.FoundAndRunMacros(RunMacros);
		
			// Macros run even when SceneName is empty; only the screen change is skipped.
			if (!string.IsNullOrEmpty(SceneName))
			{
				GameManager.Instance.ChangedScreen(SceneName);
			}			
		}	
		protected override void OnInitialise()
		{
			base.OnInitialise();

			// Null JSON fields become empty strings or lists here, so later code can test them
			// with IsNullOrEmpty and iterate RunMacros without null checks.
			if (NavigationPropertyName == null)
			{
				NavigationPropertyName = string.Empty;
			}

			if (ParentNavigationName == null)
			{
				ParentNavigationName = string.Empty;
			}

			if (RunMacros == null)
			{
				RunMacros = new List<string>();
			}

			if (AmbientSound == null)
			{
				AmbientSound = string.Empty;
			}
			
			if (AmbientSoundEvening == null)
			{
				AmbientSoundEvening = string.Empty;
			}

			if (SceneName == null)
			{
				SceneName = string.Empty;
			}
		}

		protected override void OnPreProcess()
		{
			base.OnPreProcess();

			Log.ErrorIf("NavigationRule",
						string.IsNullOrEmpty(NavigationPropertyName),
						"Navigation Property Name is invalid for " + Name);
		}

		protected override void OnPostProcess()
		{
			base.OnPostProcess();

			Log.ErrorIf("Navigation",
						string.IsNullOrEmpty(NavigationPropertyName),
						"Navigation rule '" + Name + "' property name is null and failed to initialise properly",
						null);
			// Only logs when the global property is missing; post-processing carries on and the
			// parent is still resolved.
			Log.ErrorIf("NavigationRule",
						!AbstractGameProperties<GlobalProperties>.Contains(NavigationPropertyName),
						"Rule " + Name + " is unable to find property " + NavigationPropertyName, null);
			// The parent is resolved by name here, after all rules are loaded; an empty name
			// leaves ParentNavigation null, and the rule then has no parent.
			if (!string.IsNullOrEmpty(ParentNavigationName))
			{
				ParentNavigation = MyChildRules.Get<INavigation>(ParentNavigationName, false);
			}
		}
	}
}
