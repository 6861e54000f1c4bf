// Stands in for Unity UI Extensions' ReadOnly attribute: an inspector field shown but not editable.
namespace UnityEngine.UI.Extensions
{
    public class ReadOnlyAttribute : PropertyAttribute { }
}
