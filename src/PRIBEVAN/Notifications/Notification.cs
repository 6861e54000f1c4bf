namespace PRIBEVAN.Notifications
{
    public static class Notification
    {
        private const string RuleTypeSuffix = "Notification";

        /// <summary>
        /// Maps a queue type such as "Tutorial" or "Note" to its notification type rule name,
        /// "TutorialNotification" or "NoteNotification". A full name is returned unchanged.
        /// </summary>
        public static string GetRuleTypeName(string queueType)
        {
            return queueType.EndsWith(RuleTypeSuffix) ? queueType : queueType + RuleTypeSuffix;
        }
    }
}
