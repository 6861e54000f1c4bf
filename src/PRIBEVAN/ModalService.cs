/*
 * Tracks which modal screens are up by string name in a set, toggles each screen object and logs
 * the message whenever one is shown. The update and error screens each keep a one-shot callback
 * that runs when they are hidden; the downloading screen has none. Showing a screen again replaces
 * its stored callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// The modal screens over the game: the language update offer, the download progress and the
    /// connection and error messages. An error screen stays until CloseErrorScreen.
    /// </summary>
    public class ModalService : Service<ModalService>
    {
        private const string UpdateScreen = "Update";
        private const string DownloadingScreen = "Downloading";
        private const string ErrorScreen = "Error";
        private const string NoLanguageInternetKey = "Modal_NoLanguageInternet";

        [SerializeField] private GameObject _updateScreen;
        [Tooltip("Hidden when the update is mandatory")]
        [SerializeField] private GameObject _skipUpdateButton;
        [SerializeField] private GameObject _downloadingScreen;
        [SerializeField] private GameObject _errorScreen;
        [SerializeField] private TextMeshProUGUI _errorText;

        /// <summary>
        /// Holds names, not objects, so a screen counts as showing even when its object is
        /// unassigned. Showing it twice adds nothing, and one hide clears it.
        /// </summary>
        private readonly HashSet<string> _showing = new HashSet<string>();
        private Action _onUpdateScreenHidden;
        private Action _onErrorScreenClosed;

        public bool IsShowingAnyScreen()
        {
            return _showing.Count != 0;
        }

        /// <summary>
        /// onHidden is called when the update screen is hidden, after a download or a skip.
        /// </summary>
        public void ShowUpdateScreen(bool mandatory, Action onHidden)
        {
            _onUpdateScreenHidden = onHidden;
            if (_skipUpdateButton != null)
            {
                _skipUpdateButton.SetActive(!mandatory);
            }
            Show(UpdateScreen, _updateScreen, mandatory ? "A language update is required" : "A language update is available");
        }

        public void HideUpdateScreen()
        {
            Hide(UpdateScreen, _updateScreen, ref _onUpdateScreenHidden);
        }

        public void ShowDownloadingScreen()
        {
            Show(DownloadingScreen, _downloadingScreen, "Downloading");
        }

        public void HideDownloadingScreen()
        {
            Hide(DownloadingScreen, _downloadingScreen);
        }

        public void ShowNoLanguageInternetScreen()
        {
            // Falls back to the built-in English text when localisation has no entry for the key.
            ShowGenericErrorScreen(LocalisationService.HasKey(NoLanguageInternetKey) ? LocalisationService.GetText(NoLanguageInternetKey) : "The language could not be downloaded. Check the internet connection.");
        }

        public void ShowNoGenericInternetScreen(string message)
        {
            ShowGenericErrorScreen(message);
        }

        public void ShowGenericErrorScreen(string message, Action onClose = null)
        {
            // An error shown while another is up replaces the earlier onClose, which then never
            // runs.
            _onErrorScreenClosed = onClose;
            if (_errorText != null)
            {
                _errorText.text = message;
            }
            Show(ErrorScreen, _errorScreen, message);
        }

        /// <summary>
        /// The error screen's button.
        /// </summary>
        public void CloseErrorScreen()
        {
            Hide(ErrorScreen, _errorScreen, ref _onErrorScreenClosed);
        }

        private void Show(string screen, GameObject screenObject, string message)
        {
            _showing.Add(screen);
            if (screenObject != null)
            {
                screenObject.SetActive(true);
            }
            Log.InfoRelease(Log.LogVerbosity.Normal, "Modal", message);
        }

        /// <summary>
        /// The callback is cleared before it is invoked. A callback that shows the screen again
        /// therefore keeps its new callback, and a second hide does not rerun the old one.
        /// </summary>
        private void Hide(string screen, GameObject screenObject, ref Action onHidden)
        {
            Hide(screen, screenObject);
            var callback = onHidden;
            onHidden = null;
            callback?.Invoke();
        }

        /// <summary>
        /// Hiding a screen that is not showing deactivates its object and leaves the set unchanged.
        /// </summary>
        private void Hide(string screen, GameObject screenObject)
        {
            if (screenObject != null)
            {
                screenObject.SetActive(false);
            }
            _showing.Remove(screen);
        }
    }
}
