using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-weapon, per-level stat bonuses, with a lookup and a text formatter.
/// </summary>
public class m_mystic_status_up 
{
	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 10001～
	///  </example>
	public int Id { get; set; }

	/// <summary>
	/// 武器ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 10001～
	///  </example>
	public int WeaponID { get; set; }

	/// <summary>
	/// 破衷増進Lv
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 1～
	///  </example>
	public int AdditionalLv { get; set; }

	/// <summary>
	/// HP
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Hp { get; set; }

	/// <summary>
	/// 力
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Str { get; set; }

	/// <summary>
	/// 知性
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Int { get; set; }

	/// <summary>
	/// 素早さ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Agi { get; set; }

	/// <summary>
	/// 幸運
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Luk { get; set; }

	/// <summary>
	/// 物理防御
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Def { get; set; }

	/// <summary>
	/// 魔法防御
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Mdef { get; set; }

    /// <summary>
    /// statusUpデータを取得する。
    /// </summary>
    /// <param name="iid"></param>
    /// <param name="additional_data"></param>
    /// <returns></returns>
	static public m_mystic_status_up getStatusUpData( int iid, m_mystic_additional additional_data )
	{
		m_mystic_status_up ret = null;

		// Only the StatusUp type has rows here; any other type returns null without scanning. A
		// null additional_data throws NullReferenceException.
		if( additional_data.Type == m_mystic_additional.AdditionalType.StatusUp )
		{
			foreach( KeyValuePair < int, m_mystic_status_up > pair in MasterData.MysticStatusUpData )
			{
				// The first row matching both weapon id and level wins, in dictionary enumeration
				// order. If nothing matches, the result is null.
				if( pair.Value.WeaponID == iid &&
				    pair.Value.AdditionalLv == additional_data.Lv )
				{
					ret = pair.Value;
                    
                    break;
				} // if
			} // foreach
		} // if

		return ret;
	}

	/// <summary>
	/// ステータスアップテキスト取得
	/// </summary>
	/// <returns></returns>
	public string getStatusUpString()
	{
		string tmp_ret = string.Empty;

		// The "+##;-##" format gives a sign, so 5 prints as "+5" and -3 as "-3". Zero stats are
		// skipped, and each entry ends with two spaces, so the string keeps trailing spaces and is
		// empty when all stats are 0.
		if( Hp != 0 ) tmp_ret += string.Format( "HP{0:+##;-##}  ",Hp );
		if( Str != 0 ) tmp_ret += string.Format( "力{0:+##;-##}  ",Str );
		if( Int != 0 ) tmp_ret += string.Format( "知性{0:+##;-##}  ",Int );
		if( Agi != 0 ) tmp_ret += string.Format( "素早さ{0:+##;-##}  ",Agi );
		if( Luk != 0 ) tmp_ret += string.Format( "幸運{0:+##;-##}  ",Luk );
		if( Def != 0 ) tmp_ret += string.Format( "物理防御{0:+##;-##}  ",Def );
		if( Mdef != 0 ) tmp_ret += string.Format( "魔法防御{0:+##;-##}  ",Mdef );

		return tmp_ret;
	}

}
