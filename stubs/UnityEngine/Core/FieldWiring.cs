// Stand-in for the Unity engine: fills a new script component's serialized fields the way a scene or prefab made
// in the editor would have. The stand-in's own helper (AddComponent calls it; the player may too), not a Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FieldWiring
    {
        // Child objects made for fields go at most this many levels below the object being built.
        private const int MaxDepth = 2;

        // Fields for which this answers true are left for the player to set.
        public static Func<FieldInfo, bool> Skip { get; set; }

        // Null public or [SerializeField] fields of the script's own classes. As Unity's serializer leaves them: a
        // string is "", an array or list empty, a UnityEvent a new instance. As an editor user would have set them: a
        // GameObject or component gets a child named after the field, art a blank placeholder ([HideInInspector] ones
        // stay null: the editor cannot set them). Array and list contents are the player's.
        public static void Wire(Component c)
        {
            for (Type t = c.GetType(); t != null && !Engine.IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f, false) || f.GetValue(c) != null || (Skip != null && Skip(f)))
                        continue;
                    object value = Make(c._gameObject, f);
                    if (value != null)
                        f.SetValue(c, value);
                }
            }
        }

        private static object Make(GameObject owner, FieldInfo f)
        {
            Type ft = f.FieldType;
            if (ft == typeof(string))
                return string.Empty;
            if (ft.IsArray)
                return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(ft);
            if (IsUnityEvent(ft))
                return New(ft);
            if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || f.IsDefined(typeof(HideInInspector), false))
                return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (owner._wireDepth >= MaxDepth || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
                    return null;
                bool rect = owner._transform is RectTransform || ft == typeof(RectTransform) || Engine.IsUiType(ft);
                GameObject child = new GameObject(f.Name, rect);
                child._wireDepth = owner._wireDepth + 1;
                child._transform.SetParent(owner._transform, false);
                if (ft == typeof(GameObject))
                    return child;
                if (typeof(Transform).IsAssignableFrom(ft))
                    return child._transform;
                return child.AddComponent(ft);
            }
            Object art = New(ft) as Object;
            if (art != null)
                art.name = f.Name;
            return art;
        }

        private static object New(Type t)
        {
            ConstructorInfo ctor = t.IsAbstract ? null : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                return ctor != null ? ctor.Invoke(null) : null;
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        internal static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == "UnityEventBase" && t.Namespace == "UnityEngine.Events")
                    return true;
            }
            return false;
        }
    }
}
