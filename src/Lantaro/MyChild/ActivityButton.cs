/*
 * Drives a button from a list of activity names: on game load they are resolved into
 * activity/navigation pairs, and the parent MultiScenePanel's name is remembered. Each frame,
 * Update makes the button interactable when any cached navigation is unlocked, but only while the
 * current place matches that panel. Pressing runs the first activity whose navigation is unlocked
 * and which ActivityService allows, then fires OnValidPress; if none qualifies, OnInvalidPress
 * fires instead.
 */
using DialogueModel;
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Commands;
using static PRIBEVAN.Dialogue;
using PRIBEVAN.Localization;
using Newtonsoft.Json;
using Rewired;
using RTLTMPro;
using Lantaro.MyChild;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ActivityButton : AbstractButton
    {
        /// <summary>
        /// Order matters: Run picks the first eligible entry, so earlier names win when several are
        /// available.
        /// </summary>
        [SerializeField]
        [ActivityAttribute]
        protected List<string> activities;

        public IEnumerable<string> Activities { get { return activities; } }

        /// <summary>
        /// Entries whose navigation lookup came back null stay in the list and are skipped by
        /// Update and Run.
        /// </summary>
        protected List<KeyValuePair<Model.Activity, INavigation>> _cachedActivityNavigationPairs;

        public UnityEvent OnValidPress;
        public UnityEvent OnInvalidPress;

        /// <summary>
        /// Stays null without a parent MultiScenePanel, and then Update runs in every place.
        /// </summary>
        private string _rootSceneName;

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            CacheActivities();

            MultiScenePanel parentPanel = GetComponentInParent<MultiScenePanel>();
            if (parentPanel != null)
            {
                _rootSceneName = parentPanel.GameObjectName;
            }

            // Set last so that Update does nothing until the cache and the panel name are ready.
            canUpdate = true;
        }

        /// <summary>
        /// Gets the set of unlockable activities that this button represents.  Override to extend
        /// the way how activities are attained.
        /// </summary>
        protected virtual void CacheActivities()
        {
            // Names that fail to load are logged and skipped, so the list can be shorter than
            // activities.
            _cachedActivityNavigationPairs = new List<KeyValuePair<Model.Activity, INavigation>>(activities.Count);
            foreach (string activityName in activities)
            {
                Model.Activity activity = GameRules.Get<Model.Activity>(activityName, false);
                if (activity == null)
                {
                    Log.Error(nameof(ActivityButton), $"ActivityButton unable to load activity with name {activityName}", GameObject);
                    continue;
                }
                INavigation navigation = GameRules.Get<INavigation>(activity.Navigation, false);
                _cachedActivityNavigationPairs.Add(new KeyValuePair<Model.Activity, INavigation>(activity, navigation));
            }
        }

        bool canUpdate;
        private void Update()
        {
            if (_button == null)
            {
                return;
            }

            if (!canUpdate)
            {
                return;
            }

            if (_rootSceneName != null)
            {
                if (GameTimeService.Instance.Place != _rootSceneName)
                {
                    return;
                }
            }

            if (_cachedActivityNavigationPairs == null)
            {
                CacheActivities();
            }

            // Example: with one locked and one unlocked navigation the button becomes
            // interactable; an empty list falls through to disabled.
            foreach (KeyValuePair<Model.Activity, INavigation> pair in _cachedActivityNavigationPairs)
            {
                INavigation navigation = pair.Value;
                if (navigation != null && navigation.IsUnlocked())
                {
                    _button.interactable = true;
                    return;
                }
            }

            _button.interactable = false;
        }

        public override void Run()
        {
            base.Run();

            if (_cachedActivityNavigationPairs == null)
            {
                CacheActivities();
            }

            foreach (KeyValuePair<Model.Activity, INavigation> pair in _cachedActivityNavigationPairs)
            {
                INavigation navigation = pair.Value;
                // CanRunActivity is checked only here, so an interactable button can still lead to
                // OnInvalidPress.
                if (navigation != null && navigation.IsUnlocked() &&
                    ActivityService.Instance.CanRunActivity(pair.Key, false, true))
                {
                    ActivityService.Instance.RunActivity(pair.Key.Name);
                    if (OnValidPress == null)
                    {
                        return;
                    }

                    OnValidPress.Invoke();
                    return;
                }
            }

            if (OnInvalidPress != null)
            {
                OnInvalidPress.Invoke();
            }
        }
    }
}
