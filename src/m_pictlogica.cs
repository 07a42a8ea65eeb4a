using UnityEngine;

/// <summary>
/// Puzzle stage record. Score is held as a single string, and nothing here splits it.
/// </summary>
public class m_pictlogica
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
	/// 表示ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DispId { get; set; }

	/// <summary>
	/// タイトル
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Title { get; set; }

	/// <summary>
	/// サイズ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Size { get; set; }

	/// <summary>
	/// スコア
	/// </summary>
	///  <remarks>
	/// ハイフンは仕様しない
    ///  </remarks>
	///  <example>
	/// 30-50-70
	///  </example>
	public string Score { get; set; }

	/// <summary>
	/// アイテム分類
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 0=Item、3＝Materia
	///  </example>
	public int ItemType { get; set; }

	/// <summary>
	/// アイテムID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ItemId { get; set; }

	/// <summary>
	/// アイテム数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ItemNum { get; set; }

	/// <summary>
	/// 報酬X位置
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PosX { get; set; }

	/// <summary>
	/// 報酬Y位置
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PosY { get; set; }

	/// <summary>
	/// 完全クリアアイテム数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PerfectItemNum { get; set; }

	/// <summary>
	/// element種類
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ElementId { get; set; }

	/// <summary>
	/// element numner
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ElementNum { get; set; }

	/// <summary>
	/// 完全クリアelement数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PerfectElementNum { get; set; }

	/// <summary>
	/// GIL数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int GilNum { get; set; }

	/// <summary>
	/// 完全クリアGIL数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int PerfectGilNum { get; set; }
}
