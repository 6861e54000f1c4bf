/*
 * Enables or disables a panel by testing one global property against a serialized operator and
 * value. Setup waits one frame through a GameManager coroutine, and base.OnGameLoaded runs inside
 * that delay. An unknown property is logged and nothing is registered. Otherwise the panel listens
 * to the property and evaluates straight away. Each change calls GlobalProperties.Evaluate with
 * the stored condition.
 */
using Lantaro.MyChild.Model;
using PRIBEVAN;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class ConditionalPanel : AbstractNamedPanel
	{
		[Space]
		[MenuMethod("Refresh"), GlobalProperty]
		[SerializeField] private string _propertyName;
		[SerializeField] private ConditionalOperator _condition;
		[SerializeField] private GamePropertyConditionalValue _is;
		private GamePropertyCondition _conditional;

		protected override void OnGameLoaded()
		{
			GameManager.Instance.StartCoroutine(DelayedOnGameLoaded());
		}

		private IEnumerator DelayedOnGameLoaded()
		{
			yield return null; 
			base.OnGameLoaded();
			if (GlobalProperties.Contains(_propertyName) == false)
			{
				Log.Error("Panel", $"ConditionalPanel {Name} has invalid property {_propertyName}");
				yield break;
			}

			// With ConditionalOperator.None no condition is built, and _conditional stays null
			// when passed to Evaluate.
			if (_condition != ConditionalOperator.None)
			{
				_conditional = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, _is);
			}
			
			GlobalProperties.Register(_propertyName, PropertyChanged);
			// Evaluates the current value once so the panel state is right before the first
			// change.
			PropertyChanged(GlobalProperties.Instance[_propertyName]);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Property listeners are plain delegates, so a destroyed panel is taken off its property.
			GlobalProperties.Deregister(_propertyName, PropertyChanged);
		}

		private void PropertyChanged(GameProperty property)
		{
			ConditionsUpdated();
		}

		private void ConditionsUpdated()
		{
			if (GlobalProperties.Evaluate(_propertyName, _conditional))
			{
				Enable();
			}
			else
			{
				Disable();
			}
		}
	}
}
