// Stands in for DOTween's enums (Ease, RotateMode, PathType, PathMode, LogBehaviour) and its ease curves.
using System;

namespace DG.Tweening
{
    /// <summary>Unset is DOTween's default ease for tweeners (OutQuad); sequences start Linear.</summary>
    public enum Ease { Unset, Linear, OutSine, InOutSine, OutBounce }

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum PathType { CatmullRom }

    public enum PathMode { Sidescroller2D }

    public enum LogBehaviour { Verbose }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.OutBounce: return Bounce(t);
                default: return t * (2 - t);
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
