/// <summary>
/// Blue magic row. Param holds a job skill id. When Fly is true the skill also hits flying
/// characters.
/// </summary>
public class m_unit_job_skill_bluemagic
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// m_unit_job_skill.id
	/// </summary>
	public int Param { get; set; }

	/// <summary>
	/// 持続ターン数
	/// </summary>
	public int Turn { get; set; }

	/// <summary>
	/// 「空を飛んでいるキャラに当たるかどうか」(0:地上のキャラにだけ当たる、1:空を飛んでいるキャラにも当たる)
	/// </summary>
	public bool Fly { get; set; }
}
