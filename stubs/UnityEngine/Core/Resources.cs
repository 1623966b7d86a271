// Stand-in for the Unity engine: Resources, TextAsset, AssetBundle and ScriptableObject. Text assets are the files of
// Engine.ResourcesPath, prefabs and other assets come from the player's registry, missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Engine.FindAsset(path);
            if (asset != null)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                    return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return go.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null)
                    return TextAsset.FromFile(file);
            }
            // Where Unity would give null for a path it cannot find, this can still return a blank
            // object.
            return Placeholder(path, systemTypeInstance);
        }

        // Registered assets below the folder, then the text files in it (and in its subfolders).
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object asset in Engine.AssetsUnder(path))
            {
                if (asset is T t)
                    result.Add(t);
                else if (asset is GameObject go && go.GetComponent<T>() is T c)
                    result.Add(c);
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(Engine.ResourcesPath, path);
                List<string> files = new List<string>();
                if (Directory.Exists(dir))
                    files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                else if (FindFile(path) != null)
                    files.Add(FindFile(path));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                    result.Add((T)(Object)TextAsset.FromFile(file));
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed and the operation is complete at once, unlike Unity, which unloads
            // assets that are no longer referenced over the following frames.
            return AsyncOperation.Completed();
        }

        // "Localization/ENG" is the file Localization/ENG.* (any extension).
        private static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (name.Length == 0 || !Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                // Unity finds a resource only when its path leaves out the extension; here a name
                // that includes the extension also matches.
                if (Path.GetFileNameWithoutExtension(file) == name || Path.GetFileName(file) == name)
                    return file;
            }
            return null;
        }

        // Missing art (any Object type that is not a GameObject, a component or a text) is a blank one, made once.
        private static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type == typeof(GameObject)
                || typeof(Component).IsAssignableFrom(type) || type == typeof(TextAsset))
                return null;
            return Engine.MakeAsset(path + "|" + type.FullName, () =>
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = Engine.LastSegment(path);
                return art;
            });
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        private TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        internal static TextAsset FromFile(string file)
        {
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }
    }

    // Any downloaded file opens as a bundle; its assets are the player's registered ones.
    public class AssetBundle : Object
    {
        private static readonly HashSet<string> _open = new HashSet<string>();
        private readonly List<Object> _loaded = new List<Object>();
        private string _path;

        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (!_open.Add(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            return new AssetBundle { _path = full, name = Path.GetFileName(full) };
        }

        public Object LoadAsset(string name)
        {
            Object asset = _path != null ? Engine.FindAsset(name) : null;
            if (asset != null)
                _loaded.Add(asset);
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (_path == null)
                return;
            _open.Remove(_path);
            _path = null;
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in _loaded)
                    Engine.DestroyNow(asset);
            }
            _loaded.Clear();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs here, unlike Unity, which also calls Awake and OnEnable on
            // the new instance.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
