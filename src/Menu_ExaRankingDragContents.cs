/*
 * Fills one ranking row with the order, name and score, plus the unit of the ranking item selected
 * by rankingID.
 */
using UnityEngine;

public class Menu_ExaRankingDragContents : MonoBehaviour {

	public UILabel order;
	public UILabel ul_name;
	public UILabel point;
	public UISprite medal;
	public UISprite frame;
	public UISprite frame_self;

	public void setData( Menu_ExaBattlia.RankingData rDat ){
		order.text = rDat.order + "位";
		ul_name.text = rDat.name;
		point.text = rDat.point+Menu_ExaBattlia.rankingItemList[Menu_ExaBattlia.rankingID].unit;

		Utility.LabelSetWidthScaleFormat(order.gameObject,order.text,90);
		Utility.LabelSetWidthScaleFormat(ul_name.gameObject,ul_name.text,200);
		Utility.LabelSetWidthScaleFormat(point.gameObject,point.text,120);

		// Orders 1 to 3 get a medal, with order 1 using Menu_RankObj_0.
		if( rDat.order < 4 ){
			medal.enabled = true;
			medal.spriteName = "Menu_RankObj_"+((int)rDat.order - 1);
		}else{
			medal.enabled = false;
		}

		// The player's own row uses the highlight frame instead of the normal one.
		if( MenuCommon.UserCore.NativeUserID == rDat.uid ){
			frame_self.enabled = true;
			frame.enabled = false;
		}else{
			frame_self.enabled = false;
			frame.enabled = true;
		}
	}
}
