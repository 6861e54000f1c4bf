using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Fires the named game events of the rules (the framework's event rules). Firing runs the event rule when one
    /// exists, then the listeners of the name, then tells every IEventFired; a name without a rule
    /// is a plain signal to its listeners. Listeners and queued events belong to a session.
    /// </summary>
    public abstract class AbstractGameEventService<T> : Service<T> where T : AbstractGameEventService<T>
    {
        private struct QueuedEvent
        {
            public string Name;
            public object Sender;
            public Action<string> OnFired;
        }

        private static readonly Dictionary<string, Action> _listeners = new Dictionary<string, Action>();
        private static readonly List<QueuedEvent> _queued = new List<QueuedEvent>();

        public static bool Exists(string name)
        {
            return name != null && GameRules.Contains<IGameEvent>(name);
        }

        /// <summary>
        /// The event exists and can run now.
        /// </summary>
        public static bool CanFire(string name)
        {
            return Exists(name) && GameRules.Get<IGameEvent>(name).CanInvoke();
        }

        /// <summary>
        /// The event rule of exactly the given type.
        /// </summary>
        public static TEvent Get<TEvent>(Type type) where TEvent : class
        {
            return GameRules.Get<IGameEvent>().Find(gameEvent => gameEvent.GetType() == type) as TEvent;
        }

        /// <summary>
        /// Fires the event; false when its rule exists but did not run, in which case nobody is
        /// told.
        /// </summary>
        public static bool Fire(string name, object sender)
        {
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Events", "Can't fire an event without a name");
                return false;
            }
            if (Exists(name))
            {
                MonoBehaviour invoker = sender as MonoBehaviour;
                if (!GameRules.Get<IGameEvent>(name).Invoke(invoker != null ? invoker : Instance))
                {
                    return false;
                }
            }

            if (_listeners.TryGetValue(name, out var listeners))
            {
                listeners?.Invoke();
            }
            MessageManager.GetDispatcherStatic<EventFired>().Broadcast(name);
            return true;
        }

        /// <summary>
        /// Fires now when the event can run, otherwise as soon as it can; onFired is told the name
        /// when it has fired.
        /// </summary>
        public static void FireASAP(string name, object sender, Action<string> onFired = null)
        {
            if (!Exists(name) || CanFire(name))
            {
                Fire(name, sender);
                onFired?.Invoke(name);
                return;
            }
            _queued.Add(new QueuedEvent { Name = name, Sender = sender, OnFired = onFired });
        }

        public static void AddListener(string name, Action listener)
        {
            _listeners.TryGetValue(name, out var listeners);
            _listeners[name] = listeners + listener;
        }

        public static void RemoveListener(string name, Action listener)
        {
            if (_listeners.TryGetValue(name, out var listeners))
            {
                _listeners[name] = listeners - listener;
            }
        }

        /// <summary>
        /// Fires the first queued event that can run, one a frame.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < _queued.Count; i++)
            {
                QueuedEvent queued = _queued[i];
                if (CanFire(queued.Name))
                {
                    _queued.RemoveAt(i);
                    Fire(queued.Name, queued.Sender);
                    queued.OnFired?.Invoke(queued.Name);
                    return;
                }
            }
        }

        public override void PostGameReset()
        {
            base.PostGameReset();
            _listeners.Clear();
            _queued.Clear();
        }
    }
}
