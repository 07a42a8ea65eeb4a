/*
 * Debug chooser for where an endless run starts. OnStart defaults Side and Block to the first
 * block of whichever side has block IDs. Click_Side and Click_Block fill a scroll list from
 * Menu_Endless.omoteBlockID or uraBlockID, and a tapped row calls EditWindow_Click_Contents to set
 * the static Side and Block. editMode records which list is open, and isClick blocks other taps
 * while a list is built, until EditWindow_ScrollReset clears it. Click_OK applies any typed block
 * number, resets Menu_Endless.statusData and moves to the guest selection menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_EndlessDebug : MonoBehaviour
{
	public UILabel ulSide;
	public UILabel ulBlock;
	
	public GameObject edScroll;
	public GameObject edScrollContent;
	public GameObject edScrollRoot;
	public GameObject edScrollGrid;
	
	public GameObject goInput;
	public UIInput uiBlockNum;
	
    /// <summary>
    /// Public and static, so the chosen side and block outlive this component and other classes can
    /// read them.
    /// </summary>
    public static int Side { get; set; }
    public static int Block { get; set; }
	
	int editMode; //今エディタの編集中なのか　0:通常 1:サイド指定 2:ブロック指定
	bool isClick = false;
	
	void OnStart()
	{
		
		isClick = false;
		edScroll.SetActive(false);
		editMode = 0;
		// If omoteBlockID is empty, uraBlockID must have at least one entry, because its first
		// element is read.
		if(Menu_Endless.omoteBlockID.Count > 0)
		{
			Side = 0;
			Block = Menu_Endless.omoteBlockID[0];
			ulSide.text = "オモテ";
		}
		else
		{
			Side = 1;
			Block = Menu_Endless.uraBlockID[0];
			ulSide.text = "ウラ";
		}
		ulBlock.text = Block.ToString();
		
		uiBlockNum.defaultText = "ここにブロック数を入力してね";
		goInput.SetActive(false);
	}

	void EditWindow_Click_OK()
	{
		Utility.Log("Click_OK");
		// Runs before the isClick check, so a typed block number is applied even on a repeated
		// tap.
		OnSubmit(); //InputがActiveな状態であれば、Inputフォームの値をセットする。
		
		if(isClick) return;
		isClick = true;
		
		//Block数Start
		Menu_Endless.statusData = new Menu_Endless.StatusData();
		Menu_Endless.statusData.n_floor = 0;
		
        Menu_PartyScript.IsEndless = true;


        //ゲストを選択する画面に遷移:そちらでリーダーを選ぶとパーティー画面にうつる
        MainMenuScript.changeBodyMenu("Menu_GuestSelect", Menu_GuestSelectScript.MenuGuestSelectScriptObject, "dispGuestSelectFirst", null, false, true);


		JalvodexUtility.PlaySE_OK();
	}
	
	void EditWindow_Click_Side()
	{
		Utility.Log("Click_Side");
		if(isClick) return;
		isClick = true;
		
		editMode = 1;
		
		JalvodexUtility.PlaySE_OK();
		
		EditWindow_SetScrollContents_Side(Menu_Endless.omoteBlockID.Count,Menu_Endless.uraBlockID.Count,-100f);
	}
	
	void EditWindow_SetScrollContents_Side(int omote,int ura,float ofs_x){
		
		edScroll.SetActive(true);
		edScroll.transform.localPosition = new Vector3(ofs_x,edScroll.transform.localPosition.y,edScroll.transform.localPosition.z);
		
		//一旦全部削除
		int childCount = edScrollGrid.transform.childCount;
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(edScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		//並び順セット
        GameObject goScroll;
		int listCount = 0;
		// The template is active only while rows are cloned, so the clones start active; it is
		// hidden again afterwards.
		edScrollContent.SetActive(true);
		// A side gets a row only when it has block IDs. Rows carry 0 for the first side and 1 for
		// the second, and EditWindow_Click_Contents reads these values in mode 1.
		if(omote>0){

            goScroll = (GameObject)Instantiate(edScrollContent);

            goScroll.transform.parent = this.edScrollGrid.transform;
            goScroll.transform.localPosition = new Vector3(1000, 200 * listCount, -20);
            goScroll.transform.localScale = new Vector3(1, 1, 1);
            goScroll.name = "Contents" + listCount;
            goScroll.GetComponent<Menu_EndlessDebugScrollContents>().setData(0,"オモテ");
			listCount++;
		}
		if(ura>0){
			goScroll = (GameObject)Instantiate(edScrollContent);

            goScroll.transform.parent = this.edScrollGrid.transform;
            goScroll.transform.localPosition = new Vector3(1000, 200 * listCount, -20);
            goScroll.transform.localScale = new Vector3(1, 1, 1);
            goScroll.name = "Contents" + listCount;
            goScroll.GetComponent<Menu_EndlessDebugScrollContents>().setData(1,"ウラ");
			listCount++;
		}
		edScrollContent.SetActive(false);
		
		//リセット
		StartCoroutine("EditWindow_ScrollReset");
	}
	
	void EditWindow_Click_Block()
	{
		Utility.Log("Click_Block");
		if(isClick) return;
		isClick = true;
		
		editMode = 2;
		
		JalvodexUtility.PlaySE_OK();
		
		//ブロックIDを表示する (そのサイドのみ)
		if(Side == 0)
		{
			EditWindow_SetScrollContents_Block(Menu_Endless.omoteBlockID,50f);
		}
		else
		{
			EditWindow_SetScrollContents_Block(Menu_Endless.uraBlockID,50f);
		}

	}
	
	void EditWindow_Click_MaskWindow()
	{
		if(isClick) return;
		edScroll.SetActive(false);
	}
	
	void EditWindow_SetScrollContents_Block(List<int> intlist,float ofs_x){
		
		edScroll.SetActive(true);
		edScroll.transform.localPosition = new Vector3(ofs_x,edScroll.transform.localPosition.y,edScroll.transform.localPosition.z);
		
		//一旦全部削除
		int childCount = edScrollGrid.transform.childCount;
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(edScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		//並び順セット
		edScrollContent.SetActive(true);
        GameObject goScroll;
		int listCount = 0;
		foreach (int item in intlist)
		{

            goScroll = (GameObject)Instantiate(edScrollContent);

            goScroll.transform.parent = this.edScrollGrid.transform;
            goScroll.transform.localPosition = new Vector3(1000, 200 * listCount, -20);
            goScroll.transform.localScale = new Vector3(1, 1, 1);
            goScroll.name = "Contents" + listCount;
            goScroll.GetComponent<Menu_EndlessDebugScrollContents>().setData(item,item.ToString());

			listCount++;
		}
		//エンドレスは挙動管理が特殊なので、固定で入れておく
		if (Side != 0) {
			goScroll = (GameObject)Instantiate(edScrollContent);
			
			goScroll.transform.parent = this.edScrollGrid.transform;
			goScroll.transform.localPosition = new Vector3(1000, 200 * listCount, -20);
			goScroll.transform.localScale = new Vector3(1, 1, 1);
			goScroll.name = "Contents" + listCount;
			goScroll.GetComponent<Menu_EndlessDebugScrollContents>().setData(999,"Endless");
		}
		edScrollContent.SetActive(false);
		
		//リセット
		StartCoroutine("EditWindow_ScrollReset");
	}
	
	IEnumerator EditWindow_ScrollReset()
	{		
		//１フレ待たないとコンテンツの一番下の位置が取得できない
		int cnt = 0;
		while(cnt<1){
			cnt++;
			yield return cnt;
		}
		edScrollRoot.transform.localPosition = new Vector3 (0f, 0f, -200);
		edScrollGrid.GetComponent<UIGrid> ().Reposition ();
		// The clip range is set to 140 by 280 and the panel is reset to its top-left; after a
		// further frame, the clip centre x is put back to 0.
		edScrollRoot.GetComponent<UIPanel>().clipRange = new Vector4 (0,0,140, 280);
		edScrollRoot.GetComponent<UIDraggablePanel>().relativePositionOnReset = new Vector2(0, 0);
		edScrollRoot.GetComponent<UIDraggablePanel>().ResetPosition ();
		edScrollRoot.GetComponent<UIDraggablePanel> ().repositionClipping = true;
		//１フレ待たないと位置をずらしても、フレ送りされる
		cnt = 0;
		while(cnt<1){
			cnt++;
			yield return cnt;
		}
		Vector4 pos = edScrollRoot.GetComponent<UIPanel> ().clipRange;
		edScrollRoot.GetComponent<UIPanel>().clipRange = new Vector4 (0, pos.y, pos.z, pos.w);
		
		// Ends the guard set by the click that opened this list.
		isClick = false;
		
		yield break;
	}
	
	public void EditWindow_Click_Contents(int data)
	{
		JalvodexUtility.PlaySE_OK();
		
		string inputText = "non";
		goInput.SetActive(false);
		if(editMode == 1)
		{
			if(data == 0)
			{
				Side = 0;
				// Changing side resets Block to that side's first ID.
				Block = Menu_Endless.omoteBlockID[0];
				ulSide.text = "オモテ";
			}
			else
			{
				Side = 1;
				Block = Menu_Endless.uraBlockID[0];
				ulSide.text = "ウラ";
			}
			ulBlock.text = Block.ToString();
		}
		else if(editMode == 2)
		{
			//エンドレスのみ特殊処理
			if(data == 999)
			{
				Block = -1; //これは便宜的に入れている。本当はうまく別に挙動が区別できるように辻褄が合わそうかと思ったが、
				            // この処理はデバック用のもののため、下位で一緒に挙動するようにしとく
				inputText = "Endless";
				goInput.SetActive(true);
			}else{
				Block = data;
				inputText = Block.ToString();
			}
			
			ulBlock.text = inputText;
		}
		
		editMode = 0;
		edScroll.SetActive(false);
	}
	
	
	void OnSubmit()
	{
		// Does nothing unless the input field is shown, which happens only after the 999 row is
		// picked.
		if(goInput.activeSelf == false) return;
		Utility.Log("Input OK");
		
		//数値以外と、範囲外の値は-1
		int intNum = 0;
		
		Block = -1;
		// Only a positive integer is kept: "12" gives 12, while "0", "-3" or "abc" leave Block at
		// -1.
		if (int.TryParse(uiBlockNum.text, out intNum) && intNum > 0)
		{
			Block = intNum;
		}
	}
}
