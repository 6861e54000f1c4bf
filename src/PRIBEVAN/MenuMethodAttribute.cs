using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Offers the named method of the behaviour as a menu entry beside the field.
    /// </summary>
    public class MenuMethodAttribute : PropertyAttribute
    {
        public MenuMethodAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }
}
