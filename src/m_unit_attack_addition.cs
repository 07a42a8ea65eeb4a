using System;


/// <summary>
/// Attack addition row. Rate and Turn are the trigger chance and duration; the meaning of Param0 to
/// Param2 depends on Type.
/// </summary>
public class m_unit_attack_addition
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 攻撃追加種別
	/// </summary>
	public int Type { get; set; }

	/// <summary>
	/// 発動率
	/// </summary>
	public int Rate { get; set; }

	/// <summary>
	/// 持続ターン数
	/// </summary>
	public int Turn { get; set; }

	/// <summary>
	/// パラメータ0
	/// </summary>
	public int Param0 { get; set; }

	/// <summary>
	/// パラメータ1
	/// </summary>
	public int Param1 { get; set; }

	/// <summary>
	/// パラメータ2
	/// </summary>
	public int Param2 { get; set; }

	/// <summary>
	/// 同一囚われ病の重複回数
	/// </summary>
	public int PartyMax { get; set; }
}
