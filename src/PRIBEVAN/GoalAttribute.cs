using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Marks a string field as the name of a goal type.
    /// </summary>
    public class GoalAttribute : PropertyAttribute
    {
        public bool AllowNull { get; set; }
    }
}
