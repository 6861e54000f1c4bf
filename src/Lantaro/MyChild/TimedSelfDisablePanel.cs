using PRIBEVAN;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild
{
	/// <summary>
	/// Panel that disables itself a set time after it finishes enabling. A new enable restarts the
	/// timer, and starting to disable stops any pending timer.
	/// </summary>
	public class TimedSelfDisablePanel : BasicPanel
	{
		/// <summary>
		/// Seconds to wait after enabling completes. It is measured by WaitForSeconds, so it scales
		/// with Time.timeScale.
		/// </summary>
		[SerializeField] private float _delayBeforeDisable = 2.5f;
		private Coroutine _disableCoroutine;
		
		protected override void OnStart()
		{
			base.OnStart();
		}

		public override void OnEnabledCompleted()
		{
			base.OnEnabledCompleted();
			StartSelfDisableCoroutine();
		}

		private void StartSelfDisableCoroutine()
		{
			// A timer still running is stopped and replaced, so the full delay starts again from
			// this enable.
			if (_disableCoroutine != null)
			{
				Log.Warn("Panel", $"TimeSelfDisablePanel {name} already has coroutine going for ");
				StopCoroutine(_disableCoroutine);
			}

			_disableCoroutine = StartCoroutine(DisableAfterDelay());
		}
		
		private void DisableCoroutineEarly()
		{
			if (_disableCoroutine != null)
			{
				StopCoroutine(_disableCoroutine);
				_disableCoroutine = null;
			}
		}

		protected override void OnDisabling()
		{
			base.OnDisabling();
			DisableCoroutineEarly();
		}

		private IEnumerator DisableAfterDelay()
		{
			// With the default 2.5, the panel disables itself 2.5 scaled seconds after
			// OnEnabledCompleted.
			yield return new WaitForSeconds(_delayBeforeDisable);
			Disable();
			_disableCoroutine = null;
		}
	}
}
