// Stand-in for UnityEngine.Transform: the parent tree, sibling order and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new();
        Transform _parent;
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public virtual Vector3 localPosition { get => _localPosition; set { _localPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => _localRotation; set { _localRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => _localScale; set { _localScale = value; hasChanged = true; } }
        public bool hasChanged { get; set; }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => Children.Count;
        public Transform GetChild(int index) => Children[index];
        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(_localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = _localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform p) => SetParent(p, true);
        /// <summary>
        /// No check stops p from being this transform or one of its descendants, which would make a
        /// cycle in the tree; Unity refuses such a parent and leaves the hierarchy as it was.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            SetParentInternal(p, worldPositionStays);
            gameObject.RefreshTree();
        }
        internal void SetParentInternal(Transform p, bool worldStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool wasAsset = root.gameObject._isAsset;
            var scene = gameObject.scene;
            Detach();
            if (p != null) AttachTo(p);
            else gameObject._scene = scene;
            bool isAsset = root.gameObject._isAsset;
            if (isAsset != wasAsset) SetRegistered(!isAsset);
            if (!worldStays) return;
            position = pos; rotation = rot;
            var ps = _parent == null ? Vector3.one : _parent.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        void SetRegistered(bool on)
        {
            foreach (var t in gameObject.GetComponentsInChildren<Transform>(true))
            {
                GameObject.All.Remove(t.gameObject);
                if (on) GameObject.All.Add(t.gameObject);
            }
        }
        internal void AttachTo(Transform p) { _parent = p; p.Children.Add(this); }
        internal void Detach() { _parent?.Children.Remove(this); _parent = null; }

        internal Transform CloneTransform()
        {
            var t = (Transform)System.Activator.CreateInstance(GetType(), true);
            t.CopyLocal(this);
            return t;
        }
        internal virtual void CopyLocal(Transform from)
        {
            _localPosition = from._localPosition; _localRotation = from._localRotation; _localScale = from._localScale;
        }
        /// <summary>Takes the place of <paramref name="old"/> in the tree (a Transform replaced by a RectTransform).</summary>
        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            _parent = old._parent;
            if (_parent != null) _parent.Children[_parent.Children.IndexOf(old)] = this;
            foreach (var c in old.Children) { c._parent = this; Children.Add(c); }
            old._destroyed = true;
        }

        /// <summary>
        /// A root always reports index 0 here, and SetSiblingIndex returns without effect for it,
        /// unlike Unity, where root objects have a real order among the scene's roots that these
        /// methods read and change.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(Mathf.Clamp(index, 0, _parent.Children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (var c in Children.ToArray()) c.SetParent(null); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        /// <summary>Finds a child by name, or a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
