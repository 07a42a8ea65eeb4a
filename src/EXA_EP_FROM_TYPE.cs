/// <summary>
/// ePショップウィンドウを開いた元
/// </summary>
public enum EXA_EP_FROM_TYPE
{
	Shortage = 0,	// eP不足
	Menu = 1,		// 購入ボタン
	Home = 2,		// エクサバトリアトップ
}
