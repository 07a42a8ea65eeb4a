/*
 * Fills one member row from a unit: job icon, name, level, and the experience left to the next
 * level in the dungeon.
 */
using UnityEngine;

/// <summary>
/// チョコボダンジョンのメンバー一覧の1行（アイコン、名前、レベル、次のレベルまでの経験値）
/// </summary>
public class ChocoboMember : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel lvLabel;
	public UILabel restExpLabel;

	public void Initialize(u_character memoria)
	{
		iconSprite.atlas = AssetLoader.GetCharaAtlas();
		// The gid is padded to three digits, e.g. 7 gives "Menu_Job_007_0".
		iconSprite.spriteName = string.Format("Menu_Job_{0:D3}_0", memoria.getGid());
		nameLabel.text = memoria.getName();
		lvLabel.text = "LV " + memoria.Lv;
		restExpLabel.text = MenuCommon.RestChocoboExp(memoria).ToString();
	}
}
