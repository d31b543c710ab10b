/*
 * An attack effect that follows the player. Each frame, unless the stage is paused or
 * time-stopped, it mirrors its skeleton to the player's facing and sits at the player's position
 * plus a facing-adjusted offset. When mikoP is set it stays where it spawned. cnt counts frames
 * down to its removal, and a negative value never reaches 0.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class Slash : MonoBehaviour
{
    SkeletonAnimation slashAnim;
    Spine.AnimationState slashState;
    public bool pause;
    public int timeStop;
    public GameObject miko;
    public GameObject stageManager;
    public float plusX;
    public float plusY;
    public float mikoX;
    public float mikoY;
    public float LR;
    public int cnt;
    public bool mikoP;
    // Start is called before the first frame update
    void Start()
    {
        miko = GameObject.Find("PlayerMiko");
        stageManager = GameObject.Find("StageManager");
        slashAnim = GetComponent<SkeletonAnimation>();
        slashAnim.AnimationState.Update(0);
        slashAnim.AnimationState.Apply(slashAnim.Skeleton);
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
        MikoPos();
        if (cnt > 0)
        {
            cnt--;
        }
        if (cnt == 0)
        {
            Destroy(gameObject, 0f);
        }
    }
    private void MikoPos()
    {
        if (this.mikoP)
        {
            return;
        }
        LR = miko.GetComponent<PlayerMiko>().LR;
        // Only an LR of exactly 1 faces right. Anything else is mirrored.
        if (LR == 1)
        {
            slashAnim.skeleton.ScaleX = 1f;
        }
        else
        {
            slashAnim.skeleton.ScaleX = -1f;
        }
        mikoX = miko.transform.position.x;
        mikoY = miko.transform.position.y;
        // The x offset flips with facing. For example, a player at x 2 with plusX 0.5 and LR -1
        // gives x 1.5. The value is written to localPosition, so it is relative to the parent if
        // there is one.
        gameObject.transform.localPosition = new Vector3(mikoX + plusX * LR, mikoY + plusY, -1f);//z位置を固定
    }
}
