/*
 * Runs battle scenes through GameHost commands (waits, clicks, drags and raw pointer
 * down/move/up). Enemies are placed by hand from the EnemyPool so each test controls where the
 * fight starts. The checks then read GameCtrl's live state, the saved data in GameHost.Data and
 * whether named UI objects are active. Waits are cumulative game time, so an assertion made after
 * several Do calls depends on the sum of the waits before it.
 */
using System.Linq;
using ixreVel;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The fight: turrets, enemies, the line, the boss, drags, coins, drops and the cherry bomb.</summary>
public class BattleTests
{

    /// <summary>
    /// Spawns the enemy by its pool name and moves it to (x, 0, z), so a test can choose exactly
    /// how far from the line it starts instead of waiting for a wave.
    /// </summary>
    static EnemyBase Enemy(string name, float x, float z)
    {
        Transform t = PoolManager.Pools["EnemyPool"].Spawn(name);
        t.position = new Vector3(x, 0, z);
        return t.GetComponent<EnemyBase>();
    }

    [Theory]
    [InlineData(1, "TxPool/zidan_bule")]
    [InlineData(2, "TxPool/PaoDan")]
    [InlineData(3, "Fort3/body/JiGuang")]
    public void EachKindOfTurretShootsAnEnemyPastTheLineDead(int lv, string shot)
    {
        GameHost.StartPastGuide(lv);
        EnemyBase near = Enemy("Enemy1", -4.5f, -11);
        bool shotSeen = false;
        // 120 steps of 0.034 s give about 4.08 s of game time. The shot object is checked after
        // every step because it may be active only briefly between steps.
        for (int i = 0; i < 120; i++) { GameHost.Do("wait 0.034"); shotSeen |= GameHost.Active(shot); }
        Assert.True(shotSeen);
        Assert.True(near.isDie);
        Assert.False(near.gameObject.activeSelf);
        Assert.DoesNotContain(near.gameObject, GameCtrl.Instance.Enemys);
        Assert.Equal(10f, GameCtrl.Instance.CherrySld);
    }

    [Fact]
    public void AnEnemyReachingTheLineLosesTheRoundAndTheSweepClearsTheField()
    {
        GameHost.StartPastGuide();
        EnemyBase first = Enemy("Enemy8", 0, -21), behind = Enemy("Enemy1", 3, -8);
        GameHost.Do("wait 1.5");
        Assert.False(GameCtrl.Instance.IsPlaying);
        Assert.True(GameHost.Active("PanelMain/Panel/imgFail"));
        Assert.True(first.isDie);
        // Times add up: the field must be empty at 4.5 s, and at 8.5 s a new round is playing with
        // the level still 1.
        GameHost.Do("wait 3");
        Assert.True(behind.isDie);
        Assert.Equal(0, GameCtrl.Instance.transform.childCount);
        GameHost.Do("wait 4");
        Assert.True(GameCtrl.Instance.IsPlaying);
        Assert.False(GameHost.Active("PanelMain/Panel/imgFail"));
        Assert.Equal(-23.5f, GameCtrl.Instance.DianWang.transform.position.z, 3);
        Assert.Equal(6, GameCtrl.Instance.transform.childCount);
        Assert.Equal(1, GameHost.Data.currentLV);
    }

    [Fact]
    public void TheBossComesAfterItsDelayAndItsDeathPassesTheLevel()
    {
        GameHost.StartPastGuide(20, 20, 20);
        Assert.Equal("0:59", GameHost.Find("BossBtn/txtBossTime").GetComponent<Text>().text);
        GameHost.Do("wait 43.2");
        Assert.Equal(0, GameCtrl.Instance.transform.childCount);
        Assert.True(GameHost.Active("PanelMain/Panel/imgBossCome"));
        Assert.Equal("", GameHost.Find("BossBtn/txtBossTime").GetComponent<Text>().text);
        GameHost.Do("wait 2");
        // Single fails the test if there is no enemy with an EnemyID of 14 or more, or if there
        // are several.
        EnemyBase boss = GameCtrl.Instance.Enemys.Select(e => e.GetComponent<EnemyBase>()).Single(e => e.EnemyID >= 14);
        // The loop is capped at 360 frames and stops as soon as the boss dies, so a boss that
        // survives fails on the next assert rather than hanging.
        for (int i = 0; i < 360 && !boss.isDie; i++) Engine.Step();
        Assert.True(boss.isDie);
        Assert.Equal(2, GameHost.Data.currentLV);
        GameHost.Do("wait 3.2");
        Assert.True(GameHost.Active("PanelMain/Panel/imgPass"));
        GameHost.Do("wait 2");
        Assert.Equal(6, GameCtrl.Instance.transform.childCount);
        Assert.Equal("第2关", GameHost.Find("Coin/GuanLvTxt").GetComponent<Text>().text);
    }

    [Fact]
    public void OnHighLevelsTheBossButtonCallsTheBossEarly()
    {
        GameHost.StartAtLevel(25, 30, 30, 30);
        GameHost.Do("wait 59.5");
        // On level 25, 59.5 s of waiting is enough for the boss button to become usable.
        Assert.True(GameHost.Find("BossBtn").GetComponent<Button>().interactable);
        EnemyBase small = Enemy("Enemy1", 0, 5);
        GameHost.Do("click BossBtn");
        Assert.True(small.isDie);
        Assert.False(GameHost.Find("BossBtn").GetComponent<Button>().interactable);
        GameHost.Do("wait 5.1");
        Assert.Contains(GameCtrl.Instance.Enemys, e => e.GetComponent<EnemyBase>().EnemyID >= 14);
    }

    [Fact]
    public void DraggingMovesSwapsSnapsBackAndMergesEqualPlants()
    {
        // Trace of the drags below. The pack starts as 1,2,0,1. Dragging slot 0 onto the empty
        // slot 2 moves it (0,2,1,1). Dragging 2 onto 1 swaps them (0,1,2,1). Dropping slot 1 on
        // itself snaps it back to its origin. Dragging the 1 onto the other 1 in slot 3 merges
        // them into a 2 (0,0,2,2).
        GameHost.StartPastGuide(1, 2, 0, 1);
        GameHost.Drag(0, 2);
        Assert.Equal(new[] { 0, 2, 1, 1 }, GameHost.Data.packList.Take(4));
        GameHost.Drag(1, 2);
        Assert.Equal(new[] { 0, 1, 2, 1 }, GameHost.Data.packList.Take(4));
        Assert.Equal(2, GameCtrl.Instance.Packs.GetChild(2).GetChild(0).GetComponent<PlantItemCtrl>().itemLv);
        GameHost.Drag(1, 1);
        Assert.Equal(Vector3.zero, GameCtrl.Instance.Packs.GetChild(1).GetChild(0).localPosition);
        GameHost.Drag(1, 3);
        GameHost.Do("wait 0.5");
        Assert.Equal(new[] { 0, 0, 2, 2 }, GameHost.Data.packList.Take(4));
        Assert.Equal(2, GameHost.Data.currentPlayerLV);
        Assert.Equal(1, GameHost.HB.taskSld[SignTypeData.synthesis]);
        GameHost.Do("click PanelGetNewPlant/bg/btnClose");
        Assert.True(GameHost.Active("PanelRedEnvelope/obtainUI"));
    }

    [Fact]
    public void CoinsDropAndATapCollectsThem()
    {
        GameHost.StartPastGuide(1);
        GameHost.Do("wait 6");
        Transform coin = GameHost.Find("TxPool/Coin").transform;
        Assert.True(coin.position.y < 0.5f);
        Vector3 p = Camera.main.WorldToScreenPoint(coin.position);
        // Both pointer commands go in one Do call, separated by a newline, at the coin's projected
        // screen point. coinsCount is kept as a string.
        GameHost.Do("down " + (int)p.x + " " + (int)p.y + "\nup " + (int)p.x + " " + (int)p.y);
        Assert.Equal("1100", GameHost.Data.coinsCount);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Empty(GameCtrl.Instance.Coins);
    }

    [Fact]
    public void AFreePlantComesEveryFifteenSecondsAndTheEnvelopeItemEveryThirty()
    {
        GameHost.StartPastGuide(1);
        // The first free plant (level 1) is expected in slot 1 after 15.1 s. After 30.1 s in total
        // the envelope item, pack value 51, must appear and carry the tag "hb".
        GameHost.Do("wait 15.1");
        Assert.Equal(1, GameHost.Data.packList[1]);
        GameHost.Do("wait 15");
        Assert.Contains(51, GameHost.Data.packList);
        Assert.Equal("hb", GameCtrl.Instance.Packs.GetChild(GameHost.Data.packList.IndexOf(51)).GetChild(0).tag);
    }

    /// <summary>
    /// Counts active YingTao objects in the PlantPool, that is, cherry bombs currently out on the
    /// field.
    /// </summary>
    static int Bombs() { return PoolManager.Pools["PlantPool"].transform.Cast<Transform>().Count(t => t.name == "YingTao" && t.gameObject.activeSelf); }

    [Fact]
    public void TheCherryBombHitsEnemiesNearWhereItIsReleasedOrIsCancelledOnItsButton()
    {
        GameHost.StartPastGuide(1);
        GameHost.Data.cherryCount = 3;
        EnemyBase hit = Enemy("Enemy8", 6, -5), spared = Enemy("Enemy8", -6, -5);
        Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(6, 0, -5.5f)), q = Camera.main.WorldToScreenPoint(new Vector3(-6, 0, -8));
        // The drag starts at 140,260, passes 140,500 and is released above (6, -5.5), half a unit
        // from the enemy it must kill.
        GameHost.Do("down 140 260\nmove 140 500\nmove " + (int)p.x + " " + (int)p.y + "\nup " + (int)p.x + " " + (int)p.y);
        // While the second bomb is held over (-6, -8) for 0.7 s, nothing explodes. The count is
        // already down to 2 at that point.
        GameHost.Do("down 140 260\nmove 140 500\nmove " + (int)q.x + " " + (int)q.y + "\nwait 0.7");
        Assert.True(hit.isDie);
        Assert.False(spared.isDie);
        Assert.Equal(2, GameHost.Data.cherryCount);
        // Releasing at (-6, -8) then kills the enemy at (-6, -5), 3 units away, and the count
        // drops to 1.
        GameHost.Do("up " + (int)q.x + " " + (int)q.y + "\nwait 0.7");
        Assert.True(spared.isDie);
        Assert.Equal(1, GameHost.Data.cherryCount);

        GameHost.Do("down 140 260\nmove 140 500");
        Assert.Equal(1, Bombs());
        // Moving back to 140,260 before releasing removes the bomb and leaves the count at 1.
        GameHost.Do("move 140 260\nup 140 260\nwait 1");
        Assert.Equal(0, Bombs());
        Assert.Equal(1, GameHost.Data.cherryCount);
    }

    /// <summary>
    /// One level-2 plant loses level 1 within 75 s, and the level stays 1. Three plants (3, 3, 2)
    /// pass it, so the level becomes 2.
    /// </summary>
    [Theory]
    [InlineData(new[] { 2 }, 1)]
    [InlineData(new[] { 3, 3, 2 }, 2)]
    public void LevelOneIsLostWithOnePlantAndPassedWithAFew(int[] pack, int levelAfter)
    {
        GameHost.StartPastGuide(pack);
        GameHost.Do("wait 75");
        Assert.Equal(levelAfter, GameHost.Data.currentLV);
    }
}
