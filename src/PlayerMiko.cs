/*
 * Drives a player character in Unity: it reads Input System button callbacks and legacy axes,
 * turns them into walking, jumping, guarding, a ground and air attack chain and mp-costing skills,
 * and plays matching Spine animations. Each Update copies pause and event flags from a
 * StageManager found by name. When play is live, Update then runs KeyInput, ActMove, AtkFrame,
 * IsGround, AnimControl and DecCnt in that order and hands the stats to
 * StageManager.GetPlayerData. Most timing uses integer counters of remaining Update frames that
 * DecCnt lowers by one per frame. Trigger callbacks apply enemy hits, guard results, hazards, sand
 * slowdown, shop and goal entry, and FixedUpdate adds extra gravity through the Rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Spine.Unity;


public class PlayerMiko : MonoBehaviour
{
    /// <summary>
    /// Held state of each Input System binding, written by the On* callbacks: true while the action
    /// is in its performed phase and false after any other phase.
    /// </summary>
    public bool dUp;
    public bool dDown;
    public bool dLeft;
    public bool dRight;
    public bool aBtn;
    public bool bBtn;
    public bool xBtn;
    public bool yBtn;
    public bool LB;
    public bool RB;
    public bool ST;
    public int upCnt;
    public int downCnt;
    public int leftCnt;
    public int rightCnt;
    /// <summary>
    /// aCnt, bCnt, xCnt, yCnt and STCnt count the consecutive Update frames their button has been
    /// held, via BtnAction; a value of 1 marks the press frame, which is how KeyInput tells a fresh
    /// press from a held one.
    /// </summary>
    public int aCnt;
    public int bCnt;
    public int xCnt;
    public int yCnt;
    public int LBCnt;
    public int RBCnt;
    public int STCnt;
    public int fstCnt;

    /// <summary>
    /// Copies of StageManager flags, refreshed near the top of every Update; any of them, or
    /// EndingTalk or staffRoll, suspends normal control.
    /// </summary>
    public bool pause;
    public int timeStop;
    public bool talkEvent;
    public bool shopMove;

    /// <summary>
    /// Legacy joystick KeyCodes, rewritten in Start from PsCon; with PsCon true, A, B and C map to
    /// joystick buttons 1, 2 and 0 instead of 0, 1 and 2.
    /// </summary>
    public KeyCode buttonA = KeyCode.JoystickButton0;
    public KeyCode buttonB = KeyCode.JoystickButton1;
    public KeyCode buttonC = KeyCode.JoystickButton2;
    public KeyCode buttonD = KeyCode.JoystickButton3;
    public KeyCode buttonE = KeyCode.JoystickButton4;
    public KeyCode buttonF = KeyCode.JoystickButton5;



    private Rigidbody rb;
    public LayerMask groundLayer;
    /// <summary>
    /// Horizontal speed magnitude. ActMove multiplies it by xInput during free movement, or by LR
    /// during attacks, stagger and knockback, so a negative value such as the -4 from Damage moves
    /// the player against LR.
    /// </summary>
    public float speed;
    /// <summary>
    /// Velocity multiplier used in ActMove: 1 normally and 0.6 while touching a trigger tagged
    /// sand.
    /// </summary>
    public float sandIn;

    /// <summary>
    /// Result of the ground ray, then overridden by IsGround (forced false while jumpCnt runs and
    /// early in skill 13) and forced true at the end of Update while AnimNow is 11.
    /// </summary>
    public bool isGround;

    private SkeletonAnimation mikoAnim;
    private Spine.AnimationState mikoState;
    /// <summary>
    /// AnimNow is the requested animation code and AnimChange the code last sent to Spine;
    /// AnimControl calls SetAnimation only when they differ.
    /// </summary>
    public int AnimChange;
    public int AnimNow;

    /// <summary>
    /// Facing as +1 or -1. It drives skeleton ScaleX through RevMotion, the side on which hitboxes
    /// spawn, and the direction of locked and knockback movement.
    /// </summary>
    public float LR;
    /// <summary>
    /// xInput is the horizontal input after the d-pad override, snapped to +1 or -1 only on the
    /// ground; yInput is the vertical axis with the same override and is never snapped.
    /// </summary>
    public float xInput;
    public float yInput;
    public float xInput2;
    public float yInput2;
    public float xInput3;

    /// <summary>
    /// Chooses the KeyCode layout in Start. GetSaveData can also set it, but the mapping is
    /// computed only once, in Start.
    /// </summary>
    public bool PsCon;

    public float xMove;
    public float yMove;
    public bool selBtn;

    public int rendaCnt;


    /// <summary>
    /// jump stays true from takeoff, or from leaving the ground, until IsGround sees ground with
    /// jumpCnt at 0. jumpCnt counts the frames right after a jump during which ground is ignored,
    /// so the ray still touching the floor at takeoff does not cancel the jump.
    /// </summary>
    public bool dash;
    public bool jump;
    public int jumpCnt;
    public bool chakuchi;
    /// <summary>
    /// chaCnt counts grounded frames up to 20 and is zeroed in the air. The landing sound can play
    /// only when it is 0, and chaHashi is a 4-frame cooldown after that sound.
    /// </summary>
    public int chaCnt;
    public int chaHashi;
    public bool jAtk;

    /// <summary>
    /// These stats go by ref to StageManager.GetPlayerData every frame, and GetSaveData can
    /// overwrite them all at once.
    /// </summary>
    public int hp;
    public int mhp;
    public int mp;
    public int mmp;
    /// <summary>
    /// Attack stat. Equip maps it to a weapon attachment, from hummer04 at 1.4 and above down to
    /// hummer00 at 1.0 or below.
    /// </summary>
    public float atk;
    public int score;
    public int zanki;
    public int supachi;

    /// <summary>
    /// Current action: 0 is none, 1 to 3 the ground chain, 4 and 5 the air chain, and 10 to 13 the
    /// four skills. AtkAction starts a level and AtkFrame runs its per-frame timeline.
    /// </summary>
    public int atkLevel;
    /// <summary>
    /// atkCnt and skillCnt count down the frames left in a normal attack or a skill. AtkFrame ties
    /// hit spawns and speed changes to particular values of them.
    /// </summary>
    public int atkCnt;
    public bool senkou;
    /// <summary>
    /// senCnt is the follow-up window that AtkFrame opens at a hit frame. An X press inside it sets
    /// senkou, which starts the next chain level once atkCnt is low enough.
    /// </summary>
    public int senCnt;
    /// <summary>
    /// skillOK is cleared when any attack or skill starts, and set again at an attack's hit frame
    /// or by AtkReset. Every Y skill requires it.
    /// </summary>
    public bool skillOK;
    public int skillCnt;
    /// <summary>
    /// While mutekiCnt is above 0, the enemy-attack branches of OnTriggerStay skip their effects,
    /// so an overlapping hitbox lands once per window instead of every physics step.
    /// </summary>
    public int mutekiCnt;
    public int itemMuteki;
    /// <summary>
    /// dmgCnt is the stagger time after a hit and kbCnt the knockback time. While either is
    /// positive, KeyInput calls Damage and AtkReset instead of reading movement or attacks, unless
    /// the guard or up+Y branch is taken first.
    /// </summary>
    public int dmgCnt;
    public int kbCnt;
    public bool guard;
    public int guardCnt;
    public bool renga;
    /// <summary>
    /// Counts up by 1 per frame while guard is held, up to 10, and down by 1 otherwise. A hit that
    /// arrives while it is below 4 counts as a just guard.
    /// </summary>
    public int justGuard;
    public int guardPow;
    /// <summary>
    /// Cooldown after touching a sokushi trigger. While it is positive, the fire animation code 21
    /// replaces idle, walk and fall animations.
    /// </summary>
    public int fireCnt;
    public bool hanten;
    public int hantenCnt;

    /// <summary>
    /// Prefabs that GetResources loads in Start and that the small effect helpers below spawn.
    /// </summary>
    GameObject PatkS;
    GameObject PatkM;
    GameObject PatkH;
    GameObject PatkU;
    GameObject HitEfS;
    GameObject HitEfE;
    GameObject Skill;
    GameObject guardEf;
    GameObject fire;

    GameObject SlaAtk01;
    GameObject SlaAtk02;
    GameObject SlaAtk03;
    GameObject SlaAtkH;
    GameObject SlaAtkU;

    GameObject SlaJAtk01;
    GameObject SlaJAtk02;
    GameObject SlaJAtkS;


    GameObject SaEffect;
    GameObject KaihukuEf;
    GameObject KaihukuEfS;
    GameObject KaneEf;
    GameObject  justEf;
    GameObject mikoP;
    GameObject burst;

    GameObject hitEfS;
    /// <summary>
    /// Contact point of the latest hit, taken from the collider bounds and then moved 0.4 up and 1
    /// lower on z. Hit and guard effects spawn here, and GuardRev turns toward it.
    /// </summary>
    public Vector3 hitPos;
    GameObject soundManager;
    GameObject stageManager;
    public StageManager _stageManager;
    /// <summary>
    /// Filled by Dbg with the current Rigidbody velocity.
    /// </summary>
    public Vector3 graZ;

    /// <summary>
    /// Number of frames spent with hp below 1. The death step in DeadCheck runs only when this
    /// first reaches 1, and any positive value halts control in Update.
    /// </summary>
    public int deadCnt;
    /// <summary>
    /// Scale of the extra gravity that FixedUpdate applies.
    /// </summary>
    public float Multiplier = 1.0f;
    /// <summary>
    /// Length of the downward ray cast by GroundCheck.
    /// </summary>
    private float distance = 1.0f;

    public bool EndingTalk;
    public bool staffRoll;

    /// <summary>
    /// Held at 15 while a skill runs and counted down afterwards; mp regeneration in DecCnt waits
    /// for it to reach 0.
    /// </summary>
    public int noSkill;

    /// <summary>
    /// Scales incoming damage: each hit adds (rank - 1) times a per-tag step to its base damage.
    /// </summary>
    public int rank;

    /// <summary>
    /// Momentum built up by holding LB while moving. DecCnt decays it and clamps it to 0..2, and it
    /// becomes the forward speed of the first ground attack.
    /// </summary>
    public float kansei;

    /// <summary>
    /// Name of the last EnemyBody object the player entered.
    /// </summary>
    public string objName;

    /// <summary>
    /// Loads every effect prefab from its Resources path; a path that resolves to nothing leaves
    /// its field null.
    /// </summary>
    void GetResources()
    {
        PatkS = (GameObject)Resources.Load("Prefabs/Effects/AtkS");
        PatkM = (GameObject)Resources.Load("Prefabs/Effects/AtkM");
        PatkH = (GameObject)Resources.Load("Prefabs/Effects/AtkH");
        PatkU = (GameObject)Resources.Load("Prefabs/Effects/AtkU");
        Skill = (GameObject)Resources.Load("Prefabs/Effects/Skill");
        HitEfE = (GameObject)Resources.Load("Prefabs/Effects/HitE");
        guardEf = (GameObject)Resources.Load("Prefabs/Effects/efGurad");
        fire = (GameObject)Resources.Load("Prefabs/Effects/fire");
        SlaAtk01 = (GameObject)Resources.Load("Prefabs/Effects/SlashAtk01");
        SlaAtk02 = (GameObject)Resources.Load("Prefabs/Effects/SlashAtk02");
        SlaAtk03 = (GameObject)Resources.Load("Prefabs/Effects/SlashAtk03");
        SlaAtkU = (GameObject)Resources.Load("Prefabs/Effects/SlashAtkU");
        SlaAtkH = (GameObject)Resources.Load("Prefabs/Effects/SlashAtkH");
        SlaJAtk01 = (GameObject)Resources.Load("Prefabs/Effects/SlashJAtk01");
        SlaJAtk02 = (GameObject)Resources.Load("Prefabs/Effects/SlashJAtk02");
        SlaJAtkS = (GameObject)Resources.Load("Prefabs/Effects/SlashJAtkS");
        SaEffect = (GameObject)Resources.Load("Prefabs/Effects/EffectSA");
        KaihukuEf = (GameObject)Resources.Load("Prefabs/Effects/Kaihuku");
        KaihukuEfS = (GameObject)Resources.Load("Prefabs/Effects/KaihukuS");
        KaneEf = (GameObject)Resources.Load("Prefabs/Effects/Kane");
        justEf = (GameObject)Resources.Load("Prefabs/Effects/justGuardEf");
        mikoP = (GameObject)Resources.Load("Prefabs/Effects/35P");
        burst = (GameObject)Resources.Load("Prefabs/Effects/Burst");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Prefabs must be loaded before anything spawns them. Both managers are found by object
        // name once, here; Update and PlaySe rely on these references.
        GetResources();
        soundManager = GameObject.Find("SoundManager");
        stageManager = GameObject.Find("StageManager");
        // Remaps the legacy joystick KeyCodes for the PsCon layout; the two branches differ only
        // in the first three assignments.
        if(PsCon == false)
        {
            buttonA = KeyCode.JoystickButton0;
            buttonB = KeyCode.JoystickButton1;
            buttonC = KeyCode.JoystickButton2;
            buttonD = KeyCode.JoystickButton3;
            buttonE = KeyCode.JoystickButton4;
            buttonF = KeyCode.JoystickButton5;
        }
        else if (PsCon == true)
        {
            buttonA = KeyCode.JoystickButton1;
            buttonB = KeyCode.JoystickButton2;
            buttonC = KeyCode.JoystickButton0;
            buttonD = KeyCode.JoystickButton3;
            buttonE = KeyCode.JoystickButton4;
            buttonF = KeyCode.JoystickButton5;
        }
        mikoAnim = GetComponent<SkeletonAnimation>();
        // Advancing the animation state by zero time and applying it poses the skeleton at once,
        // before the first Update.
        mikoAnim.AnimationState.Update(0);
        mikoAnim.AnimationState.Apply(mikoAnim.Skeleton);
        rb = GetComponent<Rigidbody>();
        // The player starts standing still, facing right, with skills allowed.
        speed = 0;
        LR = 1;
        skillOK = true;
        // A stored hp of 0 or less is refilled to mhp, so the player never starts at or below the
        // death threshold that DeadCheck tests.
        if (hp < 1)
        {
            hp = mhp;
        }
        sandIn = 1;
    }

    private void FixedUpdate()
    {
        // Extra gravity is added only while play is live; during pause, time stop or talk the
        // force is skipped.
        if (pause == true || timeStop > 0 || talkEvent == true)
        {
            return;
        }
        else
        {
            // ForceMode.Acceleration ignores mass, so each physics step adds (Multiplier +
            // 0.00001) times Physics.gravity as acceleration; with Multiplier 1 that is about
            // Physics.gravity itself.
            rb.AddForce(((Multiplier + 0.00001f) * Physics.gravity), ForceMode.Acceleration);
        }
      
    }

    // Update is called once per frame
    void Update()
    {
        // The StageManager component is fetched from the stored object every frame, before any
        // method below reads _stageManager.
        _stageManager = stageManager.GetComponent<StageManager>();
        // Button counters advance before the halt check. They keep counting while a button is held
        // through a pause, so that press does not read as a new press (count 1) afterwards.
        BtnAction();
        //アイテム装備コード

        Equip();
        // The halt flags are pulled from StageManager every frame; this class only reads them
        // here.
        pause = _stageManager.pause;
        timeStop = _stageManager.timeStop;
        talkEvent = _stageManager.talkEvent;
        EndingTalk = _stageManager.EndingTalk;
        staffRoll = _stageManager.staffRoll;
        shopMove = _stageManager.shopMove;

        // While any halt flag is set, stats are still synced and ground is still checked, but
        // input, attacks and counters are frozen.
        if (pause == true || timeStop > 0 || talkEvent == true || shopMove == true || EndingTalk == true || staffRoll == true)
        {
            SendPlayerData();
            IsGround();

            if (isGround == true)
            {
                // During talks, the ending and the staff roll, a grounded player is held still in
                // the idle animation. In pause, time stop or shop movement, the current pose is
                // left as it is.
                if (talkEvent == true || EndingTalk == true ||  staffRoll == true)
                {
                    AnimNow = 0;
                    speed = 0;
                    rb.linearVelocity = new Vector3(0, rb.linearVelocity.y, 0);
                    AnimControl();
                }
            }
            
            return;
        }

        // DeadCheck runs before input, so the frame on which hp drops below 1 never reaches
        // KeyInput.
        DeadCheck();

        // Once dead, horizontal motion is cancelled every frame while gravity keeps acting, and
        // the growing deadCnt is reported to StageManager.
        if (deadCnt > 0)
        {
            rb.linearVelocity = new Vector3(0, rb.linearVelocity.y, 0);
            _stageManager.deadCnt = deadCnt;
            return;
        }

        // Order matters here. KeyInput sets speed, AnimNow and attack starts. ActMove turns speed
        // into velocity. AtkFrame then adjusts speed for the current attack frame, and ActMove
        // applies that speed on the next frame. IsGround runs after all of these, so KeyInput and
        // AtkFrame see the previous frame's ground result.
        KeyInput();
        ActMove();
        AtkFrame();
        IsGround();
        AnimControl();
        // DecCnt comes after the logic, so each counter is seen once at its full value; for
        // example, atkCnt is 14 on the frame atk01 starts.
        DecCnt();
        SendPlayerData();
        // AnimNow 11 is the grounded skill's animation. Treating the player as grounded during it
        // overrides the ray result for the next frame's checks.
        if(AnimNow == 11)
        {
            isGround = true;
        }
        
    }

    /// <summary>
    /// Chooses the weapon attachment from atk every frame: hummer04 at 1.4 or more, hummer03 above
    /// 1.2, hummer02 above 1.1, hummer01 above 1.0, and hummer00 otherwise. For example, atk 1.15
    /// and atk exactly 1.2 both select hummer02.
    /// </summary>
    void Equip()
    {
        if (atk >= 1.4f)
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "hummer04");
        }
        else if (atk > 1.2f && atk < 1.4f)
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "hummer03");
        }
        else if (atk > 1.1f && atk <= 1.2f)
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "hummer02");
        }
        else if (atk > 1.0f && atk <= 1.1f)
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "hummer01");
        }
        else
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "hummer00");
        }

        // When the player is not attacking, using a skill or guarding, the slot switches to null3
        // right away, so the chosen weapon shows only during those actions.
        if (atkCnt == 0 && skillCnt == 0 && guard == false)
        {
            GetComponent<SkeletonRenderer>().skeleton.SetAttachment("weaponAll", "null3");
        }

    }

    /// <summary>
    /// Counts frames with hp below 1 and runs the one-time death step on the first of them.
    /// </summary>
    void DeadCheck()
    {
        if (hp < 1)
        {
            deadCnt++;
        }

        // deadCnt equals 1 only on the first dying frame, so the tag change, zanki decrement, down
        // animation and stat push happen once, even though this runs every frame.
        if(deadCnt == 1)
        {
            tag = "dead";
            zanki--;
            AnimNow = 6;
            AnimControl();
            rb.linearVelocity = new Vector3(0, rb.linearVelocity.y, 0);
            SendPlayerData();
        }
    }

    /// <summary>
    /// Copies the current Rigidbody velocity into the public graZ field.
    /// </summary>
    void Dbg()
    {
        graZ = new Vector3(rb.linearVelocity.x,rb.linearVelocity.y,rb.linearVelocity.z);
    }

    /// <summary>
    /// The stats are passed by ref, so StageManager.GetPlayerData can read them and can also write
    /// new values straight into these fields.
    /// </summary>
    void SendPlayerData()
    {
        _stageManager.GetPlayerData(ref hp, ref mhp, ref atk, ref score, ref mp, ref mmp,ref zanki,ref supachi);
    }

    /// <summary>
    /// Overwrites the stats, controller layout and rank with the caller's values; the ref
    /// parameters are only read here.
    /// </summary>
    public void GetSaveData(ref int _hp,ref int _mhp, ref float _atk, ref int _score, ref int _mp, ref int _mmp, ref int _zanki, ref bool _psCon, ref int _supachi,ref int _rank)
    {
        hp = _hp;
        mhp = _mhp;
        atk = _atk;
        score = _score;
        mp = _mp;
        mmp = _mmp;
        zanki = _zanki;
        PsCon = _psCon;
        supachi = _supachi;
        rank = _rank;

    }


    /// <summary>
    /// Lowers every frame-based timer by one and applies the per-frame rules that depend on them:
    /// momentum decay, facing after a hit, the invulnerable layer, the combo reset, mp regeneration
    /// and hp clamping.
    /// </summary>
    void DecCnt()
    {

       

        // kansei drops by 0.3 per frame while LB is released (0.2 here plus 0.1 below) and by 0.1
        // while LB is held. KeyInput adds 0.2 while LB and a direction are held, so dashing nets
        // +0.1 per frame, about 20 frames from 0 to the cap.
        if(kansei > 0 && dash == false)
        {
            kansei -= 0.2f;
        }

        if (kansei > 0)
        {
            kansei -= 0.1f;
        }

        if(kansei < 0)
        {
            kansei = 0;
        }

        // Values above 1.9 snap to 2, which keeps the range at 0 to 2; for example, 1.95 becomes
        // 2.
        if(kansei > 1.9f)
        {
            kansei = 2;
        }

        if (itemMuteki > 0)
        {
            itemMuteki--;
        }

        if(jumpCnt > 0)
        {
            jumpCnt--;
        }

        if(atkCnt > 0)
        {
            atkCnt--;
        }

        if (senCnt > 0)
        {
            senCnt--;
        }

        // noSkill is pinned at 15 while a skill runs. It is lowered in the same call, so it is 14
        // on the frame the skill ends and reaches 0 after 14 more frames.
        if (skillCnt > 0)
        {
            skillCnt--;
            noSkill = 15;
        }

        if(noSkill > 0)
        {
            noSkill--;
        }

        if (dmgCnt > 0)
        {
            dmgCnt--;
        }

        if(guardCnt > 0)
        {
            guardCnt--;
        }

        if (kbCnt > 0)
        {
            kbCnt--;
        }

        if(chaHashi > 0)
        {
            chaHashi--;
        }

        if(fireCnt > 0)
        {
            fireCnt--;
        }

        // On the last stagger frame, xInput is set to LR and the skeleton flips to match, so the
        // sprite faces LR when control returns.
        if(dmgCnt == 1)
        {
            xInput = LR;

            if (xInput == 1)
            {
                mikoAnim.skeleton.ScaleX = 1;

            }
            else if (xInput == -1)
            {
                mikoAnim.skeleton.ScaleX = -1;
            }

        }

        if(mutekiCnt > 0)
        {
            mutekiCnt--;
        }

        // The Muteki layer is used only while the player is invulnerable, staggered and airborne;
        // on every other frame the layer is set back to Player.
        if(mutekiCnt > 0 && dmgCnt > 0 && isGround == false)
        {
            gameObject.layer = LayerMask.NameToLayer("Muteki");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
        }

        // Once the attack, follow-up and skill timers are all 0, the action state is cleared and
        // any chain ends. For example, atk01 ends with atkCnt at 0 while senCnt is still counting,
        // so atkLevel survives until senCnt also runs out.
        if (atkCnt == 0 && senCnt == 0 && skillCnt == 0)
        {
            AtkReset();
        }

        // mp regenerates by 1 per frame up to a fixed limit of 200 while no skill, guard or
        // post-skill delay is active; from 100 it takes 100 frames to reach 200.
        if (skillCnt == 0 && mp < 200 && guard == false && noSkill == 0)
        {
            mp++;

        }

        // hp is clamped to 0..mhp after all of this frame's changes.
        if (hp > mhp)
        {
            hp = mhp;
        }
        if (hp < 1)
        {
            hp = 0;
        }


     

        // Every stagger frame clears the StageManager combo flag.
        if (dmgCnt > 0)
        {
            _stageManager.comboIn = false;
        }
    }


    /// <summary>
    /// Sets isGround and the jump state from the ground ray plus overrides, and plays the landing
    /// sound on the first grounded frame.
    /// </summary>
    void IsGround()
    {
        isGround = GroundCheck();

        // For skillCnt 17 to 24 of the air skill, the player counts as airborne even if the ray
        // hits, so landing cannot end the skill's hover phase through AtkFrame.
        if (atkLevel == 13 && skillCnt > 16)
        {
            isGround = false;
        }

        if(isGround == false)
        {
            jump = true;
            chakuchi = false;
            chaCnt = 0;
        }
        else if(isGround == true)
        {
            // The landing sound needs chaCnt at 0 (the first grounded frame), an expired chaHashi
            // and a vertical speed below 2. If the first grounded frame misses these, chaCnt still
            // advances and that landing stays silent.
            if(chaCnt == 0 && chaHashi == 0 && rb.linearVelocity.y < 2)
            {
                PlaySe(5);
                chaHashi = 4;
                chaCnt++;
            }
            else if(chaCnt < 20)
            {
                chaCnt++;
            }
        }
        

        // Right after a jump, jumpCnt keeps isGround false, so a ray still touching the floor does
        // not clear jump; only a grounded frame with jumpCnt at 0 clears it.
        if(jumpCnt > 0)
        {
            isGround = false;
        }
        else if (isGround == true)
        {
            jump = false;
        }
    }


    /// <summary>
    /// An alternative ground test: a 2D linecast 1.2 units down along transform.up. As a Physics2D
    /// query it sees only 2D colliders on groundLayer, not the 3D colliders that GroundCheck hits.
    /// </summary>
    public void NewGround()
    {
        if (Physics2D.Linecast(transform.position, transform.position - transform.up * 1.2f, groundLayer))
        {
            isGround = true;
        }
        else
        {
            isGround = false;
        }
    }


    /// <summary>
    /// Casts a 3D ray straight down from 0.1 above the pivot for distance units; with distance 1 it
    /// detects groundLayer colliders up to 0.9 below the pivot.
    /// </summary>
    bool GroundCheck()
    {
        float offset = 0.1f; 

        Vector3 originPos = transform.position + new Vector3(0, offset, 0); 
        Ray ray = new Ray(originPos, Vector3.down);
        return Physics.Raycast(ray, distance, groundLayer); 
    }

    /// <summary>
    /// Turns speed into horizontal Rigidbody velocity and picks the source by priority: first a Y
    /// skill that cancels stagger, then stagger or knockback, then an attack or skill in progress,
    /// then free movement.
    /// </summary>
    void ActMove()
    {

        // A Y press on its first frame while staggered, with at least 100 mp, spends the mp on
        // skill 12 as a recovery. Damage and AtkReset run first, so the stagger speed and the old
        // attack state are cleared before AtkAction starts the skill.
        if (dmgCnt > 0  && yCnt == 1 && skillCnt == 0 && skillOK == true && mp > 99)
        {
            _stageManager.FadeSkill();
            SA(0, 0.75f);
            Damage();
            AtkReset();
            SkillEf(0, 0.5f);
            PlaySe(17);
            atkLevel = 12;
            mp -= 100;
            mutekiCnt = 90;
            AtkAction();
        }
        else if(dmgCnt > 0 || kbCnt > 0)
        {
            // During stagger and knockback, velocity follows LR. Damage sets speed to -4 during
            // knockback, so a player facing left (LR -1) gets +4 and moves right, away from a hit
            // on the left.
            rb.linearVelocity = new Vector3(LR * speed * sandIn, rb.linearVelocity.y, 0);
        }
        else if (atkCnt > 0 || skillCnt > 0)
        {
            // Attacks and skills move along LR rather than the stick, at the speed AtkFrame set,
            // and they drop any guard.
            guard = false;
            rb.linearVelocity = new Vector3(LR * speed * sandIn, rb.linearVelocity.y, 0);
        }
        else
        {
           

            // Free movement flips the skeleton only on the ground; in the air the last facing is
            // kept.
            if (xInput == 1 && jump == false)
            {
                mikoAnim.skeleton.ScaleX = 1;

            }
            else if (xInput == -1 && jump == false)
            {
                mikoAnim.skeleton.ScaleX = -1;
            }

            rb.linearVelocity = new Vector3(xInput * speed * sandIn, rb.linearVelocity.y, 0);
        }
    }



  

    /// <summary>
    /// Reads the stick and buttons and picks this frame's action in priority order: the up+Y skill,
    /// guarding, damage handling, then the jump cancel, the other Y skills, the attack chain and
    /// finally walking, jumping and falling.
    /// </summary>
    void KeyInput()
    {

        // GetAxisRaw gives the unsmoothed axis. A held d-pad direction replaces it with exactly 1
        // or -1, and up takes precedence over down.
        yInput = Input.GetAxisRaw("Vertical");

        if(dUp == true)
        {
            yInput = 1;
        }
        else if(dDown == true)
        {
            yInput = -1;
        }

        // yCnt == 1 means Y went down this frame, and mp > 99 means at least 100 mp.
        if (yCnt == 1 && yInput > 0 && skillCnt == 0 && skillOK == true && mp > 99 && jump == false)
        {
            SA(0, 0.75f);
            SkillEf(0, 0.5f);
            PlaySe(17);
            atkLevel = 12;
            mp -= 100;
            mutekiCnt = 30;
            AtkAction();
        }
        else if (RB == true && jump == false && isGround == true && dmgCnt < 4 && skillCnt == 0 && atkCnt == 0)
        {

            // Guarding needs RB held on the ground, less than 4 stagger frames left and no attack
            // or skill running. justGuard rises by 1 per held frame up to 10, so only about the
            // first three frames of a guard fall inside the just-guard window.
            if (justGuard < 10)
            {
                justGuard += 1;
            }

            if(guard == false)
            {
                speed = 0;
                rb.linearVelocity = new Vector3(xInput * speed, rb.linearVelocity.y, 0);
            }


            // Speed is held at 0 only after knockback ends, so the guard pushback that
            // OnTriggerStay sets (speed -2, kbCnt 4) plays out first.
            if (kbCnt == 0)
            {
                speed = 0;
                rb.linearVelocity = new Vector3(xInput * speed, rb.linearVelocity.y, 0);
            }

            AnimNow = 20;
            guard = true;
        }
        else
        {
            // When not guarding, the just-guard counter drains by 1 per frame, so releasing and
            // quickly re-pressing RB does not start it again from 0.
            guard = false;
            if (justGuard > 0)
            {
                justGuard -= 1;
            }

            // Any stagger or knockback overrides input and cancels the current attack.
            if (dmgCnt > 0 || kbCnt > 0)
            {
                Damage();
                AtkReset();
            }
            else
            {
           
                // Puts back the Player tag, replacing the dead tag that DeadCheck sets.
                tag = "Player";
                switch (atkLevel)
                {
                    // During the ground skill (level 10), once skillCnt is below 11, an A press
                    // cancels it into a jump that is shorter than the normal one: upward speed 8
                    // with 10 ignored ground frames, against 8.8 and 16.
                    case 10:
                        if (skillCnt < 11)
                        {
                            if (aCnt == 1)
                            {
                                AnimNow = 3;
                                jump = true;
                                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 8.0f, 0);
                                jumpCnt = 10;
                                PlaySe(8);
                                AtkReset();
                                return;
                            }
                        }
                        break;
                    
                }

                // At most one of these three Y skills starts per frame: down+Y on the ground for
                // 100 mp, Y in the air for 50, or plain Y on the ground for 50. Up+Y was already
                // handled above.
                if (yCnt == 1 && yInput < 0 && skillCnt == 0 && skillOK == true && mp > 99 && jump == false)
                {
                    SA(0, 0.75f);
                    SkillEf(0, 0.5f);
                    PlaySe(17);
                    atkLevel = 11;
                    mp -= 100;
                    mutekiCnt = 20;
                    AtkAction();
                }
                else if (yCnt == 1 &&skillCnt == 0 && skillOK == true && mp > 49 && jump == true)
                {
                    SkillEf(0, 0.5f);
                    PlaySe(9);
                    atkLevel = 13;
                    mp -= 50;
                    AtkAction();
                }
                else if (yCnt == 1 &&skillCnt == 0 && skillOK == true && mp > 49 && jump == false &&  isGround == true)
                {
                    SkillEf(0, 0.5f);
                    PlaySe(9);
                    atkLevel = 10;
                    mp -= 50;
                    AtkAction();
                }

                // The attack chain is read only when no skill is running.
                if (skillCnt <= 0)
                {
                    // Inside the follow-up window, an X press is queued: from levels 1 and 2 on
                    // the ground, or from levels 3 and 4 while airborne.
                    if (senCnt > 0)
                    {
                        if(atkLevel < 3)
                        {
                            if (xCnt == 1)
                            {
                                senkou = true;
                            }
                        }
                        else if (atkLevel < 5)
                        {
                            if (isGround == false)
                            {
                                if (xCnt == 1)
                                {
                                    senkou = true;
                                }
                            }
                           
                        }
                        
                    }

                    // On the ground, a queued press advances to the next level once atkCnt is 1 to
                    // 3. For example, atk01 starts at 14 and opens the window at 10; a press at 8
                    // starts atk02 when KeyInput sees atkCnt 3. Without a queued press, an X press
                    // with no attack running starts atk01.
                    if (isGround == true)
                    {
                        if (senkou == true && atkCnt > 0 && atkCnt < 4 && isGround == true && atkLevel > 0)
                        {
                            atkCnt = 0;
                            senCnt = 0;
                            senkou = false;
                            atkLevel = atkLevel + 1;
                            AtkAction();
                        }
                        else if (xCnt == 1 && atkCnt == 0 && skillCnt == 0 && isGround == true)
                        {
                            atkCnt = 0;
                            senCnt = 0;
                            senkou = false;
                            atkLevel = 1;
                            AtkAction();
                        }
                    }
                    else
                    {
                        // In the air, only jatk01 (level 4) can chain, into jatk02, while atkCnt
                        // is 1 to 29; a fresh X press in the air starts jatk01.
                        if (senkou == true && atkCnt > 0 && atkCnt < 30 && isGround == false && atkLevel == 4)
                        {
                            atkCnt = 0;
                            senCnt = 0;
                            senkou = false;
                            atkLevel = atkLevel + 1;
                            AtkAction();
                        }
                        else if (xCnt == 1 && atkCnt == 0 && skillCnt == 0 && isGround == false)
                        {
                            atkCnt = 0;
                            senCnt = 0;
                            senkou = false;
                            atkLevel = 4;
                            AtkAction();
                        }
                    }

                    // Movement and jump input are read only when no attack is running.
                    if (atkCnt <= 0)
                    {

                        // Leaving the ground without jumping, such as walking off a ledge,
                        // switches to the falling animation (or the fire one) and sets the jump
                        // state.
                        if (isGround == false && jump == false)
                        {
                            if(fireCnt > 0)
                            { 
                           
                                AnimNow = 21;
                                jump = true;
                            }
                            else
                            {
                                AnimNow = 4;
                                jump = true;
                            }
                        }
                        else
                        {

                            // A fresh A press on the ground jumps with upward speed 8.8 and 16
                            // ignored ground frames, then returns so no walking logic runs this
                            // frame.
                            if (aCnt == 1 && jump == false && isGround == true)
                            {
                                AnimNow = 3;
                                jump = true;
                                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 8.8f, 0);
                                jumpCnt = 16;
                                PlaySe(8);
                                AtkReset();
                                return;
                            }
                        }

                        // LB selects the slower movement mode. While a direction is held, it also
                        // builds kansei by 0.2 per frame; the direction tested here is the
                        // previous frame's xInput.
                        if (LB == true)
                        {
                            dash = true;

                            if(xInput != 0)
                            {
                                kansei += 0.2f;
                            }

                        }
                        else
                        {
                            dash = false;

                        }





                        // The horizontal input read here, after the jump check, feeds both air and
                        // ground speed.
                        xInput = Input.GetAxisRaw("Horizontal");

                        if(dLeft == true)
                        {
                            xInput = -1;
                        }
                        else if(dRight == true)
                        {
                            xInput = 1;
                        }


                        // Air speed depends on whether the input matches LR, which does not change
                        // in the air: with LB it is 1.8 along LR and 0.9 against it, and without
                        // LB it is 3.8 and 0.9. Any other xInput, including a fractional stick
                        // value (not snapped in the air), gives speed 0.
                        if (jump == true)
                        {
                            if (xInput == 1 || xInput == -1)
                            {
                                if (dash == true)
                                {
                                    if (LR != xInput)
                                    {
                                        speed = 0.9f;
                        
                                    }
                                    else
                                    {
                                        speed = 1.8f;
                                    }
                                }
                            }
                            if (xInput == 1 || xInput == -1)
                            {
                                if (dash == false)
                                {
                                    if (LR != xInput)
                                    {
                                        speed = 0.9f;

                                          
                                    }
                                    else
                                    { 
                                        speed = 3.8f;
                                    }

                                }
                                
                            }
                            else
                            {
                                speed = 0;
                            }
                            
                        }
                        else
                        {
                            // On the ground the stick is snapped to +1 or -1 and LR follows it, so
                            // any tilt counts as full input.
                            if (xInput > 0)
                            {
                                xInput = 1;
                                LR = 1;
                            }
                            if (xInput < 0)
                            {
                                xInput = -1;
                                LR = -1;
                            }

                            // Ground speed is 1.8 with animation 1 while LB is held, 2.9 with
                            // animation 2 without it, and 0 with the idle animation when there is
                            // no input. Fire animation 21 takes precedence while fireCnt is
                            // positive.
                            if (xInput == 1 || xInput == -1)
                            {
                                       
                                if (dash == true)
                                {
                                    speed = 1.8f;
                                    if (fireCnt > 0)
                                    {
                                        AnimNow = 21;
                                    }
                                    else
                                    {
                                        AnimNow = 1;
                                    }
                                           

                                }


                            }
                            if (xInput == 1 || xInput == -1)
                            {
                                       
                                if (dash == false)
                                {
                                    speed = 2.9f;
                                          
                                    if (fireCnt > 0)
                                    {
                                        AnimNow = 21;
                                    }
                                    else
                                    {
                                        AnimNow = 2;
                                    }
                                }
                            }
                            else
                            { 
                                speed = 0;
                                   
                                if (fireCnt > 0)
                                {
                                    AnimNow = 21;
                                }
                                else
                                { 
                                    AnimNow = 0;
                                }
                                  
                            }
                        }

                        
                        // On the ground, facing is refreshed from LR unless the fire animation is
                        // playing.
                        if (jump == false && fireCnt <= 0)
                        {
                            RevMotion();
                        }

                    }
                }
            }
        }
        
    }

   /// <summary>
   /// Sets the speed that ActMove applies along LR while staggered: -4 during knockback, which
   /// moves the player away from the side LR faces, and 0 otherwise.
   /// </summary>
   void Damage()
    {
        if(kbCnt > 0)
        { 
            speed = -4;
        }
        else
        { 
            speed = 0;
        }
    }

    /// <summary>
    /// Starts the action for atkLevel. It picks the animation code, sets the frame count (atkCnt
    /// for levels 1 to 5, skillCnt for 10 to 13), clears the follow-up state and blocks skills. The
    /// attacks last 14, 14, 20, 36 and 24 frames and the skills 20, 25, 16 and 24. Levels 12 and 13
    /// also set mutekiCnt to 16, replacing any value set before the call. Levels without a case
    /// change nothing.
    /// </summary>
    void AtkAction()
    {
        switch (atkLevel)
        {
            case 1: //atk01
                AnimNow = 7;
                atkCnt = 14;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(6);
                break;

            case 2: //atk02
                AnimNow = 8;
                atkCnt = 14;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(6);
                break;

            case 3: //atk03
                AnimNow = 9;
                atkCnt = 20;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(7);
                break;

            case 4: //jatk01
                AnimNow = 10;
                atkCnt = 36;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(6);
                break;

            case 5: //jatk02
                AnimNow = 13;
                atkCnt = 24;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(7);
                break;
            //--------------↓スキル↓---------------↓スキル↓---------------------------------

            case 10:
                AnimNow = 11;
                skillCnt = 20;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(7);
                break;

            case 11:
                AnimNow = 12;
                skillCnt = 25;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(11);
                break;

            case 12:
                AnimNow = 30;
                skillCnt = 16;
                mutekiCnt = 16;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(17);
                break;

            case 13:
                AnimNow = 14;
                skillCnt = 24;
                mutekiCnt = 16;
                senCnt = 0;
                senkou = false;
                skillOK = false;
                PlaySe(17);
                break;

        }
    }

    /// <summary>
    /// Runs the per-frame timeline of the current action, keyed to atkCnt or skillCnt as they count
    /// down from AtkAction's value: the slash effect, speed changes, hitbox spawns and the
    /// follow-up window. It runs before DecCnt, so the first frame sees the full start value.
    /// </summary>
    void AtkFrame()
    {
        

        switch (atkLevel)
        {
            case 1: //atk01
                if (atkCnt == 14)
                {
                    EfAtk01();
                }

                // The first ground hit moves forward at the current kansei, so built-up momentum
                // carries into it; with kansei at 0, speed keeps its previous value.
                if(kansei > 0)
                {
                    speed = kansei;
                }
                
                if (atkCnt == 10)
                {
                    senCnt = 20;
                }

                // At atkCnt 10 a hitbox spawns 0.7 ahead in the facing direction and skills are
                // allowed again, so a Y skill can cancel the rest of the swing.
                if (atkCnt == 10)
                {
                    AtkS(0.7f * LR, 0.5f);
                    skillOK = true;
                }
                break;

            case 2: //atk02

                if (atkCnt == 14)
                {
                    EfAtk02();
                }
                speed = 0;
                if (atkCnt < 10)
                {
                    speed = 0;
                }

                if (atkCnt == 10)
                {
                    senCnt = 20;
                }

                if (atkCnt == 10)
                {
                    AtkS(0.7f * LR, 0.4f);
                    skillOK = true;
                }
                break;

            case 3: //atk03
                if(atkCnt == 14)
                {
                    EfAtk03();
                }

                // atk03 lunges at speed 2 only on its first frame (atkCnt 20) and stands still
                // after that.
                if (atkCnt > 19)
                {
                    speed = 2;
                }

                if(atkCnt < 20)
                {
                    speed = 0;
                }

                if(atkCnt == 12)
                {
                    senCnt = 22;
                }

                if(atkCnt == 12)
                {
                    AtkM(0.7f * LR, 0.5f);
                    skillOK = true;
                }

                // senCnt is zeroed at the end of every atk03 frame, so the 22 set at atkCnt 12 is
                // cleared in the same call and atk03 ends the ground chain.
                senCnt = 0;
                break;

            case 4: //jatk01
                if (atkCnt == 36)
                {
                    EfJAtk01();
                }

                // Landing after the first 8 frames (atkCnt below 29) ends jatk01 at once.
                if (atkCnt < 29 && isGround == true)
                {
                    AtkReset();
                }
                if(atkCnt == 30)
                {
                    senCnt = 30;
                }

                if (atkCnt == 30)
                {
                    // Two hitboxes cover the area ahead at two heights.
                    AtkS(0.7f * LR, 0.15f);
                    AtkS(0.7f * LR, -0.2f);
                    skillOK = true;
                }
                break;

            case 5: //jatk02
                if (atkCnt == 24)
                {
                    EfJAtk02();
                }

                // jatk02 ends on landing once atkCnt is below 19, and it opens no follow-up
                // window.
                if (atkCnt < 19 && isGround == true)
                {
                    AtkReset();
                }

                if(atkCnt == 20)
                {
                    AtkM(0.7f * LR, 0.3f);
                    AtkM(0.7f * LR, -0.2f);
                    skillOK = true;
                }
                break;

            case 6: //---------------↓スキル↓---------------↓スキル↓---------------------
                break;

            case 7:
                break;
            case 8:
                break;

            case 9:
                break;

            case 10: //strong↑
                if(skillCnt == 20)
                {
                    EfAtkU();
                }
                    
                // The level 10 skill steps forward at speed 2 for skillCnt 17 to 19, stops below
                // that, and spawns its hitbox at 13.
                if (skillCnt < 20)
                {
                    speed = 2;
                }

                if(skillCnt < 17)
                {
                    speed = 0;
                }
                if (skillCnt == 13)
                {
                    AtkU(0.7f * LR , 0.5f);
                }
                senCnt = 0;
                break;

            case 11: //witch
                if (skillCnt == 17)
                {
                    EfAtkH();
                }

                // The level 11 skill moves at speed 4 for skillCnt 12 to 16, spawns its hitbox at
                // 12 and stops from 11.
                if (skillCnt < 17)
                {
                    speed = 4;
                }

                if (skillCnt < 12)
                {
                    speed = 0;
                }

                if (skillCnt == 12)
                {
                    AtkH(0.7f * LR, 0.5f);
                }
                senCnt = 0;
                break;

            case 12: //35p

                // Spawns the summoned object 0.5 ahead and 2.5 up on the first frame. The player
                // stands still, and dmgCnt is forced to 0 on every frame of this skill.
                if(skillCnt == 16)
                {
                    Summon35p(0.5f * LR, 2.5f);
                }

                speed = 0;
                
                dmgCnt = 0;
                senCnt = 0;
                break;

            case 13: //strongJ
                if (skillCnt == 20)
                {
                    EfJAtkS();
                }

                // Air skill timeline from skillCnt 24: hover with upward speed 0.5 and no forward
                // motion for 19 to 24, then dive at -8 with forward speed 2 for 12 to 17, with a
                // pair of hitboxes at 16, 14 and 12. At 18 the velocity is left unchanged.
                if (skillCnt > 18)
                {
                    speed = 0;
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, 0.5f, 0);
                }

                if (skillCnt > 11 && skillCnt < 18)
                {
                    speed = 2;
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, -8.0f, 0);
                }

                if (skillCnt == 16)
                {
                    AtkM(0.7f * LR, 0.5f);
                    AtkM(0.7f * LR, -0.2f);
                }

                if (skillCnt == 14)
                {
                    AtkM(0.7f * LR, 0.5f);
                    AtkM(0.7f * LR, -0.2f);
                }

                if (skillCnt == 12)
                {
                    AtkM(0.7f * LR, 0.5f);
                    AtkM(0.7f * LR, -0.2f);
                }

                // Landing ends strongJ at once.
                if(isGround == true)
                {
                    AtkReset();
                }
                senCnt = 0;
                break;
        }



    }

    /// <summary>
    /// Clears every attack, chain and skill field and re-enables skills. It runs when an action
    /// ends, or when damage, landing or a jump cancels one.
    /// </summary>
    void AtkReset()
    {
        atkLevel = 0;
        atkCnt = 0;
        senCnt = 0;
        senkou = false;
        skillCnt = 0;
        skillOK = true;
        jAtk = false;
    }


    /// <summary>
    /// Maps AnimNow codes to Spine animations on track 0. SetAnimation runs only when the code has
    /// changed since the last call, so setting the same code every frame does not restart the clip.
    /// Each case sets its own loop flag, and a code with no case (other than 99) leaves the
    /// animation and AnimChange unchanged.
    /// </summary>
    void AnimControl()
    {
        switch (AnimNow)
        {
            case 0:
                if (AnimChange != AnimNow)
                {
                    mikoAnim.state.SetAnimation(0, "stand", true);

                    AnimChange = AnimNow;
                }
                break;
            case 1:
                if (AnimChange != AnimNow)
                {




                    mikoAnim.state.SetAnimation(0, "walk", true);
                    
                    // Entering the walk animation also sets hantenCnt to 3.
                    hantenCnt = 3;
                  

                    AnimChange = AnimNow;
                }
                break;
            case 2:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "dash", true);

                    AnimChange = AnimNow;
                }
                break;

            case 3:
                if (AnimChange != AnimNow)
                {
                    

                    mikoAnim.state.SetAnimation(0, "jump", false);

                    AnimChange = AnimNow;
                }
                break;

            case 4:
                if (AnimChange != AnimNow)
                {   

                    mikoAnim.state.SetAnimation(0, "jumpDown", true);

                    AnimChange = AnimNow;
                }
                break;

            case 5:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "damage", false);

                    AnimChange = AnimNow;
                }
                break;

            case 6:
                if (AnimChange != AnimNow)
                {
                    mikoAnim.state.SetAnimation(0, "down", false);
                    AnimChange = AnimNow;
                }
                break;

            case 7:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "atk01", true);

                    AnimChange = AnimNow;
                }
                break;

            case 8:
                if (AnimChange != AnimNow)
                {


                    mikoAnim.state.SetAnimation(0, "atk02", false);

                    AnimChange = AnimNow;
                }
                break;

            case 9:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "atk03", false);

                    AnimChange = AnimNow;
                }
                break;


            case 10:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "atkJump01", false);

                    AnimChange = AnimNow;
                }
                break;

            case 11:
                if (AnimChange != AnimNow)
                {
                  

                    mikoAnim.state.SetAnimation(0, "skill01", true);

                    AnimChange = AnimNow;
                }
                break;

            case 12:
                if (AnimChange != AnimNow)
                {
                   
                    mikoAnim.state.SetAnimation(0, "skill02", false);

                    AnimChange = AnimNow;
                }
                break;

            case 13:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "atkJump02", false);

                    AnimChange = AnimNow;
                }
                break;
            case 14:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "skillJump", false);

                    AnimChange = AnimNow;
                }
                break;

            case 20:
                if (AnimChange != AnimNow)
                {
                   

                    mikoAnim.state.SetAnimation(0, "guard", false);

                    AnimChange = AnimNow;
                }
                break;

            case 21:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "dmgFire", true);

                    AnimChange = AnimNow;
                }
                break;

            case 30:
                if (AnimChange != AnimNow)
                {

                    mikoAnim.state.SetAnimation(0, "summon", false);

                    AnimChange = AnimNow;
                }
                break;



            case 98:
                if (AnimChange != AnimNow)
                {
                    mikoAnim.state.SetAnimation(0, "win01", false);

                    AnimChange = AnimNow;

                }
                break;

            default:
                // Code 99 is handled in the default branch and plays the second win animation.
                if (AnimNow == 99)
                {
                    if (AnimChange != AnimNow)
                    {
                        mikoAnim.state.SetAnimation(0, "win02", false);

                        AnimChange = AnimNow;
                    }
                }
                break;
        }
    }

    void Burst(float x, float y)
    {
    }


    /// <summary>
    /// The hitbox spawners instantiate their prefab at the player position plus the offset. Callers
    /// pass x as 0.7 * LR, so the hitbox lands in front of the facing direction.
    /// </summary>
    void AtkS(float x,float y)
    {
        Instantiate(PatkS, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void AtkM(float x, float y)
    {
        Instantiate(PatkM, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void AtkH(float x, float y)
    {
        Instantiate(PatkH, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void AtkU(float x, float y)
    {
        Instantiate(PatkU, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void SkillEf(float x,float y)
    {
        Instantiate(Skill, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    /// <summary>
    /// The fire and pickup effects subtract 1 from the z offset, while SA uses a fixed z offset of
    /// -1.5.
    /// </summary>
    void FireEf(float x, float y)
    {
        Instantiate(fire, transform.position + new Vector3(x, y, transform.position.z - 1), Quaternion.identity);
    }

    /// <summary>
    /// Spawns at hitPos, which the caller must set first.
    /// </summary>
    void HitEf()
    {

        Instantiate(HitEfE, hitPos, Quaternion.identity);
    }

    void GuardEf()
    {

        Instantiate(guardEf, hitPos, Quaternion.identity);
    }

    void JustGuardEf()
    {

        Instantiate(justEf, hitPos, Quaternion.identity);
    }

    /// <summary>
    /// Slash effects spawn on the player with no x or y offset, so LR does not mirror their
    /// position here.
    /// </summary>
    void EfAtk01()
    {
        Instantiate(SlaAtk01, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfAtk02()
    {
        Instantiate(SlaAtk02, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfAtk03()
    {
        Instantiate(SlaAtk03, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfAtkH()
    {
        Instantiate(SlaAtkH, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfAtkU()
    {
        Instantiate(SlaAtkU, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfJAtk01()
    {
        Instantiate(SlaJAtk01, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfJAtk02()
    {
        Instantiate(SlaJAtk02, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void EfJAtkS()
    {
        Instantiate(SlaJAtkS, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    void KaihukuEffect(float x, float y)
    {

        Instantiate(KaihukuEf,  transform.position + new Vector3(x, y, transform.position.z - 1), Quaternion.identity);
    }
    void KaihukuEffectS(float x, float y)
    {

        Instantiate(KaihukuEfS, transform.position + new Vector3(x, y, transform.position.z - 1), Quaternion.identity);
    }
    void KaneEffect(float x, float y)
    {
        Instantiate(KaneEf, transform.position + new Vector3(x, y, transform.position.z - 1), Quaternion.identity);
    }


    void SA(float x,float y)
    {
        Instantiate(SaEffect, transform.position + new Vector3(x, y, -1.5f), Quaternion.identity);
    }

    void Summon35p(float x,float y)
    {
        Instantiate(mikoP, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }




    /// <summary>
    /// Chooses a facing after a hit. While staggered, it adds 5 to mutekiCnt and flips LR when
    /// Random.Range(1, 100) exceeds 50, that is for 51 to 99, 49 of the 99 possible values.
    /// Otherwise it faces hitPos.
    /// </summary>
    void DamageRev()
    {

        if (dmgCnt > 0)
        {
            mutekiCnt = mutekiCnt + 5;
            if(Random.Range(1, 100) > 50)
            {
                LR *= -1;
            }
        }
        else
        {
            if (transform.position.x - hitPos.x > 0)
            {
                LR = -1;
            }
            else
            {
                LR = 1;
            }
        }
        


    }

    /// <summary>
    /// Runs every physics step for each overlapping trigger. A guard inside the just-guard window
    /// negates enemy attacks and gives rewards, a later guard takes reduced damage and pushback,
    /// and an unguarded player takes full damage and stagger. The hazard, sand and shop checks
    /// follow for every tag, whatever the guard state.
    /// </summary>
    void OnTriggerStay(Collider col)  //ガード時接敵
    {
        if (guard == true && isGround == true && justGuard < 4)
        {
            #region ジャカジャン
            // The just guard covers the enemy attack tags but not EnemyBody. It grants 500 points
            // scaled by the combo bonus, 2 hp capped at mhp, full mp and 6 frames of
            // invulnerability.
            if (col.tag == "EatkSS" || col.tag == "EatkS" || col.tag == "EatkM" || col.tag == "EatkH")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    JustGuardEf();
                    Burst(0, 0.2f);
                    PlaySe(31);
                    mutekiCnt = 6;
                    justGuard = 0;
                    GetScore(500);
                    hp += 2;
                    if(hp > mhp)
                    {
                        hp = mhp;
                    }
                    mp = mmp;
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }
                }

            }
            #endregion
        }
        else if (guard == true && isGround == true)
        {
            // Guarded hits cost base + (rank - 1) hp: 1 for EatkSS, 2 for EnemyBody and EatkS, 4
            // for EatkM and 6 for EatkH. They also cost 5, 10, 20 or 30 mp, floored at 0. For
            // example, EatkM at rank 3 costs 6 hp and 20 mp.
            if (col.tag == "EatkSS")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    GuardEf();
                    Burst(0, 0.2f);
                    PlaySe(29);
                    mutekiCnt = 2;
                    hp = hp - (1 + (rank - 1));
                    mp -= 5;
                    if (mp < 1)
                    {
                        mp = 0;
                    }
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }
                }

            }


            // A guarded EnemyBody contact also pushes back with kbCnt 4 and speed -2. GuardRev
            // turns toward the hit, so ActMove moves the player away from it.
            if (col.tag == "EnemyBody")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    GuardEf();
                    Burst(0, 0.2f);
                    PlaySe(29);
                    kbCnt = 4;
                    speed = -2;
                    mutekiCnt = 4;
                    hp = hp - (2 + (rank - 1));
                    mp -= 10;
                    if (mp < 1)
                    {
                        mp = 0;
                    }
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    GuardRev();
                }

            }

            if (col.tag == "EatkS")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    GuardEf();
                    Burst(0, 0.2f);
                    PlaySe(29);
                    kbCnt = 4;
                    speed = -2;
                    mutekiCnt = 4;
                    hp = hp - (2 + (rank - 1));
                    mp -= 10;
                    if (mp < 1)
                    {
                        mp = 0;
                    }
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    GuardRev();
                }

            }

            if (col.tag == "EatkM")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    GuardEf();
                    Burst(0, 0.2f);
                    PlaySe(29);
                    kbCnt = 6;
                    speed = -2;
                    mutekiCnt = 5;
                    hp = hp - (4 + (rank - 1));
                    mp -= 20;
                    if (mp < 1)
                    {
                        mp = 0;
                    }
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    GuardRev();
                }
            }

            if (col.tag == "EatkH")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1.0f;
                    GuardEf();
                    Burst(0, 0.2f);
                    PlaySe(29);
                    kbCnt = 8;
                    speed = -2;
                    mutekiCnt = 8;
                    hp = hp - (6 + (rank - 1));
                    mp -= 30;
                    if (mp < 1)
                    {
                        mp = 0;
                    }
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    GuardRev();
                }

            }
        }

        else
        {

            // Unguarded EatkSS costs 4 + (rank - 1) hp and staggers for 14 frames. Unlike the
            // other tags here, it also turns the player toward the hit point.
            if (col.tag == "EatkSS")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    HitEf();
                    Burst(0, 0.2f);
                    PlaySe(13);
                    kbCnt = 5;
                    AnimNow = 5;
                    mutekiCnt = 2;
                    dmgCnt = 14;
                    hp = hp - (4 + (rank - 1));
                    if (isGround == false)
                    {
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }
                    if (transform.position.x - hitPos.x > 0)
                    {

                        LR = -1;
                    }
                    else
                    {
                        LR = 1;
                    }
                    // Every damaging contact, hazards included, zeroes StageManager's hit value.
                    _stageManager.hit = 0;
                }

            }

            // Unguarded hits scale faster with rank: 10 + 5(rank - 1) for EnemyBody and EatkS, 20
            // + 10(rank - 1) for EatkM and 30 + 15(rank - 1) for EatkH, so EatkH at rank 2 takes
            // 45 hp. For these tags, airborne hits raise invulnerability from 10 to 16 frames and
            // add an upward speed of 2.
            if (col.tag == "EnemyBody")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    HitEf();
                    Burst(0, 0.2f);
                    PlaySe(13);
                    kbCnt = 5;
                    AnimNow = 5;
                    mutekiCnt = 10;
                    dmgCnt = 14;
                    hp = hp - (10 + (rank - 1) *5 );
                    if (isGround == false)
                    {
                        mutekiCnt = 16;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }
                      

                    _stageManager.hit = 0;

                }

            }


            if (col.tag == "EatkS")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    HitEf();
                    Burst(0, 0.2f);
                    PlaySe(13);
                    kbCnt = 5;
                    AnimNow = 5;
                    mutekiCnt = 10;
                    dmgCnt = 14;
                    hp = hp - (10 + (rank - 1) * 5);
                    if (isGround == false)
                    {
                        mutekiCnt = 16;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    _stageManager.hit = 0;

                }

            }

            if (col.tag == "EatkM")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1;
                    HitEf();
                    Burst(0, 0.2f);
                    PlaySe(13);
                    kbCnt = 6;
                    AnimNow = 5;
                    mutekiCnt = 10;
                    dmgCnt = 20;
                    hp = hp - (20 + (rank - 1) * 10);
                    if (isGround == false)
                    {
                        mutekiCnt = 16;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    _stageManager.hit = 0;
                }
            }

            if (col.tag == "EatkH")
            {
                if (mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(transform.position);
                    hitPos.y += 0.4f;
                    hitPos.z -= 1.0f;
                    HitEf();
                    Burst(0, 0.2f);
                    PlaySe(18);
                    kbCnt = 7;
                    AnimNow = 5;
                    mutekiCnt = 10;
                    dmgCnt = 24;
                    hp = hp - (30 + (rank - 1) * 15);
                    if (isGround == false)
                    {
                        mutekiCnt = 16;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                    }

                    _stageManager.hit = 0;
                }
            }
        }


        // Falling onto a hashi trigger sets velocity to 2 along LR and 4 downward, moving the
        // player off it.
        if(col.tag == "hashi")
        {
            if(isGround == false && rb.linearVelocity.y < 0)
            {
                rb.linearVelocity = new Vector3(LR * 2, -4, 0);
            }

        }

        if (col.tag == "sokushi")
        {
            // sokushi damage is gated by fireCnt, not mutekiCnt. It deals 4 + (rank - 1) hp at
            // most once per 20 frames, with a small hop when grounded.
            if(fireCnt == 0)
            {
                fireCnt = 20;
                hp = hp - (4 + (rank - 1));
                PlaySe(30);
                FireEf(0, 0.25f);

                if(isGround == true)
                {
                    rb.linearVelocity = new Vector3(LR * 2, 3, 0);
                }
                _stageManager.hit = 0;
            }
          
        }

        // fireDaiDamage is gated by dmgCnt instead, so it can hit again as soon as its 20-frame
        // stagger runs out, whatever the guard or invulnerability state.
        if (col.tag == "fireDaiDamage")
        {
            if (dmgCnt == 0)
            {
                kbCnt = 4;
                AnimNow = 5;
                dmgCnt = 20;
                hp = hp - (20 + (rank - 1) *10);
                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0);
                PlaySe(30);
                FireEf(0, 0.25f);
                _stageManager.hit = 0;
            }

        }

        // sandIn follows the tag of the collider in this call. While the player also overlaps
        // another trigger, the value set last in the physics step wins; OnTriggerExit restores 1
        // when the player leaves sand.
        if (col.tag == "sand")
        {
            sandIn = 0.6f;
        }
        else if(col.tag != "sand")
        {
            sandIn = 1f;
        }



        // Holding up inside a ShopIn trigger, while shopMove is not set, signals the shop
        // transition: the player stops and animation 2 is applied at once.
        if (col.tag == "ShopIn" && yInput > 0 && shopMove == false)
        {
            _stageManager.shopCnt = 1;
            speed = 0;
            rb.linearVelocity = new Vector3(xInput * speed, rb.linearVelocity.y, 0);
            AnimNow = 2;
            AnimControl();
        }

    }

    /// <summary>
    /// Adds coins. Score and supachi increase, and 6 coin effects play for a _score above 9999, 3
    /// for exactly 5000 and 1 otherwise, so 7000 gives a single effect.
    /// </summary>
    public void GetKane(int _score,int _supachi)
    {
        score += _score;
        supachi += _supachi;
        
        PlaySe(21);
        if (_score > 9999)
        {
            for (int i = 1; i <= 6; i += 1)
            {
                float randX = Random.Range(-0.5f, 0.5f);
                float randY = Random.Range(0.5f, 1.0f);
                KaneEffect(randX, randY);
            }
        }
        else if (_score == 5000)
        {
            for(int i = 1; i <= 3; i += 1)
            {
                float randX = Random.Range(-0.5f, 0.5f);
                float randY = Random.Range(0.5f, 1.0f);
                KaneEffect(randX, randY);

            }
        }
        else
        {
            KaneEffect(0, 0.5f);
        }
    }

    /// <summary>
    /// Heals by floor(mhp * _heal), capped at mhp; for example, mhp 150 and _heal 0.3 give 45. A
    /// _score of exactly 5000 also adds 1 to zanki, and a _score of 2500 or more uses the larger
    /// effect.
    /// </summary>
    public void GetKaihuku(int _score,float _heal)
    {
        score += _score;
        PlaySe(22);
        hp += Mathf.FloorToInt(mhp * _heal);
        if (hp > mhp)
        {
            hp = mhp;
        }


        if (_score == 5000)
        {
            zanki += 1;
        }
        if (_score > 2499)
        {
            KaihukuEffect(0, 0);
        }
        else
        {
            KaihukuEffectS(0,0);
        }
    }

    /// <summary>
    /// Faces the last hit point: a hit to the left of the player (player x greater) gives LR -1,
    /// and any other hit, including one at the same x, gives 1.
    /// </summary>
    void GuardRev()
    {
        if (transform.position.x - hitPos.x > 0)
        {

            LR = -1;
        }
        else
        {
            LR = 1;
        }
    }


    /// <summary>
    /// Mirrors the skeleton to match LR; any value other than +1 or -1 leaves ScaleX unchanged.
    /// </summary>
    void RevMotion()
    {
        if (LR == -1)
        {
            mikoAnim.skeleton.ScaleX = -1;
        }
        if (LR == 1)
        {
            mikoAnim.skeleton.ScaleX = 1;
        }
    }

    /// <summary>
    /// Handles one-time entries. Goal and ShopOut raise StageManager counters and stop the player,
    /// and touching a non-boss enemy body sets that enemy's LR to the opposite of the player's.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "goal")
        {
            _stageManager.resuCnt = 1;
            speed = 0;
            rb.linearVelocity = new Vector3(xInput * speed, rb.linearVelocity.y, 0);
            AnimNow = 2;
            AnimControl();
        }

        if (other.tag == "EnemyBody")
        {
            objName = other.gameObject.name;
            GameObject obj = other.gameObject;

            // The entered object must carry an Enemy component for this lookup.
            if (obj.GetComponent<Enemy>().boss == false)
            {
                obj.GetComponent<Enemy>().LR = LR * -1;
            }
        }

        if (other.tag == "ShopOut")
        {
            _stageManager.shopExitCnt = 1;
            speed = 0;
            rb.linearVelocity = new Vector3(xInput * speed, rb.linearVelocity.y, 0);
            AnimNow = 2;
            AnimControl();
        }
    }


    void OnTriggerExit(Collider other)
    {

        if (other.tag == "sand")
        {
            sandIn = 1;
        }

    }


    /// <summary>
    /// Adds x times the StageManager combo bonus, rounded up, so 500 with a bonus of 1.5 adds 750
    /// and any fraction counts as a whole point.
    /// </summary>
    public void GetScore(int x)
    {
        float bonus = _stageManager.comboBonus;
        int totalScore = Mathf.CeilToInt(x * bonus);
        score += totalScore;
    }

    /// <summary>
    /// Looks up SoundManager on the stored object on every call and plays sound number x.
    /// </summary>
    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }


    /// <summary>
    /// Input System callback: the flag is true only in the performed phase, and the started and
    /// canceled callbacks both clear it.
    /// </summary>
    public void OnDup(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dUp = true;
        }
        else
        {
            dUp = false;
        }
    }


    public void OnDdown(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dDown = true;

        }
        else
        {
            dDown = false;
        }
    }

    public void OnDleft(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dLeft = true;

        }
        else
        {
            dLeft = false;
        }
    }

    public void OnDright(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dRight = true;

        }
        else
        {
            dRight = false;
        }
    }

    /// <summary>
    /// The face buttons, shoulders and start follow the same pattern; the Input System calls these
    /// for every phase of the bound action.
    /// </summary>
    public void OnA(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            aBtn = true;
        }
        else
        {
            aBtn = false;
        }
    }

    public void OnB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            bBtn = true;
        }
        else
        {
            bBtn = false;
        }
    }

    public void OnX(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            xBtn = true;
        }
        else
        {
            xBtn = false;
        }
    }

    public void OnY(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            yBtn = true;
        }
        else
        {
            yBtn = false;
        }
    }

    public void OnLB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            LB = true;
        }
        else
        {
            LB = false;
        }
    }

    public void OnRB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            RB = true;
        }
        else
        {
            RB = false;
        }
    }

    public void OnST(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            ST = true;
        }
        else
        {
            ST = false;
        }
    }

    /// <summary>
    /// Turns the held flags into frame counts. Each count rises by 1 per frame while its button is
    /// held and resets to 0 on release, so 1 marks the press frame. LB and RB have no counter here
    /// and are used only as held flags, and KeyInput reads the d-pad flags directly.
    /// </summary>
    public void BtnAction()
    {
      

        if (aBtn == true)
        {
            aCnt++;
         }
        else
        {
            aCnt = 0;
        }

        if (bBtn == true)
        {
            bCnt++;
         }
        else
        {
            bCnt = 0;
        }

        if (xBtn == true)
        {
            xCnt++;
        }
        else
        {
            xCnt = 0;
        }

        if (yBtn == true)
        {
            yCnt++;
        }
        else
        {
            yCnt = 0;
        }

        if (ST == true)
        {
            STCnt++;
        }
        else
        {
            STCnt = 0;
        }
    }


}
