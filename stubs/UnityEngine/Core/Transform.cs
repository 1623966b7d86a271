// Stand-in for the Unity engine: Transform and RectTransform, the object hierarchy and its stored positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null)
                p = null; // a destroyed parent counts as none
            if (ReferenceEquals(p, _parent))
                return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("SetParent: a transform cannot be parented to itself or to one of its children.");
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasActive = _gameObject.activeInHierarchy;
            Engine.SceneData scene = _gameObject.SceneData;
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = p;
            if (p != null)
                p._children.Add(this);
            else
                _gameObject._scene = scene;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = _gameObject.activeInHierarchy;
            if (wasActive && !nowActive)
                Engine.Deactivate(_gameObject);
            else if (!wasActive && nowActive)
                Engine.Activate(_gameObject);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public int GetSiblingIndex()
        {
            // A root always gives 0 here, while Unity gives its place among the roots of its
            // scene.
            return _parent != null ? _parent._children.IndexOf(this) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            // Roots keep their order here, unlike Unity, which moves a root among the other roots
            // of its scene.
            if (_parent == null)
                return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        // A direct child by name, or a path "a/b/c" below this transform; inactive children are found too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child._gameObject._name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                    t = t._parent;
                return t;
            }
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, p))
                    return true;
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in _children.ToArray())
                child.SetParent(null, true);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.ToWorld(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.ToLocal(value); }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        internal Vector3 ToWorld(Vector3 p)
        {
            Vector3 v = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent == null ? v : _parent.ToWorld(v);
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(_localRotation) * ((_parent == null ? p : _parent.ToLocal(p)) - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        internal virtual void CopyValues(Transform from)
        {
            _localPosition = from._localPosition;
            _localRotation = from._localRotation;
            _localScale = from._localScale;
        }

        // Gives the object a RectTransform in place of its Transform, as adding a UI component does in Unity.
        internal static void MakeRect(GameObject go)
        {
            Transform old = go._transform;
            if (old is RectTransform)
                return;
            RectTransform rt = new RectTransform();
            rt._gameObject = go;
            rt.CopyValues(old);
            rt._parent = old._parent;
            if (old._parent != null)
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            rt._children.AddRange(old._children);
            foreach (Transform child in rt._children)
                child._parent = rt;
            go._components[go._components.IndexOf(old)] = rt;
            go._transform = rt;
            old._destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        // Kept as the x and y of localPosition (anchors and parent pivot taken as centred).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                float w = _sizeDelta.x;
                float h = _sizeDelta.y;
                if (_parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    w += pr.width * (_anchorMax.x - _anchorMin.x);
                    h += pr.height * (_anchorMax.y - _anchorMin.y);
                }
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - _sizeDelta * _pivot; }
            set
            {
                Vector2 change = value - offsetMin;
                _sizeDelta = _sizeDelta - change;
                anchoredPosition = anchoredPosition + change * (Vector2.one - _pivot);
            }
        }

        internal override void CopyValues(Transform from)
        {
            base.CopyValues(from);
            if (from is RectTransform r)
            {
                _anchorMin = r._anchorMin;
                _anchorMax = r._anchorMax;
                _pivot = r._pivot;
                _sizeDelta = r._sizeDelta;
            }
        }
    }
}
