using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-gauge overlay: below per it stays at alpha 0.1; at per or above it blinks over 100 frames,
/// rising from 0.1 to 0.6 at cnt 50 and falling back.
/// </summary>
public class SpGaugeFull : MonoBehaviour
{
    public float a;//透明度
    public int mp;//現在MP
    public int per;//満タン基準値
    public int cnt;//カウンター
    private GameObject stageManager;
    // Start is called before the first frame update
    void Start()
    {
        stageManager = GameObject.Find("StageManager");
        a = 0;
    }

    // Update is called once per frame
    void Update()
    {
        mp = stageManager.GetComponent<StageManager>().mp;
        if(mp < per)
        {
            a = 0;
            GetComponent<Image>().color = new Color(1, 1, 1, a);//透明度を変更して明るく発光
        }
        else
        {
            if (cnt < 50)
            {
                a = cnt * 0.01f;
            }
            else
            {
                a = (100 - cnt) * 0.01f;
            }
        }
        GetComponent<Image>().color = new Color(1, 1, 1, a + 0.1f);//透明度を変更して明るく発光
        // cnt cycles even while the gauge is below per, so the blink starts mid-cycle when it
        // fills.
        if (cnt < 99)
        {
            cnt++;
        }
        else
        {
            cnt = 0;
        }
    }
}
