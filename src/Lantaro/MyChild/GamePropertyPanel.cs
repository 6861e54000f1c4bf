/*
 * Panel whose visibility follows one bool global property: true enables it and false disables it.
 * It starts listening when the game loads.
 */
using PRIBEVAN;
using PRIBEVAN.Managed;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class GamePropertyPanel : AbstractNamedPanel
	{
		[GlobalProperty(typeof(bool))] 
		[SerializeField] string _gameProperty;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			GlobalProperties.Register(_gameProperty, OnPropertyUpdated);
		}

		private void OnPropertyUpdated(GameProperty property)
		{
			if (property.Get<bool>())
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
