/*
 * Collects NavigationButton components from this panel's direct children into a dictionary keyed
 * by destination scene. Callers can then switch every collected button to Disabled or Active at
 * once. The collection is built in OnAwake when missing, and the panel registers with Game in
 * OnStart.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;

using System.Collections.Generic;

using UnityEngine;

namespace Lantaro.MyChild
{
    public class NavigationPanel : AbstractPanel
    {
        [SerializeField]
        private int numOfButtons = 0;

        private Dictionary<string, NavigationButton> _buttons;

        protected override void OnAwake()
        {
            // A rebuild runs when either cached reference is missing, and it refreshes both the
            // CanvasGroup and the button map.
            if (_buttons == null || _canvasGroup == null)
            {
                Reset();
            }
        }

        protected override void OnStart()
        {
            Game.Register(this, true);
        }

        /// <summary>
        /// Depends on _buttons having been built in OnAwake; each button applies the state to its
        /// own CanvasGroup.
        /// </summary>
        public void DisableAllButtons()
        {
            foreach (var item in _buttons)
            {
                item.Value.SetState(ButtonState.Disabled);
            }
        }

        public void EnableAllButtons()
        {
            foreach (var item in _buttons)
            {
                item.Value.SetState(ButtonState.Active);
            }
        }

        private void Reset()
        {
            _canvasGroup = gameObject.GetComponent<CanvasGroup>();
            _buttons = new Dictionary<string, NavigationButton>();
            var buttonsArray = new List<NavigationButton>();
            // Iterating the transform visits only direct children, so buttons nested deeper are
            // not collected.
            foreach (Transform t in gameObject.transform)
            {
                var button = t.gameObject.GetComponent<NavigationButton>();
                if (button != null)
                {
                    buttonsArray.Add(button);
                }
            }

            foreach (var button in buttonsArray)
            {
                // Buttons without a destination scene are logged and left out, so the bulk enable
                // and disable calls never reach them.
                if (!string.IsNullOrEmpty(button.NavigateToScene))
                {
                    _buttons.AddOrUpdate(button.NavigateToScene, button);
                } else
                {
                    Log.Error("Navigation", $"Couldn't add button did not specify a scene to navigate to.", button.gameObject);
                }
            }

            // Written back to the serialized field, so the inspector shows how many buttons were
            // keyed.
            numOfButtons = _buttons.Count;
        }
    }
}
