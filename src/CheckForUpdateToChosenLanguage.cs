/*
 * Boot step that makes sure the asset bundle for the active language can be used before boot
 * continues. StartSequence starts a coroutine, which waits for AssetBundleService to initialise
 * when it is not ready yet. If the service is still not ready, the language is accepted only when
 * it is prepackaged or cached; otherwise the update screen is shown. When the service is ready,
 * the update screen appears only if an update is available, and its first argument is true exactly
 * when the language has no prepackaged or cached bundle.
 */
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using PRIBEVAN.Storage;
using UnityEngine;
using UnityEngine.Assertions;


/// <summary>
/// Check if any update is required on the AssetBundle for the chosen language
/// </summary>
public class CheckForUpdateToChosenLanguage : BootSequencePart
{
    public override void StartSequence()
    {
        base.StartSequence();

        StartCoroutine(CheckForUpdate());
    }


    private IEnumerator CheckForUpdate()
    {
        if (!AssetBundleService.Instance.IsReady())
        {
            yield return AssetBundleService.Instance.Initialize();
        }

        // Checked again because Initialize can end without the service becoming ready; that case
        // takes the branch below, which uses only what is already on the device.
        if (!AssetBundleService.Instance.IsReady())
        {
            CheckIfLanguageReadyForOffline();
            yield break;
        }

        CheckForStandardOrMandatoryUpdate();
    }


    /// <summary>
    /// Given to every ShowUpdateScreen call as its callback, so finishing the sequence is left to
    /// whenever the update screen invokes it.
    /// </summary>
    private void UpdateFinished() => FinishSequence();

    private void CheckIfLanguageReadyForOffline()
    {
        var activeLang = LocalisationService.Instance.LanguageRule;
        if (activeLang.IsPrePackaged || AssetBundleService.Instance.HasAssetBundleCached(activeLang.AssetBundleName))
            FinishSequence();
        else
        {
            ModalService.Instance.ShowUpdateScreen(true, UpdateFinished);
            Log.Error("AssetBundle", $"No cache enabled for {activeLang.Name}");
        }
    }

    private void CheckForStandardOrMandatoryUpdate()
    {
        var activeLang = LocalisationService.Instance.LanguageRule;
        //See if there is anything new to fetch
        if (!AssetBundleService.Instance.IsUpdateAvailable(activeLang))
            FinishSequence();
        else if (activeLang.IsPrePackaged || AssetBundleService.Instance.HasAssetBundleCached(activeLang.AssetBundleName))
            ModalService.Instance.ShowUpdateScreen(false, UpdateFinished);
        else
            ModalService.Instance.ShowUpdateScreen(true, UpdateFinished);
    }
}
