/*
 * Handles the battle events a player character receives, and starts or ends its premium skill for
 * each one. SetEvent routes each event id to a case that checks the target, starts a
 * JobSkillController effect, registers damage, hides the character and moves mPremiumSkillState
 * into a start or resume phase. In multiplayer it then reports the start to the other clients. The
 * cosmos and chaos helpers read this character's premium skill row from MasterData and turn it
 * into ability records or status multipliers kept by BattleCharaCommon. The target helpers walk
 * gobjSkillTarget with the cursors mTagDebuffId and mTagMotionId, so per-hit calls must come in
 * target order.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// Dispatches one battle event by casting eventId to ePlayerEvent; ids without a case change
	/// nothing. Starting cases set mIsPlayPremiumSkill, which CheckEndPremium reads to keep the
	/// premium end phase open.
	/// </summary>
	void SetEvent( BattleController.ActionArg arg )
	{
		switch( (ePlayerEvent)arg.eventId )
		{
		case ePlayerEvent.haste:
		{
			// Haste only turns off the controller's haste and closes the event at once; no effect
			// is played and nothing is broadcast.
			gobjPlayerController.GetComponent<PlayerCharaController>().HasteEnable( false );
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			break;
		}
		case ePlayerEvent.autoPotion:
		{
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_0471_01_Control", Vector3.zero, Vector3.zero, false, false, false );
			// When a resumed battle left the state at resumeEnd it becomes resumeWait so the
			// resume flow continues; any other state restarts at start. The same choice recurs in
			// shadowFang, quickDraw and bomer.
			if( mPremiumSkillState == (int)PlayerCharaController.eEndPhaseStat.resumeEnd ) {
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.resumeWait;
			} else {
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
			}
			mIsPlayPremiumSkill = true;
			gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.shadowFang:
		{
			// A target carried by the event replaces the stored one; without it the previous
			// gobjTargetObject is reused. A missing or no longer live target ends the event
			// through EndPremiumEventStateActive.
			if( arg.targetObject != null ) {
				gobjTargetObject = arg.targetObject;
			}
			if( gobjTargetObject == null ) {
				EndPremiumEventStateActive();
			} else if( !gobjTargetObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction() ) {
				EndPremiumEventStateActive();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_0641_Impact_Control", Vector3.zero, Vector3.zero, false, false, false );
				// Registers a single hit against the chosen target; the area skills below pass
				// null instead.
				SetPremiumSkillDamage( 1, gobjTargetObject );
				if( mPremiumSkillState == (int)PlayerCharaController.eEndPhaseStat.resumeEnd ) {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.resumeWait;
				} else {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				}
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.damageCharge:
		{
			// GetEnemyObjects returns null when no enemy qualifies, and then the skill ends
			// without playing.
			if( BattleCommon.GetEnemyObjects( true ) == null ) {
				EndPremiumEventState();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_1911_01_Control", Vector3.zero, Vector3.zero, false, false, false );
				SetPremiumSkillDamage( 1, null );
				// Starts the battle controller and hides the character for the skill. HideChara
				// only sets the hidden flags and updates buff icons.
				BattleCommon.StartBattleController();
				HideChara();
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.revengeMode:
		{
			if( BattleCommon.GetEnemyObjects( true ) == null ) {
				// The premium counter is cleared on both paths, so an ended revenge mode never
				// carries a count forward.
				QuestResData.resumeBattle.premCount[mId] = 0;
				EndPremiumEventState();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_0571_01_Control", Vector3.zero, Vector3.zero, false, false, false );
				SetPremiumSkillDamage( 1, null );
				BattleCommon.StartBattleController();
				HideChara();
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				QuestResData.resumeBattle.premCount[mId] = 0;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.hissatsu:
		{
			// SetAnimEnd is sent before the enemy check, so it runs even when the skill ends
			// without playing.
			gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
			if( BattleCommon.GetEnemyObjects( true ) == null ) {
				EndPremiumEventState();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				mIsSkillAct = false;
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_1091_01_Control", Vector3.zero, Vector3.zero, false, false, false );
				SetPremiumSkillDamage( 1, null );
				BattleCommon.StartBattleController();
				HideChara();
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				// Unlike revengeMode, the counter is cleared only when the skill actually starts.
				QuestResData.resumeBattle.premCount[mId] = 0;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.spilitWave:
		{
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_1121_01_Control", Vector3.zero, Vector3.zero, false, false, false );
			BattleCommon.StartBattleController();
			// These two skills open the event through SetEventStart and keep the character visible
			// instead of calling HideChara.
			gameObject.GetComponent<BattleCharaCommon>().SetEventStart();
			mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
			mIsPlayPremiumSkill = true;
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.safetyGuard:
		{
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_2411_01_Control", Vector3.zero, Vector3.zero, false, false, false );
			BattleCommon.StartBattleController();
			gameObject.GetComponent<BattleCharaCommon>().SetEventStart();
			mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
			mIsPlayPremiumSkill = true;
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.arousal:
		{
			//バトルフィールドにいるときはこっち
			if( mIsBattleField ) {
				// A hidden character is shown again only after the job skill effect has finished
				// playing.
				if( mIsHide && !gobjJobSkill.GetComponent<JobSkillController>().IsPlaying() ) {
					gobjCharaPosition.SetActive( true );
					gobjPremiumSkill.SetActive( true );
					ShowChara();
					gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
				}
				SetArousalEnd();
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
			} else {
				//バトルフィールドにいないときはこっち
				SetIn();
				// The character enters and the controller is asked to send out the lower character
				// for slot mId. mIsEndReqPremiumSkill requests the premium end later instead of
				// setting a state now.
				gobjPlayerController.GetComponent<PlayerCharaController>().SetLowerCharaOut( mId );
				mIsEndReqPremiumSkill = true;
			}
			break;
		}
		case ePlayerEvent.angelo:
		{
			// Angelo and fairy hand all setup to their own Play methods and only add the broadcast
			// here.
			PlayPremiumAngelo();
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.helpOfFairy:
		{
			PlayPremiumFairy();
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.quickDraw:
		{
			// Unlike shadowFang, quickDraw ignores arg.targetObject and relies on the stored
			// target. A null target ends through EndPremiumEventState, a dead one through
			// EndPremiumEventStateActive.
			if( gobjTargetObject == null ) {
				EndPremiumEventState();
			} else if( !gobjTargetObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction() ) {
				EndPremiumEventStateActive();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				SetQuickDrawEnd();
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "Abi_Prem_2491_Attack_06_Control", Vector3.zero, Vector3.zero, false, false, false );
				SetPremiumSkillDamage( 1, gobjTargetObject );
				BattleCommon.StartBattleController();
				HideChara();
				if( mPremiumSkillState == (int)PlayerCharaController.eEndPhaseStat.resumeEnd ) {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.resumeWait;
				} else {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				}
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.friendThrow:
		{
			if( BattleCommon.GetEnemyObjects( true ) == null ) {
				EndPremiumEventState();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				bool isStandby = false;
				// The partner is the controller's last member. Standby applies when there is none,
				// when mIsAttackLast is set, or when that member is this character. Otherwise the
				// partner's base material goes on the effect and its id is kept in mLastMemoriaId.
				GameObject gobjMember = gobjPlayerController.GetComponent<PlayerCharaController>().GetLastMemberObject();
				if( gobjMember == null ) {
					isStandby = true;
				} else {
					int id = gobjMember.GetComponent<PlayerChara>().GetId();
					if( mIsAttackLast || id == mId ) {
						isStandby = true;
					} else {
						mLastMemoriaId = gobjMember.GetComponent<PlayerChara>().GetId();
						CharacterLoader.CharaData d = CharacterLoader.GetData( mLastMemoriaId );
						gobjPremiumSkill.GetComponent<JobSkillController>().SetMaterial( d.baseMaterial, null, null );
						gobjPremiumSkill.GetComponent<JobSkillController>().ResetPosition();
						gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_0701_01_Control", Vector3.zero, Vector3.zero, false, false, true );
					}
				}
				// Standby plays the solo variant and records this character's own id as the last
				// memoria.
				if( isStandby ) {
					mLastMemoriaId = mId;
					gobjPremiumSkill.GetComponent<JobSkillController>().ResetPosition();
					gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "AbiStart_Prem_0701_02_Control", Vector3.zero, Vector3.zero, false, false, false );
				}
				SetPremiumSkillDamage( 1, null );
				BattleCommon.StartBattleController();
				HideChara();
				mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				mIsPlayPremiumSkill = true;
				mPlayCaInterrupt = false;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.praise:
		{
			// Praise and catchOut differ only in the start skill passed to the controller; both
			// close the event immediately.
			gobjPlayerController.GetComponent<PlayerCharaController>().SetPraiseSkill( QuestDefine.eBattleStartSkill.Praise );
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			break;
		}
		case ePlayerEvent.catchOut:
		{
			gobjPlayerController.GetComponent<PlayerCharaController>().SetPraiseSkill( QuestDefine.eBattleStartSkill.CatchOut );
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			break;
		}
		case ePlayerEvent.redBeard:
		{
			// Type 1 builds the effect name from the job id, as SetPremiumEvent shows.
			SetPremiumEvent( 1 );
			BattleCommon.StartBattleController();
			mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
			mIsPlayPremiumSkill = true;
			mPlayCaInterrupt = false;
			SetMultiActionStartPs( arg.eventId );
			break;
		}
		case ePlayerEvent.magicReflection:
		{
			//敵を殺したのにタゲが残っていた場合は何もしないでここで終了
			if( !gobjTargetObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction() ) {
				mIsMagicReflection = false;
				EndPremiumEventState();
			} else {
				// Off the field the character is brought in: positions reset to the parent origin,
				// the In animation plays and the controller sends out the lower character. Already
				// on the field, mIsSkillSkip is set instead.
				if( !mIsBattleField ) {
					gobjCharaPosition.transform.localPosition = new Vector3( 0, 0, 0 );
					gobjPremiumSkill.transform.localPosition = new Vector3( 0, 0, 0 );
					ChangeAnim( EAnim.In );
					mIsAbilityIn = true;
					mIsBattleField = true;
					mIsSkillSkip = false;
					gobjPlayerController.GetComponent<PlayerCharaController>().OutCharacterLow( mId );
				} else {
					mIsSkillSkip = true;
				}
				gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
				// Resets the magic reflection state on the debuff controller and clears the flag,
				// then restarts the ability state from init with mIsPremAbility set.
				gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest( (int)Define.eStateEffectId.magicReflection );
				mIsMagicReflection = false;
				mIsCaPlay = true;
				mAttackCnt = 0;
				mCaStatus = eAbilityState.init;
				mIsPremAbility = true;
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		case ePlayerEvent.grandTrine:
		{
			// Grand trine only requests input from the controller and parks the state at
			// resumeSet; nothing is broadcast from here.
			gobjPlayerController.GetComponent<PlayerCharaController>().SetGrandTrineInput( mId );
			mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.resumeSet;
			mIsPlayPremiumSkill = true;
			break;
		}
		case ePlayerEvent.bomer:
		{
			if( arg.targetObject != null ) {
				gobjTargetObject = arg.targetObject;
			}
			if( gobjTargetObject == null ) {
				EndPremiumEventStateActive();
			} else if( !gobjTargetObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction() ) {
				EndPremiumEventStateActive();
			} else {
				mIsMultiTarget = false;
				mAttackCnt = 0;
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, "Abi_Prem_3891_counter_Control", Vector3.zero, Vector3.zero, false, false, false );
				SetPremiumSkillDamage( 1, gobjTargetObject );
				if( mPremiumSkillState == (int)PlayerCharaController.eEndPhaseStat.resumeEnd ) {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.resumeWait;
				} else {
					mPremiumSkillState = (int)PlayerCharaController.eEndPhaseStat.start;
				}
				mIsPlayPremiumSkill = true;
				gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
				SetMultiActionStartPs( arg.eventId );
			}
			break;
		}
		}
	}
	/// <summary>
	/// プレミアムスキルの演出指定
	/// </summary>
	/// <param name="typeId">02.短検,03.巻物,04.ベル,05.神速,06.杖,07.槍,08.フライパン,09.電話</param>
	void SetPremiumEvent( int typeId )
	{
		// Example: jobId 57 with typeId 2 gives "AbiStart_Prem_0571_02_Control". The job id is
		// padded to three digits with a 1 appended, and the type is padded to two digits.
		int jobId = GameResData.player[mId].jobId;
		string paramStr = "AbiStart_Prem_" + jobId.ToString( "000" ) + "1_" + typeId.ToString( "00" ) + "_Control";
		gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100, paramStr, Vector3.zero, Vector3.zero, false, false, false );
	}
	/// <summary>
	/// In multiplayer quests, reports to every client through PhotonTargets.All that this character
	/// started premium skill premId; solo quests skip this.
	/// </summary>
	void SetMultiActionStartPs( int premId )
	{
		if( GameResData.questData.isMulti ) {
			PffMultiPlay.PffmpManager mpm = PffMultiPlay.PffmpManager.GetPffmpManager();
			mpm.SetActionStart( mId, PffMultiPlay.ePffmpAction.PremiumSkill, premId, PhotonTargets.All );
		}
	}
	/// <summary>
	/// Returns the member id chosen by the last friendThrow, which is this character's own id in
	/// the standby case.
	/// </summary>
	public int GetLastMemoriaId()
	{
		return mLastMemoriaId;
	}
	/// <summary>
	/// Drops the end phase back to none only while it is in the premium phase and no premium skill
	/// is still playing; otherwise the phase is left as it is.
	/// </summary>
	public void CheckEndPremium()
	{
		//スキル実行中ではないので終了
		if( mEndPhaseState != PlayerCharaController.eEndPhaseStat.premium ) return;
		//プレミアムスキル実行中なので何もしない
		if( mIsPlayPremiumSkill ) return;
		mEndPhaseState = PlayerCharaController.eEndPhaseStat.none;
	}
	/// <summary>
	/// Packs a premium ability record keyed by the character's job id, with effectArea 1, and hands
	/// it to the controller's SetAbilityStateAll. Count, extension, chara id and option pass
	/// through unchanged.
	/// </summary>
	void SetPremiumAbilityState( Define.eAbilityEffectType efType, float value, int turn, int count = 0, bool isExtension = false, int charaId = -1, int option = -1 )
	{
		GameResData.CharaAbilityData ca = new GameResData.CharaAbilityData();
		ca.type = Define.eAbilityType.premium;
		ca.data.type = Define.eAbilityType.premium;
		ca.data.id = GameResData.player[mId].jobId;
		ca.data.effectType = efType;
		ca.data.effectValue = value;
		ca.data.effectTurn = turn;
		ca.data.count = count;
		ca.data.effectArea = 1;	//全体指定
		gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll( ca, mId, isExtension, charaId, option );
	}
	/// <summary>
	/// Same as SetPremiumAbilityState, but also fills effectValue2 for effects that take a second
	/// value.
	/// </summary>
	void SetPremiumAbilityState2( Define.eAbilityEffectType efType, float value, float value2, int turn, int count = 0, bool isExtension = false, int charaId = -1, int option = -1 )
	{
		GameResData.CharaAbilityData ca = new GameResData.CharaAbilityData();
		ca.type = Define.eAbilityType.premium;
		ca.data.type = Define.eAbilityType.premium;
		ca.data.id = GameResData.player[mId].jobId;
		ca.data.effectType = efType;
		ca.data.effectValue = value;
		ca.data.effectTurn = turn;
		ca.data.effectValue2 = value2;
		ca.data.count = count;
		ca.data.effectArea = 1;	//全体指定
		gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll( ca, mId, isExtension, charaId, option );
	}
	/// <summary>
	/// コスモス、テイルズの実行
	/// </summary>
	/// <param name="isResume">レジューム起動なら立ち絵の侵食データは作らない</param>
	void SetCosmosAbilityState( bool isResume = false )
	{
		// Jobs outside the switch keep blitzAce. For job 354 the aerial pulse damage is written to
		// the party bonus only on a fresh start, so a resume keeps the saved value.
		Define.eAbilityEffectType effectType = Define.eAbilityEffectType.blitzAce;
		switch( GameResData.player[mId].jobId ) {
		case 341: effectType = Define.eAbilityEffectType.blitzAce; break;
		case 342: effectType = Define.eAbilityEffectType.doublePhase; break;
		case 343: effectType = Define.eAbilityEffectType.jobChange; break;
		case 345: effectType = Define.eAbilityEffectType.overSoul; break;
		case 354: effectType = Define.eAbilityEffectType.aerialPulse; if( !isResume ) QuestResData.partyBonus.aerialPulse = GetPremiumCosmosDamage( GameResData.player[mId].cid ); break;
		}
		m_unit_premium_skill skillParam = GetCosmosParam();
		GameResData.CharaAbilityData ca = new GameResData.CharaAbilityData();
		ca.type = Define.eAbilityType.cosmos;
		ca.data.type = Define.eAbilityType.cosmos;
		ca.data.id = GameResData.player[mId].jobId;
		ca.data.effectType = effectType;
		// The first entries of Param0 and Param1 supply the two values and Param2 supplies the
		// turns; a turn count of 0 becomes -1.
		ca.data.effectValue = skillParam.Param0[0];
		ca.data.effectValue2 = skillParam.Param1[0];
		ca.data.effectTurn = skillParam.Param2;
		if( ca.data.effectTurn == 0 ) ca.data.effectTurn = -1;
		ca.data.count = 0;
		ca.data.effectArea = 1;	//全体指定
		// Job 343 sends one value per call: with mPremMsgCnt 0 only effectValue is sent, otherwise
		// only effectValue2. mPremMsgCnt is not changed here for 343. Job 354 starts at message 0
		// and every other job uses -1.
		if( GameResData.player[mId].jobId == 343 ) {
			//マネーボックスは表示時の各数値を分けて送る
			if( mPremMsgCnt == 0 ) {
				ca.data.effectValue2 = 0;
			} else {
				ca.data.effectValue = 0;
			}
		} else if( GameResData.player[mId].jobId == 354 ) {
			mPremMsgCnt = 0;
		} else {
			mPremMsgCnt = -1;
		}
		// On resume the aerial pulse record is sent only if the saved bonus is above zero; every
		// other case sends it.
		if( isResume && effectType == Define.eAbilityEffectType.aerialPulse ) {
			if( QuestResData.partyBonus.aerialPulse > 0 ) {
				gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll( ca, mId, true, mId, mPremMsgCnt );
			}
		} else {
			gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll( ca, mId, true, mId, mPremMsgCnt );
		}
		// Job 354 then sends a second record, the same values retyped as aerialHeal, as message 1.
		if( GameResData.player[mId].jobId == 354 ) {
			mPremMsgCnt = 1;
			ca.data.effectType = Define.eAbilityEffectType.aerialHeal;
			gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll( ca, mId, true, mId, mPremMsgCnt );
		}
	}
	public m_unit_premium_skill GetCosmosParam()
	{
		// Scans every premium skill row for the character's Cid, starting from a fresh empty row
		// and keeping a matching row whenever its SkillId beats the one held. With no match the
		// fresh row is returned, not null.
		int masterId = GameResData.player[mId].masterId;
		m_unit_character chara = MasterData.UnitCharacterData[masterId];
		m_unit_premium_skill skillParam = new m_unit_premium_skill();
		foreach( m_unit_premium_skill skill in MasterData.UnitPremiumSkill.Values ) {
			if( chara.Cid == skill.Cid ) {
				if( skillParam == null ) skillParam = skill;
				if( skill.SkillId > skillParam.SkillId ) skillParam = skill;
			}
		}
		return skillParam;
	}
	/// <summary>
	/// スキルIDからステータスを取得する
	/// </summary>
	private m_unit_premium_skill GetPremiumParam( int skill_id ) {
		// Returns the first row matching both the character's Cid and skill_id, or null when none
		// does.
		int masterId = GameResData.player[mId].masterId;
		m_unit_character chara = MasterData.UnitCharacterData[masterId];
		foreach (m_unit_premium_skill skill in MasterData.UnitPremiumSkill.Values) {
			if (chara.Cid == skill.Cid && skill.SkillId == skill_id)
			{
				return skill;
			}
		}
		return null;
	}
	void SetChaosAbilityState( bool isSetBuff = true )
	{
		// Maps the job id to its chaos state effect; any other job returns before status or buffs
		// are touched. With isSetBuff false only SetChaosPremState runs.
		Define.eStateEffectId id = Define.eStateEffectId.none;
		switch( GameResData.player[mId].jobId ) {
		case 231: id = Define.eStateEffectId.bigBurn; break;						//二値トゥエティ　鎮圧の神炎
		case 230: id = Define.eStateEffectId.meteorite10; break;					//二値主人公　　　メテオライト
		case 312: id = Define.eStateEffectId.completeAltema; break;					//二値主人公　　　アルテマウェポン
		case 311: id = Define.eStateEffectId.newtonsRings; break;					//vs.ストレイナーゲート
		case 96: id = Define.eStateEffectId.superNova; break;						//vs.ザナルカンド・シーモア
		case 371: id = Define.eStateEffectId.shadowFlare; break;					//vs.アルティマニア・ザルコス
		case 242: id = Define.eStateEffectId.thunderOfReferee; break;				//二値ワイルズ
		case 257: id = Define.eStateEffectId.missing; break;						//二値ウィン
		case 251: id = Define.eStateEffectId.jechtShoot; break;						//二値ジェクト
		case 276: id = Define.eStateEffectId.waveChannon; break;					//二値シャントット
		case 265: id = Define.eStateEffectId.megaFlare; break;						//二値ワッカ
		case 281: id = Define.eStateEffectId.gigaflareSword; break;					//二値カイナ
		case 323: id = Define.eStateEffectId.apocalypseChaos; break;				//二値ゼル
		case 334: id = Define.eStateEffectId.grandCross; break;						//二値ゴルベーザ
		case 360: id = Define.eStateEffectId.impration; break;						//二分割グラフトバッツ
		case 439: id = Define.eStateEffectId.eyebrowsDragon; break;					//二値イヴァリースヴァン
		default: return;
		}
		m_unit_premium_skill skillParam = GetCosmosParam();
		SetChaosPremState( skillParam );
		if( isSetBuff ) {
			// Param1[0] and Param0[0] are passed in that order, with mPremMsgCnt as the last
			// argument.
			SetDebuffState( id, skillParam.Param1[0], skillParam.Param0[0], 0, mPremMsgCnt );
		}
	}
	void SetChaosPremState(m_unit_premium_skill skill = null) {
		// A null skill restores each job's neutral value, mostly 1.0, and sets a damage limit of
		// 0. A skill sets the boosted value, usually Param0[0] as a percentage, so 150 gives 1.5.
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		switch (GameResData.player[mId].jobId) {
		case 231: if (skill != null ) { status.mgcNoAttribute = skill.Param0[0] / 100.0f; } else {status.mgcNoAttribute = 1.0f;} break;                   // 二値トゥエティ　鎮圧の神炎
		case 230: if (skill != null ) { status.allAttribute = skill.Param0[0] / 100.0f; } else {status.allAttribute = 1.0f;} break;                       // 二値主人公　　　メテオライト
		// Job 312 scales only base strength and keeps the bonus above it. For example, atk 1200
		// and baseStr 1000 at rate 1.2 give 200 + 1200 = 1400; the rate comes from
		// GetChaosNumState.
		case 312: if (skill != null) { int addAtk = (int)(GameResData.player[mId].atk - GameResData.player[mId].baseStr); int add = (int)(GameResData.player[mId].baseStr * GetChaosNumState(true)); status.atk = add + addAtk; } else {status.atk = GameResData.player[mId].atk; } break;               // 二値主人公　　　アルテマウェポン
		case 311: if (skill != null) { status.mgcBuffRate = GetChaosNumState(true); } else {status.mgcBuffRate = 1.0f;} break;                       // vs.ストレイナーゲート
		// Jobs 96 and 334 use the same split with Param0[0] percent, and also store Param2 in
		// premLsUp, which is zeroed on reset.
		case 96: case 334:if (skill != null) { int addAtk = (int)(GameResData.player[mId].atk - GameResData.player[mId].baseStr); int add = (int)(GameResData.player[mId].baseStr * (skill.Param0[0] / 100.0f)); status.atk = add + addAtk; GameResData.player[mId].premLsUp = skill.Param2; } else {status.atk = GameResData.player[mId].atk; GameResData.player[mId].premLsUp = 0; } break;	// vs.ザナルカンド・シーモア    二値ゴルベーザ
		case 371: if (skill != null) { status.mgcBuffRate = skill.Param0[0] / 100.0f; } else {status.mgcBuffRate = 1.0f;} break;                     // vs.アルティマニア・ザルコス
		case 242: if (skill != null) { status.atkNoAttribute = skill.Param0[0] / 100.0f; } else {status.atkNoAttribute = 1.0f;} break;                   // 二値ワイルズ
		case 257: if (skill != null) { status.luckPremBonus = skill.Param0[0] / 100.0f; } else {status.luckPremBonus = 1.0f;} break;                    // 二値ウィン
		// Jobs 251, 281 and 323 change no field here, but still push the status and set the damage
		// limit below.
		case 251: break;
		// Example: two enabled wave weapons and Param0[0] of 25 give 1.0 + 2 × 0.25 = 1.5.
		case 276: if (skill != null) { status.mgcBuffRate = 1.0f+GetWaveWeaponNum() * (skill.Param0[0] / 100.0f); } else {status.mgcBuffRate = 1.0f;} break; // 二値シャントット
		case 265: if (skill != null) { status.summonBonus = skill.Rate / 100.0f; } else {status.summonBonus = 1.0f;} break;
		case 281: break;
		case 323: break;
		case 360:if (skill != null) { status.damageRate = GetChaosNumState(true); } else {status.damageRate = 1.0f;} break;
		// Job 439 raises the sortie value by premCount × Param0[0], so 3 × 10 gives 30. A reset
		// zeroes the counter and passes 0.
		case 439: int addMaxLS = 0; if (skill != null) { addMaxLS = QuestResData.resumeBattle.premCount[mId] * skill.Param0[0]; } else { QuestResData.resumeBattle.premCount[mId] = 0; } UpdateSortieParam(addMaxLS); break;
		// Unlisted jobs return before UpdateStatus and SetPremDamageLimit.
		default: return;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( status );
		if( skill == null ) {
			SetPremDamageLimit( 0 );
		} else {
			SetPremDamageLimit( skill.DamageLimit );
		}
	}
	/// <summary>
	/// Only job 281 uses this. While the gigaflareSword buff is set, the attack buff rate is the
	/// puzzle-speed value divided by 100; otherwise it is 1.0.
	/// </summary>
	public void UpdateChaosAatkBuffRate() {
		if( GameResData.player[mId].jobId != 281 ) return;
		float num = 1.0f;
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.gigaflareSword ) ) {
			num = GetPremiumSkillNumData( QuestResData.resumeBattle.puzzleSpeed ) / 100.0f;
		}
		status.atkBuffRate = num;
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( status );
	}
	private int GetWaveWeaponNum() {
		int num = 0;
		// Checks the five player slots 0 to 4 and skips disabled ones, so the result is 0 to 5.
		for( int idx = 0; idx < 5; idx++ ) {
			if( GameResData.player[idx].enable == false ) continue;
			if( GameResData.player[idx].weaponType == (int)Define.eWeaponType.wave ) {
				num++;
			}
		}
		return num;
	}
	/// <summary>
	/// プレミアムスキル効果量変更チェック
	/// </summary>
	/// <param name="start">戦闘開始時はtrue(起動スキル量変更)</param>
	private float GetChaosNumState( bool start )
	{
		// Only the start case looks anything up. index advances on every pass while i advances
		// only on keys that exist. The first entry in key order with this Cid and a PlayNum no
		// greater than mPremMsgCnt wins, so Rate 120 gives 1.2. No match, or start false, gives
		// 1.0.
		int cid = GameResData.player[mId].cid;
		if( start ) {
			int cnt = mPremMsgCnt;
			int index = 0;
			for( int i = 0; i < MasterData.UnitPremiumNum.Count; index++ ) {
				if( !MasterData.UnitPremiumNum.ContainsKey(index) ) continue;
				m_unit_premium_num w_data = MasterData.UnitPremiumNum[index];
                if ((w_data.Cid == cid) && (w_data.PlayNum <= cnt)) {
					return w_data.Rate / 100.0f;
				}
				i++;
			}
		}
		return 1.0f;
	}
	private void SetTargetParamDown( EnemyDebuffIcon.eType type, int param, int turn, int count = 0 )
	{
		// mTagDebuffId is a cursor over gobjSkillTarget: each call debuffs the current target and
		// advances, so repeated calls walk the targets in order. Once the cursor reaches the array
		// length, calls do nothing. A null slot in multi-target mode returns without advancing.
		if( gobjSkillTarget.Length <= mTagDebuffId ) return;
		if( mIsMultiTarget ) {
			if( gobjSkillTarget[mTagDebuffId] == null ) return;
			gobjSkillTarget[mTagDebuffId].GetComponent<Enemy>().SetParamDown( type, turn, count, param );
		} else {
			// Single-target mode always hits gobjTargetObject, but still advances the cursor.
			gobjTargetObject.GetComponent<Enemy>().SetParamDown( type, turn, count, param );
		}
		mTagDebuffId++;
	}
	private void SetTargetParamDownAll( EnemyDebuffIcon.eType type, int param, int turn, int count = 0 ) {
		// Uses the same cursor guard, but debuffs every enemy GetEnemyObjects(true) returns and
		// does not advance the cursor.
		if( gobjSkillTarget.Length <= mTagDebuffId ) return;
		GameObject[] gobjs = BattleCommon.GetEnemyObjects( true );
		if( gobjs == null ) return;
		for( int i = 0 ; i < gobjs.Length ; i++ ) {
			gobjs[i].GetComponent<Enemy>().SetParamDown( type, turn, count, param );
		}
	}
	private void ResetBuffAll() {
		// Clears all effects on each enemy from GetEnemyObjects(true); does nothing when that
		// returns null.
		GameObject[] gobjs = BattleCommon.GetEnemyObjects( true );
		if( gobjs == null ) return;
		for( int i = 0 ; i < gobjs.Length ; i++ ) {
			gobjs[i].GetComponent<Enemy>().ResetAll();
		}
	}
	private void SetTargetDamageMotion( bool isRandom = false )
	{
		// Multi-target mode reacts either a random enemy, leaving mTagMotionId unchanged, or the
		// current slot, advancing the cursor. Random.Range with int bounds excludes the upper
		// bound, so 3 enemies give an index of 0 to 2.
		if( mIsMultiTarget ) {
			if( gobjSkillTarget.Length <= mTagMotionId ) return;
			if( gobjSkillTarget[mTagMotionId] == null ) return;
			if( isRandom ) {
				GameObject[] gobjRanTargets = BattleCommon.GetEnemyObjects( true );
				if( gobjRanTargets == null ) return;
				int ranId = Random.Range( 0, gobjRanTargets.Length );
				gobjRanTargets[ranId].GetComponent<Enemy>().SetDamageMotion();
			} else {
				gobjSkillTarget[mTagMotionId].GetComponent<Enemy>().SetDamageMotion();
				mTagMotionId++;
			}
		} else {
			// Single-target random picks draw from GetEnemyObjects(false) rather than the list the
			// multi-target random pick uses.
			if( isRandom ) {
				GameObject[] gobjRanTargets = BattleCommon.GetEnemyObjects( false );	//HP1でも対象とする
				if( gobjRanTargets == null ) return;
				int ranId = Random.Range( 0, gobjRanTargets.Length );
				gobjRanTargets[ranId].GetComponent<Enemy>().SetDamageMotion();
			} else {
				if( gobjTargetObject == null ) return;
				gobjTargetObject.GetComponent<Enemy>().SetDamageMotion();
			}
		}
	}
	void SetTargetDamageMotionAll()
	{
		// Plays the damage motion on every enemy in the GetEnemyObjects(false) list.
		GameObject[] gobjs = BattleCommon.GetEnemyObjects( false );
		if( gobjs == null ) return;
		foreach( GameObject gobjTarget in gobjs ) {
			gobjTarget.GetComponent<Enemy>().SetDamageMotion();
		}
	}
	void HideChara()
	{
		// Marks the character hidden and switches buff icons to the Skill pose without calling
		// CharaMgr.HideChara, which only HideChara2 calls. ShowChara clears the flags and calls
		// CharaMgr.ShowChara together.
		mIsHide = true;
		gameObject.GetComponent<BattleCharaCommon>().IsHide = true;
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().UpdateBuff( EAnim.Skill );
	}
	void HideChara2()
	{
		gobjCharaPosition.GetComponent<CharaMgr>().HideChara();
	}
	void ShowChara()
	{
		mIsHide = false;
		gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
		gobjCharaPosition.GetComponent<CharaMgr>().ShowChara();
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().UpdateBuff( EAnim.Stand );
	}
}
