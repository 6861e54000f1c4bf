/*
 * Drives the menus with "!pad" actions after a new game has ended its day and gone back to the
 * menu with the controller button. A button counts as highlighted when its "Glow" object exists,
 * and a menu counts as shown at alpha 1. The path moves between Continue and NewGame, opens the
 * erase prompt and leaves it back to the main menu, reaches the child menu and loads Main. It ends
 * on day 1 with the controller icon shown and the mouse icon absent.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menus of the start driven through Rewired's player 0.</summary>
    [Collection("Engine")]
    public class ControllerInputTests : Gameplay
    {
        [Fact]
        public void APadUserMovesThroughTheMainMenuAndTheErasePromptAndStartsAGame()
        {
            var host = NewGame();
            host.Enter("!press EndDayButton");
            host.Enter("!press BackToMenuButton");
            host.Enter("!press MenuControllerButton");
            static bool Glows(string button) => GameObject.Find(button + "Glow") != null;
            static bool Shown(string menu) => GameObject.Find(menu).GetComponent<CanvasGroup>().alpha == 1;
            void Choose(string action) => host.Enter("!pad " + action);

            Choose("DownButton");
            Assert.Equal((true, false), (Glows("ContinueButton"), Glows("NewGameButton")));
            Choose("UpButton");
            Choose("Enter");
            Assert.True(Shown("EraseMenu"));
            Choose("RightNavigation");
            Assert.False(Glows("EraseConfirmButton"));
            Choose("Enter");
            Assert.True(Shown("MainMenu") && Glows("NewGameButton"));

            Choose("Enter");
            Choose("Enter");
            Assert.True(Shown("ChildMenu"));
            // Clearing Output first means the Contains check below sees only what the final Enter
            // logged.
            Output.GetStringBuilder().Clear();
            Choose("Enter");
            Assert.Contains("scene loaded: Main", Output.ToString());
            // Intro holds the lines that play through the opening once Main has loaded.
            foreach (var line in Intro) host.Enter(line);
            Assert.Equal(1, PRIBEVAN.GameTimeService.Instance.Day);
            Assert.Equal((true, false), (GameObject.Find("ControllerIcon") != null, GameObject.Find("MouseIcon") != null));
        }
    }
}
