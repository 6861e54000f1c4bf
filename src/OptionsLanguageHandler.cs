/*
 * Keeps a snapshot of the active localisation language so the options screen can return to it.
 * StoreCurrentLanguage records LocalisationService.Instance.Language, and
 * ResetToLastStoredLanguage applies the snapshot again.
 */
using PRIBEVAN;
using UnityEngine.UI.Extensions;

public class OptionsLanguageHandler : ManagedBehaviour
{
    [ReadOnly]
    private string _currentLanguage = string.Empty;

    public string GetStoredLanguage()
    {
        return _currentLanguage;
    }
    
    public void StoreCurrentLanguage()
    {
        _currentLanguage = LocalisationService.Instance.Language;
    }

    public void ResetToLastStoredLanguage()
    {
        // If nothing has been stored yet, the language that is active now is applied again instead
        // of an empty name.
        var language = string.IsNullOrEmpty(_currentLanguage) ? LocalisationService.Instance.Language : _currentLanguage;
        LocalisationService.Instance.ChangeLanguageFull(language);
    }
}
