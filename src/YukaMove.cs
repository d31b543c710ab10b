/*
 * Moves a platform back and forth with Translate. Speed eases in over the first 20 frames of each
 * leg and out over the last 20, and direction reverses every maxCnt frames. Start builds an
 * axis-aligned box from the start position plus moveX and moveY times maxCnt, and each frame
 * clamps the position into it. The platform stands still while StageManager reports pause, time
 * stop or a talk event.
 */
using UnityEngine;

public class YukaMove : MonoBehaviour
{
    public int cnt;
    public int maxCnt;
    public float moveX;
    public float moveY;
    public float mX;
    public float mY;
    public GameObject stageManager;
    public bool pause;
    public int timeStop;
    public bool talkEvent;

    public float posX1;
    public float posX2;
    public float posY1;
    public float posY2;

    public Vector3 pos;

    public float max = 1f;

    void Start() {
        stageManager = GameObject.Find("StageManager");
        posX1 = this.transform.position.x;
        posY1 = this.transform.position.y;
        posX2 = posX1 + moveX * maxCnt;
        posY2 = posY1 + moveY * maxCnt;

        float x1 = posX1;
        float x2 = posX2;
        float y1 = posY1;
        float y2 = posY2;

        // Swapping keeps posX1 and posY1 as the lower bounds even when a move value is negative;
        // for example, moveY -0.05 and maxCnt 200 from y 3 gives bounds -7 to 3.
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

        // Adds 5% of the move value per frame, so after 20 frames mX reaches moveX and is capped
        // there.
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

        // The last 20 frames take speed back off, and the sign test stops mX and mY from
        // overshooting zero into reverse.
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

        Vector3 speed = new Vector3(mX*max, mY*max, 0);
        // Translate moves along local axes by a fixed amount per frame, not scaled by frame time.
        transform.Translate(speed);

        cnt++;
        // Flipping max sends the next leg the opposite way.
        if(cnt == maxCnt){
            max*=-1;
            cnt = 0;
        }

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
