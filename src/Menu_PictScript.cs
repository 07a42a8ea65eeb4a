/*
 * Lists the Pictlogica plates in MenuCommon.PlateDataDict on a three-column grid cloned from a
 * hidden template, and starts the puzzle scene for the chosen one. Awake registers this object in
 * a static and makes sure PictResData.mondaiData exists, since the chosen plate's problem goes
 * there. setPictlogicaItem rebuilds the grid and enables the collect-all button when any plate can
 * be harvested. playPictlogica and closeWindow answer the confirm window's buttons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ピクトロジカ一覧(本体メニュー Menu_Pict_Check)。持っているプレートを並べ、選んだ問題を遊ぶ
/// </summary>
public class Menu_PictScript : BodyMenuBase
{
	public static GameObject MenuPictScriptObject { get { return menuPictScriptObject; } }
	static GameObject menuPictScriptObject;

	public GameObject pictItemTemplate;				// プレート1枚
	public PictItemTapManager pictItemList;			// 並べる親
	public BodyCommonDraggableSetting DragSetting;

	const int ColumnNum = 3;
	const float ItemIntervalX = 180.0f;
	const float ItemIntervalY = 180.0f;

	void Awake()
	{
		menuPictScriptObject = gameObject;
		pictItemTemplate.SetActive( false );
		// 選んだプレートの問題はここに入る
		if( PictResData.mondaiData == null )
		{
			PictResData.mondaiData = new PictResData.MondaiData();
		}
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	void OnDestroy()
	{
		// Another instance may have replaced the static in its own Awake; it is cleared only while
		// it still points here.
		if( menuPictScriptObject == gameObject )
		{
			menuPictScriptObject = null;
		}
	}

	/// <summary>
	/// プレートを並べ直す(収穫できるものがあれば、まとめて回収ボタンを有効にする)
	/// </summary>
	void setPictlogicaItem()
	{
		Transform list = pictItemList.transform;
		for( int i = list.childCount - 1; i >= 0; i-- )
		{
			Destroy( list.GetChild( i ).gameObject );
		}
		DragSetting.disableExceptObject.Clear();

		bool harvest = false;
		int num = 0;
		foreach( KeyValuePair<int, PlateData> pair in MenuCommon.PlateDataDict )
		{
			GameObject item = (GameObject)Instantiate( pictItemTemplate );
			item.SetActive( true );
			item.transform.parent = list;
			item.name = "PictItem" + num;
			// Example: the fifth plate (num 4) lands in column 1, row 1, at x = 180, y = -180.
			item.transform.localPosition = new Vector3( ( num % ColumnNum ) * ItemIntervalX, -( num / ColumnNum ) * ItemIntervalY, 0.0f );
			item.transform.localScale = pictItemTemplate.transform.localScale;

			MenuItemUtility utility = item.GetComponent<MenuItemUtility>();
			utility.type = MenuCommon.MenuType.Pictlogica;
			utility.id = pair.Key;
			item.GetComponent<PictItemTap>().Plate = pair.Value;
			item.transform.Find( "Title" ).GetComponent<UILabel>().text = pair.Value.PlateName;
			item.transform.Find( "Clear" ).gameObject.SetActive( pair.Value.IsClear );

			// Stays true once any plate reports a harvest; after that the || skips further
			// isHervest calls.
			harvest = harvest || pair.Value.isHervest();
			num++;
		}
		MainMenuScript.setCollectAllButtonEnable( harvest );
	}

	/// <summary>
	/// 確認ウィンドウの「はい」: 選んだ問題を遊ぶ
	/// </summary>
	void playPictlogica()
	{
		SoundDrv.PlaySe( "se1001" );
		MainMenuScript.closeMenuWindowDetail();
		PictResData.mondaiData.isMoogle = false;
		// 問題はピクロス画面で読み直す
		PictResData.prs = null;
		DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene( "Prs_PicrossMain" );
	}

	/// <summary>
	/// 確認ウィンドウを閉じる
	/// </summary>
	public void closeWindow()
	{
		SoundDrv.PlaySe( "se1001" );
		MainMenuScript.closeMenuWindowDetail();
	}
}
