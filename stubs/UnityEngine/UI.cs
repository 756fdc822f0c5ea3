// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the UI components
// keep their state (texts, images, buttons, scroll views, grid layout), pointer events reach them
// through EventSystem, which raycasts UI rects on screen pixels as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_calls.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in m_calls.ToList()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
    }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public bool horizontal, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>
        /// In this stub it returns the content's anchoredPosition in pixels, unlike Unity, where
        /// normalizedPosition is a scroll position from 0 to 1.
        /// </summary>
        public Vector2 normalizedPosition { get { return content == null ? Vector2.zero : content.anchoredPosition; } }
        /// <summary>A drag: moves the content in small steps, reporting each as Unity does while dragging.</summary>
        public void Drag(Vector2 delta)
        {
            int steps = Math.Max(1, (int)(delta.magnitude / 10f));
            for (int i = 0; i < steps; i++)
            {
                Vector2 d = delta * (1f / steps);
                content.anchoredPosition += new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
                onValueChanged.Invoke(normalizedPosition);
            }
        }
    }

    public abstract class LayoutGroup : Behaviour
    {
        internal abstract void Layout();
        internal static void LayoutAll()
        {
            foreach (GameObject root in Engine.SceneRoots)
                foreach (GameObject go in root.Walk())
                    foreach (LayoutGroup g in go.GetComponents<LayoutGroup>())
                        if (g.isActiveAndEnabled) g.Layout();
        }
    }

    /// <summary>Lays the active children out in cells from the top, left to right, while enabled.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        /// <summary>
        /// The defaults here are a fixed column count of 1, unlike Unity's component, which starts
        /// as Flexible with a count of 2.
        /// </summary>
        public Constraint constraint = Constraint.FixedColumnCount;
        public int constraintCount = 1;
        internal override void Layout()
        {
            int i = 0;
            foreach (Transform c in transform)
            {
                if (!c.gameObject.activeSelf) continue;
                int col, row;
                if (constraint == Constraint.FixedRowCount) { row = i % constraintCount; col = i / constraintCount; }
                else { col = i % constraintCount; row = i / constraintCount; }
                // The columns are centred on the parent and the rows run down from its top edge.
                // Padding, child alignment and start corner are ignored here, unlike Unity, which
                // applies them.
                float width = constraint == Constraint.FixedRowCount ? cellSize.x : constraintCount * (cellSize.x + spacing.x) - spacing.x;
                ((RectTransform)c).anchoredPosition = new Vector2(col * (cellSize.x + spacing.x) + cellSize.x / 2 - width / 2, -(row * (cellSize.y + spacing.y) + cellSize.y / 2));
                i++;
            }
        }
    }

    /// <summary>
    /// This stub's empty body never resizes anything, unlike Unity, which fits the rect to its
    /// content's preferred size.
    /// </summary>
    public class ContentSizeFitter : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public int pointerId;
        public GameObject pointerPress, pointerEnter;
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    /// <summary>Calls a method on a target object for each pointer event it has an entry for (entries come from a view).</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, Cloner.IFixup
    {
        class Entry { public EventTriggerType type; public GameObject target; public string method; }
        List<Entry> m_entries = new List<Entry>();
        public void AddEntry(EventTriggerType type, GameObject target, string method) { m_entries.Add(new Entry { type = type, target = target, method = method }); }
        void Fire(EventTriggerType t) { foreach (Entry e in m_entries.Where(x => x.type == t).ToList()) e.target.SendMessage(e.method); }
        public virtual void OnPointerDown(PointerEventData d) { Fire(EventTriggerType.PointerDown); }
        public virtual void OnPointerUp(PointerEventData d) { Fire(EventTriggerType.PointerUp); }
        public virtual void OnPointerClick(PointerEventData d) { Fire(EventTriggerType.PointerClick); }
        public virtual void OnPointerEnter(PointerEventData d) { Fire(EventTriggerType.PointerEnter); }
        public virtual void OnPointerExit(PointerEventData d) { Fire(EventTriggerType.PointerExit); }
        void Cloner.IFixup.CopyFrom(Component src, Func<Object, Object> remap)
        {
            foreach (Entry e in ((EventTrigger)src).m_entries) AddEntry(e.type, (GameObject)remap(e.target), e.method);
        }
    }

    /// <summary>Routes the mouse to the UI as Unity's EventSystem does: the topmost raycast target under the point, up to its nearest handler.</summary>
    public static class EventSystem
    {
        static List<GameObject> s_hovered = new List<GameObject>();
        static GameObject s_press;

        /// <summary>The topmost active UI graphic under the point that is a raycast target (later in the hierarchy is on top).</summary>
        public static GameObject RaycastTop(Vector2 screen)
        {
            GameObject top = null;
            foreach (GameObject root in Engine.SceneRoots)
                foreach (GameObject go in root.Walk())
                {
                    if (!go.activeInHierarchy || !(go.transform is RectTransform rt)) continue;
                    Graphic g = go.GetComponent<Graphic>();
                    if (g != null && g.enabled && g.raycastTarget && rt.Contains(screen)) top = go;
                }
            return top;
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }
        static void Send<T>(GameObject go, Action<T> call)
        {
            if (go == null) return;
            foreach (T h in go.GetComponents<T>()) { if (h is Behaviour b && !b.isActiveAndEnabled) continue; call(h); }
        }

        static PointerEventData Data(Vector2 p) { return new PointerEventData { position = p, pointerPress = s_press }; }

        public static void Move(Vector2 p)
        {
            Input.mousePosition = new Vector3(p.x, p.y, 0);
            GameObject top = RaycastTop(p);
            var chain = new List<GameObject>();
            for (Transform t = top == null ? null : top.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (GameObject old in s_hovered.Where(h => !chain.Contains(h)).ToList()) if (old) Send<IPointerExitHandler>(old, h => h.OnPointerExit(Data(p)));
            foreach (GameObject now in chain.Where(h => !s_hovered.Contains(h)).Reverse().ToList()) Send<IPointerEnterHandler>(now, h => h.OnPointerEnter(Data(p)));
            s_hovered = chain;
        }

        public static void Down(Vector2 p)
        {
            Move(p);
            Input.s_held = true; Input.s_down = true;
            GameObject top = RaycastTop(p);
            s_press = Handler<IPointerDownHandler>(top) ?? Handler<IPointerClickHandler>(top);
            Send<IPointerDownHandler>(Handler<IPointerDownHandler>(top), h => h.OnPointerDown(Data(p)));
        }

        public static void Up(Vector2 p)
        {
            Move(p);
            Input.s_held = false; Input.s_up = true;
            GameObject press = s_press;
            s_press = null;
            if (press != null) Send<IPointerUpHandler>(press, h => h.OnPointerUp(Data(p)));
            GameObject click = Handler<IPointerClickHandler>(RaycastTop(p));
            if (click != null && (click == press || Handler<IPointerClickHandler>(press) == click)) Send<IPointerClickHandler>(click, h => h.OnPointerClick(Data(p)));
        }

        internal static void Reset() { s_hovered.Clear(); s_press = null; }
    }
}
