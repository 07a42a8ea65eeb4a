/// <summary>
/// マップに置かれるアイテム（宝箱・落ちているアイテム）の情報
/// </summary>
public class MapItem
{
	public int id;				//!< ID
	public string name;			//!< 名前
	public int kind;			//!< 分類（アイテム種別）
	public int type;			//!< 種別
	public int item_id;			//!< 参照ID
	public string icon_id;		//!< アイコンID
	public string effect_id;	//!< エフェクトID
	public bool take_back;		//!< 持ち帰り可能
	public int stock;			//!< 入荷制限

	public MapItem()
	{
		name = string.Empty;
		icon_id = string.Empty;
		effect_id = string.Empty;
	}

	public MapItem(m_chocobo_item data)
	{
		id = data.id;
		name = data.name;
		kind = data.kind;
		type = data.type;
		item_id = data.item_id;
		// Null master values become empty, so the getters return an empty string.
		icon_id = data.icon_id ?? string.Empty;
		effect_id = data.effect_id ?? string.Empty;
		take_back = data.take_back;
		stock = data.stock;
	}

	/// <summary>
	/// マップ上の表示名（"chocoboobj_basic_" + 名前 + ".prefab"）、無いときは空
	/// </summary>
	public string GetIconName()
	{
		return ToAssetName(icon_id);
	}

	/// <summary>
	/// エフェクト名（"chocoboeff_" + 名前 + ".prefab"）、無いときは空
	/// </summary>
	public string GetEffectName()
	{
		return ToAssetName(effect_id);
	}

	/// <summary>
	/// 数字だけのIDはアセット名の3桁表記にする（5 → "005"）
	/// </summary>
	private static string ToAssetName(string value)
	{
		if (string.IsNullOrEmpty(value)) return string.Empty;
		int num;
		// Numbers pad to at least three digits: "5" gives "005", "1234" stays "1234"; other text
		// is returned unchanged.
		if (int.TryParse(value, out num)) return num.ToString("000");
		return value;
	}
}
