/*
 * Exposes showing and hiding the OverlayMainMenuCanvas singleton overlay as public methods.
 */
using PRIBEVAN;

public class MainMenuOverlayHandler : ManagedBehaviour
{
    public void ShowMainMenuOverlay()
    {
        Singleton<OverlayMainMenuCanvas>.Instance.ShowOverlay();
    }
    public void HideMainMenuOverlay()
    {
        Singleton<OverlayMainMenuCanvas>.Instance.HideOverlay();
    }
}
