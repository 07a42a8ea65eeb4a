/*
 * Holds the chocobo dungeon's party, item and buff state in static fields and turns it into
 * battle-ready player data. updateChocoboUserData rebuilds the five party slots, their equipped
 * item ids, the owned items and the buff items from a server payload, then derives the gysahl
 * bonus multipliers. chocoboPartyInit loads the master break-gauge and memento tables and
 * registers the filled slots as players. chocoboStatusUpdate then computes each member's stats,
 * weapon, abilities and skills into GameResData. SaveBattleData goes the other way: it flattens
 * live battle state into a post dictionary whose per-member key suffixes match the fields read
 * back from memoria_progress. Changes are announced through three static events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Every member is static, so the party, items and buffs are shared by all callers and stay in
/// place between calls until updateChocoboUserData replaces them.
/// </summary>
public class ChocoboCommon {

	/// <summary>
	/// chocoboStatusUpdate の更新種別（0 はクエスト開始時の作り直し）
	/// </summary>
	public enum ChocoboSelectType {
		eStart = 0,		// クエスト開始：アビリティも作り直す
		/// <summary>
		/// chocoboStatusUpdate takes a plain int, so any value other than 0 follows the eParty
		/// path, not only this one.
		/// </summary>
		eParty,			// パーティの能力値だけ更新
	}

	/// <summary>
	/// Five slots indexed by party position, where a null slot is empty. LeaderIndex, the slot and
	/// memoria_index values from the server, and every 0–4 loop in this class index into it, so an
	/// array set through PartyData needs at least five entries.
	/// </summary>
	private static u_chocobo_party_member[] partyData = new u_chocobo_party_member[ 5 ];
	public static u_chocobo_party_member[] PartyData
	{
		set{ partyData = value; }
		get{ return partyData; }
	}

	/// <summary>
	/// Owned items keyed by their string Id. chocoboStatusUpdate looks up the ids stored in a
	/// member's Item slots here, so each non-empty slot id must be a key or the lookup throws.
	/// </summary>
	private static Dictionary<string, u_item_chocobo> itemData = new Dictionary<string, u_item_chocobo>();
	public static Dictionary<string, u_item_chocobo> ItemData
	{
		set{ itemData = value; }
		get{ return itemData; }
	}

	/// <summary>
	/// Party slot of the leader, copied into QuestResData.leaderId by chocoboPartyInit and
	/// chocoboStatusUpdate.
	/// </summary>
	private static int leaderIndex = 0;
	public static int LeaderIndex
	{
		set{ leaderIndex = value; }
		get{ return leaderIndex; }
	}

	/// <summary>
	/// Buff items keyed by Iid. getGysahlNum and getGysahlParam read the five ids in
	/// Define.gysahlIid from here.
	/// </summary>
	private static Dictionary<int,u_item_chocobo_buff> itemBuffData = new Dictionary<int, u_item_chocobo_buff>();
	public static Dictionary<int,u_item_chocobo_buff> ItemBuffData
	{
		set{ itemBuffData = value; }
		get{ return itemBuffData; }
	}

	private static bool isUseTeleport = false;
	public static bool IsUseTeleport
	{
		set{ isUseTeleport = value; }
		get{ return isUseTeleport; }
	}

	/// <summary>
	/// 編成情報を初期化
	/// </summary>
	public static void partyInit(){
		// Clears all five slots so members absent from the next payload stay empty. The array
		// object itself is kept.
		for(int i = 0; i < 5; ++i){
			partyData[i] = null;
		}
	}

	/// <summary>
	/// Returns, for each of the five gysahl ids in Define.gysahlIid, the count held in
	/// ItemBuffData, or 0 when that id has no entry.
	/// </summary>
	public static int[] getGysahlNum(){
		int[] num = new int[5];
		for(int i = 0; i < 5; ++i){
			if(ItemBuffData.ContainsKey(Define.gysahlIid[i])){
				num[i] = ItemBuffData[Define.gysahlIid[i]].Num;
			}
			else{
				num[i] = 0;
			}
		}
		return num;
	}

	/// <summary>
	/// Same lookup as getGysahlNum but returns each buff's getParam value, again 0 for a missing
	/// id. updateChocoboUserData turns these into multipliers.
	/// </summary>
	public static int[] getGysahlParam(){
		int[] param = new int[5];
		for(int i = 0; i < 5; ++i){
			if(ItemBuffData.ContainsKey(Define.gysahlIid[i])){
				param[i] = ItemBuffData[Define.gysahlIid[i]].getParam();
			}
			else{
				param[i] = 0;
			}
		}
		return param;
	}

	/// <summary>
	/// チョコボドロップゲットを更新
	/// </summary>
	/// <param name="chocobo_user_data">Chocobo_user_data.</param>
	public static void updateChocoboUserData( Dictionary<string, object> chocobo_user_data )
	{
		//-- パーティデータ
		partyInit();
		
		// memParams maps a memoria Id to its raw progress entry so party_memoria slots can be
		// built from it. A repeated Id in memoria_progress makes Add throw.
		Dictionary<string, Dictionary<string, object>> memParams = new Dictionary<string, Dictionary<string, object>>();
		// When memoria_progress is absent this stays a one-element array holding null, but
		// memParams is then empty, so the loop over it below is never reached.
		Dictionary<string, object>[] memProgress = new Dictionary<string, object>[1];
		if(chocobo_user_data.ContainsKey("memoria_progress") &&
		   chocobo_user_data["memoria_progress"] is Dictionary<string, object>[] ){
			memProgress = (Dictionary<string, object>[])chocobo_user_data["memoria_progress"];
			foreach( Dictionary<string, object> tmpMemData in memProgress ){
				// The parsed u_character is used here only for its Id, which keys the raw entry.
				u_character tmpMemoria = new u_character( tmpMemData );
				memParams.Add( tmpMemoria.Id, tmpMemData );
			}
		}
		
		if( chocobo_user_data.ContainsKey( "party_memoria" ) &&
		   chocobo_user_data["party_memoria"] is Dictionary<string, object>[] ){
			Dictionary<string, object>[] partyMem = (Dictionary<string, object>[])chocobo_user_data["party_memoria"];
			foreach( Dictionary<string, object> tmpPartyData in partyMem ){
				// slot is the party position and must be 0–4. Entries with an empty memoria_id, or
				// one missing from memoria_progress, leave that slot null.
				int tmpMemIndex = System.Convert.ToInt32( tmpPartyData["slot"] );
				string memoriaId = System.Convert.ToString(tmpPartyData["memoria_id"]);
				if( !string.IsNullOrEmpty(memoriaId) && memParams.ContainsKey(memoriaId) ){
					PartyData[tmpMemIndex] = new u_chocobo_party_member(memParams[memoriaId]);
					
					// Restores the resume counters for this slot from the progress entry whose id
					// matches the member. Every listed field must be present and hold integer
					// text, since int.Parse throws otherwise. js_sing_extension becomes true only
					// for the value 1.
					foreach(Dictionary<string, object> tmpMemData in memProgress){
						if(tmpMemData["id"].ToString().CompareTo( PartyData[tmpMemIndex].Memoria.Id) == 0){
							QuestResData.resumeBattle.skillPlayCnt[tmpMemIndex] = int.Parse(tmpMemData["js_play_cnt"].ToString());
							QuestResData.resumeBattle.skillTurn[tmpMemIndex] = int.Parse(tmpMemData["js_turn"].ToString());
							QuestResData.resumeBattle.skillSingExtension[tmpMemIndex] = (int.Parse(tmpMemData["js_sing_extension"].ToString()) == 1 ? true : false);
							QuestResData.resumeBattle.skillQuest[tmpMemIndex] = int.Parse(tmpMemData["js_quest"].ToString());
							QuestResData.resumeBattle.premiumGaugePoint[tmpMemIndex] = int.Parse(tmpMemData["pre_gauge_point"].ToString());
							QuestResData.resumeBattle.premCount[tmpMemIndex] = int.Parse(tmpMemData["pre_skill_cnt"].ToString());
							QuestResData.resumeBattle.leaderSkillCnt[tmpMemIndex] = int.Parse(tmpMemData["ls_cnt"].ToString());
							QuestResData.resumeBattle.avoidCnt[tmpMemIndex] = int.Parse(tmpMemData["avoid_cnt"].ToString());
							QuestResData.resumeBattle.playerAbility[tmpMemIndex][0] = int.Parse(tmpMemData["abi_cnt_pow"].ToString());
							QuestResData.resumeBattle.playerAbility[tmpMemIndex][1] = int.Parse(tmpMemData["abi_cnt_wiz"].ToString());
							QuestResData.resumeBattle.playerAbility[tmpMemIndex][2] = int.Parse(tmpMemData["abi_cnt_pra"].ToString());
							QuestResData.resumeBattle.playerAbility[tmpMemIndex][3] = int.Parse(tmpMemData["abi_cnt_def"].ToString());
						}
					}
					
				}
			}
		}
		
		// Runs after the party slots are built because an item is attached only when its
		// memoria_index slot already holds a member. Item slot 0 is the weapon and slots 1–4 are
		// the ability slots, as chocoboStatusUpdate reads them.
		if( chocobo_user_data.ContainsKey( "party_item" ) &&
		   chocobo_user_data["party_item"] is Dictionary<string, object>[] ){
			Dictionary<string, object>[] partyItems = (Dictionary<string, object>[])chocobo_user_data["party_item"];
			foreach( Dictionary<string, object> tmpPartyItemData in partyItems ){
				int tmpMemIndex = System.Convert.ToInt32( tmpPartyItemData["memoria_index"] );
				int tmpItemIndex = System.Convert.ToInt32( tmpPartyItemData["slot"] );
				string tmpItemId = System.Convert.ToString(tmpPartyItemData["item_id"]);
				if( !string.IsNullOrEmpty(tmpItemId) && PartyData[tmpMemIndex] != null ){
					PartyData[tmpMemIndex].Item[tmpItemIndex] = tmpItemId;
				}
			}
		}

		//アイテム
		ItemData.Clear();
		// With ItemData already cleared, the owned items are rebuilt wholesale from the payload. A
		// repeated item Id makes Add throw.
		if( chocobo_user_data.ContainsKey( "item" ) &&
		   chocobo_user_data["item"] is Dictionary<string, object>[] ){
			Dictionary<string, object>[] itemParamReceive = (Dictionary<string, object>[])chocobo_user_data["item"];
			foreach( Dictionary<string, object> tmpItemData in itemParamReceive ){
				u_item_chocobo tmpItem = new u_item_chocobo(tmpItemData);
				ItemData.Add(tmpItem.Id, tmpItem);
			}
		}

		//アイテム
		ItemBuffData.Clear();
		// Buff items are rebuilt the same way, keyed by Iid. They must be in place before
		// getGysahlParam runs below.
		if( chocobo_user_data.ContainsKey( "item_buff" ) &&
		   chocobo_user_data["item_buff"] is Dictionary<string, object>[] ){
			Dictionary<string, object>[] itemBuffParamReceive = (Dictionary<string, object>[])chocobo_user_data["item_buff"];
			foreach( Dictionary<string, object> tmpItemBuffData in itemBuffParamReceive ){
				u_item_chocobo_buff tmpItemBuff = new u_item_chocobo_buff(tmpItemBuffData);
				ItemBuffData.Add(tmpItemBuff.Iid, tmpItemBuff);
			}
		}

		//ボーナスデータ更新
		int[] param = getGysahlParam ();
		
		// Created on demand so the multipliers can be written even before any battle has set up
		// the bonus data.
		if (QuestResData.partyBonus == null) {
			QuestResData.partyBonus = new QuestResData.PartyBonusData ();
		}
		
		// Each gysahl param p above zero gives a multiplier of 1 + p/10; for example, p = 5 gives
		// 1.5 and p = 12 gives 2.2. Zero or negative gives 1. The float divisor keeps the integer
		// param from truncating.
		for (int i = 0; i < 5; ++i) {
			if(param[i] > 0){
				QuestResData.partyBonus.gysahlParam[i] = 1.0f + param[i] / 10f;
			}
			else{
				QuestResData.partyBonus.gysahlParam[i] = 1f;
			}
		}
	}

	/// <summary>
	/// Enables each of the five players only when its slot holds a member and sets maxHp from that
	/// member's Hp.
	/// </summary>
	public static void SetBattleMemoriaData()
	{
		for (int i = 0; i < 5; ++i)
		{
			// enable is cleared first, so a slot emptied since the last call is switched off
			// before the null check skips it.
			GameResData.player[i].enable = false;
			if (PartyData[i] == null)
			{
				continue;
			}
			
			u_character unit = PartyData[i].Memoria;
			GameResData.player[i].enable = true;
			GameResData.player[i].maxHp = unit.Hp;
		}
	}

	/// <summary>
	/// Appends the battle state to post and returns the same dictionary. Dictionary.Add throws on a
	/// repeated key, so post must not already hold any of these keys. QuestResData.partyBonus must
	/// exist, as updateChocoboUserData ensures.
	/// </summary>
	public static Dictionary<string, object> SaveBattleData(Dictionary<string, object> post)
	{
		post.Add( "turn", QuestResData.battleTurn );
		post.Add( "hp", HpController.GetNowHp() );
		post.Add( "hp_max", HpController.GetMaxHp() );
		post.Add( "is_break", BreakGauge.IsBreakActive(true)? 1 : 0 );
		post.Add( "break_gauge", BreakGauge.GetBreakRate() );
		post.Add( "break_num", BreakGauge.GetBreakGaugeNum(false) );
		post.Add( "memento", (int)QuestResData.memento.type );
		post.Add( "master_summon", QuestResData.partyBonus.masterSummon );
		post.Add( "stoneskin", QuestResData.partyBonus.stoneskin );
		post.Add( "encouraged", QuestResData.partyBonus.encouraged );
		post.Add( "aerial_pulse", QuestResData.partyBonus.aerialPulse );
		post.Add( "meikyo", QuestResData.resumeBattle.meikyoNum );
		post.Add( "excellent_num", QuestResData.resumeBattle.excellentNum );
		post.Add( "ps_play_num", QuestResData.resumeBattle.premiumSkillCnt );
		post.Add( "is_revival", QuestResData.resumeBattle.isRevival? 1 : 0 );
		post.Add( "play_cosmos_ps", QuestResData.resumeBattle.isPlayCosmosSkill? 1 : 0 );
		post.Add( "prem_gil", QuestResData.gilStealTotal );
		post.Add( "prem_frog", QuestResData.frogTotal );
		
		// All eight party buff slots are always written. An empty slot is replaced by a default
		// StateEffect so its keys still appear; keys take the form party_buff3_turn.
		for(int i = 0; i < 8; ++i){
			GameResData.StateEffect state = AbilityStateController.GetActiveAbilityData(true, i);
			int turn = AbilityStateController.GetActiveAbilityTurn (true,i);
			if(state == null){
				state = new GameResData.StateEffect();
			}
			post.Add( "party_buff" + i + "_enable", state.enable? 1 : 0 );
			post.Add( "party_buff" + i + "_abi_id", state.id );
			post.Add( "party_buff" + i + "_turn", turn );
			post.Add( "party_buff" + i + "_count", state.count );
			post.Add( "party_buff" + i + "_effect_type", (int)state.effectType );
			post.Add( "party_buff" + i + "_effect_value", state.effectValue );
			post.Add( "party_buff" + i + "_effect_value2", state.effectValue2 );
			post.Add( "party_buff" + i + "_abi_type", (int)state.abiType );
			post.Add( "party_buff" + i + "_master_id", state.masterId );
			post.Add ("party_buff" + i + "_chara_id", state.charaId);
			post.Add( "party_buff" + i + "_is_extension", state.isExtension? 1 : 0 );
			post.Add ("party_buff" + i + "_option", state.option);
		}
		// Per-member keys join the index and field name with no separator, e.g. memoria2js_turn.
		// The suffixes are the field names updateChocoboUserData reads back from memoria_progress.
		// Skill bonus and ability counts come from live player data, while the premium skill,
		// leader skill and avoid counts come from resumeBattle.
		for( int i = 0; i < 5; ++i ){
			post.Add( "memoria" + i + "js_play_cnt", GameResData.player[i].skillBonus.skillPlayCnt );
			post.Add( "memoria" + i + "js_turn", GameResData.player[i].skillBonus.skillTurn );
			post.Add( "memoria" + i + "js_sing_extension", GameResData.player[i].skillBonus.singExtension? 1 : 0 );
			post.Add( "memoria" + i + "js_quest", GameResData.player[i].skillBonus.skillQuest );
			post.Add( "memoria" + i + "pre_gauge_point", GameResData.player[i].premiumData.point );
			post.Add( "memoria" + i + "pre_skill_cnt", QuestResData.resumeBattle.premCount[i] );
			post.Add("memoria" + i + "ls_cnt", QuestResData.resumeBattle.leaderSkillCnt[i]);
			post.Add("memoria" + i + "avoid_cnt", QuestResData.resumeBattle.avoidCnt[i]);
			post.Add("memoria" + i + "abi_cnt_pow", GameResData.player[i].abilityCnt[0]);
			post.Add("memoria" + i + "abi_cnt_wiz", GameResData.player[i].abilityCnt[1]);
			post.Add("memoria" + i + "abi_cnt_pra", GameResData.player[i].abilityCnt[2]);
			post.Add("memoria" + i + "abi_cnt_def", GameResData.player[i].abilityCnt[3]);
		}
		
		// Writes a 5 × 9 grid of debuff slots, 45 slots with seven keys each, giving 315 keys in
		// all, e.g. memoria1debuff4turn.
		for( int memIndex = 0; memIndex < 5; ++memIndex ){
			for( int debIndex = 0; debIndex < 9; ++debIndex){
				PlayerCharaDebuffController.DebuffData debuffData = QuestResData.resumeBattle.playerDebuffData[memIndex][debIndex];
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"enable", debuffData.isActive? 1 : 0);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"buff_id", (int)debuffData.id);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"turn", debuffData.turn);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"param0", debuffData.param0);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"param1", debuffData.param1);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"extension", debuffData.isExtension? 1 : 0);
				post.Add("memoria"+ memIndex +"debuff"+ debIndex +"option", debuffData.option);
			}
		}
		
		return post;
	}
	
	/// <summary>
	/// チョコボダンジョンで利用する情報を初期化
	/// </summary>
	public static void chocoboPartyInit() {
		//-- ブレイクゲージ
		m_battle_break_gauge breakData = MasterData.BattleBreakGaugeData;
		// A fresh BreakGaugeData is created on every call and filled field by field from the
		// master break gauge entry.
		QuestResData.breakGaugeData = new QuestResData.BreakGaugeData ();
		QuestResData.breakGaugeData.startRate 	= breakData.StartRate; 
		QuestResData.breakGaugeData.breakTime 	= breakData.BreakTime;
		QuestResData.breakGaugeData.downSpeed 	= breakData.DownSpeed;
		QuestResData.breakGaugeData.magic_bonus = breakData.MagicBonus;
		QuestResData.breakGaugeData.heal_bonus = breakData.HealBonus;
		QuestResData.breakGaugeData.summon_bonus = breakData.SummonBonus;
		QuestResData.breakGaugeData.summon_int = breakData.SummonInt;
		
		//-- メメントモリデータ
		QuestResData.mementoData = new QuestResData.MementoData[4];
		// Master memento entries are keyed 1–4 while the local array and Define.eMemento run 0–3,
		// hence i + 1. For example, index 0 gets type (eMemento)0 from master key 1.
		for (int i = 0; i < 4; ++i) {
			m_battle_memento masterMemento = MasterData.BattleMementoData [i + 1];
			QuestResData.mementoData [i] = new QuestResData.MementoData ();
			QuestResData.mementoData [i].type = (Define.eMemento)i;
			QuestResData.mementoData [i].gaugeUp = masterMemento.GaugeUp;
			QuestResData.mementoData [i].breakNumUp = masterMemento.BreakNumUp;
			QuestResData.mementoData [i].gaugeWaitFrame = masterMemento.GaugeDownWaitFrame;
			QuestResData.mementoData [i].gaugeDownRate = masterMemento.GaugeDownRate;
			QuestResData.mementoData [i].atkBonus = masterMemento.AtkBonus;
			QuestResData.mementoData [i].mgcBonus = masterMemento.MgcBonus;
			QuestResData.mementoData [i].healBonus = masterMemento.HealBonus;
			QuestResData.mementoData [i].healRate = masterMemento.HealRate;
			QuestResData.mementoData [i].defBonus = masterMemento.DefBonus;
			QuestResData.mementoData [i].healInt = masterMemento.HealInt;
			QuestResData.mementoData [i].healMul = masterMemento.HealMul;
		}
		
		// Flags the running quest as a chocobo dungeon.
		GameResData.questData.isChocoboDungeon = true;

		QuestResData.leaderId = LeaderIndex;

		// Only filled slots are touched here; they are enabled and given their id, master id and
		// cid. Empty slots keep whatever player state they had.
		for (int i = 0; i < 5; ++i) {
			u_character memoria = null;
			if(PartyData[i] != null){
				memoria = PartyData[i].Memoria;
			}
			
			if (memoria != null) {
				m_unit_character unitData = memoria.getUnitData();
				m_unit_character unitChocoboData = memoria.getChocoboUnitData(0);
				
				bool isLeader = (i == LeaderIndex);
				GameResData.player[i].enable = true;
				GameResData.player[i].id = memoria.Id;
				GameResData.player[i].masterId = memoria.getMasterID();
				GameResData.player[i].cid = memoria.Cid;
			}
		}
	}

	/// <summary>
	/// チョコボダンジョン状態を更新
	/// </summary>
	public static void chocoboStatusUpdate( int state = 0 )
	{
		// Reset here and incremented once per Ability-kind slot across the whole party.
		QuestResData.equipAbilityNum = 0;

		//IDの初期化
		int rarity = 0;
		// rarity is the index the next new entry will take in abilityDataList. getAbilityData maps
		// an ability Iid and invocation count to that index, so members holding the same ability
		// at the same count share one CommandAbilityData.
		Dictionary<int, Dictionary<int,int>> getAbilityData = new Dictionary<int, Dictionary<int,int>>();

		//アビリティデータ初期化
		if (state == 0) {
			// Only the start update empties the shared ability list. Later updates keep the
			// entries that players' ability slots already reference.
			GameResData.abilityDataList = new List<GameResData.CommandAbilityData> ();		//アビリティデータ空にする
		}

		QuestResData.leaderId = LeaderIndex;
		
		//階層バトル値初期化
		List<float> plusDefList = new List<float>(){ 0,0,0,0,0 };
		List<float> plusMdefList = new List<float>(){ 0,0,0,0,0 };

		//-- パーティ情報更新
		for (int userIndex = 0; userIndex < 5; ++userIndex) {
			// Clears every protect flag of this player before its data is rebuilt.
			for( int i = 0; i < GameResData.player[userIndex].protect.Length; ++i ){
				 if(GameResData.player[userIndex] == null){
					continue;
				}
				GameResData.player[userIndex].protect[i] = false;
			}
			u_character memoria = null;
			List<u_item> memItems = null;
			if(PartyData[userIndex] != null){
				memoria = PartyData[userIndex].Memoria;
				// memItems holds the member's items in memoria-set form. It is used later only to
				// pick the job skill.
				memItems = PartyData[userIndex].convertToMemoriaSet().Item;
			}
			if (memoria != null) {
				m_unit_character unitData = memoria.getUnitData();

				bool isLeader = (userIndex == LeaderIndex);
				GameResData.player[userIndex].enable = true;
				GameResData.player[userIndex].jobId = memoria.getGid();
				GameResData.player[userIndex].lv = memoria.Lv;
				// Base stats come from the memoria with every area included. Equipment and
				// abilities are added on top below.
				GameResData.player[userIndex].hp = memoria.getStatus(u_character.Status.HP, u_character.GetArea.ALL);
				GameResData.player[userIndex].strength = memoria.getStatus(u_character.Status.STR, u_character.GetArea.ALL);
				GameResData.player[userIndex].agility = memoria.getStatus(u_character.Status.AGI, u_character.GetArea.ALL);
				GameResData.player[userIndex].intelligence = memoria.getStatus(u_character.Status.INT, u_character.GetArea.ALL);
				GameResData.player[userIndex].luck = memoria.getStatus(u_character.Status.LUK, u_character.GetArea.ALL);
				GameResData.player[userIndex].def = memoria.getStatus(u_character.Status.DEF, u_character.GetArea.ALL);
				GameResData.player[userIndex].mdef = memoria.getStatus(u_character.Status.MDEF, u_character.GetArea.ALL);

				//マグ攻で利用
				GameResData.player[userIndex].baseStr = memoria.Str + memoria.getStatus(u_character.Status.STR, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
				GameResData.player[userIndex].baseInt = memoria.Int + memoria.getStatus(u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
				
				//-- ファイナルアタック
				GameResData.player[userIndex].critical = 0;
				GameResData.player[userIndex].avoid = 0;

				//-- 使用する能力値
				GameResData.player[userIndex].ofNum = memoria.OverFusionNum;
				// The stat multipliers come straight from this memoria's unit master entry.
				m_unit_character tmp = MasterData.UnitCharacterData [memoria.getMasterID()];
				float strMul = tmp.StrMul;
				float intMul = tmp.IntMul;
				GameResData.player[userIndex].strMul = strMul;
				GameResData.player[userIndex].intMul = intMul;
				GameResData.player[userIndex].intAttackMul = tmp.IntAttackMul;
				GameResData.player[userIndex].intRecoveryMul = tmp.IntRecoveryMul;
				GameResData.player[userIndex].intSummonMul = tmp.IntSummonMul;
				//-- グレード回復
				GameResData.player[userIndex].gradeRec = (int)unitData.GradeRecovery;
				//獲得ブレイブポイント倍率
				GameResData.player[userIndex].stateGrapType = tmp.StateType;

				//武器設定
				u_item weaponItem = null;
				// Slot 0 holds the weapon item id. With none equipped, the unit's default weapon
				// from master data is used instead.
				if (!string.IsNullOrEmpty( PartyData[userIndex].Item[0])) {
					weaponItem = new u_item( itemData[PartyData[userIndex].Item[0]] );
				}
				m_unit_weapon weaponData;
				if (weaponItem == null) {
					weaponData = MasterData.UnitWeaponData[unitData.DefWeapon];
				} else {
					weaponData = (m_unit_weapon)weaponItem.getEquipData ();
				}
				GameResData.CharaEquipData eqData = new GameResData.CharaEquipData ();
				eqData.id		= weaponData.Id;
				eqData.grpId	= weaponData.Gid;
				eqData.kind		= weaponData.Kind;
				eqData.type		= 0;
				eqData.hp		= Mathf.FloorToInt((float)weaponData.Hp);
				eqData.strength	= Mathf.FloorToInt((float)weaponData.Str);
				eqData.intelligence	= Mathf.FloorToInt((float)weaponData.Int);
				eqData.agility	= Mathf.FloorToInt((float)weaponData.Agi);
				eqData.luck		= Mathf.FloorToInt((float)weaponData.Luk);
				eqData.attributeType	= weaponData.AttributeType;
				eqData.attributeParam	= weaponData.AttributeParam;
				eqData.attr[0]	= weaponData.Attr1;
				eqData.attr[1]	= weaponData.Attr2;
				eqData.attr[2]	= weaponData.Attr3;
				eqData.attr[3]	= weaponData.Attr4;
				eqData.attr[4]	= weaponData.Attr5;
				eqData.attr[5]	= weaponData.Attr6;
				eqData.attr[6]	= weaponData.Attr7;
				eqData.attr[7]	= weaponData.Attr8;
				eqData.attrFly	= weaponData.AttrFly;
				GameResData.player[userIndex].equipMainWeapon = eqData;
				// kind is replaced by the weapon Id divided by 1000 with integer division, so Id
				// 12034 gives kind 12.
				GameResData.player[userIndex].equipMainWeapon.kind = (weaponData.Id / 1000);		//キャラデータ読みにくいので本体に設定しようず
				
				
				
				Utility.Log("weapon hp:" + eqData.hp+" str:"+eqData.strength+" int:"+eqData.intelligence+" agi:"+eqData.agility+" luk:"+eqData.luck);
				
				//-- 装備分の能力値を追加
				GameResData.player[userIndex].hp 			+= eqData.hp;
				GameResData.player[userIndex].strength 		+= eqData.strength;
				GameResData.player[userIndex].agility 		+= eqData.agility;
				GameResData.player[userIndex].intelligence 	+= eqData.intelligence;
				GameResData.player[userIndex].luck 			+= eqData.luck;
				GameResData.player[userIndex].def      	    += weaponData.Def;
				GameResData.player[userIndex].mdef          += weaponData.Mdef;
				// AttributeInit runs before the weapon's eight attack attributes and fly bonus are
				// added.
				GameResData.player[userIndex].AttributeInit ();
				GameResData.player[userIndex].atkAttribute [0] += weaponData.Attr1;
				GameResData.player[userIndex].atkAttribute [1] += weaponData.Attr2;
				GameResData.player[userIndex].atkAttribute [2] += weaponData.Attr3;
				GameResData.player[userIndex].atkAttribute [3] += weaponData.Attr4;
				GameResData.player[userIndex].atkAttribute [4] += weaponData.Attr5;
				GameResData.player[userIndex].atkAttribute [5] += weaponData.Attr6;
				GameResData.player[userIndex].atkAttribute [6] += weaponData.Attr7;
				GameResData.player[userIndex].atkAttribute [7] += weaponData.Attr8;
				GameResData.player[userIndex].flyBonus += weaponData.AttrFly;
				
				
				//属性耐性は防具・アビリティだけ利用
				GameResData.player[userIndex].damageType     = (Define.eDamageType)weaponData.DamageType;
				GameResData.player[userIndex].attackAddition = new List<int> ();
				
				GameResData.player[userIndex].critical += Mathf.FloorToInt((float)weaponData.Critical);
				GameResData.player[userIndex].avoid += Mathf.FloorToInt((float)weaponData.Avoid);
				
				//リーダースキル情報追加
				m_unit_leader_skill leaderSkill = memoria.getUnitLeaderSkill();
				// Without a leader skill, id and lv are set to 0 so a previous member's values do
				// not remain in this slot.
				if( leaderSkill != null ){
					GameResData.player[userIndex].leaderSkillData.id = leaderSkill.Id;
					GameResData.player[userIndex].leaderSkillData.lv = leaderSkill.SkillLv;
				} else {
					GameResData.player[userIndex].leaderSkillData.id = 0;
					GameResData.player[userIndex].leaderSkillData.lv = 0;
				}
				
				//-- リミットブレイク情報追加
				if( weaponData.LimitBreak != null ) {
					GameResData.player[userIndex].physicalLimit = weaponData.LimitBreak.Physic;
					GameResData.player[userIndex].magicLimit = weaponData.LimitBreak.Magic;
					// A positive Mystic value on the limit break is appended to the main weapon's
					// mystic additions as a LimitBreak entry, with that value as its param.
					if (weaponData.LimitBreak.Mystic > 0) {
						GameResData.player[userIndex].equipMainWeapon.mysticAddition.Add (new GameResData.MysticAdditionData () {
							type = m_mystic_additional.AdditionalType.LimitBreak,
							rate = 0,
							turn = 0,
							param = weaponData.LimitBreak.Mystic,
							limit = 0,
							lv = 0
						});
					}
				}

				// Def and mdef rate bonuses are collected per member and applied after all four
				// slots, so they scale the flat def that includes every item.
				List<float> plusDefRate = new List<float> ();
				List<float> plusMdefRate = new List<float> ();

				//-- 装備アビリティ
				for (int abiOfs = 0; abiOfs < 4; ++abiOfs) {
					if(state == 0){
						GameResData.player[userIndex].abilityData[abiOfs] = new GameResData.CharaAbilityData();
						GameResData.player[userIndex].abilityData[abiOfs].isEquip = false;
					}
					u_item abiItem = null;
					if (!string.IsNullOrEmpty( PartyData[userIndex].Item[abiOfs+1])) {		//-- abi_item[0] is weapon
						abiItem = new u_item( itemData[PartyData[userIndex].Item[abiOfs+1]] );
					}
					if (abiItem != null) {
						// The item's slot kind decides its effect. A Weapon in an ability slot
						// adds its item stats and weapon attributes and is marked equipped but not
						// set. Equip only clears isSet. Ability adds stats and, on a start update,
						// builds the ability entry.
						switch ((MasterData.SlotItemKind)abiItem.Kind) {
						case MasterData.SlotItemKind.Weapon:
							//武器位置の装備はメインウェポン位置に装備されたものとして扱う
							weaponData = MasterData.UnitWeaponData[abiItem.Iid];
							
							//装備分の能力値を追加
							GameResData.player[userIndex].hp += abiItem.Hp;
							GameResData.player[userIndex].strength += abiItem.Str;
							GameResData.player[userIndex].agility += abiItem.Agi;
							GameResData.player[userIndex].intelligence += abiItem.Int;
							GameResData.player[userIndex].luck += abiItem.Luk;
							GameResData.player[userIndex].def += abiItem.Def;
							GameResData.player[userIndex].mdef += abiItem.Mdef;
							GameResData.player[userIndex].atkAttribute [0] += weaponData.Attr1;
							GameResData.player[userIndex].atkAttribute [1] += weaponData.Attr2;
							GameResData.player[userIndex].atkAttribute [2] += weaponData.Attr3;
							GameResData.player[userIndex].atkAttribute [3] += weaponData.Attr4;
							GameResData.player[userIndex].atkAttribute [4] += weaponData.Attr5;
							GameResData.player[userIndex].atkAttribute [5] += weaponData.Attr6;
							GameResData.player[userIndex].atkAttribute [6] += weaponData.Attr7;
							GameResData.player[userIndex].atkAttribute [7] += weaponData.Attr8;
							GameResData.player[userIndex].flyBonus += weaponData.AttrFly;
							
							GameResData.player[userIndex].abilityData[abiOfs].isSet = false;
							GameResData.player[userIndex].abilityData[abiOfs].isEquip = true;
							break;
						case MasterData.SlotItemKind.Equip:
							GameResData.player[userIndex].abilityData[abiOfs].isSet = false;
							break;
						case MasterData.SlotItemKind.Ability:
							m_unit_ability abiData = MasterData.UnitAbilityData[abiItem.Iid];
							
							//装備分の能力値を追加
							GameResData.player[userIndex].hp += abiData.Hp;
							GameResData.player[userIndex].strength += abiData.Str;
							GameResData.player[userIndex].agility += abiData.Agi;
							GameResData.player[userIndex].intelligence += abiData.Int;
							GameResData.player[userIndex].luck += abiData.Luk;
							GameResData.player[userIndex].def += abiData.Def;
							GameResData.player[userIndex].mdef += abiData.Mdef;

							//後で率を求めるのとして貯めていく必要がある
							GameResData.player[userIndex].hp += memoria.Hp * (abiData.HpRate / 100.0f);
							GameResData.player[userIndex].strength += memoria.Str * (abiData.StrRate / 100.0f);
							GameResData.player[userIndex].agility += memoria.Agi * (abiData.AgiRate / 100.0f);
							GameResData.player[userIndex].intelligence += memoria.Int * (abiData.IntRate / 100.0f);
							GameResData.player[userIndex].luck += memoria.Luk * (abiData.LukRate / 100.0f);
							if(abiData.DefRate > 0){
								plusDefRate.Add(abiData.DefRate / 100f);
							}
							if(abiData.MdefRate > 0){
								plusMdefRate.Add(abiData.MdefRate / 100f);
							}
							
							GameResData.player[userIndex].critical	+= abiData.Critical;
							GameResData.player[userIndex].avoid		+= abiData.Avoid;
							
							QuestResData.equipAbilityNum++;

							if (state == 0) {	//-- クエストに入った時のみアビリティデータは更新
								//-- 標準アビリティ情報追加
								GameResData.player[userIndex].abilityData[abiOfs].isEquip = true;
								GameResData.player[userIndex].abilityData[abiOfs].masterId = abiData.Id;
								
								//-- バトルアビリティ情報追加
								int invocCount = MenuCommon.CalcInvocCount(abiData.Id, abiItem.Lv);
								if (invocCount > 0) {
									GameResData.player[userIndex].abilityData[abiOfs].isSet = true;
									GameResData.player[userIndex].abilityData[abiOfs].type = (Define.eAbilityType)abiData.Kind;

									//-- バトル中に利用するデータが重複していたらスキップ
									bool keyCheck = getAbilityData.ContainsKey(abiItem.Iid);
									bool getAbiData = false;
									if(keyCheck){
										getAbiData = getAbilityData[abiItem.Iid].ContainsKey(invocCount);
									}
									
									if(keyCheck == false){
										//バトル中に利用する最初のアビリティデータであれば辞書型で表現できるようにアビID追加
										getAbilityData.Add(abiItem.Iid, new Dictionary<int,int>());
										keyCheck = true;
									}
									
									// A new combination is appended to abilityDataList and its
									// index, rarity, is recorded; a repeat reuses the existing
									// entry by that index. For example, two members with the same
									// Iid and count both point at entry 0.
									if( keyCheck == true && getAbiData == false ){
										Dictionary<int,int> tmpAbiIndexList = getAbilityData[abiItem.Iid];
										
										GameResData.abilityDataList.Add(new GameResData.CommandAbilityData{
											masterId = abiData.Id,
											id = abiData.EffectGrp,
											name = abiData.Name,
											actName = abiData.ActName,
											type = (Define.eAbilityType)abiData.Kind,
											attackType = (Define.eAbilityAttackType)abiData.AttackType,
											effectType = (Define.eAbilityEffectType)abiData.EffectKind,
											effectValue = abiData.EffectParam0,
											effectArea = (int)abiData.EffectParam1,
											effectTurn = (int)abiData.EffectParam2,
											effectValue2 = (int)abiData.EffectParam3,
											effectRate = abiData.EffectRate,
											sorceryType = (Define.eSorceryType)abiData.SorceryType,
											invocCount = invocCount,
											info = abiData.Info
										});
										// The player slot takes a reference to the entry just
										// added, so the attribute fields written next also show
										// through that slot.
										GameResData.player[userIndex].abilityData[abiOfs].data = GameResData.abilityDataList[GameResData.abilityDataList.Count-1];
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[0] = abiData.Attr1;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[1] = abiData.Attr2;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[2] = abiData.Attr3;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[3] = abiData.Attr4;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[4] = abiData.Attr5;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[5] = abiData.Attr6;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[6] = abiData.Attr7;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attr[7] = abiData.Attr8;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].attrFly = abiData.AttrFly;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].damageType = abiData.DamageType;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].atkAddition = abiData.AtkAddition;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].iconType = abiData.IconType;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].counter = abiData.Counter;
										GameResData.abilityDataList[GameResData.abilityDataList.Count-1].damageLimit = abiData.DamageLimit;
										
										tmpAbiIndexList.Add(invocCount, rarity);
										++rarity;
									} else {
										GameResData.player[userIndex].abilityData[abiOfs].data = GameResData.abilityDataList[getAbilityData[abiItem.Iid][invocCount]];
									}
									GameResData.player[userIndex].abilityData[abiOfs].invocSet = GameResData.player[userIndex].abilityData[abiOfs].data.invocCount;
									
								} else {
									GameResData.player[userIndex].atkAttribute[0] += abiData.Attr1;
									GameResData.player[userIndex].atkAttribute[1] += abiData.Attr2;
									GameResData.player[userIndex].atkAttribute[2] += abiData.Attr3;
									GameResData.player[userIndex].atkAttribute[3] += abiData.Attr4;
									GameResData.player[userIndex].atkAttribute[4] += abiData.Attr5;
									GameResData.player[userIndex].atkAttribute[5] += abiData.Attr6;
									GameResData.player[userIndex].atkAttribute[6] += abiData.Attr7;
									GameResData.player[userIndex].atkAttribute[7] += abiData.Attr8;
									GameResData.player[userIndex].flyBonus += abiData.AttrFly;
								}
								GameResData.player[userIndex].abilityData[abiOfs].invocSet = GameResData.player[userIndex].abilityData[abiOfs].data.invocCount;
							}
							break;
						}
					}
				}
		
				//-- 能力値計算
				GameResData.player[userIndex].atk = GameResData.player[userIndex].strength * GameResData.player[userIndex].strMul;
				float rate = 0f;

				plusDefList[userIndex] = GameResData.player[userIndex].def;
				// Each rate applies to the same pre-rate def and the results are summed, so rates
				// add rather than compound: def 100 with 10% and 20% gives 100 + 10 + 20 = 130.
				foreach(float plusRate in plusDefRate){
					rate += GameResData.player[userIndex].def * plusRate;
				}
				GameResData.player[userIndex].def += rate;

				rate = 0;
				plusMdefList[userIndex] = GameResData.player[userIndex].mdef;
				foreach(float plusRate in plusMdefRate){
					rate += GameResData.player[userIndex].mdef * plusRate;
				}
				GameResData.player[userIndex].mdef += rate;
				
				// Final stats are floored at 1 for hp and at 0 for the rest.
				GameResData.player[userIndex].hp = Math.Max(GameResData.player[userIndex].hp, 1);
				GameResData.player[userIndex].strength = Math.Max(GameResData.player[userIndex].strength, 0);
				GameResData.player[userIndex].agility = Math.Max(GameResData.player[userIndex].agility, 0);
				GameResData.player[userIndex].intelligence = Math.Max(GameResData.player[userIndex].intelligence, 0);
				GameResData.player[userIndex].luck = Math.Max(GameResData.player[userIndex].luck, 0);
				GameResData.player[userIndex].def = Math.Max(GameResData.player[userIndex].def, 0);
				GameResData.player[userIndex].mdef = Math.Max(GameResData.player[userIndex].mdef, 0);

				// Job skill and premium skill are set up only on a start update.
				if (state == 0) {
					//-- ジョブスキル情報追加
					bool isSetPs;
					m_unit_job_skill jobSkill = memoria.getUnitJobSkill(memItems, out isSetPs);
					if( jobSkill != null ){
						// Skill data is filled only when its name is empty, so an already named
						// skill is kept.
						if( GameResData.player[userIndex].skillData.name == string.Empty ){
							GameResData.player[userIndex].skillData.id = (Define.eSkill)jobSkill.SkillKind;
							GameResData.player[userIndex].skillData.listId = jobSkill.Id;
							GameResData.player[userIndex].skillData.lv = jobSkill.SkillLv;
							GameResData.player[userIndex].skillData.name = jobSkill.Name;
							GameResData.player[userIndex].skillData.param0 = jobSkill.Param0;
							GameResData.player[userIndex].skillData.param1 = jobSkill.Param1;
							GameResData.player[userIndex].skillData.param2 = jobSkill.Param2;
							GameResData.player[userIndex].skillData.param3 = jobSkill.Param3;
							GameResData.player[userIndex].skillData.param4 = jobSkill.Param4;
							GameResData.player[userIndex].skillData.param5 = jobSkill.Param5;
							GameResData.player[userIndex].skillData.param6 = jobSkill.Param6;
						}
					} else {
						// With no job skill the whole skillData is reset, including isHide.
						GameResData.player[userIndex].skillData.id = Define.eSkill.none;
						GameResData.player[userIndex].skillData.listId = 0;
						GameResData.player[userIndex].skillData.lv = 0;
						GameResData.player[userIndex].skillData.name = string.Empty;
						GameResData.player[userIndex].skillData.param0 = 0;
						GameResData.player[userIndex].skillData.param1 = 0;
						GameResData.player[userIndex].skillData.param2 = 0;
						GameResData.player[userIndex].skillData.param3 = 0;
						GameResData.player[userIndex].skillData.param4 = 0;
						GameResData.player[userIndex].skillData.param5 = 0;
						GameResData.player[userIndex].skillData.param6 = 0;
						GameResData.player[userIndex].skillData.isHide = false;
					}
					//押しスキル・引きスキル処理
					MainMenuScript.SetPremiumSkill(memoria, userIndex);
				}
			} else {
				// An empty slot is disabled and its premium data reinitialized.
				GameResData.player[userIndex].enable = false;
				GameResData.player[userIndex].premiumData.Initialize();
			}
			
		}

		// Subscribers receive the update type that just ran.
		if (evUpdateParty != null) {
			evUpdateParty (state);
		}
	}

	/// <summary>
	/// チョコボのアビリティを更新する
	/// </summary>
	/// <param name="id">更新対象のユーザーのＩＤ</param>
	/// <param name="abiOfs">ユーザー装備アビリティの位置</param>
	public static void chocoboAbilityEquip(int id, int abiOfs) {
		chocoboStatusUpdate(0);									//-- 現在のパーティ状態に
		// abiOfs 0 is the weapon slot. Offsets 1–4 are ability slots mapped to index abiOfs − 1,
		// which is also the value evUpdateAbility receives.
		if(abiOfs == 0){
			CharacterLoader.LoadRequestWeapon (id);
			if( evUpdateWeapon != null ){
				evUpdateWeapon(id);
			}
		} else {
			int index = abiOfs-1;
			// Resets the changed ability's use count. For a command ability it also clears isReady
			// and restores invocSet to the entry's invocation count.
			GameResData.player[id].abilityCnt [index] = 0;					//-- 使用回数初期化する
			if(GameResData.player [id].abilityData [index].isSet == true) {
				GameResData.player [id].abilityData [index].isReady = false;
				GameResData.player [id].abilityData [index].invocSet = GameResData.player [id].abilityData [index].data.invocCount;
			}
			if( evUpdateAbility != null ) {
				evUpdateAbility(id, abiOfs-1);
			}
		}
	}

	/// <summary>
	/// アイテムがチョコボダンジョンから持ち帰れるかチェック
	/// </summary>
	/// <returns><c>true</c>, if take out enable was ised, <c>false</c> otherwise.</returns>
	/// <param name="kind">Kind.</param>
	/// <param name="iid">Iid.</param>
	public static bool isTakeOutEnable( Define.eItemType kind, int iid ){
		// Scans the chocobo drop table and returns true on the first entry that can be taken back
		// and matches both kind and item id. No match, including an empty table, gives false.
		bool result = false;
	
		foreach (KeyValuePair<int, m_chocobo_item> data in MasterData.ChocoboDropItemData) {
			if(data.Value.take_back && data.Value.kind == (int)kind && data.Value.item_id == iid ){
				result = true;
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Raised at the end of chocoboStatusUpdate with the update type.
	/// </summary>
	public static event Action<int> evUpdateParty;

	/// <summary>
	/// Raised by chocoboAbilityEquip with the player index and the 0-based ability index.
	/// </summary>
	public static event Action<int, int> evUpdateAbility;

	/// <summary>
	/// Raised by chocoboAbilityEquip with the player index after a weapon load is requested.
	/// </summary>
	public static event Action<int> evUpdateWeapon;
}
