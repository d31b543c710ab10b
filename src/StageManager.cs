/*
 * Runs one stage scene's game flow as a state machine advanced by frame counters. Awake reads the
 * system file and then the save slot it names. Start sets the stage timer, looks up scene objects,
 * places the player at a checkpoint and pushes the saved stats to PlayerMiko. Update then checks
 * its modes in a fixed order (return to title, shop transition, staff roll, talk, result screen,
 * pause, hit stop, death), and most of them end the frame early. Player stats come in through
 * GetPlayerData, go out through SendPlayerData and are drawn by SendUi, and DataSave and
 * SaveSystemFile write them before most scene loads so the next scene's Awake can read them back.
 * Talk events fill talkMsg with the current stage's lines, type them out one character per frame
 * and swap portraits per line, while clears add score and supachi and insert the run into a
 * ten-place high-score table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

/// <summary>
/// Everything that must outlive a scene load is written to the ES3 files, because each scene starts
/// with fresh field values that Awake reloads. resuCnt, shopCnt, shopExitCnt and deadCnt only start
/// their sequences when they are already above zero, and this class never raises them from zero.
/// </summary>
public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Only ResultPop reads this flag, and it sets the flag to true immediately before testing it.
    /// </summary>
    public bool trial;
    /// <summary>
    /// When true, Update does nothing but the 120-frame fade counted by toTitleCnt and then loads
    /// the Title scene.
    /// </summary>
    public bool toTitle;
    /// <summary>
    /// Frames since toTitle was set; the fade starts at 0 and the scene loads at 120.
    /// </summary>
    [SerializeField] private int toTitleCnt;
    public Text pressNext;
    /// <summary>
    /// While nonzero, ResultPop blinks pressNext each frame; it is set to 1 at resuCnt 60.
    /// </summary>
    public int nextCnt;
    /// <summary>
    /// Alpha of the blinking prompt, raised 0.04 per frame and wrapped to 0 once it passes 1, so
    /// one blink takes about 25 frames.
    /// </summary>
    public float nextAlpha;

    // オーディオミキサー
    [SerializeField]
    public AudioMixer mixer;

    /// <summary>
    /// Mixer levels in decibels, kept in the system file; BgmVolume sends -80 instead of any value
    /// at or below -50, so the lowest settings fully mute the group.
    /// </summary>
    public float masterVol;
    public float bgmVol;
    public float seVol;

    /// <summary>
    /// Save slot number read from the system file; slot 1 gives the path "save/PMWsave01.es3" in
    /// DataSave and DataLoad.
    /// </summary>
    public int useFile;

    public GameObject caution;
    public Text nowLoading;

    public GameObject pauseBg;
    public GameObject pauseCursor;
    public Text textPause;
    /// <summary>
    /// Pause row under the cursor: 0 resumes play, 1 returns to the title. The cursor is drawn at y
    /// -13 or -51 to match.
    /// </summary>
    public int pauseY;
    public float pCurY;
    /// <summary>
    /// Input debounce in frames. Every pause toggle or cursor move sets it to 8, and PasueMenu
    /// ignores input until it counts back to 0.
    /// </summary>
    public int pcCnt;

    public bool shop;   //ショップへ飛んでく
    /// <summary>
    /// Holds 0 in a normal stage, 1 once ShopJump has started, and 2 once ShopExit has started.
    /// Start restores stageTime from saveTime when the value is above 0 and then turns 2 back into
    /// 0.
    /// </summary>
    public int shopInCounter;   //イベント・ステージ内判定

    /// <summary>
    /// ShopJump copies stageTime here and Start copies it back, so the time limit carries through
    /// the shop visit unchanged.
    /// </summary>
    public int saveTime;    //突入イベント第に残り時間保持

    /// <summary>
    /// Frame counters for entering and leaving the shop. While either is positive, Update runs only
    /// that transition, which acts at 1 and at 120.
    /// </summary>
    public int shopCnt;
    public int shopExitCnt;
    /// <summary>
    /// Set by both shop transitions but not read anywhere in this class.
    /// </summary>
    public bool shopMove;

    /// <summary>
    /// When true, Update runs TalkSystem for the stage-10 talk; reaching talkEnd in that talk
    /// starts the staff roll instead of the stage.
    /// </summary>
    public bool EndingTalk;
    /// <summary>
    /// Makes Update scroll staffOya upward and then wait for a button release before finishing the
    /// lap.
    /// </summary>
    public bool staffRoll;
    public GameObject endRoll;
    public GameObject staffOya;


    //Talkイベント用
    public bool talkEvent;
    /// <summary>
    /// Index of the line being shown in talkMsg; it starts at 0 because talkMsg only holds the
    /// current stage's lines.
    /// </summary>
    public int talkNo;
    /// <summary>
    /// Line count for this stage's talk, set by TalkChange. The talk ends when talkNo reaches it,
    /// so it must equal the number of lines MsgLoad or MsgLoad2 added, or ParaTalk indexes past the
    /// end of talkMsg.
    /// </summary>
    public int talkEnd;
    /// <summary>
    /// Filled once per scene by MsgLoad or MsgLoad2 when the talk intro finishes.
    /// </summary>
    private List<string> talkMsg = new List<string>();
    /// <summary>
    /// Cooldown in frames between line advances: it is reset to 10 on every advance and counted
    /// down at the end of TalkSystem.
    /// </summary>
    public int talkCnt;
    /// <summary>
    /// Frames of talk intro; lines load and the talk window opens when it reaches 30.
    /// </summary>
    public int talkFstCnt;
    public GameObject TalkObj;
    public Image standMiko;
    public Image standPeko;
    public Text talkText;
    public Text spText;
    public Text pressA;
    public Text supaTxt;
    public Text status;

    Texture2D mikoSt01;
    Texture2D mikoSt02;
    Texture2D mikoSt03;
    Texture2D mikoSt04;
    Texture2D mikoSt05;
    Texture2D mikoSt06;
    Texture2D mikoSt07;
    Texture2D mikoSt08;
    Texture2D pekoSt01;
    Texture2D pekoSt02;
    Texture2D pekoSt03;
    Texture2D pekoSt04;
    Texture2D pekoSt05;
    Texture2D pekoSt06;
    Texture2D pekoSt07;
    Texture2D pekoSt08;
    Texture2D nullStand;
    /// <summary>
    /// Number of characters of the current line already shown; maxPara is that line's full length.
    /// </summary>
    public int paraCnt;
    public int maxPara;
    public bool paraWait;
    //Talkイベント用ここまで

    public bool[] kidoku = new bool[20];

    GameObject soundManager;
    GameObject bgmManager;
    public GameObject GoalObject;
    public GameObject GoImage;
    public GameObject HalfPoint;


    public bool goalFlag;
    
    /// <summary>
    /// 0 means the stage track may start. Update switches to BGM 2 for a value of 1 or BGM 3 for a
    /// value of 2 and then stores 3, so the switch plays only once, and any value other than 0
    /// stops track 1 from starting.
    /// </summary>
    public int bossBgmOn;

    public bool pause;
    /// <summary>
    /// Hit-stop frames left, set by HitStop; while it is positive Update holds Time.timeScale at 0
    /// and skips gameplay.
    /// </summary>
    public int timeStop;




    public int hp = 1;
    public int mhp = 1;
    public float atk;
    public int mp;
    public int mmp;
    public int score;
    public int hiScore;
    public int zanki;
    /// <summary>
    /// Remaining time in frames. At the 30 frames per second set in Start, SendUi shows it in
    /// seconds, and at 0 Update sets the player's hp to 0.
    /// </summary>
    public int stageTime;
    /// <summary>
    /// Frames a combo survives after its last hit; it loads as 210 by default, which is 7 seconds
    /// at 30 fps.
    /// </summary>
    public int maxComboLim;
    /// <summary>
    /// Second running total next to score, raised on every clear and stored per slot.
    /// </summary>
    public int supachi;

    public int stage;
    /// <summary>
    /// Selects the respawn point in Start: 0 uses the scene's own start, 1 uses saveX/saveY, and 2
    /// uses saveX2/saveY2.
    /// </summary>
    public int checkPoint;
    /// <summary>
    /// Only counted down, in DecLim.
    /// </summary>
    public int keyCnt;

    /// <summary>
    /// Chooses the second button mapping in Start; it is stored in the system file, so it applies
    /// to every slot.
    /// </summary>
    public bool PsCon;

    public GameObject miko;
    PlayerMiko _miko;
    /// <summary>
    /// Player x copied each gameplay frame; Update compares it with 147 when hiding the go sign.
    /// </summary>
    public float mikoPosX;

    [SerializeField] GameObject hpObject;
    [SerializeField] GameObject spObject;
    [SerializeField] GameObject eHpObject;
    [SerializeField] Image hpGauge;
    [SerializeField] Image spGauge;
    [SerializeField] Image eHpGauge;

    /// <summary>
    /// Parent of the boss gauge, shown while bossIn is true.
    /// </summary>
    public GameObject bossGaugeOya;

    public bool bossIn;
    /// <summary>
    /// bossHp over bossMhp sets the boss gauge fill, and bossIn turns off once bossHp drops below
    /// 1.
    /// </summary>
    public int bossHp;
    public int bossMhp;
    public Image fadeInStage;
    public Image fadeOutStage;
    public Image fadeSkill;
    public int fadeSkillCnt;

    public Image ImgFace;
    public Text TxtTime;
    public Text TxtScore;
    public Text TxtZanki;

    public Image stageTxt;
    public GameObject stgTxt;
    public GameObject stEffect;
    public Text stageNo;
    public Texture2D txtStart;
    public Texture2D txtClear;
    public Texture2D txtShike;
    public Texture2D txtZenLos;
    public Texture2D txtTimeOver;

    public Texture2D face100;
    public Texture2D face60;
    public Texture2D face30;
    public Texture2D face0;

    public GameObject result;
    public Text resultTxt;
    /// <summary>
    /// Frame counter for the result screen: the panel appears at 10, the prompt at 60, it holds at
    /// 99 until A is pressed, then jumps to 100 and loads the next scene at 220.
    /// </summary>
    public int resuCnt;
    /// <summary>
    /// Set once A is pressed on the result screen; from then on ResultPop only fades out and counts
    /// up to the scene change.
    /// </summary>
    public bool nextStage;

    public bool comboIn;
    public GameObject comboLimitObj;
    public Image comboLimit;
    public Text hitText;
    public Text scoreBonusText;
    /// <summary>
    /// Frames left in the current combo. ComboUpdate refills it to maxComboLim, and the combo ends
    /// when it falls below 1.
    /// </summary>
    public int comboCnt;
    /// <summary>
    /// Hits in the current combo; maxHit keeps the best for the whole run and stageMaxHit the best
    /// for this stage.
    /// </summary>
    public int hit;
    public int maxHit;
    /// <summary>
    /// Multiplier shown in the combo display: it starts at 1 and each hit adds 0.02.
    /// </summary>
    public float comboBonus;

    public int stageHit;
    public int stageMaxHit;

    /// <summary>
    /// Ten-place high-score table, highest first. cStageNN and comboNN hold the stage and maxHit of
    /// the same entry, and HiScoreRec shifts all three lists together.
    /// </summary>
    public int hiSco01;
    public int hiSco02;
    public int hiSco03;
    public int hiSco04;
    public int hiSco05;
    public int hiSco06;
    public int hiSco07;
    public int hiSco08;
    public int hiSco09;
    public int hiSco10;

    public int cStage01;
    public int cStage02;
    public int cStage03;
    public int cStage04;
    public int cStage05;
    public int cStage06;
    public int cStage07;
    public int cStage08;
    public int cStage09;
    public int cStage10;

    public int combo01;
    public int combo02;
    public int combo03;
    public int combo04;
    public int combo05;
    public int combo06;
    public int combo07;
    public int combo08;
    public int combo09;
    public int combo10;

    /// <summary>
    /// Lap number, starting at 1 and raised after stage 10. Above 1 it switches the dialogue to
    /// MsgLoad2, hides the stage-1 tutorial, and adds (rank - 1) * 10000 supachi on every stage
    /// clear.
    /// </summary>
    public int rank;

    //Buttons
    public KeyCode buttonA = KeyCode.JoystickButton0;
    /// <summary>
    /// Joystick defaults; Start replaces all three according to PsCon.
    /// </summary>
    public KeyCode buttonB = KeyCode.JoystickButton1;
    public KeyCode buttonG = KeyCode.JoystickButton7;

    /// <summary>
    /// Set to 3 in Start and counted down in Update, so the stage track starts on the third frame,
    /// when it reads 1.
    /// </summary>
    public int fstCnt;

    //Save
    public float saveX;
    /// <summary>
    /// Checkpoint positions, saved per slot; Start drops the player 3 units above the chosen one.
    /// </summary>
    public float saveY;
    public float saveX2;
    public float saveY2;


    /// <summary>
    /// Update acts on it at 1 (banner and fade) and at 120 (save and reload); this class only reads
    /// it.
    /// </summary>
    public int deadCnt;
    /// <summary>
    /// Distance scrolled so far: each frame it grows by the same amount staffOya moves, 2 normally
    /// or 8 with A or Return held, so the roll stops after about 3000 units at either speed.
    /// </summary>
    public int rollCnt;
    public float rollY;

    /// <summary>
    /// Button and direction state copied from PlayerMiko when the pause menu, result screen or talk
    /// needs it.
    /// </summary>
    public int aCnt;
    public int STCnt;
    public int bCnt;
    public bool dUp;
    public bool dDown;

    public GameObject tuto;

    /// <summary>
    /// Cooldown of 5 frames between debug keys in SaveLoadTest.
    /// </summary>
    private int testCnt;

    /// <summary>
    /// Turning off vSync lets Application.targetFrameRate take effect; Start later lowers the rate
    /// to 30 for stage scenes.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
    }

    /// <summary>
    /// LoadSystemFilse must run before DataLoad, since DataLoad builds its slot path from the
    /// useFile value that the system file provides.
    /// </summary>
    void Awake()
    {
        LoadSystemFilse();
        DataLoad();
        BgmVolume();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale persists across scene loads, so a pause or hit stop still active in the
        // last scene would otherwise freeze this one.
        Time.timeScale = 1.0f;

        nextAlpha = 0;
        pressNext.color = new Color(1, 1, 1, nextAlpha);

        // Every counter in this class is in frames and assumes this rate: 120-frame fades are 4
        // seconds and stageTime is 30 per second.
        Application.targetFrameRate = 30;

        fstCnt = 3;
        comboBonus = 1f;

        BgmVolume();

        // GameObject.Find only returns active objects, so these must be active when the scene
        // loads; pauseBg is hidden only at the end of Start, after it has been found.
        miko = GameObject.Find("PlayerMiko");
        soundManager = GameObject.Find("SoundManager");
        bgmManager = GameObject.Find("BgmManager");
        HalfPoint = GameObject.Find("Save35p");
        pauseBg = GameObject.Find("PauseBg");
        pauseCursor = GameObject.Find("PauseCursor");

        // Resources.Load returns null for a missing asset, and the cast keeps it null, which would
        // make the later Sprite.Create calls throw.
        txtStart = Resources.Load("Image/txt_stageStart") as Texture2D;
        txtClear = Resources.Load("Image/txt_stageClear") as Texture2D;
        txtShike = Resources.Load("Image/txt_shike") as Texture2D;
        txtZenLos = Resources.Load("Image/txt_zenLos") as Texture2D;
        txtTimeOver = Resources.Load("Image/txt_timeOver") as Texture2D;
        face100 = Resources.Load("Image/faceIcon100") as Texture2D;
        face60 = Resources.Load("Image/faceIcon60") as Texture2D;
        face30 = Resources.Load("Image/faceIcon30") as Texture2D;
        face0 = Resources.Load("Image/faceIcon0") as Texture2D;

        hpObject = GameObject.Find("HpGauge");
        hpGauge = hpObject.GetComponent<Image>();
        spObject = GameObject.Find("SpGauge");
        spGauge = spObject.GetComponent<Image>();
        eHpObject = GameObject.Find("BossHpGauge");
        eHpGauge = eHpObject.GetComponent<Image>();
        bossGaugeOya = GameObject.Find("BossGauge");

        buttonG = KeyCode.JoystickButton7;





        // A fresh entry gets (355 + stage * 5) seconds converted to frames, plus 3600 frames (120
        // s) after stage 5. Stage 3 gives 370 * 30 = 11100 frames; stage 6 gives 385 * 30 + 3600 =
        // 15150 frames, shown as 505.
        if (shopInCounter == 0)
        {
            stageTime = (355 + stage * 5) * 30;
            if(stage > 5)
            {
                stageTime += 3600;
            }

        }
        // Any shop state restores the time saved when the player left for the shop.
        if (shopInCounter > 0)
        {
            stageTime = saveTime;
        }


        // A talk already seen for this stage is skipped, so reloading after a death goes straight
        // to play.
        if (kidoku[stage])
        {
            talkEvent = false;
        }

        // The start banner waits for the talk when there is one, because TalkSystem shows it when
        // the talk ends; a return from the shop shows no banner.
        if (!talkEvent && shopInCounter == 0)
        {
            StageTextStart();
        }
        // Stage 10 shows the banner regardless of the talk state.
        if (stage == 10)
        {
            StageTextStart();
        }

        Cursor.visible = false;

        // With lives left, the loaded stats go straight to the player. With none, this is a
        // continue: lives, hp and score are reset on the same stage and saved before sending, so
        // quitting now cannot reload a zero-life save.
        if (zanki > 0)
        {
            SendPlayerData();
        }
        else
        {
            DataResetWithContinue();
            SaveSystemFile();
            DataSave();
            SendPlayerData();
        }

        fadeInStage.gameObject.SetActive(true);

        // The shop scene keeps its own start position. Otherwise checkpoint 1 with saveX 40 and
        // saveY 2 puts the player at (40, 5, 0).
        if (shopInCounter != 1)
        {
            if (checkPoint == 1)
            {
                miko.GetComponent<PlayerMiko>().transform.position = new Vector3(saveX, saveY + 3.0f, 0.0f);
            }
            else if (checkPoint == 2)
            {
                miko.GetComponent<PlayerMiko>().transform.position = new Vector3(saveX2, saveY2 + 3.0f, 0.0f);
            }
        }



        // The second mapping moves A, B and the start button to joystick buttons 1, 2 and 9.
        if (!PsCon)
        {
            buttonA = KeyCode.JoystickButton0;
            buttonB = KeyCode.JoystickButton1;
            buttonG = KeyCode.JoystickButton7;
        }
        else
        {
            buttonA = KeyCode.JoystickButton1;
            buttonB = KeyCode.JoystickButton2;
            buttonG = KeyCode.JoystickButton9;
        }


        // Portrait textures indexed 1 to 8 by TachieMikoChange and TachieUsadaChange; index 0 uses
        // nullStand.
        mikoSt01 = Resources.Load("Image/tachie_miko01") as Texture2D;
        mikoSt02 = Resources.Load("Image/tachie_miko02") as Texture2D;
        mikoSt03 = Resources.Load("Image/tachie_miko03") as Texture2D;
        mikoSt04 = Resources.Load("Image/tachie_miko04") as Texture2D;
        mikoSt05 = Resources.Load("Image/tachie_miko05") as Texture2D;
        mikoSt06 = Resources.Load("Image/tachie_miko06") as Texture2D;
        mikoSt07 = Resources.Load("Image/tachie_miko07") as Texture2D;
        mikoSt08 = Resources.Load("Image/tachie_miko08") as Texture2D;
        pekoSt01 = Resources.Load("Image/tachie_usada01") as Texture2D;
        pekoSt02 = Resources.Load("Image/tachie_usada02") as Texture2D;
        pekoSt03 = Resources.Load("Image/tachie_usada03") as Texture2D;
        pekoSt04 = Resources.Load("Image/tachie_usada04") as Texture2D;
        pekoSt05 = Resources.Load("Image/tachie_usada05") as Texture2D;
        pekoSt06 = Resources.Load("Image/tachie_usada06") as Texture2D;
        pekoSt07 = Resources.Load("Image/tachie_usada07") as Texture2D;
        pekoSt08 = Resources.Load("Image/tachie_usada08") as Texture2D;
        nullStand = Resources.Load("Image/null") as Texture2D;


        // Once the remaining time has been restored, state 2 is cleared so that later saves record
        // a normal stage entry.
        if (shopInCounter == 2)
        {
            shopInCounter = 0;
        }

        pauseBg.gameObject.SetActive(false);

        // tuto is only looked up on stage 1, so the hiding check must test stage 1 as well; it
        // hides the tutorial on later laps but not on a return from the shop.
        if (stage == 1)
        {
            tuto = GameObject.Find("Tutorial");
        }
        if(stage == 1 && rank >1 && shopInCounter == 0)
        {
            tuto.gameObject.SetActive(false);
        }


    }

    // Update is called once per frame
    void Update()
    {
        // The F1 capture is checked before every mode, so it works even during fades, talks and
        // pauses.
        if (Input.GetKeyUp(KeyCode.F1))
        {
            ScreenshotUtility.CaptureAsync("pmwss");


        }



        // Return-to-title runs before everything else and ends the frame, so no other mode
        // advances during the fade.
        if (toTitle)
        {
            if (toTitleCnt == 0)
            {
                nowLoading.gameObject.SetActive(true);
                fadeOutStage.gameObject.SetActive(true);
                // The fade is started with its unPause flag set, since the pause menu has left
                // Time.timeScale at 0 when this path is chosen from it.
                fadeOutStage.GetComponent<Fade>().unPause = true;
            }
            if (toTitleCnt == 120)
            {

                // Leaving from the shop resets the shop state and saves it, so the next load does
                // not restore the shop's time. Any other exit to the title saves nothing.
                if (shopInCounter > 0)
                {
                    shopInCounter = 0;
                    SaveSystemFile();
                    DataSave();
                }
                // timeScale is restored before the load because it would otherwise stay at 0 into
                // the Title scene.
                Time.timeScale = 1.0f;
                SceneManager.LoadScene("Title");
            }
            toTitleCnt++;
            return;
        }

        // Only one shop transition runs per frame, and neither counter runs the rest of Update.
        if (shopCnt > 0)
        {
            ShopJump();
            shopCnt++;
            return;
        }
        else if (shopExitCnt > 0)
        {
            ShopExit();
            shopExitCnt++;
            return;
        }


        // Track 1 starts only on the frame fstCnt reads 1, and only when no talk owns the music
        // and no boss track has been requested.
        if(fstCnt == 1 && !talkEvent && bossBgmOn == 0)
        {
            bgmManager.GetComponent<BgmManager>().PlayBgm(1);
        }
        

        

        // The volume and UI refresh run before the mode checks below, so they still update during
        // the staff roll, talks, pause and hit stop.
        BgmVolume();
        SendUi();

        if (fstCnt > 0)
        {
            fstCnt--;
        }


        // The credits move 2 units per frame, or 8 while A or Return is held, until rollCnt
        // reaches 3000.
        if (staffRoll)
        {
            if(rollCnt < 3000)
            {
                rollCnt += 2;
                rollY = 2.0f;
                if (Input.GetKey(buttonA) || Input.GetKey(KeyCode.Return))
                {
                    rollCnt += 6;
                    rollY = 8.0f;
                }
                staffOya.gameObject.transform.position += new Vector3(0.0f, rollY, 0.0f);
            }
            else
            {
                // After the scroll, rollCnt counts up by 1 to 3010 and then holds there until A or
                // Return is released.
                if (rollCnt == 3010)
                {
                    if (Input.GetKeyUp(buttonA) || Input.GetKeyUp(KeyCode.Return))
                    {

                        // This clear bonus matches ResultMath except for supachiAdd, which uses
                        // 10% and no rank term. For example, hp 100/100, stageTime 9000, zanki 3
                        // and stageMaxHit 20 give 30000 + 30000 + 30000 + 10000 + 100000 = 200000
                        // score, and on stage 10 20000 + 50000 = 70000 supachi.
                        int scoreBonus = 100000;

                        int zankiBonus = Mathf.CeilToInt(stageTime / 30) * 100;
                        if (hp < mhp)
                        {
                            scoreBonus = 0;
                        }
                        int scoreAdd = hp * 300 + zankiBonus + zanki * 10000 + stageMaxHit * 500 + scoreBonus;

                        int supachiAdd = Mathf.FloorToInt(scoreAdd * 0.1f) + stage * 5000;
                        score += scoreAdd;
                        supachi += supachiAdd;


                        // Finishing the roll starts the next lap at stage 1 with full hp and
                        // clears every talk flag, so all talks play again.
                        rank++;

                        stage = 1;
                        checkPoint = 0;
                        hp = mhp;
                        


                        for(int i=0; i<20; i++)
                        {
                            kidoku[i] = false;
                        }

                        // The table is updated before saving, so the run's final score is written
                        // with it.
                        HiScoreRec();
                        SaveSystemFile();
                        DataSave();
                        SceneManager.LoadScene("Title");

                        // Raised past 3010 so the finish cannot run a second time before the Title
                        // scene takes over.
                        rollCnt++;
                    }
                }
                else
                {
                    rollCnt++;
                }
            }
            
        }
        else
        {
            // Talks take over the frame, which also keeps DecLim from running, so stageTime stays
            // frozen while a talk is on screen.
            if (EndingTalk)
            {
                //お話時
                TalkSystem();
                return;
            }


            if (talkEvent)
            {
                //お話時
                TalkSystem();
                return;
            }





            // While the result screen runs, the player is held paused and nothing below runs,
            // including the pause menu and the timer.
            if (resuCnt > 0)
            {
                ResultPop();
                pause = true;
                miko.GetComponent<PlayerMiko>().pause = true;
                return;
            }


            // The pause toggles only on the frame PlayerMiko's STCnt is exactly 1 and the debounce
            // has expired.
            STCnt = miko.GetComponent<PlayerMiko>().STCnt;


            if (STCnt == 1 && pcCnt == 0)
            {
                if (!pause)
                {
                    pcCnt = 8;
                    pause = true;
                    PlaySe(2);
                    Time.timeScale = 0;
                    pauseBg.gameObject.SetActive(true);
                    pauseCursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(-58.0f, -13.0f, 0.0f);
                }
                else if (pause)
                {
                    pcCnt = 8;
                    pause = false;
                    PlaySe(3);
                    Time.timeScale = 1;
                    pauseBg.gameObject.SetActive(false);
                    pauseY = 0;
                }
            }

            // PasueMenu runs on the same frame as the toggle but returns at once, because pcCnt
            // was just set to 8.
            if (pause)
            {
                PasueMenu();
            }

            if (pcCnt > 0)
            {
                pcCnt--;
            }


            // While paused, hit stop, the timer, death checks and the BGM switches all wait.
            if (pause)
            {
                return;
            }

            // Hit stop lasts exactly setTime frames. HitStop(3) holds timeScale at 0 while
            // timeStop goes 3, 2, 1; the third frame reaches 0 and continues, and the next frame
            // restores a timeScale of 1.
            if (timeStop > 0)
            {
                Time.timeScale = 0.0f;
            }
            else if (timeStop == 0)
            {
                Time.timeScale = 1.0f;
            }


            if (timeStop > 0)
            {
                timeStop--;
            }

            if (timeStop > 0)
            {
                return;
            }


            // The player's x position is refreshed only on frames that reach this point, not
            // during pause, hit stop or talks.
            mikoPosX = miko.GetComponent<PlayerMiko>().transform.position.x;



            // While goalFlag is set, the go sign stays visible and the goal object stays hidden.
            if (goalFlag)
            {
                GoImage.SetActive(true);
                GoalObject.SetActive(false);
                
            }
            else if(goalFlag == false || mikoPosX > 147)
            {
                GoImage.SetActive(false);
            }




            //Game Over判定
            if (deadCnt == 1)
            {
                // Moving the player to the Dead layer at the first death frame changes which
                // collisions apply to it during the 120-frame fade.
                miko.layer = LayerMask.NameToLayer("Dead");

                fadeOutStage.gameObject.SetActive(true);
                nowLoading.gameObject.SetActive(true);

                // With lives left, the banner tells a time-out (stageTime 0) apart from any other
                // death; with no lives, the loss banner is used.
                if (zanki > 0)
                {
                    if (stageTime == 0)
                    {
                        StageTextTimeOver();
                    }
                    else
                    {
                        StageTextShike();
                    }
                }
                else
                {
                    StageTextZenLos();
                }
            }

            // With no lives left the run ends: the score enters the table and the game returns to
            // the title. Otherwise the slot is saved and the current stage is reloaded.
            if (deadCnt == 120)
            {
                if (zanki == 0)
                {
                    HiScoreRec();
                    SaveSystemFile();
                    DataSave();
                    SceneManager.LoadScene("Title");
                    return;
                }


                SaveSystemFile();
                DataSave();

                // Stage scenes are named with two digits, so stage 3 loads "Stage03" and stage 10
                // loads "Stage10".
                if (stage < 10)
                {
                    SceneManager.LoadScene("Stage0" + stage);
                }
                else
                {
                    SceneManager.LoadScene("Stage" + stage);
                }
                return;
            }
            //Game Over判定　ここまで



            DecLim();



            // At zero time the player's hp is set to 0; this is skipped while shopInCounter is 1.
            if (stageTime == 0 && shopInCounter != 1)
            {
                miko.GetComponent<PlayerMiko>().hp = 0;
            }


            // Each request is turned into 3 after switching tracks, so the track starts once and
            // is not restarted every frame.
            if (bossBgmOn == 1)
            {
                StopBgm();
                PlayBgm(2);
                bossBgmOn = 3;
            }
            if (bossBgmOn == 2)
            {
                StopBgm();
                PlayBgm(3);
                bossBgmOn = 3;
            }


        }







    }


    /// <summary>
    /// Debug keys: F2 adds 10000 to hiScore and saves, F4 reloads both files, and F12 moves the
    /// player to (120, 6). After each key, testCnt blocks the next one for 5 frames.
    /// </summary>
    void SaveLoadTest()
    {
        if(testCnt > 0)
        {
            testCnt--;
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.F2))
            {
                hiScore += 10000;
                SaveSystemFile();
                DataSave();
                testCnt = 5;
            }
            else if (Input.GetKeyDown(KeyCode.F4))
            {
                LoadSystemFilse();
                DataLoad();
                testCnt = 5;
            }
            else if (Input.GetKeyDown(KeyCode.F12))
            {
                miko.transform.position = new Vector3(120f, 6f, 0f);
                testCnt = 5;
            }
        }
    }



    //ポーズメニュー
    void PasueMenu()
    {
        // Menu input waits out the debounce, so the key that opened the menu, or the last cursor
        // move, cannot count again straight away.
        if (pcCnt > 0)
        {
            return;
        }


        // Button and direction state is read from PlayerMiko rather than from Input, so the menu
        // follows the same mapping as gameplay.
        PlayerMiko script = miko.GetComponent<PlayerMiko>();

        dUp = script.dUp;
        dDown = script.dDown;
        aCnt = script.aCnt;
        bCnt = script.bCnt;

        float y = Input.GetAxisRaw("Vertical");

        // A d-pad direction reported by PlayerMiko overrides the raw vertical axis.
        if (dUp)
        {
            y = 1;
        }
        else if (dDown)
        {
            y = -1;
        }

        // The cursor moves only between the two rows and does not wrap. Each move returns at once,
        // so a button press on the same frame is ignored.
        if (y == 1 && pauseY == 1)
        {
            pauseY = 0;
            pcCnt = 8;
            PlaySe(1);
            pauseCursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(-58.0f, -13.0f, 0.0f);
            return;
        }
        else if (y == -1f && pauseY == 0)
        {
            pauseY = 1;
            pcCnt = 8;
            PlaySe(1);
            pauseCursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(-58.0f, -51.0f, 0.0f);
            return;
        }

        // Only the frame aCnt or bCnt is exactly 1 counts, so a held button triggers once.
        if (aCnt == 1)
        {
            if (pauseY == 0)
            {
                PlaySe(2);
                pause = false;
                Time.timeScale = 1;
                pauseBg.gameObject.SetActive(false);
                pauseY = 0;
                // Clearing input keeps the confirm press from also reaching gameplay on the first
                // unpaused frame.
                Input.ResetInputAxes();//おまじない
            }
            else if (pauseY == 1)
            {
                PlaySe(2);
                // Choosing the title row only sets toTitle; Update handles the fade and save on
                // the following frames, with timeScale still at 0.
                toTitle = true;
            }
        }
        else if (bCnt == 1)
        {
            PlaySe(3);
            pause = false;
            PlaySe(3);
            Time.timeScale = 1;
            pauseBg.gameObject.SetActive(false);
            pauseY = 0;
            Input.ResetInputAxes();//おまじない
        }



    }
    //ポーズメニューここまで

    void ShopJump()
    {
        // On the first frame the remaining time is stored and the shop state is set, so both are
        // in the save written at frame 120.
        if(shopCnt == 1)
        {
            saveTime = stageTime;
            shopInCounter = 1;
            shopMove = true;

            
            fadeOutStage.gameObject.SetActive(true);
            nowLoading.gameObject.SetActive(true);
        }

        // After 120 frames (4 seconds) of fade, the slot is saved and the Shop scene is loaded.
        if(shopCnt == 120)
        {
            SaveSystemFile();
            DataSave();
            SceneManager.LoadScene("Shop");
        }

    }

    void ShopExit()
    {
        // State 2 tells the reloaded stage's Start to restore saveTime and then clear the state.
        if (shopExitCnt == 1)
        {
            shopInCounter = 2;
            shopMove = true;


            fadeOutStage.gameObject.SetActive(true);
            nowLoading.gameObject.SetActive(true);

           
        }

        // The stage scene is reloaded by number, and Start then places the player using
        // checkPoint, since the state is 2 rather than 1.
        if (shopExitCnt == 120)
        {
            shop = false;

            SaveSystemFile();
            DataSave();

            if (stage < 10)
            {
                SceneManager.LoadScene("Stage0" + stage);
            }
            else
            {
                SceneManager.LoadScene("Stage" + stage);
            }

        }

    }




    /// <summary>
    /// Writes the run state to the current slot file. Every key here has a matching ES3.Load in
    /// DataLoad except MMp's partner mp, which is neither saved nor loaded, so a reload starts with
    /// mp at the field's default of 0.
    /// </summary>
    void DataSave()
    {
        string path = ("save/PMWsave0" + useFile + ".es3");

        ES3.Save("Rank", rank, path);
        ES3.Save("Score", score, path);
        ES3.Save("Stage", stage, path);
        ES3.Save("Check", checkPoint, path);
        ES3.Save("Hp", hp, path);
        ES3.Save("MHp", mhp, path);
        ES3.Save("MMp", mmp, path);
        ES3.Save("Atk", atk, path);
        ES3.Save("Zanki", zanki, path);
        ES3.Save("MaxComLim", maxComboLim, path);
        ES3.Save("MaxHit", maxHit, path);
        ES3.Save("StageMaxHit", stageMaxHit, path);
        ES3.Save("Supachi", supachi, path);
        ES3.Save("ShopInCounter", shopInCounter, path);

        // Each talk flag is saved under its own key, from "Kidoku0" to "Kidoku19".
        for(int i=0; i<20; i++)
        {
            ES3.Save("Kidoku" + i, kidoku[i], path);
        }

        ES3.Save("SaveX", saveX, path);
        ES3.Save("SaveX2", saveX2, path);
        ES3.Save("SaveY", saveY, path);
        ES3.Save("SaveY2", saveY2, path);

        ES3.Save("SaveTime", saveTime, path);

    }
    /// <summary>
    /// Writes the settings shared by all slots to "save/PMWsave00.es3": the slot number, the
    /// high-score table with its stage and combo columns, the controller mapping and the three
    /// volume levels.
    /// </summary>
    void SaveSystemFile()
    {
        ES3.Save("UseFile", useFile, "save/PMWsave00.es3");

        ES3.Save("Hi01", hiSco01, "save/PMWsave00.es3");
        ES3.Save("Hi02", hiSco02, "save/PMWsave00.es3");
        ES3.Save("Hi03", hiSco03, "save/PMWsave00.es3");
        ES3.Save("Hi04", hiSco04, "save/PMWsave00.es3");
        ES3.Save("Hi05", hiSco05, "save/PMWsave00.es3");
        ES3.Save("Hi06", hiSco06, "save/PMWsave00.es3");
        ES3.Save("Hi07", hiSco07, "save/PMWsave00.es3");
        ES3.Save("Hi08", hiSco08, "save/PMWsave00.es3");
        ES3.Save("Hi09", hiSco09, "save/PMWsave00.es3");
        ES3.Save("Hi10", hiSco10, "save/PMWsave00.es3");
        ES3.Save("PsCon", PsCon, "save/PMWsave00.es3");

        ES3.Save("Cstage01", cStage01, "save/PMWsave00.es3");
        ES3.Save("Cstage02", cStage02, "save/PMWsave00.es3");
        ES3.Save("Cstage03", cStage03, "save/PMWsave00.es3");
        ES3.Save("Cstage04", cStage04, "save/PMWsave00.es3");
        ES3.Save("Cstage05", cStage05, "save/PMWsave00.es3");
        ES3.Save("Cstage06", cStage06, "save/PMWsave00.es3");
        ES3.Save("Cstage07", cStage07, "save/PMWsave00.es3");
        ES3.Save("Cstage08", cStage08, "save/PMWsave00.es3");
        ES3.Save("Cstage09", cStage09, "save/PMWsave00.es3");
        ES3.Save("Cstage10", cStage10, "save/PMWsave00.es3");

        ES3.Save("Combo01", combo01, "save/PMWsave00.es3");
        ES3.Save("Combo02", combo02, "save/PMWsave00.es3");
        ES3.Save("Combo03", combo03, "save/PMWsave00.es3");
        ES3.Save("Combo04", combo04, "save/PMWsave00.es3");
        ES3.Save("Combo05", combo05, "save/PMWsave00.es3");
        ES3.Save("Combo06", combo06, "save/PMWsave00.es3");
        ES3.Save("Combo07", combo07, "save/PMWsave00.es3");
        ES3.Save("Combo08", combo08, "save/PMWsave00.es3");
        ES3.Save("Combo09", combo09, "save/PMWsave00.es3");
        ES3.Save("Combo10", combo10, "save/PMWsave00.es3");

        ES3.Save("MasterVol", masterVol, "save/PMWsave00.es3");
        ES3.Save("BGMVol", bgmVol, "save/PMWsave00.es3");
        ES3.Save("SEVol", seVol, "save/PMWsave00.es3");

        
    }
    /// <summary>
    /// Reads the current slot, using each default when a key is missing, so an empty slot starts at
    /// rank 1, stage 1, 100/100 hp, 3 lives and a combo limit of 210.
    /// </summary>
    void DataLoad()
    {
        string path = ("save/PMWsave0" + useFile + ".es3");

        rank = ES3.Load("Rank", path, 1);
        score = ES3.Load("Score", path, 0);
        stage = ES3.Load("Stage", path, 1);
        checkPoint = ES3.Load("Check", path, 0);
        hp = ES3.Load("Hp", path, 100);
        mhp = ES3.Load("MHp", path, 100);
        mmp = ES3.Load("MMp", path, 200);
        atk = ES3.Load("Atk", path, 1f);
        zanki = ES3.Load("Zanki", path, 3);
        maxHit = ES3.Load("MaxHit", path, 0);
        stageMaxHit = ES3.Load("StageMaxHit", path, 0);
        maxComboLim = ES3.Load("MaxComLim", path, 210);
        supachi = ES3.Load("Supachi", path, 0);



        for (int i = 0; i < 20; i++)
        {
            kidoku[i] = ES3.Load("Kidoku" + i, path, false);
        }

        saveX = ES3.Load("SaveX", path, 0f);
        saveX2 = ES3.Load("SaveX2", path, 0f);
        saveY = ES3.Load("SaveY", path, 0f);
        saveY2 = ES3.Load("SaveY2", path, 0f);

        saveTime = ES3.Load("SaveTime", path, 0);

        shopInCounter = ES3.Load("ShopInCounter", path, 0);

        // A slot saved with hp 0 is given full hp, so loading after a death does not start the
        // stage dead.
        if (hp == 0)
        {
            hp = mhp;
        }
    }
    /// <summary>
    /// Reads the shared file before any slot is chosen; with no file every default is used,
    /// including slot 1.
    /// </summary>
    void LoadSystemFilse()
    {
        useFile = ES3.Load("UseFile", "save/PMWsave00.es3", 1);

        hiSco01 = ES3.Load("Hi01", "save/PMWsave00.es3", 100000);
        // C# has no octal literals, so a leading zero changes nothing and 090000 is read as 90000.
        hiSco02 = ES3.Load("Hi02", "save/PMWsave00.es3", 090000);
        hiSco03 = ES3.Load("Hi03", "save/PMWsave00.es3", 080000);
        hiSco04 = ES3.Load("Hi04", "save/PMWsave00.es3", 070000);
        hiSco05 = ES3.Load("Hi05", "save/PMWsave00.es3", 060000);
        hiSco06 = ES3.Load("Hi06", "save/PMWsave00.es3", 050000);
        hiSco07 = ES3.Load("Hi07", "save/PMWsave00.es3", 040000);
        hiSco08 = ES3.Load("Hi08", "save/PMWsave00.es3", 35350);
        hiSco09 = ES3.Load("Hi09", "save/PMWsave00.es3", 020000);
        hiSco10 = ES3.Load("Hi10", "save/PMWsave00.es3", 010000);
        PsCon = ES3.Load("PsCon", "save/PMWsave00.es3", false);

        cStage01 = ES3.Load("Cstage01", "save/PMWsave00.es3", 8);
        cStage02 = ES3.Load("Cstage02", "save/PMWsave00.es3", 8);
        cStage03 = ES3.Load("Cstage03", "save/PMWsave00.es3", 8);
        cStage04 = ES3.Load("Cstage04", "save/PMWsave00.es3", 7);
        cStage05 = ES3.Load("Cstage05", "save/PMWsave00.es3", 6);
        cStage06 = ES3.Load("Cstage06", "save/PMWsave00.es3", 5);
        cStage07 = ES3.Load("Cstage07", "save/PMWsave00.es3", 4);
        cStage08 = ES3.Load("Cstage08", "save/PMWsave00.es3", 3);
        cStage09 = ES3.Load("Cstage09", "save/PMWsave00.es3", 2);
        cStage10 = ES3.Load("Cstage10", "save/PMWsave00.es3", 1);

        combo01 = ES3.Load("Combo01", "save/PMWsave00.es3", 35);
        combo02 = ES3.Load("Combo02", "save/PMWsave00.es3", 35);
        combo03 = ES3.Load("Combo03", "save/PMWsave00.es3", 35);
        combo04 = ES3.Load("Combo04", "save/PMWsave00.es3", 35);
        combo05 = ES3.Load("Combo05", "save/PMWsave00.es3", 35);
        combo06 = ES3.Load("Combo06", "save/PMWsave00.es3", 35);
        combo07 = ES3.Load("Combo07", "save/PMWsave00.es3", 35);
        combo08 = ES3.Load("Combo08", "save/PMWsave00.es3", 35);
        combo09 = ES3.Load("Combo09", "save/PMWsave00.es3", 35);
        combo10 = ES3.Load("Combo10", "save/PMWsave00.es3", 35);

        masterVol = ES3.Load("MasterVol", "save/PMWsave00.es3", -10f);
        bgmVol = ES3.Load("BGMVol", "save/PMWsave00.es3", 0f);
        seVol = ES3.Load("SEVol", "save/PMWsave00.es3", 0f);
        

    }


    /// <summary>
    /// Inserts score into the first slot it strictly beats and moves every lower entry down one, so
    /// the old tenth entry is lost. A score equal to an entry goes below it. With defaults, a score
    /// of 85000 fails against 100000 and 90000, beats 80000, and becomes entry 3.
    /// </summary>
    void HiScoreRec()
    {
        if(hiSco01 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;
            hiSco06 = hiSco05;
            hiSco05 = hiSco04;
            hiSco04 = hiSco03;
            hiSco03 = hiSco02;
            hiSco02 = hiSco01;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;
            cStage06 = cStage05;
            cStage05 = cStage04;
            cStage04 = cStage03;
            cStage03 = cStage02;
            cStage02 = cStage01;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;
            combo06 = combo05;
            combo05 = combo04;
            combo04 = combo03;
            combo03 = combo02;
            combo02 = combo01;

            // The new entry records the current stage and the run's maxHit beside the score.
            hiSco01 = score;
            cStage01 = stage;
            combo01 = maxHit;
        }
        else if(hiSco02 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;
            hiSco06 = hiSco05;
            hiSco05 = hiSco04;
            hiSco04 = hiSco03;
            hiSco03 = hiSco02;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;
            cStage06 = cStage05;
            cStage05 = cStage04;
            cStage04 = cStage03;
            cStage03 = cStage02;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;
            combo06 = combo05;
            combo05 = combo04;
            combo04 = combo03;
            combo03 = combo02;

            hiSco02 = score;
            cStage02 = stage;
            combo02 = maxHit;
        }
        else if(hiSco03 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;
            hiSco06 = hiSco05;
            hiSco05 = hiSco04;
            hiSco04 = hiSco03;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;
            cStage06 = cStage05;
            cStage05 = cStage04;
            cStage04 = cStage03;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;
            combo06 = combo05;
            combo05 = combo04;
            combo04 = combo03;

            hiSco03 = score;
            cStage03 = stage;
            combo03 = maxHit;
        }
        else if(hiSco04 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;
            hiSco06 = hiSco05;
            hiSco05 = hiSco04;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;
            cStage06 = cStage05;
            cStage05 = cStage04;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;
            combo06 = combo05;
            combo05 = combo04;

            hiSco04 = score;
            cStage04 = stage;
            combo04 = maxHit;
        }
        else if(hiSco05 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;
            hiSco06 = hiSco05;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;
            cStage06 = cStage05;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;
            combo06 = combo05;

            hiSco05 = score;
            cStage05 = stage;
            combo05 = maxHit;
        }
        else if(hiSco06 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;
            hiSco07 = hiSco06;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;
            cStage07 = cStage06;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;
            combo07 = combo06;

            hiSco06 = score;
            cStage06 = stage;
            combo06 = maxHit;
        }
        else if(hiSco07 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;
            hiSco08 = hiSco07;


            cStage10 = cStage09;
            cStage09 = cStage08;
            cStage08 = cStage07;

            combo10 = combo09;
            combo09 = combo08;
            combo08 = combo07;

            hiSco07 = score;
            cStage07 = stage;
            combo07 = maxHit;
        }
        else if(hiSco08 < score)
        {
            hiSco10 = hiSco09;
            hiSco09 = hiSco08;


            cStage10 = cStage09;
            cStage09 = cStage08;

            combo10 = combo09;
            combo09 = combo08;

            hiSco08 = score;
            cStage08 = stage;
            combo08 = maxHit;
        }
        else if(hiSco09 < score)
        {
            hiSco10 = hiSco09;

            cStage10 = cStage09;

            combo10 = combo09;

            hiSco09 = score;
            cStage09 = stage;
            combo09 = maxHit;
        }
        else if (hiSco10 < score)
        {
            hiSco10 = score;

            cStage10 = stage;

            combo10 = maxHit;

            
        }
    }

    /// <summary>
    /// Sets full new-game values: 100/100 hp, 0/200 mp, attack 1, 3 lives, stage 1 and no
    /// checkpoint.
    /// </summary>
    void DataReset()
    {
        hp = 100;
        mhp = 100;
        mp = 0;
        mmp = 200;
        atk = 1f;
        score = 0;
        hiScore = 35353;
        zanki = 3;

        stage = 1;
        checkPoint = 0;

    }

    /// <summary>
    /// A continue keeps the stage, rank, mhp, atk and supachi. It refills hp to mhp, sets lives
    /// back to 3, and clears the score, maxHit and checkpoint.
    /// </summary>
    void DataResetWithContinue()
    {
        hp = mhp;
        mp = 0;
        mmp = 200;
        score = 0;
        maxHit = 0;
        zanki = 3;

        checkPoint = 0;
    }


    /// <summary>
    /// Per-frame countdowns, run only on unpaused gameplay frames.
    /// </summary>
    void DecLim()
    {


        if (keyCnt > 0)
        {
            keyCnt--;
        }


        // The clock does not run while shop is true.
        if (!shop)
        {
            if (stageTime > 0)
            {
                stageTime--;
            }
        }



        if (comboCnt > 0)
        {
            comboCnt--;
        }
        // With no hits, the combo is cleared along with its bonus.
        if (hit == 0)
        {
            comboIn = false;
            comboCnt = 0;
            comboBonus = 1f;
        }


    }

    /// <summary>
    /// Runs one frame of the result screen and is called from Update while resuCnt is above 0.
    /// </summary>
    public void ResultPop()
    {
        if (nextCnt > 0)
        {
            pressNext.color = new Color(1, 1, 1, nextAlpha);
            nextAlpha += 0.04f;
            if (nextAlpha > 1)
            {
                nextAlpha = 0;
            }
            nextCnt++;
        }

        aCnt = miko.GetComponent<PlayerMiko>().aCnt;

        // At frame 10, ResultMath adds the bonuses, and the new totals are pushed to the player
        // and the UI on the same frame.
        if (resuCnt == 10)
        {
            result.gameObject.SetActive(true);
            ResultMath();
            SendPlayerData();
            SendUi();
        }

        if (resuCnt == 60)
        {
            pressA.gameObject.SetActive(true);
            nextCnt = 1;
        }


        // Before confirmation, resuCnt counts up to 99 and holds there. A press is accepted from
        // frame 61, that is, once the prompt has appeared at 60, and it jumps the counter to 100.
        if (!nextStage)
        {
            if (resuCnt > 60 && aCnt == 1)
            {
                PlaySe(2);
                nextStage = true;
                resuCnt = 100;
            }
            else if (resuCnt < 99)
            {
                resuCnt++;
                return;
            }
            else if (resuCnt == 99)
            {
                return;
            }

        }

        if (nextStage)
        {

            // From frame 100 the fade is kept on each frame until the load at 220, 120 frames
            // later.
            if (resuCnt >= 100)
            {
                nowLoading.gameObject.SetActive(true);
                fadeOutStage.gameObject.SetActive(true);
                fadeOutStage.GetComponent<Fade>().unPause = true;
            }

            if (resuCnt == 220)
            {

                checkPoint = 0;
                trial = true;


                // Since trial was just set, clearing stage 2 always ends the run here: the score
                // is recorded, the slot is reset to a new game at stage 1 with supachi 0, and the
                // title loads.
                if (trial)
                {
                    if(stage == 2)
                    {
                        HiScoreRec();
                        SaveSystemFile();


                        hp = 100;
                        mhp = 100;
                        mp = 0;
                        mmp = 200;
                        atk = 1f;
                        score = 0;
                        zanki = 3;

                        stage = 1;
                        supachi = 0;
                        checkPoint = 0;
                        DataSave();

                        SceneManager.LoadScene("Title");
                        return;
                    }
                }

                // Clearing stage 10 records the score and starts the next lap at stage 1. hp is
                // refilled, but score, lives and supachi carry over.
                if (stage == 10)
                {
                    HiScoreRec();
                    SaveSystemFile();

                    rank++;
                    hp = mhp;

                    stage = 1;
                    checkPoint = 0;
                    shopInCounter = 0;
                    DataSave();


                    SceneManager.LoadScene("Title");
                }
                else
                {
                    // Any other clear resets the per-stage combo record and loads the next stage,
                    // saving first so that stage's Awake reads the new stage number.
                    stageHit = 0;
                    stageMaxHit = 0;

                    stage++;
                    SaveSystemFile();
                    DataSave();

                    if (stage < 10)
                    {
                        SceneManager.LoadScene("Stage0" + stage);
                    }
                    else
                    {
                        SceneManager.LoadScene("Stage" + stage);
                    }
                }


            }

            // Still counts up on the frame the scene load is requested.
            resuCnt++;

        }

    }

    /// <summary>
    /// Adds the stage-clear bonus to score and supachi and writes each part to resultTxt, one value
    /// per line. For example, hp 100/100, stageTime 9000, zanki 3 and stageMaxHit 20 on stage 2 at
    /// rank 1 give 30000 + 30000 + 30000 + 10000 + 100000 = 200000 score and 40000 + 10000 + 0 =
    /// 50000 supachi.
    /// </summary>
    public void ResultMath()
    {
        int scoreBonus = 100000;

        // The integer division runs before CeilToInt, so partial seconds are dropped: 9029 frames
        // count as 300 seconds and give 30000.
        int zankiBonus = Mathf.CeilToInt(stageTime / 30) * 100;
        // The 100000 bonus is paid only when hp is full at the clear.
        if (hp < mhp)
        {
            scoreBonus = 0;
        }
        int scoreAdd = hp * 300 + zankiBonus + zanki * 10000 + stageMaxHit * 500 + scoreBonus;

        int supachiAdd = Mathf.FloorToInt(scoreAdd * 0.2f) + stage * 5000 + (rank-1) * 10000;
        

        score += scoreAdd;
        supachi += supachiAdd;

        // The line order must match the labels on the result panel: hp, time, lives and combo
        // bonuses, the full-hp bonus, a blank line, the score gained, the supachi gained and the
        // new total score.
        resultTxt.text =
            (hp * 300).ToString() +     "\n"
            + (zankiBonus).ToString() + "\n"
            + (zanki * 10000).ToString() +     "\n"
            + (stageMaxHit * 500).ToString() +       "\n"
            + (scoreBonus).ToString() + "\n"
            + "\n"
            + (scoreAdd).ToString() + "\n"
            + (supachiAdd).ToString() + "\n"
            + (score).ToString();

    }




    /// <summary>
    /// Stores the values a caller passes in. The parameters are ref but only read, so the caller's
    /// variables are not changed.
    /// </summary>
    public void GetPlayerData(ref int _hp, ref int _mhp
                                , ref float _atk, ref int _score
                                , ref int _mp, ref int _mmp
                                , ref int _zanki, ref int _supachi)
    {

        hp = _hp;
        mhp = _mhp;
        atk = _atk;
        score = _score;
        mp = _mp;
        mmp = _mmp;
        zanki = _zanki;
        supachi = _supachi;
    }

    /// <summary>
    /// Hands this manager's fields to PlayerMiko.GetSaveData by ref, together with PsCon and rank.
    /// </summary>
    void SendPlayerData()
    {
        miko.GetComponent<PlayerMiko>().GetSaveData(ref hp, ref mhp
                                                , ref atk, ref score
                                                , ref mp, ref mmp, ref zanki
                                                , ref PsCon, ref supachi, ref rank);

    }

    /// <summary>
    /// Refreshes the HUD each frame from the manager's fields. It also ends combos that have run
    /// out and raises maxHit and stageMaxHit, so those records depend on this call running.
    /// </summary>
    void SendUi()
    {
        // hp is clamped at 0, so the gauge and text never show a negative value.
        if (hp < 1)
        {
            hp = 0;
        }

        stageNo.text = "STAGE " + stage;

        TxtScore.text = " " + score;
        TxtZanki.text = "x" + zanki;
        supaTxt.text = " " + supachi;
        status.text = hp + "/" + mhp
                        + "\n\nAtkLv " + atk.ToString("n2");
        // The percentage is twice the gauge fill: mp 50 of 200 fills a quarter of the gauge and
        // shows 50%, and mp 100 shows 100%.
        spText.text = Mathf.FloorToInt((mp * 2f / mmp) * 100f) + "%";

        // Truncated to whole seconds, as in ResultMath: 11099 frames show 369.
        int umeTime = Mathf.CeilToInt(stageTime / 30);
        TxtTime.text = umeTime +"";

        hpGauge.fillAmount = ((float)hp / mhp);
        spGauge.fillAmount = ((float)mp / mmp);


        if (comboIn)
        {
            comboLimitObj.gameObject.SetActive(true);

            // maxHit follows the live hit count, so it holds the longest combo of the run even
            // before the combo ends.
            if(hit > maxHit)
            {
                maxHit = hit;
            }

            // Once the combo timer runs out, the combo is cleared here in addition to DecLim,
            // which only clears it when hit is 0.
            if (comboCnt < 1)
            {
                comboCnt = 0;
                comboBonus = 1f;
                hit = 0;
                comboIn = false;
            }

            // With the default limit of 210, a combo 105 frames after its last hit fills half of
            // the bar.
            comboLimit.fillAmount = ((float)comboCnt / maxComboLim);

            hitText.text = hit + "HIT\n　COMBO!";
            scoreBonusText.text = "SCORE BONUS x" + comboBonus.ToString("N2");

            stageHit = hit;
            if(stageHit > stageMaxHit)
            {
                stageMaxHit = stageHit;
            }
        }
        else
        {
            comboCnt = 0;
            comboLimitObj.gameObject.SetActive(false);

        }

        // The boss gauge and the caution object appear while bossIn is set, and bossIn clears
        // itself once the boss's hp falls below 1.
        if (bossIn)
        {
            caution.gameObject.SetActive(true);
            bossGaugeOya.gameObject.SetActive(true);
            eHpGauge.fillAmount = ((float)bossHp / bossMhp);

            if (bossHp < 1)
            {
                bossIn = false;
            }
        }
        else
        {
            bossGaugeOya.gameObject.SetActive(false);
        }



        // The face icon follows the hp fill: above 0.6, above 0.3, above 0, and empty. For
        // example, 45/100 gives 0.45 and the second face.
        if(hpGauge.fillAmount > 0.6)
        {
            ImgFace.sprite = Sprite.Create(face100, new Rect(0, 0, face100.width, face100.height), Vector2.zero);
        }
        else if(hpGauge.fillAmount > 0.3)
        {
            ImgFace.sprite = Sprite.Create(face60, new Rect(0, 0, face60.width, face60.height), Vector2.zero);
        }
        else if(hpGauge.fillAmount > 0)
        {
            ImgFace.sprite = Sprite.Create(face30, new Rect(0, 0, face30.width, face30.height), Vector2.zero);
        }
        else
        {
            ImgFace.sprite = Sprite.Create(face0, new Rect(0, 0, face0.width, face0.height), Vector2.zero);
        }
    }

    /// <summary>
    /// Called once per hit: it raises the hit count and bonus and refills the combo timer to
    /// maxComboLim. Ten hits give a bonus of 1.20.
    /// </summary>
    public void ComboUpdate()
    {
        comboIn = true;
        hit++;
        comboBonus += 0.02f;
        comboCnt = maxComboLim;
    }

    /// <summary>
    /// Shows the start banner with noErase false and also turns on stEffect. The other four banners
    /// set noErase true and do not touch stEffect.
    /// </summary>
    void StageTextStart()
    {
        stageTxt.sprite = Sprite.Create(txtStart, new Rect(0, 0, txtStart.width, txtStart.height), Vector2.zero);
        stgTxt.GetComponent<StageText>().noErase = false;
        stageTxt.gameObject.SetActive(true);
        stEffect.gameObject.SetActive(true);
    }

    void StageTextClear()
    {
        stageTxt.sprite = Sprite.Create(txtClear, new Rect(0, 0, txtClear.width, txtClear.height), Vector2.zero);
        stgTxt.GetComponent<StageText>().noErase = true;
        stageTxt.gameObject.SetActive(true);

    }

    void StageTextShike()
    {
        stageTxt.sprite = Sprite.Create(txtShike, new Rect(0, 0, txtShike.width, txtShike.height), Vector2.zero);
        stgTxt.GetComponent<StageText>().noErase = true;
        stageTxt.gameObject.SetActive(true);
    }

    void StageTextZenLos()
    {
        stageTxt.sprite = Sprite.Create(txtZenLos, new Rect(0, 0, txtZenLos.width, txtZenLos.height), Vector2.zero);
        stgTxt.GetComponent<StageText>().noErase = true;
        stageTxt.gameObject.SetActive(true);

    }

    void StageTextTimeOver()
    {
        stageTxt.sprite = Sprite.Create(txtTimeOver, new Rect(0, 0, txtTimeOver.width, txtTimeOver.height), Vector2.zero);
        stgTxt.GetComponent<StageText>().noErase = true;
        stageTxt.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only shows the fadeSkill image; nothing in this class hides it again.
    /// </summary>
    public void FadeSkill()
    {
        fadeSkill.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pushes the three stored levels to the mixer's exposed parameters. Any level at or below -50
    /// is then overwritten with -80, the mixer's lowest setting.
    /// </summary>
    private void BgmVolume()
    {
        mixer.SetFloat("MasterVol", masterVol);
        mixer.SetFloat("BgmVol", bgmVol);
        mixer.SetFloat("SeVol", seVol);

        if(masterVol <= -50f)
        {
            mixer.SetFloat("MasterVol", -80f);
        }
        if(bgmVol <= -50f)
        {
            mixer.SetFloat("BgmVol", -80f);
        }
        if(seVol <= -50f)
        {
            mixer.SetFloat("SeVol", -80f);
        }
    }

    /** ヒットストップを設定.*/
    public void HitStop(int setTime)
    {
        // Update holds timeScale at 0 for this many frames; a new call replaces any stop still
        // running instead of adding to it.
        timeStop = setTime;
    }

    /// <summary>
    /// Looks up BgmManager on each call, so the object found in Start must still exist.
    /// </summary>
    void PlayBgm(int x)
    {
        bgmManager.GetComponent<BgmManager>().PlayBgm(x);
    }


    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }

    void StopBgm()
    {
        bgmManager.GetComponent<BgmManager>().BgmStop();
    }



    /// <summary>
    /// Runs one frame of a talk. It first plays a 30-frame intro, then types out the current line,
    /// and advances on an A press once the line is complete and the 10-frame cooldown has ended.
    /// </summary>
    void TalkSystem()
    {
        aCnt = miko.GetComponent<PlayerMiko>().aCnt;


        //会話スタートまで(画面フェードイン完了まで)
        if (talkFstCnt < 30)
        {
            // talkCnt is 0 only on the first call, because the intro sets it to 10, so the talk
            // track starts once.
            if(talkCnt == 0)
            {
                StopBgm();
                PlayBgm(4);
            }

            talkFstCnt++;
            talkCnt = 10;

            // Lines load only when the intro finishes, so talkMsg is filled once per scene.
            if (talkFstCnt == 30)
            {
                MsgLoad();
                TalkObj.SetActive(true);
                TalkChange(0);
            }
            return;
        }
        //会話スタートここまで



        ParaTalk();
        // A press while the line is still typing shows the rest of the line at once.
        if (aCnt == 1 && paraCnt < maxPara)
        {
            paraCnt = maxPara;
            ParaTalk();
        }

        // No advance can happen until the whole line is shown.
        if (paraCnt < maxPara)
        {
            return;
        }

        if (aCnt == 1)
        {
            if (talkCnt == 0)
            {
                PlaySe(1);

                // Advancing resets the reveal and the cooldown, and it clears input so the same
                // press does nothing else.
                talkNo++;   //次の会話のNoへ
                talkCnt = 10;
                paraCnt = 0;
                Input.ResetInputAxes();//おまじない

                //会話終了
                if (talkNo == talkEnd)
                {
                    // In stage 10, the last line hands over to the staff roll with BGM 0. In any
                    // other stage it starts play with BGM 1 and marks the talk as seen, so a
                    // reload skips it.
                    if(stage == 10)
                    {
                        StopBgm();
                        PlayBgm(0);
                        EndingTalk = false;

                        TalkObj.SetActive(false);
                        StageTextStart();
                        staffRoll = true;
                        endRoll.SetActive(true);
                        return;
                    }
                    else
                    {
                        StopBgm();
                        PlayBgm(1);
                        talkEvent = false;

                        TalkObj.SetActive(false);
                        StageTextStart();
                        kidoku[stage] = true;
                        return;
                    }

                }
                else
                {
                    //立ち絵変更
                    TalkChange(0);
                }
            }
        }
        // The cooldown only counts down once the line is fully shown, because the typing phase
        // returns earlier.
        if (talkCnt > 0)
        {
            talkCnt--;
        }
    }

    /// <summary>
    /// Shows the first paraCnt characters of the current line and adds one more each frame, playing
    /// sound 0 for each; a 12-character line takes 12 frames.
    /// </summary>
    void ParaTalk()
    {


        maxPara = talkMsg[talkNo].Length;
        if (paraCnt > maxPara)
        {
            return;
        }

        talkText.text = talkMsg[talkNo].Substring(0, paraCnt);

        if (paraCnt < maxPara)
        {
            PlaySe(0);
            paraCnt++;
        }
    }

    /// <summary>
    /// Sets the left portrait from index x (0 is nullStand, 1 to 8 are the loaded textures) and
    /// tints it grey level a: 1 is full brightness, 0.5 dims it. Any other index leaves the sprite
    /// and colour as they are.
    /// </summary>
    void TachieMikoChange(int x, float a)
    {
        switch (x)
        {
            case 0:
                standMiko.sprite = Sprite.Create(nullStand, new Rect(0, 0, nullStand.width, nullStand.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 1:
                standMiko.sprite = Sprite.Create(mikoSt01, new Rect(0, 0, mikoSt01.width, mikoSt01.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 2:
                standMiko.sprite = Sprite.Create(mikoSt02, new Rect(0, 0, mikoSt02.width, mikoSt02.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 3:
                standMiko.sprite = Sprite.Create(mikoSt03, new Rect(0, 0, mikoSt03.width, mikoSt03.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 4:
                standMiko.sprite = Sprite.Create(mikoSt04, new Rect(0, 0, mikoSt04.width, mikoSt04.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 5:
                standMiko.sprite = Sprite.Create(mikoSt05, new Rect(0, 0, mikoSt05.width, mikoSt05.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 6:
                standMiko.sprite = Sprite.Create(mikoSt06, new Rect(0, 0, mikoSt06.width, mikoSt06.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 7:
                standMiko.sprite = Sprite.Create(mikoSt07, new Rect(0, 0, mikoSt07.width, mikoSt07.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 8:
                standMiko.sprite = Sprite.Create(mikoSt08, new Rect(0, 0, mikoSt08.width, mikoSt08.height), Vector2.zero);
                standMiko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same as TachieMikoChange, but for the right portrait and the pekoSt textures.
    /// </summary>
    void TachieUsadaChange(int x,float a)
    {
        switch (x)
        {
            case 0:
                standPeko.sprite = Sprite.Create(nullStand, new Rect(0, 0, nullStand.width, nullStand.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 1:
                standPeko.sprite = Sprite.Create(pekoSt01, new Rect(0, 0, pekoSt01.width, pekoSt01.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 2:
                standPeko.sprite = Sprite.Create(pekoSt02, new Rect(0, 0, pekoSt02.width, pekoSt02.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 3:
                standPeko.sprite = Sprite.Create(pekoSt03, new Rect(0, 0, pekoSt03.width, pekoSt03.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 4:
                standPeko.sprite = Sprite.Create(pekoSt04, new Rect(0, 0, pekoSt04.width, pekoSt04.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 5:
                standPeko.sprite = Sprite.Create(pekoSt05, new Rect(0, 0, pekoSt05.width, pekoSt05.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 6:
                standPeko.sprite = Sprite.Create(pekoSt06, new Rect(0, 0, pekoSt06.width, pekoSt06.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 7:
                standPeko.sprite = Sprite.Create(pekoSt07, new Rect(0, 0, pekoSt07.width, pekoSt07.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            case 8:
                standPeko.sprite = Sprite.Create(pekoSt08, new Rect(0, 0, pekoSt08.width, pekoSt08.height), Vector2.zero);
                standPeko.GetComponent<Image>().color = new Color(a, a, a);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets talkEnd for the stage and the two portraits for talkNo; the x argument is not read. In
    /// most steps the side shown at 1 is the speaker and the other side is dimmed to 0.5. Stages
    /// without a branch leave the portraits and talkEnd unchanged.
    /// </summary>
    void TalkChange(int x)
    {
        if (stage == 1)
        {
            talkEnd = 6;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(0, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 1:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                case 2:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 3:
                    TachieMikoChange(3, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                case 4:
                    TachieMikoChange(3, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 5:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }

        // Ten lines are added for stage 3 in both message sets, matching talkEnd.
        if (stage == 3)
        {
            talkEnd = 10;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(4, 1f);
                    TachieUsadaChange(0, 0.5f);
                    break;
                case 1:
                    TachieMikoChange(4, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 2:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                case 3:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(1, 1f);
                    break;
                case 4:
                    TachieMikoChange(8, 1f);
                    TachieUsadaChange(1, 0.5f);
                    break;
                case 5:
                    TachieMikoChange(8, 0.5f);
                    TachieUsadaChange(4, 1f);
                    break;
                case 6:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(4, 0.5f);
                    break;
                case 7:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 8:
                    TachieMikoChange(6, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                case 9:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }

        // Stage 5 has seven lines, so only cases 0 to 6 are reached.
        if (stage == 5)
        {
            talkEnd = 7;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(4, 1f);
                    TachieUsadaChange(0, 0.5f);
                    break;
                case 1:
                    TachieMikoChange(4, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 2:
                    TachieMikoChange(6, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                case 3:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 4:
                    TachieMikoChange(3, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                case 5:
                    TachieMikoChange(3, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 6:
                    TachieMikoChange(4, 1f);
                    TachieUsadaChange(0, 0.5f);
                    break;
                case 7:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 8:
                    TachieMikoChange(6, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                case 9:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }

        // talkEnd of 10 ends the talk after talkNo 9, so cases 10 and 11 are not reached.
        if (stage==7)
        {
            talkEnd = 10;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(0, 1f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 1:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                case 2:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(3, 1f);
                    break;
                case 3:
                    TachieMikoChange(3, 1f);
                    TachieUsadaChange(3, 0.5f);
                    break;
                case 4:
                    TachieMikoChange(3, 0.5f);
                    TachieUsadaChange(1, 1f);
                    break;
                case 5:
                    TachieMikoChange(6, 1f);
                    TachieUsadaChange(1, 0.5f);
                    break;
                case 6:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                case 7:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                case 8:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(7, 1f);
                    break;
                case 9:
                    TachieMikoChange(2, 1f);
                    TachieUsadaChange(7, 0.5f);
                    break;
                case 10:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1f);
                    break;
                 case 11:
                    TachieMikoChange(4, 1f);
                    TachieUsadaChange(2, 0.5f);
                    break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }

        if (stage==9)
        {
            talkEnd = 10;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(0, 1);
                    TachieUsadaChange(1, 1);
                    break;
                 case 1:
                    TachieMikoChange(3, 1);
                    TachieUsadaChange(1, 0.5f);
                    break;
                 case 2:
                    TachieMikoChange(3, 0.5f);
                    TachieUsadaChange(1, 1);
                    break;
                 case 3:
                    TachieMikoChange(1, 1);
                    TachieUsadaChange(1, 0.5f);
                    break;
                 case 4:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(2, 1);
                    break;
                 case 5:
                    TachieMikoChange(2, 1);
                    TachieUsadaChange(2, 0.5f);
                    break;
                 case 6:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(3, 1);
                    break;
                 case 7:
                    TachieMikoChange(2, 1);
                    TachieUsadaChange(3,  0.5f);
                    break;
                 case 8:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(2, 1);
                    break;
                 case 9:
                    TachieMikoChange(6, 1);
                    TachieUsadaChange(0, 0.5f);
                    break;
                 case 10:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(2, 1);
                    break;
                 case 11:
                    TachieMikoChange(4, 1);
                    TachieUsadaChange(2, 0.5f);
                    break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }

        // Stage 10 has 16 lines, 0 to 15, so the talk ends before case 16 is reached.
        if (stage == 10)
        {
            talkEnd = 16;

            switch (talkNo)
            {
                case 0:
                    TachieMikoChange(0, 1);
                    TachieUsadaChange(8, 1);
                    break;
                 case 1:
                    TachieMikoChange(2, 1);
                    TachieUsadaChange(8, 0.5f);
                    break;
                 case 2:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(4, 1);
                    break;
                 case 3:
                    TachieMikoChange(3, 1);
                    TachieUsadaChange(4, 0.5f);
                    break;
                 case 4:
                    TachieMikoChange(3, 0.5f);
                    TachieUsadaChange(4, 1);
                    break;
                 case 5:
                    TachieMikoChange(6, 1);
                    TachieUsadaChange(4, 0.5f);
                    break;
                 case 6:
                    TachieMikoChange(6, 0.5f);
                    TachieUsadaChange(4, 1);
                    break;
                 case 7:
                    TachieMikoChange(5, 1);
                    TachieUsadaChange(4,  0.5f);
                    break;
                 case 8:
                    TachieMikoChange(5, 0.5f);
                    TachieUsadaChange(2, 1);
                    break;
                 case 9:
                    TachieMikoChange(2, 1);
                    TachieUsadaChange(2, 0.5f);
                    break;
                 case 10:
                    TachieMikoChange(2, 0.5f);
                    TachieUsadaChange(1, 1);
                    break;
                 case 11:
                     TachieMikoChange(2, 1);
                     TachieUsadaChange(1, 0.5f);
                     break;
                 case 12:
                     TachieMikoChange(2, 0.5f);
                     TachieUsadaChange(3, 1);
                     break;
                 case 13:
                     TachieMikoChange(6, 1);
                     TachieUsadaChange(3, 0.5f);
                     break;
                 case 14:
                     TachieMikoChange(6, 0.5f);
                     TachieUsadaChange(3, 1);
                     break;
                 case 15:
                     TachieMikoChange(6, 0.5f);
                     TachieUsadaChange(3, 0.5f);
                     break;
                 case 16:
                     TachieMikoChange(6, 0.5f);
                     TachieUsadaChange(2, 1);
                     break;
                default:
                    TachieMikoChange(1, 0.5f);
                    TachieUsadaChange(1, 0.5f);
                    break;
            }


        }
    }

    /// <summary>
    /// Appends the current stage's lines to talkMsg, using MsgLoad2 after the first lap. Stages 1,
    /// 3, 5, 7, 9 and 10 add 6, 10, 7, 10, 10 and 16 lines, matching talkEnd in TalkChange. The
    /// other stages add none, so no talk may start there.
    /// </summary>
    void MsgLoad()
    {
        if(rank > 1)
        {
            MsgLoad2();
            return;
        }


        switch (stage)
        {

            case 0:

                break;
             case 1:
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n よく来たぺこね、みこ先輩！！」\n");                             //0
                talkMsg.Add("みこち\n「うさだ！！\n こんな所に呼び出して\n 一体どう言うつもりだにぇ！！」");                          //1
                talkMsg.Add("ぺこら\n「今日こそ決着をつけるぺこ！\n まずはみこ先輩が大好きな\n この溶岩地帯でな！　…ぺこ！」"); //2
                talkMsg.Add("みこち\n「取って付けたようなぺこは\n やめるにぇ！！\n 溶岩とか余裕だにぇ！！！」");                    //3
                talkMsg.Add("ぺこら\n「ほんとぺこか？\n 降参するなら今のうちぺこよ？」\n");                                       //4
                talkMsg.Add("みこち\n「はんっ！！\n 後で泣きを見るのはどっちかって\n 話だにぇ！！　行くにぇ！！」");        //5

                break;
                


             case 2:


                break;

             case 3:

                talkMsg.Add("みこち\n「ようやく溶岩地帯を\n 抜けたにぇ…」\n");                  //6
                talkMsg.Add("うさだ\n「ぺーこぺこぺこぺこ！」\n \n");                             //7
                talkMsg.Add("みこち\n「うさだァッ！！」\n \n");                                    //8
                talkMsg.Add("ぺこら\n「流石にあの程度でやられて\n もらっては困るぺこな」");      //9
                talkMsg.Add("みこち\n「な、なにおぅ！！\n あんなの楽勝だったにぇ！！\n ハァハァ…！！」"); //10
                talkMsg.Add("ぺこら\n「息上がってないぺこか…？」");                              //11
                talkMsg.Add("みこち\n「気のせいだにぇ！！\n このままどんどんクリア\n してやるにぇ！！」"); //12
                talkMsg.Add("ぺこら\n「ふーん？\n じゃあどんどん行くぺこよ！」");                //13
                talkMsg.Add("みこち\n「負けないにぇ！！！」");                                    //14
                talkMsg.Add("ぺこら\n「ゾンビ野うさぎたち…\n 行けぇ！！　ぺこ！！！！」\n");    //15


                break;

            case 4:

                break;


             case 5:

                talkMsg.Add("みこち\n「さっっっっむ…！！！」\n \n");                           //16
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n 何ここ寒いぺこじゃん！！！！」\n");         //17
                talkMsg.Add("みこち\n「うさだも寒いんじゃん！\n 寒がり兎は大人しく家で寝てなー！」\n");         //18
                talkMsg.Add("うさだ\n「はぁぁぁ！？\n ぺこーらは今雪兎ってわけ！\n だから全然平気ぺこ！(ﾌﾟﾙﾌﾟﾙ)」"); //19
                talkMsg.Add("みこち\n「震えてるじゃん…(ﾌﾟﾙﾌﾟﾙ)」\n \n");                    //20
                talkMsg.Add("うさだ\n「うっさいよ！\n 寒いからこんなエリアとっとと\n 通り抜けて来いぺこ！！！」");              //21
                talkMsg.Add("みこち\n「逃げたにぇ…\n みこも寒すぎて全ロスしそうだから\n とっとと先に進むにぇ…」");              //22


                break;

             case 6:

                break;
             case 7:

                talkMsg.Add("ぺこら\n「ここはぺこ～らの森ぺこ\n みこ先輩はここで朽ち果てるのだ！」\n");                  //23
                talkMsg.Add("みこち\n「な～に言ってんだ\n このウサギはよぉ！！！」\n");                                    //24
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n これまでは只のお遊びだったぺこ\n 本番はこれからってワケ！！」"); //25
                talkMsg.Add("みこち\n「全然楽勝だったし、むしろ\n 物足りないって思ってたから\n ちょちょいのぷーだにぇ！！」"); //26
                talkMsg.Add("ぺこら\n「言ったぺこね？\n 吠え面かいても知らない\n ぺこよ！！！」");               //27
                talkMsg.Add("みこち\n「うるせぇ！！\n ぺこぺこ泣く事になっても\n 遅いからにぇ！！」"); //28
                talkMsg.Add("ぺこら\n「へんっ！！\n 最強ぺこ～ら軍団はまだまだ\n 沢山いるぺこよ！！」");             //29
                talkMsg.Add("みこち\n「いい加減に自分で戦え\n うさだーーーー！！！！」\n");                              //30
                talkMsg.Add("ぺこら\n「HA↑HA↓HA↑HA↓！！\n 脳ある鷹は爪を隠す\n そう言う事ぺこ！！」");                    //31
                talkMsg.Add("みこち\n「お前はウサギだろー！！！」\n \n");                                                //32

                break;

             case 8:

                break;


             case 9:

                talkMsg.Add("ぺこら\n「よくぞここまで辿り着いたぺこ！\n ここは古代遺跡ぺこらんどぺこ！！」\n");                      //33
                talkMsg.Add("みこち\n「いつの間にこんな場所を…」\n \n");                                                           //34
                talkMsg.Add("ぺこら\n「歩いてたらいい場所見つけたから\n いただいたってワケ」\n");                                 //35
                talkMsg.Add("みこち\n「いいなー、みこも欲しいー」\n \n");                                                         //36
                talkMsg.Add("うさだ\n「あげねーぺこ\n そんな事より、次は相手してやるから\n 奥まで来いぺこ」");                     //37
                talkMsg.Add("みこち\n「ここで勝負すればいいじゃん！」\n \n");                                                    //38
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n まずは、せっかく用意した舞台で\n 遊んでもらうぺこ！」");                //39
                talkMsg.Add("みこち\n「さてはそうやってみこを疲れさせて\n 簡単に勝つつもりだな！」\n");                            //40
                talkMsg.Add("ぺこら\n「獅子は兎を狩るのにも全力ぺこ\n そう言う事ぺこ！！\n 奥で待ってるぺこー！！！」");           //41
                talkMsg.Add("みこち\n「だからお前はウサギだろー！！！」\n \n");                                                  //42


                break;

            case 10:

                talkMsg.Add("ぺこら\n「負けたぺこ～！！」\n \n");                                                      //43
                talkMsg.Add("みこち\n「うるぁっ！！\n 見たかよ！\n これがみこの実力だにぇ！！」");                          //44
                talkMsg.Add("ぺこら\n「まさかみこ先輩がこんなに力を\n つけていたなんて誤算だったぺこ…」\n");               //45
                talkMsg.Add("みこち\n「長い間戦わせて\n みこを成長させちまったのが\n お前の敗因ってワケ！」");                //46
                talkMsg.Add("ぺこら\n「くっ…\u3000まさかみこ先輩に\n 伸びしろがあったなんて…」\n");                           //47
                talkMsg.Add("みこち\n「失礼なッ！！\n 伸びしろしかないにぇっ！！」\n");                                       //48
                talkMsg.Add("ぺこら\n「それもどうかと思うぺこ…」\n \n");                                                  //49
                talkMsg.Add("みこち\n「さ、みこが勝ったから\n うさだには罰ゲームを\n してもらおうかにぇ…！」");                //50
                talkMsg.Add("うさだ\n「そんな取り決めはしてないし\n まだ終わりじゃねーぺこ！」\n");                             //51
                talkMsg.Add("みこち\n「なんだって！？」\n \n");                                                          //52
                talkMsg.Add("ぺこら\n「ゲームには周回プレイと言う物が\n 存在するぺこよー！！！」\n");                             //53
                talkMsg.Add("みこち\n「なんだとー！？\n 潔く負けをみとめるにぇ！！！」\n");                                  //54
                // The lap number in this line is rank + 1, so it shows 2 on the first lap.
                talkMsg.Add("うさだ\n「ぺーこぺこぺこぺこ！！\n " + (rank + 1) + "周目で待ってるぺこ！！！」\n");             //55
                talkMsg.Add("みこち\n「うさだァーーーッ！！！！」\n \n");                                                  //56
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！\n ぺーこぺこぺこぺこ！！」\n");                                   //57
                talkMsg.Add("ぺこみこ戦争は続く…\n \n Thank you for playing!!\n");                                     //58



                break;

        }

    }

    /// <summary>
    /// Second-lap version of MsgLoad. Each stage adds the same number of lines as in MsgLoad, so
    /// talkEnd in TalkChange still matches.
    /// </summary>
    void MsgLoad2()
    {



        switch (stage)
        {


            case 1:
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n また来たぺこね、みこ先輩！！」\n");                                 
                talkMsg.Add("みこち\n「うさだ！！\n またこんな所に呼び出して\n なんてうさぎだにぇ！！」");                              
                talkMsg.Add("ぺこら\n「今度こそ決着をつけるぺこ！\n やはりみこ先輩が大好きな\n この溶岩地帯でな！　…ぺこ！」"); 
                talkMsg.Add("みこち\n「取って付けたようなぺこは\n やめるにぇ！！\n 溶岩とか余裕だにぇ！！！」");                        
                talkMsg.Add("ぺこら\n「ほんとぺこか？\n 降参するなら今のうちぺこよ？\n そろそろ本気出すぺこよ？」");                                  
                talkMsg.Add("みこち\n「はんっ！！\n また返り討ちにしてやるにぇ！！」\n");                                                  

                break;

            case 2:


                break;

            case 3:

                talkMsg.Add("みこち\n「ようやく溶岩地帯を\n 抜けたにぇ…」\n");              
                talkMsg.Add("うさだ\n「ぺーこぺこぺこぺこ！」\n \n");                         
                talkMsg.Add("みこち\n「うさだァッ！！」\n \n");                                
                talkMsg.Add("ぺこら\n「流石にあの程度でやられて\n もらっては困るぺこな」");  
                talkMsg.Add("みこち\n「な、なにおぅ！！\n あんなの楽勝だって言ってるにぇ！！\n ハァハァ…！！」"); 
                talkMsg.Add("ぺこら\n「やっぱり息上がってないぺこか…？」");                   
                talkMsg.Add("みこち\n「気のせいだにぇ！！\n このままどんどんクリア\n してやるにぇ！！」");     
                talkMsg.Add("ぺこら\n「ふーん？\n じゃあどんどん行くぺこよ！」");             
                talkMsg.Add("みこち\n「負けないにぇ！！！」");                                 
                talkMsg.Add("ぺこら\n「何度でも蘇る\n ゾンビ野うさぎたち…\n 行けぇ！！　ぺこ！！！！」");   


                break;

            case 4:

                break;

            case 5:

                talkMsg.Add("みこち\n「やっぱり\n さっっっっむ…！！！」\n");                   
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n 寒いぺこじゃん！！！！」\n");           
                talkMsg.Add("みこち\n「寒いなら別のとこ選ぶにぇ！！！\n 寒がり兎は大人しく家で寝てなー！」\n");         
                talkMsg.Add("うさだ\n「ふん！\u3000雪兎ぺこーらを\n 舐めるなぺこだよ！！\n 全然平気ぺこ！(ﾌﾟﾙﾌﾟﾙ)」");          
                talkMsg.Add("みこち\n「震えてるじゃん…(ﾌﾟﾙﾌﾟﾙ)」\n \n");              
                talkMsg.Add("うさだ\n「うっさいよ！\n 寒いからこんなエリアとっとと\n 通り抜けて来いぺこ！！！」");              
                talkMsg.Add("みこち\n「逃げたにぇ…\n みこも寒すぎて全ロスしそうだから\n とっとと先に進むにぇ…」");              

                break;

            case 6:

                break;
            case 7:

                talkMsg.Add("ぺこら\n「ご存知、ここはぺこ～らの森ぺこ\n みこ先輩はここで朽ち果てるのだ！」\n");      
                talkMsg.Add("みこち\n「な～に言ってんだ\n このウサギはよぉ！！！\n いくらでもこいやぁ！！」");                   
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n 遊びは終わりぺこ！！\n 本気見せて行くぺこよ！！」"); 
                talkMsg.Add("みこち\n「今回もどうせ楽勝だし\n ちょっとは骨のある所を\n 見せてもらいたいものだにぇ！！」");   
                talkMsg.Add("ぺこら\n「言ったぺこね～！\n 次は吠え面かかせてやる\n ぺこよ！！！」");               
                talkMsg.Add("みこち\n「うるせぇ！！\n ぺこぺこ泣くといいにぇ！！」\n ");                                         
                talkMsg.Add("ぺこら\n「へんっ！！\n 最強ぺこ～ら軍団はまだまだ\n まだまだ沢山いるぺこよ！！」");                     
                talkMsg.Add("みこち\n「どれだけいるんだよ\n うさだーーーー！！！！」\n");                                      
                talkMsg.Add("ぺこら\n「HA↑HA↓HA↑HA↓！！\n 野うさぎは無限湧きぺこ\n 戦力は下がらないぺこ！！」");                            
                talkMsg.Add("みこち\n「ずるいぞうさだーー！！！」\n \n");                                                    

                break;

            case 8:

                break;


            case 9:

                talkMsg.Add("ぺこら\n「再び古代遺跡ぺこらんどで\n 戦う事になろうとは…\u3000やはり\n 決戦の場にふさわしいぺこな！」");                      
                talkMsg.Add("みこち\n「またここかにぇ…」\n \n");                                                           
                talkMsg.Add("ぺこら\n「みこ先輩もここばかりは\n てこずるみたいぺこねぇ」\n");                                 
                talkMsg.Add("みこち\n「いや、結構楽しんでるにぇ」\n \n");                                                         
                talkMsg.Add("うさだ\n「ありえねーぺこ\n またここで相手してやるから\n 奥まで来いぺこ」");                     
                talkMsg.Add("みこち\n「だから\n ここで勝負すればいいじゃん！」\n");                                                    
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！！\n せっかく用意したんだから\n 遊んでもらうぺこ！」");                
                talkMsg.Add("みこち\n「まーたそうやってみこを疲れさせて\n 楽に勝とうって魂胆だな！」\n");                            
                talkMsg.Add("ぺこら\n「みこ先輩近頃油断ならないぺこ\n そう言う事だから\n 奥で待ってるぺこー！！！」");           
                talkMsg.Add("みこち\n「正々堂々戦えーーっ！！！」\n \n");                                                  

                break;

            case 10:

                talkMsg.Add("ぺこら\n「また負けたぺこ～！！」\n \n");                                                      //43
                talkMsg.Add("みこち\n「うるぁっ！！\n 見たかよ！\n これがえりぃとの実力だにぇ！！」");                          //44
                talkMsg.Add("ぺこら\n「まさかみこ先輩がこんなにも\n へこたれないなんて誤算だったぺこ…」\n");               //45
                talkMsg.Add("みこち\n「結局みこを成長させるだけ\n だったみたいだにぇ…！」\n");                            //46
                talkMsg.Add("ぺこら\n「くっ…\u3000まさかみこ先輩に\n まだ伸びしろがあったなんて…」\n");                    //47
                talkMsg.Add("みこち\n「ほんと失礼なッ！！\n 伸びしろしかないにぇっ！！」\n");                                //48
                talkMsg.Add("ぺこら\n「だからそれもどうかと思うぺこ…」\n \n");                                          //49
                talkMsg.Add("みこち\n「さ、みこが勝ったから\n 今度こそうさだには罰ゲームを\n してもらおうかにぇ…！」");       //50
                talkMsg.Add("うさだ\n「そんなの決めてないぺこだし\n まだまだ終わりじゃねーぺこ！」\n");                       //51
                talkMsg.Add("みこち\n「なんだってぇ！？\n なんて往生際の悪い…！」\n");                                      //52
                talkMsg.Add("ぺこら\n「はい周回プレイおつー\n 何度でも挑戦するぺこよ！！」\n");                               //53
                talkMsg.Add("みこち\n「なんだとー！？\n いい加減負けをみとめるにぇ！！！」\n");                               //54
                // Built from rank + 1 at load time, like the first-lap version, so on lap 2 it
                // shows 3.
                talkMsg.Add("うさだ\n「ぺーこぺこぺこぺこ！！\n " + (rank + 1) + "周目で待ってるぺこ！！！」\n");              //55
                talkMsg.Add("みこち\n「うさだァーーーッ！！！！」\n \n");                                                  //56
                talkMsg.Add("ぺこら\n「ぺーこぺこぺこぺこ！\n ぺーこぺこぺこぺこ！！」\n");                                   //57
                talkMsg.Add("ぺこみこ戦争はまだまだ続く…\n \n Thank you for playing!!\n");                                //58

                break;
            default:
                break;
        }
    }



}
