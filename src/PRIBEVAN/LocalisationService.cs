using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.Localisation;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// The current language and its texts by localisation key. Each language ships its packaged
    /// texts in Resources/Localisation/&lt;Language&gt;; a language that is not pre-packaged gets
    /// the rest from its asset bundle.
    /// </summary>
    public class LocalisationService : Service<LocalisationService>
    {
        private const string LanguagePlayerPref = "Language";
        private const string DefaultLanguage = "English";
        private const string TextsFolder = "Localisation/";

        [SerializeField] private GameObject _loadingScreen;

        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public UnityEvent OnLanguageUpdated = new UnityEvent();

        public string Language { get; private set; } = DefaultLanguage;

        public ILocalisationLanguage LanguageRule => GameRules<FrameworkRules>.Get<ILocalisationLanguage>(Language);

        protected override void OnAwake()
        {
            base.OnAwake();
            SelectDefaultPlayerPrefsEntry();
        }

        public static string GetLanguage()
        {
            return Instance.Language;
        }

        /// <summary>
        /// With report, a key the current language lacks is logged.
        /// </summary>
        public static bool HasKey(string key, bool report = false)
        {
            var hasKey = !string.IsNullOrEmpty(key) && Instance._texts.ContainsKey(key);
            if (report && !hasKey)
            {
                Log.Warn("Localisation", $"No text for key '{key}' in {Instance.Language}");
            }
            return hasKey;
        }

        /// <summary>
        /// The text of key in the current language; an unknown key is logged and returned as it
        /// is.
        /// </summary>
        public static string GetText(string key)
        {
            return HasKey(key, true) ? Instance._texts[key] : key;
        }

        public string GetLocalisedText(string key)
        {
            return GetText(key);
        }

        /// <summary>
        /// Puts back the text's authored font and bold style.
        /// </summary>
        public static void UpdateUI(ILocalisedUI localisedUI)
        {
            var text = localisedUI.TextMeshGUI;
            if (text == null)
            {
                return;
            }
            text.font = localisedUI.OriginalFontAsset;
            text.fontStyle = (text.fontStyle & ~FontStyles.Bold) | localisedUI.OriginalBoldValue;
        }

        /// <summary>
        /// Makes the stored language, or English when none is stored, the current language
        /// without loading its texts.
        /// </summary>
        public static void SelectDefaultPlayerPrefsEntry()
        {
            Instance.Language = PlayerPrefs.GetString(LanguagePlayerPref, DefaultLanguage);
        }

        /// <summary>
        /// Loads all the language's texts and stores it as the player's language. A language that
        /// is not pre-packaged needs its bundle, downloaded or cached.
        /// </summary>
        public void ChangeLanguageFull(string language)
        {
            var rule = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(language);
            if (rule == null)
            {
                Log.Error("Localisation", $"No language named '{language}'");
                return;
            }

            var texts = LoadPackagedTexts(language);
            if (!rule.IsPrePackaged)
            {
                if (rule.BundleTexts == null && AssetBundleService.Instance.HasAssetBundleCached(rule.AssetBundleName))
                {
                    rule.LoadBundleContent(AssetBundleService.Instance.GetBundle(rule.AssetBundleName));
                }
                if (rule.BundleTexts == null)
                {
                    Log.Error("Localisation", $"{language} has not been downloaded, only its packaged texts are loaded");
                }
                else
                {
                    foreach (var text in rule.BundleTexts)
                    {
                        texts[text.Key] = text.Value;
                    }
                }
            }

            PlayerPrefs.SetString(LanguagePlayerPref, language);
            PlayerPrefs.Save();
            SetLanguage(language, texts);
        }

        /// <summary>
        /// Shows the language with its packaged texts only, without storing it, for example while
        /// the player browses the languages.
        /// </summary>
        public void ChangeLanguagePrebuilt(string language)
        {
            SetLanguage(language, LoadPackagedTexts(language));
        }

        public void ShowLoadingScreen()
        {
            if (_loadingScreen != null)
            {
                _loadingScreen.SetActive(true);
            }
        }

        public void HideLoadingScreen()
        {
            if (_loadingScreen != null)
            {
                _loadingScreen.SetActive(false);
            }
        }

        private void SetLanguage(string language, Dictionary<string, string> texts)
        {
            Language = language;
            _texts = texts;
            OnLanguageUpdated.Invoke();
        }

        private static Dictionary<string, string> LoadPackagedTexts(string language)
        {
            var asset = Resources.Load<TextAsset>(TextsFolder + language);
            if (asset == null)
            {
                Log.Error("Localisation", $"No packaged texts for {language}");
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}
