using UnityEngine;

/// <summary>
/// point and time are arrays of unfixed length. c_WorkMax, 4, is a separate constant that this
/// class does not apply to them.
/// </summary>
public class m_premium_gauge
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
	/// pt
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int[] point { get; set; }

	/// <summary>
	/// 増える時間
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int[] time { get; set; }
	public const int c_WorkMax = 4;
}
