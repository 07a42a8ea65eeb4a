/*
 * Runs one enemy's side of combat: it picks a target, works out the damage of a normal attack or
 * gauge skill ahead of time into a queue of pending hits, and hands those hits to players as the
 * attack animation signals damage. Hits still queued when the animation changes or ends are
 * delivered all at once. Damage taken is tracked twice: SetDamageFast lowers mCheckHp the moment
 * damage is worked out, so later checks already see the enemy as dying. SetDamage later lowers the
 * shown HP in GameResData.enemy[mId].hp, updates the gauge and number, and calls SetDead at zero.
 * CounterCheck passes hits taken into the operation rules run by PlayOperation.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// エネミー処理（攻撃、ダメージ、死亡、行動パターン）
//=============================================================================
public partial class Enemy : MonoBehaviour
{
	/// <summary>
	/// カウンター判定の攻撃種別
	/// </summary>
	public enum eCounterType
	{
		/// <summary>
		/// CounterCheck passes one of these, and IsDamageMatch compares it with the trigger's
		/// damage type; normal, weapon and weaponId triggers all accept NormalAttack.
		/// </summary>
		NormalAttack,
		JobSkill,
		Premium,
		Ability,
	}

	/// <summary>
	/// モンスターの画像種別（0 は未設定）
	/// </summary>
	private enum eEnemy
	{
		none = 0,
		skl_01,
	}

	// 攻撃の予約ダメージ（攻撃アニメのダメージ通知で反映）
	private struct AttackHit
	{
		public GameObject	target;
		public int			damage;
		public DamageController.eDamageResultType type;
		/// <summary>
		/// -1 marks a normal attack. Any other value makes GetAttackAdditional read the add-on
		/// effects of the ability in mSpAttackMasterId instead of the enemy's own attackAddition
		/// list.
		/// </summary>
		public int			abiId;
	}
	/// <summary>
	/// SetAttack or SetSpAttack fills the whole queue before the attack animation starts.
	/// SendAttackHit takes one entry per damage notice, and the actionEnd case empties whatever is
	/// left. InitParam and every new attack clear it first.
	/// </summary>
	private List<AttackHit>		mAttackHits = new List<AttackHit>();
	/// <summary>
	/// Shared by every hit in the queue. A normal attack takes the enemy's damageType; a skill
	/// takes its own, with anything other than magic treated as normal.
	/// </summary>
	private Define.eDamageType	mAttackDamageType;
	/// <summary>
	/// Self-heal from a single-target heal skill, held until actionEnd arrives. It is then applied
	/// once through the heal case and set back to zero.
	/// </summary>
	private int					mAttackHealNum;
	/// <summary>
	/// Set when an attack starts and cleared only in TurnReset. While it is true, SetDamageMotion
	/// does not let a flinch animation cut into the enemy's attack for the rest of the turn.
	/// </summary>
	private bool				mIsAttackAction;

	//------------------------------------------------------------------------
	// パラメータ初期化
	private void InitParam()
	{
		mIsInit				= true;
		mIsLive				= true;
		mIsLiveFast			= true;
		mIsEnd				= false;
		mIsEndAction		= false;
		mIsEndActionFast	= false;
		mIsDeadRevival		= false;
		mIsDeathFast		= false;
		mIsDestruct			= false;
		mIsDamageSkip		= false;
		mIsDamageLink		= false;
		mIsPlayAbility		= false;
		mIsSpAttack			= false;
		mIsSpAttackOp		= false;
		mIsMiss				= false;
		mIsReflection		= false;
		mIsRevivalIn		= false;
		mIsStopFast			= false;
		mIsAnimDefault		= false;
		mIsAttackAction		= false;
		mSpAttackMasterId	= -1;
		mSpAttackOpIndex	= -1;
		mDrainNum			= 0;
		mOverDamage			= 0;
		mDamageOpt			= 1.0f;
		mPoisonCount		= 0;
		mPoisonDamage		= 0;
		mCounterNum			= 0;
		mAttackEffectWait	= 0.0f;
		gobjCounterTarget	= null;
		gobjTarget			= null;
		gobjDamage			= null;
		mAttackHits.Clear();
		mOverrideAtkData	= null;

		// mCheckHp is the early HP that SetDamageFast lowers as soon as damage is worked out,
		// before the display catches up.
		mMaxHp		= (int)GameResData.enemy[mId].maxHp;
		mCheckHp	= (int)GameResData.enemy[mId].hp;
		// A stored HP of zero or less counts as a fresh enemy and is refilled, unless the quest is
		// resuming or isExa, where the saved value stays. Example: maxHp 500 and hp 0 in a new
		// battle give 500 for both the record and mCheckHp.
		if( mCheckHp <= 0 && !GameResData.questData.isResume && !GameResData.questData.isExa ){
			mCheckHp = mMaxHp;
			GameResData.enemy[mId].hp = mMaxHp;
		}
		gobjHpGauge.GetComponent<CharaHpGauge>().Initialize( mMaxHp, mCheckHp, GameResData.enemy[mId].damageType );
		// The gauge stays hidden until the first damage or heal, which turn it on.
		gobjHpGauge.SetActive( false );
		gameObject.GetComponent<BattleCharaCommon>().Initialize( GameResData.enemy[mId], mId, gobjEnemy );
		gameObject.GetComponent<BattleCharaCommon>().SetCharacterType( false );
		gameObject.GetComponent<BattleCharaCommon>().SetEnable( true );
		InitMultiTargetObject();
	}

	//------------------------------------------------------------------------
	// アニメーション
	//	isPlay		再生する
	//	isReset		既に同じアニメでも最初から再生する
	public void ChangeAnim( eEnemyAnim anim, bool isPlay, bool isReset )
	{
		// The old state is read before mAnimStat changes, so the same-animation check below
		// compares against what was playing.
		eEnemyAnim before = mAnimStat;
		// 攻撃アニメの終了（立ちに戻る・倒れる）で、届いていない攻撃を反映する
		if( anim != eEnemyAnim.Attack && ( mAttackHits.Count > 0 || mAttackHealNum > 0 ) ){
			// The flush runs before the new state is stored, so a Stand or End animation always
			// comes after the attack's damage and heal have landed.
			AnimCallBack( CharaMgr.eStatus.actionEnd, 0, 0 );
		}
		mAnimStat = anim;
		// mAnimStat is still updated when not playing, so a later call with the same animation and
		// isReset false does nothing.
		if( !isPlay ) return;
		if( mIsLoadMaterial ){
			// While materials load, only the latest request is kept in mAnimReq and nothing plays
			// now.
			mAnimReq = anim;
			return;
		}
		if( !isReset && before == anim ) return;
		// Only Stand loops; every other animation plays once, and IsAnimPlay depends on that to
		// see the end.
		bool isLoop = ( anim == eEnemyAnim.Stand );
		// The cast goes by integer value, so eEnemyAnim and CharaMgr.eCharaStat must list their
		// states in the same order.
		gobjEnemy.GetComponent<CharaMgr>().ChangeSsAnim( (CharaMgr.eCharaStat)(int)anim, isLoop );
	}

	// アニメ再生中か
	public bool IsAnimPlay()
	{
		// A gauge skill or ability counts as playing for as long as these flags are set, whatever
		// the sprite is doing.
		if( mIsSpAttack || mIsPlayAbility ) return true;
		// If no attack, damage or revival has set mIsAnimDefault, the enemy counts as idle.
		if( !mIsAnimDefault ) return false;
		return gobjEnemy.GetComponent<CharaMgr>().IsPlaying();
	}

	//------------------------------------------------------------------------
	// アニメーションのタイミングで呼ばれる処理
	private void AnimCallBack( CharaMgr.eStatus stat, int num, int value )
	{
		switch( stat ){
		case CharaMgr.eStatus.damage:
			// num selects which queued hit lands; SendAttackHit uses the first when num is out of
			// range.
			SendAttackHit( num );
			break;
		case CharaMgr.eStatus.actionEnd:
			// 通知の来なかった攻撃をすべて反映
			while( mAttackHits.Count > 0 ){
				SendAttackHit( 0 );
			}
			if( mAttackHealNum > 0 ){
				// mAttackHealNum is cleared before the recursive heal call, so a second actionEnd
				// (for example from ChangeAnim) cannot heal again.
				int heal = mAttackHealNum;
				mAttackHealNum = 0;
				AnimCallBack( CharaMgr.eStatus.heal, heal, heal );
			}
			break;
		case CharaMgr.eStatus.heal:
		case CharaMgr.eStatus.drain:
			// A dead enemy is not healed, and the gauge and number are not shown for it.
			if( !mIsLive ) return;
			int before = (int)GameResData.enemy[mId].hp;
			int hp = before + value;
			// Example: hp 480, value 50, max 500 gives 500. The recovery number below then shows
			// 20, the real gain, not 50.
			if( hp > mMaxHp ) hp = mMaxHp;
			GameResData.enemy[mId].hp = hp;
			// mCheckHp only rises here, so it never ends below the new shown HP.
			if( mCheckHp < hp ) mCheckHp = hp;
			gobjHpGauge.SetActive( true );
			gobjHpGauge.GetComponent<CharaHpGauge>().SetHp( hp );
			RecoveryController.SetRecovery( GetHpGaugeTrans(), hp - before );
			break;
		}
	}

	// 予約した攻撃を1つ反映
	private void SendAttackHit( int index )
	{
		if( mAttackHits.Count == 0 ) return;
		// An out-of-range index falls back to the first entry, so every damage notice lands one
		// hit while any remain.
		if( index < 0 || index >= mAttackHits.Count ) index = 0;
		AttackHit hit = mAttackHits[index];
		// The entry is removed before the null checks, so a hit whose target has gone is dropped
		// and not retried.
		mAttackHits.RemoveAt( index );
		if( hit.target == null ) return;
		PlayerChara chara = hit.target.GetComponent<PlayerChara>();
		if( chara == null ) return;
		chara.SetDamage( hit.damage, hit.type, mAttackDamageType, gameObject, hit.abiId );
		// 当たった攻撃の追加効果（毒、暗闇など：マスターの atk_addition）。パーティーにいないキャラ（空きの枠）には付けない
		if( hit.damage < 0 || !GameResData.player[chara.GetId()].enable ) return;
		// The abiId check chooses between the ability's add-on effects and the enemy's own list.
		foreach( m_unit_attack_addition addition in GetAttackAdditional( hit.abiId != -1 ) ){
			AtkAdditionCommon.CheckEnemyAttackAddition( addition, hit.target, hit.damage );
		}
	}

	//------------------------------------------------------------------------
	// 通常攻撃
	private void SetAttack( BattleController.ActionArg arg )
	{
		// mIsLiveFast turns false as soon as computed damage kills this enemy, so an attack it
		// queued earlier is cancelled here even before the death is shown.
		if( !mIsLiveFast || HpController.GetNowHp() == 0 ){
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}
		// 麻痺、ストップ中は行動しない
		if( IsSetDebuff( EnemyDebuffIcon.eType.Paralysis ) || IsSetDebuff( EnemyDebuffIcon.eType.Stop ) ){
			// Paralysis blocks only normal attacks. SetSpAttack checks Stop alone, so a paralyzed
			// enemy can still use gauge skills.
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}
		InitMultiTargetObject();
		// Target order: the action's own target, then the attacker stored by CounterCheck, then a
		// random player. The stored attacker is cleared so it is used only once.
		GameObject target = ( arg != null ) ? arg.targetObject : null;
		if( target == null ) target = gobjCounterTarget;
		gobjCounterTarget = null;
		// A target that is down, or already going down, is swapped for a random one instead of
		// being hit again.
		if( target == null || target.GetComponent<PlayerChara>().IsDownOrDownState() ){
			target = SelectPlayerTarget();
		}
		if( target == null ){
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}
		gobjTarget = target;
		gameObject.GetComponent<BattleCharaCommon>().SetTargetObject( target );

		// オペレーション攻撃の上書き
		mOverrideAtkData = null;
		// Only an in-range operation index can change the attack; without one the attack uses the
		// enemy's normal stats.
		if( arg != null && arg.operationIndex >= 0 && arg.operationIndex < mStatus.operationData.Count ){
			GameResData.OpOutAttack opAttack = mStatus.operationData[arg.operationIndex].outData.attack;
			// A damage value above 0 becomes a fixed attack power for CalcDamageNum. A value of 0
			// keeps the normal stat.
			if( opAttack != null && opAttack.damage > 0 ){
				mOverrideAtkData = new DamageController.OverrideAtkData();
				mOverrideAtkData.atk = opAttack.damage;
			}
			// The message is shown even when the damage is not overridden.
			if( opAttack != null && opAttack.messageId != -1 ){
				BattleMsg.SetMsg( opAttack.messageId );
			}
		}

		// exParam carries attackNum from PlayOperation. For example, 3 queues three hits, each
		// from its own CalcDamageNum call against the same target.
		int num = 1;
		if( arg != null && arg.exParam > 1 ) num = arg.exParam;
		mAttackHits.Clear();
		mAttackDamageType = GameResData.enemy[mId].damageType;
		for( int i = 0; i < num; i++ ){
			DamageController.DamageData data = DamageController.CalcDamageNum( gameObject, target, mDamageOpt, false, mOverrideAtkData );
			AttackHit hit = new AttackHit();
			hit.target = target;
			hit.damage = data.damageNum;
			hit.type = data.param;
			hit.abiId = -1;
			mAttackHits.Add( hit );
		}
		// mDamageOpt is a one-use multiplier; it goes back to 1 once this attack has used it.
		mDamageOpt = 1.0f;

		// 攻撃演出
		mAttackEffectWait = 10.0f;
		mIsAnimDefault = true;
		mIsAttackAction = true;
		// isReset replays the attack from its first frame even if Attack is already playing. The
		// queued hits wait for its damage notices.
		ChangeAnim( eEnemyAnim.Attack, true, true );
		if( GameResData.questData.isMulti ){
			PffMultiPlay.PffmpManager mp = PffMultiPlay.PffmpManager.GetPffmpManager();
			mp.AddHateDamage( mp.myPlayerID, new int[]{ 0 }, PhotonTargets.All );
		}
	}

	// 攻撃するキャラを選ぶ（戦場にいるキャラを優先）
	private GameObject SelectPlayerTarget()
	{
		GameObject[] field = BattleCommon.GetPlayerObjects( 0, true, 0, true );
		if( field.Length > 0 ) return field[ Random.Range( 0, field.Length ) ];
		// Players outside the field are used only when none are on it. A null array means no
		// target, which callers treat as ending the action.
		GameObject[] all = BattleCommon.GetPlayerObjectsActive();
		if( all == null ) return null;
		return all[ Random.Range( 0, all.Length ) ];
	}

	// 通常攻撃のエフェクト
	private void SetNormalAttackEffect()
	{
		// Needs both a loaded effect from JoinAttackEffect and a target chosen by SetAttack.
		if( string.IsNullOrEmpty( mStrBasicAtkName ) || gobjTarget == null ) return;
		gobjAttackBase.GetComponent<AttackEffectController>().SetCharacter( gameObject );
		gobjAttackBase.GetComponent<AttackEffectController>().Set( mStrBasicAtkName, gobjTarget.transform.localPosition, Vector3.zero );
	}

	// 通常攻撃エフェクトの読み込み
	private void JoinAttackEffect( int gid )
	{
		// The name is cleared first, so a failed load leaves SetNormalAttackEffect with nothing to
		// play.
		mStrBasicAtkName = null;
		if( gid < 0 ) return;
		// gid is padded to three digits, for example 7 gives Mon_Attack_007. The same name is used
		// for the child object, so a second call finds it and loads nothing.
		string name = "Mon_Attack_" + gid.ToString( "000" );
		if( gobjAttackBase.GetComponent<AttackEffectController>().IsEnableAbility( name ) ){
			mStrBasicAtkName = name;
			return;
		}
		GameObject prefab = Resources.Load( "Monster/AttackEffectPrefab/" + name ) as GameObject;
		if( prefab == null ) return;
		GameObject obj = (GameObject)Instantiate( prefab );
		obj.name = name;
		obj.transform.parent = gobjAttackBase.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		// The instance stays inactive under gobjAttackBase until the effect controller plays it.
		obj.SetActive( false );
		mStrBasicAtkName = name;
	}

	// オペレーションで使うアビリティのエフェクトを読み込む
	private void LoadOperationEffect()
	{
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			int abiId = -1;
			if( op.outData.ability != null ) abiId = op.outData.ability.abilityId;
			// If an entry has both, the abilitySp id wins.
			if( op.outData.abilitySp != null ) abiId = op.outData.abilitySp.abilityId;
			// Entries with no ability, or an id missing from the master data, are skipped.
			if( abiId < 0 || !MasterData.UnitAbilityData.ContainsKey( abiId ) ) continue;
			m_unit_ability data = MasterData.UnitAbilityData[abiId];
			gobjAttackBase.GetComponent<AttackEffectController>().JoinAbility( data.EffectGrp, (Define.eAbilityType)data.Kind, gobjAttackBase );
		}
	}

	//------------------------------------------------------------------------
	// ゲージ技（オペレーションのアビリティを含む）
	private void SetSpAttack( BattleController.ActionArg arg )
	{
		if( !mIsLiveFast || HpController.GetNowHp() == 0 ){
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}
		// Only Stop blocks a gauge skill; paralysis does not.
		if( IsSetDebuff( EnemyDebuffIcon.eType.Stop ) ){
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}
		InitMultiTargetObject();
		GameResData.CharaAbilityData ability = null;
		mIsSpAttackOp = false;
		// When an operation index is given, only the operation route is tried. If its ability
		// cannot be found, the gauge skills are not used and the action ends below.
		if( arg != null && arg.operationIndex >= 0 && arg.operationIndex < mStatus.operationData.Count ){
			GameResData.CharaOperation op = mStatus.operationData[arg.operationIndex];
			// Takes the ability id, otherwise the abilitySp id, otherwise -1.
			int abiId = op.outData.ability != null ? op.outData.ability.abilityId : ( op.outData.abilitySp != null ? op.outData.abilitySp.abilityId : -1 );
			if( abiId >= 0 && MasterData.UnitAbilityData.ContainsKey( abiId ) ){
				ability = new GameResData.CharaAbilityData();
				ability.Import( MasterData.UnitAbilityData[abiId] );
				mSpAttackMasterId = abiId;
				mSpAttackOpIndex = arg.operationIndex;
				mIsSpAttackOp = true;
			}
		}
		else if( GameResData.enemy[mId].abilityData != null ){
			// monsterPlayAbilityId[mId] selects the gauge skill that is currently charging.
			int index = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
			ability = GameResData.enemy[mId].abilityData[index];
			if( ability != null ) mSpAttackMasterId = ability.data.masterId;
		}
		if( ability == null ){
			gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return;
		}

		mAttackHits.Clear();
		mAttackHealNum = 0;
		mAttackDamageType = ability.data.damageType == (int)Define.eDamageType.magic ? Define.eDamageType.magic : Define.eDamageType.normal;
		GameResData.CommandAbilityData abi = ability.data;
		switch( abi.effectType ){
		case Define.eAbilityEffectType.heal:
		case Define.eAbilityEffectType.hpHeal:
		case Define.eAbilityEffectType.turnHeal:
			{
				DamageController.DamageData heal = DamageController.CalcAbilityValue( ability, gameObject, gameObject, 1.0f );
				// effectArea 1 heals every enemy at once through EnemyController. Otherwise the
				// self-heal waits in mAttackHealNum for the end of the animation.
				if( abi.effectArea == 1 ){
					gobjEnemyController.GetComponent<EnemyController>().SetHealAll( heal.damageNum );
				}
				else{
					mAttackHealNum = heal.damageNum;
				}
			}
			break;
		case Define.eAbilityEffectType.atk:
			// Stat raises take effect now, not when the animation's damage notice arrives.
			SetParamUp( EnemyDebuffIcon.eType.AtkUp, abi.effectTurn, 0, (int)abi.effectValue, 0 );
			break;
		case Define.eAbilityEffectType.mgc:
			SetParamUp( EnemyDebuffIcon.eType.MgcUp, abi.effectTurn, 0, (int)abi.effectValue, 0 );
			break;
		case Define.eAbilityEffectType.def:
			SetParamUp( EnemyDebuffIcon.eType.DefUp, abi.effectTurn, 0, (int)abi.effectValue, 0 );
			break;
		case Define.eAbilityEffectType.mdef:
			SetParamUp( EnemyDebuffIcon.eType.MdefUp, abi.effectTurn, 0, (int)abi.effectValue, 0 );
			break;
		case Define.eAbilityEffectType.death:
			BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>().SetDeath();
			break;
		default:
			{
				// 攻撃アビリティ：単体か全体
				GameObject[] targets;
				// Any target passed in arg is ignored: effectArea 1 hits every player on the
				// field, and anything else hits one random player.
				if( abi.effectArea == 1 ){
					targets = BattleCommon.GetPlayerObjects( 0, true, 0, false );
				}
				else{
					GameObject one = SelectPlayerTarget();
					// With no player found the array is empty, so nothing is queued but the
					// animation still plays.
					targets = one == null ? new GameObject[0] : new GameObject[]{ one };
				}
				foreach( GameObject target in targets ){
					DamageController.DamageData data = DamageController.CalcAbilityValue( ability, gameObject, target, mDamageOpt );
					AttackHit hit = new AttackHit();
					hit.target = target;
					hit.damage = data.damageNum;
					hit.type = data.param;
					hit.abiId = mSpAttackMasterId;
					mAttackHits.Add( hit );
					// gobjSkillTarget is filled in step with the queue, so slot n holds the target
					// of hit n.
					gobjSkillTarget[ mAttackHits.Count - 1 ] = target;
				}
				// The first target places the effect; with no targets, gobjTarget keeps whatever
				// it held before.
				if( targets.Length > 0 ) gobjTarget = targets[0];
			}
			break;
		}
		mDamageOpt = 1.0f;

		// 攻撃演出
		string name = gobjAttackBase.GetComponent<AttackEffectController>().GetAbilityName( abi.id, abi.type );
		// Abilities with no effect registered under their id and type play no effect.
		if( name != null ){
			gobjAttackBase.GetComponent<AttackEffectController>().SetCharacter( gameObject );
			gobjAttackBase.GetComponent<AttackEffectController>().Set( name, gobjTarget != null ? gobjTarget.transform.localPosition : Vector3.zero, Vector3.zero );
		}
		if( !string.IsNullOrEmpty( abi.name ) ){
			MsgWindow.SetMessage( abi.name, MsgWindow.ePriority.result, true );
		}
		mIsSpAttack = true;
		mIsPlayAbility = true;
		mIsAnimDefault = true;
		mIsAttackAction = true;
		// The break gauge is hidden for the duration of the skill.
		gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
		ChangeAnim( eEnemyAnim.Attack, true, true );

		// ゲージを次の技へ
		if( !mIsSpAttackOp && GameResData.enemy[mId].abilityData != null ){
			// Only the gauge route resets the charge counter and re-shows the gauge. Operation
			// skills leave them unchanged.
			int index = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
			GameResData.enemy[mId].abilityCnt[index] = 0;
			SetGaugeActive( true );
		}
	}

	public bool IsSpAttackOp()
	{
		return mIsSpAttackOp;
	}

	// 攻撃の追加効果（マスターの付加効果）
	private List<m_unit_attack_addition> GetAttackAdditional( bool isAbility )
	{
		List<m_unit_attack_addition> list = new List<m_unit_attack_addition>();
		List<int> ids = null;
		// If mSpAttackMasterId is not in the master data, an ability hit uses the enemy's own
		// list.
		if( isAbility && mSpAttackMasterId != -1 && MasterData.UnitAbilityData.ContainsKey( mSpAttackMasterId ) ){
			ids = MasterData.UnitAbilityData[mSpAttackMasterId].AtkAddition;
		}
		else{
			ids = GameResData.enemy[mId].attackAddition;
		}
		// A null id list gives an empty result. Ids with no master entry are skipped.
		if( ids == null ) return list;
		foreach( int id in ids ){
			if( MasterData.UnitAttackAdditionData.ContainsKey( id ) ){
				list.Add( MasterData.UnitAttackAdditionData[id] );
			}
		}
		return list;
	}

	// 攻撃エフェクトを強制終了
	public void AttackDestroy()
	{
		gobjAttackBase.GetComponent<AttackEffectController>().SetAnimEnd();
		// Clears the wait so nothing still waits for the effect that was stopped.
		mAttackEffectWait = 0.0f;
	}

	//------------------------------------------------------------------------
	// ダメージ（計算時点）：内部HPを減らし、与えたダメージを返す
	public int SetDamageFast( int damage, DamageController.PlayerAttackData attackData, DamageController.eDamageResultType type )
	{
		// Returns 0 when the enemy is already dead by early HP or is transparent, so the caller
		// records no damage.
		if( !mIsLiveFast || mIsTransparency ) return 0;
		if( damage <= 0 ) return 0;
		// 不死の行動中はHP1で止まる
		if( IsImmortal() && mCheckHp - damage <= 0 ){
			// Immortal keeps one HP. Example: mCheckHp 30 and damage 50 become damage 29, leaving
			// 1. At mCheckHp 1 the damage becomes 0.
			damage = mCheckHp - 1;
			if( damage < 0 ) damage = 0;
		}
		// Overkill is stored and the damage is capped. Example: mCheckHp 30, damage 50 gives
		// mOverDamage 20 and a return value of 30.
		if( damage > mCheckHp ){
			mOverDamage = damage - mCheckHp;
			damage = mCheckHp;
		}
		mCheckHp -= damage;
		if( mCheckHp <= 0 ){
			SetDeadFastSub();
		}
		// The guard at the top means the enemy was alive before this hit, so mIsLiveFast being
		// false now means this ability hit killed it.
		if( attackData != null && attackData.abiId != -1 ){
			QuestResData.abilityKillNum += mIsLiveFast ? 0 : 1;
		}
		return damage;
	}

	// ダメージ（表示）：HPゲージと数値を更新し、0で死亡させる
	public int SetDamage( int damage, DamageController.eDamageResultType type, bool isSplit = false, bool isDirect = false )
	{
		if( !mIsLive || mIsTransparency ) return 0;
		// isDirect is for damage that never went through SetDamageFast, so that both HP values
		// drop.
		if( isDirect ){
			SetDamageFast( damage, null, type );
		}
		int hp = (int)GameResData.enemy[mId].hp;
		int setDamage = damage;
		// The capped amount feeds the return value and the isExa total, but the number shown below
		// uses the raw damage.
		if( setDamage > hp ) setDamage = hp;
		hp -= setDamage;
		// 計算を経ないダメージ（毒など）は内部HPにも反映
		if( hp < mCheckHp ){
			mCheckHp = hp;
			if( mCheckHp <= 0 ) SetDeadFastSub();
		}
		if( hp < 0 ) hp = 0;
		GameResData.enemy[mId].hp = hp;
		// Kept in the resume data so a restarted battle loads this HP.
		QuestResData.resumeBattle.monsterHp[mId] = hp;
		if( GameResData.questData.isExa ) GameResData.exaData.totalDamage += setDamage;

		// ダメージ数値
		Vector3 pos = GetHpGaugeTrans();
		// Hits that arrive while a split number is still on screen add to it. Otherwise a new
		// number starts, and its isSplit decides whether later hits may join it.
		if( gobjDamage != null && gobjDamage.activeSelf && mIsDamageLink ){
			gobjDamage.GetComponent<DamageNum>().AddDamage( damage, type );
		}
		else{
			gobjDamage = DamageController.SetDamage( pos, damage, type, 1.0f );
			mIsDamageLink = isSplit;
		}
		gobjHpGauge.SetActive( true );
		gobjHpGauge.GetComponent<CharaHpGauge>().SetHp( hp );
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive( true );

		// Zero HP leads to death; otherwise the enemy flinches only when damage is positive.
		if( hp <= 0 ){
			SetDead();
		}
		else if( damage > 0 ){
			SetDamageMotion();
		}
		return setDamage;
	}

	// 攻撃後の生死確認：表示されていないダメージを反映する
	public void AttackEndLifeCheck()
	{
		if( !mIsLive || mIsTransparency ) return;
		int hp = (int)GameResData.enemy[mId].hp;
		// Example: shown 100 and mCheckHp 40 calls SetDamage with 60, which brings the display in
		// line and kills the enemy if it reaches 0.
		if( mCheckHp < hp ){
			SetDamage( hp - mCheckHp, DamageController.eDamageResultType.normal );
		}
	}

	// 被ダメージモーション
	public void SetDamageMotion()
	{
		// Not while dead, and not during this turn's attack, since mIsAttackAction stays set until
		// TurnReset.
		if( !mIsLive || mIsAttackAction ) return;
		if( IsImmortalAnimStop() ) return;
		ChangeAnim( eEnemyAnim.Damage, true, true );
		mIsAnimDefault = true;
	}

	// 攻撃を外した
	public void SetMiss()
	{
		mIsMiss = true;
		// The miss is shown as a damage number using the special miss value.
		DamageController.SetDamage( GetHpGaugeTrans(), (int)Define.eDamageNum.miss, DamageController.eDamageResultType.normal, 1.0f );
	}

	// 防御エフェクト（無効化）
	public void SetProtectEffect()
	{
		gobjProtectEffect.SetActive( true );
		Script_SpriteStudio_Root root = gobjProtectEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
		if( root != null ) root.AnimationPlay( -1, 1 );
	}

	// ダメージで倒れるか
	public bool IsDeadDamage( int damage )
	{
		// Uses the early HP, and an exact hit counts as lethal: mCheckHp 30 and damage 30 give
		// true.
		return mCheckHp <= damage;
	}

	// 魔法を跳ね返すか
	//	sorceryType		魔法の系統
	public bool IsReflection( int abiId, int sorceryType, bool isPremium, bool isCheck )
	{
		// Reflection needs the Reflecting state and a white, black or blue sorcery type.
		if( !IsSetDebuff( EnemyDebuffIcon.eType.Reflecting ) ) return false;
		if( sorceryType != (int)Define.eSorceryType.white && sorceryType != (int)Define.eSorceryType.black
			&& sorceryType != (int)Define.eSorceryType.blue ){
			return false;
		}
		// With isCheck true this only asks. Otherwise it also sets mIsReflection, which TurnReset
		// clears.
		if( !isCheck ) mIsReflection = true;
		return true;
	}

	public bool IsFly()
	{
		return GameResData.enemy[mId].isFly && GameResData.enemy[mId].buffAttribute[8] != -1;
	}

	// ゲージ技までのターン数（無ければ -1）
	public int GetAbilityChargeCount()
	{
		// With operations, the count is the turnNow of the current turn ability. Without them it
		// is the charge counter of the current gauge skill.
		if( IsEnabledOperation() ){
			int index = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
			if( index == -1 ) return -1;
			return mStatus.operationData[index].inData.turn.turnNow;
		}
		if( GameResData.enemy[mId].abilityData == null ) return -1;
		return GameResData.enemy[mId].abilityCnt[ QuestResData.resumeBattle.monsterPlayAbilityId[mId] ];
	}

	// 「技回数変更」の行動パターン：ゲージ技までのターンを actParam1 にする
	public void SetGauseMaster()
	{
		if( GameResData.enemy[mId].abilityData == null ) return;
		int turn = GameResData.enemy[mId].actParam1;
		if( turn <= 0 ) return;
		// Only the first gauge skill is changed; its counter and its invocCount both get the new
		// turn count.
		GameResData.enemy[mId].abilityCnt[0] = turn;
		GameResData.enemy[mId].abilityData[0].data.invocCount = turn;
	}

	//------------------------------------------------------------------------
	// 内部HPが0になった
	private void SetDeadFastSub()
	{
		// Setting mCheckHp to 0 also covers direct calls where the early HP was still above zero.
		mCheckHp = 0;
		mIsLiveFast = false;
		mIsEndActionFast = true;
		// Removes this enemy's queued attack and exAttack actions, so it takes no action after
		// lethal damage is computed.
		BattleCommon.ResetActionList( false, mId, BattleController.ActionType.attack );
		BattleCommon.ResetActionList( false, mId, BattleController.ActionType.exAttack );
	}

	// 即死（内部）
	public void SetDeadFast()
	{
		if( !mIsLiveFast ) return;
		// Goes through SetDamageFast, so an immortal enemy is left at 1 HP rather than killed.
		SetDamageFast( mCheckHp, null, DamageController.eDamageResultType.normal );
	}

	// 即死攻撃の判定（ボスと弱体無効は効かない）
	public bool SetDeathFast()
	{
		if( !mIsLiveFast || mIsTransparency ) return false;
		// These enemies are immune to instant death, and false tells the caller it failed.
		if( GameResData.enemy[mId].kind == 1 || GameResData.enemy[mId].isDebuffCut ) return false;
		if( IsImmortal() ) return false;
		// mIsDeathFast lets SetDeathCheck show the death later.
		mIsDeathFast = true;
		SetDamageFast( mCheckHp, null, DamageController.eDamageResultType.normal );
		return true;
	}

	// 即死の表示
	public void SetDeath()
	{
		// Runs only once the early HP is 0. The remaining shown HP is dealt as damage, and that
		// ends in SetDead.
		if( !mIsLive || mCheckHp > 0 ) return;
		int hp = (int)GameResData.enemy[mId].hp;
		if( hp > 0 ) SetDamage( hp, DamageController.eDamageResultType.normal );
	}

	// デスサイズの発動確認
	public void SetDeathCheck()
	{
		if( mIsDeathFast ) SetDeath();
	}

	// 逃走などで戦場から外れる（ドロップ無し）
	public void SetInstantDead()
	{
		SetDeadFastSub();
		GameResData.enemy[mId].hp = 0;
		mIsLive = false;
		mIsEnd = true;
		gameObject.GetComponent<BattleCharaCommon>().SetEnable( false );
		SetBoxCollider( false );
		gobjHpGauge.SetActive( false );
		gobjTurnGauge.SetActive( false );
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive( false );
		// Lowers the monster count here but skips AddDrop and SetDead's effects and revival
		// checks.
		QuestResData.monsterNum--;
		gobjEnemyController.GetComponent<EnemyController>().SetDead( mId, false );
	}

	// デバッグ用の即死
	public void SetDebugInstantDead()
	{
		SetDeadFast();
		SetDeath();
	}

	// 自爆などの退場
	private void SetDestruct()
	{
		mIsDestruct = true;
		// mIsDestruct is set before the death runs, so SetDead gives no drops.
		SetDeadFast();
		SetDeath();
	}

	// 死亡
	private void SetDead()
	{
		// The guard keeps drops and the monsterNum decrement to a single time per death.
		if( !mIsLive ) return;
		SetDeadFastSub();
		mIsLive = false;
		mIsEnd = false;
		mIsEndAction = true;
		GameResData.enemy[mId].hp = 0;
		gameObject.GetComponent<BattleCharaCommon>().SetEnable( false );
		SetBoxCollider( false );
		gobjTurnGauge.SetActive( false );
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive( false );
		gobjHpGauge.SetActive( false );

		// 蘇生待ち
		if( GameResData.enemy[mId].actParam0 == 5 || ( GameResData.enemy[mId].actParam0 == 6 && GameResData.enemy[mId].invocCount > 0 ) ){
			mIsDeadRevival = true;
		}
		// An unused revival operation also makes the enemy wait rather than leave.
		if( IsEnabledOperation() && IsExistsRevivalOperation( Define.eCharaOpOut.revival ) ){
			mIsDeadRevival = true;
		}

		// ドロップ
		if( !mIsDestruct ){
			AddDrop();
		}
		// Lowered before EnemyController is told, so the count it sees already leaves this enemy
		// out.
		QuestResData.monsterNum--;

		// 死亡演出
		if( GameResData.enemy[mId].isDeath ){
			gobjDeathEffect.SetActive( true );
			Script_SpriteStudio_Root root = gobjDeathEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
			if( root != null ) root.AnimationPlay( -1, 1 );
		}
		ChangeAnim( eEnemyAnim.End, true, true );
		gobjEnemyController.GetComponent<EnemyController>().PlayDeadSe();
		gobjEnemyController.GetComponent<EnemyController>().SetDead( mId, false );
		gobjEnemyController.GetComponent<EnemyController>().UpdateOperationElsMonsterDead( mId );
	}

	// 倒した敵のドロップをバトルの取得物に加える
	private void AddDrop()
	{
		GameResData.DropData drop = GameResData.enemy[mId].dropData;
		QuestResData.DropData tmp = QuestResData.battleDropTmp;
		tmp.gil += drop.gil;
		tmp.exp += drop.exp;
		int element = (int)drop.element;
		// An element outside the array is ignored, so it adds nothing.
		if( element >= 0 && element < tmp.element.Length ){
			tmp.element[element] += drop.elementNum;
		}
		// A drop of none, or a kind past the array, adds nothing. An item is added only with a
		// valid kind and an itemId above 0.
		if( drop.drop != Define.eDrop.none && (int)drop.drop < tmp.drop.Length ){
			tmp.drop[(int)drop.drop] += 1;
			if( drop.itemId > 0 ){
				QuestResData.DropItem item = new QuestResData.DropItem();
				item.id = drop.itemId;
				item.type = drop.itemType;
				item.num = drop.itemNum;
				item.name = drop.itemName;
				tmp.dropItem.Add( item );
			}
		}
	}

	// 形態変化後の復活演出
	public void SetRevivalInState( int type )
	{
		mIsRevivalIn = true;
		mIsLive = true;
		mIsLiveFast = true;
		mIsEnd = false;
		mIsAnimDefault = true;
		gameObject.GetComponent<BattleCharaCommon>().SetEnable( true );
		// type 0 plays In; any other value plays Revival. HP is not changed here.
		ChangeAnim( type == 0 ? eEnemyAnim.In : eEnemyAnim.Revival, true, true );
	}

	// ターン経過で解除されるもの
	private void TurnReset()
	{
		// These flags last one turn and are cleared together here.
		mIsAttackAction = false;
		mCounterNum = 0;
		gobjCounterTarget = null;
		mIsReflection = false;
		mIsMiss = false;
	}

	//------------------------------------------------------------------------
	// カウンター判定：攻撃を受けた時の行動パターン
	public void CounterCheck( GameObject attacker, eCounterType type, DamageController.PlayerAttackData attackData )
	{
		if( !IsEnabledOperation() ) return;
		if( mIsTransparency ) return;
		// The attacker is stored before the matching, so a counter attack queued without a target
		// still hits back at it through SetAttack.
		gobjCounterTarget = attacker;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.damage || op.inData.damage == null ) continue;
			if( !IsOperationValid( op ) ) continue;
			if( !IsDamageMatch( op.inData.damage, type, attackData ) ) continue;
			// Every matching entry fires, not just the first, each in list order.
			if( PlayOperation( i, attacker ) ) isActive = true;
		}
		if( isActive ){
			// Counted once per hit that fired anything, and the battle controller starts to run
			// the queued actions.
			mCounterNum++;
			BattleCommon.StartBattleController();
		}
		// EnemyController is told even when nothing fired.
		gobjEnemyController.GetComponent<EnemyController>().UpdateOperationElsMonster( mId );
	}

	/// <summary>
	/// Decides whether a damage trigger matches the kind of hit taken; arg1 narrows some types.
	/// </summary>
	private bool IsDamageMatch( GameResData.OpInDamage inData, eCounterType type, DamageController.PlayerAttackData attackData )
	{
		switch( inData.damageType ){
		case GameResData.OpInDamage.Type.normal:
			// With arg1 above 0, a normal trigger also requires that no skill came with the
			// attack. attackData null counts as a match.
			return type == eCounterType.NormalAttack && ( inData.arg1 <= 0 || attackData == null || attackData.skillId == Define.eSkill.none );
		case GameResData.OpInDamage.Type.ability:
			return type == eCounterType.Ability;
		case GameResData.OpInDamage.Type.jobSkill:
			// With arg1 above 0, a job skill trigger requires that skill's id; for example arg1 5
			// matches only skillId 5.
			return type == eCounterType.JobSkill && ( inData.arg1 <= 0 || attackData == null || (int)attackData.skillId == inData.arg1 );
		case GameResData.OpInDamage.Type.premium:
			return type == eCounterType.Premium;
		case GameResData.OpInDamage.Type.weapon:
		case GameResData.OpInDamage.Type.weaponId:
			return type == eCounterType.NormalAttack;
		case GameResData.OpInDamage.Type.special:
			// Special triggers ignore the counter type and match on the ability id alone.
			return attackData != null && attackData.abiId == inData.arg1;
		}
		return false;
	}
}
