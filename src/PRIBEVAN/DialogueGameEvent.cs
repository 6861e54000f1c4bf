/*
 * A game event naming a dialogue file and sequence; when invoked it loads the file as a TextAsset
 * from Resources and hands itself to DialogueService to run.
 */
using Newtonsoft.Json;
using PRIBEVAN.Events;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs its dialogue when fired, when dialogue may run.
    /// </summary>
    public class DialogueGameEvent : ObserveableGameEvent<IDialogueGameEvent>, IDialogueGameEvent
    {
        [JsonProperty(Required = Required.Always)]
        public string File { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Sequence { get; set; }

        /// <summary>
        /// Optional in the JSON; 0 when missing.
        /// </summary>
        [JsonProperty]
        public int DialogueDelay { get; set; }

        [JsonIgnore]
        public TextAsset Text { get; private set; }

        public override bool CanInvoke()
        {
            return DialogueService.Instance.CanRunDialogue();
        }

        protected override bool InvokeInternal()
        {
            // File is a Resources path; a missing asset logs and returns false, so nothing runs.
            Text = Resources.Load<TextAsset>(File);
            if (Text == null)
            {
                Log.Error("DialogueGameEvent", $"No dialogue file '{File}' for {Name}");
                return false;
            }

            DialogueService.Instance.Run(this);
            return true;
        }
    }
}
