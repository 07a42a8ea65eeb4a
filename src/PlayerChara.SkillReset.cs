/*
 * Applies a character's job skill damage to every enemy, clears skill and premium state at turn
 * start, and starts break-gauge magic and comet skills. SetSkillDamageAll and
 * SetBladeBeamDamageAll loop over enemies in the order returned, compute damage through
 * DamageController, store it in mDamageParam by that index, apply it at once and run counter
 * checks. DispelReset clears per-character skill bonuses, party bonuses, visual states and
 * debuffs, and SkillReset calls it with -1 before zeroing resume counters. PlayJobSkillAbility and
 * PlayJobSkillComet pick an animation, queue magic damage, raise mIsSkill and mIsSkillEnd, then
 * notify PlayerCharaController.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// With sumBreak the break gauge becomes a multiplier, so a gauge of 250 passes 2.5 to
	/// CalcAbilityValue; the premium path always passes 1f and ignores it. mDamageParam is indexed
	/// per enemy, so it must have at least as many entries as there are enemies.
	/// </summary>
	private void SetSkillDamageAll(
			GameResData.CharaAbilityData abiData,
			bool sumBreak,
			bool isPremium = false)
	{
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		int jobId = GameResData.player[mId].jobId;
		GameObject[] enemys = BattleCommon.GetEnemyObjects(false);
		int num = 0;
		int addNum = 0;

		float bonus = 1f;
		if( sumBreak ) bonus = BreakGauge.GetBreakGaugeNum( false ) / 100f;

		foreach( GameObject obj in enemys )
		{
			// effectValue is saved because job 116 scales the shared abiData by premiumData.param0
			// percent against any debuffed enemy; restoring it below keeps the next enemy
			// unscaled, e.g. 200 with param0 150 gives 300 for this enemy only.
			float paramValue = abiData.data.effectValue;
			if( jobId == 116 && obj.GetComponent<Enemy>().IsSetDebuff(
					EnemyDebuffIcon.eType.all) )
			{
				abiData.data.effectValue *= GameResData.player[mId].premiumData.param0 / 100f;
			}

			DamageController.DamageData data;
			if( isPremium ) data = DamageController.CalcPremiumValue(
					abiData, base.gameObject, obj, 1f);
			else data = DamageController.CalcAbilityValue(
					abiData, base.gameObject, obj, bonus );

			abiData.data.effectValue = paramValue;

			DamageController.PlayerAttackData attackParam =
					new DamageController.PlayerAttackData();
			attackParam.skillId = skillId;

			mDamageParam[num].damage = data.damageNum;
			mDamageParam[num].isCritical = false;
			mDamageParam[num].type = data.param;

			if( data.isDamage )
			{
				// addNum accumulates the value from every enemy hit, and the total is added to
				// skill_damage at the end.
				addNum += obj.GetComponent<Enemy>().SetDamageFast( (int) mDamageParam[num].damage,
						attackParam, mDamageParam[num].type );

				Enemy.eCounterType flag = Enemy.eCounterType.JobSkill;

				if( isPremium ) flag = Enemy.eCounterType.Premium;

				obj.GetComponent<Enemy>().CounterCheck( base.gameObject, flag, attackParam );
			}
			// num counts every enemy, including those where isDamage is false, so their damage
			// still goes into sendData.
			++num;

			// ブレイクシェリング
			if( skillId == Define.eSkill.s017_Shelling && num > 1 )
			{
				// The rate grows only from the second enemy on: with three enemies it adds 0.3
				// twice, plus 0.2 each time unless the memento is wisdom, for up to 1.0.
				QuestResData.partyBonus.breakShellingRate += 0.3f;
				if( QuestResData.memento.type != Define.eMemento.wisdom )
				{
					QuestResData.partyBonus.breakShellingRate += 0.2f;
				}
			}
		}

		//２人以上マルチプレイ中の場合
		if( GameResData.questData.isMulti )
		{
			// Per-enemy damage is copied in enemy order and sent to all players as hate damage
			// under this player's id.
			int[] sendData = new int[num];
			for(int i=0; i<num; i++)
			{
				sendData[i] = (int)mDamageParam[i].damage;
			}
			int myPlayerID = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			PffMultiPlay.PffmpManager.GetPffmpManager().AddHateDamage(
				PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID, sendData, PhotonTargets.All);
		}

		// Premium damage is kept out of skill_damage.
		if( !isPremium ) QuestResData.exaTurnData.skill_damage += addNum;
	}

	/// <summary>
	/// The current target uses premiumData.damage as effect value and every other enemy uses
	/// param0; damage is applied without an isDamage check. abiData keeps the last enemy's value
	/// afterwards.
	/// </summary>
	private void SetBladeBeamDamageAll(
				GameResData.CharaAbilityData abiData)
	{
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		GameObject[] enemys = BattleCommon.GetEnemyObjects(false);
		int num = 0;

		foreach( GameObject obj in enemys )
		{
			if( obj == gobjTargetObject )
			{
				abiData.data.effectValue = GameResData.player[mId].premiumData.damage;
			}
			else
			{
				abiData.data.effectValue = GameResData.player[mId].premiumData.param0;
			}

			DamageController.DamageData data = DamageController.CalcPremiumValue(
					abiData, base.gameObject, obj, 1f);

			DamageController.PlayerAttackData attackParam =
					new DamageController.PlayerAttackData();
			attackParam.skillId = skillId;

			mDamageParam[num].damage = data.damageNum;
			mDamageParam[num].isCritical = false;
			mDamageParam[num].type = data.param;

			// ディレイ無しで計算処理
			obj.GetComponent<Enemy>().SetDamageFast((int) mDamageParam[num].damage,
					attackParam, mDamageParam[num].type);

			Enemy.eCounterType flag = Enemy.eCounterType.Premium;

			obj.GetComponent<Enemy>().CounterCheck( base.gameObject, flag, attackParam );

			++num;
		}
	}

	public bool IsSkillPlaying()
	{
		return mIsSkillAct;
	}

	public bool IsSkillActive()
	{
		return mIsSkill;
	}

	public bool IsPremiumSkillActive()
	{
		// True while the premium skill plays or while its end request is still pending.
		return mIsPlayPremiumSkill || mIsEndReqPremiumSkill;
	}

	public bool IsPremiumSkillInterrrupt()
	{
		return mIsPlayPremiumSkill && !mPlayCaInterrupt;
	}

	public bool IsPremiumSkillPlaying()
	{
		// Only these two jobs query the premium skill controller; all others return false without
		// touching gobjPremiumSkill.
		if( GameResData.player[mId].jobId != 354 &&
				GameResData.player[mId].jobId != 174 )
		{
			return false;
		}
		return gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying();
	}

	public bool IsAttackFirst()
	{
		return mIsAttackFirst;
	}

	public bool IsAbilityActive()
	{
		return mIsCaPlay;
	}

	public bool IsPlaySoulVoice()
	{
		if( GameResData.player[mId].jobId != 207 )
		{
			return false;
		}
		return mIsPlayPremiumSing;
	}

	public void ResetDbuffAll()
	{
		gobjPlayerController.GetComponent<PlayerCharaController>().ResetBuffAll();
	}

	public void SkillReset()
	{
		// DispelReset runs first, so its job 35 check still sees premCount before it is zeroed
		// here; -1 can never equal an array index mId, so premium flags are also cleared.
		DispelReset(-1);
		QuestResData.resumeBattle.premCount[mId] = 0;
		QuestResData.resumeBattle.leaderSkillCnt[mId] = 0;
		QuestResData.resumeBattle.premiumSkillCnt = 0;
		QuestResData.resumeBattle.avoidCnt[mId] = 0;
		QuestResData.resumeBattle.excellentNum = 0;
	}

	/// ターン開始時、解除処理
	/// id		: 自身と異なる場合、プレミアムスキル状態を解除
	///
	/// isAbility : 強制解除フラグ
	///
	public void DispelReset(
			int id, bool isAbility = false )
	{
		Define.eSkill currentSkillId = GameResData.player[mId].skillData.id;
		int jobId = GameResData.player[mId].jobId;
		switch( jobId )
		{
		case 110://サムライ
		case 186://イルシオン
		case 221://空蝉
			QuestResData.resumeBattle.premCount[mId] = 0;
			break;
		}

		// skillId and currentSkillId read the same value.
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		GameResData.player[mId].skillBonus.strUp = 0;
		if( skillId == Define.eSkill.s001_OverPower || skillId == Define.eSkill.s036_WarCry )
		{
			GameResData.player[mId].skillBonus.skillQuest = 0;
		}
		EnableOverPowerEffect(false);
		EnableWarCryEffect(false);

		if( skillId == Define.eSkill.s012_AlterEgo ||
			skillId == Define.eSkill.s039_ShadowAlterEgo )
		{
			GameResData.player[mId].skillBonus.skillTurn = 0;
			mIsSkill = false;
			mIsSkillAct = false;
			base.gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
			GameResData.player[mId].skillBonus.damageRate = 0;
			GameResData.player[mId].skillBonus.skillQuest = 0;
			EnableAlterEgo(false);
			EnableShadowAlterEgo(false);
		}

		// Sing keeps its skill flags through the reset; alter-ego skills have already cleared them
		// above.
		if(currentSkillId != Define.eSkill.s024_Sing) mIsSkill = mIsSkillAct = false;
		ResetSingState(false);
		mIsSingStart = false;

		QuestResData.partyBonus.skillCritical = false;
		QuestResData.partyBonus.stoneskin = 0;
		QuestResData.partyBonus.masterSummon = 0;
		QuestResData.partyBonus.aerialPulse = 0;
		QuestResData.partyBonus.encouraged = 0;
		QuestResData.partyBonus.addElement = -1;
		QuestResData.partyBonus.forceOfMore = 0;
		SetMafukenParam(false);
		mIsPlayTurnPremium = false;

		// 剣豪モード解除
		if( jobId == 35 && QuestResData.resumeBattle.premCount[mId] > 0 )
		{
			CharacterLoader.CharaData savedChar = CharacterLoader.GetData( mId );
			gobjCharaPosition.GetComponent<CharaMgr>().SetMaterial(
					savedChar.baseMaterial );
			SetTransFormState( false );

			if( mIsBattleField )
			{
				ChangeAnim( EAnim.Stand );
			}

			gobjPlayerController.GetComponent<PlayerCharaController>().UpdateAttrChara(
					mId, mIsDown );
		}

		ResetPsSummon();
		//エノキアン状態解除で使用
		bool reset = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.enochian);
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().ResetAll(true);

		SetArousalState(false);
		SetChaosPremState(null);
		if( GameResData.player[mId].jobId == 439 )
		{
			//ディザスター敗北王の威厳
			QuestResData.resumeBattle.premCount[mId] = 0;
		}
		SetShieldOfLightState(false);
		if ( reset )
		{
			//エノキアン
			SetEnochianState(false);
		}
		SetLuckUpState(false);
		SetPretendStrongState(false);
		SetAddElement(-1);
		SetEnCourageState(false);
		SetEarthquakeState(false);
		SetShoutState(false);
		SetRevengeModeState(false);
		SetDolphinBuff(false);
		SetPremFlyBuff(false);
		SetBreezeCloakParam(0);//風の外套
		SetAngelNecklaceParam(0);
		SetReceiveDamageState(false, 0f);

		SetPremiumPartyBonus(false, 0);
		UpdateAvoid(false);

		// スキル使用フラグ
		if( id != mId )
		{
			// When another character triggered the reset, the premium flag is cleared unless
			// mPremiumSkillState is 5, and the premium skill object is shown with its animation
			// marked ended.
			if( mPremiumSkillState != 5 ) mIsPlayPremiumSkill = false;
			gobjPremiumSkill.SetActive(true);
			gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
		}

		mIsSkillFirstPlay = false;
		mIsPremiumFirstPlay = false;

		// オルトロスシフト時の強制解除
		if( GameResData.player[mId].skillData.id == Define.eSkill.s037_AstralPassage )
		{
			// skillQuest holds one decimal digit per ability slot, units for slot 0; a slot counts
			// when its digit is odd. For 101, slots 0 and 2 get invocSet restored to invocCount
			// and abilityCnt raised by half of invocCount, rounded down (5 gives 2).
			int num = 1;
			for( int i = 0 ; i < 4 ; ++i )
			{
				if( (GameResData.player[mId].skillBonus.skillQuest / num) % 2 == 1 )
				{
					GameResData.player[mId].abilityData[i].invocSet =
							GameResData.player[mId].abilityData[i].data.invocCount;
					GameResData.player[mId].abilityCnt[i] +=
							GameResData.player[mId].abilityData[i].data.invocCount / 2;
				}
				num *= 10;
			}
			GameResData.player[mId].skillBonus.skillQuest = 0;
		}

		if( isAbility )
		{
			GameResData.player[mId].skillBonus.skillQuest = 0;
		}

		//扇バフ値を０化
		if( currentSkillId == Define.eSkill.s045_Sange )
		{
			GameResData.player[mId].skillBonus.skillPlayCnt = 0;
		}

		// 明鏡の構えの威力値の初期化
		QuestResData.resumeBattle.meikyoNum = 0;
		mPremSelectId = -1;
		QuestResData.partyBonus.breakRate = 1f;
		QuestResData.partyBonus.dragonPower = 0f;
	}

	/// <summary>
	/// Returns without effect when the gauge is below param2, or when a previous cast set
	/// skillPlayCnt to 100 or more and the gauge is still below it.
	/// </summary>
	void PlayJobSkillAbility( Define.eSkill skillId )
	{
		// 必要ブレイクゲージ数
		float breakGauge = BreakGauge.GetBreakGaugeNum( true );

		// 発動ブレイクゲージ不足
		if( (int) breakGauge < GameResData.player[mId].skillData.param2 ) return;

		// 前回発動したメテオ以下のブレイクゲージ
		if( GameResData.player[mId].skillBonus.skillPlayCnt >= 100 &&
				(int) breakGauge < GameResData.player[mId].skillBonus.skillPlayCnt )
		{
			return;
		}

		SetJobSkillName( true, string.Empty );

		// Flare uses clip 13 and other skills 14, padded to three digits in the clip name.
		int no = 14;
		if( skillId == Define.eSkill.s008_Flare )
		{
			no = 13;
		}

		string animName = "AbiStart_Mag_" + no.ToString("000") + "_Control";

		gobjJobSkill.GetComponent<JobSkillController>().Set( (int) skillId,
				animName, Vector3.zero, Vector3.zero, false );

		ChangeAnim( EAnim.CAMotion );

		// Defaults to white; Flare is black and Bahamut summon.
		Define.eAbilityAttackType abilityAtkType = Define.eAbilityAttackType.skillWhite;
		if(skillId == Define.eSkill.s008_Flare)
		{
			abilityAtkType = Define.eAbilityAttackType.skillBlack;
		}
		else if(skillId == Define.eSkill.s021_Bahamut)
		{
			abilityAtkType = Define.eAbilityAttackType.skillSummon;
		}

		SetSkillMagicDamage( skillId, abilityAtkType );

		// The flags are raised only after damage is queued, and PlaySkillAbility follows them.
		mIsAnimDefault = true;
		mIsSkill = true;
		mIsSkillEnd = true;
		gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility( mId );

		// 必要ブレイクゲージを100の単位に変換して保持
		int stock = (int) ( breakGauge / 100 );
		// The next cast threshold is the gauge rounded down to hundreds plus 100: a gauge of 250
		// stores 300.
		GameResData.player[mId].skillBonus.skillPlayCnt = stock * 100 + 100;

		// スキルArt保存
		SetExaSkillId();
	}

	/// <summary>
	/// The comet count comes from the master data of the ability in the memento's slot, plus one
	/// while cometUp is active.
	/// </summary>
	void PlayJobSkillComet()
	{
		SetJobSkillName( true, string.Empty );

		int no = 0;
		int type = (int) QuestResData.memento.type;
		int unitIndex = GameResData.player[mId].abilityData[type].masterId;
		int cometNum = MasterData.UnitAbilityData[unitIndex].CometNum;
		if( AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.cometUp) )
		{
			++cometNum;
		}

		// Counts 1 to 3 each pick their own clip; any other count, including 0 or 4, uses the
		// fallback.
		if( cometNum == 1 ) no = 158;
		else if (cometNum == 2 ) no = 159;
		else if (cometNum == 3 ) no = 160;
		else no = 190;

		string animName = "AbiStart_Mag_" + no.ToString("000") + "_Control";

		Define.eAbilityAttackType abilityAtkType = Define.eAbilityAttackType.skillComet;

		gobjJobSkill.GetComponent<JobSkillController>().Set( (int) Define.eSkill.s044_Comet,
				animName, Vector3.zero, Vector3.zero, false );

		ChangeAnim( EAnim.CAMotion );

		SetSkillMagicDamage( Define.eSkill.s044_Comet, abilityAtkType );

		mIsAnimDefault = true;
		mIsSkill = true;
		mIsSkillEnd = true;
		gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility( mId );

		// スキルArt保存
		SetExaSkillId();

		// Marks the comet as multi-target and stores the current target in the first target slot.
		mIsMultiTarget = true;
		gobjSkillTarget[0] = gobjTargetObject;
	}
}
