/*
 * Holds a language rule's settings as read from the rules data and, once a bundle is handed in,
 * the texts parsed from it. LocalisationService merges these bundle texts over the language's
 * packaged texts on a full language change.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.Localisation;
using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN.Localization
{
    /// <summary>
    /// A language rule. Its bundle holds a text asset named after the language: a JSON object of
    /// texts by localisation key.
    /// </summary>
    public class LocalisationLanguage : AbstractRule, ILocalisationLanguage
    {
        [JsonProperty]
        public string DisplayName { get; private set; }

        [JsonProperty]
        public string CultureInfoShortCode { get; private set; }

        [JsonProperty]
        public string AssetBundleName { get; private set; }

        [JsonProperty]
        public bool IsPrePackaged { get; private set; }

        [JsonProperty]
        public string Flag { get; private set; }

        /// <summary>
        /// Not serialised, so it stays null until LoadBundleContent finds the text asset; a failed
        /// load leaves any earlier texts in place.
        /// </summary>
        [JsonIgnore]
        public IDictionary<string, string> BundleTexts { get; private set; }

        public bool IsLanguageReady()
        {
            // A cached bundle counts as ready even before its texts are loaded, because a full
            // language change loads them from the cache.
            return IsPrePackaged || BundleTexts != null || AssetBundleService.Instance.HasAssetBundleCached(AssetBundleName);
        }

        public string GetFlagResourcePath()
        {
            return Flag;
        }

        public void LoadBundleContent(AssetBundle bundle)
        {
            var texts = bundle.LoadAsset<TextAsset>(Name);
            if (texts == null)
            {
                Log.Error("Localisation", $"Bundle {AssetBundleName} has no texts for {Name}");
                return;
            }
            BundleTexts = JsonConvert.DeserializeObject<Dictionary<string, string>>(texts.text);
        }
    }
}
