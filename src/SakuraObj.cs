/*
 * Fades and spins a UI Image every frame and destroys its object when the cnt countdown reaches
 * zero. All work is skipped while StageManager reports pause or a positive timeStop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SakuraObj : MonoBehaviour
{
    public int cnt;
    public bool pause;
    public int timeStop;
    public float xRote;

    private GameObject stageManager;
    public float alpha;

    // Start is called before the first frame update
    void Start()
    {
        stageManager = GameObject.Find("StageManager");
        alpha = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;
        if (pause || timeStop > 0) { return; }

        //アルファ値を変える（スプライト）
        GetComponent<Image>().color = new Color(1, 1, 1, alpha);
        //回転する
        transform.rotation = Quaternion.Euler(0, 0, xRote);
        xRote += 20;
        if (alpha > 0) { alpha -= 0.03f; }
        if (cnt > 0) { cnt--; }
        // A cnt of 0 destroys the object on the first unpaused frame, and 1 destroys it one frame
        // later. A negative cnt is never decremented, so the object then stays.
        if (cnt == 0) { Destroy(gameObject, 0.0f); }

    }
}
