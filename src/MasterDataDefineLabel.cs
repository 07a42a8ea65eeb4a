/// <summary>
/// マスターデータの値の名前
/// </summary>
public static class MasterDataDefineLabel
{
	// m_unit_character.Kind(0〜5 はアタッカー・白魔導師・黒魔導師・ユニバーサル・クラフター・プレミアム進化)
	public enum UnitKind
	{
		MEMORIA_CHRONO_RECORD = 6,
		MEMORIA_CHRONO_WALL = 7,
		MEMORIA_OTHER = 8,
	}
}
