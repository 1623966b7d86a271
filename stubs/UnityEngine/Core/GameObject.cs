// Stand-in for the Unity engine: GameObject, its components, activation and the searches by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _asset;
        internal Engine.SceneData _scene;
        internal int _wireDepth;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            _name = name;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when the tag has not been defined in
        /// its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy); }
        }

        internal Engine.SceneData SceneData
        {
            get { return _transform.root._gameObject._scene; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was && !now)
                Engine.Deactivate(this);
            else if (!was && now)
                Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                    Transform.MakeRect(this);
                return _transform;
            }
            // DisallowMultipleComponent is not checked here, so a second copy of the type is
            // always added. Unity refuses to add that second copy and logs an error.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
                    AddComponent(rc.m_Type0);
            }
            if (Engine.IsUiType(type))
                Transform.MakeRect(this);
            Component c = AddRaw(type);
            FieldWiring.Wire(c);
            if (c is MonoBehaviour mb)
                Engine.Awaken(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && !_asset)
                Engine.Behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T t)
                    result.Add(t);
            }
            return result.ToArray();
        }

        // The object itself is always searched, active or not; its children only when active (or asked for).
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T own = GetComponent<T>();
            if (own != null)
                return own;
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go._components)
            {
                if (c is T t)
                    result.Add(t);
            }
            foreach (Transform child in go._transform._children)
                Collect(child._gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!t._gameObject.activeInHierarchy)
                    continue;
                T found = t._gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // By name, or by path "a/b" (a leading "/" means a root object); active objects of loaded scenes only.
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (go._destroyed || go._name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (rootOnly && go._transform._parent != null)
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform found = go._transform.Find(parts[1]);
                if (found != null && found._gameObject.activeInHierarchy)
                    return found._gameObject;
            }
            return null;
        }
    }
}
