/*
 * Flag enum of event kinds; General is zero, meaning no bits set.
 */
using System;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    [Flags]
    public enum CharacterGameEventType
    {
        General = 0,
        Motion = 1 << 0,
        Emotion = 1 << 1,
        MotionAndEmotion = 1 << 2,
    }
}
