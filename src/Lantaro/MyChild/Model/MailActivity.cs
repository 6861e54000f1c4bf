namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// An activity whose mandatory parameters make up the content of a mail rather than naming
    /// items or places.
    /// </summary>
    public class MailActivity : Activity
    {
    }
}
