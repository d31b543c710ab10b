using UnityEngine;

/// <summary>
/// Enemy beam segment: flies along LR at speed, with dir as its vertical speed, for cnt unpaused
/// frames, then removes itself.
/// </summary>
public class Beam : MonoBehaviour
{
    public float LR;
    public float speed;
    public float dir;
    public int cnt = 30;
    private Rigidbody rb;
    private GameObject stageManager;
    public bool pause;
    public int timeStop;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        stageManager = GameObject.Find("StageManager");
    }

    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        if (pause || timeStop > 0)
        {
            return;
        }

        rb.linearVelocity = new Vector3(LR * speed, dir, 0);
        cnt--;
        if (cnt < 0)
        {
            Destroy(gameObject, 0f);
        }
    }

    public void GetLR(float _LR, float _speed, float _dir)
    {
        LR = _LR;
        speed = _speed;
        dir = _dir;
        Vector3 scale = transform.localScale;
        // Any LR other than exactly 1 mirrors the beam, as Shot does.
        if (LR == 1f)
        {
            scale.x = 1;
        }
        else
        {
            scale.x = -1;
        }
        transform.localScale = scale;
    }
}
