/*
 * Moves a spinning blade back and forth through its Rigidbody velocity. Speed eases in over the
 * first 20 frames of each leg and out over the last 20, and direction and spin reverse every
 * maxCnt frames. Start derives an axis-aligned box from the start position plus moveX and moveY
 * times maxCnt, and each frame clamps the position into it. Everything freezes while StageManager
 * reports pause, time stop or a talk event.
 */
using UnityEngine;

public class TrapYaiba : MonoBehaviour
{
    public float dir;
    public float dir2;
    public int cnt;
    public int maxCnt;
    public float moveX;
    public float moveY;
    public float mX;
    public float mY;

    public float posX1;
    public float posX2;
    public float posY1;
    public float posY2;

    public Vector3 pos;

    public float max = 1f;

    public Rigidbody rb;

    public GameObject stageManager;
    public bool pause;
    public int timeStop;
    public bool talkEvent;

    void Start() {
        rb = GetComponent<Rigidbody>();
        stageManager = GameObject.Find("StageManager");

        posX1 = this.transform.position.x;
        posY1 = this.transform.position.y;
        // The far corner assumes moveX and moveY are whole per-frame steps over one leg of maxCnt
        // frames.
        posX2 = posX1 + moveX * maxCnt;
        posY2 = posY1 + moveY * maxCnt;

        float x1 = posX1;
        float x2 = posX2;
        float y1 = posY1;
        float y2 = posY2;

        // Swapping keeps posX1 and posY1 as the lower bounds, so negative move values still give a
        // valid box; for example, a start x of 10 with moveX -0.1 and maxCnt 100 gives bounds 0 to
        // 10.
        if (posX1 - posX2 > 0){
            posX1 = x2;
            posX2 = x1;
        }

        if (posY1 - posY2 > 0) {
            posY1 = y2;
            posY2 = y1;
        }
    }

    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        talkEvent = stageManager.GetComponent<StageManager>().talkEvent;

        if (pause || timeStop > 0 || talkEvent) {
            return;
        }

        // Each frame adds 5% of the move value, so full speed is reached after 20 frames and is
        // capped at moveX.
        if(cnt < 20){
            mX += moveX * 0.05f;
            if(Mathf.Abs(mX) > Mathf.Abs(moveX)){
                mX = moveX;
            }

            mY += moveY * 0.05f;
            if(Mathf.Abs(mY) > Mathf.Abs(moveY)){
                mY = moveY;
            }
        }

        // Slows down by the same step, and the sign check stops mX and mY from crossing past zero
        // into reverse.
        if(cnt > maxCnt - 20){
            mX -= moveX * 0.05f;
            if(mX * moveX < 0){
                mX = 0;
            }

            mY -= moveY * 0.05f;
            if(mY * moveY < 0){
                mY = 0;
            }
        }

        // max starts at 1 and flips sign each leg, which sends the blade back the way it came.
        rb.linearVelocity = new Vector3(mX*max, mY*max, 0);

        cnt++;
        if(cnt == maxCnt){
            max*=-1;
            cnt = 0;
            // dir is the per-frame spin in degrees added to dir2, so the rotation reverses
            // together with travel.
            dir*=-1;
        }

        dir2 += dir;

        transform.eulerAngles = new Vector3(0, 0, dir2);

        pos = this.transform.position;
        // Clamping uses the two-argument Vector3, which also resets z to 0.
        if(pos.x < posX1){
            this.transform.position = new Vector3(posX1, this.transform.position.y);
        }

        if(pos.x > posX2){
            this.transform.position = new Vector3(posX2, this.transform.position.y);
        }

        if(pos.y < posY1){
            this.transform.position = new Vector3(this.transform.position.x, posY1);
        }

        if(pos.y > posY2){
            this.transform.position = new Vector3(this.transform.position.x, posY2);
        }
    }
}
