/*
 * Spawns the IwaTrap prefab over and over while the player is inside a horizontal window around
 * this object, and halts during a pause, time stop or talk event.
 */
using UnityEngine;

public class IwaTrap : MonoBehaviour
{
    GameObject miko, iwaTrap;
    public int cnt;
    public float mikoX, mikoY, posX, posY;
    public GameObject stageManager;
    public bool pause;
    public int timeStop;
    public bool talkEvent;
    // Start is called before the first frame update
    void Start()
    {
        stageManager = GameObject.Find("StageManager");
        miko = GameObject.Find("PlayerMiko");
        iwaTrap = (GameObject)Resources.Load("Prefabs/Effects/IwaTrap");
    }

    // Update is called once per frame
    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        talkEvent = stageManager.GetComponent<StageManager>().talkEvent;

        if (pause || timeStop > 0 || talkEvent)
        {
            return;
        }

        MikoDis();


    }

    void MikoDis()
    {
        posX = transform.position.x;
        posY = transform.position.y;
        mikoX = miko.transform.position.x;
        mikoY = miko.transform.position.y;

        // posX - mikoX between -8 and 18 means the player is up to 18 units left of the spawner or
        // up to 8 units right of it.
        if (posX - mikoX < 18.0f && posX - mikoX > -8.0f)
        {
            // A rock spawns on the first in-range frame and then every 120 frames; leaving range
            // keeps cnt, so returning resumes the count.
            if(cnt == 0)
            {
                IwaSummon();
                
            }
            cnt++;

            if(cnt == 120)
            {
                cnt = 0;
                
            }
            
        }
    }

    void IwaSummon()
    {
        // The offset adds the object's own z again, so the rock spawns at twice this z.
        Instantiate(iwaTrap, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }
}
