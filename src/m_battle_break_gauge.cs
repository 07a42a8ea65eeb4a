using UnityEngine;

/// <summary>
/// Master record of break-gauge tuning. StartRate, the bonuses and SummonInt are ints while
/// BreakTime and DownSpeed are floats, so callers mix integer and fractional arithmetic when they
/// combine them.
/// </summary>
public class m_battle_break_gauge
{
	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id { get; set; }

	/// <summary>
	/// 初期割合
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int StartRate { get; set; }

	/// <summary>
	/// 持続時間
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float BreakTime { get; set; }

	/// <summary>
	/// 低下速度
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float DownSpeed { get; set; }

	/// <summary>
	/// 魔法ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int MagicBonus { get; set; }

	/// <summary>
	/// 回復ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int HealBonus { get; set; }

	/// <summary>
	/// 召喚ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int SummonBonus { get; set; }

	/// <summary>
	/// 召喚倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int SummonInt { get; set; }
}
