/*
 * Holds the drop-sell selection state for the clear screen in static fields that other code reads
 * and writes. While sell mode is on, it redraws the price label every frame. SetSellMode zeroes
 * the price and alert counts whenever selling starts or stops.
 */
using UnityEngine;

//=============================================================================
// クリア画面のドロップ売却の状態
//=============================================================================
public class QuestClearUserDataWindow : MonoBehaviour
{
	// 売却選択中か
	public static bool			questDropSellMode;
	// 選択中のアイテムの売却額
	public static int			questDropSellPrice;
	// 確認が必要なアイテム（レアなど）の選択数
	public static int			questDropSellAlert;

	public UILabel				textSellPrice;

	// 売却選択の開始と終了
	public void SetSellMode( bool isSell )
	{
		questDropSellMode = isSell;
		questDropSellPrice = 0;
		questDropSellAlert = 0;
		UpdatePrice();
	}

	void Update()
	{
		if( questDropSellMode ) UpdatePrice();
	}

	private void UpdatePrice()
	{
		if( textSellPrice == null ) return;
		textSellPrice.text = questDropSellPrice.ToString();
	}
}
