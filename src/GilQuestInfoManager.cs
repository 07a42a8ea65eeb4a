/*
 * Shows a row of quest information windows for one quest group and pages between them sideways.
 * Initialize clears the old windows and places one GilQuestInfo clone per entry at fixed steps
 * along x under infoRoot. Paging tweens a temporary object, and Update copies its position to
 * infoRoot each frame. The finish callback snaps infoRoot to the exact page position and deletes
 * the temporary object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GilQuestInfoManager : MonoBehaviour
{
    /// <summary>
    /// Horizontal distance between windows. Page k is shown when infoRoot sits at x = -k * 1000,
    /// for example -2000 for page 2.
    /// </summary>
    public static readonly float infoItemInterval = 1000.0f;
    [SerializeField] public GilQuestInfo infoTemplate;

    // クエストタイトル
    public UILabel questTitle;

    // ルート
    public Transform infoRoot;

    // カーソル
    public GameObject cursor_L;
    public GameObject cursor_R;

    /// <summary>
    /// windowNum is the number of windows built, and dispWindowIndex is the page now shown,
    /// starting at 0.
    /// </summary>
    private int windowNum = 0;
    private int dispWindowIndex = 0;

    // 移動アニメ用一時オブジェクト
    private GameObject moveAnimObject = null;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Hides the template so that only clones appear, and keeps the whole window closed until
        // Initialize opens it.
        infoTemplate.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // 移動アニメ
        if (null != moveAnimObject)
        {
            // Runs only while a slide is in progress; moveAnimObject is null at all other times.
            infoRoot.localPosition = moveAnimObject.transform.localPosition;
        }
    }

    public void Initialize(
        int gid,
        List<Menu_QuestScript.QuestInfomaton> info,
        List<List<Menu_QuestScript.QuestClearBonus>> clear_bonus
    )
    {
        // If no quest matches the group id, the window stays as it was, with windowNum left at 0.
        m_quest dispQuestData = m_quest.findQuest(gid, 1);

        windowNum = 0;

        if (null != dispQuestData)
        {
            this.gameObject.transform.localPosition = Vector3.zero;
            this.gameObject.SetActive(true);

            infoRoot.localPosition = Vector3.zero;
            dispWindowIndex = 0;
            moveAnimObject = null;

            // 既存の情報ウインドウを削除
            int clidrenNum = infoRoot.transform.childCount;
            // Destroys children from the last index to the first, which removes every window from
            // the previous call.
            for (int i = clidrenNum - 1; i >= 0; --i)
            {
                UnityEngine.Object.Destroy(infoRoot.transform.GetChild(i).gameObject);
            }

            // クエストタイトル設定
            questTitle.text = dispQuestData.GTitle;

            windowNum = info.Count;

            for (int i = 0; i < windowNum; ++i)
            {
                GameObject infoTempObj = UnityEngine.Object.Instantiate(infoTemplate.gameObject) as GameObject;
                infoTempObj.SetActive(true);
                // info and clear_bonus are parallel lists, so clear_bonus needs an entry for every
                // info index, even an empty list.
                infoTempObj.transform.GetComponent<GilQuestInfo>().Initialize(info[i], clear_bonus[i]);
                infoTempObj.transform.parent = infoRoot;
                // Window i sits at x = 1000 * i, for example the third window at 2000, with z
                // pushed to -100.
                infoTempObj.transform.localPosition = new Vector3(infoItemInterval * i, 0.0f, -100.0f);
                infoTempObj.transform.localScale = Vector3.one;
            }

            updateCursor();
        }
    }

    private void updateCursor()
    {
        if (dispWindowIndex == 0)
            cursor_L.SetActive(false);
        else
            cursor_L.SetActive(true);

        // The left cursor hides on the first page and the right cursor on the last. With a single
        // window both are hidden.
        if (dispWindowIndex == windowNum - 1)
            cursor_R.SetActive(false);
        else
            cursor_R.SetActive(true);
    }

    /// <summary>
    /// Selects the l.
    /// </summary>
    private void selectL()
    {
        // Ignored while a slide is in progress, so rapid presses cannot stack tweens.
        if (null == moveAnimObject)
        {
            SoundDrv.PlaySe("se1001");

            moveAnimObject = new GameObject("anim");
            // The tween starts from the current page's position, and the index is then decreased,
            // so the target is one page to the left. Going from page 2 slides from -2000 to -1000
            // in 0.2 seconds.
            moveAnimObject.transform.localPosition = new Vector3(-(dispWindowIndex * infoItemInterval), 0.0f, 0.0f);
            --dispWindowIndex;

            TweenPosition tp = TweenPosition.Begin(
                moveAnimObject,
                0.2f,
                new Vector3(-(dispWindowIndex * infoItemInterval), 0.0f, 0.0f)
            );
            tp.eventReceiver = gameObject;
            // NGUI calls finishMoveAnim on this object by name when the tween ends, so renaming
            // that method would break the callback.
            tp.callWhenFinished = "finishMoveAnim";

            updateCursor();
        }
    }

    /// <summary>
    /// Selects the r.
    /// </summary>
    private void selectR()
    {
        if (null == moveAnimObject)
        {
            SoundDrv.PlaySe("se1001");

            moveAnimObject = new GameObject("anim");
            moveAnimObject.transform.localPosition = new Vector3(-(dispWindowIndex * infoItemInterval), 0.0f, 0.0f);
            ++dispWindowIndex;

            TweenPosition tp = TweenPosition.Begin(
                moveAnimObject,
                0.2f,
                new Vector3(-(dispWindowIndex * infoItemInterval), 0.0f, 0.0f)
            );
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "finishMoveAnim";

            updateCursor();
        }
    }

    /// <summary>
    /// 移動アニメーション完了
    /// </summary>
    private void finishMoveAnim()
    {
        if (null != moveAnimObject)
        {
            UnityEngine.Object.Destroy(moveAnimObject);
            moveAnimObject = null;
            // Snaps infoRoot to the exact page position after the last frame of the tween.
            infoRoot.localPosition = new Vector3(-(dispWindowIndex * infoItemInterval), 0.0f, 0.0f);

        }
    }

    /// <summary>
    /// 情報ウインドウを閉じる
    /// </summary>
    public void closeInfo()
    {
        // Hides the information window and brings back the gil quest purchase window.
        SoundDrv.PlaySe("se1001");
        this.gameObject.SetActive(false);
        (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>()).GilQuestBuyWindow.reopen();
    }
}
