/// <summary>
/// EXP curve row holding a float cumulative total and a per-level coefficient.
/// </summary>
public class m_unit_character_exp
{
	public int Id { get; set; }


	/// <summary>
	///データー上の累積値
	/// </summary>
	public float TotalCoefficient { get; set; }


	/// <summary>
	///次のレベルにあげるための値
	/// </summary>
	public float CurveCoefficient { get; set; }
}
