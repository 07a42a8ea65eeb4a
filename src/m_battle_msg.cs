using UnityEngine;

/// <summary>
/// Master record of one battle message. ProcStop and InputWait are int flags, and DispFrame and
/// StartWait count frames rather than seconds.
/// </summary>
public class m_battle_msg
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
	/// テキスト
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Text { get; set; }

	/// <summary>
	/// プロック停止
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ProcStop { get; set; }

	/// <summary>
	/// 入力待ち
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int InputWait { get; set; }

	/// <summary>
	/// 表示フレーム
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DispFrame { get; set; }

	/// <summary>
	/// 開始待ち
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int StartWait { get; set; }
}
