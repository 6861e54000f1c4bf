/*
 * Cycles the game language through the localisation keys in FrameworkRules and shows the flag of
 * the language in use. The key list is read once, at first use, and its order sets the wheel
 * order. Previous and Next compute a wrapped index and ask LocalisationService to switch. Then the
 * current language is read back from the service, not assumed, and the flag image is reloaded from
 * Resources. For example, with 3 keys, Previous from index 0 gives 2, and Next from index 2 gives
 * (2+1)%3 = 0.
 */
using PRIBEVAN;
using System.Collections.Generic;
using PRIBEVAN.Localisation;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
	public class LanguageWheel : ManagedBehaviour
	{
		private string _currentLanguageName;
		private ILocalisationLanguage _currentLanguage;
		
		private List<string> _localisationKeys;
		private List<string> localisationKeys
		{
			get
			{
				if (_localisationKeys == null)
				{
					// Copies the keys at first access. Languages added to the rules later do not
					// appear in the wheel.
					_localisationKeys = new List<string>(FrameworkRules.Instance.GetKeys<ILocalisationLanguage>());
				}
				return _localisationKeys;
			}
		}

		// change for school
		public bool ShowSchoolPackagedOnly;

		private int _currentLanguageIndex;
		private int _newLanguageIndex;

		[SerializeField] private Image _flagImage;
	
		protected override void OnStart()
		{
			base.OnStart();
			UpdateValues();
		}

		public void UpdateValues()
		{
			UpdateLocalVariables();
			UpdateFlag();
		}

		public void PreviousLanguage()
		{
			_newLanguageIndex = _currentLanguageIndex - 1;
			
			if (_newLanguageIndex < 0)
			{
				// If the current language was not found, the index is -1. Previous then gives -2
				// and wraps to the last key.
				_newLanguageIndex = localisationKeys.Count - 1;
			}
		
			ChangeLanguage();
		}

		public void NextLanguage()
		{
			_newLanguageIndex = (_currentLanguageIndex + 1) % localisationKeys.Count;
		
			ChangeLanguage();
		}

		private void ChangeLanguage()
		{
			string key = localisationKeys[_newLanguageIndex];
			LocalisationService.Instance.ChangeLanguagePrebuilt(key);
		
			// localisation loads instantly local files, but sometimes
			// takes a while to complete fully
			UpdateLocalVariables();
			UpdateFlag();
		}

		private void UpdateLocalVariables()
		{
			_currentLanguageName = LocalisationService.Instance.Language;
			
			_currentLanguageIndex = localisationKeys.IndexOf(_currentLanguageName);
			
			// On a missing language, _currentLanguage keeps its previous value, so UpdateFlag may
			// still show the old flag.
			if (_currentLanguageIndex == -1)
			{
				Log.Error("Localisation", $"LanguageSelection is unable to find language \"{_currentLanguageName}\" " +
				                                  $"in LocalisationKeys: {string.Join(",", localisationKeys)}");
				return;
			}
			
			_currentLanguage = GameRules<FrameworkRules>.Get<ILocalisationLanguage>(_currentLanguageName);
		}
	
		private void UpdateFlag()
		{
			if (_currentLanguage == null)
			{
				Log.Error("Localisation", $"Unable to update flag, ILocalisationLanguage is null for language key \"{_currentLanguageName}\"");
				return;
			}
		
			string flagSpritePath = _currentLanguage.GetFlagResourcePath();
			if (string.IsNullOrEmpty(flagSpritePath))
			{
				Log.Error("Localisation", $"Unable to change to flag for language {_currentLanguage.Name}, resource path is null or empty");
				return;
			}
		
			// The path is loaded with Resources.Load, so it must point to a Sprite under a
			// Resources folder.
			_flagImage.sprite = Resources.Load<Sprite>(flagSpritePath);
		}
	}
}
