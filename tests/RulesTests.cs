using System.Linq;
using ixreVel;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and limits the game rests on, through the panels and controllers that keep them.</summary>
public class RulesTests
{

    [Fact]
    public void SkippingEnvelopesCountsAndEverySecondSkipShowsAnInterstitial()
    {
        GameHost.StartPastGuide(1);
        for (int i = 0; i < 2; i++)
        {
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
            UIManager.Instance.SetRedEnvelopeCur(1, false);
            GameHost.Do("click obtainUI/closeBtn");
        }
        Assert.Equal(2, GameHost.HB.closePageCount);
        Assert.Single(GameHost.Output, s => s == "ad: " + Const.Instance.AdList[1]);
        Assert.Equal(0f, GameHost.HB.TotleRedMoney);
    }

    [Fact]
    public void ReachingOneHundredMovesToTheNextStageUntilTheLast()
    {
        GameHost.StartPastGuide(1);
        GameHost.HB.TotleRedMoney = 99.5f;
        UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
        UIManager.Instance.GetMoney(1, false);
        GameHost.Do("click BtnSure");
        Assert.Equal(1, GameHost.HB.currentMoneyIndex);
        Assert.Equal(0f, GameHost.HB.TotleRedMoney);

        GameHost.HB.currentMoneyIndex = 11;
        UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
        UIManager.Instance.GetMoney(1, false);
        GameHost.Do("click BtnSure");
        Assert.Equal(100f, GameHost.HB.TotleRedMoney);
    }

    [Fact]
    public void TheFirstThreeEnvelopeItemsAreTripleOnes()
    {
        GameHost.StartPastGuide(51);
        for (int i = 0; i < 3; i++)
        {
            GameHost.Drag(0, 0);
            Assert.False(GameHost.Find("openBtn/videoIcon").activeSelf);
            GameHost.Do("click obtainUI/closeBtn");
        }
        Assert.Equal(3, GameHost.HB.openCount);
        GameHost.Drag(0, 0);
        Assert.Equal(3, GameHost.HB.openCount);
        Assert.NotNull(UIManager.Instance.GetPanel<PanelRedEnvelope>());
    }

    [Fact]
    public void LevelFiftyPlantsDoNotMergeAndTheBombsStopAtThree()
    {
        GameHost.StartPastGuide(50, 50);
        GameHost.Drag(0, 1);
        GameHost.Do("wait 0.5");
        Assert.Equal(new[] { 50, 50 }, GameHost.Data.packList.Take(2));

        GameHost.Data.cherryCount = 3;
        for (int i = 0; i < 10; i++)
        {
            Transform t = PoolManager.Pools["EnemyPool"].Spawn("Enemy1");
            t.GetComponent<EnemyBase>().Die();
        }
        Assert.Equal(3, GameHost.Data.cherryCount);
        Assert.Equal(0f, GameCtrl.Instance.CherrySld);
    }

    [Fact]
    public void UpgradesStopAtTheirCaps()
    {
        GameHost.StartPastGuide(1);
        GameHost.Data.cherryLv = 50;
        GameHost.Do("click UpBtn");
        Assert.False(GameHost.Active("bg/btnAd"));
        Assert.False(GameHost.Active("bg/btnCoin"));
        GameHost.Do("click PanelSkillUP/bg/btnClose");

        GameHost.Data.ChongCiLv = 30;
        GameHost.Data.coinsCount = "99999999";
        UIManager.Instance.ShowPanel<PanelStreng>(panelLevel.Window);
        Assert.Equal("已满级", GameHost.Find("row0/btnUp/txtPrice").GetComponent<Text>().text);
        UIManager.Instance.GetPanel<PanelStreng>().__ChongLvUp();
        Assert.Equal(30, GameHost.Data.ChongCiLv);
        Assert.Equal("99999999", GameHost.Data.coinsCount);
    }

    [Fact]
    public void AClaimedTaskNoLongerCounts()
    {
        GameHost.StartPastGuide(1);
        HB_DataManager.Instance.UpdateDailyTaskData(6);
        GameHost.HB.tasks[6] = 2;
        HB_DataManager.Instance.UpdateDailyTaskData(6);
        Assert.Equal(1, GameHost.HB.taskSld[6]);
        HB_DataManager.Instance.UpdateVedioData();
        Assert.Equal(1, GameHost.HB.taskSld[HB_DataManager.VedioTask]);
        Assert.Equal(1, GameHost.HB.vedioCount);
    }
}
