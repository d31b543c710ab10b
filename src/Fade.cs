/*
 * Drives a full-screen UI Image overlay whose fade style is set by fadeNo. Mode 0 fades opaque
 * black out, mode 1 fades black in, mode 2 flashes a blue tint up and down, and mode 3 does a fast
 * black fade-out. Start sets the color and frame count, and each Update paints the color, steps
 * alpha in AlphaSet and counts cnt down.
 */
using UnityEngine;
using UnityEngine.UI;


public class Fade : MonoBehaviour
{
    public int fadeNo;
    public int cnt;
    public float alpha;
    public float r;
    public float g;
    public float b;
    public bool pause;
    public int timeStop;
    public bool unPause;
    GameObject stageManager;

    // Start is called before the first frame update
    void Start()
    {
        // Mode 3 never reads StageManager, so it can run in a scene without one.
        if(fadeNo != 3)
        {
            stageManager = GameObject.Find("StageManager");
        }

        switch (fadeNo)
        {
            case 0:
                alpha = 1.0f;
                cnt = 100;
                r = 0.0f;
                g = 0.0f;
                b = 0.0f;
                break;
            case 1:
                alpha = 0.0f;
                cnt = 100;
                r = 0.0f;
                g = 0.0f;
                b = 0.0f;
                break;
            case 2:
                alpha = 0.0f;
                cnt = 30;
                r = 0.0f;
                g = 0.0f;
                b = 0.5f;
                break;
            case 3:
                alpha = 1.0f;
                cnt = 30;
                r = 0.0f;
                g = 0.0f;
                b = 0.0f;
                break;
        }

        GetComponent<Image>().color = new Color(r, g, b, alpha);
    }

    // Update is called once per frame
    void Update()
    {
        // Modes 0 and 2 freeze during a pause or time stop unless unPause is set; modes 1 and 3
        // keep running.
        if (fadeNo != 1 && fadeNo != 3)
        {
            pause = stageManager.GetComponent<StageManager>().pause;
            timeStop = stageManager.GetComponent<StageManager>().timeStop;

            if (pause || timeStop > 0)
            {
                if (!unPause)
                {
                    return;
                }
            }
        }

        // The color is painted before AlphaSet runs, so the screen shows the previous frame's
        // alpha.
        GetComponent<Image>().color = new Color(r, g, b, alpha);

        AlphaSet();
        if (cnt > 0)
        {
            cnt--;
        }
        // Mode 1 is never hidden and stays active once cnt reaches 0.
        if (cnt == 0 && fadeNo != 1)
        {
            // Mode 2 rewinds cnt and alpha here because Start does not run again on re-enable, so
            // the flash can replay.
            if (fadeNo == 2)
            {
                cnt = 30;
                alpha = 0.0f;
            }
            gameObject.SetActive(false);
        }
    }

    void AlphaSet()
    {
        switch (fadeNo)
        {
            case 0:
                alpha -= 0.02f;
                break;
            case 1:
                alpha += 0.01f;
                break;
            case 2:
                // With cnt starting at 30, frames 30..21 raise alpha to 0.5, frames 20..10 hold
                // it, and frames 9..1 lower it to 0.05.
                if (cnt > 20)
                {
                    alpha += 0.05f;
                }
                if (cnt < 10)
                {
                    alpha -= 0.05f;
                }
                break;
            case 3:
                alpha -= 0.1f;
                break;
        }
    }
}
