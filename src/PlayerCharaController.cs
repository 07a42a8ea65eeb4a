/*
 * Controls the party's characters during battle. Initialize builds one PlayerChara object per
 * party slot by cloning gobjCopyObject on first use, resets per-quest state in GameResData.player
 * and restores it from resume data; IsInitializeEnd is then polled until every object finishes
 * loading. Most other methods walk Members(), the enabled slots with a job, and forward to each
 * PlayerChara, to AttrCharaController for face icons and gauges, to HpController for the single
 * shared party HP, to AbilityStateController for party-wide states, or to BattleCommon's action
 * queue. A static thisObj lets SetCharacterTouch reach the instance.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// パーティ（キャラ5人）の制御
//=============================================================================
public class PlayerCharaController : MonoBehaviour
{
	public GameObject			gobjBattleController;
	public GameObject			gobjEnemyController;
	public GameObject			gobjAttrChara;
	public GameObject			gobjPicrossMain;
	// コピー用オブジェクト（1人目にそのまま使う）
	public GameObject			gobjCopyObject;

	/// <summary>
	/// ターン終了時の処理状態
	/// </summary>
	public enum eEndPhaseStat
	{
		none,
		start,
		ability,
		debuff,
		premium,
		resumeSet,
		resumeWait,
		resumeEnd,
	}

	// キャラの戦闘位置（右側に斜めに並ぶ）
	public static float[,] charaDefaultPos = new float[,] {
		{ 184f, 200f },
		{ 224f, 130f },
		{ 184f,  60f },
		{ 224f, -10f },
		{ 184f, -80f },
	};
	// 戦場の中心
	public static float[] charaCenterPos = new float[] { 0f, 80f };

	/// <summary>
	/// Set in both Awake and Initialize; read only by the static SetCharacterTouch.
	/// </summary>
	private static GameObject	thisObj;

	/// <summary>
	/// Index i matches GameResData.player[i] and row i of charaDefaultPos.
	/// </summary>
	private GameObject[]		gobjPlayer = new GameObject[Define.PartyMax];
	private bool				mIsInitialize;
	private bool				mIsLoadEnd;
	/// <summary>
	/// Only none and debuff are stored here: SetEndPhase sets debuff, while Initialize and a
	/// finished IsEndPhaseEnd set none.
	/// </summary>
	private eEndPhaseStat		mEndPhase = eEndPhaseStat.none;
	private int					mEndPhaseCategory;
	private int					mSingState;
	/// <summary>
	/// A countdown in sixtieths of a second: 60 lasts one second whatever the frame rate, since
	/// each tick subtracts deltaTime × 60.
	/// </summary>
	private float				mSingWait;
	/// <summary>
	/// While true, SetDamageOne and SetDeath do nothing; SetInvulnerability sets it and SetRevival
	/// clears it.
	/// </summary>
	private bool				mIsInvulnerability;
	private bool				mIsHaste;
	/// <summary>
	/// -1 means no praise skill; Initialize resets it and SetPraiseSkill sets it.
	/// </summary>
	private int					mPraiseSkill = -1;
	/// <summary>
	/// Non-null only between the start and end calls of SetSummonOther.
	/// </summary>
	private GameResData.CharaAbilityData mPlaySummonData;

	//------------------------------------------------------------------------
	void Awake()
	{
		thisObj = gameObject;
	}

	// キャラ5人の生成と初期化
	public void Initialize()
	{
		thisObj = gameObject;
		// The clones are made once; later calls reuse the same objects.
		if( !mIsInitialize ){
			gobjCopyObject.SetActive( true );
			// Slot 0 uses the template itself, so the template must contain a PlayerChara child.
			gobjPlayer[0] = gobjCopyObject.GetComponentInChildren<PlayerChara>().gameObject;
			for( int i = 1; i < Define.PartyMax; i++ ){
				// Cloned after the template was activated, so each clone starts active under the
				// same parent, with zero local position and unit scale.
				GameObject obj = (GameObject)Instantiate( gobjCopyObject );
				obj.transform.parent = gobjCopyObject.transform.parent;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				gobjPlayer[i] = obj.GetComponentInChildren<PlayerChara>().gameObject;
			}
			mIsInitialize = true;
			// パーティ全体にかかる効果（アビリティ状態アイコンの枠ごと）。敵側と同じ9枠で、最初の初期化でだけ作る
			GameResData.playerPartyEffect = new GameResData.StateEffect[9];
			for( int i = 0; i < GameResData.playerPartyEffect.Length; i++ ){
				GameResData.playerPartyEffect[i] = new GameResData.StateEffect();
			}
		}
		for( int i = 0; i < Define.PartyMax; i++ ){
			// 新しいクエストは溜まりなし、ジョブスキルの効果なしで始まる（キャラの状態はクエストをまたいで使い回される。再開は ResumeParty が戻す）
			if( !GameResData.questData.isResume ){
				System.Array.Clear( GameResData.player[i].abilityCnt, 0, GameResData.player[i].abilityCnt.Length );
				GameResData.player[i].skillBonus = new GameResData.SkillBonus();
			}
			// アビリティの発動に要る溜まり（装備で決まった発動回数）
			for( int j = 0; j < GameResData.player[i].abilityData.Length; j++ ){
				// Recomputed on every call, including resume, because ResumeParty compares the
				// saved counts against invocSet.
				if( GameResData.player[i].abilityData[j].isSet ) GameResData.player[i].abilityData[j].invocSet = GameResData.player[i].abilityData[j].data.invocCount;
			}
			GameObject obj = gobjPlayer[i];
			// Each character starts at its row of charaDefaultPos and keeps its own z.
			obj.transform.localPosition = new Vector3( charaDefaultPos[i, 0], charaDefaultPos[i, 1], obj.transform.localPosition.z );
			obj.SetActive( true );
			// Every object is initialized while active, then hidden when its slot is disabled or
			// has no job, unless it is the EXA support slot.
			obj.GetComponent<PlayerChara>().Initialize( i, 0, gobjBattleController );
			if( !GameResData.player[i].enable || ( GameResData.player[i].jobId == -1 && !QuestResData.IsExaSupport( i ) ) ){
				obj.SetActive( false );
			}
		}
		// Runs after the loop, so invocSet and the objects are ready for the restore.
		if( GameResData.questData.isResume ) ResumeParty();
		// Clears the cached result so IsInitializeEnd polls the objects again.
		mIsLoadEnd = false;
		mEndPhase = eEndPhaseStat.none;
		mPraiseSkill = -1;
	}

	// 中断からの再開：アビリティの溜まり、ジョブスキルの効果、パーティの状態を中断データから戻す
	private void ResumeParty()
	{
		ResumeData.BattleResume save = QuestResData.resumeBattle;
		// Only Members() are restored; disabled or jobless slots keep whatever they held.
		foreach( PlayerChara chara in Members() ){
			int i = chara.GetId();
			GameResData.CharaStatus player = GameResData.player[i];
			// Bounded by both lengths, so a shorter save leaves the remaining counts as they were.
			// Readiness is recomputed: invocSet 10 with a saved count of 12 is ready, while 7 is
			// not.
			for( int j = 0; j < player.abilityCnt.Length && j < save.playerAbility[i].Length; j++ ){
				player.abilityCnt[j] = save.playerAbility[i][j];
				player.abilityData[j].isReady = player.abilityData[j].isSet && player.abilityCnt[j] >= player.abilityData[j].invocSet;
			}
			player.skillBonus.skillQuest = save.skillQuest[i];
			player.skillBonus.skillTurn = save.skillTurn[i];
			player.skillBonus.skillPlayCnt = save.skillPlayCnt[i];
			player.skillBonus.singExtension = save.skillSingExtension[i];
			chara.SkillResumeCheck();
		}
		// Party-wide states are rebuilt from master data; disabled entries and ids missing from
		// the master are skipped.
		foreach( GameResData.StateEffect state in save.playerAbilityState ){
			if( !state.enable || !MasterData.UnitAbilityData.ContainsKey( state.masterId ) ) continue;
			GameResData.CharaAbilityData data = new GameResData.CharaAbilityData();
			data.Import( MasterData.UnitAbilityData[state.masterId] );
			data.data.effectTurn = state.turn;	// 残りのターン
			AbilityStateController.SetState( true, data, state.charaId, state.isExtension, state.option );
		}
		// Gauges are refreshed once, after the whole restore.
		UpdateAttrAll();
	}

	// キャラのデータ読み込み終了（読み込みを進める）
	public bool IsInitializeEnd()
	{
		// Once every object has reported done, later polls return at once.
		if( mIsLoadEnd ) return true;
		bool isEnd = true;
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( gobjPlayer[i] == null ) continue;
			// Each poll calls the no-argument Initialize on every object, including hidden ones.
			// It does not stop at the first unfinished one, so all of them keep progressing.
			if( !gobjPlayer[i].GetComponent<PlayerChara>().Initialize() ) isEnd = false;
		}
		mIsLoadEnd = isEnd;
		return isEnd;
	}

	public GameObject GetPlayerObject( int id )
	{
		// An out-of-range id gives null, which Chara and its callers treat as a missing character.
		if( id < 0 || id >= gobjPlayer.Length ) return null;
		return gobjPlayer[id];
	}

	private PlayerChara Chara( int id )
	{
		GameObject obj = GetPlayerObject( id );
		if( obj == null ) return null;
		return obj.GetComponent<PlayerChara>();
	}

	// 有効なキャラの一覧
	private List<PlayerChara> Members()
	{
		// Ordered by slot index, which decides who wins in the first-match searches below. Slots
		// with jobId -1 are left out, so an EXA support slot that Initialize keeps active is not a
		// member.
		List<PlayerChara> list = new List<PlayerChara>();
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( gobjPlayer[i] == null ) continue;
			if( !GameResData.player[i].enable || GameResData.player[i].jobId == -1 ) continue;
			list.Add( gobjPlayer[i].GetComponent<PlayerChara>() );
		}
		return list;
	}

	//------------------------------------------------------------------------
	// アビリティの溜まり（塗ったマス数）
	public void AddCaCount( int num )
	{
		// Adds to every member and refreshes the gauges.
		UpdateCaPoint( num, -1, true );
	}

	// アビリティのチャージを加算して表示を更新する（id -1 で全員）
	public void UpdateCaPoint( int point, int id, bool isUpdate, Define.eSorceryType type = Define.eSorceryType.none )
	{
		// Each character has one ability per memento type, and the current memento chooses which
		// one charges.
		int memento = (int)QuestResData.memento.type;
		foreach( PlayerChara chara in Members() ){
			int i = chara.GetId();
			// id -1 means every member.
			if( id >= 0 && i != id ) continue;
			GameResData.CharaAbilityData data = GameResData.player[i].abilityData[memento];
			if( !data.isSet ) continue;
			if( type != Define.eSorceryType.none && data.data.sorceryType != type ) continue;
			GameResData.player[i].abilityCnt[memento] += point;
			// Capped at invocSet: invocSet 10, count 8 and point 5 gives 13, which is stored as 10
			// and marked ready. Readiness is only turned on here, never off.
			if( GameResData.player[i].abilityCnt[memento] >= data.invocSet ){
				GameResData.player[i].abilityCnt[memento] = data.invocSet;
				data.isReady = true;
			}
		}
		if( isUpdate ) UpdateAttrAll();
	}

	// アビリティのチャージを満タン（id 以外の全員）
	public void ChargeAbilityPointAll( int id, int num )
	{
		// Adds num to each member other than id, with one gauge refresh at the end instead of one
		// per member.
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			UpdateCaPoint( num, chara.GetId(), false );
		}
		UpdateAttrAll();
	}

	// コマンドアビリティのポイント設定（使用後のリセット、チュートリアルでのアビリティ設定）
	//	type		アビリティの系統（none 以外はその系統のアビリティの時だけ）
	public void SetCommandAbilityPoint( int id, bool isReady, int abilityId = -1, bool isUpdate = true, Define.eSorceryType type = Define.eSorceryType.none )
	{
		int memento = (int)QuestResData.memento.type;
		GameResData.CharaAbilityData data = GameResData.player[id].abilityData[memento];
		// A valid abilityId replaces the ability and marks it set before the type filter, so the
		// import happens even when the filter then returns early.
		if( abilityId >= 0 && MasterData.UnitAbilityData.ContainsKey( abilityId ) ){
			data.Import( MasterData.UnitAbilityData[abilityId] );
			data.isSet = true;
		}
		if( type != Define.eSorceryType.none && data.data.sorceryType != type ) return;
		data.isReady = isReady;
		// The count becomes full (invocSet) or zero to match the ready flag.
		GameResData.player[id].abilityCnt[memento] = isReady ? data.invocSet : 0;
		if( isUpdate ) UpdateAttrAll();
	}

	private void UpdateAttrAll()
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().UpdateGaugeNum();
	}

	// 顔アイコンのタッチ：アビリティが溜まっていれば発動
	public static void SetCharacterTouch( int id )
	{
		// Static entry for touch input; it does nothing until Awake has run.
		if( thisObj == null ) return;
		thisObj.GetComponent<PlayerCharaController>().PlayAbility( id );
	}

	// コマンドアビリティの発動登録
	public void PlayAbility( int id )
	{
		PlayerChara chara = Chara( id );
		// Missing characters, and characters that are down or in a down state, can't fire.
		if( chara == null || chara.IsDownOrDownState() ) return;
		int memento = (int)QuestResData.memento.type;
		GameResData.CharaAbilityData data = GameResData.player[id].abilityData[memento];
		if( !data.isSet || !data.isReady ) return;
		// Consumed before queuing, so a second touch stops at the readiness check instead of
		// queuing twice.
		data.isReady = false;
		GameResData.player[id].abilityCnt[memento] = 0;
		BattleCommon.EntryBattleController( GetPlayerObject( id ), null, BattleController.ActionType.ability );
		BattleCommon.StartBattleController();
		UpdateAttrAll();
	}

	// アビリティ（召喚）で同時に動くジョブスキル
	public void PlaySkillAbility( int id )
	{
		PlayerChara chara = Chara( id );
		if( chara == null ) return;
		// Only characters that have a job skill queue it.
		if( GameResData.player[id].skillData.id == Define.eSkill.none ) return;
		BattleCommon.InsertBattleController( GetPlayerObject( id ), null, BattleController.ActionType.skill, 0f, true );
		BattleCommon.StartBattleController();
	}

	// 他のキャラのアビリティを使う
	public void PlayShareAbility( int id )
	{
		// Fires at most one ability: that of the first member in slot order, other than id and not
		// down, whose ability is ready.
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.IsDownOrDownState() ) continue;
			int memento = (int)QuestResData.memento.type;
			if( GameResData.player[chara.GetId()].abilityData[memento].isReady ){
				PlayAbility( chara.GetId() );
				return;
			}
		}
	}

	// アビリティ終了
	public void EndSkillAbility( int id )
	{
		PlayerChara chara = Chara( id );
		if( chara == null ) return;
		chara.EndCommandAbility();
	}

	// 召喚中のアビリティ
	public GameResData.CharaAbilityData GetPlaySummonData()
	{
		return mPlaySummonData;
	}

	// 召喚の開始と終了（他のキャラは下がる）
	public void SetSummonOther( int id, bool isStart )
	{
		int memento = (int)QuestResData.memento.type;
		// Holds the caster's ability data object itself, which GetPlaySummonData returns while the
		// summon runs.
		mPlaySummonData = isStart ? GameResData.player[id].abilityData[memento] : null;
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			chara.SetSummonOther( id, isStart );
		}
	}

	//------------------------------------------------------------------------
	// 回復（パーティのHP）。回復した量を返す
	//	isDrain		ダメージ量からの吸収
	//	isPremium	プレミアムスキルの回復（呪いで減らない）
	//	charaId		回復したキャラ
	public int SetHealAll( int heal, bool isDrain, bool isPremium, int charaId = -1 )
	{
		if( heal <= 0 ) return 0;
		// Healing does nothing once party HP is 0, so it never revives.
		if( HpController.GetNowHp() <= 0 ) return 0;
		if( !isPremium ){
			// Curse reduces healing: heal 200 with curse 30 gives (int)(200 × 70 / 100) = 140, and
			// curse 100 or more leaves 1.
			int curse = GetCurseRate();
			if( curse >= 100 ) heal = 1;
			else if( curse > 0 ) heal = (int)( heal * ( 100 - curse ) / 100f );
		}
		int before = HpController.GetNowHp();
		HpController.thisObj.GetComponent<HpController>().Heal( heal, false );
		// The return value is the HP actually gained, taken from HP before and after, while the
		// popup shows the curse-reduced heal.
		int num = HpController.GetNowHp() - before;
		Vector3 pos = RecoveryController.playerDefaultPos;
		if( charaId >= 0 ){
			// The popup sits 64 above the character's default position; charaId must be a valid
			// row of charaDefaultPos.
			pos = new Vector3( charaDefaultPos[charaId, 0], charaDefaultPos[charaId, 1] + 64f, 0f );
		}
		RecoveryController.SetRecovery( pos, heal, charaId >= 0 );
		return num;
	}

	// ダメージ（パーティのHP）
	public void SetDamageOne( int damage, bool isDeath )
	{
		if( damage <= 0 ) return;
		if( mIsInvulnerability ) return;
		HpController.thisObj.GetComponent<HpController>().SetDamage( damage, isDeath );
		// The whole party falls only when HP reaches 0 from damage flagged as death.
		if( HpController.GetNowHp() == 0 && isDeath ){
			AllDown( true );
		}
	}

	// 全員戦闘不能
	public void AllDown( bool isDie )
	{
		// isDie uses the two death calls, otherwise only the down call; the enemy side is notified
		// once afterwards.
		foreach( PlayerChara chara in Members() ){
			if( isDie ){
				chara.SetDie();
				chara.SetDieState();
			}
			else{
				chara.SetDown();
			}
		}
		gobjEnemyController.GetComponent<EnemyController>().PlayerDie();
	}

	// 即死（敵の全体即死技）
	public void SetDeath()
	{
		if( mIsInvulnerability ) return;
		int hp = HpController.GetNowHp();
		if( hp <= 0 ) return;
		// Deals exactly the current HP as death damage, so HP reaches 0 and AllDown runs.
		SetDamageOne( hp, true );
	}

	// 被ダメージモーション
	public void SetDamageMotion( int id, bool isAll )
	{
		if( isAll || id < 0 ){
			foreach( PlayerChara chara in Members() ){
				if( chara.mIsBattleField ) chara.SetDamageMotion();
			}
			return;
		}
		GameObject[] objs = BattleCommon.GetPlayerObjects( 0, true, 0, true );
		if( objs.Length == 0 ) return;
		// The id wraps over the returned objects: with 3 objects, id 4 picks index 1.
		objs[ id % objs.Length ].GetComponent<PlayerChara>().SetDamageMotion();
	}

	// ライン失敗で下がったキャラ
	public void SetDownLine( int id )
	{
		PlayerChara chara = Chara( id );
		if( chara == null ) return;
		chara.SetPanelNum( -1, -1 );
	}

	// 行動不能になったキャラ
	public void SetDown( int id )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetCharaDownSkill( id );
	}

	public bool IsDown( int id )
	{
		PlayerChara chara = Chara( id );
		// A missing character counts as down.
		return chara == null || chara.IsDownOrDownState();
	}

	// 呪いの率（％）：一番強い呪い
	public int GetCurseRate()
	{
		// The strongest curse wins, not the sum: curses of 20 and 50 give 50.
		int rate = 0;
		foreach( PlayerChara chara in Members() ){
			if( !chara.IsSetBuff( Define.eStateEffectId.curse ) ) continue;
			PlayerCharaDebuffController.DebuffData data = chara.GetDebuffDataOne( Define.eStateEffectId.curse );
			if( data.param0 > rate ) rate = data.param0;
		}
		return rate;
	}

	public bool IsSetBuff( int id, Define.eStateEffectId stateId )
	{
		PlayerChara chara = Chara( id );
		return chara != null && chara.IsSetBuff( stateId );
	}

	// 状態異常の付与
	public void SetDebuffState( int id, Define.eStateEffectId stateId, int turn, int param0, int param1 )
	{
		PlayerChara chara = Chara( id );
		if( chara == null ) return;
		chara.SetDebuffState( stateId, turn, param0, param1 );
	}

	// 状態異常の解除（全員）
	public void ResetDebuff( bool isState, bool isPremium )
	{
		foreach( PlayerChara chara in Members() ){
			// With isPremium set and isState not set, only down characters are reset; in every
			// other combination every member is.
			if( isPremium && !chara.IsDownOrDownState() && !isState ) continue;
			chara.ResetDebuff( isState );
		}
	}

	// 強化の解除（全員）
	public void ResetBuffAll()
	{
		foreach( PlayerChara chara in Members() ){
			chara.ResetDbuffAll();
		}
	}

	// 解除処理（id 以外の全員）
	public void DispelResetAll( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			chara.DispelReset( id );
		}
	}

	// 強化の数
	public int GetPartyBuffNum()
	{
		int num = 0;
		foreach( PlayerChara chara in Members() ){
			num += chara.GetActiveBuffNum();
		}
		return num;
	}

	// 強化ターンの延長
	public void AddBuffTurn( int turn )
	{
		foreach( PlayerChara chara in Members() ){
			chara.AddBuffTurn( turn );
		}
		// Party-wide ability states are extended along with each member's buffs.
		AbilityStateController.AddTurn( true, turn );
	}

	// 毒などの継続ダメージ
	public void CheckSlipData()
	{
		// Slip damage is summed over members and applied as one hit; a total of 0 applies nothing.
		int damage = 0;
		foreach( PlayerChara chara in Members() ){
			damage += chara.GetSlipDamage();
		}
		if( damage > 0 ){
			HpController.thisObj.GetComponent<HpController>().SetSlipDamage( damage );
		}
	}

	//------------------------------------------------------------------------
	// アビリティ効果（状態）を付与
	//	isExtension		延長
	//	charaId			発動したキャラ
	public void SetAbilityStateAll( GameResData.CharaAbilityData data, int id, bool isExtension = false, int charaId = -1, int option = -1 )
	{
		// charaId -1 falls back to id as the source; every member then recomputes its status so
		// the new state counts at once.
		AbilityStateController.SetState( true, data, charaId == -1 ? id : charaId, isExtension, option );
		foreach( PlayerChara chara in Members() ){
			chara.InitializeUpdateStatus();
		}
	}

	public void SetAbilityStateSimple( GameResData.CharaAbilityData data, int id )
	{
		AbilityStateController.AddState( true, data, id );
	}

	// 祈りの詠唱（マントラ）
	public void SetMantraState( int turn )
	{
		foreach( PlayerChara chara in Members() ){
			// Characters that are down don't get the state.
			if( chara.IsDownOrDownState() ) continue;
			chara.SetMantraState( turn );
		}
	}

	// サポートメモリアのパラメータ（スキル強化量）
	//	index		0:加算値 1:倍率
	public int GetSupportMemoriaparam( Define.eSkill skillId, int index )
	{
		// Loops over enabled slots directly rather than Members(), so jobless slots count too.
		// Example: two matching skills with param2 10 and 5 give 15 for index 0.
		int num = 0;
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( !GameResData.player[i].enable ) continue;
			GameResData.CharaSkillData skill = GameResData.player[i].skillData;
			if( skill == null || skill.id != skillId ) continue;
			num += index == 0 ? skill.param2 : skill.param3;
		}
		return num;
	}

	// サポートメモリアの表示
	public void SetSupportMemoria( Define.eSkill skillId, Vector3 pos )
	{
		if( gobjAttrChara == null ) return;
		// Every enabled slot with that skill has its face icon updated.
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( !GameResData.player[i].enable ) continue;
			if( GameResData.player[i].skillData.id != skillId ) continue;
			gobjAttrChara.GetComponent<AttrCharaController>().UpdateChara( i, false );
		}
	}

	//------------------------------------------------------------------------
	// ガード系の発動（守護神、ストーンスキンなど）：対象の前に出る
	public void PlayGurdianGuard( int id, GameObject target )
	{
		// Only one guard fires: that of the first member in slot order, other than id, whose check
		// passes. The four methods below follow the same rule.
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.CheckGuardianDeity() ){
				chara.SetGurdianGuard( target );
				return;
			}
		}
	}

	public void PlayStoneskin( int id, GameObject target )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.CheckStoneskin( false, true ) ){
				chara.SetStoneskin( target );
				return;
			}
		}
	}

	public void PlayEncouragedGuard( int id, GameObject target )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.CheckEncouraged( false, true ) ){
				chara.SetEncouragedGuard( target );
				return;
			}
		}
	}

	public void PlayMasterSummonGuard( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.CheckMasterSummon( false, true ) ){
				chara.SetMasterSummonGuard();
				return;
			}
		}
	}

	public void PlayAerialPulseGuard( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.CheckAerialPulse( false, true ) ){
				chara.SetAerialPulseGuard();
				return;
			}
		}
	}

	// 反撃（カウンター持ちのキャラが反撃する）
	public void SetRevenge( GameObject counterObject, bool isAbility, bool isReflection )
	{
		// Only attacks from a non-player object count, and reflected hits never trigger; every
		// member that is not down then gets SetShadowFang.
		if( counterObject == null || isReflection ) return;
		BattleCharaCommon common = counterObject.GetComponent<BattleCharaCommon>();
		if( common == null || common.IsPlayer() ) return;
		foreach( PlayerChara chara in Members() ){
			if( chara.IsDownOrDownState() ) continue;
			chara.SetShadowFang( counterObject );
		}
	}

	// 魔法反射
	public void CheckMagicReflection( GameObject counterObject, bool isAbility, bool isReflection )
	{
		// Only ability hits that aren't reflections themselves count; the first member holding
		// magic reflection answers.
		if( !isAbility || isReflection || counterObject == null ) return;
		foreach( PlayerChara chara in Members() ){
			if( chara.IsSetBuff( Define.eStateEffectId.magicReflection ) ){
				chara.SetMagicReflection( counterObject );
				return;
			}
		}
	}

	//------------------------------------------------------------------------
	// プレミアムスキル
	// 発動できるか（AttrCharaController が false のキャラを禁止にする）：発動中でないこと
	public bool IsPlayPremiumSkill( int id )
	{
		PlayerChara chara = Chara( id );
		// True when the character exists and is not already playing its premium skill.
		return chara != null && !chara.IsPlayPremiumSkill();
	}

	public void ChangePremiumSkill( int id )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().ChangePremiumSkill( id );
	}

	// プレミアムゲージの加算
	public void AddPremiumGauge( int id, int point )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetPremiumGaugeOne( id, point );
	}

	// プレミアムゲージの加算（id 以外の全員、最大値の割合）
	public void AddPremiumGaugeAll( int id, int rate )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetPremiumGaugeRate( id, rate );
	}

	// ターンで続くプレミアムの解除
	public void ResetTurnPremium( int id, int jobId )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			// Resets every other member that has the same job.
			if( GameResData.player[chara.GetId()].jobId != jobId ) continue;
			chara.ResetTurnPremium();
		}
	}

	public void ResetAria( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			chara.ResetAria();
		}
	}

	public void ResetMafukenOther( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			chara.ResetMafuken();
		}
	}

	public bool IsPlayNocturne( int id )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id ) continue;
			if( chara.IsPlayNocturne() ) return true;
		}
		return false;
	}

	// エンカレッジの対象（id 以外で一番出陣の早いキャラ）
	public int GetEnCourageId( int id, int beforeId )
	{
		// Picks the other member that is not down and has the lowest positive sortie number:
		// numbers 3, 1 and 0 pick the one with 1. A sortie number of 0 never counts, and beforeId
		// is returned when no one qualifies.
		int ret = beforeId;
		int sortie = int.MaxValue;
		foreach( PlayerChara chara in Members() ){
			if( chara.GetId() == id || chara.IsDownOrDownState() ) continue;
			int num = chara.GetSortieNum();
			if( num > 0 && num < sortie ){
				sortie = num;
				ret = chara.GetId();
			}
		}
		return ret;
	}

	// お褒め：出陣の前後のキャラ
	public int GetPraiseId( int sortieNum, bool isBefore )
	{
		// sortieNum 3 asks for 2 when isBefore is set and 4 otherwise; the result is -1 when no
		// member has that number.
		int want = isBefore ? sortieNum - 1 : sortieNum + 1;
		foreach( PlayerChara chara in Members() ){
			if( chara.GetSortieNum() == want ) return chara.GetId();
		}
		return -1;
	}

	public void SetPraiseBuff( int id, int beforeId, int afterId )
	{
		PlayerChara before = Chara( beforeId );
		PlayerChara after = Chara( afterId );
		// Each neighbor found gets one more buff turn.
		if( before != null ) before.AddBuffTurn( 1 );
		if( after != null ) after.AddBuffTurn( 1 );
	}

	public void SetPraiseSkill( QuestDefine.eBattleStartSkill skill )
	{
		mPraiseSkill = (int)skill;
	}

	// 最後に出陣したキャラ
	public GameObject GetLastMemberObject()
	{
		GameObject ret = null;
		// Starting at -1 lets a member with sortie 0 be chosen; ties keep the lowest slot, and no
		// members gives null.
		int sortie = -1;
		foreach( PlayerChara chara in Members() ){
			if( chara.GetSortieNum() > sortie ){
				sortie = chara.GetSortieNum();
				ret = chara.gameObject;
			}
		}
		return ret;
	}

	// フレンドの表示切替
	public void SetActiveFriend( bool isActive, int memoriaId )
	{
		GameObject friend = GetPlayerObject( Define.GuestPartyId );
		// Only the guest slot is toggled, and only when it is enabled.
		if( friend == null || !GameResData.player[Define.GuestPartyId].enable ) return;
		friend.SetActive( isActive );
	}

	// 顔アイコンの更新
	public void UpdateAttrChara( int id, bool isDown )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().UpdateChara( id, isDown );
	}

	public void UpdateLowAbility( int id )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().ChangeMementoOne( id );
	}

	// 顔アイコンの出陣・戻り
	public void OutCharacterLow( int id )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetOut( id );
	}

	/// <summary>
	/// This method and SetLowerCharaOut below both just forward to OutCharacterLow.
	/// </summary>
	public void OutCHaracterLow( int id )
	{
		OutCharacterLow( id );
	}

	public void InCHaracterLow( int id )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetIn( id );
	}

	public void SetLowerCharaOut( int id )
	{
		OutCharacterLow( id );
	}

	public void SetLeaderSkillEffect( int id, bool isSelf )
	{
		if( gobjAttrChara == null ) return;
		gobjAttrChara.GetComponent<AttrCharaController>().SetLeaderSkillEffect( id, isSelf );
	}

	// 入力系プレミアム（ブチギレ、グランドトライン）の入力開始
	public void SetButigireInput( int id )
	{
		ButigireInput input = GameObject.FindObjectOfType<ButigireInput>();
		// Does nothing when no such input object is found.
		if( input == null ) return;
		input.gameObject.SetActive( true );
		input.Initialize( GetPlayerObject( id ) );
	}

	public void SetGrandTrineInput( int id )
	{
		GrandTrineInput input = GameObject.FindObjectOfType<GrandTrineInput>();
		if( input == null ) return;
		input.gameObject.SetActive( true );
		input.Initialize();
	}

	// ヘイストの有効/無効
	public void HasteEnable( bool isEnable )
	{
		mIsHaste = isEnable;
	}

	//------------------------------------------------------------------------
	// 戦闘開始時のリーダースキル
	public void SetBattleStartLeaderSkill( int battleId )
	{
		// Skill activation is checked first; then every enabled slot with an active leader skill
		// shows its effect, marked as self for the quest leader.
		LeaderSkill.CheckSkillAwake( true );
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( !GameResData.player[i].enable ) continue;
			if( LeaderSkill.IsActive( i ) ) SetLeaderSkillEffect( i, i == QuestResData.leaderId );
		}
	}

	// 戦闘開始時の歌（吟遊詩人スキル）が使えるか
	public bool IsEnableSingSkill()
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.IsDownOrDownState() ) continue;
			if( GameResData.player[chara.GetId()].skillData.id == Define.eSkill.s024_Sing ) return true;
		}
		return false;
	}

	public void SetBattleFirstSkill()
	{
		mSingState = 0;
		// Each singer that is not down, in slot order, comes in and gets order number 0, 1, 2 and
		// so on; the wait then starts at one second.
		int order = 0;
		foreach( PlayerChara chara in Members() ){
			if( chara.IsDownOrDownState() ) continue;
			if( GameResData.player[chara.GetId()].skillData.id != Define.eSkill.s024_Sing ) continue;
			chara.SetIn();
			chara.SetBattleFirstSkill( order++ );
		}
		mSingWait = 60f;
	}

	// 歌の演出中（終わったら false）
	public bool SingAction()
	{
		// The wait runs down even while a song plays. The method returns true while any member is
		// still playing a skill, and after that until the wait passes 0.
		mSingWait -= Time.deltaTime * 60f;
		foreach( PlayerChara chara in Members() ){
			if( chara.IsSkillPlaying() ) return true;
		}
		return mSingWait > 0f;
	}

	public void SingMsgInit()
	{
		mSingWait = 60f;
		mSingState = 1;
	}

	public bool SingMsgAction()
	{
		mSingWait -= Time.deltaTime * 60f;
		return mSingWait > 0f;
	}

	// 1人分の歌のメッセージ
	public void SingMsgOne( int id, bool isPremium )
	{
		SingMsgInit();
		UpdateLowAbility( id );
	}

	// 歌の効果が切れた：同じ歌を歌っているキャラがいなければ状態を解除
	public void CheckSing( int singId, bool resetFast )
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.IsSingPlaying( singId ) ) return;
		}
		// Sing states use consecutive ids from singStr, so singId 2 resets singStr + 2, and only
		// once no member still sings it.
		AbilityStateController.ResetState( true, (int)Define.eAbilityEffectType.singStr + singId, resetFast );
	}

	// 状態異常にかかっているキャラの数
	public int GetStatePlayerNum( Define.eStateEffectId stateId )
	{
		int num = 0;
		foreach( PlayerChara chara in Members() ){
			if( chara.IsSetBuff( stateId ) ) num++;
		}
		return num;
	}

	// 魔法コンボ：武器の属性の魔法で追撃する
	public void PlayMagicCombo( GameObject chara, int elementId )
	{
		BattleController.ActionArg arg = new BattleController.ActionArg();
		// The element travels in exParam of the inserted action.
		arg.exParam = elementId;
		BattleCommon.InsertBattleController( chara, null, BattleController.ActionType.skill, 0f, true, arg );
		BattleCommon.StartBattleController();
	}

	public void SingOut( bool isExaNext )
	{
		mSingState = 0;
		foreach( PlayerChara chara in Members() ){
			// Every singer leaves, whether down or not.
			if( GameResData.player[chara.GetId()].skillData.id != Define.eSkill.s024_Sing ) continue;
			chara.SetSingOut( isExaNext );
		}
	}

	// ジョブスキルのパーティボーナス
	public void CalcSkillPartyBonus()
	{
		foreach( PlayerChara chara in Members() ){
			chara.UpdateBaseStatus();
		}
	}

	// 回復アクセサリ
	public void CheckHealUpAccessory()
	{
		foreach( PlayerChara chara in Members() ){
			chara.CheckHealUpAccessory();
		}
	}

	// 出撃時スキルの解除
	public void DownSortieSkill()
	{
		foreach( PlayerChara chara in Members() ){
			chara.DownSortieSkill();
		}
	}

	// ブレイク開始
	public void BreakStart()
	{
		foreach( PlayerChara chara in Members() ){
			chara.BreakStart();
		}
	}

	//------------------------------------------------------------------------
	// ターン開始
	public void TurnStart()
	{
		foreach( PlayerChara chara in Members() ){
			chara.SetPanelNum( -1, -1 );
			chara.ResetSkillBattleNext();
		}
	}

	// 戦場から下がる
	public void SetOutAll()
	{
		foreach( PlayerChara chara in Members() ){
			// Characters playing a premium skill stay on the field.
			if( chara.IsPlayPremiumSkill() ) continue;
			chara.SetOut();
		}
	}

	// 勝利
	public void SetWinAll()
	{
		foreach( PlayerChara chara in Members() ){
			chara.SetWin();
		}
	}

	// ターン終了時の効果（状態異常、アビリティ、プレミアム）
	public void SetEndPhase()
	{
		mEndPhase = eEndPhaseStat.debuff;
		// Each member queues the three end-phase steps in the order debuff, ability, premium, and
		// the battle queue is started once after all of them.
		foreach( PlayerChara chara in Members() ){
			chara.SetEndPhase( eEndPhaseStat.debuff );
			chara.SetEndPhase( eEndPhaseStat.ability );
			chara.SetEndPhase( eEndPhaseStat.premium, GameResData.player[chara.GetId()].jobId );
		}
		BattleCommon.StartBattleController();
	}

	public bool IsEndPhaseEnd()
	{
		// Stops at the first unfinished member. Members before it get CheckEndPremium on each
		// poll, so by the call that returns true it has run for every member.
		foreach( PlayerChara chara in Members() ){
			if( !chara.IsEndPhaseEnd() ) return false;
			chara.CheckEndPremium();
		}
		mEndPhase = eEndPhaseStat.none;
		return true;
	}

	// ターン終了（状態異常と両陣営のアビリティ状態のターン経過）
	public void TurnEnd()
	{
		foreach( PlayerChara chara in Members() ){
			chara.TurnUpdate();
		}
		// The controller is searched for on each call.
		FindObjectOfType<AbilityStateController>().UpdateTurn();
	}

	//------------------------------------------------------------------------
	// 再開時の状態復元
	public void SetResumeContinue()
	{
		foreach( PlayerChara chara in Members() ){
			chara.ContinueState( true );
		}
	}

	// 全滅からの復活（コンティニュー）
	public void SetInvulnerability()
	{
		// Damage and instant death are blocked until SetRevival.
		mIsInvulnerability = true;
		foreach( PlayerChara chara in Members() ){
			chara.SetInvulnerability();
		}
	}

	public bool IsPlayEffect()
	{
		foreach( PlayerChara chara in Members() ){
			if( chara.IsPlayEffect() ) return true;
		}
		return false;
	}

	public void SetRevival()
	{
		// Lifts the block, restores each member and brings it back in; then the face icons are
		// reset for the continue.
		mIsInvulnerability = false;
		foreach( PlayerChara chara in Members() ){
			chara.ContinueState( false );
			chara.InStart();
		}
		if( gobjAttrChara != null ) gobjAttrChara.GetComponent<AttrCharaController>().SetContinue();
	}

	// メメント（オプティマ）の切り替え
	public void SetMementoStatus()
	{
		foreach( PlayerChara chara in Members() ){
			// Members take the defense bonus of the current memento.
			chara.UpdateMementoStatus( QuestResData.memento.defBonus );
		}
	}

	// [EXA]支援モンスター
	public void InitSupportMonster()
	{
		PlayerChara chara = Chara( Define.GuestPartyId );
		if( chara == null ) return;
		// The guest slot becomes EXA support only in EXA quests.
		if( GameResData.questData.isExa ) chara.InitExaSupport();
	}
}
