using System.Collections.Generic;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Gamepad menus driven through Rewired's player 0.</summary>
    [Collection("Engine")]
    public class ControllerInputTests
    {
        internal static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        internal static void Press(string action)
        {
            var player = ReInput.players.GetPlayer(0);
            player.SetButton(action, true);
            player.SetButton(action, false);
            EngineLoop.Step();
        }

        [Fact]
        public void TheMainMenuMovesItsHighlightAndClicksTheChosenButton()
        {
            EngineLoop.Reset();
            new GameObject("Selector").AddComponent<ControllerSelector>().useController = true;
            var glows = new List<GameObject>();
            var clicked = new List<int>();
            var buttons = new List<MainMenuButtonController>();
            var menuObject = new GameObject("Menu");
            for (int i = 0; i < 3; i++)
            {
                var b = new GameObject("Item" + i);
                b.transform.SetParent(menuObject.transform);
                var glow = new GameObject("Glow" + i);
                glow.SetActive(false);
                var button = b.AddComponent<Button>();
                int n = i;
                button.onClick.AddListener(() => clicked.Add(n));
                var item = b.AddComponent<MainMenuButtonController>();
                Set(item, "_glowEffect", glow);
                Set(item, "_menuButton", button);
                glows.Add(glow);
                buttons.Add(item);
            }
            var menu = menuObject.AddComponent<MainMenuController>();
            Set(menu, "_mainMenuButtons", buttons);
            EngineLoop.Step();

            menu.ActivateController();
            Assert.True(glows[0].activeSelf);
            EngineLoop.Step();
            Press("DownButton");
            Press("DownButton");
            Press("UpButton");
            Assert.False(glows[0].activeSelf);
            Assert.True(glows[1].activeSelf);

            Press("Enter");
            Assert.Equal(new[] { 1 }, clicked);
            Assert.False(glows[1].activeSelf);
            Press("Enter");
            Assert.Equal(new[] { 1 }, clicked);
        }
    }
}
