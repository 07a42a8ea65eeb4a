/*
 * Builds the data for a single chocobo-dungeon battle into shared GameResData collections.
 * SetChocoboMonster replaces the ability, monster, position and battle lists. It then walks the
 * battle's six monster slots. Each distinct monster is registered once, each ability once per
 * master id and invocation count, and each distinct position once. The battle's enemyId and
 * positionId arrays store indices into these lists, and monster params store ability list indices
 * in place of master ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChocoboInitialize : MonoBehaviour {
	public ChocoboInitialize() {

	}

	public void SetChocoboMonster(int battleId) {
		int abilityCnt = 0;
		// Maps ability master id to invocation count to index in abilityDataList; it is used to
		// skip duplicates and to convert master ids into list indices.
		Dictionary<int, Dictionary<int, int>> abilityDataSet = new Dictionary<int, Dictionary<int, int>>();
		// All four GameResData collections are replaced here, so data from any earlier battle
		// setup is dropped.
		GameResData.abilityDataList = new List<GameResData.CommandAbilityData>();

		//クエストマスタ取得
		Dictionary<int, m_quest_battle> questBattle = MasterData.QuestBattleChocoboData;
		//モンスターマスタ取得
		Dictionary<int, m_unit_monster> monsterData =  MasterData.UnitChocoboMonsterData;

		// Only one battle is built, and battleIdSet[0] receives its id.
		int questBattleCnt = 1;
		GameResData.questData.SetBattleSize(questBattleCnt);
		GameResData.questData.battleIdSet[0] = battleId;
		// The Dictionary indexer throws KeyNotFoundException if battleId is not in the chocobo
		// battle master.
		GameResData.chocoboData.isBoss = questBattle[battleId].Kind == 1;
		
		
		//戦闘指定回数分のデータ作成
		GameResData.questBattleData = new GameResData.QuestBattleData[questBattleCnt];
		// intMonsterId is the next index in questMonsterDataList, and chkMonster maps each monster
		// master id to its index.
		int intMonsterId = 0;	//固有敵ID
		Dictionary<int,int> chkMonster = new Dictionary<int,int>();
		GameResData.questMonsterDataList = new List<GameResData.QuestMonsterParam>();
		
		// positionCnt and chkPosition do the same job for enemyPosData.
		int positionCnt = 0;
		Dictionary<int, int> chkPosition = new Dictionary<int, int>();
		GameResData.enemyPosData = new List<GameResData.EnemyPositionData>();
		
		for (int i = 0; i < questBattleCnt; i++) {
			m_quest_battle qBattle = questBattle[GameResData.questData.battleIdSet[i]];
			GameResData.QuestBattleData strBattleData = new GameResData.QuestBattleData();
			strBattleData.bgId = qBattle.Bg;
			strBattleData.kind = qBattle.Kind;
			strBattleData.bgm = qBattle.Bgm;
			strBattleData.sortType = qBattle.SortType;
			
			for (int j = 0; j < 6; j++) {
				// A monster id of 0 marks an empty slot, and enemyId and positionId are not
				// assigned for it here.
				if (qBattle.Monster[j] == 0)
					continue;
				// A monster's first appearance creates a new entry, and repeats reuse its index.
				// For example, slots holding monsters 501, 501 and 502 get enemyId 0, 0 and 1.
				if (!chkMonster.ContainsKey(qBattle.Monster[j])) {
					strBattleData.enemyId[j] = intMonsterId;
					m_unit_monster sMonster = monsterData[qBattle.Monster[j]];
					
					//使用能力を取得
					if (MasterData.UnitAbilityData.ContainsKey(sMonster.AbiId)) {
						m_unit_ability sAbility = MasterData.UnitAbilityData[sMonster.AbiId];
						bool chkContain = abilityDataSet.ContainsKey(sMonster.AbiId);
						bool chkCount;
						if (chkContain) {
							chkCount = abilityDataSet[sMonster.AbiId].ContainsKey(sAbility.InvocCount);
						} else {
							chkCount = false;
						}
						if (!chkContain) {
							abilityDataSet.Add(sMonster.AbiId, new Dictionary<int, int>());
							chkContain = true;
						}
						if (chkContain && !chkCount) {
							Dictionary<int, int> abi = abilityDataSet[sMonster.AbiId];
							GameResData.CommandAbilityData comAbi = new GameResData.CommandAbilityData();
							if (!abi.ContainsKey(sAbility.InvocCount)) {
								comAbi.masterId = sAbility.Id;
								comAbi.id = sAbility.EffectGrp;
								comAbi.name = sAbility.Name;
								comAbi.actName = sAbility.ActName;
								comAbi.type = (Define.eAbilityType)sAbility.Kind;
								comAbi.effectType = (Define.eAbilityEffectType)sAbility.EffectKind;
								comAbi.effectValue = sAbility.EffectParam0;
								comAbi.effectArea = (int)sAbility.EffectParam1;
								comAbi.effectTurn = (int)sAbility.EffectParam2;
								comAbi.effectValue2 = (int)sAbility.EffectParam3;
								comAbi.sorceryType = (Define.eSorceryType)sAbility.SorceryType;
								comAbi.effectRate = sAbility.EffectRate;
								comAbi.invocCount = sAbility.InvocCount;
								comAbi.info = sAbility.Info;
								comAbi.damageType = sAbility.DamageType;
								comAbi.atkAddition = sAbility.AtkAddition;
								comAbi.iconType = sAbility.IconType;
								comAbi.counter = sAbility.Counter;
								comAbi.damageLimit = sAbility.DamageLimit;
								comAbi.attr[0] = sAbility.Attr1;
								comAbi.attr[1] = sAbility.Attr2;
								comAbi.attr[2] = sAbility.Attr3;
								comAbi.attr[3] = sAbility.Attr4;
								comAbi.attr[4] = sAbility.Attr5;
								comAbi.attr[5] = sAbility.Attr6;
								comAbi.attr[6] = sAbility.Attr7;
								comAbi.attr[7] = sAbility.Attr8;

								GameResData.abilityDataList.Add(comAbi);
								abi.Add(sAbility.InvocCount, abilityCnt);
								abilityCnt++;
							}
						}
					}
					
					//戦闘開始時能力を取得
					if (sMonster.ActParam0 == 7) {
						// ActParam1 names the ability master id, which is registered the same way
						// as the ability above.
						int eparamMasterId = sMonster.ActParam1;
						if (MasterData.UnitAbilityData.ContainsKey(eparamMasterId)) {
							m_unit_ability sAbility = MasterData.UnitAbilityData[eparamMasterId];
							bool chkContain = abilityDataSet.ContainsKey(eparamMasterId);
							bool chkCount;
							if (chkContain) {
								chkCount = abilityDataSet[eparamMasterId].ContainsKey(sMonster.ActParam2);
							} else {
								chkCount = false;
							}
							if (!chkContain) {
								abilityDataSet.Add(eparamMasterId, new Dictionary<int, int>());
								chkContain = true;
							}
							if (chkContain && !chkCount) {
								Dictionary<int, int> abi = abilityDataSet[eparamMasterId];
								GameResData.CommandAbilityData comAbi = new GameResData.CommandAbilityData();
								if (!abi.ContainsKey(sAbility.InvocCount)) {
									comAbi.masterId = sAbility.Id;
									comAbi.id = sAbility.EffectGrp;
									comAbi.name = sAbility.Name;
									comAbi.actName = sAbility.ActName;
									comAbi.type = (Define.eAbilityType)sAbility.Kind;
									comAbi.effectType = (Define.eAbilityEffectType)sAbility.EffectKind;
									comAbi.effectValue = sAbility.EffectParam0;
									comAbi.effectArea = (int)sAbility.EffectParam1;
									comAbi.effectTurn = (int)sAbility.EffectParam2;
									comAbi.effectValue2 = (int)sAbility.EffectParam3;
									comAbi.sorceryType = (Define.eSorceryType)sAbility.SorceryType;
									comAbi.effectRate = sAbility.EffectRate;
									comAbi.invocCount = sAbility.InvocCount;
									comAbi.info = sAbility.Info;
									comAbi.damageType = sAbility.DamageType;
									comAbi.atkAddition = sAbility.AtkAddition;
									comAbi.iconType = sAbility.IconType;
									comAbi.counter = sAbility.Counter;
									comAbi.damageLimit = sAbility.DamageLimit;
									comAbi.attr[0] = sAbility.Attr1;
									comAbi.attr[1] = sAbility.Attr2;
									comAbi.attr[2] = sAbility.Attr3;
									comAbi.attr[3] = sAbility.Attr4;
									comAbi.attr[4] = sAbility.Attr5;
									comAbi.attr[5] = sAbility.Attr6;
									comAbi.attr[6] = sAbility.Attr7;
									comAbi.attr[7] = sAbility.Attr8;
									GameResData.abilityDataList.Add(comAbi);
									abi.Add(sAbility.InvocCount, abilityCnt);
									abilityCnt++;
								}
							}
						}
					}
					GameResData.QuestMonsterParam param = new GameResData.QuestMonsterParam(sMonster);

					// The ability master id is swapped for its list index through the key written
					// when it was registered. actParam1 is swapped too when ActParam0 is 7 and
					// that ability was registered. A monster whose ability was not registered gets
					// -1.
					if (abilityDataSet.ContainsKey(sMonster.AbiId)) {
						m_unit_ability sAbility = MasterData.UnitAbilityData[sMonster.AbiId];
						Utility.Log("ability : " + sAbility.Name);
						param.abi_id = abilityDataSet[sMonster.AbiId][sAbility.InvocCount];
						if (sMonster.ActParam0 == 7 && abilityDataSet.ContainsKey(sMonster.ActParam1)) {
							sAbility = MasterData.UnitAbilityData[sMonster.ActParam1];
							Utility.Log("ability : " + sAbility.Name);
							param.actParam1 = abilityDataSet[sMonster.ActParam1][sAbility.InvocCount];
						}
					} else {
						param.abi_id = -1;
					}
					
					GameResData.questMonsterDataList.Add(param);
					// The monster is added to chkMonster after its param is appended, so the
					// stored index matches its list position.
					chkMonster.Add(qBattle.Monster[j], intMonsterId);
					intMonsterId++;
				} else {
					strBattleData.enemyId[j] = chkMonster[qBattle.Monster[j]];
				}
				
				if (!chkPosition.ContainsKey(qBattle.Position[j])) {
					strBattleData.positionId[j] = positionCnt;
					m_battle_monster_position sMonPos;
					// A position id missing from the master falls back to the entry with key 1.
					if (MasterData.BattleMonsterPositionData.ContainsKey(qBattle.Position[j])) {
						sMonPos = MasterData.BattleMonsterPositionData[qBattle.Position[j]];
					} else {
						sMonPos = MasterData.BattleMonsterPositionData[1];
					}
					GameResData.EnemyPositionData sPosData = new GameResData.EnemyPositionData();
					sPosData.x = sMonPos.PosX;
					sPosData.y = sMonPos.PosY;
					GameResData.enemyPosData.Add(sPosData);
					chkPosition.Add(qBattle.Position[j], positionCnt);
					positionCnt++;
				} else {
					strBattleData.positionId[j] = chkPosition[qBattle.Position[j]];
				}
			}
			// Slots filled with repeat monsters or repeat positions point at shared list entries
			// rather than copies.
			GameResData.questBattleData[i] = strBattleData;
		}
	}
}
