using UnityEngine;

/// <summary>
/// Maps a level to its cumulative experience total.
/// </summary>
public class m_gilgamesh_exp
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
}
