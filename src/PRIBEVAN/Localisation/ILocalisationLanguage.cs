using System.Collections.Generic;
using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN.Localisation
{
    /// <summary>
    /// A language the game can be played in. A pre-packaged language ships with all its texts;
    /// the others get theirs from the asset bundle AssetBundleName.
    /// </summary>
    public interface ILocalisationLanguage : IStorage, INamed
    {
        string DisplayName { get; }

        string CultureInfoShortCode { get; }

        string AssetBundleName { get; }

        bool IsPrePackaged { get; }

        /// <summary>
        /// The texts loaded from the language's bundle, null until a bundle is loaded.
        /// </summary>
        IDictionary<string, string> BundleTexts { get; }

        /// <summary>
        /// True when all the language's texts can be had: pre-packaged, or the bundle is loaded or
        /// cached.
        /// </summary>
        bool IsLanguageReady();

        string GetFlagResourcePath();

        void LoadBundleContent(AssetBundle bundle);
    }
}
