/*
 * Fills one reward icon slot from a Menu_Endless.RewardData. The text is always set, a "×N" label
 * shows only above a quantity of one, and icon, atlas and rarity frame are set only when both
 * category and item_id are not -1.
 */
using UnityEngine;

/// <summary>
/// 未達成報酬ウィンドウのアイコン１つ分
/// </summary>
public class Menu_EndlessNextRewardItem : MonoBehaviour
{
	public UISprite sprItemIcon;
	public UISprite sprItemFrame;
	public UILabel quantityNum;
	public UILabel rewardText;

	public void setData(Menu_Endless.RewardData reward)
	{
		rewardText.text = reward.reward_text;

		//数量が1個の時は表示しない
		if (reward.quantity <= 1)
		{
			quantityNum.gameObject.SetActive(false);
		}
		else
		{
			quantityNum.gameObject.SetActive(true);
			quantityNum.text = "×" + reward.quantity.ToString();
		}

		//メダルなどアイテム以外は、アイコン表示の必要がない
		if (reward.category == -1 || reward.item_id == -1)
		{
			sprItemIcon.gameObject.SetActive(false);
			// Returning here leaves sprItemFrame with whatever sprite it had before, from an
			// earlier call or the prefab.
			return;
		}
		sprItemIcon.gameObject.SetActive(true);
		sprItemIcon.spriteName = MenuCommon.GetIconSprName(reward.category, reward.item_id);
		sprItemIcon.atlas = Utility.GetItemAtlas(reward.category);
		sprItemFrame.spriteName = MenuCommon.GetRarityFrameSprName(reward.category, reward.item_id);
	}
}
