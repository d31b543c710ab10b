/*
 * Plays a short spinning, growing and fading burst, then destroys itself after 10 frames that are
 * not paused.
 */
using UnityEngine;

public class GuardEffect : MonoBehaviour
{
    public int cnt;
    public float alpha;
    public float x;
    public float z;
    Rigidbody2D rb2d;
    SpriteRenderer sp;
    public bool pause;
    public int timeStop;
    GameObject stageManager;

    // Start is called before the first frame update
    void Start()
    {
        cnt = 10;
        alpha = 1.0f;
        x = 0.0f;
        z = 0.0f;
        rb2d = GetComponent<Rigidbody2D>();
        sp = GetComponent<SpriteRenderer>();
        stageManager = GameObject.Find("StageManager");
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

        Color color = sp.color;
        color.a = alpha;
        sp.color = color;
        // Scale and rotation use last frame's values, so the first frame draws at scale 0.
        transform.localScale = new Vector2(x,x);
        // z grows by 15 each frame and is added as a further rotation, so the spin speeds up: 0,
        // 15, 30 degrees and so on.
        transform.Rotate(0, 0, z);

        // Fading starts once cnt drops below 6; five steps of 0.2 take alpha from 1 to 0.
        if (alpha > 0.0f && cnt < 6)
        {
            alpha -= 0.2f;
        }
        if (cnt > 0)
        {
            x += 0.03f;
            z += 15.0f;
        }
        if (cnt > 0)
        {
            cnt--;
        }

        if (cnt == 0)
        {
            Destroy(gameObject, 0);
        }
    }
}
