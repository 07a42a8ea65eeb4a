/*
 * Shows the endless-mode rewards not yet achieved as a grid of icons and closes on OK or Escape.
 * setData fills the conditions label, clears the grid and clones ScrollOriginalObj once per
 * Menu_Endless.notAchievedList entry through makeListObj. OnEnable, OnDisable and OnDestroy toggle
 * MainMenuScript.EscapekeyEnabled so the main menu's Escape handling is off while this window is
 * active.
 */
using UnityEngine;

public class Menu_EndlessNextRewardItemWindow : MonoBehaviour
{
	//--- 定数定義 ---
	private const int iconStartX		= -196;		// 表示の開始位置
	private const int iconStartY		= 50;		// 表示の開始位置
	private const int iconOfsX			= 130;		// 表示の間隔
	private const int iconOfsY			= -110;		// 表示の間隔
	private const int iconMaxNumX		= 4;		// 一行の最大数

	public GameObject					ScrollRoot;
	public GameObject					ScrollGrid;
	public GameObject					ScrollOriginalObj;
	public UILabel						ulNextRewardConditions;

	private bool isClick = false;
	public void OnStart()
	{

	}

	/// <summary>
	/// Places icons four per row in the grid's local space, at double scale: index 5 gives column
	/// 5%4 = 1 and row 5/4 = 1, so x = -196 + 130 = -66 and y = 50 - 110 = -60.
	/// </summary>
	private void makeListObj(int index,Menu_Endless.RewardData reward )
	{
		GameObject obj = (GameObject)Instantiate(ScrollOriginalObj);
		obj.transform.parent = ScrollGrid.transform;

		// 表示座標を設定
		obj.transform.localPosition = new Vector3(
				iconStartX + iconOfsX * (index%iconMaxNumX),
				iconStartY + iconOfsY * (index/iconMaxNumX),
				0f
				);
		obj.transform.localScale = new Vector3(2f, 2f, 1f);
		obj.name = string.Format("Contents{0}", index);

		Menu_EndlessNextRewardItem item = obj.GetComponent<Menu_EndlessNextRewardItem>();
		item.setData( reward );
	}

	public void setData()
	{
		ulNextRewardConditions.text = Menu_Endless.NextRewardConditionsText;

		//--- コンテンツの作成 ---
		ScrollOriginalObj.SetActive(true);

		// 存在するすべての子を削除
		int numChildren = ScrollGrid.transform.childCount;
		// Icons from an earlier setData call are removed first, so repeated calls don't stack
		// them.
		if( numChildren > 0 ) {
			for( int i = numChildren - 1; i >= 0; i-- ) {
				Destroy( ScrollGrid.transform.GetChild( i ).gameObject );
			}
		}

		int index=0;

		//作る数はサーバーからの受け取り値で決定する
		foreach(Menu_Endless.RewardData reward in Menu_Endless.notAchievedList){
			makeListObj( index,reward );
			index++;
		}
		// The template is active only while cloning, so the clones start active; it is hidden
		// afterwards so it never shows among them.
		ScrollOriginalObj.SetActive(false);

		isClick = false;
	}

	void Update()
	{
	}

	void LateUpdate()
	{
		// エスケープが押された場合
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			base.gameObject.SetActive( false );
			JalvodexUtility.PlaySE_OK();
		}

	}

	void ClickOK()
	{
		// Repeat OK clicks are ignored until setData clears the flag.
		if (isClick) {
			return;
		}
		isClick = true;

		JalvodexUtility.PlaySE_OK ();
		base.gameObject.SetActive( false );
	}

	void OnEnable()
	{
		MainMenuScript.EscapekeyEnabled = false;
		Utility.Log("OnEnable Menu_EndlessNextRewardItemWindow");
	}

	void OnDisable()
	{
		MainMenuScript.EscapekeyEnabled = true;
		Utility.Log("OnDisable Menu_EndlessNextRewardItemWindow");
	}

	void OnDestroy()
	{
		MainMenuScript.EscapekeyEnabled = true;
		Utility.Log("OnDestroy Menu_EndlessNextRewardItemWindow");
	}
}
