/*
 * Runs the post-battle success screen. Start switches the BGM if needed and calls ClickView, which
 * hides the effects and windows and fills the quest item window. The confirm button then either
 * ends the screen or, when achieveList has entries, shows the achievement window after 30 frames.
 * AchiveGetStat is the shared step counter. isEnd makes endScean run only once; that run cancels
 * pending Invoke calls and starts the main menu loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_ExaSuccess :  MonoBehaviour
{

    public GameObject effectSlash;              // 突風
    public GameObject effectSuccess;			// 成功
	public GameObject effectGet;			    // ゲット
    public GameObject monsterWindow;            // モンスターウィンドウ
    public GameObject achieveWindow;            // アチーヴウィンドウ
    public MenuQuestPartyCharacterController party;

    GameObject primAnim;
    GameObject nextAnim;

    public QuestClearQuestItemWindow qcIw;

    int click_num;

    public GameObject sss_monster;
    /// <summary>
    /// Step counter: 2 before ClickView builds the item window, 3 after, 10 while the achievement
    /// window is up, and -3 once ending has begun.
    /// </summary>
    int AchiveGetStat;
    bool isEnd;

    void Start()
    {

        // Restarts the track only when a different BGM is playing, so one already running is not
        // cut off.
        if (SoundDrv.GetNowBgmId().CompareTo("plusp_bgm024") != 0)
        {
            SoundDrv.PlayBgm("plusp_bgm024");
        }

        isEnd = false;
        click_num = 0;

        AchiveGetStat = 2;
        
        ClickView();
    }

    void Update()
    {

        // Re-applies the party display on every frame in which the party controller is not
        // waiting.
        if (!party.IsWait())
        {
            party.SetAll();
        }
        BackKey();
    }

    ///**
	//* 突風終了
	//*/
    void slashFinish( GameObject ssPrite )
    {

		effectSuccess.SetActive ( true );
		
        /********************/
        /** 成功エフェクト **/
        /********************/
        Script_SpriteStudio_Root ssRoot = ssPrite.GetComponentInChildren<Script_SpriteStudio_Root>();
        if( ssRoot == null ){return;}
		
        ssRoot.AnimationPlay (
            -1,
            1,
            -1,
            0.0f,
            Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,
            string.Empty,
            int.MinValue,
            string.Empty,
            int.MaxValue
        );
		
        // When this animation ends, successFinish schedules its follow-up calls. primAnim keeps
        // the object for the parameterless endScean.
        ssRoot.FunctionPlayEnd       = successFinish;
        primAnim = ssPrite;
        click_num++;
    }

    ///**
	//* 成功終了
	//*/
    bool successFinish(Script_SpriteStudio_Root root, GameObject objectColtrol)
    {
        // The repeating call fires at once. Its first run resets the step to 2 and cancels both
        // itself and the 60-second endScean timer.
        InvokeRepeating("waite_achiee", 0, 0.1f);
        Invoke("endScean", 60);
        click_num++;
        return true;
    }

    ///**
    //*　補助
    //*/
    void waite_achiee(){
        AchiveGetStat = 2;
        CancelInvoke( "waite_achiee" );
        CancelInvoke( "endScean" );
    }


    ///**
	//*　終了（ボタンでコールバックを渡さないパターン）
	//*/
    void endScean()
    {
        // Invoke can only call a parameterless method, so this overload forwards the stored
        // animation object.
        endScean(primAnim);
    }

    ///**
	//*　終了
	//*/
    void endScean(GameObject ssPrite)
    {
        
        // Lets party exit and loading start only once, even when several buttons or timers reach
        // this point.
        if (isEnd) { return; }
        isEnd = true;

        party.SetOut();
        
        // Cancels every Invoke still pending on this component, so no timer calls back into the
        // ended screen.
        CancelInvoke();
        
        SeqList.MainMenu.EntryLoading();
    }

    ///**
	//* 空コールバック
	//*/
    void func_empty( GameObject ssPrite )
    {

    }

    /**
     * クリックビュー
     */
    void ClickView()
    {
        if (isEnd) { return; }
        Utility.Log(click_num);
        switch (AchiveGetStat)
        {
            case 0:
                break;
            case 1:
                break;
            // First view: hides the effects and windows and shows the item window with the plate
            // count. Raising the step to 3 makes this branch run once.
            case 2:
                effectSlash.SetActive(false);
                effectSuccess.SetActive(false);
                monsterWindow.SetActive(false);
                achieveWindow.SetActive(false);

                qcIw.Initialize(gameObject, null, false);
                qcIw.Set(15, Menu_ExaBattlia.getPlateNum, 0, false);

                AchiveGetStat++;

                break;
            // ダブルタップ
            case -2:
                endScean();
                AchiveGetStat = -3;
                break;
        }
    }


    /**
    * ゲットアイテムリストのViewMore
    */
    void ClickAchive()
    {
        if (isEnd) { return; }
        JalvodexUtility.PlaySE_OK();
        endScean();
        AchiveGetStat = -3;
    }

    /**
     * 決定ボタン
     */
    void pushConfirmButton()
    {
        JalvodexUtility.PlaySE_OK();
        // With rewards to show, the item window is hidden and the achievement list follows after a
        // delay; otherwise the screen ends at once.
        if (Menu_ExaBattlia.achieveList.Count > 0)
        {
            qcIw.gameObject.SetActive(false);
            StartCoroutine(setAchive());
        }
        else
        {
            endScean();
            AchiveGetStat = -3;
        }
    }

    /**
     * リワード時間調整
     */
    private IEnumerator setAchive()
    {
        // Yields once per frame for 30 frames. BackKey ignores Escape until the step becomes 10
        // here.
        int cnt = 0;
        while (cnt < 30)
        {
            cnt++;

            yield return cnt;
        }
        AchiveGetStat = 10;
        achieveWindow.SetActive(true);
        achieveWindow.GetComponent<Menu_ExaSuccessAchivement>().OnStart();

    }

    /**
     * バックキー
     */
    void BackKey()
    {
        if (AchiveGetStat != 10) { return; }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickAchiveNext();
        }
    }

    /**
    * ゲットアイテムリストのViewMore
    */
    void ClickAchiveNext()
    {
        if (isEnd) { return; }
        JalvodexUtility.PlaySE_OK();
        endScean();
        AchiveGetStat = -3;
    }
}
