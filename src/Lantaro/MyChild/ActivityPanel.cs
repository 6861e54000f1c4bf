/*
 * Shows or hides a named panel depending on whether its own activity, another activity, or no
 * activity is running. On load it subscribes to the global "IsOnGoingActivity" property and
 * applies its current value once. The base load behaviour runs only when the panel's own activity
 * has not already started.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ActivityPanel : AbstractNamedPanel
    {
        [SerializeField]
        [Activity(AllowNull = true)]
        private string _activity;

        public string Activity
        {
            get
            {
                return _activity;
            }
            set
            {
                _activity = value;
            }
        }

        [SerializeField] Image _image;

        [Tooltip("If true, will disable itself whenever another activity has started (such as finding drawing, Hide And Seek")]
        public bool HideOnOtherStartedActivity;

        public bool ShowOnlyIfStarted;

        protected override void OnGameLoaded()
        {
            AbstractGameProperties<GlobalProperties>.Register("IsOnGoingActivity", new UnityAction<GameProperty>(StartedActivityChanged));
            // Applies the current value right away instead of waiting for the next change of the
            // property.
            StartedActivityChanged(AbstractGameProperties<GlobalProperties>.Instance["IsOnGoingActivity"]);

            if (!Singleton<ActivityService>.Instance.IsActivityStarted(_activity))
            {
                base.OnGameLoaded();
            }
        }

        private void StartedActivityChanged(GameProperty isOnGoingActivity)
        {
            if (!HideOnOtherStartedActivity)
            {
                return;
            }

            // The panel's own running activity wins over the global flag and shows it instantly.
            // With no activity running, it shows unless ShowOnlyIfStarted is set. Any other
            // ongoing activity hides it.
            if (Singleton<ActivityService>.Instance.IsActivityStarted(_activity))
            {
                EnableInstant();
            }
            else if (!isOnGoingActivity.Get<bool>())
            {
                if (!ShowOnlyIfStarted)
                {
                    Enable();
                }
                else
                {
                    Disable();
                }
            }
            else
            {
                Disable();
            }
        }
    }
}
