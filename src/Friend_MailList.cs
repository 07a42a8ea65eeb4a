/*
 * Fills a scrollable list with one row per mail in Friend_Main.mailList and runs a multi-delete
 * mode over it. OnStart clears old rows and clones the template for each mail. It then points the
 * shared delete window's Cancel and Delete buttons, and the side mode button, at this object, and
 * waits a frame to lay out the grid and restore the saved scroll position. push_deleteSetUp enters
 * delete mode by clearing the id list and swapping the mode button for the delete window.
 * deletewindow_cancel reverses that, and deletewindow_delete hands the deletion to Friend_Main
 * through deleteMultiMail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Friend_MailList : MonoBehaviour {
    /// <summary>
    /// Static, so Update and other scripts see the same delete-mode state.
    /// </summary>
    public static bool is_deleteMode;
    /// <summary>
    /// When true, the next Update skips Escape handling; Update clears it every frame, so it
    /// suppresses only one frame.
    /// </summary>
    public static bool update_cancel;

	public GameObject originalObj;		//複製するオリジナルオブジェクト
	public GameObject panelObj;
	public GameObject gridObj;

	public void OnStart() {
		Utility.Log ("Mail List Init");

		int items_count = gridObj.transform.childCount;
		if (items_count > 0) {
			//全部消してやんの！
			for(var i = (items_count -1); i >=0; i-- ){
				Destroy( gridObj.transform.GetChild(i).gameObject );
			}
		}


		is_deleteMode = false;

		//データが空だったら
		if (Friend_Main.mailList.Count <= 0) {
			// With no mails, the method returns before the delete window, the mode button and the
			// scroll reset are set up.
			originalObj.SetActive(false);
			return;
		}
		originalObj.SetActive(true);


		for (int i = 0; i < Friend_Main.mailList.Count; i++) {
			//プレファブから複製してリストへ
			makeContents(i,Friend_Main.mailList[i]);
		}
		// The template is hidden again so that only the clones show.
		originalObj.SetActive(false);		//一時非表示


		//リストボタン生成
		//ボタン初期化
		Friend_FriendDragContents.isClick = false;
		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		//削除ウインドウの内のボタンイベント設定し直す
        UIButtonMessage ubm = MainMenuScript.DeleteWindowObject.transform.FindChild("CancelButton").GetComponent<UIButtonMessage>();
        // UIButtonMessage calls functionName on target by name, which is how the private
        // deletewindow_cancel and deletewindow_delete get called.
        ubm.target = this.gameObject;
        ubm.functionName = "deletewindow_cancel";

        ubm = MainMenuScript.DeleteWindowObject.transform.FindChild("DeleteButton").GetComponent<UIButtonMessage>();
        ubm.target = this.gameObject;
        ubm.functionName = "deletewindow_delete";

        //削除モードにするボタン
        MainMenuScript.addUI(MenuCommon.UI.SellModeButton, MenuCommon.UI2.None);
        // The mode button sends push_deleteSetUp to this object, and its label is set to 削除.
        MainMenuScript.SellModeButtonObject.GetComponent<UIButtonMessage>().target = this.gameObject;
        MainMenuScript.SellModeButtonObject.GetComponent<UIButtonMessage>().functionName = "push_deleteSetUp";
		MainMenuScript.SellModeButtonObject.transform.Find("ButtonText").GetComponent<UILabel>().text = "削除";

        StartCoroutine("Reset");

	}


    void Update()
    {
        // Escape cancels delete mode only when no menu window is open and EscapekeyEnabled is
        // false, which push_deleteSetUp sets.
        if (!update_cancel && Input.GetKeyDown(KeyCode.Escape) && !MainMenuScript.IsMenuWindowDisplay && is_deleteMode && !MainMenuScript.EscapekeyEnabled)
        {
            deletewindow_cancel();
        }
        update_cancel = false;
    }
	private IEnumerator Reset() {
		int cnt = 0;
		// The loop yields once, so the grid is laid out one frame after the rows are cloned.
		while (cnt < 1) {    //1フレーム遅らせる処理
			cnt ++;
			yield return cnt;//一時的に処理を抜ける
		}
		panelObj.transform.localPosition = Vector3.zero;
		gridObj.GetComponent<UIGrid>().Reposition();

		//スクロール位置保存用キーワードの生成
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset ();
		// The key includes the current page, so each page keeps its own scroll position; page 2
		// uses "Friend_MailList2".
		panelObj.GetComponent<BodyCommonDraggableSetting>().scrollSaveKeyword = "Friend_MailList"+ Friend_Main.mail_now_page;
		panelObj.GetComponent<BodyCommonDraggableSetting>().autoScrollSaveEnable = true;
		//スクロール位置保存読み込み
		if (Friend_Main.multi_delete == false)
		{
			panelObj.GetComponent<BodyCommonDraggableSetting>().loadScrollLater("Friend_MailList" + Friend_Main.mail_now_page, 2);
		}
		else
		{
			// After a multi-delete the position comes from a separate key, and clearing the flag
			// limits this to the first rebuild.
			panelObj.GetComponent<BodyCommonDraggableSetting>().loadScrollLater("Friend_MailList_Delete", 2);
			Friend_Main.multi_delete = false;
		}
        //スクロールバーセッティング
        MainMenuScript.setScrollBarLength(panelObj.GetComponent<BodyCommonDraggableSetting>());
	}

	private void makeContents(int index,Friend_Main.Mail mDat) {
		//複製します
		GameObject item = (GameObject)Instantiate(originalObj);
		item.transform.parent = gridObj.transform;
		// The starting position is temporary: each row sits at x 1000, 200 units apart per index,
		// until UIGrid.Reposition in Reset lays them out.
		item.transform.localPosition= new Vector3(1000,(200*index),0);
		item.transform.localScale = new Vector3 (1f, 1f, 1f);
		item.name = "MailItem"+index;
		Friend_MailDragContents itemMailDrag = item.GetComponent<Friend_MailDragContents>();
		itemMailDrag.setData(mDat);
	}

    private void deletewindow_cancel()
    {
        is_deleteMode = false;
        MainMenuScript.EscapekeyEnabled = true;

		int items_count = gridObj.transform.childCount;
		if (items_count > 0) {
			for (var j = 0; j < items_count; j++) {
				// Each row gets setSelect, the counterpart of the setUnSelect applied on entering
				// delete mode.
				gridObj.transform.GetChild(j).gameObject.GetComponent<Friend_MailDragContents>().setSelect();
			}
		}


		Friend_Main.deleteIdList.Clear ();

        //削除モードキャンセルボタン
        MainMenuScript.addUI(MenuCommon.UI.SellModeButton, MenuCommon.UI2.None);

        MainMenuScript.removeUI(MenuCommon.UI.DeleteWindow, MenuCommon.UI2.None);
		// The page change button comes back only when mail_next_page is above 1.
		if (Friend_Main.mail_next_page > 1) {
			MainMenuScript.addUI (MenuCommon.UI.None, MenuCommon.UI2.PageChangeButton);
		}

        JalvodexUtility.PlaySE_OK();
    }

    private void deletewindow_delete()
    {
		// is_deleteMode is not cleared here; the delete itself runs in Friend_Main through
		// deleteMultiMail, sent by name.
		Friend_Main.GobjMyself.SendMessage ("deleteMultiMail");

        MainMenuScript.EscapekeyEnabled = true;
    }

    private void push_deleteSetUp()
    {
        is_deleteMode = true;
        MainMenuScript.EscapekeyEnabled = false;

		Friend_Main.deleteIdList.Clear ();
		// The window starts with a count of 0, and its Delete button is disabled until rows are
		// chosen.
		MainMenuScript.updateDeleteWindow (Friend_Main.deleteIdList.Count);

        //右側に出てた売却モードにするボタンを消す
        MainMenuScript.removeUI(MenuCommon.UI.SellModeButton, MenuCommon.UI2.None);
		MainMenuScript.removeUI(MenuCommon.UI.None, MenuCommon.UI2.PageChangeButton);
        MainMenuScript.addUI(MenuCommon.UI.DeleteWindow, MenuCommon.UI2.None);

		MainMenuScript.DeleteWindowObject.transform.FindChild("DeleteButton").GetComponent<UIButton>().isEnabled = false;

		int items_count = gridObj.transform.childCount;
		if (items_count > 0) {
			for (var j = 0; j < items_count; j++) {

				gridObj.transform.GetChild(j).gameObject.GetComponent<Friend_MailDragContents>().setUnSelect();
			}
		}

		JalvodexUtility.PlaySE_OK();
    }

}
