using PRIBEVAN;
using PRIBEVAN.Managed;
using PRIBEVAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
	[RequireComponent(typeof(RectTransform))]
	public class CanvasPanel : ManagedBehaviour, IChangedScreen
	{
		[Path("Scenes", "unity", PathType.Unity), SerializeField] 
		private string _sceneName;
		
		private MultiScenePanel _activePanel;
		private MultiScenePanel[] _childPanels;
		private int _childCount = -1;

		public string SceneName => _sceneName;

		/// <summary>
		/// List of navigations that were kept loaded when left because their dont-unload conditions were met.
		/// They are unloaded later, once those conditions no longer hold.
		/// </summary>
		private List<Navigation> conditionalDestroyNavigations = new List<Navigation>();

		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			
			Game.Register(this);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			
			// Registered only after the game has loaded, so "Place" changes before that are not
			// seen here.
			GlobalProperties.Register("Place", OnChangedScreen);

			// Every direct child is activated so that panels can be found and shown or hidden
			// through their own state rather than GameObject activity.
			foreach (Transform item in Transform)
			{
				item.gameObject.SetActive(true);
			}
		}

		public void OnChangedScreen(GameProperty sceneProperty)
		{
			string sceneName = sceneProperty.Get<string>();
			StartCoroutine(SwitchUI(sceneName));
		}

		public void ChangedScreen(string screenName)
		{
			
		}

		/// <summary>
		/// Shows the panel named sceneName, hides the rest, then unloads panels whose navigation
		/// allows it and fires "Utility/PostChangeScene".
		/// </summary>
		private IEnumerator SwitchUI(string sceneName)
		{
			// give one frame for anything that needs to offset before we de-activate everything
			yield return null;
			
			MultiScenePanel previousPanel = _activePanel;
			// Re-entering the same screen clears previousPanel, so the active panel is neither
			// disabled nor destroyed.
			if (previousPanel != null && previousPanel.name.EqualsInvariant(sceneName))
			{
				previousPanel = null;
			}

			yield return new WaitForEndOfFrame();
			
			// The panel cache is rebuilt when the child count changes, because panels can be
			// destroyed or loaded in between switches.
			if (_childCount != transform.childCount || _childPanels == null || _childPanels.Length == 0) _childPanels = GetComponentsInChildren<MultiScenePanel>(true);

			int panelCount = _childPanels.Length;
			for (var index = 0; index < panelCount; index++)
			{
				MultiScenePanel panel = _childPanels[index];
				// If no child matches sceneName, _activePanel keeps its old value while every
				// panel other than the previous one is hidden.
				if (panel.gameObject.name.EqualsInvariant(sceneName))
				{
					_activePanel = panel;
					
					Log.ErrorIf("UI", panel.IsComparable, $"Panel '{panel.gameObject.name}' has a custom comparer that was not used");
					panel.Enable();
				}
				else if (panel != previousPanel)
				{
					panel.Disable();
				}
			}

			if (previousPanel != null)
			{
				bool didDisable = previousPanel.TargetState;
				previousPanel.Disable();
				
				string previousPanelName = previousPanel.name;
				DestroyScenePanelIfConditionsAreMet(previousPanelName, previousPanel);
			}

			DestroyLeftoverScenesIfConditionsAreMet();
			
			yield return null;
			Game.RefreshRegister();
			GameEventService.Fire("Utility/PostChangeScene", this);
		}


		/// <summary>
		/// Walks backwards because entries are removed while iterating.
		/// </summary>
		private void DestroyLeftoverScenesIfConditionsAreMet()
		{
			// Check there isn't leftover scenes from navigations that had previously marked themselves as not unloading, but then later changed
			// And we only actually iterate if there is a condition to do so
			if (conditionalDestroyNavigations.IsNullOrEmpty()) return;
			for (int i = conditionalDestroyNavigations.Count - 1; i >= 0; i--)
			{
				Navigation navigation = conditionalDestroyNavigations[i];

				// This needs _activePanel to be set, so it must only run after a panel has been
				// matched.
				bool isActiveNavigation = _activePanel.name == navigation.Name;
				if (isActiveNavigation) continue;
				
				bool passes = navigation.AreDontUnloadConditionsMet();
				if (passes == false)
				{
					MultiScenePanel match = _childPanels.FindMatch(panel => panel.name == navigation.Name);
					if (match == null)
					{
						Log.Error($"Unable to delete gameobject with MultiScenePanel that corresponds to navigation {navigation.Name}");
					}
					else
					{
						Destroy(match.gameObject);
					}
					
					navigation.SetAsUnloaded();
					conditionalDestroyNavigations.RemoveAt(i);
				}
			}
		}
		
		/// <summary>
		/// Navigations without a rule, or with KeepSceneLoadedAfterLeaving set, are never destroyed
		/// by this method.
		/// </summary>
		private void DestroyScenePanelIfConditionsAreMet(string panelName, MultiScenePanel previousPanel)
		{
			if (GameRules<MyChildRules>.Contains<INavigation>(panelName) == false) return;
			Navigation navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(panelName, true);

			if (navigation == null || navigation.KeepSceneLoadedAfterLeaving) return;

			// When the dont-unload conditions hold, the panel stays loaded and is queued so later
			// scene switches recheck it.
			bool shouldDestroy = navigation.AreDontUnloadConditionsMet();
			if (shouldDestroy)
			{
				// If we don't unload initially because the conditions to keep it loaded was met
				// Then on subsequent leaves from this navigation, we don't recheck the condition if it should be unloaded
				// So we add this to a check
				conditionalDestroyNavigations.AddOrUpdate(navigation);
				return;
			}
			
			// The navigation is dropped from the queue before destroying, so the leftover pass
			// does not try to destroy it again.
			conditionalDestroyNavigations.Remove(navigation);
			
			// If KeepSceneLoadedAfterLeaving == false then the scene will be dynamically loaded each time we navigate to the Panel
			// so we should destroy it after we leave the scene
			Destroy(previousPanel.gameObject);
			navigation.SetAsUnloaded();
		}
	}
}
