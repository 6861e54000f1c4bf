using System.Linq;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	public partial class GameHost
	{
		/// <summary>
		/// The pad in the boot scene's menus: the navigation manager's menu controllers by key (the
		/// main menu's buttons top to bottom, the erase prompt a new game shows over an autosave,
		/// the child choice, the chapters, the first-boot panel and the settings), the device switch
		/// ("MenuControllerButton") whose change to the pad hands it to the main menu, and the
		/// menus a press opens taking the pad after.
		/// </summary>
		static void BuildMenuPad(BootSequence boot, MenuManager manager)
		{
			Transform Menu(string name) => manager.transform.Find(name);
			// A menu takes the pad once the frame's updates are done, so the press that opened it is
			// not read by it again.
			UnityAction Activate(MenuControllerKey key)
			{
				var activate = manager.gameObject.AddComponent<ActivateMenuController>();
				Set(activate, "_menuToActivate", key);
				return () => activate.Invoke(nameof(activate.ActivateMenu), 0);
			}
			MainMenuButtonController Item(string menu, string button) => Menu(menu).Find(button).GetComponent<MainMenuButtonController>();

			var prompt = Menu("EraseMenu").GetComponent<EraseGameController>();
			var main = Menu("MainMenu");
			var mainPad = main.gameObject.AddComponent<MainMenuController>();
			Set(mainPad, "_mainMenuButtons", main.GetComponentsInChildren<MainMenuButtonController>(true).ToList());

			var navigation = Object.FindObjectOfType<NavigationManager>();
			Set(navigation, "_menuControllers", new (MenuControllerKey Key, MenuController Controller)[]
			{
				(MenuControllerKey.MainMenu, mainPad), (MenuControllerKey.NewGame, prompt),
				(MenuControllerKey.SelectKid, Menu("ChildMenu").GetComponent<SelectKidController>()),
				(MenuControllerKey.SelectChapter, Menu("ChapterMenu").GetComponent<SelectChapterController>()),
				(MenuControllerKey.FirstBoot, boot.GetComponentInChildren<FirstBootController>(true)),
				(MenuControllerKey.Settings, Object.FindObjectOfType<SettingsController>(true))
			}.Select(pair => new NavigationManager.MenuControllerList { key = pair.Key, menuController = pair.Controller }).ToList());

			var autosave = main.GetComponent<HasAutoSaveEvent>();
			autosave.OnHasAutosave.AddListener(Activate(MenuControllerKey.NewGame));
			autosave.OnDontHaveAutosave.AddListener(Activate(MenuControllerKey.SelectKid));
			Item("EraseMenu", "EraseConfirmButton").GetComponent<Button>().onClick.AddListener(Activate(MenuControllerKey.SelectKid));
			Item("EraseMenu", "EraseCancelButton").GetComponent<Button>().onClick.AddListener(Activate(MenuControllerKey.MainMenu));
			Item("MainMenu", "ChaptersButton").GetComponent<Button>().onClick.AddListener(Activate(MenuControllerKey.SelectChapter));

			var device = new GameObject("MenuControllerManager");
			device.SetActive(false);
			device.transform.SetParent(manager.transform.parent);
			var switcher = device.AddComponent<ControllerManager>();
			Set(switcher, "_onControllerActive", Event(Activate(MenuControllerKey.MainMenu)));
			Set(switcher, "_onMouseActive", new UnityEvent());
			Set(switcher, "_mouseImage", new GameObject("MenuMouseIcon"));
			Set(switcher, "_controllerImage", new GameObject("MenuControllerIcon"));
			device.SetActive(true);
			MenuButton(device, "MenuControllerButton", switcher.CheckController, switcher.ChangeController);
		}
	}
}
