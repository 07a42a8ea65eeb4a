/*
 * Holds an Id and a list of integers; the constructor creates the list empty, not null.
 */
using System.Collections.Generic;

public class m_unit_support_memoria_exp
{
	public int Id { get; set; }

	public List<int> LvList { get; set; }

	public m_unit_support_memoria_exp()
	{
		LvList = new List<int>();
	}
}
