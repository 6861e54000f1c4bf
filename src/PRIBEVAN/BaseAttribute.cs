using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Base of the framework's field attributes.
    /// </summary>
    public abstract class BaseAttribute : PropertyAttribute
    {
    }
}
