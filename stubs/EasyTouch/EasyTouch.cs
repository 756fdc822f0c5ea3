// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): touch start/up, simple and double tap gestures
// made from the player's mouse input, the picked object found by raycast through the registered
// cameras on the 3D pickable layers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;
        public Camera pickedCamera;
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera cam = pickedCamera ?? Camera.main;
            return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void DoubleTapHandler(Gesture gesture);
        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event DoubleTapHandler On_DoubleTap;

        const float TapTime = 0.3f, DoubleTapTime = 0.3f, TapMove = 20f;
        static List<Camera> s_cameras;
        static bool s_autoSelect = true, s_autoUpdate;
        static LayerMask s_layers = 1;
        static Gesture s_touch;
        static float s_touchAt, s_lastTapAt = -10;

        static EasyTouch()
        {
            Engine.BeforeUpdate += Process;
            Engine.SceneReset += () => { s_cameras = null; s_autoSelect = true; s_autoUpdate = false; s_layers = 1; s_touch = null; };
        }
        /// <summary>Hooks into the frame loop; the scene calls it once, as Unity's scene would hold the EasyTouch object.</summary>
        public static void Init() { }

        static List<Camera> Cameras()
        {
            if (s_cameras == null) s_cameras = Camera.main == null ? new List<Camera>() : new List<Camera> { Camera.main };
            return s_cameras;
        }
        /// <summary>
        /// guiCam is ignored in this stub, while EasyTouch registers such a camera as a GUI camera.
        /// </summary>
        public static void AddCamera(Camera cam, bool guiCam = false) { if (!Cameras().Contains(cam)) Cameras().Add(cam); }
        public static void RemoveCamera(Camera cam) { Cameras().Remove(cam); }
        public static void SetEnableAutoSelect(bool enable) { s_autoSelect = enable; }
        public static void SetAutoUpdatePickedObject(bool value) { s_autoUpdate = value; }
        public static LayerMask Get3DPickableLayer() { return s_layers; }
        public static void Set3DPickableLayer(LayerMask mask) { s_layers = mask; }

        static void Pick(Gesture g)
        {
            g.pickedObject = null; g.pickedCamera = null;
            if (!s_autoSelect) return;
            foreach (Camera cam in Cameras().Where(c => c && c.isActiveAndEnabled))
                if (Physics.Raycast(cam.ScreenPointToRay(g.position), out RaycastHit hit, float.MaxValue, s_layers))
                { g.pickedObject = hit.collider.gameObject; g.pickedCamera = cam; return; }
        }

        static void Process()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                s_touch = new Gesture { fingerIndex = 0, position = pos };
                s_touchAt = Time.unscaledTime;
                Pick(s_touch);
                On_TouchStart?.Invoke(s_touch);
            }
            else if (s_touch != null && Input.GetMouseButton(0) && s_autoUpdate) { s_touch.position = pos; Pick(s_touch); }
            if (Input.GetMouseButtonUp(0) && s_touch != null)
            {
                Gesture g = s_touch; s_touch = null;
                bool tap = Time.unscaledTime - s_touchAt <= TapTime && (pos - g.position).magnitude <= TapMove;
                g.position = pos;
                if (s_autoUpdate) Pick(g);
                On_TouchUp?.Invoke(g);
                if (!tap) return;
                On_SimpleTap?.Invoke(g);
                if (Time.unscaledTime - s_lastTapAt <= DoubleTapTime) { s_lastTapAt = -10; On_DoubleTap?.Invoke(g); }
                else s_lastTapAt = Time.unscaledTime;
            }
        }
    }
}
