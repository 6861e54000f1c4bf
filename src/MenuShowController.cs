/*
 * Opens the main menu through NavigationManager only when the TAFileUtils store holds the
 * configured key; otherwise it does nothing.
 */
using UnityEngine;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;

public class MenuShowController : MonoBehaviour
{
    public string PlayerPrefsEntryName = "MLC_Picked_Language_AssetBundles";
    public void CheckMainMenu()
    {
        if (PersistentSingleton<TAFileUtils>.Instance.HasKey(PlayerPrefsEntryName))
        {
            NavigationManager.instance.ActivateController(MenuControllerKey.MainMenu);
        }
    }
}
