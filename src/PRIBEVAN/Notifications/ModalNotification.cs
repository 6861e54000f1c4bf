namespace PRIBEVAN.Notifications
{
    /// <summary>
    /// A queued notification: the notification type rule (in FrameworkRules) and the rule holding
    /// its content.
    /// </summary>
    public class ModalNotification
    {
        public ModalNotification(string notificationTypeRuleName, string contentRuleName)
        {
            NotificationTypeRuleName = notificationTypeRuleName;
            ContentRuleName = contentRuleName;
        }

        public string NotificationTypeRuleName { get; private set; }

        public string ContentRuleName { get; private set; }
    }
}
