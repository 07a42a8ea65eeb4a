/// <summary>
/// メニューのアイコンのアトラスの種類(アイコン名を引く種類 Define.eItemType と同じ番号)
/// </summary>
public class AtlasManager
{
	public enum MenuBgAtlasType
	{
		CharaAtlas = (int)Define.eItemType.plate,
		ItemAtlas = (int)Define.eItemType.stock,
	}
}
