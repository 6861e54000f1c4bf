namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Activity whose mandatory-entry parameters are the contents of a message rather than game
    /// items or navigation targets.
    /// </summary>
    public class MailActivity : Activity
    {
    }
}
