using UnityEngine;

/// <summary>
/// Per-level cumulative experience and stamina increase.
/// </summary>
public class m_player_lv
{
	/// <summary>
	/// レベル
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Lv { get; set; }

	/// <summary>
	/// 累計経験値
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Exp { get; set; }

	/// <summary>
	/// スタミナ上昇
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int UpStamina { get; set; }
}
