using System;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Marks a string field that holds the name of an audio event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AudioEventAttribute : PropertyAttribute
    {
    }
}
