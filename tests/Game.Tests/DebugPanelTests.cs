using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The debug options panel over the game's SROptions, as the host's option lines use it.</summary>
    [Collection("Engine")]
    public class DebugPanelTests : IDisposable
    {
        readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        readonly string _dataDir = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter _output = new StringWriter();
        readonly GameHost _host;

        public DebugPanelTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
            _host = new GameHost(_output);
            _host.Boot();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        [Fact]
        public void TheOptionsAreListedAndOneRunsByName()
        {
            _host.Enter("!options");
            Assert.Contains("Localisation/CleanCacheOnNextBoot()", _output.ToString());
            Assert.Contains("Gameplay/SwitchNavigation()", _output.ToString());

            _host.Enter("!option CleanCacheOnNextBoot");
            Assert.Equal(1, PlayerPrefs.GetInt("MCL_CLEAN_CACHE_BOOT"));
        }

        [Fact]
        public void OpeningTheConsoleFromThePanelTogglesItAndHidesThePanel()
        {
            var console = GameObject.Find("GConsoleInput");
            SRDebug.Instance.ShowDebugPanel();

            _host.Enter("!option OpenGConsole");

            Assert.False(console.activeSelf);
            Assert.False(SRDebug.Instance.IsDebugPanelVisible);
        }

        [Fact]
        public void AValueOfTheWrongKindIsRefusedAndTheOptionKeepsItsValue()
        {
            _host.Enter("!option NewDay 4");
            _host.Enter("!option NewDay four");
            _host.Enter("!option NewDay");

            Assert.EndsWith(string.Join(Environment.NewLine, "4", "not a Int32: four", "4", ""), _output.ToString());
        }
    }
}
