using UnityEngine;

/// <summary>
/// Gilgamesh settings. The remarks say LerningMax and SkillMax are computed at startup rather than
/// read from the table; the spelling LerningMax is used as it stands.
/// </summary>
public class m_gilgamesh_define
{
	/// <summary>
	/// 習得上限
	/// </summary>
	///  <remarks>
	/// 起動時に算出
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int LerningMax { get; set; }

	/// <summary>
	/// 修得上限
	/// </summary>
	///  <remarks>
	/// 起動時に算出
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int SkillMax { get; set; }

	/// <summary>
	/// 見習いが管理できるスキルランク平均値
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 1.5
	///  </example>
	public float RookieManage { get; set; }

	/// <summary>
	/// 熟練が管理できるスキルランク平均値
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 2.5
	///  </example>
	public float ExpertManage { get; set; }

	/// <summary>
	/// スキルランク算出に必要な熟練度の標準化数値
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 10000
	///  </example>
	public int NormalizeSkill { get; set; }
}
