/*
 * Drives one enemy each frame from a set of frame counters. Update does nothing while the stage is
 * paused, time-stopped or in a talk event, and runs the death sequence once hp drops below 1.
 * Otherwise it calls IsGround, EnemyAct, AnimControl, EnemyMove and DecCnt in that order. EnemyAct
 * starts a scripted attack pattern (atkPtn), chosen by enemyNo, when the player comes within
 * range. It then spawns hitboxes, shots and effects as atkCnt counts down through fixed values.
 * Trigger callbacks turn the player's attack tags into damage, stun, guard and knockback counters
 * for later frames, and Start scales hp, score and speed by the stage rank.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// All enemy types share this one component. enemyNo selects speed overrides, attack patterns and
/// special cases. boss switches on the boss range, the boss idle loop, boss drops and the stage
/// manager's boss fields.
/// </summary>
public class Enemy : MonoBehaviour
{

    /// <summary>
    /// Set per prefab. Start, EnemyAct, EnemyMove, the death code and OnTriggerStay all branch on
    /// it: 14 and 15 skip the walk loop, and 16 has its own death branch and random pattern choice.
    /// </summary>
    public int enemyNo;

    public EnergyBar lifeBar;

    /// <summary>
    /// EnemyMove rewrites the horizontal velocity every frame but keeps the vertical part, so hops
    /// set by patterns or hits survive until gravity ends them.
    /// </summary>
    private Rigidbody rb;

    public LayerMask groundLayer;
    /// <summary>
    /// Written by IsGround each frame. Hits on an airborne enemy skip the guard branch and add a
    /// small upward bump instead.
    /// </summary>
    public bool isGround;
    /// <summary>
    /// Fetched in Start. Every facing change also sets skeleton.ScaleX to match LR, so the sprite
    /// is mirrored to the side it moves toward.
    /// </summary>
    private SkeletonAnimation enemyAnim;
    Spine.AnimationState enemyState;

    /// <summary>
    /// AnimNow is the wanted animation index that EnemyAct and the hit code set. AnimChange is the
    /// index last handed to Spine, and AnimControl compares the two so each clip is started once
    /// instead of every frame.
    /// </summary>
    public int AnimChange;//アニメーション変更Data
    public int AnimNow;//アニメーション指定Data


    /// <summary>
    /// +1 faces right and -1 faces left. Horizontal velocity is LR × speed and spawn offsets are
    /// passed as LR × distance, so a negative speed moves the enemy backward from where it faces.
    /// </summary>
    public float LR;//飛車の左右の向き Lは-1固定

    /// <summary>
    /// Updated by CheckDistance and FirstCheckDistance from the player's transform.
    /// </summary>
    public float playerX;//ミコのX座標
    public float playerY;//ミコのY座標

    private GameObject miko;
    private PlayerMiko _miko;

    /// <summary>
    /// Where hit and guard effects spawn. It is the closest point on the attack collider's bounds
    /// to the enemy's center, raised 0.4 and moved 1 toward negative z.
    /// </summary>
    public Vector3 hitPos;

    public bool boss;//ボスの場合
    /// <summary>
    /// tank enemies skip the face-the-player step in CheckDistance. sAmrAll makes hits deal damage,
    /// score and combo without stun, knockback, guard or attack reset.
    /// </summary>
    public bool tank;
    public bool sAmrAll;
    public bool nonActive;//待機中か
    public int sAmr;
    public bool sAmrBl;

    /// <summary>
    /// When true, DecCnt opens a 16-frame guard as each stun runs out.
    /// </summary>
    public bool useGuard;//ガードを使うか
    public int guardCnt;//ガード受付

    /// <summary>
    /// Patrol enemies keep their own direction instead of facing the player. They turn at rev
    /// markers and on touching other enemies, and haikaiCnt locks out a second turn for a few
    /// frames.
    /// </summary>
    public bool haikai;//反射するか
    public int haikaiCnt;//反射受付

    /// <summary>
    /// A flutter enemy hops up whenever pataCnt is zero and it is below maxYline, then waits 13
    /// frames before the next hop.
    /// </summary>
    public bool patapata;//パタパタ
    public int pataCnt;//パタパタクールタイム

    public float maxYline;//ジャンプの起点

    /// <summary>
    /// Frame spacing between repeated shots or hitboxes inside patterns 8 to 11; DecCnt lowers it
    /// by one per frame.
    /// </summary>
    public int shotCnt;//遠距離通常攻撃のインターバル

    /// <summary>
    /// Copied from StageManager at the top of Update. Any one of them stops the whole update,
    /// counters included.
    /// </summary>
    public bool pause;
    public int timeStop;
    public bool talkEvent;

    /// <summary>
    /// atkCnt, actCnt, dmgCnt, mutekiCnt, kbCnt and boundCnt are frame counts that DecCnt lowers by
    /// one per unpaused frame, stopping at zero. A value set to n therefore lasts n updates.
    /// </summary>
    public int atkPtn;
    public int atkCnt;
    public int actCnt;
    public int dmgCnt;
    public int mutekiCnt;
    public int kbCnt;
    public int boundCnt;
    public int jumpCnt;
    public bool jump;
    /// <summary>
    /// Set by a grounded atkU hit. The next stun frame in EnemyAct turns it into a launch and
    /// clears it.
    /// </summary>
    public bool uki;

    /// <summary>
    /// Start multiplies mHp and score by a rank factor and refills hp, so inspector values are the
    /// rank 1 figures.
    /// </summary>
    public int hp;
    public int mHp;
    public float speed;
    public float jumpPow;
    public int score;
    /// <summary>
    /// Copied from the player's atk every frame. Every damage value in OnTriggerEnter is a base
    /// number times this, floored.
    /// </summary>
    public float mikoAtk;
    /// <summary>
    /// Walking speed used in the idle loops. Start sets it from enemyNo and adds the rank bonus.
    /// </summary>
    public float EnMove;

    /// <summary>
    /// Teleport targets for enemyNo 15, found by name and cached in Start.
    /// </summary>
    public GameObject warpA;
    public Vector3 pointA;
    public GameObject warpB;
    public Vector3 pointB;
    public GameObject warpC;
    public Vector3 pointC;
    /// <summary>
    /// 1, 2 or 3: the warp point the wizard last jumped to, which also selects the spell that
    /// follows.
    /// </summary>
    public int wizAtk;

    public float speedBoss;

    /// <summary>
    /// Hitbox prefabs loaded in GetResources. The plain ones are spawned by several patterns and
    /// the boss variants only by the golem pattern.
    /// </summary>
    private GameObject eAtkS;
    private GameObject eAtkM;
    private GameObject eAtkH;
    private GameObject eAtkSboss;
    private GameObject eAtkMboss;
    private GameObject eAtkHboss;

    private GameObject eAtkU;


    /// <summary>
    /// Effect prefabs spawned on hits, guards and death.
    /// </summary>
    private GameObject hitEfS;
    private GameObject hitEfH;
    private GameObject efDead;

    private GameObject guardEf;
    private GameObject hitBgEfS;
    private GameObject hitBgEfH;

    private GameObject Shot;
    private GameObject enSkill;
    private GameObject enSkillBoss;

    /// <summary>
    /// Projectile prefabs loaded in GetResources and spawned by Tame01 and Shot01 to Shot03.
    /// </summary>
    private GameObject tama01;
    private GameObject tama02;
    private GameObject tama03;
    private GameObject tama04;
    private GameObject tama05;

    private GameObject tame01;
    private GameObject tame02;
    private GameObject tame03;
    private GameObject tame04;
    private GameObject tame05;

    /// <summary>
    /// Golem move effects; each is handed LR and a per-move number when spawned.
    /// </summary>
    private GameObject golemEf01;
    private GameObject golemEf02;
    private GameObject golemEf03;
    private GameObject golemEf04;

    private GameObject bossDeadEf;
    private GameObject bazSmoke;
    private GameObject bazSmokeBig;

    private GameObject tankDead;

    /// <summary>
    /// Flips the facing and mirrors the skeleton to match. Any LR other than exactly 1, such as 0,
    /// becomes 1.
    /// </summary>
    public void GetLRrev()
    {
        if (LR == 1)
        {
            LR = -1;
            enemyAnim.skeleton.ScaleX = -1;
        }
        else
        {
            LR = 1;
            enemyAnim.skeleton.ScaleX = 1;
        }
    }


    /// <summary>
    /// Found by name in Start. PlaySe fetches its SoundManager component again on every call.
    /// </summary>
    private GameObject soundManager;


    /// <summary>
    /// Supplies rank, stage, pause flags and the combo count. It also receives boss HP, music
    /// requests, the goal flag and the ending flag from this class.
    /// </summary>
    private GameObject stageManager;

    /// <summary>
    /// Refreshed from stageManager at the start of every Update.
    /// </summary>
    public StageManager _stageManager;
    /// <summary>
    /// Pickup prefabs: the 100 to 1000 items and the potato are rolled by ItemDrop, and the 3000 to
    /// 10000 items by BossDrop.
    /// </summary>
    private GameObject dropSC100;
    private GameObject dropSC200;
    private GameObject dropSC500;
    private GameObject dropSC1000;
    private GameObject dropSC3000;
    private GameObject dropSC5000;
    private GameObject dropSC10000;

    private GameObject dropPotato;

    /// <summary>
    /// Enemies RndEnemy can spawn when enemy 13 dies.
    /// </summary>
    private GameObject mob01;
    private GameObject mob02;
    private GameObject mob03;

    /// <summary>
    /// Wizard spell shots and the warp effect.
    /// </summary>
    private GameObject shotBlue;
    private GameObject shotRed;
    private GameObject shotBeam;
    private GameObject warpEf;

    /// <summary>
    /// Read from StageManager in Start. It scales hp, score, speed, the drop rolls and the number
    /// of boss drops.
    /// </summary>
    public int rank;
    /// <summary>
    /// Frames spent in enemy 16's death branch. It counts up to 120 and stays there.
    /// </summary>
    public int pekoDeadCnt;
    /// <summary>
    /// Latches so the boss music request is sent only once per boss.
    /// </summary>
    public bool bgmOk;
    /// <summary>
    /// Once set, CheckDistance reports near regardless of distance, so an engaged boss stays
    /// engaged.
    /// </summary>
    public bool bossDis;
    /// <summary>
    /// Frames since death began. The object is destroyed when this reaches 20.
    /// </summary>
    public int dethCnt;
    /// <summary>
    /// Rank speed bonus. It is added to EnMove and to several dash speeds in the golem and enemy 16
    /// patterns.
    /// </summary>
    public float plusSpd;
    /// <summary>
    /// The point used by the wizard's previous warp, kept so the same point is not chosen twice in
    /// a row.
    /// </summary>
    public int wizWarpBefore;


    // Start is called before the first frame update
    void Start()
    {
        // GetResources runs first so every prefab field is loaded before anything can be spawned.
        GetResources();
        // The player, sound and stage objects are looked up by name once and cached for the whole
        // life of the enemy.
        miko = GameObject.Find("PlayerMiko");
        soundManager = GameObject.Find("SoundManager");
        stageManager = GameObject.Find("StageManager");
        //spine系
        enemyAnim = GetComponent<SkeletonAnimation>();
        // Advancing the state by zero seconds and applying it poses the skeleton at once, before
        // the first rendered frame.
        enemyAnim.AnimationState.Update(0);
        enemyAnim.AnimationState.Apply(enemyAnim.Skeleton);
        rb = GetComponent<Rigidbody>();

        rank = stageManager.GetComponent<StageManager>().rank;

        // Needs miko and enemyAnim, both set above, because it reads the player's x and mirrors
        // the skeleton.
        FirstCheckDistance();

        // Base walk speed is 1.5. The switch pins slow and stationary types: enemy 2 walks at
        // 0.25, and enemies 3, 12 and 13 stand still in the idle loop's walk phase.
        EnMove = 1.5f;
        //ステによってスピードを変更
        switch (enemyNo)
        {
            case 2://泥団子
                EnMove = 0.25f;
                break;

            case 3://白兎
                EnMove = 0;
                break;

            case 12://ホヅミエーナ
                EnMove = 0;
                break;

            case 13://草刈レイラ
                EnMove = 0;
                break;
        }

        if (boss)
        {
            // Only bosses read the stage number. BossDrop uses it to size the drop.
            st = stageManager.GetComponent<StageManager>().stage;
        }

        // The wizard's warp points are cached before the rank check below, so they are filled at
        // every rank, rank 1 included.
        if (enemyNo == 15)
        {

            warpA = GameObject.Find("WarpPointA");
            warpB = GameObject.Find("WarpPointB");
            warpC = GameObject.Find("WarpPointC");
            pointA = warpA.transform.position;
            pointB = warpB.transform.position;
            pointC = warpC.transform.position;
        }

        //ここからランク補正
        if (rank == 1) { return; }
        // Integer division makes the factor step every two ranks: rank 2 or 3 doubles mHp and
        // score, and rank 4 or 5 triples them. For example, mHp 100 at rank 4 gives 4 / 2 + 1 = 3,
        // so 300.
        mHp = Mathf.FloorToInt(mHp * ((rank / 2) + 1));
        hp = mHp;
        score = Mathf.FloorToInt(score * ((rank / 2) + 1));

        // The bonus is 1 + rank × 0.1, capped at 3. Rank 2 gives 1.2, so a default walker goes
        // from 1.5 to 2.7; at rank 1 the early return leaves plusSpd at its field value.
        plusSpd = 1 + (rank * 0.1f);
        if (plusSpd > 2.9f) { plusSpd = 3; }

        EnMove += plusSpd;
        // The fixed speeds are applied again so the rank bonus never reaches enemies 2, 3, 12 and
        // 13.
        switch (enemyNo)
        {
            case 2://泥団子
                EnMove = 0.25f;
                break;

            case 3://白兎
                EnMove = 0;
                break;

            case 12://ホヅミエーナ
                EnMove = 0;
                break;

            case 13://草刈レイラ
                EnMove = 0;
                break;
        }



    }//ランク補正終了

    //攻撃種の取得
    private void GetResources()
    {
        //通常の攻撃
        eAtkS = (GameObject)Resources.Load("Prefabs/Effects/EAtkS");

        // Each prefab is loaded by its Resources path. The plain hitboxes come first and are
        // spawned by EatkS, EatkM and EatkH.
        eAtkM = (GameObject)Resources.Load("Prefabs/Effects/EAtkM");

        eAtkH = (GameObject)Resources.Load("Prefabs/Effects/EAtkH");

        eAtkU = (GameObject)Resources.Load("Prefabs/Effects/EAtkU");



        //ボスの場合
        eAtkSboss = (GameObject)Resources.Load("Prefabs/Effects/EAtkSboss");

        // Boss hitbox variants, spawned by the golem pattern through EatkSboss, EatkMboss and
        // EatkHboss.
        eAtkMboss = (GameObject)Resources.Load("Prefabs/Effects/EAtkMboss");

        eAtkHboss = (GameObject)Resources.Load("Prefabs/Effects/EAtkHboss");



        // Hit sparks, death effect, guard spark and background flashes. The hit and guard effects
        // spawn at hitPos.
        hitEfS = (GameObject)Resources.Load("Prefabs/Effects/HitS");
        hitEfH = (GameObject)Resources.Load("Prefabs/Effects/HitH");
        efDead = (GameObject)Resources.Load("Prefabs/Effects/dead");

        guardEf = (GameObject)Resources.Load("Prefabs/Effects/efGurad");
        hitBgEfS = (GameObject)Resources.Load("Prefabs/Effects/HitBackEf");
        hitBgEfH = (GameObject)Resources.Load("Prefabs/Effects/HitBackEfH");

        enSkill = (GameObject)Resources.Load("Prefabs/Effects/EnemySkill");
        enSkillBoss = (GameObject)Resources.Load("Prefabs/Effects/EnemySkillBoss");


        // Projectiles and the muzzle smoke that Shot01, Shot02, Shot03 and UsaRedShot spawn beside
        // them.
        tama01 = (GameObject)Resources.Load("Prefabs/Effects/Tama01");
        tame01 = (GameObject)Resources.Load("Prefabs/Effects/Tame01");
        tama02 = (GameObject)Resources.Load("Prefabs/Effects/BazShot");
        bazSmoke = (GameObject)Resources.Load("Prefabs/Effects/BazSmoke");
        bazSmokeBig = (GameObject)Resources.Load("Prefabs/Effects/BazSmokeBig");

        tama03 = (GameObject)Resources.Load("Prefabs/Effects/ufoShot");

        tankDead = (GameObject)Resources.Load("Prefabs/Effects/TankDead");
        bossDeadEf = (GameObject)Resources.Load("Prefabs/Effects/BossDeadEf");

        // Pickups dropped on death: ItemDrop rolls for one of the low values or the potato, and
        // BossDrop for several high values.
        dropSC100 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat100");
        dropSC200 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat200");
        dropSC500 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat500");
        dropSC1000 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat1000");
        dropSC3000 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat3000");
        dropSC5000 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat5000");
        dropSC10000 = (GameObject)Resources.Load("Prefabs/Items/drop_superChat10000");
        dropPotato = (GameObject)Resources.Load("Prefabs/Items/item_potato");

        mob01 = (GameObject)Resources.Load("Prefabs/Enemy/NousagiB");
        mob02 = (GameObject)Resources.Load("Prefabs/Enemy/usaPata");
        mob03 = (GameObject)Resources.Load("Prefabs/Enemy/BazUsa");


        // Golem move effects for the jab, straight, kick and hammer steps of pattern 7.
        golemEf01 = (GameObject)Resources.Load("Prefabs/Effects/GolemJab");
        golemEf02 = (GameObject)Resources.Load("Prefabs/Effects/GolemStraight");
        golemEf03 = (GameObject)Resources.Load("Prefabs/Effects/GolemKick");
        golemEf04 = (GameObject)Resources.Load("Prefabs/Effects/GolemHummer");

        // Wizard spell projectiles; the beam is also used by enemy 16's final pattern.
        shotBlue = (GameObject)Resources.Load("Prefabs/Effects/ShotBlue");
        shotRed = (GameObject)Resources.Load("Prefabs/Effects/ShotRed");
        shotBeam = (GameObject)Resources.Load("Prefabs/Effects/ShotBeam");

        warpEf = (GameObject)Resources.Load("Prefabs/Effects/WarpEf");
    }

    // Update is called once per frame
    void Update()
    {
        // The StageManager component is fetched again every frame, and the three flags below are
        // copied from it.
        _stageManager = stageManager.GetComponent<StageManager>();
        pause = _stageManager.pause;
        timeStop = _stageManager.timeStop;
        talkEvent = _stageManager.talkEvent;

        // Returning here also skips DecCnt, so every timer freezes while paused, time-stopped or
        // talking.
        if (pause || timeStop > 0 || talkEvent) { return; }

        // mikoAtk is kept current for the trigger callbacks, which multiply every damage value by
        // it.
        _miko = miko.GetComponent<PlayerMiko>();
        mikoAtk = _miko.atk;

        // Enemy 16 dies through its own branch. It falls with an upward hop, sets the ending flag
        // and score once, and is never destroyed here.
        if (hp < 1 & enemyNo == 16)//彼女だけ死亡処理再現
        {
            // Only the first death frame does the one-time work. pekoDeadCnt becomes 1 right
            // after, so the block never repeats.
            if (pekoDeadCnt == 0)
            {
                tag = "Untagged";
                _stageManager.bossHp = hp;
                speed = 0;
                AnimNow = 5;
                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0);
                AnimControl();
                // Hands the stage over to the ending dialogue while the body stays in the scene.
                _stageManager.EndingTalk = true;
                _miko.GetScore(score);
            }

            if (pekoDeadCnt < 120)
            {
                pekoDeadCnt += 1;
            }

            // IsGround still runs so the ground flag stays current while the body falls and lands.
            IsGround();

            return;
        }

        // General death. The first frame sets the dead pose, the hop, effects, drops and score;
        // later frames only count toward removal.
        if (hp < 1)//kill
        {
            if (dethCnt == 0)
            {

                tag = "Untagged";
                speed = 0;
                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0);
                AnimNow = 5;
                AnimControl();
                // Bosses spawn the wreck and the boss explosion, which also runs BossDrop. Other
                // enemies spawn the plain death effect, which runs ItemDrop and, for enemy 13,
                // RndEnemy.
                if (boss)
                {
                    TankDeadEf();
                    BossDeadEf();
                }
                else
                {
                    DeadEf(0, 0.5f);
                }
                if (boss)
                {
                    // The final bossHp and goalFlag tell the stage that the boss is down.
                    _stageManager.bossHp = this.hp;
                    _stageManager.goalFlag = true;
                }

                _miko.GetScore(this.score);
            }
            // Destroyed on the 21st frame of this branch: dethCnt is 0 on the first frame and
            // reaches 20 twenty frames later.
            if (dethCnt == 20)
            {
                Destroy(this.gameObject, 0);

            }
            dethCnt++;
            return;
        }

        // While a boss is in range it keeps the stage manager's boss flag and health figures
        // current every frame.
        if (boss && near)
        {
            _stageManager.bossIn = true;
            _stageManager.bossHp = this.hp;
            _stageManager.bossMhp = this.mHp;

            // bgmOk makes the music request happen once: enemy 16 asks for track 2 and other
            // bosses for track 1. Setting bossDis here also locks near to true from now on.
            if (bgmOk == false)
            {
                if (enemyNo == 16)
                {
                    _stageManager.bossBgmOn = 2;

                }
                else
                {
                    _stageManager.bossBgmOn = 1;


                }
                bgmOk = true;
                bossDis = true;
            }

        }
        else if (boss == true && near == false)
        {
            _stageManager.bossIn = false;
        }

        // IsGround goes first so EnemyAct and the hit code see this frame's ground state.
        // AnimControl applies whatever EnemyAct chose, EnemyMove uses the new speed, and DecCnt
        // comes last. A counter set to n this frame is therefore n − 1 when EnemyAct next reads
        // it, so atkCnt = 121 reaches case 120 on the following frame.
        IsGround();
        EnemyAct();
        AnimControl();//上方宣言Animに対する処理
        EnemyMove();
        DecCnt();

        // Enemy 16 ends every live frame with the Enemy tag, overriding the EnemyBody tag that
        // EnemyAct may have set.
        if (enemyNo == 16)
        {
            tag = "Enemy";
        }

    }//ここまで毎フレーム更新

    /// <summary>
    /// Lowers each frame counter by one, stopping at zero, clamps hp at 0 and opens the guard
    /// window for useGuard enemies.
    /// </summary>
    void DecCnt()//カウント全般を減らす処理
    {
        if (dmgCnt > 0)
        {
            dmgCnt--;
        }
        if (mutekiCnt > 0)
        {
            mutekiCnt--;
        }
        if (actCnt > 0)
        {
            actCnt--;
        }
        if (kbCnt > 0)
        {
            kbCnt--;
        }
        if (boundCnt > 0)
        {
            boundCnt--;
        }
        // After the clamp, later reads of hp never see a negative value, while the death checks
        // still see hp below 1.
        if (hp < 1) { hp = 0; }

        if (guardCnt > 0) { guardCnt -= 1; }

        // dmgCnt was lowered just above, so this runs on the frame the stun goes from 2 to 1.
        // guardCnt then holds 16, and EnemyAct, which checks guard before stun, switches straight
        // to the guard pose.
        if (useGuard == true)
        {
            if (dmgCnt == 1)
            {
                guardCnt = 16;
            }
        }

        if (atkCnt > 0)
        {
            atkCnt -= 1;
        }

        if (haikaiCnt > 0)
        {
            haikaiCnt -= 1;
        }


        if (pataCnt > 0)
        {
            pataCnt -= 1;
        }

        // shotCnt spaces repeated attacks: a pattern that sets it to 3 fires again three frames
        // later, once it is back to 0.
        if (shotCnt > 0)
        {
            shotCnt -= 1;
        }
    }



    //地面は一つか
    void IsGround()
    {
        // A raycast hit is not enough on its own: while jumpCnt runs the enemy counts as airborne
        // even if it still touches the floor.
        isGround = CheckGround();
        if (jumpCnt > 0)//接地してても上方向に飛んでいれば地面…判定解除いきの値（１ｆ）
        {
            isGround = false;
            return;
        }
        // jump is cleared only on a real landing, never while jumpCnt forces the airborne state.
        if (isGround) { jump = false; }

    }

    bool CheckGround()
    {
        // The ray starts 0.1 above the pivot and reaches 0.4 down, so any collider within 0.3
        // below the pivot counts as ground. No layer mask is passed.
        Ray ray = new Ray(transform.position + (Vector3.up * 0.1f), Vector3.down);
        float distance = 0.4f;
        return Physics.Raycast(ray, distance);
    }


    /// <summary>
    /// The last random vertical value UsaBara handed to a blue shot.
    /// </summary>
    private float usabara;
    void EnemyMove()//普通の移動
    {

        // These types never recoil: their bounce counter is cleared before it can set the backward
        // speed.
        if (enemyNo == 2 || enemyNo == 3 || enemyNo == 10 || enemyNo == 13 || enemyNo == 16)
        {
            boundCnt = 0;
        }

        // Player contact sets boundCnt to 4. For those frames a non-boss moves backward at 4,
        // because the velocity is LR × speed.
        if (boundCnt > 0)
        {
            if (boss == false)
            {
                speed = -4;

            }
        }

        // Only x is driven here; y keeps gravity and any hop set earlier in the frame.
        rb.linearVelocity = new Vector3(LR * speed, rb.linearVelocity.y, 0);

        float enY = transform.localPosition.y;
        // A flutter enemy below maxYline hops up at 3 whenever pataCnt is free, then waits 13
        // frames. It therefore bobs up toward the line and sinks back between hops.
        if (patapata == true)
        {
            if (pataCnt == 0)
            {
                if (maxYline > enY)
                {
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0);
                    pataCnt = 13;
                }
            }

        }
    }

    /// <summary>
    /// Ends any running attack pattern. Stunning hits call it so the pattern does not pick up again
    /// when the stun ends.
    /// </summary>
    void AtkReset() {
      atkCnt = 0;
    }

    /// <summary>
    /// With no attack running, guard beats stun, stun beats everything else, and an out-of-range
    /// enemy only refreshes its distance. With an attack running and no stun, the atkPtn block
    /// matching the current atkCnt acts and returns. Otherwise the enemy may start a pattern when
    /// the player is inside its range, or falls into the stand-and-walk loop.
    /// </summary>
    void EnemyAct()//行動制御
    {
        //--単純な行動
        if (atkCnt == 0)
        {
            if (guardCnt > 0)
            {
                // While guarding the enemy slides back at 2 as long as kbCnt lasts, then holds
                // still. actCnt is cleared so the idle loop restarts once the guard ends.
                AnimNow = 11;//ガード
                tag = "EnemyBody";
                actCnt = 0;

                if (kbCnt > 0)
                {
                    speed = -2;
                }
                if (kbCnt == 0)
                {
                    speed = 0;
                }
                return;
            }

            if (dmgCnt > 0)
            {
                // AnimNow is left as the hit chose it, so the damage animation plays for the whole
                // stun.
                tag = "Enemy";
                actCnt = 0;

                if (kbCnt > 0)
                {
                    speed = -2;
                }
                if (kbCnt == 0)
                {
                    speed = 0;
                }

                //エアケイン吹き飛ぶやつ
                if (uki == true)
                {
                    // A grounded atkU hit set uki. The launch is applied once here: backward drift
                    // of 1 and upward speed 4.
                    speed = -1;
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, 4, 0);
                    uki = false;
                }

                return;
            }

            // Outside guard and stun the enemy takes the EnemyBody tag again.
            tag = "EnemyBody";

            // Out of range the enemy only updates its facing and near; speed keeps its last value.
            if (near == false)
            {
                CheckDistance();
                return;
            }
        }
        //--単純な行動ここまで

        //　以下から独自の行動
        if (atkCnt > 0 && dmgCnt == 0)
        {

            /*特殊攻撃パターン
        １、ジンプ
        ２、犬吠え遠距離
        ３、ねこ　遠距離爆弾
        ４、Ufo 遠距離レーザー（トカゲと一緒でいいか？）
        ５、Ufo 接触体当り近距離攻撃（SpriteHalf状態で移動切替）
        ６、草慮足林紅亜　近距離パンチ攻撃
        ７、ゴーレム攻撃
        ８、魔法使い
        16、ぺこら
    */
            //-- 攻撃パターン１、ジンプ
            if (atkPtn == 1)
            {
                // Pattern 1 (enemy 10) starts at 121. It stands at 120 and guards at 90 with a
                // 45-frame window, so grounded hits are blocked until about 45. It swings at 60,
                // places a small hitbox 0.6 ahead at 50, then idles facing the player for the last
                // 44 frames.
                switch (atkCnt)
                {
                    case 120:
                        AnimNow = 0;
                        break;
                    case 90:
                        AnimNow = 11;
                        guardCnt = 45;
                        break;
                    case 60:
                        AnimNow = 6;
                        break;
                    case 50:
                        EatkS(LR * 0.6f, 0.5f);

                        break;
                }
                if (atkCnt < 45)
                {
                    AnimNow = 0;
                    speed = 0;
                    CheckDistance();
                }
                return;

            }//-- 攻撃パターン１、ジンプここまで

            //-- 攻撃パターン２、犬吠え遠距離
            if (atkPtn == 2)
            {
                // Pattern 2 (enemy 11) starts at 151. At 120 a charge effect, a sound and a charge
                // shot appear 1.9 ahead, and the real shot follows from the same spot at 103. From
                // 82 down to 63 the enemy steps back at 0.5, then stands for the rest.
                switch (atkCnt)
                {
                    case 150:
                        AnimNow = 0;
                        break;
                    case 120:
                        AnimNow = 6;
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);
                        Tame01(LR * 1.9f, 0.65f);//ここだけ引数違うパターン
                        break;
                    case 103:
                        Shot01(LR * 1.9f, 0.65f);
                        PlaySe(34);
                        break;
                    case 80:
                        break;
                }
                if (atkCnt < 63)
                {
                    AnimNow = 0;
                    speed = 0;
                    return;
                }
                if (atkCnt < 83)
                {
                    AnimNow = 12;
                    speed = -0.5f;
                }
                return;
            }
            //-- 攻撃パターン２、犬吠え遠距離ここまで

            //-- 攻撃パターン３、ねこ　遠距離爆弾
            if (atkPtn == 3)
            {
                // Pattern 3 (enemy 3) re-aims at 120 and 90 and shows a small charge effect at 90.
                // It throws the bomb 1 ahead at 69 and stands still below 33.
                switch (atkCnt)
                {
                    case 120:
                        CheckDistance();
                        AnimNow = 0;
                        break;
                    case 90:
                        CheckDistance();
                        AnimNow = 6;
                        EnSkillEf(LR * 0f, 0.3f);
                        break;
                    case 69:
                        Shot02(LR * 1f, 0.4f);
                        PlaySe(32);
                        break;
                    case 50:
                        break;
                }
                if (atkCnt < 33)
                {
                    AnimNow = 0;
                    speed = 0;
                    return;
                }
                return;
            }
            //-- 攻撃パターン３、ねこ　遠距離爆弾ここまで

            //-- 攻撃パターン５　宇宙　接近レーザー
            if (atkPtn == 5)
            {
                // Pattern 5 (enemy 12) shows the charge effect at 281 and takes the attack pose at
                // 280. It fires four shots two frames apart from 240 to 234, walks forward at 4.5
                // from 199 down to 120, then stands facing the player for the last 119 frames.
                switch (atkCnt)
                {
                    case 400:
                        CheckDistance();
                        AnimNow = 0;
                        break;
                    case 281:
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);
                        break;
                    case 280:
                        CheckDistance();
                        AnimNow = 6;
                        break;
                    case 240:
                        Shot03(LR * 0.5f, 0f);
                        PlaySe(33);
                        break;
                    case 238:
                        Shot03(LR * 0.5f, 0f);
                        PlaySe(33);
                        break;
                    case 236:
                        Shot03(LR * 0.5f, 0f);
                        PlaySe(33);
                        break;
                    case 234:
                        Shot03(LR * 0.5f, 0f);
                        PlaySe(33);
                        break;
                    case 200:
                        CheckDistance();
                        AnimNow = 1;
                        break;
                }
                if (atkCnt < 120)
                {
                    CheckDistance();
                    AnimNow = 0;
                    speed = 0;
                    return;
                }

                if (atkCnt < 200)
                {
                    AnimNow = 1;
                    speed = 4.5f;
                }
                return;
            }
            //-- 攻撃パターン５　宇宙　接近レーザーここまで

            //-- 攻撃パターン６、草刈？はつみ　近距離パンチ
            if (atkPtn == 6)
            {
                // Pattern 6 (enemy 13) punches twice, keeping the speed of 0 set at the start. It
                // swings at 90 with a hitbox 0.7 ahead at 78, re-aims at 65, swings at 55 with a
                // second hitbox at 42, then stands facing the player below 30.
                switch (atkCnt)
                {
                    case 120:
                        CheckDistance();
                        AnimNow = 1;
                        break;
                    case 90:
                        AnimNow = 6;
                        break;
                    case 78:
                        EatkM(LR * 0.7f, 0.5f);
                        break;
                    case 65:
                        CheckDistance();
                        AnimNow = 1;
                        break;
                    case 55:
                        AnimNow = 6;
                        break;
                    case 42:
                        EatkM(LR * 0.7f, 0.5f);
                        break;
                }
                if (atkCnt < 30)
                {
                    AnimNow = 0;
                    speed = 0;
                    CheckDistance();
                    return;
                }
                return;
            }
            //-- 攻撃パターン６、草刈？はつみ　近距離パンチここまで


            //-- 攻撃パターン７、ゴーレム近距離
            if (atkPtn == 7)
            {
                // Pattern 7 (golem) reads bottom-up because atkCnt falls, and charge effects at
                // 475, 321 and 126 open three combos. First come jabs, a straight and boss
                // hitboxes from 446 to 421. At 291 it walks in at 4 + plusSpd for nine frames and
                // kicks, with hitboxes at 228. At 96 it walks in again, readies, lands a hammer at
                // 41 and a heavy hitbox 2 ahead at 35, then backs off from 20.
                switch (atkCnt)
                {
                    case 1:
                        speed = 0;
                        break;

                    case 20://ゴーグル　キック
                        // A negative speed moves against the facing, so the golem retreats at 4 +
                        // plusSpd until speed is cut at 1: with rank 2 that is 5.2 for 19 frames.
                        speed = -4 - plusSpd;
                        AnimNow = 1;
                        break;

                    case 35://ゴーグル　南斗水鳥拳
                        EatkHboss(LR * 2f, 0);
                        PlaySe(34);

                        break;
                    case 41://ゴーグル　拳骨構え
                        GolemEf04(LR * 1.5f, 0);
                        PlaySe(11);
                        break;


                    case 50://ゴーグル　かがみ前ごめん
                        AnimNow = 13;

                        break;

                    case 85://8 85 囲い前置き
                        speed = 0;

                        break;

                    case 86:
                        AnimNow = 14;
                        break;
                    case 96:
                        AnimNow = 1;
                        speed = 4 + plusSpd;
                        break;

                    case 126://126 囲い魔力
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);
                        break;





                    case 216:
                        AnimNow = 0;
                        CheckDistance();
                        break;

                    case 228:
                        EatkMboss(LR * 1.3f, 0.5f);
                        EatkMboss(LR * 2.3f, 0.5f);

                        break;

                    case 235:
                        GolemEf03(LR * 2.5f, 0.5f);
                        PlaySe(7);

                        break;


                    case 281://281
                        AnimNow = 7;
                        break;

                    case 282:
                        speed = 0;
                        break;

                    case 291:
                        speed = 4 + plusSpd;
                        AnimNow = 1;
                        break;

                    case 321://321 囲い波動拳
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);
                        break;



                    case 411://411
                        AnimNow = 0;
                        CheckDistance();
                        break;

                    case 421://421
                        EatkMboss(LR * 1.5f, 0.5f);
                        break;

                    case 426://426
                        GolemEf02(LR * 1.5f, 0.6f);
                        PlaySe(6);
                        break;

                    case 433://433
                        EatkSboss(LR * 1.6f, 0.5f);
                        break;

                    case 438://438
                        GolemEf01(LR * 1.5f, 0.6f);
                        PlaySe(4);
                        break;

                    case 441://441
                        EatkSboss(LR * 1.5f, 0.5f);
                        break;

                    case 445://445
                        AnimNow = 6;
                        break;

                    case 446:
                        GolemEf01(LR * 1.5f, 0.6f);
                        PlaySe(4);
                        break;

                    case 475:
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);
                        break;

                    case 565:
                        CheckDistance();
                        AnimNow = 0;
                        break;
                }
                return;

            }
            //-- 攻撃パターン７、ゴーレム近距離ここまで


            //-- 攻撃パターン８、魔法使い遠距離地中から魔法
            if (atkPtn == 8)
            {
                switch (atkCnt)
                {

                    // At 240 the wizard leaves a warp effect and big smoke behind, then jumps to
                    // one of the three cached points.
                    case 240:
                        WarpEf(0, 1f);

                        Instantiate(bazSmokeBig, transform.position + new Vector3(0, 0.5f, transform.position.z - 0.1f), Quaternion.identity);

                        // Range(1, 100) returns 1 to 99: A takes 1 to 32, B 33 to 65 and C 66 to
                        // 99. If the roll repeats the last point, the wizard moves on to the next
                        // one instead, A to B, B to C, C to A.
                        int wizRndM = UnityEngine.Random.Range(1, 100);
                        if (wizRndM < 33)
                        {

                            transform.position = pointA;
                            CheckDistance();
                            wizAtk = 1;

                            //ポイントの連打阻止実装
                            if (wizWarpBefore == wizAtk)
                            {
                                transform.position = pointB;
                                wizAtk = 2;
                            }
                        }
                        else if (wizRndM < 66)
                        {
                            transform.position = pointB;
                            CheckDistance();
                            wizAtk = 2;

                            //ポイントの連打阻止実装
                            if (wizWarpBefore == wizAtk)
                            {
                                transform.position = pointC;
                                wizAtk = 3;
                            }
                        }
                        else
                        {
                            transform.position = pointC;
                            CheckDistance();
                            wizAtk = 3;

                            //ポイントの連打阻止実装
                            if (wizWarpBefore == wizAtk)
                            {
                                transform.position = pointA;
                                wizAtk = 1;
                            }
                        }
                        // Remembered for the next warp's repeat check.
                        wizWarpBefore = wizAtk;
                        break;


                    case 300:
                        CheckDistance();
                        AnimNow = 0;
                        break;

                }




                //＞魔法攻撃パターン１＞
                if (wizAtk == 1)
                {
                    // Spell 1: after the charge at 180, four red shots 0.5 ahead at 172, 162, 152
                    // and 142.
                    switch (atkCnt)
                    {
                        case 180:
                            CheckDistance();
                            AnimNow = 6;
                            EnSkillEfBoss(LR * 0f, 1f);
                            PlaySe(17);

                            break;

                        case 172:
                            UsaRedShot(LR * 0.5f, 0.5f);
                            PlaySe(34);
                            break;
                        case 162:
                            UsaRedShot(LR * 0.5f, 0.5f);
                            PlaySe(34);

                            break;
                        case 152:
                            UsaRedShot(LR * 0.5f, 0.5f);
                            PlaySe(34);

                            break;
                        case 142:
                            UsaRedShot(LR * 0.5f, 0.5f);
                            PlaySe(34);

                            break;
                        case 130:
                            AnimNow = 0;
                            break;
                    }
                }




                //＞魔法攻撃パターン２＞
                if (wizAtk == 2)
                {
                    switch (atkCnt)
                    {

                        case 180:
                            CheckDistance();
                            AnimNow = 6;
                            EnSkillEfBoss(LR * 0f, 1f);
                            PlaySe(17);

                            break;

                        case 130:
                            AnimNow = 0;
                            break;

                    }
                    // Spell 2 fires a blue shot each time shotCnt frees up between 171 and 143,
                    // every 6 frames. If shotCnt is free at 171 that gives shots at 171, 165, 159,
                    // 153 and 147, five in all, each with its own random vertical value.
                    if (atkCnt > 142 && atkCnt < 172)
                    {
                        if (shotCnt == 0)
                        {
                            shotCnt = 6;
                            UsaBara(1, 0.5f);
                            PlaySe(33);

                        }
                    }




                }//魔法攻撃パターン２　終わり


                //＞魔法攻撃パターン３＞ここから
                if (wizAtk == 3)
                {
                    switch (atkCnt)
                    {

                        case 180:
                            CheckDistance();
                            AnimNow = 6;
                            EnSkillEfBoss(LR * 0f, 1f);
                            PlaySe(17);

                            break;

                        case 172:
                            PlaySe(24);

                            break;

                        case 130:
                            AnimNow = 0;
                            break;
                    }

                    // Spell 3 spawns a beam 2 ahead on every frame from 171 to 157, fifteen beams,
                    // after the sound at 172.
                    if (atkCnt > 156 && atkCnt < 172)
                    {
                        UsaBeam(LR * 2f, 0.5f);
                    }
                }

                // There are no later cases, so the wizard waits until atkCnt reaches 0, when the
                // range check can start the pattern again.
                return;

            }
            //-- 攻撃パターン８、魔法使い遠距離地中から魔法ここまで


            if (atkPtn == 9)
            {
                // Pattern 9 (enemy 16, first half) takes its stance at 90 and dashes at 4 +
                // plusSpd from 60. It shows the charge at 40 and the attack pose at 30, then at 23
                // makes a small hop and lunges at 7 + plusSpd. Speed is cut at 5 and it stands at
                // 1.
                switch (atkCnt)
                {

                    case 180:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        atkCnt = 120;
                        break;

                    case 90:
                        CheckDistance();
                        AnimNow = 17;//かまえ
                        speed = 0;
                        break;




                    case 60://ゴーグルダッシュ
                        CheckDistance();
                        AnimNow = 18;
                        speed = 4 + plusSpd;

                        break;











                    case 40://ゴーグル南斗水鳥拳
                        EnSkillEfBoss(LR * 0f, 1f);
                        PlaySe(17);

                        break;

                    case 30://ゴーグル南斗水鳥拳
                        CheckDistance();
                        AnimNow = 7;
                        break;




                    case 23://ゴーグルダッシュを止める
                        PlaySe(8);
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2f, 0);
                        speed = 7 + plusSpd;

                        break;

                    case 5://ゴーグル南斗水鳥拳
                        speed = 0;
                        break;


                    case 1:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        break;
                }

                // Between 22 and 7 a medium hitbox appears on the body every 3 frames. With
                // shotCnt free at 22 they come at 22, 19, 16, 13, 10 and 7, six hitboxes.
                if (atkCnt > 6 && atkCnt < 23)
                {
                    if (shotCnt == 0)
                    {
                        shotCnt = 3;

                        EatkM(LR * 0f, 0f);

                    }

                }
                return;

            }



            //１０１０１０１０
            if (atkPtn == 10)
            {
                // Pattern 10 takes its stance at 90 and backsteps at speed -2 from 60. It shows
                // the charge at 40, then takes the attack pose and stops at 30.
                switch (atkCnt)
                {

                    case 180:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        atkCnt = 120;
                        break;

                    case 90:
                        CheckDistance();
                        AnimNow = 17;//かまえ
                        speed = 0;
                        break;




                    case 60://ゴーグルダッシュ
                        CheckDistance();
                        AnimNow = 19;
                        speed = -2;


                        break;






                    case 40://ゴーグル南斗水鳥拳

                        CheckDistance();
                        EnSkillEfBoss(LR * 0f, 1f);
                        break;

                    case 30://ゴーグル南斗水鳥拳
                        CheckDistance();
                        AnimNow = 6;
                        speed = 0;
                        break;




                    case 5://ゴーグル南斗水鳥拳
                        speed = 0;
                        break;


                    case 1:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        break;
                }

                // Shots every 4 frames between 22 and 7: at 22, 18, 14 and 10 if shotCnt is free
                // at 22, four shots.
                if (atkCnt > 6 && atkCnt < 23)
                {
                    if (shotCnt == 0)
                    {
                        shotCnt = 4;
                        Shot01(LR * 0.5f, 0.5f);
                        PlaySe(34);
                    }

                }
                return;


            }




            //１１１１１１１１１１１
            if (atkPtn == 11)
            {
                // Pattern 11 makes a back hop at 105 (speed -3, upward 4) and takes its stance at
                // 75. It shows the charge at 55 and the uppercut pose at 45, then at 38 leaps
                // forward at 10 + plusSpd with upward 4 until it stops at 19.
                switch (atkCnt)
                {

                    case 195:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        atkCnt = 135;

                        break;

                    case 105://ゴーグルバクステ
                        CheckDistance();
                        AnimNow = 19;
                        speed = -3;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 4f, 0);

                        break;

                    case 75://ゴーグルタメ
                        CheckDistance();
                        AnimNow = 17;//かまえ
                        speed = 0;
                        break;

                    case 55://ゴーグル魔力
                        CheckDistance();
                        EnSkillEfBoss(LR * 0f, 1f);

                        break;

                    case 45://ゴーグルアッパー
                        AnimNow = 13;

                        break;
                    case 38://ゴーグルダッシュを止める

                        PlaySe(8);
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 4f, 0);
                        speed = 10 + plusSpd;

                        break;




                    case 19://ゴーグル南斗水鳥拳
                        speed = 0;
                        break;


                    case 1:
                        CheckDistance();
                        speed = 0;
                        AnimNow = 0;
                        break;
                }


                // Heavy hitboxes 0.7 ahead every 3 frames between 37 and 20: at 37, 34, 31, 28, 25
                // and 22.
                if (atkCnt > 19 && atkCnt < 38)
                {
                    if (shotCnt == 0)
                    {
                        shotCnt = 3;
                        EatkH(LR * 0.7f, 0.5f);
                    }

                }
                return;
            }


            //１２　最終攻撃　ゴーグル
            if (atkPtn == 12)
            {
                // Pattern 12, chosen only in the second half, takes its stance at 194 and shows
                // the charge at 174. The ready pose and sound come at 164 and the big attack pose
                // at 120. At 90 it stands and atkCnt drops to 30, which shortens the wait before
                // the next pattern.
                switch (atkCnt)
                {

                    case 224:
                        CheckDistance();
                        AnimNow = 19;
                        speed = -4;
                        break;

                    case 194://ゴーグルタメ
                        CheckDistance();
                        AnimNow = 17;//かまえ
                        speed = 0;
                        break;

                    case 174://ゴーグル魔力
                        CheckDistance();
                        EnSkillEfBoss(LR * 0f, 1f);

                        break;

                    case 164:
                        CheckDistance();
                        AnimNow = 15;
                        speed = 0;
                        PlaySe(17);

                        break;





                    case 120:
                        AnimNow = 16;
                        CheckDistance();
                        break;





                    case 102:
                        break;

                    case 90:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        atkCnt = 30;
                        break;



                    case 2:
                        CheckDistance();
                        AnimNow = 1;
                        speed = 0;
                        break;



                    case 1:
                        CheckDistance();
                        AnimNow = 0;
                        speed = 0;
                        break;

                }

                // Beams 0.5 ahead on each frame from 119 to 109, eleven in all.
                if (atkCnt > 108 && atkCnt < 120)
                {
                    UsaBeam(LR * 0.5f, 0.5f);
                }
                return;

            }





        }

        //------独自行動ここまで

        //近くならパターン判定
        switch (enemyNo)
        {
            //ジンプ発生
            case 3:
                // playerPosX is enemy x minus player x, so each range test is symmetric: enemy 3
                // starts its bomb pattern when the player is within 5 on either side. The start
                // value of 121 reaches case 120 on the next frame, since DecCnt runs in between.
                if (playerPosX > -5 && playerPosX < 5)
                {
                    actCnt = 0;
                    atkPtn = 3;
                    atkCnt = 121;
                    speed = 0;
                    return;
                }
                break;

            case 10:
                // Enemy 10 waits until the player is within 2 before it starts its guard-and-swing
                // pattern.
                if (playerPosX > -2 && playerPosX < 2)
                {
                    actCnt = 0;
                    atkPtn = 1;
                    atkCnt = 121;
                    speed = 0;
                    return;
                }
                break;

            case 11:
                if (playerPosX > -6 && playerPosX < 6)
                {
                    actCnt = 0;
                    atkPtn = 2;
                    atkCnt = 151;
                    speed = 0;
                    return;
                }
                break;

            case 12:
                // Enemy 12 reacts from 12 units away, the widest range here, and starts its long
                // shot-and-advance pattern.
                if (playerPosX > -12 && playerPosX < 12)
                {
                    actCnt = 0;
                    atkPtn = 5;
                    atkCnt = 400;
                    speed = 0;
                    return;
                }
                break;
            //草刈？先生
            case 13:
                if (playerPosX > -3 && playerPosX < 3)
                {
                    actCnt = 0;
                    atkPtn = 6;
                    atkCnt = 121;
                    speed = 0;
                    return;
                }
                break;

            //ゴーレム
            case 14:
                if (playerPosX > -6 && playerPosX < 6)
                {
                    actCnt = 0;
                    atkPtn = 7;
                    atkCnt = 565;

                    speed = 0;
                    return;

                }
                break;

            //魔法使い
            case 15:
                if (playerPosX > -6 && playerPosX < 6)
                {
                    actCnt = 0;
                    atkPtn = 8;
                    atkCnt = 300;
                    speed = 0;
                    return;

                }
                break;

            case 16:
                if (playerPosX > -6 && playerPosX < 6)
                {
                    actCnt = 0;
                    // Roll 1 to 99. At half health or more (hp ≥ floor(mHp × 0.5), e.g. 150 of
                    // 301), patterns 9, 10 and 11 take 32, 33 and 34 of the rolls. Below half,
                    // pattern 9 drops out: 10 gets 24 rolls, 11 gets 25 and pattern 12 the other
                    // 50.
                    int atkPtnRnd = UnityEngine.Random.Range(1, 100);

                    if (hp >= Mathf.FloorToInt(mHp * 0.5f))
                    {
                        if (atkPtnRnd < 33)
                        {
                            atkPtn = 9;
                            atkCnt = 180;
                        }
                        else if (atkPtnRnd < 66)
                        {
                            atkPtn = 10;
                            atkCnt = 180;
                        }
                        else
                        {
                            atkPtn = 11;
                            atkCnt = 195;
                        }
                    }
                    else
                    {
                        if (atkPtnRnd < 25)
                        {
                            atkPtn = 10;
                            atkCnt = 180;
                        }
                        else if (atkPtnRnd < 50)
                        {
                            atkPtn = 11;
                            atkCnt = 195;
                        }
                        else
                        {
                            atkPtn = 12;
                            atkCnt = 224;
                        }
                    }

                    speed = 0;
                    return;

                }
                break;
        }//近くならパターン判定　終わり

        // Outside their pattern range the golem and the wizard skip the walk loop and just stand
        // facing the player.
        if (enemyNo == 14 | enemyNo == 15)
        {
            CheckDistance();
            AnimNow = 0;
            return;
        }

        //--------------------------------------------------
        if (boss)
        {
            // Bosses loop over 120 frames of actCnt: above 80 they stand and face the player, and
            // below that they walk at EnMove. While boundCnt runs they back off at 3 with the box
            // collider switched off.
            if (actCnt == 0)
            {
                actCnt = 120;
            }

            if (actCnt > 80)
            {
                CheckDistance();
                AnimNow = 0;
                speed = 0;
                tag = "EatkS";
                (GetComponent<BoxCollider>()).enabled = true;

                if (boundCnt > 0)
                {
                    if (isGround == false)
                    {
                        speed = -4;

                    }
                }

            }

            else
            {
                AnimNow = 1;
                if (boundCnt > 0)
                {
                    speed = -3;
                    tag = "Enemy";
                    (GetComponent<BoxCollider>()).enabled = false;
                }
                else
                {
                    (GetComponent<BoxCollider>()).enabled = true;
                    speed = EnMove;
                    tag = "EatkS";
                }
                return;
            }


        }
        else
        {
            // Non-bosses loop over 150 frames: above 120 (30 frames) they stand and re-aim, then
            // walk at EnMove for the remaining 120.
            if (actCnt == 0)
            {
                actCnt = 150;
            }

            if (actCnt == 120 || actCnt == 60)
            {
                // Enemy 4 also jumps with upward speed 6 on the single frames where actCnt is 120
                // and 60.
                if (enemyNo == 4)
                {
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, 6f, 0);
                }
            }

            if (actCnt > 120)
            {
                CheckDistance();
                AnimNow = 0;
                speed = 0;
                tag = "EnemyBody";
                (GetComponent<BoxCollider>()).enabled = true;

                if (boundCnt > 0)
                {
                    if (isGround == false)
                    {
                        speed = -4;
                    }
                }

            }//CheckDistance用であり、アニメ制御じゃない

            else
            {
                // Enemies 13 and 3 keep their current pose instead of switching to the walk
                // animation.
                if (enemyNo != 13 && enemyNo != 3)
                {
                    AnimNow = 1;
                }
                // While recoiling from player contact the enemy backs off at 3 with the Enemy tag
                // and no box collider. Once boundCnt ends, the collider comes back.
                if (boundCnt > 0)
                {
                    speed = -3;
                    tag = "Enemy";
                    (GetComponent<BoxCollider>()).enabled = false;
                }
                else
                {
                    (GetComponent<BoxCollider>()).enabled = true;
                    speed = EnMove;
                    tag = "EnemyBody";
                }
                return;
            }
        }

        // Reached only from the stand phase of either loop.
        CheckDistance();
        AnimNow = 0;

        //-------------------------------------------------

    } //EnemyActここまで

    /// <summary>
    /// Enemy x minus player x from the last distance check; a positive value means the player is to
    /// the left. near gates EnemyAct's patterns and the boss updates in Update.
    /// </summary>
    public float playerPosX;
    public bool near;


    /// <summary>
    /// Refreshes the player's position, turns toward it where the enemy type allows, and recomputes
    /// near.
    /// </summary>
    void CheckDistance()//近くに来ると移動する判定
    {
        playerX = miko.transform.position.x;//ミコのX座標
        playerY = miko.transform.position.y;//ミコのY座標

        // Normal enemies face the player; when both have the same x they face right.
        if (haikai == false && tank == false)
        {
            if (this.transform.position.x - playerX <= 0)
            {
                LR = 1;
                enemyAnim.skeleton.ScaleX = 1;
            }
            else
            {
                LR = -1;
                enemyAnim.skeleton.ScaleX = -1;
            }
        }

        // Patrol enemies turn toward the player only while stunned, so a hit swings them round.
        if (haikai == true)
        {
            if (dmgCnt > 0)
            {
                if (this.transform.position.x - playerX < 0)
                {
                    LR = 1;
                    enemyAnim.skeleton.ScaleX = 1;
                }
                else
                {
                    LR = -1;
                    enemyAnim.skeleton.ScaleX = -1;
                }
            }
        }


        //近くにきましたフラグ
        float checkDis = this.transform.position.x - playerX;
        playerPosX = checkDis;
        // bossDis keeps near true once a boss has been engaged. Otherwise bosses use a 10-unit
        // range and other enemies 15.
        if (bossDis == true)
        {
            near = true;
        }
        else if (boss == true)
        {
            if (checkDis > 10 || checkDis < -10)
            {
                near = false;
            }
            else
            {
                near = true;
            }
        }
        else
        {
            if (checkDis > 15 || checkDis < -15)
            {
                near = false;
            }
            else
            {
                near = true;
            }
        }
    }

    /// <summary>
    /// Start-time version: it always faces the player, even for patrol and tank types, and uses the
    /// 15-unit range for bosses too.
    /// </summary>
    void FirstCheckDistance()
    {
        playerX = miko.transform.position.x;//ミコのX座標
        playerY = miko.transform.position.y;//ミコのY座標

            if (this.transform.position.x - playerX < 0)
            {
                LR = 1;
                enemyAnim.skeleton.ScaleX = 1;
            }
            else
            {
                LR = -1;
                enemyAnim.skeleton.ScaleX = -1;
            }
        

        //近くにきましたフラグ
        float checkDis = this.transform.position.x - playerX;
        playerPosX = checkDis;
        if (checkDis > 15 || checkDis < -15)
            {
                near = false;
            }
            else
            {
                near = true;
            }
        }




    /// <summary>
    /// Maps AnimNow to a Spine clip on track 0. SetAnimation runs only when AnimNow differs from
    /// AnimChange, because calling it every frame would restart the clip. stand, walk, dash,
    /// damage, back, atkReady, kamae and backStep loop; the rest play once. Indices with no case
    /// leave the current clip alone.
    /// </summary>
    void AnimControl()//Animer状態の切り替え
    {
        switch (AnimNow)
        {
            case 0://ニュートラル状態
                if (AnimChange != AnimNow)
                { enemyAnim.state.SetAnimation(0, "stand", true); AnimChange = AnimNow; }
                break;
            case 1://移動
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "walk", true); AnimChange = AnimNow;
                }
                break;
            case 2://ダッシュ
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "dash", true); AnimChange = AnimNow;
                }
                break;

            case 3://ジャンプ
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "jump", false); AnimChange = AnimNow;
                }
                break;

            case 4://軽いダメージ
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage", true); AnimChange = AnimNow;
                }
                break;

            case 5://しんだ
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "dead", false); AnimChange = AnimNow;
                }
                break;

            case 6://ボスとかの攻撃１
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk01", false); AnimChange = AnimNow;
                }
                break;

            case 7://ボスとかの攻撃２

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk02", false); AnimChange = AnimNow;
                }
                break;

            case 8://中ダメージ

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage2", false); AnimChange = AnimNow;
                }
                break;

            case 9://大ダメージ

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage3", false); AnimChange = AnimNow;
                }
                break;

            case 10://吹き飛ぶ

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage4", false); AnimChange = AnimNow;
                }
                break;

            case 11://ガード

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "guard", false); AnimChange = AnimNow;
                }
                break;

            case 12://後ろ歩き

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "back", true); AnimChange = AnimNow;
                }
                break;

            case 13:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk03", false); AnimChange = AnimNow;
                }
                break;

            case 14:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atkReady", true); AnimChange = AnimNow;
                }
                break;

            case 15:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk04ready", false); AnimChange = AnimNow;
                }
                break;

            case 16:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk04", false); AnimChange = AnimNow;
                }
                break;


            case 17:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "kamae", true); AnimChange = AnimNow;
                }
                break;



            // Index 18 plays the same dash clip as index 2.
            case 18:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "dash", true); AnimChange = AnimNow;
                }
                break;

            case 19:

                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "backStep", true); AnimChange = AnimNow;
                }
                break;
        }
    }

    /// <summary>
    /// Turns the player's attack tags into damage; dying enemies ignore hits. Each hit sets a
    /// 5-frame mutekiCnt, and every branch needs mutekiCnt at 0. Damage is the tag's base value
    /// times mikoAtk, floored: atkS 10, atkM 15, atkH 30, atkU 15. For example, mikoAtk 1.25 on
    /// atkS gives 12.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (dethCnt > 0) { return; }

        // Super armor: damage, score and combo only, with no stun, knockback or attack reset, so
        // the current pattern keeps running.
        if (sAmrAll == true)
        {
            if (col.tag == "atkS" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfS();
                PlaySe(13);
                mutekiCnt = 5;
                hp = hp - Mathf.FloorToInt(10 * mikoAtk);
                _miko.GetScore(50);
                _stageManager.ComboUpdate();
            }
            if (col.tag == "atkM" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfS();
                PlaySe(13);
                mutekiCnt = 5;
                hp = hp - Mathf.FloorToInt(15 * mikoAtk);
                _miko.GetScore(100);
                _stageManager.ComboUpdate();
            }
            if (col.tag == "atkH" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfH();
                PlaySe(18);
                mutekiCnt = 5;
                hp = hp - Mathf.FloorToInt(30 * mikoAtk);
                _miko.GetScore(200);
                _stageManager.ComboUpdate();
            }
            if (col.tag == "atkU" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfH();
                PlaySe(18);
                mutekiCnt = 5;
                hp = hp - Mathf.FloorToInt(15 * mikoAtk);
                _miko.GetScore(150);
                _stageManager.ComboUpdate();
            }
        }
        else
        {

            // The guard holds only on the ground: an airborne enemy is hit normally even while
            // guardCnt runs.
            if (guardCnt == 0 || isGround == false)
            {

                // Each normal hit re-aims the enemy and sets stun (dmgCnt), knockback (kbCnt) and
                // the damage pose. An airborne enemy also gets a small upward bump, and the attack
                // pattern ends. Stun lengths are 18, 14, 20 and 60 frames for atkS, atkM, atkH and
                // atkU.
                if (col.tag == "atkS" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfS();
                    PlaySe(13);
                    kbCnt = 3;
                    AnimNow = 4;
                    mutekiCnt = 5;
                    dmgCnt = 18;
                    hp = hp - Mathf.FloorToInt(10 * mikoAtk);
                    _miko.GetScore(50);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2f, 0);
                    }
                    _stageManager.ComboUpdate();

                    AtkReset();
                }
                if (col.tag == "atkM" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfS();
                    PlaySe(13);
                    kbCnt = 3;
                    AnimNow = 8;
                    mutekiCnt = 5;
                    dmgCnt = 14;
                    hp = hp - Mathf.FloorToInt(15 * mikoAtk);
                    _miko.GetScore(100);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0);
                    }
                    _stageManager.ComboUpdate();
                    // Medium, heavy and atkU hits also ask the stage manager for a hit stop of 1,
                    // 2 and 1.
                    _stageManager.HitStop(1);

                    AtkReset();
                }
                if (col.tag == "atkH" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    kbCnt = 4;
                    AnimNow = 9;
                    mutekiCnt = 5;
                    dmgCnt = 20;
                    hp = hp - Mathf.FloorToInt(30 * mikoAtk);
                    _miko.GetScore(200);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0);
                    }
                    _stageManager.ComboUpdate();
                    _stageManager.HitStop(2);

                    AtkReset();
                }
                if (col.tag == "atkU" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    AnimNow = 10;
                    mutekiCnt = 5;
                    dmgCnt = 60;
                    hp = hp - Mathf.FloorToInt(15 * mikoAtk);
                    _miko.GetScore(150);
                    _stageManager.ComboUpdate();
                    _stageManager.HitStop(1);

                    // On the ground atkU only flags uki, and EnemyAct's stun branch performs the
                    // launch. In the air it bumps the enemy upward at once with a 6-frame
                    // knockback.
                    if (isGround == true)
                    {
                        uki = true;
                    }
                    if (isGround == false)
                    {
                        kbCnt = 6;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0);
                    }

                    AtkReset();
                }
            }
            else
            {
                // A guarded hit deals chip damage of 3, 5 or 5 times mikoAtk and refreshes the
                // guard to 20 frames (19 for atkU). It gives no score or combo and does not end
                // the attack pattern.
                if (col.tag == "atkS" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    kbCnt = 3;
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 20;
                    hp = hp - Mathf.FloorToInt(3 * mikoAtk);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2f, 0);
                    }
                }
                if (col.tag == "atkM" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    kbCnt = 3;
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 20;
                    hp = hp - Mathf.FloorToInt(5 * mikoAtk);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2f, 0);
                    }
                }
                // A heavy hit breaks the guard. It clears guardCnt and applies full damage and
                // hit-stun, ending any running attack as the other stunning hits do. It gives no
                // combo update.
                if (col.tag == "atkH" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    kbCnt = 4;
                    AnimNow = 9;
                    mutekiCnt = 5;
                    dmgCnt = 20;
                    guardCnt = 0;
                    hp = hp - Mathf.FloorToInt(30 * mikoAtk);
                    _miko.GetScore(200);
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0);
                    }

                    AtkReset();
                }
                if (col.tag == "atkU" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 19;
                    hp = hp - Mathf.FloorToInt(5 * mikoAtk);
                    if (isGround == false)
                    {
                        kbCnt = 6;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0);
                    }
                }
            }

        }

        // atk35p is checked apart from the tags above, so it lands through guard and through super
        // armor. Super armor only skips the stun, guard-break and knockback part.
        if (col.tag == "atk35p" && mutekiCnt == 0)
        {
            CheckDistance();
            hitPos = col.ClosestPointOnBounds(transform.position);
            hitPos.y = hitPos.y + 0.4f;
            hitPos.z = hitPos.z - 1;
            HitEfH();
            PlaySe(18);

            if (sAmrAll == false)
            {
                kbCnt = 8;
                AnimNow = 9;
                mutekiCnt = 5;
                dmgCnt = 20;
                guardCnt = 0;
                AtkReset();
            }
            // 10 × mikoAtk either way, e.g. 15 at mikoAtk 1.5.
            hp = hp - Mathf.FloorToInt(10 * mikoAtk);
            _miko.GetScore(200);
            if (isGround == false)
            {
                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3f, 0);
            }
            _stageManager.ComboUpdate();
        }
    }

    /// <summary>
    /// Runs for each overlapping collider on every physics step. It handles player contact, turns
    /// at rev markers and turns on touching other enemies.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (dethCnt > 0) { return; }

        //衝突判定用
        if (other.tag == "Player")
        {
            if (mutekiCnt == 0)
            {
                // A non-boss touching the player recoils for 4 frames, faces the player, blocks
                // patrol turns for 8 frames and restarts its walk cycle.
                if (boss == false)
                {
                    boundCnt = 4;
                    CheckDistance();
                    haikaiCnt = 8;
                    actCnt = 0;
                }
                else
                {
                    // Bosses 11 and 14 instead push the player 0.05 toward negative x on every
                    // contact step.
                    if (enemyNo == 11)//ミコが触れたら吹き飛ばす判定
                    {
                        _miko.transform.position += new Vector3(-0.05f, 0, 0);
                    }
                    else if (enemyNo == 14)//ミコが触れたら吹き飛ばす判定
                    {
                        _miko.transform.position += new Vector3(-0.05f, 0, 0);
                    }
                }
            }
        }

        // Non-patrol walkers turn back at "rev" markers only while walking. The 16-frame haikaiCnt
        // stops them from turning again while still inside the marker.
        if (other.tag == "rev" && haikai == false && haikaiCnt == 0 && dmgCnt == 0)
        {
            if (enemyNo != 11)//キックは跳ね返りは除外
            {
                if (AnimNow == 1)//歩行の場合のみ
                {

                    haikaiCnt = 16;
                    if (LR == 1)
                    {
                        LR = -1;
                        enemyAnim.skeleton.ScaleX = -1;
                    }
                    else
                    {
                        LR = 1;
                        enemyAnim.skeleton.ScaleX = 1;
                    }

                }
            }
        }

        // Patrol enemies turn at markers in any pose except stun, with a 30-frame lockout; enemy
        // 11 is left out.
        if (other.tag == "rev" && haikai == true && haikaiCnt == 0 && dmgCnt == 0)
        {
            if (enemyNo != 11)//キックは跳ね返りは除外
            {
                haikaiCnt = 30;
                if (LR == 1)
                {
                    LR = -1;
                    enemyAnim.skeleton.ScaleX = -1;
                }
                else
                {
                    LR = 1;
                    enemyAnim.skeleton.ScaleX = 1;
                }
            }
        }

        // Patrol enemies also turn on touching another enemy's body or hitbox tags. The 16-frame
        // lockout keeps a lasting overlap from flipping them on every step.
        if (other.tag == "EnemyBody" || other.tag == "Enemy" || other.tag == "EatkS" || other.tag == "EatkM")
        {
            if (haikai == true)
            {
                if (haikaiCnt == 0 && dmgCnt == 0)
                {
                    haikaiCnt = 16;
                    if (LR == 1)
                    {
                        LR = -1;
                        enemyAnim.skeleton.ScaleX = -1;
                    }
                    else
                    {
                        LR = 1;
                        enemyAnim.skeleton.ScaleX = 1;
                    }
                }
            }
        }

    }

    //通常の判定

    void EatkS(float x, float y)
    {
        // The hitbox helpers spawn at an offset from the enemy. Callers pass LR × distance as x so
        // the box lands on the side the enemy faces.
        Instantiate(eAtkS, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void EatkM(float x, float y)
    {
        Instantiate(eAtkM, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void EatkH(float x, float y)
    {
        Instantiate(eAtkH, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    //ボスの判定
    void EatkSboss(float x, float y)
    {
        // Boss hitbox variants, called only from the golem pattern.
        Instantiate(eAtkSboss, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void EatkMboss(float x, float y)
    {
        Instantiate(eAtkMboss, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void EatkHboss(float x, float y)
    {
        Instantiate(eAtkHboss, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }




    /// <summary>
    /// Death effect plus the normal single drop; enemy 13 also releases a random mob.
    /// </summary>
    void DeadEf(float x, float y)
    {
        Instantiate(efDead, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
        ItemDrop();
        if (enemyNo == 13)
        {
            RndEnemy();
        }
    }
    /// <summary>
    /// Spark and background effect at hitPos, which the trigger code sets before calling.
    /// </summary>
    void HitEfS()
    {
        Instantiate(hitEfS, hitPos, Quaternion.identity);
        Instantiate(hitBgEfS, hitPos, Quaternion.identity);
    }

    void HitEfH()
    {
        Instantiate(hitEfH, hitPos, Quaternion.identity);
        Instantiate(hitBgEfH, hitPos, Quaternion.identity);
    }

    /// <summary>
    /// Guard spark at hitPos, used by the guarded branches instead of the hit effects.
    /// </summary>
    void GuardEf()
    {
        Instantiate(guardEf, hitPos, Quaternion.identity);
    }

    /// <summary>
    /// Charge effect centered on the enemy, placed 0.2 lower in z than the enemy.
    /// </summary>
    void EnSkillEf(float x, float y)
    {
        Instantiate(enSkill, transform.position + new Vector3(x, y, transform.position.z - 0.2f), Quaternion.identity);
    }

    void EnSkillEfBoss(float x, float y)
    {
        Instantiate(enSkillBoss, transform.position + new Vector3(x, y, transform.position.z - 0.2f), Quaternion.identity);
    }


    /// <summary>
    /// Spawns one beam and hands it the facing and two fixed values through Beam.GetLR.
    /// </summary>
    void UsaBeam(float x, float y)
    {
        GameObject shotEx = Instantiate(shotBeam, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        shotEx.GetComponent<Beam>().GetLR(LR, 20f, 0);
    }

    /// <summary>
    /// Smoke and a red shot at the same spot; the shot gets no direction from here.
    /// </summary>
    void UsaRedShot(float x, float y)
    {
        Instantiate(bazSmoke, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        Instantiate(shotRed, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
    }

    /// <summary>
    /// Spawns a blue shot and passes it 8 × LR and a random value from -0.5 to 4 through
    /// ShotBara.GetDir.
    /// </summary>
    void UsaBara(float x, float y)
    {
        usabara = UnityEngine.Random.Range(-0.5f, 4);
        GameObject shotBlueEx = Instantiate(shotBlue, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
        shotBlueEx.GetComponent<ShotBara>().GetDir(8f * LR, usabara);
    }

    /// <summary>
    /// Charge shot that receives the facing through GetLRtame.
    /// </summary>
    void Tame01(float x, float y)
    {
        GameObject tameEx = Instantiate(tame01, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        tameEx.GetComponent<Shot>().GetLRtame(LR);
    }

    /// <summary>
    /// Big smoke, then a shot aimed with LR, both at the same offset.
    /// </summary>
    void Shot01(float x, float y)
    {

        Instantiate(bazSmokeBig, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);

        GameObject tamaEx = Instantiate(tama01, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        tamaEx.GetComponent<Shot>().GetLR(LR);
    }

    /// <summary>
    /// Small smoke, then the bomb shot aimed with LR.
    /// </summary>
    void Shot02(float x, float y)
    {
        Instantiate(bazSmoke, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        GameObject tamaEx = Instantiate(tama02, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        tamaEx.GetComponent<Shot>().GetLR(LR);
    }

    /// <summary>
    /// Smoke and a tama03 shot; no facing is passed to the shot.
    /// </summary>
    void Shot03(float x, float y)
    {
        Instantiate(bazSmoke, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        Instantiate(tama03, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
    }

    /// <summary>
    /// Golem effects receive the facing and a per-move number through Effect.GetLR: 40 for the jab,
    /// 30 for the straight, 0 for the kick and hammer.
    /// </summary>
    void GolemEf01(float x, float y)
    {
        GameObject efEx = Instantiate(golemEf01, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        efEx.GetComponent<Effect>().GetLR(LR, 40);

    }

    void GolemEf02(float x, float y)
    {
        GameObject efEx = Instantiate(golemEf02, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        efEx.GetComponent<Effect>().GetLR(LR, 30);

    }

    void GolemEf03(float x, float y)
    {
        GameObject efEx = Instantiate(golemEf03, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        efEx.GetComponent<Effect>().GetLR(LR, 0);

    }

    void GolemEf04(float x, float y)
    {
        GameObject efEx = Instantiate(golemEf04, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
        efEx.GetComponent<Effect>().GetLR(LR, 0);

    }

    void WarpEf(float x, float y)
    {
        Instantiate(warpEf, transform.position + new Vector3(x, y, transform.position.z - 0.1f), Quaternion.identity);
    }


    void TankDeadEf()
    {
        Instantiate(tankDead, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }





    /// <summary>
    /// Boss explosion plus BossDrop; only the boss branch of the general death code calls it.
    /// </summary>
    void BossDeadEf()
    {
        Instantiate(bossDeadEf, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
        BossDrop();
    }




    /// <summary>
    /// Roll 1 to 99: 1 to 32 spawns mob01, 33 to 65 mob02 and 66 to 99 mob03, one unit above the
    /// enemy.
    /// </summary>
    void RndEnemy()
    {
        int mobRnd = UnityEngine.Random.Range(1, 100);
        if (mobRnd < 33)
        {
            Instantiate(mob01, transform.position + new Vector3(0, 1, transform.position.z), Quaternion.identity);
        }
        else if (mobRnd < 66)
        {
            Instantiate(mob02, transform.position + new Vector3(0, 1, transform.position.z), Quaternion.identity);
        }
        else
        {
            Instantiate(mob03, transform.position + new Vector3(0, 1, transform.position.z), Quaternion.identity);
        }
    }






    /// <summary>
    /// The roll is 1 to 99 plus one fifth of the stage's hit count, floored, plus 10 per rank above
    /// 1, and higher totals give better drops. For example, a roll of 40 with 25 hits at rank 2
    /// gives 40 + 5 + 10 = 55, which drops the 500 item.
    /// </summary>
    void ItemDrop()
    {
        int itemRnd = UnityEngine.Random.Range(1, 100);
        int itemBoost = _stageManager.hit;
        itemBoost = Mathf.FloorToInt(itemBoost * 0.2f);
        itemRnd = itemRnd + itemBoost + ((rank - 1) * 10);
        if (itemRnd < 30)
        {
            DropSC100(0, 1f);
        }
        else if (itemRnd < 55)
        {
            DropSC200(0, 1f);
        }
        else if (itemRnd < 75)
        {
            DropSC500(0, 1f);
        }
        else if (itemRnd < 95)
        {
            DropSC1000(0, 1f);
        }
        else
        {
            DropPotato(0, 1f);
        }
    }

    /// <summary>
    /// Filled in Start only for bosses; it stays at its field value for other enemies.
    /// </summary>
    public int st;//最終ドロップ項目UP計算用

    /// <summary>
    /// Drops st × 2 + 2 + 4 × (rank − 1) items, one roll each. Stage 2 at rank 1 gives 6, and stage
    /// 2 at rank 3 gives 6 + 8 = 14.
    /// </summary>
    void BossDrop()
    {
        //ベースドロップ量　ステージ＊２＋２＋ランク２＝ステ１なら　２＊２＋２＋0＝６＋ランク分

        for (int i = 1; i <= (st * 2 + 2 + ((rank - 1) * 2 + (rank - 1) + (rank - 1))); i++)
        {
            int itemRnd = UnityEngine.Random.Range(1, 100);
            int itemBoost = _stageManager.hit;
            itemBoost = Mathf.FloorToInt(itemBoost * 0.2f);
            itemRnd = itemRnd + itemBoost + ((rank - 1) * 10);
            // Same roll as ItemDrop, but the bands sit higher. A total of 80 or more, however high
            // combo and rank push it, drops the 10000 item.
            if (itemRnd < 50)
            {
                // Each drop lands from -2 to 2 in x and 1 to 2 above the enemy, so a large drop
                // scatters.
                float ikRand = UnityEngine.Random.Range(-2f, 2f);
                float ikRand2 = UnityEngine.Random.Range(1f, 2f);
                DropSC3000(ikRand, ikRand2);
            }
            else if (itemRnd < 80)
            {
                float ikRand = UnityEngine.Random.Range(-2f, 2f);
                float ikRand2 = UnityEngine.Random.Range(1f, 2f);
                DropSC5000(ikRand, ikRand2);
            }
            else
            {
                float ikRand = UnityEngine.Random.Range(-2f, 2f);
                float ikRand2 = UnityEngine.Random.Range(1f, 2f);
                DropSC10000(ikRand, ikRand2);
            }
        }//ここまでループ
    }


    /// <summary>
    /// The drop helpers spawn their pickup at the given offset from the enemy.
    /// </summary>
    void DropSC100(float x, float y)
    {
        Instantiate(dropSC100, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC200(float x, float y)
    {
        Instantiate(dropSC200, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC500(float x, float y)
    {
        Instantiate(dropSC500, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC1000(float x, float y)
    {
        Instantiate(dropSC1000, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC3000(float x, float y)
    {
        Instantiate(dropSC3000, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC5000(float x, float y)
    {
        Instantiate(dropSC5000, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropSC10000(float x, float y)
    {
        Instantiate(dropSC10000, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void DropPotato(float x, float y)
    {
        Instantiate(dropPotato, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }


    /// <summary>
    /// Plays sound index x through the SoundManager component on the cached object.
    /// </summary>
    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }
}
