/*
 * Enlarges this object once in Awake when the screen is wider than 1.8 times its height. The
 * screen size is read only then, so later resizes are ignored.
 */
using UnityEngine;

public class OutsideBackgroundScaler : MonoBehaviour
{
    void Awake()
    {
        float width = Screen.width;
        float height = Screen.height;
        if (width > (height * 1.8f))
        {
            // Grows linearly with the aspect ratio. At the 1.8 threshold the scale is 1.02, and at
            // 2560x1080 (a ratio of about 2.37) it is about 1.33.
            float scale = 0.55f * (width / height) + 0.03f;
            transform.localScale = Vector3.one * scale;
        }
    }
}
