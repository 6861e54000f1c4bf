namespace Audio
{
    /// <summary>
    /// Plays the game's audio events by name through an audio middleware.
    /// </summary>
    public abstract class AudioController
    {
        /// <summary>
        /// With restart, a running instance of the event is stopped first.
        /// </summary>
        public abstract void PlayAudioEvent(string eventName, bool restart = false);

        public abstract void StopAudioEvent(string eventName);

        /// <summary>
        /// Makes the event the music, which plays alone.
        /// </summary>
        public abstract void PlayMusicEvent(string eventName, bool restart);

        /// <summary>
        /// The names of the events the middleware knows.
        /// </summary>
        public abstract string[] GetAudioEvents();
    }
}
