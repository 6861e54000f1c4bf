/*
 * Base for notification rules read from JSON. Panel and Priority are serialized properties, and
 * each subclass decides how its notification is shown.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace PRIBEVAN.Notifications
{
    public abstract class NotificationConfig : AbstractRule, INotificationConfig
    {
        /// <summary>
        /// Name of the panel the notification is shown on.
        /// </summary>
        [JsonProperty]
        public string Panel { get; set; }

        [JsonProperty]
        public int Priority { get; set; }

        public abstract IEnumerator ShowNotification(MonoBehaviour panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token);
    }
}
