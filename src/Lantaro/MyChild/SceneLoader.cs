/*
 * Runs the start of a session, loading either a named save or a new game. StartLoad refuses a
 * second start, shows a loading panel and launches Load. Load picks a save (by default the
 * autosave) or loads the additive "Main" scene, then LoadRuntimeData restores framework rules,
 * global properties, MyChild rules, mood state and game-manager state in that order. The finish
 * step hides the menu and starts the day, and PostGameReset clears everything so another load can
 * run. Autosave and chapter-save coroutines, with pre- and post-autosave hooks, are also provided
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Newtonsoft.Json.Linq;
using Partner;
using Rewired;
using Lantaro.MyChild.Model;
using SRDebugger;
using SRDebugger.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Lantaro.MyChild
{
    public class SceneLoader : ManagedBehaviour
    {
        public struct ExportSaveInformation
        {
            public List<ConsoleEntry> ConsoleLog;
            public Dictionary<string, Dictionary<string, object>> SystemInformation;

            /// <summary>
            /// Builds one row per SRDebugger console entry containing the type, message and stack
            /// trace, plus the repeat count only when it is above 1, so each row has three or four
            /// cells.
            /// </summary>
            public static IList<IList<string>> CreateConsoleDump()
            {
                List<IList<string>> rows = new List<IList<string>>();
                
                foreach (var log in SRDebugger.Internal.Service.Console.Entries)
                {
                    var row = new List<string>();
                    row.Add(log.LogType.ToString());
                    row.Add(log.Message);
                    row.Add(log.StackTrace);
                    if (log.Count > 1)
                    {
                        row.Add(log.Count.ToString());
                    }
                    
                    rows.Add(row);
                }
        
                return rows;
            }
        }

        [SerializeField]
        private CanvasGroup _menuCanvasGroup;
        [SerializeField]
        private AbstractPanel _loadingPanel;
        [SerializeField]
        private GameObject _loadingSceneUIGameobject;
        [SerializeField]
        private AbstractPanel _startedLoadingPanel;
        [SerializeField]
        private bool _editorLoadNewOnly;
        [SerializeField]
        private bool _editorDumpGameLoad;

        /// <summary>
        /// The public values are inspector settings raised to at least 1 in OnAwake. The private
        /// copies are what a load actually uses and can be changed by SetBuildStartDate. After a
        /// new game starts they are reset from the public values, so an override lasts for one new
        /// game only.
        /// </summary>
        public int StartAtDayEditor;
        private int _startAtDayEditor;
        public int StartAtDayBuild;
        private int _startAtDayBuild;

        [SerializeField]
        private OverrideCharacterName _overrideCharacter;

        /// <summary>
        /// Empty means no save has been chosen; when loading from a save, Load replaces it with the
        /// autosave.
        /// </summary>
        public string nameOfSaveToLoad = "";
        public Partner.SaveEntryType typeOfSaveToLoad;
        /// <summary>
        /// Set by StartLoad and cleared by PostGameReset or by a failed save read.
        /// </summary>
        private bool _startedLoad;

        /// <summary>
        /// Besides its use around autosaves, this event is also invoked once at the end of each
        /// Load that does not stop on a failed save read.
        /// </summary>
        private Action PreAutoSaveEvent;
        private Action PostAutoSaveEvent;

        protected override void OnAwake()
        {
            base.OnAwake();
            if (StartAtDayBuild < 1)
            {
                StartAtDayBuild = 1;
            }

            if (StartAtDayEditor < 1)
            {
                StartAtDayEditor = 1;
            }

            _startAtDayEditor = StartAtDayEditor;
            _startAtDayBuild = StartAtDayBuild;

            // High priority favours finishing asynchronous loads quickly over keeping the frame
            // rate up.
            Application.backgroundLoadingPriority = ThreadPriority.High;
            Log.ResetLog();
        }

        public void SetBuildStartDate(int newday)
        {
            _startAtDayEditor = newday;
            _startAtDayBuild = newday;
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        public void StartLoad(bool useAutoSave)
        {
            // Refuses while a load is running or once ServiceManager reports a finished load.
            if (ServiceManager.Instance.FinishedPulse || _startedLoad)
            {
                Log.Error("Game", "Already started loading, bailing out again");
                return;
            }

            _startedLoad = true;

            if (_startedLoadingPanel != null)
            {
                _startedLoadingPanel.Enable();
            }

            if (_loadingSceneUIGameobject != null)
            {
                _loadingSceneUIGameobject.SetActive(false);
            }

            // The useAutoSave flag becomes Load's loadFromSave argument.
            StartCoroutine(Load(useAutoSave));
        }

        /// <summary>
        /// Runs only in editor builds where UNITY_EDITOR is defined, and writes the override name
        /// into ChosenCharacter unless the override is DontOverride.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        void OverrideCharacterInEditor()
        {
            if (_overrideCharacter != OverrideCharacterName.DontOverride)
            {
                GlobalProperties.Set("ChosenCharacter", _overrideCharacter.ToString(), true);
            }
        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            if (_startedLoadingPanel != null)
            {
                _startedLoadingPanel.DisableInstant();
            }

            // Drops listeners, then property values, then both rule sets, so the next
            // LoadRuntimeData starts from empty stores.
            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
            
            FrameworkRules.Instance.Clear();
            MyChildRules.Instance.Clear();


            _startedLoad = false;
            HasLoadedSaveFile = false;
            nameOfSaveToLoad = string.Empty;
            typeOfSaveToLoad = SaveEntryType.NotSet;
        }

        public bool HasLoadedSaveFile
        {
            get;
            private set;
        }

        private bool LoadSave(out LebensbornSaveFile saveFile)
        {
            // The callback sets HasLoadedSaveFile, and Load waits on that flag, so a true return
            // here does not by itself mean the data is ready.
            if (SaveManager.TryLoad(nameOfSaveToLoad, typeOfSaveToLoad, this, out saveFile, () =>
            {
                HasLoadedSaveFile = true;
            }))
            {
                return true;
            }
         
            Debug.LogError("Failure. Can't load!");

            return false;
        }

        private IEnumerator LoadRuntimeData(LebensbornSaveFile saveFile = null)
        {
            yield return null; //Allow rules to run OnRegister
            // Waits until SceneService reports the scene as loaded, then lets one more frame pass.
            while (!SceneService.Instance.IsLoaded)
            {
                yield return null;
            }
            
            yield return null;

            bool loadedFrameworkRules = false;
            bool loadedGameProperties = false;
            bool loadedMyChildRules = false;

            // With no save, each store loads its defaults; with a save, each store receives its
            // own entry from saveFile.Rules, keyed by the class name (for example
            // "FrameworkRules"). In both cases MyChildRules loads one frame after the other two.
            if (saveFile == null)
            {
                loadedFrameworkRules = FrameworkRules.Instance.LoadAllRules();
                loadedGameProperties = GlobalProperties.Instance.LoadAllRules();

                yield return null;

                loadedMyChildRules = MyChildRules.Instance.LoadAllRules();
                if (!loadedMyChildRules || !loadedGameProperties || !loadedFrameworkRules)
                {
                    Log.Error("Failed to load rules");
                }
            }
            else
            {
                loadedFrameworkRules = FrameworkRules.Instance.LoadAllRules(saveFile.Rules[nameof(FrameworkRules)]);
                loadedGameProperties = GlobalProperties.Instance.LoadAllRules(saveFile.Rules[nameof(GlobalProperties)]);
               
                yield return null;
                
                loadedMyChildRules = MyChildRules.Instance.LoadAllRules(saveFile.Rules[nameof(MyChildRules)]);
            }
            if (!loadedMyChildRules || !loadedGameProperties || !loadedFrameworkRules)
            {
                Log.Error("Save", $"Failed to load rules, status is : {nameof(MyChildRules)} = {loadedMyChildRules}, {nameof(GlobalProperties)} = {loadedGameProperties}, {nameof(FrameworkRules)} = {loadedFrameworkRules}");
            }
            
            CharacterMoodMatrix moodMatrix = Game.Find<CharacterMoodMatrix>();
            GameManager gameManager = Game.Find<GameManager>();

            Log.ErrorIf("Save", moodMatrix == null, $"{typeof(CharacterMoodMatrix)} is not registered to game", this);
            Log.ErrorIf("Save", gameManager == null, $"{typeof(GameManager)} is not registered to game", this);
            
            
            // Missing save sections fall back to defaults; the version is the save's
            // DataModelVersion, or Game.DataModelVersion for a new game.
            CharacterMoodState characterMoodState = saveFile != null && saveFile.MoodState != null ? saveFile.MoodState : CharacterMoodState.Default;

            int version = saveFile != null ? saveFile.DataModelVersion : Game.DataModelVersion;
            // A null matrix short-circuits straight to the error, so Load is never called on null.
            if (moodMatrix == null || !moodMatrix.Load(characterMoodState, version))
            {
                Log.Error("Failed to inject buff values during game load", this);
            }

            GameState gameState = saveFile != null && saveFile.GameState != null ? saveFile.GameState : GameState.Default;
            
            if (gameManager == null || !gameManager.Load(gameState, version))
            {
                Log.Error("Failed to inject game manager values during game load", this);
            }

        }

        private IEnumerator Load(bool loadFromSave = false)
        {
            yield return null;
            const string autoSave = "AutoSave";
            // For example, StartLoad(true) with no name chosen reads "AutoSave" as an Autosave
            // entry; if the manifest has no such save, the new-game branch runs instead.
            if (loadFromSave && string.IsNullOrEmpty(nameOfSaveToLoad))
            {
                nameOfSaveToLoad = autoSave;
                typeOfSaveToLoad = SaveEntryType.Autosave;
            }

            if (loadFromSave && SaveManifest.HasSave(nameOfSaveToLoad,typeOfSaveToLoad))
            {
                LebensbornSaveFile saveFile;
                if (LoadSave(out saveFile))
                {
                    // Waits frame by frame for the TryLoad callback to report completion.
                    while (!HasLoadedSaveFile)
                    {
                        yield return null;
                    }
                    // Statistics are cleared before the saved state is restored here, whereas a
                    // new game creates and saves the default list first and clears afterwards.
                    Dialogue.ClearStatistics();
                    
                    yield return LoadRuntimeData(saveFile);

                    FinaliseLoadOfSaveGame();
                }
                else
                {
                   // A failed save load stops here; the loading panels are hidden and _startedLoad
                   // cleared so a later load can run.
                   _startedLoad = false;
                   nameOfSaveToLoad = string.Empty;
                   typeOfSaveToLoad = SaveEntryType.NotSet;
                   DisableLoadingPanels();
                   if (_loadingSceneUIGameobject != null)
                   {
                       _loadingSceneUIGameobject.SetActive(true);
                   }
                   yield break;
                }
                
            }
            else
            {
                Dialogue.CreateAndSaveDefaultStatisticsList();
                // "Main" is added on top of the current scene rather than replacing it.
                yield return SceneService.LoadScene("Main", null, LoadSceneMode.Additive);
                
                yield return LoadRuntimeData();
                
                Dialogue.ClearStatistics();
                
                FinaliseLoadOfNewGame();

            }
            

            // Reached only after either finish step; a failed save read has already left through
            // yield break.
            DisableLoadingPanels();

            if (PreAutoSaveEvent != null)
            {
                PreAutoSaveEvent.Invoke();
            }
        }

        private void DisableLoadingPanels()
        {
            // Looks up the registered LoadingPanel again, replacing whatever was serialized into
            // _loadingPanel.
            _loadingPanel = Game.Find<LoadingPanel>();

            if (_loadingPanel != null)
            {
                _loadingPanel.Disable();
            }

            if (_startedLoadingPanel != null)
            {
                _startedLoadingPanel.Disable();
            }
        }

        private void FinaliseLoadOfSaveGame()
        {
            _menuCanvasGroup.gameObject.SetActive(false);
            // Resumes at the saved "Day" property, or 0 if it is not set.
            int day = GlobalProperties.Get("Day", 0);
            initializeForDay(day);
        }

        private void FinaliseLoadOfNewGame()
        {
            _menuCanvasGroup.gameObject.SetActive(false);
            // Passing true lets the startup macros override the state, which happens only for a
            // new game.
            initializeForDay(_startAtDayBuild, true);
            _startAtDayBuild = StartAtDayBuild;
            _startAtDayEditor = StartAtDayEditor;
        }

        public void RegisterForPreAutoSaveEvent(Action callback)
        {
            // Removing before adding keeps at most one subscription per delegate, even if
            // registration is repeated.
            PreAutoSaveEvent -= callback;
            PreAutoSaveEvent += callback;
        }
        
        public void DeregisterForPreAutoSaveEvent(Action callback)
        {
            PreAutoSaveEvent -= callback;
        }
        
        public void RegisterForPostAutoSaveEvent(Action callback)
        {
            PostAutoSaveEvent -= callback;
            PostAutoSaveEvent += callback;
        }

        public void DeregisterForPostAutoSaveEvent(Action callback)
        {
            PostAutoSaveEvent -= callback;
        }
        
        /// <summary>
        /// If the timer of 10 runs out before the save finishes and the timer is removed,
        /// OnSaveTimeout only logs a remote warning with the day; the save itself is not stopped.
        /// </summary>
        public IEnumerator StartAutosave()
        {
            GameTimeService.Instance.StartTimer(10, OnSaveTimeout);
            if (PreAutoSaveEvent != null)
            {
                PreAutoSaveEvent.Invoke();
            }
            yield return StartCoroutine(AutoSaving());

            if (PostAutoSaveEvent != null)
            {
                PostAutoSaveEvent.Invoke();
            }
            GameTimeService.Instance.RemoveTimer(OnSaveTimeout);
        }

        private void OnSaveTimeout()
        {
            Log.Remote(Log.RemoteMessageType.Warning,$"Autosave timed out on day: {GlobalProperties.Get("Day",0)}");
        }

        public IEnumerator AutoSaving()
        {
            // Lets one frame pass before writing the autosave.
            yield return null;

            if (!SaveManager.TrySave<LebensbornSaveFile>("AutoSave", SaveEntryType.Autosave))
            {
                Log.Error("Progress FAILED to save...");
            }
        }

        /// <summary>
        /// Saves under the given chapter name as a Chapter entry, kept apart from the single
        /// "AutoSave" entry.
        /// </summary>
        public IEnumerator ChapterSaving(string chapterName)
        {
            yield return null;

            if (!SaveManager.TrySave<LebensbornSaveFile>(chapterName, SaveEntryType.Chapter))
            {
                Log.Error("Progress FAILED to save...");
            }
        }

        private void initializeForDay(int day, bool overrideStateWithStartupMacros = false)
        {
            // On success it broadcasts GameLoaded, loads the day configuration, pulses every
            // property listener so registered handlers see the loaded values, and then sets
            // FinishedPulse, which StartLoad checks to refuse further loads.
            if (GameManager.Instance.StartAtSpecificDay(day, overrideStateWithStartupMacros, false))
            {
                gameObject.Broadcast<PRIBEVAN.Events.GameLoaded>();
                GameTimeService.Instance.LoadDayConfig(true);
                GlobalProperties.PulseAllListeners();
                
                ServiceManager.Instance.FinishedPulse = true;
            }
            else
            {
                Log.Error("Day", ".........Failed to initialise!...........");
            }
        }
    }
}
