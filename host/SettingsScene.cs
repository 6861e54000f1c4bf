using Lantaro.MyChild;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public partial class GameHost
	{
		/// <summary>
		/// The settings menu of the boot scene, a menu of the manager's worked by press and by pad:
		/// the music and effect sliders that set the volumes, the language row (browses the
		/// languages), the input device row (left the mouse, right the pad), confirm (keeps the
		/// volumes and the language) and exit (puts back the language kept on opening, and waits
		/// for it to load), both back to the main menu. The main menu's settings button opens it
		/// with the pad on the device row (SettingsController.ActivateControllerMenu); the pad
		/// also reaches it by MenuControllerKey.Settings.
		/// </summary>
		Menu BuildSettings(MenuManager manager, Menu main)
		{
			var go = new GameObject("SettingsMenu");
			go.SetActive(false);
			var menu = go.AddComponent<Menu>();
			Hide(go.AddComponent<CanvasGroup>());
			UnityEngine.Events.UnityAction backToMain = () => manager.OpenMenu(main.Name);
			var audio = go.AddComponent<OptionsAudioHookup>();
			var language = go.AddComponent<OptionsLanguageHandler>();
			var settings = go.AddComponent<SettingsController>();
			audio._musicSlider = Child<SliderExtended>(go, "MusicSlider");
			audio._sfxSlider = Child<SliderExtended>(go, "SFXSlider");
			audio._musicSlider.onValueChanged.AddListener(audio.SetMusicAudio);
			audio._sfxSlider.onValueChanged.AddListener(audio.SetSFXAudio);
			Set(settings, "_musicSlider", audio._musicSlider);
			Set(settings, "_vfxSlider", audio._sfxSlider);
			Set(settings, "_languageOption", Child<RectTransform>(go, "LanguageOption"));
			Set(settings, "_controllerOption", Child<RectTransform>(go, "ControllerOption"));
			var languages = Child<NextPreviousDropdown>(go, "LanguageDropdown");
			languages.dropdown = languages.gameObject.AddComponent<Dropdown>();
			languages.dropdown.onValueChanged.AddListener(i => LocalisationService.Instance.ChangeLanguagePrebuilt(languages.dropdown.options[i].text));
			Set(settings, "_leftLanguageButton", SettingsButton(go, "SettingsLanguageLeftButton", languages.PreviousDropdownOption));
			Set(settings, "_rightLanguageButton", SettingsButton(go, "SettingsLanguageRightButton", languages.NextDropdownOption));
			Set(settings, "_leftControllerButton", SettingsButton(go, "SettingsControllerLeftButton", () => ControllerSelector.instance.useController = false));
			Set(settings, "_rightControllerButton", SettingsButton(go, "SettingsControllerRightButton", () => ControllerSelector.instance.useController = true));
			var selection = go.AddComponent<LanguageSelection>();
			selection._confirmButton = SettingsButton(go, "SettingsConfirmButton", audio.SaveVolume);
			selection._confirmButton.onClick.AddListener(selection.ConfirmLanguage);
			selection._confirmButton.onClick.AddListener(backToMain);
			selection._downloadButton = SettingsButton(go, "SettingsDownloadLanguageButton", selection.DownloadLanguage);
			selection._buttonGlow = new GameObject("SettingsConfirmGlow");
			selection._buttonGlow.transform.SetParent(go.transform);
			Set(selection, "_languageHandler", language);
			Set(settings, "_confirmButton", selection._confirmButton);
			var reset = go.AddComponent<ResetLanguageAndWaitForCompletion>();
			Set(reset, "_languageHandlerToReset", language);
			var exit = SettingsButton(go, "SettingsExitButton", reset.ResetAndWait);
			exit.onClick.AddListener(backToMain);
			Set(settings, "_exitButton", exit);
			Set(settings, "_pointer", Child<Image>(go, "SettingsPointer"));
			var onActivate = new UnityEngine.Events.UnityEvent();
			onActivate.AddListener(language.StoreCurrentLanguage);
			onActivate.AddListener(() =>
			{
				languages.dropdown.ClearOptions();
				foreach (var rule in GameRules<FrameworkRules>.Get<ILocalisationLanguage>()) languages.dropdown.options.Add(new Dropdown.OptionData(rule.Name));
				languages.dropdown.SetValueWithoutNotify(languages.dropdown.options.FindIndex(o => o.text == LocalisationService.Instance.Language));
			});
			Set(settings, "_onActivate", onActivate);
			// The click fills the rows itself, as _onActivate runs only in pad mode.
			MenuButton(main.gameObject, "SettingsButton", () => manager.OpenMenu(menu.Name), onActivate.Invoke, settings.ActivateControllerMenu);
			go.SetActive(true);

			var navigation = new GameObject("NavigationManager").AddComponent<NavigationManager>();
			Set(navigation, "_menuControllers", new System.Collections.Generic.List<NavigationManager.MenuControllerList>
			{
				new NavigationManager.MenuControllerList { key = MenuControllerKey.Settings, menuController = settings }
			});
			return menu;
		}

		static Button SettingsButton(GameObject parent, string name, UnityEngine.Events.UnityAction action)
		{
			var button = Child<Button>(parent, name);
			button.onClick.AddListener(action);
			return button;
		}
	}
}
