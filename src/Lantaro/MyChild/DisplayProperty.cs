/*
 * Shows an integer global property as text in the given number format, and updates the text
 * whenever the property changes. The subscription starts at OnStart if the game had already
 * finished loading, or otherwise when OnGameLoaded runs.
 */
using PRIBEVAN;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class DisplayProperty : ManagedBehaviour
	{
		[GlobalPropertyAttribute]
		[SerializeField]
		private string _buttonStatePropertyName;
		[SerializeField]
		private string _displayFormat;

		public TextMeshProUGUI textField;

		private int _value;

		protected override void OnStart()
		{
			base.OnStart();
			if (ServiceManager.Instance.FinishedPulse)
			{
				OnGameLoadedInternal();
			}
		}

		private void OnGameLoadedInternal()
		{
			GlobalProperties.Register(_buttonStatePropertyName, UpdateValue);
			// Reads the current value once, so the text is right before any change arrives.
			UpdateValue(GlobalProperties.Instance[_buttonStatePropertyName]);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			OnGameLoadedInternal();
		}

		private void UpdateValue(GameProperty Property)
		{
			if(textField == null)
			{
				return;
			}
			try
			{
				_value = Property.Get<int>();
			}
			catch (System.Exception)
			{
				Log.Warn("Caught exception when trying to get value for " + _buttonStatePropertyName);
			}
			// If reading fails, _value keeps its last good number (0 at first), and that number is
			// shown.
			textField.text = _value.ToString(_displayFormat);
		}

	}
}
