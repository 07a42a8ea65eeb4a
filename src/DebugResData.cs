/// <summary>
/// デバッグ用の設定(リリースでは全部オフ)
/// </summary>
public static class DebugResData
{
	// サウンドテスト:有効なアセットでないBGMもダウンロードする
	public static bool isSoundTest = false;
}
