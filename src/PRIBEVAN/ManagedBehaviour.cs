using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// MonoBehaviour base whose hooks follow the game session: OnRegister then OnAwake when the
    /// object wakes, OnStart, OnGameLoaded when a game has loaded (for behaviours active then, or
    /// after OnStart for those that start later, as a room's scene loaded later), OnResumed when
    /// re-enabled after start, and PreGameReset / PostGameReset around the close of a session.
    /// OnReset is the engine's Reset.
    /// </summary>
    public abstract class ManagedBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The global game properties, as behaviours use them.
        /// </summary>
        public static class Properties
        {
            public static V Get<V>(string name, V defaultValue) => GlobalProperties.Get(name, defaultValue);
            public static void Set<V>(string name, V value, bool notify = false) => GlobalProperties.Set(name, value, notify);
            public static void Add<V>(string name, V amount) => GlobalProperties.Add(name, amount);
            public static void Register(string name, UnityAction<GameProperty> listener) => GlobalProperties.Register(name, listener);
        }

        /// <summary>
        /// The rules of every loaded rule collection, as behaviours use them.
        /// </summary>
        public static class Rules
        {
            public static R Get<R>(string name) => GameRules.Get<R>(name);
        }

        private bool _hasStarted;

        /// <summary>
        /// True once this behaviour has had OnGameLoaded for the running session.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public GameObject GameObject => gameObject;
        public Transform Transform => transform;
        public RectTransform RectTransform => transform as RectTransform;
        public string GameObjectName => gameObject.name;

        private void Awake()
        {
            OnRegister();
            OnAwake();
        }

        private void Start()
        {
            _hasStarted = true;
            OnStart();
            if (!IsLoaded && ServiceManager.Instance != null && ServiceManager.Instance.IsLoaded)
            {
                GameLoaded();
            }
        }

        private void OnEnable()
        {
            if (_hasStarted)
            {
                OnResumed();
            }
        }

        private void Reset()
        {
            OnReset();
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Registers the behaviour with the game; runs before OnAwake.
        /// </summary>
        protected virtual void OnRegister()
        {
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnGameLoaded()
        {
        }

        protected virtual void OnResumed()
        {
        }

        protected virtual void OnReset()
        {
        }

        /// <summary>
        /// Called on every managed behaviour when the session closes, before its scenes unload.
        /// </summary>
        public virtual void PreGameReset()
        {
        }

        /// <summary>
        /// Called on every managed behaviour left after the session's scenes have unloaded.
        /// </summary>
        public virtual void PostGameReset()
        {
        }

        internal void GameLoaded()
        {
            IsLoaded = true;
            OnGameLoaded();
        }

        internal void GameReset(bool post)
        {
            IsLoaded = false;
            if (post)
            {
                PostGameReset();
            }
            else
            {
                PreGameReset();
            }
        }

        /// <summary>
        /// Waits the given seconds, then runs onComplete; yield it from a coroutine.
        /// </summary>
        protected IEnumerator WaitForSeconds(float seconds, Action onComplete = null)
        {
            yield return new UnityEngine.WaitForSeconds(seconds);
            onComplete?.Invoke();
        }
    }
}
