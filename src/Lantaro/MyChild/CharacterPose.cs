/*
 * Enumerates three poses, marked Serializable; Default is zero, the enum default.
 */
using System;

namespace Lantaro.MyChild
{
    [Serializable]
    [TypeAlias]
    public enum CharacterPose
    {
        Default,
        Studying,
        Bath
    }
}
