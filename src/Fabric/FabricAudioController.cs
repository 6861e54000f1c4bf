using System;
using Audio;

namespace Fabric
{
    /// <summary>
    /// Sends the audio events to Fabric. The music and the motion sound each play one at a time;
    /// the music name is kept so the music can be played again after it was stopped.
    /// </summary>
    public class FabricAudioController : AudioController
    {
        private string _music;
        private string _motion;

        public override void PlayAudioEvent(string eventName, bool restart = false)
        {
            if (restart)
            {
                StopAudioEvent(eventName);
            }
            EventManager.Instance.PostEvent(eventName, EventAction.PlaySound);
        }

        public override void StopAudioEvent(string eventName)
        {
            EventManager.Instance.PostEvent(eventName, EventAction.StopSound);
        }

        public override void PlayMusicEvent(string eventName, bool restart)
        {
            if (!IsSame(_music, eventName))
            {
                StopMusic();
                _music = eventName;
            }
            PlayMusicEvent(restart);
        }

        /// <summary>
        /// Plays the current music; without restart, music already playing is left as it is.
        /// </summary>
        public void PlayMusicEvent(bool restart)
        {
            if (string.IsNullOrEmpty(_music) || (!restart && EventManager.Instance.IsEventActive(_music)))
            {
                return;
            }
            PlayAudioEvent(_music, restart);
        }

        public void StopMusic()
        {
            if (!string.IsNullOrEmpty(_music))
            {
                StopAudioEvent(_music);
            }
        }

        public void StopMusicEvent(string eventName)
        {
            StopAudioEvent(eventName);
        }

        /// <summary>
        /// A short piece played over the music.
        /// </summary>
        public void PlayStingerEvent(string eventName, bool restart)
        {
            PlayAudioEvent(eventName, restart);
        }

        /// <summary>
        /// The sound of a motion of the child; it replaces the sound of the motion before.
        /// </summary>
        public void PlayMotionEvent(string eventName, bool restart)
        {
            if (!string.IsNullOrEmpty(_motion) && !IsSame(_motion, eventName))
            {
                StopAudioEvent(_motion);
            }
            _motion = eventName;
            PlayAudioEvent(eventName, restart);
        }

        public void StopAll()
        {
            EventManager.Instance.PostEvent(null, EventAction.StopAll);
        }

        public override string[] GetAudioEvents()
        {
            return EventManager.Instance.GetEventNames();
        }

        /// <summary>
        /// Fabric event names are matched ignoring case.
        /// </summary>
        private static bool IsSame(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
