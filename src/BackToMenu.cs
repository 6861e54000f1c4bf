/*
 * Returns to the menu immediately, after closing the session, or once the next language update
 * arrives.
 */
using PRIBEVAN;
using UnityEngine;

public class BackToMenu : ManagedBehaviour
{
    public void GoBackToMenu()
    {
        Game.Instance.GoBackToMenu();
    }

    public void GoBackToMenuAndCloseGameSession()
    {
        Game.Instance.GoBackToMenuAndCloseSession();
    }

    public void GoBackToMenuAfterLanguageLoad()
    {
        LocalisationService.Instance.OnLanguageUpdated.AddListener(OnLanguageUpdated);    
    }

    private void OnLanguageUpdated()
    {
        // The listener removes itself first, so the deferred return happens only once per request.
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(OnLanguageUpdated);
        GoBackToMenu();
    }
}
