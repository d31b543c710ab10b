/*
 * Holds a rolling rock still during a pause, time stop or talk event, then gives back its speed
 * when play resumes. It is destroyed with an effect and sound when it touches the player or a
 * "rev" collider. Its first touch of an "OnSound" trigger plays a landing sound once.
 */
using UnityEngine;

public class KoroIwa : MonoBehaviour
{
    public GameObject stageManager;
    public GameObject soundManager;
    public GameObject miko;
    public Rigidbody rb;
    public bool chakuchi;
    GameObject tankDead;
    public bool pause;
    public int timeStop;
    public bool talkEvent;
    public bool stop;
    public Vector3 force;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        stageManager = GameObject.Find("StageManager");
        soundManager = GameObject.Find("SoundManager");
        miko = GameObject.Find("PlayerMiko");
        tankDead = (GameObject)Resources.Load("Prefabs/Effects/TankDead");
    }

    // Update is called once per frame
    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        talkEvent = stageManager.GetComponent<StageManager>().talkEvent;

        if (pause || timeStop > 0 || talkEvent)
        {
            // Velocity is captured only on the first frozen frame, since later frames would read
            // the zero set below.
            if (!stop)
            {
                force = rb.linearVelocity;
            }

            stop = true;

            // Zeroing on every frozen frame cancels any speed the physics step adds between
            // frames.
            Vector3 nowStop = new Vector3(0, 0, 0);
            rb.linearVelocity = nowStop;
            return;
        }

 
        // The first free frame gives back the velocity captured when the freeze began.
        Vector3 nowMove = new Vector3(force.x, force.y, 0);
        if (stop)
        {
            // Resuming drops the z velocity, which keeps motion in the x-y plane.
            rb.linearVelocity = nowMove;
        }
        stop = false;

    }

    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }

    void TankDeadEf()
    {
        Instantiate(tankDead, transform.position + new Vector3(0, 0, transform.position.z), Quaternion.identity);
    }

    /// <summary>
    /// Triggers are not gated by the freeze, so a frozen rock can still be destroyed on contact.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player" || other.tag == "rev")
        {
            TankDeadEf();
            PlaySe(19);
            Destroy(gameObject, 0);
        }

        if (other.tag == "OnSound" && chakuchi == false)
        {
            PlaySe(34);
            chakuchi = true;
        }
    }

}
