/*
 * Offers the same hooks as LoadLanguage, but StartLoad and StartLoadWithLoadingScreen have empty
 * bodies. The coroutine shows the loading screen and waits a frame before calling StartLoad. A
 * one-shot handler raises AfterLanguageLoadWithLoadingScreen and then hides the screen.
 */
using System.Collections;
using PRIBEVAN;
using UnityEngine.Events;

public class LoadSchoolLanguage : ManagedBehaviour
{
    public bool AutoRun;
    public UnityEvent AfterLanguageLoadWithLoadingScreen = new UnityEvent();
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
    }
    public void StartLoadWithLoadingScreen()
    {
    }
    private IEnumerator LoadLangugeCoroutine()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        Singleton<LocalisationService>.Instance.ShowLoadingScreen();
        // Yields one frame so the loading screen can draw before loading starts.
        yield return null;
        StartLoad();
    }
    private void OnLanguageUpdated()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
        // Raised before the screen is hidden, so listeners act while it still covers the view.
        AfterLanguageLoadWithLoadingScreen?.Invoke();
        Singleton<LocalisationService>.Instance.HideLoadingScreen();
    }
}
