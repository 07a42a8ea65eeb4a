using UnityEngine;

/// <summary>
/// Rarity record holding a Low and High range.
/// </summary>
public class m_mystic_rare
{
	/// <summary>
	/// ãƒ¬ã‚¢åº¦
	/// </summary>
	/// <value>1</value>
	///  <remarks>
	/// 1ï¼
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Rare { get; set; }

	/// <summary>
	/// ä¸‹é™å€¤
	/// </summary>
	/// <value>2</value>
	public int Low { get; set; }

	/// <summary>
	/// ä¸Šé™å€¤
	/// </summary>
	/// <value>5</value>
	public int High { get; set; }

}
