// Stand-in for UnityEngine.GameObject: components, activation, hierarchy lookups, Find, tags.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every live GameObject that belongs to a scene (assets such as prefabs are not here).</summary>
        internal static readonly List<GameObject> All = new();
        internal readonly List<Component> ComponentList = new();
        internal Scene _scene;
        internal bool _isAsset;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { _gameObject = this };
            ComponentList.Add(transform);
            _scene = SceneManager.SceneForNewObjects;
            All.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        GameObject(bool asset) { _isAsset = asset; }

        /// <summary>A GameObject that lives outside the scenes (a prefab): never active, found by no search.</summary>
        internal static GameObject CreateAsset(string name)
        {
            var go = new GameObject(true) { name = name };
            go.transform = new Transform { _gameObject = go };
            go.ComponentList.Add(go.transform);
            return go;
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any integer is stored here, whereas Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene => transform.root.gameObject._scene;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject._activeSelf || t.gameObject._isAsset) return false;
                return !_destroyed;
            }
        }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            RefreshTree();
        }

        /// <summary>Runs Awake/OnEnable/OnDisable for this tree after its active state may have changed.</summary>
        internal void RefreshTree()
        {
            if (_destroyed || SceneManager.Building) return;
            foreach (var c in ComponentList.ToArray())
            {
                if (_destroyed) return;
                if (c is Behaviour b) b.Refresh(activeInHierarchy);
            }
            foreach (var child in transform.Children.ToArray()) child.gameObject.RefreshTree();
        }

        internal void MoveToScene(Scene s) => transform.root.gameObject._scene = s;

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var go = new GameObject(false) { name = name, tag = tag, layer = layer, _activeSelf = _activeSelf };
            map[this] = go;
            foreach (var c in ComponentList)
            {
                var copy = c is Transform t ? t.CloneTransform() : (Component)c.CloneObject();
                copy._gameObject = go;
                if (copy is Behaviour b) b.ResetEngineState();
                go.ComponentList.Add(copy);
                map[c] = copy;
            }
            go.transform = (Transform)go.ComponentList[0];
            All.Add(go);
            foreach (var child in transform.Children)
            {
                var cc = child.gameObject.CloneTree(map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt._gameObject = this;
                nt.TakeOver(transform);
                ComponentList[0] = transform = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            ComponentList.Add(c);
            if (c is Behaviour b && !SceneManager.Building) b.Refresh(activeInHierarchy);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) b.Teardown();
            ComponentList.Remove(c);
            c._destroyed = true;
        }

        /// <summary>Destroys this object and its children now: OnDisable, then OnDestroy, then gone.</summary>
        internal void DestroyTree()
        {
            if (_destroyed) return;
            var tree = new List<GameObject>();
            Collect(tree);
            foreach (var go in tree)
                foreach (var c in go.ComponentList)
                    if (c is Behaviour b && b._enabledCalled) { b._enabledCalled = false; b.SendDisable(); }
            foreach (var go in tree)
                foreach (var c in go.ComponentList.ToArray())
                    if (c is Behaviour b) b.Teardown();
            transform.Detach();
            foreach (var go in tree)
            {
                foreach (var c in go.ComponentList) c._destroyed = true;
                go._destroyed = true;
                All.Remove(go);
            }
        }

        void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (var child in transform.Children) child.gameObject.Collect(list);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => ComponentList.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        public Component GetComponent(string type) => ComponentList.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed);
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => ComponentList.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => ComponentList.Where(c => type.IsInstanceOfType(c) && !c._destroyed).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !_isAsset) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (var child in transform.Children.ToArray())
                if (includeInactive || child.gameObject._activeSelf)
                    foreach (var c in child.gameObject.InChildren(type, includeInactive)) yield return c;
        }

        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) => InParent(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParent(typeof(T), includeInactive).Cast<T>().ToArray();
        IEnumerable<Component> InParent(Type type, bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject._isAsset)
                    foreach (var c in t.gameObject.GetComponents(type)) yield return c;
        }

        /// <summary>
        /// The options argument is not used here, whereas Unity, given RequireReceiver, logs an
        /// error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in ComponentList.OfType<MonoBehaviour>().ToArray()) EngineLoop.CallByName(c, methodName, value);
        }
        /// <summary>
        /// Here it reaches inactive children as well, and options is not used either.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in GetComponentsInChildren<MonoBehaviour>(true)) EngineLoop.CallByName(c, methodName, value);
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var go in All.ToArray())
            {
                // A multi-part path here must start at a root object, so "A/B" misses an A that
                // has a parent; in Unity only a leading '/' demands a root, and the '/' is
                // stripped here before matching.
                if (go.transform.parent != null && parts.Length > 1 || go.name != parts[0]) continue;
                var found = parts.Length == 1 ? go : go.transform.Find(string.Join("/", parts.Skip(1)))?.gameObject;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, and null from the two
        /// methods above, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
