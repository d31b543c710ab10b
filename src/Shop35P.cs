/*
 * Drives the shop keeper of the shop scene. Start finds the player, sound and stage objects, poses
 * the Spine skeleton and fills the message tables. Each frame Update first refreshes the player's
 * position and currency, turning the skeleton to face the player. It then picks one of three shop
 * lines from the player's x position. ParaTalk is a typewriter variant that reveals
 * talkMsg[talkNo] one character per call.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class Shop35P : MonoBehaviour
{
    public Text shopTxt;
    public Text goodsTxt;
    public bool sold01;
    public bool sold02;
    public bool sold03;
    private Rigidbody rb;
    public LayerMask groundLayer;
    public bool isGround = false;

    SkeletonAnimation enemyAnim;
    Spine.AnimationState enemyState;


    public int AnimChange;
    public int AnimNow;
    public float LR;

    public float playerX;
    public float playerY;
    private GameObject miko;

    public Vector3 hitPos;
    public bool pause;
    public int timeStop;
    public bool talkEvent;
    public bool near;

    public float playerPosX;

    private GameObject soundManager;
    private GameObject stageManager;
    public int supachi;
    public int paraCnt;
    public int maxPara;
    public bool paraWait;
    public int talkNo;

    private string[] talkMsg = new string[9];
    private string[] goodsMsg = new string[9];


    void Start()
    {
        miko = GameObject.Find("PlayerMiko");
        soundManager = GameObject.Find("SoundManager");
        stageManager = GameObject.Find("StageManager");
        enemyAnim = GetComponent<SkeletonAnimation>();
        // Update(0) followed by Apply poses the skeleton in its starting animation before the
        // first render, so it does not appear unposed for a frame.
        enemyAnim.AnimationState.Update(0);
        enemyAnim.AnimationState.Apply(enemyAnim.Skeleton);
        rb = GetComponent<Rigidbody>();
        MsgList();
    }
    // Update is called once per frame
    void Update()
    {
        // CheckDistance must run first because ShopMsg reads the playerX it refreshes.
        CheckDistance();
        ShopMsg();
    }
    void CheckDistance()
    {
        supachi = miko.GetComponent<PlayerMiko>().supachi;
        playerX = miko.transform.position.x;
        playerY = miko.transform.position.y;
        // The player to the right gives ScaleX 1. Equal x positions fall into the else branch and
        // face left.
        if (transform.position.x - playerX < 0)
        {
            LR = 1f;
            enemyAnim.skeleton.ScaleX = 1f;
        }
        else
        {
            LR = -1f;
            enemyAnim.skeleton.ScaleX = -1f;
        }
    }

    void ShopMsg()
    {
        // Worked cases: playerX 3.0 shows talkMsg[0], 5.9 or more shows talkMsg[1], and -1.93 or
        // less shows talkMsg[2].
        if (playerX > -1.93f && playerX < 5.9)
        {
            shopTxt.text = talkMsg[0];
        }
        else if (playerX >= 5.9)
        {
            shopTxt.text = talkMsg[1];
        }
        else
        {
            shopTxt.text = talkMsg[2];
        }
    }
    void ParaTalk()
    {
        // paraCnt is the number of characters shown, and Substring needs it to stay at or below
        // the length. The first call shows an empty string. For a 20-character line, each call
        // grows the text by one and plays sound 0 until all 20 are shown, after which calls just
        // repeat the full text silently.
        maxPara = talkMsg[talkNo].Length;
        if (paraCnt <= maxPara)
        {//maxより小さい場合だけ沸く
            string talk = talkMsg[talkNo].Substring(0, paraCnt);
            shopTxt.text = talk;
            if (paraCnt < maxPara)
            {
                PlaySe(0);
                paraCnt += 1;
            }
        }
    }
    private void MsgList()
    {
        // ShopMsg reads only indexes 0–2 of talkMsg.
        talkMsg[0] = "35P\n「すぱちがあれば、好きなアイテムと交換してあげるよ\n 欲しい物があれば、ジャンプして取ってね\n 間違って買ってもすぱちは返さないよ」";
        talkMsg[1] = "35P\n「そこに気づくとは…\n みんなにはナイショだよ…」";
        talkMsg[2] = "35P\n「そっちは出口だよ\n 買い忘れはない？」";

        goodsMsg[0] = "ダブチは体力を半分\n回復するよ\n値段は10,000すぱちだよ\n\n";
        goodsMsg[1] = "たいやきは体力を全快\nした上に残機が増えるよ\n値段は50,000すぱちだよ\n\n";
        goodsMsg[3] = "ハンマーが2段階までパワーアップして、敵に与えるダメージが増えるよ\n値段は150,000すぱちだよ\n\n";
        goodsMsg[8] = "売り切れだよ\n\n\n\n";
        
    }
    void PlaySe(int x)
    {//0は会話用

        // The SoundManager component is looked up on every call.
        soundManager.GetComponent<SoundManager>().PlaySound(x);

    }
}
