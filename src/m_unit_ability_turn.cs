/// <summary>
/// Ability turn row. AbiId refers to the ability's master id.
/// </summary>
public class m_unit_ability_turn
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// マスタデータ内のアビリティID(mst_abilityのid)
	/// </summary>
	public int AbiId { get; set; }

	/// <summary>
	/// 必要ターン数
	/// </summary>
	public int Num { get; set; }

	/// <summary>
	/// アビリティに渡すパラメータ
	/// </summary>
	public int Param { get; set; }
}
