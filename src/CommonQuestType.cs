/// <summary>
/// 特別な意味を持つクエストグループ
/// </summary>
public enum CommonQuestType
{
	// 旧チュートリアル(新チュートリアルのグループに読み替える)
	TUTORIAL = 1,
}
