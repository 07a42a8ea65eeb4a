/// <summary>
/// Plain series record with no loader of its own; every field defaults to zero.
/// </summary>
public class m_series
{
	/// <summary>
	/// mst_series ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// mst_series.name
	/// </summary>
	public int Group { get; set; }

	/// <summary>
	/// mst_series.sort_order
	/// </summary>
	public int No { get; set; }
}
