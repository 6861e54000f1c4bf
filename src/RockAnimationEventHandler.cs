/*
 * Forwards calls to scene objects: PlayRipple fires the Ripple trigger on the animator at the
 * given list index, and OnThrowEnded passes through to the activity controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class RockAnimationEventHandler : MonoBehaviour
{
    [SerializeField]
    private List<Animator> _waterRipples;

    [SerializeField]
    private SkippingStonesActivityController _activityController;

    public void PlayRipple(int rippleIndex)
    {
        _waterRipples[rippleIndex].SetTrigger("Ripple");
    }

    public void OnThrowEnded()
    {
        _activityController.OnThrowEnded();
    }
}
