// Stand-in for UnityEngine's object model: Object (with Unity's null semantics), GameObject,
// Component, Behaviour, Transform and RectTransform, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity's object graph in memory: objects that compare equal to null once destroyed,
    /// game objects that hold components and a transform tree, lifecycle calls on activation, and
    /// Instantiate by copying the tree and remapping references within it.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";
        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the short type name appears, giving "Cube (GameObject)", where Unity writes the
        /// namespace-qualified name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation); }

        /// <summary>Deferred to the end of the frame, as Unity's.</summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        /// <summary>
        /// The delay t is ignored: the object goes at the end of the current frame, whereas Unity
        /// waits t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_isAsset;
        [NonSerialized] internal Transform m_transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            m_isAsset = asset;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Engine.Roots.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return p == null ? !m_isAsset : p.m_gameObject.activeInHierarchy;
            }
        }
        internal bool InAsset { get { Transform t = m_transform; while (t.m_parent != null) t = t.m_parent; return t.m_gameObject.m_isAsset; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            if (value) { m_activeSelf = true; Lifecycle.Activate(this); }
            else
            {
                List<GameObject> was = Walk().Where(g => g.activeInHierarchy).ToList();
                m_activeSelf = false;
                Lifecycle.Deactivate(was);
            }
        }
        /// <summary>An active object by its path from a scene root, or by name anywhere.</summary>
        public static GameObject Find(string path)
        {
            foreach (GameObject root in Engine.SceneRoots)
                foreach (GameObject g in root.Walk())
                    if (g.activeInHierarchy && (g.transform.Path == path || (!path.Contains("/") && g.name == path))) return g;
            return null;
        }

        /// <summary>This object and every descendant, depth first in sibling order.</summary>
        public IEnumerable<GameObject> Walk()
        {
            yield return this;
            foreach (Transform c in m_transform.m_children.ToList())
                foreach (GameObject g in c.m_gameObject.Walk()) yield return g;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!InAsset) Engine.Register(c);
            if (activeInHierarchy && !Lifecycle.Suspended) Lifecycle.Activate(this, c);
            return c;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Walk())
            {
                if (!includeInactive && !g.activeInHierarchy && !InAsset) continue;
                Component c = g.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Walk().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        /// <summary>
        /// A method that no script defines is skipped without a message, and inactive objects still
        /// receive the call; Unity by default logs an error when there is no receiver and sends
        /// nothing to an inactive object.
        /// </summary>
        public void SendMessage(string method, object arg = null) { Lifecycle.Send(this, method, arg); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return m_gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method, object arg = null) { m_gameObject.SendMessage(method, arg); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject.activeInHierarchy)
                {
                    if (value) Lifecycle.Activate(m_gameObject, mb); else Lifecycle.Disable(mb, false);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; } }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        [NonSerialized] internal Vector3 m_localPosition;
        [NonSerialized] internal Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int i) { return m_children[i]; }
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = m_gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this); else Engine.Roots.Remove(m_gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (!m_gameObject.m_isAsset) Engine.Roots.Add(m_gameObject);
            // Only world position and rotation are restored and localScale is kept as is, so the
            // world scale changes under a scaled parent; Unity also adjusts localScale to keep the
            // lossy scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool nowActive = m_gameObject.activeInHierarchy;
            if (wasActive && !nowActive) Lifecycle.Deactivate(m_gameObject.Walk().ToList());
            else if (!wasActive && nowActive) Lifecycle.Activate(m_gameObject);
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 l = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? l : m_parent.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = m_parent == null ? w : m_parent.InverseTransformPoint(w);
            Vector3 r = Quaternion.Inverse(m_localRotation) * (q - m_localPosition);
            return new Vector3(Div(r.x, m_localScale.x), Div(r.y, m_localScale.y), Div(r.z, m_localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        /// <summary>Finds a descendant by a path of names; empty segments are skipped.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.m_children.FirstOrDefault(c => c.name == part && !c.m_destroyed);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// Root objects report index 0 here and SetSiblingIndex leaves them alone, whereas Unity
        /// also orders the roots of a scene as siblings.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int i)
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(i, m_parent.m_children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public string Path { get { return m_parent == null ? name : m_parent.Path + "/" + name; } }
    }

    /// <summary>anchoredPosition is the local position's x and y; rect spans sizeDelta around the pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
        /// <summary>
        /// Unity's rect adds the span between the anchors in the parent to sizeDelta; here the size
        /// is sizeDelta alone, so the two agree only when the anchors meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        /// <summary>Whether a screen point falls inside this rect (UI sits on screen pixels).</summary>
        public bool Contains(Vector2 screen)
        {
            if (sizeDelta.x <= 0 || sizeDelta.y <= 0) return false;
            Vector3 l = InverseTransformPoint(new Vector3(screen.x, screen.y, position.z));
            return rect.Contains(new Vector2(l.x, l.y));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }

    /// <summary>Copies an object tree as Instantiate does: serialized fields copied, references inside the tree remapped.</summary>
    static class Cloner
    {
        public interface IFixup { void CopyFrom(Component src, Func<Object, Object> remap); }

        public static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            Lifecycle.Suspended = true;
            try
            {
                copy = CopyTree(src, map, true);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform))
                        CopyFields(sc, (Component)pair.Value, o => o != null && map.TryGetValue(o, out Object m) ? m : o);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (pos.HasValue) copy.transform.position = pos.Value;
                if (rot.HasValue) copy.transform.rotation = rot.Value;
            }
            finally { Lifecycle.Suspended = false; }
            if (copy.activeInHierarchy) Lifecycle.Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool root)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            go.tag = src.tag; go.layer = src.layer; go.m_activeSelf = src.m_activeSelf;
            Transform st = src.transform, dt = go.transform;
            dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
            if (st is RectTransform sr) { ((RectTransform)dt).sizeDelta = sr.sizeDelta; ((RectTransform)dt).pivot = sr.pivot; }
            map[src] = go; map[st] = dt;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                go.m_components.Add(n);
                Engine.Register(n);
                map[c] = n;
            }
            foreach (Transform ch in st.m_children)
            {
                GameObject cc = CopyTree(ch.gameObject, map, false);
                Engine.Roots.Remove(cc);
                cc.transform.m_parent = dt; dt.m_children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Func<Object, Object> remap)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool user = !engineType && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
                    if (!engineType && !user) continue;
                    object v = f.GetValue(src);
                    Type ft = f.FieldType;
                    if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, v is Material mat ? new Material(mat) : remap((Object)v));
                    else if (v is Array arr && (ft.GetElementType().IsValueType || ft.GetElementType() == typeof(string))) f.SetValue(dst, arr.Clone());
                }
            }
            if (dst is IFixup fx) fx.CopyFrom(src, remap);
        }
    }
}
