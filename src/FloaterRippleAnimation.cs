/*
 * Exposes one parameterless method that forwards to the fishing controller's water splash effect.
 */
using UnityEngine;

public class FloaterRippleAnimation : MonoBehaviour
{

    [SerializeField] private FishingActivityController _fishingActivityController;
    
    public void PlayRippleAnimation()
    {
        _fishingActivityController.PlayWaterSplashAnimation();
    }
}
