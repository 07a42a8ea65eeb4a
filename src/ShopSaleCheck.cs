/// <summary>
/// ショップのお知らせ(限定ジェムの販売、スクリップ交換の通知)の状態
/// </summary>
public static class ShopSaleCheck
{
	/// <summary>限定販売中のジェム商品のID(無ければ-1)</summary>
	public static int limitedID = -1;

	/// <summary>スクリップ交換に新しい通知がある</summary>
	public static bool findScripTradeNotification = false;

	/// <summary>ショップを開いたらお知らせを消す</summary>
	public static void IconOff()
	{
		findScripTradeNotification = false;
	}
}
