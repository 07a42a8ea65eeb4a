/*
 * Fills one reward row from a Menu_Endless.RewardData: setData shows the title and condition text,
 * setDataForFloorMap shows only reward_text, and both pass category, item ID and quantity to Set
 * for the count and icon.
 */
using UnityEngine;

public class Menu_EndlessAchiveDragContents : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
	public UISprite sprItemIcon;
	public UILabel quantitiyNum;
	public UILabel batsu;

	public void setData(Menu_Endless.RewardData reward)
    {
        this.title.text = reward.title;
        this.description.text = reward.conditions_text;
		Set(reward.category,reward.item_id,reward.quantity);
    }
	
	public void setDataForFloorMap(Menu_Endless.RewardData reward)
    {
        this.title.text = reward.reward_text;
		Set(reward.category,reward.item_id,reward.quantity);
    }

	void Set(int itemType,int itemId,int quantitiy)
    {
		Utility.Log(itemType + " : " + itemId);
		
		//数量が1個の時は表示しない
		if (quantitiy <= 1) {
            quantitiyNum.gameObject.SetActive(false);
			batsu.gameObject.SetActive(false);
		}
		else {
            quantitiyNum.gameObject.SetActive(true);
			batsu.gameObject.SetActive(true);
			quantitiyNum.text = quantitiy.ToString();
        }
		
		//メダルなどアイテム以外は、アイコン表示の必要がない
		if (itemType == -1 || itemId == -1) {
			return;
		}
		
		sprItemIcon.spriteName = MenuCommon.GetIconSprName(itemType, itemId);
        sprItemIcon.atlas = Utility.GetItemAtlas(itemType);
		
    }
	
}
