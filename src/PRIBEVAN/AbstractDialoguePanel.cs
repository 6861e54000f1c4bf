using TMPro;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// The panel the running dialogue is shown on: a speech panel with the line text and an
    /// options panel with a button per choice.
    /// </summary>
    public abstract class AbstractDialoguePanel : AbstractPanel
    {
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private TextMeshProUGUI _waitingText;

        public TextMeshProUGUI Text { get => _text; protected set => _text = value; }

        /// <summary>
        /// Shown while a line waits for the player.
        /// </summary>
        public TextMeshProUGUI WaitingText { get => _waitingText; protected set => _waitingText = value; }

        public abstract AbstractPanel SpeechPanel { get; }

        public abstract AbstractPanel OptionsPanel { get; }

        public abstract void SetSpeechPanelEnableState(bool state, float afterTime = 0);

        public abstract void SetOptionsPanelEnabledState(bool state, float afterTime = 0);

        public abstract void ChangeSpeechPanel(AbstractPanel newPanel, bool enable = true);

        internal void DialogueStarted() => OnDialogueStart();

        internal void OptionlessChat() => OnDialogueOptionlessChat();

        internal void ChatOptions() => OnDialogueChatOptions();

        internal void DialogueCompleted(string dialogue) => OnDialogueComplete(dialogue);

        protected abstract void OnDialogueStart();

        protected abstract void OnDialogueOptionlessChat();

        protected abstract void OnDialogueChatOptions();

        protected abstract void OnDialogueComplete(string dialogue);
    }
}
