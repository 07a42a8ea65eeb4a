/*
 * Drives an enemy's turn-countdown gauge and applies the effects that attack animations report
 * back to it. Turn counts come from one of two places. In operation mode they live in
 * mStatus.operationData, and the running entry is picked through mStatus.operationWork.playAbiNo.
 * Otherwise they live in GameResData.enemy[mId].abilityCnt, indexed by
 * QuestResData.resumeBattle.monsterPlayAbilityId[mId]. SetInitGaugeCount builds the gauge,
 * AddGaugeTurn counts down one turn, SetGaugeActive reveals or retires it and moves to the next
 * countdown, and ResetTurnGauge/ResetTurnGaugeNum refill the count. ReceiveMessage and
 * ReceiveMessage_Op turn animation event strings into damage, heal, buff and targeting actions.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Enemy : MonoBehaviour {

	/// <summary>
	/// Pushes a turn count to the gauge. With isFirst, the gauge object is switched on,
	/// EnemyTurnGauge.InitTurn gets the count, maximum, icon and effect kind, and the object is
	/// switched off again, leaving SetGaugeActive to reveal it. Without isFirst, only NextTurn(now)
	/// runs. It does nothing when the gauge is disabled, when the enemy is neither live nor
	/// transparent, or when max is negative.
	/// </summary>
	public void InitTurnGauge(int now, int max, bool isFirst=false, int iconType=-1, Define.eAbilityEffectType effectKind=Define.eAbilityEffectType.none)
	{
		if ( !mIsTurnGaugeActive ) return;
		if ( !mIsLive && !mIsTransparency ) return;
		if ( max < 0 ) return;
		if ( isFirst ) {
			gobjTurnGauge.SetActive( true );
			gobjTurnGauge.GetComponent<EnemyTurnGauge>().InitTurn( now, max, iconType, effectKind );
			gobjTurnGauge.SetActive( false );
			return;
		}
		gobjTurnGauge.GetComponent<EnemyTurnGauge>().NextTurn( now );
	}

	/// <summary>
	/// Refills the current countdown to its full length and tells the gauge to restart. Operation
	/// mode reads the full value from the running entry's turn data. Otherwise abilityCnt for the
	/// current ability becomes its invocCount: with invocCount 3, the counter goes back to 3.
	/// </summary>
	public void ResetTurnGauge()
	{
		// 行動不能であればタイマー稼動しない
		if ( !mIsTurnGaugeActive ) return;
		if ( !mIsLive && !mIsTransparency ) return;
		
		if ( IsEnabledOperation() ) {
			// A playAbiNo of -1 means no operation countdown is running; SetGaugeActive and
			// SetInitGaugeCount set it that way when nothing is left to count, so there is nothing
			// to reset.
			if ( mStatus.operationWork.playAbiNo == -1 ) return;
			int index = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
			GameResData.OpInTurn clip = mStatus.operationData[index].inData.turn;
			clip.turnNow = clip.turn;
			gobjTurnGauge.SetActive( true );
			gobjTurnGauge.GetComponent<EnemyTurnGauge>().ResetTurn();
			return;
		}
		gobjTurnGauge.SetActive( true );
		// ターン数更新
		int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
		int cnt_invoc = GameResData.enemy[ mId ].abilityData[ abilityNo ].data.invocCount;
		GameResData.enemy[ mId ].abilityCnt[ abilityNo ] = cnt_invoc;
		// タイマー更新
		gobjTurnGauge.GetComponent<EnemyTurnGauge>().ResetTurn();
	}

	/// <summary>
	/// Refills the count the same way as ResetTurnGauge but never touches the gauge object, and
	/// returns the value stored. A setTurn other than -1 replaces the full length: setTurn 2 stores
	/// and returns 2 whatever invocCount is. It returns -1 when the gauge is disabled, the enemy is
	/// neither live nor transparent, or no operation countdown is running.
	/// </summary>
	public int ResetTurnGaugeNum( int setTurn = -1 )
	{
		// 行動不能であればタイマー稼動しない
		if ( !mIsTurnGaugeActive ) return -1;
		if ( !mIsLive && !mIsTransparency ) return -1;
		
		if ( IsEnabledOperation() ) {
			if ( mStatus.operationWork.playAbiNo == -1 ) return -1;
			int index = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
			GameResData.OpInTurn clip = mStatus.operationData[index].inData.turn;
			int newturn = clip.turn;
			if ( setTurn != -1 ) newturn = setTurn;
			clip.turnNow = newturn;
			return newturn;
		}
		// ターン数更新
		int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
		int cnt_invoc = GameResData.enemy[ mId ].abilityData[ abilityNo ].data.invocCount;
		if ( setTurn != -1 ) cnt_invoc = setTurn;
		GameResData.enemy[ mId ].abilityCnt[ abilityNo ] = cnt_invoc;
		return cnt_invoc;
	}

	/// <summary>
	/// With isActive false this only ends the gauge. With true it shows the gauge and, once the
	/// current count has reached zero, prepares the next countdown. The liveness check here uses
	/// mIsLiveFast, while the other gauge methods use mIsLive.
	/// </summary>
	public void SetGaugeActive( bool isActive )
	{
		if ( !mIsTurnGaugeActive ) return;
		if ( !mIsLiveFast && !mIsTransparency ) return;
		if ( isActive ) {
			gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActive();
			if ( IsEnabledOperation() ) {
				GameResData.CharaOperation operation = null;
				int index = -1;
				int setIndex = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
				if ( setIndex != -1 ) operation = mStatus.operationData[ setIndex ];
				// The search starts at the entry after playAbiNo. nextIndex is the position in
				// operationData, and index is the value later stored into playAbiNo.
				int nextIndex = GetOperationTurnAbilityNext( mStatus.operationWork.playAbiNo+1, out index );
				// The gauge is retired when there is no running countdown entry, or when the
				// running entry has validNum 0 and no later countdown entry exists.
				if ( setIndex == -1 || (operation != null && operation.validNum == 0 && nextIndex == -1) ) {
					// つぎのカウントダウンする行動がいなければゲージOFF
					gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActiveEnd();
					mStatus.operationWork.playAbiNo = -1;	// -1だとタイマー再開しない
					return;
				}
				GameResData.OpInTurn clip = operation.inData.turn;
				// A nonzero count means the current countdown is still running, so the gauge stays
				// as it is; only a count of zero moves on.
				if ( clip.turnNow != 0 ) return;
				// タイマー情報更新
				mStatus.operationWork.playAbiNo = index;
				// playAbiNo was already advanced, but with no next entry it is set to -1 so later
				// resets and countdowns stop.
				if ( nextIndex == -1 ) {
					mStatus.operationWork.playAbiNo = -1;
					gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActiveEnd();
					return;
				}
				// The next entry starts from its full turn count. The gauge is rebuilt with that
				// count and with the icon and effect kind taken from MasterData for its ability.
				// Its entry message is queued on the battle controller unless it is -1.
				GameResData.OpInTurn clip2 = mStatus.operationData[ nextIndex ].inData.turn;
				clip2.turnNow = clip2.turn;
				int ablityId = mStatus.operationData[ nextIndex ].outData.ability.abilityId;
				m_unit_ability mAbility = MasterData.UnitAbilityData[ ablityId ];
				gobjTurnGauge.SetActive( true );
				gobjTurnGauge.GetComponent<EnemyTurnGauge>().InitTurn( clip2.turn, clip2.turn, mAbility.IconType, (Define.eAbilityEffectType)mAbility.EffectKind );
				int entryMsg = mStatus.operationData[ nextIndex ].outData.ability.entryMsg;
				if ( entryMsg != -1 ) {
					BattleCommon.InsertBattleController( base.gameObject, base.gameObject, BattleController.ActionType.message, entryMsg );
				}
				return;
			}
			// ターン数更新
			int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
			int cnt_invoc = GameResData.enemy[ mId ].abilityCnt[ abilityNo ];
			if ( cnt_invoc == 0 ) {
				// ターン数が無いならデータを再取得する
				if ( GameResData.enemy[ mId ].abilityData == null ) return;
				cnt_invoc = GameResData.enemy[ mId ].abilityData[ abilityNo ].data.invocCount;
				GameResData.enemy[ mId ].abilityCnt[ abilityNo ] = cnt_invoc;
				// Per the comment below, the ability number steps through 0 and 1 only: 0 becomes
				// 1, and 1 becomes 2, which wraps to 0. The counter for the newly chosen ability
				// is reloaded as well.
				if ( GameResData.enemy[ mId ].actParam0 == 7 ) {
					// ランダム発動設定で、常時発動ターンが到来したパターン
					// 次の行動を用意しておく
					QuestResData.resumeBattle.monsterPlayAbilityId[ mId ]++;
					if ( QuestResData.resumeBattle.monsterPlayAbilityId[ mId ] > 1 ) {
						QuestResData.resumeBattle.monsterPlayAbilityId[ mId ] = 0;
					}
					// 次の行動に情報更新
					abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
					cnt_invoc = GameResData.enemy[ mId ].abilityData[ abilityNo ].data.invocCount;
					GameResData.enemy[ mId ].abilityCnt[ abilityNo ] = cnt_invoc;
				}
				// ターン数更新
				gobjTurnGauge.SetActive( true );
				// The gauge shows the reloaded count as both current and maximum, so a fresh
				// countdown always starts full.
				gobjTurnGauge.GetComponent<EnemyTurnGauge>().InitTurn( cnt_invoc, cnt_invoc, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.iconType, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectType );
			}
			mDamageOpt = 1f;
		}
		else {
			// Ending the gauge leaves playAbiNo and the counters untouched.
			gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActiveEnd();
		}
	}

	/// <summary>
	/// Builds the gauge at battle start or resume; it does nothing while mIsTurnGaugeHold is set.
	/// The count is passed to InitTurnGauge with isFirst, so the gauge is filled but stays hidden
	/// until SetGaugeActive shows it.
	/// </summary>
	public void SetInitGaugeCount()
	{
		if ( mIsTurnGaugeHold ) return;
		if ( IsEnabledOperation() ) {
			// 初期化行動の時
			GameResData.CharaOperation operation = null;
			int index = -1;
			int setIndex = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
			// Without a running countdown entry, the gauge is disabled outright, so every later
			// gauge call returns early.
			if ( setIndex == -1 ) {
				// 大丈夫そうだが、念のため
				mStatus.operationWork.playAbiNo = -1;
				mIsTurnGaugeActive = false;
				gobjTurnGauge.SetActive( false );
				return;
			}
			int nextIndex = GetOperationTurnAbilityNext( mStatus.operationWork.playAbiNo+1, out index );
			operation = mStatus.operationData[ setIndex ];
			// A running entry with validNum 0 is skipped in favour of the next countdown entry. If
			// there is none, the gauge is disabled as above.
			if ( operation != null && operation.validNum == 0 ) {
				if ( nextIndex == -1 ) {
					// つぎのカウントダウンする行動がいなければゲージOFF
					mStatus.operationWork.playAbiNo = -1;
					mIsTurnGaugeActive = false;
					gobjTurnGauge.SetActive( false );
					return;
				}
				mStatus.operationWork.playAbiNo = index;
				setIndex = nextIndex;
			}
			int ablityId = mStatus.operationData[ setIndex ].outData.ability.abilityId;
			m_unit_ability mAbility = MasterData.UnitAbilityData[ ablityId ];
			GameResData.OpInTurn clip = mStatus.operationData[ setIndex ].inData.turn;
			InitTurnGauge( clip.turnNow, clip.turn, true, mAbility.IconType, (Define.eAbilityEffectType)mAbility.EffectKind );
			// A count at or below zero disables the gauge. The entry message is only queued when
			// the count is still at its full value, meaning the countdown has not started yet.
			if ( clip.turnNow <= 0 ) {
				mIsTurnGaugeActive = false;
				gobjTurnGauge.SetActive( false );
			}
			else if ( clip.turnNow == clip.turn ) {
				// ターン最大じゃない時は出さない
				int entryMsg = mStatus.operationData[ setIndex ].outData.ability.entryMsg;
				if ( entryMsg != -1 ) {
					BattleCommon.InsertBattleController( base.gameObject, base.gameObject, BattleController.ActionType.message, entryMsg );
				}
			}
			return;
		}
		if ( GameResData.enemy[ mId ].abilityData == null ) return;
		// 初期化行動じゃないとき
		int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
		// A missing entry for the stored ability number falls back to ability 0, and that choice
		// is written back.
		if ( GameResData.enemy[ mId ].abilityData[ abilityNo ] == null ) {
			abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ] = 0;
		}
		int cnt_invoc = GameResData.enemy[ mId ].abilityData[ abilityNo ].data.invocCount;
		// The maximum is the larger of invocCount and the stored count. With invocCount 3 and
		// abilityCnt 5 the gauge reads 5/5; with abilityCnt 2 it reads 2/3.
		if ( cnt_invoc < GameResData.enemy[ mId ].abilityCnt[ abilityNo ] ) cnt_invoc = GameResData.enemy[ mId ].abilityCnt[ abilityNo ];
		int cnt_set = GameResData.enemy[ mId ].abilityCnt[ abilityNo ];
		InitTurnGauge( cnt_set, cnt_invoc, true, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.iconType, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectType );
	}	

	/// <summary>
	/// Runs after the enemy's action. Turn-based debuffs and buff states advance first, then the
	/// current countdown drops by one and the gauge gets the new value.
	/// </summary>
	public void AddGaugeTurn()
	{
		// 行動不能であればタイマー稼動させない
		if ( !mIsLive && !mIsTransparency ) return;
		
		// ターン経過で解除になるデバフ回りを更新する。
		TurnReset();
		// 行動終了した。ステートのターン経過。
		BuffStateUpdate();
		
		// ターン数更新
		int num = 0;
		// The path is chosen by whether operationData is empty, not by IsEnabledOperation.
		if ( mStatus.operationData.Count == 0 ) {
			if ( GameResData.enemy[ mId ].abilityData == null ) return;
			int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
			GameResData.enemy[ mId ].abilityCnt[ abilityNo ]--;
			num = GameResData.enemy[ mId ].abilityCnt[ abilityNo ];
		}
		else {
			int index = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
			if ( index == -1 ) return;
			// An entry with validNum 0 is not counted down.
			if ( mStatus.operationData[ index ].validNum == 0 ) return;
			GameResData.OpInTurn clip = mStatus.operationData[ index ].inData.turn;
			clip.turnNow--;
			num = clip.turnNow;
		}
		// タイマー更新
		InitTurnGauge( num, num );
	}
	
	/// <summary>
	/// While the Zombie debuff is set, the amount passed in is applied as normal damage, first
	/// through SetDamageFast and then SetDamage, and the Zombie counter is updated. It then returns
	/// true. Every caller in this file passes a heal amount and skips the heal when this returns
	/// true.
	/// </summary>
	private bool IsZombie( int damage )
	{
		if ( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Zombie ).isSet ) {
			// ゾンビ化中
			SetDamageFast( damage, null, DamageController.eDamageResultType.normal );									// モーションはないので通常固定
			SetDamage( damage, DamageController.eDamageResultType.normal );
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().UpdateCount( EnemyDebuffIcon.eType.Zombie );
			return true;
		}
		return false;
	}

	public void UpdateMineBullets()
	{
		// Advances the MineBullets icon counter.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().UpdateCount( EnemyDebuffIcon.eType.MineBullets );
	}

	/// <summary>
	/// Scales a heal by the HealDown debuff's param0 as a percentage and truncates the result: 250
	/// with param0 50 gives 125. Without the debuff the amount is unchanged.
	/// </summary>
	private int HealDownCheck( int healNum )
	{
		EnemyDebuffIcon.IconData data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.HealDown );
		if ( !data.isSet ) return healNum;
		healNum = (int)(healNum*(data.param0/100f));
		return healNum;
	}

	/// <summary>
	/// Heals this enemy outside of an animation event. It does nothing unless the enemy is live and
	/// not transparent. The amount is reduced by HealDown, turned into damage under Zombie, and
	/// otherwise handed to AnimCallBack as a heal.
	/// </summary>
	public void SetHeal( int healNum )
	{
		if ( !mIsLiveFast || mIsTransparency ) {
			
			return;
		}
		
		// エフェクト立ち上げ
		AttackEffectController.ReceiveData data = new AttackEffectController.ReceiveData();
		healNum = HealDownCheck( healNum );
		data.num = healNum;
		data.str = "healAll";
		// ゾンビ化してたら回復しない
		if ( !IsZombie( data.num ) ) {
			AnimCallBack( CharaMgr.eStatus.heal, data.num, data.num );							// エフェクトのコールバックがくるのでそちらを待つ
		}
	}
	
	// 攻撃アニメからエネミー側への情報受取り
	private void ReceiveMessage( AttackEffectController.ReceiveData data )
	{
		// 調整効果の場合
		if ( IsSpAttackOp() || data.masterAbiId != -1 ) {
			// During an operation special attack, or when the event carries a master ability id,
			// effect values come from MasterData through ReceiveMessage_Op rather than from the
			// monster's own ability data.
			ReceiveMessage_Op( data );
			return;
		}

		// モンスター用
		int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[ mId ];
		// Every monster case below reads its values from abilityData at the current ability
		// number.
		switch ( data.str ) {
		case "Damage" :
			// ダメージスキップ状態なら無視
			if ( mIsDamageSkip ) return;
			AnimCallBack( CharaMgr.eStatus.damage, data.num, 0 );
			break;
		case "DamageSkip" :
			// Damage events are ignored from DamageSkip until DamageSkipEnd arrives.
			mIsDamageSkip = true;
			return;
		case "DamageSkipEnd" :
			mIsDamageSkip = false;
			return;
		case "Heal" :
			// A zero amount falls back to the ability's effectValue. A special attack with
			// effectArea 1 heals every enemy through EnemyController, and HealDown and Zombie are
			// not applied here on that path.
			if ( data.num == 0 ) data.num = (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue;
			if ( mIsSpAttack && GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				gobjEnemyController.GetComponent<EnemyController>().SetHealAll( data.num );
			}
			else {
				data.num = HealDownCheck( data.num );
				// ゾンビ化してたら回復しない
				if ( !IsZombie( data.num ) ) {
					AnimCallBack( CharaMgr.eStatus.heal, data.num, data.num );							// エフェクトのコールバックがくるのでそちらを待つ
				}
			}
			break;
		case "Drain" :
			// mDrainNum is set outside this method. After the HealDown and Zombie checks it is
			// added to mCheckHp, capped at maxHp: 900 plus 200 against a maxHp of 1000 gives 1000.
			mDrainNum = HealDownCheck( mDrainNum );
			// ゾンビ化してたら回復しない
			if ( !IsZombie( mDrainNum ) ) {
				mCheckHp += mDrainNum;
				if ( mCheckHp > mStatus.maxHp ) mCheckHp = (int)mStatus.maxHp;
				AnimCallBack( CharaMgr.eStatus.drain, data.num, mDrainNum );							// エフェクトのコールバックがくるのでそちらを待つ
			}
			break;
		case "Death" :
			break;
		case "DamageMotionAll"  :
			BattleCommon.SetDamageMotion( -1, true );
			break;
		case "DamageMotionRandom" :
			BattleCommon.SetDamageMotion( data.num, false );
			break;
		case "DamageMotionOne" :
			if ( gobjTarget != null ) gobjTarget.GetComponent<PlayerChara>().SetDamageMotion();
			break;
		case "AttackUp" :
			// For AttackUp, MagicUp, Guard and Shell, effectArea 1 applies the buff to all enemies
			// and any other value applies it to this enemy only. The buff lasts effectTurn turns,
			// and its value is effectValue truncated to int.
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.AtkUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			else {
				SetParamDown( EnemyDebuffIcon.eType.AtkUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			break;
		case "MagicUp" :
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.MgcUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			else {
				SetParamDown( EnemyDebuffIcon.eType.MgcUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			break;
		case "Guard" :
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.DefUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			else {
				SetParamDown( EnemyDebuffIcon.eType.DefUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			break;
		case "Shell" :
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.MdefUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			else {
				SetParamDown( EnemyDebuffIcon.eType.MdefUp, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
					, 0
					, (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue
					, 0 );
			}
			break;
		case "MoveOwnPosition" :
			gobjAttackBase.GetComponent<AttackEffectController>().SetPosition( Vector3.zero );
			break;
		case "ShowChara" :
			if ( !gobjEnemy.activeSelf ) {
				gobjEnemy.SetActive( true );
				base.gameObject.GetComponent<BattleCharaCommon>().SetOfsUpdate( true );
			}
			break;
		case "SetTarget" :
			// The player list is fetched once and kept until InitMultiTargetObject clears it.
			// Multi-target mode is switched on even when data.num is out of range, in which case
			// no slot is filled.
			if ( gobjPlayerObjects == null ) {
				gobjPlayerObjects = BattleCommon.GetPlayerObjects( 0, true, 0, false );
			}
			mIsMultiTarget = true;
			if ( gobjPlayerObjects.Length <= data.num ) return;
			mTagCnt = data.num;
			gobjSkillTarget[ mTagCnt ] = gobjPlayerObjects[ data.num ];
			break;
		case "AbilityChargeUp" :
			// effectArea 0 charges the current target. Otherwise, in multi-target mode each event
			// charges the next player in the cached list through mTagAtkCnt; outside that mode
			// every player is charged at once.
			int chargeUp = (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue;
			int chargeTurn = (int)GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectValue2;
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 0 ) {
				gobjTarget.GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
			}
			else {
				if ( mIsMultiTarget ) {
					gobjPlayerObjects[ mTagAtkCnt ].GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
					mTagAtkCnt++;
				}
				else {
					GameObject[] objs = BattleCommon.GetPlayerObjects( 0, true, 0, false );
					foreach ( GameObject setObj in objs ) {
						setObj.GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
					}
				}
			}
			break;
		case "Reflecting" :
			SetParamDown( EnemyDebuffIcon.eType.Reflecting, GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectTurn
				, 0
				, 0
				, 0 );
			break;
		case "ShakeField" :
			gobjEnemyController.GetComponent<EnemyController>().SetBgEffect( data.num );
			break;
		case "AllAnimEnd" :
			gobjAttackBase.GetComponent<AttackEffectController>().SetAnimEnd();
			break;
		case "SetTargetDeath" :
			if ( GameResData.enemy[ mId ].abilityData[ abilityNo ].data.effectArea == 1 ) {
				// Only abilities with effectArea 1 trigger the player-side death.
				BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>().SetDeath();
			}
			break;
		case "Esuna" :
			// Debuffs are cleared first so that BuffStateUpdate recomputes the state without them.
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetDebuff();
			BuffStateUpdate();
			break;
		}
	}

	/// <summary>
	/// Clears multi-target state, so the next SetTarget fetches players again and AbilityChargeUp
	/// starts from the first player.
	/// </summary>
	private void InitMultiTargetObject()
	{
		mIsMultiTarget = false;
		gobjPlayerObjects = null;
		mTagCnt = 0;
		mTagAtkCnt = 0;
	}
	
	/// <summary>
	/// An event whose masterAbiId is not in MasterData is dropped entirely. With -1, mAbility stays
	/// null. The Heal case guards against that, while the buff, charge, death and catch cases read
	/// mAbility's parameters directly.
	/// </summary>
	private void ReceiveMessage_Op( AttackEffectController.ReceiveData data )
	{
		int masterAbiId = data.masterAbiId;
		m_unit_ability mAbility = null;
		if ( masterAbiId != -1 ) {
			if ( !MasterData.UnitAbilityData.ContainsKey( masterAbiId ) ) {
				return;
			}
			mAbility = MasterData.UnitAbilityData[ masterAbiId ];
		}
		
		// エネミー用
		switch ( data.str ) {
		case "Damage" :
		case "DamageSetId" :
			// ダメージスキップ状態なら無視
			if ( mIsDamageSkip ) return;
			AnimCallBack( CharaMgr.eStatus.damage, data.num, 0 );
			break;
		case "DamageSkip" :
			mIsDamageSkip = true;
			return;
		case "DamageSkipEnd" :
			mIsDamageSkip = false;
			return;
		case "Sound" :
			// Loads the sound effect named by data.num padded to four digits, so 12 loads
			// "Sound/SE_0012", and plays it on the enemy's AudioSource.
			AudioClip setSE = Resources.Load("Sound/SE_"+data.num.ToString("0000")) as AudioClip;
			gobjEnemy.GetComponent<AudioSource>().clip = setSE;
			gobjEnemy.GetComponent<AudioSource>().Play();
			break;
		case "Heal" :
			if ( data.num == 0 && mAbility != null ) data.num = (int)mAbility.EffectParam0;
			// HP連動タイプならば換算処理する
			if ( mAbility != null && mAbility.EffectKind == (int)Define.eAbilityEffectType.heal_for_received_damage ) {
				Enemy targetEnemy = data.gobjSender.GetComponent<Enemy>();
				float rate = mAbility.EffectParam3;
				if ( rate == 0f ) rate = 1f;
				else rate = rate/100f;
				data.num = (int)(targetEnemy.GetHpCur()*rate);
			}
			// During a special attack, EffectParam1 of 1 heals every enemy, and HealDown and
			// Zombie are not applied here on that path.
			if ( mIsSpAttack || mIsSpAttackOp ) {
				if ( mAbility != null && mAbility.EffectParam1 == (float)1.0 ) {
					gobjEnemyController.GetComponent<EnemyController>().SetHealAll( data.num );
					break;
				}
			}
			data.num = HealDownCheck( data.num );
			// ゾンビ化してたら回復しない
			if ( !IsZombie( data.num ) ) {
				AnimCallBack( CharaMgr.eStatus.heal, data.num, data.num );							// エフェクトのコールバックがくるのでそちらを待つ
			}
			break;
		case "healAll":
			data.num = HealDownCheck( data.num );
			// ゾンビ化してたら回復しない
			if ( !IsZombie( data.num ) ) {
				AnimCallBack( CharaMgr.eStatus.heal, data.num, data.num );
			}
			break;
		case "Drain" :
			mDrainNum = HealDownCheck( mDrainNum );
			// ゾンビ化してたら回復しない
			if ( !IsZombie( mDrainNum ) ) {
				// On this path a drain is played as a heal callback and mCheckHp is not adjusted
				// here.
				AnimCallBack( CharaMgr.eStatus.heal, data.num, mDrainNum );
			}
			break;
		case "DamageMotionAll"  :
			BattleCommon.SetDamageMotion( -1, true );
			break;
		case "DamageMotionRandom" :
			BattleCommon.SetDamageMotion( data.num, false );
			break;
		case "DamageMotionOne" :
			if ( gobjTarget != null ) gobjTarget.GetComponent<PlayerChara>().SetDamageMotion();
			break;
		case "AttackUp" :
			// For AttackUp, MagicUp, Guard and Shell, EffectParam1 of 1 buffs all enemies and any
			// other value buffs this enemy. EffectParam2 gives the turn count and EffectParam0 the
			// value.
			if ( mAbility.EffectParam1 == 1f ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.AtkUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			else {
				SetParamUp( EnemyDebuffIcon.eType.AtkUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			break;
		case "MagicUp" :
			if ( mAbility.EffectParam1 == 1f ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.MgcUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			else {
				SetParamUp( EnemyDebuffIcon.eType.MgcUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			break;
		case "Guard" :
			if ( mAbility.EffectParam1 == 1f ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.DefUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			else {
				SetParamUp( EnemyDebuffIcon.eType.DefUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			break;
		case "Shell" :
			if ( mAbility.EffectParam1 == 1f ) {
				gobjEnemyController.GetComponent<EnemyController>().SetParamDownAll( EnemyDebuffIcon.eType.MdefUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			else {
				SetParamUp( EnemyDebuffIcon.eType.MdefUp, (int)mAbility.EffectParam2, 0, (int)mAbility.EffectParam0, 0 );
			}
			break;
		case "MoveOwnPosition" :
			// The new position comes from the position master entry named by arg1 of the operation
			// at mSpAttackOpIndex. Both the enemy and the attack effect base move there, and the
			// flag and position are recorded in QuestResData.resumeBattle.
			GameResData.OpOutAbilitySp opOut = mStatus.operationData[ mSpAttackOpIndex ].outData.abilitySp;
			m_battle_monster_position mPos = MasterData.BattleMonsterPositionData[ opOut.arg1 ];
			int setX = mPos.PosX;
			int setY = mPos.PosY;
			base.gameObject.transform.localPosition = new Vector3( setX, setY, 0f );
			gobjAttackBase.GetComponent<AttackEffectController>().SetPosition( base.gameObject.transform.localPosition );
			QuestResData.resumeBattle.monsterUseOpPosition[ mId ] = true;
			QuestResData.resumeBattle.monsterPosition[ mId ] = base.gameObject.transform.localPosition;
			break;
		case "ShowChara" :
			if ( !gobjEnemy.activeSelf ) {
				gobjEnemy.SetActive( true );
				// Bringing a target-locked enemy back into view clears the lock, turns off
				// lock-target clicking and reports a click on this enemy to EnemyController.
				if ( mIsTargetLock ) {
					EnemyController eController = gobjEnemyController.GetComponent<EnemyController>();
					mIsTargetLock = false;
					eController.SetLockTargetClick( false );
					eController.OnEnemyClick( mId, false, false, false );
				}
			}
			break;
		case "HideChara" :
			gobjEnemy.SetActive( false );
			break;
		case "SetTarget" :
			if ( gobjPlayerObjects == null ) {
				gobjPlayerObjects = BattleCommon.GetPlayerObjects( 0, true, 0, false );
			}
			mIsMultiTarget = true;
			if ( gobjPlayerObjects.Length <= data.num ) return;
			mTagCnt = data.num;
			gobjSkillTarget[ data.num ] = gobjPlayerObjects[ data.num ];
			break;
		case "RandomTarget" :
			// Without any active player the event is ignored; otherwise the slot gets the target
			// chosen by BattleCharaCommon.
			if ( BattleCommon.GetPlayerObjectsActive() == null ) return;
			mIsMultiTarget = true;
			mTagCnt = data.num;
			gobjSkillTarget[ mTagCnt ] = base.gameObject.GetComponent<BattleCharaCommon>().GetTargetObject();
			break;
		case "AbilityChargeUp" :
			int chargeUp = (int)mAbility.EffectParam0;
			int chargeTurn = (int)mAbility.EffectParam3;
			// EffectParam1 of 0 charges the current target. Otherwise one player per event is
			// charged in multi-target mode, or every player when that mode is off.
			if ( mAbility.EffectParam1 == 0f ) {
				gobjTarget.GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
			}
			else {
				if ( mIsMultiTarget ) {
					gobjPlayerObjects[ mTagAtkCnt ].GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
					mTagAtkCnt++;
				}
				else {
					GameObject[] objs = BattleCommon.GetPlayerObjects( 0, true, 0, false );
					foreach ( GameObject setObj in objs ) {
						setObj.GetComponent<PlayerChara>().AddAbilityCharge( chargeUp, chargeTurn );
					}
				}
			}
			break;
		case "Reflecting" :
			SetParamUp( EnemyDebuffIcon.eType.Reflecting, (int)mAbility.EffectParam2, 0, 0, 0 );
			break;
		case "ShakeField" :
			gobjEnemyController.GetComponent<EnemyController>().SetBgEffect( data.num );
			break;
		case "SetTargetDead" :
			Enemy setEnemy = gobjTarget.GetComponent<Enemy>();
			setEnemy.SetDeadFast();
			break;
		case "TargetDeath" :
			if ( mAbility.EffectParam1 == 1f ) {
				BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>().SetDeath();
			}
			break;
		case "Esuna" :
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetDebuff();
			BuffStateUpdate();
			break;
		case "AddCharge" :
            // A first charge is applied with a second argument of 1 and EffectParam2 as its value.
            // If Charge is already set, the call uses 2 and EffectParam3 instead.
            EnemyDebuffIcon.IconData chgData = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Charge );
            int chgTurn = 1;
            int chgParam = (int)mAbility.EffectParam2;
            if ( chgData.isSet ) {
                chgTurn = 2;
                chgParam = (int)mAbility.EffectParam3;
            }
            SetParamUp( EnemyDebuffIcon.eType.Charge, -1, chgTurn, chgParam, 0 );
			break;
        case "ResetCharge" :
			// The Charge buff is removed before BuffStateUpdate, so the refreshed state no longer
			// includes it.
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetBuff( EnemyDebuffIcon.eType.Charge );
			BuffStateUpdate();
			break;
		case "ShootOverlaid" :
			// A pending miss uses up this event and clears the flag. Otherwise every attack
			// addition of type shootoverlaid is applied to the target.
			if ( mIsMiss ) {
				mIsMiss = false;
				return;
			}
			List<m_unit_attack_addition> adds = GetAttackAdditional( true );
			for ( int i=0; i<adds.Count; i++ ) {
				if ( adds[i].Type == (int)Define.eAttackAddition.shootoverlaid ) {
					gobjTarget.GetComponent<PlayerChara>().SetShootOverLaid( adds[i].Param0, adds[i].Param1 );
				}
			}
			break;
		case "CatchOut" :
			// Applies only when the ability hits the target. SetDamageFast(true) and
			// SetDamageFast(false) bracket the catchOut state, whose parameter comes from
			// EffectParam0.
			if ( gobjTarget.GetComponent<PlayerChara>().IsHitAbility( base.gameObject ) ) {
				gobjTarget.GetComponent<PlayerChara>().SetRevenge( base.gameObject );
				gobjTarget.GetComponent<PlayerChara>().SetDamageFast( true );
				gobjTarget.GetComponent<PlayerChara>().SetDebuffState( Define.eStateEffectId.catchOut
					, -1
					, (int)mAbility.EffectParam0
					, 0
					, 0 );
				gobjTarget.GetComponent<PlayerChara>().SetDamageFast( false );
			}
			break;
		case "Dispel" :
			if ( gobjTarget.GetComponent<PlayerChara>().IsHitAbility( base.gameObject ) ) {
				gobjTarget.GetComponent<PlayerChara>().SetRevenge( base.gameObject );
				// Only on a hit are the target's debuffs cleared, through ResetDebuff(false).
				gobjTarget.GetComponent<PlayerChara>().ResetDebuff( false );
			}
			break;
		}
	}

	/// <summary>
	/// Restores full HP on the check value, on the status and on the HP gauge, creating the status
	/// first if there is none.
	/// </summary>
	public void ResetHp()
	{
		mCheckHp = mMaxHp;
		if ( mStatus == null ) mStatus = new GameResData.CharaStatus();
		mStatus.hp = (int)mMaxHp;
		gobjHpGauge.GetComponent<CharaHpGauge>().SetHp( (int)mMaxHp );
	}

    /// <summary>
    /// A turn count of 0 does nothing. An attribute of max on a flying enemy shows the protect
    /// effect instead. Otherwise the weak-element parameters are set first, and then SetWeakElement
    /// applies them with the same arguments.
    /// </summary>
    public void SetWeakElementInit( Define.eCharaAttr attr, int downNum = 1, int limit = 1, int turn = 1, bool isResume=false )
	{
        if ( turn == 0 ) return;
		
		if ( attr == Define.eCharaAttr.max && GameResData.enemy[ mId ].isFly ) {
            SetProtectEffect();
		}
		else {
			SetWeakElementParam( attr, downNum, limit, turn, true, isResume );
			SetWeakElement( attr, downNum, limit, turn, isResume );
		}
	}

}
