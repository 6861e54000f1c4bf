/*
 * A coroutine that moves a CanvasGroup's alpha linearly toward a target, with optional completion
 * callback and external abort.
 */
using System;
using System.Collections;
using UnityEngine;

public static class CanvasGroupExtensions
{
    public static IEnumerator FadeTo(this CanvasGroup group, float targetAlpha, float overTime,Action onComplete = null, Async.ControlToken externalControl = null)
    {
        float difference = targetAlpha - group.alpha;
        // Speed is alpha per second; for example, going from 0.2 to 1 over 2 seconds moves at 0.4
        // per second.
        float speed = difference / overTime;

        bool isFadingUp = difference > 0;

        bool isFading = true;

        while (isFading)
        {
            if (externalControl!=null && externalControl.Abort)
            {
                // Aborting leaves alpha mid-fade and skips onComplete.
                yield break;
            }

            // The check runs before each step, so the loop ends one frame after passing the
            // target. Any overshoot is removed by the final assignment.
            if (isFadingUp)
            {
                isFading = group.alpha < targetAlpha;
            }
            else
            {
                isFading = group.alpha > targetAlpha;
            }
            
            float changeAmount = speed * Time.deltaTime;
            
            group.alpha +=  changeAmount;
            yield return null;
        }

        // Snaps to the exact target before invoking the callback.
        group.alpha = targetAlpha;
        if (onComplete != null)
        {
            onComplete.Invoke();
        }
    }
}
