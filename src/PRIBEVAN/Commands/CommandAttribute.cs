using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Marks a string field as a key of its handler's command list.
    /// </summary>
    public class CommandAttribute : PropertyAttribute
    {
    }
}
