/// <summary>
/// Instrument row. The stat fields are multipliers in hundredths, so 150 means 1.5 times.
/// </summary>
public class m_unit_instrument
{
	/// <summary>
	/// 楽器ID
	/// </summary>
	public int Id { get; set; }


	/// <summary>
	///楽器ID
	/// </summary>
	public int Wid { get; set; }


	/// <summary>
	///楽器Lv
	/// </summary>
	public int Lv { get; set; }


	/// <summary>
	///倍率:力(100分率)
	/// </summary>
	public int Str { get; set; }


	/// <summary>
	///倍率:魔力(100分率)
	/// </summary>
	public int Intr { get; set; }


	/// <summary>
	///倍率:器用(100分率)
	/// </summary>
	public int Agi { get; set; }


	/// <summary>
	///倍率:運(100分率)
	/// </summary>
	public int Luk { get; set; }

	/// <summary>
	///倍率:防御(100分率)
	/// </summary>
	public int Def { get; set; }

	/// <summary>
	///倍率:魔導(100分率)
	/// </summary>
	public int Mdef { get; set; }

	/// <summary>
	///倍率:精神(100分率)
	/// </summary>
	public int Rec { get; set; }
	
	/// <summary>
	/// Element is never assigned here and stays null until a loader sets it.
	/// </summary>
	public int[] Element { get; set; }
}
