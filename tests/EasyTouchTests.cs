using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The EasyTouch demo scripts and Test.cs in scene "EasyTouch", driven by the player's mouse.</summary>
public class EasyTouchTests
{
    static readonly Color Blue = new Color(60f / 255f, 143f / 255f, 201f / 255f);
    static GameObject[] Cubes() { return Engine.SceneRoots.Where(g => g.name == "Cube").ToArray(); }
    static Color ColorOf(GameObject go) { return go.GetComponent<Renderer>().material.color; }
    static int Markers() { return Engine.SceneRoots.Count(g => g.GetComponent<FingerTouch>() != null); }
    static void Tap(int x, int y) { GameHost.Do("down " + x + " " + y + "\nup " + x + " " + y + "\nwait 0.5"); }

    [Fact]
    public void TappingACubeSelectsItAndTheOneBeforeTurnsBlueAgain()
    {
        GameHost.Start("EasyTouch");
        Tap(252, 1344);
        Assert.Equal(Color.red, ColorOf(Cubes()[0]));
        Tap(540, 1344);
        Assert.Equal(Color.red, ColorOf(Cubes()[1]));
        Assert.Equal(Blue, ColorOf(Cubes()[0]));
    }

    [Fact]
    public void ADoubleTapRecoloursItsCubeAndASingleTapDoesNot()
    {
        GameHost.Start("EasyTouch");
        GameObject me = GameHost.Find("DoubleTapMe");
        Tap(540, 576);
        Assert.Equal(Color.white, ColorOf(me));
        GameHost.Do("down 540 576\nup 540 576\ndown 540 576\nup 540 576");
        Assert.NotEqual(Color.white, ColorOf(me));
    }

    [Fact]
    public void AnAddedCameraPicksWhatOnlyItSeesUntilItIsRemoved()
    {
        GameHost.Start("EasyTouch");
        GameHost.Do("send MultiCameraUI AddCamera2 true");
        Tap(924, 960);
        Assert.Equal(Color.red, ColorOf(Cubes()[3]));
        GameHost.Do("send MultiCameraUI AddCamera2 false\ndown 924 960");
        Assert.Equal(1, Markers());
    }

    [Fact]
    public void ALayerSwitchedOffIsNoLongerPicked()
    {
        GameHost.Start("EasyTouch");
        GameHost.Do("send MultiLayerUI Layer1 false");
        Assert.Equal(1 << 9 | 1 << 10 | 1, (int)HedgehogTeam.EasyTouch.EasyTouch.Get3DPickableLayer());
        Tap(252, 1344);
        Assert.Equal(Blue, ColorOf(Cubes()[0]));
        GameHost.Do("send MultiLayerUI Layer1 true");
        Tap(252, 1344);
        Assert.Equal(Color.red, ColorOf(Cubes()[0]));
        GameHost.Do("send MultiLayerUI SetAutoSelect false");
        Tap(540, 1344);
        Assert.Equal(Blue, ColorOf(Cubes()[1]));
    }

    [Fact]
    public void ATouchOnEmptySpaceLeavesAMarkerUntilTheFingerLifts()
    {
        GameHost.Start("EasyTouch");
        GameHost.Do("down 540 200");
        Assert.Equal(1, Markers());
        GameObject marker = Engine.SceneRoots.Single(g => g.GetComponent<FingerTouch>() != null);
        Assert.Equal(Camera.main.transform.position.z + 5, marker.transform.position.z, 3);
        GameHost.Do("up 540 200");
        Assert.Equal(0, Markers());
    }

    [Fact]
    public void ASceneIsLoadedByName()
    {
        GameHost.Start("EasyTouch");
        GameHost.Do("send LoadExamples LoadExample Main");
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameHost.Find("Canvas/Window/PanelNewUser"));
        Assert.Null(GameHost.Find("LoadExamples"));
    }

    [Fact]
    public void TheTestRectIsPlacedAtTheCubesScreenPointAndAnswersThePointer()
    {
        GameHost.Start("EasyTouch");
        Transform rect = GameHost.Find("Test").transform;
        rect.position = Vector3.zero;
        Engine.Step();
        Vector3 p = Camera.main.WorldToScreenPoint(Cubes()[0].transform.position);
        Assert.Equal(new Vector2(p.x, p.y), (Vector2)rect.position);
        Engine.Step();
        Assert.Equal(new Vector2(p.x, p.y), (Vector2)rect.position);

        Vector3 at = rect.position;
        GameHost.Do("move " + (int)at.x + " " + (int)at.y);
        Assert.Equal(Vector3.one * 1.5f, rect.localScale);
        GameHost.Do("move 1000 100");
        Assert.Equal(Vector3.one, rect.localScale);
        at = rect.position;
        GameHost.Do("down " + (int)at.x + " " + (int)at.y + "\nup " + (int)at.x + " " + (int)at.y);
        Assert.Contains("log: taiqi ", GameHost.Output);
    }
}
