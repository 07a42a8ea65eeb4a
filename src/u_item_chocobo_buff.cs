/*
 * Holds one owned chocobo buff item built from a dictionary with "iid" and "num" keys. It turns
 * the count into a total bonus using the master data for that item.
 */
using System;
using System.Collections.Generic;

/**
 * ユーザー所持チョコボのれんけいアイテム.
 */
public class u_item_chocobo_buff
{
	//-------------------------------------------------------------------------
	// Public Function.
	//-------------------------------------------------------------------------
	// Constructor.
	public u_item_chocobo_buff( Dictionary<string, object> data )
	{
		this.Iid	= Convert.ToInt32( data[ "iid"] );
		this.Num = Convert.ToInt32( data[ "num"] );
	}

	//-------------------------------------------------------------------------
	public int Iid { get; set; }
	public int Num { get; set; }

	//-------------------------------------------------------------------------
	public int getParam()
	{
		int param = 0;
		if( MasterData.ChocoboBuffItemData.ContainsKey( this.Iid) )
		{
			// The per-item Param is multiplied by Num and capped at ParamLimit: Param 5, Num 3 and
			// ParamLimit 12 give min(15, 12) = 12. An Iid with no master entry leaves 0.
			param = Math.Min( MasterData.ChocoboBuffItemData[this.Iid].Param * this.Num, MasterData.ChocoboBuffItemData[this.Iid].ParamLimit );
		}
		
		return param;
	}
}
