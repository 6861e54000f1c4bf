/*
 * A behaviour registered with Game that holds a canvas group and a Live2DPanel and offers
 * EnterState and ExitState coroutines. Both coroutines set the canvas group's alpha to 1 when one
 * is present and finish in the same step, with no fade. The obsolete child-state rule name is
 * still serialized and resolved through the MyChild rules when asked.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ShowState : ManagedBehaviour
    {
        protected enum FadeInState
        {
            IDLE,
            FADEIN,
            FADEOUT
        }

        [System.Obsolete("No need for child state rules")]
        [ChildState(Default = "Any")]
        [SerializeField] string _childStateRule;

        [System.Obsolete("Use the panels show state or an AvatarRule, which is used by navigation")]
        public string ChildStateRuleName => _childStateRule;
        /// <summary>
        /// Resolved on every access from the serialized name; nothing is cached.
        /// </summary>
        public ChildState ChildStateRule => GameRules<MyChildRules>.Get<ChildState>(_childStateRule);

        [SerializeField] CanvasGroup _canvasGroup;

        [SerializeField] Live2DPanel _panel;

        /// <summary>
        /// Reads the global "ChildAwayState" property, with Available as the default.
        /// </summary>
        AwayState CurrentAwayState => AbstractGameProperties<GlobalProperties>.Get<AwayState>("ChildAwayState", AwayState.Available);

        protected override void OnRegister()
        {
            base.OnRegister();

            // Registered under the ShowState type during OnRegister, before OnGameLoaded runs.
            Game.Register<ShowState>(this);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            // GetComponent is reached only when no serialized canvas group is set, so an
            // unset field falls back to the component on this object.
            if (_canvasGroup == null)
            {
                _canvasGroup = this.GetComponent<CanvasGroup>();
            }

            // Unlike the canvas group, the panel reference is always replaced by the component on
            // this object, overriding any serialized value.
            _panel = this.GetComponent<Live2DPanel>();
        }

        public IEnumerator EnterState()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = 1f;
            }
            yield break;
        }


        public IEnumerator ExitState()
        {
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = 1f;
            }
            yield break;
        }
    }
}
