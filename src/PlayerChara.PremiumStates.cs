/*
 * Runs the player character's premium skills and special states: the Angelo triplet, the Enochian
 * ability swap, staggered mine-bullet hits, the synchro combo counters and the chocobo refresh
 * helpers. Most methods read or write the shared per-player record GameResData.player[mId], and
 * they change battle stats by reading the status from BattleCharaCommon, editing it, and passing
 * it back to UpdateStatus. Some calls must come in order. SetEnochianState(true) saves the
 * originals that SetEnochianState(false) restores. SetMineBullets fires the first hit and arms
 * UpdateMineBullets for the rest. SetChocoboWeaponUpdate raises the flag that UpdateChocoboWeapon
 * consumes.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PlayerChara : MonoBehaviour
{
	// パーティルーレットデバフ関連.
	private enum eSlotSet
	{
		none = 0,
		SevenFlash,
		ToySoldier,
		RandomSummon,
		LuckyGirl,
		MoogleDance,
		Fever,
		Joker,
		Rabbit,
		/// <summary>
		/// max comes after the last real entry, so its value equals the number of entries before
		/// it, none included.
		/// </summary>
		max
	}
	
	/// <summary>
	/// Stored as an int in mPremiumSkillState, and SetChocoboMove compares it with &gt;=
	/// playCommandEnd, so reordering these entries changes which states that check covers.
	/// </summary>
	private enum eAbilityState
	{
		init = 0,
		playCommandAction,
		playCommandMine,
		playCommandEnd,
		playSummonAction,
		playSummonMine,
		playSummonEnd,
		summonSkill,
		summonSkillEnd,
		nextSkill,
		comet,
		cometEnd,
		playJobSkillEnd,
		end,
		max,
	}
	
	// プレイヤーキャラのスキル.
	public enum ePlayerEvent
	{
		none = 0,
		haste,
		autoPotion,
		damageCharge,
		revengeMode,
		spilitWave,
		safetyGuard,
		arousal,
		angelo,
		shadowFang,
		helpOfFairy,
		quickDraw,
		friendThrow,
		praise,
		hissatsu,
		catchOut,
		redBeard,
		magicReflection,
		grandTrine,
		bomer,
		max,
	}
	
	// ブルー魔法のid.
	public enum eSkillBlueMagic
	{
		none = 0,
		goblinPunch,
		MagicHummer,
		WhiteWind,
		GuardOffa,
		TaneCannon,
		max,
	}
	
	// 下ごしらえのid.
	public enum eSkillPreparation
	{
		/// <summary>
		/// Numbering starts at zero. none is declared after max, so max still equals the six real
		/// entries.
		/// </summary>
		shadowFlare = 0,
		drainKiss,
		bomb,
		dragonPower,
		defence,
		bacchus,
		max,
		
		none = -1,
	}
	
	// 秘奥義用.
	private enum eThrow
	{
		none = 0,
		Dagger,
		Firebomb,
		Windmill,
		KitchenKnife,
		max,
	}
	
	public enum EAnim
	{
		Stay = 0,	///< 非戦闘中待機.
		Stand,			///< 戦闘待機.
		Joy,		///< 喜び.
		Down,		///< 死亡.
		Damage,	///< ダメージ.
		CAMotion,		///< コマンドアビリティーで発動する動作.
		In,			///< 戦闘開始時の移動モーション.
		
		Summon,			///< サモンモーション.
		SummonEnd,		///< サモンSE待ち.
		Out,			///< 戦闘終了時の移動モーション.

		SummonOtherStart,
		SummonDownEnd,
		SummonDownStart,
		
		/// <summary>
		/// The implicit values above run from Stay = 0 to SummonDownStart = 12, so Freeze = 13 and
		/// Sleep = 14 carry on that sequence explicitly. Skill jumps to 100.
		/// </summary>
		Freeze = 13,
		Sleep = 14,
		
		Attack = 15,
		SpAttack = 16,
		
		Skill = 100,
	}
	
	// プレミアムスキル関連.
	
	/// <summary>
	/// 天使の記すトリプレット.
	/// ボーナスが入るのはカード配布後なので事前にわからない.
	/// それゆえに、仮のバトルを設けダメージ量を取得.
	/// 本戦でそれらを参照し仮のバトルでプレイした結果に合わせる.
	/// </summary>
	private void PlayPremiumAngelo()
	{
		// Gathers every premium-skill master row with Cid 92, in the dictionary's enumeration
		// order. The indexes that GetAngeloId returns point into this list.
		int Cid = 92;
		List<m_unit_premium_skill> angeloList = new List<m_unit_premium_skill>();
		foreach (m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if (Cid == data.Cid)
			{
				angeloList.Add(data);
			}
		}

		// Puts the character into the premium-skill flow before a variant is chosen. All three
		// branches below share this setup.
		BattleCommon.StartBattleController();
		HideChara();
		mPremiumSkillState = (int)eAbilityState.playSummonAction;
		mIsPlayPremiumSkill = true;
		mPlayCaInterrupt = false;
		
		string abiName = string.Empty;
		// The MagicHummer variant is tried first. Its row's Param2 is passed to the enemy
		// controller, and it fires only when that check is true.
		int angeloIndex = GetAngeloId((int)eSkillBlueMagic.MagicHummer, angeloList);

		int param2 = angeloList[ angeloIndex ].Param2;
		bool isHpRate = gobjEnemyController.GetComponent<EnemyController>().IsHpRateMonsterActive( param2 );
		if (isHpRate == true)
		{
			abiName = "AbiStart_Prem_0441_01_Control";
			gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, abiName, Vector3.zero, Vector3.zero, false, false);			

			// Swaps this row's id and damage into premiumData just for the SetPremiumSkillDamage
			// call, then puts the saved values back. The call must sit between the swap and the
			// restore to use the row's numbers.
			int masterId = GameResData.player[mId].premiumData.master_id;
			int damage = GameResData.player[mId].premiumData.damage;
			GameResData.player[mId].premiumData.master_id = (int)angeloList[ angeloIndex ].Id;
			GameResData.player[mId].premiumData.damage = (int)angeloList[ angeloIndex ].DamageNum[0];
			SetPremiumSkillDamage( 1, null );
			GameResData.player[mId].premiumData.master_id = masterId;
			GameResData.player[mId].premiumData.damage = damage;
			return;
		}

		// Second choice, WhiteWind. Own HP rate times 100 is compared with the row's Param2, so a
		// rate of 0.3 gives 30, which fires when Param2 is 40.
		angeloIndex = GetAngeloId((int)eSkillBlueMagic.WhiteWind, angeloList);
		float param3 = angeloList[ angeloIndex ].Param2;
		if (((float)HpController.GetHpRate() * 100.0f) <= param3)
		{
			abiName = "AbiStart_Prem_0441_02_Control";
			gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, abiName, Vector3.zero, Vector3.zero, false, false);
			// This variant writes its damage straight into slot 0 of mDamageParam from the row's
			// Param0[0].
			mDamageParam[0].damage = angeloList[ angeloIndex ].Param0[0];
			return;
		}
		
		// Reached only when neither earlier branch returned, so variant 03 is the default.
		angeloIndex = GetAngeloId((int)eSkillBlueMagic.goblinPunch, angeloList);
		abiName = "AbiStart_Prem_0441_03_Control";
		gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, abiName, Vector3.zero, Vector3.zero, false, false);
	}
	
	/// <summary>
	/// Linear search that returns the index of the first row whose SkillId matches. If nothing
	/// matches it returns 0, so callers then read the first row of the list.
	/// </summary>
	private int GetAngeloId(int _skillId, List<m_unit_premium_skill> _angeloList)
	{
		for (int i = 0; i < _angeloList.Count; i++)
		{
			if (_angeloList[i].SkillId == _skillId)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 天使の記すトリプレットの探すスキル.
	/// プレミアムスキルのように発動する。
	/// </summary>
	/// <param name='_resumeTurn'>再開ターン.</param>
	private void SetAngeloSearch(int _resumeTurn = -1)
	{
		// Builds the same Cid 92 list as PlayPremiumAngelo and takes the row for skill id 1.
		int Cid = 92;
		List<m_unit_premium_skill> angeloList = new List<m_unit_premium_skill>();
		foreach (m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if (Cid == data.Cid)
			{
				angeloList.Add(data);
			}
		}
		int id = GetAngeloId(1, angeloList);
		// The default -1 means a fresh start, which passes the row's Param1[0]. On resume the
		// caller's saved turn goes into that argument instead.
		if (_resumeTurn == -1)
		{
			SetPremiumAbilityState(Define.eAbilityEffectType.angeloSearch, angeloList[id].Param0[0], angeloList[id].Param1[0], 0, false, -1, -1);
		}
		else
		{
			SetPremiumAbilityState(Define.eAbilityEffectType.angeloSearch, angeloList[id].Param0[0], _resumeTurn, 0, false, -1, -1);
		}
	}
	
	/// <summary>
	/// Returns the first master row matching both this player's cid and the given skill id, or null
	/// when none matches.
	/// </summary>
	private m_unit_premium_skill GetFairyPremiumSkill(int _skill_id)
	{
		int mCid = GameResData.player[mId].cid;
		foreach (m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if (mCid == data.Cid && _skill_id == data.SkillId)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the row for this player's cid whose SkillId is mPremSelectId + 1. It returns false,
	/// without touching the stored roll, when no row matches.
	/// </summary>
	private bool IsPlayViolent()
	{
		int mCid = GameResData.player[mId].cid;
		foreach (m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if (mCid == data.Cid && (int)mPremSelectId + 1 == data.SkillId)
			{
				// The decision uses the roll saved earlier in resumeBattle, and a new roll from 0
				// to 99 replaces it for the next call. A resumed battle therefore reads the same
				// pending value. Example: stored 35 with Rate 40 returns true.
				int tempRandId = QuestResData.resumeBattle.premSkillRandomAll[ mId ][ 0 ];
				QuestResData.resumeBattle.premSkillRandomAll[ mId ][ 0 ] = UnityEngine.Random.Range(0, 100);
				if (tempRandId < data.Rate)
				{					
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// エノキアンのセット.
	/// </summary>
	private void SetEnochianState( bool _start, bool _isResume = false )
	{
		// Only job id 178 is affected. For any other job the call does nothing.
		int jobId = GameResData.player[mId].jobId;
		if (jobId != 178)
		{
			return;
		}

		if (_start == true)
		{
			// When the buff is already set and this is not a resume, it only re-locks the
			// black-sorcery slots and returns. enochianAbilityTmp then keeps the originals saved
			// by the first start rather than the rewritten data.
			if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.enochian ) == true
				&& _isResume == false)
			{
				for (int j = 0; j < 4; j++)
				{					
					if (GameResData.player[mId].abilityData[j].isSet == false)
					{
						continue;
					}
					
					if (GameResData.player[mId].abilityData[j].data.sorceryType != Define.eSorceryType.black)
					{
						continue;
					}
					
					if (GameResData.player[mId].abilityData[j].data.attr[ 0 ] > 0 || GameResData.player[mId].abilityData[j].data.attr[ 1 ] > 0)
					{						
						GameResData.player[mId].abilityData[j].isReady = false;
	
						if (_isResume == false)
						{
							GameResData.player[mId].abilityCnt[j] = 5000;
						}
						gobjPlayerController.GetComponent<PlayerCharaController>().SetCommandAbilityPoint(0, false);
					}
				}
				return;
			}
		
			// Saves a clone of each set slot's data so the end branch can restore it. Slots with
			// isSet false stay null here.
			enochianAbilityTmp = new GameResData.CommandAbilityData[ 4 ];
			
			for (int j = 0; j < 4; j++)
			{
				if (GameResData.player[mId].abilityData[j].isSet == false)
				{
					continue;
				}
				
				enochianAbilityTmp[ j ] = GameResData.player[mId].abilityData[ j ].data.Clone();
			}
			
			// Rewrites each black-sorcery slot to master ability 91 if attr[0] is above 0,
			// otherwise to 92 if attr[1] is. attr[0] wins when both are set, and the attr array
			// itself is not overwritten.
			for (int j = 0; j < 4; j++)
			{
				if (GameResData.player[mId].abilityData[j].isSet == false)
				{
					continue;
				}
				
				if (GameResData.player[mId].abilityData[j].data.sorceryType != Define.eSorceryType.black)
				{
					continue;
				}
				
				m_unit_ability mUnitAbility = null;
				
				if (GameResData.player[mId].abilityData[j].data.attr[ 0 ] > 0)
				{
					mUnitAbility = MasterData.UnitAbilityData[ 91 ];
					GameResData.player[mId].abilityData[j].data.masterId = 91;
				}
				else if (GameResData.player[mId].abilityData[j].data.attr[ 1 ] > 0)
				{
					mUnitAbility = MasterData.UnitAbilityData[ 92 ];
					GameResData.player[mId].abilityData[j].data.masterId = 92;
				}
				
				if (mUnitAbility != null)
				{
					GameResData.player[mId].abilityData[ j ].data.id = mUnitAbility.EffectGrp;
					GameResData.player[mId].abilityData[ j ].data.name = mUnitAbility.Name;
					GameResData.player[mId].abilityData[ j ].data.invocCount = mUnitAbility.InvocCount;
					GameResData.player[mId].abilityData[ j ].data.effectValue = mUnitAbility.EffectParam0;
					GameResData.player[mId].abilityData[ j ].data.effectType = Define.eAbilityEffectType.damage;
				
					// Two percentage cuts are applied one after another, each truncated to an int.
					// Example: 100 with Fountain param0 20 gives 80, then Manafont 10 gives 72.
					int tmpInvoc = mUnitAbility.InvocCount;
		
					// クイックチャージ（秘奥義状態）.
					float invocDown = 0;
					if (GameResData.player[mId].skillData.id == Define.eSkill.s007_Fountain)
					{
						invocDown = GameResData.player[mId].skillData.param0;
					}
					
					tmpInvoc = (int)(tmpInvoc * ((100.0f - invocDown) / 100.0f));
					
					// 法術の杖.
					invocDown = 0;
					// invocDown is assigned rather than added, so if several Manafont additions
					// exist only the last one counts.
					for (int k = 0, maxk = GameResData.player[mId].equipMainWeapon.mysticAddition.Count; k < maxk; k++)
					{
						GameResData.MysticAdditionData addiData = GameResData.player[mId].equipMainWeapon.mysticAddition[k];
						if (addiData.type == m_mystic_additional.AdditionalType.Manafont)
						{
							invocDown = (int)addiData.param;
						}
					}
					
					tmpInvoc = (int)(tmpInvoc * ((100.0f - invocDown) / 100.0f));
					
					GameResData.player[mId].abilityData[ j ].invocSet = tmpInvoc;
					GameResData.player[mId].abilityData[ j ].isReady = false;

					// On resume the existing count is kept so saved progress survives. A fresh
					// start sets it to 5000.
					if (_isResume == false)
					{
						GameResData.player[mId].abilityCnt[ j ] = 5000;
					}
					gobjPlayerController.GetComponent<PlayerCharaController>().SetCommandAbilityPoint(0, false);
				}
			}
		}
		else
		{
			// End of the state. Black slots whose attr[0] or attr[1] is above 0 (still the
			// original values) get their saved data back, with the count reset to 0 and invocSet
			// reset to the restored invocCount.
			for (int j = 0; j < 4; j++)
			{
				if (GameResData.player[mId].abilityData[j].isSet == false)
				{
					continue;
				}
				
				if (GameResData.player[mId].abilityData[j].data.sorceryType != Define.eSorceryType.black)
				{
					continue;
				}			

				if (GameResData.player[mId].abilityData[j].data.attr[ 0 ] > 0)
				{
					GameResData.player[mId].abilityData[j].data = enochianAbilityTmp[ j ];
					GameResData.player[mId].abilityData[j].isReady = false;
					GameResData.player[mId].abilityCnt[j] = 0;
					GameResData.player[mId].abilityData[ j ].invocSet = GameResData.player[mId].abilityData[ j ].data.invocCount;
				}
				else if (GameResData.player[mId].abilityData[j].data.attr[ 1 ] > 0)
				{
					GameResData.player[mId].abilityData[j].data = enochianAbilityTmp[ j ];
					GameResData.player[mId].abilityData[j].isReady = false;
					GameResData.player[mId].abilityCnt[j] = 0;
					GameResData.player[mId].abilityData[ j ].invocSet = GameResData.player[mId].abilityData[ j ].data.invocCount;
				}			

				// Runs for every set black-sorcery slot, whether or not it was restored above.
				gobjPlayerController.GetComponent<PlayerCharaController>().UpdateLowAbility(mId);
			}
		}
	}
	
	/// <summary>
	/// 地雷設置のトリガー発動.
	/// </summary>
	public bool SetMineBullets( GameObject[] tag )
	{
		// Only job id 260 can trigger. Other jobs get false and no state changes.
		if( GameResData.player[mId].jobId != 260 )
		{
			return false;
		}
	
		this.gameObject.SetActive (true);
		
		for (int i = 0; i < gobjSkillTarget.Length; i++)
		{
			gobjSkillTarget[i] = null;
		}
		
		int sTagCnt = 0;
		// Packs the non-null tags that carry the MineBullets debuff into the front of
		// gobjSkillTarget, which was cleared above. sTagCnt ends as the number packed.
		for (int i = 0; i < tag.Length; i++)
		{
			if (tag[i] == null)
				continue;
			
			if (!tag[i].GetComponent<Enemy>().IsSetDebuff( EnemyDebuffIcon.eType.MineBullets) )
				continue;

			gobjSkillTarget[sTagCnt] = tag[i];
			sTagCnt++;
		}
		
		// The first packed target is hit at once. Any further targets are handled later by
		// UpdateMineBullets.
		gobjTargetObject = gobjSkillTarget[0];
		this.gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
		SetPremiumEvent( 1 );
		SetPremiumSkillDamage( 1, gobjTargetObject );
		mMineBulletsNum = sTagCnt;

		// With more than one target, a 30-unit timer starting at index 1 is armed, and the
		// remaining count drops by one for the hit just fired.
		if (sTagCnt > 1)
		{
			mIsSetMineBullets = true;
			mSetMineBulletsCnt = 30.0f;
			mSetMineBulletsId = 1;
			mMineBulletsNum--;
		}
		
		mIsMultiTarget = true;
		mAttackCnt = 0;
		
		// ターン.
		mTagCnt = 0;
		BattleCommon.StartBattleController();
		mPremiumSkillState = (int)eAbilityState.playSummonAction;
		mIsPlayPremiumSkill = true;
		mPlayCaInterrupt = false;
		
		gobjTargetObject.GetComponent<Enemy>().UpdateMineBullets();

		return true;
	}
	
	/// <summary>
	/// 地雷設置おかわり.
	/// </summary>
	private void UpdateMineBullets()
	{
		// Called every frame, it does nothing until SetMineBullets arms it.
		if( mIsSetMineBullets == false )
		{
			return;
		}

		// Scaling by deltaTime * 60 makes 30 units last about half a second at any frame rate,
		// which is 30 frames at 60 fps.
		mSetMineBulletsCnt -= Time.deltaTime * 60.0f;
		if (mSetMineBulletsCnt <= 0)
		{
			mSetMineBulletsCnt = 30.0f;
			// SetPremiumSkillDamage writes into slot 0. That result is copied into this target's
			// slot, and slot 0 then gets its saved value back so the first target's damage is
			// kept.
			float damageTmp = mDamageParam[0].damage;
			gobjTargetObject = gobjSkillTarget[mSetMineBulletsId];
			// The chain stops early if the next target no longer carries the MineBullets debuff.
			if (!gobjTargetObject.GetComponent<Enemy>().IsSetDebuff( EnemyDebuffIcon.eType.MineBullets) )
			{
				mIsSetMineBullets = false;
				return;
			}

			this.gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
			SetPremiumEvent( 1 );
			SetPremiumSkillDamage( 1, gobjTargetObject );
			mDamageParam[mSetMineBulletsId].damage = mDamageParam[0].damage;
			mDamageParam[mSetMineBulletsId].type = mDamageParam[0].type;
			mDamageParam[0].damage = damageTmp;
			
			gobjTargetObject.GetComponent<Enemy>().UpdateMineBullets();

			mSetMineBulletsId++;
			// Stops at the array end or at the first null, which is where the packing in
			// SetMineBullets ended.
			if (gobjSkillTarget.Length <= mSetMineBulletsId || gobjSkillTarget[mSetMineBulletsId] == null)
			{
				mIsSetMineBullets = false;
			}
			mMineBulletsNum--;
		}
	}
	
	// 地雷設置のプレイ判定.
	public bool IsPlayMineBullets()
	{
		// Returns true only for job 260 while a premium skill is playing.
		if( GameResData.player[mId].jobId != 260 )
		{
			return false;
		}

		return mIsPlayPremiumSkill;
	}
	

	/// <summary>
	/// プレミアムアビリティリスト再取得での最初のターン開始Id再設定.
	/// </summary>
	public void SetPremTurnStartId( int id )
	{
		mPremTurnStartId = id;
	}

	/// <summary>
	/// 健康な心 取得.
	/// </summary>
	/// <returns></returns>
	public int GetActiveBuffNum()
	{
		// Counts the active debuff-controller entries, then adds one for some skills while their
		// bonus is in effect. Example: 3 active plus WarCry with strUp above 0 gives 4. Skills not
		// listed add nothing.
		PlayerCharaDebuffController.DebuffData[] debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataAll();

		int activeNum = 0;
		for (int i = 0; i < debuffData.Length; i++)
		{
			if (debuffData[i].isActive == false)
			{
				continue;
			}
			activeNum++;
		}
		
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		switch (skillId)
		{
		case Define.eSkill.s036_WarCry:
		case Define.eSkill.s001_OverPower:
			if (GameResData.player[mId].skillBonus.strUp > 0)
			{
				activeNum++;
			}
			break;
		case Define.eSkill.s037_AstralPassage:
		case Define.eSkill.s023_MagicSword:
			if (GameResData.player[mId].skillBonus.skillQuest > 0)
			{
				activeNum++;
			}
			break;
		case Define.eSkill.s039_ShadowAlterEgo:
		case Define.eSkill.s012_AlterEgo:
			if (this.gameObject.GetComponent<BattleCharaCommon>().IsHide)
			{
				activeNum++;
			}
			break;
		case Define.eSkill.s045_Sange:
			if (GameResData.player[mId].skillBonus.skillPlayCnt > 0)
			{
				activeNum++;
			}
			break;
		}
		return activeNum;
	}
	
	/// <summary>
	/// パルズンロッド術.
	/// </summary>
	/// <returns></returns>
	public float GetWhiteMagicUp()
	{
		// Returns a multiplier. It is 1.0 when the buff is inactive, and param0 of 25 gives 1.25.
		PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.whiteAbilityUpOne );
		
		if (debuffData.isActive == false)
		{
			return 1.0f;
		}
		
		// 白魔法4.
		return (1.0f + (debuffData.param0 / 100.0f));
	}
	
	/// <summary>
	/// シンクロコンボインクリメント.
	/// </summary>
	public void CheckSortieSkill(int id)
	{
		// シンクロ検知.
		if( GameResData.player[ mId ].jobId  == 439 )
		{
			// 初発.
			if( QuestResData.leaderId == mId // 通常シンクロ
				|| mId == 4 )				 // 最終シンクロ.
			{
				// 最大を超えた後の初発は詠唱、反映しない.
				if( QuestResData.resumeBattle.leaderSkillCnt[ mId ] == 12 )
				{
					// Fires only when the count is exactly 12 before the increment, that is, on
					// the step that reaches the cap of 13. The second argument tells whether this
					// character is the caller's id.
					gobjPlayerController.GetComponent<PlayerCharaController>().SetLeaderSkillEffect( mId, mId == id );
				}
					
				// シンクロカウント増加.
				QuestResData.resumeBattle.leaderSkillCnt[ mId ]++;

				// シンクロ最大.
				if( QuestResData.resumeBattle.leaderSkillCnt[ mId ] > 13 )
				{
					// Clamps at 13, so 13 becomes 14 and is then set back to 13.
					QuestResData.resumeBattle.leaderSkillCnt[ mId ] = 13;
				}
			}

			// イレズミ竜.		
			PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.eyebrowsDragon );
			// The dragon buff keeps its own counter in premCount with the same cap of 13. It is
			// checked whether or not this character passed the leader check above.
			if (debuffData.isActive == true)
			{
				QuestResData.resumeBattle.premCount[ mId ]++;
				// シンクロ最大.
				if( QuestResData.resumeBattle.premCount[ mId ] > 13 )
				{
					QuestResData.resumeBattle.premCount[ mId ] = 13;
				}
				// Total boost equals stacks times the buff's param0. Example: 5 stacks times 4
				// gives 20, which UpdateSortieParam turns into 1.2.
				int allParam = QuestResData.resumeBattle.premCount[ mId ] * debuffData.param0;
				UpdateSortieParam( allParam );
			}
		}
	}
	
	
	/// <summary>
	/// シンクロコンボデクリメント.
	/// </summary>
	public void DownSortieSkill()
	{
		// シンクロ検知.
		if( GameResData.player[ mId ].jobId  == 439 )
		{
			// Mirrors CheckSortieSkill, but with no effect call and a floor of 0 instead of a cap.
			if( QuestResData.leaderId == mId // 通常シンクロ
				|| mId == 4 )				 // 最終シンクロ.
			{
				// シンクロカウント減少.
				QuestResData.resumeBattle.leaderSkillCnt[ mId ]--;
				
				// シンクロ最小.
				if( QuestResData.resumeBattle.leaderSkillCnt[ mId ] < 0 )
				{
					QuestResData.resumeBattle.leaderSkillCnt[ mId ] = 0;
				}
			}

			// イレズミ竜.		
			PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.eyebrowsDragon );
			if (debuffData.isActive == true)
			{
				QuestResData.resumeBattle.premCount[ mId ]--;
				// シンクロ最小化.
				if( QuestResData.resumeBattle.premCount[ mId ] < 0 )
				{
					QuestResData.resumeBattle.premCount[ mId ] = 0;
				}
				// Recomputed from the lowered count, so the boost shrinks step by step and reaches
				// 1.0 at zero stacks.
				int allParam = QuestResData.resumeBattle.premCount[ mId ] * debuffData.param0;
				UpdateSortieParam( allParam );
			}
		}
	}
	
	/// <summary>
	/// シンクロアップ（ダウン）.
	/// </summary>
	private void UpdateSortieParam( int param)
	{
		// Maps percent to a multiplier, so 20 becomes 1.2 and 0 becomes 1.0, then writes it back
		// through UpdateStatus.
		GameResData.CharaStatus charaStatusTmp = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		charaStatusTmp.sortieParam = 1.0f + (param / 100.0f);
		this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(charaStatusTmp);
	}

	
	/// <summary>
	/// チョコボの移動.
	/// </summary>
	public void SetChocoboMove()
	{
		// Off the battlefield it enters. On the field the branches are checked in order: at or
		// past playCommandEnd it does nothing, then hidden, then reset position, then the stand
		// animation.
		if (mIsBattleField == false)
		{
			SetIn();
		}
		else
		{
			if (mPremiumSkillState >= (int)eAbilityState.playCommandEnd)
			{
			}
			else if (mIsHide)
			{
				ShowCharaAnimEnd();
				this.gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
			}
			else if (mIsResetPosition == true)
			{
				SetStealMove();
			}
			else
			{
				ChangeAnim( EAnim.Stand );
			}
		}
	}
	
	/// <summary>
	/// 待機アニメ.
	/// </summary>
	public void SetStand()
	{
		ChangeAnim( EAnim.Stand );
	}
	
	/// <summary>
	/// コマンドアビリティの交換.
	/// </summary>
	public void ChangeChocoboAbility(int memento)
	{
		// Only job id 121, with the magicReflection buff set and memento equal to 1, clears the
		// flag and resets that debuff entry.
		int jobId = GameResData.player[mId].jobId;
		if (jobId == 121)
		{
			if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.magicReflection) == true
				&& memento == 1)
			{
				mIsMagicReflection = false;
				gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest(65);
			}
		}
	}
	
	public void UpdateChocoboAbility()
	{
		// For each set slot whose effect is not yet enabled, the effect is joined. The controller
		// is reinitialized once, and only if anything was joined.
		LeaderSkill.CheckSkillAwake(false);
		
		bool isJoin = false;
		for (int i = 0; i < 4; i++)
		{
			if (GameResData.player[mId].abilityData[i].isSet == false)
			{
				continue;
			}
			
			int id = GameResData.player[mId].abilityData[i].data.id;
			Define.eAbilityType type = GameResData.player[mId].abilityData[i].data.type;
			
			string abiName = gobjAttackEffect.GetComponent<AttackEffectController>().GetAbilityName(id, type);
			
			if (gobjAttackEffect.GetComponent<AttackEffectController>().IsEnableAbility(abiName) == false)
			{
				gobjAttackEffect.GetComponent<AttackEffectController>().JoinAbility(id, type, gobjAttackEffect);
				isJoin = true;
			}
		}
		
		if (isJoin == true)	
		{
			gobjAttackEffect.GetComponent<AttackEffectController>().Initialize(this.gameObject);
		}
		
		// 魔法剣オートスペル追加.
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		// Cleared on every call, so non-MagicSword skills always end with -1.
		mMagicSwordId = -1;
		if (skillId == Define.eSkill.s023_MagicSword)
		{
			// Only slot 1 is examined. A non-attack type breaks the loop on its first pass.
			// Otherwise it takes the first of 8 attribute indexes above 0, so attr [0,0,3,...]
			// gives 2.
			int actionId = 1;
			mMagicSwordId = -1;
			if (GameResData.player[mId].abilityData[actionId].isSet == true)
			{
				// 物理.
				for (int j = 0; j < 8; j++)
				{
					if (GameResData.player[mId].abilityData[actionId].data.attackType != Define.eAbilityAttackType.attack)
					{
						break;
					}
					
					int tmpAttr = GameResData.player[mId].abilityData[actionId].data.attr[j];
					
					// 属性なし以外.
					if (tmpAttr > 0)
					{
						mMagicSwordId = (int)j;
						break;
					}
				}
				
			}
			// isMagicSword follows whether an attribute was found, and every skillAttribute entry
			// is zeroed before the status is written back.
			GameResData.CharaStatus charaStatusTmp = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
			charaStatusTmp.isMagicSword = mMagicSwordId != -1 ? true : false;
			for (int i = 0; i < charaStatusTmp.skillAttribute.Length; i++)
			{
				charaStatusTmp.skillAttribute[i] = 0;
			}
			this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(charaStatusTmp);
		}
	}
	
	public void UpdateChocoboState()
	{
		// バトルが始まる前にチョコボ.
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.arousal) == true)
		{
			// Each buff check below recomputes atk from the player record, so when several apply,
			// the last applied value is the one kept.
			UpdateStrUpState(GameResData.player[mId].premiumData.param0);
		}
		
		// バトルが始まる前にチョコボ.
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.superNova) == true
			|| gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.grandCross) == true)
		{
			m_unit_premium_skill data = GetCosmosParam();
			UpdateStrUpState(data.Param0[0]);
		}
		
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.completeAltema) == true)
		{
			PlayerCharaDebuffController.DebuffData debuffState = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.completeAltema );
			
			// mPremMsgCnt takes the buff's option before GetChaosNumState(true) is called. The
			// result is multiplied by 100 to give the percent UpdateStrUpState expects.
			mPremMsgCnt = debuffState.option;
			UpdateStrUpState( GetChaosNumState(true) * 100.0f );
		}
	}
	
	public void UpdateBaseStatus()
	{
		GameResData.CharaStatus charaStatusTmp = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		
		charaStatusTmp.maxHp = GameResData.player[mId].maxHp;
		charaStatusTmp.hp = GameResData.player[mId].hp;
		charaStatusTmp.strength = GameResData.player[mId].strength;
		charaStatusTmp.intelligence = GameResData.player[mId].intelligence;
		charaStatusTmp.agility = GameResData.player[mId].agility;
		charaStatusTmp.luck = GameResData.player[mId].luck;
		charaStatusTmp.def = GameResData.player[mId].def;
		charaStatusTmp.mdef = GameResData.player[mId].mdef;
		charaStatusTmp.baseStr = GameResData.player[mId].baseStr;
		charaStatusTmp.baseInt = GameResData.player[mId].baseInt;
		charaStatusTmp.critical = GameResData.player[mId].critical;
		charaStatusTmp.avoid = GameResData.player[mId].avoid;
		// Copies element by element up to the player array's length, so the status array needs at
		// least that many entries.
		for (int i = 0; i < GameResData.player[mId].atkAttribute.Length; i++)
		{
			charaStatusTmp.atkAttribute[i] = GameResData.player[mId].atkAttribute[i];
		}
		charaStatusTmp.equipMainWeapon = GameResData.player[mId].equipMainWeapon;
		
		this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(charaStatusTmp);
	}
	
	private void UpdateStrUpState(float _param)
	{
		GameResData.CharaStatus charaStatusTmp = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// atk = baseStr * param / 100 + (atk - baseStr). Example: atk 150, baseStr 100, param 130
		// gives 130 + 50 = 180. Both inputs come from the player record, so repeated calls do not
		// compound.
		int strAtkTmp = (int)(GameResData.player[mId].atk - GameResData.player[mId].baseStr);
		int baseStrTmp = (int)(GameResData.player[mId].baseStr * (_param / 100.0f));
		
		charaStatusTmp.atk = baseStrTmp + strAtkTmp;
		this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(charaStatusTmp);
	}
	
	// チョコボの装備武器を切り替えます
	public void	SetChocoboWeaponUpdate()
	{
		// Only raises the flag. The actual swap happens on the next UpdateChocoboWeapon call.
		mIsChocoboChangeWeapon = true;
	}
	public void	UpdateChocoboWeapon()
	{
		if(!mIsChocoboChangeWeapon) return;
		
		CharacterLoader.CharaData	chData = CharacterLoader.GetData(mId);

		matWeaponEffect = null;
		// With weaponType 2, it scans every fourth material for a name containing the weapon
		// effect's name and takes the first match. If none matches, matWeaponEffect stays null.
		if(GameResData.player[ mId ].weaponType == 2)	// 銃装備.
		{
			int GunNo = GameResData.player[ mId ].weaponId;
			Material[] MatList = chData.weaponEffect.GetComponentInChildren<Script_SpriteStudio_Root>().TableMaterial;
			for(int i=0; i<MatList.Length; i += 4)
			{
				if(MatList[i].name.IndexOf(chData.weaponEffect.name) >= 0)
				{
					matWeaponEffect = MatList[i];
					break;
				}
			}
		}
		
		gobjJobSkill.GetComponent<JobSkillController>().SetMaterial(null, chData.weaponMaterial, matWeaponEffect);
		CharaMgr cm= gameObject.GetComponentInChildren<CharaMgr>();
		cm.SetWeaponMaterial(chData.weaponMaterial);
		cm.SetWeaponUpdate();
		
		// Basic attack effects are rejoined for the new weapon, then the flag is cleared and the
		// effect controller is reinitialized.
		JoinBasicAttackEffect();
		 
		mIsChocoboChangeWeapon = false;
		gobjAttackEffect.GetComponent<AttackEffectController>().Initialize(this.gameObject);
	}
	
	/// <summary>
	/// One damage slot per target. Slot 0 is the working slot that SetPremiumSkillDamage fills, as
	/// UpdateMineBullets relies on.
	/// </summary>
	public struct DamageParam
	{
		public float damage;
		public bool isCritical;
		public DamageController.eDamageResultType type;
	}
	
	struct MoveData
	{
		public bool		isActive;
		public Vector3	targetPos;
		public Vector3	moveVec;
		public float	moveCnt;
	}
}
