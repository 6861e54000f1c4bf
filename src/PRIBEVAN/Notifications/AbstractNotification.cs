using System;
using System.Collections;
using UnityEngine;

namespace PRIBEVAN.Notifications
{
    /// <summary>
    /// A notification shown on panels of type TPanel.
    /// </summary>
    public abstract class AbstractNotification<TPanel> : NotificationConfig where TPanel : MonoBehaviour
    {
        public abstract IEnumerator ShowNotification(TPanel panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token);

        /// <summary>
        /// A notification queued on a panel of another type, such as a note queued on the upper
        /// panel, is shown on the TPanel registered in the game.
        /// </summary>
        public override IEnumerator ShowNotification(MonoBehaviour panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token)
        {
            var target = panel as TPanel ?? Game.Find<TPanel>();
            if (target == null)
            {
                Log.Error("Notification", $"No {typeof(TPanel).Name} to show notification {ruleName} on");
                token.Cancel();
                onComplete(this);
                yield break;
            }

            yield return ShowNotification(target, ruleName, onComplete, token);
        }
    }
}
