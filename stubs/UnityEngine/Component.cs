// Stand-in for UnityEngine.Component: a part of a GameObject, with lookups that go through its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject != null ? _gameObject.name : base.name; set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
        /// <summary>
        /// Any string is taken as a tag here, whereas Unity throws on setting a tag that the
        /// project does not define and reports such a tag as an error in CompareTag.
        /// </summary>
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) => gameObject.GetComponentInParent(type, includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);
    }

    /// <summary>A component that can be switched on and off; OnEnable/OnDisable follow enabled and the object's active state.</summary>
    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool _enabledCalled;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null && !SceneManagement.SceneManager.Building) Refresh(gameObject.activeInHierarchy); }
        }
        public bool isActiveAndEnabled => _enabledCalled;

        internal virtual void ResetEngineState() => _enabledCalled = false;
        internal virtual void Refresh(bool active)
        {
            bool should = active && _enabled && !_destroyed;
            if (should == _enabledCalled) return;
            _enabledCalled = should;
            if (should) SendEnable(); else SendDisable();
        }
        internal virtual void SendEnable() { }
        internal virtual void SendDisable() { }
        internal virtual void Teardown()
        {
            if (_enabledCalled) { _enabledCalled = false; SendDisable(); }
        }
    }
}
