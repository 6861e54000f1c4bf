/*
 * Represents one selectable language: it shows a flag and a display name, highlights its border
 * when the active language equals LanguageName, and switches to that language when selected. After
 * start the border is refreshed on every language change, and the flag sprite is unloaded when the
 * object is destroyed.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Lantaro.MyChild
{
    public class LanguageOption : ManagedBehaviour
    {
        public string LanguageName;

        [SerializeField] private Image _flagImage;
        [SerializeField] private Image _borderImage;
        [SerializeField] private TextMeshProUGUI _displayName;

        protected override void OnStart()
        {
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        }

        private void OnLanguageUpdated()
        {
            UpdateBorder();
        }

        public void UpdateBorder()
        {
            // The comparison is an exact string match between the active language and
            // LanguageName.
            _borderImage.enabled = (Singleton<LocalisationService>.Instance.Language == LanguageName);
        }

        public void LoadFlag(string resourcePath)
        {
            // The loaded flag is released later by OnDestroy through Resources.UnloadAsset.
            _flagImage.sprite = Resources.Load<Sprite>(resourcePath);
        } 

        public void SetLanguageDisplayName(string displayName)
        {
            if (_displayName == null)
                return;
            
            _displayName.text = displayName;
        }

        public void SelectLanguage()
        {
            // A null or empty name throws here instead of asking the service for an unnamed
            // language.
            if (string.IsNullOrEmpty(LanguageName))
                throw new System.NullReferenceException("Null or empty {LanguageName} in LanguageOption");

            Singleton<LocalisationService>.Instance.ChangeLanguagePrebuilt(LanguageName);
        }

        private void OnDestroy()
        {
            Resources.UnloadAsset(_flagImage.sprite);
            _flagImage.sprite = null;
        }
    }
}
