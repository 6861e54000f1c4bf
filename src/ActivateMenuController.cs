/*
 * Hands the inspector-chosen menu key to the NavigationManager singleton, for wiring to UI events.
 */
using UnityEngine;

public class ActivateMenuController : MonoBehaviour
{
    [SerializeField] private MenuControllerKey _menuToActivate;
    public void ActivateMenu()
    {
        NavigationManager.instance.ActivateController(_menuToActivate);
    }
}
