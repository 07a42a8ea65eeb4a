using System;


/// <summary>
/// Buff row. ConvertChocoboId is the character Id that getBeforeGysahl matches against.
/// </summary>
public class m_unit_chocobo_item_buff
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 効果
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// バフ種別
	/// </summary>
	public int Type { get; set; }

	/// <summary>
	/// バフ対象の体力か移動力
	/// </summary>
	public int Param { get; set; }

	/// <summary>
	/// バフ対象の体力か移動力が上限ならID
	/// </summary>
	public int ParamLimit { get; set; }

	/// <summary>
	/// 飼育後のユースケースID
	/// </summary>
	public int ConvertChocoboId { get; set; }
}
