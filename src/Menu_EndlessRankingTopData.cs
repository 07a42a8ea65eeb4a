/*
 * Fills one top-ranking entry with name, score plus the selected ranking's unit, rank, and a medal
 * sprite numbered order minus one. It then hides every charaDat slot and shows one per partyList
 * member in order. Each shown slot gets the character atlas and a job sprite named from getGid,
 * padded to three digits.
 */
using UnityEngine;

public class Menu_EndlessRankingTopData : MonoBehaviour {
	public GameObject[] charaDat;
	public UILabel userName;
	public UILabel point;
	public UILabel order;
	public UISprite medal;

	public void setData(Menu_Endless.RankingData rTopData){
		userName.text = rTopData.name;
		point.text = rTopData.point + Menu_Endless.rankingItemList[Menu_Endless.rankingID].unit;
		order.text = rTopData.order + "位";
		int medalInt = (int)(rTopData.order-1);
		medal.spriteName = "Menu_RankObj_" + medalInt;

		foreach(GameObject cdat in charaDat){
			cdat.SetActive(false);
		}

		int index = 0;
		foreach(u_character uChar in rTopData.partyList){
			GameObject cdat = charaDat[index];
			cdat.SetActive(true);
			UISprite sp = cdat.GetComponentInChildren<UISprite>();
			sp.atlas = AssetLoader.GetCharaAtlas();
			sp.spriteName = string.Format("Menu_Job_{0:D3}_0",
										  uChar.getGid( ));
			
			index++;
		}

	}

}
