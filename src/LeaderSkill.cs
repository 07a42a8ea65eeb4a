/*
 * Turns leader-skill master data into party-wide bonus tables. For the leader slot and the Friend
 * slot, CheckSkillAwakeSub tests the skill's input condition (InParam, with threshold InNum)
 * through the private Check helpers. When the condition holds, UpdateParam converts the value for
 * the skill's level into entries of the shared GameResData.leaderSkill object: rates go into param
 * and weaponParam, and additive integers go into num and weaponNum. CheckSkillAwake and CalcUpdate
 * each call Initialize on that object first, so one pass adds up both characters' contributions
 * without stacking onto earlier passes. GetRate, GetNum and GetCalcParam only read those tables,
 * so they reflect whichever pass ran last.
 */
using UnityEngine;

//=============================================================================
/*!
 *	@brief		リーダースキル制御
 *	@par		（概要）
 *				・リーダースキルを管理する
 */
//=============================================================================
public class LeaderSkill : MonoBehaviour
{
    /// <summary>
    /// Holds the isBattle value last given to CheckSkillAwakeSub. The condition helpers, and the
    /// value helpers used by UpdateParam, read it instead of taking a parameter. It is written only
    /// after the skill-id check passes, so a slot without a skill leaves the previous value in
    /// place.
    /// </summary>
    private static bool mIsBattle = false;
    /// <summary>
    /// Cleared only at the start of CheckSkillAwake. UpdateParam sets it for rate-type lo039 and
    /// lo059 outputs. CalcUpdate never clears it, so after that call it can still carry a value
    /// from the last CheckSkillAwake.
    /// </summary>
    private static bool mIsEmperor = false;

	/// <summary>
	/// All state is static, so an instance carries nothing of its own.
	/// </summary>
	public LeaderSkill()
    {

    }

    //---------------------------------------------------------------
    /*! @brief	皇帝フラグ取得 */
    //---------------------------------------------------------------
    public static bool IsEmperor()
    {
        // Reflects the last CheckSkillAwake pass, plus any UpdateParam runs since then through
        // CalcUpdate.
        return mIsEmperor;
    }

    //---------------------------------------------------------------
    /*! @brief	稼動中か取得
     *  @param  [playerId]      プレイヤーID
     */
    //---------------------------------------------------------------
    public static bool IsActive(int playerId)
    {
		// Reads isPlaying, which only CalcUpdate writes. CheckSkillAwake stores its result in
		// isActive instead, so this can lag behind a fresh CheckSkillAwake.
		return GameResData.player[playerId].leaderSkillData.isPlaying;
    }

    //---------------------------------------------------------------
	/*! @brief	稼動中か取得
      * @param  [outp]          出力前のスキル種別
      */
	//---------------------------------------------------------------
    public static bool IsActive(Define.eLeaderSkillOut outp)
    {
        // The enum value is cast straight to an index into param. The test is strictly greater
        // than zero, so the answer depends on the baseline that Initialize stores and on guard
        // outputs being subtracted rather than added.
        return GameResData.leaderSkill.param[(int)outp] > 0.0f;
    }

    //---------------------------------------------------------------
	/*! @brief	発動率取得
      * @param  [outp]          出力前のスキル種別
      */
	//---------------------------------------------------------------
    public static float GetRate( Define.eLeaderSkillOut outp )
    {
		// Returns the accumulated rate. For rate-type skills UpdateParam adds outV / 100, so a
		// level value of 20 contributes 0.2 on top of whatever Initialize stored.
		return GameResData.leaderSkill.param[(int)outp];
	}

    //---------------------------------------------------------------
	/*! @brief	加算取得
      * @param  [outp]          出力前のスキル種別
      */
	//---------------------------------------------------------------
    public static int GetNum(Define.eLeaderSkillOut outp)
    {
		// Additive entries are integer sums of truncated outV from non-rate skills. The lo080
		// entry also receives the LimitBreak value from the sortie table.
		return GameResData.leaderSkill.num[ (int)outp ];
	}

    //---------------------------------------------------------------
	/*! @brief	特定属性武器の出力取得 
      *  @param	[wId]		武器種別
      */
	//---------------------------------------------------------------
	public static float GetWeaponRate(int wId)
	{
		// Indexed by weapon kind. It is filled by lo019 at the skill's Weapon column and by lo063
		// for the slot's own weapon group.
		return GameResData.leaderSkill.weaponParam[wId];
	}

    //---------------------------------------------------------------
	/*! @brief	特定属性武器の出力加算取得
     *  @param	[wId]		武器種別
     */
	//---------------------------------------------------------------
	public static int GetWeaponNum(int wId)
	{
		// Only the additive branch of lo019 writes this table.
		return GameResData.leaderSkill.weaponNum[wId];
	}

    //---------------------------------------------------------------
	/*! @brief	スキル性能計算
      */
	//---------------------------------------------------------------
    public static float GetCalcParam(Define.eLeaderSkillOut outp, float baseNum )
    {
        // Rate first, then addition. With baseNum 200, a rate of 1.2 and a num of 15, the result
        // is 200 × 1.2 + 15 = 255; swapping the two steps would give 258.
        baseNum *= GetRate(outp);
		baseNum += GetNum(outp);
	
		return baseNum;
	}

    //---------------------------------------------------------------
	/*! @brief      リーダースキル性能更新
        @note       ステータス画面で使用
        @note       リーダーと助っ人１の２体分をチェック
     */
	//---------------------------------------------------------------
    public static void CalcUpdate()
    {
		// Creates the bonus object on first use. Initialize then clears it, so this pass's totals
		// do not stack on the previous pass.
		if( GameResData.leaderSkill == null ){ GameResData.leaderSkill = new GameResData.LeaderSkillBonus(); }
		GameResData.leaderSkill.Initialize();

		// リーダー
		bool isPlaying = false;
		// Slot index of the party leader; it is remapped below when that slot cannot serve as
		// leader.
		int id = QuestResData.leaderId;
		
		// 助っ人リーダーである場合は、リーダーとして機能しない
		if( QuestResData.leaderId >= (int)Define.ePartyEnemy.Friend )
		{
			// A leader id at or above Friend means the helper is leading, so slot 0's skill is
			// used instead.
			id = 0;
		}
		// A negative leader id would be an invalid array index, so it also falls back to slot 0.
		if (id < 0)
		{
			id = 0;
		}

		// ステート情報を毎回リセット
		GameResData.player[id].leaderSkillData.isPlaying = false;

		// A skill already marked isActive by CheckSkillAwake is taken as running without a new
		// test. On this path mIsBattle is not rewritten, so the UpdateParam helpers see whatever
		// the previous CheckSkillAwakeSub call left.
		if( GameResData.player[id].leaderSkillData.isActive )
		{
			isPlaying = true;
		}
		else
		{
			// Otherwise the condition is tested with isBattle true. Battle-only conditions may
			// pass here, while out-of-battle checks such as CheckSex, CheckSelease or the stat
			// checks return false.
			isPlaying = CheckSkillAwakeSub(id, true);
		}

		if( isPlaying )
		{
			// Adds this slot's contribution to the freshly initialised tables, using the level
			// stored in the slot's own leaderSkillData.
			UpdateParam( GameResData.player[id].leaderSkillData.id, 
						 GameResData.player[id].leaderSkillData.lv,
						 id );
		}

		// ステート情報格納
		GameResData.player[id].leaderSkillData.isPlaying = isPlaying;

        // 助っ人１の計算
		if( GameResData.player[(int)Define.ePartyEnemy.Friend].enable == false ){ return; }

		// The Friend slot is handled second, and its output adds onto the same tables as the
		// leader's because Initialize ran only once at the top. A disabled Friend slot ends the
		// method early and leaves its isPlaying untouched.
		int id1 = (int)Define.ePartyEnemy.Friend;

		// ステート情報を毎回リセット
		GameResData.player[id1].leaderSkillData.isPlaying = false;
	
		// Same rule as for the leader: a stored isActive skips the re-test.
		if( GameResData.player[id1].leaderSkillData.isActive )
		{
			isPlaying = true;
		}
		else
		{
			// Re-test with isBattle true. When the Friend has a skill, this also overwrites
			// mIsBattle.
			isPlaying = CheckSkillAwakeSub(id1, true);
		}
	
		// isPlaying is reused from the leader block, but both branches above reassign it, so no
		// leader value carries over.
		if( isPlaying )
		{
			UpdateParam( GameResData.player[id1].leaderSkillData.id, 
						 GameResData.player[id1].leaderSkillData.lv, 
						 id1 );
		}

		// ステート情報格納
		GameResData.player[id1].leaderSkillData.isPlaying = isPlaying;
	}


    //---------------------------------------------------------------
	/*! @brief	リーダースキル発動チェック
      *  @param	[isBattle]	戦闘中か否か
	  */
	//---------------------------------------------------------------
	public static void CheckSkillAwake( bool isBattle = false )
	{
		// This is the only entry point that clears the emperor flag before UpdateParam can set it
		// again.
		mIsEmperor = false;

		if( GameResData.leaderSkill == null ){ GameResData.leaderSkill = new GameResData.LeaderSkillBonus(); }
		// Reset on every call, so repeated checks during battle do not pile up bonuses.
		GameResData.leaderSkill.Initialize();

		// リーダー
		int id = QuestResData.leaderId;

		// 助っ人リーダーである場合は、リーダーとして機能しない
		if( QuestResData.leaderId >= (int)Define.ePartyEnemy.Friend )
		{
			// Same leader remapping as in CalcUpdate: a helper leader uses slot 0's skill.
			id = 0;
		}

		// Tests the raw leaderId; when it is negative, id falls back to slot 0.
		if( QuestResData.leaderId < 0 )
		{
			id = 0;
		}

		// isBattle defaults to false, which makes battle-only conditions fail and lets
		// out-of-battle ones be tested.
		bool isSkill = CheckSkillAwakeSub(id,isBattle);

		// フラグ更新
		GameResData.player[id].leaderSkillData.isActive = isSkill;

		if( isSkill )
		{
			// Only the leader's bonus is applied in this method.
			UpdateParam( GameResData.player[id].leaderSkillData.id, 
						 GameResData.player[id].leaderSkillData.lv, 
						 id );
		}

        // 助っ人１の計算
		int id1 = (int)Define.ePartyEnemy.Friend;

		// The Friend slot is tested without checking enable, and no UpdateParam follows, so only
		// isActive is stored. Its bonus reaches the tables only when CalcUpdate later sees
		// isActive set.
		isSkill = CheckSkillAwakeSub(id1,isBattle);

		// フラグ更新
		GameResData.player[id1].leaderSkillData.isActive = isSkill;
	}

    //---------------------------------------------------------------
	/*! @brief	リーダースキル発動チェック（指定IDでチェックするバージョン）
      *  @param	[id]	チェック対象のID
	  *  @param	[isBattle]	戦闘中か否か
	  */
	//---------------------------------------------------------------
	public static bool CheckSkillAwakeSub( int id, bool isBattle = false )
	{
		// リーダースキル無し
		if( GameResData.player[id].leaderSkillData.id <= 0 )
		{
			// A skill id of zero or below means no leader skill. The return happens before
			// mIsBattle is written.
			return false;
		}

		// Shared with every helper the switch below calls, and with the UpdateParam helpers that
		// run later in the same pass.
		mIsBattle = isBattle;

		int leaderSkillId = GameResData.player[id].leaderSkillData.id;
		// Indexer lookup by the slot's skill id.
		m_unit_leader_skill masterData = MasterData.UnitLeaderSkillData[leaderSkillId];

		// InNum is a single threshold whose meaning depends on the condition. It is a head count
		// for the sex and attack checks, a percentage for the gauge and HP checks, and a raw value
		// for the stat checks.
		int preNum = masterData.InNum;
		// InParam picks which condition below is evaluated.
		Define.eLeaderSkillIn preType = (Define.eLeaderSkillIn)masterData.InParam;

		switch( preType )
		{
		case Define.eLeaderSkillIn.none:               // 无条件
			// No condition: the skill always runs, in and out of battle.
			return true;
		
		case Define.eLeaderSkillIn.li001_AllMen:        // 男性パーティ
			// The party-wide variants include the slot itself, and every counted member must
			// match.
			return CheckSex(id, Define.eSex.male, true);
        
		case Define.eLeaderSkillIn.li002_AllWoman:      // 女性パーティ
			return CheckSex(id, Define.eSex.female, true);
        
		case Define.eLeaderSkillIn.li003_OtherMen:      // 男性限定
			// These variants skip the slot itself and also require at least one other counted
			// member.
			return CheckSex(id, Define.eSex.male);
        
		case Define.eLeaderSkillIn.li004_OtherWoman:    // 女性限定
			return CheckSex(id, Define.eSex.female);
        
		case Define.eLeaderSkillIn.li005_Series:        // シリーズ統一
            // Every enabled slot, including this one, must share this slot's Selease value.
            return CheckSelease(id);

		case Define.eLeaderSkillIn.li006_JobMemoria:       // ジョブメモリア無し
            // Passes when at least one counted member is not IsPremium.
            return CheckJobMemoria();

		case Define.eLeaderSkillIn.li007_WeaponMore:      // 装備武器の種類が複数
            // preNum is the required count of members in the same weapon group, this slot
            // included.
            return CheckWeaponType(id, preNum, true );

		case Define.eLeaderSkillIn.li008_WeaponLess:      // 装備武器の種類が单一
            return CheckWeaponType(id, preNum, false );

		case Define.eLeaderSkillIn.li009_NoAbility:   // 装備アビリティなし
            return CheckAbilitySet();

		case Define.eLeaderSkillIn.li010_SetBuff:   // バフアビ+５
			// CheckBuffState returns !isSet outside battle, so this is false there. In battle it
			// is true when IsActiveState(true, all) reports an active state.
			return CheckBuffState(true);

		case Define.eLeaderSkillIn.li011_NoBuff:   // デバフなし
			// Outside battle CheckBuffState(false) returns true, so this yields false. In battle
			// it is true only when IsActiveState reports no active state.
			return !CheckBuffState(false);

		case Define.eLeaderSkillIn.li012_AttackNum:      // 攻撃人数固定数値
			// Type 0 demands an exact attackNum, type 1 at least preNum, and any other type at
			// most preNum.
			return CheckAttackMember(preNum,0);

		case Define.eLeaderSkillIn.li013_MementoPower:
			// Each memento case compares against QuestResData.memento.type and passes only in
			// battle.
			return CheckMemento( Define.eMemento.power );

		case Define.eLeaderSkillIn.li014_MementoWisdom:
			return CheckMemento( Define.eMemento.wisdom );

		case Define.eLeaderSkillIn.li015_MementoPraver:
			return CheckMemento( Define.eMemento.prayer );

		case Define.eLeaderSkillIn.li016_MementoDefence:
			return CheckMemento( Define.eMemento.defence );

		case Define.eLeaderSkillIn.li017_BreakGaugeMore:
			// Break gauge checks pass only while a break is active.
			return CheckBreakGauge(preNum,true);

		case Define.eLeaderSkillIn.li018_BreakGaugeLess:
			return CheckBreakGauge(preNum,false);

		case Define.eLeaderSkillIn.li019_RementGaugeMore:
			// Compares the floored percentage of GetBreakRate with preNum.
			return CheckRementGauge(preNum,true);

		case Define.eLeaderSkillIn.li020_RementGaugeLess:
			return CheckRementGauge(preNum,false);

		case Define.eLeaderSkillIn.li021_PaintMore:
			// Compares QuestResData.paintNum with preNum, inclusive both ways.
			return CheckPaintNum(preNum,true);
            
		case Define.eLeaderSkillIn.li022_PaintLess:
			return CheckPaintNum(preNum,false);

		case Define.eLeaderSkillIn.li023_PartyHpEqual:
			// The HP type mirrors the attack type: 0 means equal, 1 means at least, 2 means at
			// most.
			return CheckHpRate(preNum,0);

		case Define.eLeaderSkillIn.li024_PartyHpMore:
			return CheckHpRate(preNum,1);

		case Define.eLeaderSkillIn.li025_PartyHpLess:
			return CheckHpRate(preNum,2);

		case Define.eLeaderSkillIn.li026_StrMore:       // 筋力の上位２名
			// The stat checks compare only this slot's own value with preNum; no other member is
			// looked at.
			return CheckStr(id,true, preNum);

		case Define.eLeaderSkillIn.li027_StrLess:       // 筋力の下位２名
			return CheckStr(id,false,preNum);

		case Define.eLeaderSkillIn.li028_IntMore:
			return CheckInt(id,true,preNum);

		case Define.eLeaderSkillIn.li029_IntLess:
			return CheckInt(id,false,preNum);

		case Define.eLeaderSkillIn.li030_AgiMore:
			return CheckAgi(id,true,preNum);

		case Define.eLeaderSkillIn.li031_AgiLess:
			return CheckAgi(id,false,preNum);

		case Define.eLeaderSkillIn.li032_LukMore:
			return CheckLuck(id,true,preNum);

		case Define.eLeaderSkillIn.li033_LukLess:
			return CheckLuck(id,false,preNum);

		case Define.eLeaderSkillIn.li034_DefMore:
			return CheckDef(id,true,preNum);

		case Define.eLeaderSkillIn.li035_DefLess:
			return CheckDef(id,false,preNum);

		case Define.eLeaderSkillIn.li036_MdefMore:
			return CheckMdef(id,true,preNum);

		case Define.eLeaderSkillIn.li037_MdefLess:
			return CheckMdef(id,false,preNum);

		case Define.eLeaderSkillIn.li038_AttackNumMore:
			return CheckAttackMember(preNum,1);

		case Define.eLeaderSkillIn.li039_AttackNumLess:
			return CheckAttackMember(preNum,2);

		case Define.eLeaderSkillIn.li040_MenMore:
			// Counts members carrying the given sex flag and compares the count with preNum.
			return CheckSexNum(Define.eSex.male,preNum,true);

		case Define.eLeaderSkillIn.li041_MenLess:
			return CheckSexNum(Define.eSex.male,preNum,false);

		case Define.eLeaderSkillIn.li042_WomenMore:
			return CheckSexNum(Define.eSex.female,preNum,true);

		case Define.eLeaderSkillIn.li043_WomenLess:
			return CheckSexNum(Define.eSex.female,preNum,false);

		case Define.eLeaderSkillIn.li044_DebuffOne:
			// Only this slot's isDebuffGrant matters; li048 instead passes if any slot has it.
			return CheckDebuff(id);

		case Define.eLeaderSkillIn.li045_NoAbilityOne:  // 装備アビリティなし（＋リーダー）
			return CheckAbilitySetOne(id);

		case Define.eLeaderSkillIn.li046_TurnEven:
			// Based on the parity of battleTurn, and never true on turn 0.
			return CheckTurnNum(true);

		case Define.eLeaderSkillIn.li047_TurnOdd:
			return CheckTurnNum(false);

		case Define.eLeaderSkillIn.li048_DebuffAll:
			return CheckDebuffAll();

		case Define.eLeaderSkillIn.li049_WhenDead:
			return CheckDead();

		case Define.eLeaderSkillIn.li050_WaveWeapon:
			// True when some other counted member has a wave weapon, and only out of battle.
			return CheckWave(id);

		case Define.eLeaderSkillIn.li051_WeaponOver:
			// Fixed threshold 2. With this slot counted as 1, at least one other member must share
			// its weapon group.
			return CheckWeaponType(id, 2, true );

		case Define.eLeaderSkillIn.li052_MonsterNum:
			// These conditions only need battle. The size of the effect is computed later in
			// UpdateParam from monster count, puzzle speed or battle number.
			return mIsBattle;

		case Define.eLeaderSkillIn.li053_MonsterKill:
			if( mIsBattle == false ){ return false; }

			// Needs a count above zero for this slot in leaderSkillCnt; UpdateParam then
			// multiplies by that count.
			return (QuestResData.resumeBattle.leaderSkillCnt[id] > 0);

		case Define.eLeaderSkillIn.li054_PuzzleSpeed:
			return mIsBattle;

		case Define.eLeaderSkillIn.li055_BattleStart:
			return mIsBattle;

		case Define.eLeaderSkillIn.li056_PremiumSkill:

			if( mIsBattle == false ){ return false; }

			// Needs at least one premium skill use; UpdateParam scales the value by
			// premiumSkillCnt.
			return (QuestResData.resumeBattle.premiumSkillCnt > 0);

		case Define.eLeaderSkillIn.li057_FriendSet:
			return CheckFriendSet(id);

		case Define.eLeaderSkillIn.li058_None:
			// li058 never activates.
			return false;

		case Define.eLeaderSkillIn.li059_SortieNum:
			if( mIsBattle == false ){ return false; }
			// Same test as li053; UpdateParam then looks up sortie data by the exact count.
			return (QuestResData.resumeBattle.leaderSkillCnt[id] > 0);
		}

        // Any InParam not listed leaves the skill inactive.
        return false;
	}

	//---------------------------------------------------------------
	/*! @brief	性別条件一致チェック
	  *  @param	[id]        チェック対象のID
	  *  @param	[sex]		性別区分
      *  @param	[isSelfCheck]	自分を含めるか( true:含める )
	  */
	//---------------------------------------------------------------
	private static bool CheckSex( int myId, Define.eSex checkSex, bool isSelfCheck = false )
	{
		// Out-of-battle only: during battle the sex conditions always fail.
		if( mIsBattle ){ return false; }

		int num = 0;

		// マスター側が男性のみの場合、分岐に関わらずこれを適用する
		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			// Disabled slots, jobless slots (negative jobId) and slots with an unknown master are
			// skipped and not counted.
			if( GameResData.player[i].enable == false ){ continue; }

			if( isSelfCheck == false )
			{
				if( myId == i ){ continue; }
			}

			if( GameResData.player[i].jobId < 0 ){ continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			switch( checkSex )
			{
			case Define.eSex.male:
				// The first counted member without the Male flag fails the whole check. A member
				// with both flags set passes either sex.
				if( MasterData.UnitCharacterData[masterId].Male == false )
				{
					return false;
				}
				break;

			case Define.eSex.female:
				if( MasterData.UnitCharacterData[masterId].Female == false )
				{
					return false;
				}
				break;
			}

			// num counts the members that passed. It is used only for the others-only variant.
			++num;
		}

		if( isSelfCheck == false )
		{
			// For example, a party where every other slot is skipped gives num 0 and fails here.
			// The self-including variant returns true even when nothing was counted.
			if( num == 0 ){ return false; }
		}

		return true;
    }


	//---------------------------------------------------------------
	/*! @brief	性別条件一致チェック
	  *  @param	[checkSex]	性別区分
      *  @param	[checkNum]	人数
	  *  @param	[isMore]    以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckSexNum( Define.eSex checkSex, int checkNum, bool isMore )
	{
		// Out-of-battle only, like CheckSex.
		if( mIsBattle ){ return false; }

		int num = 0;

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

			if( GameResData.player[i].jobId < 0 ){ continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			switch( checkSex )
			{
			case Define.eSex.male:
				if( MasterData.UnitCharacterData[masterId].Male == false )
				{
					// This continue applies to the for loop, so a non-matching member is skipped
					// instead of failing the check.
					continue;
				}
				break;

			case Define.eSex.female:
				if( MasterData.UnitCharacterData[masterId].Female == false )
				{
					continue;
				}
				break;
			}

			++num;
		}

		// Example: three counted males with checkNum 2 give true for isMore and false otherwise.
		// An exact match passes both ways.
		if( isMore ){ return num >= checkNum; }
		else        { return num <= checkNum; }
    }

	//---------------------------------------------------------------
	/*! @brief	シリーズ一致チェック
	  *  @param	[id]        チェック対象のID
	  */
	//---------------------------------------------------------------
	private static bool CheckSelease( int myId )
	{
		if( mIsBattle ){ return false; }

		// The reference value comes from this slot's master character.
		int mySelease = MasterData.UnitCharacterData[GameResData.player[myId].masterId].Selease;

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

			int masterId = GameResData.player[i].masterId;
			// Unlike most helpers, this loop does not skip a negative jobId. Every enabled slot,
			// including Friend and this slot, is compared.
			if( MasterData.UnitCharacterData[masterId].Selease != mySelease ){ return false; }
		}

		return true;
	}

	//---------------------------------------------------------------
	/*! @brief	ジョブメモリア判定
	  */
	//---------------------------------------------------------------
	private static bool CheckJobMemoria()
	{
		if( mIsBattle ){ return false; }

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }
			if( GameResData.player[i].jobId < 0 ){ continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			// Returns true on the first counted member whose IsPremium is false.
			if( MasterData.UnitCharacterData[masterId].IsPremium == false )
			{
				return true;
			}
		}

		// Also reached when no member is counted, for example in an all-disabled party.
		return false;
	}

	//---------------------------------------------------------------
	/*! @brief	装備武器の種類数判定
	  *  @param	[id]        チェック対象のID
	  *  @param	[checkNum]	人数
	  *  @param	[isMore]	以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckWeaponType( int myId, int checkNum, bool isMore )
	{
		// 自分を含む武器種類数
        int num = 1;

		// The group is decided by this slot's main weapon kind. The loop adds matching others onto
		// the initial 1 that stands for this slot.
		int checkWeaponType = GameResData.player[myId].equipMainWeapon.kind;

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

            if (GameResData.player[i].jobId < 0) { continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			// 自分はカウントしない
			if( i == myId ){ continue; }

			// When this slot's kind is one of the four grouped kinds, another member adds one if
			// its kind is shuriken, blasterEdge, blitzBall or book. A kind can equal only one of
			// those four tests, so each member adds at most one.
			switch( (Define.eWeaponType)checkWeaponType )
			{
				case Define.eWeaponType.shuriken:
				case Define.eWeaponType.blasterEdge:
				case Define.eWeaponType.blitzBall:
				case Define.eWeaponType.boomerang:
					if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.shuriken )
					{
						++num;
					}
					if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.blasterEdge )
					{
						++num;
					}
					if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.blitzBall )
					{
						++num;
					}
					if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.book )
					{
						++num;
					}
					break;
				default:
					// 武器が一致する場合
					if( checkWeaponType == GameResData.player[i].equipMainWeapon.kind )
					{
						++num;// 複数武器仕様に合わせて強制インクリメント
					}
					break;
			}
        }

		// Example: this slot plus two matching members gives num 3. checkNum 2 then passes with
		// isMore true and fails with isMore false.
		if( isMore ){ return checkNum <= num; }
		else        { return checkNum >= num; }
    }

	//---------------------------------------------------------------
	/*! @brief	アビリティ未装備判定
	 */
	//---------------------------------------------------------------
	private static bool CheckAbilitySet()
	{
		// Out-of-battle only.
		if( mIsBattle ){ return false; }

        // ２種目以降のアビリティ装備チェック
        u_user_party userParty = MenuCommon.UserUnit.getCurrentParty();
        // Only slots below Friend are own party members, whose items are looked up through the
        // current party.
        for( int i=0; i<(int)Define.ePartyEnemy.Friend; ++i )
        {
			if( GameResData.player[i].enable == false ){ continue; }
			if( GameResData.player[i].jobId < 0 ){ continue; }

            // ２種目　～　５種目まで
            u_character cData = MenuCommon.UserUnit.PossData[userParty.chara[i]];

            // Indexes 1 to 4 are checked. Index 0 is not, so an item there does not block the
            // skill.
            for( int j = 1; j < 5; ++j )
            {
                u_item item = MenuCommon.UserItem.getItemData( cData.Id, j );
                if( item != null )
                {
                    // An item in any of those indexes fails the check for the whole party.
                    return false;
                }
            }
        }

		// 助っ人１のアビリティ装備チェック
		if( GameResData.player[(int)Define.ePartyEnemy.Friend].enable &&
			(GameResData.player[(int)Define.ePartyEnemy.Friend].jobId > 0) &&
			(Menu_GuestSelectScript.GuestItem != null) )
        {
            // For the Friend (enabled, jobId above zero, GuestItem set), any item with a non-zero
            // EquipSlot fails the check.
            foreach (u_item item in Menu_GuestSelectScript.GuestItem)
            {
                if (item.EquipSlot != 0)
                {
                    return false;
                }
            }
        }

		// Passes when nothing was found, including when GuestItem is null.
		return true;
    }

	//---------------------------------------------------------------
	/*! @brief	アビリティ未装備判定（リーダーも含く）
	 */
	//---------------------------------------------------------------
	private static bool CheckAbilitySetOne( int myId )
	{
		if( mIsBattle ){ return false; }

        // ２種目以降のアビリティ装備チェック
        if( myId != (int)Define.ePartyEnemy.Friend )
        {
            // A non-Friend slot checks only its own indexes 1 to 4, not the rest of the party.
            u_user_party userParty = MenuCommon.UserUnit.getCurrentParty();
            u_character cData      = MenuCommon.UserUnit.PossData[userParty.chara[myId]];

            for( int j = 1; j < 5; ++j )
            {
                u_item item = MenuCommon.UserItem.getItemData( cData.Id, j );
                
                if( item != null )
                {
                    return false;
                }
            }
        }
        else if (Menu_GuestSelectScript.GuestItem != null)
        {
            // For the Friend slot, a jobId of zero or below skips the item scan and passes.
            if (GameResData.player[myId].jobId > 0)
            {
                foreach (u_item item in Menu_GuestSelectScript.GuestItem)
                {
                    if (item.EquipSlot != 0)
                    {
                        return false;
                    }
                }
            }
        }

		return true;
    }

	//---------------------------------------------------------------
	/*! @brief	ターン数判定
      *  @param	[isEven]	偶数キー
	  */
	//---------------------------------------------------------------
	private static bool CheckTurnNum( bool isEven )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		// 最初のターンは何もしない
		if( QuestResData.battleTurn == 0 ){ return false; }

		// Example: battleTurn 3 passes the odd variant, and battleTurn 4 passes the even one.
		if( isEven ){ return (QuestResData.battleTurn % 2 == 0); }
		else        { return (QuestResData.battleTurn % 2 == 1); }
    }

	//---------------------------------------------------------------
	/*! @brief	ステートが付いているか
	  */
	//---------------------------------------------------------------
	private static bool CheckBuffState( bool isSet )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return !isSet; }

		// 指定型効果が入っているかどうか
		return AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.all );
    }

    //---------------------------------------------------------------
	/*! @brief	攻撃人数指定
      *  @param	[checkNum]	チェックする人数
	  */
	//---------------------------------------------------------------
	private static bool CheckAttackMember( int checkNum, int type )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		int num = QuestResData.attackNum;

		if( type == 0 ){ return (num == checkNum); }
		if( type == 1 ){ return (num >= checkNum); }
		else {           return (num <= checkNum); }
    }

    //---------------------------------------------------------------
	/*! @brief	メメントチェック
	  */
	//---------------------------------------------------------------
	private static bool CheckMemento( Define.eMemento memento )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }
		// With no memento set for the quest, nothing can match.
		if( QuestResData.memento == null ){ return false; }

		return (memento == QuestResData.memento.type);
    }

	//---------------------------------------------------------------
	/*! @brief	塗数チェック
	  *  @param	[checkNum]	人数
	  *  @param	[isMore]    以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckPaintNum( int checkNum, bool isMore )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		if( isMore ){ return (QuestResData.paintNum >= checkNum); }
		else        { return (QuestResData.paintNum <= checkNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	ブレイクゲ－ジ数チェック
	  *  @param	[checkNum]	パーセント
	  *  @param	[isMore]    以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckBreakGauge( int checkNum, bool isMore )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		// ブレイク中
		if( BreakGauge.IsBreakActive(false) == false ){ return false; }

		// Flooring means a gauge of 49.7 counts as 49, so checkNum 50 fails the isMore test.
		int num = Mathf.FloorToInt( BreakGauge.GetBreakGaugeNum(false) );

		if( isMore ){ return (num >= checkNum); }
		else        { return (num <= checkNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	レメントゲージ数チェック
	  *  @param	[checkNum]	パーセント
	  *  @param	[isMore]    以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckRementGauge( int checkNum, bool isMore )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		// The rate is scaled to a percentage and floored, so 0.755 becomes 75.
		int num = Mathf.FloorToInt( BreakGauge.GetBreakRate() * 100.0f );

		if( isMore ){ return (num >= checkNum); }
		else        { return (num <= checkNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	残りHP判定
	  *  @param	[checkNum]	人数
	  *  @param	[isMore]    0以上以下チエック
	  */
	//---------------------------------------------------------------
	private static bool CheckHpRate( int checkNum, int type )
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		// HP rate as a floored percentage: 0.509 becomes 50. Type 0 with checkNum 50 therefore
		// passes for any rate from 0.50 up to just below 0.51.
		int num = Mathf.FloorToInt( HpController.GetHpRate() * 100.0f );

		if( type == 0 ){ return (num == checkNum); }
		if( type == 1 ){ return (num >= checkNum); }
		else {           return (num <= checkNum); }
	}


	//---------------------------------------------------------------
	/*! @brief	筋力ステータス判定
	  *  @param	[myId]          チェック対象のID
	  *  @param	[isMore]		以上判定
	  *  @param	[inNum]         人数（どの計算でも使用してるから…）
	  */
	//---------------------------------------------------------------
	private static bool CheckStr( int myId, bool isMore, int inNum )
	{
		// Out-of-battle only, like the other stat checks.
		if( mIsBattle ){ return false; }

		// Casting to int truncates, so a strength of 99.9 compares as 99.
		int targetStr = (int)GameResData.player[myId].strength;

		if( isMore ){ return (targetStr >= inNum); }
		else        { return (targetStr <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	耐久ステータス判定
	  *  @param	[myId]	    チェック対象のID
	  *  @param	[isMore]	以上判定
	  *  @param	[inNum]	    人数
	  */
	//---------------------------------------------------------------
	private static bool CheckInt( int myId, bool isMore, int inNum )
	{
		if( mIsBattle ){ return false; }

		// Same pattern as CheckStr, applied to intelligence.
		int targetInt = (int)GameResData.player[myId].intelligence;

		if( isMore ){ return (targetInt >= inNum); }
		else        { return (targetInt <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	俊敏ステータス判定
	  *  @param	[myId]	    チェック対象のID
	  *  @param	[isMore]	以上判定
	  *  @param	[inNum]	    人数
	  */
	//---------------------------------------------------------------
	private static bool CheckAgi( int myId, bool isMore, int inNum )
	{
		if( mIsBattle ){ return false; }

		// Same pattern, applied to agility.
		int targetAgi = (int)GameResData.player[myId].agility;

		if( isMore ){ return (targetAgi >= inNum); }
		else        { return (targetAgi <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	器用ステータス判定
	  *  @param	[myId]	    チェック対象のID
	  *  @param	[isMore]	以上判定
	  *  @param	[inNum]	    人数
	  */
	//---------------------------------------------------------------
	private static bool CheckLuck( int myId, bool isMore, int inNum )
	{
		if( mIsBattle ){ return false; }

		// Same pattern, applied to luck.
		int targetLuck = (int)GameResData.player[myId].luck;

		if( isMore ){ return (targetLuck >= inNum); }
		else        { return (targetLuck <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	防御ステータス判定
	  *  @param	[myId]	    チェック対象のID
	  *  @param	[isMore]	以上判定
	  *  @param	[inNum]	    人数
	  */
	//---------------------------------------------------------------
	private static bool CheckDef( int myId, bool isMore, int inNum )
	{
		if( mIsBattle ){ return false; }

		// Same pattern, applied to def.
		int targetDef = (int)GameResData.player[myId].def;

		if( isMore ){ return (targetDef >= inNum); }
		else        { return (targetDef <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	魔防ステータス判定
	  *  @param	[myId]	    チェック対象のID
	  *  @param	[isMore]	以上判定
	  *  @param	[inNum]	    人数
	  */
	//---------------------------------------------------------------
	private static bool CheckMdef( int myId, bool isMore, int inNum )
	{
		if( mIsBattle ){ return false; }

		// Same pattern, applied to mdef.
		int targetMdef = (int)GameResData.player[myId].mdef;

		if( isMore ){ return (targetMdef >= inNum); }
		else        { return (targetMdef <= inNum); }
    }

	//---------------------------------------------------------------
	/*! @brief	デバフ持ち判定（リーダースキル持ちキャラ個人用：ゼアル）
      *  @param	[id]        チェック対象のID
      */
	//---------------------------------------------------------------
	private static bool CheckDebuff(int myId)
	{
		// Battle only.
		if( mIsBattle == false ){ return false; }

		return GameResData.player[myId].isDebuffGrant;
    }

	//---------------------------------------------------------------
	/*! @brief	デバフ持ち判定（リーダースキル持ち判別製：ゼアル）
	 */
	//---------------------------------------------------------------
	private static bool CheckDebuffAll()
	{
		if( mIsBattle == false ){ return false; }

		// Scans every slot, enabled or not, and stops at the first one with isDebuffGrant.
		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].isDebuffGrant )
			{
				return true;
			}
		}

		return false;
    }

	//---------------------------------------------------------------
	/*! @brief	戦闘中死亡判定
	 */
	//---------------------------------------------------------------
	private static bool CheckDead()
	{
		// バトル中以外は何もしない
		if( mIsBattle == false ){ return false; }

		// 蘇生したら効果は続かない
		if( QuestResData.resumeBattle.isRevival ){ return false; }

		// 死亡
		if( HpController.GetNowHp() == 0 )
		{
			// Passes only in battle, when resumeBattle records no revival and HpController reports
			// exactly zero current HP.
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------
	/*! @brief	波状専用武器所持者確認（自分以外）
	  *  @param	[myId]	    チェック対象のID
	  *  @return	[isCheck]	確認済み判定
	  */
	//---------------------------------------------------------------
	private static bool CheckWave( int myId )
	{
		// Out-of-battle only.
		if( mIsBattle ){ return false; }

		// ６人目以降が鑑みて、データ数を参照する
		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

            if (GameResData.player[i].jobId < 0) { continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			// 自分はカウントしない
			if( i == myId ){ continue; }
			
			// Returns on the first other counted member with a wave weapon.
			if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.wave )
			{
				return true;
			}
		}

		return false;
	}

	//---------------------------------------------------------------
	/*! @brief	波状専用武器所持者人数取得（自分以外）
	  *  @param	[myId]	    チェック対象のID
	  */
	//---------------------------------------------------------------
	private static int GetWaveNum( int myId )
	{
		// Unlike CheckWave, this has no battle test. UpdateParam uses the count to scale lo062.
		int num = 0;

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

            if (GameResData.player[i].jobId < 0) { continue; }

			int masterId = GameResData.player[i].masterId;
			if( MasterData.UnitCharacterData.ContainsKey(masterId) == false ){ continue; }

			// 自分はカウントしない
			if( i == myId ){ continue; }
			
			if( GameResData.player[i].equipMainWeapon.kind == (int)Define.eWeaponType.wave )
			{
				++num;
			}
		}

		return num;
	}

	//---------------------------------------------------------------
	/*! @brief	武器タイプかぶりの人数をカウントする
     * @note	自分を含めない
	  *  @param	[myId]	    チェック対象のID
      */
	//---------------------------------------------------------------
	private static int GetWeaponOver( int myId )
	{
		// 自分以外の武器かぶり数
        int num = 0;

		// This slot's group comes from equipMainWeapon.kind, while other members are compared by
		// their weaponType field.
		int checkWeaponType = GameResData.player[myId].equipMainWeapon.kind;

		for( int i=0; i<(int)Define.ePartyEnemy.TotalNum; ++i )
		{
			if( GameResData.player[i].enable == false ){ continue; }

            // Only disabled and jobless slots are skipped here; slots with unknown master ids are
            // still counted.
            if (GameResData.player[i].jobId < 0) { continue; }

			// 自分はカウントしない
			if( i == myId ){ continue; }

			// Same grouping as in CheckWeaponType, but the count leaves this slot out.
			switch( (Define.eWeaponType)checkWeaponType )
			{
				case Define.eWeaponType.shuriken:
				case Define.eWeaponType.blasterEdge:
				case Define.eWeaponType.blitzBall:
				case Define.eWeaponType.boomerang:
					if( GameResData.player[i].weaponType == (int)Define.eWeaponType.shuriken )
					{
						++num;
					}
					if( GameResData.player[i].weaponType == (int)Define.eWeaponType.blasterEdge )
					{
						++num;
					}
					if( GameResData.player[i].weaponType == (int)Define.eWeaponType.blitzBall )
					{
						++num;
					}
					if( GameResData.player[i].weaponType == (int)Define.eWeaponType.book )
					{
						++num;
					}
					break;
				default:
                    // 武器が一致する場合
					if( checkWeaponType == GameResData.player[i].weaponType )
					{
						++num;
					}
					break;
			}
        }

		return num;
	}

	//---------------------------------------------------------------
	/*! @brief	反射神経アップスキル
	  *  @param	[myId]	チェック対象のID
	  */
	//---------------------------------------------------------------
	private static int GetAnswerSpeed( int myId )
	{
		// Returns 0 outside battle.
		if( mIsBattle == false ){ return 0; }

        // 攻略速度により効果が変動
		AnswerSpeed.eScore quickAnswer = (AnswerSpeed.eScore)QuestResData.resumeBattle.puzzleSpeed;

        // 現在何人目か
		int ofNum = GameResData.player[myId].ofNum + 1;

        // CIDのマスターデータから探す
		int cid = GameResData.player[myId].cid;

		// The table is walked by integer key from 0. key advances on every step, while i counts
		// only keys that exist, so the loop ends once Count present keys have been seen.
		int key = 0;
		for( int i=0; i<MasterData.UnitLeaderSkillSpeedData.Count; ++key )
		{
			if( MasterData.UnitLeaderSkillSpeedData.ContainsKey(key) == false ){ continue; }

			// The row must match this slot's cid and have an Lv equal to ofNum + 1. The first
			// match in key order decides the result.
			if( MasterData.UnitLeaderSkillSpeedData[key].Cid == cid &&
				MasterData.UnitLeaderSkillSpeedData[key].Lv == ofNum )
			{
				// Excellent and great have their own columns; every other score uses Nice.
				switch( quickAnswer )
				{
				case AnswerSpeed.eScore.excellent:
					return MasterData.UnitLeaderSkillSpeedData[key].Excellent;
				case AnswerSpeed.eScore.great:
					return MasterData.UnitLeaderSkillSpeedData[key].Great;
				default:
					return MasterData.UnitLeaderSkillSpeedData[key].Nice;
				}
			}

			++i;
		}

		// No matching row gives 0.
		return 0;
    }

	//---------------------------------------------------------------
	/*! @brief	モンスター強化スキル
	  *  @param	[myId]	チェック対象のID
	  */
	//---------------------------------------------------------------
	private static int GetMonsterNum( int myId )
	{
		if( mIsBattle == false ){ return 0; }
		
		int monNum = QuestResData.monsterNum;
		
		// With no monsters counted, the method returns 0 before any lookup.
		if( monNum <= 0 ){ return 0; }

        // 現在何人目か
		int ofNum = GameResData.player[myId].ofNum + 1;

        // CIDのマスターデータから探す
		int cid = GameResData.player[myId].cid;

		int key = 0;
		for( int i=0; i<MasterData.UnitLeaderSkillEnemyData.Count; ++key )
		{
			if( MasterData.UnitLeaderSkillEnemyData.ContainsKey(key) == false ){ continue; }

			// Lv is matched against ofNum + 1, as in GetAnswerSpeed.
			if( MasterData.UnitLeaderSkillEnemyData[key].Cid == cid &&
				MasterData.UnitLeaderSkillEnemyData[key].Lv == ofNum )
			{
				// The monster count picks a column from Mon1 to Mon5; a count above 5 yields 0.
				switch( monNum )
				{
				case 1:
					return MasterData.UnitLeaderSkillEnemyData[key].Mon1;
				case 2:
					return MasterData.UnitLeaderSkillEnemyData[key].Mon2;
				case 3:
					return MasterData.UnitLeaderSkillEnemyData[key].Mon3;
				case 4:
					return MasterData.UnitLeaderSkillEnemyData[key].Mon4;
				case 5:
					return MasterData.UnitLeaderSkillEnemyData[key].Mon5;
				default:
					return 0;
				}
			}

			++i;
		}

		return 0;
	}
	
	//---------------------------------------------------------------
	/*! @brief	戦闘開始アップスキル
	  *  @param	[myId]	チェック対象のID
	  */
	//---------------------------------------------------------------
	private static int GetBattleStartAbility( int myId )
	{
		if( mIsBattle == false ){ return 0; }
		
        // 戦闘中は、ひ足す(0始まりだから)
		int battleNum = QuestResData.resumeBattle.BattleNum + 1;
		
        // CIDのマスターデータから探す
		int cid = GameResData.player[myId].cid;

		// power keeps the Param of the last matching row.
		int power = 0;
		int key = 0;
		for( int i=0; i<MasterData.UnitLeaderSkillAbilityData.Count; ++key )
		{
			if( MasterData.UnitLeaderSkillAbilityData.ContainsKey(key) == false ){ continue; }

			// Every row for this cid whose BattleNum is at or below the one-based battle number
			// matches, and later keys overwrite earlier ones. Example: in the third battle, rows
			// with BattleNum 1 and 3 at keys 2 and 5 both match, and key 5's Param wins.
			if( MasterData.UnitLeaderSkillAbilityData[key].Cid == cid &&
				MasterData.UnitLeaderSkillAbilityData[key].BattleNum <= battleNum )
			{
				power = MasterData.UnitLeaderSkillAbilityData[key].Param;
			}

			++i;
		}

		return power;
	}

	//---------------------------------------------------------------
	/*! @brief	ターンダメージ低下率取得
	  *  @param	[myId]	チェック対象のID
	  *  @return	[percent]	パーセント値
	  */
	//---------------------------------------------------------------
	private static float GetTurnDamageDown( int myId )
	{
		// There is no battle check here; totalTurn, cid and ofNum are read straight from stored
		// data.
		int totalTurn = QuestResData.resumeBattle.totalTurn;
		int cid       = GameResData.player[myId].cid;
		int ofNum     = GameResData.player[myId].ofNum;

		int power = 0;
		int key = 0;
		for( int i=0; i<MasterData.UnitLeaderSkillTurnData.Count; ++key )
		{
			if( MasterData.UnitLeaderSkillTurnData.ContainsKey(key) == false ){ continue; }

			// Rows with Turn at or below totalTurn match, and later keys overwrite earlier ones.
			// ofNum picks the column: Param for 0 and Of1 to Of5 for 1 to 5. Any other ofNum
			// leaves power untouched.
			if( MasterData.UnitLeaderSkillTurnData[key].Cid == cid &&
				MasterData.UnitLeaderSkillTurnData[key].Turn <= totalTurn )
			{
				switch( ofNum )
				{
				case 0:
					power = MasterData.UnitLeaderSkillTurnData[key].Param;
					break;
				case 1:
					power = MasterData.UnitLeaderSkillTurnData[key].Of1;
					break;
				case 2:
					power = MasterData.UnitLeaderSkillTurnData[key].Of2;
					break;
				case 3:
					power = MasterData.UnitLeaderSkillTurnData[key].Of3;
					break;
				case 4:
					power = MasterData.UnitLeaderSkillTurnData[key].Of4;
					break;
				case 5:
					power = MasterData.UnitLeaderSkillTurnData[key].Of5;
					break;
				}
			}

			++i;
		}

		if( GameResData.player[myId].premLsUp > 0 )
		{
			// premLsUp acts as a percentage scale: power 20 with premLsUp 150 becomes 30. The int
			// cast truncates, so 15 at 150 becomes 22.
			power = (int)(power * (GameResData.player[myId].premLsUp / 100.0f));
		}

		return power;
	}

	//---------------------------------------------------------------
	/*! @brief	助っ人設定チェック
	  *  @param	[id]	チェック対象のID
	  */
	//---------------------------------------------------------------
	private static bool CheckFriendSet( int id )
	{
		// リーダーの場合は助っ人が居る時に発動
		int targetId = QuestResData.leaderId;
		// Any slot other than leaderId passes. The leaderId slot itself passes only when the
		// Friend slot has a cid above zero. Because CheckSkillAwake remaps a negative leaderId to
		// slot 0, slot 0 then differs from leaderId (0 versus -1, for example) and passes.
		return ( id != targetId || GameResData.player[(int)Define.ePartyEnemy.Friend].cid > 0 );
	}

	//---------------------------------------------------------------
	/*! @brief	出撃数パラメータ取得
	  *  @param	[myId]	        チェック対象のID
      *  @return	[skillParam]	入力条件データ
	  */
	//---------------------------------------------------------------
	private static m_unit_leader_skill_sortie GetSortieParam( int myId )
	{
		// 出撃数
		int monNum = QuestResData.resumeBattle.leaderSkillCnt[myId];

        // CIDのマスターデータから探す
		int cid = GameResData.player[myId].cid;

		int key = 0;
		// Same key walk as the other master lookups. The row needs this cid and a SortieNum equal
		// to the slot's current leaderSkillCnt.
		for( int i=0; i<MasterData.UnitLeaderSkillSortieData.Count; ++key )
		{
			if( MasterData.UnitLeaderSkillSortieData.ContainsKey(key) == false ){ continue; }

			if( MasterData.UnitLeaderSkillSortieData[key].Cid == cid &&
				MasterData.UnitLeaderSkillSortieData[key].SortieNum == monNum )
			{
				return MasterData.UnitLeaderSkillSortieData[key];
			}

			++i;
		}

		// Returns null when no row matches the count exactly.
		return null;
    }
	
	//---------------------------------------------------------------
	/*! @brief	数値更新
	  *  @param	[id]	        スキル参照ＩＤ
	  *  @param	[lv]	        スキルレベル
      *  @param	[partyId]		パーティ参照ＩＤ
	  */
	//---------------------------------------------------------------
	private static void UpdateParam( int id, int lv, int partyId )
	{
		// 入力条件取得
		Define.eLeaderSkillOut outType = (Define.eLeaderSkillOut)MasterData.UnitLeaderSkillData[id].OutParam;
		// inType selects the per-condition overrides below; the output kind comes from OutParam.
		Define.eLeaderSkillIn inType   = (Define.eLeaderSkillIn)MasterData.UnitLeaderSkillData[id].InParam;

		// The raw OutParam doubles as the index into param and num for outputs without a dedicated
		// case.
		int param  = MasterData.UnitLeaderSkillData[id].OutParam;
		// OutType 0 means the value is stored as a rate; any other value means an additive
		// integer.
		int type   = MasterData.UnitLeaderSkillData[id].OutType;
		// The Weapon column is used only by lo019.
		int weapon = MasterData.UnitLeaderSkillData[id].Weapon;
		// OutExpId indexes both the level table and the cosmos bonus table.
		int expId  = MasterData.UnitLeaderSkillData[id].OutExpId;

		float outV = 0.0f;

		// Levels 1 to 10 pick a column; any other level leaves outV at 0.
		switch( lv )
		{
			case 1: outV = MasterData.UnitLeaderSkillExpData[expId].Lv1; break;
			case 2: outV = MasterData.UnitLeaderSkillExpData[expId].Lv2; break;
			case 3: outV = MasterData.UnitLeaderSkillExpData[expId].Lv3; break;
			case 4: outV = MasterData.UnitLeaderSkillExpData[expId].Lv4; break;
			case 5: outV = MasterData.UnitLeaderSkillExpData[expId].Lv5; break;
			case 6: outV = MasterData.UnitLeaderSkillExpData[expId].Lv6; break;
			case 7: outV = MasterData.UnitLeaderSkillExpData[expId].Lv7; break;
			case 8: outV = MasterData.UnitLeaderSkillExpData[expId].Lv8; break;
			case 9: outV = MasterData.UnitLeaderSkillExpData[expId].Lv9; break;
			case 10: outV = MasterData.UnitLeaderSkillExpData[expId].Lv10; break;
		}

		switch( inType )
		{
			// モンスター強化スキル
			case Define.eLeaderSkillIn.li052_MonsterNum:
				// These inputs replace the level value with one from their own tables.
				outV = GetMonsterNum( partyId );
				break;
			
			// 撃破効果アップスキル
			case Define.eLeaderSkillIn.li053_MonsterKill:
				{
					// リーダースキルのマスターIDから最大値を参照する
					int skillId = MasterData.UnitCharacterData[GameResData.player[partyId].masterId].LeaderSkillID;
					// The cap is read from the skill linked to the slot's master character, not
					// from the id argument.
					int upLimit = MasterData.UnitLeaderSkillData[skillId].UpLimit;
					int skillCnt= QuestResData.resumeBattle.leaderSkillCnt[partyId];

					// Example: upLimit 5, a count of 8 and a level value of 3 give 3 × 5 = 15. An
					// upLimit of 0 caps the count at 0 and so zeroes the result.
					if( skillCnt > upLimit ){ skillCnt = upLimit; }
			
					outV *= skillCnt;
				}
				break;
			
			// 反射神経アップスキル
			case Define.eLeaderSkillIn.li054_PuzzleSpeed:
				outV = GetAnswerSpeed( partyId );
				break;

			// 戦闘開始アップスキル
			case Define.eLeaderSkillIn.li055_BattleStart:
				outV = GetBattleStartAbility( partyId );
				break;

			// スキル発動アップスキル
			case Define.eLeaderSkillIn.li056_PremiumSkill:
				{
					// リーダースキルのマスターIDから最大値を参照する
					int skillId = MasterData.UnitCharacterData[GameResData.player[partyId].masterId].LeaderSkillID;
					int upLimit = MasterData.UnitLeaderSkillData[skillId].UpLimit;
					int skillCnt= QuestResData.resumeBattle.premiumSkillCnt;

					// Here an upLimit of 0 means no cap, so the full premiumSkillCnt multiplies
					// outV.
					if( upLimit != 0 && skillCnt > upLimit ){ skillCnt = upLimit; }
			
					outV *= skillCnt;
				}
				break;

			case Define.eLeaderSkillIn.li059_SortieNum:
				{
					// 出撃数スキル
					m_unit_leader_skill_sortie monsterNumData = GetSortieParam( partyId );

					// ofNum 0 uses Base and 1 to 5 use Of1 to Of5; any other value keeps the level
					// value. The LimitBreak column is then added to num for lo080, whatever this
					// skill's output type is.
					switch( GameResData.player[partyId].ofNum )
					{
						case 0: outV = monsterNumData.Base; break;
						case 1: outV = monsterNumData.Of1;  break;
						case 2: outV = monsterNumData.Of2;  break;
						case 3: outV = monsterNumData.Of3;  break;
						case 4: outV = monsterNumData.Of4;  break;
						case 5: outV = monsterNumData.Of5;  break;
					}

					// 熾天使とウリエル用の調整
					GameResData.leaderSkill.num[(int)Define.eLeaderSkillOut.lo080_LimitAndStrInt] += monsterNumData.LimitBreak;
				}
				break;
		}

		//============================================================================
		// 上層スキルの計算
		//============================================================================
		switch( outType )
		{
		case Define.eLeaderSkillOut.lo068_ElementFireAndBuff:
		case Define.eLeaderSkillOut.lo069_ElementIceAndBuff:
		case Define.eLeaderSkillOut.lo070_ElementThunderAndBuff:
		case Define.eLeaderSkillOut.lo071_ElementWindAndBuff:
		case Define.eLeaderSkillOut.lo072_ElementEarthAndBuff:
		case Define.eLeaderSkillOut.lo073_ElementSaintAndBuff:
		case Define.eLeaderSkillOut.lo074_ElementWaterAndBuff:
		case Define.eLeaderSkillOut.lo075_ElementDarkAndBuff:
		case Define.eLeaderSkillOut.lo076_ElementSaintDarkAndBuff:
		case Define.eLeaderSkillOut.lo077_DamageUpAndBuff:
		case Define.eLeaderSkillOut.lo078_DamageDownAndBuff:
		case Define.eLeaderSkillOut.lo079_RecoveryUpAndBuff:
			if( AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.all ) )
			{
				// A missing cosmos row returns from UpdateParam before anything is stored, so in
				// that state the skill contributes nothing at all.
				if( MasterData.UnitLeaderSkillCosmosData.ContainsKey(expId) == false ){ return; }

				switch( lv )
				{
					case 1: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv1;  break;
					case 2: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv2;  break;
					case 3: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv3;  break;
					case 4: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv4;  break;
					case 5: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv5;  break;
					case 6: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv6;  break;
					case 7: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv7;  break;
					case 8: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv8;  break;
					case 9: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv9;  break;
					case 10: outV += MasterData.UnitLeaderSkillCosmosData[expId].Lv10; break;
				}
			}
			break;
		}

		// Rate form of outV: a level value of 25 becomes 0.25.
		float percentOutParam = outV / 100.0f;

		// パーセント値の格納	
		if( type == 0 )
		{
			switch( outType )
			{
			// Guard outputs subtract their rate, lowering the stored multiplier.
			case Define.eLeaderSkillOut.lo009_DamageGuard:
			case Define.eLeaderSkillOut.lo010_PhysicalGuard:
			case Define.eLeaderSkillOut.lo011_MagicGuard:
				{
					// ダメージ低下系
					GameResData.leaderSkill.param[param] -= percentOutParam;
				}
				break;

			// Weapon aptitude goes into weaponParam at the skill's Weapon index.
			case Define.eLeaderSkillOut.lo019_Weapon:
				{
					// 武器適正
					GameResData.leaderSkill.weaponParam[weapon] += percentOutParam;
				}
				break;
			
			// Evasion and critical store outV undivided, so 25 adds 25, not 0.25.
			case Define.eLeaderSkillOut.lo028_Evasion:
			case Define.eLeaderSkillOut.lo029_Critical:
				// 回避系、クリティカル系
				GameResData.leaderSkill.param[param] += outV;
				break;

			// 全アップ
			case Define.eLeaderSkillOut.lo038_AllParam:
				// The same rate is added to each of the five stat entries.
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo001_HpUp ] += percentOutParam;	// HP
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo004_AgiUp ] += percentOutParam;	// 俊敏
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo005_LukUp ] += percentOutParam;	// 器用
				break;

			// 全属性
			case Define.eLeaderSkillOut.lo039_AllElement:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo020_ElementFire ] += percentOutParam;	// 火
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo021_ElementIce ] += percentOutParam;		// 氷
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo022_ElementThunder ] += percentOutParam; // 雷
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo023_ElementWind ] += percentOutParam;		// 風
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo024_ElementEarth ] += percentOutParam;	// 土
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo025_ElementSaint ] += percentOutParam;	// 聖
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo026_ElementWater ] += percentOutParam;		// 水
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo027_ElementDark ] += percentOutParam;	// 闇
				// The all-element output sets the flag that IsEmperor reads.
				mIsEmperor = true;
				break;
			
			// 白黒
			case Define.eLeaderSkillOut.lo040_BlackWhite:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo015_MagicBlackUp ]  += percentOutParam;	// 暗
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo014_MagicWhiteUp ] += percentOutParam;	// 明
				break;

			// シャープミラージュ
			case Define.eLeaderSkillOut.lo046_DefMdefGuard:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo010_PhysicalGuard ] += percentOutParam;	// 物理
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo011_MagicGuard ] += percentOutParam;		// 魔法
				break;

			// カーネリアHP＋筋力
			case Define.eLeaderSkillOut.lo049_HpStrUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo001_HpUp ] += percentOutParam;	// HP
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				break;
			
			// HPと耐久
			case Define.eLeaderSkillOut.lo050_HpIntUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo001_HpUp ] += percentOutParam;	// HP
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				break;

			// HPと俊敏
			case Define.eLeaderSkillOut.lo051_HpAgiUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo001_HpUp ] += percentOutParam;	// HP
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo004_AgiUp ] += percentOutParam;	// 俊敏
				break;

			// HPと器用
			case Define.eLeaderSkillOut.lo052_HpLukUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo001_HpUp ] += percentOutParam;	// HP
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo005_LukUp ] += percentOutParam;	// 器用
				break;

			// 筋力と耐久
			case Define.eLeaderSkillOut.lo053_StrIntUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				break;

			// 筋力と俊敏
			case Define.eLeaderSkillOut.lo054_StrAgiUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo004_AgiUp ] += percentOutParam;	// 俊敏
				break;

			// 筋力と器用
			case Define.eLeaderSkillOut.lo055_StrLukUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo005_LukUp ] += percentOutParam;	// 器用
				break;

			// 俊敏と耐久
			case Define.eLeaderSkillOut.lo056_IntAgiUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo004_AgiUp ] += percentOutParam;	// 俊敏
				break;

			// 耐久と器用
			case Define.eLeaderSkillOut.lo057_IntLukUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo005_LukUp ] += percentOutParam;	// 器用
				break;

			// 俊敏と器用
			case Define.eLeaderSkillOut.lo058_AgiLukUp:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo004_AgiUp ] += percentOutParam;	// 俊敏
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo005_LukUp ] += percentOutParam;	// 器用
				break;

			// ヴァジュラ
			case Define.eLeaderSkillOut.lo059_FireIceEarth:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo020_ElementFire ] += percentOutParam;		// 火
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo024_ElementEarth ] += percentOutParam;	// 土
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo026_ElementWater ] += percentOutParam;	// 水
				// lo059 also sets the flag, with its three element entries.
				mIsEmperor = true;
				break;

			// 波状武器所持者の人数で発動
			case Define.eLeaderSkillOut.lo062_WaveMemoria:
				{
					int checkMemoria = GetWaveNum( partyId );
					// Scaled by the number of other wave users: outV 10 with two of them adds 0.1
					// × 2 = 0.2.
					GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo062_WaveMemoria ] += percentOutParam * checkMemoria;
				}
				break;

			// 武器かぶり
			case Define.eLeaderSkillOut.lo063_WeaponOver:
				{
					// Count of other members in the slot's weapon group, not counting the slot
					// itself.
					int checkMemoria = GetWeaponOver( partyId );

					// The group here is taken from weaponType, while GetWeaponOver used
					// equipMainWeapon.kind for this slot.
					int checkWeaponType = GameResData.player[partyId].weaponType;

					switch( (Define.eWeaponType)checkWeaponType )
					{
						case Define.eWeaponType.shuriken:   // 投擲
						case Define.eWeaponType.blasterEdge:
						case Define.eWeaponType.blitzBall:
						case Define.eWeaponType.boomerang:
							// For the grouped kinds, all four entries (shuriken, blasterEdge,
							// blitzBall and book) receive the same scaled bonus.
							GameResData.leaderSkill.weaponParam[(int)Define.eWeaponType.shuriken] += percentOutParam * checkMemoria;
							GameResData.leaderSkill.weaponParam[(int)Define.eWeaponType.blasterEdge] += percentOutParam * checkMemoria;
							GameResData.leaderSkill.weaponParam[(int)Define.eWeaponType.blitzBall] += percentOutParam * checkMemoria;
							GameResData.leaderSkill.weaponParam[(int)Define.eWeaponType.book] += percentOutParam * checkMemoria;
							break;
						default:
							GameResData.leaderSkill.weaponParam[(int)checkWeaponType] += percentOutParam * checkMemoria;
							break;
					}
				}
				break;

			// アビリティチャージ率
			case Define.eLeaderSkillOut.lo064_AbiChargeRate:
				// Assigned, not added, so a later contribution replaces an earlier one; outV is
				// also not divided by 100.
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo064_AbiChargeRate ] = outV;
				break;

			// ターン進行時のダメージ低下
			case Define.eLeaderSkillOut.lo065_TurnDamageDown:
				{
					// The turn table value is a percentage and is subtracted from the stored entry
					// as a rate.
					float downPercent = GetTurnDamageDown( partyId ) / 100.0f;
					GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo065_TurnDamageDown ] -= downPercent;

					// Clamped at zero: an entry of 0.3 minus 0.5 becomes 0, never negative.
					if( GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo065_TurnDamageDown ] < 0.0f )
					{
						GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo065_TurnDamageDown ] = 0.0f;
					}
				}
				break;

			// 特定効果＋
			case Define.eLeaderSkillOut.lo068_ElementFireAndBuff:
				// Each single-element AndBuff output feeds the matching plain element entry; any
				// cosmos bonus is already in outV.
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo020_ElementFire ] += percentOutParam;	// 火
				break;
			case Define.eLeaderSkillOut.lo069_ElementIceAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo021_ElementIce ] += percentOutParam;		// 氷
				break;
			case Define.eLeaderSkillOut.lo070_ElementThunderAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo022_ElementThunder ] += percentOutParam; // 雷
				break;
			case Define.eLeaderSkillOut.lo071_ElementWindAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo023_ElementWind ] += percentOutParam;		// 風
				break;
			case Define.eLeaderSkillOut.lo072_ElementEarthAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo024_ElementEarth ] += percentOutParam;	// 土
				break;
			case Define.eLeaderSkillOut.lo073_ElementSaintAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo025_ElementSaint ] += percentOutParam;	// 聖
				break;
			case Define.eLeaderSkillOut.lo074_ElementWaterAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo026_ElementWater ] += percentOutParam;		// 水
				break;
			case Define.eLeaderSkillOut.lo075_ElementDarkAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo027_ElementDark ] += percentOutParam;	// 闇
				break;
			case Define.eLeaderSkillOut.lo076_ElementSaintDarkAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo025_ElementSaint ] += percentOutParam;	// 聖
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo027_ElementDark ] += percentOutParam;	// 闇
				break;
			case Define.eLeaderSkillOut.lo077_DamageUpAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo006_DamageUp ] += percentOutParam;	// ダメージUp
				break;
			case Define.eLeaderSkillOut.lo078_DamageDownAndBuff:
				// This damage-down variant subtracts from the guard entry, as lo009 does.
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo009_DamageGuard ] -= percentOutParam;	// ダメージ低下
				break;
			case Define.eLeaderSkillOut.lo079_RecoveryUpAndBuff:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo017_RecoveryUp ] += percentOutParam;	// 回復Up
				break;

			case Define.eLeaderSkillOut.lo080_LimitAndStrInt:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo002_StrUp ] += percentOutParam;	// 筋力
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo003_IntUp ] += percentOutParam;	// 耐久
				break;

			case Define.eLeaderSkillOut.lo081_ElementIceAndFly:
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo021_ElementIce ] += percentOutParam;		// 氷
				GameResData.leaderSkill.param[ (int)Define.eLeaderSkillOut.lo067_ElementFlyUp ] += percentOutParam;	// 法抜け減低
				break;
			
			default:
				// Outputs without a case add their rate at index param, which is the OutParam
				// value itself.
				GameResData.leaderSkill.param[ param ] += percentOutParam;
				break;
			}
		}
        //=====================================================================
		// 加算値の格納
		//=====================================================================
		else
		{
			// ブレイクシステム用は早期終了
			switch( outType )
			{
				// Break-system outputs add the truncated outV to their own num entry and return
				// early.
				case Define.eLeaderSkillOut.lo041_BreakStart:
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo041_BreakStart ] += (int)outV;
					return;
				
				case Define.eLeaderSkillOut.lo042_GaugeUp:
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo042_GaugeUp ] += (int)outV;
					return;

				case Define.eLeaderSkillOut.lo043_GaugeDown:
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo043_GaugeDown ] += (int)outV;
					return;

				// lo044, lo046 and lo047 break out here and fall through to the general switch,
				// whose default adds to num[param].
				case Define.eLeaderSkillOut.lo044_MagicNoAttribute:
					break;

				case Define.eLeaderSkillOut.lo045_DefMdefUp:
					// The same value is added to both the physical and the magic defence entries.
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo012_PhysicalDefUp ] += (int)outV;
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo013_MagicDefUp ] += (int)outV;
					return;
				
				case Define.eLeaderSkillOut.lo046_DefMdefGuard:
					break;

				case Define.eLeaderSkillOut.lo047_PhysicalNoAttribute:
					break;

				case Define.eLeaderSkillOut.lo048_BreakRate:
					GameResData.leaderSkill.num[ (int)Define.eLeaderSkillOut.lo048_BreakRate ] += (int)outV;
					return;
			}

			switch( outType )
			{
			case Define.eLeaderSkillOut.lo009_DamageGuard:      // 防御率
			case Define.eLeaderSkillOut.lo010_PhysicalGuard:    // 物理
			case Define.eLeaderSkillOut.lo011_MagicGuard:       // 魔法
				// Guard outputs subtract, mirroring the rate branch.
				GameResData.leaderSkill.num[param] -= (int)outV;
				break;
			
			case Define.eLeaderSkillOut.lo028_Evasion:      // 回避
			case Define.eLeaderSkillOut.lo029_Critical:     // クリティカル
			default:
				// The cast truncates, so an outV of 12.7 adds 12.
				GameResData.leaderSkill.num[param] += (int)outV;
				break;

			case Define.eLeaderSkillOut.lo019_Weapon:
				// The additive weapon value goes into weaponNum at the skill's Weapon index.
				GameResData.leaderSkill.weaponNum[weapon] += (int)outV;
				break;
			}
        }
    }
}
