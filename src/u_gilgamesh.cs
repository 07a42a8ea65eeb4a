/*
 * Holds one gilgamesh record made of an id and four integers, built either from a data dictionary
 * where every key must be present or as a field-by-field copy of another record.
 */
using System.Collections.Generic;

public class u_gilgamesh {
	public u_gilgamesh() {}

	public u_gilgamesh(
		Dictionary<string, object> data
	) {
		Id = System.Convert.ToString( data[ "id" ] );
		Weapon = System.Convert.ToInt32( data[ "weapon" ] );
		Lerning = System.Convert.ToInt32( data[ "lerning" ] );
		Skill = System.Convert.ToInt32( data[ "skill" ] );
		Exp = System.Convert.ToInt32( data[ "exp" ] );
	}

	public u_gilgamesh( u_gilgamesh gil ) {
		Id = gil.Id;
		Weapon = gil.Weapon;
		Lerning = gil.Lerning;
		Skill = gil.Skill;
		Exp = gil.Exp;
	}

	public string Id { get; set; }
	
	public int Weapon { get; set; }

	public int Lerning { get; set; }

	public int Skill { get; set; }

	public int Exp { get; set; }
}
