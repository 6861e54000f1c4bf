using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks a string field as the name of a game event, optionally only those whose name starts
    /// with Matching.
    /// </summary>
    public class GameEventAttribute : PropertyAttribute
    {
        public bool AllowNull { get; set; }
        public string Matching { get; set; }
    }
}
