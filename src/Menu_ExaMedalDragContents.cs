/*
 * Fills one reward row: title, condition and reward text, a clear mark, and an item icon, grade
 * and frame. Tapping the row shows the reward description in an OK window.
 */
using UnityEngine;

public class Menu_ExaMedalDragContents : MonoBehaviour {

	public UILabel title;
	public UILabel conditions;
	public UILabel reward;
	public GameObject clearObj;
	public UISprite sprItemFrame;
	public UISprite sprItemIcon;
	public UISprite sprGrade;
	Menu_ExaBattlia.RewardData rewardData;

	public void setData( int id, Menu_ExaBattlia.RewardData raDat ){
		rewardData = raDat;
		title.text = raDat.title;
		// The bracketed hex codes are NGUI colour tags, and [-] ends the colour.
		conditions.text = "[00eaff]条件[-]："+raDat.conditions_text;
		reward.text = "[ffd200]報酬[-]："+raDat.reward_text;
		if( raDat.isClear ){
			clearObj.SetActive(true);
		}else{
			clearObj.SetActive(false);
		}
		Set(raDat.category, raDat.item_id, raDat.quantity);
	}
	void ClickListItem(){
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, ""+rewardData.description, Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}

	private void Set(int itemType, int itemId, int itemQuantity)
	{
		Utility.Log( itemType+" : "+itemId);
		// A type or id of -1 skips the icon, item name and grade, leaving the reward_text set by
		// setData. The frame below is set in every case.
		if( itemType != -1 && itemId != -1 ){
			//アイテムアイコンセット
			sprItemIcon.spriteName = MenuCommon.GetIconSprName(itemType, itemId);
			sprItemIcon.atlas = Utility.GetItemAtlas(itemType);
			//報酬アイテム名
			reward.text = "[ffd200]報酬[-]："+Utility.GetItemNameTypeA(itemType, itemId, itemQuantity);
			//メモリアのレアリティセット
			string gradeIconName = Utility.GetGradeIconName(itemType, itemId);
			// With no grade icon name, the grade sprite is hidden.
			if (string.IsNullOrEmpty(gradeIconName))
			{
				sprGrade.gameObject.SetActive(false);
			}
			else
			{
				sprGrade.gameObject.SetActive(true);
				sprGrade.spriteName = gradeIconName;
			}
		}
		
		//メモリアのレアリティセット
		sprItemFrame.spriteName = MenuCommon.GetRarityFrameSprName(itemType, itemId);
    }
}
