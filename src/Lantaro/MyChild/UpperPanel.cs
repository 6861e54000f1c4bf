/*
 * Displays a notification in the upper panel: an icon, an optional second image, a header and body
 * text. Set stores the raw strings and their localisation keys and resolves them through
 * DialogueService. Because both raw strings and keys are kept, a language change can reset
 * right-to-left layout for Arabic and resolve the strings again. The panel registers with Game
 * both by type and by name.
 */
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using TMPro;

namespace Lantaro.MyChild
{
    public class UpperPanel : NotificationPanel
    {
        [SerializeField]
        private Image _contextualImage;
        [SerializeField]
        private Image _contextualImage2;
        [SerializeField]
        private GameObject _contextualImageObject;
        [SerializeField]
        private TextMeshProUGUI _contextualText;
        [SerializeField]
        private TextMeshProUGUI _contextualHeader;

        /// <summary>
        /// Kept after Set so LanguageUpdated can resolve the same text again in the new language.
        /// </summary>
        private string _rawHeader;
        private string _headerLocKey;
        private string _rawText;
        private string _textLocKey;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            // Removing before adding leaves exactly one subscription even if OnStart runs more
            // than once.
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
            LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
        }

        protected override bool CanProcess()
        {
            return base.CanProcess();
        }

        /// <summary>
        /// A null first image keeps the previous sprite, while the second image is hidden when
        /// null. Text direction is set before the strings are resolved and assigned.
        /// </summary>
        public void Set(Sprite image, Sprite image2, string rawHeader, string headerLocKey, string rawText, string textLocKey)
        {
            if (image != null)
            {
                _contextualImage.sprite = image;
            }
            
            _rawHeader = rawHeader;
            _headerLocKey = headerLocKey;
            _rawText = rawText;
            _textLocKey = textLocKey;
            CheckArabicLanguage();
            UpdateText();
            _contextualImage2.sprite = image2;
            _contextualImage2.enabled = image2 != null;
        }

        /// <summary>
        /// Refreshes only when text and header both have a raw value and a key, so a panel that was
        /// never set, or was set without a header, keeps its current text.
        /// </summary>
        private void LanguageUpdated()
        {
            if (string.IsNullOrEmpty(_rawText) || string.IsNullOrEmpty(_textLocKey))
            {
                return;
            }

            if (string.IsNullOrEmpty(_rawHeader) || string.IsNullOrEmpty(_headerLocKey))
            {
                return;
            }

            CheckArabicLanguage();
            UpdateText();
        }

        /// <summary>
        /// Compares the current language name case-insensitively with the Arabic enum name; every
        /// other language turns right-to-left off on both text fields.
        /// </summary>
        private void CheckArabicLanguage()
        {
            if (LocalisationService.GetLanguage().Equals(nameof(Language.Arabic), System.StringComparison.InvariantCultureIgnoreCase))
            {
                _contextualText.isRightToLeftText = true;
                _contextualHeader.isRightToLeftText = true;
            }
            else
            {
                _contextualText.isRightToLeftText = false;
                _contextualHeader.isRightToLeftText = false;
            }
        }

        public void UpdateText()
        {
            _contextualText.text = DialogueService.Instance.GetGameData(_rawText, _textLocKey);
            _contextualHeader.text = DialogueService.Instance.GetGameData(_rawHeader, _headerLocKey);
        }
    }
}
