/*
 * Checks the game's number rules through the Play harness. Each test builds a stage from optional
 * save values, then either sets StageManager or PlayerMiko fields and calls a method by name
 * through Play.Call, or runs frames with held buttons. It then compares tables, texts and spawned
 * objects against values worked out in the test. The using declaration disposes each Play when its
 * test ends.
 */
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>The rules the jobs rest on: tables, payouts, timers, damage, drops, saves, skins.</summary>
public class RuleTests
{
    /// <summary>
    /// Reads the ten fields prefix01 to prefix10 by name in rank order. The "00" format pads 1 to
    /// "01" so the names match the two-digit suffixes.
    /// </summary>
    static int[] Column(StageManager sm, string prefix) =>
        Enumerable.Range(1, 10).Select(i => Play.Field<int>(sm, prefix + i.ToString("00"))).ToArray();

    [Fact]
    public void HighScoresInsertStrictlyBelowEqualScoresAndMoveTheirThreeColumnsTogether()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        (sm.score, sm.stage, sm.maxHit) = (80000, 4, 77);
        // An 80000 score lands fourth, under the equal 80000 already at rank 3, and every lower
        // row moves down one. The row pushed off rank 4 takes its combo 35 to rank 5, while rank 4
        // gets stage 4 and combo 77.
        Play.Call(sm, "HiScoreRec");
        Assert.Equal(new[] { 100000, 90000, 80000, 80000, 70000, 60000, 50000, 40000, 35350, 20000 }, Column(sm, "hiSco"));
        Assert.Equal(new[] { 8, 8, 8, 4, 7, 6, 5, 4, 3, 2 }, Column(sm, "cStage"));
        Assert.Equal(77, sm.combo04);
        Assert.Equal(35, sm.combo05);
        (sm.score, sm.stage, sm.maxHit) = (20000, 9, 1);
        // A score equal to the tenth entry does not enter, so rank 10 keeps 20000 and stage 2.
        Play.Call(sm, "HiScoreRec");
        Assert.Equal(20000, sm.hiSco10);
        Assert.Equal(2, sm.cStage10);
        (sm.score, sm.stage, sm.maxHit) = (100001, 10, 99);
        // A score above the top takes rank 1 and pushes the old leader, with its stage 8, to rank
        // 2. The 20000 row falls off, leaving 35350 tenth.
        Play.Call(sm, "HiScoreRec");
        Assert.Equal((100001, 10, 99, 100000, 8), (sm.hiSco01, sm.cStage01, sm.combo01, sm.hiSco02, sm.cStage02));
        Assert.Equal(35350, sm.hiSco10);
    }

    [Fact]
    public void ResultBonusesRoundTheTimeDownPayNoDamageOnlyAtFullHpAndAddTheLap()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(4, false, ("Rank", 3), ("Supachi", 0), ("Score", 0));
        (sm.hp, sm.mhp, sm.stageTime, sm.zanki, sm.stageMaxHit) = (99, 100, 3029, 2, 4);
        sm.ResultMath();
        // The five payout terms are 99 hp × 300 = 29700 and 3029 frames / 30, rounded down to 100
        // seconds, × 100 = 10000. The rest are 2 lives × 10000 = 20000, max hit 4 × 500 = 2000,
        // and 0 for no damage because hp 99 is below mhp 100.
        int add = 99 * 300 + 10000 + 20000 + 2000;
        Assert.Equal((add, Mathf.FloorToInt(add * 0.2f) + 4 * 5000 + 2 * 10000), (sm.score, sm.supachi));
        // The text lists the terms, a blank line, then the total, the supachi and the total again.
        // Score was saved as 0, so the new score equals the payout.
        Assert.Equal("29700\n10000\n20000\n2000\n0\n\n" + add + "\n" + sm.supachi + "\n" + add, sm.resultTxt.text);
    }

    [Fact]
    public void StageTimeGrowsFiveSecondsAStageWithTwoMinutesMoreAboveStage5()
    {
        using var p = new Play(null);
        // Stage time in frames is (355 + 5 × stage) × 30, and it is 3 frames lower by the time
        // p.Stage returns. Stages above 5 add 3600 frames, so stage 5 has 11400 and stage 10 has
        // 15750.
        Assert.Equal((355 + 25) * 30, p.Stage(5).stageTime + 3);
        Assert.Equal((355 + 50) * 30 + 3600, p.Stage(10).stageTime + 3);
        // With ShopInCounter 2 the saved SaveTime 4324 replaces the formula, again 3 frames lower.
        Assert.Equal(4321, p.Stage(7, false, ("ShopInCounter", 2), ("SaveTime", 4324)).stageTime);
    }

    [Fact]
    public void DamageGrowsWithRankAndGuardTakesLess()
    {
        using var p = new Play(null);
        p.Stage(2, false, ("Rank", 3));
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        int Hit(string prefab, bool guard)
        {
            string[] held = guard ? new[] { "RB" } : new string[0];
            // Holding for 40 frames before resetting hp to 100 means the hp lost after the spawn
            // measures this single hit.
            p.Run(40, held);
            miko.hp = 100;
            Object.Instantiate((GameObject)Resources.Load("Prefabs/Effects/" + prefab), miko.transform.position, Quaternion.identity);
            p.Run(2, held);
            return 100 - miko.hp;
        }
        // At rank 3 each attack adds two steps: the small one 10 + 2 × 5 = 20 and the heavy one 30
        // + 2 × 15 = 60. Guarding cuts them to 2 + 2 and 6 + 2.
        Assert.Equal(10 + 2 * 5, Hit("EAtkS", false));
        Assert.Equal(30 + 2 * 15, Hit("EAtkH", false));
        Assert.Equal(2 + 2, Hit("EAtkS", true));
        Assert.Equal(6 + 2, Hit("EAtkH", true));
    }

    [Fact]
    public void DropsClimbWithComboAndBossDropsTopOutPast100()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(3);
        Enemy enemy = Play.Get<Enemy>();
        int Drops(string prefix) => Engine.Objects.Count(o => o.name.StartsWith(prefix));
        // At hit 500 an ordinary enemy drops exactly one potato.
        sm.hit = 500;
        Play.Call(enemy, "ItemDrop");
        Assert.Equal(1, Drops("item_potato"));
        sm.hit = 0;
        // At hit 0, st 3 gives eight drops spread over the three supachi sizes. At hit 600 another
        // eight all come as 10000s, so there are 16 in total and the 10000 count rises by exactly
        // 8.
        enemy.st = 3;
        Play.Call(enemy, "BossDrop");
        Assert.Equal(8, Drops("drop_superChat3000") + Drops("drop_superChat5000") + Drops("drop_superChat10000"));
        int top = Drops("drop_superChat10000");
        sm.hit = 600;
        Play.Call(enemy, "BossDrop");
        Assert.Equal((16, top + 8), (Drops("drop_superChat"), Drops("drop_superChat10000")));
    }

    [Fact]
    public void SavesFallBackToDefaultsAndHpZeroLoadsAsFull()
    {
        using var p = new Play(null);
        // Hp saved as 0 loads as the saved MHp of 150 for both the manager and the player. Keys
        // missing from the save take the defaults asserted next.
        StageManager sm = p.Stage(2, false, ("Hp", 0), ("MHp", 150));
        Assert.Equal((150, 150), (sm.hp, Play.Miko.hp));
        Assert.Equal((3, 200, 210, 1, 1.0f), (sm.zanki, sm.mmp, sm.maxComboLim, sm.rank, sm.atk));
        Assert.Equal((100000, 35350, -10f), (sm.hiSco01, sm.hiSco08, sm.masterVol));
        // A file that was never written returns the default passed to ES3.Load.
        Assert.Equal(1, ES3.Load("Stage", "save/none.es3", 1));
    }

    [Theory]
    [InlineData(1.0f, "hummer00")]
    [InlineData(1.1f, "hummer01")]
    [InlineData(1.2f, "hummer02")]
    [InlineData(1.3f, "hummer03")]
    [InlineData(1.4f, "hummer04")]
    public void TheWeaponSkinFollowsAttackAndHidesOutsideAttacksAndGuard(float atk, string skin)
    {
        using var p = new Play(null);
        // atk picks the skin in steps of 0.1 from 1.0, shown while RB guards. After release the
        // weaponAll slot shows null3.
        p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        miko.atk = atk;
        p.Run(2, "RB");
        Spine.Skeleton skeleton = miko.GetComponent<Spine.Unity.SkeletonRenderer>().skeleton;
        Assert.Equal(skin, skeleton.AttachmentOf("weaponAll"));
        p.Run(2);
        Assert.Equal("null3", skeleton.AttachmentOf("weaponAll"));
    }
}
