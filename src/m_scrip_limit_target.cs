using UnityEngine;

/// <summary>
/// One row of a trade-limit target, tying an item kind and id to a quantity.
/// </summary>
public class m_scrip_limit_target
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }
	/// <summary>
	/// 交換ID
	/// </summary>
	public int TradeId { get; set; }
	/// <summary>
	/// 種別
	/// </summary>
	public Define.eItemType Kind { get; set; }
	/// <summary>
	/// アイテムID
	/// </summary>
	public int Iid { get; set; }
	/// <summary>
	/// 数量
	/// </summary>
	public int Num { get; set; }
}
