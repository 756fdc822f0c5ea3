/*
 * Drives the screens as a player would. Each test starts a scene with GameHost.Start or
 * StartPastGuide and sends click, wait, down, move and up commands through GameHost.Do or Drag. It
 * then checks the panels held by UIManager, the save fields in GameHost.Data and GameHost.HB, and
 * Time.timeScale. The static flags lygame.LyAds.NoFill and ClosedEarly decide how an ad ends, so
 * tests set and clear them around a click. Start(keepSave: true) restarts while keeping the save,
 * which is how the tests check what lasts across a restart.
 */
using System;
using System.Linq;
using ixreVel;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The screens, run with the player's commands through the scene MainMono starts.</summary>
public class UiTests
{
    /// <summary>
    /// Tells whether the Button at path takes clicks. The cooldown and failed-ad checks use it.
    /// </summary>
    static bool Interactable(string path) { return GameHost.Find(path).GetComponent<Button>().interactable; }

    [Fact]
    public void TheNewUserBonusIsGrantedAfterTheAdAndLeadsToTheMainPanel()
    {
        GameHost.Start();
        GameHost.Do("click btnOpen");
        // The bonus label and the credited balance both show 20, and the label is printed with two
        // decimals and a percent sign.
        Assert.Equal("+20.00%", GameHost.Text("Show/CurTxt"));
        Assert.Equal(20f, GameHost.HB.TotleRedMoney);
        Assert.False(GameHost.HB.isNewUser);
        GameHost.Do("click btnSure");
        Assert.Null(UIManager.Instance.GetPanel<PanelNewUser>());
        Assert.NotNull(UIManager.Instance.GetPanel<PanelMain>());

        // A second plain Start begins again as a new user, and NoFill makes the ad fail so the
        // bonus is not paid.
        GameHost.Start();
        lygame.LyAds.NoFill = true;
        GameHost.Do("click btnOpen");
        Assert.Contains("toast: 暂无视频广告，请稍后再试", GameHost.Output);
        // Closing the obtain screen without the bonus leaves isNewUser set and counts one page
        // close.
        GameHost.Do("click obtainUI/btnClose");
        Assert.True(GameHost.HB.isNewUser);
        Assert.Equal(1, GameHost.HB.closePageCount);
    }

    [Fact]
    public void TheGuideBuysMergesAndThrowsTheCherryBomb()
    {
        GameHost.Start();
        // Once the bonus is taken the guide keeps time scale at 0.
        GameHost.Do("click btnOpen\nclick btnSure");
        Assert.Equal(0f, Time.timeScale);
        GameHost.Do("click createBtn");
        // The guide's buy puts the new level-1 plant in slot 1, next to the level-1 plant already
        // in slot 0.
        Assert.Equal(1, GameHost.Data.packList[1]);
        Assert.True(GameHost.Active("Canvas/UIPool/fingerItem"));
        // Dragging slot 1 onto slot 0 merges the two level-1 plants, so the first two slots become
        // {2, 0}.
        GameHost.Drag(1, 0);
        GameHost.Do("wait 1");
        Assert.True(GameHost.HB.isCompleteSecondGuide);
        Assert.Equal(new[] { 2, 0 }, GameHost.Data.packList.Take(2));
        // Six children under GameCtrl is the count the tests expect once the waves have started.
        Assert.Equal(6, GameCtrl.Instance.transform.childCount);
        // This closes the new-plant panel, opens and confirms the next step, then waits 15 seconds
        // until the third guide step shows, again with time paused.
        GameHost.Do("click PanelGetNewPlant/bg/btnClose\nclick openBtn\nclick BtnSure\nwait 15");
        Assert.True(GameHost.Active("PanelNoviceGuide/third"));
        Assert.Equal(0f, Time.timeScale);

        // Pressing at 140,260 picks up the cherry bomb. Moving to 540,1000 and releasing throws
        // it, which ends the guide, restores time scale 1 and uses up the only cherry.
        GameHost.Do("down 140 260");
        Assert.True(GameHost.Active("PlantPool/YingTao"));
        GameHost.Do("move 540 1000\nup 540 1000");
        Assert.True(GameHost.HB.isCompleteThirdGuide);
        Assert.Null(UIManager.Instance.GetPanel<PanelNoviceGuide>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, GameHost.Data.cherryCount);
        // The blast effect is only checked after a one-second wait, once the thrown bomb has
        // landed.
        GameHost.Do("wait 1");
        Assert.True(GameHost.Active("TxPool/YingTaoBoomTX"));
    }

    [Fact]
    public void AGuideResumedAtTheThirdStepStillStartsTheWaves()
    {
        GameHost.Start();
        GameHost.Do("click btnOpen\nclick btnSure\nclick createBtn");
        // Restarting with the save kept right after createBtn must bring the guide back at its
        // third step.
        GameHost.Start(keepSave: true);
        Assert.True(GameHost.Active("PanelNoviceGuide/third"));
        GameHost.Do("down 140 260\nmove 540 1000\nup 540 1000\nwait 1");
        Assert.Equal(6, GameCtrl.Instance.transform.childCount);
        // A further restart after the guide is done still gives six children, so restarting does
        // not add a second set of waves.
        GameHost.Start(keepSave: true);
        Assert.Equal(6, GameCtrl.Instance.transform.childCount);
    }

    [Fact]
    public void BuyingAPlantChargesItsPriceAndTipsWhenCoinsOrRoomRunOut()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("click BuyBtn");
        Assert.Equal(1, GameHost.Data.packList[1]);
        Assert.Equal("900", GameHost.Data.coinsCount);
        Assert.Equal("107", GameHost.Data.currentPriceList[0]);
        // The second buy charges 107, the price recorded after the first buy, taking coins from
        // 900 to 793, and the next price becomes 114.
        GameHost.Do("click BuyBtn");
        Assert.Equal("793", GameHost.Data.coinsCount);
        Assert.Equal("114", GameHost.Data.currentPriceList[0]);

        // Coins are set to 10, below the 114 price. The wait lets the earlier tip finish, so the
        // buy shows tipList[0], opens the get-coin panel and leaves the next slot empty.
        GameHost.Data.coinsCount = "10";
        GameHost.Do("wait 2\nclick BuyBtn");
        Assert.Equal(Const.Instance.tipList[0], GameHost.Text("Canvas/UIPool/Tip"));
        Assert.NotNull(UIManager.Instance.GetPanel<PanelGetCoin>());
        Assert.Equal(0, GameHost.Data.packList[3]);
    }

    [Fact]
    public void SettingsTogglesAreKeptInPlayerPrefs()
    {
        GameHost.StartPastGuide(1);
        // The MainMono is kept so its background AudioSource can be checked after the toggles.
        MainMono mono = MainManager.Instance.Com;
        GameHost.Do("click SetBtn");
        Assert.True(GameHost.Active("btnYinYueBg/off"));
        // The music toggle is clicked twice and the sound-effect toggle once. Both results are
        // stored in PlayerPrefs as the strings "true" or "false".
        GameHost.Do("click btnYinYue\nclick btnYinYue\nclick btnYinXiao");
        Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
        Assert.Equal("true", PlayerPrefs.GetString("FMouseSwitch"));
        Assert.False(mono.m_auBG.isPlaying);

        // After a restart with the save kept, the music stays silent and both toggle images match
        // the stored values.
        GameHost.Start(keepSave: true);
        Assert.False(MainManager.Instance.Com.m_auBG.isPlaying);
        GameHost.Do("click SetBtn");
        Assert.True(GameHost.Active("btnYinYueBg/off"));
        Assert.True(GameHost.Active("btnYinXiaoBg/on"));
    }

    [Fact]
    public void SigningInWorksOnceADay()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("click SignBtn");
        Assert.True(GameHost.Active("redEnvelope1/currentImg"));
        // Signing in credits 2 to the red balance, moves NeedSignIndex to 2 and sets task slot 6
        // to 1.
        GameHost.Do("click signBtn");
        Assert.Null(UIManager.Instance.GetPanel<PanelSign>());
        Assert.Equal(2, GameHost.HB.NeedSignIndex);
        Assert.Equal(2f, GameHost.HB.TotleRedMoney, 3);
        Assert.Equal(1, GameHost.HB.taskSld[6]);
        // Opening the panel again on the same day hides the sign button and marks the first
        // envelope as taken.
        GameHost.Do("click SignBtn");
        Assert.False(GameHost.Active("bg/signBtn"));
        Assert.True(GameHost.Active("redEnvelope1/getImg"));
    }

    [Fact]
    public void TheRedEnvelopeButtonPaysThenCoolsDownForThirtySeconds()
    {
        GameHost.StartPastGuide(1);
        // The button is still disabled at 29 seconds and enabled by 32, which brackets the
        // thirty-second cooldown.
        Assert.False(Interactable("HBBtn"));
        GameHost.Do("wait 29");
        Assert.False(Interactable("HBBtn"));
        GameHost.Do("wait 3");
        Assert.True(Interactable("HBBtn"));
        Assert.Equal("可领取", GameHost.Text("HBBtn/txtHBTime"));
        // Claiming pays, marks task slot 5 and disables the button again for the next cooldown.
        GameHost.Do("click HBBtn");
        Assert.True(GameHost.Active("PanelRedEnvelope/Show"));
        Assert.True(GameHost.HB.TotleRedMoney > 0);
        Assert.Equal(1, GameHost.HB.taskSld[5]);
        Assert.False(Interactable("HBBtn"));
    }

    [Fact]
    public void ARedEnvelopeOpensPlainByAdOrTripledAtOnce()
    {
        GameHost.StartPastGuide(1);
        // State is set to Runtime first, so the check that SetRedEnvelopeCur switches it to Stop
        // means something. BtnSure later restores Runtime.
        MainManager.Instance.State = GameState.Runtime;
        UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
        UIManager.Instance.SetRedEnvelopeCur(1.5f, false);
        Assert.Equal(GameState.Stop, MainManager.Instance.State);
        // The plain open plays a rewarded ad, then shows and credits the 1.5 amount exactly, with
        // no triple button.
        GameHost.Do("click openBtn");
        Assert.Contains("ad: video_envelope (rewarded)", GameHost.Output);
        Assert.Equal("+1.50%", GameHost.Text("PanelRedEnvelope/Show/Cur"));
        Assert.Equal(1.5f, GameHost.HB.TotleRedMoney);
        Assert.False(GameHost.Active("Show/btns/BtnTriple"));
        GameHost.Do("click BtnSure");
        Assert.Equal(GameState.Runtime, MainManager.Instance.State);

        // The level-51 plant in slot 1 is dragged onto its own slot. This opens an envelope,
        // counts one open and empties the slot.
        GameHost.StartPastGuide(1, 51);
        GameHost.Drag(1, 1);
        Assert.Equal(1, GameHost.HB.openCount);
        GameHost.Do("click openBtn");
        float once = GameHost.HB.TotleRedMoney;
        Assert.Equal(0, GameHost.Data.packList[1]);
        // Tripling brings the balance to three times the single credit, compared to four decimals,
        // and then hides the triple button.
        GameHost.Do("click BtnTriple");
        Assert.Equal(3 * once, GameHost.HB.TotleRedMoney, 4);
        Assert.False(GameHost.Active("Show/btns/BtnTriple"));
    }

    [Fact]
    public void TheRedBoxOpensFreeAndByAdShowsItsRulesAndRefusesWithdrawal()
    {
        GameHost.StartPastGuide(1);
        // The free open lowers freeCountByBox to 2 and puts the box animator in Open. The envelope
        // shows after 1.2 seconds, and exiting sets the state to Close.
        GameHost.Do("click BoxBtn\nclick btnFree");
        Assert.Equal(2, GameHost.HB.freeCountByBox);
        Assert.Equal("Open", GameHost.Find("boxNormal").GetComponent<Animator>().state);
        GameHost.Do("wait 1.2");
        Assert.True(GameHost.Active("PanelRedEnvelope/Show"));
        GameHost.Do("click BtnExit");
        Assert.Equal("Close", GameHost.Find("boxNormal").GetComponent<Animator>().state);

        // The rules panel hides the box while it is open. Withdrawing with this balance is refused
        // with a toast.
        GameHost.Do("click btnTip");
        Assert.False(GameHost.Active("panelBox/boxNormal"));
        GameHost.Do("click PanelBoxTip/bg/btnClose");
        Assert.True(GameHost.Active("panelBox/boxNormal"));
        GameHost.Do("click panelBox/btnWithdraw");
        Assert.Contains("toast: 余额不足，无法提现", GameHost.Output);

        // With ClosedEarly set, the ad-gated open has no lasting effect: the button stays usable
        // and none of the AdBoxesPerDay are used.
        lygame.LyAds.ClosedEarly = true;
        GameHost.Do("click panelBox/btnOpen");
        Assert.True(Interactable("panelBox/btnOpen"));
        Assert.Equal(HB_DataManager.AdBoxesPerDay, GameHost.HB.dayBoxCount);
        lygame.LyAds.ClosedEarly = false;
        // A completed ad uses one of the day's boxes. After 3.2 seconds the prize panel shows with
        // cash added and time paused.
        GameHost.Do("click panelBox/btnOpen\nwait 3.2");
        Assert.Equal(HB_DataManager.AdBoxesPerDay - 1, GameHost.HB.dayBoxCount);
        Assert.True(GameHost.HB.cashCountByBox > 0);
        Assert.True(GameHost.Active("panelPrize"));
        Assert.Equal(0f, Time.timeScale);
        // An ad closed early on the triple leaves the triple button usable, so it can be tried
        // again.
        lygame.LyAds.ClosedEarly = true;
        GameHost.Do("click btnTriple");
        Assert.True(Interactable("btnTriple"));
        lygame.LyAds.ClosedEarly = false;
        // Taking the prize closes the red box panel and restores time scale 1.
        GameHost.Do("click btnGet");
        Assert.Null(UIManager.Instance.GetPanel<PanelRedBox>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CoinsByAdAndTheSkillUpgradeByAd()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("click addCoinBtn");
        // The coin offer is shown shortened as "7K". Taking it leaves coins at "8000" and closes
        // the panel.
        Assert.Equal("7K", GameHost.Text("bg/txtCoins"));
        GameHost.Do("click btnGet");
        Assert.Equal("8000", GameHost.Data.coinsCount);
        Assert.Null(UIManager.Instance.GetPanel<PanelGetCoin>());

        // The skill upgrade by ad raises the level to 2, updates the level label and shows
        // tipList[6].
        GameHost.Do("click UpBtn\nclick btnAd");
        Assert.Equal(2, GameHost.Data.cherryLv);
        Assert.Equal("Lv:2", GameHost.Text("bg/txtSkillLV"));
        Assert.Equal(Const.Instance.tipList[6], GameHost.Text("Canvas/UIPool/Tip"));
    }

    [Fact]
    public void APlantDroppedOnTheSellImageIsSoldForItsPrice()
    {
        GameHost.StartPastGuide(1, 3);
        // Slot 1 holds a level-3 plant. Dropping it at 540,100 opens PanelSell for level 3 without
        // emptying the slot yet.
        GameHost.Do("down " + GameHost.Slot(1) + "\nmove 540 100\nup 540 100");
        PanelSell sell = UIManager.Instance.GetPanel<PanelSell>();
        Assert.Equal(3, sell.ItemLv);
        Assert.Equal(3, GameHost.Data.packList[1]);
        // Only the confirm empties the slot, removes the plant's object from Packs and leaves
        // coins at "1441".
        GameHost.Do("click btnSure");
        Assert.Equal(0, GameHost.Data.packList[1]);
        Assert.Equal("1441", GameHost.Data.coinsCount);
        Assert.Equal(0, GameCtrl.Instance.Packs.GetChild(1).childCount);
    }

    [Fact]
    public void ThePanelsNothingOpensRunTheirHandlers()
    {
        GameHost.StartPastGuide(1);
        // PanelGame is opened straight through UIManager, and opening it leaves the state at
        // Runtime. Its buttons open and close the withdraw and task panels, and backBtn closes
        // PanelGame itself.
        UIManager.Instance.ShowPanel<PanelGame>();
        Assert.Equal(GameState.Runtime, MainManager.Instance.State);
        GameHost.Do("click withdrawBtn");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelWithdraw>());
        GameHost.Do("click PanelWithdraw/bg/btnClose\nclick panel/btnTask");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelTask>());
        GameHost.Do("click PanelTask/bg/btnClose\nclick panel/backBtn");
        Assert.Null(UIManager.Instance.GetPanel<PanelGame>());

        // PanelGameOver is placed under PanelMain's transform.
        PanelGameOver over = UIManager.Instance.ShowPanel<PanelGameOver>();
        Assert.Equal(UIManager.Instance.GetPanel<PanelMain>().m_myTran, over.m_myTran.parent);

        // The car level is set only for the label check and put back to 1 so the later steps see
        // the starting value.
        GameHost.Data.currentCanBuyCarLv = 5;
        UIManager.Instance.ShowPanel<PanelGetLvUpCar>(panelLevel.Window);
        Assert.Equal("5", GameHost.Text("PanelGetLvUpCar/bg/txtCarLv"));
        GameHost.Data.currentCanBuyCarLv = 1;

        // The level-up reward label reads 500, and confirming leaves coins at "1500".
        UIManager.Instance.ShowPanel<PanelLvUp>(panelLevel.Window);
        Assert.Equal("500", GameHost.Text("PanelLvUp/bg/txtCoins"));
        GameHost.Do("click PanelLvUp/bg/btnSure");
        Assert.Equal("1500", GameHost.Data.coinsCount);

        // Setting the exit time 7200 seconds before GetWorldTime gives the offline panel two hours
        // to pay for, which it shows as "10.8K".
        GameHost.Data.LastExitTimeChou = (Const.Instance.GetWorldTime() - 7200).ToString();
        UIManager.Instance.ShowPanel<PanelOutLine>(panelLevel.Window);
        Assert.Equal("10.8K", GameHost.Text("Bg/txtOutLineCoins"));
        // Claiming the plain reward disables the ad claim and shows the gold image.
        GameHost.Do("click btnLingQu");
        Assert.False(Interactable("btnADLingQu"));
        Assert.True(GameHost.Active("Bg/imgGold"));
    }

    [Fact]
    public void TheCameraIsForcedIntoPlaceBeforeAnyMove()
    {
        GameHost.StartPastGuide(1);
        // A CameraHandle made with new moves Camera.main directly. A 90-degree turn about Y points
        // forward along Vector3.right.
        CameraHandle handle = new CameraHandle();
        handle.SetMandatoryCamera(new Vector3(1, 2, 3));
        handle.SetMandatoryCameraRota(new Vector3(0, 90, 0));
        Assert.Equal(new Vector3(1, 2, 3), Camera.main.transform.position);
        Assert.Equal(Vector3.right, Camera.main.transform.forward);
    }
}
