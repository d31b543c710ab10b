/*
 * Runs a one-shot Spine-animated helper that copies the player's facing while airborne. On the
 * ground it attacks, slides and removes itself. Each unpaused Update checks the ground, advances
 * the timed sequence in Action, then sets the animation in AnimControl. Action tracks progress in
 * actCnt and picks a state number in AnimNow, which AnimControl maps to a Spine animation.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class mikoP : MonoBehaviour
{
    SkeletonAnimation mikoPAnim;
    Spine.AnimationState mikoPState;

    Rigidbody rb;

    public LayerMask groundLayer;
    public bool isGround;
    public bool pause;
    public int timeStop;

    public GameObject miko;
    public GameObject stageManager;
    GameObject soundManager;

    public float plusX, plusY, mikoX, mikoY;
    public float LR;
    public int cnt;

    public GameObject atk35p, ef35p;

    public int AnimNow, AnimChange;
    public int actCnt;


    void Start()
    {
        miko = GameObject.Find("PlayerMiko");
        stageManager = GameObject.Find("StageManager");
        soundManager = GameObject.Find("SoundManager");

        mikoPAnim = GetComponent<SkeletonAnimation>();
        // Updating by zero and applying poses the skeleton at once, so the first rendered frame is
        // not in its setup pose.
        mikoPAnim.AnimationState.Update(0);
        mikoPAnim.AnimationState.Apply(mikoPAnim.Skeleton);
        rb = GetComponent<Rigidbody>(); 


        GetResources();

        MikoPos();
    }

    void GetResources()
    {
        atk35p = (GameObject)Resources.Load("Prefabs/Effects/Atk35P");
        ef35p = (GameObject)Resources.Load("Prefabs/Effects/Slash35P");
    }

    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;

        if (pause || timeStop > 0)
        {
            return;
        }

        isGround = CheckGround();

        Action();
        AnimControl();

        if (cnt > 0)
        {
            cnt--;
        }
    }

    void MikoPos()
    {
        LR = miko.GetComponent<PlayerMiko>().LR;

        // Only an LR of exactly 1 faces right; any other value mirrors the skeleton.
        if (LR == 1.0f)
        {
            mikoPAnim.skeleton.ScaleX = 1.0f;
        }
        else
        {
            mikoPAnim.skeleton.ScaleX = -1.0f;
        }

    }

    bool CheckGround()
    {

        // The ray starts 0.2 above the pivot and reaches 0.4, so ground up to 0.2 below the pivot
        // counts.
        Ray ray = new Ray(transform.position + Vector3.up * 0.2f, Vector3.down);
        float dis = 0.4f;

        return Physics.Raycast(ray, dis);
    }

    void Action()
    {
        // While airborne, actCnt does not advance, so the sequence starts only after landing.
        if (!isGround)
        {
            MikoPos();
            AnimNow = 4;
        }
        else
        {
            if (actCnt < 45)
            {
                // On the first grounded frame, the attack and slash prefabs spawn at this
                // position.
                if(actCnt == 0)
                {
                    mikoPatk(0, 0);
                    mikoPeffect(0, 0);
                }

                AnimNow = 5;
            }

            else if (actCnt < 75)
            {
                // Frames 45 to 74 slide at LR times 2 horizontally and keep the vertical speed;
                // from 75 on the velocity is not set and the last animation stays.
                AnimNow = 3;
                rb.linearVelocity = new Vector3(LR * 2, rb.linearVelocity.y, 0.0f);
            }
           

            if(actCnt == 1)
            {
                PlaySe(19);
            }

            // The object is removed at actCnt 105, on its 106th grounded frame.
            if(actCnt == 105)
            {
                Destroy(gameObject, 0);
            }

            actCnt++;
        }

    }

    void AnimControl()
    {
        switch (AnimNow)
        {
            case 0:
                // AnimChange remembers the last state sent, so SetAnimation runs only on a change
                // and a playing animation is not restarted each frame.
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "stand", true);
                    AnimChange = AnimNow;
                }
                break;
            case 1:
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "walk", true);
                    AnimChange = AnimNow;
                }

                break;

            case 2:
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "dash", true);
                    AnimChange = AnimNow;
                }

                break;

            case 3:
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "house", false);
                    AnimChange = AnimNow;
                }
                break;

            case 4:
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "atk00", true);
                    AnimChange = AnimNow;
                }

                break;

            //Attack
            case 5:
                if (AnimChange != AnimNow)
                {
                    mikoPAnim.state.SetAnimation(0, "atk01", false);
                    AnimChange = AnimNow;
                }
                break;

        }
    }

    void mikoPatk(float x, float y)
    {
        Instantiate(atk35p, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }

    void mikoPeffect(float x, float y)
    {
        Instantiate(ef35p, transform.position + new Vector3(x, y, transform.position.z), Quaternion.identity);
    }


    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }
}
