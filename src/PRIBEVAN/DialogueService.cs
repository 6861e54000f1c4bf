using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEVAN.Yarn;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs dialogue game events on the Dialogue in the scene with the game's settings, decides
    /// whether dialogue may run, and tells listeners when dialogue starts, visits a node and ends.
    /// Node names are reported as "file@node", for example "Story_Day_034@homework1_correct".
    /// </summary>
    public class DialogueService : Service<DialogueService>
    {
        /// <summary>
        /// Dialogue may start only while every restriction returns true.
        /// </summary>
        public List<Func<bool>> restrictions = new List<Func<bool>>();

        private Action _onStart;
        private Action<string> _onComplete;
        private Action<string> _onDialogueComplete;
        private Action<string> _onVisited;

        /// <summary>
        /// Asked each frame while a line waits; any handler returning true goes on.
        /// </summary>
        public event Func<bool> CheckDialogInputButton;

        public DialogueSettings Settings { get; set; }

        /// <summary>
        /// True once the service exists; with report, its absence is logged.
        /// </summary>
        public static bool HasInstance(bool report)
        {
            Log.ErrorIf("Dialogue", report && Instance == null, "There is no DialogueService");
            return Instance != null;
        }

        public bool IsActive()
        {
            return Dialogue.Instance != null && Dialogue.Instance.IsRunning;
        }

        public bool CanRunDialogue()
        {
            return !IsActive() && restrictions.All(restriction => restriction());
        }

        public string GetDebugPosition()
        {
            return Dialogue.Instance != null ? Dialogue.Instance.Position : string.Empty;
        }

        /// <summary>
        /// The text of localisationKey in the current language when it has one, else text, with
        /// its game data placeholders replaced.
        /// </summary>
        public string GetGameData(string text, string localisationKey = null)
        {
            if (!string.IsNullOrEmpty(localisationKey) && LocalisationService.HasKey(localisationKey))
            {
                text = LocalisationService.GetText(localisationKey);
            }
            return Settings == null ? text : Settings.GameDataSettings.Replace(text);
        }

        public void Run(IDialogueGameEvent dialogueEvent)
        {
            if (Dialogue.Instance == null)
            {
                Log.Error("Dialogue", $"No Dialogue in the scene to run {dialogueEvent.File}@{dialogueEvent.Sequence}");
                return;
            }

            var text = dialogueEvent.Text;
            if (text == null)
            {
                Log.Error("Dialogue", $"Dialogue file {dialogueEvent.File} is not loaded");
                return;
            }

            Dialogue.Instance.Run(Path.GetFileName(dialogueEvent.File), YarnFile.ReadNodes(text.text), dialogueEvent.Sequence, dialogueEvent.DialogueDelay);
        }

        public void RegisterForStart(Action onStart)
        {
            _onStart += onStart;
        }

        /// <summary>
        /// Called with the dialogue name when a dialogue ends, or with "Canceled" when it is
        /// cancelled.
        /// </summary>
        public void RegisterForComplete(Action<string> onComplete)
        {
            _onComplete += onComplete;
        }

        /// <summary>
        /// Called with the dialogue name once a dialogue has ended, run to its end or cancelled.
        /// </summary>
        public void RegisterForDialogueComplete(Action<string> onDialogueComplete)
        {
            _onDialogueComplete += onDialogueComplete;
        }

        public void RegisterForVisited(Action<string> onVisited)
        {
            _onVisited += onVisited;
        }

        internal bool IsDialogInputPressed()
        {
            return CheckDialogInputButton != null && CheckDialogInputButton.GetInvocationList().Any(check => ((Func<bool>)check)());
        }

        internal void DialogueStarted()
        {
            _onStart?.Invoke();
        }

        internal void NodeVisited(string node)
        {
            _onVisited?.Invoke(node);
        }

        internal void ChatCompleted(string dialogueName)
        {
            _onComplete?.Invoke(dialogueName);
        }

        internal void DialogueCompleted(string dialogueName)
        {
            _onDialogueComplete?.Invoke(dialogueName);
        }
    }
}
