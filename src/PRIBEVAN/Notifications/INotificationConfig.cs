using System;
using System.Collections;
using UnityEngine;
using PRIBEVAN.Storage;

namespace PRIBEVAN.Notifications
{
    /// <summary>
    /// A notification rule: the panel it shows on, its priority there, and how it shows.
    /// </summary>
    public interface INotificationConfig : IStorage, INamed
    {
        string Panel { get; }

        int Priority { get; }

        /// <summary>
        /// Shows the content rule ruleName on the panel and calls onComplete when it is done.
        /// </summary>
        IEnumerator ShowNotification(MonoBehaviour panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token);
    }
}
