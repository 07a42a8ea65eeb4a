/*
 * Fills one rank-bracket row: the name scaled to a width of 400, a window sprite that tells a
 * single rank apart from a range, and a rank marker shown only on the bracket that holds my_order.
 * Clicks report the row index back to the rank list.
 */
using UnityEngine;

/// <summary>
/// ドラックコンテンツ部分
/// </summary>
public class Menu_EndlessMissionRankingRankListDragContents : MonoBehaviour 
{
	public UILabel name;				//なまえ
	public UISlicedSprite window;		//ウィンドウ

	private int ID;						//逆引きにつかうインデックス
	public GameObject rankinAnim;		// 自分の順位のアニメーション
	public UILabel rank;				// 自分の順位

	public Menu_EndlessMissionRankingRankList endMissionRankingRankList;

	/// <summary>
	/// コンテンツを表示する
	/// </summary>
	public void setData( Menu_Endless.RankingRewardRank rDat, int index, int my_order ) {
		this.name.text	= rDat.name;
		Utility.LabelSetWidthScaleFormat(name.gameObject, name.text, 400);

		// 報酬を与える順位が単一の場合
		if( rDat.upper == rDat.lower ) {
			this.window.spriteName = "Menu_QuestInfoWindow_1";

		// 報酬を与える順位が範囲の場合.
		} else {
			this.window.spriteName = "Menu_QuestInfoWindow_0";

		}

		// 自分の順位の場合
		if ( rDat.upper <= my_order && rDat.lower >= my_order ) {
			// Both bounds are inclusive, so with upper 4, lower 10 and my_order 7 the marker shows
			// 7位.
			this.rankinAnim.SetActive( true );
			this.rank.text = my_order + "位";

		// 自分の順位でない場合
		} else {
			this.rankinAnim.SetActive( false );
		}

		this.ID			= index;
	}
	
	private void ClickListItem (){
		endMissionRankingRankList.ClickListItem( this.ID );
	}
}
