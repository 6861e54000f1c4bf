using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class ReadMailGameEvent : ObserveableGameEvent<IDialogueGameEvent>, IDialogueGameEvent
    {
        /// <summary>
        /// Required by JSON, but replaced on each invocation with the path taken from
        /// "NextMailToRead".
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string File { get; set; }

        [JsonProperty(Required = Required.Always)]
		public string Sequence { get; set; }

		public int DialogueDelay { get; set; }

		[JsonIgnore]
        public TextAsset Text { get; private set; }

        protected override void OnPreProcess()
		{
            if(string.IsNullOrEmpty(File))
            {
                File = "Undefined";
            }

            if(string.IsNullOrEmpty(Sequence))
            {
                Sequence = "Undefined";
            }
        }

		public override bool CanInvoke()
        {
			string mailToRead = GameProperties.Get<string>("NextMailToRead", "NoMail");
			// The "NoMail" default has no '@', so a missing property makes the event refuse to
			// run.
			if(!mailToRead.Contains("@"))
			{
				Log.Error("Mail", "Unable to open mail event, due to NextMailToReadProperty doesn't contain '@' character, with string being " + mailToRead);
				return false;
			}
            return true;
		}

		protected override void OnProcess()
		{
			
		}

		protected override bool InvokeInternal()
		{
            string mailToRead = GameProperties.Get<string>("NextMailToRead", "NoMail");
            string[] parts = mailToRead.Split('@');
            // Text after the first '@' becomes the asset path, e.g. " Intro @ Mail01 " gives
            // "Dialogue/Mail01"; anything after a second '@' is dropped.
            File = "Dialogue/" + parts[1].Trim();
            
            this.Text = Resources.Load<TextAsset>(File);
			// Resources.Load returns null when no asset exists at the path, and the event then
			// fails before any UI events fire.
			if(this.Text == null)
			{
				Log.Error("DialogueGameEvent", "Did not have '" + File + "' dialogue asset available, tried to find mail from: " + mailToRead + "'. Stored in property: NextMailToRead");
				return false;
			}

            GameEventService.Fire("UIPanel/HideBottomPanel", null);
		    GameEventService.Fire("UIPanel/EnableWindowBlocker", null);
            // Sequence is set only after loading succeeds, from the text before the '@', so a
            // failed load leaves the previous value.
            Sequence = parts[0].Trim();
            Singleton<DialogueService>.Instance.Run(this);
			return true;
		}
	}

}
