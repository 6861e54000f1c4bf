/*
 * Sets this object's local scale to the landscape scale once, when it starts.
 */
using UnityEngine;

public class DeviceContentScaler : MonoBehaviour
{
    public Vector3 LandscapeScale;
    public Vector3 MobileScale;
    private void Start()
    {
        gameObject.transform.localScale = LandscapeScale;
    }
}
