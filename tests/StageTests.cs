/*
 * Drives whole stage scenes frame by frame through the Play harness. Tests load a stage with save
 * values, often clear enemies, move the player or spawn Resources prefabs, then hold or tap named
 * buttons for a number of frames. They check StageManager, PlayerMiko, Enemy and UI state, values
 * read back with Play.Load, and lines the harness printed for scene loads, sounds and texts. The
 * helpers Watch, BeatCheckpoint and Clear load stages, clear enemies or move the player
 * themselves, so later steps in a test rely on the scene a helper leaves behind.
 */
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>The stage jobs, each through a stage scene of the start.</summary>
public class StageTests
{
    [Fact]
    public void StageStartLoadsTheSaveFillsTheHudAndRespawnsAtTheCheckpoint()
    {
        using var p = new Play(null);
        // Check 1 marks a reached checkpoint, so the player starts at SaveX 40 instead of the
        // stage start.
        StageManager sm = p.Stage(6, false, ("Check", 1), ("SaveX", 40f), ("SaveY", 0f), ("Zanki", 2), ("Score", 9000), ("Supachi", 1234));
        Assert.Equal("STAGE 6", sm.stageNo.text);
        Assert.Equal("x2", sm.TxtZanki.text);
        Assert.Equal(" 9000", sm.TxtScore.text);
        Assert.Equal(" 1234", sm.supaTxt.text);
        Assert.Equal("100/100\n\nAtkLv 1.00", sm.status.text);
        // Stage 6 is above 5, so its time is (355 + 30) × 30 + 3600 − 3 = 15147 frames. The HUD
        // shows 15147 / 30 = 504 whole seconds.
        Assert.Equal((355 + 6 * 5) * 30 + 3600 - 3, sm.stageTime);
        Assert.Equal("504", sm.TxtTime.text);
        Assert.True(sm.stageTxt.gameObject.activeSelf);
        Assert.Equal("txt_stageStart", sm.stageTxt.sprite.name);
        Assert.Equal(40f, Play.Miko.transform.position.x);
        // After 30 frames the player has landed at y 0.8, the ground height these tests use
        // throughout.
        p.Run(30);
        Assert.Equal(0.8f, Play.Miko.transform.position.y, 2);
        Assert.Equal(1f, Play.Find("HpGauge").GetComponent<UnityEngine.UI.Image>().fillAmount);

        // With no lives saved, the stage starts over with 3 lives, score 0 and no checkpoint, all
        // written back to save 1, and the player at x 0.
        sm = p.Stage(6, false, ("Zanki", 0));
        Assert.Equal("x3", sm.TxtZanki.text);
        Assert.Equal(" 0", sm.TxtScore.text);
        Assert.Equal((3, 0, 0), (Play.Load(1, "Zanki", 0), Play.Load(1, "Score", -1), Play.Load(1, "Check", -1)));
        Assert.Equal(0f, Play.Miko.transform.position.x);
    }

    [Fact]
    public void PlayerRunsWalksJumpsFallsOffLedgesAndFaces()
    {
        using var p = new Play(null);
        p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        float x = miko.transform.position.x;
        // Holding right for 30 frames dashes about 2.8 units. Adding LB slows it to a walk of
        // about 1.8.
        p.Run(30, "Dright");
        Assert.InRange(miko.transform.position.x - x, 2.7f, 2.9f);
        Assert.Equal("dash", Play.Anim(miko));
        x = miko.transform.position.x;
        p.Run(30, "Dright", "LB");
        Assert.InRange(miko.transform.position.x - x, 1.7f, 1.9f);
        Assert.Equal("walk", Play.Anim(miko));
        p.Run(3, "Dleft");
        // Holding left flips the skeleton with ScaleX −1.
        Assert.Equal(-1f, miko.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.ScaleX);
        p.Run(10);
        p.Tap("A", 8);
        Assert.Equal("jump", Play.Anim(miko));
        Assert.True(miko.transform.position.y > 2f);
        p.Run(30);
        Assert.True(miko.isGround);
        Assert.Equal(0.8f, miko.transform.position.y, 2);

        // From x 29, y 2.3, walking right runs off the ledge into a fall that counts as a jump
        // without ground. The player lands back at 0.8 past x 30.5.
        miko.transform.position = new Vector3(29, 2.3f, 0);
        p.Run(10);
        p.Run(20, "Dright");
        Assert.True(miko.jump && !miko.isGround);
        Assert.InRange(miko.transform.position.y, 1f, 2.2f);
        p.Run(30);
        Assert.True(miko.transform.position.x > 30.5f);
        Assert.Equal(0.8f, miko.transform.position.y, 2);
    }

    [Fact]
    public void AttacksChainHurtEnemiesScoreWithTheComboAndStopTime()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        Enemy enemy = Play.Get<Enemy>();
        p.NoEnemies(enemy);
        // The enemy stands 1.3 units ahead, inside the reach of each slash.
        Play.Miko.transform.position = new Vector3(5, 0.8f, 0);
        enemy.transform.position = new Vector3(6.3f, 0, 0);
        enemy.hp = 100;
        p.Run(1);
        bool stopped = false;
        // Each of three X presses is followed by 10 frames to chain the hits. Every slash must
        // stay within half a unit of the player, and any frame with timeScale 0 records the hit
        // stop.
        for (int i = 0; i < 3; i++)
        {
            p.Run(1, "X");
            for (int f = 0; f < 10; f++)
            {
                p.Run(1);
                stopped |= Time.timeScale == 0;
                foreach (GameObject slash in Play.Named("Slash"))
                    Assert.InRange(slash.transform.position.x - Play.Miko.transform.position.x, -0.5f, 0.5f);
            }
        }
        // The chain deals 10, 10 and 15 damage and scores 50, 51 and 104. After three hits the
        // combo text and the x1.06 bonus show and the combo limit bar is up.
        Assert.Equal(100 - 10 - 10 - 15, enemy.hp);
        Assert.Equal(50 + 51 + 104, Play.Miko.score);
        Assert.Equal("3HIT\n　COMBO!", sm.hitText.text);
        Assert.Equal("SCORE BONUS x1.06", sm.scoreBonusText.text);
        Assert.True(stopped);
        Assert.True(sm.comboLimitObj.activeSelf);

        // After landing, A then X gives the air attack atkJump01. Waiting maxComboLim frames lets
        // the combo limit bar run out.
        p.Run(30);
        p.Tap("A", 6);
        p.Tap("X", 2);
        Assert.Equal("atkJump01", Play.Anim(Play.Miko));
        p.Run(sm.maxComboLim);
        Assert.False(sm.comboLimitObj.activeSelf);

        // A stunning hit ends a running attack pattern: the 35P's, and a heavy one through guard.
        Enemy jumper = Scenes.Enemy(10, Play.Miko.transform.position.x + 1.5f, false);
        p.Run(1);
        jumper.hp = 1000;
        foreach (string hit in new[] { "Atk35P", "AtkH" })
        {
            // Waits up to 200 frames until the enemy is attacking, guarding and not invulnerable,
            // so the hit lands on a running pattern. The hit must put it into damage and zero
            // atkCnt.
            for (int f = 0; f < 200 && !(jumper.atkCnt > 0 && jumper.guardCnt > 0 && jumper.mutekiCnt == 0); f++) p.Run(1);
            Spawn("Effects/" + hit, jumper.transform.position);
            p.Run(3);
            Assert.True(jumper.dmgCnt > 0);
            Assert.Equal(0, jumper.atkCnt);
        }
    }

    [Fact]
    public void SkillsSpendMpSummonTheHelperAndBurstOutOfDamage()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        // 200 frames fill mp to 200%, and the full gauge becomes visible. skill01 then costs 50,
        // taking mp from 200 to 150.
        p.Run(200);
        Assert.Equal("200%", sm.spText.text);
        Assert.True(Play.Find("SpGaugeFull").GetComponent<UnityEngine.UI.Image>().color.a > 0.1f);
        p.Tap("Y", 2);
        Assert.Equal("skill01", Play.Anim(miko));
        Assert.Equal(150, miko.mp);
        p.Run(30);
        // Down with Y gives skill02 and up with Y summons. The helper must attack within 40
        // frames, stay single, and be gone 120 frames later.
        p.Run(1, "Ddown", "Y");
        p.Run(2);
        Assert.Equal("skill02", Play.Anim(miko));
        p.Run(120);
        p.Run(1, "Dup", "Y");
        p.Run(3);
        Assert.Equal("summon", Play.Anim(miko));
        bool helperAttacked = false;
        for (int f = 0; f < 40; f++)
        {
            p.Run(1);
            helperAttacked |= Play.Named("Atk35P(Clone)").Any();
        }
        Assert.True(helperAttacked);
        Assert.Single(Play.Named("35P(Clone)"));
        p.Run(120);
        Assert.Empty(Play.Named("35P(Clone)"));

        p.Run(120);
        // After recharging, Y pressed in the air after A gives skillJump.
        p.Tap("A", 4);
        p.Tap("Y", 2);
        Assert.Equal("skillJump", Play.Anim(miko));
        p.Run(60);
        int mp = miko.mp;
        // Y pressed while in damage (dmgCnt 10) bursts out. It costs 100 mp, clears dmgCnt and
        // sets atkLevel to 12.
        miko.dmgCnt = 10;
        p.Run(1, "Y");
        Assert.Equal(12, miko.atkLevel);
        Assert.Equal(mp - 100, miko.mp);
        Assert.Equal(0, miko.dmgCnt);
    }

    /// <summary>
    /// Instantiates a prefab loaded from Resources under Prefabs/ at a point, with no rotation.
    /// </summary>
    static GameObject Spawn(string prefab, Vector3 at) =>
        Object.Instantiate((GameObject)Resources.Load("Prefabs/" + prefab), at, Quaternion.identity);

    [Fact]
    public void GuardCostsHpAndMpAndJustGuardRestores()
    {
        using var p = new Play(null);
        p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        // mp starts at 100 so the guard cost shows. A small attack on a held guard costs 2 hp and
        // 10 mp and causes no damage state.
        miko.mp = 100;
        p.Run(10, "RB");
        Assert.Equal("guard", Play.Anim(miko));
        Spawn("Effects/EAtkS", miko.transform.position);
        p.Run(2, "RB");
        Assert.Equal((98, 90), (miko.hp, miko.mp));
        Assert.Equal(0, miko.dmgCnt);

        p.Run(30);
        // A guard begun one frame before the hit is a just guard. It heals 2 hp (50 → 52), fills
        // mp to 200, adds 500 score and plays se31_justGuard.
        miko.hp = 50;
        int score = miko.score;
        p.Run(1, "RB");
        Spawn("Effects/EAtkM", miko.transform.position);
        p.Run(2, "RB");
        Assert.Equal((52, 200, score + 500), (miko.hp, miko.mp, miko.score));
        Assert.True(p.Printed("se31_justGuard"));
    }

    [Fact]
    public void DamageFromBodiesFireLavaSandAndHashiShowsOnTheGaugeAndFace()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        // A type-1 enemy at x 0.5 touches the player for 10 damage. hp 90 shows as gauge 0.9, and
        // the face stays faceIcon100.
        Scenes.Enemy(1, 0.5f, false);
        p.Run(3);
        Assert.Equal(90, miko.hp);
        Assert.Equal("damage", Play.Anim(miko));
        Assert.Equal(0.9f, Play.Find("HpGauge").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.Equal("faceIcon100", sm.ImgFace.sprite.name);
        p.NoEnemies();
        p.Run(30);

        // Fire under the feet takes 4 hp and knocks the player up and away from its x.
        Spawn("Effects/trapFire", miko.transform.position + Vector3.down * 0.5f);
        float fireX = miko.transform.position.x;
        p.Run(2);
        Assert.Equal(86, miko.hp);
        p.Run(3);
        Assert.True(miko.transform.position.x != fireX && miko.transform.position.y > 0.85f);
        p.Run(60);
        int hp = miko.hp;
        // Standing on the lava costs 20 hp within two frames.
        miko.transform.position = new Vector3(Play.Find("Lava").transform.position.x, 0.8f, 0);
        p.Run(2);
        Assert.Equal(hp - 20, miko.hp);
        miko.transform.position = new Vector3(20, 0.8f, 0);
        // At hp 25 of 100 the face turns to faceIcon30.
        miko.hp = 25;
        p.Run(40);
        Assert.Equal("faceIcon30", sm.ImgFace.sprite.name);

        // At x 45 the player stands in sand, where sandIn drops to 0.6. Thirty frames right then
        // cover only 1.5–1.8 units, against 2.7–2.9 on ground, and sandIn is back at 1 after
        // walking on.
        miko.transform.position = new Vector3(45, 0.8f, 0);
        p.Run(10);
        Assert.Equal(0.6f, miko.sandIn);
        float x = miko.transform.position.x;
        p.Run(30, "Dright");
        Assert.InRange(miko.transform.position.x - x, 1.5f, 1.8f);
        p.Run(30, "Dright");
        Assert.Equal(1f, miko.sandIn);

        // Dropped at x 71, y 2.5, the player falls at −4 in y after four frames. Eight frames
        // later x is still between 71.1 and 71.5.
        miko.transform.position = new Vector3(71, 2.5f, 0);
        p.Run(4);
        Assert.Equal(-4f, miko.GetComponent<Rigidbody>().linearVelocity.y, 1);
        p.Run(8);
        Assert.InRange(miko.transform.position.x, 71.1f, 71.5f);
    }

    [Fact]
    public void DeathCostsALifeReloadsOrEndsTheGameAndTimeRunningOutKills()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2, false, ("Zanki", 2), ("Score", 55000));
        PlayerMiko miko = Play.Miko;
        // hp 0 costs a life (2 → 1), plays down, tags the player dead, shows txt_shike and fades
        // out. After 120 frames the same stage reloads with Zanki 1 saved.
        miko.hp = 0;
        p.Run(2);
        Assert.Equal((1, "down", "dead"), (miko.zanki, Play.Anim(miko), miko.tag));
        Assert.Equal("txt_shike", sm.stageTxt.sprite.name);
        Assert.True(sm.fadeOutStage.gameObject.activeSelf);
        p.Run(120);
        Assert.True(p.Printed("scene Stage02 loaded"));
        Assert.Equal(1, Play.Load(1, "Zanki", 0));

        sm = Play.Get<StageManager>();
        p.Run(2);
        // A death with one life left ends the game with txt_zenLos and then the title. The 55000
        // from stage 2 enters the table at rank 6, pushing the default 50000 to rank 7.
        Play.Miko.hp = 0;
        p.Run(2);
        Assert.Equal("txt_zenLos", sm.stageTxt.sprite.name);
        p.Run(120);
        Assert.True(p.Printed("scene Title loaded"));
        Assert.Equal((55000, 2), (Play.Load(0, "Hi06", 0), Play.Load(0, "Cstage06", 0)));
        Assert.Equal(50000, Play.Load(0, "Hi07", 0));

        sm = p.Stage(3);
        // A stageTime of 2 runs out within four frames, showing txt_timeOver and setting hp to 0.
        sm.stageTime = 2;
        p.Run(4);
        Assert.Equal("txt_timeOver", sm.stageTxt.sprite.name);
        Assert.Equal(0, Play.Miko.hp);
    }

    /// <summary>Puts one enemy at the given distance to the player's right and reports what it
    /// spawned and how far it moved and rose over the frames.</summary>
    static (string[] spawned, float moved, float rose) Watch(Play p, int stage, int enemyNo, float distance, int frames)
    {
        p.Stage(stage);
        p.NoEnemies();
        // Raising hp and mhp to 100000 keeps the enemy's attacks from ending the run. Every object
        // name is collected each frame, and rose keeps the highest y reached.
        Play.Miko.hp = Play.Miko.mhp = 100000;
        Enemy enemy = Scenes.Enemy(enemyNo, Play.Miko.transform.position.x + distance, false);
        var seen = new System.Collections.Generic.HashSet<string>();
        float x = enemy.transform.position.x, rose = 0;
        for (int f = 0; f < frames; f++)
        {
            p.Run(1);
            foreach (GameObject go in Engine.Objects) seen.Add(go.name);
            rose = System.Math.Max(rose, enemy.transform.position.y);
        }
        // moved is the start x minus the end x, so it is positive when the enemy has gone left
        // toward the player.
        return (seen.ToArray(), x - enemy.transform.position.x, rose);
    }

    [Theory]
    [InlineData(3, 4f, "BazShot(Clone)")]
    [InlineData(10, 1.5f, "EAtkS(Clone)")]
    [InlineData(11, 5f, "Tame01(Clone) Tama01(Clone)")]
    [InlineData(12, 8f, "ufoShot(Clone)")]
    [InlineData(13, 2f, "EAtkM(Clone)")]
    [InlineData(14, 5f, "GolemJab(Clone) GolemStraight(Clone) GolemKick(Clone) GolemHummer(Clone) EAtkSboss(Clone) EAtkMboss(Clone) EAtkHboss(Clone)")]
    public void EnemiesAttackWithTheirOwnPatterns(int enemyNo, float distance, string spawns)
    {
        using var p = new Play(null);
        var (spawned, _, _) = Watch(p, 2, enemyNo, distance, 600);
        // Each enemy is placed where it attacks and must spawn every listed clone within 600
        // frames.
        foreach (string name in spawns.Split(' ')) Assert.Contains(name, spawned);
    }

    [Fact]
    public void WalkersHoppersWizardAndFinalBossMoveAndShootByType()
    {
        using var p = new Play(null);
        // In 150 frames type 1 walks 2–8 units toward the player, type 2 only 0.3–1.2, and type 4
        // rises above 1. Type 15 on stage 5 must shoot and warp, and type 16 on stage 10 must use
        // one of four attacks.
        Assert.InRange(Watch(p, 2, 1, 8, 150).moved, 2f, 8f);
        Assert.InRange(Watch(p, 2, 2, 8, 150).moved, 0.3f, 1.2f);
        Assert.True(Watch(p, 2, 4, 8, 150).rose > 1f);
        var wizard = Watch(p, 5, 15, 4, 900).spawned;
        Assert.Contains(wizard, n => n == "ShotRed(Clone)" || n == "ShotBlue(Clone)" || n == "ShotBeam(Clone)");
        Assert.Contains("WarpEf(Clone)", wizard);
        var peko = Watch(p, 10, 16, 4, 900).spawned;
        Assert.Contains(peko, n => n == "EAtkM(Clone)" || n == "Tama01(Clone)" || n == "EAtkH(Clone)" || n == "ShotBeam(Clone)");
    }

    [Fact]
    public void RanksScaleEnemiesKillsDropItemsPatrolsTurnAndBossesOpenTheGoal()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(1, false, ("Rank", 3));
        // At rank 3 every non-boss enemy on stage 1 has mHp 60.
        Assert.All(Play.Enemies.Where(e => !e.boss), e => Assert.Equal(60, e.mHp));

        sm = p.Stage(1);
        Enemy walker = Play.Enemies.First(e => !e.haikai);
        // A killed walker drops money or a potato within 3 frames and is removed 20 frames later.
        walker.hp = 0;
        p.Run(3);
        Assert.Contains(Engine.Objects, o => o.name.StartsWith("drop_superChat") || o.name.StartsWith("item_potato"));
        p.Run(20);
        Assert.True(walker.gameObject == null || !Engine.Objects.Contains(walker.gameObject));

        Play.Miko.transform.position = new Vector3(48, 0.8f, 0);
        Enemy patrol = Play.Enemies.First(e => e.haikai);
        var sides = new System.Collections.Generic.List<float>();
        // With the player at x 48 the patrolling enemy must stay within 51–61. sides records each
        // LR change, so a count of three means at least two turns.
        for (int f = 0; f < 900; f++)
        {
            p.Run(1);
            if (sides.Count == 0 || sides[^1] != patrol.LR) sides.Add(patrol.LR);
            Assert.InRange(patrol.transform.position.x, 51f, 61f);
        }
        Assert.True(sides.Count >= 3);

        Enemy boss = Play.Enemies.First(e => e.boss);
        // Near x 128 the boss wakes, bringing caution, the boss gauge and the boss BGM. Killing it
        // sets goalFlag, shows GoImage and hides GoalObject.
        Play.Miko.transform.position = new Vector3(128, 0.8f, 0);
        p.Run(5);
        Assert.True(sm.caution.activeSelf);
        Assert.True(Play.Find("BossGauge").activeSelf);
        Assert.True(p.Printed("sound BgmManager: bgm2_boss"));
        Assert.False(Play.Find("GoSign") != null);
        boss.hp = 0;
        p.Run(3);
        Assert.True(sm.goalFlag);
        Assert.True(sm.GoImage.activeSelf);
        Assert.False(sm.GoalObject.activeSelf);
    }

    [Fact]
    public void MoneyAddsScoreAndSupachiAndThePotatoHealsAndGivesALife()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        // superChat1000 adds 1000 to both score and supachi and is picked up.
        Spawn("Items/drop_superChat1000", miko.transform.position);
        p.Run(5);
        Assert.Equal((1000, 1000), (miko.score, miko.supachi));
        Assert.True(p.Printed("se21_money"));
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("drop_"));
        Assert.Equal(" 1000", sm.supaTxt.text);
        // A drop spawned at height 2 falls and settles. After frame 30 its highest y stays in
        // 0.05–0.3, and its Cnt has started.
        var drop = Spawn("Items/drop_superChat100", new Vector3(8, 2, 0)).GetComponent<Item>();
        float top = 0;
        for (int f = 0; f < 60; f++)
        {
            p.Run(1);
            if (f > 30) top = System.Math.Max(top, drop.transform.position.y);
        }
        Assert.InRange(top, 0.05f, 0.3f);
        Assert.True(drop.Cnt > 0);
        // The potato heals to the full 100, adds a life (3 → 4) and adds 5000 score, reaching
        // 6000.
        miko.hp = 40;
        Spawn("Items/item_potato", miko.transform.position);
        p.Run(5);
        Assert.Equal((100, 4, 6000), (miko.hp, miko.zanki, miko.score));
    }

    /// <summary>Beats the checkpoint 35P with ground attacks.</summary>
    static Save35p BeatCheckpoint(Play p)
    {
        Save35p save = Play.Find("Save35p").GetComponent<Save35p>();
        Play.Miko.transform.position = new Vector3(39, 0.8f, 0);
        // Up to eight X taps of 15 frames each, stopping as soon as the 35P's hp reaches 0.
        for (int i = 0; i < 8 && save.hp > 0; i++) p.Tap("X", 15);
        p.Run(2);
        return save;
    }

    [Fact]
    public void Checkpoint35pRecordsTheCheckpointWakesDancesAndOpensTheShop()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        Save35p save = BeatCheckpoint(p);
        Assert.Equal(0f, save.hp);
        // Beating it records checkpoint 1 and the save point (40, 0). It is retagged ShopIn and
        // plays wakeUp, then dance 20 frames later.
        Assert.Equal(1, sm.checkPoint);
        Assert.Equal("ShopIn", save.tag);
        Assert.Equal("wakeUp", Play.Anim(save));
        p.Run(20);
        Assert.Equal("dance", Play.Anim(save));
        Assert.Equal((40f, 0f), (sm.saveX, sm.saveY));
    }

    [Fact]
    public void ShopKeepsTheTimeSellsForSupachiAndReturnsToTheStage()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2, false, ("Supachi", 3000));
        p.NoEnemies();
        BeatCheckpoint(p);
        Play.Miko.transform.position = new Vector3(40, 0.8f, 0);
        // Up at the ShopIn 35P starts shopCnt, and the Shop scene loads 121 frames later.
        p.Run(2, "Dup");
        Assert.True(sm.shopCnt > 0);
        int time = sm.stageTime;
        p.Run(121);
        Assert.True(p.Printed("scene Shop loaded"));
        sm = Play.Get<StageManager>();
        p.Run(30);
        // stageTime in the shop stays at the value it had on entry.
        Assert.Equal(time, sm.stageTime);
        var keeper = Play.Get<Shop35P>();
        Assert.StartsWith("35P\n「すぱちがあれば", keeper.shopTxt.text);
        Play.Miko.transform.position = new Vector3(7, 0.8f, 0);
        p.Run(2);
        Assert.StartsWith("35P\n「そこに気づくとは", keeper.shopTxt.text);

        PlayerMiko miko = Play.Miko;
        // The item at x 4 costs 2000 supachi and heals 10, so supachi goes from 3000 to 1000 and
        // hp from 50 to 60. The item is then removed, so a second press buys nothing.
        miko.hp = 50;
        miko.transform.position = new Vector3(4, 0.8f, 0);
        p.Run(2);
        p.Tap("A", 20);
        Assert.Equal((1000, 60), (miko.supachi, miko.hp));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "ShopItem0");
        p.Tap("A", 20);
        Assert.Equal(1000, miko.supachi);

        // Walking left to the exit shows the exit line. 125 frames later Stage02 reloads at
        // checkpoint x 40, with supachi kept and the time a little below where it stopped.
        miko.transform.position = new Vector3(-2.5f, 0.8f, 0);
        p.Run(30, "Dleft");
        Assert.StartsWith("35P\n「そっちは出口だよ", keeper.shopTxt.text);
        p.Run(125);
        Assert.True(p.Printed("scene Stage02 loaded"));
        sm = Play.Get<StageManager>();
        Assert.InRange(sm.stageTime, time - 40, time - 1);
        Assert.Equal(40f, Play.Miko.transform.position.x);
        Assert.Equal(1000, Play.Miko.supachi);
    }

    [Fact]
    public void PauseStopsTimeAndItsMenuResumesFromTheResumeRowOrGoesToTheTitle()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        // ST opens the pause, setting timeScale to 0 and stopping stageTime. B closes it.
        p.Tap("ST", 10);
        int time = sm.stageTime;
        p.Run(30);
        Assert.True(sm.pause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(sm.pauseBg.activeSelf);
        Assert.Equal(time, sm.stageTime);
        p.Tap("B", 10);
        Assert.False(sm.pause);
        Assert.Equal(1f, Time.timeScale);
        var cursor = (RectTransform)sm.pauseCursor.transform;
        p.Tap("ST", 10);
        // Down moves the cursor to the second row at y −51. Reopening the menu puts it back on the
        // first row at −13.
        p.Tap("Ddown", 10);
        Assert.Equal(-51f, cursor.anchoredPosition.y);
        p.Tap("B", 10);
        p.Tap("ST", 10);
        Assert.True(sm.pause);
        Assert.Equal(-13f, cursor.anchoredPosition.y);
        // Down then up returns pauseY to 0, the resume row, where A closes the pause. On the
        // second row A loads the title after 122 frames.
        p.Tap("Ddown", 10);
        p.Tap("Dup", 10);
        Assert.Equal(0, sm.pauseY);
        p.Tap("A", 10);
        Assert.False(sm.pause);
        p.Tap("ST", 10);
        p.Tap("Ddown", 10);
        p.Tap("A", 122);
        Assert.True(p.Printed("scene Title loaded"));
    }

    /// <summary>Presses A until the talk is over: one press shows the whole line, the next advances.</summary>
    static void TalkThrough(Play p, StageManager sm)
    {
        // Up to 80 taps of 11 frames, stopping once neither talkEvent nor EndingTalk is set.
        for (int i = 0; i < 80 && (sm.talkEvent || sm.EndingTalk); i++) p.Tap("A", 11);
    }

    [Fact]
    public void TalkTypesItsLinesWithPortraitsAndEndsWithTheBannerOncePerLap()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(1, true);
        Assert.True(p.Printed("sound BgmManager: bgm4_talk"));
        // After 35 frames the first line has typed only a few characters. The speaker's portrait
        // is shown, and the other is dimmed to r 0.5.
        p.Run(35);
        Assert.True(sm.TalkObj.activeSelf);
        Assert.Equal("ぺこら\n「ぺー", sm.talkText.text);
        Assert.Equal("tachie_usada03", sm.standPeko.sprite.name);
        Assert.Equal(0.5f, sm.standMiko.color.r);
        // One A completes the line. The next A advances talkNo, starts typing the next line and
        // restores the other portrait to full colour.
        p.Tap("A", 11);
        Assert.Equal("ぺこら\n「ぺーこぺこぺこぺこ！！\n よく来たぺこね、みこ先輩！！」\n", sm.talkText.text);
        p.Tap("A", 3);
        Assert.Equal(1, sm.talkNo);
        Assert.Equal("み", sm.talkText.text);
        Assert.Equal(1f, sm.standMiko.color.r);
        // Ending the talk hides it, shows the stage banner, returns to the stage BGM and marks
        // kidoku[1]. After a death the reload has Kidoku1 saved true and no talk.
        TalkThrough(p, sm);
        Assert.False(sm.TalkObj.activeSelf);
        Assert.True(sm.stageTxt.gameObject.activeSelf);
        Assert.Contains("bgm1_stage", p.Lines.Last(l => l.Contains("BgmManager")));
        Assert.True(sm.kidoku[1]);
        Play.Miko.hp = 0;
        p.Run(125);
        Assert.True(Play.Load(1, "Kidoku1", false));
        Assert.False(Play.Get<StageManager>().talkEvent);

        // With Rank 2 and Kidoku1 false the talk plays again with different lines and ends at
        // talkNo 6.
        sm = p.Stage(1, true, ("Rank", 2), ("Kidoku1", false));
        p.Run(30);
        p.Tap("A", 2);
        Assert.Contains("また来たぺこね", sm.talkText.text);
        TalkThrough(p, sm);
        Assert.Equal(6, sm.talkNo);
    }

    /// <summary>Walks the player into the goal once the boss is down, then waits for the result.</summary>
    static StageManager Clear(Play p, int stage, params (string, object)[] save)
    {
        // goalFlag is set directly instead of beating the boss. The player is moved to x 149, and
        // 70 frames let the result appear.
        StageManager sm = p.Stage(stage, false, save);
        p.NoEnemies();
        sm.goalFlag = true;
        p.Run(2);
        Play.Miko.transform.position = new Vector3(149, 0.8f, 0);
        p.Run(70);
        return sm;
    }

    [Fact]
    public void GoalShowsTheResultThenSavesAndLoadsTheNextStageAndTheTrialEndsAfterStage2()
    {
        using var p = new Play(null);
        StageManager sm = Clear(p, 1, ("Zanki", 3), ("StageMaxHit", 20));
        Assert.True(sm.result.activeSelf);
        Assert.True(sm.pressA.gameObject.activeSelf);
        // stageTime / 30 is integer division, so CeilToInt gets a whole number and does not round
        // up. The bonus is whole seconds times 100.
        int timeBonus = Mathf.CeilToInt(sm.stageTime / 30) * 100;
        string[] lines = sm.resultTxt.text.Split('\n');
        // With hp 100, 3 lives and max hit 20 the lines are 30000, the time bonus, 30000, 10000
        // and 100000 for no damage. They total 170000 plus the time bonus.
        Assert.Equal(new[] { "30000", timeBonus.ToString(), "30000", "10000", "100000", "" }, lines.Take(6));
        Assert.Equal(170000 + timeBonus, int.Parse(lines[6]));
        p.Tap("A", 125);
        Assert.True(p.Printed("scene Stage02 loaded"));
        // Pressing A saves stage 2 and the new score, then loads Stage02.
        Assert.Equal(2, Play.Load(1, "Stage", 0));
        Assert.Equal(170000 + timeBonus, Play.Load(1, "Score", 0));

        // Clearing stage 2 returns to the title and resets Stage to 1 and Score and Supachi to 0.
        // The score, above 150000, takes rank 1.
        Clear(p, 2, ("Score", 150000), ("Supachi", 9000));
        p.Tap("A", 125);
        Assert.True(p.Printed("scene Title loaded"));
        Assert.Equal((1, 0, 0), (Play.Load(1, "Stage", 0), Play.Load(1, "Score", -1), Play.Load(1, "Supachi", -1)));
        Assert.True(Play.Load(0, "Hi01", 0) > 150000);
    }

    [Fact]
    public void FinalBossLeadsToTheEndingTalkStaffRollPayoutAndNextLap()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(10, false, ("Score", 200000), ("Supachi", 0), ("StageMaxHit", 10));
        Enemy peko = Play.Enemies.First(e => e.enemyNo == 16);
        p.NoEnemies(peko);
        // Killing the final boss starts the ending talk. It is followed by the staff roll with the
        // title BGM.
        peko.hp = 0;
        p.Run(2);
        Assert.True(sm.EndingTalk);
        TalkThrough(p, sm);
        Assert.True(p.Printed("text TalkText: ぺこら / 「負けたぺこ～！！」"));
        Assert.True(p.Printed("2周目で待ってるぺこ"));
        Assert.Equal(16, sm.talkNo);
        Assert.True(sm.staffRoll);
        Assert.True(sm.endRoll.activeSelf);
        Assert.Contains("bgm0_title", p.Lines.Last(l => l.Contains("BgmManager")));
        // The roll advances 2 per frame on its own (200 in 100 frames). Holding Return reaches
        // 3000 in 300–380 frames, and the roll then stops at 3010 with the credits moved up.
        int roll = sm.rollCnt;
        p.Run(100);
        Assert.Equal(roll + 200, sm.rollCnt);
        int frames = 0;
        for (; sm.rollCnt < 3000; frames++) p.Run(1, "Return");
        Assert.InRange(frames, 300, 380);
        p.Run(12);
        Assert.Equal(3010, sm.rollCnt);
        Assert.True(sm.staffOya.transform.position.y > 1000);
        // The payout uses hp 100, 3 lives and max hit 10. It then saves rank 2 at stage 1 and the
        // score plus the payout plus peko.score, gives a tenth of the payout plus 50000 as
        // supachi, and clears Kidoku10.
        int bonus = 100 * 300 + Mathf.CeilToInt(sm.stageTime / 30) * 100 + 3 * 10000 + 10 * 500 + 100000;
        p.Tap("A", 2);
        Assert.True(p.Printed("scene Title loaded"));
        Assert.Equal((2, 1, 200000 + bonus), (Play.Load(1, "Rank", 0), Play.Load(1, "Stage", 0), Play.Load(1, "Score", 0) - peko.score));
        Assert.Equal(Mathf.FloorToInt(bonus * 0.1f) + 50000, Play.Load(1, "Supachi", 0));
        Assert.False(Play.Load(1, "Kidoku10", true));
    }

    [Fact]
    public void TrapsAndTerrainRunTheirCycles()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        PlayerMiko miko = Play.Miko;
        miko.hp = miko.mhp = 100000;
        var fires = new System.Collections.Generic.HashSet<GameObject>();
        // At x 30 the trap must spawn at least two separate fires in 241 frames.
        miko.transform.position = new Vector3(30, 0.8f, 0);
        for (int f = 0; f < 241; f++)
        {
            p.Run(1);
            fires.UnionWith(Play.Named("trapFire(Clone)"));
        }
        Assert.True(fires.Count >= 2);
        Assert.True(p.Printed("se30_fire"));

        miko.transform.position = new Vector3(75, 0.8f, 0);
        p.Run(10);
        // At x 75 one rock trap has appeared. While talkEvent is set it moves at most 0.3 down.
        // Once cleared, it must go on spawning rocks, play se34_shot and se19_break, and leave a
        // TankDead.
        Transform iwa = Play.Named("IwaTrap(Clone)").Single().transform;
        float iwaY = iwa.position.y;
        sm.talkEvent = true;
        p.Run(15);
        Assert.InRange(iwa.position.y, iwaY - 0.3f, iwaY);
        sm.talkEvent = false;
        bool rock = false;
        for (int f = 0; f < 60; f++)
        {
            p.Run(1);
            rock |= Play.Named("IwaTrap(Clone)").Any();
        }
        Assert.True(rock);
        Assert.True(p.Printed("se34_shot") && p.Printed("se19_break"));
        Assert.Contains(Engine.Objects, o => o.name == "TankDead(Clone)");

        Transform blade = Play.Find("TrapYaiba").transform, lava = Play.Find("Lava").transform, yuka = Play.Find("Yuka").transform;
        float bladeY = blade.position.y, lavaX = lava.position.x, yukaX = yuka.position.x;
        // Dropped on the moving floor, the player becomes its child and rides with it. The blade
        // moves and turns within its range, and the lava moves; jumping clears the parent.
        miko.transform.position = new Vector3(yukaX, 3.3f, 0);
        p.Run(40);
        Assert.NotNull(miko.transform.parent);
        Assert.InRange(miko.transform.position.x - yuka.position.x, -0.2f, 0.2f);
        Assert.True(System.Math.Abs(yuka.position.x - yukaX) > 0.5f);
        Assert.NotEqual(bladeY, blade.position.y);
        Assert.InRange(blade.position.y, 2.5f, 2.5f + 0.02f * 60);
        Assert.NotEqual(0f, blade.eulerAngles.z);
        Assert.NotEqual(lavaX, lava.position.x);
        p.Tap("A", 8);
        Assert.Null(miko.transform.parent);

        p.Stage(1);
        var sign = Play.Get<Tutorial>();
        Play.Miko.transform.position = new Vector3(3, 0.8f, 0);
        // The tutorial sign is opaque with the player at x 3 and transparent at x 8.
        p.Run(12);
        Assert.Equal(1f, sign.GetComponent<Renderer>().material.color.a, 3);
        Play.Miko.transform.position = new Vector3(8, 0.8f, 0);
        p.Run(12);
        Assert.Equal(0f, sign.GetComponent<Renderer>().material.color.a, 3);
    }

    [Fact]
    public void EffectsAndShotsLiveByTheirCountersAndFreezeOnPauseAndHitStop()
    {
        using var p = new Play(null);
        StageManager sm = p.Stage(2);
        p.NoEnemies();
        var at = new Vector3(20, 5, 0);
        string[] prefabs = { "AtkS", "SlashAtk01", "Tama01", "ShotRed", "ShotBlue", "ShotBeam", "efGurad", "GolemJab" };
        var spawned = prefabs.Select(n => Spawn("Effects/" + n, at)).ToList();
        var sakura = new GameObject("Sakura");
        sakura.AddComponent<UnityEngine.UI.Image>();
        sakura.AddComponent<SakuraObj>().cnt = 20;
        spawned.Add(sakura);
        // A 20-frame hit stop and then a 60-frame pause keep every spawned object alive and the
        // Tama01 shot at index 2 still. Only after B resumes do they all expire, along with the
        // skill fade, banner and fade-in.
        sm.FadeSkill();
        p.Run(1);
        Vector3 shot = spawned[2].transform.position;
        sm.HitStop(20);
        p.Run(19);
        Assert.All(spawned, go => Assert.Contains(go, Engine.Objects));
        Assert.Equal(shot, spawned[2].transform.position);
        p.Tap("ST", 60);
        Assert.All(spawned, go => Assert.Contains(go, Engine.Objects));
        Assert.True(sm.fadeSkill.gameObject.activeSelf);
        Assert.True(sm.stageTxt.gameObject.activeSelf);
        p.Tap("B", 130);
        Assert.All(spawned, go => Assert.DoesNotContain(go, Engine.Objects));
        Assert.False(sm.fadeSkill.gameObject.activeSelf);
        Assert.False(sm.stageTxt.gameObject.activeSelf);
        Assert.False(sm.fadeInStage.gameObject.activeSelf);
    }
}
