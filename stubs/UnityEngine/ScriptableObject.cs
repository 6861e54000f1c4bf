// Stand-ins for UnityEngine.ScriptableObject and TextAsset.
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>Creates the object and sends it Awake and OnEnable, as the engine does.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Send("Awake");
            so.Send("OnEnable");
            return so;
        }
        /// <summary>
        /// Type.GetType needs a namespace-qualified name, and an assembly-qualified one outside the
        /// calling and core assemblies, and it throws when nothing matches; Unity looks up the
        /// plain class name instead.
        /// </summary>
        public static ScriptableObject CreateInstance(string className) => CreateInstance(Type.GetType(className, true));

        void Send(string message)
        {
            for (var t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); } catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                return;
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) => _bytes = Encoding.UTF8.GetBytes(text ?? "");
        internal TextAsset(byte[] bytes) => _bytes = bytes;
        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
        public byte[] bytes => _bytes;
        public long dataSize => _bytes.Length;
        public override string ToString() => text;
    }
}
