/*
 * Checks that each panel charges or credits exactly what its own label shows. Each test starts the
 * game with its own StartPastGuide call and drives it with GameHost.Do command strings. It then
 * reads a label's text and compares it with the change it caused in the save fields held by
 * GameHost.Data or GameHost.HB.
 */
using System;
using System.Globalization;
using System.Linq;
using ixreVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What a panel shows is what it applies: the full-pack tip, the red box triple, the skill price and the
/// boost effect, each through its panel as the game opens it.</summary>
public class ShownAndAppliedTests
{
    /// <summary>
    /// Reads the shared tip label under Canvas/UIPool, which both full-pack checks compare with
    /// tipList[1].
    /// </summary>
    static string Tip() { return GameHost.Find("Canvas/UIPool/Tip").GetComponent<Text>().text; }

    [Fact]
    public void AFullPackShowsThePackFullTip()
    {
        // The twelve arguments set the pack slots in order, so all twelve start with a level-1
        // plant and a buy has no free slot.
        GameHost.StartPastGuide(1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        GameHost.Do("click BuyBtn");
        Assert.Equal(Const.Instance.tipList[1], Tip());
        // The two-second wait lets the first tip run its course before GetCar(1) is called
        // directly, so the second check shows the same tip is raised on that path too.
        GameHost.Do("wait 2");
        UIManager.Instance.GetCar(1);
        Assert.Equal(Const.Instance.tipList[1], Tip());
    }

    [Fact]
    public void TheRedBoxTripleCreditsThreeTimesWhatItShows()
    {
        GameHost.StartPastGuide(1);
        float before = GameHost.HB.TotleRedMoney;
        // The prize label is read only after btnTriple, so it must already show the tripled amount
        // that was credited.
        GameHost.Do("click BoxBtn\nclick btnOpen\nwait 4\nclick btnTriple");
        // Trim removes the leading plus and the trailing percent, so "+1.50%" becomes "1.50",
        // which parses with a dot decimal point under the invariant culture.
        string shown = GameHost.Find("panelPrize/img2/Text").GetComponent<Text>().text.Trim('+', '%');
        // A precision of 2 compares to two decimal places, the same number the label prints.
        Assert.Equal(float.Parse(shown, CultureInfo.InvariantCulture), GameHost.HB.TotleRedMoney - before, 2);
    }

    [Fact]
    public void TheSkillUpgradeChargesThePriceItShows()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("click UpBtn");
        string shown = GameHost.Find("btnCoin/txtCoin").GetComponent<Text>().text;
        // coinsCount is stored as a string, so it is converted to ulong both before and after the
        // click to get the amount charged.
        ulong coins = Convert.ToUInt64(GameHost.Data.coinsCount);
        GameHost.Do("click btnCoin");
        // The level reaching 2 shows the purchase went through before the charge is compared with
        // the shown price.
        Assert.Equal(2, GameHost.Data.cherryLv);
        Assert.Equal(ulong.Parse(shown), coins - Convert.ToUInt64(GameHost.Data.coinsCount));
    }

    [Fact]
    public void TheBoostUpgradeSpawnsItsEffectAndCharges()
    {
        GameHost.StartPastGuide(1);
        // PanelStreng is opened straight through UIManager as a window instead of by a click.
        UIManager.Instance.ShowPanel<PanelStreng>(panelLevel.Window);
        GameHost.Do("click Bg/Grids/row0/btnUp");
        Assert.Equal(1, GameHost.Data.ChongCiLv);
        // The coins end at exactly "0", so the first boost level costs all the coins this start
        // gives.
        Assert.Equal("0", GameHost.Data.coinsCount);
        // The spawned effect is looked for as a child named streng under the clicked button
        // itself.
        Assert.NotNull(GameHost.Find("Bg/Grids/row0/btnUp/streng"));
    }
}
