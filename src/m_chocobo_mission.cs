using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission record whose getIndex gives its position in the shared mission table.
/// </summary>
public class m_chocobo_mission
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
	public int Id { get; set; }

	/// <summary>
	/// みんなのミッション名称
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Title { get; set; }

	/// <summary>
	/// 報酬
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public MenuCommon.ItemData Reward { get; set; }

	/// <summary>
	/// mission番号返却
	/// </summary>
	///  <returns></returns>
	public int getIndex()
    {
        // Counts entries before the one whose key equals Id, in the dictionary's enumeration
        // order. If Id is absent, the result equals the table's count, not -1.
        int ret = 0;
        foreach (KeyValuePair<int, m_chocobo_mission> pair in MasterData.ChocoboMissionData)
        {
            if (pair.Key == Id) break;
            ret++;
        }
        return ret;
    }
}
