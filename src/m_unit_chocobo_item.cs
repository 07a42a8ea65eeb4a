using System;


/// <summary>
/// Chocobo item row. Type 3 marks an item that cannot be used.
/// </summary>
public class m_unit_chocobo_item
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// チョコボのアイテム名称
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// チョコボのアイテム種別
	/// </summary>
	public int Type { get; set; }

	/// <summary>
	/// チョコボのアイテムレア度
	/// </summary>
	public int Rare { get; set; }

	/// <summary>
	/// チョコボのアイテム説明
	/// </summary>
	public string Info { get; set; }

	/// <summary>
	/// 使用できるかどうか
	/// </summary>
	public bool checkUse()
	{
		// Only Type 3 is unusable; every other type, including unknown ones, counts as usable.
		if (this.Type == 3)
		{
			return false;
		}

		return true;
	}
}
