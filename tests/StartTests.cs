/*
 * Checks which first screen MainMono opens for a new save and for a save past the guide, and that
 * quitting writes the exit time.
 */
using ixreVel;
using UnityEngine;
using Xunit;

/// <summary>The start: MainMono opens the first screen; the save decides which.</summary>
public class StartTests
{
    [Fact]
    public void NewUserStartsOnTheBonusAndAReturningOneOnTheMainPanel()
    {
        GameHost.Start();
        Assert.NotNull(UIManager.Instance.GetPanel<PanelNewUser>());
        Assert.Null(UIManager.Instance.GetPanel<PanelMain>());
        // The new-user panel opens with time scale 0, so play stays paused until it is closed.
        Assert.Equal(0f, Time.timeScale);

        GameHost.StartPastGuide(1);
        Assert.NotNull(UIManager.Instance.GetPanel<PanelMain>());
        // The show command returns the panel's text, and the level label must appear in it quoted.
        Assert.Contains("\"第1关\"", GameHost.Do("wait 1\nshow Canvas/Normal/PanelMain/Panel/Coin"));
        Assert.Equal(1, GameCtrl.Instance.Packs.GetChild(0).GetChild(0).GetComponent<PlantItemCtrl>().itemLv);
    }

    [Fact]
    public void QuittingSavesTheExitTime()
    {
        GameHost.StartPastGuide(1);
        // The exit time is zeroed first, so the later check proves that Quit itself wrote a value
        // above 1700000000.
        GameHost.Data.LastExitTimeChou = "0";
        Engine.Quit();
        Assert.True(long.Parse(GameHost.Data.LastExitTimeChou) > 1700000000);
    }
}
