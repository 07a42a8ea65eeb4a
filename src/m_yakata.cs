/*
 * Mission record with advent and achieve conditions, a script and music id, memoria slots, up to
 * six rewards, and a status and new flag. The constructor prepares fixed-size containers, so slot
 * and reward indices can be used at once without adding entries.
 */
using System.Collections.Generic;

public class m_yakata
{
	public enum YakataMissionType
	{
		Null,
		QuestClear,
		NQuestClear,
		SPQuestClear,
		YQuestClear,
		PlayerRank,
		AlchemyLv,
		AlchemyEx,
		FusionLv,
		FusionEx,
		FusionSkill,
		FusionOver,
		FusionPremium,
		PictlogicaClear,
		PictlogicaPClear,
		LoginNum,
		PremiumMemoriaNum,
		Review,
		ThanksSqmk,
		Max
	}

	public enum Status
	{
		None,
		Clear,
		GotReward
	}

	/// <summary>
	/// Equals the length of the three reward arrays, which the constructor sizes with the literal 6
	/// rather than this constant, so the two must be kept in step by hand.
	/// </summary>
	public const int RewardMax = 6;

	public int Id { get; set; }

	public int SortId { get; set; }

	public string Title { get; set; }

	public string Info { get; set; }

	public int InfoPicId { get; set; }

	public int Difficulty { get; set; }

	public int PicDifficulty { get; set; }

	public int MissionAdventType { get; set; }

	public int MissionAdventParam1 { get; set; }

	public int MissionAdventParam2 { get; set; }

	public int MissionAchieveType { get; set; }

	public int MissionAchieveParam1 { get; set; }

	public int MissionAchieveParam2 { get; set; }

	public string Script { get; set; }

	public int Bgm { get; set; }

	public List<m_yakata_memoria> Memoria { get; set; }

	public string RewardName { get; set; }

	public int RewardGil { get; set; }

	public int RewardGem { get; set; }

	public int[] RewardType { get; set; }

	public int[] RewardId { get; set; }

	public int[] RewardElement { get; set; }

	public Status Stat { get; set; }

	public bool IsNew { get; set; }

	public m_yakata()
	{
		Memoria = new List<m_yakata_memoria>();
		// Five null placeholders give Memoria a Count of 5 from the start, so slots 0 to 4 can be
		// read or replaced by index; each entry stays null until filled.
		for (int i = 0; i < 5; i++)
		{
			Memoria.Add((m_yakata_memoria)null);
		}
		RewardType = new int[6];
		RewardId = new int[6];
		RewardElement = new int[6];
	}
}
