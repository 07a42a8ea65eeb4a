using UnityEngine;

/// <summary>
/// Chocobo item record exposed as public fields. icon_id and effect_id are strings even though
/// other ids are ints. take_back is a bool while stock, weight and acc_weight are ints.
/// </summary>
public class m_chocobo_item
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
	public int id;

	/// <summary>
	/// 名前
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string name;

	/// <summary>
	/// グループID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int group_id;

	/// <summary>
	/// 分類
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int kind;

	/// <summary>
	/// 種別
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int type;

	/// <summary>
	/// 参照ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int item_id;

	/// <summary>
	/// アイコンID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string icon_id;

	/// <summary>
	/// エフェクトID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string effect_id;

	/// <summary>
	/// おかえし
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public bool take_back;

	/// <summary>
	/// 入荷制限
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int stock;

	/// <summary>
	/// 保持時ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int weight;

	/// <summary>
	/// 累計保持時ボーナス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int acc_weight;
}
