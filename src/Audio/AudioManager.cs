using Fabric;

namespace Audio
{
    /// <summary>
    /// Where the game reaches its audio: the one controller, here the Fabric one.
    /// </summary>
    public static class AudioManager
    {
        public static AudioController Controller { get; } = new FabricAudioController();

        /// <summary>
        /// The controller as T, or null when it is of another kind.
        /// </summary>
        public static T GetController<T>() where T : AudioController
        {
            return Controller as T;
        }
    }
}
