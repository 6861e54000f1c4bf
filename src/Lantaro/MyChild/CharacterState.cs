/*
 * Base for each mood state of the child's state machine. It links the state to its
 * CharacterEvaluator and finds the owning Character lazily in its parents. Entering shows the
 * state's GameObject and sets its global property to true. Exiting hides the object and sets the
 * property to false without notifying listeners.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Lantaro.MyChild
{
	public abstract class CharacterState : CharacterState<CharacterMode>
	{
		[SerializeField] private CharacterEvaluator _evaluator;
		[SerializeField] private Lantaro.MyChild.Character _stateMachine;
		
		public CharacterEvaluator Evaluator
		{
			get { return _evaluator; }
		}
		
		/// <summary>
		/// Uses the serialized reference when set; otherwise it searches the parents once and
		/// caches the result, which PreGameReset clears.
		/// </summary>
		protected Lantaro.MyChild.Character CharacterStateMachine
		{
			get
			{
				if (_stateMachine != null) return _stateMachine;
				_stateMachine = gameObject.GetComponentInParent<Lantaro.MyChild.Character>();
				return _stateMachine;
			}
		}
		
		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnReset()
		{
			_stateMachine = gameObject.GetComponentInParent<Lantaro.MyChild.Character>();
		}
		
		public override void PreGameReset()
		{
			base.PreGameReset();
			_stateMachine = null;
		}

		/// <summary>
		/// Activates this state's object and sets its property to true. The base call is
		/// base.Entered.
		/// </summary>
		public override void Entered()
		{
			base.Entered();
			gameObject.SetActive(true);
			GlobalProperties.Set(PropertyName, true);
		}

		public override void Exited()
		{
			base.Exited();
			gameObject.SetActive(false);
			GlobalProperties.Set(PropertyName, $"CharacterState/{PropertyName}", false, notify: false);
		}
	}
}
