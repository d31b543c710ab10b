/*
 * A Rigidbody projectile whose velocity (speedX, dir) comes from GetDir and is reapplied every
 * frame. Shots with nostop ignore timeStop and halt only for pause. cnt counts down from 120 and
 * destroys the shot once it drops below 0, after 121 moving frames.
 */
using UnityEngine;

public class ShotBara : MonoBehaviour
{
    public float LR;
    public float speedX;
    public float speedY;
    public float dir;
    public int cnt = 120;
    private Rigidbody rb;
    private GameObject stageManager;
    public bool pause;
    public int timeStop;
    public bool nostop;//止まるかどうか
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        stageManager = GameObject.Find("StageManager");
    }

    // Update is called once per frame
    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        if (nostop)
        {
            if (pause)
            {
                return;
            }
        }
        else
        {
            if (pause || timeStop > 0)
            {
                return;
            }
        }

        // Reapplying the velocity each frame overrides gravity and collisions, so the path stays
        // straight.
        rb.linearVelocity = new Vector3(speedX, dir, 0);
        cnt--;
        if (cnt < 0)
        {
            Destroy(gameObject, 0f);
        }
    }
    public void GetDir(float x, float d)
    {
        speedX = x;
        dir = d;

    }
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            Destroy(gameObject, 0f);
        }
    }
}
