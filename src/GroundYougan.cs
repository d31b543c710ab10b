/*
 * Moves its object along a repeating four-phase path and freezes while the StageManager reports a
 * pause or time stop.
 */
using UnityEngine;

public class GroundYougan : MonoBehaviour
{
    public float posx;
    public float posy;
    public float posz;
    public int moveCnt;
    public bool plus;
    public bool pause;
    public int timeStop;
    GameObject stageManager;

    // Start is called before the first frame update
    void Start()
    {
        stageManager = GameObject.Find("StageManager");
        moveCnt = 0;
        posx = 0.1f;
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
        
        // Each 60-frame phase moves 1.2 units sideways and 0.12 vertically, so the object loops
        // back near its start.
        if(moveCnt < 60)
        {
            posx = 0.02f;
            posy = 0.002f;
        }
        else if(moveCnt < 120)
        {
            posx = -0.02f;
            posy = 0.002f;
        }
        else if(moveCnt < 180)
        {
            posx = 0.02f;
            posy = -0.002f;
        }
        else            
        {
            posx = -0.02f;
            posy = -0.002f;
        }

        // Translate steps once per frame rather than per second, so the speed follows the frame
        // rate.
        transform.Translate(posx, posy, posz);

        // moveCnt runs from 0 to 240, so the last phase gets 61 frames and a full cycle takes 241
        // frames.
        if(moveCnt < 240)
        {
            moveCnt++;
        }
        else
        {
            moveCnt = 0;
        }
    }
}
