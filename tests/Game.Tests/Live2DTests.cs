using System;
using System.IO;
using Lantaro.MyChild;
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The child's Live2D model as the game loads and drives it: its model file, motions and parameters.</summary>
    [Collection("Engine")]
    public class Live2DTests : IDisposable
    {
        readonly string _dataDir = Path.Combine(Path.GetTempPath(), "live2d-" + Guid.NewGuid().ToString("N"));
        readonly GameObject _services;
        readonly LAppModelProxy _proxy;
        readonly Live2DController _controller;

        public Live2DTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
            EngineLoop.Reset();
            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
            GlobalProperties.Set("ChosenCharacter", "Klaus");
            _services = new GameObject("services", typeof(ServiceManager), typeof(PRIBEVAN.Game), typeof(SceneService),
                typeof(GameEventService), typeof(SimpleResourceHandler), typeof(Live2DManager));
            _proxy = new GameObject("Live2D").AddComponent<LAppModelProxy>();
            _controller = _proxy.gameObject.AddComponent<Live2DController>();
            EngineLoop.Step();
            _services.Broadcast<GameLoaded>();
        }

        /// <summary>Closes the session as the game does, so its listeners and loaded textures go.</summary>
        public void Dispose()
        {
            _services.GetComponent<SimpleResourceHandler>().UnloadAllReferences();
            PRIBEVAN.Game.Instance.CloseGameSession();
            EngineLoop.RunUntilIdle();
            GlobalProperties.Instance.DeregisterAll();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        [Fact]
        public void AMotionPlaysWhileTheChildIsShownAndEndsAfterItsTime()
        {
            Assert.True(_controller.IsLive2DSetup());
            _controller.SetModelMotion("Happy");
            Assert.True(Live2DController.AreMotionsQueued);

            EngineLoop.RunFrames(90);
            Assert.True(Live2DController.AreMotionsQueued);
            _proxy.SetVisible(true);
            EngineLoop.RunFrames(90);
            Assert.False(Live2DController.AreMotionsQueued);
        }

        [Fact]
        public void APoseAndAHairstyleSwitchTheModelFileAndItsParameters()
        {
            var model = _proxy.GetModel();
            Assert.Equal("Live2D/Klaus/Klaus.moc", model.ModelFile);

            _proxy.ChangePose(CharacterPose.Studying);
            _proxy.ChangeHairstyle(CharacterHairstyle.Variety4);

            Assert.Equal("Live2D/Klaus/Klaus_Study.moc", model.ModelFile);
            Assert.Equal(1f, model.Params["PARAM_HAIR04"]);
            Assert.Equal(0f, model.Params["PARAM_HAIR03"]);
            Assert.False(model.HairPhysics);
        }
    }
}
