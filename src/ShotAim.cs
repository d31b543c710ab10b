/*
 * A straight-line projectile aimed once at the player when it spawns. It moves a fixed step per
 * frame while the stage is not paused, time-stopped or in a talk event, and it expires after cnt
 * frames or on touching the player.
 */
using UnityEngine;

public class ShotAim : MonoBehaviour
{
    public GameObject targetObject;
    public Vector2 speed = new Vector2(0.05f, 0.05f);
    private float rad;

    private Vector2 Position;

    public int cnt = 60;
    public GameObject stageManager;
    public bool pause;
    public int timeStop;
    public bool talkEvent;
    // Start is called before the first frame update
    void Start()
    {
        targetObject = GameObject.Find("PlayerMiko");
        stageManager = GameObject.Find("StageManager");
        // Adding 0.5 to the y difference aims at a point half a unit above the player's position.
        rad = Mathf.Atan2(targetObject.transform.position.y - transform.position.y + 0.5f,
            targetObject.transform.position.x - transform.position.x
            );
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
        Position = transform.position;
        // With the default 0.05 on both axes, each frame moves 0.05 units along the aim angle.
        Position.x += speed.x * Mathf.Cos(rad);
        Position.y += speed.y * Mathf.Sin(rad);
        transform.position = Position;
        if (cnt > 0)
        {
            cnt--;
        }
        if (cnt == 0)
        {
            Destroy(gameObject, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Destroy(gameObject, 0f);
        }
    }
}
