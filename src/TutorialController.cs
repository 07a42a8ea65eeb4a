/*
 * Runs a scripted tutorial by reading rows from a loaded table, one command per row, and applying
 * each command to overlay objects and to game objects found in the scene. Initialize picks the
 * matching entry in the quest tutorial list. SetStart loads the row table for the current type and
 * turns the runner on. Update copies the current row into mTutoWork and passes it to
 * MainCommonFunc, then to QuestFunc or MenuFunc. A command either advances mIdxResOfs and sets
 * mIsNext so the next row runs, or sets mWaitStat, which InputWaitFunc polls each frame until
 * SetInputNext advances. A stop row pauses the runner until SetContinue or SetSkip is called from
 * outside.
 */
using UnityEngine;
using System;

/// <summary>
/// チュートリアルコントローラー
/// </summary>
public class TutorialController : MonoBehaviour {
    /// <summary>
    /// Copy of the current row: sX and sY come from the row's value1 and value2, and posY may
    /// include the row's ofsY.
    /// </summary>
    public struct TutoWork
    {
        public int command;
        public int posX;
        public int posY;
        public int sX;
        public int sY;
        public string str;
        public int wait;
    }

    /// <summary>
    /// Update compares the row's integer command field with these members, so their order sets the
    /// integer codes the tables store; inserting or reordering members changes the meaning of every
    /// code after that point.
    /// </summary>
    public enum eCommand{
        none,

        message,        //メッセージ
        wait,           //ウェイト
        frame,          //枠
        frameReset,     //枠リセット
        arrow,          //矢印
        arrowOff,       //矢印OFF
        moogle,         //モーグリ
        mooglePos,      //モーグリ写真
        moogleOff,      //モーグリOFF
        maskOn,         //マスクON
        maskOff,        //マスクOFF
        stop,           //停止指定
        end,            //終了

        input,          //入力受付設定
        inputOn,        //入力受付リセット
        inputMasu,      //マス入力受付設定
        inputMasuWait,  //マス入力待ち
        inputMasuReset, //マス受付解除
        batuLine,       //✕マーク付与
        mondai,         //問題読み込み
        mondaiRandomOn, //ランダム問題
        mondaiRandomOff,//ランダム問題終了
        mondaiStartWait,//問題開始待ち

        battleOn,       //バトル開始
        battleOff,      //バトル中止
        battleEndWait,  //バトル終了待ち

        mementoOnce,    //メメント入力一回
        mementoLoop,    //メメント入力ループ
        mementoLock,    //メメント固定ON
        mementoUnlock,  //メメント固定OFF

        abilityChage,   //ブレイク条件変更
        chageInput,     //ブレイク条件変更

        abilityPlay,    //ブレイク発動

        abilityEnd,     //ブレイク終了

        gaugeSet,       //パーセント設定
        breakWait,           //ゲージ→ブレイク
        gaugeOff,       //ゲージ増減率ゼロ
        gaugeOn,        //ゲージ増減率復帰

        gaugeAddOff,    //ゲージ抹殺停止
        gaugeAddOn,     //ゲージ抹殺解除

        max,
    }
    /// <summary>
    /// Selects which condition InputWaitFunc polls; none means nothing is polled and the runner
    /// only moves on through mIsNext.
    /// </summary>
    public enum eWaitStat{
        none,

        msgInput,       //メッセージウェイト
        pictLine,       //１文字ウェイト
        pictMasu,       //１マスウェイト
        time,           //タイマーウェイト
        mondaiStartWait,//問題開始待ち
        battleEnd,      //バトル終了待ち
        mementoOnce,    //メメント一回入力
        mementoLoop,    //メメントループ
        abilityChage,   //特性変更
        abilityPlay,    //ブレイク
        abilityEnd,     //ブレイク終了
        breakWait,      //ゲージ切れ

        end,

        max,
    }

    //Inspector制御
    public GameObject gobjMoggleAnim;
    public GameObject gobjMsgWindow;
    public GameObject gobjMsgCursor;
    public UILabel    textMessage;
    public GameObject gobjCursor;
    public GameObject gobjFrameController;
    public GameObject gobjCollider;

    //内部制御

    private IdxResCS.File<IdxResCS.QuestTutorialData> mIdxResData;


    /// <summary>
    /// Chooses the start path in SetStart and whether QuestFunc or MenuFunc runs after the common
    /// commands.
    /// </summary>
    private TutorialCommon.eTutoType mTutoType;
    private eWaitStat mWaitStat;
    /// <summary>
    /// When false, Update returns at once; cleared by stop and end rows, set again by SetStart,
    /// SetContinue and SetSkip.
    /// </summary>
    private bool mIsActive;
    /// <summary>
    /// Set when the next row should run; Update clears it before running a row, so a command that
    /// waits leaves it false.
    /// </summary>
    private bool mIsNext;
    private bool mIsStop;
    /// <summary>
    /// Index of the current row; commands that finish at once increment it, while waiting commands
    /// leave it on their own row so InputWaitFunc can still read that row's values.
    /// </summary>
    private int mIdxResOfs;
    /// <summary>
    /// Counts down in sixtieths of a second, because InputWaitFunc subtracts deltaTime times 60.
    /// </summary>
    private float mMsgWait;
    /// <summary>
    /// Same sixtieth-of-a-second units as mMsgWait.
    /// </summary>
    private float mWaitCnt;
    private int mTutoId;
    /// <summary>
    /// The wait value of the stop row the runner is paused on; SetContinue compares incoming ids
    /// with it.
    /// </summary>
    private int mStopId;
    private bool mIsSkip = false;
    /// <summary>
    /// While mIsSkip is set, Update discards rows until it reaches a stop row whose wait equals
    /// this id.
    /// </summary>
    private int mSkipId = -1;

    //バトル
    private GameObject gobjInput;
    private GameObject gobjQuestMain;
    private GameObject gobjMemento;
    private GameObject gobjPlayer;
    private GameObject gobjAttrPlayer;
    private GameObject gobjBreakGauge;

    //どのチュートリアルファイル化
    IdxResCS.File<IdxResCS.QuestTutorialList> mIdxResList;

    //バトルコントロール
    private bool mIsBattleOn;
    /// <summary>
    /// Read by other code through IsNextQuestion; cleared only while a battleEndWait row is waiting
    /// for SetBattleEnd.
    /// </summary>
    private bool mIsNextQuestion;

    //次のバトル開始待ち
    private bool mIsBattleEnd;
    /// <summary>
    /// Index of the row whose entries are the random question names, or -1 when random questions
    /// are off.
    /// </summary>
    private int mRondomMondaiId=-1;

    /// <summary>
    /// Index into mIdxResList chosen by Initialize, or -1 when the quest has no tutorial.
    /// </summary>
    private int mTutorialNo=-1;
    private int mTutorialGroupId=-1;
    private int mTutorialScene=-1;

    //メニュー
    private bool[] mIsPlayScene;

    /// <summary>
    /// Holds the command last read by Update; IsMsgEnd checks it after the row has run.
    /// </summary>
    private TutoWork mTutoWork;

    /// <summary>
    /// Maps a menu id to a menu table number, with -1 meaning no table; for example id 4 gives 3
    /// and loads IdxRes_MenuTutorial03.
    /// </summary>
    int[] excelList = {
        0,
        0,
        0,
        1, //モモンジ
        3, //カーバンクル
        1, //オーブ
        2, //オーブ重複表示時
        3, //カーバンクル重複表示時

        -1, //ジェストのときはなし
        4, //木箱と宝箱
        5, //歯車の操作
    };

    //--------------------------
    void Awake()
    {
        // Needs every Inspector reference used by AllHide to be set, or this throws when the
        // object loads.
        AllHide();
        gameObject.transform.localPosition = new Vector3(0, 0, -50);
        return;
    }
    //--------------------------
    public void Initialize(TutorialCommon.eTutoType type)
    {
        // Reloaded on every call; each list entry's rows describe one quest tutorial, one row per
        // battle.
        mIdxResList = new IdxResCS.File<IdxResCS.QuestTutorialList>("IdxRes/IdxRes_QuestTutorialList");

        mTutorialNo=-1;
        mTutorialGroupId = -1;
        mTutorialScene = -1;

        mTutoType = type;
        switch (mTutoType)
        {
            case TutorialCommon.eTutoType.quest:
                gobjInput = GameObject.Find("Input");
                gobjQuestMain = GameObject.Find("Anchor/Picross");
                gobjMemento = GameObject.Find("GameObj/Memento");
                gobjPlayer = GameObject.Find("BattleMain/PlayerChara");
                gobjAttrPlayer = GameObject.Find("GameObj/AttributeChara");
                gobjBreakGauge = GameObject.Find("Gauge/BreakGauge");

                // In the quest branch the scene objects above are looked up by path; for the other
                // types they keep their earlier values.
                int groupId = GameResData.questData.groupId;
                int lv = GameResData.questData.lv;

                if(Menu_PartyScript.IsYakata)
                {
                    // In this branch the search matches only list entries whose questLv is -1.
                    groupId = Menu_YakataQuest.YakataSelectId;
                    lv = -1;
                }
                // The loop does not stop at a match, so when several entries fit, the last one
                // wins.
                for (int i = 0; i < mIdxResList.Count; i++)
                {
                    if (groupId != mIdxResList[i][0].groupId)
                    {
                        continue;
                    }
                    if (lv != mIdxResList[i][0].questLv)
                    {
                        continue;
                    }
                    mTutorialNo = i;
                    mTutorialGroupId = mIdxResList[i][0].groupId;
                    mTutorialScene = mIdxResList[i][0].tutoScn;
                }
                break;
            case TutorialCommon.eTutoType.menu:
                // Sized to match the 11 entries of excelList; SetStart indexes it for menu
                // tutorials, so Initialize with menu must run before them.
                mIsPlayScene = new bool[11];
                break;
            case TutorialCommon.eTutoType.infoMenu:
                break;
        }
    }

    //--------------------------
    public void SetType(TutorialCommon.eTutoType type)
    {
        // Changes only the type; the scene objects and the list entry that Initialize found stay
        // as they are.
        mTutoType = type;
    }
    //--------------------------
    public void SetStart(int id)
    {
        switch (mTutoType)
        {
            case TutorialCommon.eTutoType.quest:
                {
                    // When the debug skip is on, nothing loads and the runner stays inactive.
                    if (GameResData.debugTutorialSkip)
                    {
                        return;
                    }

                    //クエスト開始
                    if (!StartQuest(id))
        			{
        				return;
        			}
                }
                break;
            case TutorialCommon.eTutoType.infoMenu:
                {
                    int progress = MenuCommon.Tutorial2.Progress;
                    Utility.Log("TutorialProgress : " + progress);

                    //ジェストの時はスルー
                    if (id != 10 && progress < 11) {
                        return;
                    }

                    //情報メニュー開始
                    StartInfoMenu(id);
                }
                break;
            case TutorialCommon.eTutoType.menu:
                {
                    //各メニュー開始
                    if (mIsPlayScene[id])
                    {
                        return;
                    }
                    StartMenu(id);
                    // Marked as played even when StartMenu found no table, so an id without a
                    // table is not tried again.
                    mIsPlayScene[id] = true;

                    //存在しなければスルー
                    if (mTutoId == -1)
                    {
                        return;
                    }
                }
                break;
        }

        //ファイルあればスタート
        mIsActive = true;
        mIsNextQuestion = true;
        mIsNext = true;
        mIdxResOfs = 0;

        Utility.Log("Tutorial SetStart "+id);
    }
    //--------------------------
    //クエスト開始
    private bool StartQuest(int battleNum)
    {
        // Returns false, and SetStart then leaves the runner off, when Initialize found no list
        // entry or no row for this battle.
        int excelId = mTutorialNo;
        if (excelId == -1)
        {
            return false;
        }

        int findNo = -1;
        int maxCnt;
        for (maxCnt = 0; maxCnt < mIdxResList[excelId].Count; maxCnt++)
        {
            //バトル位置
            if (battleNum+1 != mIdxResList[excelId][maxCnt].battleId)
            {
                continue;
            }
            findNo = maxCnt;
            break;
        }
        if(findNo == -1)
        {
            //非対応
            return false;
        }


        //チュートリアルファイル株化
        int tutoId   = mIdxResList[excelId][findNo].tutoId;    //タイプ
        int tutoScn  = mIdxResList[excelId][findNo].tutoScn;

        // Under these progress and group conditions, tutorial id 31 is replaced by 99 before the
        // file name is built.
        if(tutoId == 31 && MenuCommon.Tutorial2.Progress>=8 && mTutorialGroupId !=906){
            tutoId = 99;
        }
        mTutoId = tutoId;

        Utility.Log(mTutoId);

        // Both numbers are padded to two digits; for example scene 2 and id 5 give
        // IdxRes/IdxRes_QuestTutorial0205.
        string fname = "IdxRes/IdxRes_QuestTutorial"+tutoScn.ToString("00")+tutoId.ToString("00");
        mIdxResData = new IdxResCS.File<IdxResCS.QuestTutorialData>(fname);

        return true;
    }
    //--------------------------
    //メニュー開始
    private void StartMenu(int id)
    {
        mTutoId   = id;
        // id indexes excelList, so it must be below 11.
        int excelId = excelList[id];

        if (excelId == -1)
        {
            // SetStart reads -1 as no table and leaves the runner inactive.
            mTutoId = -1;
            return;
        }

        string fname = "IdxRes/IdxRes_MenuTutorial"+excelId.ToString("00");
        mIdxResData = new IdxResCS.File<IdxResCS.QuestTutorialData>(fname);
    }
    //--------------------------
    //情報メニュー開始
    private void StartInfoMenu(int id)
    {
        mTutoId = id;

        // For example id 10 loads IdxRes/IdxRes_InfoMenuTutorial10.
        string fname = "IdxRes/IdxRes_InfoMenuTutorial"+mTutoId.ToString("00");
        mIdxResData = new IdxResCS.File<IdxResCS.QuestTutorialData>(fname);
    }
    //--------------------------
    private void Update()
    {
        if (!mIsActive)
        {
            return;
        }

        //入力待ち制御
        InputWaitFunc();

        if (!mIsNext)
        {
            return;
        }
        mIsNext = false;

        bool effectOn;
        // Without skipping, the loop runs once. While skipping, each row is passed over until the
        // stop row that matches mSkipId; that row is also passed, and effectOn being false loads
        // the row after it, which then runs.
        do
        {
            //前行
            mTutoWork.command = mIdxResData[mIdxResOfs][0].command;
            mTutoWork.posX    = mIdxResData[mIdxResOfs][0].posX;
            mTutoWork.posY    = mIdxResData[mIdxResOfs][0].posY;
            mTutoWork.sX      = mIdxResData[mIdxResOfs][0].value1;
            mTutoWork.sY      = mIdxResData[mIdxResOfs][0].value2;
            mTutoWork.wait    = mIdxResData[mIdxResOfs][0].wait;

            Utility.Log(GameResData.isIphone5+" : "+mIdxResData[mIdxResOfs][0].ofsY);
            // On that device flag, the row's ofsY moves the vertical position.
            if(GameResData.isIphone5)
            {
                mTutoWork.posY += mIdxResData[mIdxResOfs][0].ofsY;
            }

            //コマンド実行
            effectOn = true;
            if (mIsSkip)
            {
                if (mTutoWork.command == (int)eCommand.stop)
                {
                    if (mIdxResData[mIdxResOfs][0].wait == mSkipId)
                    {
                        mIsSkip = false;
                        mSkipId=-1;
                        effectOn = false;
                    }
                }

                //スキップ処理
                Utility.Log("skip" + mIdxResOfs + " : " + mIdxResData.Count + " : " + mIdxResOfs);
                mIdxResOfs++;
                // When skipping reaches the last row, Update returns without running any command.
                if (mIdxResData.Count <= mIdxResOfs)
                {
                    //設定ミス対策
                    mTutoWork.command = (int)eCommand.end;
                    return;
                }
            }
        } while (mIsSkip || !effectOn);

        // The command sets handled by the two switches do not overlap, so each row is acted on by
        // at most one of them.
        MainCommonFunc();

        // infoMenu has no extra handler, so its rows can use only the common commands.
        switch (mTutoType)
        {
            case TutorialCommon.eTutoType.quest:
                QuestFunc();
                break;
            case TutorialCommon.eTutoType.menu:
                MenuFunc();
                break;
        }
    }

    //共通コマンド
    private void MainCommonFunc()
    {
        Utility.Log("ofs:"+mIdxResOfs+" id:"+mTutoWork.command);
        switch ((eCommand)mTutoWork.command)
        {
            case eCommand.message:
                {
                    gobjMsgWindow.SetActive(true);
                    gobjMoggleAnim.SetActive(true);
                    // The cursor stays hidden until the message wait runs out; with a wait of 0,
                    // InputWaitFunc goes straight to the tap check and never shows the cursor.
                    gobjMsgCursor.SetActive(false);

                    textMessage.text = mIdxResData[mIdxResOfs][0].param0;

                    //モーグリ再生
                    gobjMoggleAnim.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);

                    // A negative wait shows the message and moves on at once, without waiting for
                    // a tap.
                    if (mTutoWork.wait >= 0)
                    {
                        //ウェイトあり
                        mWaitStat = eWaitStat.msgInput;
                        mMsgWait = mTutoWork.wait;
                    }
                    else
                    {
                        //ウェイトなし
                        mIsNext = true;
                        mIdxResOfs++;
                    }
                }
                break;
            case eCommand.wait:
                {
                    Utility.Log("MainCommonFunc : ウェイト開始-------------------");
                    //ウェイト
                    mWaitCnt = mTutoWork.wait;
                    mIsNext = false;
                    mWaitStat = eWaitStat.time;
                }
                break;
            case eCommand.frame:
                {
                    //枠
                    if (mTutoWork.wait == 1)
                    {
                        //複数リセット
                        gobjFrameController.GetComponent<TutorialFrame>().Reset();
                    }
                    gobjFrameController.GetComponent<TutorialFrame>().Set(mTutoWork.posX, mTutoWork.posY, mTutoWork.sX, mTutoWork.sY);

                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.frameReset:
                {
                    //枠リセット
                    gobjFrameController.GetComponent<TutorialFrame>().Reset();
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.arrow:
                {
                    //矢印
                    gobjCursor.SetActive(true);
                    gobjCursor.transform.localPosition = new Vector3(mTutoWork.posX, mTutoWork.posY, 0);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.arrowOff:
                {
                    //矢印OFF
                    gobjCursor.SetActive(false);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.moogle:
                {
                    //モーグリ
                    gobjMoggleAnim.SetActive(true);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.mooglePos:
                {
                    //モーグリセット
                    gobjMsgWindow.transform.localPosition = new Vector3(mTutoWork.posX,mTutoWork.posY,0);
                    // The message window and the animation move to the same spot, with the
                    // animation at a different depth.
                    gobjMoggleAnim.transform.localPosition = new Vector3(mTutoWork.posX,mTutoWork.posY,-35);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.moogleOff:
                {
                    //モーグリOFF
                    Utility.Log("MainCommonFunc : モーグリ終了-------------------");
                    gobjMsgWindow.SetActive(false);
                    gobjMoggleAnim.SetActive(false);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.maskOn:
                {
                    //マスクON
                    Utility.Log("MainCommonFunc : マスクON-------------------");
                    gobjCollider.SetActive(true);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.maskOff:
                {
                    //マスクOFF
                    Utility.Log("MainCommonFunc : マスクOFF-------------------");
                    gobjCollider.SetActive(false);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case eCommand.stop:
                {
                    //ストップ
                    mStopId = mTutoWork.wait;
                    mIsStop = true;
                    mIsActive = false;
                }
                break;
            case eCommand.end:
                {
                    //全停止
                    AllHide();
                    if (mTutoType == TutorialCommon.eTutoType.quest)
                    {
                        // Quest input locks are released so play is no longer held by the
                        // tutorial.
                        gobjInput.GetComponent<PrsInput>().TutorialLockReset();
                    }
                    if (mTutoType == TutorialCommon.eTutoType.infoMenu)
                    {
                        // Marks this info menu tutorial as done and saves it.
                        MenuCommon.Tutorial2.MenuList[mTutoId] = true;
                        MenuCommon.SaveTutorial();
                    }

                    mIsActive = false;
                    mIsNextQuestion = true;
                }
                break;
        }
    }
    //クエスト側コマンド
    private void QuestFunc()
    {
        Utility.Log("QuestFunc : "+mTutoWork.command);
        switch ((eCommand)mTutoWork.command)
        {
            case TutorialController.eCommand.input:
                // Row (-1, -1) moves on at once; any other position waits until QuestionController
                // reports that line fixed.
                gobjInput.GetComponent<PrsInput>().TutorialLock(mTutoWork.posX, mTutoWork.posY);

                if (mTutoWork.posX == -1 && mTutoWork.posY == -1)
                {
                    mIdxResOfs++;
                    mIsNext = true;
                }
                else
                {
                    mIsNext = false;
                    mWaitStat = eWaitStat.pictLine;
                }
                break;
            case TutorialController.eCommand.inputOn:
                gobjInput.GetComponent<PrsInput>().TutorialLockReset();
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.inputMasu:
                // Sets the cell lock only; a later inputMasuWait row waits until PrsInput reports
                // that cell fixed.
                gobjInput.GetComponent<PrsInput>().TutorialMasuLock(mTutoWork.posX, mTutoWork.posY);
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.inputMasuWait:
                mIsNext = false;
                mWaitStat = eWaitStat.pictMasu;
                break;
            case TutorialController.eCommand.inputMasuReset:
                gobjInput.GetComponent<PrsInput>().TutorialMasuLockReset();
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.batuLine:
                gobjQuestMain.GetComponent<QuestionController>().SetBatuLine(mTutoWork.posX, mTutoWork.posY);
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.mondai:
                {
                    string bufname = mIdxResData[mIdxResOfs][0].param0;
                    gobjQuestMain.GetComponent<QuestMain>().SetLoadQuestion(bufname);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.mondaiRandomOn:
                {
                    Utility.Log("QuestFunc : 問題ランダム設定-------------------");

                    // Keeps this row's index so that SetRandomMondai, called again from outside,
                    // can pick another question from the same row.
                    mRondomMondaiId = mIdxResOfs;
                    SetRandomMondai();

                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.mondaiRandomOff:
                mRondomMondaiId = -1;
                mIdxResOfs++;
                mIsNext = true;
                break;

            case TutorialController.eCommand.mondaiStartWait:
                {
                    Utility.Log("QuestFunc : 問題開始待ち-------------------");

                    mWaitStat = eWaitStat.mondaiStartWait;
                    mIsNext = false;
                }
                break;

            case TutorialController.eCommand.battleOn:
                {
                    Utility.Log("QuestFunc : バトル開始-------------------");

                    mIsBattleOn = true;
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.battleOff:
                {
                    Utility.Log("QuestFunc : バトル停止-------------------");

                    mIsBattleOn = false;
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.battleEndWait:
                {
                    Utility.Log("QuestFunc : バトル終了待ち-------------------");

                    // mIsNextQuestion stays false until SetBattleEnd has been called and
                    // InputWaitFunc sees it.
                    mIsNextQuestion = false;  //イベント外で変更化危険性アリ
                    // Clears a flag left by an earlier SetBattleEnd, so only a battle end reported
                    // after this row counts.
                    mIsBattleEnd = false;
                    mWaitStat = eWaitStat.battleEnd;
                    mIsNext = false;
                }
                break;
            case TutorialController.eCommand.mementoOnce:
                {
                    Utility.Log("QuestFunc : メメント入力一回-------------------");

                    gobjMemento.GetComponent<Memento>().TutorialSet();
                    mWaitStat = eWaitStat.mementoOnce;
                    mIsNext = false;
                }
                break;
            case TutorialController.eCommand.mementoLoop:
                {
                    Utility.Log("QuestFunc : メメントループ-------------------");

                    gobjMemento.GetComponent<Memento>().TutorialSet();
                    mWaitStat = eWaitStat.mementoLoop;
                    mIsNext = false;
                }
                break;
            case TutorialController.eCommand.mementoLock:
                Utility.Log("QuestFunc : メメント固定ON-------------------");

                gobjMemento.GetComponent<Memento>().RollLock(true);
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.mementoUnlock:
                Utility.Log("QuestFunc : メメント固定OFF-------------------");

                gobjMemento.GetComponent<Memento>().RollLock(false);
                mIdxResOfs++;
                mIsNext = true;
                break;

            case TutorialController.eCommand.abilityChage:
                {
                    // value1 picks the character and value2 picks the ability.
                    int charaId = mIdxResData[mIdxResOfs][0].value1;
                    int abilityId = mIdxResData[mIdxResOfs][0].value2;

                    Define.eSorceryType eq = Define.eSorceryType.none;
                    gobjPlayer.GetComponent<PlayerCharaController>().SetCommandAbilityPoint(charaId,false,abilityId,false,eq);

                    gobjAttrPlayer.GetComponent<AttrCharaController>().UpdateGaugeNum();

                    Utility.Log("abilityChage."+charaId);

                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.chageInput:
                // The offset stays on this row so InputWaitFunc can read the character id from its
                // value1.
                mWaitStat = eWaitStat.abilityChage;
                mIsNext = false;
                break;
            case TutorialController.eCommand.abilityPlay:
                // Waits until the character in this row's value1 is no longer active.
                mWaitStat = eWaitStat.abilityPlay;
                mIsNext = false;
                break;
            case TutorialController.eCommand.abilityEnd:
                // Waits until the character in this row's value1 is active again.
                mWaitStat = eWaitStat.abilityEnd;
                mIsNext = false;
                break;

            case TutorialController.eCommand.gaugeSet:
                {
                    // value1 is a percentage; for example 75 gives 0.75.
                    float sheet = mIdxResData[mIdxResOfs][0].value1/100.0f;
                    
                    gobjBreakGauge.GetComponent<BreakGauge>().SetTutoGauge(sheet);
                    gobjBreakGauge.GetComponent<BreakGauge>().SetGaugeActive(false);
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.breakWait:
                mWaitStat = eWaitStat.breakWait;
                mIsNext = false;
                break;
            case TutorialController.eCommand.gaugeOff:
                gobjBreakGauge.GetComponent<BreakGauge>().TutoStopOn();
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.gaugeOn:
                gobjBreakGauge.GetComponent<BreakGauge>().TutoStopOff();
                mIdxResOfs++;
                mIsNext = true;
                break;
            case TutorialController.eCommand.gaugeAddOff:
                {
                    gobjBreakGauge.GetComponent<BreakGauge>().TutoAddStopOn();
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
            case TutorialController.eCommand.gaugeAddOn:
                {
                    gobjBreakGauge.GetComponent<BreakGauge>().TutoAddStopOff();
                    mIdxResOfs++;
                    mIsNext = true;
                }
                break;
        }
    }
    //メニュー側コマンド
    private void MenuFunc()
    {
    }

    //入力待ち終了
    private void SetInputNext()
    {
        // The single exit from every wait state: it clears the wait, moves past the waiting row
        // and lets Update run the next one.
        mWaitStat = eWaitStat.none;
        mIsNext = true;
        mIdxResOfs++;
    }

    //入力待ち制御
    private void InputWaitFunc()
    {
        switch (mWaitStat)
        {
            case eWaitStat.msgInput:
                //エラーダイアログ表示中かをチェック
                if (Utility.isDispErrorDialog())
                {
                    return;
                }
                if (mMsgWait > 0)
                {
                    // For example a wait of 30 shows the cursor after about half a second at any
                    // frame rate.
                    mMsgWait -= Time.deltaTime * 60;
                    if (mMsgWait <= 0)
                    {
                        mMsgWait = 0;
                        gobjMsgCursor.SetActive(true);
                    }
                }
                else
                {
                    //wait経過後入力受付
                    if (Input.GetMouseButtonDown(0))   //IPhone
                    {
                        // gobjInput is assigned only when Initialize runs with quest, so the null
                        // check lets the menu types use this path too.
                        if (gobjInput != null) gobjInput.GetComponent<PrsInput>().InputOff();  //閉じたタッチでは塗らない(クエストのみ)
                        SetInputNext();  //入力待ち終了
                        SoundDrv.PlaySe("se1038");
                    }
                }
                break;
            case eWaitStat.pictLine:
                //ボタン入力待ち
                if (gobjQuestMain.GetComponent<QuestionController>().IsLineFix(mTutoWork.posX, mTutoWork.posY))
                {
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.pictMasu:
                //ボタン入力待ち
                if (gobjInput.GetComponent<PrsInput>().IsLockMasuFix())
                {
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.time:
                //wait
                if(mWaitCnt > 0)
                {
                    // The wait ends on the first poll after the count reaches zero or below, so a
                    // count of 0 or less moves on at once.
                    mWaitCnt -= Time.deltaTime * 60;
                }
                else
                {
                    Utility.Log("InputWaitFunc : ウェイト終了-------------------");
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.mondaiStartWait:
                //wait
                if (!gobjQuestMain.GetComponent<QuestMain>().IsClear())
                {
                    Utility.Log("InputWaitFunc : 問題開始待ち終了-------------------");
                    SetInputNext();  //入力待ち終了
                }
                break;
            case TutorialController.eWaitStat.battleEnd:
                if (mIsBattleEnd)
                {
                    Utility.Log("InputWaitFunc : バトル終了-------------------");
                    SetInputNext();  //入力待ち終了
                    mIsBattleEnd = false;
                    mIsNextQuestion = true;
                }
                break;
            case eWaitStat.mementoOnce:
                if (gobjMemento.GetComponent<Memento>().IsTutoRollOnce())
                {
                    Utility.Log("InputWaitFunc : メメント入力一回終了-------------------");
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.mementoLoop:
                if (gobjMemento.GetComponent<Memento>().IsTutoRollEnd())
                {
                    Utility.Log("InputWaitFunc : メメントループ終了-------------------");
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.abilityChage:
                {
                    // Reads the current row, which is still the chageInput row that started this
                    // wait.
                    int charaId = mIdxResData[mIdxResOfs][0].value1;
                    GameResData.CharaAbilityData abid = GameResData.player[charaId].abilityData[0];
                    // Until the character's first ability is ready, the wait goes on and is
                    // checked again next frame.
                    if (!abid.isReady)
                    {
                        break;
                    }
                    // Before moving on, it sets that character's priority to -50 and turns input
                    // off.
                    gobjAttrPlayer.GetComponent<AttrCharaController>().SetTutoPriority(charaId, -50);

                    gobjInput.GetComponent<PrsInput>().InputOff();
                    SetInputNext();  //入力待ち終了
                }
                break;
            case eWaitStat.abilityPlay:
                {
                    if (!gobjAttrPlayer.GetComponent<AttrCharaController>().IsActive(mIdxResData[mIdxResOfs][0].value1))
                    {
                        SetInputNext();  //入力待ち終了
                    }
                }
                break;
            case eWaitStat.abilityEnd:
                {
                    if (gobjAttrPlayer.GetComponent<AttrCharaController>().IsActive(mIdxResData[mIdxResOfs][0].value1))
                    {
                        SetInputNext();  //入力待ち終了
                    }
                }
                break;
            case eWaitStat.breakWait:
                if (gobjBreakGauge.GetComponent<BreakGauge>().IsBreak(true))
                {
                    SetInputNext();  //入力待ち終了
                }
                break;
        }
    }

    //全表示停止
    private void AllHide()
    {
        // Shared by Awake and the end command; it hides frames, cursor, message parts and the
        // collider but leaves the wait and row state alone.
        gobjFrameController.GetComponent<TutorialFrame>().Reset();
        gobjMoggleAnim.SetActive(false);
        gobjMsgWindow.SetActive(false);
        gobjMsgCursor.SetActive(false);
        gobjCursor.SetActive(false);
        gobjCollider.SetActive(false);
    }

    //ランダム問題
    public void SetRandomMondai()
    {
        // Does nothing unless a mondaiRandomOn row has set the row index and no mondaiRandomOff
        // row has cleared it.
        if (mRondomMondaiId == -1)
        {
            return;
        }

        Utility.Log("SetRandomMondai : ランダム問題-------------------");

        int mondaiMax = mIdxResData[mRondomMondaiId].Count;
        // The int overload of Random.Range excludes the upper bound, so a row with 3 entries gives
        // 0, 1 or 2.
        int mondaiNo = UnityEngine.Random.Range(0, mondaiMax);
        Utility.Log("mondaiNo : " + mondaiNo);
        string bufname = mIdxResData[mRondomMondaiId][mondaiNo].param0;
        gobjQuestMain.GetComponent<QuestMain>().SetLoadQuestion(bufname);
    }

    //バトル終了
    public void SetBattleEnd()
    {
        // Only the battleEnd wait reads this flag, and it clears it once it has been used.
        mIsBattleEnd = true;
        Utility.Log("SetBattleEnd : バトル終了通知-------------------");
    }

    public bool IsBattleOn()
    {
        return mIsBattleOn;
    }
    public bool IsNextQuestion()
    {
        return mIsNextQuestion;
    }
    public bool IsActive()
    {
        return mIsActive;
    }
    public bool IsTutorialQuest()
    {
        // True only when Initialize found a list entry for the current quest.
        return mTutorialNo != -1;
    }

    public TutorialCommon.eTutoScene GetTutorialScene()
    {
        // Gives the cast of -1 when no list entry was found.
        return (TutorialCommon.eTutoScene)mTutorialScene;
    }


    /////////////////////
    //QuestMain連動
    public Vector3 GetCursorPos()
    {
        //QuestMainで位置調整
        return gobjCursor.transform.localPosition;
    }
    //QuestMain連動
    public void SetCursorPos(Vector3 pos)
    {
        gobjCursor.transform.localPosition=pos;
    }
    //QuestMain連動
    public void SetCursorActive(bool active)
    {
        gobjCursor.SetActive(active);
    }

    public void SetContinue(int id)
    {
        Utility.Log("SetContinue : " + id + " : " + mStopId);
        // Ignored unless a stop row has paused the runner.
        if (!mIsStop)
        {
            return;
        }

        // A larger id skips ahead; for example, stopped at 2, SetContinue(5) discards rows until
        // the stop row whose wait is 5.
        if (id > mStopId)
        {
            //スキップ処理
            SetSkip(id);
            return;
        }
        // -1 resumes from any stop row; any other id must equal the current stop id, or the call
        // is ignored.
        if (id!=-1 && mStopId!=id)
        {
            return;
        }

        mIsActive = true;
        mIsNext = true;
        mIsStop = false;
        mStopId = -1;

        // Moves past the stop row so Update runs the row after it.
        mIdxResOfs++;
    }
    public void SetSkip(int id)
    {
        // While a skip is running, later requests are ignored until its target stop row is
        // reached.
        if (mIsSkip)
        {
            return;
        }

        mIsActive = true;
        mIsSkip = true;

        mSkipId = id;

        mIsNext = true;
        // Moves past the current row first; Update then discards rows until the stop row whose
        // wait equals id.
        mIdxResOfs++;
    }


    public bool IsMsgEnd()
    {
        // True while paused on a stop row or after the runner has gone inactive.
        return (mTutoWork.command == (int)eCommand.stop) || (!mIsActive);
    }


    public int GetTutoId()
    {
        // For infoMenu, -1 is returned in place of the stored id.
        if (mTutoType == TutorialCommon.eTutoType.infoMenu)
        {
            return -1;
        }
        return mTutoId;
    }
}
