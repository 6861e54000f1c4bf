using System.Collections;
using System.Collections.Generic;
using PRIBEVAN.Notifications;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A panel that shows queued notifications one at a time, higher priority first: the panel
    /// appears, the notification type rule shows the content rule, and the panel disappears once
    /// the notification completes or is cancelled. Processing waits while CanProcess is false.
    /// </summary>
    public abstract class AbstractModalPanel : AbstractNamedPanel
    {
        [SerializeField]
        private bool _ignoringWaitTime;

        private readonly List<ModalNotification> _queue = new List<ModalNotification>();
        private ModalNotification _active;
        private bool _completed;
        private bool _processing;

        /// <summary>
        /// When set, timed notifications stay until cancelled.
        /// </summary>
        public bool IgnoringWaitTime => _ignoringWaitTime;

        public bool HasActivateNotification => _active != null;

        /// <summary>
        /// The token of the notification showing.
        /// </summary>
        public CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// Queues the content rule to show as a notification of type T.
        /// </summary>
        public void QueueNotification<T>(string contentRuleName) where T : INotificationConfig
        {
            QueueNotification(new ModalNotification(typeof(T).Name, contentRuleName));
        }

        public void QueueNotification(ModalNotification notification)
        {
            int priority = GetConfig(notification).Priority;
            int index = _queue.FindIndex(queued => GetConfig(queued).Priority < priority);
            _queue.Insert(index < 0 ? _queue.Count : index, notification);

            if (!_processing)
            {
                // Set before starting: a notification that ends at once runs the queue to its end
                // within StartCoroutine, which clears the flag there.
                _processing = true;
                StartCoroutine(ProcessQueue());
            }
        }

        /// <summary>
        /// Asks the showing notification to stop; false when none is showing.
        /// </summary>
        public bool TryCancel(object sender, System.Action<CancellationToken> onCancelled)
        {
            if (!HasActivateNotification)
            {
                return false;
            }
            CancellationToken.RequestCancellation(sender, onCancelled);
            return true;
        }

        protected virtual bool CanProcess()
        {
            return true;
        }

        protected virtual void Appear(ModalNotification notification)
        {
            Enable();
        }

        protected virtual void Disappear(ModalNotification notification)
        {
            Disable();
        }

        /// <summary>
        /// Called by the notification when it is done.
        /// </summary>
        protected virtual void Complete(INotificationConfig notification)
        {
            _completed = true;
        }

        private IEnumerator ProcessQueue()
        {
            while (_queue.Count > 0)
            {
                while (!CanProcess())
                {
                    yield return null;
                }

                _active = _queue[0];
                _queue.RemoveAt(0);
                _completed = false;
                CancellationToken = new CancellationToken();

                Appear(_active);
                yield return GetConfig(_active).ShowNotification(this, _active.ContentRuleName, Complete, CancellationToken);
                while (!_completed && !CancellationToken.IsCancelled)
                {
                    yield return null;
                }
                Disappear(_active);
                _active = null;
            }
            _processing = false;
        }

        private static INotificationConfig GetConfig(ModalNotification notification)
        {
            return GameRules<FrameworkRules>.Get<INotificationConfig>(notification.NotificationTypeRuleName);
        }
    }
}
