using System.Collections.Generic;
using System.Linq;
using ixreVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boost, shop, task and withdraw screens, each from its button.</summary>
public class ScreenTests
{
    static int[] ShopIds() { return GameHost.Find("ScrollView/Viewport/Content").GetComponentsInChildren<StoreItemsCol>().Select(r => r.itemID).ToArray(); }

    [Fact]
    public void AiMergeMergesEqualPlantsOnItsOwnForThreeMinutes()
    {
        GameHost.StartPastGuide(1, 1, 2, 2);
        GameHost.Data.currentPlayerLV = 10;
        GameHost.Do("click AiHeChengBtn\nclick PanelAIHeCheng/bg/btnAd");
        Assert.Null(UIManager.Instance.GetPanel<PanelAIHeCheng>());
        Assert.Equal(180, GameCtrl.Instance.AIHeChengTime);
        GameHost.Do("wait 4");
        Assert.Equal(3, GameHost.Data.packList.Max());
        Assert.Equal(2, GameHost.Data.packList.Count(v => v > 0));
        GameHost.Do("click AiHeChengBtn\nclick PanelAIHeCheng/bg/btnAd\nwait 90");
        Assert.InRange(GameCtrl.Instance.AIHeChengTime, 85, 91);
        GameHost.Do("wait 93");
        Assert.Equal(0, GameCtrl.Instance.AIHeChengTime);
        Assert.Equal("", GameHost.Text("AiHeChengBtn/aiTimeTxt"));
    }

    [Fact]
    public void DoubleFireHalvesTheIntervalsForOneMinuteBesideTheEnvelopeItem()
    {
        GameHost.StartPastGuide(1, 2, 51);
        GameHost.Do("click DoubleFireBtn\nclick PanelDoubleFire/bg/btnAd\nwait 1.1");
        PlantItemCtrl shell = GameCtrl.Instance.Packs.GetChild(1).GetChild(0).GetComponent<PlantItemCtrl>();
        Assert.True(GameCtrl.Instance.DoubleFire);
        Assert.Equal(0.75f, shell.attackInterval);
        Assert.Equal("0:59", GameHost.Text("DoubleFireBtn/doubleTimeTxt"));
        Assert.True(GameHost.Active("Fort2/DoubleFireTX"));
        GameHost.Do("wait 61");
        Assert.False(GameCtrl.Instance.DoubleFire);
        Assert.Equal(1.5f, shell.attackInterval);
        Assert.False(GameHost.Active("Fort2/DoubleFireTX"));
    }

    [Fact]
    public void TheShopListsFiftyRowsScrollsThemAndSellsByCoinsAndByAd()
    {
        GameHost.StartPastGuide(1);
        GameHost.Data.currentPlayerLV = 5;
        GameHost.Do("click StoreBtn\nwait 0.1");
        Assert.Equal(Enumerable.Range(1, 8), ShopIds());
        Assert.Equal(BinDataReader.Instance.GetPlantConfigData(1).Name, GameHost.Text("Content/item0/txtName"));
        Assert.Equal("???", GameHost.Text("Content/item2/txtName"));

        GameHost.Do("click item0/btnBuy/byCoins");
        Assert.Equal(1, GameHost.Data.packList[1]);
        Assert.Equal("107", GameHost.Text("item0/btnBuy/byCoins/txtCount"));
        Assert.False(GameHost.Active("item1/btnBuy/byCoins"));
        GameHost.Do("click item1/btnBuy/byAds");
        Assert.Equal(2, GameHost.Data.packList[2]);

        GameHost.Do("scroll bg/ScrollView 0 800");
        Assert.Equal(Enumerable.Range(4, 8), ShopIds().OrderBy(i => i));
        StoreItemsCol last = GameHost.Find("Content").GetComponentsInChildren<StoreItemsCol>().Last();
        Assert.Equal(11, last.itemID);
        Assert.Equal("11", last.transform.Find("Img/Lv/LvTxt").GetComponent<Text>().text);
        GameHost.Do("scroll bg/ScrollView 0 -800");
        Assert.Equal(Enumerable.Range(1, 8), ShopIds());
        GameHost.Do("click PanelShop/bg/btnClose");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheShopGridFillsOnlyTheCellsItHasDataForAndHidesTheRest()
    {
        GameHost.StartPastGuide(1);
        var lines = new List<string> { "ui", ". rect=0,0,900,800 | ScrollRect content=@Viewport/Content", "Viewport",
            "Viewport/Content rect=0,0,900,800 pivot=0.5,1 | GridLayoutGroup cellSize=900,180 spacing=0,20 constraint=FixedColumnCount constraintCount=1 | ContentSizeFitter | InfinityGridLayoutGroupRank minAmount=6" };
        for (int i = 0; i < 4; i++) lines.Add("Viewport/Content/cell" + i + " rect=0,0,900,180");
        RectTransform content = (RectTransform)Object.Instantiate(ViewLoader.Load("Grid", lines)).transform.Find("Viewport/Content");
        float height = content.sizeDelta.y;
        string[] data = { "a", "b" };
        var shown = new List<string>();
        InfinityGridLayoutGroupRank grid = content.GetComponent<InfinityGridLayoutGroupRank>();
        grid.updateChildrenCallback = (index, cell) => shown.Add(data[index]);
        GameHost.Do("wait 0.1");
        grid.SetAmount(2);
        GameHost.Do("wait 0.1");
        Assert.Equal(data, shown);
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => content.GetChild(i).gameObject.activeSelf));
        Assert.Equal(height - 4 * 200, content.sizeDelta.y);
    }

    [Fact]
    public void ADoneTaskShowsItsRedDotAndIsClaimedOnce()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("click SignBtn\nclick signBtn\nwait 2.1");
        Assert.Equal(1, GameHost.HB.tasks[6]);
        Assert.True(GameHost.Active("TaskBtn/redDot"));
        float before = GameHost.HB.TotleRedMoney;
        GameHost.Do("click TaskBtn");
        Assert.Equal("1/1", GameHost.Text("list/task4/txtProgress"));
        GameHost.Do("click list/task4/btnGet");
        Assert.Equal(2, GameHost.HB.tasks[6]);
        Assert.True(GameHost.HB.TotleRedMoney > before);
        Assert.True(GameHost.Active("PanelRedEnvelope/Show"));
        Assert.True(GameHost.Active("list/task4/imgDone"));
        Assert.False(GameHost.Active("list/task4/btnGet"));
        GameHost.Do("click BtnSure\nclick PanelTask/bg/btnClose\nwait 2.1");
        Assert.False(GameHost.Active("TaskBtn/redDot"));
    }

    [Fact]
    public void WithdrawShowsTheProgressAndTheTaskCountsAndRefuses()
    {
        GameHost.StartPastGuide(1, 1);
        GameHost.Drag(1, 0);
        GameHost.Do("wait 0.5\nclick PanelGetNewPlant/bg/btnClose\nclick obtainUI/closeBtn\nclick btnWithdraw");
        Assert.Equal("合成植物：1", GameHost.Text("PanelWithdraw/bg/txtSynthesis"));
        Assert.Equal("第1阶段", GameHost.Text("PanelWithdraw/bg/txtStage"));
        Assert.Equal(GameHost.HB.TotleRedMoney.ToString("f2") + "%", GameHost.Text("PanelWithdraw/bg/txtMoney"));
        GameHost.Do("click PanelWithdraw/bg/btnWithdraw");
        Assert.Contains("toast: 余额不足，无法提现", GameHost.Output);
        GameHost.Do("click PanelWithdraw/bg/btnClose");
        Assert.Null(UIManager.Instance.GetPanel<PanelWithdraw>());
    }
}
