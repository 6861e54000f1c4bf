using UnityEngine;

namespace PRIBEVAN
{
    public static class MessageExtensions
    {
        /// <summary>
        /// Broadcasts the message of type T with the arguments to every active object.
        /// </summary>
        public static void Broadcast<T>(this GameObject sender, params object[] args) where T : BaseMessageDispatcher, new()
        {
            MessageManager.GetDispatcherStatic<T>().Broadcast(args);
        }
    }
}
