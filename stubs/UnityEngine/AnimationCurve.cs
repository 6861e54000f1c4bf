// Stand-ins for UnityEngine.AnimationCurve (Hermite curve between keys, clamped at the ends), Keyframe and Gradient.
using System;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        [SerializeField, JsonProperty("time")] float m_Time;
        [SerializeField, JsonProperty("value")] float m_Value;
        [SerializeField, JsonProperty("inSlope")] float m_InTangent;
        [SerializeField, JsonProperty("outSlope")] float m_OutTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; }
        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Curve;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) => m_Curve = keys ?? new Keyframe[0];

        public Keyframe[] keys { get => (Keyframe[])m_Curve.Clone(); set => m_Curve = value.OrderBy(k => k.time).ToArray(); }
        public int length => m_Curve.Length;
        public Keyframe this[int index] => m_Curve[index];
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        /// <summary>
        /// A key at a time that already has a key is added beside it here, whereas Unity adds
        /// nothing and returns -1.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            var list = m_Curve.ToList();
            list.Add(key);
            m_Curve = list.OrderBy(k => k.time).ToArray();
            return Array.IndexOf(m_Curve, key);
        }

        /// <summary>
        /// Evaluate always clamps to the first and last key's value and never reads preWrapMode or
        /// postWrapMode, whereas Unity loops or ping-pongs outside the keys when those are set to
        /// Loop or PingPong.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0) return 0f;
            if (time <= m_Curve[0].time) return m_Curve[0].value;
            if (time >= m_Curve[^1].time) return m_Curve[^1].value;
            int i = 0;
            while (m_Curve[i + 1].time < time) i++;
            Keyframe a = m_Curve[i], b = m_Curve[i + 1];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Colour and alpha keys blended linearly.</summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new(Color.white, 0f), new(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new(1f, 0f), new(1f, 1f) };

        /// <summary>
        /// The getters hand out the stored arrays themselves, so editing an element changes this
        /// gradient; Unity's getters return copies.
        /// </summary>
        public GradientColorKey[] colorKeys { get => m_ColorKeys; set => m_ColorKeys = value.OrderBy(k => k.time).ToArray(); }
        public GradientAlphaKey[] alphaKeys { get => m_AlphaKeys; set => m_AlphaKeys = value.OrderBy(k => k.time).ToArray(); }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        public Color Evaluate(float time)
        {
            var c = Blend(m_ColorKeys.Select(k => (k.time, (Vector4)k.color)).ToArray(), time);
            var a = Blend(m_AlphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0f, 0f, 0f))).ToArray(), time);
            return new Color(c.x, c.y, c.z, a.x);
        }
        static Vector4 Blend((float time, Vector4 v)[] keys, float t)
        {
            if (keys.Length == 0) return Vector4.one;
            if (t <= keys[0].time) return keys[0].v;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var f = (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    return keys[i - 1].v * (1f - f) + keys[i].v * f;
                }
            return keys[^1].v;
        }
    }
}
