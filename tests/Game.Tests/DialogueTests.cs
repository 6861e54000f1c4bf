/*
 * Runs dialogue files on a hand-built dialogue panel without the full game: the constructor
 * reloads global properties and rule sets, puts the dialogue, localisation, event, time and
 * activity services on one object, and records the names the dialogue service reports as visited
 * and completed. Tests fire a dialogue event by name, let the engine loop settle, then read the
 * panel's text and press its continue or option buttons. A second class checks the dialogue panel,
 * its show button and a note's contextual text in a game reached from the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Dialogue files run on the dialogue panel with the game's macros and evaluators.</summary>
    [Collection("Engine")]
    public class DialogueTests : SceneTest
    {
        /// <summary>
        /// Names the dialogue service reports as visited, in the order it reports them.
        /// </summary>
        readonly List<string> _visited = new();
        /// <summary>
        /// Filled by the completion callback with whatever string the dialogue's completion event
        /// passes, such as a dialogue name or "Canceled".
        /// </summary>
        readonly List<string> _completed = new();
        DialoguePanel _panel;
        Button _continue;
        Button[] _options;

        public DialogueTests()
        {
            // Properties are deregistered and cleared before the rules load, so values from an
            // earlier test such as Cash or Day1Greeted cannot carry into this one; each rule load
            // must succeed or construction fails.
            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
            new GameObject("Services", typeof(DialogueService), typeof(LocalisationService), typeof(GameEventService),
                typeof(GameTimeService), typeof(ActivityService));
            DialogueService.Instance.Settings = GameManager.Settings;
            DialogueService.Instance.RegisterForVisited(_visited.Add);
            DialogueService.Instance.RegisterForComplete(_completed.Add);

            _panel = CreatePanel();
            new GameObject("Dialogue", typeof(Dialogue), typeof(DialogueImplementation));
            // One engine step lets the new components start before any dialogue is fired.
            EngineLoop.Step();
            // The second argument is 1 here; the condition test reruns this with 99 so the same
            // dialogue takes its other lines.
            GameTimeService.Instance.UpdatePeriod(PRIBEVAN.GameTime.TimeOfDayPeriod.Morning, 1, false);
        }

        /// <summary>The dialogue panel: a speech panel with the text and the continue button, an options panel with three buttons.</summary>
        DialoguePanel CreatePanel()
        {
            // The speech panel holds the text and continue button as children; the options panel
            // holds three option buttons, each with a label the tests read.
            var speech = Create<DialogueButtonPanel>("Speech");
            var text = Create<TextMeshProUGUI>("Text", null, speech.gameObject);
            _continue = Create<Button>("Continue", null, speech.gameObject);
            var options = Create<DialogueButtonPanel>("Options");
            _options = Enumerable.Range(0, 3).Select(i =>
            {
                var button = Create<Button>("Option" + i, null, options.gameObject);
                Create<TextMeshProUGUI>("Label", null, button.gameObject);
                return button;
            }).ToArray();

            // The callback sets the panel's private references to the speech panel, options panel
            // and text built above.
            return Create<DialoguePanel>("DialoguePanel", panel =>
            {
                Set(panel, "_otherTextPanel", speech);
                Set(panel, "_otherOptionsPanel", options);
                Set(panel, "_text", text);
            });
        }

        /// <summary>
        /// Fire returns false for a dialogue that cannot run, as the restriction test shows, so
        /// asserting true makes a blocked or unknown dialogue fail here.
        /// </summary>
        static void Run(string dialogueEvent) => Assert.True(GameEventService.Fire(dialogueEvent, null));

        /// <summary>
        /// Runs the engine loop until it is idle, with 5 as its limit, so the shown text is
        /// complete before it is read.
        /// </summary>
        void Settle() => EngineLoop.RunUntilIdle(5f);

        /// <summary>
        /// Settling on both sides of the click leaves the panel idle before the press and after it,
        /// so the text read next belongs to the new line.
        /// </summary>
        void Continue()
        {
            Settle();
            _continue.onClick.Invoke();
            Settle();
        }

        [Fact]
        public void ADialogueRunsFromItsStartNodeThroughAChoiceToItsEnd()
        {
            Run("Story_Day_001@Intro");
            Settle();
            Assert.True(DialogueService.Instance.IsActive());
            Assert.Equal("Good morning, mother.", _panel.Text.text);
            Continue();
            Assert.Equal("Can we go outside today?", _panel.Text.text);
            Continue();

            // This choice offers two options, so only the first two buttons carry labels and the
            // third must be hidden.
            Assert.Equal(new[] { "Yes, after breakfast.", "Not today." }, _options.Take(2).Select(o => o.GetComponentInChildren<TextMeshProUGUI>().text));
            Assert.False(_options[2].gameObject.activeSelf);
            // Picking the second option leads through the Inside node to the End node.
            _options[1].onClick.Invoke();
            Settle();
            Assert.Equal("Then I will draw a picture of the lake.", _panel.Text.text);
            Continue();
            Assert.Equal("See you at lunch, mother.", _panel.Text.text);
            Continue();

            // After the last line the dialogue is inactive and its set commands have run; visited
            // lists each node entered, while completed holds only the name of the event that
            // started the run.
            Assert.False(DialogueService.Instance.IsActive());
            Assert.True(GlobalProperties.Get<bool>("Day1Greeted"));
            Assert.Equal(1f, GlobalProperties.Get<float>("Authoritative"));
            Assert.Equal(0f, GlobalProperties.Get<float>("Hopeful"));
            Assert.Equal(new[] { "Story_Day_001@Intro", "Story_Day_001@Inside", "Story_Day_001@End" }, _visited);
            Assert.Equal(new[] { "Story_Day_001@Intro" }, _completed);
        }

        [Fact]
        public void AFailedConditionSkipsItsLinesAndAFailedRestrictionKeepsTheDialogueFromRunning()
        {
            // With 99 as the second argument a condition in the file fails, so its lines are
            // skipped and the first continue reaches the evening question.
            GameTimeService.Instance.UpdatePeriod(PRIBEVAN.GameTime.TimeOfDayPeriod.Morning, 99, false);
            Run("Story_Day_001@Intro");
            Continue();
            Assert.Equal("Is it already evening?", _panel.Text.text);
            // After ForceStop the completion event is invoked by hand, and the callback must
            // receive exactly that string.
            Dialogue.Instance.ForceStop();
            Dialogue.Instance.OnChatComplete.Invoke("Canceled");
            Assert.Equal(new[] { "Canceled" }, _completed);

            // A single restriction returning false makes both CanFire and Fire refuse, and no
            // dialogue starts.
            DialogueService.Instance.restrictions.Add(() => false);
            Assert.False(GameEventService.CanFire("Story_Day_001@Intro"));
            Assert.False(GameEventService.Fire("Story_Day_001@Intro", null));
            Assert.False(DialogueService.Instance.IsActive());
        }

        [Fact]
        public void FaultsInADialogueAreReportedAndTheRestRuns()
        {
            var errors = new List<string>();
            // Only error-level messages are collected; the handler is removed before continuing so
            // later logs are not caught.
            Application.LogCallback onLog = (message, trace, type) => { if (type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += onLog;
            // One Start node whose lines are joined by escaped newlines: an unknown macro, a
            // condition calling an unknown function, Cash set to 5 then reduced by 2, and a
            // condition on Cash being 3.
            Resources.Register("Dialogue/Faults", new TextAsset("[{\"title\": \"Start\", \"tags\": \"\", \"body\": \"" + string.Join("\\n",
                "<<wobble now>>", "<<if NoSuchCheck()>>", "Never shown.", "<<endif>>",
                "<<set $Cash to 5>>", "<<set $Cash -= 2>>", "<<if $Cash == 3 and HasTime()>>", "Three left.", "<<endif>>") + "\"}]"));
            var dialogueEvent = new DialogueGameEvent { Name = "Faults@Start", File = "Dialogue/Faults", Sequence = "Start" };

            // Each fault is logged as an error and the rest still runs: the condition with the
            // unknown evaluator skips its line, while 5 minus 2 leaves Cash at 3, so "Three left."
            // is shown.
            Assert.True(dialogueEvent.Invoke(null));
            Settle();
            Assert.Equal("Three left.", _panel.Text.text);
            Assert.Equal(3, GlobalProperties.Get<int>("Cash"));
            Assert.Contains(errors, e => e.Contains("No macro for 'wobble now'"));
            Assert.Contains(errors, e => e.Contains("No evaluator named 'NoSuchCheck'"));
            Application.logMessageReceived -= onLog;
            Continue();
            Assert.Equal(new[] { "Faults@Start" }, _completed);
        }

        [Fact]
        public void MovingADialogueFileRenamesItInTheAutomaticDialogueEvents()
        {
            var serializer = PRIBEVAN.Storage.DataSerializationManager.Instance.GetSerializer();
            const string Location = "Lantaro/MyChild/FrameworkRules/GameEventRules";
            // Two entries are written so the move can be seen to change only the event whose file
            // matches.
            serializer.Serialize(new Dictionary<string, IGameEvent>
            {
                ["Old@Start"] = new DialogueGameEvent { Name = "Old@Start", File = "Dialogue/Old", Sequence = "Start" },
                ["Other@Start"] = new DialogueGameEvent { Name = "Other@Start", File = "Dialogue/Other", Sequence = "Start" }
            }, "AutomaticDialogueEvents", Location);

            // Moving Assets/Resources/Dialogue/Old.json to New.json must rewrite the matching
            // event's file to the resource path Dialogue/New, while its key stays Old@Start and
            // the other event keeps its file.
            Assert.True(new YarnDialoguePostProcessor().OnMove("Assets/Resources/Dialogue/Old.json", "Assets/Resources/Dialogue/New.json"));

            var events = serializer.Deserialize<Dictionary<string, IGameEvent>>("AutomaticDialogueEvents", Location);
            Assert.Equal("Dialogue/New", ((DialogueGameEvent)events["Old@Start"]).File);
            Assert.Equal("Dialogue/Other", ((DialogueGameEvent)events["Other@Start"]).File);
        }
    }

    /// <summary>The dialogue's panel and texts in the running game, from the program.</summary>
    [Collection("Engine")]
    public class GameDialogueTests : Gameplay
    {
        [Fact]
        public void TheShowDialogueButtonHidesAndShowsThePanelOnlyWhileADialogueRuns()
        {
            // Boot is given the menu presses that start a new game with the first child.
            Boot("!press NewGameButton", "!press KlausButton");
            var panel = UnityEngine.Object.FindObjectOfType<DialoguePanel>();
            var buttonPanel = UnityEngine.Object.FindObjectsOfType<BasicPanel>().Single(p => p.name == "ShowDialoguePanel");
            Assert.True(buttonPanel.TargetState);
            Assert.False(UnityEngine.Object.FindObjectOfType<DialogController>().transform.parent.Find("ButtonSelected").gameObject.activeSelf);

            // The show dialogue button toggles the dialogue panel's target state: the first press
            // hides it, the second shows it again.
            Enter("!press ShowDialogueButton");
            Assert.False(panel.TargetState);
            Enter("!press ShowDialogueButton");
            Assert.True(panel.TargetState);

            // Once the Intro lines have run, no dialogue is running and the show button's own
            // panel is targeted hidden.
            foreach (var line in Intro) Enter(line);
            Assert.False(buttonPanel.TargetState);
        }

        [Fact]
        public void TheChildsNameInANoteIsTheContextualLineWhoseConditionHolds()
        {
            NewGame();
            // The note is chosen first and run by the next option; after the child changes, a
            // different contextual line's condition holds, so the same note names the new child.
            Enter("!option Note GoneToSchool");
            Assert.Contains("[NotePanel] Klaus has gone to school.", Enter("!option RunNoteNotification"));
            Enter("child Karin");
            Assert.Contains("[NotePanel] Karin has gone to school.", Enter("!option RunNoteNotification"));
        }
    }
}
