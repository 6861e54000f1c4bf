using TMPro;

namespace PRIBEVAN.Localisation
{
    /// <summary>
    /// A localised text component whose authored font and bold style are restored on a language
    /// change.
    /// </summary>
    public interface ILocalisedUI
    {
        string LocalisationKey { get; }

        TextMeshProUGUI TextMeshGUI { get; }

        TMP_FontAsset OriginalFontAsset { get; }

        FontStyles OriginalBoldValue { get; }
    }
}
