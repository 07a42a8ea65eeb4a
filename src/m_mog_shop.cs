using UnityEngine;

/// <summary>
/// Shop item record. Kind uses Define.eItemType and Iid is the id of the item in that category.
/// </summary>
public class m_mog_shop
{
	/// <summary>
	/// 商品ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id{ get; set; }

	/// <summary>
	/// 商品種別
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public Define.eItemType Kind{ get; set; }

	/// <summary>
	/// 対象ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Iid{ get; set; }

	/// <summary>
	/// 必要ポイント
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Point{ get; set; }

	/// <summary>
	/// 初期装備
	/// </summary>
	///  <remarks>
	/// デフォルト武器フラグ
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DefWeapon{ get; set; }

	/// <summary>
	/// 限定
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public bool Limited{ get; set; }
}
