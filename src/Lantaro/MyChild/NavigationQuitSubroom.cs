/*
 * Shows or hides a target object depending on where the player is. Once the game is loaded it
 * listens to the global "Place" property and finds the Navigation rule whose SceneName matches.
 * The object stays visible only while that navigation is a sub-room whose parent navigation is
 * unlocked, and Update rechecks the parent's lock every frame. GoToParentRoom runs the
 * NavigationActivity linked to the parent navigation if ActivityService allows it. TurnOn and
 * TurnOff share the _enabled flag, so SetActive is called only when the state actually changes.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class NavigationQuitSubroom : ManagedBehaviour
    {
        [SerializeField]
        private GameObject targetObject;
        /// <summary>
        /// Starts as true, so the first TurnOff hides the object and a first TurnOn does nothing.
        /// </summary>
        private bool _enabled = true;
        private Navigation _currentNavigation;
        private List<NavigationActivity> _navActivites;
        /// <summary>
        /// Fetched from the rule set on first access, then reused for the life of this component.
        /// </summary>
        public List<NavigationActivity> NavActivities
        {
            get
            {
                if (_navActivites == null)
                {
                    _navActivites = GameRules<MyChildRules>.GetAs<Activity, NavigationActivity>(true);
                }
                return _navActivites;
            }
        }

        private List<Navigation> _navigations;
        public List<Navigation> Navigations
        {
            get
            {
                if (_navigations == null)
                {
                    _navigations = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true);
                }

                return _navigations;
            }
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            GlobalProperties.Register("Place", OnPlaceUpdated);
            // Applies the current place immediately as well as on later changes.
            OnPlaceUpdated(GlobalProperties.Instance["Place"]);
        }

        private void OnPlaceUpdated(GameProperty placeProperty)
        {
            string placeName = placeProperty.Get<string>();
            Navigation targetNavigation = null;
            // The first Navigation whose SceneName exactly equals the place name wins; any later
            // duplicates are ignored.
            foreach (Navigation nav in Navigations)
            {
                if (nav.SceneName == placeName)
                {
                    targetNavigation = nav;
                    break;
                }
            }

            // When no rule matches, the object is hidden and _currentNavigation keeps whatever
            // value it had before, so Update goes on checking that older navigation.
            if (targetNavigation == null)
            {
                Log.Error("Navigation", "Unable to find Navigation rule that corresponds with place " + placeName);
                TurnOff();
                return;
            }

            _currentNavigation = targetNavigation;

            if (!_currentNavigation.IsSubRoom)
            {
                TurnOff();
                return;
            }

            if (!_currentNavigation.ParentNavigation.IsUnlocked())
            {
                TurnOff();
                return;
            }

            TurnOn();
        }

        /// <summary>
        /// Polls every frame because a parent can become unlocked without any Place change. For
        /// example, if the player is in a sub-room whose parent unlocks later, the object appears
        /// on the next frame.
        /// </summary>
        private void Update()
        {
            if (_currentNavigation == null)
            {
                return;
            }

            // A navigation with no parent is treated the same as a non-sub-room and hides the
            // object.
            if (!_currentNavigation.IsSubRoom || _currentNavigation.ParentNavigation == null)
            {
                if (_enabled)
                {
                    TurnOff();
                }
                return;
            }


            if (_enabled && !_currentNavigation.ParentNavigation.IsUnlocked())
            {
                TurnOff();
                return;
            }

            if (!_enabled && _currentNavigation.ParentNavigation.IsUnlocked())
            {
                TurnOn();
            }
        }

        private void TurnOff()
        {
            if (!_enabled)
            {
                return;
            }

            _enabled = false;
            targetObject.SetActive(false);
        }

        private void TurnOn()
        {
            if (_enabled)
            {
                return;
            }
            
            _enabled = true;
            targetObject.SetActive(true);
        }

        [ContextMenu("GoToParentRoom")]
        public void GoToParentRoom()
        {
            // Relies on a navigation already stored by OnPlaceUpdated; it must only be called once
            // a place has matched.
            var parentNav = _currentNavigation.ParentNavigation;

            NavigationActivity parentActivity = null;
            foreach (NavigationActivity na in NavActivities)
            {
                // Links an activity to the parent by comparing the activity's Navigation string
                // with the parent's Name; the first match is used.
                if (na.Navigation == parentNav.Name)
                {
                    parentActivity = na;
                    break;
                }
            }

            if (parentActivity == null)
            {
                Log.Error("Navigation", "Unable to find NavigationActivity that corresponds with " + parentNav.Name);
                return;
            }

            // If ActivityService refuses, the method stops without logging; otherwise only the
            // activity's name is passed on to run it.
            if(!ActivityService.Instance.CanRunActivity(parentActivity, true, true))
            {
                return;
            }
            ActivityService.Instance.RunActivity(parentActivity.Name);

        }
    }
}
