/*
 * Appends the download size of the current language's asset bundle to a button label while that
 * language is not yet ready. A cached size is used directly. Otherwise a coroutine fetches the
 * size, keeps the two language buttons non-interactable during the fetch, and then reads the
 * result back from the cache. A new request cancels any fetch that is still running.
 */
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using RTLTMPro;
using Lantaro.MyChild;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AssetBundleDownloadSizeFetcher : ManagedBehaviour
{
    public TMP_Text _downloadButtonText;

    [SerializeField]
    Button rightButton;

    [SerializeField]
    Button leftButton;

    private Coroutine _downloadBundleSizeCoroutine;

    public void GetDownloadSize()
    {
        // Returns early when the object is inactive, because Unity cannot start a coroutine on an
        // inactive GameObject.
        if (_downloadButtonText == null || GameObject.activeInHierarchy == false)
        {
            return;
        }

        ILocalisationLanguage lang = LocalisationService.Instance.LanguageRule;

        // A ready language needs no download, so nothing is appended.
        if (lang.IsLanguageReady())
        {
            return;
        }

        AddBundleSizeOnDownloadButton(lang.AssetBundleName);
    }

    private void AddBundleSizeOnDownloadButton(string bundleName)
    {
        if (AssetBundleSizeFetcher.HasCachedBundleSize(bundleName))
        {
            SetDownloadButtonSize(AssetBundleSizeFetcher.GetCachedBundleSize(bundleName));
            return;
        }

        // Only one fetch runs at a time: the pending one is cancelled and its coroutine stopped
        // before a new one starts.
        if (_downloadBundleSizeCoroutine != null)
        {
            AssetBundleSizeFetcher.CancelFileSizeDownload();
            StopCoroutine(_downloadBundleSizeCoroutine);
        }

        _downloadBundleSizeCoroutine = StartCoroutine(GetDownloadSize(bundleName));
    }

    private bool AbleSetSizeTextFromCache(string bundleName)
    {
        if (!AssetBundleSizeFetcher.HasCachedBundleSize(bundleName))
        {
            return false;
        }

        SetDownloadButtonSize(AssetBundleSizeFetcher.GetCachedBundleSize(bundleName));
        return true;
    }

    IEnumerator GetDownloadSize(string bundleName)
    {
        // Turn off current langauge button interactability when we are fetching the size
        if (rightButton != null && leftButton != null)
        {
            rightButton.interactable = false;
            leftButton.interactable = false;
        }

        yield return AssetBundleSizeFetcher.GetFileSize(bundleName);
        // The handle is cleared before the cache is read. If the fetch left nothing in the cache,
        // the label is left unchanged.
        _downloadBundleSizeCoroutine = null;
        AbleSetSizeTextFromCache(bundleName);

        // Finished Fetching the download Size - Turn it back on 
        if (rightButton != null && leftButton != null)
        {
            rightButton.interactable = true;
            leftButton.interactable = true;
        }
    }

    /// <summary>
    /// The size text is appended to whatever the label already shows. For Arabic, the text is
    /// shaped for right-to-left display into the shared builder, reversed, and appended, and the
    /// builder is cleared so the next call starts empty.
    /// </summary>
    private void SetDownloadButtonSize(long size)
    {
        if (LocalisationService.GetLanguage().Equals("Arabic", System.StringComparison.InvariantCultureIgnoreCase))
        {
            string initialText = _downloadButtonText.text;
            RTLSupport.FixRTL(AssetBundleSizeFetcher.GetSizeText(size), stringBuilder, false, false, true);
            stringBuilder.Reverse();
            _downloadButtonText.text = initialText + (stringBuilder.ToString());
            stringBuilder.Clear();
        }
        else
        {
            _downloadButtonText.text = _downloadButtonText.text + AssetBundleSizeFetcher.GetSizeText(size);
        }
    }

    private FastStringBuilder stringBuilder = new FastStringBuilder(2048);
}
