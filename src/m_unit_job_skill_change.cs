using System.Collections.Generic;


public class m_unit_job_skill_change
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 武技ID
	/// </summary>
	public int BaseSkillId { get; set; }

	/// <summary>
	/// 変更先のアビリティID
	/// </summary>
	public int ChangeAbiId { get; set; }

	/// <summary>
	/// 変更後の武技ID
	/// </summary>
	public int ChangeSkillId { get; set; }


	/// <summary>
	/// 戦技変換情報を返す
	/// </summary>
	/// <param name="skill_id"></param>
	/// <returns></returns>
	public static List<m_unit_job_skill_change> getJobSkillChange(int skill_id)
	{
		// Scans every change row and returns all those whose BaseSkillId matches, in dictionary
		// order. An unknown skill returns an empty list, never null, so callers can iterate the
		// result directly.
		List<m_unit_job_skill_change> skill_changes = new List<m_unit_job_skill_change>();
		foreach (System.Collections.Generic.KeyValuePair<int, m_unit_job_skill_change> pair in MasterData.UnitJobSkillChangeData)
		{
			m_unit_job_skill_change sc_data = pair.Value;
			if (sc_data.BaseSkillId == skill_id)
			{
				skill_changes.Add(sc_data);
			}
		}

		return skill_changes;
	}
}
