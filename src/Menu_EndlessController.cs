/// <summary>
/// エンドレスの開催状態（MainMenuScript.EndlessStatus の値）
/// </summary>
public class Menu_EndlessController
{
	public enum OpenStatus
	{
		CLOSE = 0,		// 未開催
		OPEN = 1,		// 開催中
		FESTA = 2,		// 祝祭
	}
}
