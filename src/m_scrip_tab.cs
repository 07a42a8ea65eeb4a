using UnityEngine;

/// <summary>
/// A category and tab number together identify a named tab.
/// </summary>
public class m_scrip_tab
{
	/// <summary>
	/// カテゴリ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Category { get; set; }

	/// <summary>
	/// タブ番号
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int TabId { get; set; }

	/// <summary>
	/// タブ名
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Name { get; set; }
}
