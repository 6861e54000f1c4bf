using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using TMPro;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The dialogue in "Main": the runner, the panel with its speech part (the line and the
	/// "Continue" button) and its options part (the buttons "Option0" to "Option3"), and the mail
	/// panel. The player answers with "!press Continue" and "!press Option0".
	/// </summary>
	public partial class GameHost
	{
		string _shownLine;

		/// <summary>Shows the player the dialogue's new line and the choices on offer.</summary>
		void ShowDialogue()
		{
			var panel = Object.FindObjectOfType<DialoguePanel>();
			if (panel == null || !DialogueService.Instance.IsActive()) return;
			var options = panel.OptionsPanel.TargetState
				? panel.OptionsPanel.GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => $"\n  {b.name}: {b.GetComponentInChildren<TextMeshProUGUI>().text}")
				: Enumerable.Empty<string>();
			string shown = "> " + panel.Text.text + string.Concat(options);
			if (shown == _shownLine) return;
			_shownLine = shown;
			_out.WriteLine(shown);
		}

		/// <summary>Called by BuildMain.</summary>
		static void BuildDialogue()
		{
			var speech = Panel<DialogueButtonPanel>("Speech");
			var text = Child<TextMeshProUGUI>(speech.gameObject, "Text");
			Child<UnityEngine.UI.Button>(speech.gameObject, "Continue");
			var options = Panel<DialogueButtonPanel>("Options");
			foreach (int i in Enumerable.Range(0, 4))
			{
				Child<TextMeshProUGUI>(Child<UnityEngine.UI.Button>(options.gameObject, "Option" + i).gameObject, "Label");
			}

			var panel = Panel<DialoguePanel>("DialoguePanel");
			Set(panel, "_otherTextPanel", speech);
			Set(panel, "_otherOptionsPanel", options);
			Set(panel, "_text", text);

			var dialogue = new GameObject("Dialogue");
			dialogue.AddComponent<Dialogue>();
			Set(dialogue.AddComponent<DialogueImplementation>(), "_panel", panel);
			dialogue.AddComponent<SetDialogueTextDelayFromProperties>();
			Panel<MailModalPanel>("MailPanel");
		}
	}
}
