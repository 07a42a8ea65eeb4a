using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission record whose Id is a string, unlike the int ids in the other records.
/// </summary>
public class m_quest_mission
{
	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Id { get; set; }
	
	/// <summary>
	/// グループID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Gid{ get;  set; }

	/// <summary>
	/// レベル
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Lv{ get;  set; }

	/// <summary>
	/// デイリーフラグ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public bool IsDaily{ get;  set; }

	/// <summary>
	/// Returns every mission matching both group and level, in table order. No match gives an empty
	/// list, never null.
	/// </summary>
	static public List< m_quest_mission > getMissionList( int gid, int lv )
	{
		List< m_quest_mission > ret = new List<m_quest_mission>();

		foreach( m_quest_mission mission in MasterData.QuestMissionData )
		{
			if( gid == mission.Gid && lv == mission.Lv )
			{
				ret.Add( mission );
			}
		}

		return ret;
	}
}
