/// <summary>
/// テキストテーブル(MenuCommon.ActivityTextDataDict)の名前付きID
/// </summary>
public static class TextID
{
	public enum TERM_ID
	{
		ALCHEMY = 29,		// 錬金の素材
		POWER_UP = 58,		// 強化の素材
	}
}
