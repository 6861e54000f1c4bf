// Stand-ins for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController: parameters and the current state are kept; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal int _full, _short;
        public int fullPathHash => _full;
        public int shortNameHash => _short;
        public int nameHash => _full;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Length, speed and loop are fixed here and IsTag is always false, whereas Unity reports
        /// the values of the playing state.
        /// </summary>
        public float length => 0f;
        public float speed => 1f;
        public bool loop => false;
        public bool IsName(string name) { var h = Animator.StringToHash(name); return h == _full || h == _short; }
        public bool IsTag(string tag) => false;
    }

    /// <summary>Play sets the current state; Set*/Get* keep parameters by name hash; triggers stay set until reset.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> _floats = new();
        readonly Dictionary<int, int> _ints = new();
        readonly Dictionary<int, bool> _bools = new();
        AnimatorStateInfo _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool isInitialized => runtimeAnimatorController != null;

        /// <summary>FNV-1a hash of the name (stable within and across runs).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (var c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            var last = stateName.LastIndexOf('.');
            Play(StringToHash(stateName), layer, normalizedTime);
            _state._short = StringToHash(last >= 0 ? stateName.Substring(last + 1) : stateName);
            if (last < 0) _state._full = StringToHash("Base Layer." + stateName);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) =>
            _state = new AnimatorStateInfo { _full = stateNameHash, _short = stateNameHash, normalizedTime = normalizedTime };
        /// <summary>
        /// CrossFade switches to the state at once and ignores the duration and layer; Unity blends
        /// over the duration, and there IsInTransition is true meanwhile.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1) => Play(stateName, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state;
        public bool IsInTransition(int layerIndex) => false;
        public void Rebind() { _floats.Clear(); _ints.Clear(); _bools.Clear(); _state = default; }
        /// <summary>
        /// Does nothing here; Unity's Update advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => _bools[id] = false;
        public void SetBool(string name, bool value) => _bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => _bools.TryGetValue(id, out var v) && v;
        public void SetInteger(string name, int value) => _ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => _ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => _ints.TryGetValue(id, out var v) ? v : 0;
        public void SetFloat(string name, float value) => _floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => _floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => _floats.TryGetValue(id, out var v) ? v : 0f;
    }
}
