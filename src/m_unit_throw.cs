/// <summary>
/// Plain record of an id, a name and three integer rate values, all set through public properties.
/// </summary>
public class m_unit_throw
{
	public int Id { get; set; }

	public string Name { get; set; }

	public int InvocRate { get; set; }

	public int DamageRate { get; set; }

	public int StatusRate { get; set; }

	public m_unit_throw()
	{
	}
}
