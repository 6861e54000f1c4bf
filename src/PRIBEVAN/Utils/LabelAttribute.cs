using UnityEngine;

namespace PRIBEVAN.Utils
{
    /// <summary>
    /// Shows a field under the given label.
    /// </summary>
    public class LabelAttribute : PropertyAttribute
    {
        public LabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; }
    }
}
