/*
 * Drives a button that starts a named activity and follows the lock state of that activity's
 * navigation. After the game loads, SetupVariables resolves the activity rule to its Activity and
 * Navigation objects and subscribes to their lock and unlock events. It also sets the panel's
 * CanvasGroup interactability from the current unlock state, and the component disables itself if
 * setup fails. A press calls Run, which asks ActivityService whether the activity may run, then
 * either runs it with OnValidPress and the accept sound, or plays the deny sound. SetState lets a
 * parent panel override interactability directly.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;
using PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Audio;

namespace Lantaro.MyChild
{
    public class NavigationButton : Model.RestrictedAbstractButton
    {
        /// <summary>
        /// Destination scene; NavigationPanel keys its buttons by it. FormerlySerializedAs keeps
        /// values saved under _navigateToScene.
        /// </summary>
        [PRIBEVAN.Utils.Scene, FormerlySerializedAs("_navigateToScene"), SerializeField]
        private string _scene = null;
        /// <summary>
        /// Required activity rule name; when it is empty SetupVariables fails and the component
        /// disables itself.
        /// </summary>
        [Activity(typeof(NavigationActivity)), SerializeField]
        private string activityRule = null;
        private string _navigationRule = null;

        [SerializeField] private Interactable _interactable = null;

        public UnityEvent OnValidPress;

        private bool _previousInteractable = false;

        [SerializeField, EnumFlag]
        private TimeOfDayPeriod _standardOpenPeriods;

        /// <summary>
        /// Audio event names played for an accepted press and a refused press.
        /// </summary>
        [SerializeField]
        [Audio.AudioEvent]
        private string OnValidRoomAudio = "SFX/RoomChoice";
        [SerializeField]
        [Audio.AudioEvent]
        private string OnInvalidRoomAudio = "SFX/RoomDeny";

        private string _rootSceneName = string.Empty;
        private Activity _activity = null;
        private Navigation _navigation = null;
        private string _sceneName = null;
        public UnityEvent OnCorrectScene;
        public UnityEvent OnIncorrectScene;

        public string NavigateToScene
        {
            get { return _scene; }
        }

        /// <summary>
        /// Fills _interactable from this GameObject only when the inspector left it empty; called
        /// from both OnAwake and OnReset.
        /// </summary>
        private void InitialiseNavigation()
        {
            if (_interactable == null)
            {
                _interactable = GetComponent<Interactable>();
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            InitialiseNavigation();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            // SetupVariables reads game rules, so it runs only once the game has loaded; on
            // failure the error names this GameObject and the component is disabled.
            if (!SetupVariables())
            {
                Log.Error("NavigationButton", $"Unable to properly set up variables in {gameObject.name}", gameObject);
                this.enabled = false;
                return;
            }

            if (_interactable != null)
            {
                _previousInteractable = _interactable.IsInteractable();
            }
        }

        /// <summary>
        /// Active and Denied make the CanvasGroup interactable, while Disabled and Inactive do not.
        /// Any other value is logged and returns false with nothing changed. A later navigation
        /// lock or unlock event overwrites whatever this sets.
        /// </summary>
        public bool SetState(ButtonState state)
        {
            switch(state)
            {
                case ButtonState.Active: _panel.CanvasGroup.interactable = true; break;
                case ButtonState.Denied: _panel.CanvasGroup.interactable = true; break;
                case ButtonState.Disabled: _panel.CanvasGroup.interactable = false; break;
                case ButtonState.Inactive: _panel.CanvasGroup.interactable = false; break;
                default:
                    Log.Error("UI", $"Failed to change the button's state. State was not handled {state.ToString()}'");
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the CanvasGroup flag, so it reflects whichever of SetState or the lock handlers
        /// wrote last.
        /// </summary>
        public bool CurrentState()
        {
            return _panel.CanvasGroup.interactable;
        }

        protected override void OnReset()
        {
            InitialiseNavigation();
        }

        /// <summary>
        /// The activity must be resolved before its Navigation name can be looked up, and both are
        /// fetched only while their cache is null. The root scene name comes from the nearest
        /// MultiScenePanel parent when one exists. The method returns false when the rule name is
        /// empty or _button is null, and in those cases the CanvasGroup is left untouched.
        /// </summary>
        private bool SetupVariables()
        {
            //Find what scene this navigation was initialised in
            var parentPanel = GetComponentInParent<MultiScenePanel>();
            if (parentPanel != null)
            {
                _rootSceneName = parentPanel.GameObjectName;
            }

            if (string.IsNullOrEmpty(activityRule))
            {
                Log.Error("NavigationButton", $"No activity rule defined in {gameObject.name}", gameObject);
                return false;
            }

            if (_button == null)
            {
                return false;
            }

            if (_activity == null)
            {
                _activity = GameRules<MyChildRules>.Get<Activity>(activityRule);
            }

            if (_navigation == null)
            {
                // Looks up the navigation named by the activity and returns it as the concrete
                // Navigation type.
                _navigation = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(_activity.Navigation, true);
            }
            _sceneName = _navigation.SceneName;
            _navigation.OnLock.AddListener(this.OnNavigationLock);
            _navigation.OnUnlock.AddListener(this.OnNavigationUnlock);

            // The initial state mirrors the unlock state; the lock and unlock handlers keep it in
            // step afterwards.
            _panel.CanvasGroup.interactable = _navigation.IsUnlocked();
            return true;
        }

        private void OnNavigationLock(INavigation navigation)
        {
            _panel.CanvasGroup.interactable = false;
        }

        private void OnNavigationUnlock(INavigation navigation)
        {
            _panel.CanvasGroup.interactable = true;
        }

        public void OnClick()
        {
            Run();
        }

        /// <summary>
        /// CanRun is evaluated once per press; OnValidPress listeners are invoked after RunActivity
        /// returns.
        /// </summary>
        public override void Run()
        {
            if (CanRun())
            {
                ActivityService.Instance.RunActivity(activityRule);
                OnValidPress.Invoke();
                AudioManager.Controller.PlayAudioEvent(OnValidRoomAudio, true);
            } else
            {
                AudioManager.Controller.PlayAudioEvent(OnInvalidRoomAudio, true);
            }
        }

        public bool CanInteract()
        {
            return _interactable.IsInteractable();
        }

        /// <summary>
        /// Both checks must pass; the ActivityService check comes first, so the base restriction is
        /// not evaluated when the service refuses.
        /// </summary>
        public override bool CanRun()
        {
            return ActivityService.Instance.CanRunActivity(activityRule, true) && base.CanRun();
        }

        public void ChangeNavigation(string eventName, string iconResource)
        {
            Log.Error("Game", $"NOT IMPLEMENTED!");
        }
    }
}
