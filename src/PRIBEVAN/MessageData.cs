using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// The event data a message dispatcher hands to its handlers.
    /// </summary>
    public class MessageData : BaseEventData
    {
        public MessageData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>
    /// Message data carrying one argument.
    /// </summary>
    public class MessageData<T> : MessageData
    {
        public MessageData(EventSystem eventSystem, T arg1) : base(eventSystem)
        {
            Arg1 = arg1;
        }

        public T Arg1 { get; }
    }

    /// <summary>
    /// Message data carrying two arguments.
    /// </summary>
    public class MessageData<T1, T2> : MessageData<T1>
    {
        public MessageData(EventSystem eventSystem, T1 arg1, T2 arg2) : base(eventSystem, arg1)
        {
            Arg2 = arg2;
        }

        public T2 Arg2 { get; }
    }
}
