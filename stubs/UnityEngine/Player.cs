// Stand-in for the Unity player's host side: steps frames and reads typed commands in place of a
// screen and a mouse (wait, click, down/move/up, scroll, send, show, quit).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        const int PointerFrames = 3;

        /// <summary>An object by its full path from a scene root, else the first (active first) whose path ends with it.</summary>
        public static GameObject Find(string path)
        {
            foreach (GameObject root in Engine.SceneRoots)
            {
                if (root.name == path) return root;
                if (path.StartsWith(root.name + "/")) { Transform t = root.transform.Find(path.Substring(root.name.Length + 1)); if (t != null) return t.gameObject; }
            }
            var all = Engine.SceneRoots.SelectMany(r => r.Walk()).Where(g => g.transform.Path == path || g.transform.Path.EndsWith("/" + path)).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }

        /// <summary>Reads commands until quit or the end of the input; returns the exit code.</summary>
        public static int Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0 || a[0].StartsWith("#")) continue;
                if (a[0] == "quit") break;
                try { Do(a, output); }
                catch (Exception e) { output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            }
            return 0;
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Do(string[] a, TextWriter output)
        {
            switch (a[0])
            {
                case "wait": Engine.Run(F(a[1])); break;
                case "click":
                    {
                        GameObject go = Need(a[1]);
                        Button b = go.GetComponent<Button>();
                        if (b == null || !go.activeInHierarchy || !b.interactable || !b.enabled) output.WriteLine("not clickable: " + a[1]);
                        else b.onClick.Invoke();
                        Engine.Step();
                        break;
                    }
                case "down": EventSystem.Down(new Vector2(F(a[1]), F(a[2]))); Frames(); break;
                case "move": EventSystem.Move(new Vector2(F(a[1]), F(a[2]))); Frames(); break;
                case "up": EventSystem.Up(new Vector2(F(a[1]), F(a[2]))); Frames(); break;
                case "scroll": Need(a[1]).GetComponent<ScrollRect>().Drag(new Vector2(F(a[2]), F(a[3]))); Engine.Step(); break;
                case "send": Send(Need(a[1]), a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); Engine.Step(); break;
                case "show": Show(a.Length > 1 ? Need(a[1]) : null, output); break;
                default: output.WriteLine("unknown command: " + a[0]); break;
            }
        }

        static void Frames() { for (int i = 0; i < PointerFrames; i++) Engine.Step(); }

        static GameObject Need(string path) { return Find(path) ?? throw new ArgumentException("no object " + path); }

        /// <summary>What a scene's control wired to that public method would do.</summary>
        public static void Send(GameObject go, string method, string arg)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                object[] args = arg == null ? new object[0] : new[] { System.Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                m.Invoke(c, args);
                return;
            }
            throw new ArgumentException(go.name + " has no public " + method);
        }

        public static void Show(GameObject from, TextWriter output)
        {
            foreach (GameObject root in from == null ? Engine.SceneRoots.ToArray() : new[] { from })
                Show(root, 0, output);
        }

        static void Show(GameObject go, int depth, TextWriter output)
        {
            if (!go.activeInHierarchy) return;
            string s = new string(' ', depth * 2) + go.name;
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled && t.text.Length > 0) s += " \"" + t.text + "\"";
            Button b = go.GetComponent<Button>();
            if (b != null) s += b.interactable ? " [button]" : " [button off]";
            Image img = go.GetComponent<Image>();
            if (img != null && img.fillAmount < 1) s += " fill=" + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            if (go.transform is RectTransform rt && rt.sizeDelta.x > 0) s += " @" + (Vector2)rt.TransformPoint(new Vector3((0.5f - rt.pivot.x) * rt.sizeDelta.x, (0.5f - rt.pivot.y) * rt.sizeDelta.y, 0));
            else if (go.GetComponent<Collider>() != null && Camera.main != null) s += " @" + (Vector2)Camera.main.WorldToScreenPoint(go.transform.position);
            output.WriteLine(s);
            foreach (Transform c in go.transform) Show(c.gameObject, depth + 1, output);
        }
    }
}
