/*
 * Fills one top-ranking row with the name, the points plus the unit of rankingItemList[rankingID],
 * and the order followed by "位". The medal sprite uses order minus one, so first place gets
 * Menu_RankObj_0. Every charaDat slot is hidden first, then one slot per party member shows a job
 * sprite from its zero-padded gid (7 gives Menu_Job_007_0). charaDat needs at least as many slots
 * as the party has members.
 */
using UnityEngine;

public class Menu_ExaRankingTopData : MonoBehaviour
{
	public GameObject[] charaDat = null;
	public UILabel				userName	= null;
	public UILabel				point		= null;
	public UILabel				order		= null;
	public UISprite				medal		= null;

	public void setData(Menu_ExaBattlia.RankingData rTopData)
	{
		userName.text = rTopData.name;
		point.text = rTopData.point + Menu_ExaBattlia.rankingItemList[Menu_ExaBattlia.rankingID].unit;
		order.text = rTopData.order +"位";
		int i = (int)rTopData.order-1;
		medal.spriteName = "Menu_RankObj_" + i;
		
		foreach(GameObject gobj in charaDat)
		{
			gobj.SetActive(false);
		}

		int loopCnt = 0;
		foreach(u_character data in rTopData.partyList)
		{
			GameObject gobj = charaDat[loopCnt];
			gobj.SetActive(true);
			UISprite sprite = gobj.GetComponentInChildren<UISprite>();
			sprite.atlas = AssetLoader.GetCharaAtlas();
			sprite.spriteName = string.Format("Menu_Job_{0:D3}_0", data.getGid());

			loopCnt ++;
		}
	}
}
