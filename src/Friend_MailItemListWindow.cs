/*
 * Builds a grid of gift icons from one mail's JSON gift list and lets the player claim the
 * selected ones. setData clears the grid, parses the JSON into Friend_Main.Gift records and clones
 * the template once per gift. It then refreshes the claim button and resets the scroll panel one
 * frame later. Each cloned Friend_MailItem reports its selection through GetActiveItemID, which
 * both CheckSelectItemNum and GetItemButton read. isClick blocks further presses until setData
 * runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class Friend_MailItemListWindow : MonoBehaviour {

	/// <summary>
	/// Icons fill rows of four, 130 units apart, with each row 110 units lower; index 5 lands at x
	/// = -196 + 130*1 = -66 and y = 90 - 110*1 = -20.
	/// </summary>
	private const int iconStartX = -196;
	private const int iconStartY = 90;
	private const int iconOfsX = 130;
	private const int iconOfsY = -110;
	private const int iconMaxNumX = 4;

	public GameObject ScrollRoot;	//<-UIDragablePanelの中身をだす
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;

	public UIButton getButton;

	private Friend_Main f_main = null;
	private bool isClick = false;

	public void OnStart() {
		
	}


	//プレファブから複製してグリッド配下へ
	private void makeListObj(int index, Friend_Main.Gift gift) {
		// setData activates the template before cloning, so each copy starts active.
		GameObject item = (GameObject)Instantiate(ScrollOriginalObj);
		item.transform.parent = ScrollGrid.transform;
		item.transform.localPosition = new Vector3 (
			iconStartX + (iconOfsX*(index%iconMaxNumX)),
			iconStartY + (iconOfsY*(index/iconMaxNumX)),
			0.0f );
		item.transform.localScale = new Vector3 (2f, 2f, 1f);
		item.name = "Contents" + index;
		Friend_MailItem item_script = item.GetComponent<Friend_MailItem>();
		item_script.setData(gift, this);
	}

	//データ流し込む
	public void setData(Friend_Main.Mail mail, Friend_Main fMain) {

		// A mail without a gift script leaves the grid, f_main and isClick as they were.
		if( mail.gift_script == null ){
			return;
		}
		f_main = fMain;

		//複製処理
		ScrollOriginalObj.SetActive (true);

		//既存のグリッド配下を削除
		int count = ScrollGrid.transform.childCount;
		if (count > 0) {
			// Children are destroyed from the last index down to the first.
			for (var c = (count - 1); c >= 0; c--) {
				Destroy( ScrollGrid.transform.GetChild(c).gameObject );
			}
		}

		//jsonから複製処理へ
		Dictionary<string, object>[] dict =
			(Dictionary<string, object>[])JsonReader.Deserialize<Dictionary<string, object>[]>(mail.gift_script);

		int i = 0;
		foreach (Dictionary<string, object> g in dict) {
			Friend_Main.Gift gf = new Friend_Main.Gift();
			// Each gift entry needs the keys id, c, i, q and f with integer text; a missing key or
			// a non-numeric value throws and stops building the rest of the list.
			gf.id				= int.Parse( g["id"].ToString() );
			gf.item_category	= int.Parse( g["c"].ToString() );
			gf.item_no			= int.Parse( g["i"].ToString() );
			gf.item_quantity	= int.Parse( g["q"].ToString() );
			gf.flag				= int.Parse( g["f"].ToString() );
			makeListObj(i,gf);
			i++;
		}

		//複製処理終了
		ScrollOriginalObj.SetActive (false);

		//選択数をチェック
		CheckSelectItemNum();

		isClick = false;
		StartCoroutine("Reset");
	}

	private IEnumerator Reset() {
		int cnt = 0;
		// The loop yields exactly once, so ResetPosition runs on the next frame, after the new
		// icons exist.
		while (cnt < 1) {    //1フレーム遅らせる処理
			cnt ++;
			yield return cnt;//一時的に処理を抜ける
		}
		ScrollRoot.GetComponent<UIDraggablePanel>().ResetPosition();
		yield break;
	}

	//アイテム受け取る
	private void GetItemButton() {
		if( isClick == true ){
			return;
		}

		int items_count = ScrollGrid.transform.childCount;
		// Selected ids are joined with commas; selecting 12 and 40 gives "12,40,", and the Remove
		// below trims this to "12,40".
		string ids = string.Empty;
		if (items_count > 0) {
			for (var i = 0; i < items_count; i++) {
				int itemNum = ScrollGrid.transform.GetChild(i).gameObject.GetComponent<Friend_MailItem>().GetActiveItemID();
				if( itemNum != -1 ){
					ids += itemNum.ToString()+",";
				}
			}
			// With nothing selected it returns without setting isClick, so the button can be
			// pressed again.
			if( ids == string.Empty ){
				return;
			}
			ids = ids.Remove(ids.Length - 1);
			Utility.Log("get_item_ids : "+ids);
			f_main.GetMultiItem(ids);

			//イベント退避
			JalvodexUtility.PlaySE_OK();
			// Stays true until setData resets it, which also blocks RetButton.
			isClick = true;
		}

	}

	//選択数をチェック
	public void CheckSelectItemNum(){
		int items_count = ScrollGrid.transform.childCount;
		int arabledNum = 0;
		if (items_count > 0) {
			for (var j = 0; j < items_count; j++) {
				int itemNum = ScrollGrid.transform.GetChild(j).gameObject.GetComponent<Friend_MailItem>().GetActiveItemID();
				if( itemNum != -1 ){
					arabledNum++;
				}
			}
			// The button is enabled only when at least one icon reports a selection; with an empty
			// grid it keeps its previous state.
			if( arabledNum == 0 ){
				getButton.isEnabled = false;
			}else{
				getButton.isEnabled = true;
			}
		}
	}

	//戻る押した
	private void RetButton() {
		// Shares isClick with GetItemButton, so after either press the other is ignored.
		if( isClick == true ){
			return;
		}
		//多重防止
		isClick = true;

		//SE再生
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}


}
