using UnityEngine;

/// <summary>
/// Master record holding a monster slot's X and Y screen position as whole numbers.
/// </summary>
public class m_battle_monster_position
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
	/// X座標
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PosX { get; set; }

	/// <summary>
	/// Y座標
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PosY { get; set; }
}
