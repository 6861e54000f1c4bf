using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.ControllerInputTests;

namespace Game.Tests
{
    /// <summary>The gamepad menus handed from one to another by the NavigationManager.</summary>
    [Collection("Engine")]
    public class MenuTests
    {
        static MainMenuButtonController Item(GameObject parent, string name, List<string> clicked)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            var glow = new GameObject(name + "Glow");
            glow.transform.SetParent(go.transform);
            glow.SetActive(false);
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(() => clicked.Add(name));
            var item = go.AddComponent<MainMenuButtonController>();
            Set(item, "_glowEffect", glow);
            Set(item, "_menuButton", button);
            return item;
        }

        [Fact]
        public void TheNewGamePromptMovesToNoAndHandsThePadBackToTheMainMenu()
        {
            EngineLoop.Reset();
            new GameObject("Selector").AddComponent<ControllerSelector>().useController = true;
            var clicked = new List<string>();

            var prompt = new GameObject("NewGamePrompt");
            var yes = Item(prompt, "Yes", clicked);
            var no = Item(prompt, "No", clicked);
            var newGame = prompt.AddComponent<NewGameController>();
            Set(newGame, "_buttons", new List<MainMenuButtonController> { yes, no });

            var main = new GameObject("MainMenu");
            var start = Item(main, "Start", clicked);
            var mainMenu = main.AddComponent<MainMenuController>();
            Set(mainMenu, "_mainMenuButtons", new List<MainMenuButtonController> { start });

            var navigation = new GameObject("NavigationManager").AddComponent<NavigationManager>();
            Set(navigation, "_menuControllers", new List<NavigationManager.MenuControllerList>
            {
                new NavigationManager.MenuControllerList { key = MenuControllerKey.MainMenu, menuController = mainMenu },
                new NavigationManager.MenuControllerList { key = MenuControllerKey.NewGame, menuController = newGame }
            });
            EngineLoop.Step();

            navigation.ActivateController(MenuControllerKey.NewGame);
            EngineLoop.Step();
            Assert.True(yes.transform.GetChild(0).gameObject.activeSelf);

            Press("RightButton");
            Assert.False(yes.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(no.transform.GetChild(0).gameObject.activeSelf);

            Press("Enter");
            Assert.Equal(new[] { "No" }, clicked);
            Assert.True(start.transform.GetChild(0).gameObject.activeSelf);

            EngineLoop.Step();
            Press("Enter");
            Assert.Equal(new[] { "No", "Start" }, clicked);
        }
    }
}
