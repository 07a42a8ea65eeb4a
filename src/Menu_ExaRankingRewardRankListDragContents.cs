/*
 * Shows one rank range of a reward category and highlights it when the player's order falls inside
 * it. The inclusive test upper <= my_order <= lower means that, with upper 11, lower 20 and order
 * 15, rankinAnim is shown with the text "15位"; a one-rank range (upper == lower) gets the _1
 * window sprite instead of _0.
 */
using UnityEngine;

public class Menu_ExaRankingRewardRankListDragContents : MonoBehaviour
{
	//-------------------------
	// public変数
	//-------------------------
	
	public UILabel										name				= null;
	public UISlicedSprite								window				= null;
	//-------------------------
	// private変数
	//-------------------------
	
	int													ID;	
	
	//-----------------------------
	// インスペクタで指定するデータ
	//-----------------------------
	public GameObject									rankinAnim			= null;
	public UILabel										rank				= null;
	public Menu_ExaRankingRewardRankList				exaRankingRewardRankList = null;		// ドラッグパネルコンテンツで表示するスクリプトの参照
	
	
	//-------------------------
	// public関数
	//-------------------------
	
	//報酬順位コンテンツ内容の設定
	public void setData(Menu_ExaBattlia.RankingRewardRank rDat, int index, int my_order)
	{
		name.text = rDat.name;
		Utility.LabelSetWidthScaleFormat(name.gameObject, name.text, 400.0f);
		if(rDat.upper == rDat.lower)
		{
			window.spriteName = "Menu_QuestInfoWindow_1";
		}
		else
		{
			window.spriteName = "Menu_QuestInfoWindow_0";
		}

		if(rDat.upper <= my_order && rDat.lower >= my_order)
		{
			rankinAnim.SetActive(true);
			rank.text = my_order + "位";
		}
		else
		{
			rankinAnim.SetActive(false);
		}

		ID = index;
	}

	private void ClickListItem()
	{
		// Forwards the index stored by setData to the list, which records it and changes screen.
		exaRankingRewardRankList.ClickListItem(ID);
	}
}
