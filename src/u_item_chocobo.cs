/*
 * Turns one string-keyed record into typed properties, converting each value with Convert.
 */
using System;
using System.Collections.Generic;

/**
 * チョコボダンジョンで所持しているアイテム.
 */
public class u_item_chocobo
{
	public u_item_chocobo( Dictionary<string, object> data )
	{
		this.Id = Convert.ToString( data["id"] );
		this.Iid = Convert.ToInt32( data["iid"] );
		this.Type = (Define.eItemType)Convert.ToInt32( data["type"] );
		// An absent "num" means one item; a missing "id", "iid" or "type" throws
		// KeyNotFoundException.
		this.Num = data.ContainsKey( "num" ) ? Convert.ToInt32( data["num"] ) : 1;
	}

	public string Id { get; set; }
	public int Iid { get; set; }
	public Define.eItemType Type { get; set; }		// 武器・アビリティ・チョコボアイテム
	public int Num { get; set; }
}
