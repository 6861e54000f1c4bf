using System.Collections.Generic;
using System.Linq;
using Fabric;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sound events sent to the audio middleware, and the volumes kept.</summary>
    [Collection("Engine")]
    public class AudioTests
    {
        public AudioTests() { EngineLoop.Reset(); }

        static KeyValuePair<string, EventAction> Posted(string eventName, EventAction action) => new(eventName, action);

        [Fact]
        public void AButtonPressSendsItsSoundEvent()
        {
            var go = new GameObject("Continue");
            var button = go.AddComponent<Button>();
            go.AddComponent<AutomaticButtonAudioHookup>();
            EngineLoop.RunFrames(1);

            button.onClick.Invoke();
            Assert.Equal(Posted("SFX/ButtonClick", EventAction.PlaySound), EventManager.Instance.Posted.Last());
        }
    }
}
