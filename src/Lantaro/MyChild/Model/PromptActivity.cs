using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// A mandatory activity that holds the player back: trying to run a blocked activity (by
    /// name or label), or to leave a place ("Leave" + navigation name), shows the dialogue or
    /// notification listed for that activity, else the "Default" one.
    /// </summary>
    public class PromptActivity : Activity
    {
        [JsonProperty]
        public Dictionary<string, string> PromptDialogue { get; protected set; }

        [JsonProperty]
        public Dictionary<string, string> PromptNotification { get; protected set; }

        [JsonProperty]
        public List<string> BlockedAccess { get; protected set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            PromptDialogue = PromptDialogue ?? new Dictionary<string, string>();
            PromptNotification = PromptNotification ?? new Dictionary<string, string>();
            BlockedAccess = BlockedAccess ?? new List<string>();
        }
    }
}
