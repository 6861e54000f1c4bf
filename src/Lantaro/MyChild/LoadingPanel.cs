/*
 * Panel that forces its CanvasGroup fully visible on awake and logs an error-level message each
 * time it starts enabling or disabling.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class LoadingPanel : AbstractPanel
	{
		public RectTransform objectToRotate;
		private Coroutine _coroutine;

		protected override void OnAwake()
		{
			// Needs a CanvasGroup on the same object. Alpha is set before base.OnAwake runs.
			GetComponent<CanvasGroup>().alpha = 1;
			
			base.OnAwake();
		}

		protected override void OnDisabling()
		{
			base.OnDisabling();
			Log.Error("Disabling Loading panel");
		}

		protected override void OnEnabling()
		{
			base.OnEnabled();
			Log.Error("Enabling Loading panel");
		}
	}
}
