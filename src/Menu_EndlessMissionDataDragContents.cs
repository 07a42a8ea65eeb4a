/*
 * Shows one reward row. setData writes the title, condition and reward text and the clear or lock
 * state, then Set replaces the reward text with the item's name and fills the icon, grade and
 * rarity frame. ClickListItem opens an OK window with the reward's description, and closeWindow
 * plays the sound and hides the utility window.
 */
using UnityEngine;

/// <summary>
/// 詳細情報のコンテンツ内容
/// </summary>
public class Menu_EndlessMissionDataDragContents: MonoBehaviour 
{
	//名前を表示する場所
	public UILabel title;
	public UILabel conditions;
	public UILabel reward;

	public GameObject clearObj;

	public GameObject lockIcon;

	public UISprite sprItemFrame;    // 報酬アイテムのフレーム.
	public UISprite sprItemIcon;     // 報酬アイテムのアイコン.
	public UISprite sprGrade;        // 報酬アイテムのグレード.

	/// <summary>
	/// Kept so that ClickListItem can show this reward's description.
	/// </summary>
	Menu_Endless.RewardData rewardData;

	public void setData( int id, Menu_Endless.RewardData raDat )
	{
		this.rewardData = raDat;

		this.title.text			 = raDat.title;
		this.conditions.text	 = "[00eaff]条件[-]：" + raDat.conditions_text;
		this.reward.text		 = "[ffd200]報酬[-]：" + raDat.reward_text;


		// Exactly one of the clear marker and the lock icon is shown.
		if ( raDat.isClear ) {
			this.clearObj.SetActive(true);
			this.lockIcon.SetActive(false);

		} else {
			this.clearObj.SetActive(false);
			this.lockIcon.SetActive(true);

		}

		Set( raDat.category, raDat.item_id, raDat.quantity );

	}

	private void ClickListItem(){
		JalvodexUtility.PlaySE_OK();

		MainMenuScript.dispMenuWindow(
						MenuCommon.WindowType.OK ,
						string.Empty + this.rewardData.description ,
						Vector2.zero ,
						null, null ,
						"はい"	 , null	, null,
						"いいえ" ,
						false ,
						"プレミアムメモリアを返喚する" );
						
	}

	

	private void closeWindow(){
		JalvodexUtility.PlaySE_OK();

		Utility.HideUtilityWindow();
	}

	private void Set( int itemType, int itemId, int itemQuantity )
	{
		Utility.Log( itemType + " : " + itemId );
		// When the type or id is -1, the icon, grade and item name are left untouched, so the
		// reward line keeps reward_text; the rarity frame below is still set.
		if ( itemType != -1 && itemId != -1 )
		{
			// アイテムのアイコン画像合わせ.
			this.sprItemIcon.spriteName  = MenuCommon.GetIconSprName( itemType, itemId );
			this.sprItemIcon.atlas		 = Utility.GetItemAtlas( itemType );

			this.reward.text			 = "[ffd200]報酬[-]：" + Utility.GetItemNameTypeA( itemType, itemId, itemQuantity );
			
			// アイテムのグレード画像合わせ
			string gradeIconName = Utility.GetGradeIconName( itemType, itemId );
			// A null or empty grade name hides the grade sprite.
			if ( string.IsNullOrEmpty( gradeIconName ) ) {
				this.sprGrade.gameObject.SetActive( false );

			} else {
				this.sprGrade.gameObject.SetActive( true );
				this.sprGrade.spriteName = gradeIconName;

			}


		}

		// アイテムのレアリティ枠画像合わせ.
		this.sprItemFrame.spriteName = MenuCommon.GetRarityFrameSprName( itemType, itemId );
	}
}
