// The game's scenes, built in code as the editor's scene files would hold them: the objects the
// scripts find by name, and every field the scripts use, set as the inspector would.
using System;
using Cinemachine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityStub;

public static class Scenes
{
    /// <summary>
    /// Audio adds one AudioSource per name in this order, so a sound's position here is the
    /// position of its source on the SoundManager object.
    /// </summary>
    static readonly string[] seNames =
    {
        "se00_talk", "se01_cursor", "se02_decide", "se03_cancel", "se04_jab", "se05_land", "se06_swing",
        "se07_swing2", "se08_jump", "se09_skill", "se10", "se11_witch", "se12", "se13_hit", "se14", "se15",
        "se16", "se17_charge", "se18_heavyHit", "se19_break", "se20", "se21_money", "se22_heal",
        "se23_powerUp", "se24_beam", "se25", "se26", "se27_shot", "se28", "se29_guard", "se30_fire",
        "se31_justGuard", "se32_bomb", "se33_laser", "se34_shot",
    };
    /// <summary>
    /// BgmManager collects its sources with GetComponents in the order they were added, so these
    /// positions are the numbers PlayBgm takes: 0 title, 1 stage, 2 boss, 3 final, 4 talk.
    /// </summary>
    static readonly string[] bgmNames = { "bgm0_title", "bgm1_stage", "bgm2_boss", "bgm3_final", "bgm4_talk" };

    /// <summary>Registers every scene of the build, and the prefabs and textures that
    /// Resources.Load finds.</summary>
    public static void Register()
    {
        Engine.Scenes["Title"] = Title;
        for (int n = 1; n <= 10; n++)
        {
            // Copies the loop variable because a C# for loop shares one variable across all
            // passes. Without the copy, every lambda would see n after the loop ends, which is 11.
            // n.ToString("00") gives the keys Stage01 to Stage10.
            int stage = n;
            Engine.Scenes["Stage" + n.ToString("00")] = () => Stage(stage);
        }
        Engine.Scenes["Shop"] = Shop;
        // Prefab registration happens here, before any scene is loaded, so the scripts'
        // Resources.Load calls find their entries from the first frame.
        Prefabs.Register();
    }

    // ---- building blocks ----

    public static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        // The parent is set before localPosition, so x and y are relative to the parent when one
        // is given.
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.tag = tag;
        return go;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // UI objects get a RectTransform and no position. A child created active under an inactive
        // parent stays hidden until that parent is shown.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent, bool active = true) => Ui(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// w and h are full sizes, with a fixed depth of 1. cy only shifts the centre vertically; for
    /// example, h 1 with cy 0.5 puts the bottom edge at the origin.
    /// </summary>
    public static BoxCollider Box(GameObject go, float w, float h, float cy = 0, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(w, h, 1);
        box.center = new Vector3(0, cy, 0);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Static scenery: ground, walls and platforms on the Ground layer.</summary>
    static GameObject Solid(string name, float x, float y, float w, float h, string tag = "ground")
    {
        // The layer comes from NameToLayer("Ground"), which matches the player's groundLayer mask
        // built from GetMask("Ground").
        var go = Obj(name, x, y, tag: tag);
        go.layer = LayerMask.NameToLayer("Ground");
        Box(go, w, h);
        return go;
    }

    static GameObject Zone(string name, float x, float y, float w, float h, string tag)
    {
        var go = Obj(name, x, y, tag: tag);
        Box(go, w, h, 0, true);
        return go;
    }

    /// <summary>
    /// Each clip name becomes its own AudioSource on the object, in array order, next to the
    /// manager component T.
    /// </summary>
    static void Audio<T>(string name, string[] clips) where T : MonoBehaviour
    {
        var go = Obj(name);
        go.AddComponent<T>();
        foreach (string clip in clips) go.AddComponent<AudioSource>().clip = new AudioClip(clip);
    }

    static AudioMixer Mixer() => new AudioMixer { name = "Mixer" };

    /// <summary>Wires the gamepad actions to the handlers, as "Invoke Unity Events" lists them.</summary>
    static PlayerInput Pad(GameObject owner, Action<InputAction.CallbackContext>[] handlers)
    {
        // handlers must hold one entry per action name, in this order: D-pad up, down, left,
        // right, then A, B, X, Y, LB, RB, ST. A shorter array throws IndexOutOfRangeException
        // partway through binding.
        var input = owner.AddComponent<PlayerInput>();
        string[] actions = { "Dup", "Ddown", "Dleft", "Dright", "A", "B", "X", "Y", "LB", "RB", "ST" };
        for (int i = 0; i < actions.Length; i++) input.Bind(actions[i], handlers[i]);
        return input;
    }

    // ---- Title ----

    static void Title()
    {
        // The sound objects are created before the TitleManager object.
        Audio<SoundManager>("SoundManager", seNames);
        Audio<BgmManager>("BgmManager", bgmNames);
        var canvas = Ui("Canvas", null);
        Txt("Menu", canvas, "CONTINUE　NEW GAME　RESULT　CONFIG　QUIT");
        var tm = Obj("TitleManager").AddComponent<TitleManager>();
        tm.mixer = Mixer();
        tm.playerInput = Pad(tm.gameObject, new Action<InputAction.CallbackContext>[]
            { tm.OnDup, tm.OnDdown, tm.OnDleft, tm.OnDright, tm.OnA, tm.OnB, tm.OnX, tm.OnY, tm.OnLB, tm.OnRB, tm.OnST });
        tm.cursorImage = Img("Cursor", canvas);
        // selData starts inactive, so its title, text and yes/no children stay hidden with it even
        // though they are created active.
        tm.selData = Ui("SelData", canvas, false);
        tm.selDataTitle = Txt("SelDataTitle", tm.selData);
        tm.selDataTxt = Txt("SelDataText", tm.selData);
        tm.YesNoTxt = Txt("YesNo", tm.selData);
        tm.selDataCousor = Img("SelDataCursor", tm.selData, false).gameObject;
        tm.selDataCousor2 = Img("YesNoCursor", tm.selData, false).gameObject;
        tm.resultObj = Ui("Results", canvas, false);
        tm.scoreText = Txt("ScoreColumn", tm.resultObj);
        tm.stageText = Txt("StageColumn", tm.resultObj);
        tm.hitText = Txt("MaxHitColumn", tm.resultObj);
        tm.configObj = Ui("Config", canvas, false);
        Txt("ConfigLabels", tm.configObj, "CONTROLLER\nMASTER\nBGM\nSE\nEXIT");
        tm.configCursor = Img("ConfigCursor", tm.configObj);
        tm.volTxt = Txt("VolText", tm.configObj);
        tm.padType01 = Img("PadType01", tm.configObj);
        tm.padType02 = Img("PadType02", tm.configObj, false);
        tm.fadeOutStage = Img("FadeOut", canvas, false);
        // The title fade uses TitleFade with fadeNo 1, whereas stages use Fade through Fader.
        tm.fadeOutStage.gameObject.AddComponent<TitleFade>().fadeNo = 1;
        tm.loadingText = Txt("Loading", canvas, "Now Loading...", false);
    }

    // ---- Stage01 .. Stage10 and Shop ----

    /// <summary>The stage manager with its HUD, fades, panels, sounds and the player. The stage number
    /// itself comes from the save slot.</summary>
    static StageManager Level(string gateName)
    {
        // Level is shared by every stage and the shop. The caller adds the stage-specific layout
        // afterwards.
        Audio<SoundManager>("SoundManager", seNames);
        Audio<BgmManager>("BgmManager", bgmNames);
        var sm = Obj("StageManager").AddComponent<StageManager>();
        sm.mixer = Mixer();
        var canvas = Ui("Canvas", null);

        Img("HpGauge", canvas);
        Img("SpGauge", canvas);
        var full = Img("SpGaugeFull", canvas).gameObject.AddComponent<SpGaugeFull>();
        full.per = 100;
        var bossGauge = Ui("BossGauge", canvas);
        Img("BossHpGauge", bossGauge);
        sm.caution = Txt("Caution", canvas, "CAUTION!!", false).gameObject;
        sm.ImgFace = Img("Face", canvas);
        sm.stageNo = Txt("StageNo", canvas);
        sm.TxtTime = Txt("Time", canvas);
        sm.TxtScore = Txt("Score", canvas);
        sm.TxtZanki = Txt("Lives", canvas);
        sm.supaTxt = Txt("Supachi", canvas);
        sm.status = Txt("Status", canvas);
        sm.spText = Txt("SpText", canvas);
        sm.comboLimitObj = Ui("Combo", canvas, false);
        sm.comboLimit = Img("ComboLimit", sm.comboLimitObj);
        sm.hitText = Txt("Hits", sm.comboLimitObj);
        sm.scoreBonusText = Txt("ScoreBonus", sm.comboLimitObj);
        sm.GoImage = Img("GoSign", canvas, false).gameObject;

        // stageTxt and stgTxt refer to the same banner object. A second banner object with
        // backEffect set is stEffect; both run for a maxCnt of 90.
        sm.stageTxt = Img("StageBanner", canvas, false);
        sm.stageTxt.gameObject.AddComponent<StageText>().maxCnt = 90;
        sm.stgTxt = sm.stageTxt.gameObject;
        var effect = Img("StageBannerEffect", canvas, false).gameObject.AddComponent<StageText>();
        effect.maxCnt = 90;
        effect.backEffect = true;
        sm.stEffect = effect.gameObject;

        sm.result = Ui("Result", canvas, false);
        Txt("ResultLabels", sm.result, "HP BONUS\nTIME BONUS\nLIFE BONUS\nCOMBO BONUS\nNO DAMAGE\n\nTOTAL\nSUPACHI\nSCORE");
        sm.resultTxt = Txt("ResultText", sm.result);
        sm.pressNext = Txt("PressNext", sm.result, "NEXT STAGE");
        sm.pressA = Txt("PressA", sm.result, "PRESS A", false);

        sm.TalkObj = Ui("Talk", canvas, false);
        sm.standMiko = Img("StandMiko", sm.TalkObj);
        sm.standPeko = Img("StandPeko", sm.TalkObj);
        sm.talkText = Txt("TalkText", sm.TalkObj);

        var pauseBg = Img("PauseBg", canvas).gameObject;
        Img("PauseCursor", pauseBg);
        sm.textPause = Txt("PauseText", pauseBg, "PAUSE\nRESUME\nTITLE");

        // The fade numbers are 0 for fading in, 1 for fading out and 2 for the skill flash. All
        // three start inactive.
        sm.fadeInStage = Fader("FadeIn", canvas, 0);
        sm.fadeOutStage = Fader("FadeOut", canvas, 1);
        sm.fadeSkill = Fader("FadeSkill", canvas, 2);
        sm.nowLoading = Txt("NowLoading", canvas, "Now Loading...", false);

        // The ground is 190 wide and centred at 75, so it spans x -20 to 170. Its centre at -0.5
        // with height 1 puts its top surface at y 0.
        Solid("Ground", 75, -0.5f, 190, 1);
        Solid("WallLeft", -12, 5, 1, 10);
        // The goal object is solid and Untagged, at x 145, and is named after gateName: GoalGate
        // in stages and ShopWall in the shop.
        sm.GoalObject = Solid(gateName, 145, 5, 1, 10, "Untagged");
        // The player's solid box is 1.6 tall and centred on its origin, so placing it at y 0.8
        // puts its feet exactly on the ground top at 0.
        Player(0, 0.8f);
        return sm;
    }

    static Image Fader(string name, GameObject canvas, int fadeNo)
    {
        var image = Img(name, canvas, false);
        image.gameObject.AddComponent<Fade>().fadeNo = fadeNo;
        return image;
    }

    static void Player(float x, float y)
    {
        // The solid box is 0.6 by 1.6. The trigger is smaller, 0.5 by 1.2, and raised by 0.1.
        // PlayerSet is added before PlayerMiko.
        var go = Obj("PlayerMiko", x, y, tag: "Player");
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<Rigidbody>();
        Box(go, 0.6f, 1.6f);
        Box(go, 0.5f, 1.2f, 0.1f, true);
        go.AddComponent<PlayerSet>();
        var miko = go.AddComponent<PlayerMiko>();
        miko.groundLayer = LayerMask.GetMask("Ground");
        Pad(go, new Action<InputAction.CallbackContext>[]
            { miko.OnDup, miko.OnDdown, miko.OnDleft, miko.OnDright, miko.OnA, miko.OnB, miko.OnX, miko.OnY, miko.OnLB, miko.OnRB, miko.OnST });
    }

    /// <summary>The enemy set of each stage: (enemyNo, x) pairs, then the boss near the goal.</summary>
    static readonly int[][] enemies =
    {
        new[] { 1, 12 }, new[] { 1, 12, 3, 20, 4, 110 }, new[] { 1, 12, 12, 110 },
        new[] { 2, 12, 4, 110 }, new[] { 3, 12, 12, 110 }, new[] { 1, 12, 13, 110 }, new[] { 4, 12, 10, 110 },
        new[] { 12, 12, 3, 110 }, new[] { 1, 12, 2, 110 }, new[] { 1, 12 },
    };
    /// <summary>
    /// Indexed by stage number minus one: stage 1 gets boss 1, and stage 10 gets boss 16.
    /// </summary>
    static readonly int[] bosses = { 1, 11, 13, 14, 15, 11, 14, 13, 15, 16 };

    static void Stage(int n)
    {
        var sm = Level("GoalGate");
        // Talk events fall on the odd stages 1, 3, 5, 7 and 9; stage 10 is excluded even though 10
        // % 2 is 0.
        sm.talkEvent = n % 2 == 1 && n < 10;
        // Finds the canvas that Level has just created in this scene.
        var canvas = GameObject.Find("Canvas");
        if (n == 10)
        {
            sm.endRoll = Ui("EndRoll", canvas, false);
            sm.staffOya = Ui("StaffRoll", sm.endRoll);
            Txt("Staff", sm.staffOya, "STAFF\n\nPROGRAM\nGRAPHIC\nSOUND\n\nTHANK YOU FOR PLAYING");
        }
        if (n == 1)
        {
            var sign = Zone("Tutorial", 3, 1.5f, 4, 3, "Untagged");
            sign.AddComponent<Renderer>();
            sign.AddComponent<Tutorial>();
        }

        // Every stage shares this course, laid out left to right from x 28 to 104, between the
        // spawn at 0 and the boss at 135.
        Solid("Ledge", 28, 1, 4, 1);
        var fire = Obj("TrapFire", 34, 0.5f);
        fire.AddComponent<TrapFire>();
        Checkpoint("Save35p", 40, 0);
        Zone("Sand", 46, 0.75f, 4, 1.5f, "sand");
        Zone("Rev", 52, 0.5f, 0.5f, 1, "rev");
        // This wandering enemy stands between the two rev zones at x 52 and 60.
        Enemy(1, 56, false).haikai = true;
        Zone("Rev", 60, 0.5f, 0.5f, 1, "rev");
        var lava = Zone("Lava", 65, 0.2f, 1, 0.4f, "fireDaiDamage");
        lava.AddComponent<GroundYougan>();
        Zone("Hashi", 71, 1.5f, 2, 3, "hashi");
        // The rock trap starts 8 up, above the sound and break zones that share its x of 80.
        Obj("IwaTrap", 80, 8).AddComponent<IwaTrap>();
        Zone("RockSound", 80, 1.5f, 2, 1, "OnSound");
        Zone("RockBreak", 80, 0.25f, 2, 0.5f, "rev");
        Checkpoint("Save35p2", 90, 1);
        // AddComponent is called on the platform that Solid returns, so the platform keeps its
        // solid box and gets the tag MoveYuka.
        var yuka = Solid("Yuka", 96, 2.2f, 3, 0.5f, "MoveYuka").AddComponent<YukaMove>();
        yuka.moveX = 0.05f;
        yuka.maxCnt = 100;
        var blade = Zone("TrapYaiba", 104, 2.5f, 0.6f, 0.6f, "EatkM");
        blade.AddComponent<Rigidbody>().useGravity = false;
        var yaiba = blade.AddComponent<TrapYaiba>();
        yaiba.moveY = 0.02f;
        yaiba.maxCnt = 60;
        yaiba.dir = 10;

        // Each list holds (enemyNo, x) pairs read two at a time. For stage 2, {1, 12, 3, 20, 4,
        // 110} places enemy 1 at 12, enemy 3 at 20 and enemy 4 at 110. An odd-length list would
        // read past its end and throw.
        int[] list = enemies[n - 1];
        for (int i = 0; i < list.Length; i += 2) Enemy(list[i], list[i + 1], false);
        // Warp points are created only for boss 15, which the bosses table gives to stages 5 and
        // 9.
        if (bosses[n - 1] == 15)
        {
            Obj("WarpPointA", 128, 0);
            Obj("WarpPointB", 134, 0);
            Obj("WarpPointC", 140, 0);
        }
        // The boss stands at 135, before the gate at 145 and the goal zone at 150.
        Enemy(bosses[n - 1], 135, true);
        Zone("Goal", 150, 2, 2, 4, "goal");
        Solid("WallRight", 160, 5, 1, 10);

        var magnets = Obj("CameraMagnets");
        var group = magnets.AddComponent<CinemachineTargetGroup>();
        var targets = new CinemachineTargetGroup.Target[3];
        // The player object is found by name, which depends on Level having already created
        // PlayerMiko. The player is the only target with weight 1.
        targets[0] = new CinemachineTargetGroup.Target { target = GameObject.Find("PlayerMiko").transform, weight = 1, radius = 1 };
        for (int i = 1; i < 3; i++)
        {
            // Magnet1 sits at x 40, by the first checkpoint, and Magnet2 at x 135, by the boss.
            // Both start at weight 0.
            var magnet = Obj("Magnet" + i, i == 1 ? 40 : 135, 1, magnets);
            magnet.AddComponent<CameraMagnetProperty>();
            targets[i] = new CinemachineTargetGroup.Target { target = magnet.transform, weight = 0, radius = 1 };
        }
        group.m_Targets = targets;
        magnets.AddComponent<CameraMagnetTargetController>().targetGroup = group;
    }

    /// <summary>A body that stands on the ground: a trigger box for hits first (the one the scripts
    /// switch off), then a solid box for the ground.</summary>
    static GameObject Body(string name, float x, string tag)
    {
        // Both boxes have their bottom edge at y 0, since 0.5 - 1/2 and 0.45 - 0.9/2 are both 0,
        // so a body placed at y 0 rests on the ground's top surface.
        var go = Obj(name, x, 0, tag: tag);
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<Rigidbody>();
        Box(go, 1, 1, 0.5f, true);
        Box(go, 0.6f, 0.9f, 0.45f);
        return go;
    }

    static void Checkpoint(string name, float x, int number)
    {
        var save = Body(name, x, "Untagged").AddComponent<Save35p>();
        save.Number35p = number;
        // A checkpoint starts at full health: hp equals mHp at 30.
        save.hp = save.mHp = 30;
    }

    public static Enemy Enemy(int enemyNo, float x, bool boss)
    {
        // The object is named Boss or Enemy followed by the number. Bosses get 100 HP and 5000
        // score, other enemies 30 and 300. Only enemy number 10 uses guard, which places it in
        // stage 7 at x 110.
        var enemy = Body((boss ? "Boss" : "Enemy") + enemyNo, x, "EnemyBody").AddComponent<Enemy>();
        enemy.enemyNo = enemyNo;
        enemy.boss = boss;
        enemy.hp = enemy.mHp = boss ? 100 : 30;
        enemy.score = boss ? 5000 : 300;
        enemy.useGuard = enemyNo == 10;
        return enemy;
    }

    static void Shop()
    {
        var sm = Level("ShopWall");
        sm.shop = true;
        var keeper = Obj("Shop35P", 2, 0);
        keeper.AddComponent<SkeletonAnimation>();
        keeper.AddComponent<Rigidbody>().useGravity = false;
        var shop = keeper.AddComponent<Shop35P>();
        var canvas = GameObject.Find("Canvas");
        shop.shopTxt = Txt("ShopText", canvas);
        shop.goodsTxt = Txt("GoodsText", canvas);
        for (int i = 0; i < 5; i++)
        {
            // Items are spaced 1.5 apart from x 4, at 4, 5.5, 7, 8.5 and 10. They are numbered 0
            // to 4, and each holds a reference to the shopkeeper object.
            var item = Zone("ShopItem" + i, 4 + i * 1.5f, 2.3f, 0.6f, 0.6f, "Untagged").AddComponent<ShopItem>();
            item.itemNo = i;
            item.shop35p = keeper;
        }
        // The exit zone sits at x -4, between the spawn at 0 and the left wall at -12.
        Zone("ShopOut", -4, 1, 1, 2, "ShopOut");
    }
}
