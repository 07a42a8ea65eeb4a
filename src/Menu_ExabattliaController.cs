/// <summary>
/// エクサバトリアの開催状態（MainMenuScript.ExabattliaStatus の値）
/// </summary>
public class Menu_ExabattliaController
{
	public enum OpenStatus
	{
		CLOSE = 0,		// 未開催
		OPEN = 1,		// 開催中
		FESTA = 2,		// 祝祭
		GENOCIDE = 3,	// モンスター達の勝利
	}
}
