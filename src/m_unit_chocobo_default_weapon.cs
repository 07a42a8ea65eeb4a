using System.ComponentModel;


/// <summary>
/// Default chocobo weapon for each category.
/// </summary>
public class m_unit_chocobo_default_weapon
{
	/// <summary>
	/// 分類
	/// </summary>
	public int Category { get; set; }

	/// <summary>
	/// 装備武器ID
	/// </summary>
	public int WeaponID { get; set; }
}
