/*
 * Lets any thread queue actions that Unity later runs on the main thread in Update. BeginInvoke
 * spins on m_lock with Interlocked.Exchange, enqueues the action and sets m_run. Update, when
 * m_run is set, moves the pending actions into a local queue under the lock, clears m_run,
 * releases the lock and only then runs them, so a callback can queue more work for the next frame
 * without deadlocking. Awake must run before any BeginInvoke, because it creates the queue and
 * publishes Current.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.Dispatcher
{
    public class Dispatcher : MonoBehaviour
    {
        public static Dispatcher Current
        {
            get;
            private set;
        }

        private Dispatcher m_current;
        private int m_lock = 0;
        private bool m_run = false;
        private Queue<Action> m_wait;

        public void BeginInvoke(Action action)
        {
            while (Interlocked.Exchange(ref m_lock, 1) != 0) ;

            m_wait.Enqueue(action);
            m_run = true;

            Interlocked.Exchange(ref m_lock, 0);
        }

        private void Awake()
        {
            if (Dispatcher.Current != null)
            {
                // An earlier instance's component is destroyed, so Current always points at the
                // newest Dispatcher.
                Destroy(Dispatcher.Current);
            }

            Dispatcher.Current = this;
            m_wait = new Queue<Action>();
        }

        private void Update()
        {
            if (m_run)
            {
                Queue<Action> wait = null;
                // The lock is tried only once, so the main thread never spins. If it is busy,
                // m_run stays true and the drain is retried next frame.
                if (Interlocked.Exchange(ref m_lock, 1) == 0)
                {
                    wait = new Queue<Action>(m_wait.Count);
                    while (m_wait.Count != 0)
                    {
                        Action action = m_wait.Dequeue();
                        wait.Enqueue(action);
                    }
                    m_run = false;
                    Interlocked.Exchange(ref m_lock, 0);
                }
                if (wait != null)
                {
                    while (wait.Count != 0)
                    {
                        Action action = wait.Dequeue();
                        action();
                    }
                }
            }
        }
    }
}
