/*
 * Turns a scene name into code that builds its objects: Register maps "Main" and "EasyTouch" to
 * BuildMain and BuildEasyTouch, which SceneManager.LoadScene then runs. Both builders share Make
 * for plain objects, MakeCamera for cameras and MakeCanvas for the UI root. Components whose
 * fields must be filled are added to inactive objects and switched on afterwards, so their Awake
 * sees the references already set; in BuildMain, MainMono is switched on before GameCtrl, so its
 * Awake runs first.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using ixreVel;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds what the scenes would hold in Unity, and nothing more. Objects are built inactive and
/// switched on once their references are set, as a loaded scene wakes up.
/// </summary>
public static class Scenes
{
    /// <summary>The backpack's 12 slots: 4 columns, 3 rows, below the DianWang line (z -23.5).</summary>
    public static Vector3 SlotPosition(int i)
    {
        // Columns step 3 along x from -4.5 and rows step 3 down z from -26: slot 5 is column 1,
        // row 1, giving (-1.5, 0, -29), and slot 11 gives (4.5, 0, -32).
        return new Vector3(-4.5f + 3 * (i % 4), 0, -26 - 3 * (i / 4));
    }

    public static void Register()
    {
        SceneManager.Register("Main", BuildMain);
        SceneManager.Register("EasyTouch", BuildEasyTouch);
    }

    /// <summary>
    /// Parenting with worldPositionStays false and then setting localPosition makes pos relative to
    /// the parent, or a world position when there is none.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 pos = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    static Camera MakeCamera(string name, Vector3 pos, Vector3 euler, float size, string tag = "Untagged")
    {
        GameObject go = Make(name, null, pos);
        go.tag = tag;
        go.transform.rotation = Quaternion.Euler(euler);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>Canvas on screen pixels, with the UI camera, the Normal and Window layers and the UI pool on top.</summary>
    static Transform MakeCanvas()
    {
        GameObject canvas = ViewLoader.Load("Canvas", new[] { "ui", "UICamera | Camera", "Normal", "Window", "UIPool | SpawnPool poolName=UIPool" });
        GameObject go = Object.Instantiate(canvas);
        go.name = "Canvas";
        RectTransform rt = (RectTransform)go.transform;
        rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        return rt;
    }

    /// <summary>Scene "Main": the battlefield seen from above, the game's controllers, the UI and the pools.</summary>
    public static void BuildMain()
    {
        // Turned 90 degrees about x, the camera at height 30 looks straight down on the field,
        // centred on z -16 like the ground.
        MakeCamera("Main Camera", new Vector3(0, 30, -16), new Vector3(90, 0, 0), 20, "MainCamera");

        GameObject plane = Make("Plane", null, new Vector3(0, 0, -16));
        plane.layer = LayerMask.NameToLayer("Plane");
        BoxCollider ground = plane.AddComponent<BoxCollider>();
        // Shifting the one-unit-thick box down by half puts its top face at y 0; it covers x
        // -20..20 and z -46..14.
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(40, 1, 60);

        // Each pool's poolName is its object's name, the key other code looks it up by, as in
        // PoolManager.Pools["TxPool"].
        foreach (string pool in new[] { "PlantPool", "TxPool", "EnemyPool" })
            Make(pool).AddComponent<SpawnPool>().poolName = pool;

        Transform packs = Make("Packs").transform;
        Transform tips = Make("heChengTips").transform;
        // Each slot gets a child named by its index under Packs and a twin at the same spot under
        // heChengTips; the tips start hidden.
        for (int i = 0; i < 12; i++)
        {
            Make(i.ToString(), packs, SlotPosition(i));
            Make(i.ToString(), tips, SlotPosition(i)).SetActive(false);
        }
        Transform coinPos = Make("coinPos", null, new Vector3(-7, 1, -22)).transform;
        GameObject dianWang = Make("DianWang", null, new Vector3(0, 0, -23.5f));
        // As a trigger, DianWang notices zombies walking toward -z without stopping them; its box
        // spans x -15..15 and z -24..-23, just short of the first slot row at z -26.
        BoxCollider line = dianWang.AddComponent<BoxCollider>();
        line.isTrigger = true;
        line.center = new Vector3(0, 1, 0);
        line.size = new Vector3(30, 2, 1);
        Transform yingTao = Make("YingTao").transform;

        GameObject mono = Make("MainMono");
        // Kept inactive until its fields are set, so MainMono's Awake, which calls into
        // MainManager and ToolsManager, runs only once the audio sources exist.
        mono.SetActive(false);
        MainMono main = mono.AddComponent<MainMono>();
        main.m_auBG = mono.AddComponent<AudioSource>();
        main.m_auFrontLoop = mono.AddComponent<AudioSource>();
        main.m_listAudio = new List<AudioSource>();
        for (int i = 0; i < 8; i++) main.m_listAudio.Add(mono.AddComponent<AudioSource>());
        main.defaultHouseBgColor = new[] { new Color(0.4f, 0.6f, 0.3f) };

        GameObject ctrl = Make("GameCtrl");
        ctrl.SetActive(false);
        GameCtrl game = ctrl.AddComponent<GameCtrl>();
        game.Packs = packs;
        game.heChengTips = tips;
        game.coinPos = coinPos;
        game.DianWang = dianWang;
        game.YingTao = yingTao;

        // The canvas is built before either object is switched on, so it already exists when their
        // Awake runs.
        MakeCanvas();
        mono.SetActive(true);
        ctrl.SetActive(true);
    }

    /// <summary>
    /// Scene "EasyTouch": the demo scripts, cubes on layers 8-10 before the main camera and one
    /// beside the view centre of each extra camera (where the main camera sees nothing), a cube
    /// that a double tap recolours, and the Test rect following the first cube.
    /// </summary>
    public static void BuildEasyTouch()
    {
        EasyTouch.Init();
        Camera main = MakeCamera("Main Camera", new Vector3(0, 0, -10), Vector3.zero, 5, "MainCamera");
        Camera cam2 = MakeCamera("cam2", new Vector3(20, 0, -10), Vector3.zero, 5);
        Camera cam3 = MakeCamera("cam3", new Vector3(40, 0, -10), Vector3.zero, 5);
        // The mask holds layers 0, 8, 9 and 10 (1 + 256 + 512 + 1024 = 1793), so the default-layer
        // DoubleTapMe cube and all three cube layers can be picked.
        EasyTouch.Set3DPickableLayer(1 | 1 << 8 | 1 << 9 | 1 << 10);

        GameObject cube = null;
        Vector3[] at = { new Vector3(-1.5f, 2, 0), new Vector3(0, 2, 0), new Vector3(1.5f, 2, 0), new Vector3(22, 0, 0), new Vector3(42, 0, 0) };
        for (int i = 0; i < at.Length; i++)
        {
            GameObject c = Make("Cube", null, at[i]);
            // Layers cycle 8, 9, 10, 8, 9: the cube at x 22 sits on 8 in cam2's view, the one at x
            // 42 on 9 in cam3's.
            c.layer = 8 + i % 3;
            c.AddComponent<BoxCollider>();
            c.AddComponent<MeshRenderer>().material.color = new Color(60f / 255f, 143f / 255f, 201f / 255f);
            if (cube == null) cube = c;
        }
        GameObject twice = Make("DoubleTapMe", null, new Vector3(0, -2, 0));
        twice.AddComponent<BoxCollider>();
        twice.AddComponent<MeshRenderer>();
        twice.AddComponent<DoubleTapMe>();

        Make("CubeSelect").AddComponent<CubeSelect>();
        MultiCameraUI cams = Make("MultiCameraUI").AddComponent<MultiCameraUI>();
        cams.cam2 = cam2;
        cams.cam3 = cam3;
        Make("MultiLayerUI").AddComponent<MultiLayerUI>();
        Make("MutliFingersScreenTouch").AddComponent<MutliFingersScreenTouch>().touchGameObject = Resources.Load<GameObject>("Prefabs/TouchMarker");
        Make("LoadExamples").AddComponent<LoadExamples>();

        Transform canvas = MakeCanvas();
        GameObject rect = Object.Instantiate(ViewLoader.Load("Test", new[] { "ui", ". rect=0,0,200,200 | Image" }));
        rect.name = "Test";
        // The rect stays inactive while Test gets its camera and cube and the trigger gets its
        // entries, then is switched on so Test wakes with them set.
        rect.SetActive(false);
        Test test = rect.AddComponent<Test>();
        test.m_uiCamera = main;
        test.cube = cube;
        EventTrigger trigger = rect.AddComponent<EventTrigger>();
        trigger.AddEntry(EventTriggerType.PointerEnter, rect, "Enter");
        trigger.AddEntry(EventTriggerType.PointerExit, rect, "Exit");
        trigger.AddEntry(EventTriggerType.PointerUp, rect, "Up");
        rect.SetActive(true);
    }
}
