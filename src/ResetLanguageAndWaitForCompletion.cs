/*
 * Resets a language handler to its last stored language and raises OnLanguageLoadedAfterReset once
 * LocalisationService reports the update. Both reset methods subscribe before resetting, so an
 * update raised during the reset is still caught. The handler then unsubscribes itself on the
 * first update it receives.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class ResetLanguageAndWaitForCompletion : ManagedBehaviour
{
    public UnityEvent OnLanguageLoadedAfterReset = new UnityEvent();

    [SerializeField]
    private OptionsLanguageHandler _languageHandlerToReset;

    public void ResetAndWait()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        Singleton<LocalisationService>.Instance.ShowLoadingScreen();

        _languageHandlerToReset.ResetToLastStoredLanguage();

    }

    public void ResetAndWaitWithoutLoadingScreen()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);

        _languageHandlerToReset.ResetToLastStoredLanguage();

    }

    private void OnLanguageUpdated()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);

        if(OnLanguageLoadedAfterReset != null)
            OnLanguageLoadedAfterReset.Invoke();

        // This runs after both reset paths, including the one that showed no loading screen.
        Singleton<LocalisationService>.Instance.HideLoadingScreen();
    }
}
