using UnityEngine;

/// <summary>
/// Master record of a battle memento's gauge and bonus tuning. HealRate, HealMul and HealInt share
/// the same summary text but are three separate fields; changing one never changes the others.
/// </summary>
public class m_battle_memento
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
	/// 名前
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Name { get; set; }

	/// <summary>
	/// ゲージ上昇
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float GaugeUp { get; set; }

	/// <summary>
	/// ブレイク回数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float BreakNumUp { get; set; }

	/// <summary>
	/// 低下余裕フレーム
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int GaugeDownWaitFrame { get; set; }

	/// <summary>
	/// 低下速度
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float GaugeDownRate { get; set; }

	/// <summary>
	/// 物理ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int AtkBonus { get; set; }

	/// <summary>
	/// 魔法ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int MgcBonus { get; set; }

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
	/// 回復倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int HealRate { get; set; }

	/// <summary>
	/// 防御ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DefBonus { get; set; }

	/// <summary>
	/// 回復倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int HealMul { get; set; }

	/// <summary>
	/// 回復倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int HealInt { get; set; }
}
