/// <summary>
/// 名前付きのテキストID
/// </summary>
public class TextID
{
	// 説明文(MenuCommon.ActivityTextDataDict)
	public enum TERM_ID
	{
		POWER_UP = 58,	// 強化素材表示
		ALCHEMY = 29,	// 錬金素材表示
	}
}
