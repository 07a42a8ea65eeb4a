/*
 * One row of the title picker: shows a title's name, marked and coloured when selected, and passes
 * that title to TitleSelect when chosen.
 */
using UnityEngine;

public class TitleItem : MonoBehaviour
{
	public UILabel Name;
	public GameObject Mark;

	private m_player_title titleData;

	public TitleSelect titleSelect;

	private static string selectColorCode = "[ffb400]";

	/// <summary>
	/// タイトルアイテムの初期設定
	/// </summary>
	/// <param name="title">表示するタイトルのデータ</param>
	/// <param name="selected">選択中のタイトルかどうか</param>
	public void Initialize( m_player_title title, bool selected )
	{
		this.titleData = title;
		// The selected name is prefixed with an NGUI colour code.
		this.Name.text = ( selected == false ) ? titleData.Name : TitleItem.selectColorCode + titleData.Name;
		this.Mark.SetActive( selected );
	}

	private void selectItem()
	{
		titleSelect.selectItem( titleData );
	}
}
