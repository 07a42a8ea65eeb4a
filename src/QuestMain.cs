/*
 * Runs one quest as a per-frame state machine in Update. It initializes the battle objects, waits
 * for them to finish loading, then alternates puzzle turns (question, puzzle) with battle
 * resolution (battle), and leaves through clear, continue or give-up. Public methods such as
 * SetNextBattle, SetQuestClear, PlayerLose, SetContinue and SetEndFast change the state from
 * outside Update. Exa and multiplayer checks run at the top of every Update. The Chocobo dungeon
 * instead loops through a map driven by static events and server requests, and endless quests wait
 * on QuestEndlessProc. SaveResume snapshots party, enemies, drops and gauges into
 * QuestResData.resumeBattle, except in Exa, multiplayer and Chocobo dungeon quests.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

//=============================================================================
// クエストの進行（パズルと戦闘の切り替え、勝敗、コンティニュー、中断）
//=============================================================================
public class QuestMain : MonoBehaviour
{
	public GameObject			gobjBattleMain;		// BattleMain, BattleController, BattleCommon
	public GameObject			gobjPlayerController;
	public GameObject			gobjEnemyController;
	public GameObject			gobjAttrChara;
	public GameObject			gobjHpController;
	public GameObject			gobjBreakGauge;
	public GameObject			gobjBattleBg;
	public GameObject			gobjInput;			// パズルの入力
	public GameObject			gobjMask;			// 入力を止めるマスク
	public GameObject			gobjFeverBg;		// ブレイク中の背景
	public GameObject			gobjContinueWindow;	// コンティニュー確認
	public GameObject			gobjQuestClear;		// クリア画面
	public GameObject			gobjMsgWindow;		// バトルのメッセージ
	public UILabel				textContinue;		// コンティニュー確認の文言
	public GameObject			gobjChocoboLvUp;	// チョコボダンジョンの経験値とレベルアップ
	public GameObject			gobjChocoboEscape;	// チョコボダンジョンの戦闘の逃走ボタン

	private enum eState
	{
		init,
		load,
		start,
		question,
		puzzle,
		battle,
		battleNext,
		lose,
		continueWait,
		giveUpWait,
		clear,
		end,
		exaWait,		// [EXA]時間切れ・結果の送信後
		endlessWait,	// [ENDLESS]戦闘結果の送信後
		chocoboMap,			// チョコボダンジョン：マップを歩いている
		chocoboBattleStart,	// チョコボダンジョン：戦闘開始の通信待ち
		chocoboBattleEnd,	// チョコボダンジョン：戦闘終了の通信待ち
		chocoboLvUp,		// チョコボダンジョン：経験値の演出
	}
	/// <summary>
	/// Update only has cases for some states; in exaWait, end, battleNext, chocoboMap and
	/// question-less gaps it does nothing until an outside call or event moves it on.
	/// </summary>
	private eState				mState = eState.init;
	/// <summary>
	/// Puzzle data returned by QuestionController.LoadQuestion; hint numbers and colours are
	/// computed from it.
	/// </summary>
	private PrsEditor.Prs_Play	mPrs;
	/// <summary>
	/// Name of a fixed puzzle to load next. Empty means a generated puzzle is requested first. It
	/// is cleared after each load, so a name applies to a single puzzle.
	/// </summary>
	private string				mLoadQuestion = string.Empty;
	/// <summary>
	/// Lets the puzzle state end the turn before the puzzle is complete. It is set by SetEndFast
	/// and cleared by InitQuest, SetNextBattle and ExaRestart.
	/// </summary>
	private bool				mIsEndFast;
	/// <summary>
	/// Set by SetQuestClear so that SetClearStatus stores State 2 instead of 1.
	/// </summary>
	private bool				mIsClear;
	/// <summary>
	/// Makes PaintController and HintController initialize once, on the first StartQuestion.
	/// </summary>
	private bool				mIsPaintInit;
	private bool				mIsPremiumScene;
	private bool				mIsPremiumPlay;		// プレミアムスキルの再生中（終われば入力を戻す）
	/// <summary>
	/// Non-null while a continue request is in flight; OnContinueYes and OnContinueNo ignore
	/// presses until it is cleared again.
	/// </summary>
	private Quest_continue		mContinueApi;
	private Quest_tonzura		mGiveUpApi;

	//------------------------------------------------------------------------
	void Start()
	{
		mState = eState.init;
	}

	/// <summary>
	/// UpdateMulti is skipped in init, because the init case is where the multiplayer manager is
	/// first obtained through GetInstance.
	/// </summary>
	void Update()
	{
		if( GameResData.questData.isExa ) UpdateExa();
		if( GameResData.questData.isMulti && mState != eState.init ) UpdateMulti();
		switch( mState ){
		case eState.init:
			// The Chocobo dungeon skips InitQuest here; OnChocoboBattleTap runs it when the first
			// battle is chosen.
			if( Menu_PartyScript.IsChocoboDungeon ){
				ChocoboStart();
				mState = eState.chocoboMap;
				break;
			}
			if( GameResData.questData.isMulti ){
				// マルチプレイ：部屋の全員の進行をそろえるマネージャーを作り、戦闘に入ったことを送る
				// （マッチングが止めたメッセージの受信もここで再開する）
				PffMultiPlay.PffmpManager.GetInstance();
				PffMultiPlay.PffmpManager.GetPffmpManager().InitBattleStart();
			}
			InitQuest();
			mState = eState.load;
			break;

		case eState.chocoboBattleStart:
			UpdateChocoboBattleStart();
			break;

		case eState.chocoboBattleEnd:
			UpdateChocoboBattleEnd();
			break;

		case eState.chocoboLvUp:
			// Stays in chocoboLvUp while the level-up controller reports it is active, then hides
			// it and goes back to the map.
			if( gobjChocoboLvUp.GetComponent<ChocoboLvUpController>().IsActiveUpdate() ) return;
			gobjChocoboLvUp.SetActive( false );
			ChocoboReturnMap();
			break;

		case eState.load:
			// All three controllers must report initialization done. In multiplayer, the own phase
			// must also be BattleStartPlayer and not yet ended; IsMultiPhase always passes outside
			// multiplayer.
			if( !gobjPlayerController.GetComponent<PlayerCharaController>().IsInitializeEnd() ) return;
			if( !gobjEnemyController.GetComponent<EnemyController>().IsInitializeEnd() ) return;
			if( !gobjBattleMain.GetComponent<BattleMain>().IsInitializeEnd() ) return;
			if( !IsMultiPhase( PffMultiPlay.ePffmpPhase.BattleStartPlayer ) ) return;
			mState = eState.start;
			break;

		case eState.start:
			{
				BattleMain battle = gobjBattleMain.GetComponent<BattleMain>();
				battle.StartSet();
				battle.SetBattleTurn();
				battle.CheckBossEffect();
				// The BGM change is only checked when no boss entrance effect is playing.
				if( !battle.IsBossEffect() ) battle.CheckBgmChange();
				battle.SetBattleStartSkill();
				// [EXA]制限時間を動かす（開始スキルがあるときはその後で BattleMain が動かす）
				if( GameResData.questData.isExa && !battle.IsPlaySing() ) ExaTimer.TimerActive( true );
				gobjEnemyController.GetComponent<EnemyController>().SetScene( false );
				// Saving here gives a resume point before the first puzzle of the battle.
				SaveResume();
				mState = eState.question;
			}
			break;

		case eState.question:
			// The next puzzle waits for the tutorial, the boss effect, skills and the battle
			// controller to be idle. In multiplayer it also waits for the JsEffectBeforeAction
			// phase.
			if( !TutorialCommon.IsNextQuestion() ) return;
			if( gobjBattleMain.GetComponent<BattleMain>().IsBossEffect() ) return;
			if( gobjBattleMain.GetComponent<BattleMain>().IsSkillPlaying() ) return;
			if( BattleCommon.IsActiveBattleController() ) return;
			if( !IsMultiPhase( PffMultiPlay.ePffmpPhase.JsEffectBeforeAction ) ) return;
			StartQuestion();
			mState = eState.puzzle;
			break;

		case eState.puzzle:
			// Pairs with PremiumSkillScene(false, true), which left input off during the skill;
			// input comes back once the battle controller is no longer active.
			if( mIsPremiumPlay && !BattleCommon.IsActiveBattleController() ){
				mIsPremiumPlay = false;
				SceneEnable( true );
			}
			// パズルが完成するか、敵が全滅したらターン終了へ
			if( !gameObject.GetComponent<QuestionController>().IsComplate() && !mIsEndFast ) return;
			EndQuestion();
			mState = eState.battle;
			break;

		case eState.battle:
			{
				BattleController ctrl = gobjBattleMain.GetComponent<BattleController>();
				if( !ctrl.IsTurnEnd() ) return;
				// Marks this player's turn as done, so UpdateMulti can send the action result in
				// the ActionPlayer phase.
				mMultiTurnEnd = GameResData.questData.isMulti;
				TutorialCommon.SetBattleEnd();
				if( ctrl.IsBattleEnd() ){
					// 敵全滅：ドロップ表示の後 BattleMain から次のバトルかクリアが呼ばれる
					mMultiBattleWon = mMultiTurnEnd;
					mState = eState.battleNext;
					return;
				}
				SaveResume();
				mState = eState.question;
			}
			break;

		case eState.continueWait:
			UpdateContinue();
			break;

		case eState.giveUpWait:
			// Polls the static result of the give-up request until it equals 1, then deletes the
			// saved resume data and loads the main menu.
			if( Quest_tonzura.errorCode != 1 ) return;
			QuestSave.Reset();
			mState = eState.end;
			SeqList.MainMenu.EntryLoading();
			break;

		case eState.clear:
			break;

		case eState.endlessWait:
			UpdateEndless();
			break;
		}
	}

	//------------------------------------------------------------------------
	// クエスト開始の初期化（パーティとクエストのデータは編成画面で用意されている）
	private void InitQuest()
	{
		// Per-quest totals are zeroed on every start, including a resume; the resume branch then
		// restores gil and elements on top.
		QuestResData.dropData.Reset();
		QuestResData.battleDropTmp.Reset();
		QuestResData.paintNum = 0;
		QuestResData.attackNum = 0;
		QuestResData.abilityKillNum = 0;
		QuestResData.gilStealTotal = 0;
		QuestResData.frogTotal = 0;
		QuestResData.continueNum = 0;
		if( GameResData.questData.isResume ){
			QuestSave.Load( false );
			QuestSave.LoadDropData();
			Memento.SetMemento( QuestResData.resumeBattle.Memento );
			// 中断までのバトルで得たギルと属性
			QuestResData.dropData.gil = QuestResData.resumeBattle.gil;
			// The loop is bounded by both array lengths, so arrays of different sizes are copied
			// only as far as the shorter one.
			for( int i = 0; i < QuestResData.dropData.element.Length && i < QuestResData.resumeBattle.element.Length; i++ ){
				QuestResData.dropData.element[i] = (Define.eElement)QuestResData.resumeBattle.element[i];
			}
		}
		else{
			QuestResData.resumeBattle = new ResumeData.BattleResume();
			// Exa quests start with IsPlaying false; SaveResume also never writes them.
			QuestResData.resumeBattle.IsPlaying = !GameResData.questData.isExa;	// [EXA]中断データを持たない（SaveResume と同じ）
			// 選んでいるメメントの効果（ブレイクゲージの溜まりなど）
			Memento.SetMemento( (int)QuestResData.memento.type );
		}
		// The enemy array is created once with Define.EnemyMax empty entries and is reused by
		// later quests.
		if( GameResData.enemy == null ){
			GameResData.enemy = new GameResData.CharaStatus[Define.EnemyMax];
			for( int i = 0; i < GameResData.enemy.Length; i++ ) GameResData.enemy[i] = new GameResData.CharaStatus();
		}

		// パーティのHPと回復力
		int totalHp = 0;
		int totalInt = 0;
		// Only enabled slots with a job (jobId not -1) count. For example, members with hp 1200
		// and 800 give a total HP of 2000.
		for( int i = 0; i < Define.PartyMax; i++ ){
			if( !GameResData.player[i].enable || GameResData.player[i].jobId == -1 ) continue;
			totalHp += (int)GameResData.player[i].hp;
			totalInt += (int)GameResData.player[i].intelligence;
		}
		HpController.SetPlayerHp( totalHp, totalInt );
		LeaderSkill.CalcUpdate();

		// メッセージ窓（MsgWindow.SetMessage などの静的な窓口が使う）
		gobjMsgWindow.GetComponent<MsgWindow>().Initialize();
		gobjBreakGauge.GetComponent<BreakGauge>().Initialize();
		gobjAttrChara.GetComponent<AttrCharaController>().Initialize();
		gobjPlayerController.GetComponent<PlayerCharaController>().Initialize();
		gobjBattleMain.GetComponent<BattleMain>().Initialize();
		// 回復量の表示（RecoveryController.SetRecovery の静的な窓口が使う）
		gobjBattleMain.transform.Find( "gobjRecovery" ).GetComponent<RecoveryController>().Initialize();
		// The current battle id is taken after BattleMain.Initialize and picks the enemies,
		// background and tutorial start.
		int battleId = gobjBattleMain.GetComponent<BattleController>().GetNowBattleId();
		gobjEnemyController.GetComponent<EnemyController>().InitCharacter( battleId );
		gobjBattleBg.GetComponent<BattleBgController>().BgChange( battleId );
		gameObject.GetComponent<QuestionController>().Initialize();
		// このクエストのチュートリアル(あればバトルの始めに動く)
		TutorialCommon.Create( TutorialCommon.eTutoType.quest );
		TutorialCommon.SetStart( battleId );
		mIsEndFast = false;
		mIsClear = false;
		gobjContinueWindow.SetActive( false );
		// Input stays off until StartQuestion enables it at the start of the first puzzle.
		SceneEnable( false );
	}

	// 問題を作ってパズル開始
	private void StartQuestion()
	{
		QuestionController question = gameObject.GetComponent<QuestionController>();
		mMultiTurnEnd = false;		// 前のターンの終わりは送った（ターン終了の動作が送ることもある）
		TutorialCommon.SetRandomMondai();
		// A puzzle is generated only when no fixed name is set; LoadQuestion then receives the
		// empty string.
		if( mLoadQuestion == string.Empty ) gameObject.GetComponent<QuestionCreater>().QuestionCreateReq();
		mPrs = question.LoadQuestion( mLoadQuestion );
		mLoadQuestion = string.Empty;
		// Paint and hint controllers need the first loaded puzzle, so they initialize here rather
		// than in InitQuest.
		if( !mIsPaintInit ){
			gameObject.GetComponent<PaintController>().Initialize();
			gameObject.GetComponent<HintController>().Initialize();
			mIsPaintInit = true;
		}
		question.FieldReset();
		gameObject.GetComponent<HintController>().UpdateHintNum( mPrs );
		gameObject.GetComponent<HintController>().UpdateHintColor( mPrs );
		gobjBattleMain.GetComponent<BattleController>().SetTurnStart();
		gobjBattleMain.GetComponent<BattleMain>().NextQuestionStart();
		gobjBattleMain.GetComponent<BattleMain>().SingCheck();
		// Input and the timer are enabled last, after the battle turn has been started.
		question.SetInputEnable( true );
		question.SetTimeEnable( true );
		SceneEnable( true );
	}

	// パズル完成：ターン終了
	private void EndQuestion()
	{
		QuestionController question = gameObject.GetComponent<QuestionController>();
		// The premium gauge is checked before input is turned off.
		question.CheckPremiumGauge();
		question.SetInputEnable( false );
		gobjBattleMain.GetComponent<BattleMain>().SetQuestionClear();
		SceneEnable( false );
		// The battle state then waits for BattleController.IsTurnEnd.
		gobjBattleMain.GetComponent<BattleController>().SetTurnEnd();
	}

	//------------------------------------------------------------------------
	// パズル入力の有効/無効
	public void SceneEnable( bool isEnable, bool isMask = false )
	{
		// The mask shows only when input is off and isMask is true. For example,
		// SceneEnable(false, true) hides input and shows the mask, while SceneEnable(false) hides
		// both.
		if( gobjInput != null ) gobjInput.SetActive( isEnable );
		if( gobjMask != null ) gobjMask.SetActive( !isEnable && isMask );
		gameObject.GetComponent<QuestionController>().SetInputEnable( isEnable );
	}

	// ブレイク中の背景
	public void SetFeverBg( bool isFever )
	{
		if( gobjFeverBg != null ) gobjFeverBg.SetActive( isFever );
	}

	// 敵の全滅（演出前）
	public void SetEndFast()
	{
		mIsEndFast = true;
		// Input stops at once, and the puzzle case ends the turn on its next frame even though the
		// puzzle is unfinished.
		gameObject.GetComponent<QuestionController>().SetInputEnable( false );
	}

	// 問題を作り直す（isCreate で新しい問題）
	//	isFull		全マス埋まった5x5（クリスタルコアなど）
	public void Set5x5Question( bool isFull, bool isCreate = false )
	{
		QuestionController question = gameObject.GetComponent<QuestionController>();
		// isFull takes priority over isCreate. A new puzzle refreshes the hint numbers but not the
		// hint colours.
		if( isFull ){
			question.SetClaerPanel();
			return;
		}
		if( isCreate ){
			mPrs = question.LoadQuestion( string.Empty );
			question.FieldReset();
			gameObject.GetComponent<HintController>().UpdateHintNum( mPrs );
		}
		else{
			question.FieldReset();
		}
	}

	// チュートリアルなど決まった問題を読む
	public void SetLoadQuestion( string name )
	{
		mLoadQuestion = name;
		// During the puzzle the named puzzle replaces the current one at once; otherwise the name
		// waits for the next StartQuestion.
		if( mState == eState.puzzle ){
			mPrs = gameObject.GetComponent<QuestionController>().LoadQuestion( name );
			gameObject.GetComponent<QuestionController>().FieldReset();
			gameObject.GetComponent<HintController>().UpdateHintNum( mPrs );
			mLoadQuestion = string.Empty;
		}
	}

	public bool IsClear()
	{
		// Reports puzzle completion, not the quest-clear flag mIsClear.
		return gameObject.GetComponent<QuestionController>().IsComplate();
	}

	// プレミアムスキル選択中の切り替え。パズル中でなければ開けない
	public bool PremiumSkillScene( bool isOpen, bool isPlay )
	{
		if( isOpen ){
			// Opening is refused outside the puzzle state. When open, the timer pauses and input
			// is replaced by the mask.
			if( mState != eState.puzzle ) return false;
			mIsPremiumScene = true;
			gameObject.GetComponent<QuestionController>().SetTimeEnable( false );
			SceneEnable( false, true );
			return true;
		}
		mIsPremiumScene = false;
		// When a skill was chosen (isPlay), input stays off and the puzzle case restores it after
		// playback. When the window is just closed, input returns at once.
		mIsPremiumPlay = isPlay;
		gameObject.GetComponent<QuestionController>().SetTimeEnable( true );
		if( !isPlay && mState == eState.puzzle ) SceneEnable( true );
		return true;
	}

	//------------------------------------------------------------------------
	// バトルの結果をクエスト全体に記録
	public void SetClearStatus( int battleId )
	{
		// The turn count is stored only when the array exists and battleId is inside its length.
		if( QuestResData.resumeBattle.turnNum != null && battleId < QuestResData.resumeBattle.turnNum.Length ){
			QuestResData.resumeBattle.turnNum[battleId] = QuestResData.battleTurn;
		}
		QuestResData.resumeBattle.BattleNum = battleId;
		QuestResData.resumeBattle.State = mIsClear ? 2 : 1;
		SaveResume();
	}

	// 次のバトル開始
	public void SetNextBattle( int battleId )
	{
		mIsEndFast = false;
		// 再開したボス戦（登場演出の終わり、バトルの途中）は中断データの敵のまま
		if( mState != eState.question && mState != eState.puzzle ) GameResData.questData.isResume = false;
		gobjEnemyController.GetComponent<EnemyController>().InitCharacter( battleId );
		gobjBattleBg.GetComponent<BattleBgController>().BgChange( battleId );
		TutorialCommon.SetStart( battleId );
		gobjPlayerController.GetComponent<PlayerCharaController>().SetOutAll();
		gobjAttrChara.GetComponent<AttrCharaController>().ResetAll();
		SaveResume();
		// Returns to question, which waits for boss effects and skills before the next puzzle.
		mState = eState.question;
	}

	// 無限ダンジョンの次のバトル：戦闘結果を送って、次の階へ進むかを選んでもらう
	public void EndlessNextBattle()
	{
		SceneEnable( false );
		Menu_EndlessNextBattle.GetInstance().GetComponent<Menu_EndlessNextBattle>().startBattleEnd( 3, QuestResData.exaTurnList );
		mState = eState.endlessWait;
	}

	// [ENDLESS]選んだ結果で進む
	private void UpdateEndless()
	{
		QuestEndlessProc proc = gameObject.GetComponent<QuestEndlessProc>();
		// Any other QuestEndlessProc state keeps the quest in endlessWait, polling each frame.
		switch( proc.GetState() ){
		case Menu_EndlessNextBattle.eNextStatus.NEXT_BATTLE:
			proc.InitStatus();
			gobjBattleMain.GetComponent<BattleMain>().SetNextBattle();
			// battleNext waits for BattleMain to call SetNextBattle.
			mState = eState.battleNext;
			break;
		case Menu_EndlessNextBattle.eNextStatus.RETRY:
			// 今のバトルを最初からやり直す
			proc.InitStatus();
			// A retry restores full HP and rebuilds the enemies of the current battle id before
			// the next puzzle.
			HpController.SetHp( HpController.GetMaxHp() );
			gobjEnemyController.GetComponent<EnemyController>().InitCharacter( gobjBattleMain.GetComponent<BattleController>().GetNowBattleId() );
			mState = eState.question;
			break;
		case Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR:
		case Menu_EndlessNextBattle.eNextStatus.RETIRE:
			proc.InitStatus();
			mState = eState.end;
			SeqList.Endless_End.EntryLoading();
			break;
		}
	}

	// チョコボダンジョンの戦闘に勝った：戦闘の終わりを送ってマップへ戻る
	public void ChocoboNextBattle()
	{
		ChocoboBattleEnd( Dungeon_battleend.eStat.eEnd, ChocoboMap.eBattleEndStat.clear );
	}

	// チョコボダンジョンで逃走
	public void ChocoboEscape()
	{
		// Escape is accepted only while a puzzle is pending or running.
		if( mState != eState.question && mState != eState.puzzle ) return;
		ChocoboBattleEnd( Dungeon_battleend.eStat.eEscape, ChocoboMap.eBattleEndStat.escape );
	}

	// クエストクリア：クリア画面へ
	public void SetQuestClear()
	{
		// Repeated calls after the clear screen has opened are ignored.
		if( mState == eState.clear ) return;
		if( GameResData.questData.isExa ){
			// [EXA]撃破：結果を送る
			SceneEnable( false );
			JalvodexUtility.setBattleResult( ExaApi(), ExaDamage(), false, QuestResData.exaTurnList );
			mState = eState.exaWait;
			return;
		}
		if( Menu_PartyScript.IsEndless ){
			// [ENDLESS]区画の最後のバトル：結果を送る
			if( mState == eState.endlessWait ) return;
			SceneEnable( false );
			Menu_EndlessNextBattle.GetInstance().GetComponent<Menu_EndlessNextBattle>().startBattleEnd( 3, QuestResData.exaTurnList );
			mState = eState.endlessWait;
			return;
		}
		mIsClear = true;
		// Marking the resume data with State 2 before saving records the quest as cleared.
		QuestResData.resumeBattle.State = 2;
		SaveResume();
		SceneEnable( false );
		mState = eState.clear;
		gobjQuestClear.SetActive( true );
		gobjQuestClear.GetComponent<QuestClearMain>().StartClear();
	}

	//------------------------------------------------------------------------
	// パーティ全滅：コンティニューの確認
	public void PlayerLose()
	{
		// Ignored while a continue or give-up is pending or the quest has ended, so repeated
		// defeat reports do nothing.
		if( mState == eState.continueWait || mState == eState.giveUpWait || mState == eState.end ) return;
		if( Menu_PartyScript.IsEndless ){
			// [ENDLESS]敗北を送る（ePでのリトライか帰還を選ぶ）
			if( mState == eState.endlessWait ) return;
			SceneEnable( false );
			gobjBattleMain.GetComponent<BattleController>().ResetStack();
			Menu_EndlessNextBattle.GetInstance().GetComponent<Menu_EndlessNextBattle>().startBattleEnd( 1, QuestResData.exaTurnList );
			mState = eState.endlessWait;
			return;
		}
		if( GameResData.questData.isChocoboDungeon ){
			// ダンジョンでは全滅でダンジョンが終わる
			if( mState == eState.chocoboBattleEnd ) return;
			SceneEnable( false );
			gobjEnemyController.GetComponent<EnemyController>().PlayerDie();
			gobjBattleMain.GetComponent<BattleController>().ResetStack();
			ChocoboBattleEnd( Dungeon_battleend.eStat.eGameOver, ChocoboMap.eBattleEndStat.dead );
			return;
		}
		SceneEnable( false );
		gobjEnemyController.GetComponent<EnemyController>().PlayerDie();
		gobjBattleMain.GetComponent<BattleController>().ResetStack();
		gobjContinueWindow.SetActive( true );
		textContinue.text = "コンティニューしますか？";
		// Clearing the request lets the Yes and No handlers accept input again.
		mContinueApi = null;
		mState = eState.continueWait;
	}

	// コンティニュー「はい」：ジェムを使って復活
	private void OnContinueYes()
	{
		// Ignored outside continueWait and while a request is running, so a second press sends
		// nothing.
		if( mState != eState.continueWait || mContinueApi != null ) return;
		SoundDrv.PlaySe( "se1001" );
		// The request component lives on its own GameObject; UpdateContinue polls it and calls end
		// when done.
		GameObject api = new GameObject( "Quest_continue" );
		mContinueApi = api.AddComponent<Quest_continue>();
		mContinueApi.startSet();
	}

	// コンティニュー「いいえ」：クエストを諦める
	private void OnContinueNo()
	{
		if( mState != eState.continueWait || mContinueApi != null ) return;
		SoundDrv.PlaySe( "se1001" );
		gobjContinueWindow.SetActive( false );
		SetGiveUp();
	}

	private void UpdateContinue()
	{
		if( mContinueApi == null ) return;
		// After a cancel, mContinueApi is cleared and the window stays open, so the player can
		// choose again.
		if( Quest_continue.errorResult == 1 ){
			// キャンセル
			mContinueApi.end();
			mContinueApi = null;
			return;
		}
		if( mContinueApi.GetErrorCode() != 1 ) return;
		mContinueApi.end();
		mContinueApi = null;
		gobjContinueWindow.SetActive( false );
		// Both the quest total and the resume data count the continue.
		QuestResData.continueNum++;
		QuestResData.resumeBattle.ContinueNum++;
		// 全回復して無敵時間の後に再開
		HpController.SetHp( HpController.GetMaxHp() );
		gobjBattleMain.GetComponent<BattleMain>().SetInvulnerability();
		// Back in battle, the battle case waits for the turn to end with the revived party.
		mState = eState.battle;
	}

	// 復活の無敵時間が終わった：戦闘を続けるか、次の問題へ
	public void SetContinue( bool isContinue )
	{
		BattleController ctrl = gobjBattleMain.GetComponent<BattleController>();
		// The pending battle action stack and wait status are reset before the next puzzle.
		ctrl.ResetStack();
		ctrl.SetWaitStatus( BattleController.ActionNext.none );
		mState = eState.question;
	}

	// クエストを諦める
	private void SetGiveUp()
	{
		GameObject api = new GameObject( "Quest_tonzura" );
		mGiveUpApi = api.AddComponent<Quest_tonzura>();
		mGiveUpApi.startSet();
		// The giveUpWait case polls Quest_tonzura.errorCode.
		mState = eState.giveUpWait;
	}

	//------------------------------------------------------------------------
	// [EXA]再挑戦
	public void ExaRestart()
	{
		mIsEndFast = false;
		MainMenuScript.SetExaMonster();		// 今のマッチから（リトライなら結果を送った後の残りHPで）
		gameObject.GetComponent<QuestionController>().QuestionSystemInitialize();	// 問題の難易度も今のマッチの
		MenuExaOpeningMonster opening = FindObjectOfType<MenuExaOpeningMonster>();
		if( opening != null ) opening.SendMessage( "Start" );		// 開始パネルも今のモンスターに
		if( ExaTimer.thisObj != null ) ExaTimer.thisObj.GetComponent<ExaTimer>().Initialize();
		gobjBattleMain.GetComponent<BattleMain>().ExaReStart( true );
		// The timer starts here only when no opening skill is being sung.
		if( !gobjBattleMain.GetComponent<BattleMain>().IsPlaySing() ) ExaTimer.TimerActive( true );
		gobjEnemyController.GetComponent<EnemyController>().InitCharacter( gobjBattleMain.GetComponent<BattleController>().GetNowBattleId() );
		mState = eState.question;
	}

	// [EXA]時間切れの結果：再挑戦するか、終えるかを送る
	public void SetExaResult( bool isRetry, bool isEnd )
	{
		SceneEnable( false );
		// A result is sent only for a retry or an end. Otherwise input is just locked in exaWait,
		// which has no Update case.
		if( isRetry || isEnd ){
			JalvodexUtility.setBattleResult( ExaApi(), ExaDamage(), isRetry, QuestResData.exaTurnList );
		}
		mState = eState.exaWait;
	}

	// [EXA]時間切れで結果画面を出す。撃破の後の次のバトルが決まったら始める
	private void UpdateExa()
	{
		// Time-up is checked only during question, puzzle or battle. Switching to exaWait makes it
		// fire once.
		if( mState == eState.question || mState == eState.puzzle || mState == eState.battle ){
			if( ExaTimer.thisObj != null && ExaTimer.thisObj.GetComponent<ExaTimer>().IsTimeUp() ){
				SceneEnable( false );
				gobjBattleMain.GetComponent<BattleController>().ResetStack();
				ExaContinueWindow.GetGameObject().SetActive( true );
				ExaContinueWindow.GetGameObject().GetComponent<ExaContinueWindow>().SetTimeUp();
				mState = eState.exaWait;
			}
		}
		// The result stat is reset before ExaRestart, so the restart runs once per result.
		if( JalvodexUtility.getResultStat() == 103 ){
			JalvodexUtility.setResultStat( -2 );
			ExaRestart();
		}
	}

	private API_Access ExaApi()
	{
		API_Access api = gameObject.GetComponent<API_Access>();
		// Reuses the API_Access component on this object or adds one the first time.
		return api != null ? api : gameObject.AddComponent<API_Access>();
	}

	// このバトルで各モンスターに与えたダメージ
	private List<int> ExaDamage()
	{
		List<int> damage = new List<int>();
		for( int i = 0; i < Menu_ExaBattlia.matMonster.monList.Count; i++ ){
			// Damage is start HP minus current HP for the same index; for example 5000 and 3200
			// give 1800. GameResData.enemy needs at least as many entries as monList.
			damage.Add( (int)( Menu_ExaBattlia.matMonster.monList[i].hp - GameResData.enemy[i].hp ) );
		}
		return damage;
	}

	//------------------------------------------------------------------------
	// チョコボダンジョン：マップを歩き、モンスターを選ぶと戦闘、戦闘が終わるとマップへ戻る
	private ChocoboMap			mChocoboMap;
	/// <summary>
	/// x and y hold the chocobo position and z and w the target position, as last reported by
	/// evBattlePosition.
	/// </summary>
	private Vector4				mChocoboPos;
	private bool				mChocoboBattled;		// 一度戦闘を始めたか（2戦目からは次のバトルとして始める）
	/// <summary>
	/// The outcome sent to the map after a battle; UpdateChocoboBattleEnd can overwrite it with
	/// dead.
	/// </summary>
	private ChocoboMap.eBattleEndStat mChocoboEnd;
	/// <summary>
	/// Kept so that every floor-start request reuses one API object.
	/// </summary>
	private GameObject			mChocoboApiObj;

	private void ChocoboStart()
	{
		if( GameResData.chocoboData == null ) GameResData.chocoboData = new GameResData.ChocoboData();
		SceneEnable( false );
		gobjChocoboLvUp.SetActive( false );
		gobjChocoboEscape.SetActive( true );
		// These are static events, so OnDestroy removes the handlers; otherwise the events would
		// keep calling this destroyed component.
		ChocoboBase.evEnemyBattleTap += OnChocoboBattleTap;
		ChocoboBase.evBattlePosition += OnChocoboBattlePosition;
		ChocoboBase.evMapClear += OnChocoboMapClear;
		ChocoboBase.evAfterBattleAnimEnd += OnChocoboAfterBattle;
		Dungeon_use.evItemUse += OnChocoboItemUse;
		ChocoboFloorStart( false );
	}

	void OnDestroy()
	{
		ChocoboBase.evEnemyBattleTap -= OnChocoboBattleTap;
		ChocoboBase.evBattlePosition -= OnChocoboBattlePosition;
		ChocoboBase.evMapClear -= OnChocoboMapClear;
		ChocoboBase.evAfterBattleAnimEnd -= OnChocoboAfterBattle;
		Dungeon_use.evItemUse -= OnChocoboItemUse;
		// マルチプレイ：クエストを終えたら部屋を出る（次のマッチングは接続からやり直す）
		if( PhotonNetwork.inRoom ) PhotonNetwork.Disconnect();
	}

	// 階層の開始（初めはパーティを送る、next で次の層）
	private void ChocoboFloorStart( bool next )
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		if( next ){
			// Later floors send only next=1; the first request sends the party as JSON and the
			// leader.
			post.Add( "next", 1 );
		}
		else{
			post.Add( "party", JsonWriter.Serialize( Menu_ChocoboParty.beforeParty ) );
			post.Add( "leader", Menu_ChocoboParty.beforeLeader );
		}
		if( mChocoboApiObj == null ) mChocoboApiObj = new GameObject( "dungeon_floorstart_apiobj" );
		API_Access api = mChocoboApiObj.GetComponent<API_Access>() ?? mChocoboApiObj.AddComponent<API_Access>();
		// The indicator is closed in both the success and failure callbacks.
		Menu_DownloadingScript.startIndicator();
		api.StartAccess( DefineURL.DUNGEON_FLOOR_START, post, SuccessChocoboFloor, FailureChocoboFloor, false, false );
	}

	private void SuccessChocoboFloor( Dictionary<string, object> ret_data )
	{
		Menu_DownloadingScript.endIndicator();
		if( ret_data.ContainsKey( "battle_master" ) ){
			// ダンジョンのモンスターと戦闘（位置のマスターは無いときだけ）
			Dictionary<string, object> master = new Dictionary<string, object>( (Dictionary<string, object>)ret_data["battle_master"] );
			if( MasterData.BattleMonsterPositionData != null ) master.Remove( "BattleMonsterPositionData" );
			MasterData.setMaster( master );
		}
		if( ret_data.ContainsKey( "chocobo_user_data" ) ){
			ChocoboCommon.updateChocoboUserData( (Dictionary<string, object>)ret_data["chocobo_user_data"] );
		}
		ChocoboCommon.LeaderIndex = Menu_ChocoboParty.beforeLeader;
		// The party and its status are set up only before the first battle; later floors keep
		// them.
		if( !mChocoboBattled ){
			ChocoboCommon.chocoboPartyInit();
			ChocoboCommon.chocoboStatusUpdate( (int)ChocoboCommon.ChocoboSelectType.eStart );
		}
		Dictionary<string, object> map = (Dictionary<string, object>)ret_data["map_data"];
		// ChocoboFloorRetry uses this floor to decide between a next-floor request and a first
		// request.
		GameResData.chocoboData.nowFloor = System.Convert.ToInt32( ((Dictionary<string, object>)map["u_map"])["floor"] );

		mChocoboMap = ChocoboMap.GetInstance();
		ChocoboMap.SetActive( true );
		mChocoboMap.SetMapUpperPos( mChocoboMap.goAncTL.transform );
		// OnChocoboMapReady runs when the map is built and returns the state to chocoboMap.
		mChocoboMap.InitChocoboMap( OnChocoboMapReady, ret_data );
	}

	private void FailureChocoboFloor( Dictionary<string, object> ret_data )
	{
		Menu_DownloadingScript.endIndicator();
		// Passes this object and the ChocoboFloorRetry name to the window for its retry button.
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "ChocoboFloorRetry", "リトライ" );
	}

	private void ChocoboFloorRetry()
	{
		Utility.HideUtilityWindow();
		ChocoboFloorStart( GameResData.chocoboData.nowFloor > 0 );
	}

	// マップの準備ができた：下の操作を出す
	private void OnChocoboMapReady()
	{
		ChocoboUI.Instance.setUI( ChocoboUI.UIType.Shortcut | ChocoboUI.UIType.BoxButton | ChocoboUI.UIType.OptionButton );
		ChocoboUI.Instance.updateShortcut();
		ChocoboUI.Instance.updateBagIcon();
		ChocoboUI.Instance.updateParty();
		mState = eState.chocoboMap;
	}

	private void OnChocoboBattlePosition( Vector4 pos )
	{
		mChocoboPos = pos;
	}

	// モンスターとの戦闘を選んだ：敵を用意して戦闘開始を送る
	private void OnChocoboBattleTap( int battleId )
	{
		// Taps are ignored unless the player is walking the map, so a second tap during a request
		// does nothing.
		if( mState != eState.chocoboMap ) return;
		mChocoboMap.MapOperationDisable();
		GameResData.chocoboData.bid = battleId;
		GameResData.chocoboData.chocoboPos = new Vector2( mChocoboPos.x, mChocoboPos.y );
		GameResData.chocoboData.targetPos = new Vector2( mChocoboPos.z, mChocoboPos.w );
		// ChocoboInitialize is added on the first battle and reused afterwards.
		ChocoboInitialize init = gameObject.GetComponent<ChocoboInitialize>() ?? gameObject.AddComponent<ChocoboInitialize>();
		init.SetChocoboMonster( battleId );
		if( !mChocoboBattled ){
			// 初めての戦闘：戦闘の準備（HPやゲージ）をしてから戦闘の状態を送る
			InitQuest();
			gobjChocoboLvUp.GetComponent<ChocoboLvUpController>().Initialize();
		}
		GameObject api = new GameObject( "dungeon_battlestart_apiobj" );
		api.AddComponent<Dungeon_battlestart>().start();
		mState = eState.chocoboBattleStart;
	}

	private void UpdateChocoboBattleStart()
	{
		// Polls the static result of the battle-start request until it equals 1.
		if( Dungeon_battlestart.result != 1 ) return;
		ChocoboMap.SetActive( false );
		if( !mChocoboBattled ){
			// The first battle goes through load and start like a normal quest; later ones start
			// as a next battle and go straight to question.
			mChocoboBattled = true;
			mState = eState.load;
			return;
		}
		BattleMain battle = gobjBattleMain.GetComponent<BattleMain>();
		battle.SetNextBattle( true );
		battle.SetChocoboNextBattle();
		SetNextBattle( gobjBattleMain.GetComponent<BattleController>().GetNowBattleId() );
	}

	// 戦闘の終わり（勝ち・全滅・逃走）を送る
	private void ChocoboBattleEnd( Dungeon_battleend.eStat stat, ChocoboMap.eBattleEndStat endStat )
	{
		SceneEnable( false );
		mChocoboEnd = endStat;
		GameObject api = new GameObject( "dungeon_battleend_apiobj" );
		api.AddComponent<Dungeon_battleend>().start( stat );
		mState = eState.chocoboBattleEnd;
	}

	private void UpdateChocoboBattleEnd()
	{
		// A result of 0 means the request is still running.
		if( Dungeon_battleend.result == 0 ) return;
		if( Dungeon_battleend.result == 2 ){
			// ダンジョンが終わった
			mChocoboEnd = ChocoboMap.eBattleEndStat.dead;
		}
		if( mChocoboEnd == ChocoboMap.eBattleEndStat.clear ){
			// 経験値とレベルアップを見せてからマップへ
			gobjChocoboLvUp.SetActive( true );
			gobjChocoboLvUp.GetComponent<ChocoboLvUpController>().SetBaseData();
			mState = eState.chocoboLvUp;
			return;
		}
		// Defeat, escape, or an ended dungeon returns to the map without the level-up screen.
		ChocoboReturnMap();
	}

	private void ChocoboReturnMap()
	{
		ChocoboMap.SetActive( true );
		ChocoboUI.Instance.updateParty();
		// The map receives the outcome as an int; its after-battle event is handled by
		// OnChocoboAfterBattle.
		mChocoboMap.BattleEnd( (int)mChocoboEnd );
		mState = eState.chocoboMap;
	}

	// 戦闘後のマップの演出が終わった：全滅ならダンジョンの終わりへ
	private void OnChocoboAfterBattle( int stat )
	{
		// Only dead ends the dungeon and revive reopens map controls; any other value leaves the
		// map as it is.
		if( (ChocoboMap.eBattleEndStat)stat == ChocoboMap.eBattleEndStat.dead ){
			mState = eState.end;
			SeqList.ChocoboResult.EntryLoading();
			return;
		}
		if( (ChocoboMap.eBattleEndStat)stat == ChocoboMap.eBattleEndStat.revive ){
			mChocoboMap.MapOperationEnable();
		}
	}

	// 階段を降りた：次の層
	private void OnChocoboMapClear()
	{
		ChocoboFloorStart( true );
	}

	// アイテムで回復した
	private void OnChocoboItemUse( int hp, float breakGauge, int remedy )
	{
		// Party HP is set to the value from the item event.
		HpController.SetHp( hp );
	}

	//------------------------------------------------------------------------
	// マルチプレイ：部屋の全員のフェーズをそろえる
	//	マスターは全員がフェーズを終えたら次のフェーズへ進め（行動後のジョブスキル効果の次は次のターンの行動前へ、
	//	バトルに勝ったターンの後は次のバトルの戦闘開始へ戻す）、
	//	行動の順番（アクティブ）を、まだフェーズを終えていないプレイヤーへ番号順に渡す。
	//	戦闘開始（StartSet）、敵の戦闘開始時の動作、ターン開始（パズルの開始で敵のターン開始の動作）はそれぞれの処理が
	//	フェーズを終える。プレイヤー行動は自分のパズルと戦闘（最後の同期待ちは順番が来て終わる）の後に結果を送って
	//	順番を返し、することのないフェーズ（メメント選択、敵の行動、行動後のジョブスキル効果）はすぐに終える
	private bool				mMultiTurnEnd;		// このターンのパズルと戦闘を終えた
	/// <summary>
	/// Set with the turn flag when a battle is won; the master uses it once to choose the next
	/// phase and then clears it.
	/// </summary>
	private bool				mMultiBattleWon;	// バトルに勝った（このターンの後は次のバトルの開始へ）

	private bool IsMultiPhase( PffMultiPlay.ePffmpPhase phase )
	{
		// Always true outside multiplayer. In a room, it requires the own phase to match and not
		// yet be ended.
		if( !GameResData.questData.isMulti ) return true;
		PffMultiPlay.PffmpManager mp = PffMultiPlay.PffmpManager.GetPffmpManager();
		return mp.MyPhase == phase && !mp.phaseManager.GetPlayer( mp.myPlayerID ).isPhaseEnd;
	}

	private void UpdateMulti()
	{
		PffMultiPlay.PffmpManager mp = PffMultiPlay.PffmpManager.GetPffmpManager();
		// Nothing is synced until the manager exists, the client is in a room and has a player id.
		if( mp == null || !PhotonNetwork.inRoom || mp.myPlayerID < 0 ) return;
		bool isOver = ( mState == eState.clear || mState == eState.end );
		if( mp.isMasterClient && !isOver ){
			// When everyone has ended, JsEffectAfterAction returns to BattleStartPlayer after a
			// won battle, or to JsEffectBeforeAction otherwise. Earlier phases advance by one and
			// later ones are left as they are. The active turn is cleared and the rest of the
			// frame is skipped.
			if( mp.IsPhaseEndAll() ){
				if( mp.MyPhase == PffMultiPlay.ePffmpPhase.JsEffectAfterAction ){
					mp.ClearPhaseStatAll( mMultiBattleWon ? PffMultiPlay.ePffmpPhase.BattleStartPlayer : PffMultiPlay.ePffmpPhase.JsEffectBeforeAction );
					mMultiBattleWon = false;
				}
				else if( mp.MyPhase < PffMultiPlay.ePffmpPhase.JsEffectAfterAction ){
					mp.SetPhaseNextAll();
				}
				mp.ClearActiveClient();
				return;
			}
			// 順番の人がいない（終えた・抜けた）ときは、まだ終えていない次の人へ
			int active = mp.phaseManager.activeClient;
			// For example, if active player 1 has ended, player 0 has ended and player 2 is still
			// waiting, the scan makes player 2 active. If nobody is waiting, the active player is
			// left unchanged.
			if( active < 0 || !IsMultiWaiting( mp.phaseManager.GetPlayer( active ) ) ){
				for( int i = 0; i < 4; i++ ){
					if( !IsMultiWaiting( mp.phaseManager.GetPlayer( i ) ) ) continue;
					if( i != active ) mp.SetActiveClient( i );
					break;
				}
			}
		}
		// The own phase is handled only once, and not in phases before MementSelect.
		if( mp.phaseManager.GetPlayer( mp.myPlayerID ).isPhaseEnd || mp.MyPhase < PffMultiPlay.ePffmpPhase.MementSelect ) return;
		if( isOver ){
			// クエストが終わった：待たせないよう自分のフェーズを終える
			EndMultiPhase( mp );
			return;
		}
		switch( mp.MyPhase ){
		case PffMultiPlay.ePffmpPhase.MementSelect:
			mp.SetMementoDecide( mp.myPlayerID );
			EndMultiPhase( mp );
			break;
		case PffMultiPlay.ePffmpPhase.BattleStartPlayer:
			// 次のバトル：敵ができたら終える（最初のバトルは StartSet が終える）
			if( mState == eState.question ) EndMultiPhase( mp );
			break;
		case PffMultiPlay.ePffmpPhase.ActionEnemy:
		case PffMultiPlay.ePffmpPhase.JsEffectAfterAction:
			EndMultiPhase( mp );
			break;
		case PffMultiPlay.ePffmpPhase.ActionPlayer:
			// The result is sent only when this player's turn is done and it holds the active
			// turn; the flag is cleared so it is sent once.
			if( !mMultiTurnEnd || !mp.IsActive ) return;
			mMultiTurnEnd = false;
			mp.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
			EndMultiPhase( mp );
			break;
		}
	}

	private bool IsMultiWaiting( PffMultiPlay.PffmpPhaseManager.PffmpPlayer player )
	{
		// A player is waiting when in a live phase (not None or Disconnect) and not yet ended.
		return player.phase != PffMultiPlay.ePffmpPhase.None && player.phase != PffMultiPlay.ePffmpPhase.Disconnect && !player.isPhaseEnd;
	}

	private void EndMultiPhase( PffMultiPlay.PffmpManager mp )
	{
		// The active turn is released before the phase end is sent, so the master can hand it to
		// the next player.
		if( mp.IsActive ) mp.ClearActiveClient( PhotonTargets.All );
		mp.SetPhaseEnd( mp.myPlayerID, PhotonTargets.All );
	}

	//------------------------------------------------------------------------
	// 中断データの保存
	private void SaveResume()
	{
		// Exa, multiplayer and Chocobo dungeon quests keep no resume data.
		if( GameResData.questData.isExa || GameResData.questData.isMulti || GameResData.questData.isChocoboDungeon ) return;
		QuestResData.resumeBattle.IsPlaying = true;
		QuestResData.resumeBattle.BattleNum = gobjBattleMain.GetComponent<BattleController>().GetNowBattleId();
		QuestResData.resumeBattle.battleTurn = QuestResData.battleTurn;
		QuestResData.resumeBattle.totalHp = HpController.GetNowHp();
		QuestResData.resumeBattle.Memento = (int)QuestResData.memento.type;
		// ここまでのギルと属性（今のバトルで倒した敵の分も：再開しても倒れたままなので二度は入らない）
		QuestResData.resumeBattle.gil = QuestResData.dropData.gil + QuestResData.battleDropTmp.gil;
		// Bounded by both arrays, like the restore loop in InitQuest.
		for( int i = 0; i < QuestResData.dropData.element.Length && i < QuestResData.resumeBattle.element.Length; i++ ){
			QuestResData.resumeBattle.element[i] = (int)QuestResData.dropData.element[i] + (int)QuestResData.battleDropTmp.element[i];
		}
		for( int i = 0; i < Define.EnemyMax; i++ ){
			// Null enemy slots keep the values saved earlier.
			if( GameResData.enemy[i] == null ) continue;
			QuestResData.resumeBattle.monsterHp[i] = (int)GameResData.enemy[i].hp;
			QuestResData.resumeBattle.monsterHpMax[i] = (int)GameResData.enemy[i].maxHp;
			QuestResData.resumeBattle.monsterActCnt[i] = GameResData.enemy[i].actCount;
		}
		// ブレイクゲージ、パーティのプレミアムゲージ・アビリティの溜まり・ジョブスキル・状態異常、パーティの状態
		QuestResData.resumeBattle.gaugeNum = BreakGauge.GetBreakRate();
		for( int i = 0; i < Define.PartyMax; i++ ){
			GameResData.CharaStatus player = GameResData.player[i];
			QuestResData.resumeBattle.premiumGaugePoint[i] = player.premiumData.point;
			// Clone stores a new array, so later writes to the live ability counts do not change
			// the save.
			QuestResData.resumeBattle.playerAbility[i] = (int[])player.abilityCnt.Clone();
			QuestResData.resumeBattle.skillQuest[i] = player.skillBonus.skillQuest;
			QuestResData.resumeBattle.skillTurn[i] = player.skillBonus.skillTurn;
			QuestResData.resumeBattle.skillPlayCnt[i] = player.skillBonus.skillPlayCnt;
			QuestResData.resumeBattle.skillSingExtension[i] = player.skillBonus.singExtension;
			// 状態異常（場から下がったキャラのものも）
			PlayerChara chara = gobjPlayerController.GetComponent<PlayerCharaController>().GetPlayerObject( i ).GetComponent<PlayerChara>();
			QuestResData.resumeBattle.playerDebuffData[i] = (PlayerCharaDebuffController.DebuffData[])chara.GetDebuffData().Clone();
		}
		for( int i = 0; i < QuestResData.resumeBattle.playerAbilityState.Length && i < GameResData.playerPartyEffect.Length; i++ ){
			GameResData.StateEffect state = GameResData.playerPartyEffect[i];
			// The remaining turns are written back to the live state, then stored.
			if( state.enable ) state.turn = AbilityStateController.GetActiveAbilityTurn( true, i );	// 残りのターン（アイコンが数える）
			QuestResData.resumeBattle.playerAbilityState[i] = state;
		}
		gobjEnemyController.GetComponent<EnemyController>().SaveDebuffData();
		// The endless flag is passed to SaveAll along with the snapshot.
		QuestSave.SaveAll( Menu_PartyScript.IsEndless );
	}
}
