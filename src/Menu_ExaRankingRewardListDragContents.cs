/*
 * Fills one reward-category row with its name, scaled to a 400-wide label, and keeps the row's
 * index. On a tap it passes that index to exaRankingRewardList.ClickListItem, which records it and
 * changes screen.
 */
using UnityEngine;

public class Menu_ExaRankingRewardListDragContents : MonoBehaviour
{
	//-------------------------
	// public変数
	//-------------------------
	
	public UILabel							name					= null;

	//-------------------------
	// private変数
	//-------------------------
	
	int										ID;						// ドラッグパネルの見出しのID
	
	//-----------------------------
	// インスペクタで指定するデータ
	//-----------------------------
	
	public Menu_ExaRankingRewardList		exaRankingRewardList	= null;		// ドラッグパネルコンテンツで表示するスクリプトの参照
	
	
	//-------------------------
	// public関数
	//-------------------------

	//報酬順位ドラッグパネル見出し内容の設定
	public void setData(Menu_ExaBattlia.RankingReward rDat, int index)
	{
		name.text = rDat.name;
		Utility.LabelSetWidthScaleFormat(name.gameObject, name.text, 400.0f);
		ID = index;
	}


	// ドラッグパネルリストの見出しをタップした場合の処理
	private void ClickListItem()
	{
		exaRankingRewardList.ClickListItem(ID);
	}
}
