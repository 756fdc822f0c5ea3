using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ixreVel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example host does, on a fresh save in a temp folder, and drives it with
/// the player's commands.
/// </summary>
public static class GameHost
{
    public static List<string> Output = new List<string>();

    public static void Start(string scene = "Main", Action beforeLoad = null, bool keepSave = false)
    {
        if (!keepSave) Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        foreach (Type t in typeof(GameCtrl).Assembly.GetTypes())
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    b.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(MainManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        lygame.LyAds.NoFill = lygame.LyAds.ClosedEarly = false;
        Output = new List<string>();
        UnityEngine.Debug.Output = s => Output.Add(s);
        UnityEngine.Random.InitState(7);
        beforeLoad?.Invoke();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Runs player commands, one per line; returns what they printed.</summary>
    public static string Do(string commands)
    {
        var w = new StringWriter();
        foreach (string line in commands.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            Player.Do(line.Split(' '), w);
        Output.Add(w.ToString());
        return w.ToString();
    }

    public static GameObject Find(string path) { return Player.Find(path); }
    public static bool Active(string path) { GameObject go = Find(path); return go != null && go.activeInHierarchy; }
    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    public static GameData Data { get { return DataManager.Instance.data; } }
    public static HB_JsonData HB { get { return HB_DataManager.Instance.data; } }

    /// <summary>The screen point of a backpack slot.</summary>
    public static string Slot(int i)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(Scenes.SlotPosition(i));
        return (int)p.x + " " + (int)p.y;
    }

    /// <summary>Drags from one slot to another with the mouse.</summary>
    public static void Drag(int from, int to)
    {
        Do("down " + Slot(from) + "\nmove " + Slot(to) + "\nmove " + Slot(to) + "\nup " + Slot(to));
    }

    /// <summary>A returning player past the guide and the new-user bonus, with the given pack.</summary>
    public static void StartPastGuide(params int[] pack) { StartAtLevel(1, pack); }

    public static void StartAtLevel(int level, params int[] pack)
    {
        Start("Main", () =>
        {
            HB_JsonData hb = HB_DataManager.Instance.data;
            hb.isNewUser = false;
            hb.isCompleteFirstGuide = hb.isCompleteSecondGuide = hb.isCompleteThirdGuide = true;
            HB_DataManager.Instance.SaveByJson();
            for (int i = 0; i < 12; i++) DataManager.Instance.data.packList[i] = i < pack.Length ? pack[i] : 0;
            DataManager.Instance.data.currentLV = level;
            DataManager.Instance.SaveByJson();
        });
    }
}
