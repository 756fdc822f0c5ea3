// Stand-in for Unity's asset and platform services: Resources.Load from the output's
// Resources/ folder (views and prefabs are plain text, built into GameObject trees by ViewLoader),
// layers from ProjectSettings/Layers.txt, PlayerPrefs and persistentDataPath kept in files, and
// SceneManager.LoadScene running the scene builder the host registered under that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// In this stub isDone is already true when the operation is created, unlike Unity, where it
    /// turns true only when the operation has finished.
    /// </summary>
    public class AsyncOperation { public bool isDone = true; }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, List<string>> s_index;
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        static Dictionary<string, List<string>> Index()
        {
            if (s_index != null) return s_index;
            s_index = new Dictionary<string, List<string>>();
            if (Directory.Exists(Root))
                foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (!s_index.TryGetValue(key, out var list)) s_index[key] = list = new List<string>();
                    list.Add(f);
                }
            return s_index;
        }

        static Type KindOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return typeof(GameObject);
                case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
                case ".png": case ".jpg": return typeof(Sprite);
                default: return typeof(TextAsset);
            }
        }

        static Object LoadFile(string file, Type want)
        {
            string key = file + "|" + want.Name;
            if (s_cache.TryGetValue(key, out Object o) && o) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            Type kind = KindOf(file);
            if (kind == typeof(GameObject)) o = ViewLoader.Load(name, File.ReadAllLines(file));
            else if (kind == typeof(AudioClip)) o = new AudioClip { name = name, length = WavLength(file) };
            else if (kind == typeof(Sprite)) o = want == typeof(Texture2D) || want == typeof(Texture) ? (Object)new Texture2D { name = name } : new Sprite { name = name };
            else o = new TextAsset { name = name, text = File.ReadAllText(file) };
            return s_cache[key] = o;
        }

        static float WavLength(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            if (b.Length < 44) return 0;
            int byteRate = BitConverter.ToInt32(b, 28);
            return byteRate == 0 ? 0 : (b.Length - 44) / (float)byteRate;
        }

        static bool Fits(string file, Type want)
        {
            Type kind = KindOf(file);
            return want == typeof(Object) || want.IsAssignableFrom(kind) || (kind == typeof(Sprite) && typeof(Texture).IsAssignableFrom(want));
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (!Index().TryGetValue(path, out var files)) return null;
            string file = files.FirstOrDefault(f => Fits(f, type));
            return file == null ? null : LoadFile(file, type);
        }
        /// <summary>
        /// This stub unloads nothing and returns an operation that is already done, unlike Unity,
        /// which frees unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    static class Layers
    {
        static Dictionary<string, int> s_layers;
        static Dictionary<string, int> Table()
        {
            if (s_layers != null) return s_layers;
            s_layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length == 2 && int.TryParse(p[0], out int i)) s_layers[p[1].Trim()] = i;
                }
            return s_layers;
        }
        public static int NameToLayer(string name) { return Table().TryGetValue(name, out int i) ? i : -1; }
    }

    public static class Application
    {
        static string s_path;
        /// <summary>Settable by the host, so tests keep their saves in a temp folder.</summary>
        public static string persistentDataPath
        {
            get { if (s_path == null) persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "merge-defense"); return s_path; }
            // Unlike Unity's read-only property, setting it also creates the folder and drops the
            // cached PlayerPrefs, so the next read loads them from the new folder's file.
            set { s_path = value; Directory.CreateDirectory(value); PlayerPrefs.s_values = null; }
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values()
        {
            if (s_values != null) return s_values;
            var v = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) v[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                }
            return s_values = v;
        }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out string s) ? s : defaultValue; }
        /// <summary>
        /// In this stub every SetString writes the whole file at once, unlike Unity, which writes
        /// to disk only on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) { Values()[key] = value; Save(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values().Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>
    /// Builds a GameObject tree from a view or prefab file: one object per line,
    /// <c>path [tag=.. layer=.. pos=x,y,z rot=x,y,z scale=x,y,z rect=x,y,w,h pivot=x,y inactive] | Component member=value ... | ...</c>.
    /// A first line <c>ui</c> gives every object a RectTransform. Values: numbers, bools, enum names, "quoted strings",
    /// vectors as x,y[,z], colours as r,g,b[,a], <c>@path</c> for an object of the same file, <c>res:path</c> for a resource;
    /// an EventTrigger takes <c>PointerDown=path#Method</c> entries.
    /// </summary>
    public static class ViewLoader
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static GameObject Load(string rootName, IEnumerable<string> lines)
        {
            var rows = lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
            bool ui = rows.Count > 0 && rows[0] == "ui";
            if (ui) rows.RemoveAt(0);
            var objects = new Dictionary<string, GameObject>();
            GameObject root = new GameObject(rootName, ui, true);
            objects["."] = root;
            var parsed = new List<(GameObject, List<string[]>)>();
            foreach (string row in rows)
            {
                List<string[]> parts = row.Split('|').Select(Tokens).ToList();
                string path = parts[0][0];
                GameObject go;
                if (!objects.TryGetValue(path, out go))
                {
                    int slash = path.LastIndexOf('/');
                    GameObject parent = slash < 0 ? root : objects[path.Substring(0, slash)];
                    go = new GameObject(path.Substring(slash + 1), ui, false);
                    go.transform.SetParent(parent.transform, false);
                    objects[path] = go;
                }
                parsed.Add((go, parts));
            }
            foreach (var (go, parts) in parsed)
            {
                foreach (string attr in parts[0].Skip(1)) ObjectAttr(go, attr);
                foreach (string[] comp in parts.Skip(1).Where(p => p.Length > 0))
                {
                    Type t = Find(comp[0]);
                    Component c = go.GetComponent(t) ?? go.AddComponent(t);
                    foreach (string kv in comp.Skip(1))
                    {
                        int eq = kv.IndexOf('=');
                        Assign(c, kv.Substring(0, eq), kv.Substring(eq + 1), objects);
                    }
                }
            }
            return root;
        }

        static string[] Tokens(string s)
        {
            var list = new List<string>(); var cur = new System.Text.StringBuilder(); bool q = false, any = false;
            foreach (char ch in s)
            {
                if (ch == '"') { q = !q; any = true; continue; }
                if (char.IsWhiteSpace(ch) && !q) { if (any) list.Add(cur.ToString()); cur.Clear(); any = false; continue; }
                cur.Append(ch); any = true;
            }
            if (any) list.Add(cur.ToString());
            return list.ToArray();
        }

        static Type Find(string name)
        {
            if (s_types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => x.Name == name && typeof(Component).IsAssignableFrom(x)).OrderBy(x => x.Namespace != null && x.Namespace.StartsWith("UnityEngine") ? 0 : 1).FirstOrDefault();
            if (t == null) throw new InvalidOperationException("unknown component " + name);
            return s_types[name] = t;
        }

        static void ObjectAttr(GameObject go, string attr)
        {
            if (attr == "inactive") { go.m_activeSelf = false; return; }
            int eq = attr.IndexOf('=');
            string k = attr.Substring(0, eq), v = attr.Substring(eq + 1);
            float[] n = k == "tag" || k == "layer" ? null : Floats(v);
            switch (k)
            {
                case "tag": go.tag = v; break;
                case "layer": go.layer = int.TryParse(v, out int l) ? l : Layers.NameToLayer(v); break;
                case "pos": go.transform.localPosition = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); break;
                case "rot": go.transform.localRotation = Quaternion.Euler(n[0], n[1], n[2]); break;
                case "scale": go.transform.localScale = new Vector3(n[0], n[1], n[2]); break;
                case "rect":
                    var rt = (RectTransform)go.transform;
                    rt.anchoredPosition = new Vector2(n[0], n[1]); rt.sizeDelta = new Vector2(n[2], n[3]); break;
                case "pivot": ((RectTransform)go.transform).pivot = new Vector2(n[0], n[1]); break;
                default: throw new InvalidOperationException("unknown attribute " + attr);
            }
        }

        static float[] Floats(string v) { return v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); }

        static void Assign(Component c, string key, string value, Dictionary<string, GameObject> objects)
        {
            if (c is EventTrigger et && Enum.TryParse(key, out EventTriggerType type))
            {
                int hash = value.IndexOf('#');
                et.AddEntry(type, objects[value.Substring(0, hash)], value.Substring(hash + 1));
                return;
            }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = null; PropertyInfo p = null;
            for (Type t = c.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                f = t.GetField(key, all | BindingFlags.DeclaredOnly);
                if (f == null) p = t.GetProperty(key, all | BindingFlags.DeclaredOnly);
            }
            if (f == null && (p == null || !p.CanWrite)) throw new InvalidOperationException(c.GetType().Name + " has no member " + key);
            Type mt = f != null ? f.FieldType : p.PropertyType;
            object val = Convert(value, mt, objects);
            if (f != null) f.SetValue(c, val); else p.SetValue(c, val);
        }

        static object Convert(string v, Type t, Dictionary<string, GameObject> objects)
        {
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t == typeof(Vector2)) { float[] n = Floats(v); return new Vector2(n[0], n[1]); }
            if (t == typeof(Vector3)) { float[] n = Floats(v); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); }
            if (t == typeof(Color)) { float[] n = Floats(v); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1); }
            if (t.IsArray) { var items = v.Split(',').Select(x => Convert(x, t.GetElementType(), objects)).ToArray(); Array a = Array.CreateInstance(t.GetElementType(), items.Length); items.CopyTo(a, 0); return a; }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.StartsWith("res:")) return Resources.Load(v.Substring(4), t);
                GameObject go = objects[v.TrimStart('@')];
                if (t == typeof(GameObject)) return go;
                return go.GetComponent(t) ?? throw new InvalidOperationException(v + " has no " + t.Name);
            }
            return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static string s_current = "";
        /// <summary>The host registers how each scene is built, in place of Unity's scene assets.</summary>
        public static void Register(string name, Action builder) { s_builders[name] = builder; }
        public static Scene GetActiveScene() { return new Scene { name = s_current }; }
        /// <summary>Replaces the current scene at the end of the frame (at once outside a frame).</summary>
        public static void LoadScene(string name)
        {
            if (!s_builders.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            Action load = () => { Engine.Reset(); s_current = name; build(); };
            if (Engine.InFrame) Engine.PendingScene = load; else load();
        }
    }
}
