/*
 * Holds one gil period for a gid, built from a dictionary with "gid", "start" and "end" keys.
 */
using System;
using System.Collections.Generic;

/**
 * ユーザークエストギル期間管理クラス.
 */
public class u_quest_gil
{
	//-------------------------------------------------------------------------
	// Public Function.
	//-------------------------------------------------------------------------
	// Constructor.
	public u_quest_gil(){}
	public u_quest_gil( Dictionary<string, object> data )
	{
		this.Gid	= Convert.ToInt32( data[ "gid"] );
		// DateTime.Parse reads the string form of each value with the current culture and throws
		// on text it cannot parse. A missing key throws KeyNotFoundException.
		this.Start = DateTime.Parse( Convert.ToString( data[ "start"] ) );
		this.End = DateTime.Parse( Convert.ToString( data[ "end"] ) );
	}

	//-------------------------------------------------------------------------
	public int Gid { get; set; }
	public DateTime Start { get; set; }
	public DateTime End { get; set; }
}
