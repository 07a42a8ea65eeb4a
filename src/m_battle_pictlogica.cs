using UnityEngine;

/// <summary>
/// Master record of puzzle tuning for one battle. ScoreMin and ScoreMax bound a score range, but
/// nothing here checks that ScoreMin is not above ScoreMax. IgnoreBatu is 0 or 1, as its own
/// remarks describe.
/// </summary>
public class m_battle_pictlogica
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
	/// ぬり回数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int NuriNum { get; set; }

	/// <summary>
	/// 最小スコア
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ScoreMin { get; set; }

	/// <summary>
	/// 最大スコア
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ScoreMax { get; set; }

	/// <summary>
	/// ランダム行数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int RandomLine { get; set; }

	/// <summary>
	/// 角行数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int CornerLine { get; set; }

	/// <summary>
	/// ばつ行数確率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int BatuLineRate { get; set; }

	/// <summary>
	/// フィバー確率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int FeverRate { get; set; }

	/// <summary>
	/// スタリーレート
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Stary { get; set; }

	/// <summary>
	/// ピクトロジカ：ごみを無視
	/// </summary>
	///  <remarks>
	/// 0＝「×」がたまに出現
	/// 1＝「×」がゲームを通して同じ位置に配置
	/// </remarks>
	///  <example>
	/// 
	///  </example>
	public int IgnoreBatu { get; set; }
}
