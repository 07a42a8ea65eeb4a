/*
 * Drives one enemy in battle: per-frame animation, gauges, movement, death, revival and
 * form-change events. State lives in private flags and in the shared GameResData.enemy and
 * QuestResData.resumeBattle tables, both indexed by mId. Initialize sets up the gauges, the tap
 * collider, the operation data and the turn-gauge position, then starts the material load. Update
 * does nothing until mIsInit is set and the material has arrived. After that it defers to EnemySub
 * while that is active, then finishes the animations, ability effects and death that earlier calls
 * started. SetEvent runs operation events (morph, escape, destruct and others) and reports their
 * end through BattleCharaCommon.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
//エネミー処理
//=============================================================================
public partial class Enemy : MonoBehaviour
{
	public GameObject			gobjEnemyController;	// エネミーコントローラー
	public GameObject			gobjEnemy;			// モンスター
	public GameObject			gobjHpGauge;		// HPゲージ
	public GameObject			gobjTurnGauge;		// ターンゲージ
	public GameObject			gobjBuffIcon;		// バフアイコン
	public GameObject			gobjProtectEffect;	// かばうエフェクト
	public GameObject			gobjDeathEffect;	// 死亡エフェクト
	public GameObject			gobjStateHitEffect;	// 状態異常ヒットエフェクト
	/// <summary>
	/// Set in Initialize when the enemy has abilityData or turn operations. It decides whether the
	/// turn gauge is shown in SetIn and Update and whether SetOptOfsY positions it.
	/// </summary>
	private bool				mIsTurnGaugeActive;	// ゲージ有効フラグ
	public GameObject			gobjAttackBase;		// 攻撃エフェクト
	public GameObject			gobjBreakGauge;		// ブレイクゲージ
	public GameObject			gobjHate;			// ヘイト
	/// <summary>
	/// Update drops this reference once the object goes inactive, and clears mIsDamageLink at the
	/// same time.
	/// </summary>
	private GameObject			gobjDamage;			// ダメージオブジェクト
	/// <summary>
	/// Update clears this once the linked DamageNum reports IsEnd, or once the damage object is
	/// inactive.
	/// </summary>
	private bool				mIsDamageLink;		// ダメージリンクフラグ
	private bool				mIsPlayAbility;		// アビリティ実行フラグ
	private bool				mIsDamageSkip;		// ダメージスキップフラグ
	/// <summary>
	/// Any true value makes IsLiveFastOrNotEndAction return false.
	/// </summary>
	private bool				mIsDestruct;		// 退場フラグ
	private int					mId;				// ID
	/// <summary>
	/// Set by HpUpdate and when the In animation finishes; InitRevival sets it to 0 while the enemy
	/// waits to revive.
	/// </summary>
	private int					mCheckHp;			// 反映前チェック用HP
	/// <summary>
	/// SetRevival multiplies this by the revival rate; for example 1000 at a rate of 0.5 restores
	/// 500 HP.
	/// </summary>
	private int					mMaxHp;				// 最大HP
	private GameResData.CharaStatus	mStatus;		// ステータス

	/// <summary>
	/// アニメーション状態
	/// </summary>
	public enum eEnemyAnim
	{
		In,
		Summon_In,
		Summon_Out,
		Stand,
		Attack,
		Damage,
		Out,
		End,
		Revival,
		Max
	};
	/// <summary>
	/// イベント種別
	/// </summary>
	public enum eEnemyEvent
	{
		morph,
		escape,
		translate,
		destruct,
		turnBody,
		selfDamage,
		movePosition
	};
	/// <summary>
	/// アニメーション状態を取得
	/// </summary>
	/// <value>アニメーション状態</value>
	public eEnemyAnim mAnimStat { get; private set; }
	/// <summary>
	/// Max means no request is pending. LoadMaterial plays the pending animation once the material
	/// exists, then resets this to Max.
	/// </summary>
	private eEnemyAnim mAnimReq;				// アニメーションリクエスト

	private GameObject			gobjAttackEffect;	// 攻撃エフェクト
	private GameObject			gobjTarget;			// 通常攻撃ターゲット
	private GameObject			gobjCounterTarget;	// カウンターターゲット
	private int					mCounterNum;		// カウンター回数
	/// <summary>
	/// エネミー生存フラグ
	/// </summary>
	/// <value><c>true</c> if is life; otherwise, <c>false</c>.</value>
	public bool					mIsLive{ get; private set;}
	/// <summary>
	/// エネミー生存早期フラグ
	/// </summary>
	/// <value><c>true</c> if is life fast; otherwise, <c>false</c>.</value>
	public bool					mIsLiveFast{ get; private set;}
	/// <summary>
	/// Set by SetIn. While it is true, Update waits for the current animation to end and then
	/// switches to Stand.
	/// </summary>
	private bool				mIsAnimDefault;		// アニメーションデフォルト
	private bool				mIsMorphIn;			// モーフイン
	private bool				mIsEndActionFast;	// アクション終了フラグ
	private bool				mIsEndAction;		// アクション終了フラグ
	private bool				mIsDeadRevival;		// 蘇生フラグ
	private bool				mIsEnd;				// アニメ終了フラグ
	private bool				mIsMiss;			// ミスフラグ
	private int					mOptOfsY;			// オプション位置補正
	private bool				mIsSpAttack;		// 特殊攻撃
	private bool				mIsSpAttackOp;		// オペレーション特殊攻撃
	/// <summary>
	/// Key into MasterData.UnitAbilityData when the enemy has operation data; Update resets it to
	/// -1 once the ability effect ends.
	/// </summary>
	private int					mSpAttackMasterId = -1;
													// 特殊攻撃アビリティID
	private int					mSpAttackOpIndex = -1;
													// 特殊攻撃オペレーションインデックス
	private int					mDrainNum;			// ドレイン
	private int					mOverDamage;		// オーバーダメージ
	private float				mDamageOpt = 1.0f;	// ダメージオプション
	private string				mStrBasicAtkName;	// 通常攻撃名
	private string				mStrSpecialAtkName;	// 特殊攻撃名
	private int					mPoisonCount;		// 毒カウント
	private int					mPoisonDamage;		// 毒ダメージ
	private bool				mIsReflection;		// 跳ね返すフラグ

	// スロット関連
	private GameObject[]		gobjSkillTarget = new GameObject[6];
													// スキルターゲット

	// 属性タイプテーブル
	private EnemyDebuffIcon.eType[]	typeTbl = new EnemyDebuffIcon.eType[]{
		EnemyDebuffIcon.eType.Fire,
		EnemyDebuffIcon.eType.Ice,
		EnemyDebuffIcon.eType.Thunder,
		EnemyDebuffIcon.eType.none,
		EnemyDebuffIcon.eType.Earth,
		EnemyDebuffIcon.eType.Saint,
		EnemyDebuffIcon.eType.none,
		EnemyDebuffIcon.eType.Dark,
		EnemyDebuffIcon.eType.Fly
	};

	// 巨大エネミー
	private GameObject			gobjHugePlate;		// 板


	/// <summary>
	/// Set by SetRevival so that Update runs the In-completion block (gauges, collider,
	/// mIsDeadRevival cleared) even when the Revival animation played.
	/// </summary>
	private bool				mIsRevivalIn;		// 復活イン
	/// <summary>
	/// Counted in 60-per-second frames; Update subtracts deltaTime*60, so a value of 30 fires the
	/// normal attack effect after about half a second.
	/// </summary>
	private float				mAttackEffectWait;	// 攻撃エフェクト遅延時間

	/// <summary>
	/// Set when the enemy kind is -1 or -2.
	/// </summary>
	private bool				mIsTransparency;	// 存在しないキャラ（復活用とか）
	/// <summary>
	/// Set only when the kind is -2; that kind also sets mIsTransparency.
	/// </summary>
	private bool				mIsInvincible;		// 不死キャラ（常に復活待ちとか）
	/// <summary>
	/// True from Initialize until the material arrives; IsInitializeEnd returns the opposite of
	/// this flag.
	/// </summary>
	private bool				mIsLoadMaterial;	// ロードマテリアルチェック
	private Material			matMonster;			// モンスターのマテリアル
	private int					mType;				// モンスタータイプ
	private bool				mIsStopFast;		// ヒットストップ
	private bool				mIsDeathFast;		// 死亡アニメ開始フラグ
	/// <summary>
	/// Checked when the In animation completes, which then applies the scale stored in
	/// resumeBattle.
	/// </summary>
	private bool				mIsScaleUpdate = false;
													// スケール更新フラグ
	private DamageController.OverrideAtkData
								mOverrideAtkData;	// ダメージ計算上書きデータ

	/// <summary>
	/// Each call to Initialize creates a new empty list.
	/// </summary>
	private Dictionary<int, int>mOperationReserveList;
													// オペレーション予約リスト
	private bool				mIsInit;			// 初期化フラグ
	/// <summary>
	/// True only inside SetEvent's morph path, around InitCharacterOne. It makes Initialize skip
	/// the In request and the CharaMgr deactivation, and skip the base scale through isMoph.
	/// </summary>
	private bool				mIsMorph;			// 生成フラグ
	/// <summary>
	/// While true, Initialize leaves the turn gauge untouched.
	/// </summary>
	private bool				mIsTurnGaugeHold;	// ターンゲージ保護フラグ
	/// <summary>
	/// While true, Initialize leaves the buff icon untouched.
	/// </summary>
	private bool				mIsBuffHold;		// バフ保護フラグ

	/// <summary>
	/// moveLen is the step per 60-per-second frame, moveFrame is the total frame count, and moveCnt
	/// is the elapsed frames as a float.
	/// </summary>
	struct EMoveData
	{
		public Vector3 targetPos;
		public Vector3 moveLen;
		public int moveFrame;
		public float moveCnt;
		public bool isActive;
	}
	private EMoveData			mMoveData;
	private bool				mIsTargetLock;		// ターゲット固定

	private int					mTagCnt;
	private int					mTagAtkCnt;
	private bool				mIsMultiTarget;
	private GameObject[]		gobjPlayerObjects;


	/// <summary>
	/// イベント設定
	/// </summary>
	/// <param name="arg">アクション引数</param>
	private void SetEvent(BattleController.ActionArg arg)
	{
		// A dead enemy that is neither transparent nor waiting to revive ignores the event but
		// still reports it as ended.
		if(!mIsLive && !mIsTransparency && !mIsDeadRevival)
		{
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			return;
		}
		// Escape and a successful morph do not call SetEventEnd here; every other path calls it
		// directly.
		switch((eEnemyEvent)arg.eventId)
		{
		case eEnemyEvent.morph:
			{
				GameResData.OpOutMorph morph = mStatus.operationData[arg.operationIndex].outData.morph;
				// Clears this enemy's pending attack and exAttack actions before the form changes.
				BattleCommon.ResetActionList(false, mId, BattleController.ActionType.attack, -1);
				BattleCommon.ResetActionList(false, mId, BattleController.ActionType.exAttack, -1);
				// A reset type of all also clears the controller's attack actions and all player
				// actions and sets skipOpType to 2. A reset type of player clears only the player
				// actions and sets it to 1.
				if(morph.resetType == GameResData.OpOutMorph.ResetType.all)
				{
					gobjEnemyController.GetComponent<EnemyController>().ResetAttackAction(mId);
					BattleCommon.ResetPlayerActionList();
					GameResData.skipOpType = 2;
				}
				else if(morph.resetType == GameResData.OpOutMorph.ResetType.player)
				{
					BattleCommon.ResetPlayerActionList();
					GameResData.skipOpType = 1;
				}
				RunOperation(arg.operationIndex);
				// A null result means no form change took place: every flag and resume value below
				// is left as it was, and the event ends here.
				GameResData.QuestMonsterParam param = gameObject.GetComponent<EnemySub>().SetFormChange(morph.id, morph.animType, (EnemySub.eFCHP)morph.hpType, morph.dir);
				if(param != null)
				{
					mIsMorph = true;
					// A type of 0 means keep: the turn gauge and the buffs survive the
					// reinitialisation.
					mIsTurnGaugeHold = (morph.abilityType == 0);
					mIsBuffHold = (morph.buffType == 0);
					QuestResData.resumeBattle.monsterMorphId[mId] = morph.id;
					GameResData.EnemyOperationWork work = mStatus.operationWork;
					int playAbiNo = -1;
					int turnNow = -1;
					// When no turn ability is running there is no countdown to carry over, so the
					// hold is cancelled.
					if(work.playAbiNo == -1)
					{
						mIsTurnGaugeHold = false;
					}
					if(work.playAbiNo != -1)
					{
						// 現在のターン数を保持
						int index = GetOperationTurnAbilityIndex(work.playAbiNo);
						GameResData.OpInTurn turn = mStatus.operationData[index].inData.turn;
						turnNow = turn.turnNow;
						playAbiNo = work.playAbiNo;
					}
					// With dir 1 the current scale is stored for resume before reinitialisation
					// and marked for use afterwards; any other dir clears the scale flag
					// beforehand.
					if(morph.dir == 1)
					{
						QuestResData.resumeBattle.monsterScale[mId] = gobjEnemy.transform.localScale;
					}
					else
					{
						QuestResData.resumeBattle.monsterUseOpScale[mId] = false;
					}
					gobjEnemyController.GetComponent<EnemyController>().InitCharacterOne(mId, param, true);
					if(morph.dir == 1)
					{
						QuestResData.resumeBattle.monsterUseOpScale[mId] = true;
					}
					// ターンゲージ引継ぎ
					if(mIsTurnGaugeHold && (work.playAbiNo != -1))
					{
						// Clamps to the new form's turn-ability count. For example, an old index
						// of 2 with only 2 turn abilities in the new form becomes 0.
						if(GetOperationTurnAbilityNum() <= playAbiNo)
						{
							playAbiNo = 0;
						}
						mStatus.operationWork.playAbiNo = playAbiNo;
						int newIndex = GetOperationTurnAbilityIndex(work.playAbiNo);
						if(newIndex == -1)
						{
							newIndex = 0;
						}
						GameResData.OpInTurn newTurn = mStatus.operationData[newIndex].inData.turn;
						newTurn.turnNow = turnNow;
						// A carried countdown of 0 restarts the gauge at the ability's full turn
						// count.
						if(turnNow == 0)
						{
							newTurn.turnNow = newTurn.turn;
						}
						gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetTurn(newTurn.turnNow);
					}
					gobjTurnGauge.SetActive(false);
					// バフリセット
					if(!mIsBuffHold)
					{
						BuffResetElement();
						gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Reset();
						BuffStateUpdate();
					}
					SetOptOfsY(param.dispOfsY);
					// Resets the hold flags so that later Initialize calls behave normally.
					mIsMorph = false;
					mIsTurnGaugeHold = false;
					mIsBuffHold = false;
				}
				else
				{
					gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
				}
			}
			break;
		case eEnemyEvent.escape:
			gameObject.GetComponent<EnemySub>().SetEscape(arg.exParam);
			RunOperation(arg.operationIndex);
			break;
		case eEnemyEvent.translate:
			gameObject.transform.localScale.Set(-1.0f, 0.0f, 0.0f);
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			break;
		case eEnemyEvent.destruct:
			RunOperation(arg.operationIndex);
			SetDestruct();
			gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			break;
		case eEnemyEvent.turnBody:
			{
				RunOperation(arg.operationIndex);
				Vector3 scale = gobjEnemy.transform.localScale;
				gobjEnemy.transform.localScale = new Vector3(scale.x * -1.0f, scale.y, scale.z);
				gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			}
			break;
		case eEnemyEvent.selfDamage:
			{
				RunOperation(arg.operationIndex);
				GameResData.OpOutSelfDamage selfDamage = mStatus.operationData[arg.operationIndex].outData.selfDamage;
				SetDamageFast(selfDamage.damage, null, DamageController.eDamageResultType.normal);
				SetDamage(selfDamage.damage, DamageController.eDamageResultType.normal, false, false);
				gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			}
			break;
		case eEnemyEvent.movePosition:
			{
				GameResData.OpOutMovePosition movePosition = mStatus.operationData[arg.operationIndex].outData.movePosition;
				// An unknown posId leaves the position unchanged, but that position is still saved
				// for resume.
				if(MasterData.BattleMonsterPositionData.ContainsKey(movePosition.posId))
				{
					Vector3 position = gameObject.transform.localPosition;
					gameObject.transform.localPosition = new Vector3(
						(float)MasterData.BattleMonsterPositionData[movePosition.posId].PosX,
						(float)MasterData.BattleMonsterPositionData[movePosition.posId].PosY,
						position.z);
				}
				RunOperation(arg.operationIndex);
				// 再開用に位置を保存
				QuestResData.resumeBattle.monsterUseOpPosition[mId] = true;
				QuestResData.resumeBattle.monsterPosition[mId] = gameObject.transform.localPosition;
				gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
			}
			break;
		}
	}
	/// <summary>
	/// 再生終了フラグ
	/// </summary>
	public bool IsEnd()
	{
		// True after the end flag is set, or at once for a transparent enemy that is not
		// invincible, but never while revival is pending. For example, mIsEnd true with
		// mIsDeadRevival true gives false.
		return (mIsEnd || ((mIsTransparency == true) && (mIsInvincible == false))) && !mIsDeadRevival;
	}
	/// <summary>
	/// 生存しているか（トランスペアレンシー状態含む）
	/// </summary>
	/// <returns><c>true</c> if this instance is life or transparency; otherwise, <c>false</c>.</returns>
	public bool IsLiveOrTransparency()
	{
		return mIsLive || mIsTransparency;
	}
	/// <summary>
	/// 生存しているか（トランスペアレンシー、蘇生待ち、不死状態含む）
	/// </summary>
	/// <returns><c>true</c> if this instance is life or transparency; otherwise, <c>false</c>.</returns>
	public bool IsLiveOrTransparencyOrDeadRevival()
	{
		return mIsLive || mIsTransparency || mIsDeadRevival;
	}
	/// <summary>
	/// 演出用生存しているか＆エンドアクションファスト
	/// </summary>
	/// <returns><c>true</c> if this instance is life or transparency; otherwise, <c>false</c>.</returns>
	public bool IsLiveFastOrNotEndAction()
	{
		// 早期、エンドアクションファスト、ダウンしていないキャラのアクションエンドに関わる部分を反映
		// NOTE : ここで修正したら、EnemyController側の関数も調整すること
		return mIsLiveFast && !mIsEndActionFast && !mIsDeathFast && !mIsDestruct;
	}
	/// <summary>
	/// 生存しているか（ダメージエフェクト処理可能かどうかの判定）
	/// </summary>
	/// <returns><c>true</c> if this instance is life or transparency; otherwise, <c>false</c>.</returns>
	public bool IsSetDamageTarget()
	{
		return mIsLive && !mIsEndAction;
	}
	/// <summary>
	/// 演出用生存しているか（トランスペアレンシー、蘇生待ち、不死状態含む）
	/// </summary>
	/// <returns><c>true</c> if this instance is life or transparency; otherwise, <c>false</c>.</returns>
	public bool IsLiveFastAndDeadRevival()
	{
		return mIsLiveFast || mIsDeadRevival || mIsInvincible;
	}
	/// <summary>
	/// 生存しているか？＆蘇生待ち
	/// </summary>
	/// <returns><c>true</c> if is life or dead revival; otherwise, <c>false</c>.</returns>
	public bool IsLiveOrDeadRevival()
	{
		return mIsLive || mIsDeadRevival;
	}
	/// <summary>
	/// 蘇生待ち
	/// </summary>
	/// <returns><c>true</c> if this instance is dead revival; otherwise, <c>false</c>.</returns>
	public bool IsDeadRevival()
	{
		return mIsDeadRevival;
	}
	/// <summary>
	/// 存在しないキャラか
	/// </summary>
	/// <returns><c>true</c> if this instance is transparency; otherwise, <c>false</c>.</returns>
	public bool IsTransparency()
	{
		return mIsTransparency;
	}
	/// <summary>
	/// 生存しているか？演出用
	/// </summary>
	/// <returns><c>true</c> if is life fast; otherwise, <c>false</c>.</returns>
	public bool IsLiveFast()
	{
		return mIsLiveFast;
	}
	/// <summary>
	/// フォームチェンジ終了
	/// </summary>
	public void EndFormChange()
	{
		// Only an enemy waiting to revive tells the controller that its revival has ended.
		if(mIsDeadRevival == true){
			gobjEnemyController.GetComponent<EnemyController>().SetDeadRevivalEnd();
		}
	}
	//------------------------------------
	/// <summary>
	/// キャラを隠す
	/// </summary>
	public void HideChara()
	{
		gobjEnemy.SetActive(false);
	}
	/// <summary>
	/// マテリアルのロード処理
	/// </summary>
	/// <returns><c>true</c> if this instance is load even too; otherwise, <c>false</c>.</returns>
	private bool LoadMaterial()
	{
		// Polls the asynchronous loader each frame until it returns a material. It returns false
		// only while the material is missing and an animation is waiting, which makes Update stop
		// for that frame.
		if(mIsLoadMaterial == true)
		{
			matMonster = AssetLoader.GetMonsterMaterialAsync(mType);
			if(matMonster != null)
			{
				mIsLoadMaterial = false;
				// 描画
				gobjEnemy.SetActive(true);
				// シェーダ設定
				matMonster.shader = Shader.Find("Custom/SpriteStudio5/Mix");
				// The shader is set on the loaded material first, so the copy handed to CharaMgr
				// carries it.
				Material work = Instantiate(matMonster);
				CharaMgr charaMgr = gobjEnemy.GetComponent<CharaMgr>();
				charaMgr.SetMaterial(work);	// コントロールにマテリアルセット
				if(mAnimReq != eEnemyAnim.Max){
					ChangeAnim(mAnimReq, true, true);
					mAnimReq = eEnemyAnim.Max;
				}
				return true;
			}else if(mAnimReq != eEnemyAnim.Max){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// 初期化終了フラグ
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize end; otherwise, <c>false</c>.</returns>
	public bool IsInitializeEnd()
	{
		return !mIsLoadMaterial;
	}
	/// <summary>
	/// マテリアルの取得
	/// </summary>
	/// <returns>The material.</returns>
	public Material GetMaterial()
	{
		return matMonster;
	}
	//------------------------------------
	private void Start()
	{
		// 最初は見えないようにしておく
		gobjEnemy.GetComponent<CharaMgr>().SetActive(false);
	}
	/// <summary>
	/// サイズを取得
	/// </summary>
	/// <returns>The size.</returns>
	public int GetSize()
	{
		return GameResData.enemy[mId].gsize;
	}
	/// <summary>
	/// IDを取得
	/// </summary>
	/// <returns>The identifier.</returns>
	public int GetId()
	{
		return mId;
	}
	//------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// The order of steps matters: initialisation, then material, then EnemySub control; each
		// one stops the frame before any later step runs.
		if(mIsInit == false)
		{
			return;
		}
		// マテリアルのロードチェック
		if(LoadMaterial() == false)
		{
			return;
		}
		if(gameObject.GetComponent<EnemySub>().IsActive())
		{
			// サブ側が動作中であれば、自身の処理を行わない
			return;
		}
		// 防御エフェクトの再生終了チェック
		if(gobjProtectEffect.activeSelf)
		{
			Script_SpriteStudio_Root wORoot = gobjProtectEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
			if(wORoot.StatusIsPlaying == false)
			{
				gobjProtectEffect.SetActive(false);
			}
		}
		// 移動
		if(mMoveData.isActive)
		{
			// Scales per-frame values to a 60-per-second base; at 30 fps deltaFlame is about 2, so
			// the enemy moves two steps.
			float deltaFlame = Time.deltaTime * 60.0f;
			Vector3 position = gameObject.transform.localPosition;
			position.x += mMoveData.moveLen.x * deltaFlame;
			position.y += mMoveData.moveLen.y * deltaFlame;
			mMoveData.moveCnt += deltaFlame;
			// On the last frame the position snaps to the target so that no overshoot or float
			// drift remains.
			if(mMoveData.moveFrame <= mMoveData.moveCnt)
			{
				mMoveData.isActive = false;
				position.x = mMoveData.targetPos.x;
				position.y = mMoveData.targetPos.y;
			}
			gameObject.transform.localPosition = position;
		}
		// 攻撃エフェクトの実行
		if(mAttackEffectWait > 0.0f)
		{
			mAttackEffectWait -= Time.deltaTime * 60.0f;
			if(mAttackEffectWait <= 0.0f)
			{
				SetNormalAttackEffect();
				mAttackEffectWait = 0.0f;
			}
		}
		// ダメージ表示終了チェック
		if(gobjDamage != null)
		{
			if(!gobjDamage.activeSelf)
			{
				gobjDamage = null;
				mIsDamageLink = false;
			}
			else
			{
				if(mIsDamageLink)
				{
					if(gobjDamage.GetComponent<DamageNum>().IsEnd())
					{
						mIsDamageLink = false;
					}
				}
			}
		}
		// 死んでいるが、アニメが完了していないので完了させる
		if((!mIsLive) && (!mIsTransparency))
		{
			if(!mIsEnd)
			{
				if(!gobjEnemy.GetComponent<CharaMgr>().IsPlaying())
				{
					mIsEnd = true;
					// ヘイト
					gobjHate.SetActive(false);
					// ターンゲージ
					if(mIsTurnGaugeActive){
						gobjTurnGauge.SetActive(false);
					}
				}
			}
		}
		else if(mIsAnimDefault)
		{
			// 特殊攻撃処理
			if(mIsSpAttack)
			{
				// 攻撃完了チェック
				if(!gobjAttackBase.GetComponent<AttackEffectController>().IsPlaying())
				{
					mIsSpAttack = false;
					mIsSpAttackOp = false;
					GameResData.CharaAbilityData wAttackData = null;
					// Without operation data the ability comes from the resume index into
					// abilityData; otherwise it is built from master data using mSpAttackMasterId.
					if(mStatus.operationData.Count == 0)
					{
						int wIndex = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
						wAttackData = GameResData.enemy[mId].abilityData[wIndex];
					}
					else
					{
						wAttackData = new GameResData.CharaAbilityData();
						wAttackData.Import(MasterData.UnitAbilityData[mSpAttackMasterId]);
					}
					if(wAttackData.data.effectArea == 1)
					{
						//--------------------------------
						// 全体攻撃の場合はキャラ戻しをしない
						//--------------------------------
					}
					// 消滅攻撃
					if(GameResData.enemy[mId].actParam0 == 1)
					{
						GameResData.enemy[mId].abilityData = null;
						mIsTurnGaugeActive = false;
					}
					if(gobjEnemy.activeSelf == false)
					{
						gobjEnemy.SetActive(true);
					}
				}
			}
			else if( (!gobjEnemy.GetComponent<CharaMgr>().IsPlaying()) || mIsMorphIn )
			{
				// インアニメーションの終了チェック
				if(mAnimStat == eEnemyAnim.Summon_In)
				{
					ChangeAnim(eEnemyAnim.Summon_Out, true, true);
					gobjHpGauge.SetActive(true);
					gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive(true);
					return;	// ここより処理なしにするために戻る
				}
				mIsAnimDefault = false;
				mIsMorphIn = false;
				// デフォルトアニメーション再生
				if(mAnimStat == eEnemyAnim.In || mIsRevivalIn)
				{
					if(mIsTurnGaugeActive){
						gobjTurnGauge.SetActive(true);
					}
					// ヘイト
					if(GameResData.questData.isMulti == true)
					{
						gobjHate.SetActive(true);
					}
					// HP
					if((GameResData.enemy[mId].hp != GameResData.enemy[mId].maxHp) || gobjBuffIcon.GetComponent<EnemyDebuffIcon>().IsSet())
					{
						// buff or HP変動
						gobjHpGauge.SetActive(true);
						mCheckHp = (int)GameResData.enemy[mId].hp;
						gobjHpGauge.GetComponent<CharaHpGauge>().SetHp(mCheckHp);
						gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive(true);
					}
					SetBoxCollider(true);
					mIsDeadRevival = false;
					if(mIsRevivalIn)
					{
						mIsRevivalIn = false;
					}
					// 状態チェック
					BattleCommon.StartBattleController();
					
					// 設定スケール更新確認
					if(mIsScaleUpdate){
						gobjEnemy.transform.localScale = QuestResData.resumeBattle.monsterScale[mId];
						mIsScaleUpdate = false;
					}
					
				}
				// 完了通知
				gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
				// ステータス　デフォルト設定
				mAnimStat = eEnemyAnim.Stand;
				ChangeAnim(eEnemyAnim.Stand, true, true);
			}
		}
		// アビリティ実行終了
		if(mIsPlayAbility)
		{
			// 演出再生終了チェック
			if(!gobjAttackBase.GetComponent<AttackEffectController>().IsPlaying())
			{
				bool wIsDestruct = false;
				if(mStatus.operationData.Count == 0)
				{
					int wIndex = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
					// 消滅型アビリティチェック
					if( (GameResData.enemy[mId].abilityData != null)
					    &&
					    (GameResData.enemy[mId].abilityData[wIndex].data.effectType == Define.eAbilityEffectType.destruct) )
					{
						wIsDestruct = true;
					}
				}
				else
				{
					m_unit_ability wData = MasterData.UnitAbilityData[mSpAttackMasterId];
					if(wData.EffectKind == 14){				// Death
						wIsDestruct = true;
					}
				}
				// 消滅型アビリティ
				if(wIsDestruct)
				{
					SetDestruct();
				}
				mSpAttackMasterId = -1;
				mIsPlayAbility = false;
				// 戦闘終了チェック
				if(HpController.GetNowHp() == 0)
				{
					return;
				}
				// 遅いフラグが立っていれば処理しない
				if(!gobjEnemyController.GetComponent<EnemyController>().IsLiveFastOrNotEndAction()){
					return;
				}
				gobjBreakGauge.GetComponent<BreakGauge>().SetActive(true);
			}
		}
	}
	/// <summary>
	/// ガウジ設定（貫通用位置補正）
	/// </summary>
	/// <param name="ofs">Ofs - Y value.</param>
	public void SetOptOfsY(int ofs){
		// Stores the offset in mOptOfsY. The HP gauge, buff icon and hate icon move to y = ofs,
		// and the turn gauge to abiOfs plus ofs.
		mOptOfsY = ofs;
		Vector3 position = gobjHpGauge.transform.localPosition;
		position.y = ofs;
		// UIカメラで設置する（軸合わせ）
		gobjHpGauge.transform.localPosition = position;
		if(mIsTurnGaugeActive == true){
			position = GameResData.enemy[mId].abiOfs;
			position.y += ofs;
			gobjTurnGauge.transform.localPosition = position;
		}

		if(gobjBuffIcon != null)
		{
			position = Vector3.zero;
			position.y = ofs;
			gobjBuffIcon.transform.localPosition = position;
		}
		if(gobjHate != null)
		{
			position = Vector3.zero;
			position.y = ofs;
			gobjHate.transform.localPosition = position;
		}
	}
	/// <summary>
	/// キャラのHP設定
	/// </summary>
	/// <param name="hp">Hp.</param>
	public void HpUpdate(int	hp)
	{
		// The change from the stored HP becomes damage. For example, 500 to 420 passes 80, and 500
		// to 520 passes -20.
		if(GameResData.enemy[mId].hp != hp)
		{
			int damage = (int)GameResData.enemy[mId].hp - hp;
			SetDamage(damage, DamageController.eDamageResultType.normal);
		}
		gobjHpGauge.GetComponent<CharaHpGauge>().SetHp(hp);

		// クエスト再開
		GameResData.enemy[mId].hp	= hp;
		mCheckHp					= hp;
		// Only an enemy still alive in the early flag is sent to SetDead, once HP reaches 0 or
		// less.
		if(mIsLiveFast && (hp <= 0)){
			SetDead();
		}
	}
	/// <summary>
	/// ヘイト設定
	/// </summary>
	/// <param name="hateLevel">Hate level.</param>
	public void SetHate(int hateLevel)
	{
		gobjHate.GetComponent<EnemyHate>().UpdateHate(hateLevel);
	}

	/// <summary>
	/// デバフターンを追加
	/// </summary>
	public void AddDebuffTurn(int addTurn){
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().AddDebuffTurn(addTurn);
	}
	/// <summary>
	/// 移動アクションを設定
	/// </summary>
	/// <param name="frame">移動フレーム</param>
	/// <param name="moveLen">移動した距離</param>
	public void SetMoveAction(int frame, Vector2 moveLen)
	{
		// The target is fixed now and the step is per frame. For example, a move of (120, 0) over
		// 30 frames advances 4 units a frame.
		mMoveData.isActive		= true;
		Vector3 position		= gameObject.transform.localPosition;
		mMoveData.targetPos.x	= position.x + moveLen.x;
		mMoveData.targetPos.y	= position.y + moveLen.y;
		mMoveData.moveLen.x		= moveLen.x / frame;
		mMoveData.moveLen.y		= moveLen.y / frame;
		mMoveData.moveFrame		= frame;
		mMoveData.moveCnt		= 0.0f;
	}
	/// <summary>
	/// インアニメーション設定
	/// </summary>
	/// <param name="isAnim">インアニメーション固定</param>
	public void SetIn(bool	isAnim = false)
	{
		// A transparent enemy that is not invincible shows only its turn gauge and never plays In.
		if((mIsTransparency == true) && (mIsInvincible == false))
		{
			if(mIsTurnGaugeActive == true){
				gobjTurnGauge.SetActive(true);
			}
			// ダメージ表示は行わない
			return;
		}
		if((mIsLive == false) && (mIsInvincible == false))
		{
			return;
		}
		// Only requests the animation; LoadMaterial plays it once the material is ready, unless
		// isAnim plays it right away.
		mAnimReq = eEnemyAnim.In;
		if(isAnim){
			ChangeAnim(eEnemyAnim.In, true, true);
		}
		mIsAnimDefault = true;
	}
	/// <summary>
	/// アウトアニメーション設定
	/// </summary>
	public void SetOut()
	{
		// Only a live enemy leaves; it hides every gauge and stops taking taps.
		if(!mIsLive)
		{
			return;
		}
		mIsAnimDefault = false;
		ChangeAnim(eEnemyAnim.Out, true, true);
		gobjHpGauge.SetActive(false);
		gobjTurnGauge.SetActive(false);
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive(false);
		// コライダー無効化
		SetBoxCollider(false);
	}
	/// <summary>
	/// エネミータップ判定の有効/無効を設定する
	/// </summary>
	/// <param name="enable">Enable.</param>
	private void SetBoxCollider(bool enable)
	{
		gameObject.GetComponent<BoxCollider>().enabled = enable;
	}
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="id">クエストエネミーID</param>
	/// <param name="enemyType">エネミー種別</param>
	/// <param name="trans">位置座標</param>
	/// <param name="status">エネミーステータス</param>
	/// <param name="sprSize">エネミーサイズ</param>
	/// <param name="plateObj">プレートオブジェクト</param>
	public void Initialize(	int				id,
	                       	    int				enemyType,
		                        Vector3			trans,
	                        	GameResData.CharaStatus
		                                        status,
	                        	int				sprSize,
	                            GameObject      plateObj = null,
								bool			isMoph = false)
	{
		mId = id;
		// キャラを隠す
		Vector3 position = gobjEnemy.transform.localPosition;
		gobjEnemy.transform.localPosition = new Vector3(0.0f, 0.0f, position.z);

		// ゲージ
		position = gobjHpGauge.transform.localPosition;
		gobjHpGauge.transform.localPosition = new Vector3(0.0f, 0.0f, position.z);
		// The turn gauge is reset only when it is not being held through a form change.
		if(!mIsTurnGaugeHold){
			// ターンゲージ
			gobjTurnGauge.SetActive(true);
			gobjTurnGauge.GetComponent<EnemyTurnGauge>().Initialize();
			position = gobjTurnGauge.transform.localPosition;
			gobjTurnGauge.transform.localPosition = new Vector3(0.0f, 0.0f, position.z);
			gobjTurnGauge.SetActive(false);
		}
		if(GameResData.questData.isMulti){
			// ヘイトゲージ
			gobjHate.SetActive(true);
			gobjHate.GetComponent<EnemyHate>().Initialize();
			position = gobjHate.transform.localPosition;
			gobjHate.transform.localPosition = new Vector3(0.0f, 0.0f, position.z);
		}
		// The hate gauge starts hidden in every case; Update shows it in multiplayer when the In
		// animation ends.
		gobjHate.SetActive(false);
		if(gobjBuffIcon != null && !mIsBuffHold)
		{
			position = gobjBuffIcon.transform.localPosition;
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Initialize(position.z);
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive(false);
		}
		// タップ範囲
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		// Size 0, 1 and any other value select small, medium and large tap boxes; the csize that
		// follows overrides only the box size, not its center.
		if(sprSize == 0)
		{
			boxCollider.center = new Vector3(0.0f, 40.0f, 0.0f);
			boxCollider.size = new Vector3(110.0f, 110.0f, 1.0f);
		}
		else if(sprSize == 1)
		{
			boxCollider.center = new Vector3(0.0f, 140.0f, 0.0f);
			boxCollider.size = new Vector3(220.0f, 220.0f, 1.0f);
		}
		else
		{
			boxCollider.center = new Vector3(0.0f, 200.0f, 0.0f);
			boxCollider.size = new Vector3(390.0f, 390.0f, 1.0f);
		}
		int csize = GameResData.enemy[mId].csize;
		if(csize > 0)
		{
			boxCollider.size = new Vector3(
				csize, csize, 1.0f);
		}

		// An enemy type of none falls back to skl_01 and is logged.
		if(enemyType == (int)eEnemy.none)
		{
			enemyType = (int)eEnemy.skl_01;
			Utility.Log("err : enemyType == 0");
		}
		mOperationReserveList	= new Dictionary<int, int>();
		// ステータス設定
		mType = enemyType;
		Vector3 tmlocalPosition	= gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(trans.x, trans.y, tmlocalPosition.z);
		mStatus					= status;
		// During a morph the scale is left as the event code set it.
		if(!isMoph){
			float scale				= GameResData.enemy[mId].scale;
			gobjEnemy.transform.localScale = new Vector3(scale, scale, 1f);
		}
		gobjHugePlate			= plateObj;
		if(gobjHugePlate != null)
		{
			gobjHugePlate.SetActive(true);
			gobjHugePlate.GetComponentInChildren<UILabel>().text
				= GameResData.exaData.plateNum.ToString();
		}


		// パラメータ初期化
		InitParam();
		// 存在しないキャラ？
		mIsTransparency = false;
		mIsInvincible = false;
		// Kind -1 is an absent placeholder; kind -2 is also invincible. Both start with the live
		// flags false, so the gauges do not run.
		if(GameResData.enemy[mId].kind == -1)
		{
			mIsTransparency = true;
			mIsLive = false;	// ゲージ動作無効
			mIsLiveFast = false;// ゲージ動作無効
		}
		if(GameResData.enemy[mId].kind == -2)
		{
			mIsInvincible = true;
			mIsTransparency = true;
			mIsLive = false;	// ゲージ動作無効
			mIsLiveFast = false;// ゲージ動作無効
		}

		// オペレーションデータ追加
		if(!GameResData.questData.isResume)
		{
			CreateOperationInData();
			CreateOperationOutData();
			UpdateOperation_Init();
		}

		// 復活するモンスターは透明化しておく
		if( (GameResData.enemy[mId].actParam0 == 6) || IsExistsOperation(Define.eCharaOpOut.addition))
		{
			InitRevival();
		}

		// 通常攻撃
		JoinAttackEffect(GameResData.enemy[id].atkGid);
		Define.eAbilityType wType;
		// When abilityData exists, slot 0 is always read and slot 1 is joined only if it is not
		// null.
		if(GameResData.enemy[mId].abilityData != null)
		{
			int wId = GameResData.enemy[mId].abilityData[0].data.id;
			wType = GameResData.enemy[mId].abilityData[0].data.type;
			mStrSpecialAtkName = gobjAttackBase.GetComponent<AttackEffectController>().JoinAbility(wId, wType, gobjAttackBase);
			if(GameResData.enemy[mId].abilityData[1] != null)
			{
				wId = GameResData.enemy[mId].abilityData[1].data.id;
				wType = GameResData.enemy[mId].abilityData[1].data.type;
				gobjAttackBase.GetComponent<AttackEffectController>().JoinAbility(wId, wType, gobjAttackBase);
			}
		}
		// オペレーションエフェクトのロード
		LoadOperationEffect();

		// 攻撃コントローラ初期化
		gobjAttackBase.GetComponent<AttackEffectController>().Initialize(gameObject);
		// ターンゲージが有効化チェック
		mIsTurnGaugeActive = (GameResData.enemy[mId].abilityData == null) ? false : true;

		// オペレーションターンゲージ更新
		if(GetOperationTurnAbilityNum() == 0)
		{
			mStatus.operationWork.playAbiNo = -1;
		}
		else
		{
			if(GameResData.questData.isResume)
			{
				if(mStatus.operationWork.playAbiNo == -1)
				{
					gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActiveEnd();
					mIsTurnGaugeActive = false;
				}
				else
				{
					GameResData.CharaOperation	wData = null;
					int wNewPlayAbiNo = -1;
					int index = GetOperationTurnAbilityIndex(mStatus.operationWork.playAbiNo);
					if(index != -1)
					{
						wData = mStatus.operationData[index];
					}
					// 現在の次を調べておく
					int wNextIndex = GetOperationTurnAbilityNext(mStatus.operationWork.playAbiNo + 1, out wNewPlayAbiNo);

					// An ability with validNum 0, or an index that was not found, moves the gauge
					// to the next turn ability; if none remains, the gauge ends.
					if((index == -1) || ((wData != null) && (wData.validNum == 0)))
					{
						// 有効回数が0になってる場合は、次のターンゲージに進める
						if(wNextIndex == -1)
						{
							gobjTurnGauge.GetComponent<EnemyTurnGauge>().SetActiveEnd();
							mStatus.operationWork.playAbiNo = -1;
							mIsTurnGaugeActive = false;
						}
						else
						{
							mStatus.operationWork.playAbiNo = wNewPlayAbiNo;
							mIsTurnGaugeActive = true;
						}
					}
					else
					{
						mIsTurnGaugeActive = true;
					}
				}
			}
			else
			{
				mStatus.operationWork.playAbiNo = 0;
				mIsTurnGaugeActive = true;
			}
		}
		// 再開時でエネミーが死んでいる場合
		if(GameResData.questData.isResume  || GameResData.questData.isExa)
		{
			if(GameResData.enemy[mId].hp <= 0.0f)
			{
				mIsEnd = true;
				mIsLive = false;
				mIsLiveFast = false;
				// 非表示化
				gameObject.GetComponent<BattleCharaCommon>().SetEnable(false);
				mAnimStat = eEnemyAnim.Damage;
				// コライダー無効化
				SetBoxCollider(false);
				gobjEnemy.transform.localPosition = new Vector3(-800.0f, 0.0f, 0.0f);
			}
		}
		// アニメーション
		mAnimReq = eEnemyAnim.Max;
		// A live enemy that is not morphing is hidden until the material loads and the In
		// animation is requested.
		if((mIsLive) && (!mIsMorph))
		{
			mAnimReq = eEnemyAnim.In;
			gobjEnemy.SetActive(false);
		}
		if(mIsTransparency)
		{
			gobjEnemy.SetActive(false);
		}
		// 死亡エフェクト
		float y = 32;
		if(sprSize == 1)
		{
			y = 96;
		}
		else if(sprSize == 2)
		{
			y = 160;
		}
		gobjDeathEffect.transform.localPosition = new Vector3(0.0f, y, -6.0f);
		gobjDeathEffect.SetActive(false);

		if(!mIsMorph){
			gobjEnemy.GetComponent<CharaMgr>().SetActive(false);
		}
		// アニメの位置を可変
		gobjEnemy.GetComponent<CharaMgr>().SetAnimOfs(sprSize);
		// モーフの場合はキャラ表示を先に行わない
		// 各リソース参照初期化
		matMonster		= null;
		mIsLoadMaterial = true;
		// マテリアルロード開始チェック
		LoadMaterial();
	}
	/// <summary>
	/// スケール更新を設定
	/// </summary>
	public void SetScaleUpdate(){
		mIsScaleUpdate = true;
	}
	/// <summary>
	/// アクションのリセット
	/// </summary>
	public void ResetAction()
	{
		if(IsTurnAbility())
		{
			SetInitGaugeCount();
			SetGaugeActive(true);
		}
		ResetOperation();
	}
	/// <summary>
	/// パラメータのリセット
	/// </summary>
	public void ResetParam()
	{
		gobjCounterTarget = null;
		mCounterNum = 0;
	}
	/// <summary>
	/// 復活待ち状態の初期化
	/// </summary>
	/// <param name="isReq">復活リクエストからの呼び出し</param>
	public void InitRevival(bool isReq = false)
	{
		// When isReq is true the enemy never enters the revival wait. When actParam0 is 6 and
		// invocCount is 0, actParam0 is cleared so that later checks no longer treat the enemy as
		// reviving.
		Vector3 position = gobjEnemy.transform.localPosition;
		bool isRevival = false;
		if(IsEnabledOperation())
		{
			if(!isReq && IsExistsRevivalOperation(Define.eCharaOpOut.addition))
			{
				isRevival = true;
			}
		}
		else if(GameResData.enemy[mId].actParam0 == 6)
		{
			if(GameResData.enemy[mId].invocCount == 0)
			{
				GameResData.enemy[mId].actParam0 = 0;
			}
			else
			{
				isRevival = !isReq;
			}
		}
		if(isRevival)
		{
			mIsLive = false;
			mIsLiveFast = false;
			mIsEnd = true;
			mIsEndAction = false;
			mIsEndActionFast = false;
			mCheckHp = 0;
			// 非表示化
			gameObject.GetComponent<BattleCharaCommon>().SetEnable(false);
			mAnimStat = eEnemyAnim.Damage;
			gobjEnemyController.GetComponent<EnemyController>().SetDead(mId, true);
			// コライダー無効化
			SetBoxCollider(false);
			gobjEnemy.transform.localPosition = new Vector3(-800.0f, 0.0f, position.z);
		}
	}
	/// <summary>
	/// 復活処理
	/// </summary>
	/// <param name="arg">復活引数</param>
	public void SetRevival(GameResData.RevivalArg arg)
	{
		// HP is restored first so that the reinitialised state sees the new value.
		GameResData.enemy[mId].hp = mMaxHp * arg.hpRate;
		InitParam();
		InitRevival(true);
		// Resets ability operations so that the revived enemy starts its operation cycle again.
		ResetOperation(Define.eCharaOpOut.ability, true, true, true, true);
		// ターンゲージ再設定
		if(GetOperationTurnAbilityNum() > 0)
		{
			mIsTurnGaugeActive = true;
			mStatus.operationWork.playAbiNo = 0;
			SetInitGaugeCount();
		}
		else if(GameResData.enemy[mId].abilityData != null)
		{
			int abilityIndex = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
			int invocCount = GameResData.enemy[mId].abilityData[abilityIndex].data.invocCount;
			// Without turn operations the gauge restarts from the resumed ability's full
			// invocCount, and the ability counter is set to match.
			InitTurnGauge(invocCount, invocCount, true,
				GameResData.enemy[mId].abilityData[abilityIndex].data.iconType,
				GameResData.enemy[mId].abilityData[abilityIndex].data.effectType);
			GameResData.enemy[mId].abilityCnt[0] = invocCount;
		}
		// 復活アニメーション
		if(arg.animId == 0)
		{
			ChangeAnim(eEnemyAnim.In, true, true);
		}
		else
		{
			ChangeAnim(eEnemyAnim.Revival, true, true);
		}
		mIsRevivalIn = true;
		// Runs the turn-end operation update at once, with no argument, right after revival.
		UpdateOperation_TurnEnd(null);
	}
}
