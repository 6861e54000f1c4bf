// Stand-ins for UnityEngine.AudioSource and UnityEngine.Audio.AudioMixer/AudioMixerGroup/AudioMixerSnapshot: no sound; play state follows game time and clip length.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool _playing;
        float _start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float time { get => _playing ? Time.time - _start : 0f; set => _start = Time.time - value; }
        /// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying => _playing && (loop || clip != null && time < clip.length);

        public void Play() { _playing = true; _start = Time.time; }
        public void PlayDelayed(float delay) { _playing = true; _start = Time.time + delay; }
        public void Stop() => _playing = false;
        /// <summary>
        /// Pause keeps the start time, so time still grows while paused and UnPause does not resume
        /// where it stopped, unlike Unity.
        /// </summary>
        public void Pause() => _playing = false;
        public void UnPause() => _playing = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _params = new();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool SetFloat(string name, float value) { _params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _params.TryGetValue(name, out value);
        public bool ClearFloat(string name) => _params.Remove(name);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath, audioMixer = this } };
        public AudioMixerSnapshot FindSnapshot(string name) => new() { name = name, audioMixer = this };
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { }
    }
}
