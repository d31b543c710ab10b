/*
 * Drives a Spine-animated object and publishes its start position to StageManager's saveX/saveY or
 * saveX2/saveY2 slot, chosen by Number35p. Each unpaused frame, Update reads pause, timeStop,
 * goalFlag and the player's atk. Once hp reaches 0, it sets StageManager's checkpoint, plays
 * wakeUp and then dance, and tags itself ShopIn unless the goal flag is set. The trigger callbacks
 * subtract hp scaled by the player's atk, spawn hit or guard effects, play sounds and award score.
 * The frame counters that DecCnt runs down gate invulnerability, guarding, knockback and
 * EnemyAct's timed attack and walk scripts.
 */
using UnityEngine;
using Spine.Unity;

public class Save35p : MonoBehaviour
{
    /// <summary>
    /// Sets EnMove to 0.5 when it is 2, and in EnemyAct the values 10 and 11 start attack patterns
    /// 1 and 2.
    /// </summary>
    public int enemyNo;
    public EnergyBar lifeBar;
    private Rigidbody rb;
    public LayerMask groundLayer;
    public bool isGround;
    SkeletonAnimation enemyAnim;
    Spine.AnimationState enemyState;
    /// <summary>
    /// 0 writes the saveX/saveY slot and checkpoint 1, and 1 writes saveX2/saveY2 and checkpoint 2.
    /// Any other value writes neither.
    /// </summary>
    public int Number35p;
    public float saveX;
    public float saveY;
    public float saveX2;
    public float saveY2;
    /// <summary>
    /// AnimNow is the requested animation index. AnimChange holds the last index handed to Spine,
    /// so AnimControl only calls SetAnimation when the two differ.
    /// </summary>
    public int AnimChange;
    public int AnimNow;
    /// <summary>
    /// Facing sign, 1 or -1. EnemyMove multiplies speed by it, spawn offsets use it, and the Shot
    /// components receive it.
    /// </summary>
    public float LR;
    public float playerX;
    public float playerY;
    GameObject miko;
    public Vector3 hitPos;
    /// <summary>
    /// Bosses mirror near into StageManager.bossIn and use a 120-frame act cycle instead of 240.
    /// </summary>
    public bool boss;
    public bool tank;
    /// <summary>
    /// When true, hits always land without guard checks or knockback. An atk35p hit then also
    /// leaves mutekiCnt untouched.
    /// </summary>
    public bool sAmrAll;
    public bool nonActive;
    public int sAmr;
    public bool sAmrBl;
    public bool useGuard;
    /// <summary>
    /// While above 0, ground hits are blocked and EnemyAct holds the guard pose. It is set by
    /// pattern 1, by a blocked hit, and by DecCnt after damage when useGuard is set.
    /// </summary>
    public int guardCnt;
    public bool haikai;
    /// <summary>
    /// Lockout frames after a direction flip in OnTriggerStay, so an overlap lasting several
    /// physics steps flips LR only once.
    /// </summary>
    public int haikaiCnt;
    public bool patapata;
    /// <summary>
    /// Frames to wait before EnemyMove may hop upward again.
    /// </summary>
    public int pataCnt;
    /// <summary>
    /// EnemyMove only hops while localPosition.y is below this line.
    /// </summary>
    public float maxYline;

    public bool pause;
    public int timeStop;
    public int atkPtn;
    public int atkCnt;
    public int actCnt;
    public int dmgCnt;
    /// <summary>
    /// While above 0, every damaging trigger branch is ignored. Each landed or blocked hit sets it
    /// to 5.
    /// </summary>
    public int mutekiCnt;
    /// <summary>
    /// While above 0, the damage and guard reactions push backward at speed -2.
    /// </summary>
    public int kbCnt;
    /// <summary>
    /// While above 0, the walk phases retreat at speed -3 with the collider off. It is set by
    /// player contact.
    /// </summary>
    public int boundCnt;
    public int jumpCnt;
    public bool jump;
    public bool uki;
    /// <summary>
    /// DecCnt snaps any value below 1 to exactly 0, and Update treats 0 as the defeated state.
    /// </summary>
    public float hp;
    public float mHp;
    public float speed;
    public float jumpPow;
    public int score;
    /// <summary>
    /// Multiplier on every hit's damage, refreshed from PlayerMiko.atk each unpaused frame.
    /// </summary>
    public float mikoAtk;
    public float EnMove;
    /// <summary>
    /// True while the horizontal gap to the player is at most 16 units, as measured by the last
    /// CheckDistance call.
    /// </summary>
    public bool near;
    /// <summary>
    /// Signed gap, this x minus the player's x. Positive means the player is to the left.
    /// </summary>
    public float playerPosX;
    GameObject eAtkS;
    GameObject eAtkM;
    GameObject eAtkH;
    GameObject eAtkU;
    GameObject hitEfS;
    GameObject hitEfH;
    GameObject efDead;
    GameObject guardEf;
    GameObject hitBgEfS;
    GameObject hitBgEfH;
    GameObject Shot;
    GameObject tama01;
    GameObject tama02;
    GameObject tama03;
    GameObject tama04;
    GameObject tama05;
    GameObject tame01;
    GameObject tame02;
    GameObject tame03;
    GameObject tame04;
    GameObject tame05;
    GameObject tankDead;

    GameObject soundManager;
    GameObject stageManager;

    /// <summary>
    /// Frames since hp reached 0, capped at 200. The defeat switch keys its one-shot steps on this
    /// value.
    /// </summary>
    public int iventCnt;
    /// <summary>
    /// Copied from StageManager.goalFlag only on unpaused frames. Update acts on it before the
    /// pause check, so once set, the attachments are hidden even while paused.
    /// </summary>
    public bool goalFrag;

    // Start is called before the first frame update
    void Start()
    {
        // Prefabs are loaded before anything can spawn them. The player, sound and stage objects
        // are found by name, so they must exist in the scene when this starts.
        GetResources();
        miko = GameObject.Find("PlayerMiko");
        soundManager = GameObject.Find("SoundManager");
        stageManager = GameObject.Find("StageManager");

        enemyAnim = this.GetComponent<SkeletonAnimation>();
        // Updating the animation state by zero time and applying it poses the skeleton before the
        // first frame renders.
        enemyAnim.AnimationState.Update(0);
        enemyAnim.AnimationState.Apply(enemyAnim.Skeleton);

        rb = this.GetComponent<Rigidbody>();
        EnMove = 1.5f;
        if (enemyNo == 2) { EnMove = 0.5f; }
        // The current transform position is pushed straight into StageManager, so this object's
        // placement in the scene defines the stored slot.
        if (Number35p == 0)
        {
            saveX = this.transform.position.x;
            saveY = this.transform.position.y;
            stageManager.GetComponent<StageManager>().saveX = saveX;
            stageManager.GetComponent<StageManager>().saveY = saveY;
        }
        else if(Number35p == 1)
        {
            saveX2 = this.transform.position.x;
            saveY2 = this.transform.position.y;
            stageManager.GetComponent<StageManager>().saveX2 = saveX2;
            stageManager.GetComponent<StageManager>().saveY2 = saveY2;
        }

    }

    /// <summary>
    /// Loads the effect prefabs from Resources by path. Any GameObject field not assigned here
    /// keeps its default.
    /// </summary>
    private void GetResources()
    {
        eAtkS = Resources.Load<GameObject>("Prefabs/Effects/EAtkS");
        eAtkM = Resources.Load<GameObject>("Prefabs/Effects/EAtkM");
        eAtkH = Resources.Load<GameObject>("Prefabs/Effects/EAkH");
        eAtkU = Resources.Load<GameObject>("Prefabs/Effects/EAtkU");
        hitEfS = Resources.Load<GameObject>("Prefabs/Effects/HitS");
        hitEfH = Resources.Load<GameObject>("Prefabs/Effects/HitH");
        efDead = Resources.Load<GameObject>("Prefabs/Effects/dead");
        guardEf = Resources.Load<GameObject>("Prefabs/Effects/efGurad");
        hitBgEfS = Resources.Load<GameObject>("Prefabs/Effects/HitBackEf");
        hitBgEfH = Resources.Load<GameObject>("Prefabs/Effects/HitBackEfH");
        tama01 = Resources.Load<GameObject>("Prefabs/Effects/Tama01");
        tame01 = Resources.Load<GameObject>("Prefabs/Effects/Tame01");
        tankDead = Resources.Load<GameObject>("Prefabs/Effects/TankDead");
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the pause gate, so the attachment swap and tag clear are reapplied every
        // frame, paused or not.
        if(goalFrag == true)
        {
            var renderer = GetComponent<SkeletonRenderer>();
            renderer.skeleton.SetAttachment("shopPanelMoji", "nullGra2");
            renderer.skeleton.SetAttachment("shopPanel", "nullGra");
            gameObject.tag = "Untagged";
        }

        // While paused or time-stopped, nothing below runs, including the counter decrements, so
        // every timer freezes.
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        if (pause || timeStop > 0) { return; }

        goalFrag = stageManager.GetComponent<StageManager>().goalFlag;
        mikoAtk = miko.GetComponent<PlayerMiko>().atk;
        // Defeat sequence, which returns early so movement, animation requests and DecCnt no
        // longer run. With iventCnt at 0 it sets the checkpoint and plays wakeUp. At 20, which is
        // the 21st defeated frame, it switches to looping dance.
        if (hp == 0)
        {
            switch (iventCnt)
            {
                case 0:
                    if (Number35p == 0)
                    {
                        stageManager.GetComponent<StageManager>().checkPoint = 1;
                    }
                    else if (Number35p == 1)
                    {
                        stageManager.GetComponent<StageManager>().checkPoint = 2;
                    }
                    AnimNow = 1;
                    AnimControl();
                    // A reached goal suppresses the ShopIn tag. The goalFrag block above also
                    // clears the tag on later frames.
                    if (goalFrag == false) { gameObject.tag = "ShopIn"; }
                    break;
                case 20:
                    AnimNow = 2;
                    AnimControl();
                    break;

            }
            // Capping at 200 keeps the counter from overflowing, and neither case 0 nor case 20
            // can fire again.
            iventCnt++;
            if (iventCnt > 200) { iventCnt = 200; }
            return;
        }

        // Only bosses touch bossIn, so non-boss instances never change it.
        if (boss == true && near == true) { stageManager.GetComponent<StageManager>().bossIn = true; }
        else if (boss == true && near == false) { stageManager.GetComponent<StageManager>().bossIn = false; }
        // IsGround runs first so isGround is current for this frame's trigger handling. DecCnt
        // runs last, so counters set this frame are seen at their full value once.
        IsGround();
        AnimControl();
        DecCnt();
    }

    void DecCnt()
    {
        // Each counter falls by one per unpaused frame and rests at 0, so a value of N lasts N
        // frames.
        if (dmgCnt > 0) dmgCnt--;
        if (mutekiCnt > 0) mutekiCnt--;
        if (actCnt > 0) actCnt--;
        if (kbCnt > 0) kbCnt--;
        if (boundCnt > 0) boundCnt--;
        if (hp < 1.0f) hp = 0;
        if (guardCnt > 0) guardCnt--;
        // dmgCnt has already been decremented above, so this fires on the frame it drops from 2 to
        // 1. guardCnt was decremented earlier in this method, so the 16 survives intact into the
        // next frame.
        if (useGuard == true && dmgCnt == 1) { guardCnt = 16; }
        if (atkCnt > 0) atkCnt--;
        if (haikaiCnt > 0) haikaiCnt--;
        if (pataCnt > 0) pataCnt--;
    }

    //接地判定

    void IsGround()
    {
        // A positive jumpCnt forces the airborne state regardless of the ray. The jump flag clears
        // only on a real landing.
        isGround = CheckGround();
        if (jumpCnt > 0)
        {
            isGround = false;
        }
        else if (isGround)
        {
            jump = false;
        }
    }

    bool CheckGround()
    {
        // 足元に小さなRayを飛ばす
        Ray ray = new Ray(this.transform.position + Vector3.up * 0.1f, Vector3.down);
        // The ray starts 0.1 above the pivot and reaches 0.4, so a collider up to 0.3 below the
        // pivot counts as ground. No layer mask is passed, so any collider qualifies.
        float rayDistance = 0.4f;

        // Rayが何かに当たったらTrue
        return Physics.Raycast(ray, rayDistance);
    }

    void EnemyMove()
    {
        //通常の移動
        rb.linearVelocity = new Vector3(LR * speed, rb.linearVelocity.y, 0);
        float enY = transform.localPosition.y;
        // Hop cycle: when the hop is allowed and the object is below maxYline, vertical speed is
        // set to 3 and the next hop waits 13 frames.
        if (patapata == true && pataCnt == 0)
        {
            if (maxYline > enY)
            {
                rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3.0f, 0);
                pataCnt = 13;
            }
        }
    }

    void AtkReset()
    {
        // Zeroing atkCnt aborts a running attack script, because EnemyAct only steps through
        // patterns while atkCnt is above 0.
        atkCnt = 0;
    }

    void EnemyAct()
    {
        // When idle, guard outranks damage, and damage outranks the distance check. Each branch
        // returns, so an active guard or damage blocks starting an attack.
        if (atkCnt == 0)
        {
            if (guardCnt > 0)
            {
                AnimNow = 11;
                tag = "EatkS";
                actCnt = 0;
                //リアクション
                if (kbCnt > 0) { speed = -2.0f; }
                if (kbCnt == 0) { speed = 0.0f; }
                return;
            }
            else if (dmgCnt > 0)
            {
                tag = "Enemy";
                actCnt = 0;
                //リアクション
                if (kbCnt > 0) { speed = -2.0f; }
                if (kbCnt == 0) { speed = 0.0f; }
                // uki is a one-shot launch: the next damage frame sets vertical speed to 4 and
                // drifts backward at -1, then the flag clears.
                if (uki == true)
                {
                    speed = -1.0f;
                    rb.linearVelocity = new Vector3(rb.linearVelocity.x, 4.0f, 0);
                    uki = false;
                }
                return;
            }
            else
            {
                tag = "EatkS";
                // Out of range, it only refreshes the distance and waits for the player to come
                // within 16 units.
                if (near == false)
                {
                    CheckDistance();
                    return;
                }
            }
        }

        // atkCnt starts at 121 and DecCnt lowers it, so each case fires on exactly one frame.
        // Pattern 1 stands at 120 and guards at 90 with guardCnt 45. It plays atk01 at 60 and
        // spawns EatkS 0.6 ahead at 50. From 44 down it stands still and re-checks distance.
        if (atkCnt > 0 && dmgCnt == 0)
        {
            if (atkPtn == 1)
            {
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
                    speed = 0.0f;
                    CheckDistance();
                }
                return;
            }
            else if (atkPtn == 2)
            {
                // Pattern 2 charges at 90 by spawning Tame01 1.9 ahead. It fires Shot01 with sound
                // 27 at 73. From 52 to 33 it backs off at speed -0.5, and below 33 it stands
                // still.
                switch (atkCnt)
                {
                    case 120:
                        AnimNow = 0;
                        break;
                    case 90:
                        AnimNow = 6;
                        Tame01(LR * 1.9f, 0.65f);
                        break;
                    case 73:
                        Shot01(LR * 1.9f, 0.65f);
                        PlaySe(27);
                        break;
                    case 50:
                        break;
                }
                if (atkCnt < 33)
                {
                    AnimNow = 0;
                    speed = 0.0f;
                }
                else if (atkCnt < 53)
                {
                    AnimNow = 12;
                    speed = -0.5f;
                }
                return;
            }
        }

        // Starts an attack only when the last measured gap is inside the range. For example,
        // enemyNo 10 at gap 1.5 starts pattern 1, while enemyNo 11 needs the gap within 6.
        switch (enemyNo)
        {
            case 10:

                if (playerPosX > -2.0f && playerPosX < 2.0f)
                {
                    atkPtn = 1;
                    atkCnt = 121;
                    speed = 0.0f;
                    return;
                }
                break;
            case 11:

                if (playerPosX > -6.0f && playerPosX < 6.0f)
                {
                    atkPtn = 2;
                    atkCnt = 121;
                    speed = 0.0f;
                    return;
                }
                break;
        }

        // Walk cycle: actCnt reloads when it reaches 0. A boss stands from 120 down to 81, which
        // is 40 frames, and then walks for 80. While standing and airborne during a bounce, it is
        // thrown back at -4.
        if (boss == true)
        {
            if (actCnt == 0) { actCnt = 120; }
            if (actCnt > 80)
            {
                CheckDistance();
                AnimNow = 0;
                speed = 0.0f;
                tag = "EatkS";
                GetComponent<BoxCollider>().enabled = true;
                if (boundCnt > 0 && isGround == false)
                {
                    speed = -4.0f;
                }
            }
            else
            {
                AnimNow = 1;
                // During a bounce, the collider is disabled and the tag becomes Enemy while it
                // retreats. Otherwise it walks at EnMove with the collider restored.
                if (boundCnt > 0)
                {
                    speed = -3.0f;
                    tag = "Enemy";
                    GetComponent<BoxCollider>().enabled = false;
                    return;
                }
                else
                {
                    GetComponent<BoxCollider>().enabled = true;
                    speed = EnMove;
                    tag = "EatkS";
                    return;
                }
            }
        }
        else
        {
            // Non-boss timing: it stands from 240 down to 181, which is 60 frames, then walks for
            // 180.
            if (actCnt == 0) { actCnt = 240; }
            if (actCnt > 180)
            {
                CheckDistance();
                AnimNow = 0;
                speed = 0.0f;
                tag = "EatkS";
                GetComponent<BoxCollider>().enabled = true;
                if (boundCnt > 0 && isGround == false)
                {
                    speed = -4.0f;
                }
            }
            else
            {
                AnimNow = 1;
                if (boundCnt > 0)
                {
                    speed = -3.0f;
                    tag = "Enemy";
                    GetComponent<BoxCollider>().enabled = false;
                    return;
                }
                else
                {
                    GetComponent<BoxCollider>().enabled = true;
                    speed = EnMove;
                    tag = "EatkS";
                    return;
                }
            }
        }

        // Reached from the standing phases, which do not return. It re-measures distance and keeps
        // the stand animation.
        CheckDistance();
        AnimNow = 0;
    }

    void CheckDistance()
    {
        playerX = miko.transform.position.x;
        playerY = miko.transform.position.y;

        //前進
        if (haikai == true && dmgCnt > 0)
        {
            if (this.transform.position.x - playerX < 0)
            {
                LR = 1.0f;
            }
            else { LR = -1.0f; }
        }
        float NearX = this.transform.position.x - playerX;
        playerPosX = NearX;
        // A gap of exactly ±16 still counts as near. For example, at x 20 with the player at 3,
        // the gap is 17 and near becomes false.
        if (NearX > 16 || NearX < -16)
        {
            near = false;
            return;
        }
        near = true;


    }

    void FirstCheckDistance()
    {
        playerX = miko.transform.position.x;
        playerY = miko.transform.position.y;


        //back
        if (this.transform.position.x - playerX < 0)
        {
            LR = 1.0f;
        }
        else
        {
            LR = -1.0f;
        }


        float NearX = this.transform.position.x - playerX;
        playerPosX = NearX;
        if (NearX > 16 || NearX < -16)
        {
            near = false;
            return;
        }
        near = true;


    }

    void AnimControl()
    {
        // Each index maps to one Spine animation on track 0 with its own loop flag. Because a
        // change is required, looping animations are not restarted every frame. Indexes outside 0
        // to 12 leave both the animation and AnimChange unchanged.
        switch (AnimNow)
        {
            case 0:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "stand", true);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 1:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "wakeUp", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 2:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "dance", true);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 3:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "jump", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 4:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage", true);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 5:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "dead", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 6:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk01", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 7:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "atk02", true);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 8:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage2", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 9:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage3", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 10:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "damage4", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 11:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "guard", false);
                    AnimChange = AnimNow;
                    return;
                }
                break;
            case 12:
                if (AnimChange != AnimNow)
                {
                    enemyAnim.state.SetAnimation(0, "back", true);
                    AnimChange = AnimNow;
                }
                break;
        }
    }

    //--当たり判定--------------------------------------------------------------------
    private void OnTriggerEnter(Collider col)
    {
        // Damage table, scaled by mikoAtk: atkS deals 10 for 50 score, atkM 15 for 100, atkH 30
        // for 200, and atkU 15 for 150. Each landed hit sets mutekiCnt to 5, so at most one branch
        // lands per call.
        if (sAmrAll == true)
        {
            if (col.tag == "atkS" && mutekiCnt == 0)
            {
                // The effect point is the collider bounds point nearest this object, raised 0.4
                // and shifted by -1 on z.
                hitPos = col.ClosestPointOnBounds(this.transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfS();
                PlaySe(13);
                mutekiCnt = 5;
                hp -= 10 * mikoAtk;
                miko.GetComponent<PlayerMiko>().GetScore(50);
                stageManager.GetComponent<StageManager>().ComboUpdate();
            }
            if (col.tag == "atkM" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(this.transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfS();
                PlaySe(13);
                mutekiCnt = 5;
                hp -= 15 * mikoAtk;
                miko.GetComponent<PlayerMiko>().GetScore(100);
                stageManager.GetComponent<StageManager>().ComboUpdate();
            }
            if (col.tag == "atkH" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(this.transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfH();
                PlaySe(18);
                mutekiCnt = 5;
                hp -= 30 * mikoAtk;
                miko.GetComponent<PlayerMiko>().GetScore(200);
                stageManager.GetComponent<StageManager>().ComboUpdate();
            }
            if (col.tag == "atkU" && mutekiCnt == 0)
            {
                hitPos = col.ClosestPointOnBounds(this.transform.position);
                hitPos.y = hitPos.y + 0.4f;
                hitPos.z = hitPos.z - 1;
                HitEfH();
                PlaySe(18);
                mutekiCnt = 5;
                hp -= 15 * mikoAtk;
                miko.GetComponent<PlayerMiko>().GetScore(150);
                stageManager.GetComponent<StageManager>().ComboUpdate();
            }
        }
        else
        {
            // Hits land fully when no guard is active or when airborne, because guarding only
            // protects on the ground. Each landed hit cancels the current attack through AtkReset.
            if (guardCnt == 0 || isGround == false)
            {
                if (col.tag == "atkS" && mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfS();
                    PlaySe(13);
                    mutekiCnt = 5;
                    hp -= 10 * mikoAtk;
                    miko.GetComponent<PlayerMiko>().GetScore(50);
                    // Airborne hits pop the object upward to keep it in the air. atkS gives 2, and
                    // atkM and atkH give 2.5.
                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2, 0); }
                    stageManager.GetComponent<StageManager>().ComboUpdate();
                    AtkReset();
                }
                if (col.tag == "atkM" && mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfS();
                    PlaySe(13);
                    mutekiCnt = 5;
                    hp -= 15 * mikoAtk;
                    miko.GetComponent<PlayerMiko>().GetScore(100);
                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0); }
                    stageManager.GetComponent<StageManager>().ComboUpdate();
                    AtkReset();
                }
                if (col.tag == "atkH" && mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    mutekiCnt = 5;
                    hp -= 30 * mikoAtk;
                    miko.GetComponent<PlayerMiko>().GetScore(200);
                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0); }
                    stageManager.GetComponent<StageManager>().ComboUpdate();
                    AtkReset();
                }
                if (col.tag == "atkU" && mutekiCnt == 0)
                {
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    mutekiCnt = 5;
                    hp -= 15 * mikoAtk;
                    miko.GetComponent<PlayerMiko>().GetScore(150);
                    stageManager.GetComponent<StageManager>().ComboUpdate();
                    // A grounded atkU hit arms uki, which EnemyAct turns into a launch. An
                    // airborne one sets knockback for 6 frames and a vertical speed of 3.
                    if (isGround == true) { uki = true; }
                    if (isGround == false) { kbCnt = 6; rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0); }
                    AtkReset();
                }
            }
            else
            {
                // Blocked hits cost 3, 5 or 5 times mikoAtk for atkS, atkM and atkU, and give no
                // score or combo. For example, with mikoAtk 2, a guarded atkM costs 10 hp instead
                // of 30.
                if (col.tag == "atkS" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    kbCnt = 3;
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 20;
                    hp -= 3f * mikoAtk;

                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2, 0); }
                }
                if (col.tag == "atkM" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    kbCnt = 3;
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 20;
                    hp -= 5f * mikoAtk;

                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2, 0); }
                }
                // atkH breaks the guard. It zeroes guardCnt, sets dmgCnt to 20 and deals full
                // damage with score, but does not update the combo.
                if (col.tag == "atkH" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    HitEfH();
                    PlaySe(18);
                    kbCnt = 4;
                    AnimNow = 9;
                    mutekiCnt = 5;
                    dmgCnt = 20;
                    guardCnt = 0;
                    hp -= 30 * mikoAtk;
                    miko.GetComponent<PlayerMiko>().GetScore(200);
                    if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0); }
                }
                if (col.tag == "atkU" && mutekiCnt == 0)
                {
                    CheckDistance();
                    hitPos = col.ClosestPointOnBounds(this.transform.position);
                    hitPos.y = hitPos.y + 0.4f;
                    hitPos.z = hitPos.z - 1;
                    GuardEf();
                    PlaySe(29);
                    AnimNow = 11;
                    mutekiCnt = 5;
                    guardCnt = 19;
                    hp -= 5f * mikoAtk;
                    if (isGround == false)
                    {
                        kbCnt = 6;
                        rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.5f, 0);
                    }
                }
            }
            
        }

        // Player contact starts a 14-frame bounce. Later physics steps in OnTriggerStay overwrite
        // it with 4 while the overlap continues.
        if (col.tag == "Player" && mutekiCnt == 0)
        {
            boundCnt = 14;
            CheckDistance();
        }
        
        // Applies regardless of the guard and sAmrAll branches above, but is still skipped if one
        // of them just set mutekiCnt this call.
        if (col.tag == "atk35p" && mutekiCnt == 0)
        {
            hitPos = col.ClosestPointOnBounds(this.transform.position);
            hitPos.y = hitPos.y + 0.4f;
            hitPos.z = hitPos.z - 1;
            HitEfH();
            PlaySe(18);
            if (sAmrAll == false) { mutekiCnt = 5; }
            hp -= 10 * mikoAtk;
            miko.GetComponent<PlayerMiko>().GetScore(200);
            if (isGround == false) { rb.linearVelocity = new Vector3(rb.linearVelocity.x, 3, 0); }
            stageManager.GetComponent<StageManager>().ComboUpdate();
        }
    }

    private void OnTriggerStay(Collider other)
    {

        // Runs every physics step while overlapping, so the bounce keeps being refreshed until
        // about 4 frames after contact ends.
        if (other.tag == "Player" && mutekiCnt == 0)
        {
            boundCnt = 4;
            CheckDistance();
        }
        // Turning points reverse the walking direction only when haikai is set, the lockout is
        // clear and the object is undamaged.
        if (other.tag == "rev" && haikai == true && haikaiCnt == 0 && dmgCnt == 0)
        {
            haikaiCnt = 8;
            if (LR == 1.0f) { LR = -1.0f; }
            else { LR = 1.0f; }
        }

        // Bumping into another object tagged Enemy, EatkS or EatkM reverses direction under the
        // same conditions.
        if ((other.tag == "Enemy" || other.tag == "EatkS" || other.tag == "EatkM") && haikai == true && haikaiCnt == 0 && dmgCnt == 0)
        {
            haikaiCnt = 8;
            if (LR == 1.0f) { LR = -1.0f; }
            else { LR = 1.0f; }
        }

    }

    //----エフェクト生成--------------------------------------------------------------

    private void EatkS(float x, float y)
    {
        // Spawned from this object's position plus the given offset, with no rotation. Callers
        // pass LR times the forward distance so the effect appears in front.
        Instantiate(eAtkS,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);
    }
    private void EatkM(float x, float y)
    {
        Instantiate(eAtkM,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);
    }
    private void EatkH(float x, float y)
    {
        Instantiate(eAtkH,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);
    }
    private void DeadEf(float x, float y)
    {
        Instantiate(efDead,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);
    }
    private void HitEfS()
    {
        // Two effects are spawned at hitPos, the hit effect and its backing effect.
        Instantiate(hitEfS, hitPos, Quaternion.identity);
        Instantiate(hitBgEfS, hitPos, Quaternion.identity);
    }
    private void HitEfH()
    {
        Instantiate(hitEfH, hitPos, Quaternion.identity);
        Instantiate(hitBgEfH, hitPos, Quaternion.identity);
    }
    private void GuardEf()
    {
        Instantiate(guardEf, hitPos, Quaternion.identity);
    }

    private void Tame01(float x, float y)
    {
        // The spawned object's Shot component receives LR, so the charge effect faces the same way
        // as this object.
        GameObject atk = Instantiate(tame01,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);

        atk.GetComponent<Shot>().GetLRtame(LR);
    }
    private void Shot01(float x, float y)
    {
        GameObject atk = Instantiate(tama01,
            this.transform.position + new Vector3(x, y, this.transform.position.z),
            Quaternion.identity);

        // Passes LR through GetLR so the projectile travels in the facing direction.
        atk.GetComponent<Shot>().GetLR(LR);
    }
    private void TankDeadEf()
    {
        Instantiate(tankDead,
            this.transform.position + new Vector3(0, 0, this.transform.position.z),
            Quaternion.identity);
    }
    private void PlaySe(int x)
    {
        // Resolves SoundManager on every call and forwards the index. This class uses indexes 13,
        // 18, 27 and 29.
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }
}
