// Stand-in for the Unity editor: what a scene or prefab made in the editor holds, written as short code (objects,
// components, the Inspector's field values and the persistent listeners of UI events).
using System;
using System.Collections;
using System.Reflection;
using AssetsCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Build
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // A new object under the parent (a scene root when null) with the components.
        public static GameObject Obj(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        // A new child holding the component.
        public static T Ui<T>(GameObject parent, string name) where T : Component
        {
            return Obj(parent, name, typeof(T)).GetComponent<T>();
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        // A label translated by its key (none: the script sets the text).
        public static Text Label(GameObject parent, string name, string key)
        {
            Text text = Ui<Text>(parent, name);
            if (key != null)
                Add<LocalizeText>(text.gameObject).Key = key;
            return text;
        }

        // A button with its image and label, and the listeners wired in the Inspector.
        public static Button Btn(GameObject parent, string name, string key, params UnityAction[] onClick)
        {
            Button button = Obj(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
            button.targetGraphic = button.GetComponent<Image>();
            Label(button.gameObject, "Text", key);
            foreach (UnityAction a in onClick)
                button.onClick.AddListener(a);
            return button;
        }

        // A tab: a button drawn by its own label.
        public static Button Tab(GameObject parent, string name, string key, params UnityAction[] onClick)
        {
            Text label = Label(parent, name, key);
            Button button = Add<Button>(label.gameObject);
            button.targetGraphic = label;
            foreach (UnityAction a in onClick)
                button.onClick.AddListener(a);
            return button;
        }

        // A control (Toggle, RadioButton, SwitchToggle...) with the Image and Text its script colours.
        public static T Control<T>(GameObject parent, string name, string key) where T : Component
        {
            GameObject go = Obj(parent, name, typeof(Image));
            Label(go, "Text", key);
            T control = Add<T>(go);
            if (control is Selectable selectable)
                selectable.targetGraphic = go.GetComponent<Image>();
            return control;
        }

        // An input field shows what was typed in its text child (masked for a password).
        public static InputField Field(InputField field, bool password = false)
        {
            if (password)
                field.contentType = InputField.ContentType.Password;
            field.textComponent = Ui<Text>(field.gameObject, "Text");
            return field;
        }

        // A Window: the Actor is its child, and what the script's fields got goes under the Actor, so that a
        // closed window hides all of it.
        public static T Win<T>(GameObject parent, string name, bool hideOnAwake) where T : Window
        {
            GameObject go = Obj(parent, name);
            T window = Add<T>(go);
            window.HideOnAwake = hideOnAwake;
            Transform actor = window.Actor.transform;
            foreach (Transform child in go.transform.Children())
            {
                if (child != actor)
                    child.SetParent(actor, false);
            }
            return window;
        }

        private static Transform[] Children(this Transform t)
        {
            Transform[] children = new Transform[t.childCount];
            for (int i = 0; i < children.Length; i++)
                children[i] = t.GetChild(i);
            return children;
        }

        // Sets a serialized field as in the Inspector; an object made for the field when the component was added
        // gives way to the one set.
        public static void Set(object target, string field, object value)
        {
            FieldInfo f = Field(target.GetType(), field);
            object old = f.GetValue(target);
            GameObject placeholder = old as GameObject ?? (old as Component)?.gameObject;
            if (placeholder != null && placeholder.name == field && target is Component owner
                && placeholder.transform.parent != null && !ReferenceEquals(old, value) && !ReferenceEquals(placeholder, value)
                && (placeholder.transform.parent == owner.transform || placeholder.transform.parent.parent == owner.transform))
                Object.DestroyImmediate(placeholder);
            if (value is IList list && f.FieldType.IsArray && !(value is Array))
            {
                Array array = Array.CreateInstance(f.FieldType.GetElementType(), list.Count);
                list.CopyTo(array, 0);
                value = array;
            }
            f.SetValue(target, value);
        }

        // A fresh object (under the component's own unless a parent is given) set into the field: objects made by
        // field wiring stop a few levels down, so nested parts are made this way.
        public static GameObject Part(Component owner, string field, GameObject parent = null)
        {
            GameObject go = Obj(parent ?? owner.gameObject, field);
            Set(owner, field, go);
            return go;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target.GetType(), field).GetValue(target);
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        // The scene's camera, tagged as Unity's template scene tags it.
        public static Camera MainCamera()
        {
            GameObject go = Obj(null, "Main Camera", typeof(Camera));
            go.tag = "MainCamera";
            return go.GetComponent<Camera>();
        }

        // A screen-space canvas at the scene root.
        public static GameObject Canvas(string name)
        {
            return Obj(null, name, typeof(Canvas));
        }
    }
}
