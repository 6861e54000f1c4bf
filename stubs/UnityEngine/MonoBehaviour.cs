// Stand-in for UnityEngine.MonoBehaviour: messages found by reflection, coroutines and Invoke, all run by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Routes messages, coroutines and Invoke calls to EngineLoop: Awake goes out on the first
    /// active refresh, coroutines stop on any inactive one, and teardown sends OnDestroy only if
    /// Awake was sent.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        internal override void ResetEngineState() { base.ResetEngineState(); _awoken = _started = false; }
        internal override void Refresh(bool active)
        {
            if (active && !_awoken && !_destroyed)
            {
                _awoken = true;
                EngineLoop.Register(this);
                EngineLoop.Send(this, "Awake");
                active = gameObject.activeInHierarchy;
            }
            base.Refresh(active);
            if (!active) EngineLoop.StopCoroutines(this, null);
        }
        internal override void SendEnable() => EngineLoop.Send(this, "OnEnable");
        internal override void SendDisable() => EngineLoop.Send(this, "OnDisable");
        internal override void Teardown()
        {
            base.Teardown();
            EngineLoop.StopCoroutines(this, null);
            EngineLoop.CancelInvokes(this, null);
            if (_awoken) EngineLoop.Send(this, "OnDestroy");
            EngineLoop.Unregister(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            EngineLoop.StartCoroutine(this, (IEnumerator)EngineLoop.CallByName(this, methodName, value), methodName);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c._root == routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c._method == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);
        public bool IsInvoking() => EngineLoop.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);
    }
}
