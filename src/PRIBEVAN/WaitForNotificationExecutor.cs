using System.Collections;
using PRIBEVAN.Notifications;

namespace PRIBEVAN
{
    /// <summary>
    /// "queue Type Content" queues the content rule as a notification of type Type (such as
    /// "Tutorial" or "Note") on the panel of that type's rule, and waits while the panel shows
    /// notifications.
    /// </summary>
    public class WaitForNotificationExecutor : MacroExecutor
    {
        /// <summary>
        /// True while a queued notification is waited for.
        /// </summary>
        public static bool IsActive { get; private set; }

        public WaitForNotificationExecutor(string keyword, int numOfParams)
            : base(keyword, null, numOfParams)
        {
        }

        public override IEnumerator Execute(string[] words)
        {
            var typeName = Notification.GetRuleTypeName(words[1]);
            if (!GameRules<FrameworkRules>.Contains<INotificationConfig>(typeName))
            {
                Log.Error("Notification", $"No notification type {typeName} to queue {words[2]}");
                yield break;
            }

            var panelName = GameRules<FrameworkRules>.Get<INotificationConfig>(typeName).Panel;
            var panel = Game.Find<AbstractModalPanel>(panelName);
            if (panel == null)
            {
                Log.Error("Notification", $"No panel {panelName} to queue {words[2]} on");
                yield break;
            }

            IsActive = true;
            panel.QueueNotification(new ModalNotification(typeName, words[2]));
            do
            {
                yield return null;
            }
            while (panel.HasActivateNotification);
            IsActive = false;
        }
    }
}
