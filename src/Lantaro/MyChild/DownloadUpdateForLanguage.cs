/*
 * Downloads the asset bundle for the currently chosen language behind a downloading screen, then
 * loads its content and switches the language fully before closing both screens. If no bundle can
 * be obtained after the download, the downloading screen is replaced by a no-internet screen and
 * the update screen stays open. SkipDownload just closes the update screen.
 */
using System.Collections;
using Audio;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class DownloadUpdateForLanguage : ManagedBehaviour
    {
        public void DownloadUpdateForChosenLanguage()
        {
            StartCoroutine(StartDownload());
        }

        private IEnumerator StartDownload()
        {
            Singleton<ModalService>.Instance.ShowDownloadingScreen();
            
            var chosenLanguageRule = Singleton<LocalisationService>.Instance.LanguageRule;

            // The coroutine waits here for the download to end; success is judged afterwards only
            // by whether GetBundle returns a bundle.
            yield return Singleton<AssetBundleService>.Instance.DownloadBundle(chosenLanguageRule.AssetBundleName);

            var bundle = Singleton<AssetBundleService>.Instance.GetBundle(chosenLanguageRule.AssetBundleName);
            Debug.Log("Bundle being null is :" + (bundle == null));
            if (bundle == null)
            {
                Singleton<ModalService>.Instance.HideDownloadingScreen();
                Singleton<ModalService>.Instance.ShowNoLanguageInternetScreen();
                yield break;
            }
            
            chosenLanguageRule.LoadBundleContent(bundle);
            Singleton<LocalisationService>.Instance.ChangeLanguageFull(chosenLanguageRule.Name);

            Singleton<ModalService>.Instance.HideDownloadingScreen();
            Singleton<ModalService>.Instance.HideUpdateScreen();

            
        }

        public void SkipDownload()
        {
            Singleton<ModalService>.Instance.HideUpdateScreen();
        }
    }
}
