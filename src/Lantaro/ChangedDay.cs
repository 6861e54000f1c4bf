namespace Lantaro
{
    /// <summary>
    /// ChangeDay is a custom message to notify handlers when a change of day happend.
    /// </summary>
    public class ChangedDay : PRIBEVAN.AbstractCustomMessage<IChangedDay, string>
    {
        protected override void ExecuteInterfaceMethod(IChangedDay handler, PRIBEVAN.MessageData<string> eventData)
        {
            // Passes the message's single string argument on to each handler.
            handler.ChangedDay(eventData.Arg1);
        }
    }
}
