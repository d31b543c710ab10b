/*
 * A pickup that grants money or healing through PlayerMiko by itemNo, then removes itself. Unless
 * noGravity is set, it hops whenever its ground ray finds a surface. Each pickup takes two trigger
 * entries: the first only advances deadCnt, the second grants the reward, and Update destroys the
 * object once deadCnt passes 1.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int itemNo;
    public bool noGravity;
    public int Cnt;
    public GameObject miko;
    public bool pause;
    public int timeStop;
    GameObject stageManager;
    public LayerMask groundLayer;
    public bool isGround;
    Rigidbody rb;
    int deadCnt;
    // Start is called before the first frame update
    void Start()
    {
        miko = GameObject.Find("PlayerMiko");
        stageManager = GameObject.Find("StageManager");
        rb = GetComponent<Rigidbody>();

        // Floating items turn off rigidbody gravity and also skip the hop in Update.
        if (noGravity)
        {
            rb.useGravity = false;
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

        isGround = CheckGround();
        // The 24-frame Cnt cooldown stops the hop from firing again while the item is still within
        // ray range of the ground.
        if (isGround && Cnt == 0 && !noGravity)
        {
            rb.linearVelocity = new Vector3(rb.linearVelocity.x, 2.0f, 0.0f);
            Cnt = 24;
            isGround = false;
        }

        if (Cnt > 0)
        {
            Cnt--;
        }

        if (deadCnt > 1)
        {
            Destroy(gameObject, 0);
        }
    }

    bool CheckGround()
    {

        // The ray starts 0.1 above the pivot and reaches 0.4, so any collider up to 0.3 below the
        // pivot counts as ground.
        Ray ray = new Ray(transform.position + Vector3.up * 0.1f, Vector3.down);
        float dis = 0.4f;

        return Physics.Raycast(ray, dis);
    }

    void OnTriggerEnter(Collider col)
    {
        // The "muteki  " tag only counts for the first entry; the reward entry needs the "Player"
        // tag.
        if (col.tag == "Player" || (col.tag == "muteki  " && deadCnt == 0))
        {
            if(deadCnt == 1)
            {
                // itemNo 1 to 7 pass equal amounts to GetKane, and 10 to 12 call GetKaihuku; any
                // other number grants nothing but still advances deadCnt.
                switch (itemNo)
                {
                    case 1:
                        miko.GetComponent<PlayerMiko>().GetKane(100, 100);
                        break;
                    case 2:
                        miko.GetComponent<PlayerMiko>().GetKane(200, 200);
                        break;
                    case 3:
                        miko.GetComponent<PlayerMiko>().GetKane(500, 500);
                        break;
                    case 4:
                        miko.GetComponent<PlayerMiko>().GetKane(1000, 1000);
                        break;
                    case 5:
                        miko.GetComponent<PlayerMiko>().GetKane(3000, 3000);
                        break;
                    case 6:
                        miko.GetComponent<PlayerMiko>().GetKane(5000, 5000);
                        break;
                    case 7:
                        miko.GetComponent<PlayerMiko>().GetKane(10000, 10000);
                        break;
                    case 10:
                        miko.GetComponent<PlayerMiko>().GetKaihuku(1000, 0.1f);
                        break;
                    case 11:
                        miko.GetComponent<PlayerMiko>().GetKaihuku(2500, 0.5f);
                        break;
                    case 12:
                        miko.GetComponent<PlayerMiko>().GetKaihuku(5000, 1.0f);
                        break;

                }

            }

            deadCnt++;
        }
    }
}
