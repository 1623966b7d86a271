// Stand-in for the Unity player's input: the player's commands (wait, until, call, click, type, show, key, quit),
// one a line, taps and typing done through the UI components as a finger would.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using AssetsCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Runs text commands one per line in place of a player's touches and keys, and steps frames
    /// while no command is waiting. Unlike Unity's input, no command goes through the EventSystem's
    /// raycasts or input module, so taps, typing and key presses reach the named components
    /// directly.
    /// </summary>
    public sealed class Commands
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public Commands(TextReader input)
        {
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    _lines.Add(line);
                _lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public bool Failed { get; private set; }

        // Frames run while no command is waiting; the end of the input stops the player like quit.
        public void Run()
        {
            while (!Engine.QuitRequested)
            {
                string line;
                if (_lines.TryTake(out line))
                {
                    if (!Execute(line))
                        return;
                }
                else if (_lines.IsCompleted)
                    return;
                else
                    Program.Frame();
            }
        }

        private static void Say(string text)
        {
            Console.WriteLine("[player] " + text);
        }

        private bool Execute(string line)
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#"))
                return true;
            Console.WriteLine("> " + text);
            string[] head = text.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (head[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        Wait(Seconds(head, 1, 0));
                        break;
                    case "until":
                        Until(head[1], Seconds(head, 2, 30));
                        break;
                    case "call":
                        List<string> args = Tokens(StripComment(text)).Skip(2).ToList();
                        Call(head[1], args);
                        break;
                    case "click":
                        Click(head[1]);
                        break;
                    case "type":
                        Type(head[1], head.Length > 2 ? Unquote(head[2]) : string.Empty);
                        break;
                    case "show":
                        Show(head.Length > 1 ? head[1] : null);
                        break;
                    case "key":
                        Key(head[1]);
                        break;
                    default:
                        Say("error: unknown command " + head[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    Say("error: the game's code threw " + e.InnerException);
                else
                    Say("error: " + e.Message);
            }
            return true;
        }

        private static float Seconds(string[] head, int index, float fallback)
        {
            return head.Length > index ? float.Parse(StripComment(head[index]).Trim(), CultureInfo.InvariantCulture) : fallback;
        }

        private static string StripComment(string s)
        {
            int hash = s.IndexOf(" #", StringComparison.Ordinal);
            return hash >= 0 ? s.Substring(0, hash) : s;
        }

        private static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        // Whitespace-separated, "double quoted" tokens may hold spaces.
        private static IEnumerable<string> Tokens(string s)
        {
            StringBuilder token = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in s)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        yield return token.ToString();
                    token.Clear();
                    any = false;
                }
                else
                {
                    token.Append(c);
                    any = true;
                }
            }
            if (any)
                yield return token.ToString();
        }

        // ---- wait, until ----

        private static void Wait(float seconds)
        {
            double end = Program.GameTime + seconds - Program.Step / 2;
            while (Program.GameTime < end && !Engine.QuitRequested)
                Program.Frame();
        }

        // The timeout counts game time and, when the player does not sleep, real time too: the server answers in real time.
        // TYPE.MEMBER...: until that object is active (a window: visible), or that value is true.
        private void Until(string typeName, float seconds)
        {
            Type type = typeName.Contains('.') ? null : FindType(typeName);
            double game = Program.GameTime;
            double real = Program.RealTime;
            while (type != null ? !Present(type) : !Active(typeName))
            {
                if (Engine.QuitRequested || (Program.GameTime - game >= seconds && Program.RealTime - real >= seconds))
                {
                    Failed = true;
                    Say("until " + typeName + " failed: none after " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
                    return;
                }
                Program.Frame();
            }
            Say("until " + typeName + ": ok after " + (Program.GameTime - game).ToString("0.0", CultureInfo.InvariantCulture) + " s");
        }

        private bool Active(string path)
        {
            object value;
            try
            {
                value = Resolve(path, false);
            }
            catch (Exception)
            {
                return false;
            }
            GameObject go = value as GameObject ?? (value as Component)?.gameObject;
            if (go != null)
                return go.activeInHierarchy && (!(value is Window window) || window.IsVisible);
            return value is bool b ? b : value != null;
        }

        private static bool Present(Type type)
        {
            foreach (Object o in Object.FindObjectsOfType(type))
            {
                Window window = o as Window;
                if (window == null || window.IsVisible)
                    return true;
            }
            return false;
        }

        // The key is down (Input.GetKeyDown) for one frame.
        private static void Key(string name)
        {
            Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), StripComment(name).Trim(), true));
            Program.Frame();
        }

        // ---- call ----

        private void Call(string target, List<string> args)
        {
            string typeName;
            string method;
            Split(target, out typeName, out method);
            Type type = FindType(typeName);
            MethodInfo m = FindMethod(type, method, args.Count);
            object instance = m.IsStatic ? null : Instance(type);
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            object result = m.Invoke(instance, values);
            if (m.ReturnType != typeof(void))
                Say(target + " -> " + (result ?? "null"));
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Members | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    int required = ps.Count(p => !p.IsOptional && !p.IsDefined(typeof(ParamArrayAttribute)));
                    if (argCount >= required && argCount <= ps.Length)
                        return m;
                }
            }
            throw new MissingMethodException(type.Name + "." + name + " with " + argCount + " argument(s)");
        }

        private static object Convert(string arg, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return arg;
            if (type.IsEnum)
                return Enum.Parse(type, arg, true);
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        // ---- click, type ----

        // The Button or Toggle in the member, or the object's pointer handlers, as a tap; a method is called as a
        // button wired to it in the editor would.
        private void Click(string target)
        {
            object value = Resolve(target, true);
            GameObject go = value as GameObject ?? (value as Component)?.gameObject;
            if (go == null)
            {
                if (value != null)
                    Say("error: " + target + " is a " + value.GetType().Name + ", not an object to tap");
                return;
            }
            if (!go.activeInHierarchy)
            {
                Say("click: " + target + " is not active, nothing happens");
                return;
            }
            Selectable selectable = value as Selectable ?? go.GetComponent<Selectable>();
            if (selectable != null && !selectable.IsInteractable())
            {
                Say("click: " + target + " is not interactable, nothing happens");
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.clickTime = Time.time;
            RaycastResult hit = new RaycastResult();
            hit.gameObject = go;
            data.pointerCurrentRaycast = hit;
            // A real tap in Unity raycasts, then sends pointer-down, pointer-up and click, and
            // each event bubbles up to the nearest parent that handles it. Here no pointer-up is
            // sent, and only handlers on the target object itself get the down and click events,
            // in that order.
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                h.OnPointerDown(data);
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
                h.OnPointerClick(data);
        }

        // A slider is dragged to the value, as a finger would.
        private void Type(string target, string text)
        {
            object value = Resolve(target, false);
            Slider slider = value as Slider;
            if (slider != null)
            {
                if (!slider.gameObject.activeInHierarchy || !slider.IsInteractable())
                    Say("type: " + target + " is not active or not interactable, nothing happens");
                else
                    slider.value = float.Parse(text, CultureInfo.InvariantCulture);
                return;
            }
            InputField field = value as InputField;
            if (field == null)
            {
                Say("error: " + target + " is not an InputField or a Slider");
                return;
            }
            if (!field.gameObject.activeInHierarchy)
            {
                Say("type: " + target + " is not active, nothing is typed");
                return;
            }
            // Unlike typing on a device, the whole text is set in one step instead of being keyed
            // in character by character.
            field.ActivateInputField();
            field.text = text;
            if (field.isFocused)
                field.DeactivateInputField();
            else
                field.onEndEdit.Invoke(field.text);
        }

        // TYPE.MEMBER[.MEMBER...], each member a field or property, optionally indexed: Buttons[1].
        private object Resolve(string target, bool methodIsTap)
        {
            string[] parts = target.Split('.');
            Type type = FindType(parts[0]);
            object current = null;
            bool haveInstance = false;
            for (int i = 1; i < parts.Length; i++)
            {
                string name = parts[i];
                string index = null;
                int bracket = name.IndexOf('[');
                if (bracket >= 0)
                {
                    index = name.Substring(bracket + 1, name.Length - bracket - 2);
                    name = name.Substring(0, bracket);
                }
                Type owner = haveInstance ? current.GetType() : type;
                MemberInfo member = FindMember(owner, name);
                if (member == null)
                {
                    if (methodIsTap && i == parts.Length - 1)
                    {
                        MethodInfo m = FindMethod(owner, name, 0);
                        object[] defaults = m.GetParameters().Select(p => p.DefaultValue).ToArray();
                        m.Invoke(m.IsStatic ? null : (haveInstance ? current : Instance(type)), defaults);
                        return null;
                    }
                    throw new MissingMemberException(owner.Name + "." + name);
                }
                bool isStatic = member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetGetMethod(true).IsStatic;
                if (!haveInstance && !isStatic)
                    current = Instance(type);
                object value = member is FieldInfo fi ? fi.GetValue(isStatic ? null : current) : ((PropertyInfo)member).GetValue(isStatic ? null : current);
                if (index != null)
                    value = Item(value, index);
                current = value;
                haveInstance = true;
                if (current == null)
                    throw new NullReferenceException(target + ": " + name + " is null");
            }
            return current;
        }

        // A list's item by position; an object's child by position, or by name or path ("Cap/BuyButton").
        private static object Item(object value, string index)
        {
            int i;
            bool number = int.TryParse(index, NumberStyles.None, CultureInfo.InvariantCulture, out i);
            if (value is IList list)
                return list[number ? i : throw new FormatException("a list takes a position, not " + index)];
            Transform t = (value as GameObject)?.transform ?? (value as Component)?.transform;
            if (t == null)
                throw new InvalidOperationException(value.GetType().Name + " has no items or children");
            return number ? t.GetChild(i) : t.Find(index);
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo[] found = t.GetMember(name, MemberTypes.Field | MemberTypes.Property, Members | BindingFlags.DeclaredOnly);
                if (found.Length > 0)
                    return found[0];
            }
            return null;
        }

        private static void Split(string target, out string typeName, out string member)
        {
            int dot = target.LastIndexOf('.');
            if (dot <= 0)
                throw new ArgumentException("expected TYPE.MEMBER, got " + target);
            typeName = target.Substring(0, dot);
            member = target.Substring(dot + 1);
        }

        // ---- show ----

        // The active Text components under the first active TYPE, or of every loaded scene.
        // TYPE.MEMBER...: the texts under that object, or that value (an asset: its name).
        private void Show(string typeName)
        {
            Text[] texts;
            if (typeName == null)
                texts = Object.FindObjectsOfType<Text>();
            else if (typeName.Contains('.'))
            {
                object value = Resolve(typeName, false);
                GameObject go = value as GameObject ?? (value as Component)?.gameObject;
                if (go == null)
                {
                    Console.WriteLine(typeName + ": " + (value is Object asset ? asset.name : value));
                    return;
                }
                texts = go.GetComponentsInChildren<Text>();
            }
            else
            {
                Object[] found = Object.FindObjectsOfType(FindType(typeName));
                if (found.Length == 0)
                {
                    Say("show: no active " + typeName);
                    return;
                }
                texts = ((Component)found[0]).GetComponentsInChildren<Text>();
            }
            foreach (Text t in texts)
            {
                if (t.enabled && !string.IsNullOrEmpty(t.text))
                    Console.WriteLine(PathOf(t.transform) + ": " + t.text.Replace("\r", string.Empty).Replace("\n", "\\n"));
            }
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // ---- types and instances ----

        private object Instance(Type type)
        {
            Object[] found = Object.FindObjectsOfType(type);
            if (found.Length == 0)
                throw new InvalidOperationException("no active " + type.Name);
            return found[0];
        }

        // Script classes first, then the game's other classes (for static methods).
        private static int Rank(Type t)
        {
            return (typeof(Object).IsAssignableFrom(t) ? 2 : 0) + (t.Assembly.GetName().Name == "Game" ? 1 : 0);
        }

        private Type FindType(string name)
        {
            Type type;
            if (_types.TryGetValue(name, out type))
                return type;
            // The game's scripts may not be loaded yet when the first command names one of them.
            typeof(Client).Assembly.GetType(name);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in all)
                {
                    if ((t.Name == name || t.FullName == name) && (type == null || Rank(t) > Rank(type)))
                        type = t;
                }
            }
            if (type == null)
                throw new TypeLoadException("no class " + name);
            _types[name] = type;
            return type;
        }
    }
}
