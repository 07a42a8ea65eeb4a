/*
 * Shows one ranking reward's name, scaled to fit a width of 400, and reports the row's index to
 * the ranking list when clicked.
 */
using UnityEngine;

/// <summary>
/// ドラックコンテンツ部分
/// </summary>
public class Menu_EndlessMissionRankingListDragContents: MonoBehaviour 
{
	/// <summary>
	/// 名前を表示するラベル
	/// </summary>
	public UILabel name;
	private int ID;

	public Menu_EndlessMissionRankingList endRankingRewardList;

	//コンテンツのセット
	public void setData( Menu_Endless.RankingReward rDat, int index ) {
		
		this.name.text	= rDat.name;
		Utility.LabelSetWidthScaleFormat(name.gameObject, name.text, 400);
		this.ID			= index;

	}
	
	private void ClickListItem (){
		endRankingRewardList.ClickListItem( this.ID );
	}
}
