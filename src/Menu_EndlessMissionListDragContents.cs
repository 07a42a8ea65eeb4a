using UnityEngine;

/// <summary>
/// ドラックコンテンツ部分
/// </summary>
public class Menu_EndlessMissionListDragContents: MonoBehaviour 
{
	//名前を表示する場所
	public int ID;
	public UILabel listName;
	public Menu_EndlessMissionList missionList;

	//コンテンツのセット
	public void setData( string name, int index ){
		this.listName.text = name;			//名前を設定
		this.ID = index;
		
	}
	
	/// <summary>
	/// クリック時の動作メソッドをコールする
	/// </summary>
	private void ClickListItem (){
		// Forwards the ID given in setData. missionList must be assigned on the prefab.
		missionList.OnClick( this.ID );
	}
}
