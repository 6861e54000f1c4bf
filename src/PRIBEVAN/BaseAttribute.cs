using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Base of the framework's field attributes. A field is shown only in ShowInContext, and
    /// must be set in RequiredInContext, when those are given.
    /// </summary>
    public abstract class BaseAttribute : PropertyAttribute
    {
        public string ShowInContext { get; set; }
        public string RequiredInContext { get; set; }
    }
}
