/*
 * Keeps the queue of mandatory activities for the current period of the day, and decides whether,
 * and then how, an activity the player picks is run and recorded. LoadMandatoryActivities parses
 * the day config's entries through CreateMandatory into _currentMandatories.
 * HandleNextMandatoryActivity then acts on the head entry, firing events, running macros or
 * waiting on dialogues and conditions in coroutines, and prepares the activities of the current
 * priority group. Player actions pass through CanRunActivity, which checks restrictions, priority
 * and the minor periods left, and then RunActivity, which spends time, removes the matched
 * mandatory and may move to the next major period and reload the queue. Removals go through
 * RemoveMandatoryActivity, which notifies listeners and handles the new head, so one removal can
 * cascade through several self-executing entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN.GameTime;
using UnityEngine;
using UnityEngine.Events;
// ReSharper disable UnusedMember.Global


namespace PRIBEVAN
{
    /// <summary>
    /// The static members IsRunningActivity, RunningActivity and RunningActivityType read state
    /// through Instance, so they need the service instance to exist before they are called.
    /// </summary>
    public class ActivityService : Service<ActivityService>
    {
        /// <summary>
        /// One entry of the mandatory queue, built by CreateMandatory from a day-config string such
        /// as an activity name followed by parameter words; type stays Undefined (the enum's zero
        /// value) until CreateMandatory assigns it.
        /// </summary>
        public class MandatoryActivity
        {
            public MandatoryType type;
            /// <summary>
            /// The string exactly as listed in the day config or passed to AddMandatoryActivity;
            /// RemoveMandatoryActivity accepts either this or noParamName as the key.
            /// </summary>
            public string fullName;
            /// <summary>
            /// First word for Activity and Label entries, the name without its '#' for Event and
            /// Dialogue entries, and the name with every '*' removed for Wait entries; Macro
            /// entries keep it empty because CreateMandatory returns before setting it.
            /// </summary>
            public string noParamName;
            /// <summary>
            /// First parameter word that names a GameItem; HandleGameItemParameterActivity uses it
            /// to prepare inventories.
            /// </summary>
            public string gameItemParam;
            public string navigationParam;
            /// <summary>
            /// Entries whose priority equals that of the queue head form the current group that
            /// NextMandatoryActivities and CheckIfActivityIsHighestPriority work with.
            /// </summary>
            public int priority;
            /// <summary>
            /// Parameter words that appear before the first word matching a game item or
            /// navigation; words after that match are not kept.
            /// </summary>
            public List<string> otherParams;

            public MandatoryActivity(string tFullName, int tPriority)
            {
                fullName = tFullName;
                priority = tPriority;
                noParamName = string.Empty;
                gameItemParam = string.Empty;
                navigationParam = string.Empty;
                otherParams = new List<string>();
            }
            /// <summary>
            /// Returns null when no item parameter was parsed or the name is no longer in the
            /// rules, so callers can test the result without checking gameItemParam first.
            /// </summary>
            public GameItem GetGameItemIfAny()
            {
                if (string.IsNullOrEmpty(gameItemParam)) return null;

                if (!GameRules<MyChildRules>.Contains<GameItem>(gameItemParam)) return null;

                return GameRules<MyChildRules>.Get<GameItem>(gameItemParam);
            }
        }

        /// <summary>
        /// Chosen by CreateMandatory: '#' with '@' gives Dialogue, '#' alone gives Event, '*' gives
        /// Wait, a multi-word string starting with a macro keyword gives Macro, otherwise Activity
        /// or Label.
        /// </summary>
        public enum MandatoryType
        {
            Undefined = 0,
            Activity,
            Label,
            Macro,
            Wait,
            Event,
            Dialogue,
        }

        /// <summary>
        /// Pairs a restriction check with the name of a prompt dialogue to run when the check
        /// fails; an empty prompt means the failure is silent.
        /// </summary>
        private struct RestrictionWithPossiblePrompt
        {
            public ValidRestriction validRestriction;
            public string promptDialogue;
        }

        /// <summary>
        /// Pending while WaitForDialogueEvent polls for the dialogue event to become fireable,
        /// Active after it has fired, and Inactive again once the dialogue finishes.
        /// </summary>
        private enum WaitDialogueState
        {
            Inactive = 0,
            Pending,
            Active,
        }

        /// <summary>
        /// Ordered queue of mandatory entries; index 0 is the head that
        /// HandleSelfExecutableActivities acts on and that RemoveMandatoryActivity checks first.
        /// </summary>
        private List<MandatoryActivity> _currentMandatories = new List<MandatoryActivity>();
        /// <summary>
        /// Returns true when the restriction passes, so ActivityMeetRestrictions blocks on false.
        /// </summary>
        private delegate bool ValidRestriction();
        /// <summary>
        /// Built with OrdinalIgnoreCase, so restriction names written in activity data match
        /// regardless of letter case.
        /// </summary>
        private Dictionary<string, RestrictionWithPossiblePrompt> _restrictions;
        private DialogueMacroSettings _macroSettings;
        /// <summary>
        /// The StartableActivity between StartActivity and StopActivity; while set, no other
        /// activity can be started and CanRunActivity refuses costed mandatory activities.
        /// </summary>
        private StartableActivity _activeActivity;
        /// <summary>
        /// Cost per activity name and per label, where a label's cost is the lowest cost of its
        /// activities; built lazily by CacheCostAndLabels.
        /// </summary>
        private Dictionary<string, int> _cachedActivityLabelCosts;
        /// <summary>
        /// Label to the activities that carry it; also used by IsLabel to tell labels from plain
        /// names.
        /// </summary>
        private Dictionary<string, List<Activity>> _cachedLabelActivityPairing;
        /// <summary>
        /// All IWaitForCondition rules, loaded in OnGameLoaded and set to null by PreGameReset;
        /// used to match Wait entries to the activities they relate to.
        /// </summary>
        private List<IWaitForCondition> _waitForConditions;
        /// <summary>
        /// The Dialogue entry whose dialogue is being awaited; non-null means OnDialogueFinished is
        /// waiting for that dialogue and blocks other dialogue entries from starting.
        /// </summary>
        private MandatoryActivity _currentActivity;
        private UnityEvent<Activity> _onActivityRanEvent = new UnityEvent<Activity>();
        /// <summary>
        /// Seconds after which the waiting loops in WaitForDialogueEvent reset their counters.
        /// </summary>
        private const float TimeOutError = 10;
        private float _elapsedTimeWhileWaitingForEventConditions;
        private float _elapsedTimeWhileWaitingForDialogue;
        private GameProperty _childAwayState;
        private GameProperty _navigateTo;
        private WaitDialogueState _dialogueState;
        private Coroutine _waitForCondition;
        private Coroutine _waitForDialogue;
        /// <summary>
        /// The mandatory matched by StartActivity, cleared by StopActivity;
        /// GetGameItemFromStartedActivityIfAny reads its item parameter.
        /// </summary>
        private MandatoryActivity _startedActivityMandatory = null;
        public bool ActivitiesAreFree;
        /// <summary>
        /// SharedCostWithLabel of the last activity that had a cost; a later activity sharing any
        /// of these labels runs without spending minor periods, and CanRunActivity lets it through
        /// before checking restrictions. Cleared when LoadMandatoryActivities sees a new day.
        /// </summary>
        private List<string> _previousCostActivitySharedLabels;
        private Activity _previousActivity;
        /// <summary>
        /// Names of activities run and of Event, Dialogue and Wait entries completed in the current
        /// major period; cleared at each LoadMandatoryActivities and created lazily.
        /// </summary>
        private List<string> _activitiesExecutedInMajorPeriod;
        private readonly List<PromiseActivity> _currentPromisActivities = new List<PromiseActivity>();
        /// <summary>
        /// Cached result of CostOfAllMandatoryActivities; -1 marks it stale and
        /// MandatoryActivitiesUpdated resets it to -1 on every queue change.
        /// </summary>
        private int _cachedCostOfAllMandatoryActivities = -1;
        /// <summary>
        /// Day number seen by the last LoadMandatoryActivities; starting at -1 makes the first load
        /// count as a new day.
        /// </summary>
        private int previousDay = -1;
        /// <summary>
        /// Raised by MandatoryActivitiesUpdated after every change to the queue, so listeners can
        /// redraw the mandatory list.
        /// </summary>
        public UnityEvent OnMandatoryActivitiesUpdated = new UnityEvent();
        /// <summary>
        /// Rebuilds the macro table on first access if OnAwake has not run yet; CreateMandatory
        /// reads macros through this property.
        /// </summary>
        public DialogueMacroSettings MacroSettings
        {
            get
            {
                if (_macroSettings == null)
                {
                    LoadMacros();
                }

                return _macroSettings;
            }
        }

        /// <summary>
        /// Listeners run after each RunActivity call that passes CanRunActivity, on both the
        /// shared-cost path and the normal path.
        /// </summary>
        public void Register(UnityAction<Activity> action)
        {
            _onActivityRanEvent.AddListener(action);
        }

        /// <summary>
        /// Triggers CacheCostAndLabels on first access, which fills both caches at once.
        /// </summary>
        public Dictionary<string, int> CachedActivityLabelCosts
        {
            get
            {
                if (_cachedActivityLabelCosts == null)
                {
                    CacheCostAndLabels();
                }

                return _cachedActivityLabelCosts;
            }
        }
        public Dictionary<string, List<Activity>> CachedLabelActivityPairings
        {
            get
            {
                if (_cachedLabelActivityPairing == null)
                {
                    CacheCostAndLabels();
                }

                return _cachedLabelActivityPairing;
            }
        }

        public List<MandatoryActivity> CurrentMandatoryActivities
        {
            get { return _currentMandatories; }
        }

        /// <summary>
        /// Reads the configured entry keys for the current period from the day config, not the live
        /// queue, so completed entries still appear; if the lookup throws, the exception is written
        /// to the console and an empty list is returned.
        /// </summary>
        public List<string> MandatoriesInCurrentPeriod()
        {
            var mandatesInPeriod = new List<string>();
            try
            {
                mandatesInPeriod = GameTimeService.Instance.CurrentDayConfig.MandatoryActivites[GameTimeService.Instance.PeriodOfDay].Select(t => t.Key).ToList();
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }

            return mandatesInPeriod;
        }

        public List<PromiseActivity> CurrentPromisActivities
        {
            get { return _currentPromisActivities; }
        }

        public bool IsAnyActivityStarted()
        {
            return _activeActivity != null;
        }

        /// <summary>
        /// Compares by name against the startable activity set by StartActivity; false when none is
        /// active.
        /// </summary>
        public bool IsActivityStarted(string activityName)
        {
            if (_activeActivity == null)
                return false;

            return _activeActivity.Name == activityName;
        }

        /// <summary>
        /// Walks every Activity rule once. Names and labels share one key space: a name keeps the
        /// cost of its first occurrence, and a label keeps the lowest cost seen.
        /// </summary>
        private void CacheCostAndLabels()
        {
            Dictionary<string, int> tActivityCost = new Dictionary<string, int>();
            var activities = GameRules<MyChildRules>.Get<Activity>();

            // Assigned before the loop, so the pairing cache is replaced at once while the cost
            // cache is only swapped in at the end.
            _cachedLabelActivityPairing = new Dictionary<string, List<Activity>>();

            foreach (Activity activity in activities)
            {
                if (!tActivityCost.ContainsKey(activity.Name))
                {
                    tActivityCost.Add(activity.Name, activity.Cost);
                }

                foreach (string label in activity.Labels)
                {
                    if (!tActivityCost.ContainsKey(label))
                    {
                        tActivityCost.Add(label, activity.Cost);
                    }

                    // Example: activity A costs 2 and activity B costs 1, both labelled L; after A
                    // the entry for L is 2, after B it becomes min(1, 2) = 1.
                    tActivityCost[label] = Mathf.Min(activity.Cost, tActivityCost[label]);

                    if (!_cachedLabelActivityPairing.ContainsKey(label))
                    {
                        _cachedLabelActivityPairing.Add(label, new List<Activity>());
                    }

                    // Guards against an activity listing the same label twice being paired with it
                    // twice.
                    if (!_cachedLabelActivityPairing[label].Contains(activity))
                    {
                        _cachedLabelActivityPairing[label].Add(activity);
                    }
                }
            }

            _cachedActivityLabelCosts = tActivityCost;
        }

        /// <summary>
        /// Builds the cost and label caches from the loaded rules, loads the wait conditions, and
        /// subscribes OnDialogueFinished to the dialogue service's completion callbacks.
        /// </summary>
        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            CacheCostAndLabels();
            _waitForConditions = GameRules<MyChildRules>.Get<IWaitForCondition>();
            DialogueService.Instance.RegisterForComplete(OnDialogueFinished);
            DialogueService.Instance.RegisterForDialogueComplete(OnDialogueFinished);
        }

        /// <summary>
        /// Empties the queue and clears dialogue and wait state, stopping both coroutines so none
        /// of them can remove a mandatory after the reset.
        /// </summary>
        public override void PreGameReset()
        {
            base.PreGameReset();
            _currentMandatories.Clear();
            _waitForConditions = null;
            _currentActivity = null;
            _elapsedTimeWhileWaitingForEventConditions = 0;
            if (_waitForDialogue != null)
            {
                StopCoroutine(_waitForDialogue);
                _waitForDialogue = null;
            }

            if (_waitForCondition != null)
            {
                StopCoroutine(_waitForCondition);
                _waitForCondition = null;
            }
        }

        /// <summary>
        /// Macros and restrictions are registered before the base awake logic runs.
        /// </summary>
        protected override void OnAwake()
        {
            LoadMacros();
            LoadRestrictions();
            base.OnAwake();
        }

        /// <summary>
        /// Each executor maps a keyword to its handler together with the allowed word count of the
        /// whole macro line, keyword included, which FoundAndRunMacro checks through IsVerified;
        /// for example "add" accepts 3 or 4 words and "break" accepts 2.
        /// </summary>
        private void LoadMacros()
        {
            _macroSettings = new DialogueMacroSettings();
            _macroSettings.AddMacroExecutor(new MacroExecutor("add", Lantaro.MyChild.Macro.MultiPurpose.Add, 3, 4));
            _macroSettings.AddMacroExecutor(new MacroExecutor("silentAdd", Lantaro.MyChild.Macro.MultiPurpose.SilentAdd, 3, 4));
            _macroSettings.AddMacroExecutor(new MacroExecutor("break", Lantaro.MyChild.Macro.GameItemMacro.Break, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("despawn", Lantaro.MyChild.Macro.Spawn.DespawnItem, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("equip", Lantaro.MyChild.Macro.GameItemMacro.Equip, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("fire", Lantaro.MyChild.Macro.Event.Fire, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("fireASAP", Lantaro.MyChild.Macro.Event.FireASAP, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("goto", Lantaro.MyChild.Macro.Navigation.GoTo, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("hide", Lantaro.MyChild.Macro.Panel.Hide, 2, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("lock", Lantaro.MyChild.Macro.Navigation.Lock, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("major", Lantaro.MyChild.Macro.MultiPurpose.Major, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("prompt", Lantaro.MyChild.Macro.Event.Prompt, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("paramDirectly", Lantaro.MyChild.Macro.Live2D.ParamDirectly, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("play", Lantaro.MyChild.Macro.MultiPurpose.Play, 2, 4));
            _macroSettings.AddMacroExecutor(new MacroExecutor("fade", Lantaro.MyChild.Macro.MultiPurpose.Fade, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("stop", Lantaro.MyChild.Macro.MultiPurpose.Stop, 2, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("remove", Lantaro.MyChild.Macro.MultiPurpose.Remove, 3, 4));
            _macroSettings.AddMacroExecutor(new MacroExecutor("set", Lantaro.MyChild.Macro.MultiPurpose.Set, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("show", Lantaro.MyChild.Macro.Panel.Show, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("spawn", Lantaro.MyChild.Macro.Spawn.SpawnItem, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("SpawnAnimal", Lantaro.MyChild.Macro.Spawn.SpawnAnimal, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("toggle", Lantaro.MyChild.Macro.Panel.Toggle, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("unequip", Lantaro.MyChild.Macro.GameItemMacro.Unequip, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("unlock", Lantaro.MyChild.Macro.Navigation.Unlock, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("unlockonly", Lantaro.MyChild.Macro.Navigation.UnlockOnly, 2));
            _macroSettings.AddMacroExecutor(new MacroExecutor("achievementUpdate", Lantaro.MyChild.Macro.Achievement.UpdateStat, 3));
            _macroSettings.AddMacroExecutor(new MacroExecutor("achievementSet", Lantaro.MyChild.Macro.Achievement.SetStat, 3));
            _macroSettings.AddMacroExecutor(new WaitForNotificationExecutor("queue", 3));
        }

        /// <summary>
        /// Names here are the strings used in Activity.Restrictions and passed to
        /// DoesRestrictionPass; only entries with a non-empty promptDialogue show anything when
        /// they fail.
        /// </summary>
        private void LoadRestrictions()
        {
            _restrictions = new Dictionary<string, RestrictionWithPossiblePrompt>(StringComparer.OrdinalIgnoreCase);
            _restrictions.Add("ChildAvailable", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.Available, promptDialogue = ""});
            _restrictions.Add("ChildAvailableForOutfit", new RestrictionWithPossiblePrompt { validRestriction = Lantaro.MyChild.Restrictions.Child.AvailableForOutfit, promptDialogue = "" });
            _restrictions.Add("ChildInBed", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.InBed, promptDialogue = "" });
            _restrictions.Add("ChildHungry", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.Hungry, promptDialogue = "" });
            _restrictions.Add("ChildSleeping", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.Sleeping, promptDialogue = "" });
            _restrictions.Add("ChildWearingFlag", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.WearingFlag, promptDialogue = "" });
            _restrictions.Add("ChildNotWearingFlag", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.NotWearingFlag, promptDialogue = "" });
            _restrictions.Add("GetInBedNotQueuedLater", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Activity.GetInBedNotQueuedLater, promptDialogue = ""});
            _restrictions.Add("NavigationIsOutside", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Navigation.IsOutside, promptDialogue = "" });
            _restrictions.Add("NavigationIsInLivingroom", new RestrictionWithPossiblePrompt { validRestriction = Lantaro.MyChild.Restrictions.Navigation.IsInLivingroom, promptDialogue = "" });
            _restrictions.Add("NavigationChildOutfitterOutside", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Navigation.ChildOutfitterOutside, promptDialogue = "" });
            _restrictions.Add("DayIs17thOfMay", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Time.Is17thOfMay, promptDialogue = "" });
            _restrictions.Add("TimeIsMorning", new RestrictionWithPossiblePrompt { validRestriction = Lantaro.MyChild.Restrictions.Time.IsMorning, promptDialogue = "" });
            _restrictions.Add("NavigationIsOutsideOrSchoolYard", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Navigation.IsOutsideOrSchoolYard, promptDialogue = "" });
            _restrictions.Add("TimeIsEvening", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Time.IsEvening, promptDialogue = "" });
            _restrictions.Add("TimeNoMinorUnitsLeft", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Time.NoMinorUnitsLeft, promptDialogue = "" });
            _restrictions.Add("ActivityNoDueDocuments", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Activity.NoDueDocuments, promptDialogue = "DueDocuments" });
            _restrictions.Add("ActivityNoMandatories", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Activity.NoMandatories, promptDialogue = "" });
            _restrictions.Add("ActivitySchoolIsNextMandatory", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Activity.SchoolIsNextMandatory, promptDialogue = "" });
            _restrictions.Add("ChildNotTraumatizedForBath", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.TraumatizedForBath, promptDialogue = "WhenNotWantToBathe" });
            _restrictions.Add("ChildNotTraumatizedForPlayBall", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.TraumatizedForBall, promptDialogue = "WhenNoPlayBall" });
            _restrictions.Add("ChildNotTraumatizedForEat", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.TraumatizedForEat, promptDialogue = "WhenNoEat" });
            _restrictions.Add("ChildWearingBannedSchoolItem", new RestrictionWithPossiblePrompt() { validRestriction = Lantaro.MyChild.Restrictions.Child.WearingBannedSchoolItem, promptDialogue = ""});
        }

        /// <summary>
        /// Checks the activity's restrictions in order and stops at the first that fails,
        /// optionally running that restriction's prompt dialogue through GameManager.
        /// </summary>
        public bool ActivityMeetRestrictions(Activity activity, bool playPromptIfAny = false)
        {
            foreach (string restriction in activity.Restrictions)
            {
                // An unknown restriction name is logged once and then treated as passing, so a
                // typo in data never blocks the activity.
                if (!_restrictions.ContainsKey(restriction))
                {
                    Log.ErrorOnce("Activity", "Invalid restriction " + restriction, "Unable to find restriction " + restriction + " in activity " + activity.Name);
                }
                else
                {
                    if (!_restrictions[restriction].validRestriction())
                    {
                        if (playPromptIfAny && !string.IsNullOrEmpty(_restrictions[restriction].promptDialogue))
                        {
                            GameManager.Instance.TryRunPrompt(_restrictions[restriction].promptDialogue);
                        }
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike ActivityMeetRestrictions, an unknown restriction name here counts as failing.
        /// </summary>
        public bool DoesRestrictionPass(string restrictionName)
        {
            if (!_restrictions.ContainsKey(restrictionName))
            {
                Log.ErrorOnce("Activity", "Invalid restriction " + restrictionName, "Unable to find restriction " + restrictionName);
                return false;
            }

            if (!_restrictions[restrictionName].validRestriction())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True while a Dialogue mandatory is being awaited; RunningActivity dereferences
        /// _currentActivity, so it must only be read when this returns true.
        /// </summary>
        public static bool IsRunningActivity()
        {
            return Instance._currentActivity != null;
        }

        public static string RunningActivity => Instance._currentActivity.fullName;

        public static MandatoryType RunningActivityType => Instance._currentActivity == null ? MandatoryType.Undefined : Instance._currentActivity.type;

        /// <summary>
        /// Completes the awaited Dialogue entry. The event that was fired is the entry's name
        /// without '#', which equals noParamName, so the finished dialogue must report that same
        /// string; any other dialogue only logs a warning and leaves the entry waiting.
        /// </summary>
        private void OnDialogueFinished(string dialogue)
        {
            if (_currentActivity == null)
                return;

            if (_currentActivity.noParamName != dialogue)
            {
                Log.Warn("Activity", "Heard that a dialogue event ran before the dialogue activity: " + dialogue + ". Still waiting for: " +
                                _currentActivity.noParamName, this);
                return;
            }

            // Read before RemoveCurrentActivity sets _currentActivity to null.
            var activityString = _currentActivity.fullName;

            _dialogueState = WaitDialogueState.Inactive;
            RemoveCurrentActivity(false);
            _activitiesExecutedInMajorPeriod.Add(activityString);
            // Removal handles the next head, which may start the next dialogue straight away.
            RemoveMandatoryActivity(activityString);
        }

        /// <summary>
        /// Stops the dialogue wait coroutine when a dialogue entry is current, then forgets the
        /// entry.
        /// </summary>
        private void RemoveCurrentActivity(bool logDialogue)
        {
            if (_currentActivity != null)
            {
                if (_waitForDialogue != null) StopCoroutine(_waitForDialogue);
            }

            _currentActivity = null;
        }

        public bool AnyMandatoryActivities
        {
            get { return _currentMandatories.Count > 0; }
        }

        /// <summary>
        /// Called every frame while a dialogue event waits to become fireable; when the child is
        /// ill, in bed or busy on the bed, it points NavigateTo at the bed scene so the player is
        /// led there. Both properties are looked up once and cached.
        /// </summary>
        private void ShowPathToBedroomIfChildIsWaitingThereForDialogue()
        {
            if (_childAwayState == null)
            {
                _childAwayState = AbstractGameProperties<GlobalProperties>.Instance.GetGameProperty("ChildAwayState");
            }

            if (_navigateTo == null)
            {
                _navigateTo = AbstractGameProperties<GlobalProperties>.Instance.GetGameProperty("Navigation/NavigateTo");
            }

            switch (_childAwayState.Get<AwayState>())
            {
                case AwayState.Ill:
                case AwayState.InBed:
                case AwayState.OnBedDrawing:
                case AwayState.OnBedStudy:
                    // Compares first so the property is written only when it changes rather than
                    // on every frame.
                    if (_navigateTo.Get<string>() != GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bed", true).SceneName)
                    {
                        _navigateTo.Set(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bed", true).SceneName);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs in two phases: it polls each frame until the dialogue event can fire, then fires it
        /// and waits for the dialogue to finish. OnDialogueFinished sets the state itself and stops
        /// this coroutine through RemoveCurrentActivity, so the second loop may end by being
        /// stopped rather than by seeing _currentActivity become null.
        /// </summary>
        private IEnumerator WaitForDialogueEvent(string dialogueEvent)
        {
            _dialogueState = WaitDialogueState.Pending;
            while (!GameEventService.CanFire(dialogueEvent))
            { //Emily has to walk to the correct room to start dialogue

                ShowPathToBedroomIfChildIsWaitingThereForDialogue();

                _elapsedTimeWhileWaitingForEventConditions += Time.deltaTime;
                if (_elapsedTimeWhileWaitingForEventConditions > TimeOutError)
                {
                    _elapsedTimeWhileWaitingForEventConditions = 0;
                }
                yield return null;
            }
            _elapsedTimeWhileWaitingForEventConditions = 0;
            GameEventService.Fire(dialogueEvent, this);
            _dialogueState = WaitDialogueState.Active;
            // _currentActivity stays set until OnDialogueFinished or a clear of the queue removes
            // it; meanwhile a warning is logged every TimeOutError seconds.
            while (_currentActivity != null)
            {
                _elapsedTimeWhileWaitingForDialogue += Time.deltaTime;
                if (_elapsedTimeWhileWaitingForDialogue > TimeOutError)
                {
                    Log.Warn("Activity", dialogueEvent + " has been running for a long time", this);
                    _elapsedTimeWhileWaitingForDialogue = 0;
                }

                yield return null;
            }
            _elapsedTimeWhileWaitingForDialogue = 0;
            _dialogueState = WaitDialogueState.Inactive;
        }

        /// <summary>
        /// Acts only on the queue head. Self-executing entries (macros, events, missing dialogues,
        /// satisfied activities) are removed here, and each removal calls
        /// HandleNextMandatoryActivity again, so one call can work through several consecutive
        /// entries.
        /// </summary>
        private void HandleSelfExecutableActivities()
        {
            MandatoryActivity mandatory = _currentMandatories[0];
            Log.InfoRelease(Log.LogVerbosity.Low, "Activity", "Next mandatory queued is : " + mandatory.fullName, this);
            switch (mandatory.type)
            {
                // The macro line is removed whether or not it was found and started, so a bad
                // macro cannot stall the queue.
                case MandatoryType.Macro:
                    if (!FoundAndRunMacro(mandatory.fullName))
                    {
                        Log.Error("Activity", "Unable to find macro of activty " + mandatory.fullName + " marked as macro", null);
                    }
                    RemoveMandatoryActivity(mandatory.fullName);
                    break;
                // Only one dialogue entry can be awaited at a time; a second request is logged and
                // left in the queue.
                case MandatoryType.Dialogue:
                    if (_currentActivity != null)
                    {
                        if (_currentActivity.fullName == mandatory.fullName)
                        {
                            Log.Error("Activity", "Attempting to run dialogue activity twice, already running: " + _currentActivity.fullName, this);
                            return;
                        }

                        Log.Error("Activity", "Trying to run different dialogue through MandatoryActivity while already waiting for dialouge\"" +
                                  _currentActivity.fullName + "\" to finish");
                        return;
                    }

                    string stripped = mandatory.fullName.Substring(1);
                    // A dialogue entry whose event does not exist is removed so the queue keeps
                    // moving.
                    if (!GameEventService.Exists(stripped))
                    {
                        Log.Error("DayConfig", "Could not fire Dialogue Activity, with Dialogue Game Event " +
                                  stripped + " from DayConfig '" + GameTimeService.Instance.CurrentDayConfig.Name);
                        RemoveMandatoryActivity(mandatory.fullName);
                        return;
                    }

                    // Set before starting the coroutine because the coroutine's second loop and
                    // OnDialogueFinished both rely on it.
                    _currentActivity = mandatory;

                    _waitForDialogue = StartCoroutine(WaitForDialogueEvent(stripped));
                    break;
                // Events are fired and removed in the same call; nothing waits for what the event
                // does.
                case MandatoryType.Event:
                    GameEventService.Fire(mandatory.fullName.Substring(1), this);
                    _activitiesExecutedInMajorPeriod.Add(mandatory.fullName);
                    RemoveMandatoryActivity(mandatory.fullName);
                    break;
                // The entry stays at the head until WaitForCondition sees the condition hold and
                // removes it; the condition rule is looked up by the name without its leading '*'.
                case MandatoryType.Wait:
                    _waitForCondition = StartCoroutine(WaitForCondition(GameRules<MyChildRules>.Get<IWaitForCondition>(mandatory.fullName.Substring(1), false), mandatory.fullName));
                    break;

                case MandatoryType.Activity:
                    var activity = GameRules<MyChildRules>.Get<Activity>(mandatory.noParamName, false);
                    //If it's a activity, start
                    if (activity is StartableActivity)
                    {
                        // Startable activities without AutoStart stay queued until the player
                        // starts them.
                        if (!(activity as StartableActivity).AutoStart)
                            break;
                        StartActivity(activity.Name);
                    }
                    //if it's a navigation activity and we've reached the room return
                    else if (activity is NavigationActivity)
                    {
                        // A navigation entry is removed only once the player is inside the target
                        // navigation and no switch is in progress; otherwise it stays at the head
                        // until a later call checks it again.
                        if (!Lantaro.MyChild.Restrictions.Navigation.IsInsideNavigation(activity.Navigation) || Navigation.IsNavigationSwitchInProgress())
                            break;
                        RemoveMandatoryActivity(mandatory.fullName);
                    }
                    else if (activity.Name == "GetInBed" &&
                             AbstractGameProperties<GlobalProperties>.Get("ChildAwayState", AwayState.Available) == AwayState.InBed)
                    {
                        RemoveMandatoryActivity(mandatory.fullName);
                    }
                    else if (activity.Name == "ChangeClothes" && !GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").HaveUnbrokenClothes())
                    {
                        Log.Error("Activity", "ChangeClothes set as next mandatory but have no available clothes to equip. Removing activity");
                        RemoveMandatoryActivity(mandatory.fullName);
                    }
                    //If all the y params are at their apex, remove mandatory
                    else if (activity.Name == "ApplyBandage")
                    {
                        LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
                        model.Params.TryGetValue("PARAM_PLASTER_TOP", out float topParam);
                        model.Params.TryGetValue("PARAM_PLASTER_RIGHT", out float rightParam);

                        //If the parameter values approach max value, remove activity
                        if (topParam >= 0.9f && rightParam >= 0.9f)
                        {
                            RemoveMandatoryActivity(mandatory.fullName);
                        }
                    }

                    break;
                case MandatoryType.Label:
                    // RunActivity removes a Label entry when it runs an activity that carries the
                    // label.
                    break; // handled elseware
                default:
                    Log.Error("Activity", "Unmanaged activity '" + mandatory.fullName + "'" + " type was not handled: " + mandatory.type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Runs every line even after one fails; a null or empty list returns false without running
        /// anything.
        /// </summary>
        public bool FoundAndRunMacros(List<string> macros)
        {
            if (macros.IsNullOrEmpty())
            {
                return false;
            }

            var issueFinding = false;

            foreach (var line in macros)
            {
                if (!FoundAndRunMacro(line))
                {
                    issueFinding = true;
                }
            }

            return issueFinding;
        }

        /// <summary>
        /// Splits the line on single spaces and looks up the first word as the macro keyword.
        /// Split(' ') keeps empty entries, so a double space adds an empty word to the count. For
        /// example "add X 1" gives 3 words, inside the 3 to 4 range registered for "add". The macro
        /// runs as a coroutine on this service, so true means started, not finished; a blank line,
        /// unknown keyword or wrong word count returns false, the last one with an error log.
        /// </summary>
        public bool FoundAndRunMacro(string line)
        {
            string[] input = new string[0];
            if (!string.IsNullOrEmpty(line) && line.Trim().Length != 0)
            {
                input = line.Split(' ');
            }
            else
            {
                return false;
            }

            if (input.Length != 0)
            {
                if (_macroSettings.Exists(input[0]))
                {
                    MacroExecutor executor = _macroSettings.GetMacroExecutor<MacroExecutor>(input[0]);

                    if (executor.IsVerified(input))
                    {
                        StartCoroutine(executor.Execute(input));
                        return true;
                    }
                    else
                    {
                        Log.Error("Macro", " Macro '" + executor.Keyword + "' of type (" + executor.GetType() + ") expected '" +
                                  executor.MinNumOfParams +
                                  " ' to '" + executor.MaxNumOfParams + "' words but the macro had: '"
                                  + input.Length + "' words instead, these were:\n" + string.Join(" ", input));
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Prepares inventories for the item named by a mandatory's parameter. An item the player
        /// already has is marked as required. A document is added to and required in
        /// DocumentsInventory only when the entry is next (isNextMandatory); for food, the
        /// ingredient is required if owned, otherwise the food item is put in the shop.
        /// CreateMandatory calls this with isNextMandatory false and HandleActivityRequirement with
        /// true.
        /// </summary>
        private void HandleGameItemParameterActivity(MandatoryActivity mandatory, bool isNextMandatory = false)
        {
            if (string.IsNullOrEmpty(mandatory.gameItemParam)) return;
            if (!GameRules<MyChildRules>.Contains<GameItem>(mandatory.gameItemParam)) return;

            GameItem item = GameRules<MyChildRules>.Get<GameItem>(mandatory.gameItemParam);
            GameInventory playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
            if (playerInventory == null) return;

            if (playerInventory.HaveItem(item))
            {
                playerInventory.RequireItem(item.Name);
                return;
            }

            // Documents are only handed out for the next mandatory, not when the queue is first
            // parsed.
            if (item.ItemType == ItemType.Document && isNextMandatory)
            {
                GameInventory docInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory");
                if (docInventory == null)
                {
                    Log.Error("Inventory", "Unable to retrieve DocumentsInventory for adding documents");
                    return;
                }

                if (!docInventory.HaveItem(item))
                {
                    docInventory.AddItem(item.Name, 1, false);
                }

                docInventory.RequireItem(item.Name);
            }
            else if (item.ItemType == ItemType.Food)
            {
                FoodItem foodItem = item as FoodItem;
                if (foodItem == null)
                {
                    Log.Error("GameItem", "Issue with casting to type as ItemType of item " + item.Name);
                    return;
                }

                if (string.IsNullOrEmpty(foodItem.FoodIngredient))
                {
                    return;
                }

                // The finished food item, not the ingredient, is what gets added to ShopInventory.
                if (!playerInventory.HaveItem(foodItem.FoodIngredient))
                {
                    GameInventory shopInventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
                    shopInventory.AddItem(item.Name, 1, false);
                }
                else
                {
                    playerInventory.RequireItem(foodItem.FoodIngredient);
                }
            }
        }

        /// <summary>
        /// Points navigation at the condition's related scene once, then checks the condition every
        /// 0.1 seconds rather than every frame; when it holds, the entry is logged as executed and
        /// removed, which handles the next head.
        /// </summary>
        private IEnumerator WaitForCondition(IWaitForCondition waitForCondition, string activity)
        {
            WaitForSeconds pollInterval = new WaitForSeconds(0.1f);
            AbstractGameProperties<GlobalProperties>.Set("Navigation/NavigateTo", waitForCondition.RelatedSceneName);

            while (!AbstractGameProperties<GlobalProperties>.Evaluate(waitForCondition.Condition.Name, waitForCondition.Condition))
            {
                yield return pollInterval;
            }

            _activitiesExecutedInMajorPeriod.Add(activity);

            RemoveMandatoryActivity(activity);
            _waitForCondition = null;
        }

        /// <summary>
        /// Returns the head's full string with parameters, whereas GetNextMandatoryActivity returns
        /// its noParamName.
        /// </summary>
        public string GetCurrentMandatoryActivity()
        {
            if (CurrentMandatoryActivities.Count > 0)
            {
                return CurrentMandatoryActivities[0].fullName;
            }

            return "";
        }

        /// <summary>
        /// Tells the player why an activity was refused, but only when the first entry of the
        /// current group is an Activity whose rule is a PromptActivity. If the child is available,
        /// interacting normally and not at Outside or OutsideStore, a prompt dialogue keyed by the
        /// refused activity's name, or "Default", is fired; otherwise a notification is queued
        /// instead.
        /// </summary>
        private void HandlePromptOfNextMandatory(string activityTryingToRun)
        {
            var mandatories = NextMandatoryActivities(false);
            if (mandatories.Count == 0)
            {
                return;
            }

            MandatoryActivity mandatory = mandatories[0];
            if (mandatory.type != MandatoryType.Activity)
            {
                return;
            }

            Activity activity = GameRules<MyChildRules>.Get<Activity>(mandatory.noParamName);
            if (!(activity is PromptActivity))
            {
                return;
            }

            PromptActivity tAct = activity as PromptActivity;

            AwayState tAwayState = AbstractGameProperties<GlobalProperties>.Get("ChildAwayState", AwayState.Available);
            InteractionState tInteractionState = AbstractGameProperties<GlobalProperties>.Get("ChildInteractionState", InteractionState.Normal);
            string tPlace = AbstractGameProperties<GlobalProperties>.Get<string>("Place", null);

            //Check if Emily is around, if so set that as the notification. Otherwise, set as dialogue
            if (tAwayState == AwayState.Available && tInteractionState == InteractionState.Normal && tPlace != "Outside" && tPlace != "OutsideStore")
            {
                if (tAct.PromptDialogue.ContainsKey(activityTryingToRun))
                {
                    GameEventService.Fire(tAct.PromptDialogue[activityTryingToRun], this);
                }
                else
                {
                    GameEventService.Fire(tAct.PromptDialogue["Default"], this);
                }
            }
            else
            {
                string tNotification = null;

                if (tAct.PromptDialogue.ContainsKey(activityTryingToRun))
                {
                    tNotification = tAct.PromptNotification[activityTryingToRun];
                }
                else
                {
                    tNotification = tAct.PromptNotification["Default"];
                    // A default notification named "DefaultNotification" is treated as having
                    // nothing to show.
                    if (tNotification == "DefaultNotification")
                    {
                        return;
                    }
                }

                //Create Notification
                Game.Find<UpperPanel>().QueueNotification<NoteNotification>(tNotification);
            }
        }

        /// <summary>
        /// Checks in a fixed order: global blockers (active dialogue, navigation switch, findable
        /// drawing), the shared-cost shortcut, restrictions, mandatory priority, the time budget
        /// and finally navigation blocking. The shortcut returns true before restrictions are
        /// checked, so an activity sharing a label with the last costed activity skips every later
        /// test.
        /// </summary>
        public bool CanRunActivity(Activity activity, bool displayPrompt = true, bool log = true)
        {
            if (DialogueService.Instance.IsActive())
                return false;

            if (Navigation.IsNavigationSwitchInProgress())
                return false;

            if (GameManager.IsFindableDrawingBeingShown())
                return false;

            var currentMajorPeriod = GameTimeService.Instance.GetMajorTimePeriod();
            if (_previousCostActivitySharedLabels != null && _previousCostActivitySharedLabels.Intersect(activity.SharedCostWithLabel).ToArray().Length != 0)
            {
                return true;
            }

            if (!ActivityMeetRestrictions(activity, displayPrompt))
                return false;

            // Non-empty when the activity's name, one of its labels, or a wait condition related
            // to it matches a queued entry.
            string activityLabelOrName = GetMandatoryNameIfListedInCurrentMandatories(activity);
            // A costed activity that is itself a mandatory is refused while a startable activity
            // runs, and unless it belongs to the current priority group, in which case the next
            // mandatory's prompt may be shown.
            if (!string.IsNullOrEmpty(activityLabelOrName) && activity.Cost > 0)
            {
                if (_activeActivity != null)
                    return false;

                if (!CheckIfActivityIsHighestPriority(activityLabelOrName))
                {
                    if (displayPrompt)
                        HandlePromptOfNextMandatory(activity.Name);
                    return false;
                }
            }

            // Only non-mandatory costed activities get this budget test; see
            // LeavesTooLittleTimeForMandatories for the arithmetic.
            if (LeavesTooLittleTimeForMandatories(activityLabelOrName, activity, currentMajorPeriod))
            {
                if (log)
                    Log.InfoRelease(Log.LogVerbosity.Low, "DayConfig", "Unable to run activtiy \"" + activity.Name + "\", need to run next mandatory \"" + GetNextMandatoryActivity() + "\"");
                if (displayPrompt)
                {
                    HandlePromptOfNextMandatory(activity.Name);
                    GameEventService.Fire("Utility/OutOfTimeWarning", ActivityService.Instance);
                }
                return false;
            }

            // The activity may end one step past the last minor period. Example: MinorPeriod 3
            // with NumMinorPeriods 4 allows cost 2 (3+2 = 5, not over 5) but refuses cost 3 (6 >
            // 5).
            if (GameTimeService.Instance.MinorPeriod + activity.Cost > currentMajorPeriod.NumMinorPeriods + 1)
            {
                //Time limit reached
                if (displayPrompt)
                    GameEventService.Fire("Utility/OutOfTimeWarning", ActivityService.Instance);
                return false;
            }

            // Navigation is only checked against prompt mandatories while a startable activity is
            // running.
            if (activity is NavigationActivity)
            {
                NavigationActivity NavAct = activity as NavigationActivity;
                if (_activeActivity != null)
                {
                    if (IsNavigationBlockedByMandatory(NavAct, displayPrompt))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An unknown activity name returns false; logging stays enabled through the other
        /// overload's default.
        /// </summary>
        public bool CanRunActivity(string activityName, bool displayPrompt = true)
        {
            Activity activity = GameRules<MyChildRules>.Get<Activity>(activityName);
            if (activity == null)
                return false;

            return CanRunActivity(activity, displayPrompt);
        }

        /// <summary>
        /// Blocks a navigation activity only if every PromptActivity of the current group blocks
        /// either access to it or leaving the current place; any prompt activity that blocks
        /// neither lets it through. With no prompt activities, or when the target navigation lies
        /// on the current navigation path, it is not blocked either.
        /// </summary>
        private bool IsNavigationBlockedByMandatory(NavigationActivity activityTryingToRun, bool displayPrompt = true)
        {
            var mandatories = NextMandatoryActivities();
            if (mandatories.Count == 0)
                return false;

            var activities = GetActivitiesFromNamesAndLabels(mandatories);
            if (activities.Count == 0)
                return false;

            var warningWorthyActivityExists = false;
            foreach (var mandatory in activities)
            {
                if (mandatory is PromptActivity tAct)
                {
                    warningWorthyActivityExists = true;

                    if (!PromptBlocksAccess(tAct, activityTryingToRun))
                    {
                        if (!PromptBlocksLeaving(tAct, NavigationService.Instance.GetNavigationByNavOrSceneName(GameTimeService.Instance.Place)))
                        {
                            return false;
                        }
                    }
                }
            }

            if (!warningWorthyActivityExists)
                return false;

            // Travelling along the path already set for the mandatory is allowed.
            if (NavigationService.Instance.CurrentPathContainsNavigation(GameRules<MyChildRules>.GetAs<INavigation, Lantaro.MyChild.Navigation>(activityTryingToRun.Navigation)))
                return false;

            if (displayPrompt)
                HandlePromptOfNextMandatory(activityTryingToRun.Name);

            return true;
        }

        /// <summary> Converts lists of activity names and activity labels into a list of activities.
        /// For labels all activities paired with the label are added. </summary>
        /// <returns> List of corresponding activities </returns>
        private List<Activity> GetActivitiesFromNamesAndLabels(List<MandatoryActivity> next)
        {
            List<Activity> result = new List<Activity>(next.Count);

            // Retrieve activities for each label.  Will handle cases where mandatory includes labels shared
            // by multiple activities.
            foreach (MandatoryActivity tActivityOrLabel in next)
            {
                // Entries of other types, such as events or waits, add nothing; an Activity entry
                // whose name is also a label key is expanded like a label.
                if (tActivityOrLabel.type == MandatoryType.Activity || tActivityOrLabel.type == MandatoryType.Label)
                {
                    if(CachedLabelActivityPairings.ContainsKey(tActivityOrLabel.noParamName))
                    {
                        result.AddRange(CachedLabelActivityPairings[tActivityOrLabel.noParamName]);
                    }
                    else
                    {
                        result.Add(GameRules<MyChildRules>.Get<Activity>(tActivityOrLabel.noParamName));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True only for a costed activity that is not itself a mandatory while mandatories remain.
        /// Example: mandatory costs 3, MinorPeriod 2, activity cost 1 and NumMinorPeriods 4 give
        /// 3+2-1+1 = 5 &gt; 4, so it is refused; with mandatory costs 2 the total is 4 and it fits.
        /// </summary>
        private bool LeavesTooLittleTimeForMandatories(string mandatoryName, Activity activity, MajorTimePeriod currentMajorPeriod)
        {
            return string.IsNullOrEmpty(mandatoryName)
                    && activity.Cost > 0
                    && _currentMandatories.Count > 0
                    && (CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod) - 1 + activity.Cost > currentMajorPeriod.NumMinorPeriods;
        }

        /// <summary>
        /// Example: NumMinorPeriods 6, mandatory costs 2 and MinorPeriod 3 give 6 - (2+3-1) = 2
        /// free minor periods.
        /// </summary>
        public int MinorPeriodsFreeExcludingMandatoryActivities
        {
            get
            {
                return GameTimeService.Instance.GetMajorTimePeriod().NumMinorPeriods -
                       ((CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod) - 1);
            }
        }

        /// <summary>
        /// Unlike LeavesTooLittleTimeForMandatories it has no cost or queue-count condition.
        /// Example: mandatory costs 2, MinorPeriod 3, activity cost 2 and NumMinorPeriods 6 give
        /// 2+3-1+2 = 6, not over 6, so adding is allowed.
        /// </summary>
        private bool CheckCanAddActivity(string mandatoryName, Activity activity, MajorTimePeriod currentMajorPeriod)
        {
            // This is the inverse of the LeavesTooLittleTimeForMandatories time test. It allows
            // adding only when the new activity still fits after all current mandatory costs. The
            // name must be empty, and callers pass null.
            return string.IsNullOrEmpty(mandatoryName)
                   && !((CostOfAllMandatoryActivities() + GameTimeService.Instance.MinorPeriod) - 1 + activity.Cost > currentMajorPeriod.NumMinorPeriods);
        }

        /// <summary>
        /// Sums cached costs of Activity and Label entries, skipping AnyActivity and non-positive
        /// costs; events, dialogues, waits and macros count 0. A label counts with its cheapest
        /// activity's cost. The sum is computed once per queue version and reused until
        /// MandatoryActivitiesUpdated marks it stale.
        /// </summary>
        private int CostOfAllMandatoryActivities()
        {
            if (_cachedCostOfAllMandatoryActivities < 0)
            {
                _cachedCostOfAllMandatoryActivities = _currentMandatories.Sum(t =>
                    (((t.type == MandatoryType.Activity || t.type == MandatoryType.Label) &&
                      (CachedActivityLabelCosts[t.noParamName] > 0 && t.fullName != "AnyActivity"))
                        ? CachedActivityLabelCosts[t.noParamName]
                        : 0));
            }

            return _cachedCostOfAllMandatoryActivities;
        }

        /// <summary>
        /// Returns the cached list itself, so callers that change it change the pairing cache; an
        /// unknown label gives a new empty list.
        /// </summary>
        public List<Activity> GetActivitiesFromLabel(string mandatoryLabel)
        {
            if(CachedLabelActivityPairings.ContainsKey(mandatoryLabel))
            {
                return CachedLabelActivityPairings[mandatoryLabel];
            }

            return new List<Activity>();
        }

        public List<Activity> GetActivitiesFromLabel(MandatoryActivity mandatoryLabel)
        {
            if(CachedLabelActivityPairings.ContainsKey(mandatoryLabel.noParamName))
            {
                return CachedLabelActivityPairings[mandatoryLabel.noParamName];
            }

            return new List<Activity>();
        }

        public bool IsLabel(string activityOrLabel)
        {
            return CachedLabelActivityPairings.ContainsKey(activityOrLabel);
        }

        /// <summary>
        /// Collects every entry whose priority equals the head's, scanning the whole queue, so
        /// equal priorities need not be adjacent. Example: priorities [1, 1, 2, 1] give the entries
        /// at positions 0, 1 and 3. With validNamesAndLabelsOnly only Activity and Label entries
        /// are kept.
        /// </summary>
        private List<MandatoryActivity> NextMandatoryActivities(bool validNamesAndLabelsOnly = false)
        {
            List<MandatoryActivity> result = new List<MandatoryActivity>();

            if (_currentMandatories.Count == 0)
            {
                return result;
            }

            int minPriority = _currentMandatories[0].priority;
            foreach (MandatoryActivity activity in _currentMandatories)
            {
                if (activity.priority == minPriority)
                {
                    if (!validNamesAndLabelsOnly || activity.type == MandatoryType.Activity || activity.type == MandatoryType.Label)
                    {
                        result.Add(activity);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches each blocked name against the activity's own name and each of its labels.
        /// </summary>
        public bool PromptBlocksAccess(PromptActivity tAct, Activity activityToRun)
        {
            foreach (string tBlockedActivity in tAct.BlockedAccess)
            {
                if (activityToRun.Name == tBlockedActivity || activityToRun.Labels.Contains(tBlockedActivity))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches blocked entries of the form "Leave" plus the navigation's name, so a navigation
        /// named X is blocked by "LeaveX".
        /// </summary>
        public bool PromptBlocksLeaving(PromptActivity tAct, Navigation navigation)
        {
            foreach (string tBlockedActivity in tAct.BlockedAccess)
            {
                if (("Leave" + navigation.Name) == tBlockedActivity)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the name equals noParamName of an entry in the current priority group;
        /// for a Wait entry in that group it instead compares against the RelatedActivityName of
        /// any loaded wait condition. An empty queue returns false.
        /// </summary>
        public bool CheckIfActivityIsHighestPriority(string activityLabelOrName)
        {
            if (!AnyMandatoryActivities)
            {
                return false;
            }

            var activitiesHighestPriority = 0;

            activitiesHighestPriority = _currentMandatories[0].priority;

            List<MandatoryActivity> tActivtiesInCurrentPriority = new List<MandatoryActivity>();
            foreach (MandatoryActivity activity in _currentMandatories)
            {
                if (activity.priority == activitiesHighestPriority)
                {
                    tActivtiesInCurrentPriority.Add(activity);
                }
            }

            if (tActivtiesInCurrentPriority.Count > 0)
            {
                foreach (MandatoryActivity tActivty in tActivtiesInCurrentPriority)
                {
                    if (tActivty.type == MandatoryType.Wait)
                    {
                        for (int i = 0; i < _waitForConditions.Count; i++)
                        {
                            var waitForCondition = _waitForConditions[i];
                            if (activityLabelOrName == waitForCondition.RelatedActivityName)
							{
                                return true;
                            }
                        }
                    }
                    else if (tActivty.noParamName == activityLabelOrName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null when no activity was started through a matching mandatory.
        /// </summary>
        public GameItem GetGameItemFromStartedActivityIfAny()
        {
            //there is no activity with isStarted so no gameiems in it
            if (_startedActivityMandatory == null)
            {
                return null;
            }

            return _startedActivityMandatory.GetGameItemIfAny();
        }

        /// <summary>
        /// Only one startable activity may run at a time. The first matching entry of the current
        /// group becomes _startedActivityMandatory; optionalMandatory, when given, replaces what is
        /// passed to Start but not that field. A name that is not a startable activity returns
        /// without starting anything. Success sets the IsOnGoingActivity and CurrentActivity global
        /// properties.
        /// </summary>
        public void StartActivity(string activityName, MandatoryActivity optionalMandatory = null)
        {
            if (_activeActivity != null)
            {
                Log.Error("Activity", "Can't start a new activity while " + _activeActivity.Name + " is still ongoing");
                return;
            }

            MandatoryActivity mandatoryActivity = null;
            foreach (MandatoryActivity mandatory in NextMandatoryActivities())
            {
                if (mandatory.noParamName == activityName)
                {
                    mandatoryActivity = mandatory;
                    _startedActivityMandatory = mandatoryActivity;
                    break;
                }
            }
            
            if(optionalMandatory != null)
            {
                mandatoryActivity = optionalMandatory;
            }

            StartableActivity toStart = GameRules<MyChildRules>.Get<Activity>(activityName) as StartableActivity;

            if(toStart == null)
            {
                return;
            }

            toStart.Start(mandatoryActivity);
            _activeActivity = toStart;
            AbstractGameProperties<GlobalProperties>.Set("IsOnGoingActivity", true, true);
            AbstractGameProperties<GlobalProperties>.Set("CurrentActivity", _activeActivity.Name, true);
        }

        /// <summary>
        /// Clears _activeActivity before calling RunActivity so the started-activity checks in
        /// CanRunActivity do not refuse it; the activity's cost, mandatory removal and run events
        /// are applied on stop rather than on start. The activity is looked up by the given name,
        /// not taken from _activeActivity.
        /// </summary>
        public void StopActivity(string activityName)
        {
            if (_activeActivity == null)
            {
                Log.Warn("Activity", "Unable to stop activity " + activityName + " since there is no activity ongoing");
                return;
            }

            _startedActivityMandatory = null;
            StartableActivity toStart = GameRules<MyChildRules>.Get<Activity>(activityName) as StartableActivity;

            if(toStart == null)
            {
                return;
            }

            _activeActivity = null;
            toStart.Stop();

            AbstractGameProperties<GlobalProperties>.Set("IsOnGoingActivity", false, true);
            AbstractGameProperties<GlobalProperties>.Set("CurrentActivity", "", true);

            RunActivity(activityName);
        }

        /// <summary>
        /// Activities costing less than 1 take no time. An activity sharing a label with the last
        /// costed activity sets sharingLastActivity and also takes no time; otherwise the minor
        /// period advances by the cost, for example from 2 to 4 for cost 2.
        /// </summary>
        public void UpdateMinorPeriodBasedOnActivityCost(Activity activity, out bool sharingLastActivity)
        {
            sharingLastActivity = false;
            if(activity.Cost < 1)
            {
                return;
            }

            if (_previousCostActivitySharedLabels != null && _previousCostActivitySharedLabels.Count > 0)
            {
                if (_previousActivity != null && _previousCostActivitySharedLabels.Count > 0 &&
                    _previousCostActivitySharedLabels.Intersect(activity.SharedCostWithLabel).ToArray().Length != 0)
                {
                    sharingLastActivity = true;
                    return;
                }

                GameTimeService.Instance.UpdateMinorPeriod(GameTimeService.Instance.MinorPeriod + activity.Cost);
            }
            else
            {
                GameTimeService.Instance.UpdateMinorPeriod(GameTimeService.Instance.MinorPeriod + activity.Cost);
            }
        }

        /// <summary>
        /// Runs without prompts, then spends time, records the activity and notifies handlers. When
        /// the activity shared cost with the previous one, only a matching entry of the current
        /// group is removed and the run event raised; promises and the major period are left alone.
        /// Otherwise a costed mandatory is removed wherever it sits in the queue, a zero-cost one
        /// only when it is in the current group, a pending promise is fulfilled and the major
        /// period may advance.
        /// </summary>
        public void RunActivity(string activityName)
        {
            if (!CanRunActivity(activityName, false))
            {
                // A refused run of these two activities returns without the warning.
                if (activityName != "WashSink" && activityName != "WashTub")
                    Log.Warn("Activity", "Trying to run activity \"" + activityName + "\" when not actually allowed\nCurrent mandatory activities is " + CurrentMandatoryActivities.Aggregate("", (t, i) => t + i.fullName + " | ").TrimEnd(' ', '|'));
                return;
            }

            Activity Activity = GameRules<MyChildRules>.Get<Activity>(activityName);
            string activityLabelOrName = GetMandatoryNameIfListedInCurrentMandatories(Activity);

            bool sharingLastActivity;
            UpdateMinorPeriodBasedOnActivityCost(Activity, out sharingLastActivity);

            if (Activity.Cost > 0)
            {
                AbstractGameProperties<GlobalProperties>.Set("LastActivity", Activity.Name, true);
                // Only costed activities update the sharing labels, so zero-cost activities in
                // between do not break a shared-cost chain.
                _previousCostActivitySharedLabels = Activity.SharedCostWithLabel;
            }

            Activity.Run();

            // Created here too because an activity can run before the first
            // LoadMandatoryActivities.
            if (_activitiesExecutedInMajorPeriod == null)
            {
                _activitiesExecutedInMajorPeriod = new List<string>();
            }

            _activitiesExecutedInMajorPeriod.Add(Activity.Name);

            foreach(var handler in Game.FindAll<ActivityRunHandler>())
            {
                handler.OnActivityRun(Activity.Name);
            }

            _previousActivity = Activity;

            if (sharingLastActivity)
            {
                if (activityLabelOrName == "AnyActivity" && _previousActivity.Name == Activity.Name)
                {
                    return;
                }
                // On the shared-cost path only Activity and Label entries of the current group can
                // be removed.
                var currentMandatories = NextMandatoryActivities(true);
                for (var i = 0; i < currentMandatories.Count; i++)
                {
                    if (currentMandatories[i].fullName == activityLabelOrName
                        || currentMandatories[i].noParamName == activityLabelOrName)
                    {
                        RemoveMandatoryActivity(activityLabelOrName);
                        break;
                    }
                }

                _onActivityRanEvent.Invoke(Activity);

                return;
            }

            if (!(Activity is NavigationActivity))
            {
                Log.InfoRelease(Log.LogVerbosity.Low, "Activity", "Running activity '" + Activity.Name + "'");
            }

            if (!string.IsNullOrEmpty(activityLabelOrName))
            {
                if (Activity.Cost > 0)
                {
                    RemoveMandatoryActivity(activityLabelOrName);
                }
                else if (CheckIfActivityIsHighestPriority(activityLabelOrName))
                {
                    RemoveMandatoryActivity(activityLabelOrName);
                }
            }

            // SingleOrDefault throws if two promises exist for the same activity name, so at most
            // one promise per activity may be held.
            PromiseActivity tPromise = _currentPromisActivities.SingleOrDefault(x => x.PromisedActivity.Name == activityName);
            if (tPromise != null)
            {
                RemoveFulfilledPromise(tPromise.PromisedActivity.Name);
            }

            _onActivityRanEvent.Invoke(Activity);
            UpdateMajorPeriodIfPossible();
        }

        /// <summary>
        /// Looks up the rule named after the period, for example "Evening" gives
        /// "EveningTimePeriod". The period moves on only after MinorPeriod has gone past
        /// NumMinorPeriods, the period runs automatically and the queue is empty; remaining
        /// mandatories without cost also hold it back, but only costed ones log an error.
        /// </summary>
        private void UpdateMajorPeriodIfPossible()
        {
            //Check if the minor period has passed the period amount
            IMajorTimePeriod majorPeriod = GameRules<MyChildRules>.Get<IMajorTimePeriod>(GameTimeService.Instance.PeriodOfDay + "TimePeriod");
            if (GameTimeService.Instance.MinorPeriod > majorPeriod.NumMinorPeriods)
            {
                if (!majorPeriod.AutomaticRun)
                    return;
                if (_currentMandatories.Count > 0)
                {
                    if (CostOfAllMandatoryActivities() > 0)
                        Log.Error("DayConfig", "Unable to switch to major period, have mandatory activities left " +
                                  "where some have cost. Remaining activities are: " +
                                  CurrentMandatoryActivities.Aggregate("", (t, i) => t + i.fullName + " | ").TrimEnd(' ', '|'));
                    return;
                }

                // The new period starts at minor period 1 and its mandatories are loaded straight
                // away, which may handle and remove entries at once.
                GameTimeService.Instance.UpdatePeriod(majorPeriod.NextTimePeriod, 1);

                LoadMandatoryActivities();
            }
        }

        /// <summary>
        /// Returns the live list, which is null before the first run or load.
        /// </summary>
        public List<string> GetActivityLogInCurrentPeriod()
        {
            return _activitiesExecutedInMajorPeriod;
        }

        public void SetPreviousCostActivitySharedLabelsToNull()
        {
            _previousCostActivitySharedLabels = null;
        }

        /// <summary>
        /// Clears the per-period log, resets the shared-cost labels when the day number changes,
        /// rebuilds the queue from the day config for the current period, and then notifies and
        /// handles the new head. Entries CreateMandatory cannot parse are logged and dropped.
        /// </summary>
        public void LoadMandatoryActivities()
        {
            if (_activitiesExecutedInMajorPeriod == null)
            {
                _activitiesExecutedInMajorPeriod = new List<string>();
            }
            else
            {
                _activitiesExecutedInMajorPeriod.Clear();
            }

            DayConfig dayConfig = GameTimeService.Instance.CurrentDayConfig;
            if (previousDay != dayConfig.Day)
            {
                SetPreviousCostActivitySharedLabelsToNull();
                previousDay = dayConfig.Day;

            }
            List<KeyValuePair<string, int>> mandatoriesFromNewPeriod = dayConfig.MandatoryActivites[GameTimeService.Instance.PeriodOfDay];

            //start clean!
            if (_currentMandatories == null)
            {
                _currentMandatories = new List<MandatoryActivity>(mandatoriesFromNewPeriod.Count);
            }
            else
            {
                // ClearMandatoryActivities warns when entries are left over, clears the navigation
                // path and drops any active or awaited activity.
                ClearMandatoryActivities();
            }

            foreach (var pair in mandatoriesFromNewPeriod)
            {
                MandatoryActivity mandatory = CreateMandatory(pair.Key, pair.Value);
                if (mandatory != null)
                    _currentMandatories.Add(mandatory);
            }

            //during evening activities.
            if (GameTimeService.Instance.PeriodOfDay == TimeOfDayPeriod.Evening ||
                GameTimeService.Instance.PeriodOfDay == TimeOfDayPeriod.EveningOvertime)
            {
                // Evening periods may get a WriteLetter entry for due documents, added before
                // listeners are notified.
                AddMandatoryWriteLetterIfDocumentsDue(mandatoriesFromNewPeriod);
            }

            MandatoryActivitiesUpdated();
            HandleNextMandatoryActivity();
        }

        /// <summary>
        /// Adds WriteLetter only when a document is due and the letter still fits in the time left.
        /// The first due document's name is appended as a parameter so CreateMandatory stores it as
        /// gameItemParam. With an empty queue the entry is added silently because
        /// LoadMandatoryActivities notifies and handles right afterwards; with entries present it
        /// is inserted after the head and notified.
        /// </summary>
        private void AddMandatoryWriteLetterIfDocumentsDue(List<KeyValuePair<string, int>> mandatoryFromPeriod)
        {
            var docInventory = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);

            //check if any docs is due
            if (!docInventory.HaveDueDateDocuments())
            {
                return;
            }

            string documentDueAsPostfix = docInventory.GetFirstDueDocumentName();
            Activity WriteLetter = GameRules<MyChildRules>.Get<Activity>("WriteLetter");

            if (WriteLetter != null)
            {
                if (CheckCanAddActivity(null, WriteLetter,
                    GameTimeService.Instance.GetMajorTimePeriod()))
                {
                    if (!string.IsNullOrEmpty(documentDueAsPostfix))
                    {
                        AddMandatoryActivity("WriteLetter " + documentDueAsPostfix, true);
                    }
                    else
                    {
                        AddMandatoryActivity("WriteLetter", true);
                    }
                }
            }
        }

        /// <summary>
        /// Parses a queue entry. Examples: "#E" is an Event with noParamName "E", "#E@x" a
        /// Dialogue, "*W" a Wait, a multi-word string whose first word is a macro keyword a Macro,
        /// and "A p" an Activity with parameters. Returns null for a string it cannot place, which
        /// callers treat as an error.
        /// </summary>
        private MandatoryActivity CreateMandatory(string fullName, int priority)
        {
            MandatoryActivity mandatory = new MandatoryActivity(fullName, priority);

            if (fullName.StartsWith("#"))
            {
                // Any '@' in the name, not only right after '#', makes it a dialogue.
                if(fullName.Contains("@")) mandatory.type = MandatoryType.Dialogue;
                else mandatory.type = MandatoryType.Event;
                mandatory.noParamName = fullName.Substring(1);
                return mandatory;
            }
            if (fullName.StartsWith("*"))
            {
                mandatory.type = MandatoryType.Wait;
                mandatory.noParamName = fullName.Replace("*", "");
                return mandatory;
            }

            string[] split = fullName.Split(' ');
            // A single word is matched as an activity before it is tried as a label. An unknown
            // single word is logged and dropped.
            if (split.Length == 1)
            {
                if (GameRules<MyChildRules>.Contains<Activity>(split[0]))
                {
                    mandatory.type = MandatoryType.Activity;
                    mandatory.noParamName = split[0];
                }
                else if(CachedLabelActivityPairings.ContainsKey(split[0]))
                {
                    mandatory.type = MandatoryType.Label;
                    mandatory.noParamName = split[0];
                }
                else
                {
                    Log.Error("Activity", "Problem with parsing mandatory activity, unseen setup with parsing \"" + fullName + "\"");
                    return null;
                }
            }
            else
            {
                // Macro entries keep an empty noParamName; HandleSelfExecutableActivities runs
                // them through fullName.
                if (MacroSettings.Exists(split[0]))
                {
                    mandatory.type = MandatoryType.Macro;
                    return mandatory;
                }

                if (!GameRules<MyChildRules>.Contains<Activity>(split[0]))
                {
                    Log.Error("Activity", "Problem with parsing mandatory activity, unseen setup with parsing \"" + fullName + "\"");
                    return null;
                }

                mandatory.type = MandatoryType.Activity;
                mandatory.noParamName = split[0];

                for (int i = 1; i < split.Length; ++i)
                {
                    if (GameRules<MyChildRules>.Contains<GameItem>(split[i]))
                    {
                        mandatory.gameItemParam = split[i];
                        break;
                    }
                    if (GameRules<MyChildRules>.Contains<INavigation>(split[i]))
                    {
                        mandatory.navigationParam = split[i];
                        break;
                    }

                    mandatory.otherParams.Add(split[i]);
                }

                // isNextMandatory is false here, so documents are not handed out when the queue is
                // first parsed.
                HandleGameItemParameterActivity(mandatory);
            }

            return mandatory;
        }

        /// <summary>
        /// With an empty queue it tries to move to the next major period; otherwise it handles the
        /// head, which may remove it and recurse, and then prepares the activities of whatever
        /// group is current afterwards.
        /// </summary>
        public void HandleNextMandatoryActivity()
        {
            if (!AnyMandatoryActivities)
            {
                UpdateMajorPeriodIfPossible();
                return;
            }

            HandleSelfExecutableActivities();

            var nextMandatoryActivities = NextMandatoryActivities(true);
            HandleActivityRequirement(nextMandatoryActivities);
        }

        /// <summary>
        /// Drops the active startable activity without calling Stop, abandons any awaited dialogue
        /// and removes the head, which handles the next entry.
        /// </summary>
        public void ClearCurrentMandatoryActivity()
        {
            _activeActivity = null;

            RemoveCurrentActivity(true);

            if (AnyMandatoryActivities)
            {
                RemoveMandatoryActivity(_currentMandatories[0].fullName);
            }

            MandatoryActivitiesUpdated();
        }

        /// <summary>
        /// Leaves the queue empty without handling any entry; callers that reload, such as
        /// LoadMandatoryActivities, handle the new head themselves.
        /// </summary>
        public void ClearMandatoryActivities()
        {
            if (_currentMandatories.Count > 0)
            {
                Log.Warn("ActivityService", "There are remaining mandatory activities when clearing out.");
            }

            NavigationService.Instance.ClearPath();

            _currentMandatories.Clear();
            _activeActivity = null;
            RemoveCurrentActivity(true);

            MandatoryActivitiesUpdated();
        }

        /// <summary>
        /// For each entry of the current group, prepares its item parameter and the related
        /// activities. For a label, activities are prepared only when none of its non-navigation
        /// activities other than HideAndSeek has an unlocked navigation; AnyActivity is never
        /// prepared this way, only warned about.
        /// </summary>
        private void HandleActivityRequirement(IEnumerable<MandatoryActivity> activityLabels)
        {
            foreach (MandatoryActivity activityOrLabel in activityLabels)
            {
                HandleGameItemParameterActivity(activityOrLabel, true);
 
                if (activityOrLabel.type == MandatoryType.Label || activityOrLabel.type == MandatoryType.Activity)
                {
                    if (activityOrLabel.type == MandatoryType.Label)
                    {
                        var activities = GetActivitiesFromLabel(activityOrLabel);
                        bool anyNavigationHasForcedRestrictions = false;
                        foreach (var activity in activities)
                        {
                            if (!(activity is NavigationActivity) && !string.IsNullOrEmpty(activity.Navigation) && 
                                (activity.Name != "HideAndSeek") && GameRules<MyChildRules>.GetAs<INavigation, Navigation>(activity.Navigation, true).IsUnlocked())
                            {
                                anyNavigationHasForcedRestrictions = true;
                            }
                        }

                        if (!anyNavigationHasForcedRestrictions)
                        {
                            if (activityOrLabel.fullName == "AnyActivity")
                            {
                                Log.Warn(Log.LogVerbosity.Low, "Activity", "AnyActivity is set as next mandatory but there is no navigations unlocked");
                            }
                            else
                            {
                                foreach (var activity in activities)
                                {
                                    if (!(activity is NavigationActivity))
                                        activity.Prepare();
                                }
                            }
                        }
                    }
                    else
                    {
                        Activity activity = GameRules<MyChildRules>.Get<Activity>(activityOrLabel.noParamName);
                        if (activity != null)
                        {
                            activity.Prepare();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must follow every change to _currentMandatories, or the cached mandatory cost and the
        /// activity-to-mandatory name cache go stale.
        /// </summary>
        private void MandatoryActivitiesUpdated()
        {
            _cachedGetMandatoryNameQueryDictionary.Clear();
            _cachedCostOfAllMandatoryActivities = -1;
            OnMandatoryActivitiesUpdated.Invoke();
        }

        /// <summary>
        /// With a non-empty queue the entry takes the head's priority and is inserted right after
        /// it, so the head keeps running and the new entry joins the current group; the head is not
        /// handled again. With an empty queue it gets priority 0 and is handled at once unless
        /// addWithoutNotifyingChange is set.
        /// </summary>
        private void AddMandatoryActivity(string activityName, bool addWithoutNotifyingChange = false)
        {
            MandatoryActivity mandatory;
            if (_currentMandatories.Count > 0)
            {
                mandatory = CreateMandatory(activityName, _currentMandatories[0].priority);
                if (mandatory == null)
                {
                    Log.Error("Activity", "Unable to add mandatory activity with name " + activityName + " since it failed to be created");
                    return;
                }

                _currentMandatories.Insert(1, mandatory);

                MandatoryActivitiesUpdated();
            }
            else
            {
				mandatory = CreateMandatory(activityName, 0);
				if (mandatory == null)
				{
					Log.Error("Activity", "Unable to add mandatory activity with name " + activityName + " since it failed to be created");
					return;
				}
				
				_currentMandatories.Add(mandatory);
                if (addWithoutNotifyingChange)
                    return;
                MandatoryActivitiesUpdated();
                HandleNextMandatoryActivity();
            }
        }

        /// <summary>
        /// Returns noParamName, which is empty for Macro entries.
        /// </summary>
        public string GetNextMandatoryActivity()
        {
            if (_currentMandatories.Count == 0)
            {
                return string.Empty;
            }

            var mandatory = _currentMandatories.First();
            if (mandatory == null)
            {
                Log.Error("There are no NEXT mandatory activity at index 0", this);
                return string.Empty;
            }

            return mandatory.noParamName;
        }

        /// <summary>
        /// Removes the head by its short name; a head with an empty noParamName, such as a macro,
        /// is logged and left in place.
        /// </summary>
        public bool RemoveNextMandatoryActivity()
        {
            string mandatory = GetNextMandatoryActivity();
            if (string.IsNullOrEmpty(mandatory))
            {
                Log.Error("Activity", "Mandatory activity was null", this);
                return false;
            }

            RemoveMandatoryActivity(mandatory);
            return true;
        }

        /// <summary>
        /// Clears the navigation path on every call, even when nothing matches. The head is matched
        /// first; otherwise the first entry in queue order matching by full or short name is
        /// removed with a warning, plus a second one if its priority differs from the head's. Each
        /// removal notifies listeners and handles the new head, which can remove further entries in
        /// turn.
        /// </summary>
        private void RemoveMandatoryActivity(string inKey)
        {
            NavigationService.Instance.ClearPath();

            Log.InfoRelease(Log.LogVerbosity.Low, "Activity", "Removing mandatory activity: " + inKey);

            if (_currentMandatories.Count == 0)
            {
                Log.Warn(Log.LogVerbosity.Low, "No mandatories left but tried removing mandatory activity: " + inKey, this);
                return;
            }

            if (_currentMandatories[0].fullName == inKey || _currentMandatories[0].noParamName == inKey)
            {
                _currentMandatories.RemoveAt(0);
                MandatoryActivitiesUpdated();
                HandleNextMandatoryActivity();
            }
            else
            {
                Log.Warn(Log.LogVerbosity.Low, "Completed mandatory but it was not the next activity! " + inKey, this);
                MandatoryActivity firstMandatory = _currentMandatories[0];
                for (int i = 0; i < _currentMandatories.Count; ++i)
                {
                    if (_currentMandatories[i].fullName == inKey || _currentMandatories[i].noParamName == inKey)
                    {
                        MandatoryActivity mandatory = _currentMandatories[i];

                        if(mandatory.priority != firstMandatory.priority)
                        {
                            Log.Warn(Log.LogVerbosity.Low, "Activity", "This activity is running out of order, since the first activity had a higher priority: '" + mandatory.fullName + "'", this);
                        }

                        _currentMandatories.RemoveAt(i);
                        MandatoryActivitiesUpdated();
                        HandleNextMandatoryActivity();
                        break;
                    }
                }
            }
        }

        private void RemovePromisActivity(PromiseActivity activity)
        {
            _currentPromisActivities.Remove(activity);
        }

        /// <summary>
        /// Maps an activity to the mandatory name it matched, or an empty string; cleared by
        /// MandatoryActivitiesUpdated on every queue change.
        /// </summary>
        private Dictionary<Activity, string> _cachedGetMandatoryNameQueryDictionary = new Dictionary<Activity, string>();

        /// <summary>
        /// Scans the queue in order, so the earliest matching entry decides. For each entry it
        /// checks the activity name (case-sensitive), then its labels (case-insensitive), then wait
        /// conditions related to the activity. The result is the activity's name, the matched label
        /// or the condition's related activity name, never the entry's fullName with parameters.
        /// </summary>
        public string GetMandatoryNameIfListedInCurrentMandatories(Activity activity)
        {
            if (_cachedGetMandatoryNameQueryDictionary.ContainsKey(activity))
            {
                return _cachedGetMandatoryNameQueryDictionary[activity];
            }

            for (int i = 0; i < _currentMandatories.Count; i++)
            {
                MandatoryActivity tMandatory = _currentMandatories[i];
                //Start with checking the name.
                if (tMandatory.noParamName == activity.Name)
                {
                    _cachedGetMandatoryNameQueryDictionary.Add(activity, activity.Name);
                    return activity.Name;
                }

                //Check if one if one of its labels is listed.
                for (int j = 0; j < activity.LabelList.Count; j++)
                {
                    string label = activity.LabelList[j];
                    if (string.Equals(tMandatory.noParamName, label, StringComparison.OrdinalIgnoreCase))
                    {
                        _cachedGetMandatoryNameQueryDictionary.Add(activity, label); 
                        return label;
                    }
                }

                //Check if we're waiting for the activity
                if (tMandatory.type == MandatoryType.Wait)
                {
                    // Any loaded wait condition related to this activity counts, not only the one
                    // the Wait entry names.
                    for (int j = 0; j < _waitForConditions.Count; ++j)
                    {
                        var condition = _waitForConditions[j];
                        if (activity.Name == condition.RelatedActivityName)
                        {
                            _cachedGetMandatoryNameQueryDictionary.Add(activity, condition.RelatedActivityName);
                            return condition.RelatedActivityName;
                        }
                    }
                }
            }

            _cachedGetMandatoryNameQueryDictionary.Add(activity, string.Empty);
            //activity not in mandatory
            return string.Empty;
        }

        /// <summary>
        /// For a label, the cheapest of its activities (the first with the lowest cost) is used for
        /// the time check, but the label itself is what gets queued. The entry is only added if it
        /// still fits after all current mandatory costs; otherwise it is dropped without a log.
        /// </summary>
        public void AddActivity(string activityName)
        {
            Activity activity = null;
            if(IsLabel(activityName))
            {
                List<Activity> activities = GetActivitiesFromLabel(activityName);
                int minLabelCost = activities.Min(x => x.Cost);
                activity = activities.First(x => x.Cost == minLabelCost);
            }
            else
            {
                activity = GameRules<MyChildRules>.Get<Activity>(activityName);
            }

            if (string.IsNullOrEmpty(activityName) || activity == null)
            {
                Log.Warn("Activity", "Activity name sent for added is empty or non-valid name, value is \"" + activityName + "\"");
                return;
            }
            if (!CheckCanAddActivity(null, activity, GameTimeService.Instance.GetMajorTimePeriod()))
            {
                return;
            }

            AddMandatoryActivity(activityName);
        }

        /// <summary>
        /// Strips every '#' and adds one back, so the entry parses as an Event, or as a Dialogue if
        /// the name contains '@'; names with no game event are refused.
        /// </summary>
        public void AddDialogue(string dialogueName)
        {
            dialogueName = dialogueName.Replace("#", "");
            if (!GameEventService.Exists(dialogueName))
            {
                Log.Error("Unable to add dialogue " + dialogueName + " as it doesn't exist");
                return;
            }

            AddMandatoryActivity("#" + dialogueName);
        }

        /// <summary>
        /// The period text is parsed case-insensitively and Enum.Parse throws on text that names no
        /// period. Undefined or the current period edits the live queue; any other period edits the
        /// day config, so the change shows when that period loads.
        /// </summary>
        public void RemoveActivity(string activityName, string period = "Undefined")
        {
            TimeOfDayPeriod enumPeriod = (TimeOfDayPeriod)Enum.Parse(typeof(TimeOfDayPeriod), period, true);

            if (string.IsNullOrEmpty(activityName) || GameRules<MyChildRules>.Get<Activity>(activityName) == null)
            {
                Log.Warn("Activity", "Activity name sent for removal is empty or non-valid name, value is \"" + activityName + "\"");
                return;
            }

            if (enumPeriod == TimeOfDayPeriod.Undefined || enumPeriod == GameTimeService.Instance.PeriodOfDay)
            {
                RemoveActivityFromCurrentPeriod(activityName);
            }
            else
            {
                RemoveActivityFromFuturePeriod(activityName, enumPeriod);
            }
        }

        /// <summary>
        /// Removes the first entry with exactly this key from the day config's list for that
        /// period, whatever its priority.
        /// </summary>
        private static void RemoveActivityFromFuturePeriod(string activityName, TimeOfDayPeriod wanteDayPeriod)
        {
            List<KeyValuePair<string, int>> tMandatories = GameTimeService.Instance.CurrentDayConfig.MandatoryActivites[wanteDayPeriod];

            for (int i = 0; i < tMandatories.Count; i++)
            {
                if (tMandatories[i].Key == activityName)
                {
                    tMandatories.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Matches on fullName only, so an entry queued with parameters needs its full string here.
        /// </summary>
        private void RemoveActivityFromCurrentPeriod(string activityName)
        {
            for (int i = 0; i < _currentMandatories.Count; i++)
            {
                if (_currentMandatories[i].fullName == activityName)
                {
                    RemoveMandatoryActivity(activityName);
                    break;
                }
            }
        }

        /// <summary>
        /// A promise is found by the name of its promised activity; an unknown activity name
        /// returns false.
        /// </summary>
        public bool PromiseExist(string inPromise)
        {
            Activity tActivity = GameRules<MyChildRules>.Get<Activity>(inPromise);
            if (tActivity == null)
            {
                return false;
            }

            foreach (PromiseActivity tPromiseAct in _currentPromisActivities)
            {
                if (tPromiseAct.PromisedActivity.Name == tActivity.Name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the rule named after the activity plus "Promise". A positive numOfMajorPeriods
        /// takes precedence over days, so 2 periods and 3 days give a 2-period promise; if neither
        /// is positive, no promise is created.
        /// </summary>
        public void AddPromise(string inPromise)
        {
            Activity tActivity = GameRules<MyChildRules>.Get<Activity>(inPromise);
            if (tActivity == null)
            {
                return;
            }

            IPromiseActivity iPromise = GameRules<MyChildRules>.Get<IPromiseActivity>(tActivity.Name + "Promise");
            if (iPromise == null)
            {
                return;
            }

            string tExpireType = "";
            int tExpireValue = 0;
            if (iPromise.numOfMajorPeriods > 0)
            {
                tExpireType = "period";
                tExpireValue = iPromise.numOfMajorPeriods;
            }
            else if (iPromise.days > 0)
            {
                tExpireType = "day";
                tExpireValue = iPromise.days;
            }

            //Create promiseActivity
            PromiseActivity tPromise = null;
            if (tExpireValue > 0 && !string.IsNullOrEmpty(tExpireType))
            {
                switch (tExpireType.ToLower())
                {
                    case "day":
                        tPromise = new PromiseActivity() { Name = tActivity.Name, days = tExpireValue };
                        break;

                    case "period":
                        tPromise = new PromiseActivity() { Name = tActivity.Name, numOfMajorPeriods = tExpireValue };
                        break;
                }
            }

            if (tPromise != null)
            {
                tPromise.Init();
                _currentPromisActivities.Add(tPromise);
            }
        }

        /// <summary>
        /// The BrokenPromise event fires even when no promise with that name is held.
        /// </summary>
        public void RemoveBrokenPromise(string promise)
        {
            GameEventService.Fire("BrokenPromise", this);
            RemovePromise(promise);
        }

        /// <summary>
        /// Called from RunActivity; the KeptPromise event fires before the promise is removed.
        /// </summary>
        private void RemoveFulfilledPromise(string promise)
        {
            GameEventService.Fire("KeptPromise", this);
            RemovePromise(promise);
        }

        /// <summary>
        /// SingleOrDefault throws if more than one promise shares the name; a missing name does
        /// nothing.
        /// </summary>
        public void RemovePromise(string promise)
        {
            PromiseActivity tPromise = _currentPromisActivities.SingleOrDefault(x => x.PromisedActivity.Name == promise);
            if (tPromise != null)
            {
                _currentPromisActivities.Remove(tPromise);
            }
        }
    }
}
