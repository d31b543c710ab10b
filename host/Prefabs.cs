// The prefabs and textures that Resources.Load asks for. The art is missing: textures are blank,
// and purely visual effects are blank, inactive placeholders. Prefabs that carry gameplay get the
// components, tags and trigger boxes the scripts expect of them.
using System;
using Spine.Unity;
using UnityEngine;
using UnityStub;

/// <summary>
/// Registers every asset under the key that Resources.Load is given: textures under "Image/",
/// effects under "Prefabs/Effects/", items under "Prefabs/Items/" and enemies under
/// "Prefabs/Enemy/".
/// </summary>
public static class Prefabs
{
    static readonly string[] images =
    {
        "txt_stageStart", "txt_stageClear", "txt_shike", "txt_zenLos", "txt_timeOver",
        "faceIcon100", "faceIcon60", "faceIcon30", "faceIcon0", "null",
    };

    /// <summary>
    /// Effects with no gameplay role: each is built inactive and given no components.
    /// </summary>
    static readonly string[] visual =
    {
        "Skill", "HitE", "fire", "EffectSA", "Kaihuku", "KaihukuS", "Kane", "justGuardEf", "Burst",
        "HitS", "HitH", "dead", "HitBackEf", "HitBackEfH", "EnemySkill", "EnemySkillBoss", "TamaHit01",
        "TankDead", "BossDeadEf", "BazSmoke", "BazSmokeBig", "WarpEf", "EAtkU",
    };

    public static void Register()
    {
        foreach (string name in images) Texture(name);
        // Registers tachie_miko01 to tachie_miko08 and tachie_usada01 to tachie_usada08. The fixed
        // "0" prefix only gives two digits while i stays below 10.
        for (int i = 1; i <= 8; i++)
        {
            Texture("tachie_miko0" + i);
            Texture("tachie_usada0" + i);
        }
        foreach (string name in visual) Effect(name, go => go.SetActive(false));

        // The arguments are the prefab name, the attack tag, the side of the square trigger and
        // its lifetime in frames. The boss variants reuse the plain enemy tags with larger boxes;
        // for example, EAtkSboss is 1.2 wide where EAtkS is 0.8.
        Hitbox("AtkS", "atkS", 0.8f, 3);
        Hitbox("AtkM", "atkM", 1.0f, 3);
        Hitbox("AtkH", "atkH", 1.2f, 3);
        Hitbox("AtkU", "atkU", 1.0f, 3);
        Hitbox("Atk35P", "atk35p", 1.5f, 5);
        Hitbox("EAtkS", "EatkS", 0.8f, 3);
        Hitbox("EAtkM", "EatkM", 1.0f, 3);
        Hitbox("EAtkH", "EatkH", 1.2f, 3);
        Hitbox("EAtkSboss", "EatkS", 1.2f, 3);
        Hitbox("EAtkMboss", "EatkM", 1.5f, 3);
        Hitbox("EAtkHboss", "EatkH", 1.8f, 3);
        Effect("trapFire", go =>
        {
            go.tag = "sokushi";
            // The centre is raised by half the box's height (0.5 of 1), so the bottom of the
            // trigger sits level with the object's origin.
            Scenes.Box(go, 1, 1, 0.5f, true);
            go.AddComponent<Effect>().cnt = 60;
        });
        foreach (string name in new[] { "GolemJab", "GolemStraight", "GolemKick", "GolemHummer" })
            Effect(name, go =>
            {
                go.AddComponent<SkeletonAnimation>();
                var e = go.AddComponent<Effect>();
                e.spainAnim = true;
                e.cnt = 15;
            });
        // foreach gives each pass its own copy of name, so each lambda compares its own prefab's
        // name. Only Slash35P gets mikoP set to true.
        foreach (string name in new[] { "SlashAtk01", "SlashAtk02", "SlashAtk03", "SlashAtkH", "SlashAtkU", "SlashJAtk01", "SlashJAtk02", "SlashJAtkS", "Slash35P" })
            Effect(name, go =>
            {
                go.AddComponent<SkeletonAnimation>();
                var slash = go.AddComponent<Slash>();
                slash.cnt = 10;
                slash.plusX = 0.3f;
                slash.plusY = 0.1f;
                slash.mikoP = name == "Slash35P";
            });
        Effect("efGurad", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<GuardEffect>();
        });

        // Shot returns the built object, so a caller can keep changing it. Tame01 gets a
        // SkeletonAnimation after its Shot component.
        Shot("Tama01", "EatkS", s => { s.shotNo = 1; s.speed = 4; s.cnt = 60; });
        Shot("Tame01", "EatkM", s => { s._tame = true; s.cnt = 17; }).AddComponent<SkeletonAnimation>();
        // GetComponent finds the Rigidbody that Shot added with gravity off, and switches gravity
        // back on. With speedY 4 and speed 3, this shot can fall back under gravity, unlike the
        // other shots.
        Shot("BazShot", "EatkM", s => { s.speed = 3; s.speedY = 4; s.cnt = 90; }).GetComponent<Rigidbody>().useGravity = true;
        Shot("ufoShot", "EatkS", s => { s.PlayerAim = true; s.speed = 0.15f; s.cnt = 60; });
        // ShotRed gets no Rigidbody, unlike ShotBlue and ShotBeam below.
        Effect("ShotRed", go =>
        {
            go.tag = "EatkS";
            Scenes.Box(go, 0.4f, 0.4f, 0, true);
            go.AddComponent<ShotAim>();
        });
        Effect("ShotBlue", go =>
        {
            go.tag = "EatkS";
            Scenes.Box(go, 0.4f, 0.4f, 0, true);
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<ShotBara>().cnt = 60;
        });
        Effect("ShotBeam", go =>
        {
            go.tag = "EatkM";
            Scenes.Box(go, 1, 0.4f, 0, true);
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<Beam>().cnt = 30;
        });

        Effect("IwaTrap", go =>
        {
            go.tag = "EatkM";
            go.AddComponent<Rigidbody>();
            Scenes.Box(go, 0.8f, 0.8f, 0.4f, true);
            go.AddComponent<KoroIwa>();
        });
        Effect("35P", go =>
        {
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<Rigidbody>();
            Scenes.Box(go, 0.6f, 0.8f, 0.4f);
            go.AddComponent<mikoP>();
        });

        // Item numbers follow the array order: drop_superChat100 is 1, drop_superChat200 is 2, and
        // so on up to drop_superChat10000 at 7. item_potato skips to 12.
        int[] money = { 100, 200, 500, 1000, 3000, 5000, 10000 };
        for (int i = 0; i < money.Length; i++) Item("drop_superChat" + money[i], i + 1);
        Item("item_potato", 12);

        // Each mob is a non-boss Scenes.Enemy body at x 0, renamed to the prefab name. The lambda
        // then sets any extra fields; NousagiB and BazUsa are left as built.
        Mob("NousagiB", 1, e => { });
        Mob("usaPata", 1, e => { e.patapata = true; e.maxYline = 3; });
        Mob("BazUsa", 3, e => { });
    }

    /// <summary>
    /// Each texture is a blank 8x8 image whose name matches its key, so code that reads the
    /// texture's name sees the requested name.
    /// </summary>
    static void Texture(string name) =>
        Engine.Resources["Image/" + name] = new Texture2D(8, 8) { name = name };

    /// <summary>
    /// Returns the built object so that Shot and its callers can add components after the build.
    /// </summary>
    static GameObject Effect(string name, Action<GameObject> build)
    {
        GameObject go = Engine.Prefab(name, build);
        Engine.Resources["Prefabs/Effects/" + name] = go;
        return go;
    }

    /// <summary>An attack hitbox: a trigger with the attack's tag that lives cnt frames.</summary>
    static void Hitbox(string name, string tag, float size, int cnt) => Effect(name, go =>
    {
        go.tag = tag;
        Scenes.Box(go, size, size, 0, true);
        go.AddComponent<Effect>().cnt = cnt;
    });

    /// <summary>
    /// set runs inside the build on the newly added Shot, so its fields are in place before the
    /// prefab is registered.
    /// </summary>
    static GameObject Shot(string name, string tag, Action<Shot> set) => Effect(name, go =>
    {
        go.tag = tag;
        Scenes.Box(go, 0.4f, 0.4f, 0, true);
        go.AddComponent<Rigidbody>().useGravity = false;
        set(go.AddComponent<Shot>());
    });

    /// <summary>
    /// The solid 0.4 box is centred 0.2 up and the 0.6 trigger 0.3 up, so both boxes have their
    /// bottom edge at the item's origin. The larger trigger reaches 0.1 beyond the solid box on
    /// each side.
    /// </summary>
    static void Item(string name, int itemNo) => Engine.Resources["Prefabs/Items/" + name] = Engine.Prefab(name, go =>
    {
        go.AddComponent<Rigidbody>();
        Scenes.Box(go, 0.4f, 0.4f, 0.2f);
        Scenes.Box(go, 0.6f, 0.6f, 0.3f, true);
        go.AddComponent<Item>().itemNo = itemNo;
    });

    /// <summary>
    /// Uses the Engine.Prefab overload that takes a factory returning the object, because
    /// Scenes.Enemy creates the GameObject itself.
    /// </summary>
    static void Mob(string name, int enemyNo, Action<Enemy> set) => Engine.Resources["Prefabs/Enemy/" + name] = Engine.Prefab(() =>
    {
        Enemy e = Scenes.Enemy(enemyNo, 0, false);
        e.name = name;
        set(e);
        return e.gameObject;
    });
}
