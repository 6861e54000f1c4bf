/*
 * Scene-level panel inside a CanvasPanel, which enables one child and disables the rest by name.
 * It finds its parent CanvasPanel on awake or reset and registers itself with Game. SetEnabled
 * shows or hides it through its CanvasGroup's alpha, interactable and raycast flags, then fires
 * OnEnabled or OnDisabled.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	[RequireComponent(typeof(RectTransform))]
	public class MultiScenePanel : AbstractPanel
	{
		private CanvasPanel _parentCanvas;
		public CanvasPanel ParentCanvas => _parentCanvas;

		public UnityEvent OnEnabled;
		public UnityEvent OnDisabled;

		/// <summary>
		/// Lets the first SetEnabled call apply even when the value matches the default false of
		/// _currentEnabledValue.
		/// </summary>
		private bool _hasSetInitialState;
		private bool _currentEnabledValue;

		protected override void OnAwake()
		{	
			base.OnAwake();
			Initialise();
		}

		protected override void OnReset()
		{
			Initialise();
		}

		protected override void Initialise()
		{
			base.Initialise();
			
			// The parent is looked up only while unset, so repeated Initialise calls keep the
			// first CanvasPanel found.
			if (_parentCanvas == null)
			{
				_parentCanvas = GetComponentInParent<CanvasPanel>();
			}
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			
			Game.Register(this);
		}

		public override void SetEnabled(bool value)
		{
			if (IsInvoking())
			{
				// Pending Invoke calls on this behaviour are cancelled on every call, even when
				// the state does not change.
				CancelInvoke();
			}

			// A repeated value returns early, so the UnityEvents fire only on a real change.
			if (value == _currentEnabledValue && _hasSetInitialState)
			{
				return;
			}
			
			_hasSetInitialState = true;
			_currentEnabledValue = value;
			
			if (value)
			{
				ApplyEnabled();
			}
			else
			{
				ApplyDisabled();
			}
		}

		private void ApplyEnabled()
		{
			CanvasGroup.alpha = 1;
			CanvasGroup.interactable = true;
			CanvasGroup.blocksRaycasts = true;

			if (OnEnabled != null)
			{
				OnEnabled.Invoke();
			}
		}

		private void ApplyDisabled()
		{
			CanvasGroup.alpha = 0;
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;

			if (OnDisabled != null)
			{
				OnDisabled.Invoke();
			}
		}
	}
}
