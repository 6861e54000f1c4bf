/*
 * Shows or hides a UI element by fading its CanvasGroup alpha from its current value, and never
 * deactivates the object (IsDisablingObjects is false). Enabling and Disabling reactivate the
 * owner if needed. With FadeTime 0 they jump straight to the end state. Otherwise they step alpha
 * once per frame until it reaches 1 or 0. Then they set interactable and raycast blocking, invoke
 * onComplete, and report completion to the owning AbstractUIElement. The cancel handlers jump to
 * the end state of the interrupted direction.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Managed.Behaviours;
using PRIBEVAN.Managed.UI;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class HideUIFromCurrentAlphaBehaviour : AbstractUIBehaviour, IFadeable, IEnableOverTime, IDisableOverTime
	{
		private bool _wasBlockingRaycasts;
		public float FadeTime { get; private set; }
		public override bool IsDisablingObjects => false;

		protected HideUIFromCurrentAlphaBehaviour()
		{
		}
		public HideUIFromCurrentAlphaBehaviour(AbstractUIElement behaviour, float fadeTime, CanvasGroup canvasGroup) : base(behaviour, canvasGroup)
		{
			// A negative value is clamped to 0, which selects the instant path.
			FadeTime = Mathf.Clamp(fadeTime, 0, float.MaxValue);
			// A null canvasGroup is only logged; construction still completes.
			Log.ErrorIf("UI", canvasGroup == null, "Fade transitions must have a canvasGroup, value was null!");
		}

		protected override void OnCancelledEnabling()
		{
			CanvasGroup.alpha = 1;
			CanvasGroup.interactable = true;
			// Raycast blocking goes back to the WasBlockingRaycasts value instead of being forced
			// on.
			CanvasGroup.blocksRaycasts = WasBlockingRaycasts;
		}

		protected override void OnCancelledDisabling()
		{
			CanvasGroup.alpha = 0;
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;
		}

		public IEnumerator Enabling(Action onComplete)
		{
			CanvasGroup canvasGroup = CanvasGroup;

			// The owner is activated even when fading out, so an inactive object still shows the
			// fade and ends active at alpha 0.
			if (Owner.activeSelf == false) Owner.SetActive(true);

			// The instant path sets alpha directly and completes at once.
			if (FadeTime == 0)
			{
				canvasGroup.alpha = 1;
				canvasGroup.interactable = true;
				canvasGroup.blocksRaycasts = WasBlockingRaycasts;
				onComplete?.Invoke();
				((AbstractUIElement)Behaviour).OnEnabledCompleted();
				yield break;
			}

			while (canvasGroup.alpha < 1)
			{
				// FadeTime acts as a rate in alpha per second. For example, FadeTime 2 at about 60
				// fps adds about 0.033 a frame, so 0 to 1 takes about half a second.
				float delta = FadeTime * Time.smoothDeltaTime;
				
				canvasGroup.alpha = canvasGroup.alpha.IncrementUntil(delta, 1);
				yield return null;
			}

			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = WasBlockingRaycasts;
			onComplete?.Invoke();
			((AbstractUIElement)Behaviour).OnEnabledCompleted();
		}

		public IEnumerator Disabling(Action onComplete)
		{
			CanvasGroup canvasGroup = CanvasGroup;

			if (Owner.activeSelf == false) Owner.SetActive(true);

			if (FadeTime == 0)
			{
				canvasGroup.alpha = 0;
				canvasGroup.interactable = false;
				canvasGroup.blocksRaycasts = false;
				onComplete?.Invoke();
				((AbstractUIElement)Behaviour).OnDisabledCompleted();
				yield break;
			}

			// The loop starts from the current alpha, so a half-faded element only fades the
			// remaining half.
			while (canvasGroup.alpha > 0)
			{
				float delta = FadeTime * Time.smoothDeltaTime;
				canvasGroup.alpha = canvasGroup.alpha.DecrementUntil(delta, 0);
				yield return null;
			}

			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
			onComplete?.Invoke();
			((AbstractUIElement)Behaviour).OnDisabledCompleted();
		}
	}
}
