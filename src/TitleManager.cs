/*
 * Runs the title screen. Each frame it turns Input System callbacks into held flags and press
 * counters, then runs the menu selected by MenuNum: 0 moves the main cursor, 1 continues, 2 starts
 * a new game, 3 shows results, 4 opens config and 5 quits. It saves and loads with ES3. One system
 * file, PMWsave00, holds the high-score table, the controller type, the volumes and the last slot
 * used. Three slot files, PMWsave01 to PMWsave03, hold progress. curCnt is a shared cooldown that
 * DecLim counts down and that every handler checks before it moves a cursor. selCnt counts frames
 * after a final confirm, and a scene load or quit happens at frame 120.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// Held states of the pad inputs. The On... callbacks set them and BtnAction reads them.
    /// </summary>
    public bool dUp;
    public bool dDown;
    public bool dLeft;
    public bool dRight;
    public bool aBtn;
    public bool bBtn;
    public bool xBtn;
    public bool yBtn;
    public bool LB;
    public bool RB;
    public bool ST;

    /// <summary>
    /// Frames a button has been held in a row. BtnAction advances aCnt, bCnt, xCnt, yCnt and STCnt
    /// and resets each one to 0 on release, so a value of 1 marks only the first frame of a press.
    /// </summary>
    public int upCnt;
    public int downCnt;
    public int leftCnt;
    public int rightCnt;
    public int aCnt;
    public int bCnt;
    public int xCnt;
    public int yCnt;
    public int LBCnt;
    public int RBCnt;
    public int STCnt;

    public PlayerInput playerInput;

    [SerializeField] public AudioMixer mixer;

    /// <summary>
    /// Save slot, 1 to 3. DataSave and DataLoad build the file name "save/PMWsave0" + useFile +
    /// ".es3" from it, and the system file also stores it as "UseFile".
    /// </summary>
    public int useFile = 1;
    public int hp = 1;
    public int mhp = 1;
    public KeyCode buttonA = KeyCode.Joystick1Button0;
    public KeyCode buttonB = KeyCode.Joystick1Button1;
    /// <summary>
    /// The three volumes are passed to the mixer as they are. Config moves them in steps of 5
    /// between -50 and 0, and BgmVolume sends -80 for any value at or below -50.
    /// </summary>
    public float masterVol = 0.0f;
    public float bgmVol = 0.0f;
    public float seVol = 0.0f;
    public GameObject selData;
    public Text selDataTitle;
    public Text selDataTxt;
    public Text YesNoTxt;
    public GameObject selDataCousor;
    public GameObject selDataCousor2;
    /// <summary>
    /// Slot-dialog cursor: selDataY is the slot row, 0 to 2, and selDataX picks YES (0) or NO (1).
    /// </summary>
    public float selDataX;
    public float selDataY;
    /// <summary>
    /// Slot-dialog stage: 0 closed, 1 choosing a slot, 2 answering yes/no, 3 confirmed and counting
    /// frames in selCnt.
    /// </summary>
    public int selDataLv;
    public float inputYesNoX;
    public float inputYesNoY;
    public float inputYesNoX2;
    public float inputYesNoY2;
    public float inputYesNoX3;
    public bool saveDataSelect;
    public bool loadDataSelect;
    public bool dataFrag;
    /// <summary>
    /// Stage and rank of each slot, read in Start and shown in the slot list.
    /// </summary>
    public int save_stage01;
    public int save_stage02;
    public int save_stage03;
    public int save_shukai01;
    public int save_shukai02;
    public int save_shukai03;
    /// <summary>
    /// Set while results or config is open, so that SelCancel writes the system file on the way
    /// out.
    /// </summary>
    public bool selNow;
    private GameObject soundManager;
    private GameObject bgmManager;

    public Image cursorImage;
    public Image fadeOutStage;
    public GameObject resultObj;
    public Text scoreText;
    public Text stageText;
    public Text hitText;
    public Image padType01;
    public Image padType02;
    public GameObject configObj;
    public Image configCursor;
    public Text volTxt;
    public Text loadingText;
    /// <summary>
    /// Main-menu cursor column, 0 to 4. Confirming it sets MenuNum to curX + 1.
    /// </summary>
    public int curX;
    /// <summary>
    /// Input cooldown in frames. DecLim lowers it by one each frame, and cursor moves and confirms
    /// are accepted only at 0.
    /// </summary>
    public int curCnt;
    public float curAlpha;
    /// <summary>
    /// alphaCnt moves up and down between 0 and 50, and alphaFrag gives the direction. curAlpha is
    /// derived from it for the blinking cursors.
    /// </summary>
    public int alphaCnt;
    public bool alphaFrag;
    /// <summary>
    /// Frames since the final confirm in continue, new game or quit. While it is 0, Update lets B
    /// cancel.
    /// </summary>
    public int selCnt;
    public float xInput;
    public float xInput2;
    public float xInput3;
    public int MenuNum;
    public bool shop;
    public int saveTime;
    /// <summary>
    /// Y position of the config cursor, kept up to date by ConCursor.
    /// </summary>
    public float ConYPos = 342;
    public int shopInCounter;
    public bool pause;
    public int timeStop;
    public float atk;
    public int mp;
    public int mmp;
    public int score;
    public int hiScore;
    public int zanki;
    public int stageTime;
    public int maxComboLim;
    public int supachi;
    public int stage;
    public int checkPoint;
    public int keyCnt;
    /// <summary>
    /// Controller layout. When true, ControllerType uses the second button mapping, and config
    /// shows padType02 instead of padType01.
    /// </summary>
    public bool PsCon;
    public int comboCnt;
    public int hit;
    public int maxHit;
    public float comboBonus;
    public int stageMaxHit;

    /// <summary>
    /// Ten-row score table, with the cStage and combo fields as parallel columns. ResultText shows
    /// them and the system file stores them.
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
    /// Twenty flags, saved per slot under the keys "Kidoku0" to "Kidoku19".
    /// </summary>
    public bool[] kidoku = new bool[20];
    public int rank;
    public float saveX;
    public float saveX2;
    public float saveY;
    public float saveY2;
    /// <summary>
    /// Config row, 0 to 4: controller type, master, BGM and SE volume, then exit.
    /// </summary>
    public int conX;
    public int conY;
    public float inputConX;
    public float inputConY;
    public float inputConX2;
    public float inputConY2;
    public float inputConX3;

    /// <summary>
    /// Runs once when the runtime loads, before Start. vSyncCount 0 lets targetFrameRate take
    /// effect. Start later lowers the rate to 30.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
    }

    void Start()
    {
        Time.timeScale = 1.0f;
        Cursor.visible = false;
        // Looked up by name once. PlaySe and PlayBgm use these references, so both objects must
        // exist in the scene.
        soundManager = GameObject.Find("SoundManager");
        bgmManager = GameObject.Find("BgmManager");
        Application.targetFrameRate = 30;
        PlayBgm(0);
        curCnt = 10;
        curAlpha = 1;
        alphaCnt = 0;
        curX = 0;
        alphaFrag = false;
        buttonA = KeyCode.Joystick1Button0;
        buttonB = KeyCode.Joystick1Button1;
        // Loads the system file, then writes it straight back. Any key that was missing is stored
        // with its default.
        LoadSystemFilse();
        SaveSystemFile();
        // Reads each slot to fill the summary fields, then saves it back so that missing keys are
        // written as defaults. When the loop ends, useFile is 3 and the game fields hold slot 3's
        // data.
        for (int i = 1; i <= 3; i++)
        {
            useFile = i;
            DataLoad();
            switch (i)
            {
                case 1:
                    save_stage01 = stage;
                    save_shukai01 = rank;
                    break;
                case 2:
                    save_stage02 = stage;
                    save_shukai02 = rank;
                    break;
                case 3:
                    save_stage03 = stage;
                    save_shukai03 = rank;
                    break;
            }
            DataSave();
        }
        // Applies the loaded volumes to the mixer.
        BgmVolume();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Print))
        {
            const string basename = @"pmwss";
            ScreenshotUtility.CaptureAsync(basename);
        }
        // Counters are updated first, so that every handler below sees this frame's aCnt == 1
        // edge.
        BtnAction();
        switch (MenuNum)
        {
            case 0:
                CurSor();
                break;
            case 1:
                SelContinue();
                break;
            case 2:
                SelNewGame();
                break;
            case 3:
                SelResult();
                break;
            case 4:
                SelConfig();
                break;
            case 5:
                SelQuit();
                break;
        }
        // B cancels only while no final confirm is counting, so a running load or quit can't be
        // stopped.
        if (selCnt == 0)
        {
            SelCancel();
        }
        ControllerType();
        CurPos();
        // The cooldown drops after the handlers run, so a cooldown set this frame blocks input for
        // its full count.
        DecLim();
    }

    void TestInput()
    {
        float h = Input.GetAxis("DPad_Horizontal2");
        float v = Input.GetAxis("DPad_Vertical");
        if (Mathf.Abs(h) > 0.5f || Mathf.Abs(v) > 0.5f)
            Debug.Log($"D-Pad: H={h:F1}, V={v:F1}");
    }

    /// <summary>
    /// Lowers the cooldown and moves alphaCnt in a triangle wave: 0 up to 50 in 50 frames, then
    /// back down to 0. curAlpha = alphaCnt * 0.01 + 0.5, which swings between 0.5 and 1.0.
    /// </summary>
    void DecLim()
    {
        if (curCnt > 0)
        {
            curCnt--;
        }
        if (alphaFrag == false)
        {
            if (alphaCnt < 50 && alphaFrag == false)
            {
                alphaCnt++;
            }
            if (alphaCnt == 50)
            {
                alphaFrag = true;
            }
        }
        else if (alphaFrag == true)
        {
            if (alphaCnt > 0 && alphaFrag == true)
            {
                alphaCnt--;
            }
            if (alphaCnt == 0)
            {
                alphaFrag = false;
            }
        }
    }

    /// <summary>
    /// Called every frame, so a change to PsCon in config switches the KeyCodes at once.
    /// </summary>
    void ControllerType()
    {
        if (PsCon == false)
        {
            buttonA = KeyCode.Joystick1Button0;
            buttonB = KeyCode.Joystick1Button1;
        }
        else
        {
            buttonA = KeyCode.Joystick1Button1;
            buttonB = KeyCode.Joystick1Button2;
        }
    }

    /// <summary>
    /// Continue flow, one call per frame. At stage 1 the panel is shown and SaveCursor01 runs. A
    /// YES there raises the stage to 2, and SaveCursor02 runs in the same frame. Its confirm still
    /// waits because SaveCursor01 has just set curCnt to 8.
    /// </summary>
    void SelContinue()
    {
        if (selDataLv == 1)
        {
            selData.gameObject.SetActive(true);
            selDataCousor.gameObject.SetActive(true);
            ShowLoadData();
            SaveCursor01();
        }
        if (selDataLv == 2)
        {
            SaveCursor02();
            // Returning here means stage 3 starts on the next frame, not in the one where YES was
            // pressed.
            return;
        }
        if (selDataLv == 3)
        {
            switch (selCnt)
            {
                case 0:
                    // Records the chosen slot as the last one used, then loads it, so that stage
                    // holds that slot's value.
                    ES3.Save("UseFile", useFile, "save/PMWsave00.es3");
                    DataLoad();
                    fadeOutStage.gameObject.SetActive(true);
                    loadingText.gameObject.SetActive(true);
                    break;
                // Waits 120 frames after the fade starts. Stages 1 to 9 get a leading zero: stage
                // 3 loads "Stage03" and stage 12 loads "Stage12".
                case 120:
                    if (stage > 9 )
                    {
                        SceneManager.LoadScene("Stage" + stage);
                    }
                    else
                    {
                        SceneManager.LoadScene("Stage0" + stage);
                    }
                    break;
            }
            selCnt++;
        }
    }

    void ShowLoadData()
    {
        selDataTitle.text = "どのセーブデータでゲームを始めますか？";
        selDataTxt.text = "DATA:01　STAGE:" + save_stage01 + "　" + save_shukai01 + "周目\n" +
        "DATA:02　STAGE:" + save_stage02 + "　" + save_shukai02 + "周目\n" +
        "DATA:03　STAGE:" + save_stage03 + "　" + save_shukai03 + "周目\n";
        YesNoTxt.text = "\n\n"
        + "\nYES　　NO";
    }

    /// <summary>
    /// New-game flow. It follows the same stages as SelContinue, but at stage 3 it overwrites the
    /// chosen slot with fresh data.
    /// </summary>
    void SelNewGame()
    {
        if (selDataLv == 1)
        {
            selData.gameObject.SetActive(true);
            selDataCousor.gameObject.SetActive(true);
            ShowSaveData();
            SaveCursor01();
        }
        if (selDataLv == 2)
        {
            SaveCursor02();
            return;
        }
        if (selDataLv == 3)
        {
            switch (selCnt)
            {
                case 0:
                    // Resets the game fields, stores the current slot in the system file and
                    // writes the defaults into the slot file. It then reads both files back so the
                    // fields match what is on disk.
                    DataReset();
                    SaveSystemFile();
                    DataSave();
                    LoadSystemFilse();
                    DataLoad();
                    fadeOutStage.gameObject.SetActive(true);
                    loadingText.gameObject.SetActive(true);
                    break;
                case 120:
                    // A new game always starts at the first stage, whatever the slot held.
                    SceneManager.LoadScene("Stage" + "01");
                    break;
            }
            selCnt++;
        }
    }

    /// <summary>
    /// Same slot list as ShowLoadData, with the overwrite prompt.
    /// </summary>
    void ShowSaveData()
    {
        selDataTitle.text = "新規に上書きするセーブデータを選択して下さい";
        selDataTxt.text = "DATA:01　STAGE:" + save_stage01 + "　" + save_shukai01 + "周目\n" +
         "DATA:02　STAGE:" + save_stage02 + "　" + save_shukai02 + "周目\n" +
         "DATA:03　STAGE:" + save_stage03 + "　" + save_shukai03 + "周目\n";
        YesNoTxt.text = "\n\n"
        + "\nYES　　NO";
    }

    /// <summary>
    /// Moves the slot cursor by one row per 8-frame cooldown. When a d-pad flag is set, it replaces
    /// the axis reading, in the order up, down, left, right.
    /// </summary>
    void SaveCursor01()
    {
        inputYesNoX = Input.GetAxisRaw("Horizontal");
        inputYesNoY = Input.GetAxisRaw("Vertical");
        // ゲームパッドからの入力を受け付ける
        if (dUp)
        {
            inputYesNoY = 1f;
        }
        else if (dDown)
        {
            inputYesNoY = -1f;
        }
        else if (dLeft)
        {
            inputYesNoX = -1f;
        }
        else if (dRight)
        {
            inputYesNoX = 1f;
        }

        if (inputYesNoY > 0 && selDataY > 0 && curCnt == 0)
        {
            curCnt = 8;
            PlaySe(1);
            selDataY -= 1f;
        }
        else if (inputYesNoY < 0 && selDataY < 2 && curCnt == 0)
        {
            curCnt = 8;
            PlaySe(1);
            selDataY += 1f;
        }
        // Row 0 picks slot 1 and row 2 picks slot 3. useFile follows the cursor before anything is
        // confirmed.
        useFile = Mathf.FloorToInt(selDataY) + 1;
        // A confirms the row: it opens the YES/NO choice and shows its cursor.
        if (aCnt == 1 && curCnt == 0)
        {
            curCnt = 8;
            PlaySe(2);
            selDataLv = 2;
            selDataCousor2.gameObject.SetActive(true);
        }
        float X;
        // Here selDataY stays between 0 and 2, so X is 66. Y is 435 - 132 * row: row 0 sits at 435
        // and row 2 at 171.
        if (selDataY < 3)
        {
            X = 66;
        }
        else
        {
            X = 66 + selDataX * 280;
        }
        float Y = 435 + selDataY * -132;
        selDataCousor.GetComponent<RectTransform>().anchoredPosition = new Vector3(X, Y, 0);
    }

    /// <summary>
    /// Moves between YES and NO. It reads input the same way as SaveCursor01, and a confirm is
    /// accepted only after the cooldown.
    /// </summary>
    void SaveCursor02()
    {
        inputYesNoX = Input.GetAxisRaw("Horizontal");
        inputYesNoY = Input.GetAxisRaw("Vertical");
        // ゲームパッドからの入力を受け付ける
        if (dUp)
        {
            inputYesNoY = 1f;
        }
        else if (dDown)
        {
            inputYesNoY = -1f;
        }
        else if (dLeft)
        {
            inputYesNoX = -1f;
        }
        else if (dRight)
        {
            inputYesNoX = 1f;
        }

        if (inputYesNoX < 0 && selDataX == 1 && curCnt == 0)
        {
            curCnt = 8;
            PlaySe(1);
            selDataX -= 1f;
        }
        else if (inputYesNoX > 0 && selDataX == 0 && curCnt == 0)
        {
            curCnt = 8;
            PlaySe(1);
            selDataX += 1f;
        }
        // YES moves to stage 3. NO closes the whole dialog and returns to the main menu. selDataX
        // is not reset, so the dialog reopens on NO.
        if (aCnt == 1 && curCnt == 0)
        {
            curCnt = 8;
            if (selDataX == 0)
            {
                PlaySe(2);
                selDataLv = 3;
            }
            else
            {
                dataFrag = false;
                PlaySe(3);
                selDataLv = 0;
                MenuNum = 0;
                selDataCousor.gameObject.SetActive(false);
                selDataCousor2.gameObject.SetActive(false);
                selData.gameObject.SetActive(false);
            }
        }
        // YES sits at X 380 and NO at 650.
        float X = 380 + selDataX * 270;
        float Y = 38;
        selDataCousor2.GetComponent<RectTransform>().anchoredPosition = new Vector3(X, Y, 0);
    }

    /// <summary>
    /// Runs every frame while results are open: it redraws the table and marks the screen so that
    /// leaving saves the system file.
    /// </summary>
    void SelResult()
    {
        resultObj.gameObject.SetActive(true);
        ResultText();
        selNow = true;
    }

    /// <summary>
    /// Config screen. Vertical input picks a row with a 6-frame cooldown, and horizontal input
    /// changes that row's value.
    /// </summary>
    void SelConfig()
    {
        configObj.gameObject.SetActive(true);
        selNow = true;
        inputConX = Input.GetAxisRaw("Horizontal");
        inputConY = Input.GetAxisRaw("Vertical");
        if (dUp)
        {
            inputConY = 1f;
        }
        else if (dDown)
        {
            inputConY = -1f;
        }
        else if (dLeft)
        {
            inputConX = -1f;
        }
        else if (dRight)
        {
            inputConX = 1f;
        }

        // Down (negative axis) moves to a higher row, up to row 4.
        if (conY < 4 && inputConY < 0 && curCnt == 0)
        {
            conY++;
            curCnt = 6;
            PlaySe(1);
        }
        else if (conY > 0 && inputConY > 0 && curCnt == 0)
        {
            conY--;
            curCnt = 6;
            PlaySe(1);
        }
        ConCursor();
        switch (conY)
        {
            case 0:
                if (PsCon == false)
                {
                    padType01.gameObject.SetActive(true);
                    padType02.gameObject.SetActive(false);
                }
                else
                {
                    padType01.gameObject.SetActive(false);
                    padType02.gameObject.SetActive(true);
                }
                // Left selects the default layout and right the alternative one.
                if (curCnt == 0)
                {
                    if (inputConX < 0)
                    {
                        PsCon = false;
                        curCnt = 6;
                        PlaySe(1);
                    }
                    else if (inputConX > 0)
                    {
                        PsCon = true;
                        curCnt = 6;
                        PlaySe(1);
                    }
                }
                break;
            case 1:
                if (curCnt == 0)
                {
                    // Each step moves the volume by 5 within -50 to 0. At a limit the value stays
                    // put, but the sound effect and mixer update still happen.
                    if (inputConX < 0)
                    {
                        if (masterVol > -50)
                        {
                            masterVol -= 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                    else if (inputConX > 0)
                    {
                        if (masterVol < 0)
                        {
                            masterVol += 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                }
                break;
            case 2:
                if (curCnt == 0)
                {
                    if (inputConX < 0)
                    {
                        if (bgmVol > -50)
                        {
                            bgmVol -= 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                    else if (inputConX > 0)
                    {
                        if (bgmVol < 0)
                        {
                            bgmVol += 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                }
                break;
            case 3:
                if (curCnt == 0)
                {
                    if (inputConX < 0)
                    {
                        if (seVol > -50)
                        {
                            seVol -= 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                    else if (inputConX > 0)
                    {
                        if (seVol < 0)
                        {
                            seVol += 5;
                        }
                        curCnt = 6;
                        PlaySe(1);
                        BgmVolume();
                    }
                }
                break;
            case 4:
                // Only row 4 accepts A. A in any other row does nothing.
                if (aCnt == 1)
                {
                    dataFrag = false;
                    PlaySe(2);
                    curCnt = 10;
                    MenuNum = 0;
                    conY = 0;
                    resultObj.gameObject.SetActive(false);
                    configObj.gameObject.SetActive(false);
                    // Leaving config writes the settings to the system file. The slot useFile
                    // points to is read back first, so DataSave rewrites it with its own data.
                    SaveSystemFile();
                    DataLoad();
                    DataSave();
                }
                break;
        }
    }

    /// <summary>
    /// Places the config cursor at a fixed X, with Y taken from a table by row. The controller row
    /// sits far above the volume rows, at 342 against -198 to -346.
    /// </summary>
    void ConCursor()
    {
        switch (conY)
        {
            case 0:
                ConYPos = 342;
                break;
            case 1:
                ConYPos = -198;
                break;
            case 2:
                ConYPos = -246;
                break;
            case 3:
                ConYPos = -294;
                break;
            case 4:
                ConYPos = -346;
                break;
        }
        configCursor.GetComponent<RectTransform>().anchoredPosition = new Vector3(-772, ConYPos, 0);
        // The colour uses the alpha from the previous call, and the next line computes the value
        // used on the next frame.
        configCursor.color = new Color(1.0f, 1.0f, 1.0f, curAlpha);
        curAlpha = alphaCnt * 0.01f + 0.5f;
        // Shows each volume as v * 2 + 100 percent: -10 shows 80%, -50 shows 0% and 0 shows 100%.
        volTxt.text = "" + Mathf.FloorToInt(masterVol * 2 + 100) + "%\n"
            + Mathf.FloorToInt(bgmVol * 2 + 100) + "%\n"
            + Mathf.FloorToInt(seVol * 2 + 100) + "%";
    }

    /// <summary>
    /// Quit sequence. The fade starts on the first frame, the master volume drops by 0.5 each frame
    /// and the application quits at frame 120. From the default -10, the master volume reaches -50
    /// after 80 frames, and BgmVolume then sends -80.
    /// </summary>
    void SelQuit()
    {
        switch (selCnt)
        {
            case 0:
                fadeOutStage.gameObject.SetActive(true);
                break;
            case 120:
                // Application.Quit has no effect in the editor.
                Application.Quit();
                break;
        }
        masterVol -= 0.5f;
        BgmVolume();
        selCnt++;
    }

    /// <summary>
    /// Builds three columns, each headed by a title line, with one entry per line from row 01 to
    /// row 10.
    /// </summary>
    void ResultText()
    {
        scoreText.text = "SCORE" + "\n" + hiSco01 + "\n" + hiSco02 + "\n" + hiSco03 + "\n" + hiSco04 +
            "\n" + hiSco05 + "\n" + hiSco06 + "\n" + hiSco07 + "\n" + hiSco08 + "\n" + hiSco09 + "\n" + hiSco10;

        stageText.text = "STAGE" + "\n" + cStage01 + "\n" + cStage02 + "\n" + cStage03 + "\n" + cStage04 +
            "\n" + cStage05 + "\n" + cStage06 + "\n" + cStage07 + "\n" + cStage08 + "\n" + cStage09 + "\n" + cStage10;

        hitText.text = "MAX HIT" + "\n" + combo01 + "\n" + combo02 + "\n" + combo03 + "\n" + combo04 +
            "\n" + combo05 + "\n" + combo06 + "\n" + combo07 + "\n" + combo08 + "\n" + combo09 + "\n" + combo10;
    }

    /// <summary>
    /// Writes the current game fields into the slot named by useFile: useFile 2 writes
    /// "save/PMWsave02.es3". PMWsave00 is the system file, so slot numbers start at 1.
    /// </summary>
    void DataSave()
    {
        string fileName = "save/PMWsave0" + useFile + ".es3";
        ES3.Save("Rank", rank, fileName);
        ES3.Save("Score", score, fileName);
        ES3.Save("Stage", stage, fileName);
        ES3.Save("Check", checkPoint, fileName);
        ES3.Save("Hp", hp, fileName);
        ES3.Save("MHp", mhp, fileName);
        ES3.Save("MMp", mmp, fileName);
        ES3.Save("Atk", atk, fileName);
        ES3.Save("Zanki", zanki, fileName);
        ES3.Save("MaxComLim", maxComboLim, fileName);
        ES3.Save("MaxHit", maxHit, fileName);
        ES3.Save("StageMaxHit", stageMaxHit, fileName);
        ES3.Save("Supachi", supachi, fileName);
        ES3.Save("ShopInCounter", shopInCounter, fileName);
        for (int i = 0; i < 20; ++i)
        {
            ES3.Save("Kidoku" + i, kidoku[i], fileName);
        }
        ES3.Save("SaveX", saveX, fileName);
        ES3.Save("SaveX2", saveX2, fileName);
        ES3.Save("SaveY", saveY, fileName);
        ES3.Save("SaveY2", saveY2, fileName);
        ES3.Save("SaveTime", saveTime, fileName);
    }

    /// <summary>
    /// Writes the table, the controller type, the volumes and the current slot to the system file.
    /// It is called after config or results close, and when a new game is created.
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
    /// Reads the slot named by useFile. ES3 returns the given default for any key that is missing,
    /// so an empty slot loads as rank 1, stage 1, 100 hp and 3 lives.
    /// </summary>
    void DataLoad()
    {
        string fileName = "save/PMWsave0" + useFile + ".es3";
        rank = ES3.Load("Rank", fileName, 1);
        score = ES3.Load("Score", fileName, 0);
        stage = ES3.Load("Stage", fileName, 1);
        checkPoint = ES3.Load("Check", fileName, 0);
        hp = ES3.Load("Hp", fileName, 100);
        mhp = ES3.Load("MHp", fileName, 100);
        mmp = ES3.Load("MMp", fileName, 200);
        atk = ES3.Load("Atk", fileName, 1.0f);
        zanki = ES3.Load("Zanki", fileName, 3);
        maxHit = ES3.Load("MaxHit", fileName, 0);
        stageMaxHit = ES3.Load("StageMaxHit", fileName, 0);
        maxComboLim = ES3.Load("MaxComLim", fileName, 210);
        supachi = ES3.Load("Supachi", fileName, 0);
        for (int i = 0; i < 20; ++i)
        {
            kidoku[i] = ES3.Load("Kidoku" + i, fileName, false);
        }

        saveX = ES3.Load("SaveX", fileName, 0.0f);
        saveX2 = ES3.Load("SaveX2", fileName, 0.0f);
        saveY = ES3.Load("SaveY", fileName, 0.0f);
        saveY2 = ES3.Load("SaveY2", fileName, 0.0f);
        saveTime = ES3.Load("SaveTime", fileName, 0);
        shopInCounter = ES3.Load("ShopInCounter", fileName, 0);

        // A saved hp of 0 is restored to full, so a loaded game never starts with none.
        if (hp == 0)
        {
            hp = mhp;
        }
    }

    /// <summary>
    /// Reads the system file. The defaults seed a first-run score table that runs down from 100000,
    /// with stages 8 down to 1 and 35 max hits. The master volume default of -10 shows as 80%.
    /// </summary>
    void LoadSystemFilse()
    {
        useFile = ES3.Load("UseFile", "save/PMWsave00.es3", 1);
        hiSco01 = ES3.Load("Hi01", "save/PMWsave00.es3", 100000);
        hiSco02 = ES3.Load("Hi02", "save/PMWsave00.es3", 90000);
        hiSco03 = ES3.Load("Hi03", "save/PMWsave00.es3", 80000);
        hiSco04 = ES3.Load("Hi04", "save/PMWsave00.es3", 70000);
        hiSco05 = ES3.Load("Hi05", "save/PMWsave00.es3", 60000);
        hiSco06 = ES3.Load("Hi06", "save/PMWsave00.es3", 50000);
        hiSco07 = ES3.Load("Hi07", "save/PMWsave00.es3", 40000);
        hiSco08 = ES3.Load("Hi08", "save/PMWsave00.es3", 35350);
        hiSco09 = ES3.Load("Hi09", "save/PMWsave00.es3", 20000);
        hiSco10 = ES3.Load("Hi10", "save/PMWsave00.es3", 10000);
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
        masterVol = ES3.Load("MasterVol", "save/PMWsave00.es3", -10.0f);
        bgmVol = ES3.Load("BGMVol", "save/PMWsave00.es3", 0.0f);
        seVol = ES3.Load("SEVol", "save/PMWsave00.es3", 0.0f);
    }

    /// <summary>
    /// Puts the slot fields back to new-game values. SelNewGame then saves these into the chosen
    /// slot.
    /// </summary>
    void DataReset()
    {
        rank = 1;
        hp = 100;
        mhp = 100;
        mp = 0;
        mmp = 200;
        atk = 1.00f;
        score = 0;
        zanki = 3;
        stage = 1;
        maxHit = 0;
        stageMaxHit = 0;
        checkPoint = 0;
        supachi = 0;
        shopInCounter = 0;
        shop = false;
        for (int i = 0; i < 20; ++i)
        {
            kidoku[i] = false;
        }
    }

    void DataResetWithContinue()
    {
        hp = 100;
        mhp = 100;
        mp = 0;
        mmp = 200;
        atk = 1.0f;
        score = 0;
        maxHit = 0;
        zanki = 3;
        checkPoint = 0;
        for (int i = 0; i < 20; ++i)
        {
            kidoku[i] = false;
        }
    }

    /// <summary>
    /// Main-menu cursor. Nothing is read while the cooldown runs, so both moves and confirms wait
    /// for curCnt to reach 0.
    /// </summary>
    void CurSor()
    {
        if (curCnt > 0)
        {
            return;
        }
        xInput = Input.GetAxisRaw("Horizontal");
        if (dLeft)
        {
            xInput = -1f;
        }
        else if (dRight)
        {
            xInput = 1f;
        }
        // A/D keys, the horizontal axis and the d-pad all move the cursor. Each move starts a
        // 6-frame cooldown and is clamped to columns 0 to 4, though the sound still plays at an
        // edge.
        if ((Input.GetKey(KeyCode.A) || xInput < 0 || dLeft) && curCnt == 0)
        {
            xInput = -1;
            PlaySe(1);
            curCnt = 6;
            if (curX > 0)
            {
                curX--;
            }
        }
        else if ((Input.GetKey(KeyCode.D) || xInput > 0 || dRight) && curCnt == 0)
        {
            xInput = 1;
            PlaySe(1);
            curCnt = 6;
            if (curX < 4)
            {
                curX++;
            }
        }
        if (aCnt == 1)
        {
            PlaySe(2);
            curCnt = 10;
            // Column 0 opens continue and column 4 opens quit. Only continue and new game (MenuNum
            // 1 or 2) open the slot dialog at stage 1.
            MenuNum = curX + 1;
            if (MenuNum <= 1 || MenuNum <= 2)
            {
                selDataLv = 1;
            }
            return;
        }
    }

    /// <summary>
    /// On the first frame of a B press it closes every sub-screen and returns to the main menu. The
    /// system file is saved only if results or config had been open.
    /// </summary>
    void SelCancel()
    {
        if (bCnt == 1)
        {
            PlaySe(3);
            curCnt = 10;
            MenuNum = 0;
            selDataLv = 0;
            conY = 0;
            resultObj.gameObject.SetActive(false);
            configObj.gameObject.SetActive(false);
            selDataCousor.gameObject.SetActive(false);
            selDataCousor2.gameObject.SetActive(false);
            selData.gameObject.SetActive(false);
            if (selNow == true)
            {
                SaveSystemFile();
            }
            selNow = false;
            return;
        }
    }

    /// <summary>
    /// Main cursor X = curX * 320 + 160, so column 0 sits at 160 and column 4 at 1440. The alpha
    /// follows the same one-frame lag as ConCursor.
    /// </summary>
    void CurPos()
    {
        cursorImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(curX * 320 + 160, 15, 0);
        cursorImage.color = new Color(1.0f, 1.0f, 1.0f, curAlpha);
        curAlpha = alphaCnt * 0.01f + 0.5f;
    }

    void PlayBgm(int x)
    {
        bgmManager.GetComponent<BgmManager>().PlayBgm(x);
    }

    /// <summary>
    /// Looks up the component on every call. The numbers used here are 1 for cursor moves, 2 for
    /// confirms and 3 for cancels.
    /// </summary>
    void PlaySe(int x)
    {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }

    /// <summary>
    /// Sends all three volumes, then replaces any value at or below -50 with -80, so the lowest
    /// setting mutes that group.
    /// </summary>
    void BgmVolume()
    {
        mixer.SetFloat("MasterVol", masterVol);
        mixer.SetFloat("BgmVol", bgmVol);
        mixer.SetFloat("SeVol", seVol);
        if (masterVol <= -50)
        {
            mixer.SetFloat("MasterVol", -80);
        }
        if (bgmVol <= -50)
        {
            mixer.SetFloat("BgmVol", -80);
        }
        if (seVol <= -50)
        {
            mixer.SetFloat("SeVol", -80);
        }
    }

    /// <summary>
    /// Input System callback. The flag is true only in the performed phase, and the started and
    /// canceled phases clear it. The other On... handlers follow the same pattern.
    /// </summary>
    public void OnDup(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dUp = true;
        }
        else
        {
            dUp = false;
        }
    }

    public void OnDdown(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dDown = true;
        }
        else
        {
            dDown = false;
        }
    }

    public void OnDleft(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dLeft = true;
        }
        else
        {
            dLeft = false;
        }
    }

    public void OnDright(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            dRight = true;
        }
        else
        {
            dRight = false;
        }
    }

    public void OnA(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            aBtn = true;
        }
        else
        {
            aBtn = false;
        }
    }

    public void OnB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            bBtn = true;
        }
        else
        {
            bBtn = false;
        }
    }

    public void OnX(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            xBtn = true;
        }
        else
        {
            xBtn = false;
        }
    }

    public void OnY(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            yBtn = true;
        }
        else
        {
            yBtn = false;
        }
    }

    public void OnLB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            LB = true;
        }
        else
        {
            LB = false;
        }
    }

    public void OnRB(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            RB = true;
        }
        else
        {
            RB = false;
        }
    }

    public void OnST(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            ST = true;
        }
        else
        {
            ST = false;
        }
    }

    /// <summary>
    /// Adds one to a counter for each frame its flag stays true and resets it to 0 on release. aCnt
    /// == 1 is therefore true for exactly one frame per press.
    /// </summary>
    public void BtnAction()
    {
        if (aBtn)
        {
            aCnt++;
        }
        else
        {
            aCnt = 0;
        }
        if (bBtn)
        {
            bCnt++;
        }
        else
        {
            bCnt = 0;
        }
        if (xBtn)
        {
            xCnt++;
        }
        else
        {
            xCnt = 0;
        }
        if (yBtn)
        {
            yCnt++;
        }
        else
        {
            yCnt = 0;
        }
        if (ST)
        {
            STCnt++;
        }
        else
        {
            STCnt = 0;
        }
    }
}
