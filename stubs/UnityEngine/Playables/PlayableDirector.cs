// Stand-in for UnityEngine.Playables.PlayableDirector: play state and time, no timeline runs.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableAsset : ScriptableObject { }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }
        public double time { get; set; }
        /// <summary>
        /// Always 0; Unity gives the assigned asset's length.
        /// </summary>
        public double duration => 0d;
        public void Play() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
        public void Stop() { state = PlayState.Paused; time = 0d; }
    }
}
