/*
 * Displays one item slot: an empty frame when given null, otherwise a rarity frame and an icon
 * from the item atlas. On tap it opens the item detail window for the stored item.
 */
using UnityEngine;

using Global = Database;

public class EasyItemIcon : MonoBehaviour
{
    // 必ず必要なコンポーネント
    public UISprite Empty;
    public UISprite Rare;   // ItemData取得時にアトラスから取得
    public UISprite Icon;   // ItemData取得時にアトラスから取得

    // 内部で使用
    private u_item ItemData;

	/// <summary>
	/// 表示の初期化（nullにすれば空表示になる）
	/// </summary>
	public void Initialize(u_item item_data)
    {
        this.ItemData = item_data;

        // Null shows only Empty. An item hides Empty and shows Rare and Icon, so the two states
        // never overlap.
        if (this.ItemData == null)
        {
            this.Empty.gameObject.SetActive(true);
            this.Rare.gameObject.SetActive(false);
            this.Icon.gameObject.SetActive(false);
        }
        else
        {
            this.Empty.gameObject.SetActive(false);
            this.Rare.spriteName = MenuCommon.GetItemRarityFrameSprName(this.ItemData);
            this.Rare.gameObject.SetActive(true);
            this.Icon.atlas = AssetLoader.GetItemAtlas();
            this.Icon.spriteName = ItemData.getIconName();
            this.Icon.gameObject.SetActive(true);
        }
    }

    private void selectItem()
	{
        SoundDrv.PlaySe("se1001");
        // The tap sound plays even for an empty slot, but no window opens.
        if (this.ItemData != null)
        {
            MainMenuScript.dispItemDetailWindow(this.ItemData, null, false, false, false);
        }
    }
}
