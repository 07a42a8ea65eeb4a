/// <summary>
/// 素材交換(スクリップショップ)の分類
/// </summary>
public class Def
{
	// 交換の大分類(Menu_ScripShop の category)
	public enum MATERIAL_SELECT_CATEGORY
	{
		MATERIAL = 0,
		COSTUME = 1,
	}

	// 交換のタブ(Menu_ScripShop の tab_id)
	public enum MATERIAL_SELECT_SUB_CATEGORY
	{
		COSTUME_MEMORIA = 0,
		COSTUME_SUPPORT = 1,
	}
}
