/*
 * Loads the saved or default language through LocalisationService, either on Awake when AutoRun is
 * set or on request. It can optionally show a loading screen, which is hidden by a one-shot
 * handler on the service's language-updated event.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using UnityEngine.Events;

public class LoadLanguage : ManagedBehaviour
{
    public bool AutoRun;
    protected override void OnAwake()
    {
        base.OnAwake();
        if (AutoRun)
        {
            StartLoad();
        }
    }
    public void StartLoad()
    {
        LocalisationService.SelectDefaultPlayerPrefsEntry();
        // Uses the full language change when the language reports itself ready, otherwise the
        // prebuilt one.
        if (GameRules<FrameworkRules>.Get<ILocalisationLanguage>(Singleton<LocalisationService>.Instance.Language).IsLanguageReady())
        {
            Singleton<LocalisationService>.Instance.ChangeLanguageFull(Singleton<LocalisationService>.Instance.Language);
        }
        else
        {
            Singleton<LocalisationService>.Instance.ChangeLanguagePrebuilt(Singleton<LocalisationService>.Instance.Language);
        }
    }
    public void StartLoadWithLoadingScreen()
    {
        // The listener is attached before StartLoad, so an update raised during the load is still
        // caught.
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        Singleton<LocalisationService>.Instance.ShowLoadingScreen();
        StartLoad();
    }
    private void OnLanguageUpdated()
    {
        // The handler removes itself, so each StartLoadWithLoadingScreen call hides the loading
        // screen once.
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
        Singleton<LocalisationService>.Instance.HideLoadingScreen();
    }
}
