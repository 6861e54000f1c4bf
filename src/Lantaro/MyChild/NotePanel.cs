using PRIBEVAN;
using PRIBEVAN.Notifications;
using PRIBEVAN.Storage;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Modal panel for note notifications. Appear and Disappear both find the note by the same
	/// route. They take the runtime type of the notification's INotificationConfig from
	/// FrameworkRules, load the cached MyChildRules content of that type as a StorageDictionary of
	/// NoteNotification, and index it by ContentRuleName. Appear hides the "Cog" icon, then shows
	/// the NoteIcon named by the note and sets it as the NoteIconButton's response. Disappear shows
	/// the cog again, resets the button to its default icon at once, and hides the note's icon.
	/// When a NoteIconGlow exists, these icon changes wait for its pulse to finish. OnDisabled
	/// resets the button and hides every active icon. Text direction is switched to right-to-left
	/// for Arabic when the language changes.
	/// </summary>
	public class NotePanel : AbstractModalPanel
	{
		[SerializeField] private Image _contextualImage;
		[SerializeField] private GameObject _contextualImageObject;
		[SerializeField] private TextMeshProUGUI _contextualText;
		[SerializeField] private GameObject _contextualTextObject;

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
			Game.RegisterByName(this);
		}

		protected override bool CanProcess()
		{
			return base.CanProcess();
		}

		protected override void Appear(ModalNotification notification)
		{
			base.Appear(notification);
			// The config's concrete type, not its name, selects which cached content holder to
			// load.
			var ruleHolderType = GameRules<FrameworkRules>.Get<INotificationConfig>(notification.NotificationTypeRuleName).GetType();
			var noteContentHolder = GameRules<MyChildRules>.LoadCached(ruleHolderType);
			var noteCaseContent = (noteContentHolder as StorageDictionary<NoteNotification>);
			// A failed cast is only logged; execution continues to the lookup.
			Log.ErrorIf("Notes", noteCaseContent.IsNullOrEmpty(),  "Couldn't cast to " + ruleHolderType.Name + " cache " + (noteContentHolder != null ? "exists" : "was null"));
			var noteCase = noteCaseContent[notification.ContentRuleName];
			var cogButtonIcon = Game.Find<NoteIcon>("Cog");
			var noteIconButton = Game.Find<NoteIconButton>();
			
			var note = (noteCase as NoteNotification);
			Log.ErrorIf("Note", note == null, $"Couldn't cast {notification.ContentRuleName} from {noteCase.GetType().Name} to {typeof(NoteNotification).Name}", this);
			
			cogButtonIcon.canvasGroup.alpha = 0;
			
			var iconResourceName = note.Icon;
			var icon = Game.Find<NoteIcon>(iconResourceName);
			if (icon != null)
			{
				var noteIconGlow = Game.Find<NoteIconGlow>();
				if (noteIconGlow == null)
				{
					noteIconButton.SetIconButtonResponse(icon);
					icon.gameObject.SetActive(true);
					// Without a glow, the icon is shown at once and the method returns here.
					return;
				}
				
				// With a glow, the button response and icon change are deferred into the callback,
				// so they wait for the pulse.
				noteIconGlow.PulseGlow(() =>
				{
					noteIconButton.SetIconButtonResponse(icon);
					icon.gameObject.SetActive(true);
				});
			}
			else
			{
				Log.Error("Could not find icon: " + iconResourceName + " in entry '" + note + ". 'Names are: " + string.Join(", ", Game.FindAll<NoteIcon>().GetNames()), this);
			}
		}
		
		protected override void Disappear(ModalNotification notification)
		{
			base.Disappear(notification);
			var ruleHolderType = GameRules<FrameworkRules>.Get<INotificationConfig>(notification.NotificationTypeRuleName).GetType();
			var noteContentHolder = GameRules<MyChildRules>.LoadCached(ruleHolderType);
			var noteCaseContent = (noteContentHolder as StorageDictionary<NoteNotification>);
			Log.ErrorIf("Notes", noteCaseContent.IsNullOrEmpty(),  "Couldn't cast to " + ruleHolderType.Name + " cache " + (noteContentHolder != null ? "exists" : "was null"));
			var noteCase = noteCaseContent[notification.ContentRuleName];
			var cogButtonIcon = Game.Find<NoteIcon>("Cog");
			var noteIconButton = Game.Find<NoteIconButton>();
			
			var note = (noteCase as NoteNotification);
			Log.ErrorIf("Note", note == null, $"Couldn't cast {notification.ContentRuleName} from {noteCase.GetType().Name} to {typeof(NoteNotification).Name}", this);
			
			cogButtonIcon.canvasGroup.alpha = 1;
			
			var iconResourceName = note.Icon;
			
			// The button goes back to its default icon before the glow, while the note's icon is
			// hidden only after the pulse.
			noteIconButton.SetIconButtonResponse(noteIconButton.DefaultNotIcon);
			
			var icon = Game.Find<NoteIcon>(iconResourceName);
			
			if (icon != null)
			{
				var noteIconGlow = Game.Find<NoteIconGlow>();
				if (noteIconGlow == null)
				{
					icon.gameObject.SetActive(false);
					return;
				}

				noteIconGlow.PulseGlow(() =>
				{
					icon.gameObject.SetActive(false);
				});
			}
			else
			{
				Log.Error("Could not find icon: " + iconResourceName + " Names are: " + string.Join(", ", Game.FindAll<NoteIcon>().GetNames()), this);
			}
		}
		
		protected override void OnDisabled()
		{
			base.OnDisabled();
			var buttonIcons = Game.Find<NoteIconButton>();
			
			if (buttonIcons.CurrentNoteIcon != buttonIcons.DefaultNotIcon)
			{
				buttonIcons.SetIconButtonResponse(buttonIcons.DefaultNotIcon);
			}
			
			// Hides any note icon still active, including icons left on by a pending glow
			// callback.
			foreach (var icon in buttonIcons.NoteIcons)
			{
				if (icon.gameObject.activeInHierarchy)
				{
					icon.gameObject.SetActive(false);
				}
			}
		}

		public void Set(Image image, string localisedText)
		{
			// A null image or empty text leaves the existing value in place.
			if (image != null)
			{
				_contextualImage = image;
			}

			if (string.IsNullOrEmpty(localisedText) == false)
			{
				_contextualText.text = localisedText;
			}
		}

		protected override void OnStart()
		{
			// Removing first keeps repeated OnStart calls from adding a second listener.
			LocalisationService.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
			LocalisationService.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
		}

		private void OnLanguageChanged()
		{
			CheckArabicLanguage();
		}

		private void CheckArabicLanguage()
		{
			// Compared with InvariantCultureIgnoreCase, so any casing of "Arabic" matches. The
			// direction is set only when the language changes, not at start.
			if (LocalisationService.GetLanguage().Equals("Arabic", System.StringComparison.InvariantCultureIgnoreCase))
			{
				_contextualText.isRightToLeftText = true;
			}
			else
			{
				_contextualText.isRightToLeftText = false;
			}
		}
	}
}
