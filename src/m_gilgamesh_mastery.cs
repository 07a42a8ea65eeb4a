using UnityEngine;

/// <summary>
/// Allotment limit and bonus for each weapon rarity, with Rare from 1 to 5.
/// </summary>
public class m_gilgamesh_mastery
{
	/// <summary>
	/// 武器レア度
	/// </summary>
	///  <remarks>
	/// 1～5
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Rare { get; set; }

	/// <summary>
	/// 配分制限
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Point { get; set; }

	/// <summary>
	/// 配分ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PointBonus { get; set; }
}
