/*
 * Exercises the framework core through its public entry points: each test builds its own game
 * objects and moves the engine on by hand with EngineLoop.Step or RunUntilIdle. Probe and
 * EventProbe write each hook or event they receive into the static Calls list, so the order of
 * lifecycle hooks and event deliveries can be checked as one sequence. The constructor empties
 * that list before each test. TestEvents and TestSave let the rule loader and the save manager run
 * without real game data. TestEvents loads rules only from a given definition, and TestSave
 * records the folder it was given and completes loads at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Battlehub.Dispatcher;
using Partner;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The framework core: the managed lifecycle and session close, commands, the dispatcher, saves.</summary>
    [Collection("Engine")]
    public class FrameworkTests : SceneTest
    {
        /// <summary>
        /// Static so that probes the engine creates from a type, rather than ones the test
        /// constructs, can still reach it; entries therefore carry over between tests unless the
        /// constructor clears them.
        /// </summary>
        static readonly List<string> Calls = new();

        class Probe : ManagedBehaviour
        {
            /// <summary>
            /// Prefixes each hook with the game object's name, giving entries such as
            /// "services:OnStart", so probes on different objects can be told apart in one list.
            /// </summary>
            void Add(string hook) => Calls.Add(name + ":" + hook);
            protected override void OnRegister() => Add("OnRegister");
            protected override void OnAwake() => Add("OnAwake");
            protected override void OnStart() => Add("OnStart");
            /// <summary>
            /// Also records IsLoaded, which lets the lifecycle test check that the service manager
            /// already counts as loaded when any behaviour hears GameLoaded.
            /// </summary>
            protected override void OnGameLoaded() => Add("OnGameLoaded " + ServiceManager.Instance.IsLoaded);
            public override void PreGameReset() => Add("PreGameReset");
            public override void PostGameReset() => Add("PostGameReset");
        }

        class EventProbe : MonoBehaviour, IEventFired
        {
            /// <summary>
            /// Logs every event name it is told about, including ones fired with a null sender, as
            /// the KeptPromise check shows.
            /// </summary>
            public void EventFired(string message) => Calls.Add("fired " + message);
        }

        class TestEvents : GameRules<TestEvents>
        {
            /// <summary>
            /// Only the overload that takes a definition loads anything, reading IGameEvent entries
            /// from the dataset it names; the other three overloads report failure.
            /// </summary>
            public override bool LoadAllRules() => false;
            public override bool LoadAllRules(RuleDatasetDefinition definition) => LoadFrom<IGameEvent>(definition);
            public override bool SaveAllRules() => false;
            public override bool SaveAllRules(RuleDatasetDefinition definition) => false;
        }

        class TestSave : SaveFile
        {
            public string Text;
            /// <summary>
            /// Writes nothing; Text keeps the name and subdirectory the save manager passed, so the
            /// test can check which folder was chosen.
            /// </summary>
            public override bool Save(string saveName, string subdirectory = null)
            {
                Text = saveName + " in " + subdirectory;
                return true;
            }
            public override bool Load(MonoBehaviour behaviour, Action callback)
            {
                // Runs the callback before returning, so a load finishes synchronously inside
                // TryLoad.
                callback();
                return true;
            }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so clearing here gives every test an empty
        /// log.
        /// </summary>
        public FrameworkTests() => Calls.Clear();

        [Fact]
        public void ManagedBehavioursFollowTheSessionFromLoadToClose()
        {
            SceneManager.RegisterSceneBuilder("Main", scene => new GameObject("game", typeof(Probe)));
            // The probe shares an object with the services, which puts its hooks first in the
            // expected order.
            var services = new GameObject("services", typeof(ServiceManager), typeof(PRIBEVAN.Game), typeof(SceneService), typeof(Probe));
            var hidden = new GameObject("hidden", typeof(Probe));
            // One step runs register and awake for both objects before either starts; hidden is
            // deactivated only afterwards, so it still received all three hooks.
            EngineLoop.Step();
            hidden.SetActive(false);
            Assert.Equal(new[] { "services:OnRegister", "services:OnAwake", "hidden:OnRegister", "hidden:OnAwake", "services:OnStart", "hidden:OnStart" }, Calls);

            Calls.Clear();
            services.GetComponent<SceneService>().StartCoroutine(SceneService.LoadScene("Main", null, LoadSceneMode.Additive));
            Assert.True(EngineLoop.RunUntilIdle());
            Assert.True(SceneService.IsSceneLoaded("Main"));
            services.Broadcast<GameLoaded>();
            // The inactive behaviour misses the pulse; the services are loaded before anyone hears it.
            Assert.Equal(new[] { "game:OnRegister", "game:OnAwake", "game:OnStart", "services:OnGameLoaded True", "game:OnGameLoaded True" }, Calls);
            Assert.True(PRIBEVAN.Game.IsReady());

            Calls.Clear();
            // Marked finished so the close has something to reset; the next assert shows
            // CloseGameSession sets it back to false.
            ServiceManager.Instance.FinishedPulse = true;
            PRIBEVAN.Game.Instance.CloseGameSession();
            // PreGameReset reaches every behaviour at once; PostGameReset comes only after the session's scenes are gone.
            Assert.Equal(new[] { "services:PreGameReset", "hidden:PreGameReset", "game:PreGameReset" }, Calls);
            Assert.False(ServiceManager.Instance.FinishedPulse);
            // Running to idle lets the scene unload complete, after which the remaining resets
            // arrive.
            Assert.True(EngineLoop.RunUntilIdle());
            // GetRange(3, …) skips the three PreGameReset entries; the game probe does not appear
            // because its scene was unloaded.
            Assert.Equal(new[] { "services:PostGameReset", "hidden:PostGameReset" }, Calls.GetRange(3, Calls.Count - 3));
            Assert.False(SceneService.IsSceneLoaded("Main"));
            Assert.False(ServiceManager.Instance.IsLoaded);
        }

        [Fact]
        public void AnEventReachesItsListenersAndNotARemovedOne()
        {
            var service = new GameObject("events", typeof(GameEventService), typeof(EventProbe)).GetComponent<GameEventService>();
            Action first = () => Calls.Add("first");
            Action removed = () => Calls.Add("removed");
            // Both listeners are added under the same name; removing one leaves the other
            // registered.
            GameEventService.AddListener("Utility/PostChangeScene", first);
            GameEventService.AddListener("Utility/PostChangeScene", removed);
            GameEventService.RemoveListener("Utility/PostChangeScene", removed);

            // A name without an event rule is a plain signal to its listeners.
            Assert.True(GameEventService.Fire("Utility/PostChangeScene", service));
            Assert.Equal(new[] { "first", "fired Utility/PostChangeScene" }, Calls);

            // The rule file goes under the test data directory at
            // Events/TestEvents/IGameEvent.json, matching the definition's subdirectory and name,
            // so LoadAllRules(definition) has something to read.
            Directory.CreateDirectory(Path.Combine(_dataDir, "Events", "TestEvents"));
            File.WriteAllText(Path.Combine(_dataDir, "Events", "TestEvents", "IGameEvent.json"), "{ \"KeptPromise\": { \"$type\": \"KeptPromise\" } }");
            var definition = new RuleDatasetDefinition { Name = "TestEvents", Location = StorageLocationType.PersistentData, Subdirectory = "Events" };
            Assert.True(TestEvents.Instance.LoadAllRules(definition));
            Assert.True(GameEventService.Exists("KeptPromise"));
            Assert.True(GameEventService.Fire("KeptPromise", null));
            // The rule fetched through its concrete type shows exactly one invocation for the
            // single Fire call.
            Assert.Equal(1, GameEventService.Get<Lantaro.MyChild.Model.IPromiseEvent>(typeof(Lantaro.MyChild.Model.KeptPromise)).InvocationCount);
            Assert.Equal("fired KeptPromise", Calls[Calls.Count - 1]);

            // Closing the session drops the session's listeners.
            service.PostGameReset();
            Calls.Clear();
            GameEventService.Fire("Utility/PostChangeScene", service);
            Assert.Equal(new[] { "fired Utility/PostChangeScene" }, Calls);
            // Empties TestEvents.Instance so the loaded KeptPromise rule does not remain for later
            // tests.
            TestEvents.Instance.Clear();
        }

        [Fact]
        public void AHandlerRunsItsChosenCommandThenItsOwnCommands()
        {
            var target = new GameObject("target");
            var handler = new GameObject("handler").AddComponent<GameObjectCommand>();
            var inner = new GameObject("inner").AddComponent<GameObjectCommand>();
            Set(handler, "_gameObject", target);
            Set(handler, "_runCommand", "GameObject/Disable");
            Set(inner, "_gameObject", target);
            Set(inner, "_runCommand", "GameObject/Toggle");
            Set(handler, "Command", new List<CommandBehaviour> { inner });

            // Disable runs first, then the inner Toggle switches the target back on, so the net
            // state is active.
            handler.Run();
            Assert.True(target.activeSelf);

            // An unknown command is skipped with an error; the handler's own commands still run.
            Set(handler, "_runCommand", "GameObject/Unknown");
            handler.Run();
            // Only the inner Toggle ran this time, turning the active target off.
            Assert.False(target.activeSelf);
            Assert.False(handler.IsCommandValid("GameObject/Unknown", false));
        }

        [Fact]
        public void TheDispatcherRunsWorkFromOtherThreadsOnTheNextFrame()
        {
            new GameObject("dispatcher", typeof(Dispatcher));
            var ran = new List<int>();
            // The worker only queues work; Join makes sure the queueing has happened before the
            // check that nothing has run yet.
            var worker = new Thread(() => Dispatcher.Current.BeginInvoke(() =>
            {
                ran.Add(Thread.CurrentThread.ManagedThreadId);
                Dispatcher.Current.BeginInvoke(() => ran.Add(0));
            }));
            worker.Start();
            worker.Join();
            Assert.Empty(ran);

            EngineLoop.Step();
            // The queued action ran during the step, on the test's own thread, and recorded that
            // thread's id.
            Assert.Equal(new[] { Environment.CurrentManagedThreadId }, ran);
            // Work queued while the queue runs waits for the following frame.
            EngineLoop.Step();
            Assert.Equal(2, ran.Count);
        }

        [Fact]
        public void TheResourceCacheSharesALoadAndUnloadsItAfterTheSceneChangeThatFollowsItsLastRelease()
        {
            var services = new GameObject("services", typeof(ServiceManager), typeof(GameEventService), typeof(SimpleResourceHandler));
            services.Broadcast<GameLoaded>();
            Resources.Register("Art/Cake", new Texture2D(1, 1));

            // Two loads of the same path return one object and count two references.
            var first = SimpleResourceHandler.LoadTexture("Art/Cake", services);
            Assert.Same(first, SimpleResourceHandler.LoadTexture("Art/Cake", services));
            Assert.Equal(2, SimpleResourceHandler.GetAllResourceReferences()[0].ReferenceCount);

            // After the first release one reference is still held, so the scene change keeps the
            // entry.
            SimpleResourceHandler.MarkAssetForUnload(first, services);
            GameEventService.Fire("Utility/PostChangeScene", services);
            Assert.Single(SimpleResourceHandler.GetAllResourceReferences());
            // The last release does not unload at once; the entry goes only at the next
            // PostChangeScene.
            SimpleResourceHandler.MarkAssetForUnload(first, services);
            Assert.Single(SimpleResourceHandler.GetAllResourceReferences());
            GameEventService.Fire("Utility/PostChangeScene", services);
            Assert.Empty(SimpleResourceHandler.GetAllResourceReferences());
        }

        [Fact]
        public void RegisteredObjectsAreFoundByTypeAndNameUntilDestroyed()
        {
            // A BasicPanel on an object named Savescreen can be found by name as
            // AbstractNamedPanel and by type alone as AbstractPanel.
            var panel = new GameObject("Savescreen", typeof(CanvasGroup)).AddComponent<Lantaro.MyChild.BasicPanel>();
            Assert.Same(panel, PRIBEVAN.Game.Find<AbstractNamedPanel>("Savescreen"));
            Assert.Same(panel, PRIBEVAN.Game.Find<AbstractPanel>());
            Assert.Null(PRIBEVAN.Game.Find<AbstractNamedPanel>("Other"));

            // DestroyImmediate makes the removal take effect before the following lookups, without
            // stepping the loop.
            Object.DestroyImmediate(panel.gameObject);
            Assert.Null(PRIBEVAN.Game.Find<AbstractNamedPanel>("Savescreen"));
            Assert.Empty(PRIBEVAN.Game.FindAll<AbstractPanel>());
        }

        [Fact]
        public void SavesAreWrittenReadAndPrunedByType()
        {
            var owner = new GameObject("owner").AddComponent<Probe>();
            Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
            // With no autosave recorded, the manifest check is false and the load reports false.
            Assert.False(SaveManager.TryLoad("AutoSave", SaveEntryType.Autosave, owner, out TestSave missing, () => { }));

            Assert.True(SaveManager.TrySave<TestSave>("AutoSave", SaveEntryType.AUTOSAVE));
            Assert.True(SaveManager.TrySave<TestSave>("FirstChapter", SaveEntryType.Chapter));
            bool loaded = false;
            // TestSave.Load calls the callback straight away, so loaded is already true when
            // TryLoad returns.
            Assert.True(SaveManager.TryLoad("AutoSave", SaveEntryType.Autosave, owner, out TestSave save, () => loaded = true));
            Assert.True(loaded);
            Assert.Equal(PRIBEVAN.Game.DataModelVersion, save.DataModelVersion);
            // The subdirectory combines Saves with the entry type and name, here
            // Autosave_AutoSave.
            Assert.Equal("AutoSave in " + Path.Combine("Saves", "Autosave_AutoSave"), save.Text);

            // A query saved as a sequence reads back as a list, as the mood state's traits do.
            var kept = new List<int> { 1, 2, 3 }.Where(number => number > 1);
            // Where keeps 2 and 3 of 1, 2, 3; serialized as IEnumerable<int>, the query
            // deserializes as a List<int> holding the same items.
            Assert.Equal(new[] { 2, 3 }, SaveUtil.Deserialize<List<int>>(SaveUtil.Serialize<IEnumerable<int>>(kept)));

            // Pruning removes the autosave entry and keeps the chapter save.
            SaveManifest.PruneAutoSaves();
            Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.Autosave));
            Assert.True(SaveManifest.HasSave("FirstChapter", SaveEntryType.CHAPTER));
        }
    }
}
