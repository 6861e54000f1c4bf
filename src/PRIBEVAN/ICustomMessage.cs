using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// A handler of a custom message with one argument.
    /// </summary>
    public interface ICustomMessage<T> : IEventSystemHandler
    {
    }

    /// <summary>
    /// A handler of a custom message with two arguments.
    /// </summary>
    public interface ICustomMessage<T1, T2> : IEventSystemHandler
    {
    }
}
