/*
 * Drives the language selection screen. It shows the download button while the current language's
 * content is not ready, and shows a glow when the stored language differs from the current one.
 * DownloadLanguage fetches the language's asset bundle behind a downloading screen, loads it and
 * fires OnLanguageDownloaded, while ConfirmLanguage applies the current language fully. While
 * enabled, the component refreshes its buttons whenever LocalisationService reports a language
 * update.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LanguageSelection : ManagedBehaviour
{
    public Button _confirmButton;
    public Button _downloadButton;
    public GameObject _buttonGlow;
    public UnityEvent OnLanguageDownloaded = new UnityEvent();
    [SerializeField] private OptionsLanguageHandler _languageHandler;

    protected override void OnStart()
    {
        base.OnStart();
        UpdateButtonStates();
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled screen gets no language callbacks.
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);
        UpdateButtonGlow();
    }

    private void OnDisable()
    {
        Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
    }

    private void OnLanguageUpdated()
    {
        UpdateButtonStates();
    }

    public void UpdateButtonGlow()
    {
        if (_languageHandler == null)
        {
            return;
        }
        
        // With no stored language, there is nothing to compare against, so the glow stays off.
        if (string.IsNullOrEmpty(_languageHandler.GetStoredLanguage()))
        {
            _buttonGlow.SetActive(false);
            return;
        }
        _buttonGlow.SetActive(_languageHandler.GetStoredLanguage() != Singleton<LocalisationService>.Instance.Language);
    }

    private void UpdateButtonStates()
    {
        var lang = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(Singleton<LocalisationService>.Instance.Language);
        // The download button is visible only while the current language is not ready.
        _downloadButton.gameObject.SetActive(!lang.IsLanguageReady());
    }

    public void DownloadLanguage()
    {
        // Ignored while any modal is showing, which includes the downloading screen, so a second
        // download cannot start on top of the first.
        if (Singleton<ModalService>.Instance.IsShowingAnyScreen())
            return;

        var lang = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(Singleton<LocalisationService>.Instance.Language);
        StartCoroutine(DownloadLanguageBundle(lang));
    }

    public void ConfirmLanguage()
    {
        Singleton<LocalisationService>.Instance.ChangeLanguageFull(Singleton<LocalisationService>.Instance.Language);
    }

    private IEnumerator DownloadLanguageBundle(ILocalisationLanguage language)
    {
        Singleton<ModalService>.Instance.ShowDownloadingScreen();
        // Waits for the download to finish before checking whether the user cancelled it.
        yield return StartCoroutine(Singleton<AssetBundleService>.Instance.DownloadBundle(language.AssetBundleName, true));
        if (Singleton<AssetBundleService>.Instance.UserCancelledDownload)
        {
            Singleton<ModalService>.Instance.HideDownloadingScreen();
            yield break;
        }
        AssetBundle bundle = Singleton<AssetBundleService>.Instance.GetBundle(language.AssetBundleName);
        Debug.Log("Bundle being null is :"+ (bundle == null));
        // A missing bundle after the download is shown as the no-internet language screen.
        if(bundle == null)
        {
            Singleton<ModalService>.Instance.HideDownloadingScreen();
            Singleton<ModalService>.Instance.ShowNoLanguageInternetScreen();
            yield break;
        }
        // The content is loaded before the buttons are refreshed and before listeners are told
        // that the download finished.
        language.LoadBundleContent(bundle);
        UpdateButtonStates();
        Singleton<ModalService>.Instance.HideDownloadingScreen();
        OnLanguageDownloaded?.Invoke();
    }
}
