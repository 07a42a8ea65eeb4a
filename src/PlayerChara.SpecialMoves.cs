/*
 * Plays a player character's premium skills in battle and manages its ability charge counters. The
 * lookup helpers scan master-data tables by 1-based keys and return the first row whose character
 * id and threshold match, or a neutral 1 when none does. Most Play methods follow one sequence:
 * stop if no enemy objects exist, choose a skill row, start a JobSkillController animation named
 * from the job id and skill number, and build a premium CharaAbilityData for damage. They then
 * apply that damage to one target or to all targets, reset the per-attack fields and set
 * mPremiumSkillState to 3. The charge methods adjust GameResData.player[mId].abilityCnt over four
 * ability slots, and the state setters push skill states through AbilityStateController.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PlayerChara : MonoBehaviour {
	
	/// <summary>
	/// Returns the Damage of the first UnitPremiumAdversity row, in key order, whose Cid equals cid
	/// and whose HpRate is at most rate. With rows of HpRate 80 then 50 for one cid and rate 90,
	/// the 80 row wins. If nothing matches, 1 is returned.
	/// </summary>
	int GetPremiumAdversitySnowStormDamage( int cid,float rate )
	{
		int i = 0;
		// i walks the keys 1, 2, 3 and so on, skipping missing ones, while j counts only rows
		// actually found. The loop therefore stops once Count existing rows have been visited,
		// even when the keys have gaps.
		for( int j = 0;j < MasterData.UnitPremiumAdversity.Count;i++ )
		{
			if( !MasterData.UnitPremiumAdversity.ContainsKey(i+1) )
				continue;
			
			m_unit_premium_adversity data = MasterData.UnitPremiumAdversity[i + 1];
			if( data.Cid == cid && rate >= data.HpRate )
				return data.Damage;
			
			j++;
		}
		
		return 1;
		
	}
	/// <summary>
	/// Uses the same gap-tolerant key scan over UnitPremiumCosmos, with the current break gauge
	/// number as the threshold. Returns Param of the first row whose BreakNum is at most that
	/// number, or 1.
	/// </summary>
	int GetPremiumCosmosDamage( int cid )
	{
		float breakNum = BreakGauge.GetBreakGaugeNum();
		int i = 0;
		for( int j = 0; j < MasterData.UnitPremiumCosmos.Count; i++ )
		{
			if( !MasterData.UnitPremiumCosmos.ContainsKey(i+1) )
				continue;
			
			m_unit_premium_cosmos data = MasterData.UnitPremiumCosmos[i + 1];
			if( data.Cid == cid && breakNum >= data.BreakNum )
				return data.Param;
			
			j++;
		}
		
		return 1;
	}
	
	/**
	 * シンクロドライブの固定ダメージ取得
	 */
	m_unit_premium_skill GetSynchroDriveDamage()
	{
		// The memento type is shifted by one to match SkillId numbering, so type 0 selects the row
		// with SkillId 1.
		int sc = (int)QuestResData.memento.type+1;
		m_unit_premium_skill data = new m_unit_premium_skill();
		// There is no break, so the last matching row in dictionary enumeration wins. If nothing
		// matches, data stays the freshly built object.
		foreach(m_unit_premium_skill chk in MasterData.UnitPremiumSkill.Values)
		{
			if(GameResData.player[mId].cid == chk.Cid && chk.SkillId == sc)
			{
				data = chk;
			}
		}
		// Side effect: the chosen row's first Param0 value is stored in the player's premiumData
		// before the row is returned.
		GameResData.player[mId].premiumData.param0 = data.Param0[0];
		
		return data;
	}

	/**
	 * シンクロドライブのバフを付与
	 */
	void SetSynchroDriveBuff( int turn = -1 )
	{
		// SkillId 4 is the row this character's synchro drive buff values are read from.
		int sc = 4;
		m_unit_premium_skill data = new m_unit_premium_skill();
		
		foreach(m_unit_premium_skill chk in MasterData.UnitPremiumSkill.Values)
		{
			if(GameResData.player[mId].cid == chk.Cid && chk.SkillId == sc)
			{
				data = chk;
			}
		}

		// A turn of -1 (the default) means the duration comes from the row's Param1[1] instead of
		// the caller.
		if( turn == -1 ) {
			turn = data.Param1[1];
		}

		SetPremiumAbilityState(Define.eAbilityEffectType.synchroDrive,data.Param0[0],turn,0,false);
	}
	
	// プレミアムスキルBattleMasterのデータを見て返す
	float GetPremiumSkillNumData(int num)
	{
		int i = 0;
		for( int j = 0; j < MasterData.UnitPremiumNum.Count; i++ ) {
			if( MasterData.UnitPremiumNum.ContainsKey(i+1) ) {
				m_unit_premium_num premData = MasterData.UnitPremiumNum[ i + 1 ];
				if ( premData.Cid == GameResData.player[mId].cid && num >= premData.PlayNum ) {
					return premData.Rate;
				}
				j++;
			}
		}
		return 1.0f;
	}
	
	/***************************************************************
	 * プレミアムスキルデータ取得
	 ***************************************************************/
	m_unit_premium_skill GetPremiumSkillData( int id, int cid )
	{
		// The cid argument is used as a key into UnitCharacterData, and that row's Cid is what
		// gets compared. Returns the first premium skill row with that Cid and SkillId id, or
		// null.
		m_unit_character cData = MasterData.UnitCharacterData[cid];
		foreach(m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if( cData.Cid == data.Cid && data.SkillId == id )
				return data;
		}
		return null;
	}
	
	/***************************************************************
	 * エンカレッジ用プレミアムスキルデータ取得
	 ***************************************************************/
	m_unit_premium_skill GetEnCourageData()
	{
		// Returns the first row in enumeration order whose Cid is 315, whatever its SkillId, or
		// null if there is none.
		foreach(m_unit_premium_skill data in MasterData.UnitPremiumSkill.Values)
		{
			if(data.Cid == 315)
				return data;
		}
		return null;
	}
	/***************************************************************
	 * プレミアムスキルパーティボーナス設定
	 ***************************************************************/
	void SetPremiumPartyBonus( bool isSet, int param )
	{
		int jId = GameResData.player[mId].jobId;
		
		// フラグがたっていたら設定しなおす
		if( isSet ) {
			// 計算
			for(int i=0; i<MasterData.UnitPremiumStatus.Count; i++) {
				// Keys are tried from 1 to Count. The first row whose Param is at most param
				// copies its six stats into the party bonus and returns, skipping the reset below.
				int ii = i + 1;
				if(MasterData.UnitPremiumStatus.ContainsKey(ii)){
					m_unit_premium_status data = MasterData.UnitPremiumStatus[ii];
					if(param >= data.Param) {
						QuestResData.partyBonus.premStatus.str  = data.Str;
						QuestResData.partyBonus.premStatus.intr = data.Intr;
						QuestResData.partyBonus.premStatus.agi  = data.Agi;
						QuestResData.partyBonus.premStatus.luk  = data.Luk;
						QuestResData.partyBonus.premStatus.def  = data.Def;
						QuestResData.partyBonus.premStatus.mdef = data.Mdef;
						return;
					}
				}
			}
		}
		// フラグが立っていない、または該当データがない場合は初期化
		QuestResData.partyBonus.premStatus.Initialize();
	}
	
	/***************************************************************
	 * 夜想曲を再生
	 ***************************************************************/

	void PlayNocturne()
	{
		// With no enemies, the playback flag is cleared and NocturneEndCheck runs, so the nocturne
		// is wound down instead of played.
		if( BattleCommon.GetEnemyObjects(true) == null ) {
			mIsPlayPremiumSkill = false;
			NocturneEndCheck();
			return;
		}
		
		/* プレミアムスキルでモジュールを作成し、モジュール側でダメージを計算する */
		/*** 1プレイヤー単位の再生モジュールを作成する ***/
		// CaJob取得
		int masterId = GameResData.player[mId].masterId;
		m_unit_character data = MasterData.UnitCharacterData[ masterId ];
		
		// プレミアムスキルリストを作る
		List<m_unit_premium_skill> pList = new List<m_unit_premium_skill>();
		
		// Collects every row for this character that has a nonzero SkillId, in dictionary
		// enumeration order. These rows are the weighted choices below.
		foreach( m_unit_premium_skill preSkillData in MasterData.UnitPremiumSkill.Values )
		{
			// 各プレミアムキャラの指定IDを判定
			if( data.Cid == preSkillData.Cid && preSkillData.SkillId != 0 ) {
				pList.Add( preSkillData );
			}
		}

		// ダメージランダム計算
		int rand = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
		int rndId = 0;
		
		// Weighted pick from a stored roll: each row's Rate is subtracted until the remainder
		// fits. A roll of 70 with rates 50, 30 and 20 leaves 20 after the first row, and 20 - 30
		// <= 0 picks the second. Because the test is <= 0, a roll of exactly 50 still picks the
		// first row. If the roll exceeds every rate, rndId stays 0. The stored roll is then
		// replaced with a fresh 0-99 value for the next call.
		for( int a = 0;a < pList.Count;a++ )
		{
			if( rand - pList[a].Rate <= 0 )
			{
				rndId = pList[a].SkillId - 1;
				break;
			}
			else
			{
				rand -= pList[a].Rate;
			}
		}
		// ランダム番号作成
		QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0,100);
		
		// ここまででどれを再生するか決定
		
		// 再生処理
		int jId = GameResData.player[mId].jobId;
		
		string playID = "";
		// The job id is zero-padded to three digits, followed by "1_" and a two-digit skill index.
		// Job 7 with rndId 2 gives "AbiStart_Prem_0071_02_Control".
		playID = "AbiStart_Prem_" + jId.ToString("000") + "1_" + rndId.ToString("00") + "_Control";
		
		bool isPlay = gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, playID, Vector3.zero, Vector3.zero );
		
		
		// If the animation could not be started, the method leaves before any damage or state
		// reset, and mIsPlayPremiumSkill keeps its current value.
		if( !isPlay ) {
			return;
		}
		
		// コンボの幻奏技はここから
		// ダメージ判定と属性を設定するデータを作っておくこと
		m_unit_premium_skill parData = pList[0];
		// Looks for the row matching the chosen index again, falling back to the first collected
		// row.
		for(int i=0; i<pList.Count; i++ ) {
			if( pList[i].SkillId == rndId + 1 ) {
				parData = pList[i];
				break;
			}
		}
		
		/***** ダメージ計算 *****/
		
		GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
		SetTarget( null );
		ab.data.effectValue 	= parData.DamageNum[0];
		ab.data.attackType  	= Define.eAbilityAttackType.premium;
		ab.data.effectType  	= Define.eAbilityEffectType.damage;
		ab.data.effectArea  	= parData.DamageArea;
		ab.data.effectRate  	= 100;

		int type = parData.DamageType;
		
		ab.data.damageType  	= type;
		
		// Exactly eight attribute slots are copied, so each row's Attr must hold at least eight
		// entries.
		for(int i=0; i<8; i++) {
			ab.data.attr[i] 	= parData.Attr[i];
		}
		ab.data.attrFly			= parData.AttrFly;
		
		mNowAttackType 			= parData.DamageArea;
		
		ab.type 				= Define.eAbilityType.premium;
		//同士討ち
		mPremDeathRate			= parData.Param0[0];
		
		DamageController.PlayerAttackData pData = new DamageController.PlayerAttackData();
		
		// A zero damage value skips damage entirely. An effectArea of 0 means one target: the
		// damage is computed with a 1.0 multiplier, recorded as non-critical in mDamageParam[0],
		// applied to gobjTargetObject, and followed by a premium counter check. Any other area
		// goes through SetSkillDamageAll.
		if( ab.data.effectValue != 0 ) {
			if( ab.data.effectArea == 0 ) {
				DamageController.DamageData dam = DamageController.CalcPremiumValue( ab, base.gameObject, gobjTargetObject, 1.0f, false );
				mDamageParam[0].damage = dam.damageNum;
				mDamageParam[0].isCritical = false;
				mDamageParam[0].type = dam.param;
				gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dam.damageNum, pData, dam.param);
				gobjTargetObject.GetComponent<Enemy>().CounterCheck(base.gameObject,Enemy.eCounterType.Premium, pData );
			}
			else {
				SetSkillDamageAll( ab, false, true );
			}
		}
		
		HideChara();
		
		// デフォルトのモーションに戻る
		mIsAnimDefault 			= true;
		// カウンタ初期化
		mAttackCnt = 0;
		// 複数敵ロックオン用
		mIsMultiTarget = false;
		
		// サービスタグ情報等用
		mTagCnt = 0;
		mTagMotionId = 0;
		mTagDebuffId = 0;

		// 複数ヒットターゲットオブジェクトのキャッシュ
		gobjEnemyObjects = null;
		
		// State 3 marks that a premium skill was played and its damage applied. PlayPremiumFairy
		// sets 4 instead.
		mPremiumSkillState 		= 3;
		mIsNotBack 				= false;
		
		//★アドベンチャー：プレミアムスキルを発動したら
		QuestResData.exaTurnData.characteristic_skill_id_list.Add(GameResData.player[mId].premiumData.master_id);
		
		//★マルチプレイ：オブジェクトアクション設定
		if( GameResData.questData.isMulti ) {
			// Here the multiplayer action is reported whether the damage hit one target or all.
			// PlayMasterSummon and PlayPremiumSong report it only in their single-target branch.
			PffMultiPlay.PffmpManager ppmanager = PffMultiPlay.PffmpManager.GetPffmpManager();
			ppmanager.SetActionStart( mId, PffMultiPlay.ePffmpAction.PremiumSkill, parData.Id );
		}
	}
	/***************************************************************
	 *  大必殺技を再生
	 ***************************************************************/

	void PlayMasterSummon( int type )
	{
		if( BattleCommon.GetEnemyObjects(true) == null ) {
			mIsPlayPremiumSkill = false;
			return;
		}

		/* プレミアムスキルでモジュールを作成し、モジュール側でダメージを計算する */
		/*** 1プレイヤー単位の再生モジュールを作成する ***/
		int typeId = 1;
		// For type 0, when the active masterSummon state has exactly one turn left, this call
		// switches to skill 2. The party bonus, the premium state and mIsPlayTurnPremium are all
		// cleared so the summon ends here.
		if( type == 0 ) {
			float turn = AbilityStateController.GetActiveAbilityTurn(true,Define.eAbilityEffectType.masterSummon);
			if( turn == 1 ) {
				typeId = 2;
				QuestResData.partyBonus.masterSummon = 0;
				AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.masterSummon);
				mIsPlayTurnPremium = false;
			}
		}
		// CaJob取得
		int masterId = GameResData.player[ mId ].masterId;
		int num = 0;
		m_unit_premium_skill parData = new m_unit_premium_skill();
		m_unit_character data = MasterData.UnitCharacterData[ masterId ];
		// Type 0 uses the first row matching typeId, with damage taken from DamageNum[0]. Any
		// other type uses the first row for the character and takes its damage from
		// GetPremiumBreakDamage.
		if( type == 0 ) {
			// プレミアムスキルリストを作る
			foreach( m_unit_premium_skill preSkillData in MasterData.UnitPremiumSkill.Values )
			{
				// 各プレミアムキャラの指定IDを判定
				if( data.Cid == preSkillData.Cid && preSkillData.SkillId == typeId ) {
					parData = preSkillData;
					break;
				}
			}
			num = parData.DamageNum[0];
		}
		else {
			foreach( m_unit_premium_skill preSkillData in MasterData.UnitPremiumSkill.Values )
			{
				if( data.Cid == preSkillData.Cid ) {
					parData = preSkillData;
					break;
				}
			}
			num = GetPremiumBreakDamage(GameResData.player[ mId ].cid);
		}
		
		// ここまででどれを再生するか決定
		
		// 再生処理
		int jId = GameResData.player[mId].jobId;
		
		string playID = "";
		playID = "AbiStart_Prem_" + jId.ToString("000") + "1_" + typeId.ToString("00") + "_Control";
		
		// The return value is not checked, so unlike PlayNocturne, damage and the state reset
		// still happen if the animation does not start.
		gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, playID, Vector3.zero, Vector3.zero );
		
		/***** ダメージ計算 *****/
		
		GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
		SetTarget( null );
		ab.data.effectValue 	= num;
		ab.data.attackType  	= Define.eAbilityAttackType.premium;
		ab.data.effectType  	= Define.eAbilityEffectType.damage;
		ab.data.effectArea  	= parData.DamageArea;
		ab.data.effectRate  	= 100;

		int typeBit = parData.DamageType;
		
		ab.data.damageType  	= typeBit;
		
		for(int i=0; i<8; i++) {
			ab.data.attr[i] 	= parData.Attr[i];
		}
		ab.data.attrFly			= parData.AttrFly;
		
		mNowAttackType 			= parData.DamageArea;
		
		ab.type 				= Define.eAbilityType.premium;
		//同士討ち
		mPremDeathRate			= parData.Param0[0];
		
		DamageController.PlayerAttackData pData = new DamageController.PlayerAttackData();
		
		if( ab.data.effectValue != 0 ) {
			if( ab.data.effectArea == 0 ) {
				DamageController.DamageData dam = DamageController.CalcPremiumValue( ab, base.gameObject, gobjTargetObject, 1.0f, false );
				mDamageParam[0].damage = dam.damageNum;
				mDamageParam[0].isCritical = false;
				mDamageParam[0].type = dam.param;
				gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dam.damageNum, pData, dam.param);
				gobjTargetObject.GetComponent<Enemy>().CounterCheck(base.gameObject,Enemy.eCounterType.Premium, pData );

				//★マルチプレイ：オブジェクトアクション設定
				if( GameResData.questData.isMulti ) {
					PffMultiPlay.PffmpManager ppmanager = PffMultiPlay.PffmpManager.GetPffmpManager();
					ppmanager.SetActionStart( mId, PffMultiPlay.ePffmpAction.PremiumSkill, parData.Id );
				}
			}
			else {
				SetSkillDamageAll( ab, false, true );
			}
		}
		
		// デフォルトのモーションに戻る
		mIsAnimDefault 				= true;
		// カウンタ初期化
		mAttackCnt = 0;
		// 複数敵ロックオン用
		mIsMultiTarget = false;
		
		// サービスタグ情報等用
		mTagCnt = 0;
		mTagMotionId = 0;
		mTagDebuffId = 0;

		// 複数ヒットターゲットオブジェクトのキャッシュ
		gobjEnemyObjects = null;
		
		mPremiumSkillState 			= 3;
		mIsNotBack 					= false;

		//★アドベンチャー：プレミアムスキルを発動したら
		QuestResData.exaTurnData.characteristic_skill_id_list.Add(GameResData.player[mId].premiumData.master_id);
	}
	/***************************************************************
	 *  プレミアムスキルを再生
	 ***************************************************************/

	void PlayPremiumSong( int type, int pId=1 )
	{
		// Only pId selects the animation here. The damage row always comes from
		// premiumData.master_id.
		if( BattleCommon.GetEnemyObjects(true) == null ) {
			mIsPlayPremiumSkill = false;
			return;
		}

		// 再生処理
		int jId = GameResData.player[mId].jobId;
		
		string playID = "";
		playID = "AbiStart_Prem_" + jId.ToString("000") + "1_" + pId.ToString("00") + "_Control";
		// pId 2 plays a fixed control name, offset in z by the character's local position, instead
		// of the job-based id.
		if( pId == 2 ) {
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "Abi_Prem_3141_Carban_Control", Vector3.zero, new Vector3(0,0,base.gameObject.transform.localPosition.z) );
		}
		else
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, playID, Vector3.zero, Vector3.zero );
		
		// コンボの幻奏技はここから
		int pId2 = GameResData.player[mId].premiumData.master_id;
		// The row is looked up directly by premiumData.master_id rather than by Cid and SkillId.
		m_unit_premium_skill parData = MasterData.UnitPremiumSkill[pId2];
		
		/***** ダメージ計算 *****/
		
		GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
		SetTarget( null );
		ab.data.effectValue 	= parData.DamageNum[0];
		ab.data.attackType  	= Define.eAbilityAttackType.premium;
		ab.data.effectType  	= Define.eAbilityEffectType.damage;
		ab.data.effectArea  	= parData.DamageArea;
		ab.data.effectRate  	= 100;

		int type2 = parData.DamageType;
		
		ab.data.damageType  	= type2;

		for(int i=0; i<8; i++) {
			ab.data.attr[i] 	= parData.Attr[i];
		}
		ab.data.attrFly			= parData.AttrFly;
		
		mNowAttackType 			= parData.DamageArea;
		
		ab.type 				= Define.eAbilityType.premium;
		//同士討ち
		mPremDeathRate			= parData.Param0[0];
		// 反射追加
		if( pId == 2 ) {
			// For pId 2, an active rouse state scales the damage by its param0 percent. A param0
			// of 200 doubles the value and 50 halves it.
			PlayerCharaDebuffController.DebuffData rData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.rouse);
			if( rData.isActive ) {
				ab.data.effectValue *= (rData.param0/100.0f);
			}
		}

		DamageController.PlayerAttackData pData 	= new DamageController.PlayerAttackData();
		
		if( ab.data.effectValue != 0 ) {
			if( ab.data.effectArea == 0 ) {
				DamageController.DamageData dam = DamageController.CalcPremiumValue( ab, base.gameObject, gobjTargetObject, 1.0f, false );
				mDamageParam[0].damage = dam.damageNum;
				mDamageParam[0].isCritical = false;
				mDamageParam[0].type = dam.param;
				gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dam.damageNum, pData, dam.param);
				gobjTargetObject.GetComponent<Enemy>().CounterCheck(base.gameObject,Enemy.eCounterType.Premium, pData );
				
				//★マルチプレイ：オブジェクトアクション設定
				if( GameResData.questData.isMulti ) {
					PffMultiPlay.PffmpManager ppmanager = PffMultiPlay.PffmpManager.GetPffmpManager();
					ppmanager.SetActionStart( mId, PffMultiPlay.ePffmpAction.PremiumSkill, parData.Id );
				}
			}
			else {
				SetSkillDamageAll( ab, false, true );
			}
		}

		// Type 2 leaves the character visible; every other type hides it after the damage.
		if( type != 2 ) {
			HideChara();
		}
		
		// デフォルトのモーションに戻る
		mIsAnimDefault 				= true;
		// カウンタ初期化
		mAttackCnt 					= 0;
		// 複数敵ロックオン用
		mIsMultiTarget 				= false;
		
		// サービスタグ情報等用
		mTagCnt = 0;
		mTagMotionId = 0;
		mTagDebuffId = 0;

		// 複数ヒットターゲットオブジェクトのキャッシュ
		gobjEnemyObjects = null;
		
		mPremiumSkillState 			= 3;
		mIsNotBack 					= false;
	}
	
	
	/***************************************************************
	 *  秘技を再生
	 *	・因果 UR プレミアムスキル
	 ***************************************************************/
	void PlayHissatu( int hissatuId, bool isMsg = true )
	{
		if( BattleCommon.GetEnemyObjects(true) == null ) {
			mIsPlayPremiumSkill = false;
			return;
		}

		/* プレミアムスキルでモジュールを作成し、モジュール側でダメージを計算する */
		/*** 1プレイヤー単位の再生モジュールを作成する ***/
		int playID = 100;
		
		// CaJob取得
		int masterId = GameResData.player[ mId ].masterId;
		m_unit_character data = MasterData.UnitCharacterData[ masterId ];

		// プレミアムスキルリストを作る
		m_unit_premium_skill parData = new m_unit_premium_skill();
		foreach( m_unit_premium_skill preSkillData in MasterData.UnitPremiumSkill.Values )
		{
			// 各プレミアムキャラの指定IDを判定
			if( data.Cid == preSkillData.Cid && preSkillData.SkillId == hissatuId + 1 ) {
				parData = preSkillData;
				break;
			}
		}

		// ここから特殊ステート設定
		mPremMsgCnt = 0;
		// max caps which animation numbers deal damage. For job 66, ids of 4 or more are clamped
		// to 4 with mPremMsgCnt set to 1, and lower non-negative ids may show the skill name. For
		// job 68, the id moves up one, the controller slot becomes 101 and max becomes 10.
		int max = 4;
		if( GameResData.player[mId].jobId == 66 ) {
			if( hissatuId == -1 ) {
			}
			else if ( hissatuId >= 4 ) {
				mPremMsgCnt = 1;
				// 4=終
				hissatuId = 4;

			}
			else if( isMsg ) {
				MsgWindow.SetMessage(parData.Name,MsgWindow.ePriority.premium, true, 0, 60);
			}
		}
		else if( GameResData.player[mId].jobId == 68 ) {
			hissatuId++;
			playID = 101;
			max = 10;
		}

		// ここまででどれを再生するか決定
		
		// 再生処理
		int jId = GameResData.player[mId].jobId;
		
		string pId = "";
		int hId = hissatuId;
		// An id of -1 still needs an animation, so it plays number 4.
		if( hId == -1 ) {
			hId = 4;
		}
		pId = "AbiStart_Prem_" + jId.ToString("000") + "1_" + hId.ToString("00") + "_Control";
		
		bool isPlay = gobjPremiumSkill.GetComponent<JobSkillController>().Set( playID, pId, Vector3.zero, Vector3.zero );
		if( !isPlay ) {
			return;
		}
		
		// コンボの幻奏技はここから
		
		/***** ダメージ計算 *****/
		
		bool isFirst = false;
		// Damage is applied only below max. For job 66, number 4, whether reached by clamping or
		// from -1, plays with no damage.
		if( hId < max ) {
			// For job 68 the target is picked with isFirst set to true.
			if( GameResData.player[mId].jobId == 68 ) {
				hissatuId = 1;			// 計算用
				isFirst = true;
			}
			
			GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
			SetTarget( null, isFirst );
			ab.data.effectValue 	= parData.DamageNum[0];
			ab.data.attackType  	= Define.eAbilityAttackType.premium;
			ab.data.effectType  	= Define.eAbilityEffectType.damage;
			ab.data.effectArea  	= parData.DamageArea;
			ab.data.effectRate  	= 100;

			int type = parData.DamageType;
			
			ab.data.damageType  	= type;

			for(int i=0; i<8; i++) {
				ab.data.attr[i] 	= parData.Attr[i];
			}
			ab.data.attrFly			= parData.AttrFly;
			
			mNowAttackType 			= parData.DamageArea;
			
			ab.type 				= Define.eAbilityType.premium;
			//同士討ち
			mPremDeathRate			= parData.Param0[0];
			
			DamageController.PlayerAttackData pData = new DamageController.PlayerAttackData();
			
			if( ab.data.effectValue != 0 ) {
				if( ab.data.effectArea == 0 ) {
				
					DamageController.DamageData dam = DamageController.CalcPremiumValue( ab, base.gameObject, gobjTargetObject, 1.0f, false );
					mDamageParam[0].damage = dam.damageNum;
					mDamageParam[0].isCritical = false;
					mDamageParam[0].type = dam.param;
				
					gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dam.damageNum, pData, dam.param);
					gobjTargetObject.GetComponent<Enemy>().CounterCheck(base.gameObject,Enemy.eCounterType.Premium, pData );
				}
				else {
					SetSkillDamageAll( ab, false, true );
				}
			}
		}
		
		// Job 66 is hidden after every call, and number 3 also resets mNowAttackType to 0.
		if( GameResData.player[mId].jobId == 66 ) {
			//乱
            if(hId == 3)
            {
				mNowAttackType = 0;
			}
			
			// 撃破失敗で死ぬ
			HideChara();
		}
		
		// デフォルトのモーションに戻る
		mIsAnimDefault 				= true;
		// カウンタ初期化
		mAttackCnt = 0;
		
		// 複数敵ロックオン用
		mIsMultiTarget = false;
		
		// サービスタグ情報等用
		mTagCnt = 0;
		mTagMotionId = 0;
		mTagDebuffId = 0;

		// 複数ヒットターゲットオブジェクトのキャッシュ
		gobjEnemyObjects = null;
		
		mPremiumSkillState 			= 3;
		mIsNotBack 					= false;

		//★アドベンチャー：プレミアムスキルを発動したら
		QuestResData.exaTurnData.characteristic_skill_id_list.Add(GameResData.player[mId].premiumData.master_id);
	}

	/**
	 * 夜想曲が再生中か判定するメソッド
	 */
	public bool IsPlayNocturne()
	{
		// Nocturne counts as playing while the noctune state is set on this character's debuff
		// controller.
		return gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.noctune);
	}

/*
	 * 魔眼が再生中か判定するメソッド
	 */
	public bool IsPlayMafuken()
	{
		// キャラがダウンしていたら魔眼は再生しない
		if( mIsDown ) {
			return false;
		}
		// 暗転中は魔眼も再生しない
		if( !mIsBattleField ) {
			return false;
		}
		
		// 状態異常で動けない場合も再生しない
		if( IsSetBuff( Define.eStateEffectId.sleep ) ) {
			return false;
		}
		if( IsSetBuff( Define.eStateEffectId.freeze ) ) {
			return false;
		}
		if( IsSetBuff( Define.eStateEffectId.paralysis ) ) {
			return false;
		}
		
		// Reached only when the character is up, on the battlefield and not asleep, frozen or
		// paralysed.
		return mPlayMafuken;
	}
	
	/**
	 * 割り込みが再生中か判定するメソッド
	 */
	public bool IsPlayInterrupt()
	{
		return mPlayCaInterrupt;
	}
	
	/**
	 * マジック属性でコンボ中か判定するメソッド
	 */
	public bool IsMagicCombo()
	{
		// A positive pending request count counts as being in a magic combo, even before
		// mIsMagicCombo is set.
		return mIsMagicCombo || mIsMagicComboReq > 0;
	}
	
	public bool IsPlayEffect()
	{
		return gobjAttackEffect.GetComponent<AttackEffectController>().IsPlaying();
	}
	
	// キャラ1体のアビリティチャージ表示を生成
	void ChargeAbilityOne( int chargePoint ) {
		int chPoint = chargePoint;
		// 表示位置を一度リセット
		gobjAbilityCharge.transform.localPosition = new Vector3(230, 280, -5);
		Vector3 setPos = Vector3.zero;
		// The charge label is placed 48 right of and 64 above this character's default position,
		// with z fixed at -5.
		setPos.x = PlayerCharaController.charaDefaultPos[ mId, 0 ] + 48;
		setPos.y = PlayerCharaController.charaDefaultPos[ mId, 1 ] + 64;
		setPos.z = -5f;
		gobjAbilityCharge.transform.localPosition = setPos;
		gobjPlayerController.GetComponent<PlayerCharaController>().UpdateCaPoint(chPoint, mId, true, Define.eSorceryType.none);
		gobjAbilityCharge.SetActive(true);
		
		// The colour is reset each time so an earlier tint does not carry over before the number
		// animation plays.
		gobjAbilityCharge.GetComponentInChildren<UILabel>().color = defaultAbiColor;
		gobjAbilityCharge.GetComponentInChildren<UILabel>().text = chPoint.ToString();
		gobjAbilityCharge.GetComponentInChildren<UILabel>().GetComponent<Animation>().Play("ChargeRecoveryNumber");
	}
	
	// アビリティのチャージを減らす
	public void AddAbilityCharge(int addValue, int addRate)
	{
		// 召喚獣によるキャラ操作不能状態の場合、アビリティチャージも動かないように
		if(CheckGuardianDeity()){return;}

		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		// While the character is hidden, no counters change. The Alter Ego skill is ended first,
		// clearing its turn, flags, damage bonus and substitute, and then a -1 result is shown at
		// the character's position.
		if( gameObject.GetComponent<BattleCharaCommon>().IsHide )
		{
			if( skillId == Define.eSkill.s012_AlterEgo ) {
				// 効果終了
				GameResData.player[mId].skillBonus.skillTurn = 0;
				mIsSkill 		= false;
				mIsSkillAct		= false;
				
				// 隠れフラグ

				gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
				
				// ダメージアップを無くす
				GameResData.player[mId].skillBonus.damageRate = 0;
				// 替え身
				EnableAlterEgo( false );
			}
			
			Vector3 pos = gameObject.transform.localPosition;
			DamageController.SetDamage( pos, -1, DamageController.eDamageResultType.normal );
			return;
		}
		
		int chPos = 0;
		
		// A positive addValue is counted once per set slot, so three set slots with addValue 10
		// give 30, or 60 while IsSkillContinuous is true. The total is then subtracted from all
		// four counters, including unset slots, and all four are marked not ready.
		if( addValue > 0 )
		{
			for( int i = 0;i < 4;i ++ )
			{
				if( !GameResData.player[mId].abilityData[i].isSet )
					continue;
				
				chPos += addValue;
			}

			// アビリティチャージアップ中なら×2
			if( IsSkillContinuous() ){
				chPos *= 2;
			}
			
			//アビリティクールタイム
			for( int i = 0;i < 4;i ++ ) {
				GameResData.player[mId].abilityCnt[i] -= chPos;
				GameResData.player[mId].abilityData[i].isReady = false;
			}
		}
		else
		{
			// Otherwise each set slot adds its invocSet times addRate percent, truncated per slot.
			// invocSet values of 120 and 80 at addRate 25 give 30 + 20 = 50 before any doubling.
			float rate = addRate / 100.0f;
			for( int i = 0;i < 4;i ++ )
			{
				if( !GameResData.player[mId].abilityData[i].isSet )
					continue;
				
				chPos += (int)(GameResData.player[mId].abilityData[i].invocSet * rate);
			}
			// アビリティチャージアップ中なら×2
			if( IsSkillContinuous() ){
				chPos *= 2;
			}
			
			//アビリティクールタイム
			for( int i = 0;i < 4;i ++ ) {
				GameResData.player[mId].abilityCnt[i] -= chPos;
				GameResData.player[mId].abilityData[i].isReady = false;
			}
		}
				
		// The animation shows the total that was subtracted from each slot, not a per-slot amount.
		PlayAbilityChargeAnim(0,chPos);
	}
	
	// 各キャラのアビリティをチャージ(+演出を行う)
	public int GetAbilityRateCharge(int addRate, bool isPremium=false, bool isSummon=false, bool isEffect=true) {
		int chg = 0;

		// チャージ量算出
		float rate = addRate / 100.0f;
		for( int i = 0;i < 4;i ++ ) {
			// セットしていなければパス
			if( !GameResData.player[mId].abilityData[i].isSet )
				continue;
			
			// 召喚獣指定がorの場合は、スキルタイプがsummonではない場合はパス
			if( isSummon && GameResData.player[mId].abilityData[i].data.sorceryType != Define.eSorceryType.summon ) {
				continue;
			}

			// ゲージ追加
			int addCnt = (int)(GameResData.player[mId].abilityData[i].invocSet * addRate / 100.0f);
			GameResData.player[mId].abilityCnt[i] += addCnt;
			chg += addCnt;
		}
		if( chg > 0 ) {
			// ここで演出を発動
			if(isEffect) {
				SetAbilityChargeNum(chg,isPremium);
			}
		}
		return chg;
	}
	
	
	public int GetAbilityFullCharge(bool isPremium,bool isSummon,bool isEffect=true)
	{
		int chPos = 0;
		
		for( int i = 0;i < 4;i ++ )
		{
			if( !GameResData.player[mId].abilityData[i].isSet )
				continue;
			
			// 召喚獣指定がorの場合は、スキルタイプがsummonではない場合はパス
			if( isSummon && GameResData.player[mId].abilityData[i].data.sorceryType != Define.eSorceryType.summon ) {
				continue;
			}
			
			// A negative counter is first lifted to zero, so it ends exactly at invocSet. A
			// counter of -20 with invocSet 100 gains 120 and ends at 100, while a counter of 30
			// gains 100 and ends at 130.
			int addCnt = GameResData.player[mId].abilityData[i].invocSet;
			if(GameResData.player[mId].abilityCnt[i] < 0){
				addCnt += -GameResData.player[mId].abilityCnt[i];
			}

			GameResData.player[mId].abilityCnt[i] += addCnt;
			chPos += addCnt;
		}
		
		if( chPos > 0 ) {
			// ここで演出を発動
			if(isEffect) {
				SetAbilityChargeNum(chPos,isPremium);
			}
		}
		return chPos;
	}

	// レベルを返す
	public int GetLevel()
	{
		
		return GameResData.player[mId].lv;
	}
	
	// 居合攻撃の特別例外を抜ける
	public bool IsAttackLock()
	{
		// Locks only for the Iai skill, and only while IsAttackFirst is true.
		if( GameResData.player[mId].skillData.id != Define.eSkill.s011_Iai)
			return false;
		
		if( !this.IsAttackFirst() )
			return false;
		
		return true;
	}
	
	/**
	 * 攻撃回数を返す
	 * それぞれの作成したスキルの回数判別を返すこと
	 */
	public int GetAttackNum()
	{
		// 雄たけびが設定されていたら、回数を加算
		bool isShout = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shout);
		// Buffs are checked in a fixed order and the first one set decides the count. shout gives
		// the stored premium count plus one.
		if(isShout) {
			return QuestResData.resumeBattle.premCount[mId] + 1;
		}
		
		// 疾風迅雷が設定されていたら2回
		bool isFairy = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shippujinrai);
		if(isFairy) {
			return 2;
		}
		
		bool isIchise = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.jechtShoot);
		if(isIchise) {
			return 2;
		}

		// hekatonkheires also sets mJumpNum to 2 as a side effect before returning 3.
		bool isTyuban = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.hekatonkheires);
		if(isTyuban) {
			mJumpNum = 2;
			return 3;
		}
		
		return 1;
	}
	
	// 行動不能で何もしないリターンを出す判定（通常攻撃を出さないだけでリターンは出す）
	public bool IsCanNotAction()
	{
		bool para = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.paralysis);
		bool sleep = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep);
		bool freeze = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze);
		// True if any one of paralysis, sleep or freeze is set.
		return ( para || sleep || freeze);
	}
	
	/* 
	 * ブレイク終了時のスキル効果リセット処理
	 */
	public void BreakEndFunc()
	{
		// 戻し変数を足す場合はswitchを増やして実装する
		Define.eSkill skill = GameResData.player[mId].skillData.id;
		// Only WarCry and Sange have values to undo at the end of a break. Other skills pass
		// through unchanged.
		switch(skill) {
			// 鬼神のおたけびの場合
		case Define.eSkill.s036_WarCry:
			GameResData.player[mId].skillBonus.strUp = 0;
			GameResData.player[mId].skillBonus.skillQuest = 0;
			EnableWarCryEffect(false);
			break;
		case Define.eSkill.s045_Sange:
			GameResData.player[mId].skillBonus.skillPlayCnt = 0;
			break;
		}
		
	}
	
	// 魔人状態にする
	public bool SetMantraState( int turn=2 )
	{
		// プレミアムスキルが魔人でなければ、魔人スキルに入らない
		if( GameResData.player[ mId ].skillData.id == Define.eSkill.s003_Mantra )
		{
			// Runs only for the Mantra skill. The state uses the given turn count, id 300 and the
			// skill's param2 as its value, and the result tells whether it was applied.
			GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
			ab.type				= Define.eAbilityType.skill;
			ab.data.effectTurn	= turn;
		    ab.data.type		= Define.eAbilityType.mantra;
			ab.data.id			= 300;
			ab.data.effectType  = Define.eAbilityEffectType.mantra;
			ab.data.effectValue = GameResData.player[mId].skillData.param2;
			
			AbilityStateController.SetState(true, ab, -1, false);
			
			return true;
		}
		return false;
	}
	
	// 名教状態にする
	public bool SetMeikyoState( int count )
	{
		// プレミアムスキルが名教でなければ、名教スキルに入らない
		if( GameResData.player[ mId ].skillData.id == Define.eSkill.s048_Meikyo )
		{
			// Runs only for the Meikyo skill. The state has no turn limit (-1) and carries the
			// given count instead.
			GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
			ab.type				= Define.eAbilityType.skill;
			ab.data.effectTurn	= -1;
			ab.data.count		= count;
			ab.data.id			= 28;
			ab.data.effectType  = Define.eAbilityEffectType.meikyo;
		    ab.data.type		= Define.eAbilityType.meikyo;
			
			AbilityStateController.SetState(true, ab, -1, false);
			
			return true;
		}
		return false;
	}
	// エンカレッジ状態にする
	public bool SetEncouragedState()
	{
		// プレミアムスキルがエンカレッジ状態でなければ、エンカレッジ状態に入らない
		if( GameResData.player[ mId ].skillData.id == Define.eSkill.s049_Encouraged )
		{
			// Runs only for the Encouraged skill. The state uses id 154 and no turn limit.
			GameResData.CharaAbilityData ab = new GameResData.CharaAbilityData();
			ab.type				= Define.eAbilityType.skill;
			ab.data.effectTurn	= -1;
			ab.data.id			= 154;
			ab.data.effectType  = Define.eAbilityEffectType.encouraged;
		    ab.data.type		= Define.eAbilityType.encouraged;
			
			AbilityStateController.SetState(true, ab, -1, false);
			
			return true;
		}
		return false;
	}
	
	// フェアリーのプレミアムスキルを再生
	void PlayPremiumFairy()
	{
		// プレミアムスキルリストを作る
		int preId = GameResData.player[ mId ].cid;
		// Collects every row for this character with a SkillId of 1 or more as weighted choices.
		List<m_unit_premium_skill> spItems = new List<m_unit_premium_skill>();
		foreach( m_unit_premium_skill preSkillData in MasterData.UnitPremiumSkill.Values )
		{
			// 各プレミアムキャラの指定IDを判定
			if( preSkillData.SkillId >= 1 && preId == preSkillData.Cid ) {
				spItems.Add( preSkillData );
			}
		}
		
		// State 4 and the playing flag are set before the animation starts, and nothing here
		// applies damage.
		BattleCommon.StartBattleController();
		mPremiumSkillState 			= 4;
		mIsPlayPremiumSkill 			= true;
		
		mPlayCaInterrupt 			= false;
		
		// ランダム数を取得
		m_unit_premium_skill selectData = new m_unit_premium_skill();
		// A fresh 0-99 roll with a strict < test: with rates 40 and 60, a roll of 40 leaves 0 and
		// picks the second row. If nothing is picked, selectData stays a default object and its
		// SkillId is formatted as is.
		int rand = Random.Range(0,100);
		for( int j = 0;j < spItems.Count;j ++ )
		{
			if( rand < spItems[j].Rate )
			{
				selectData = spItems[j];
				break;
			}
			else {
				rand -= spItems[j].Rate;
			}
		}
		
		string playID = "";
		// The prefix is fixed rather than built from the job id as in the other Play methods.
		playID = "AbiStart_Prem_2691_" + selectData.SkillId.ToString("00") + "_Control";

		gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, playID, Vector3.zero, Vector3.zero, false, false, false );
		
		// The chosen row's Param2 is stored in premiumData for later use.
		GameResData.player[mId].premiumData.param2 = selectData.Param2;
	}
}
