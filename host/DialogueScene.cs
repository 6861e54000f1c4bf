using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using TMPro;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The dialogue in "Main": the runner, the panel with its speech part (the line and the
	/// "Continue" button), its options part (the buttons "Option0" to "Option3"), its answer
	/// controller and bubbles, the "ShowDialogueButton" that hides and shows the panel while a
	/// dialogue runs, the mail panel with its "CloseMailButton" (the pad's Enter presses it too),
	/// the mail icon "MailIcon" that reads the next mail, and the note panel's icons. The player answers with "!press Continue" and "!press Option0"; each
	/// notification is printed as it appears, after the name of its panel.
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

		/// <summary>
		/// Gives a panel its parts: each unset serialized image, text or object field gets a child
		/// object of its own, as the panel's prefab has.
		/// </summary>
		static void FillParts(Component panel)
		{
			for (var type = panel.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (field.GetValue(panel) != null && !(field.GetValue(panel) is Object o && o == null)) continue;
					if (field.FieldType == typeof(GameObject)) field.SetValue(panel, Part(panel, field.Name));
					else if (field.FieldType == typeof(UnityEngine.UI.Image) || field.FieldType == typeof(TextMeshProUGUI)) field.SetValue(panel, Part(panel, field.Name).AddComponent(field.FieldType));
				}
			}
		}

		static GameObject Part(Component panel, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(panel.transform);
			return go;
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

			var marker = Part(panel, "ButtonSelected");
			var controller = Part(panel, "DialogController");
			controller.SetActive(false);
			var answers = controller.AddComponent<DialogController>();
			Set(answers, "_multipleAnswerButtons", options.GetComponentsInChildren<UnityEngine.UI.Button>().ToList());
			Set(answers, "_singleAnswer", speech.GetComponentInChildren<UnityEngine.UI.Button>());
			Set(answers, "_buttonSelected", marker);
			controller.SetActive(true);
			Part(panel, "Bubbles").AddComponent<BubbleDialogController>();
			var showDialogue = Panel<BasicPanel>("ShowDialoguePanel");
			showDialogue.DisableInstant();
			var show = Child<DialogueButton>(showDialogue.gameObject, "ShowDialogueButton");
			Set(show, "_button", show.gameObject.AddComponent<UnityEngine.UI.Button>());
			Set(show, "_panel", showDialogue);
			Set(show, "_dialoguePanel", panel);
			show.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(show.Run);

			var dialogue = new GameObject("Dialogue");
			dialogue.AddComponent<Dialogue>();
			Set(dialogue.AddComponent<DialogueImplementation>(), "_panel", panel);
			dialogue.AddComponent<SetDialogueTextDelayFromProperties>();
			var mail = Panel<MailModalPanel>("MailPanel");
			FillParts(mail);
			var closeMail = MenuButton(mail.gameObject, "CloseMailButton", mail.CloseMail);
			Set(mail.gameObject.AddComponent<NotificationController>(), "_notificationButton", closeMail);
			var readMail = Child<EventCommand>(dialogue, "ReadMail");
			Set(readMail, "_eventName", "ReadMail");
			MenuButton(dialogue, "MailIcon", readMail.Run);
			BuildNoteIcons();
			new GameObject("NotificationScreen").AddComponent<NotificationScreen>();
		}

		/// <summary>
		/// The note panel's icon button with an icon for each icon name of the shipped notes; the
		/// cog is the icon shown between notes. A press cancels the note shown.
		/// </summary>
		static void BuildNoteIcons()
		{
			var button = new GameObject("NoteIconButton").AddComponent<NoteIconButton>();
			button.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(button.ButtonClick);
			var icons = ShippedRules("NoteNotification").Select(rule => (string)rule.Value["Icon"]).Append("Cog").Distinct().Select(name =>
			{
				var icon = Child<NoteIcon>(button.gameObject, name);
				Set(icon, "_name", name);
				Set(icon, "_canvasGroup", icon.gameObject.AddComponent<CanvasGroup>());
				Set(icon, "_activeAtStart", name == "Cog");
				return icon;
			}).ToList();
			Set(button, "_defaultIcon", icons.Last());
			Set(button, "_allOtherNoteIcons", icons.Take(icons.Count - 1).ToList());
		}

		/// <summary>Prints a notification's texts once, when its panel shows it.</summary>
		sealed class NotificationScreen : MonoBehaviour
		{
			readonly Dictionary<AbstractModalPanel, string> _shown = new Dictionary<AbstractModalPanel, string>();

			void LateUpdate()
			{
				foreach (var panel in FindObjectsOfType<AbstractModalPanel>())
				{
					var shown = panel.HasActivateNotification
						? $"[{panel.name}] " + string.Join(" | ", panel.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)))
						: null;
					if (shown != null && (!_shown.TryGetValue(panel, out var last) || last != shown)) _printer(shown);
					_shown[panel] = shown;
				}
			}
		}
	}
}
