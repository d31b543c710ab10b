/*
 * Moves an enemy or effect projectile in one of two modes. With PlayerAim set, Start fixes an
 * angle toward the player once, and Update then steps the transform along it each frame. Otherwise
 * the Rigidbody gets an initial velocity, and Update keeps re-setting its x speed. StageManager's
 * pause or timeStop freezes both movement and the cnt frame countdown. Charged shots (_tame) use a
 * Spine skeleton and are not destroyed by touching the player.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Shot : MonoBehaviour
{
    public int shotNo;
    public bool _tame = false;
    public int cnt;
    public bool PlayerAim;
    private GameObject miko;

    private Rigidbody rb;
    public bool pause;
    public int timeStop;
    public float xRote;
    private GameObject stageManager;
    public float LR;
    public float speed;
    public float speedY;
    public Vector2 speed2;

    private GameObject hit01;
    private GameObject hit02;
    private GameObject hit03;
    private GameObject hit04;
    SkeletonAnimation shotAnim;
    Spine.AnimationState shotState;

    private float rad; //狙う時のラジアン
    Vector3 Position;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerAim)
        {//狙って撃つ場合
            miko = GameObject.Find("PlayerMiko");
            rad = Mathf.Atan2(miko.transform.position.y - transform.position.y,
                miko.transform.position.x - transform.position.x
                );
            // Both components equal speed, so each frame moves speed units along the fixed angle.
            // The Vector3 is narrowed to Vector2 here.
            speed2 = new Vector3( speed, speed, 0);
        }
        stageManager = GameObject.Find("StageManager");
        transform.rotation = Quaternion.Euler(xRote, 0, 0);

        rb = GetComponent<Rigidbody>();
        if (_tame)
        {
            shotAnim = GetComponent<SkeletonAnimation>();
            shotAnim.AnimationState.Update(0);
            shotAnim.AnimationState.Apply(shotAnim.Skeleton);
        }

        hit01 = (GameObject)Resources.Load("Prefabs/Effects/TamaHit01");
        if (!PlayerAim)
        {
            // LR must already be set through GetLR or GetLRtame when Start runs, because this
            // velocity is set only once.
            rb.linearVelocity = new Vector3(LR * speed, speedY, 0);
        }
    }


    // Update is called once per frame
    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        if (pause || timeStop > 0)
        {
            return;
        }
        if (!PlayerAim)
        {
            ShotMove();
        }
        else
        {
            Position = transform.position;
            Position.x += speed2.x * Mathf.Cos(rad);
            Position.y += speed2.y * Mathf.Sin(rad);
            Position.z = 0;
            transform.position = Position;
        }

        // A cnt of 0 destroys the shot on its first unpaused frame. A negative cnt never reaches
        // 0, so the shot lives until a trigger removes it.
        if (cnt > 0)
        {
            cnt--;
        }
        if(cnt == 0)
        {
            Destroy(gameObject, 0f);
        }
    }
    void ShotMove()
    {
        // Keeping the current y velocity preserves falling or an arc, while x is held at LR *
        // speed.
        rb.linearVelocity = new Vector3(LR * speed, rb.linearVelocity.y, 0);

    }
    public void GetLR(float x)
    {
        LR = x;

    }
    public void GetLRtame(float x)
    {
        LR = x;
        Vector3 scale = transform.localScale;
        // Only exactly 1 faces right. Any other value, including 0, mirrors the object to -1.
        if (LR == 1f)
        {
            scale.x = 1;
        }
        else
        {
            scale.x = -1;
        }
        transform.localScale = scale;

    }
    private void TamaHit01()
    {
        Instantiate(hit01, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }
    void OnTriggerStay(Collider other)
    {
        // OnTriggerStay repeats every physics step while the colliders overlap, so the hit effect
        // can spawn more than once before the destroy takes effect.
        if(other.tag == "Player" && !_tame)//溜めない場合のみ対象
        {
            if(shotNo == 1)
            {
                TamaHit01();
            }
            Destroy(gameObject, 0f);
        }
        if(other.tag == "ground")
        {
            // The 0.1 second delay lets the shot linger briefly on the ground before it is
            // removed.
            Destroy(gameObject, 0.1f);
        }
    }
}
