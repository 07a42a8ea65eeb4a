/// <summary>
/// Aura row linking an ability ID and skill level to a position parameter.
/// </summary>
public class m_unit_aura
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// アビリティID
	/// </summary>
	public int Aid { get; set; }

	/// <summary>
	/// スキルLv
	/// </summary>
	public int Lv { get; set; }

	/// <summary>
	/// ユニットとブースターの位置関係判定
	/// </summary>
	public int Param { get; set; }
}
