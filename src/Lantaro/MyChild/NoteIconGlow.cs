/*
 * Plays one glow pulse on a canvas group: it fades in to full over 0.85, calls the caller's
 * callback at the peak, then fades out over 0.85. The coroutine is hosted on GameManager.Instance,
 * so the pulse does not depend on this object's active state. A new PulseGlow call while the pulse
 * is still marked as transitioning stops the earlier coroutine first, so that pulse's callback
 * will not run if it has not run yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class NoteIconGlow : ManagedBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private bool _isTransitioning;
        private Action _callback;
        private Coroutine _pulseRoutine;
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        /// <summary>
        /// Fills in the canvas group from this same object when it is not assigned.
        /// </summary>
        protected override void OnReset()
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
        }

        public void PulseGlow(Action onMaxGlow)
        {
            if (_isTransitioning)
            {
                if (_pulseRoutine != null)
                {
                    GameManager.Instance.StopCoroutine(_pulseRoutine);
                }
                _isTransitioning = false;
                _callback = null;
            }
            _callback = onMaxGlow;
            _pulseRoutine = GameManager.Instance.StartCoroutine(PulseEffect());
        }

        private IEnumerator PulseEffect()
        {
            _isTransitioning = true;
            // Blocks raycasts during the pulse so clicks do not reach whatever lies under the
            // glow.
            _canvasGroup.blocksRaycasts = true;
            yield return _canvasGroup.FadeTo(1f, 0.85f);

            if (_callback != null)
            {
                _callback.Invoke();
            }           
            
            yield return _canvasGroup.FadeTo(0f, 0.85f); 
            _canvasGroup.blocksRaycasts = false;
        }
    }
}
