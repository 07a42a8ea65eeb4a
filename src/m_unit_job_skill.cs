/// <summary>
/// Job skill row. SkillKind selects the description text; the meaning of Param0 to Param6 depends
/// on the kind.
/// </summary>
public class m_unit_job_skill
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// スキル種別
	/// スキル説明文の切り替えに利用
	/// </summary>
	public int SkillKind { get; set; }

	/// <summary>
	/// スキルレベル
	/// </summary>
	public int SkillLv { get; set; }

	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }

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
	/// パラメータ3
	/// </summary>
	public int Param3 { get; set; }

	/// <summary>
	/// パラメータ4
	/// </summary>
	public int Param4 { get; set; }

	/// <summary>
	/// パラメータ5
	/// </summary>
	public int Param5 { get; set; }

	/// <summary>
	/// パラメータ6
	/// </summary>
	public int Param6 { get; set; }

	/// <summary>
	/// 説明文
	/// </summary>
	public string Info { get; set; }
}
