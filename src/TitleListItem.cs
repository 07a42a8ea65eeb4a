/*
 * Fills one title list row and dims it through HalfColorSetting when the title has not been
 * earned.
 */
using UnityEngine;

public class TitleListItem : MonoBehaviour
{
	public UILabel Name;
	public UILabel Info;
	public UILabel Reward;

	public GameObject Medal;

	public HalfColorSetting colorSetting;

	/// <summary>
	/// 称号一覧のアイテムの初期化
	/// </summary>
	/// <param name="title">タイトルのデータ</param>
	/// <param name="is_got">そのタイトルを獲得しているかどうか</param>
	public void Initialize( m_player_title title, bool is_got )
	{
		this.Name.text = title.Name;
		this.Info.text = title.Info;
		this.Reward.text = title.getRewardName();
		this.Medal.SetActive( is_got );

		// Passed inverted: unearned titles get halved colours, and earned ones are restored to
		// their original colours.
		this.colorSetting.setColor( !is_got );
	}
}
