/*
 * Keeps the first instance as a static singleton. With controller input, CheckShop raises _onShop
 * for any of four place names and _notShop for every other name.
 */
using UnityEngine;
using UnityEngine.Events;

public class GoBackFromShop : MonoBehaviour
{
    public static GoBackFromShop instance;

    [SerializeField]
    private UnityEvent _onShop;
    [SerializeField]
    private UnityEvent _notShop;

    private void Awake()
    {
        // Later instances leave the first one registered.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CheckShop(string place)
    {
        if (!ControllerSelector.instance.useController)
            return;

        // The match is exact and case-sensitive; for example, "Lake" raises _onShop and "lake"
        // raises _notShop.
        if (place == "OutsideStore" || place == "SchoolYard" || place == "Lake" || place == "Forest")
        {
            _onShop?.Invoke();
        }
        else
        {
            _notShop?.Invoke();
        }
    }
}
