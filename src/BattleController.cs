/*
 * Runs battle actions and the turn-end sequence. Other code queues ActionData through EntryAction
 * or InsertAction, often via BattleCommon, and StartAction opens the gate. Update then starts
 * actions from the head of the list one at a time, waits for each to end, and runs EndAction to
 * settle enemy deaths. Once the list is empty, UpdateNext moves mNext through player wait, enemy
 * attack, enemy wait, end phase and turn end. It jumps to battle end when all enemies fall, and
 * clears mIsStart when no stage remains. mBattleId counts the quest's battles and is written to
 * the resume data.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// 戦闘の進行（アクションの順番待ちとターンの流れ）
//=============================================================================
public class BattleController : MonoBehaviour
{
	public GameObject			gobjPlayerController;
	public GameObject			gobjEnemyController;
	public GameObject			gobjPicrossMain;
	public GameObject			gobjBreakGauge;

	/// <summary>
	/// アクションの種類
	/// </summary>
	public enum ActionType
	{
		attack,			// 通常攻撃
		exAttack,		// 敵のゲージ技
		skill,			// ジョブスキル
		ability,		// コマンドアビリティ
		premium,		// プレミアムスキル
		message,		// バトルメッセージ（optNum がメッセージID）
		eventAction,	// イベント行動（ActionArg.eventId）
		multiNext,		// マルチプレイの同期待ち
		max
	}

	/// <summary>
	/// アクション終了後の次の段階
	/// </summary>
	public enum ActionNext
	{
		none,
		playerWait,		// キャラの行動終了待ち
		enemyAttack,	// 敵の攻撃登録
		enemyWait,		// 敵の行動終了待ち
		endPhase,		// ターン終了時の効果
		endPhaseWait,	// ターン終了時の効果の終了待ち
		turnEnd,		// ターン終了
		battleEnd,		// 敵全滅
		max
	}

	/// <summary>
	/// アクションの付帯情報
	/// </summary>
	public class ActionArg
	{
		public int			eventId			= -1;
		public int			operationIndex	= -1;
		public GameObject	targetObject	= null;
		public int			exParam			= 0;
	}

	private class ActionData
	{
		public GameObject	actor;
		public GameObject	target;
		public ActionType	type;
		public float		optNum;
		public ActionArg	arg;
		public bool			isForce;
		public bool			isStart;
	}

	/// <summary>
	/// First in, first out: index 0 runs next.
	/// </summary>
	private List<ActionData>	mActionList = new List<ActionData>();
	private ActionData			mNowAction;
	/// <summary>
	/// Update does nothing while this is false. StartAction sets it; ResetStack and the final
	/// stages of UpdateNext clear it.
	/// </summary>
	private bool				mIsStart;
	private ActionNext			mNext = ActionNext.none;
	private int					mBattleId;
	/// <summary>
	/// The sortie order within the turn, handed to each character by SetCharacter.
	/// </summary>
	private int					mSortieCnt;
	private int					mPaintCount;
	private int					mAttackCount;
	private bool				mIsDeadRevivalWait;
	private bool				mIsBattleEnd;

	//------------------------------------------------------------------------
	// クエスト開始時
	public void InitializeStart()
	{
		mBattleId = 0;
		// A resumed quest continues at the saved battle number instead of 0.
		if( GameResData.questData.isResume ){
			mBattleId = QuestResData.resumeBattle.BattleNum;
		}
		ResetStack();
		mNext = ActionNext.none;
		mIsBattleEnd = false;
		mSortieCnt = 0;
		mPaintCount = 0;
		mAttackCount = 0;
	}

	// [EXA]再挑戦
	public void InitReStart( bool isRetry )
	{
		ResetStack();
		mNext = ActionNext.none;
		mIsBattleEnd = false;
		mSortieCnt = 0;
		// A retry keeps the current battle; otherwise the quest restarts from battle 0.
		if( !isRetry ){
			mBattleId = 0;
		}
	}

	// 次のバトルへ
	public void NextInit( bool isChocobo )
	{
		// 再開したボス戦は登場演出の終わりにここへ来る（バトルはまだ終わっていない）：そのバトルのまま
		if( !isChocobo && mIsBattleEnd ){
			mBattleId++;
		}
		// Saved so that a resume returns to this battle.
		QuestResData.resumeBattle.BattleNum = mBattleId;
		mNext = ActionNext.none;
		mIsBattleEnd = false;
		mSortieCnt = 0;
	}

	public int GetNowBattleId()
	{
		return mBattleId;
	}

	public bool IsLastBattle()
	{
		// True from the last entry on: with 3 battles, for ids 2 and above.
		return mBattleId >= GameResData.questBattleData.Length - 1;
	}

	// ボス戦か（バトル種別 1）
	public bool IsBossBattle()
	{
		if( GameResData.questData.isChocoboDungeon ) return GameResData.chocoboData != null && GameResData.chocoboData.isBoss;
		// 勝ったバトルの後（ドロップ表示の終わり）は、次のバトルがボスか
		int battleId = mIsBattleEnd ? mBattleId + 1 : mBattleId;
		// Out-of-range ids, including the one after the last battle, are never boss battles.
		if( GameResData.questBattleData == null || GameResData.questBattleData.Length <= battleId ) return false;
		return GameResData.questBattleData[battleId].kind == 1;
	}

	//------------------------------------------------------------------------
	// アクション登録
	public void EntryAction( GameObject actor, GameObject target, ActionType type, float optNum, ActionArg arg, bool isForce )
	{
		ActionData data = MakeAction( actor, target, type, optNum, arg, isForce );
		mActionList.Add( data );
	}

	public void InsertAction( GameObject actor, GameObject target, ActionType type, float optNum, bool isNext, ActionArg arg = null, bool isForce = false )
	{
		ActionData data = MakeAction( actor, target, type, optNum, arg, isForce );
		// isNext は同じ種類の先頭登録の後ろに並べる
		int index = 0;
		// isNext false puts the action first. isNext true puts it after the run of same-type
		// actions at the head, so inserting premium into [premium, premium, attack] lands at index
		// 2.
		if( isNext ){
			while( index < mActionList.Count && mActionList[index].type == type ) index++;
		}
		mActionList.Insert( index, data );
	}

	private ActionData MakeAction( GameObject actor, GameObject target, ActionType type, float optNum, ActionArg arg, bool isForce )
	{
		ActionData data = new ActionData();
		data.actor = actor;
		data.target = target;
		data.type = type;
		data.optNum = optNum;
		// A null arg is replaced by defaults, so ResetAction can read arg.eventId on every action.
		data.arg = arg != null ? arg : new ActionArg();
		data.isForce = isForce;
		return data;
	}

	public void StartAction()
	{
		mIsStart = true;
	}

	public void ResetStack()
	{
		mActionList.Clear();
		mNowAction = null;
		mIsStart = false;
	}

	// 指定キャラのアクションを取り消す
	public void ResetAction( bool isPlayer, int id, ActionType type, int eventId )
	{
		// eventId -1 removes matching actions whatever their event. An id of -1 in IsActorMatch
		// matches the whole side.
		mActionList.RemoveAll( a => IsActorMatch( a, isPlayer, id ) && a.type == type && ( eventId == -1 || a.arg.eventId == eventId ) );
	}

	public void ResetPlayerAction()
	{
		mActionList.RemoveAll( a => IsPlayerActor( a.actor ) );
	}

	private bool IsActorMatch( ActionData a, bool isPlayer, int id )
	{
		if( a.actor == null ) return false;
		if( isPlayer ){
			if( !IsPlayerActor( a.actor ) ) return false;
			return id == -1 || a.actor.GetComponent<PlayerChara>().GetId() == id;
		}
		if( !IsEnemyActor( a.actor ) ) return false;
		return id == -1 || a.actor.GetComponent<Enemy>().GetId() == id;
	}

	// 味方か敵かは BattleCharaCommon の種別で見る（どちらのスクリプトを持つかでは見ない）
	private static bool IsPlayerActor( GameObject actor )
	{
		if( actor == null ) return false;
		BattleCharaCommon common = actor.GetComponent<BattleCharaCommon>();
		return common != null && common.IsPlayer();
	}

	private static bool IsEnemyActor( GameObject actor )
	{
		if( actor == null ) return false;
		BattleCharaCommon common = actor.GetComponent<BattleCharaCommon>();
		return common != null && !common.IsPlayer();
	}

	// 実行中か登録されているアクションがあるか
	public bool IsAction()
	{
		return mNowAction != null || mActionList.Count > 0;
	}

	// ターン終了の処理中か
	public bool IsPlayAction()
	{
		return mNext != ActionNext.none;
	}

	public bool IsTurnEnd()
	{
		// A turn is over only when no stage is pending and nothing is queued or running.
		return mNext == ActionNext.none && !IsAction();
	}

	public bool IsBattleEnd()
	{
		return mIsBattleEnd;
	}

	public void SetWaitStatus( ActionNext next )
	{
		mNext = next;
	}

	//------------------------------------------------------------------------
	// パズルのラインが揃ったキャラを出陣させる。戻り値は出陣の順番（1から）
	//	ofs		ラインの塗りマス数 -1
	public int SetCharacter( int id, int ofs )
	{
		GameObject player = BattleCommon.GetPlayerObject( id );
		// 空きの枠は出陣しない
		if( player == null || !GameResData.player[id].enable ) return 0;
		PlayerChara chara = player.GetComponent<PlayerChara>();
		mSortieCnt++;
		chara.SetPanelNum( ofs, mSortieCnt );
		// A character that can't act still takes the next sortie number, but no attack is queued
		// for it.
		if( chara.IsCanNotAction() ){
			return mSortieCnt;
		}
		// The attack carries ofs as its optNum.
		EntryAction( player, null, ActionType.attack, ofs, null, false );
		StartAction();
		return mSortieCnt;
	}

	// 塗ったマス数（アビリティのチャージ）
	public void AddCACount( int num )
	{
		gobjPlayerController.GetComponent<PlayerCharaController>().AddCaCount( num );
	}

	// 塗るたびの経過（敵の毒カウント）
	public void AddPaintCount()
	{
		mPaintCount++;
		gobjEnemyController.GetComponent<EnemyController>().AddPaintCount();
	}

	// 間違えた回数
	public void AddAttackCount( int num )
	{
		mAttackCount += num;
		QuestResData.attackNum += num;
		gobjEnemyController.GetComponent<EnemyController>().AddAttackCount( num );
	}

	//------------------------------------------------------------------------
	// 敵が倒れた時の確認：生存している敵がいなければ残りの攻撃を取り消す
	public void DeadCheck()
	{
		// Queued attacks stay while any enemy is alive by the computed check or a dead revival is
		// pending. Otherwise attacks, skills and enemy gauge attacks are dropped, while abilities,
		// messages, events and premium skills stay.
		if( BattleCommon.GetEnemyObjects( true ) != null ) return;
		if( gobjEnemyController.GetComponent<EnemyController>().IsDeadRevival() ) return;
		mActionList.RemoveAll( a => a.type == ActionType.attack || a.type == ActionType.skill || a.type == ActionType.exAttack );
	}

	// 蘇生待ちの終了
	public void ResetDeadRevialEnd()
	{
		mIsDeadRevivalWait = false;
	}

	//------------------------------------------------------------------------
	// パズル完成：ターン終了の流れを開始する
	public void SetTurnEnd()
	{
		// ブレイクゲージは次のパズルの最初のタッチまで減らない
		gobjBreakGauge.GetComponent<BreakGauge>().NextStartWait();
		// The gauge wait is set on every call, but a turn-end flow already under way is not
		// restarted.
		if( mNext != ActionNext.none ) return;
		mNext = ActionNext.playerWait;
		StartAction();
	}

	// ターン開始時の処理
	public void SetTurnStart()
	{
		mSortieCnt = 0;
		mPaintCount = 0;
		QuestResData.turnDamageNum = 0;
		QuestResData.turnDamageTotal = 0;
		gobjPlayerController.GetComponent<PlayerCharaController>().TurnStart();
		gobjEnemyController.GetComponent<EnemyController>().SetBattleStart();
		StartAction();
	}

	//------------------------------------------------------------------------
	void Update()
	{
		if( !mIsStart ) return;

		// 実行中のアクション
		if( mNowAction != null ){
			// The running action blocks the queue until it reports its end. EndAction then settles
			// enemy deaths before the next action starts.
			if( !IsActionEnd( mNowAction ) ) return;
			EndAction( mNowAction );
			mNowAction = null;
		}

		// 演出待ち
		if( BattleMsgWait() ) return;
		if( gobjEnemyController.GetComponent<EnemyController>().IsAddingWait() ) return;
		if( mIsDeadRevivalWait ) return;

		// 次のアクション
		while( mActionList.Count > 0 ){
			// Actions that PlayAction refuses are dropped, and the next one is tried in the same
			// frame. Only an empty list lets UpdateNext run.
			ActionData data = mActionList[0];
			mActionList.RemoveAt( 0 );
			if( PlayAction( data ) ){
				mNowAction = data;
				return;
			}
		}

		UpdateNext();
	}

	private bool BattleMsgWait()
	{
		BattleMsg msg = gameObject.GetComponent<BattleMsg>();
		return msg != null && msg.IsActive() && msg.IsProcStop();
	}

	// アクション開始。実行しない（できない）場合は false
	private bool PlayAction( ActionData data )
	{
		switch( data.type ){
		case ActionType.message:
			// Unknown message ids are dropped, as are multiplayer sync waits in single play.
			if( !MasterData.BattleMsgData.ContainsKey( (int)data.optNum ) ) return false;
			BattleMsg.SetMsg( (int)data.optNum );
			data.isStart = true;
			return true;
		case ActionType.multiNext:
			// 単独プレイでは同期の相手がいない
			if( !GameResData.questData.isMulti ) return false;
			data.isStart = true;
			return true;
		}

		// The side is decided by BattleCharaCommon. Actions with no actor, or whose actor lacks
		// that component, are dropped.
		if( data.actor == null ) return false;
		BattleCharaCommon common = data.actor.GetComponent<BattleCharaCommon>();
		if( common == null ) return false;
		PlayerChara chara = common.IsPlayer() ? data.actor.GetComponent<PlayerChara>() : null;
		Enemy enemy = common.IsPlayer() ? null : data.actor.GetComponent<Enemy>();

		if( chara != null ){
			// Forced, event and premium actions run even when the character is down or HP is 0.
			if( !data.isForce && data.type != ActionType.eventAction && data.type != ActionType.premium ){
				if( chara.IsDownOrDownState() || HpController.GetNowHp() == 0 ) return false;
			}
			// Attacks and skills need at least one enemy alive by the computed check.
			if( ( data.type == ActionType.attack || data.type == ActionType.skill ) && BattleCommon.GetEnemyObjects( true ) == null ){
				return false;
			}
			if( data.type == ActionType.attack || data.type == ActionType.skill || data.type == ActionType.ability ){
				chara.SetIn();
			}
		}
		if( enemy != null ){
			// Enemy actions other than events need the enemy to be alive or transparent, and HP
			// above 0.
			if( data.type != ActionType.eventAction && !enemy.IsLiveOrTransparency() ) return false;
			if( HpController.GetNowHp() == 0 && data.type != ActionType.eventAction ) return false;
		}

		common.SetOptNum( data.optNum );
		switch( data.type ){
		case ActionType.attack:
			common.SetAttackCommon( data.target, data.optNum, data.arg );
			break;
		case ActionType.exAttack:
			common.SetSpAttackCommon( data.target, data.optNum, data.arg );
			break;
		case ActionType.skill:
			common.SetSkillAttackCommon( data.target, data.optNum );
			break;
		case ActionType.ability:
			common.SetCommandAbilityCommon( data.target );
			break;
		case ActionType.premium:
			// A premium action from an enemy actor is dropped.
			if( chara == null ) return false;
			// カットイン（登場）から、その終わりにスキル（PlayerChara の Update）
			chara.PlayCutInPlremiumSkill();
			break;
		case ActionType.eventAction:
			common.SetEventCommon( data.target, data.optNum, data.arg );
			break;
		}
		data.isStart = true;
		return true;
	}

	private bool IsActionEnd( ActionData data )
	{
		switch( data.type ){
		case ActionType.message:
			// A message ends when BattleMsg is no longer active. A sync wait ends when the
			// multiplay manager reports IsActive. A premium action ends when its skill stops
			// playing.
			return !gameObject.GetComponent<BattleMsg>().IsActive();
		case ActionType.multiNext:
			return PffMultiPlay.PffmpManager.GetPffmpManager().IsActive;
		case ActionType.premium:
			return !data.actor.GetComponent<PlayerChara>().IsPlayPremiumSkill();
		}
		if( data.actor == null ) return true;
		BattleCharaCommon common = data.actor.GetComponent<BattleCharaCommon>();
		if( data.type == ActionType.eventAction ){
			// An event action must finish both the event and the action itself.
			return !common.IsPlayEvnet() && common.IsActionEnd();
		}
		return common.IsActionEnd();
	}

	// アクション終了後：敵の生死を確定させる
	private void EndAction( ActionData data )
	{
		EnemyController ec = gobjEnemyController.GetComponent<EnemyController>();
		ec.AttackEndLifeCheck();
		DeadCheck();
	}

	//------------------------------------------------------------------------
	// ターン終了の流れ
	private void UpdateNext()
	{
		EnemyController ec = gobjEnemyController.GetComponent<EnemyController>();
		PlayerCharaController pc = gobjPlayerController.GetComponent<PlayerCharaController>();

		// 敵の全滅
		if( ec.mIsEndFast && mNext != ActionNext.none && mNext != ActionNext.battleEnd ){
			mNext = ActionNext.battleEnd;
		}

		switch( mNext ){
		case ActionNext.none:
			mIsStart = false;
			break;

		case ActionNext.playerWait:
			// These stages (playerWait, enemyWait and endPhaseWait) stay where they are, frame
			// after frame, while HP is 0.
			if( HpController.GetNowHp() == 0 ) return;
			pc.SetOutAll();
			mNext = ActionNext.enemyAttack;
			break;

		case ActionNext.enemyAttack:
			ec.AddTurn();
			ec.SetChargeAttackPanel();
			mNext = ActionNext.enemyWait;
			break;

		case ActionNext.enemyWait:
			if( HpController.GetNowHp() == 0 ) return;
			if( !ec.IsEnemyAnimEnd() ) return;
			// enemyWait runs the end phase itself and jumps straight to endPhaseWait. The endPhase
			// stage does the same and is entered only through SetWaitStatus.
			ec.SetEndPhase();
			pc.SetEndPhase();
			mNext = ActionNext.endPhaseWait;
			break;

		case ActionNext.endPhase:
			ec.SetEndPhase();
			pc.SetEndPhase();
			mNext = ActionNext.endPhaseWait;
			break;

		case ActionNext.endPhaseWait:
			if( !ec.IsEndPhaseEnd() || !pc.IsEndPhaseEnd() ) return;
			if( HpController.GetNowHp() == 0 ) return;
			ec.TurnEndUpdate();
			ec.TurnEndOperation();
			mNext = ActionNext.turnEnd;
			break;

		case ActionNext.turnEnd:
			pc.TurnEnd();
			// Both the quest turn count and the resume total go up once per turn.
			QuestResData.battleTurn++;
			QuestResData.resumeBattle.totalTurn++;
			gameObject.GetComponent<BattleMain>().UpdateTurn();
			mNext = ActionNext.none;
			mIsStart = false;
			break;

		case ActionNext.battleEnd:
			if( !ec.mIsEnd ) return;
			// Keeps the win handling from running twice for the same battle; NextInit clears the
			// flag.
			if( mIsBattleEnd ) return;
			mIsBattleEnd = true;
			mNext = ActionNext.none;
			mIsStart = false;
			ResetStack();
			pc.SetWinAll();
			// Quest clear follows only the last battle, and never in endless play or in
			// isChocoboDungeon quests. SetNext is called after every win.
			if( IsLastBattle() && !Menu_PartyScript.IsEndless && !GameResData.questData.isChocoboDungeon ){
				gameObject.GetComponent<BattleMain>().SetQuestClear();
			}
			gameObject.GetComponent<BattleMain>().SetNext();
			break;
		}
	}
}
