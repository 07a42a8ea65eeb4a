/*
 * Holds one scrip trade entry, filled either through its setters after the empty constructor or
 * from a string-keyed dictionary whose values are converted to numbers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;


public class m_scrip_trade
{
	public int Id { get; set; }
	public int Category { get; set; }
	public Define.eItemType ResKind { get; set; }
	public int ResId { get; set; }
	public int MatId { get; set; }
	public int MatAmount { get; set; }
	public DateTime? LimitedEnd { get; set; }
	public int TradeLimit { get; set; }
	public int PossLimit { get; set; }
	public int UserTradedNum { get; set; }
	public bool IsNew { get; set; }

	public m_scrip_trade () {}

	//-------------------------------
	// DictionaryData読込用
	//-------------------------------
	public m_scrip_trade (System.Collections.Generic.Dictionary<string, object> data)
	{
		Id              = System.Convert.ToInt32(data["id"]);
		Category        = System.Convert.ToInt32(data["category_no"]);
		// The integer is cast to the enum without a range check, so an unlisted number is kept as
		// is.
		ResKind         = (Define.eItemType)System.Convert.ToInt32(data["res_kind"]);
		ResId           = System.Convert.ToInt32(data["res_id"]);
		MatId           = System.Convert.ToInt32(data["mat_id"]);
		MatAmount       = System.Convert.ToInt32(data["mat_amount"]);
		// limited_end is optional: a missing key or text that DateTime.TryParse rejects leaves
		// LimitedEnd null, while every other key must be present or the indexer throws.
		if (data.ContainsKey("limited_end")) {
			DateTime limitedEnd;
			if (DateTime.TryParse(System.Convert.ToString(data["limited_end"]), out limitedEnd)) {
				LimitedEnd = limitedEnd;
			} else {
				LimitedEnd = null;
			}
		} else {
			LimitedEnd = null;
		}
		TradeLimit      = System.Convert.ToInt32(data["trade_limit_num"]);
		PossLimit       = System.Convert.ToInt32(data["poss_limit_num"]);
		UserTradedNum   = System.Convert.ToInt32(data["user_traded_num"]);
		// Only exactly 1 sets IsNew; 0, 2 or -1 all give false.
		IsNew           = (System.Convert.ToInt32(data["is_new"]) == 1);
	}
}
