/*
 * Shows mail in a modal panel and keeps it open until the game closes it. WaitForNewMail queues a
 * MailNotification and yields each frame until the panel has been disabled and no notification is
 * active. When a mail is completed, the panel only stores it; CloseMail or CloseMailInstant later
 * passes it to the base completion. MailNotification holds the serialised mail data. It fills the
 * panel's title, text and image from the rule of the same name, runs its macros and lists its
 * texts for localisation.
 */
using System;
using System.Collections;
using TextFiles = DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace Lantaro.MyChild.Model
{
    public class MailModalPanel : AbstractModalPanel
    {
        public const string DefaultMailResourceFolder = "Art/UI/Mail/";
        private bool IsReadingMail;
        private INotificationConfig _openMail;

        [SerializeField, FormerlySerializedAs("_ruleName")] private TextMeshProUGUI _contentTitle;
        [SerializeField] private Image _contextualImage;
        [SerializeField] private GameObject _contextualImageObject;
        [SerializeField] private TextMeshProUGUI _contextualText;
        [SerializeField] private GameObject _contextualTextObject;

        public TextMeshProUGUI ContentTitle { get { return _contentTitle; } }
        public Image ContextualImage { get { return _contextualImage; } }
        public GameObject ContextualImageObject { get { return _contextualImageObject; } }
        public TextMeshProUGUI ContextualText { get { return _contextualText; } }
        public GameObject ContextualTextObject { get { return _contextualTextObject; } }

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _name = this.GameObjectName;
        }

        /// <summary>
        /// Callers can yield on this coroutine to wait until the mail is dismissed. IsReadingMail
        /// is set before queueing and cleared only in OnDisabled, and the loop also keeps waiting
        /// while HasActivateNotification is true.
        /// </summary>
        public IEnumerator WaitForNewMail(string typeName, string content)
        {
            IsReadingMail = true;

            this.QueueNotification<MailNotification>(content);

            while (IsReadingMail || HasActivateNotification)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Defers completion by keeping the notification in _openMail instead of finishing it, so
        /// it stays pending until CloseMail or CloseMailInstant is called.
        /// </summary>
        protected override void Complete(INotificationConfig notification)
        {
            _openMail = notification;
        }

        /// <summary>
        /// Does nothing when no mail is held. Otherwise it completes the mail through the base
        /// class and clears _openMail, so a second call does nothing.
        /// </summary>
        public void CloseMail()
        {
            if (_openMail != null)
            {
                base.Complete(_openMail);
                _openMail = null;
            }
        }

        public void CloseMailInstant()
        {
            if (_openMail != null)
            {
                // The only difference from CloseMail is this instant disable before completing.
                DisableInstant();
                base.Complete(_openMail);
                _openMail = null;
            }
        }

        protected override void DisableInstantInternal(bool invokeChange = true)
        {
            base.DisableInstantInternal(invokeChange);

            // After the base disable, the object is kept active but stops blocking raycasts, so
            // clicks pass through it.
            gameObject.SetActive(true);
            CanvasGroup.blocksRaycasts = false;
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            IsReadingMail = false;
        }

        /// <summary>
        /// Notifications are processed only once Game.IsReady() returns true.
        /// </summary>
        protected override bool CanProcess()
        {
            return Game.IsReady();
        }
    }

    [DataModel]
    public class MailNotification : AbstractNotification<MailModalPanel>, ILocaliseable
    {
        [JsonProperty]
        public string Title { get; private set; }
        [JsonProperty]
        public string Text { get; private set; }
        [JsonProperty]
        public string Image { get; private set; }
        [JsonProperty]
        public string MailPanelName { get; private set; }
        [JsonProperty]
        public List<string> Macros { get; private set; }

        private MailModalPanel _panel;


        public override IEnumerator ShowNotification(MailModalPanel panel, string mailName, Action<INotificationConfig> onComplete, CancellationToken token)
        {

            // Text direction is set on every show, so a panel that is reused after a language
            // change gets the right direction for both title and body.
            if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
            {
                panel.ContentTitle.isRightToLeftText = true;
                panel.ContextualText.isRightToLeftText = true;
            }
            else
            {
                panel.ContentTitle.isRightToLeftText = false;
                panel.ContextualText.isRightToLeftText = false;
            }

            _panel = panel;
            // Content comes from the MailNotification rule looked up by mailName, not from this
            // instance's fields. Title and text go through the dialogue service together with
            // their rule localisation keys.
            var mail = GameRules<MyChildRules>.Get<MailNotification>(mailName, true);
            var titleKey = GameRules<MyChildRules>.GetLocalisationRuleKey<MailNotification>(mailName, "Title");
            panel.ContentTitle.text = Singleton<DialogueService>.Instance.GetGameData(mail.Title, titleKey);
            var textKey = GameRules<MyChildRules>.GetLocalisationRuleKey<MailNotification>(mailName, "Text");
            panel.ContextualText.text = Singleton<DialogueService>.Instance.GetGameData(mail.Text, textKey);

            // Without an image path, the panel keeps its previous sprite; a given path is loaded
            // from a Resources folder.
            if (!string.IsNullOrEmpty(mail.Image))
            {
                panel.ContextualImage.sprite = Resources.Load<Sprite>(mail.Image);
            }

            if (mail.Macros != null)
            {
                Singleton<ActivityService>.Instance.FoundAndRunMacros(mail.Macros);
            }

            // Reports itself as complete straight away, so the coroutine ends in the same frame it
            // started.
            onComplete(this);
            yield break;
        }



        /// <summary>
        /// Classifies the mail by which fields are set: no Image gives Text, an Image with empty
        /// Title and Text gives Image, and an Image with any text gives ImageAndText.
        /// </summary>
        public MailType GetMailType()
        {
            if (string.IsNullOrEmpty(Image)) return MailType.Text;
            else if (string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(Title)) return MailType.Image;
            else return MailType.ImageAndText;
        }

        public static MailNotification Create(string name, string panel, string mailPanelName, string title, string text, string image, List<string> macros)
        {
            var notification = new MailNotification
            {
                Name = name,
                Panel = panel,
                MailPanelName = mailPanelName,
                Title = title,
                Text = text,
                Image = image,
                Macros = macros
            };
            return notification;
        }

        /// <summary>
        /// Returns two entries, Title then Text, each tagged with this notification's Name.
        /// </summary>
        public List<TextFiles.LocaliseableText> GetTextsForLocalising()
        {
            var ret = new List<TextFiles.LocaliseableText>();
            ret.Add(TextFiles.LocaliseableText.Create("Title", Name, Title, 35));
            ret.Add(TextFiles.LocaliseableText.Create("Text", Name, Text, 201));
            return ret;
        }
    }
}
