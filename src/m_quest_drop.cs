using UnityEngine;

/// <summary>
/// Drop entry holding an item category, an id and a flag.
/// </summary>
public class m_quest_drop
{
	/// <summary>
	/// ドロップアイテム分類
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DropItemType { get; set; }

	/// <summary>
	/// ドロップアイイテムID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DropItemId { get; set; }

	/// <summary>
	/// ドロップ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public bool IsDropDrop { get; set; }
}
