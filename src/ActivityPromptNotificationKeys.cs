/// <summary>
/// Holds the string keys for activity prompt notifications. Each constant's value is spelled
/// exactly like its identifier, so a caller can pass the name instead of a literal.
/// </summary>
public static class ActivityPromptNotificationKeys
{
    // Activity prompt notifications.
    
    public const string DefaultNotification = "DefaultNotification";
    
    public const string FinishedSharedLabel = "FinishedSharedLabel";
    
    public const string PlayWithBall = "PlayWithBall";
    
    public const string ReadMail = "ReadMail";
    
    public const string RunningStandardActivity = "RunningStandardActivity";
    
    public const string StartingSharedLabel = "StartingSharedLabel";
}
