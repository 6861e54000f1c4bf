/*
 * Records cancellation requests and their callbacks. On Cancel it marks the token cancelled and
 * runs each queued callback once. Requesting and confirming are separate flags.
 */
using System;
using System.Collections.Generic;

namespace PRIBEVAN.Notifications
{
    /// <summary>
    /// Lets a requester ask a showing notification to stop. The notification confirms with Cancel,
    /// which calls back every requester.
    /// </summary>
    public class CancellationToken
    {
        private readonly List<Action<CancellationToken>> _onCancelled = new List<Action<CancellationToken>>();

        public bool IsRequestingCancellation { get; private set; }

        public bool IsCancelled { get; private set; }

        public object Requester { get; private set; }

        public void RequestCancellation(object requester, Action<CancellationToken> onCancelled = null)
        {
            // A later request overwrites Requester, but the callbacks from every request are kept.
            Requester = requester;
            IsRequestingCancellation = true;
            if (onCancelled != null)
            {
                _onCancelled.Add(onCancelled);
            }
        }

        public void Cancel()
        {
            // Repeated calls return at once, so no callback runs twice. A request made after
            // cancelling is queued but never run.
            if (IsCancelled)
            {
                return;
            }

            IsCancelled = true;
            foreach (var callback in _onCancelled)
            {
                callback(this);
            }
            _onCancelled.Clear();
        }
    }
}
