/*
 * Runs the result/continue panel shown when an Exa battle's time runs out. SetTimeUp fills in the
 * monster name, number, damage and HP and enters the timeOutEffect phase. Update then counts 120
 * frames before showing the black mask, the result window and the buttons. Retry reports through
 * QuestMain.SetExaResult and then polls JalvodexUtility.getResultStat each frame until it returns
 * a known value. Escape maps to cancel or end, behind a frame cooldown that other open windows
 * keep refreshing. The static thisObj hands the instance to other code through GetGameObject.
 */
using UnityEngine;

public class ExaContinueWindow : MonoBehaviour {

    /// <summary>
    /// Set in every Awake, so it holds the most recently woken instance.
    /// </summary>
    static GameObject           thisObj = null;

    public GameObject           gobjGameMain;   //ゲームメインオブジェクト
    public GameObject           gobjResultWindow;   //リザルトウインドウ
    public GameObject           gobjTimeUpEffect;   //タイムアップエフェクト

    public GameObject           gobjBlackMask;

    public UILabel              textMonsterName;    //モンスター名
    public UILabel              textMonsterNo;      //モンスターもんすたー

    public enum eExaContinueStat{
        none=0,         //何もなし
        timeOutEffect,  //開始エフェクト
        resultWindow,   //リザルトウインドウ表示
        retryWindow,    //リトライウインドウ表示
        max
    };
    /// <summary>
    /// Current phase; Update's switch acts on it only while no retry is pending.
    /// </summary>
    eExaContinueStat            mStat;
    /// <summary>
    /// Frames counted since the time-up effect started.
    /// </summary>
    int                         mEffectCnt = 0;
    public UILabel              textUseGemNum;      //サラペリ

    public UILabel              textMonsterHp;      //モンスターHP 

    public UILabel              textDamage;         //与えたダメージ

    public GameObject           gobjShopWindow;

    public GameObject           gobjBtnRetry;       //リトリボタン
    public GameObject           gobjBtnEnd;         //おわるボタン

    public GameObject gobjCursorL;//カーソルL
    public GameObject gobjCursorR;//カーソルR

    /// <summary>
    /// Index shared by monsterList, enemy and questMonsterDataList for the monster shown; the
    /// cursor buttons cycle it.
    /// </summary>
    int mSelectMonId;   //表示中のモンスターのID

    public GameObject gobjTotalDamageSet;   //トータルセット
    public UILabel textTotalDamage;         //トータルダメージ

    /// <summary>
    /// True during the shop flow; Update clears it once the EP window is no longer open.
    /// </summary>
    private bool        mIsShop;
    private bool        mIsRetry;
    /// <summary>
    /// Allows Escape handling; set only when the result window appears.
    /// </summary>
    private bool        mIsEnable;
    /// <summary>
    /// Frames left during which Escape is ignored.
    /// </summary>
    private int         mEscapeCnt = 0;


	// Use this for initialization
	void Awake () {
        thisObj = this.gameObject;

        // Centered and hidden, so only the time-up sequence shows the result window.
        gobjResultWindow.transform.localPosition = Vector3.zero;
        gobjResultWindow.SetActive(false);
        gobjTimeUpEffect.SetActive(false);
        mStat = eExaContinueStat.none;

        // Non-Exa quests return here, before both the label setup and the self-deactivation below.
        if (!GameResData.questData.isExa) return;

        GameResData.QuestMonsterParam mdata = GameResData.questMonsterDataList[0];

        textMonsterName.text = mdata.name;
        textMonsterNo.text = GameResData.exaData.monsterList[0].no;

        // The label gets an opening parenthesis followed by the retry point cost.
        textUseGemNum.text = "(" + Menu_ExaBattlia.useRetryFriendPoint.ToString();

        mIsShop = false;
        mIsRetry = false;

        mIsEnable = false;

        mSelectMonId = 0;

        // Update does not run while inactive, so nothing happens until the object is activated
        // again.
        this.gameObject.SetActive(false);
	}

    public void SetEnable(bool enable){
        gobjBtnRetry.GetComponentInChildren<UIButton>().isEnabled = enable;
        gobjBtnEnd.GetComponentInChildren<UIButton>().isEnabled = enable;
    }

	// Update is called once per frame
    void Update()
    {

        //ESCキー処理

        if (mIsEnable && !mIsRetry && !mIsShop && !GameObject.Find("UtilityWindow"))
        {
            // Escape is counted down before it is read, so a key press is ignored until the
            // cooldown reaches 0.
            if (mEscapeCnt <= 0)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // In the retry phase Escape backs out to the result window; in any other phase
                    // it ends the session.
                    if (mStat == eExaContinueStat.retryWindow)
                    {
                        OnRetryCancel();
                    }
                    else
                    {
                        OnResultEnd();
                    }
                }
            }
            else
            {
                mEscapeCnt--;
            }
        }
        // While UtilityWindow, MEnu_ExaEpWindow or the age window is open, the cooldown is reset
        // to 30 every frame, so Escape stays off until 30 frames after the window closes.
        if (GameObject.Find("UtilityWindow"))
        {
            mEscapeCnt = 30;
        }

        if (GameObject.Find("MEnu_ExaEpWindow"))
        {
            mEscapeCnt = 30;
        }

        if(Shop_AgeWindow.isOpenWindow())
        {
            mEscapeCnt = 30;
        }

        // The shop flow ends once the EP window is closed, with a longer 60-frame cooldown.
        if (mIsShop && !MEnu_ExaEpWindow.IsOpen())
        {
            mIsShop = false;
            mEscapeCnt = 60;
        }

        // While a retry is pending, state handling waits until the shared result status reports 1
        // or 2, or 7 (eP short: the shop opens, and the choice is given back). Any other value
        // keeps waiting.
        if(mIsRetry)
        {
            int isEnd = JalvodexUtility.getResultStat();
            switch(isEnd)
            {
                // On success: restart the battle, hide both windows and this panel, fade the mask
                // out, and zero totalDamage so the next attempt counts from nothing.
                case 1:
                case 2:
                    //リトライOK
                    gobjGameMain.GetComponent<QuestMain>().ExaRestart();
                    gobjResultWindow.SetActive(false);
                    gobjTimeUpEffect.SetActive(false);

                    this.gameObject.SetActive(false);
                    gobjBlackMask.GetComponent<MaskBlackAnime>().OutAnime();
                    GameResData.exaData.totalDamage = 0;
                    mIsRetry = false;
                    mIsEnable = false;
                    break;

                case 7:
                    //eP不足：ショップの後でもう一度選べる
                    mIsRetry = false;
                    // Setting mIsShop keeps Escape blocked until the EP window closes; the buttons
                    // come back so the player can choose again.
                    mIsShop = true;
                    SetEnable(true);
                    break;

                default:
                    break;
            }
            // While a retry is pending, the phase switch below does not run.
            return;
        }

        switch(mStat){
            // The wait is counted in frames, not seconds: the counter must pass 120, so the result
            // appears on the 121st frame.
            case eExaContinueStat.timeOutEffect:
                mEffectCnt++;
                if (mEffectCnt > 120)
                {
                    gobjTimeUpEffect.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);

                    gobjBlackMask.SetActive(true);
                    gobjBlackMask.GetComponent<MaskBlackAnime>().InAnime();

                    gobjResultWindow.SetActive(true);
                    gobjBtnRetry.GetComponentInChildren<UIButton>().isEnabled = true;
                    gobjBtnEnd.GetComponentInChildren<UIButton>().isEnabled = true;

                    mIsEnable = true;
                    mStat = eExaContinueStat.resultWindow;
                }
                break;

            case eExaContinueStat.resultWindow:
                // Once the result window is up, any leftover time-up effect is hidden.
                if(gobjTimeUpEffect.activeSelf)
                    gobjTimeUpEffect.SetActive(false);
                break;
            
            case eExaContinueStat.retryWindow:
                break;
        }
    }

    /// <summary>
    /// Always shows monster 0. Damage is the starting HP minus the current enemy HP, and the
    /// starting HP comes from feverMonster in fever and from monList[0] otherwise. Example: 5000 −
    /// 1200 = 3800.
    /// </summary>
    public void SetTimeUp()
    {
        //モンスター情報の更新
        GameResData.QuestMonsterParam mdata = GameResData.questMonsterDataList[0];
        textMonsterName.text = mdata.name;

        textMonsterNo.text = GameResData.exaData.monsterList[0].no;

        mStat = eExaContinueStat.timeOutEffect;
        //エフェクト表示
        gobjTimeUpEffect.SetActive(true);
        gobjTimeUpEffect.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);

        mEffectCnt = 0;

        //ダメージの表示
        if (Menu_ExaBattlia.matMonster.isFever)
        {
            textDamage.text = ((int)(Menu_ExaBattlia.feverMonster.hp - GameResData.enemy[0].hp)).ToString();
        }
        else
        {
            textDamage.text = (Menu_ExaBattlia.matMonster.monList[0].hp - GameResData.enemy[0].hp).ToString();
        }

        //モンスターHP表示
        textMonsterHp.text = GameResData.enemy[0].hp.ToString();



        // The cursors and total are shown by default and hidden again below when there is only one
        // monster or fever is on.
        gobjCursorL.SetActive(true);
        gobjCursorR.SetActive(true);
        gobjTotalDamageSet.SetActive(true);

        //　おたからとっしんか？
        if ((GameResData.exaData.monsterList.Count <= 1) || GameResData.exaData.isFever)
        {
            //モンスター１か？
            gobjCursorL.SetActive(false);
            gobjCursorR.SetActive(false);
            gobjTotalDamageSet.SetActive(false);
        }
        else
        {//そうでなければトータルタメージ表示する
            //トータルダメージ表示
            int total = 0;
            for (int i = 0; i < GameResData.exaData.monsterList.Count; i++)
            {
                total += (int)(GameResData.enemy[i].maxHp - GameResData.enemy[i].hp);
            }

            textTotalDamage.text = total.ToString();

            // Shows the running totalDamage from exaData, which the retry path resets to zero.
            textTotalDamage.text = GameResData.exaData.totalDamage.ToString();
        }
    }

    /// <summary>
    /// Refreshes the panel for mSelectMonId. Damage here always uses monList's starting HP, with no
    /// fever case.
    /// </summary>
    public void UpdateMonsterData()
    {

        //モンスターHP表示
        textMonsterHp.text = GameResData.enemy[mSelectMonId].hp.ToString();

        //モンスター情報の更新
        GameResData.QuestMonsterParam mdata = GameResData.questMonsterDataList[mSelectMonId];
        textMonsterName.text = mdata.name;

        //モンスターHP表示
        textMonsterHp.text = GameResData.enemy[mSelectMonId].hp.ToString();

        //ダメージの表示
        textDamage.text = (Menu_ExaBattlia.matMonster.monList[mSelectMonId].hp - GameResData.enemy[mSelectMonId].hp).ToString();
    }



    /// <summary>
    /// OnRetryOk sets mIsRetry, and the buttons stay disabled until Update reads a result status;
    /// status 7 enables them again.
    /// </summary>
    private void OnResultRetry()
    {
        //おためしリトライ
        OnRetryOk();

        gobjBtnRetry.GetComponentInChildren<UIButton>().isEnabled = false;
        gobjBtnEnd.GetComponentInChildren<UIButton>().isEnabled = false;

        SoundDrv.PlaySe("se1001");
    }

    /// <summary>
    /// Disabling Escape and both buttons first keeps the end result from being sent twice.
    /// </summary>
    private void OnResultEnd()
    {
        //おためし終了
        //おためし終了
        mIsEnable = false;

        SoundDrv.PlaySe("se1001");

        gobjBtnRetry.GetComponentInChildren<UIButton>().isEnabled = false;
        gobjBtnEnd.GetComponentInChildren<UIButton>().isEnabled = false;
        gobjGameMain.GetComponent<QuestMain>().SetExaResult(false, true);
    }

    /// <summary>
    /// Reports a retry and then sets mIsRetry, so from the next frame Update polls for the outcome.
    /// </summary>
    public void OnRetryOk()
    {//おためしリトライOK
        gobjGameMain.GetComponent<QuestMain>().SetExaResult(true, false);
        mIsRetry = true;
    }

    /// <summary>
    /// Returns to the result phase and shows the result window again.
    /// </summary>
    public void OnRetryCancel()
    {//おためしリトライキャンセル
        mStat = eExaContinueStat.resultWindow;
        gobjResultWindow.SetActive(true);
        SoundDrv.PlaySe("se1001");
    }

    /// <summary>
    /// Reports the same result as a retry, but sets mIsShop instead of mIsRetry, so Update waits
    /// for the EP window to close rather than polling the status.
    /// </summary>
    private void OnGameOverBuy()
    {
        //おためし終了
        
        gobjGameMain.GetComponent<QuestMain>().SetExaResult(true, false);

        mIsShop = true;
    }

    public static GameObject GetGameObject()
    {
        return thisObj;
    }

    /// <summary>
    /// L steps forward and wraps to 0, and R steps back and wraps to Count−1. With 3 monsters, L
    /// from 2 gives 0 and R from 0 gives 2.
    /// </summary>
    private void OnCursorL()
    {
        mSelectMonId++;
        if (mSelectMonId >= GameResData.exaData.monsterList.Count)
        {
            mSelectMonId = 0;
        }
        UpdateMonsterData();

        SoundDrv.PlaySe("se1001");
    }

    private void OnCursorR()
    {
        mSelectMonId--;
        if (mSelectMonId < 0)
        {
            mSelectMonId = GameResData.exaData.monsterList.Count-1;
        }

        UpdateMonsterData();

        SoundDrv.PlaySe("se1001");
    }
}
