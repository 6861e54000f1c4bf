/*
 * Defines the data-driven activity rule: an Activity names an optional navigation target, macros
 * to run, a cost, labels and a one-time tutorial. Prepare readies the navigation target and writes
 * its scene to the NavigateTo property. Run marks the activity as run and hands its macros to
 * ActivityService. NavigationActivity additionally switches to its navigation and may queue the
 * tutorial. OnInitialise fills nulls and clamps the cost, so later code can read these lists and
 * strings without null checks.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using Model;
using Partner;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    [DataModel]
    public class Activity : AbstractRule, IProgress, IRun, ILabelled
    {
        [JsonProperty]
        public string Navigation { get; protected set; }

        [JsonProperty("TutorialNotification")]
        public string Tutorial { get; protected set; }

        [JsonProperty("TutorialProperty")]
        public string TutorialProperty { get; protected set; }

        [JsonProperty]
        public List<string> RunMacros { get; protected set; }

        [JsonProperty]
        public int Cost { get; protected set; }

        [JsonProperty("Labels")]
        public List<string> _labels { get; protected set; }

        [JsonProperty("SharedLabels")]
        public List<string> SharedCostWithLabel { get; protected set; }

        [JsonProperty]
        public List<string> Restrictions { get; protected set; }

        [JsonIgnore]
        public IEnumerable<string> Labels { get { return _labels; } }

        [JsonIgnore]
        private List<string> _labelList;

        [JsonIgnore]
        public List<string> LabelList
        {
            // Built from _labels on first read and then cached, so labels changed afterwards are
            // not reflected here.
            get
            {
                if (_labelList == null)
                {
                    _labelList = _labels.ToList();
                }

                return _labelList;
            }
        }

        [JsonProperty]
        public bool IsRunning { get; set; }
        [JsonProperty]
        public bool HasRun { get; set; }

        public static void FillValues(Activity activity, string name, string navigation, string tutorial, string tutorialProperty, List<string> runMacros, int cost, List<string> labels, List<string> sharedLabels, List<string> restrictions)
        {
            activity.Name = name;
            activity.Navigation = navigation;
            activity.Tutorial = tutorial;
            activity.TutorialProperty = tutorialProperty;
            activity.RunMacros = runMacros;
            activity.Cost = cost;
            activity._labels = labels;
            activity.SharedCostWithLabel = sharedLabels;
            activity.Restrictions = restrictions;
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // Negative costs become 0; positive costs are kept.
            if (Cost <= 0)
            {
                Cost = 0;
            }

            // A null or empty name becomes DummyName.
            if (string.IsNullOrEmpty(Name))
            {
                Name = "DummyName";
            }

            if (_labels == null)
            {
                _labels = new List<string>();
            }

            if (SharedCostWithLabel == null)
            {
                SharedCostWithLabel = new List<string>();
            }

            if (Restrictions == null)
            {
                Restrictions = new List<string>();
            }

            if (Navigation == null)
            {
                Navigation = string.Empty;
            }
            // TutorialProperty gets no default; TryPromptTutorialIfAny checks it for empty
            // instead.
            if (Tutorial == null)
            {
                Tutorial = string.Empty;
            }

            if (RunMacros == null)
            {
                RunMacros = new List<string>();
            }
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
        }

        public virtual void Prepare()
        {
            //Check navigation
            if (!string.IsNullOrEmpty(Navigation))
            {
                var nav = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(Navigation, true);

                if (nav == null)
                {
                    // A missing navigation is only logged, and Prepare continues.
                    Debug.LogError("Unable to find navigation with name " + Navigation + " for activity " + this.Name);
                } else
                {
                    // Unlocks the navigation only when the current place differs from its scene.
                    // The scene name is then written to Navigation/NavigateTo in either case.
                    if (Singleton<GameTimeService>.Instance.Place != nav.SceneName)
                    {
                        nav.Unlock();
                    }

                    GlobalProperties.Set("Navigation/NavigateTo", nav.SceneName);
                }
            }

            // The activity named ApplyBandage also opens the bandage panel through an event.
            if (this.Name == "ApplyBandage")
            {
                GameEventService.Fire("UIPanel/ShowBandaidPanel", ActivityService.Instance);
            }
        }

        /// <summary>
        /// Base activities always report no progress.
        /// </summary>
        public virtual float GetProgress()
        {
            return 0f;
        }

        public virtual void Run()
        {
            // HasRun is set before the macros run, so it is already true while they execute.
            HasRun = true;
            ActivityService.Instance.FoundAndRunMacros(RunMacros);
        }

        /// <summary>
        /// Shows the tutorial at most once per property. It needs a tutorial, a property name, and
        /// an existing property that is still false. It sets the property true before queuing, so
        /// later calls return early.
        /// </summary>
        public virtual void TryPromptTutorialIfAny()
        {
            if (string.IsNullOrEmpty(Tutorial))
            {
                return;
            }

            if (string.IsNullOrEmpty(TutorialProperty))
            {
                Log.Warn("Activity", "Have valid tutorial for activity " + Name + ", but no property to filter use so gonna cancel out for safety's sake.");
                return;
            }

            if (!GlobalProperties.Contains(TutorialProperty))
            {
                Log.Warn("Activity", "Unable to find property " + TutorialProperty + " related with activity " + Name + ", won't proceed with showing tutorial.");
                return;
            }

            if (GlobalProperties.Get<bool>(TutorialProperty))
            {
                return;
            }

            GlobalProperties.Set(TutorialProperty, true);

            Game.Find<UpperPanel>().QueueNotification<TutorialNotification>(Tutorial);
        }
    }

    public class NavigationActivity : Activity
    {

        public static void FillValues(NavigationActivity navActivity)
        {
        }

        public override void Run()
        {
            base.Run();

            // Looks the navigation up again by name, so Navigation must name a known navigation
            // for this call to succeed.
            GameRules<MyChildRules>.GetAs<INavigation, Navigation>(Navigation, false).ChangeToNavigation();

            // The tutorial check runs only after the navigation change is requested.
            TryPromptTutorialIfAny();
        }
    }
}
