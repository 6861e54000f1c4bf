/*
 * Hides its own game object on Awake unless controller input is selected.
 */
using UnityEngine;

public class DisableAssetOnMouse : MonoBehaviour
{
    void Awake()
    {
        if (!ControllerSelector.instance.useController)
        {
            gameObject.SetActive(false);
        }
    }
}
