/*
 * Serializable set of integer account defaults and limits: starting currencies, rank and stamina,
 * search, stamina and harvest intervals, inventory caps, fusion cost and material, and trade
 * limits. It has no behavior, and the empty constructor leaves every property at 0 until assigned.
 */
using System;

[Serializable]
public class m_user_default
{
	public int Exp { get; set; }

	public int Rank { get; set; }

	public int Gem { get; set; }

	public int FriendPoint { get; set; }

	public int Gil { get; set; }

	public int Stamina { get; set; }

	public int RankMax { get; set; }

	public int SearchInterval { get; set; }

	public int StaminaInterval { get; set; }

	public int CharacterInventoryCap { get; set; }

	public int ItemInventoryCap { get; set; }

	public int MogSecretNeedMogPoint { get; set; }

	public int MogSecretNeedGoldTicket { get; set; }

	public int MogSecretNeedSilverTicket { get; set; }

	public int SearchGil { get; set; }

	public int HarvestInterval { get; set; }

	public int SkillFusionCost { get; set; }

	public int SkillFusionMaterialID { get; set; }

	public int SearchGilChain { get; set; }

	public int MemoriaItemScripTradeLimit { get; set; }

	public int OtherScripTradeLimit { get; set; }

	public m_user_default()
	{
	}
}
