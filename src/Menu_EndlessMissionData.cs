/*
 * Builds the reward detail list. OnStart clears old rows from the grid, clones the template row
 * once for each entry of Menu_Endless.rewardList in list order, and hands each clone its reward
 * data. It then starts Reset, which waits one frame before laying out the grid again and resetting
 * the scroll panel and scroll bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 詳細情報
/// </summary>
public class Menu_EndlessMissionData : MonoBehaviour
{
	public GameObject originalObj;//元になるオブジェクト

	public GameObject panelObj;//パネル
	public GameObject gridObj;//メニュー

	void Start()
	{

	}	

	void Update()
	{

	}

	/// <summary>
	/// 報酬情報をコンテンツにセットする
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="rDat">報酬情報</param>
	private void makeContents( int index, Menu_Endless.RewardData rDat ) {

		//複製
		GameObject obj = (GameObject)Instantiate( originalObj );

		obj.transform.parent		= this.gridObj.transform;
		// This position only lasts until UIGrid.Reposition in Reset lays the rows out.
		obj.transform.localPosition = new Vector3( 1000, 200 * index, 0 );
		obj.transform.localScale	= new Vector3( 1f, 1f, 1f );
		obj.name	= "Contents" + index;

		Menu_EndlessMissionDataDragContents drag = obj.GetComponent<Menu_EndlessMissionDataDragContents>();
		drag.setData( index, rDat );

	}
	
	public void OnStart()
	{
		// The template is active while cloning so that the clones start active, and it is hidden
		// again afterwards.
		originalObj.SetActive( true ); // 元オブジェクトを一時的に有効化

		int childCnt = gridObj.transform.childCount;					//格納されているコンテンツを破棄
		if (childCnt != 0) {
			// Children are removed from the last index down, and Destroy only takes effect at the
			// end of the frame.
			for (int i = childCnt - 1; i >= 0; i--) {
				Destroy( this.gridObj.transform.GetChild( i ).gameObject );
			}
		}

		int cnt = 0;
		foreach ( Menu_Endless.RewardData rDat in Menu_Endless.rewardList ) {
			//標本をまとめて表示
			makeContents( cnt, rDat );
			cnt++;
		}

		originalObj.SetActive( false ); // 元オブジェクトを無効化

		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar		= MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		StartCoroutine( "Reset" );
	}

	
	/// <summary>
	/// リセットする
	/// (表示された時に再構成) 
	/// </summary>
	/// <returns></returns>
	IEnumerator Reset()
	{
		int cnt = 0;
		// The loop yields once, so the layout below runs a frame later, after the destroyed rows
		// are gone.
		while (cnt < 1) {
			cnt ++;
			yield return cnt;
		}

		// Scroll_Area初期化
		this.panelObj.transform.localPosition = Vector3.zero;

		//位置整列
		this.gridObj.GetComponent< UIGrid >().Reposition();

		//ドラッグ情報初期化
		panelObj.GetComponent< BodyCommonDraggableSetting >().clippingReset();

		//スクロールバーの長さを設定する
		MainMenuScript.setScrollBarLength( panelObj.GetComponent<BodyCommonDraggableSetting>() );

	}

}
