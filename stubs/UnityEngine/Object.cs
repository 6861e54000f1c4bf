// Stand-in for UnityEngine.Object: names, destruction, null semantics of destroyed objects, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects take ids from a shared counter and carry a destroyed flag that makes them compare
    /// equal to null; Instantiate copies a GameObject's hierarchy, then repoints references among
    /// the copies.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int _nextId;
        int _id = ++_nextId;
        string _name;
        internal bool _destroyed;

        public virtual string name { get => _name ?? ""; set => _name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => _id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => _id;

        /// <summary>Destroys the object at the end of the frame (or after <paramref name="t"/> seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineLoop.ScheduleDestroy(obj, t);
        }
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go: go.DestroyTree(); break;
                case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.name + "'."); break;
                case Component c: c.gameObject.RemoveComponent(c); break;
                default: obj._destroyed = true; break;
            }
        }

        /// <summary>
        /// Any object is lifted to its root here; Unity moves only root GameObjects and their
        /// components and logs a warning for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go) go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
        }

        internal Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
        public static Object Instantiate(Object original) => Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = Instantiate(original, parent, false, o => { o.transform.position = position; o.transform.rotation = rotation; });
            return clone;
        }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Instantiate(original, parent, instantiateInWorldSpace, null);

        static Object Instantiate(Object original, Transform parent, bool worldStays, Action<GameObject> place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not GameObject && original is not Component)
            {
                // MemberwiseClone makes a shallow copy, so reference fields such as lists stay
                // shared with the original, whereas Unity copies serialized data into the new
                // instance.
                var copy = original.CloneObject();
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = srcGo.CloneTree(map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component comp) RemapFields(comp, map);
            var rt = root.transform;
            if (parent) rt.SetParentInternal(parent, false);
            if (parent && worldStays) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
            place?.Invoke(root);
            if (!parent) root.MoveToScene(SceneManagement.SceneManager.SceneForNewObjects);
            root.RefreshTree();
            return original is GameObject ? root : map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> _fieldCache = new();
        internal static FieldInfo[] InstanceFields(Type type)
        {
            if (_fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return _fieldCache[type] = list.ToArray();
        }

        /// <summary>
        /// Only direct Object references, UnityEvents, Object arrays and List&lt;T&gt; fields are
        /// remapped; references inside nested classes or structs are not, unlike Unity.
        /// </summary>
        static void RemapFields(Component comp, Dictionary<Object, Object> map)
        {
            foreach (var f in InstanceFields(comp.GetType()))
            {
                var v = f.GetValue(comp);
                if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(comp, n); }
                else if (v is Events.UnityEventBase ev) f.SetValue(comp, ev.CloneEvent(map));
                else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var n)) copy.SetValue(n, i);
                    f.SetValue(comp, copy);
                }
                else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
                    f.SetValue(comp, copy);
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type, bool includeInactive = false) => FindObjectsOfType(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go || !(includeInactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.ComponentList)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
