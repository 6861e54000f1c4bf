using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using System.Globalization;
using Audio;
using Fabric;
using Lantaro;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

namespace PRIBEVAN
{
    /// <summary>
    /// A singleton object for a game to represent the time. The single instance can
    /// be retrieved by <see cref="Singleton{GameTimeService}.Instance"/>.
    /// </summary>
    public class GameTimeService : Service<GameTimeService>, GameTime.IGameTimeProperty
    {
        #region Constants

        /// <summary>
        /// The deliminator character between time and the context.
        /// </summary>
        public const char Deliminator = '.';

        #endregion Constants

        #region Events

        /// <summary>
        /// Called when time is updated.
        /// </summary>
        public UnityEvent OnGameTimeChanged;

        #endregion Events

        #region Timer

        /// <summary>
        /// The durations of the timers.
        /// </summary>
        private List<float> _timers;

        /// <summary>
        /// The times that the timer was started.
        /// </summary>
        private List<float> _startTimes;

        /// <summary>
        /// The callback functions.
        /// </summary>
        private List<Action> _callbacks;

        /// <summary>
        /// Start the service.
        /// </summary>
        protected override void OnStart()
        {
            // The three timer lists are parallel: index i in each describes the same timer, so
            // every add and remove must touch all three together.
            base.OnStart();
            _timers = new List<float>();
            _startTimes = new List<float>();
            _callbacks = new List<Action>();
        }

        /// <summary>
        /// Whether or not there are timers.
        /// </summary>
        /// <returns>Whether or not there are timers.</returns>
        public bool HasTimers()
        {
            // Only the callback list is checked; it stays the same length as the other two lists.
            return !_callbacks.IsNullOrEmpty();
        }

        /// <summary>
        /// Clear all timers.
        /// </summary>
        public void ClearTimers()
        {
            _callbacks.Clear();
            _startTimes.Clear();
            _timers.Clear();
        }

        /// <summary>
        /// Start a timer.
        /// </summary>
        /// <param name="time">Time to start timer for.</param>
        /// <param name="callback">The callback to handle timer callback.</param>
        public void StartTimer(float time, Action callback)
        {
            if (time <= 0)
            {
                Log.Error("Time must be positive", this);
                return;
            }

            if (callback == null)
            {
                Log.Error("Callback cannot be null", this);
                return;
            }

            // A callback already registered is replaced rather than duplicated, so it restarts
            // with the new duration and fires once.
            int callbackIndex = _callbacks.IndexOf(callback);
            if (callbackIndex != -1)
            {
                Log.Error("Callback is already registered: " + callback.Method.Name + ".", this);

                _callbacks.RemoveAt(callbackIndex);
                _startTimes.RemoveAt(callbackIndex);
                _timers.RemoveAt(callbackIndex);
            }

            _callbacks.Add(callback);
            _timers.Add(time);
            // The start is taken from scaled game time, so pausing via timeScale also pauses
            // timers.
            _startTimes.Add(UnityEngine.Time.time);
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        void Update()
        {
            if (!Game.IsReady())
            {
                return;
            }

            // Iterating backwards lets a fired timer be removed without skipping the next entry.
            for (int i = _callbacks.Count - 1; i >= 0; i--)
            {
                float start = _startTimes[i];
                float timer = _timers[i];
                float end = start + timer;
                // Strictly greater, so a 2 second timer started at 10.0 fires on the first frame
                // after 12.0.
                if (UnityEngine.Time.time > end)
                {
                    // The entry is removed before its callback runs, so a callback that starts,
                    // removes or clears timers changes only the entries still listed; the index is
                    // then kept within the lists it left.
                    Action callback = _callbacks[i];
                    RemoveTimerAt(i);
                    callback.Invoke();
                    i = Math.Min(i, _callbacks.Count);
                }
            }
        }

        /// <summary>
        /// Removes one timer from all three parallel lists at the same index.
        /// </summary>
        private void RemoveTimerAt(int index)
        {
            _callbacks.RemoveAt(index);
            _startTimes.RemoveAt(index);
            _timers.RemoveAt(index);
        }

        /// <summary>
        /// Remove a callback.
        /// </summary>
        /// <param name="callback">Callback to remove</param>
        public void RemoveTimer(Action callback)
        {
            if (callback == null)
            {
                Log.Error("Callback cannot be null", this);
                return;
            }

            // Delegates compare by target and method, so an equal delegate built elsewhere also
            // matches.
            var index = _callbacks.IndexOf(callback);
            if (index == -1)
            {
                // Removing a timer that is not registered does nothing.
                return;
            }

            RemoveTimerAt(index);
        }

        #endregion Timer

        #region Properties (Day, Area, Major, Minor)

        private DayConfig _currentDayConfig;

        public DayConfig CurrentDayConfig
        {
            get
            {
                // Loaded lazily on first read; if no setup exists for the day the field stays null
                // and the next read tries again.
                if (_currentDayConfig == null)
                {
                    LoadDayConfig();
                }
                return _currentDayConfig;
            }
        }

        /// <summary>
        /// Gets the day index.
        /// </summary>
        /// <value>Day index.</value>
        public int Day
        {
            get
            {
                return GlobalProperties.Get("Day", 0);
            }
        }

        public int GetNextDay()
        {
            return GetNextDay(Day);
        }

        /// <summary>
        /// The skip is applied to the following day, e.g. with a skipper 5 to 8, the day after 4 is
        /// 8.
        /// </summary>
        public int GetNextDay(int day)
        {
            return GetSkipValue(day + 1);
        }

        public int GetPreviousDay()
        {
            return GetPreviousDay(Day);
        }

        public int GetPreviousDay(int day)
        {
            // Walks back over a skip: with 5 to 8, the day before 8 is 4, otherwise day minus one.
            return GetSkipBackValue(day);
        }

        public int GetSkipValue(int value)
        {
            if (CachedDaySkippers.ContainsKey(value))
            {
                return _cachedDaySkippers[value];
            }
            return value;
        }

        public int GetSkipBackValue(int value)
        {
            if (CachedDaySkippers.ContainsValue(value))
            {
                // If several skippers land on the same day, only the first match is used.
                return _cachedDaySkippers.FirstOrDefault(t => t.Value == value).Key - 1;
            }
            return value - 1;
        }

        Dictionary<int, int> _cachedDaySkippers;
        Dictionary<int, int> CachedDaySkippers
        {
            get
            {
                // Built once from the rules and never rebuilt, so skippers added later are not
                // seen.
                if (_cachedDaySkippers == null)
                {
                    _cachedDaySkippers = new Dictionary<int, int>();
                    var skippers = GameRules.Get<IDaySkipper>();
                    foreach (var s in skippers)
                    {
                        if (s.IsValid())
                        {
                            // Dictionary.Add throws if two valid skippers share the same start
                            // day.
                            _cachedDaySkippers.Add(s.DaySkipFrom, s.DaySkipTo);
                        }
                    }
                }
                return _cachedDaySkippers;
            }
        }

        public bool LoadDayConfig(bool loadMandatoryActivities = true)
        {
            Chapter chapter;
            DayConfig config;
            if (TryGetDaySetup(Day, out config, out chapter))
            {
                _currentDayConfig = config;
                // Setting the start period already loads mandatory activities when requested, and
                // they are loaded again just below.
                UpdatePeriod(_currentDayConfig.StartMajor, _currentDayConfig.StartMinor, loadMandatoryActivities);

                // The overtime flag is written after the period update, so listeners of the time
                // change still see the previous day's value.
                GlobalProperties.Set("Navigation/Outside/IsOvertimeAccessible", _currentDayConfig.OvertimeEnabled);

                if (loadMandatoryActivities)
                {
                    ActivityService.Instance.LoadMandatoryActivities();
                }

                return true;
            }
            return false;
        }

        public bool TryGetDaySetup(int dayIndex, out DayConfig config, out Chapter chapter)
        {
            List<IDayConfig> configs = GameRules.Get<IDayConfig>();

            if (configs.IsNullOrEmpty())
            {
                Log.Error("Day", "No day configs were found", null);

                config = null;
                chapter = null;

                return false;
            }

            // Only the first config for a given day is used.
            IDayConfig dayConfig = configs.Find(dc => dc.Day == dayIndex);

            if (dayConfig == null)
            {
                Log.Error("Day", "No day config with the index: " + dayIndex, this);

                config = null;
                chapter = null;
                return false;
            }

            // The cast assumes every registered day config is a DayConfig; any other
            // implementation throws here.
            config = (DayConfig)dayConfig;

            // A day without a chapter is rejected as a whole, even when its day config exists.
            Chapter chapterConfig = GameRules.Get<Chapter>().Find(c => c.Includes(dayConfig.Day));
            if (chapterConfig == null)
            {
                Log.Error("Day", "No day config with the index: " + dayIndex, this);
                config = null;
                chapter = null;
                return false;
            }

            chapter = chapterConfig;
            return true;
        }
        #region Current Area

        /// <summary>
        /// The timestamp is static while the cached value belongs to the instance, so the 100 ms
        /// window is shared across instances.
        /// </summary>
        private static float _lastTimeCheckMinorPeriod;
        private int _cachedMinorPeriod;

        public int MinorPeriod
        {
            get
            {
                // A lot of systems depend on the time of day, it made more sense to only check it every x miliseconds instead of every frame,
                // especially if a lot of items do so as well. By introducing a caching layer, only one check is performed and the result is kept in-line
                // with your optimization project goals.
                if (UnityEngine.Time.realtimeSinceStartup - _lastTimeCheckMinorPeriod >= 0.100f)
                {
                    // Reads may lag up to 100 ms behind changes made directly to the global
                    // property; the setter below updates the cache at once.
                    _cachedMinorPeriod = GlobalProperties.Get<int>("MinorPeriod", 0);
                    _lastTimeCheckMinorPeriod = UnityEngine.Time.realtimeSinceStartup;
                }
                return _cachedMinorPeriod;
            }
            private set
            {
                _cachedMinorPeriod = value;
                // Writes both the cache and the global property, so reads through this service see
                // the new value without waiting.
                GlobalProperties.Set<int>("MinorPeriod", value, true);
            }
        }

        private static float _lastTimeCheckPlace;
        private string _cachedPlace;

        public string Place
        {
            get
            {
                // A lot of systems depend on the time of day, it made more sense to only check it every x miliseconds instead of every frame,
                // especially if a lot of items do so as well. By introducing a caching layer, only one check is performed and the result is kept in-line
                // with your optimization project goals.
                if (UnityEngine.Time.realtimeSinceStartup - _lastTimeCheckPlace >= 0.100f)
                {
                    _cachedPlace = GlobalProperties.Get<string>("Place", null);
                    _lastTimeCheckPlace = UnityEngine.Time.realtimeSinceStartup;
                }
                return _cachedPlace;
            }
            private set
            {
                _cachedPlace = value;
                // Setting the cache here keeps UpdateArea's equality check right until the next
                // refresh.
                GlobalProperties.Set<string>("Place", value, true);
            }
        }

        #endregion Current Area

        #region Current Major & Minor Times

        private static float _lastTimeCheckPeriodOfDay;
        private GameTime.TimeOfDayPeriod _cachedPeriodOfDay;

        public GameTime.TimeOfDayPeriod PeriodOfDay
        {
            get
            {
                // A lot of systems depend on the time of day, it made more sense to only check it every x miliseconds instead of every frame,
                // especially if a lot of items do so as well. By introducing a caching layer, only one check is performed and the result is kept in-line
                // with your optimization project goals.
                if (UnityEngine.Time.realtimeSinceStartup - _lastTimeCheckPeriodOfDay >= 0.100f)
                {
                    _cachedPeriodOfDay = GlobalProperties.Get<GameTime.TimeOfDayPeriod>("PeriodOfDay", GameTime.TimeOfDayPeriod.Undefined);
                    _lastTimeCheckPeriodOfDay = UnityEngine.Time.realtimeSinceStartup;
                }
                return _cachedPeriodOfDay;
            }
            private set
            {
                _cachedPeriodOfDay = value;
                GlobalProperties.Set<GameTime.TimeOfDayPeriod>("PeriodOfDay", value, true);
            }
        }

        private MajorTimePeriod _cachedMajorTimePeriod;
        private GameTime.TimeOfDayPeriod _cachedPeriodOfDayForMajorPeriod;

        public MajorTimePeriod GetMajorTimePeriod()
        {
            // Recomputed only when the period changes, because the rule lookup is by name, e.g.
            // "EveningTimePeriod".
            if (_cachedPeriodOfDayForMajorPeriod != PeriodOfDay || _cachedMajorTimePeriod == null)
            {
                _cachedPeriodOfDayForMajorPeriod = PeriodOfDay;

                string descriptorName = PeriodOfDay + "TimePeriod";
                // Null when no rule by that name exists or it is not a MajorTimePeriod.
                _cachedMajorTimePeriod = GameRules.Get<IMajorTimePeriod>(descriptorName, false) as MajorTimePeriod;
            }
            return _cachedMajorTimePeriod;
        }

        #endregion Current Major & Minor Times

        #region GameTimeString

        /// <summary>
        /// Returns a string based on the day, place and the period of day.
        /// </summary>
        public string ApproxGameTimeString
        {
            get
            {
                return GameTime.GameTimeProperty.GetApproxGameTimeString(this);
            }
        }

        /// <summary>
        /// Returns a string based on the day, place, major and minor times.
        /// </summary>
        public string GameTimeString
        {
            get
            {
                return GameTime.GameTimeProperty.GetGameTimeString(this);
            }
        }

        /// <summary>
        /// Returns a string based on the day and place.
        /// </summary>
        public string TimeAndPlaceString
        {
            get
            {
                return GameTime.GameTimeProperty.GetTimeAndPlaceString(this);
            }
        }

        #endregion GameTimeString

        #endregion Properties (Day, Area, Major, Minor)

        #region Initialization

        /// <summary>
        /// Awake the service.
        /// </summary>
        protected override void OnAwake()
        {
            if (OnGameTimeChanged == null)
            {
                OnGameTimeChanged = new UnityEvent();
            }
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            // Runs after load so that the saved date and day index are already in the global
            // properties.
            InitializeDateTime();
        }

        /// <summary>
        /// Reset the service.
        /// </summary>
        public override void PreGameReset()
        {
            // Listeners and timers both belong to one play session and are dropped before a new
            // game starts.
            base.PreGameReset();

            ClearTimers();
            OnGameTimeChanged.RemoveAllListeners();
        }

        #endregion Initialization

        #region DateTime

        bool _hasLoadedDateTime;
        DateTime _initialDateTime;
        DateTime _dateTime;

        private DateTime InitialDateTime
        {
            get
            {
                if (!_hasLoadedDateTime)
                {
                    InitializeDateTime();
                }
                return _initialDateTime;
            }
            set
            {
                _initialDateTime = value;
            }
        }

        private void InitializeDateTime()
        {
            // Runs at most once; later changes to the saved date are not read again.
            if (_hasLoadedDateTime)
            {
                return;
            }

            DateTime dateTime;
            string dateString = GlobalProperties.Instance["DateTime"].Get<string>();
            // Out format DD/MM/YYYY (norwegian)
            if (DateTime.TryParseExact(dateString, "d/M/yyyy", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime))
            {
                // The stored date is the date of the current day, while InitialDateTime keeps the
                // parsed date of day zero.
                _dateTime = dateTime.AddDays(Singleton<GameTimeService>.Instance.Day);
            }
            else if (DateTime.TryParse(dateString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime))
            {
                _dateTime = dateTime.AddDays(Singleton<GameTimeService>.Instance.Day);
            }
            else
            {
                Log.Error("GameTimeService", "Issue with parsing DateTime to actual DateTime object");
            }

            // Marked loaded even on failure, so a bad date is not parsed again each time; the
            // initial date then stays at DateTime's default.
            _hasLoadedDateTime = true;
            InitialDateTime = dateTime;
        }
        #endregion DateTime

        #region Update

        private void RaiseGameTimeChanged()
        {
            // GetMajorTimePeriod may return null, in which case reading its Name throws before the
            // event fires.
            Log.InfoRelease(Log.LogVerbosity.Normal, "RaiseGameTime",
                  "Time has updated : Day=" + Day +
                  ", Major=" + GetMajorTimePeriod().Name +
                  ", Minor=" + MinorPeriod,
                  null
            );
            // Time strings are refreshed before listeners are invoked so they read the new values.
            GlobalProperties.Set("DayTimeAndPlace", ApproxGameTimeString);
            GlobalProperties.Set("TimeAndPlace", TimeAndPlaceString);

            OnGameTimeChanged.Invoke();
        }

        /// <summary>
        /// Updates the major and minor period of the day (see <see cref="PeriodOfDay"/> and <see cref="MinorPeriod"/>).
        /// The action will trigger <see cref="OnGameTimeChanged"/>.
        /// </summary>
        /// <param name="majorPeriod">Major time to change to.</param>
        /// <param name="minorPeriod">Minor time to change to</param>
        /// <param name="loadMandatory"> Whether or not to load mandatory activities after.</param>
        public void UpdatePeriod(GameTime.TimeOfDayPeriod majorPeriod, int minorPeriod, bool loadMandatory = true)
        {
            if (GameTime.GameTimeProperty.Equals(this, majorPeriod) && GameTime.GameTimeProperty.Equals(this, minorPeriod))
            {
                Log.Warn("GameTimeService", "Setting major & minor period to current values, shouldn't happen (unless game is started directly I suppose)");
            }

            // The change event is suppressed in both calls so it fires once, after major and minor
            // are both set.
            UpdateMajorPeriod(majorPeriod, false);
            UpdateMinorPeriod(minorPeriod, false);

            RaiseGameTimeChanged();

            if (loadMandatory)
            {
                ActivityService.Instance.LoadMandatoryActivities();
            }
        }

        /// <summary>
        /// Updates the major period of the day (see <see cref="PeriodOfDay"/>) and resets the minor period.
        /// The action fires the global event of the new period and may trigger <see cref="OnGameTimeChanged"/>.
        /// </summary>
        /// <param name="majorPeriod">Major time to change to.</param>
        ///  <param name="raiseChange">Whether the change should raise a GameTimeChange.</param>
        public void UpdateMajorPeriod(GameTime.TimeOfDayPeriod majorPeriod, bool raiseChange = true)
        {
            if (GameTime.GameTimeProperty.Equals(this, majorPeriod))
            {
                return;
            }

            // A new major period always starts at minor period 1.
            UpdateMinorPeriod(minorPeriod: 1, raiseChange: false);

            PeriodOfDay = majorPeriod;

            FireMajorPeriodGlobalEvent(majorPeriod);

            if (raiseChange)
            {
                RaiseGameTimeChanged();
            }
        }

        public void FireMajorPeriodGlobalEvent(GameTime.TimeOfDayPeriod newPeriod)
        {
            switch (newPeriod)
            {
                case GameTime.TimeOfDayPeriod.Morning:
                    GameEventService.Fire(GlobalEventConstants.TIME_MORNING, this);
                    break;

                case GameTime.TimeOfDayPeriod.Noon:
                    GameEventService.Fire(GlobalEventConstants.TIME_NOON, this);
                    break;

                case GameTime.TimeOfDayPeriod.Afternoon:
                    GameEventService.Fire(GlobalEventConstants.TIME_AFTERNOON, this);
                    break;

                case GameTime.TimeOfDayPeriod.Evening:
                    GameEventService.Fire(GlobalEventConstants.TIME_EVENING, this);

                    // Depends on _dateTime having been set by a prior day update or
                    // initialisation.
                    if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
                    {
                        GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY_EVENING, this);
                    }
                    break;

                case GameTime.TimeOfDayPeriod.EveningOvertime:
                    GameEventService.Fire(GlobalEventConstants.TIME_EVENINGOVERTIME, this);

                    if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
                    {
                        GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY_EVENING, this);
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates the minor period of the day (see <see cref="MinorPeriod"/>).
        /// The action may trigger <see cref="OnGameTimeChanged"/>.
        /// </summary>
        /// <param name="minorPeriod">Minor time to change to</param>
        ///  <param name="raiseChange">Whether the change should raise a GameTimeChange.</param>
        public void UpdateMinorPeriod(int minorPeriod, bool raiseChange = true)
        {
            if (GameTime.GameTimeProperty.Equals(this, minorPeriod))
            {
                return;
            }

            MinorPeriod = minorPeriod;

            if (raiseChange)
            {
                RaiseGameTimeChanged();
            }
        }

        /// <summary>
        /// Update the day.
        /// This will set <see cref="Day"/>.
        /// </summary>
        /// <param name="day">Day to change to</param>
        public void UpdateDate(int day, bool loadConfig = true, bool loadMandatories = true)
        {
            if (day == Day && Singleton<GameManager>.Instance.IsLoaded)
            {
                Log.Error("Game is already on this day '" + day + "' and the game manager is already loaded");
                return;
            }

            // The day is stored before the events fire and the config loads, since both read Day
            // back.
            GlobalProperties.Set("Day", day);

            Chapter chapterConfig = GameRules.Get<Chapter>().Find(c => c.Includes(day));
            if (chapterConfig != null)
            {
                GlobalProperties.Set("Chapter", chapterConfig.Name);
            }
            else
            {
                Log.Error("Day", "No chapter could be found for day: " + day, this);
            }

            GameEventService.Fire(GlobalEventConstants.TIME_DAYCHANGE, this);

            // Must run after Day is set because the weekday comes from InitialDateTime plus Day.
            UpdateNamedDay();

            if (loadConfig)
                LoadDayConfig(loadMandatories);

            AudioManager.GetController<FabricAudioController>().PlayMusicEvent(false);
        }

        private void UpdateNamedDay()
        {
            // E.g. an initial date on a Monday and Day 6 give Sunday.
            _dateTime = InitialDateTime.AddDays(Day);

            GlobalProperties.Set("NamedDay", _dateTime.DayOfWeek.ToString(), true);

            if (_dateTime.DayOfWeek == DayOfWeek.Sunday)
            {
                GameEventService.Fire(GlobalEventConstants.TIME_SUNDAY, this);
            }
            else
            {
                GameEventService.Fire(GlobalEventConstants.TIME_STANDARDDAY, this);
            }
        }

        /// <summary>
        /// Update the area.
        /// </summary>
        /// <param name="area">Area to change to</param>
        public void UpdateArea(string area)
        {
            // A repeated area is ignored, so repeated scene loads do not write the property again.
            if (area == Place)
            {
                return;
            }

            Place = area;
        }

        #endregion Update
    }
}
