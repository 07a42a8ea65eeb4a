/*
 * Shows the item-received notice. Initialize activates the window, marks the main game as having a
 * window open, fills in the name, message, icon and rarity frame, and plays a sound.
 */
using UnityEngine;

public class PrsWindowItemGet : MonoBehaviour {
	public UISprite sprItemIcon;	// アイテムアイコン
	public UILabel textItemName;	// アイテム名
	public UISprite sprItemFrame;	// 枠
	public UILabel textItemMessage;	// メッセージ
	public PicrossMain prsMainObject;

	// Use this for initialization
	void Start () {
		this.gameObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(MenuCommon.ItemData item, bool is_upgrade) {
		// 描画
		this.gameObject.SetActive (true);
		prsMainObject.IsSetWindow = true;

		// アイテム名
		if (is_upgrade) {
			this.textItemName.text = "回収できる報酬が";
			this.textItemMessage.text = Utility.GetItemNameTypeA((int)item.Type, item.Id, item.Amount) + "になった";
		} else {
			this.textItemName.text = Utility.GetItemNameTypeA((int)item.Type, item.Id, item.Amount);
			this.textItemMessage.text = "を手に入れた";
		}
		this.sprItemIcon.atlas = Utility.GetItemAtlas ((int)item.Type);
		this.sprItemIcon.spriteName = MenuCommon.GetIconSprName ((int)item.Type, item.Id);
		this.sprItemFrame.spriteName = MenuCommon.GetRarityFrameSprName ((int)item.Type, item.Id);

		//アイテム取得音
		SoundDrv.PlaySe ("se1004");

	}

}
