/*
 * Draws the top ranking view from rankingDataList that is already loaded, one
 * Menu_ExaRankingTopData row each, with the update text from ranking_update_text. When the middle
 * ranking is open, OnStart points the shared utility button at ClickPartChg and labels it by the
 * current rankingPart. The button handlers only write static fields of Menu_ExaBattlia
 * (rankingSelf, rankingPage, rankingPart); ClickPartChg also asks the parent Menu_ExaBattlia to
 * reload the list. Reset waits a frame, then lays out the grid and aligns the button and text
 * rows.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaRankingTop : MonoBehaviour
{
	//-----------------------------
	// インスペクタで指定するデータ
	//-----------------------------
	public GameObject originalObj = null;
	public GameObject panelObj = null;
	public GameObject gridObj = null;

	public UIButton forward = null;

	bool isClick = false;

	// 表示切替え用ボタン
	public GameObject partChgBtn;

	public GameObject buttonSet;
	public GameObject textBelt;

	public UILabel update_text;

	void makeContents(Menu_ExaBattlia.RankingData rDa, int index)
	{
		GameObject obj = GameObject.Instantiate(originalObj) as GameObject;
		obj.transform.parent = gridObj.transform;

		obj.transform.localPosition = new Vector3(1000.0f, 200*index, 0.0f);
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.name = "Contents" + index;
		
		Menu_ExaRankingTopData contents = obj.GetComponent<Menu_ExaRankingTopData>();
		contents.setData(rDa);
		
	}

	public void OnStart()
	{
		// The row's own switch button stays hidden; the shared utility button is used instead when
		// the middle ranking is open.
		partChgBtn.SetActive(false);

		if(Menu_ExaBattlia.isRankingMiddleOpen)
		{
			// Redirects the utility button's NGUI message to ClickPartChg on this object.
			UIButtonMessage uiBtnMes = MainMenuScript.UtilityButtonObject.transform.Find("Button").GetComponent<UIButtonMessage>();
			uiBtnMes.target = this.gameObject;
			uiBtnMes.functionName = "ClickPartChg";

			UILabel label = MainMenuScript.UtilityButtonObject.transform.Find("Button/Label").GetComponent<UILabel>();
			if(Menu_ExaBattlia.rankingPart == 0)
			{
				label.text = "中間ランキングへ";
			}
			else
			{
				label.text = "現在のランキングへ";
			}
		}

		// Shown only while cloning, so the clones start active, and hidden again after the loop.
		originalObj.SetActive(true);

		//子オブジェクトの数を手に入れる
		int cnt = gridObj.transform.childCount;
		int i;
		if(cnt > 0)
		{
			// 全ての子オブジェクトを削除
			for(i=cnt-1; i>=0; i--)
			{
				Destroy(gridObj.transform.GetChild(i).gameObject);
			}
		}

		int cnt2 = 0;
		foreach(Menu_ExaBattlia.RankingData data in Menu_ExaBattlia.rankingDataList)
		{
			makeContents(data, cnt2);
			cnt2 ++;
		}

		originalObj.SetActive(false);
		update_text.text = Menu_ExaBattlia.ranking_update_text;
		// forward stays disabled on this view, and isClick is cleared so the buttons respond
		// again.
		forward.isEnabled = false;

		isClick = false;

		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		StartCoroutine("Reset");
	}

	IEnumerator Reset()
	{
		int cnt = 0;
		while(cnt < 1)
		{
			cnt++;
			yield return cnt;
		}

		panelObj.transform.localPosition = Vector3.zero;
		
		gridObj.GetComponent<UIGrid>().Reposition();
		// Here the clipping is reset with a (0,-80) offset, and the button and text rows are
		// aligned after one frame rather than in OnStart.
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset(new Vector2(0,-80), new Vector2(0,0));
		//スクロールバーの長さを初期化
		MainMenuScript.setScrollBarLength(panelObj.GetComponent<BodyCommonDraggableSetting>());

		//ボタンセットの位置変更
		Vector3 brPos = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
		buttonSet.transform.localPosition = new Vector3(buttonSet.transform.localPosition.x, brPos.y, buttonSet.transform.localPosition.z);

		Vector3 tlPos = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;
		textBelt.transform.localPosition = new Vector3(textBelt.transform.localPosition.x, tlPos.y, textBelt.transform.localPosition.z);
	}

	//コンテンツ上部ボタン
	void ClickSelfRanking()
	{
		// Only records the request in rankingSelf and locks input; no reload is started here.
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.rankingSelf = 1;
	}
	
	void NextRanking()
	{
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.rankingSelf = 0;
		Menu_ExaBattlia.rankingPage = 1;
	}

	//現在のランキング/中間ランキング切替えボタン
	void ClickPartChg()
	{
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		
		//ランキング切替え
		if(Menu_ExaBattlia.rankingPart == 0)
		{
			Menu_ExaBattlia.rankingPart = 1;
		}
		else
		{
			Menu_ExaBattlia.rankingPart = 0;
		}
		
		Transform bProt = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");
		bProt.GetComponent<Menu_ExaBattlia>().TapRankingList();
	}
}
