/*
 * Fills one row of a non-top ranking from a RankingData: rank, name, and score followed by the
 * unit of the selected ranking. Ranks below 4 show a medal sprite numbered order minus one, so
 * rank 1 uses Menu_RankObj_0. When the row's uid matches the current user, frame_self replaces the
 * normal frame.
 */
using UnityEngine;

public class Menu_EndlessRankingDragContents : MonoBehaviour {
	public UILabel order;
	public UILabel ul_name;
	public UILabel point;
	public UISprite medal;

	public UISprite frame;
	public UISprite frame_self;

	public void setData(Menu_Endless.RankingData rDat){
		order.text = rDat.order + "位";
		ul_name.text = rDat.name;
		point.text = rDat.point + Menu_Endless.rankingItemList[Menu_Endless.rankingID].unit;

		Utility.LabelSetWidthScaleFormat(order.gameObject, order.text, 90f);
		Utility.LabelSetWidthScaleFormat(ul_name.gameObject, ul_name.text, 200f);
		Utility.LabelSetWidthScaleFormat(point.gameObject, point.text, 120f);

		if(rDat.order < 4){
			medal.enabled = true;
			int tmp = (int)rDat.order-1;
			medal.spriteName = "Menu_RankObj_" + tmp;
		}else{
			medal.enabled = false;
		}

		//--- 主人公と同じかどうか ---
		if(MenuCommon.UserCore.NativeUserID == rDat.uid){
			//--- オレンジ ---
			frame_self.enabled = true;
			frame.enabled = false;
		}else{
			//--- ノーマル ---
			frame_self.enabled = false;
			frame.enabled = true;
		}
	}

}
