/*
 * Sets up and restores the battle state of one player-side character, keyed by the position index
 * mId into the shared GameResData.player table. Initialize must run first: it stores mId, the
 * battle controller and the home position, resets per-battle flags and the player record's bonus
 * fields, and derives several rates from the four equipped ability slots. SkillResumeCheck and
 * SetPremiumResume are used when a saved battle is resumed. They read QuestResData.resumeBattle
 * and the debuff controller's restored data, then switch the matching stat, visual and party-bonus
 * states back on. The equipment helpers scan the four slots and return master-data effect
 * parameters, or 0 when nothing matches.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour {

	/// <summary>
	/// Sizes both gobjSkillTarget and mDamageParam in Initialize, so valid target slots are indexed
	/// 0 to 8.
	/// </summary>
	private const int c_skillTargetMax = 9;
	public GameObject gobjPlayerController;
	public GameObject gobjEnemyController;
	public GameObject gobjCharaPosition;
	public GameObject gobjAttackEffect;
	public GameObject gobjJobSkill;
	public GameObject gobjPremiumSkill;
	public GameObject gobjBreakGauge;
	public GameObject gobjSkillName;
	public GameObject gobjSkillBonus;
	public GameObject gobjAbilityCharge;
	public GameObject gobjOverPower;
	public GameObject gobjDebuffController;
	public GameObject gobjStateHitEffect;
	public GameObject gobjCutIn;
	public GameObject gobjCutInIllust;
	public GameObject gobjCutInBg;
	public GameObject gobjCosmosAura;
	private int mEscapeStat;
	private bool mIsCaPlay;
	private eAbilityState mCaStatus;

	private int mLastMemoriaId = -1;
	public GameObject gobjCriticalEffect;
	private GameObject gobjTargetObject;
	private GameObject gobjCounterObject;
	private GameObject gobjBattleController;
	private GameObject gobjDamage;
	private int mId;
	public bool IsCaPlay(){ return mIsCaPlay; }
	public int GetId(){ return mId; }
	/// <summary>
	/// Readable by other components but only changeable inside this class; Initialize starts it at
	/// false.
	/// </summary>
	public bool mIsBattleField {
		get;
		private set;
	}
	private bool mIsAttack;
	private bool mIsAnimDefault;
	private bool mIsSplitAttack;
	private bool mIsChangeMoveLine;
	private bool mIsSingBattleField;
	private bool mIsDown;
	private bool mIsAttackFirst;
	private bool mIsAttackLast;
	/// <summary>
	/// -1 is the starting value here; it is not reassigned anywhere in this file.
	/// </summary>
	private int mGuardTargetId = -1;
	public bool mIsCounterIn {
		get;
		private set;
	}
	private int mSortieNum;
	private bool mIsSkill;
	private bool mIsSkillAct;
	private bool mIsSkillEnd;
	private bool mIsSkillReq;
	private int mSkillMemento = -1;
	private bool mIsSkillFirstPlay;
	private bool mIsPremiumFirstPlay;
	private bool mIsDeathAttack;
	private bool mIsPlayArithmetic;
	private int mPraiseBeforeId;
	private int mPraiseAfterId;
	private int mJobSkillType;
	private int mJobSkillPlayStat;
	private int mSingId;
	private int mMagicSwordId;
	private bool mIsPlaySlot;
	private bool mIsPlayPremiumSing;
	private int mSingTurn;
	private bool[] mSingState = new bool[15];
	private int mSlotFeverOfs;
	private bool mIsHide;
	private bool mCalcSkip;
	private bool mIsResetPosition;
	private bool mIsEndReqPremiumSkill;
	private int mTagMotionId;
	private int mTagDebuffId;
	private int mTagCnt;
	private float mTransBackCnt;
	private int mPictLightDamage;
	private bool mIsArakureInvoc;

	private bool mIsSetAttrSkill;
	bool mCommandSkip;

	bool mPlayCaInterrupt;
	bool mIsMagicCombo;
	int mIsMagicComboReq;
	bool mPlayMafuken;
	bool mIsMafukenDamage;
	bool mPlayPremiumEnd;
	int mPremiumGaugeBreakNum;
	float mAbilityGaugeRate;
	bool mIsGuardTarget;
	float mGuardPlayCnt;
	bool mIsSingStart;
	bool mIsInitialize;
	bool mIsPlayEndPhase;
	bool mIsSupportLoad;
	int mIsRapidFireRate;
	bool mIsSetBreeze;
	bool mIsSetMineBullets;
	float mSetMineBulletsCnt;
	int mSetMineBulletsId;
	int mMineBulletsNum;
	bool mIsRfAbility;
	bool mIsNextDamageAbility;
	bool mIsPremiumPlayDead;
	bool mIsReflection;
	bool mIsTurnEndJs;
	bool mIsMultiResult;
	Define.eDamageType mBaseDamageType;
	/// <summary>
	/// One entry per skill target slot; allocated and zeroed in Initialize, so it is unset until
	/// Initialize runs.
	/// </summary>
	DamageParam[] mDamageParam;
	private int mAbilityDrainNum= 0;
	string mStrBasicEffect;
	int mNowAttackType;
	bool mIsSetSleepDebuffTurn;
	/// <summary>
	/// Channels are 99/255 ≈ 0.388 red, 191/255 ≈ 0.749 green and 1.0 blue, with Unity's default
	/// alpha of 1.
	/// </summary>
	Color defaultAbiColor = new Color(99f/255f, 191f/255f, 1f);

	Vector3 mBasePosition;
	MoveData mMoveData;
	private float mSkillSetCnt;
	private bool mIsSkillSkip;
	private float mSkillEndWait;
	private int mSkillMementoCnt;

	private bool mIsMagicReflection;
	private bool mIsPremAbility;
	private bool mIsAbilityIn;
	// ☆効果範囲対応
	// 発動する回数。ターゲット総数までは攻撃側の何かの値に依存する。
	private int mAttackCnt = 0;
	// 効果を発動しているターゲット数。対象者ひとりごとにｲﾝｸﾘﾒﾝﾄする。
	private int mTargetCnt = 0;
	private int mJumpNum = 0;
	private bool mIsDamageSkip;
	private bool mIsPoison;
	private bool mIsPlayTurnPremium;
	private bool mIsNotBack;
	private int mPremDeathRate;
	private int mPremMsgCnt;
	private bool mIsCritical;
	private bool mIsPlayPremiumSkill;
	private int mPremiumSkillState;
	private int mPremDamageCnt;
	private int mPremTurnStartId;
	private int mPremSelectId;
	/// <summary>
	/// Allocated with c_skillTargetMax slots in Initialize and left null there.
	/// </summary>
	private GameObject[] gobjSkillTarget;
	private bool mIsMultiTarget;
	private GameResData.CharaAbilityData exAbiData;
	Material matTransMaterial;
	Material matWeaponEffect;
	/// <summary>
	/// Static, so a single material reference is shared by every PlayerChara instance rather than
	/// held per character.
	/// </summary>
	static Material mAttackMat;
	GameObject[] gobjEnemyObjects;
	PlayerCharaController.eEndPhaseStat mEndPhaseState;
	int mInitializeStep;
	bool mIsLoadingPremium;
	bool mIsFinishLoadPrmeium;
	bool mIsChocoboChangeWeapon;

// セットされて継続しているステータスエフェクト
#region ステータスエフェクトデータ

	GameResData.CommandAbilityData[] enochianAbilityTmp;

#endregion
	public bool IsPlayPremiumSkill(){ return mIsPlayPremiumSkill; }
	public bool IsCounterIn(){ return mIsCounterIn; }

	public EAnim mAnimStat { get; private set; }
	/// <summary>
	/// Relies on the declaration order of EAnim: any state declared at or before Stand counts as
	/// standing.
	/// </summary>
	public bool IsStand()
	{
		if( mAnimStat <= EAnim.Stand ) return true;
		return false;
	}
	public bool IsDown() { return mIsDown; }
	public bool IsHide() { return mIsHide; }
	/// <summary>
	/// True when the character is knocked down or when IsCanNotAction reports that it cannot act,
	/// so either condition is enough.
	/// </summary>
	public bool IsDownOrDownState() { return mIsDown || IsCanNotAction(); }

	// 初期化処理
	public void Initialize(int positionId, int unitType, GameObject battleController)
	{
		// Stored first because later steps and other methods use mId to index GameResData.player.
		gobjBattleController = battleController;
		mId = positionId;
		mAnimStat = EAnim.Stay;
		// Must precede the GetStatus call near the end of Initialize, which reads the status this
		// call sets up.
		gameObject.GetComponent<BattleCharaCommon>().Initialize(GameResData.player[mId], mId, gobjCharaPosition);
		gameObject.GetComponent<BattleCharaCommon>().SetCharacterType( true );
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Initialize(mId);
		// デバフ操作済みフラグ(プレイヤーだけ)
		GameResData.player[ mId ].isDebuffGrant = false;

		mIsChangeMoveLine = false;
		gobjDamage = null;
		// The current local position becomes the home position, so Initialize should be called
		// while the character stands at its start spot.
		mBasePosition = gameObject.transform.localPosition;
		mIsBattleField = false;
		mIsCounterIn = false;
		mIsSkill = false;
		mIsSkillEnd = false;
		// mSingId, mSortieNum, mPremTurnStartId and mPremSelectId all use -1 as their starting
		// value; mPremSelectId can later be overwritten from saved data in SkillResumeCheck.
		mSingId = -1;
		mSingTurn = 0;
		mIsPlayArithmetic = false;
		mCalcSkip = false;
		mIsPlaySlot = false;
		mIsPlayPremiumSing = false;
		// This is the only flag in this reset block that starts as true.
		mPlayCaInterrupt = true;
		mIsSkillFirstPlay = false;
		mIsPremiumFirstPlay = false;
		mIsDeathAttack = false;
		mPlayMafuken = false;
		mIsMafukenDamage = false;
		exAbiData = null;
		mSortieNum = -1;
		mPremTurnStartId = -1;
		mPremSelectId = -1;
		// Entries are nulled explicitly, although a new GameObject array already holds nulls.
		gobjSkillTarget = new GameObject[c_skillTargetMax];
		for (int i = 0; i < c_skillTargetMax; ++i) {
			gobjSkillTarget[ i ] = null;
		}

		// Finds the index of the first positive entry among the eight attr values of ability slot
		// 1 and keeps -1 when slot 1 is unset, is not an attack-type ability, or has no positive
		// value. For example, attr {0, 0, 3, …} gives mMagicSwordId = 2. The attackType test does
		// not depend on i, so it either stops the loop at once or never fires.
		mMagicSwordId = -1;
		int id = 1;
		if( GameResData.player[ mId ].abilityData[ id ].isSet )
		{
			for( int i = 0; i < 8; i++ )
			{
				if( GameResData.player[ mId ].abilityData[ id ].data.attackType != Define.eAbilityAttackType.attack ) break;

				int attr = GameResData.player[ mId ].abilityData[ id ].data.attr[ i ];
				if( attr > 0 )
				{
					mMagicSwordId = i;
					break;
				}
			}
		}
		// Only these six bonus fields are cleared; skillBonus.skillQuest is left as it is, and
		// SkillResumeCheck later reads it.
		GameResData.player[ mId ].skillBonus.strUp		 = 0;
		GameResData.player[ mId ].skillBonus.skillTurn	 = 0;
		GameResData.player[ mId ].skillBonus.skillPlayCnt	 = 0;
		GameResData.player[ mId ].skillBonus.guardRate	 = 0;
		GameResData.player[ mId ].skillBonus.strRate= 0;
		GameResData.player[ mId ].skillBonus.damageRate = 0;

		// プレミアムのダメージ減算倍率をリセット
		GameResData.player[ mId ].premDamageRate = 1.0f;

		// アビリティのダメージ減算倍率をリセット
		GameResData.player[ mId ].abilityDamageRate = 1.0f;

		// 魔法防御バフの成功率をリセット
		GameResData.player[ mId ].mdefBuffRate = 0.0f;

		// トランスフォーム状態をリセット
		GameResData.player[ mId ].isTransForm = false;

		// Both indicator objects start hidden for each character.
		gobjOverPower.SetActive(false);
		gobjAbilityCharge.SetActive(false);
		// Each of the nine entries starts with zero damage, no critical hit and the normal result
		// type.
		mDamageParam = new DamageParam[ c_skillTargetMax ];
		for( int i = 0; i < c_skillTargetMax; i ++ )
		{
			mDamageParam[ i ].damage = 0;
			mDamageParam[ i ].isCritical = false;
			mDamageParam[i].type = DamageController.eDamageResultType.normal;
		}
		// Two passes give the R6 dice priority: if the plain dice sits in slot 0 and the R6 dice
		// in slot 2, the first pass still picks the R6 rate. The second pass runs only when the
		// rate is still 0, which covers no R6 dice as well as an R6 dice whose EffectRate is 0.
		// With neither dice equipped, cheatingRate stays 0.
		GameResData.player[ mId ].cheatingRate = 0;
		for (int i = 0; i < 4; i++) {
			if (GameResData.player[mId].abilityData[i].isEquip == false) {
				continue;
			}

			if (GameResData.player[mId].abilityData[i].masterId == Define.IID_IKASAMADICE_R6) {
				//レア六だったら即指定
				int rate = MasterData.UnitAbilityData[Define.IID_IKASAMADICE_R6].EffectRate;
				GameResData.player[mId].cheatingRate = rate;
				break; //★見つけたので終了
			}
		}
		if (GameResData.player[mId].cheatingRate == 0) {
			for (int i = 0; i < 4; i++) {
				if (GameResData.player[mId].abilityData[i].isEquip == false) {
					continue;
				}

				if (GameResData.player[mId].abilityData[i].masterId == Define.IID_IKASAMADICE) {
					//レア六ではないとき
					int rate = MasterData.UnitAbilityData[Define.IID_IKASAMADICE].EffectRate;
					GameResData.player[mId].cheatingRate = rate;
					break; //★見つけたので終了
				}
			}
		}
			
		// スナイパーの眼があれば、会心発動率増加
		float param = IsEquipExItem(Define.IID_SNIPEREYE);
		// The zero is overwritten at once; the result is EffectParam0 divided by 100, so 15
		// becomes 0.15, and a missing item gives 0.
		GameResData.player[ mId ].criticalBonus = 0.0f;
		GameResData.player[mId].criticalBonus = param / 100.0f;

		// 弱体強化のアビリティがあれば、弱体成功率増加
		param = IsEquipExItem(Define.IID_DEBUFFUP);
		// Same scaling as criticalBonus: an EffectParam0 of 20 gives a rate of 0.2, and 0 when the
		// ability is not equipped.
		GameResData.player[mId].tagDebuffUpRate = param / 100.0f;
		// ダメージタイプ
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// Keeps the damage type the status had at initialization.
		mBaseDamageType = status.damageType;

		// Both callbacks are bound only when a SpriteStudio root exists under the position object.
		// The += adds one more UserDataFunc handler on each call, whereas = replaces any earlier
		// end callback.
		if (gobjCharaPosition != null && gobjCharaPosition.GetComponentInChildren<Script_SpriteStudio_Root>() != null)
		{
			gobjCharaPosition.GetComponentInChildren<Script_SpriteStudio_Root>().FunctionUserData += UserDataFunc;
			gobjCharaPosition.GetComponentInChildren<Script_SpriteStudio_Root>().FunctionPlayEnd = AnimEndCall;
		}
	}

	/// <summary>
	/// Returns EffectParam0 from the master entry of the given ability id if any of the four slots
	/// equips that id. It returns 0 when nothing matches, and also when the player record is
	/// disabled, because then every slot is skipped.
	/// </summary>
	float IsEquipExItem(int id)
	{
		for( int i = 0; i < 4; i ++ )
		{
			if( GameResData.player[ mId ].enable == false ) continue;
			if( GameResData.player[mId].abilityData[i].isEquip == false )
			{
				continue;
			}

			if (GameResData.player[mId].abilityData[i].masterId == id) {
				return MasterData.UnitAbilityData[id].EffectParam0;;
			}
		}
		return 0.0f;
	}
	/// <summary>
	/// Looks only for the break ring. id 0 selects EffectParam0, id 1 selects EffectParam1, and any
	/// other value selects EffectParam2; the result is 0 when the ring is absent or the player is
	/// disabled.
	/// </summary>
	float IsEquipBreakRing(int id)
	{
		for( int i = 0; i < 4; i ++ )
		{
			if( GameResData.player[ mId ].enable == false ) continue;
			if( GameResData.player[mId].abilityData[i].isEquip == false )
			{
				continue;
			}

			if (GameResData.player[mId].abilityData[i].masterId == Define.IID_BREAKRING) {
				if (id == 0) {
					return MasterData.UnitAbilityData[Define.IID_BREAKRING].EffectParam0;;
				} else if (id == 1) {
					return MasterData.UnitAbilityData[Define.IID_BREAKRING].EffectParam1;
				} else {
					return MasterData.UnitAbilityData[Define.IID_BREAKRING].EffectParam2;
				}
			}
		}
		return 0.0f;
	}

	//ブレイクアップアクセサリ関連
	void CheckBreakUpAccessory(GameResData.CharaAbilityData abiData)
	{
		// Only black-sorcery abilities can trigger the gauge bonus.
		if (abiData.data.sorceryType != Define.eSorceryType.black) {
			return;
		}
		//装備しているかどうか
		bool IsEquipAccessory = false;
		for (int i = 0; i < 4; i++) {
			if (GameResData.player[mId].enable == false) continue;
			if (GameResData.player[mId].abilityData[i].isEquip == false) {
				continue;
			}
			if (GameResData.player[mId].abilityData[i].masterId == Define.IID_Talisman) {
				IsEquipAccessory = true;
				break;
			}
		}

		if (IsEquipAccessory == false) {
			return;
		}

		// Abilities whose master id has no UnitAbilityData entry are skipped before the Talisman
		// value is read.
		int MasterId = abiData.data.masterId;	//ついでにマスターID
		if (MasterData.UnitAbilityData.ContainsKey(MasterId) == false) {
			return;
		}
		//ブレイクゲージアップ（定数分）
		BreakGauge.SetGaugeNumberEx(MasterData.UnitAbilityData[MasterId].Talisman);
	}

	/// <summary>
	/// 回復アップアクセサリのチェック
	/// </summary>
	public void CheckHealUpAccessory()
	{
		// The float parameter is truncated to int, so any value below 1 counts as not equipped and
		// ends the method. For example, 130 applies a state effect with value 130 and a heal rate
		// of 1.3.
		int param = (int)IsEquipExItem(Define.IID_ANGEL_NECKLACE);
		if (param <= 0) {
			return; //回復アビリティが付いていない場合は処理しない
		}
		//①回復置くアップ効果
		SetDebuffState( Define.eStateEffectId.angelNecklace, -1, param, 0, 0);

		//詠唱者に対する設定 パラムが設定されたらそれをデバフで設定 私帯打なかった場合はデバフを解除してパラム1の設定にする。
		SetAngelNecklaceParam( param );
	}

	/// <summary>
	/// A param of 0 restores the neutral heal multiplier of 1.0 and resets the necklace state
	/// effect. Any other value becomes param/100, for example 125 → 1.25. The modified status is
	/// then passed back through UpdateStatus.
	/// </summary>
	private void SetAngelNecklaceParam( int param )
	{
		// ステータスエフェクトを取得
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();

		if (param == 0) {
			status.healDamageUpRate = 1.0f;
			gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest( (int)Define.eStateEffectId.angelNecklace );
		}else{
			status.healDamageUpRate = param/100.0f;
		}

		// ステータスエフェクトを更新
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}

	/// <summary>
	/// （スキル、デバフ）の再開チェック
	/// </summary>
	public void SkillResumeCheck(){
		// Runs each restore check in turn. DataResume must come before the IsSetBuff checks,
		// because those checks read the data it restores.
		int jobId = GameResData.player[ mId ].jobId;
		//霧散霧消
		if (jobId == 112 && QuestResData.resumeBattle.premCount[mId]> 0) {
			// Job 112 restores the wave state with premium param1 only when its saved premium
			// count is positive, and then refreshes the character's attribute through the player
			// controller.
			SetDebuffState(Define.eStateEffectId.spilitWave, GameResData.player[mId].premiumData.param1, 0, 0, 0);
			gobjPlayerController.GetComponent<PlayerCharaController>().UpdateAttrChara(mId, false);
		}

		Define.eSkill skillId = GameResData.player[ mId ].skillData.id;
		//オーバーパワー
		if (GameResData.player[mId].skillBonus.skillQuest > 0)
		{
			if (skillId == Define.eSkill.s001_OverPower || skillId == Define.eSkill.s036_WarCry)
			{
				GameResData.player[ mId ].skillBonus.strUp = UpdateOverPowerStr();//再計算
				// 上限（攻撃中の加算と同じ）
				int up = (int)(GameResData.player[ mId ].atk * (GameResData.player[ mId ].skillData.param1 / 100f - 1));
				if (GameResData.player[ mId ].skillBonus.strUp > up) GameResData.player[ mId ].skillBonus.strUp = up;
				// The visual effect is switched back on only inside the chocobo dungeon; the stat
				// restore above applies everywhere.
				if (GameResData.questData.isChocoboDungeon)
				{
					EnableOverPowerEffect(true);
				}
			}
		}
		//アルターエゴ
		if (GameResData.player[mId].skillBonus.skillTurn > 0 && skillId == Define.eSkill.s012_AlterEgo)
		{
			// Marking the skill active and hiding the character restores the clone state without
			// replaying the skill.
			mIsSkillAct = true;
			gameObject.GetComponent<BattleCharaCommon>().IsHide = true;
			
			if (GameResData.questData.isChocoboDungeon)
			{
				EnableAlterEgo(true);
			}
		}
		//シャドウアルターエゴ
		if (skillId == Define.eSkill.s039_ShadowAlterEgo && GameResData.player[mId].skillBonus.skillQuest > 0)
		{
			mIsSkillAct = true;
			gameObject.GetComponent<BattleCharaCommon>().IsHide = true;

			if (GameResData.questData.isChocoboDungeon)
			{
				EnableShadowAlterEgo(true);
			}
		}

		//ソウルピュール ←ターンを選択して修正
		if (GameResData.player[mId].skillBonus.skillTurn > 0){
			mIsSkillAct = true;
			mSingTurn = GameResData.player[mId].skillBonus.skillTurn;
			AddSingState( false, -1);
			
			//チョコボダンジョン中な時だけ・・・
			if (GameResData.questData.isChocoboDungeon){
				EnableSingEffect(true);
			}
		}

		//状態異常継続
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().DataResume(QuestResData.resumeBattle.playerDebuffData[mId]); //データの復帰
		
		//シールド・オブ・ライト
		bool shildOfLight = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shieldOfLight);
		if (shildOfLight) {
			SetShieldOfLightState(true);
		}
		
		//励まし
		bool encourage = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.encourage);
		if (encourage) {
			// Uses 120 as the encourage value when no premium data is found, and otherwise the
			// first Param0 value.
			m_unit_premium_skill premData = GetEnCourageData();
			if (premData == null) {
				SetEnCourageState(true, 120);
			}else{
				SetEnCourageState(true, premData.Param0[0]);
			}
		}

		//闇属性バフの取得
		bool elementDark = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.elementDark);
		if (elementDark) {
			SetAddElement(7);
		}

		//エノキアン
		bool enochian = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.enochian);
		if (enochian) {
			SetEnochianState(true, true);
		}

		//ブラッディカード
		bool bloodyCard = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.bloodyCard);
		if (bloodyCard) {
			SetLuckUpState(true);
		}
	
		//プリテンドストロング
		bool preStrong = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.pretendStrong);
		if (preStrong) {
			SetPretendStrongState(true);
		}

		//ドルフィンブロー（ドルフィンバフ）
		bool dolphin = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.dolphine);
		if (dolphin) {
			SetDolphinBuff(true);
		}

		//マッシブアンカー（飛行バフ）
		bool massiveAnchor = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.massiveAnchor);
		if (massiveAnchor) {
			SetPremFlyBuff(true);
		}
		
		//リベンジモード
		bool revengeMode = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.revengeMode);
		if (revengeMode) {
			SetRevengeModeState(true);
		}

		//マフケン
		bool mafuken = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.mafuken);
		if (mafuken) {
			SetMafukenEnable(true);
		}
		
		//仮面矯正
		bool trans = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.transform);
		if (trans) {
			// The transform material is applied before the transform state flag is set.
			gobjCharaPosition.GetComponent<CharaMgr>().SetMaterial( matTransMaterial );
			SetTransFormState(true);
		}

		bool arousal = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.arousal);
		if (arousal) {
			SetArousalState(true);

			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 101, "Abi_Prem_2501_During_Control", new Vector3(), new Vector3(), false, false, false);
		}

		//アーシクェイク
		bool earthquake = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.earthquake);
		if (earthquake) {
			SetEarthquakeState(true);
		}

		//ヴァイオレントチェンジ
		bool ViolentChange = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.violent);
		if (ViolentChange)
		{
			mPremSelectId = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.violent).option;// //0ならフルトランス、1なら属性変更フルトランス (旧)ヴァイオレントチェンジ
			gobjPremiumSkill.GetComponent<JobSkillController>().Set(101, "Abi_Prem_0681_During_Control", new Vector3(0, 0, 0), new Vector3(), false, false, false);
		}

		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.psSummon)) {
			
			// Loads premium parameter set 1 into the player record and then asks the player
			// controller to switch the premium skill.
			GameResData.player[mId].premiumData.Set( GetPremiumParam(1));//絶望の影からだったら1が固定
			gobjPlayerController.GetComponent<PlayerCharaController>().ChangePremiumSkill(mId);
		}
		//秘奥義発動中か、またはその時使用した秘奥義
		bool superNova = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.superNova);
		bool bigBurn = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.bigBurn);
		bool shadowFlare = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shadowFlare);
		bool meteorite10 = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.meteorite10);
		bool thunderOfReferee = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.thunderOfReferee);
		bool missing = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.missing);
		bool jechtShoot = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.jechtShoot);
		bool waveChannon = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.waveChannon);
		bool megaFlare = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.megaFlare);
		bool completeAltema = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.completeAltema);
		bool gigaflareSword = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.gigaflareSword);
		bool newtonsRings = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.newtonsRings);
		bool apocalypseChaos = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.apocalypseChaos);
		bool impration = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.impration);
		bool grandCross = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.grandCross);
		bool eyebrowsDragon = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.eyebrowsDragon);
		// If any one of the sixteen buffs is active, SetChaosAbilityState(false) runs. Only jobs
		// 312, 311, 323 and 360 also restore mPremMsgCnt from the option of their own buff entry.
		// Job 360 additionally writes that count back into resumeBattle.premCount, so the saved
		// count and the field match.
		if (superNova || bigBurn || shadowFlare || meteorite10 || thunderOfReferee || missing || jechtShoot || waveChannon || megaFlare || completeAltema || gigaflareSword || newtonsRings || apocalypseChaos || impration || grandCross || eyebrowsDragon) {
			if (jobId == 312) {
				PlayerCharaDebuffController.DebuffData data = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.completeAltema);
				mPremMsgCnt = data.option;
			} else if (jobId == 311) {
				PlayerCharaDebuffController.DebuffData data = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.newtonsRings);
				mPremMsgCnt = data.option;
			} else if (jobId == 323) {
				PlayerCharaDebuffController.DebuffData data = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.apocalypseChaos);
				mPremMsgCnt = data.option;
			} else if (jobId == 360) {
				PlayerCharaDebuffController.DebuffData data = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.impration);
				mPremMsgCnt = data.option;
				QuestResData.resumeBattle.premCount[ mId ] = mPremMsgCnt;
			}
			SetChaosAbilityState(false);
		}

		//キャラを隠す状態異常
		for (int i = 0; i < 9; i++) {
			if (QuestResData.resumeBattle.playerDebuffData[ mId ][ i ].isActive == false) {
				continue;
			}
			if (QuestResData.resumeBattle.playerDebuffData[ mId ][ i ].id == Define.eStateEffectId.darkness) {
				QuestResData.maskLine[ mId ] = true;
			}
		}

		// デバフ操作済みフラグ再設定(プレイヤーだけ)
		GameResData.player[ mId ].isDebuffGrant = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.debuff );

		// Sleep, slow and freeze each call UpdateAvoid(true) separately, so with two of them
		// active it is called twice.
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.sleep )) {
			UpdateAvoid( true );
		}
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.slow )) {
			UpdateAvoid( true );
		}
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze)) {
			UpdateAvoid( true );
		}
		// 受けるダメージ上昇
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.receiveDamageUp )) {
			PlayerCharaDebuffController.DebuffData data = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.receiveDamageUp );
			// The saved param0 of the damage-increase entry is passed on as its strength.
			SetReceiveDamageState( true, data.param0 );
		}

		// ブリーズクローク
		bool breezeCloak = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.breezeCloak);
		if (breezeCloak) {
			// The value comes from the currently equipped cloak, so it is 0 if the cloak is no
			// longer equipped.
			int param = (int)IsEquipExItem(Define.IID_BREEZECLOAK);
			SetBreezeCloakParam(param);
		}
		
		//エンジェルネックレス
		bool angelNecklace = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.angelNecklace);
		if (angelNecklace)
		{
			// If the necklace is no longer equipped, param is 0 and SetAngelNecklaceParam resets
			// the heal rate to 1.0 and clears the state effect.
			int param = (int)IsEquipExItem(Define.IID_ANGEL_NECKLACE);
			SetAngelNecklaceParam(param);
		}
	}
	//▼プレミアム状態の復帰
	public void SetPremiumResume(GameResData.StateEffect stateData){
		// Branches on the job id. Branches that return end the restore; branches that do not
		// return fall through to the general SetPremiumAbilityState call at the end. Jobs 207,
		// 313, 357, 103 and 337 act only when this character is the saved caster
		// (stateData.charaId).
		int jobId = GameResData.player[ mId ].jobId;
		if (jobId == 207 && mId == stateData.charaId)//★歌い手が誰だったのかも調べなければいけない
		{
			AddSingState( false, jobId );	//歌っている場合
			SetPremiumSingIcon(stateData.turn,stateData.isExtension);
			EnableSingEffect( false );
			return;
		}
		if (jobId == 313 && mId == stateData.charaId){
			SetPremiumStateEx(Define.eAbilityEffectType.aria, stateData.isExtension, -1);
			return;
		}
		//▽秘奥義オベリスク
		if (jobId == 357 && mId == stateData.charaId){
			SetPremiumStateEx(Define.eAbilityEffectType.redBeard, stateData.isExtension,stateData.turn);
			mIsPlayTurnPremium = true;
			return;
		}
		if (jobId == 103 && mId == stateData.charaId){
			SetPremiumStateEx(Define.eAbilityEffectType.ultraBaall, stateData.isExtension,stateData.turn);
			return;
		}
		if (jobId == 337 && mId == stateData.charaId){
			SetPremiumStateEx(Define.eAbilityEffectType.guidingLight, stateData.isExtension,stateData.turn);
			return;
		}
		//▽ストンスキンＩＩ
		if (jobId == 177){
			// Jobs 177 and 50 copy their saved party bonus and then also reach the general restore
			// at the end.
			QuestResData.partyBonus.stoneskin = QuestResData.resumeBattle.stoneskin;
		}
		//▽マスターサモン
		if (jobId == 50){
			QuestResData.partyBonus.masterSummon = QuestResData.resumeBattle.masterSummon;
			mIsPlayTurnPremium = true;
		}
		// Jobs 108 and 235 use their special restore only when the saved premium count is
		// positive; otherwise they fall through to the general call.
		if (jobId == 108 && QuestResData.resumeBattle.premCount		[ mId ] > 0) {
			SetPremiumAbilityState(Define.eAbilityEffectType.healSong, 0, -1, 0, stateData.isExtension, -1, -1);
			QuestResData.partyBonus.isProtect = true; //ギルティソードは占星術と回復魔法軽減が乗らない
			return;
		}
		if (jobId == 235 && QuestResData.resumeBattle.premCount		[ mId ] > 0) {
			SetPremiumAbilityState(Define.eAbilityEffectType.blackRequiem, 0, -1, 0, stateData.isExtension, -1, -1); //ブラックレクイエムも回復乗らないZOY
			return;
		}
		if (jobId == 221){
			// Adds the saved count to the current party value instead of replacing it, so the
			// result depends on what forceOfMore already holds.
			QuestResData.partyBonus.forceOfMore += QuestResData.resumeBattle.premCount [ mId ];
			SetForceOfMoreParam( false );
			return;
		}
		if (jobId == 109){
			gobjPremiumSkill.GetComponent<JobSkillController>().Set( 101, "Abi_Prem_1091_During_Control", new Vector3( 0, 0, 0), new Vector3(), false, false, false );//スリプル発動エフェクトを戻す
		}
		if (jobId == 253){	//ホットスポット
			gobjBattleController.GetComponent<BattleMain>().Set5x5Question(); // クリスタルコアマス配置
		}
		if (jobId == 239){	//クリスタルコア
			BattleBgController.StartCrystalCore();
		}
		if (jobId == 44){	//アンジェロサーチ
			SetAngeloSearch(stateData.turn);
			return;
		}
		if (jobId == 86){	//シンクロドライブ
			SetSynchroDriveBuff(stateData.turn);
			return;
		}
		if (jobId == 254){
			SetPremiumPartyBonus(true,stateData.option);
		}
		if (jobId == 114){
			QuestResData.partyBonus.addElement = 0;
		}
		if (jobId == 289){
			QuestResData.partyBonus.addElement = 7;
		}
		if (jobId == 327){
			QuestResData.partyBonus.addElement = 5;
		}
		if (jobId == 269){
			// Only charaId 1 and 2 restore a state; for any other id the branch returns without
			// restoring. The fairy premium data is used only in the charaId 1 branch.
			m_unit_premium_skill	fairyPremiumData = GetFairyPremiumSkill(stateData.charaId);
			if(stateData.charaId == 2)
			{
				SetPremiumAbilityState(Define.eAbilityEffectType.premHasteFairy, 0, stateData.turn, 2, false, 2, -1);
			}

			if(stateData.charaId == 1)
			{
				SetPremiumAbilityState(Define.eAbilityEffectType.elementAllUp, fairyPremiumData.Param0[0], stateData.turn, 1, false, 1, -1);
			}
			return;
		}
		if (jobId == 291){
			SetPremiumAbilityState2( 
				stateData.effectType, 
				stateData.effectValue, 
				stateData.effectValue2, 
				stateData.turn, 
				stateData.count, 
				stateData.isExtension, 
				stateData.charaId, 
				stateData.option
				);

			// When the architecture defence count has reached 3, max HP is raised by effectValue2
			// plus the current forceOfMore state value, for example 200 + 50 = 250.
			if(stateData.effectType == Define.eAbilityEffectType.architectureDefence && stateData.count >= 3){
				float param = AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.forceOfMore, 0);
				HpController.UpdateHpMax(stateData.effectValue2 + param, false);
			}
			return;
		}
		// Job 354 copies its aerial pulse bonus and then also takes the cosmos restore below,
		// which returns.
		if (jobId == 354){
			QuestResData.partyBonus.aerialPulse = QuestResData.resumeBattle.aerialPulse;
		}
		if (jobId == 341 || jobId == 342 || jobId == 343 || jobId == 345 || jobId == 354){
			mPremMsgCnt = stateData.option;
			SetCosmosAbilityState(true);
			return;
		}
		// Reached by every job without a returning branch and restores the saved effect with its
		// stored values.
		SetPremiumAbilityState(
			stateData.effectType, 
			stateData.effectValue, 
			stateData.turn, 
			stateData.count, 
			stateData.isExtension, 
			stateData.charaId, 
			stateData.option
		);
	}
	#region Initialize Exa Request

	public void InitExaSupport () {
		// A negative job id means no support data is requested, so mIsSupportLoad stays as it was.
		if (GameResData.player[mId].jobId < 0) {
			return;
		}
		mIsSupportLoad = true;
	}

	#endregion
}
