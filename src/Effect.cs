/*
 * A Unity component that runs a visual effect for a frame count in cnt and then destroys its
 * object. Each frame it reads pause and timeStop from the StageManager object and stops there
 * while paused, or during time stop unless nostop is set. GetLR mirrors the Spine skeleton and
 * GetDir turns it.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Effect : MonoBehaviour
{
    public float LR = 1f;
    public int cnt;
    public bool PlayerAim;
    private GameObject miko;
    public float dir;
    public bool spainAnim;
    private SkeletonAnimation effectAnim;
    private AnimationState effectState;
    public bool pause;
    public int timeStop;
    public float xRote;
    private GameObject stageManager;
    private StageManager _sm;
    public bool nostop;
    void Start()
    {
        if (spainAnim)
        {
            effectAnim = GetComponent<SkeletonAnimation>();
            // Updating by zero time and then applying poses the skeleton from its current
            // animation without advancing it.
            effectAnim.AnimationState.Update(0f);
            effectAnim.AnimationState.Apply(effectAnim.Skeleton);
        }
        if (PlayerAim)
        {
            miko = GameObject.Find("PlayerMiko");
        }

        stageManager = GameObject.Find("StageManager");


        transform.rotation = Quaternion.Euler(xRote, 0, 0);
    }

    void Update()
    {
        _sm = stageManager.GetComponent<StageManager>();

        pause = _sm.pause;
        timeStop = _sm.timeStop;

        if (!nostop)
        {
            if (pause || timeStop > 0)
            {
                return;
            }
        }
        else
        {
            if (pause)
            {
                return;
            }
        }

        if (PlayerAim)
        {
            // Tracks the player 0.25 units higher, with z fixed at -1.
            transform.position = new Vector3(miko.transform.position.x, miko.transform.position.y+0.25f, -1);
        }

        if (cnt > 0)
        {
            cnt--;
        }
        // With cnt 3, counted frames leave 2, 1, 0, so the object is destroyed on the third; a
        // negative cnt never reaches zero.
        if (cnt == 0)
        {
            Destroy(this.gameObject, 0);
        }
    }

    public void GetLR(float _LR,float d)
    {
        LR = _LR;
        dir = d;

        effectAnim = this.GetComponent<SkeletonAnimation>();
        effectAnim.AnimationState.Update(0f);
        effectAnim.AnimationState.Apply(effectAnim.Skeleton);
        // Any value other than exactly 1 mirrors the skeleton.
        if (LR == 1)
        {            
            effectAnim.skeleton.ScaleX = 1;
        }
        else
        {
            effectAnim.skeleton.ScaleX = -1;
        }
    }

    public void GetDir(float d)
    {
        dir = d;

        // Rotate adds to the current rotation, so repeated calls accumulate.
        transform.Rotate(new Vector3(0, 0, dir));
    }
}
