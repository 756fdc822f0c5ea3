using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: registers the scenes, loads one (Main unless named), then runs the stand-in player on
/// standard input. Usage: Example [Main|EasyTouch] [--data DIR]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Main";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = args[++i];
            else scene = args[i];
        }
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Step();
        int code = Player.Run(Console.In, Console.Out);
        Engine.Quit();
        return code;
    }
}
