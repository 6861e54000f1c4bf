/*
 * Checks what the game posts to the Fabric audio middleware and which volumes it keeps. StartAudio
 * builds a FabricManager with two child components, Fabric_Music and Fabric_SFX, plus the
 * SoundService, then runs one frame so their start-up code has run. The options test calls
 * StartAudio twice around EngineLoop.Reset, so the only thing that carries over from the first
 * start is what SaveVolume stored. Button sounds are checked against the event manager's Posted
 * record, and the music macros through IsEventActive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fabric;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sound events sent to the audio middleware, and the volumes kept.</summary>
    [Collection("Engine")]
    public class AudioTests : SceneTest
    {
        /// <summary>
        /// Builds the name and action pair in the form Posted records, so Assert.Equal compares
        /// both the event name and its action.
        /// </summary>
        static KeyValuePair<string, EventAction> Posted(string eventName, EventAction action) => new(eventName, action);

        /// <summary>The Fabric objects of the scene with the two volume groups, and the sound service.</summary>
        static (Fabric.Component music, Fabric.Component sfx) StartAudio()
        {
            var fabric = new GameObject("FabricManager").AddComponent<FabricManager>();
            var music = new GameObject("Fabric_Music").AddComponent<Fabric.Component>();
            var sfx = new GameObject("Fabric_SFX").AddComponent<Fabric.Component>();
            music.transform.SetParent(fabric.transform);
            sfx.transform.SetParent(fabric.transform);
            new GameObject("SoundService").AddComponent<SoundService>();
            // One frame lets the new components run their start-up code before the test reads or
            // sets any volume.
            EngineLoop.RunFrames(1);
            return (music, sfx);
        }

        [Fact]
        public void AButtonPressSendsItsSoundEvent()
        {
            var go = new GameObject("Continue");
            var button = go.AddComponent<Button>();
            // The hookup attaches to the button during its first frame, so the click has to come
            // after RunFrames(1).
            go.AddComponent<AutomaticButtonAudioHookup>();
            EngineLoop.RunFrames(1);

            button.onClick.Invoke();
            Assert.Equal(Posted("SFX/ButtonClick", EventAction.PlaySound), EventManager.Instance.Posted.Last());
        }

        [Fact]
        public void AVolumeSetInTheOptionsIsKeptAfterARestart()
        {
            var (music, sfx) = StartAudio();
            var go = new GameObject("Options");
            // The object stays inactive while both sliders are assigned, so the hookup's
            // enable-time code sees them once SetActive(true) runs. With no saved volume, the
            // music slider starts at 1.
            go.SetActive(false);
            var options = go.AddComponent<OptionsAudioHookup>();
            options._musicSlider = go.AddComponent<SliderExtended>();
            options._sfxSlider = new GameObject("SFX").AddComponent<SliderExtended>();
            go.SetActive(true);
            EngineLoop.RunFrames(1);
            Assert.Equal(1f, options._musicSlider.value);

            // The music volume reaches the music component straight away, before anything is
            // saved.
            options.SetMusicAudio(0.3f);
            options.SetSFXAudio(0.6f);
            Assert.Equal(0.3f, music.Volume);
            options.SaveVolume();

            // After the reset, the new components start at volume 1; the stored values 0.3 and 0.6
            // come back only when LoadVolumePreferences runs.
            EngineLoop.Reset();
            (music, sfx) = StartAudio();
            Assert.Equal(1f, music.Volume);
            Singleton<SoundService>.Instance.LoadVolumePreferences();
            Assert.Equal(0.3f, music.Volume);
            Assert.Equal(0.6f, sfx.Volume);
        }

        [Fact]
        public void MusicMacrosPlayOneMusicAtATimeFadeItDownAndUpAndStopByAnyCase()
        {
            var events = EventManager.Instance;
            // Each macro takes its command split into words. Fading down makes Summer inactive and
            // fading up makes it active again.
            Macro.MultiPurpose.Play("play music Music/Summer".Split());
            Assert.True(events.IsEventActive("Music/Summer"));
            Macro.MultiPurpose.Fade("fade down music".Split());
            Assert.False(events.IsEventActive("Music/Summer"));
            Macro.MultiPurpose.Fade("fade up music".Split());
            Assert.True(events.IsEventActive("Music/Summer"));

            // Starting Winter stops Summer, so only one music event is active at a time.
            Macro.MultiPurpose.Play("play music Music/Winter".Split());
            Assert.False(events.IsEventActive("Music/Summer"));
            Assert.True(events.IsEventActive("Music/Winter"));

            Macro.MultiPurpose.Play("play audio Ambience/LivingRoom".Split());
            Macro.MultiPurpose.Stop("stop audio Ambience/LivingRoom".Split());
            // "stop music" names no event and still stops Winter, the music that is playing.
            Macro.MultiPurpose.Stop("stop music".Split());
            Assert.False(events.IsEventActive("Ambience/LivingRoom"));
            Assert.False(events.IsEventActive("Music/Winter"));
        }
    }
}
