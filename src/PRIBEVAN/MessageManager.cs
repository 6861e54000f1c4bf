/*
 * Creates each dispatcher lazily, one per concrete type, and returns that same instance for every
 * later request for the type.
 */
using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// Keeps one dispatcher of each message type.
    /// </summary>
    public static class MessageManager
    {
        private static readonly Dictionary<Type, BaseMessageDispatcher> _dispatchers = new Dictionary<Type, BaseMessageDispatcher>();

        public static T GetDispatcherStatic<T>() where T : BaseMessageDispatcher, new()
        {
            if (!_dispatchers.TryGetValue(typeof(T), out var dispatcher))
            {
                // Storing the new instance before returning means later calls for T reuse it.
                dispatcher = _dispatchers[typeof(T)] = new T();
            }
            return (T)dispatcher;
        }
    }
}
