// Stand-in for Unity's camera, screen and the parts that only keep state here (renderer, material,
// animator, particles, audio, sprites): no rendering and no sound; Camera maps the screen with an
// orthographic projection, and RectTransformUtility works on screen pixels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Color backgroundColor;
        public static Camera main
        {
            get { return Engine.Cameras.FirstOrDefault(c => !c.m_destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera"); }
        }
        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
        /// <summary>
        /// The projection is always orthographic: orthographic and fieldOfView are ignored. Unity
        /// casts perspective rays when orthographic is false.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Transform t = transform;
            Vector3 o = t.position + t.right * ((p.x - Screen.width / 2f) * UnitsPerPixel) + t.up * ((p.y - Screen.height / 2f) * UnitsPerPixel);
            return new Ray(o, t.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Transform t = transform;
            Vector3 d = w - t.position;
            return new Vector3(Vector3.Dot(d, t.right) / UnitsPerPixel + Screen.width / 2f, Vector3.Dot(d, t.up) / UnitsPerPixel + Screen.height / 2f, Vector3.Dot(d, t.forward));
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ScreenPointToRay(p).GetPoint(p.z); }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
        /// <summary>UI lies on screen pixels here, so the point is taken into the rect's local space directly.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        public Material sharedMaterial { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
        /// <summary>
        /// Unlike Unity, where the first read of material makes a copy for this renderer, this stub
        /// returns the shared one. A change made through material therefore also shows in
        /// sharedMaterial.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { m_material = value; } }
    }
    public class MeshRenderer : Renderer { }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    /// <summary>Records the state it is asked to play, its triggers and bools.</summary>
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        public string state = "";
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// This stub does nothing here. In Unity, Update advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
    }

    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public class ParticleSystem : Component
    {
        public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
        public bool isPlaying;
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class AudioClip : Object { public float length; }

    /// <summary>Plays nothing: a one-shot clip counts as playing for its length, a looping one until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public int playCount;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_startedAt;
        public bool isPlaying { get { return m_playing && clip != null && (loop || Time.unscaledTime - m_startedAt < clip.length); } }
        public void Play() { m_playing = true; m_startedAt = Time.unscaledTime; playCount++; }
        public void Stop() { m_playing = false; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;
        public static void Log(object message) { Output("log: " + message); }
        public static void LogWarning(object message) { Output("warning: " + message); }
        public static void LogError(object message) { Output("error: " + message); }
        public static void LogException(Exception e) { Output("exception: " + e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
