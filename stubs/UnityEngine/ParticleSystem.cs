// Stand-in for UnityEngine.ParticleSystem and the modules called: playing state and emission bursts; nothing is simulated.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Module structs read and write the system's fields through a back reference; play, stop and
    /// pause reach child systems when asked.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public struct Burst
        {
            public Burst(float time, short count) : this(time, count, count) { }
            public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new(color);
        }

        public struct EmissionModule
        {
            internal ParticleSystem _ps;
            public bool enabled { get => _ps._emissionEnabled; set => _ps._emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => _ps._rate; set => _ps._rate = value; }
            public int burstCount => _ps._bursts.Length;
            public int GetBursts(Burst[] bursts) { var n = Math.Min(bursts.Length, _ps._bursts.Length); Array.Copy(_ps._bursts, bursts, n); return n; }
            public void SetBursts(Burst[] bursts) => _ps._bursts = (Burst[])bursts.Clone();
        }

        public struct MainModule
        {
            internal ParticleSystem _ps;
            public MinMaxGradient startColor { get => _ps._startColor; set => _ps._startColor = value; }
            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
            /// <summary>
            /// Stored in each module copy, not the system, so a set value is lost with the copy and
            /// simulationSpeed reads 0, whereas Unity keeps both on the system with a speed of 1.
            /// </summary>
            public bool playOnAwake { get; set; }
            public float simulationSpeed { get; set; }
        }

        internal bool _emissionEnabled = true, _loop = true;
        internal MinMaxCurve _rate = 10f;
        internal Burst[] _bursts = new Burst[0];
        internal MinMaxGradient _startColor = Color.white;
        internal float _duration = 5f;
        bool _playing;

        public EmissionModule emission => new() { _ps = this };
        public MainModule main => new() { _ps = this };
        public bool isPlaying => _playing;
        /// <summary>
        /// A paused system also reads as stopped, since pausing clears the same flag; Unity does
        /// not count paused as stopped.
        /// </summary>
        public bool isStopped => !_playing;
        public bool isEmitting => _playing;
        /// <summary>Always 0: nothing is simulated, so an emitted particle is gone at once.</summary>
        public int particleCount => 0;

        public void Play(bool withChildren = true) => ForTree(withChildren, p => p._playing = true);
        public void Stop(bool withChildren = true) => ForTree(withChildren, p => p._playing = false);
        public void Pause(bool withChildren = true) => ForTree(withChildren, p => p._playing = false);
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }
        public void Emit(EmitParams emitParams, int count) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }

        void ForTree(bool withChildren, Action<ParticleSystem> act)
        {
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
            else act(this);
        }
    }
}
