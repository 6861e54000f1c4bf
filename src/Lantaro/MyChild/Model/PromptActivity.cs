using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Mandatory activity that blocks other activities and leaving rooms; trying one of them fires
    /// a prompt dialogue, or shows a notification when the child is not around. Both maps are keyed
    /// by the activity tried, with "Default" for the rest.
    /// </summary>
    public class PromptActivity : Activity
    {
        [JsonProperty]
        public Dictionary<string, string> PromptDialogue { get; protected set; }

        [JsonProperty]
        public Dictionary<string, string> PromptNotification { get; protected set; }

        /// <summary>Activity names or labels blocked, and "Leave" + navigation name for rooms.</summary>
        [JsonProperty]
        public List<string> BlockedAccess { get; protected set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (PromptDialogue == null)
            {
                PromptDialogue = new Dictionary<string, string>();
            }

            if (PromptNotification == null)
            {
                PromptNotification = new Dictionary<string, string>();
            }

            if (BlockedAccess == null)
            {
                BlockedAccess = new List<string>();
            }
        }
    }
}
