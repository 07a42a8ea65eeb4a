/*
 * Drives the event top screen. OnStart loads the huge plate, picks which buttons and texts to show
 * from the event state, and fills the info panel with overall scores. Update handles the end of
 * the plate load once, slides the info panel in and out, and shows one earned title popup at a
 * time. The info panel cycles four lists in one shared scroll grid; each is rebuilt from
 * Menu_ExaBattlia data and laid out by Reset a frame later. Entry, reward and ranking taps go to
 * the parent Menu_ExaBattlia.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_ExaTop : MonoBehaviour {

    public GameObject goHugePlateWindow;

    public GameObject entryButton;
    public GameObject rankingButton;
    public GameObject rewardButton;
    public GameObject buyEpButton;

    public GameObject infoAnchor;
    public GameObject webInfoButton;
    public GameObject goScrollContents;
    public GameObject goScrollContentsRanking;
    public GameObject goScrollRoot;
    public GameObject goScrollGrid;

    public UILabel timeLimit;
    public UILabel Description;
    public UILabel updateTime;

    public UILabel infoTitle;
    public UISprite sp_infoBtn;

    /// <summary>
    /// Info panel state: 0 hidden, 1 sliding in, 11 shown, 3 sliding out.
    /// </summary>
    private int infoStat;
    int wait;
    /// <summary>
    /// The panel's x during slides: 1000 at the start of a slide-in, 0 when shown, 2000 when parked
    /// out of view.
    /// </summary>
    private float relativeOffsetX;
    /// <summary>
    /// Set in OnStart so Update reacts only once to the huge plate finishing its load.
    /// </summary>
    private bool hugeOn;
    /// <summary>
    /// Tap lock shared by the buttons. It is cleared when a slide ends and when Reset finishes
    /// laying out a list.
    /// </summary>
    private bool isClick;

    /// <summary>
    /// Which list the info panel shows: 0 ranking, 1 total score, 2 today's score, 3 overall score.
    /// </summary>
    private int dataIndex;

    public void OnStart()
    {
        Destroy ( ShopScript.goMySelf );
        hugeOn = true;
        // Parks the info panel at x 2000, matching infoStat 0.
        infoAnchor.transform.localPosition = new Vector3(2000, 120, -400f);

        infoStat = 0;
        wait = 10;
        relativeOffsetX = 1000;
        isClick = false;

        // Fills the shared grid with overall scores before the panel is first opened.
        SetOverAllScore();

        Menu_ExaHugePlate.HugePlateLoad(goHugePlateWindow.transform, false);
        Menu_ExaHugePlate.SetLocalPos(new Vector3(0, 7, -200));


        // isBefore selects the finished-event view, which keeps only the ranking button.
        if (!Menu_ExaBattlia.isBefore)
        {
            rankingButton.SetActive ( true );
            rewardButton.SetActive ( true );
            // stat 1 shows the entry and EP purchase buttons; any other value takes the festival
            // branch.
            if (Menu_ExaBattlia.exDat.stat == 1)
            {
                entryButton.SetActive ( true );
                buyEpButton.SetActive(true);
                if (Menu_ExaBattlia.HugePlatePerfection < 1f)
                {
                    timeLimit.text = "モンスタ一達の勝利まで、あと[ff0000]" + Menu_ExaBattlia.remTime.day + "日[-]と[ff0000]" + Menu_ExaBattlia.remTime.hour + "時間" + Menu_ExaBattlia.remTime.minute + "分[-]!";
                }
                else
                {
                    timeLimit.text = "ヒュージプレートが完成しました。祝祭まであと[ff0000]" + Menu_ExaBattlia.remTime.day + "日[-]と[ff0000]" + Menu_ExaBattlia.remTime.hour + "時間" + Menu_ExaBattlia.remTime.minute + "分[-]!";
                }

                // Elapsed time is the whole span minus what remains, divided by the turn length.
                // With turn_interval 10 and turn_num 5 the span is 50; a time_stamp of 32 leaves
                // 18 elapsed, so nowTurn is 1 and the text shows day 2.
                int toatalTime = Menu_ExaBattlia.exDat.turn_interval * Menu_ExaBattlia.exDat.turn_num;
                int remainTime = toatalTime - (int)Menu_ExaBattlia.remTime.time_stamp;
                int nowTurn = remainTime / Menu_ExaBattlia.exDat.turn_interval;

                Description.text = "現在、[ff0000]" + (nowTurn + 1) + "日目[-]のモンスターが出現中";
            }
            else
            {
                entryButton.SetActive ( false );
                buyEpButton.SetActive(false);
                // Starts the festival on the main menu unless its status is already 2.
                if (MainMenuScript.ExabattliaStatus != 2)
                {
                    MainMenuScript.startExabattliaFestival();
                }

                timeLimit.text = "祝祭終了まで、あと[ff0000]" + Menu_ExaBattlia.remTime.day + "日[-]と[ff0000]" + Menu_ExaBattlia.remTime.hour + "時間" + Menu_ExaBattlia.remTime.minute + "分[-]!";
                Description.text = "祝祭中";
            }
        }
        else
        {
            timeLimit.text = Menu_ExaBattlia.exDat.validDate.ToString(2) + "に終了したエクサバトリアです";

            entryButton.SetActive ( false );
            rankingButton.SetActive ( true );
            rewardButton.SetActive ( false );
            buyEpButton.SetActive(false);

            Description.text = "結果を確認できます";
        }

        if (!Menu_ExaBattlia.isBefore)
        {
            webInfoButton.SetActive(true);

            // When exDat.first is set, the web explanation opens without a tap.
            if (Menu_ExaBattlia.exDat.first) { OpenWeb(); }
        }
        else
        {
            webInfoButton.SetActive(false);
        }

        sp_infoBtn.spriteName = "Menu_Exa_InfoBtn_0";
    }

    void Update()
    {
        // Runs once after the plate loads. When exDat.first is set, it ends the indicator instead
        // of calling closeInvalid.
        if (Menu_ExaHugePlate.isLoaded && hugeOn)
        {
            hugeOn = false;

            if (!Menu_ExaBattlia.exDat.first)
            {
                Menu_ExaBattlia.closeInvalid();
            }else{
                Menu_DownloadingScript.endIndicator();
            }
        }

        if ( wait > 0 ){ wait --; }

        if (infoStat == 1)
        {
            // The slide-in moves 100 per frame from 1000, so it reaches 0 after 10 frames and the
            // panel enters state 11.
            relativeOffsetX -= 100f;
            if (relativeOffsetX <= 0)
            {
                relativeOffsetX = 0;
                infoStat = 11;
                sp_infoBtn.spriteName = "Menu_Exa_InfoBtn_1";
                isClick = false;
            }
            infoAnchor.transform.localPosition = new Vector3(relativeOffsetX, 120, -400f);

        }
        else if (infoStat == 3)
        {

            // The slide-out moves 100 per frame. On reaching 1000 it jumps to 2000, out of view,
            // and returns to state 0.
            relativeOffsetX += 100f;
            if (relativeOffsetX >= 1000f)
            {
                relativeOffsetX = 2000f;
                infoStat = 0;
                sp_infoBtn.spriteName = "Menu_Exa_InfoBtn_0";
                isClick = false;

            }
            infoAnchor.transform.localPosition = new Vector3(relativeOffsetX, 120, -400f);

        }

        // パーソナルアチーヴメントが完了したかのウィンドウ
        if (!MainMenuScript.IsMenuWindowDisplay && MenuCommon.getTitleList.Count > 0)
        {
            // Handles only the head of the queue, and only while no menu window is open, so titles
            // appear one window at a time. The entry is removed after its window is shown.
            int pTitleId = MenuCommon.getTitleList[0];
            if (MasterData.PlayerTitle.ContainsKey( pTitleId )) {
                m_player_title pTitleData = MasterData.PlayerTitle[ pTitleId ];
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, string.Format(MenuCommon.WindowTextDataDict[116] , pTitleData.Name, pTitleData.getRewardName()), Vector2.zero, null, null, "はい",null, null, "いいえ", false,"プレミアムメモリアを返喚する");
                MenuCommon.getTitleList.RemoveAt(0);
            }
        }
    }


    /*
     * エントリーボタン
     */
    void TapEntry()
    {
        // isClick keeps a double tap from forwarding the request twice; nothing in this method
        // clears it again.
        if (isClick) { return; }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Transform parent = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");

        parent.GetComponent<Menu_ExaBattlia>().TapEntry();
    }
    /*
     * 報酬ボタン
     */
    void TapQuestMedal()
    {
        if (isClick) { return; }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Transform parent = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");

        parent.GetComponent<Menu_ExaBattlia>().TapQuestMedal();
    }

    /*
     * ランキングボタン
     */
    void TapRanking()
    {
        if (isClick) { return; }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Transform parent = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");

        parent.GetComponent<Menu_ExaBattlia>().TapRanking();
    }

    
    private IEnumerator webOpen()
    {
        // Waits three frames, then opens the web view.
        int cnt = 0;
        while (cnt < 3)
        {
            cnt++;
            yield return cnt;
        }
        OpenWeb ();
    }

    /*
     *ゲーム内WEB説明ボタン
     */
    void ClickWebInfo()
    {
        JalvodexUtility.PlaySE_OK();
        OpenWeb();
    }

    void OpenWeb()
    {
        // Masks menu input and shows the close button before enabling the web view with the info
        // URL.
        MainMenuScript.dispMenuInputMask();
        MainMenuScript.dispWebViewCloseButton();
        MainMenuScript.setActiveWebView(true, DefineURL.ExabattliaInfo, false);

    }

    /*
     *エナジーショップへ行く
     */
    void ClickBuyEp()
    {
        // Ignores the tap while the EP window is already open.
        if ( MEnu_ExaEpWindow.IsOpen() ) { return; }
        JalvodexUtility.PlaySE_OK();
        MEnu_ExaEpWindow.InitEpWindow(EXA_EP_FROM_TYPE.Home);
    }

    /**
     * Info閉じる
     */
    void TapInfomation()
    {
        if (isClick) { return; }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        // From hidden, starts the slide-in and rebuilds the ranking list; from shown, starts the
        // slide-out. Taps in states 1 and 3 only set isClick, which the end of the slide clears.
        if (infoStat == 0)
        {
            infoStat = 1;
            relativeOffsetX = 1000f;
            infoAnchor.transform.localPosition = new Vector3(relativeOffsetX, 120, -400f);

            dataIndex = 0;
            SetData();
        }
        else if (infoStat == 11)
        {
            infoStat = 3;
            relativeOffsetX = 0f;
            infoAnchor.transform.localPosition = new Vector3(relativeOffsetX, 120, -400f);
        }
    }

    void ClickRightBtn()
    {
        if (isClick) { return; }
        isClick = true;
        // Wraps 3 round to 0 and skips today's scores when there are none: from 1 the next index
        // is 2, which becomes 3.
        dataIndex++;
        if (dataIndex > 3) { dataIndex = 0; }

        if (dataIndex == 2 && !Menu_ExaBattlia.haveNowTurnScore) { dataIndex++; }

        SetData();
    }

    void ClickLeftBtn()
    {
        if (isClick) { return; }
        isClick = true;
        dataIndex--;
        // Wraps 0 round to 3, skipping today's scores the same way: from 3 the next index is 2,
        // which becomes 1.
        if (dataIndex < 0) { dataIndex = 3; }

        if (dataIndex == 2 && !Menu_ExaBattlia.haveNowTurnScore) { dataIndex--; }

        SetData();
    }

    void SetData()
    {
        // Clears the update note, so only the ranking and overall lists can show it.
        updateTime.text = string.Empty;

        switch (dataIndex)
        {
            case 0: SetRanking(); break;
            case 1: SetUserSocre(); break;
            case 2: SetUserTurnSocre(); break;
            case 3: SetOverAllScore(); break;
        }
    }

    void SetRanking()
    {
        infoTitle.text = "ランキング";

        // Children are removed last to first. Destroy takes effect at frame end, so the grid
        // layout waits for Reset.
        int childCount = goScrollGrid.transform.childCount;
        if (childCount > 0)
        {
            for (int i = childCount - 1; i >= 0; i--)
            {
                Destroy(goScrollGrid.transform.GetChild(i).gameObject);
            }
        }

        GameObject holder;
        int cnt = 0;
        // The template is active only while cloning, so the copies start active; it is hidden
        // again afterward.
        goScrollContentsRanking.SetActive(true);

        if (Menu_ExaBattlia.myRankingDataList.Count > 0)
        {
            foreach (Menu_ExaBattlia.MyRankingData val in Menu_ExaBattlia.myRankingDataList)
            {

                holder = Instantiate(goScrollContentsRanking) as GameObject;
                holder.transform.parent = goScrollGrid.transform;
                // Rows start at x 1000 with a y of 200 per index until UIGrid.Reposition lays them
                // out.
                holder.transform.localPosition = new Vector3(1000f, (float)(200 * cnt), 0);
                holder.transform.localScale = new Vector3(1f, 1f, 1f);
                holder.name = "Contents" + cnt;

                holder.transform.FindChild("title").GetComponent<UILabel>().text = val.ranking_name;
                holder.transform.FindChild("rank").GetComponent<UILabel>().text = val.my_order.ToString() + "位";
                holder.transform.FindChild("data").GetComponent<UILabel>().text = "集計時" + val.my_data.ToString() + val.unit;

                // A dif_text of "non" is shown as "-".
                if (string.Compare(val.dif_text, "non") == 0)
                {
                    holder.transform.FindChild("up").GetComponent<UILabel>().text = "-";
                }
                else
                {
                    holder.transform.FindChild("up").GetComponent<UILabel>().text = val.dif_text;
                }
                cnt++;
            }

            // Ranking rows use a cell height of 80, the score lists 50. Height and update time are
            // set only when ranking data exists; otherwise a note says counting is in progress.
            goScrollGrid.GetComponentInChildren<UIGrid>().cellHeight = 80f;
            if (Menu_ExaBattlia.severUpdateTime != null)
            {
                updateTime.text = "[ff0000]※集計日時 : " + Menu_ExaBattlia.severUpdateTime.ToString(7) + "[-]";
            }
        }
        else
        {
            updateTime.text = "[ff0000]※現在集計中です[-]";
        }
        

        goScrollContentsRanking.SetActive(false);
        StartCoroutine("Reset");
    }
    void SetUserSocre()
    {
        infoTitle.text = "個人実績(通算)";

        int childCount = goScrollGrid.transform.childCount;
        if (childCount > 0)
        {
            for (int i = childCount - 1; i >= 0; i--)
            {
                Destroy(goScrollGrid.transform.GetChild(i).gameObject);
            }
        }

        GameObject holder;
        int cnt = 0;
        goScrollContents.SetActive(true);

        // Same rebuild as the ranking list, with one row per total score showing its name and its
        // score plus unit.
        foreach (Menu_ExaBattlia.UserScore val in Menu_ExaBattlia.userScoreList)
        {

            holder = Instantiate(goScrollContents) as GameObject;
            holder.transform.parent = goScrollGrid.transform;
            holder.transform.localPosition = new Vector3(1000f, (float)(200 * cnt), 0);
            holder.transform.localScale = new Vector3(1f, 1f, 1f);
            holder.name = "Contents" + cnt;

            holder.transform.FindChild("title").GetComponent<UILabel>().text = val.name;
            holder.transform.FindChild("data").GetComponent<UILabel>().text = val.score + val.unit;

            cnt++;
        }


        goScrollContents.SetActive(false);
        goScrollGrid.GetComponentInChildren<UIGrid>().cellHeight = 50f;
        StartCoroutine("Reset");
    }

    void SetUserTurnSocre()
    {
        infoTitle.text = "個人実績(本日)";

        int childCount = goScrollGrid.transform.childCount;
        if (childCount > 0)
        {
            for (int i = childCount - 1; i >= 0; i--)
            {
                Destroy(goScrollGrid.transform.GetChild(i).gameObject);
            }
        }


        GameObject holder;
        int cnt = 0;
        goScrollContents.SetActive(true);

        // Uses the current-turn score list. ClickRightBtn and ClickLeftBtn skip this view when
        // haveNowTurnScore is false.
        foreach (Menu_ExaBattlia.UserScore val in Menu_ExaBattlia.userScoreNowTurnList)
        {

            holder = Instantiate(goScrollContents) as GameObject;
            holder.transform.parent = goScrollGrid.transform;
            holder.transform.localPosition = new Vector3(1000f, (float)(200 * cnt), 0);
            holder.transform.localScale = new Vector3(1f, 1f, 1f);
            holder.name = "Contents" + cnt;

            holder.transform.FindChild("title").GetComponent<UILabel>().text = val.name;
            holder.transform.FindChild("data").GetComponent<UILabel>().text = val.score + val.unit;

            cnt++;
        }

        goScrollContents.SetActive(false);
        goScrollGrid.GetComponentInChildren<UIGrid>().cellHeight = 50f;
        StartCoroutine("Reset");
    }
    void SetOverAllScore()
    {
        infoTitle.text = "全体実績";

        // Shows the server update time whenever it is set, even when no rows follow.
        if (Menu_ExaBattlia.severUpdateTime != null)
        {
            updateTime.text = "[ff0000]※集計日時 : " + Menu_ExaBattlia.severUpdateTime.ToString(7) + "[-]";
        }
        int childCount = goScrollGrid.transform.childCount;
        if (childCount > 0)
        {
            for (int i = childCount - 1; i >= 0; i--)
            {
                Destroy(goScrollGrid.transform.GetChild(i).gameObject);
            }
        }

        GameObject holder;
        int cnt = 0;
        goScrollContents.SetActive(true);

        foreach (Menu_ExaBattlia.AllScore val in Menu_ExaBattlia.allScoreList)
        {

            holder = Instantiate(goScrollContents) as GameObject;
            holder.transform.parent = goScrollGrid.transform;
            holder.transform.localPosition = new Vector3(1000f, (float)(200 * cnt), 0);
            holder.transform.localScale = new Vector3(1f, 1f, 1f);
            holder.name = "Contents" + cnt;

            holder.transform.FindChild("title").GetComponent<UILabel>().text = val.title;
            holder.transform.FindChild("data").GetComponent<UILabel>().text = val.data + val.unit;

            cnt++;
        }


        goScrollContents.SetActive(false);
        goScrollGrid.GetComponentInChildren<UIGrid>().cellHeight = 50f;
        StartCoroutine("Reset");
    }


    /**
    * ドラッグリセット
    */
    private IEnumerator Reset()
    {
        // Waits one frame so the destroyed rows are gone. It then resets the panel position,
        // re-lays the grid, sets the clip area and drag position, and clears isClick.
        int cnt = 0;
        while (cnt < 1)
        {
            cnt++;

            yield return cnt;
        }
        goScrollRoot.transform.localPosition = Vector3.zero;
        goScrollGrid.GetComponentInChildren<UIGrid>().Reposition();
        goScrollRoot.GetComponent<UIPanel>().clipRange = new Vector4(0.0f, -55.0f, 550F, 250F);
        goScrollRoot.GetComponent<UIDraggablePanel>().ResetPosition();
        goScrollRoot.GetComponent<UIDraggablePanel>().repositionClipping = true;
        isClick = false;
    }



}
