/*
 * Runs this battle character's job skills: starting the two randomized skills (blue magic and
 * preparation), working out and applying skill damage, ticking skill timers every frame, and
 * resetting skill state each turn. The starters play an effect through the shared
 * JobSkillController, post a message, then build damage from player stats scaled by job, leader
 * and party-bonus rates. That damage goes to the target Enemy through SetDamageFast, followed by
 * CounterCheck. Results are copied into mDamageParam and added to
 * QuestResData.exaTurnData.skill_damage, and in multiplayer hate is broadcast through
 * PffmpManager. UpdateSkill counts down frame-based timers that launch delayed skills, and clears
 * mIsSkill/mIsSkillEnd once the effect stops playing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Player.
/// </summary>
public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// ブルーマジックの実行.
	/// </summary>
	/// <returns>The blue magic.</returns>
	private bool SetBlueMagic()
	{
		// 0x28 is 40, the same number that appears in the AbiStart_Com_040_ control-name prefix
		// built below.
		int id = 0x28;
		ChangeAnim( EAnim.CAMotion );
		mIsAnimDefault = true;
		
		// The variant is one above the sortie count, and mPremTurnStartId replaces it unless it
		// holds its reset value -1. For example, mSortieNum 0 gives variant 1, while
		// mPremTurnStartId 2 gives variant 3.
		eSkillBlueMagic jsType = (eSkillBlueMagic)( mSortieNum + 1 );
		if (mPremTurnStartId != -1) {
			jsType = (eSkillBlueMagic)( mPremTurnStartId + 1 );
		}
		
		m_unit_job_skill_bluemagic ino = MasterData.UnitJobSkillBlueMagicData[(int)jsType];
		GameResData.CharaStatus status = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		
		// The effect name uses the variant minus one, padded to two digits, so variant 3 selects
		// AbiStart_Com_040_02_Control.
		int strNumber = (int)jsType-1;
		string contName = "AbiStart_Com_040_"+strNumber.ToString("00")+"_Control";
		gobjJobSkill.GetComponent<JobSkillController>().Set( id,contName, Vector3.zero, Vector3.zero, false, false, false );
		MsgWindow.SetMessage( ino.Name, MsgWindow.ePriority.jobSkill, true, 0, 60 );
		// fly stays 0 unless the master record sets Fly; in that case it is 1 plus the player's
		// flyBonus, so flyBonus 2 gives 3.
		int fly =  ( ino.Fly ? 1 : 0 );
		if ( 0 < fly ) {
			fly += GameResData.player[mId].flyBonus;
		}
		
		switch( jsType )
		{
		// ゴブリンパンチ.
		case eSkillBlueMagic.goblinPunch:
			{
				// 倍率 * (ステータス  + パッシブ補正).
				float atk = ( (float)( ino.Param ) / 100.0f ) * ( GameResData.player[mId].atk + status.mementoParam.str +
				             QuestResData.partyBonus.premStatus.str );
				// The praise debuff can only raise atk: param0 150 multiplies it by 1.5, and
				// values at or below 100 are ignored. This happens before the leader-skill
				// adjustment, so that step sees the boosted value.
				PlayerCharaDebuffController.DebuffData dData;
				dData = GetDebuffDataOne( Define.eStateEffectId.praise );
				if( true == dData.isActive ) {
					if( 100 < dData.param0 ) {
						atk *= ( dData.param0 / 100.0f );
					}
				}
				
				// ジョブ補正.
				float skillRate = PlayerJobSkillBonus.GetSkillRate( PlayerJobSkillBonus.eBonus.str );
				// レベル補正.
				float lVal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo002_StrUp, atk );
				// 木の実補正.
				float gRate = QuestResData.partyBonus.gysahlParam[1];
				// ダメージ.
				int value = (int)( lVal * skillRate * gRate );
				// Param acts as a percentage multiplier on the summed strength. With Param 150 and
				// a stat total of 200, atk is 300, which is then scaled by leader, job and
				// gysahlParam[1] and truncated. The same integer is later sent as hate.
				SetBlueMagicDamage( value, fly );
				
				// マルチの場合.
				if( true == GameResData.questData.isMulti ) {
					// ヘイト.
					int a_id = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
					// Hate is credited to this client's own player ID and broadcast to all clients
					// with the single damage value.
					PffMultiPlay.PffmpManager ppmObject = PffMultiPlay.PffmpManager.GetPffmpManager();
					ppmObject.AddHateDamage( ppmObject.myPlayerID, new int[]{value}, PhotonTargets.All );
				}
			}
			break;
		// マジックハンマー.
		case eSkillBlueMagic.MagicHummer:
			// SetTarget runs before gobjTargetObject is read. This case only triggers the enemy's
			// counter check and deals no damage here.
			SetTarget( null, false );
			DamageController.PlayerAttackData mhAttackData = new DamageController.PlayerAttackData();
			mhAttackData.skillId = Define.eSkill.s040_BlueMagic;
			gobjTargetObject.GetComponent<Enemy>().CounterCheck( this.gameObject, Enemy.eCounterType.JobSkill, mhAttackData );
			break;
		// 白い風.
		case eSkillBlueMagic.WhiteWind:
			// 最大HP * 割合 / 100
			mDamageParam[0].damage = (float)GameResData.player[mId].maxHp * 
				( (float)( ino.Param ) / 100.0f );
			// 回復量アップ.
			if( 0 < GameResData.player[mId].mementoParam.healRate ) {
				// The heal is maxHp * Param / 100, boosted by healRate percent and truncated only
				// when healRate is positive. For example, maxHp 1000 with Param 20 gives 200, and
				// healRate 50 raises it to 300. Only slot 0 of mDamageParam is written; no enemy
				// is touched.
				mDamageParam[0].damage = (int)( (float)mDamageParam[0].damage * 
				                               ( 1.0f + ( (float)GameResData.player[mId].mementoParam.healRate / 100.0f ) ) );
			}
			break;
		// タネキャノン.
		case eSkillBlueMagic.TaneCannon:
			{
				float value = GameResData.player[mId].intelligence + status.mementoParam.inte +
					QuestResData.partyBonus.premStatus.intr;
				float skillRate = PlayerJobSkillBonus.GetSkillRate( PlayerJobSkillBonus.eBonus.inte );
				float gRate = QuestResData.partyBonus.gysahlParam[2];
				float ltVal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo003_IntUp, value );
				// Unlike the goblin punch case, Param is a flat base added to the truncated
				// intelligence term rather than a multiplier on it.
				int tValue = ino.Param + (int)( ltVal * skillRate * gRate );
				
				SetBlueMagicDamage( tValue, fly );
				
				// マルチです.
				// ヘイト.
				if( true == GameResData.questData.isMulti ) {	
					int a_id = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
					PffMultiPlay.PffmpManager ppmObject = PffMultiPlay.PffmpManager.GetPffmpManager();
					ppmObject.AddHateDamage( ppmObject.myPlayerID, new int[]{tValue}, PhotonTargets.All );
				}
			}
			break;
		// 守りのオファ.
		case eSkillBlueMagic.GuardOffa:
			// Same flow as the magic hammer case: the target is refreshed, then only a counter
			// check runs.
			SetTarget( null, false );
			DamageController.PlayerAttackData gofAttackData = new DamageController.PlayerAttackData();
			gofAttackData.skillId = Define.eSkill.s040_BlueMagic;
			gobjTargetObject.GetComponent<Enemy>().CounterCheck( this.gameObject, Enemy.eCounterType.JobSkill, gofAttackData );
			break;
		default:
			break;
		}
		// Records the chosen variant after the switch, including variants that fall to the default
		// branch.
		mJobSkillType = (int)jsType;
		
		// ジョブスキル記録用.
		float breakNum = BreakGauge.GetBreakGaugeNum( false );
		// The break gauge is divided by 100 and truncated, then multiplied back, which drops the
		// last two digits. A gauge of 250 gives 200, and skillData.param3 is added on top.
		int breakVal = (int)( breakNum / 100.0f );
		GameResData.player[mId].skillBonus.skillPlayCnt = (int)( ( breakVal * 100 ) + GameResData.player[mId].skillData.param3 );
		
		// Always returns true; no branch above can fail out of this method.
		return true;
	}
	
	/// <summary>
	/// ブルーマジックのダメージ発生.
	/// </summary>
	/// <param name="effectValue">Effect value.</param>
	private void SetBlueMagicDamage( float effectValue, int flyNum )
	{
		// Fresh ability data describes a single-target (effectArea 0), 100% rate damage hit;
		// Define.eAbilityType.max is used as its type.
		GameResData.CharaAbilityData data = new GameResData.CharaAbilityData();
		SetTarget( null, false );
		data.data.effectValue = effectValue;
		data.data.attackType = Define.eAbilityAttackType.skillBlue;
		data.data.effectType = Define.eAbilityEffectType.damage;
		data.data.effectArea = 0;
		data.data.effectRate = 100;
		data.data.damageType = 0;
		data.type = Define.eAbilityType.max;
		data.data.attrFly = flyNum;
		
		// mNowAttackType is cleared before CalcAbilityValue reads this character, so the hit
		// cannot crit.
		mNowAttackType = 0;   // クリティカル不可.

		// The break gauge is passed as a multiplier, so a gauge of 150 scales the result by 1.5.
		DamageController.DamageData cdata = DamageController.CalcAbilityValue( data, this.gameObject, gobjTargetObject, (BreakGauge.GetBreakGaugeNum( false ))/100.0f );
		
		
		// Slot 0 of mDamageParam mirrors the computed hit; isCritical is forced false to match the
		// crit lock above.
		mDamageParam[0].damage		= cdata.damageNum;
		mDamageParam[0].isCritical	= false;
		mDamageParam[0].type			= cdata.param;
		
		DamageController.PlayerAttackData attackData = new DamageController.PlayerAttackData();
		attackData.skillId = Define.eSkill.s040_BlueMagic;
		// SetDamageFast returns the damage actually applied, and that value, not cdata.damageNum,
		// is added to the turn's skill damage. The counter check runs after the damage has landed.
		int tempDmg = gobjTargetObject.GetComponent<Enemy>().SetDamageFast( cdata.damageNum, attackData, cdata.param );
		QuestResData.exaTurnData.skill_damage += tempDmg;
		gobjTargetObject.GetComponent<Enemy>().CounterCheck( this.gameObject, Enemy.eCounterType.JobSkill, attackData );
		
	}
	
	/// <summary>
	/// 下ごしらえの実行.
	/// </summary>
	/// <returns><c>true</c> if set preparationd; otherwise, <c>false</c>.</returns>
	private bool SetPreparation()
	{
		// The integer preparation type indexes this array directly and also pads into the effect
		// name, so the six entries must stay in type order.
		string[] ninoPreparation = new string[] {
			"シャドウフレア",
			"ドレインキッス",
			"手榴弾",
			"ドラゴンパワー",
			"守りの薬",
			"バッカスの酒",
		};
		
		int type = (int)GetPreparationType();
		// A type of -1 leaves before any animation, effect or message, so the caller gets false
		// and no state changes.
		if ( type == -1) {
			return false;
		}
		
		// 攻撃エフェクトを出すかチェック.
		if( type == 2 || type == 1 || type == 0 ) {
			if( null == BattleCommon.GetEnemyObjects( true ) ) {
				return false;
			}
		}
		
		int animID = 20;
		ChangeAnim( EAnim.CAMotion );
		mIsAnimDefault = true;

		// The type is zero-padded into the effect name, so type 4 plays
		// AbiStart_Com_020_04_Control.
		string contName = "AbiStart_Com_020_"+type.ToString("00")+"_Control";
		gobjJobSkill.GetComponent<JobSkillController>().Set(animID, contName, Vector3.zero, Vector3.zero, false, false, false );
		MsgWindow.SetMessage( ninoPreparation[type], MsgWindow.ePriority.jobSkill, true, 0, 60 );

		// The effect, animation and message have already started before damage or state is
		// applied.
		SetPreparationData( type );
		
		return true;
	}
	
	
	/// <summary>
	/// 下ごしらえデータ設定.
	/// </summary>
	/// <param name="type">Type.</param>
	private void SetPreparationData( int type )
	{
		// This data is used only by the three state-granting cases below. It lasts one turn
		// (effectTurn 1), and damageType 2 is used for every type.
		GameResData.CharaAbilityData data = new GameResData.CharaAbilityData();
		data.type = Define.eAbilityType.skill;
		data.data.type = Define.eAbilityType.skill;
		data.data.effectArea = 0;
		data.data.effectTurn = 1;
		data.data.damageType = 2;


		m_unit_preparation ino = new m_unit_preparation ();
		// Master rows are keyed by type + 1. When a row is missing, a default-constructed record
		// is kept, so its Param and Coefficient are the type's defaults instead of raising an
		// error.
		if (MasterData.UnitPreparationData.ContainsKey (type + 1)) {
			ino = MasterData.UnitPreparationData [type + 1];
		}
		
		GameResData.CharaStatus status = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		
		switch( (eSkillPreparation)type )
		{
		// シャドウフレア.
		case eSkillPreparation.shadowFlare:
			{
				float skillRate = PlayerJobSkillBonus.GetSkillRate( PlayerJobSkillBonus.eBonus.inte );
				float value = GameResData.player[mId].intelligence + status.mementoParam.inte +
					QuestResData.partyBonus.premStatus.intr;
				float gRate = QuestResData.partyBonus.gysahlParam[2];
				float lVal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo003_IntUp, value );
				lVal *= gRate;
				
				PlayerCharaDebuffController.DebuffData dData;
				dData = GetDebuffDataOne( Define.eStateEffectId.praise );
				float rate = 1.0f;
				if( true == dData.isActive ) {
					if( 100 < dData.param0 ) {
						rate = ( dData.param0 / 100.0f );
					}
				}
				
				
				// The result is Param plus the truncated product of leader-adjusted intelligence,
				// gysahlParam[2], job rate, Coefficient and praise rate. Here praise is a separate
				// multiplier, unlike blue magic, where it scales atk directly.
				int fValue = ino.Param + (int)( lVal * skillRate * ino.Coefficient * rate );
				SetSkillDamage( fValue, 0 );
			}
			break;
		// ドレインキッス.
		case eSkillPreparation.drainKiss:
			{
				// Param plus maxHp * Coefficient, truncated. For example, Param 100, Coefficient
				// 0.1 and maxHp 2000 give 300. The HP term is skipped when maxHp is not positive.
				int value = ino.Param;
				float persent = ino.Coefficient;
				float maxHp = GameResData.player[mId].maxHp;
				if( 0 < maxHp ) {
					value += (int)( maxHp * persent );
				}
				
				SetSkillDamage( value, 0 );
			}
			break;
		// ボム.
		case eSkillPreparation.bomb:
			{
				float skillRate = PlayerJobSkillBonus.GetSkillRate( PlayerJobSkillBonus.eBonus.agi );
				float value = GameResData.player[mId].agility + status.mementoParam.agi +
					QuestResData.partyBonus.premStatus.agi;
				float ltVal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo004_AgiUp, value );
				float gRate = QuestResData.partyBonus.gysahlParam[3];
				// The same pattern as shadow flare, but based on agility with gysahlParam[3], and
				// without a praise multiplier. It is the only case that passes 1 as the second
				// argument of SetSkillDamage.
				int fValue = ino.Param + (int)( ltVal * skillRate * gRate * ino.Coefficient );
				SetSkillDamage( fValue, 1 );
			}
			break;
		// ドラゴンパワー.
		case eSkillPreparation.dragonPower:
			data.data.id = 2;		// ドラゴンパワー.
			data.data.effectValue = GameResData.player[mId].skillData.param4;
			data.data.effectType = Define.eAbilityEffectType.gauge;
			// Uses SetState with skillData.param4, where the other two state cases use AddState.
			AbilityStateController.SetState( true, data, -1, false, -1 );
			
			// breakRate is overwritten rather than accumulated: Param 20 sets it to 1.2.
			// dragonPower, in contrast, grows by Coefficient on every use.
			QuestResData.partyBonus.breakRate = 1.0f + ( (float)( ino.Param ) / 100.0f );
			QuestResData.partyBonus.dragonPower += ino.Coefficient;
			
			break;
		// 鎧.
		case eSkillPreparation.defence:
			data.data.id = 0;		// 鎧.
			data.data.effectValue = ino.Param;
			data.data.effectType = Define.eAbilityEffectType.guard;
			
			// Adds a guard state worth Param and sets mCommandSkip.
			AbilityStateController.AddState( true, data, -1 );
			
			mCommandSkip = true;
			
			break;
		// バッカスの酒.
		case eSkillPreparation.bacchus:
			data.data.id = 1;		// バッカスの酒.
			data.data.effectValue = ino.Param;
			data.data.effectType = Define.eAbilityEffectType.power;
			
			AbilityStateController.AddState( true, data, -1 );
			
			break;
		default:
			break;
		}
		// Both flags are raised for every type, including the default branch. UpdateSkill clears
		// them once the JobSkillController effect stops playing.
		mIsSkill = true;
		mIsSkillEnd = true;
	}

	/// <summary>
	/// 下ごしらえ条件に当てはまるかどうか.
	/// </summary>
	/// <returns>The preparation type.</returns>
	private eSkillPreparation GetPreparationType()
	{
		// Only the first four ability slots are checked. Each equipped slot adds two candidates,
		// so repeated entries weigh the draw: with slots 0 and 1 equipped, bacchus is 2 of 4
		// entries and is picked half the time.
		bool[] equip = new bool[4];
		for( int i = 0; i < 4; i++ ) {
			equip[i] = GameResData.player[mId].abilityData[i].isEquip;
		}
		
		List<eSkillPreparation> lType = new List<eSkillPreparation>();
		if( equip[0] == true ) {
			// バッカスの酒.
			lType.Add( eSkillPreparation.bacchus );
			// ボム.
			lType.Add( eSkillPreparation.bomb );
		}
		if( equip[1] == true ) {
			// バッカスの酒.
			lType.Add( eSkillPreparation.bacchus );
			// シャドウフレア.
			lType.Add( eSkillPreparation.shadowFlare );
		}
		if( equip[2] == true ) {
			// 鎧.
			lType.Add( eSkillPreparation.defence );
			// ドラゴンパワー.
			lType.Add( eSkillPreparation.dragonPower );
		}
		if( equip[3] == true ) {
			// 鎧.
			lType.Add( eSkillPreparation.defence );
			// ドレインキッス.
			lType.Add( eSkillPreparation.drainKiss );
		}
		
		if( lType.Count == 0 ) {
			return eSkillPreparation.none;
		}
		else {
			// The integer Random.Range excludes its upper bound, so every list index is reachable.
			return lType[Random.Range(0, lType.Count)];
		}
	}
	
	/// <summary>
	/// 引数のスキルで計算したジョブスキルかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is job skill the specified skill; otherwise, <c>false</c>.</returns>
	public bool IsJobSkill( Define.eSkill skill )
	{
		return ( GameResData.player[mId].skillData.id == skill );
	}
	
	/// <summary>
	/// シェリングのチェック（後々にある）.
	/// </summary>
	private bool ShellingEffectCheck()
	{
		// Only players after this one, up to index 4, are checked. If any later player that is
		// enabled and not down also has shelling, this one returns false and plays the effect
		// without dealing damage. That leaves the last shelling player in order to deal the
		// combined damage from CalcShellingDamage.
		for( int i = (mId + 1); i < 5; i++ ) {
			if( false == GameResData.player[i].enable ) {
				continue;
			}
			if( true == gobjPlayerController.GetComponent<PlayerCharaController>().IsDown( i ) ) {
				continue;
			}
			if( GameResData.player[i].skillData.id == Define.eSkill.s017_Shelling ) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// ジョブスキル更新.
	/// </summary>
	private void UpdateSkill()
	{
		// Called every frame; the skill id is read once and used by all the sections below.
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		
		// オーバーパワー表示終了.
		if( ( true == gobjOverPower.activeSelf ) && ( false == gobjOverPower.GetComponent<Animation>().isPlaying ) ) {
			gobjOverPower.SetActive( false );
		}
		
		if( 0.0f < mSkillEndWait ) {
			// Timers count in 60-per-second frame units scaled by deltaTime, so a wait of 30 lasts
			// about half a second at any frame rate. When it expires, both skill flags clear.
			mSkillEndWait-= Time.deltaTime * 60.0f;
			if( 0.0f >= mSkillEndWait ) {
				mSkillEndWait = 0.0f;
				mIsSkill = false;
				mIsSkillEnd = false;
			}
		}
		
		// 演算ジョブスキル.
		if( skillId == Define.eSkill.s026_Arithmetic ) {
			UpdateArithmetic();
		}
		
		// スロットジョブスキル.
		if( skillId == Define.eSkill.s034_Slot ) {
			UpdateSlot();
		}
		
		// お褒大賞ジョブスキル.
		if( skillId == Define.eSkill.s042_Praise ) {
			UpdatePraise();
		}

		// キャッチアウトジョブスキル.
		if( skillId == Define.eSkill.s046_CatchOut ) {
			UpdateCatchOut();
		}
		
		// スキル演出終了への引き継ぎ.
		if( ( true == mIsSkillEnd ) && ( false == gobjJobSkill.GetComponent<JobSkillController>().IsPlaying() ) ) {
			mIsSkill = false;
			mIsSkillEnd = false;
			
			// In multiplayer, a finished jump broadcasts the current player and monster HP.
			if( ( true == GameResData.questData.isMulti ) && ( Define.eSkill.s013_Jump == skillId )  ) {		
				PffMultiPlay.PffmpManager ppmMng = PffMultiPlay.PffmpManager.GetPffmpManager();
				ppmMng.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
			}
			
			this.gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			
			switch( skillId )
			{
			case Define.eSkill.s006_Holy:
			case Define.eSkill.s008_Flare:
			case Define.eSkill.s013_Jump:
			case Define.eSkill.s023_MagicSword:
			case Define.eSkill.s047_ElementalBurst:
				gobjPlayerController.GetComponent<PlayerCharaController>().EndSkillAbility( mId );
				break;
			default:
				break;
			}
			
			// スロット演出終了.
			if( true == mIsPlaySlot ) {
				// When a slot effect ends, it rolls the next slot value (0 to 99) and clears the
				// fever offset.
				QuestResData.resumeBattle.nextSlotRand = Random.Range( 0, 100 );
				mSlotFeverOfs = 0;
				mIsPlaySlot = false;
			}
		}
		
		// 取り扱いが特殊プレミアムスキル処理.
		if( true == mIsPlayPremiumSkill ) {
			// While a premium skill is active, the method returns here every frame, so the
			// fast-boost and shelling handling below never runs. A timer of exactly 0 means
			// nothing is pending.
			if( 0.0f == mSkillSetCnt ) {
				return;
			}
			
			mSkillSetCnt-= Time.deltaTime * 60.0f;
			if( 0.0f >= mSkillSetCnt ) {
				mSkillSetCnt = 0.0f;
				
				// When the timer expires, the job id picks which premium effect to launch. Every
				// branch then adds premium hate, clears mPlayCaInterrupt and sets mIsNotBack.
				int jobDataId = GameResData.player[mId].jobId;
				switch( jobDataId )
				{
				// ノクターン.
				case 6:
					PlayNocturne();
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// マスターサモンズ.
				case 310:
					PlayMasterSummon( 1 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// バハ.
				case 50:
					PlayMasterSummon( 0 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// 遊戯王の歌.
				case 108:
					PlayPremiumSong( 0, 1 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// アンチデートの歌.
				case 235:
					PlayPremiumSong( 1, 1 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// エアズロックの歌.
				case 168:
					PlayPremiumSong( 1, 1 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// バトルロワイアルの歌.
				case 314:
					PlayPremiumSong( 2, 2 );
					SetPsHate();
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				// 時魔法.
				case 68:
					PlayHissatu( mPremSelectId, false );
					SetPsHate();
					ChangeAnim( EAnim.CAMotion );
					mIsAnimDefault = true;
					mPlayCaInterrupt = false;
					mIsNotBack = true;
					break;
				default:
					break;
				}
			}
			return;
		}
		
		// 疾風迅雷処理.
		if( Define.eSkill.s029_FastBoost == skillId ) {
			// A zero timer returns immediately; otherwise it counts down like the premium timer
			// and launches the effect when it expires.
			if( 0.0f == mSkillSetCnt ) {
				return;
			}
			
			mSkillSetCnt-= Time.deltaTime * 60.0f;
			if( 0.0f >= mSkillSetCnt ) {
				mSkillSetCnt = 0.0f;
				SetJobSkillName( true , string.Empty );
				string strName;
				// Weapon type picks the effect variant. Bow, gun and throwing use their own
				// two-digit number, and types not listed fall back to w99.
				switch( (Define.eWeaponType)GameResData.player[mId].weaponType )
				{
				case Define.eWeaponType.sword:
				case Define.eWeaponType.knightSword:
				case Define.eWeaponType.dagger:
				case Define.eWeaponType.katana:
					strName = "w00";
					break;
				case Define.eWeaponType.bow:
				case Define.eWeaponType.gun:
				case Define.eWeaponType.throwing:
					strName = "w"+GameResData.player[mId].weaponType.ToString("00");
					break;
				case Define.eWeaponType.cane:
				case Define.eWeaponType.rod:
					strName = "w03";
					break;
				case Define.eWeaponType.shuriken:
				case Define.eWeaponType.blitzBall:
				case Define.eWeaponType.boomerang:
					strName = "w18";
					break;
				default:
					strName = "w99";
					break;
				}
				
				string contName = "AbiStart_Com_029_"+strName+"_Control";
				// This is the only Set call in this method whose last argument is true. The
				// character is hidden for the effect.
				gobjJobSkill.GetComponent<JobSkillController>().Set( (int)GameResData.player[mId].skillData.id, contName, Vector3.zero, Vector3.zero, false, false, true );
				mIsAnimDefault = true;
				HideChara();
				
				mIsSkill = true;
				mIsSkillEnd = true;				
				
			}
		}
		
		// シェリング.
		if( Define.eSkill.s017_Shelling == skillId ) {
			if( 0.0f == mSkillSetCnt ) {
				return;
			}
			
			mSkillSetCnt-= Time.deltaTime * 60.0f;
			if( 0.0f >= mSkillSetCnt ) {
				mSkillSetCnt = 0.0f;
				// dmgFlag both reaches the effect controller and decides whether damage is dealt.
				// Only mIsSkillEnd is raised here, not mIsSkill.
				bool dmgFlag = ShellingEffectCheck();
				
				SetJobSkillName( true , string.Empty );
				gobjJobSkill.GetComponent<JobSkillController>().Set( (int)GameResData.player[mId].skillData.id, "AbiStart_Com_017_Control", Vector3.zero, Vector3.zero, dmgFlag, false, false );
				ChangeAnim( EAnim.CAMotion );
				mIsAnimDefault = true;
				
				if( true == dmgFlag ) {
					SetShellingDamage();
				}
				
				mIsSkillEnd = true;
			}
		}
	}
	
	/// <summary>
	/// ヘイト取得メソッド.
	/// </summary>
	private void SetPsHate()
	{
		// Does nothing in single-player quests.
		if( false == GameResData.questData.isMulti ) {
			return;	
		}
		PffMultiPlay.PffmpManager ppmObject = PffMultiPlay.PffmpManager.GetPffmpManager();
		ppmObject.AddHatePS( ppmObject.myPlayerID, PhotonTargets.All );
	}

	/// <summary>
	/// ターンごとに初期化されるスキル関連のリセット.
	/// </summary>
	public void ResetSkillBattleNext()
	{
		// クリアすると、ターンエンド関連スキルが演出される.
		mIsPlayEndPhase = false;
		// クリアすると、魔法反射演出が発生.
		mIsMagicReflection = false;
		// クリアすると、睡眠デバフ演出が発生.
		mIsSetSleepDebuffTurn = false;
		// With mSortieNum at -1, blue magic picks variant 0 until the sortie count is set again.
		mSortieNum = -1;
		
		// プレミアムスキルのスタートフレームをリセット.
		mPremTurnStartId = -1;
		mIsTurnEndJs = false;
		
		int jobId = GameResData.player[mId].jobId;
		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		// Undoes the per-turn changes each skill made. Most cases zero the strRate or damageRate
		// bonus they raised and drop mIsSkillAct.
		switch( skillId )
		{
		case Define.eSkill.s015_Charge:
			// 物理の為、攻撃アニメーション終了.
			gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.strRate = 0;
			SetDamageType( mBaseDamageType );
			break;
		case Define.eSkill.s012_AlterEgo:
			break;
		case Define.eSkill.s013_Jump:
			// Only job id 250, with the premium object inactive, re-arms arousal. If this
			// character is inactive, the premium object is moved to x 500.
			if( ( 250 == jobId ) && ( false == gobjPremiumSkill.activeSelf ) ) {
				SetArousalActive( true );
				if( false == this.gameObject.activeSelf ) {
					gobjPremiumSkill.transform.localPosition = new Vector3( 500.0f, 0.0f, 0.0f );
				}
			}
			break;
		case Define.eSkill.s011_Iai:
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.strRate = 0;
			mIsSkillAct = false;
			break;
		case Define.eSkill.s020_Preparation:
		case Define.eSkill.s040_BlueMagic:
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s014_Disturbance:
		case Define.eSkill.s045_Sange:
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.strRate = 0;
			mAttackCnt = 0;
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s022_Dance:
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s026_Arithmetic:
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			mIsPlayArithmetic = false;
			gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
			break;
		case Define.eSkill.s027_Decapitate:
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.strRate = 0;
			mIsSkillAct = false;
			mIsSkillReq = false;
			break;
		case Define.eSkill.s031_OverRush:
		case Define.eSkill.s038_Dark:
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.strRate = 0;
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s032_Throw:
			// 特殊計算したジョブスキルの分を戻す.
			GameResData.player[mId].skillBonus.damageRate = 0;
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s017_Shelling:
		case Define.eSkill.s034_Slot:
		case Define.eSkill.s048_Meikyo:
			// 攻撃アニメーション終了.
			mIsSkillAct = false;
			break;
		case Define.eSkill.s039_ShadowAlterEgo:
			mAttackCnt = 0;
			break;
		case Define.eSkill.s046_CatchOut:
			break;
		case Define.eSkill.s047_ElementalBurst:
			break;
		};
	}
	
	/// <summary>
	/// ジャンプの計算式.
	/// </summary>
	private void SetJumpDamage()
	{
		// The order matters: strRate, fly status and fly bonus are raised for this one
		// CalcDamageNum call, then restored, so other attacks do not inherit them.
		float optNum = this.gameObject.GetComponent<BattleCharaCommon>().mOptNum;
		
		// ちょっと特殊 : 
        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

		DamageController.DamageData damage;
        int fly = GameResData.player[mId].flyBonus;
        SetFlyStatus( true );
		int wKind = GameResData.player[mId].equipMainWeapon.id;
		// Ids below 1000 get kind * 1000 added to form a combined key, so id 84 of kind 1 becomes
		// 1084.
		if( wKind < 1000 ) {
			wKind += ( GameResData.player[mId].equipMainWeapon.kind * 1000 );
		}
		int tempFly = 0;
		// ラビットブーツ.
		if( (1084 == wKind) || (1085 == wKind) || (1086 == wKind) ) {
			tempFly = 1;
		}
		// Weapons without a fly attribute get fly + param1 - 1, and those with one get fly +
		// param1 + tempFly. With fly 1 and param1 2, that is 2 without the attribute, or 4 with it
		// plus the listed weapons.
		if( 0 >= GameResData.player[mId].equipMainWeapon.attrFly ) {
			SetFlyBonus( fly + ( GameResData.player[mId].skillData.param1 - 1 ) );
		}
		else {
			SetFlyBonus( fly + GameResData.player[mId].skillData.param1 + tempFly );
		}
		
        // Damage is computed while the temporary bonuses are in place; SetFlyBonus(fly) then
        // restores the saved value.
        damage = DamageController.CalcDamageNum( this.gameObject, gobjTargetObject, optNum, true, null );
        SetFlyBonus( fly );
        SetFlyStatus( false );
		GameResData.player[mId].skillBonus.strRate = 0;
		
		mDamageParam[0].damage		= damage.damageNum;
		mDamageParam[0].isCritical	= damage.isCritical;
		mDamageParam[0].type			= damage.param;
		
		DamageController.PlayerAttackData attackData = new DamageController.PlayerAttackData();
		attackData.skillId = Define.eSkill.s013_Jump;
		int tempDmg = gobjTargetObject.GetComponent<Enemy>().SetDamageFast( damage.damageNum, attackData, damage.param );
		gobjTargetObject.GetComponent<Enemy>().CounterCheck( this.gameObject, Enemy.eCounterType.JobSkill, attackData );
		
		// Sets mIsSkillEnd so UpdateSkill can close the skill once the effect finishes, and turns
		// off mIsSkillAct.
		mIsSkillEnd = true;
		mIsSkillAct = false;
		mNowAttackType = 0;   // クリティカル不可.
		QuestResData.exaTurnData.skill_damage += tempDmg;
	}
	
	/// <summary>
	/// 外部からジャンプ回数を取得する.
	/// </summary>
	/// <returns>The jump number.</returns>
	/// <param name="isUpdate">If set to <c>true</c> is update.</param>
	public int GetJumpNum( bool isUpdate = true )
	{
		// Zero or below returns 0 without changing anything. isUpdate false only reads the count;
		// otherwise the current count is returned and then lowered, so 3 returns 3 and leaves 2.
		if( 0 >= mJumpNum ) {
			return 0;
		}
		if( false == isUpdate ) {
			return mJumpNum;
		}
		
		int retValue = mJumpNum;
		mJumpNum--;
		
		return retValue;
	}
	
	/// <summary>
	/// ターン終了時のJSが入っているかどうか確認.
	/// </summary>
	/// <returns><c>true</c>, if turn end js was set, <c>false</c> otherwise.</returns>
	public bool SetTurnEndJs()
	{
		// The turn-end skill is queued only while the flag is set, and the flag is cleared
		// afterwards, so each arming produces one queued action.
		if( false == mIsTurnEndJs ) {
			return false;
		}
		
		BattleController.ActionArg arg = new BattleController.ActionArg();
        BattleCommon.EntryBattleController( this.gameObject, null, BattleController.ActionType.skill, 0.0f, arg, true );
		
		// マルチプレイ処理.
		PffMultiPlay.PffmpManager ppmMng = PffMultiPlay.PffmpManager.GetPffmpManager();
		// Queues this player's normal action through the server to all clients.
		ppmMng.AddQueuePlayerB( mId, PffMultiPlay.ePffmpAction.Normal, PhotonTargets.AllViaServer );
		
		mIsTurnEndJs = false;
		
		return true;
	}
	
	/// <summary>
	/// ワンサイドのダメージメソッド.
	/// </summary>
	private void SetShellingDamage()
	{
		GameResData.CharaAbilityData abiData = new GameResData.CharaAbilityData();
		abiData.data.attackType = Define.eAbilityAttackType.max;
		abiData.data.effectType = Define.eAbilityEffectType.damage;
		// Area 1 with damageType 2 and attack type 1, unlike the single-target, crit-locked paths
		// elsewhere in this class.
		abiData.data.effectArea = 1;
		abiData.data.effectRate = 100;
		abiData.data.damageType = 2;
		
		mNowAttackType = 1;
		abiData.type = Define.eAbilityType.max;
		
		abiData.data.effectValue = CalcShellingDamage();
		
		int pytKind = GameResData.player[mId].kind;
		// The character's kind is switched to 0 for the all-target hit and put back afterwards, so
		// SetSkillDamageAll sees the temporary value.
		UpdateDestroyer( 0 );		// 一時的に属性付与.
		SetSkillDamageAll( abiData, false, false );
		UpdateDestroyer( pytKind );
	}
	
	/// <summary>
	/// ワンサイドのダメージ計.
	/// </summary>
	/// <returns>The shelling damage.</returns>
	private int CalcShellingDamage()
	{
		// Adds up param0 from this player and from every other enabled, not-down shelling player.
		// Each partner adds 0.4 to breakShellingRate, plus 0.25 more unless the memento is wisdom,
		// so two partners without wisdom add 1.3. The rate keeps growing on each call and is not
		// reset here.
		int damage = GameResData.player[mId].skillData.param0;

		for( int i = 0; i < 5; i++ ) {
			if( i == mId ) {
				continue;
			}
			if( false == GameResData.player[i].enable ) {
				continue;
			}
			if( GameResData.player[i].skillData.id != Define.eSkill.s017_Shelling ) {
				continue;
			}
			if( true == gobjPlayerController.GetComponent<PlayerCharaController>().IsDown( i ) ) {
				continue;
			}
			
			damage += GameResData.player[i].skillData.param0;
			QuestResData.partyBonus.breakShellingRate += 0.4f;
			if( QuestResData.memento.type != Define.eMemento.wisdom ) {
				QuestResData.partyBonus.breakShellingRate += 0.25f;
			}
		}
		
		return damage;
	}
	
	/// <summary>
	/// 疾風迅雷のダメージ発生メソッド.
	/// </summary>
	private void SetFastBoostDamage()
	{
		GameObject[] objEnemys = BattleCommon.GetEnemyObjects( true );
		// Without any enemies the skill deals no damage and leaves its targets unchanged.
		if( null == objEnemys ) {
			return;
		}
		
		List<GameObject> lObj = new List<GameObject>();
		for( int i = 0; i < objEnemys.Length; i++ ) {
			lObj.Add( objEnemys[i] );
		}
		
		// Picks three targets, without repeats while unpicked enemies remain. With two enemies,
		// both are hit once and the third pick is random among all enemies.
		for( int i = 0; i < 3; i++ ) {
			if( 0 < lObj.Count ) {
				int addId = Random.Range( 0, lObj.Count );
				gobjSkillTarget[i] = lObj[addId];
				lObj.RemoveAt( addId );
			}
			else {
				// たり無いので適当に作る.
				gobjSkillTarget[i] = objEnemys[Random.Range( 0, objEnemys.Length )];
			}
		}
		
		GameResData.CharaStatus status = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		GameResData.CharaAbilityData data = new GameResData.CharaAbilityData();
		
		// The attack buff from ability states is added after the leader adjustment, along with
		// memento strength.
		float atCcount = AbilityStateController.GetStateValue(true,  Define.eAbilityEffectType.atk, 0 );
		
		float lVal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo002_StrUp,
		      GameResData.player[mId].strength + (float)QuestResData.partyBonus.premStatus.str );
		// 最終的な力.
		float sVal = lVal + atCcount + (float)status.mementoParam.str;
		
		float gRate = QuestResData.partyBonus.gysahlParam[1];
		
		float skillRate = PlayerJobSkillBonus.GetSkillRate( PlayerJobSkillBonus.eBonus.str );
		float gDps = GameResData.player[mId].skillData.param0;
		
		PlayerCharaDebuffController.DebuffData dData;
		dData = GetDebuffDataOne( Define.eStateEffectId.praise );
		float rate = 1.0f;
		if( true == dData.isActive ) {
			if( 100 < dData.param0 ) {
				rate = ( dData.param0 / 100.0f );
			}
		}
		
		float bValue = (float)BreakGauge.GetBreakGaugeNum( false ) / 100.0f;
		
		// The effect value is sVal * job rate * param0% * praise * break / 100 * gysahl. With sVal
		// 200, param0 150, break 120 and other rates at 1, that is 200 * 1.5 * 1.2 = 360. Because
		// the break gauge is already included here, CalcAbilityValue receives 1.0 below.
		data.data.effectValue = sVal * skillRate * ( gDps / 100.0f ) * rate * bValue * gRate;
		data.data.attackType = Define.eAbilityAttackType.max;
		data.data.effectType = Define.eAbilityEffectType.damage;
		data.data.effectArea = 0;
		data.data.effectRate = 100;
		
		// param1 of 0 forces damage type 2; any other value uses the player's own damage type.
		if( 0 == GameResData.player[mId].skillData.param1 ) {
			data.data.damageType = 2;
		}
		else {
			data.data.damageType = (int)GameResData.player[mId].damageType;
		}
		// With a party-added element, only that element is set, to 1 plus (atkAttribute - 1).
		// Otherwise all eight weapon attributes are copied, and those that are nonzero get the
		// same boost, so atkAttribute 3 turns a weapon attribute of 1 into 3.
		if( 0 <= QuestResData.partyBonus.addElement ) {
			int aId = QuestResData.partyBonus.addElement;
			data.data.attr[aId] = 1;
			int aId2 = aId;
			if( 0 < GameResData.player[mId].atkAttribute[aId2] ) {
				data.data.attr[aId2] += GameResData.player[mId].atkAttribute[aId2] - 1;
			}
		} else {
			for( int i = 0; i < 8; i++ ) {
				data.data.attr[i] = GameResData.player[mId].equipMainWeapon.attr[i];
				if( 0 < data.data.attr[i] && 0 < GameResData.player[mId].atkAttribute[i] ) {
					data.data.attr[i] += GameResData.player[mId].atkAttribute[i] - 1;
				}
			}
		}
		data.data.attrFly = GameResData.player[mId].flyBonus;
		// A fly bonus of 0 is raised to 1, so this skill always carries a fly attribute.
		if( 0 == data.data.attrFly ) {
			data.data.attrFly = 1;
		}
		
		mNowAttackType = 0;   // クリティカル不可.
		data.type = Define.eAbilityType.max;
		DamageController.DamageData cdata;
		DamageController.PlayerAttackData attackData = new DamageController.PlayerAttackData();
		attackData.skillId = Define.eSkill.s029_FastBoost;
		// All three hits are applied and tallied before any counter check runs, so counters never
		// interrupt the sequence.
		for( int i = 0; i < 3; i++ ) {
			cdata = DamageController.CalcAbilityValue( data, this.gameObject, gobjSkillTarget[i], 1.0f );
			mDamageParam[i].damage		= cdata.damageNum;
			mDamageParam[i].isCritical	= false;
			mDamageParam[i].type		= cdata.param;
			int tempDmg = gobjSkillTarget[i].GetComponent<Enemy>().SetDamageFast( cdata.damageNum, attackData, cdata.param );
			QuestResData.exaTurnData.skill_damage += tempDmg;
		}
		for( int i = 0; i < 3; i++ ) {
			gobjSkillTarget[i].GetComponent<Enemy>().CounterCheck( this.gameObject, Enemy.eCounterType.JobSkill, attackData );
		}
		
		// Marks the hit as spanning several targets and resets the attack counter.
		mIsMultiTarget = true;
		
		mAttackCnt = 0;
		
		if( true == GameResData.questData.isMulti ) {
			// In multiplayer, the three per-target damages are truncated to ints and sent as one
			// hate entry.
			int[] dValue = new int[3];
			for( int i = 0; i < 3; i++ ) {
				dValue[i] = (int)mDamageParam[i].damage;
			}
			int a_id = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			PffMultiPlay.PffmpManager ppmObject = PffMultiPlay.PffmpManager.GetPffmpManager();
			ppmObject.AddHateDamage( ppmObject.myPlayerID, dValue, PhotonTargets.All );
		}
	}
}
