/*
 * Pairs an Id with recipe IDs; the constructor starts the list empty.
 */
using System.Collections.Generic;


public class m_unit_recipe
{
	public m_unit_recipe()
	{
		this.RecipeID = new List<int>();
	}

	public int Id { get; set; }
	public List<int> RecipeID { get; set; }
}
