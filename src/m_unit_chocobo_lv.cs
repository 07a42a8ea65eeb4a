/// <summary>
/// Chocobo level row giving the EXP required for each Lv.
/// </summary>
public class m_unit_chocobo_lv
{
	/// <summary>
	/// Lv
	/// </summary>
	public int Lv { get; set; }

	/// <summary>
	/// 必要経験値
	/// </summary>
	public int Exp { get; set; }
}
