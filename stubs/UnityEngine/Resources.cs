// Stand-in for Unity's Resources and PlayerPrefs. Resources read the folder Resources beside the build
// output: a text prefab (.prefab) loads as a GameObject asset, a text file as a TextAsset, and missing art
// (Sprite, AudioClip, Font, Texture) as a blank placeholder named by its path. PlayerPrefs persist to a file
// in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found)) return found;
            string file = FindFile(path);
            if (file != null && file.EndsWith(".prefab") && type.IsAssignableFrom(typeof(GameObject)))
                found = Prefab.Parse(File.ReadAllLines(file), path);
            else if (file != null && type.IsAssignableFrom(typeof(TextAsset)) && !file.EndsWith(".prefab"))
                found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            else if (type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type))
            {
                found = (Object)Activator.CreateInstance(type, true);
                found.name = path;
            }
            cache[key] = found;
            return found;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }
    }

    /// <summary>
    /// Text prefab: a line at column 0 is a node, its slash path from the root, " !inactive" after it
    /// makes it inactive; an indented line adds a component by its short type name, with optional
    /// "member=value" settings separated by " | "; an indented "@tag=value" sets the node's tag.
    /// </summary>
    static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines, string path)
        {
            var nodes = new Dictionary<string, GameObject>();
            GameObject root = null, current = null;
            int n = 0;
            foreach (string raw in lines)
            {
                n++;
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (!char.IsWhiteSpace(line[0]))
                {
                    bool inactive = line.EndsWith(" !inactive");
                    string nodePath = inactive ? line.Substring(0, line.Length - 10).Trim() : line;
                    int slash = nodePath.LastIndexOf('/');
                    current = new GameObject(slash < 0 ? nodePath : nodePath.Substring(slash + 1), true);
                    if (root == null) root = current;
                    else if (slash < 0 || !nodes.ContainsKey(nodePath.Substring(0, slash)))
                        throw new FormatException(path + ":" + n + ": parent of " + nodePath + " is not listed above it");
                    else
                    {
                        Transform parent = nodes[nodePath.Substring(0, slash)].transform;
                        current.transform._parent = parent;
                        parent.children.Add(current.transform);
                    }
                    nodes[nodePath] = current;
                    if (inactive) current.SetActive(false);
                    continue;
                }
                string spec = line.Trim();
                if (spec.StartsWith("@")) { Assign(current, spec.Substring(1)); continue; }
                int space = spec.IndexOf(' ');
                string typeName = space < 0 ? spec : spec.Substring(0, space);
                Type type = Resolve(typeName);
                if (type == null) throw new FormatException(path + ":" + n + ": unknown component " + typeName);
                Component c = current.AddComponent(type);
                if (space > 0)
                    foreach (string setting in spec.Substring(space + 1).Split(new[] { " | " }, StringSplitOptions.None))
                        Assign(c, setting);
            }
            return root;
        }

        static void Assign(object target, string setting)
        {
            int eq = setting.IndexOf('=');
            string member = setting.Substring(0, eq).Trim(), text = setting.Substring(eq + 1);
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(target, Convert(text, f.FieldType)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(text, p.PropertyType)); return; }
            }
            throw new FormatException("no member " + member + " on " + target.GetType().Name);
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(text, type);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        internal static Type Resolve(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly a in assemblies.ToArray())
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    if (!assemblies.Any(x => x.GetName().Name == r.Name))
                        try { assemblies.Add(Assembly.Load(r)); } catch (Exception) { }
            foreach (Assembly a in assemblies)
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                found = all.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (found != null) break;
            }
            types[name] = found;
            return found;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
        /// <summary>
        /// Every set or delete writes the whole file at once, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
