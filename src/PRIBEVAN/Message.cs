namespace PRIBEVAN
{
    /// <summary>
    /// Access to the custom message dispatchers, e.g. Message.Custom&lt;T&gt;().Broadcast(args).
    /// </summary>
    public static class Message
    {
        public static T Custom<T>() where T : BaseMessageDispatcher, new()
        {
            return MessageManager.GetDispatcherStatic<T>();
        }
    }
}
