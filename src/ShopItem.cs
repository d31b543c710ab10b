/*
 * Implements one purchasable shop item whose kind is chosen by itemNo. Start removes the item if
 * the player already owns its upgrade. Update copies the player's currency, hp and max hp each
 * frame. When the player enters the trigger with enough currency, OnTriggerEnter charges the price
 * and applies the effect. It then sets a sold flag on the shop keeper, plays a sound and destroys
 * the item. The muteki flag stops a second charge, because Destroy only takes effect at the end of
 * the frame.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ShopItem : MonoBehaviour
{
    public int itemNo;//0:たいやき、1:ダブチ、2:たいやきパーティ、3:最大体力、4:攻撃力
    private GameObject soundManager;
    private GameObject stageManager;
    private GameObject miko;
    public GameObject shop35p;

    public int supachi;
    public bool muteki;
    public int hp;
    public int mhp;

    void Start()
    {
        miko = GameObject.Find("PlayerMiko");
        hp = miko.GetComponent<PlayerMiko>().hp;
        mhp = miko.GetComponent<PlayerMiko>().mhp;
        soundManager = GameObject.Find("SoundManager");
        stageManager = GameObject.Find("StageManager");
        // Item 4 is withdrawn once atk reaches 100, and item 3 once mhp reaches 10000.
        if(miko.GetComponent<PlayerMiko>().atk >= 100 && itemNo == 4)
        {//ハンマー買ってたら
            Destroy( gameObject, 0f );
        }
        if (miko.GetComponent<PlayerMiko>().mhp >= 10000 && itemNo == 3)
        {//プラスプラス買ってたら
            Destroy(gameObject, 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The price checks in OnTriggerEnter use these copies from the last Update, not the
        // player's live values.
        supachi = miko.GetComponent<PlayerMiko>().supachi;
        hp = miko.GetComponent<PlayerMiko>().hp;
        mhp = miko.GetComponent<PlayerMiko>().mhp;
    }
    private void OnTriggerEnter(Collider other)
    {
        switch (itemNo)
        {
            case 0://たいやき
                if (other.tag == "Player"
                    && supachi >= 2000
                    && muteki == false)
                {
                    // Price table: item 0 costs 2000, item 1 10000, item 2 50000, item 3 75000 and
                    // item 4 100000.
                    miko.GetComponent<PlayerMiko>().supachi -= 2000;
                    // The heal is rounded down. For example, mhp 95 gives FloorToInt(9.5) = 9 hp.
                    miko.GetComponent<PlayerMiko>().hp += Mathf.FloorToInt(mhp * 0.1f);
                    // Items 0, 1 and 3 all set sold01, item 2 sets sold02 and item 4 sets sold03.
                    shop35p.GetComponent<Shop35P>().sold01 = true;
                    muteki = true;
                    PlaySe(22);
                    Destroy(this.gameObject, 0);
                }
                break;
            case 1://ダブチ
                if (other.tag == "Player"
                    && supachi >= 10000
                    && muteki == false)
                {
                    miko.GetComponent<PlayerMiko>().supachi -= 10000;
                    // Half of max hp, rounded down. For example, mhp 95 heals FloorToInt(47.5) =
                    // 47.
                    miko.GetComponent<PlayerMiko>().hp += Mathf.FloorToInt(mhp * 0.5f);
                    shop35p.GetComponent<Shop35P>().sold01 = true;
                    muteki = true;
                    PlaySe(22);
                    Destroy(this.gameObject, 0);
                }
                break;
            case 2://たいやきパーティ
                if (other.tag == "Player"
                    && supachi >= 50000
                    && muteki == false)
                {
                    miko.GetComponent<PlayerMiko>().supachi -= 50000;
                    // The full heal sets hp to the mhp cached in Update and also adds one life.
                    miko.GetComponent<PlayerMiko>().hp = mhp;
                    miko.GetComponent<PlayerMiko>().zanki += 1;
                    shop35p.GetComponent<Shop35P>().sold02 = true;
                    muteki = true;
                    PlaySe(22);
                    Destroy(this.gameObject, 0);
                }
                break;
            case 3://最大体力
                if (other.tag == "Player"
                    && supachi >= 75000
                    && muteki == false)
                {
                    miko.GetComponent<PlayerMiko>().supachi -= 75000;
                    // Max hp and current hp rise together, so the gap between them stays the same.
                    miko.GetComponent<PlayerMiko>().mhp += 10;
                    miko.GetComponent<PlayerMiko>().hp += 10;
                    shop35p.GetComponent<Shop35P>().sold01 = true;
                    muteki = true;
                    PlaySe(22);
                    Destroy(this.gameObject, 0);
                }
                break;
            case 4://攻撃力
                if (other.tag == "Player"
                    && supachi >= 100000
                    && muteki == false)
                {
                    miko.GetComponent<PlayerMiko>().supachi -= 100000;
                    miko.GetComponent<PlayerMiko>().atk += 0.1f;
                    shop35p.GetComponent<Shop35P>().sold03 = true;
                    muteki = true;
                    // Item 4 plays sound 23, while every other item plays 22.
                    PlaySe(23);
                    Destroy(this.gameObject, 0);
                }
                break;
            default:
                break;
        }
    }
    void PlaySe(int x)
    {

        soundManager.GetComponent<SoundManager>().PlaySound(x);

    }
}
