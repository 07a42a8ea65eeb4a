/*
 * Runs the battle side of a quest screen: it sets up the battle components, then each frame steps
 * through a fixed chain of stages (a short effect wait, deferred next-battle setup, a revival
 * invulnerability timer, boss and fever animations, the battle-opening sing skill, the enemy's
 * start action and the post-battle drop messages). The effect wait, boss effect, fever effect and
 * sing skill stages each return early, so while one is running every later stage is held back.
 * Between battles control flows SetNext, then drop messages, then SetNextBattle, then
 * SetNextBattleSub once BattleController has no action running. In multiplayer, the end of a stage
 * is reported through PffmpManager. Each battle's drops are merged into the quest totals before
 * they are shown.
 */
using UnityEngine;
using PffMultiPlay;

public class BattleMain : MonoBehaviour
{
    public GameObject gobjPicrossMain;	

    public GameObject gobjBattleBg;
    public GameObject gobjPlayerController;
    public GameObject gobjEnemyController;
    public GameObject gobjBossEffect;
	public GameObject gobjExaFeverEffect;
	public GameObject gobjBattleTurn;
	public GameObject gobjExaSupportWindow;

	/// <summary>
	/// Frames, counted at 60 per second, that Update idles after a boss or fever effect is set up
	/// before any other stage runs; 5 frames is about 83 ms.
	/// </summary>
	private const int	c_bossEffectWait	= 5;

	private bool			mIsNext;
	private bool			mIsBossEffect;
	private bool			mIsBossEffectFirst;
	private bool			mIsBossEffectResume;
	private float			mEffectWait;
	private bool			mIsExaFeverEffect;
	private bool			mIsDropMsg;
	/// <summary>
	/// Frames since the last drop message; a new message is shown once this passes 60.
	/// </summary>
	private float			mDropMsgCnt;
	/// <summary>
	/// Index of the next consumable item to announce; DropElement moves it one past the item count
	/// once the gil line has been returned.
	/// </summary>
	private int				mDropMsgOfs;
	private float			mNextWaitCnt;
	private bool			mIsQuestClear;
	private bool			mIsInitialize;
	private bool			mIsBattleSkillWait;
	private bool			mIsEnemyBattleStartAction;
	/// <summary>
	/// Step of the opening sing skill in Update: 0 start, 1 sing action, 2 sing message, 3 wrap-up.
	/// </summary>
	private int				mBattleFirstSkillState;
	/// <summary>
	/// Passed to SingOut when the sing skill finishes, then cleared; set by ExaNextSing.
	/// </summary>
	private bool			mIsSingExaNext;
	/// <summary>
	/// Raised by SetNextBattle and consumed by SingCheck, so the sing skill is only re-checked
	/// after a battle change.
	/// </summary>
	private bool			mIsNextBattle;
	private string			mChocoboBgm;
	/// <summary>
	/// Next element slot (0–5) that DropElement starts from; 8 once the elements are exhausted,
	/// which also selects the gil icon.
	/// </summary>
	private int				mDropMsgElementOfs;
	/// <summary>
	/// Frames since the boss effect started; a tap can skip the effect only after 60.
	/// </summary>
	private float			mBossBattleCnt;

	/// <summary>
	/// Set by SetNextBattle and consumed in Update once BattleController has finished its actions,
	/// which defers SetNextBattleSub.
	/// </summary>
	private bool			mNextBattleFlag;


    //====================================================================================
    public void Initialize()
    {
        // The flag is raised only for the length of this call, so IsInitializeEnd reports false
        // only while this method is running.
        mIsInitialize	= true;
        mIsNext 		= false;
        mIsQuestClear 	= false;
        mIsBossEffect 	= false;
        mIsBossEffectFirst 	= false;
        mIsBossEffectResume		= false;
        mIsExaFeverEffect		= false;
        
        gobjBattleBg.GetComponent<BattleBgController>().Initialize();
        gameObject.GetComponent<BattleController>().InitializeStart();
		gameObject.GetComponent<BattleCommon>().Initialize();

		gobjBattleTurn.GetComponent<BattleTurn>().Initialize();

        gobjBossEffect.SetActive( false );
        gobjExaFeverEffect.SetActive( false );
        
        mIsInitialize	= false;
		
		mBossBattleCnt	= 0.0f;

		mChocoboBgm		= string.Empty;

		// Turn counting starts at 1; a resumed quest restores the saved turn and refreshes the
		// display; a fresh quest resets the total to 1; the chocobo dungeon forces 0.
		QuestResData.battleTurn	= 1;

		if( GameResData.questData.isResume ){
			QuestResData.battleTurn	= QuestResData.resumeBattle.battleTurn;
			UpdateTurn();
		}
		else{
			QuestResData.resumeBattle.totalTurn = 1;
		}
		if( GameResData.questData.isChocoboDungeon ){
			QuestResData.battleTurn	= 0;
		}

		gobjExaSupportWindow.SetActive( false );
		// The support window shows only in EXA quests whose slot 4 player is enabled and has a job
		// assigned.
		if( GameResData.questData.isExa && GameResData.player[4].enable && GameResData.player[4].jobId != -1 ){
			gobjExaSupportWindow.SetActive( true );
		}
	}
	//====================================================================================
	public void InputCheck()
	{
		// Each of the three support-window methods does nothing unless the window was shown by
		// Initialize or ExaReStart.
		if( !gobjExaSupportWindow.activeSelf ){
			return;
		}
		gobjExaSupportWindow.GetComponent<SupportMonster>().SetWindowEnable( false );
	}
	//====================================================================================
	public void SetQuestionClear()
	{
		if( !gobjExaSupportWindow.activeSelf ){
			return;
		}
		gobjExaSupportWindow.GetComponent<SupportMonster>().SetInputEnable( false );
		gobjExaSupportWindow.GetComponent<SupportMonster>().SetWindowEnable( false );
	}
	//====================================================================================
	public void NextQuestionStart()
	{
		if( !gobjExaSupportWindow.activeSelf ){
			return;
		}
		gobjExaSupportWindow.GetComponent<SupportMonster>().SetWindowEnable( true );
		gobjExaSupportWindow.GetComponent<SupportMonster>().SetInputEnable( true );
	}
    //====================================================================================
    public bool IsInitializeEnd()
    {
		return( !mIsInitialize );
    }
	//====================================================================================
	public void ExaReStart( bool isRetry )
	{
		mIsQuestClear	= false;
		gameObject.GetComponent<BattleController>().InitReStart( isRetry );
		gobjPlayerController.GetComponent<PlayerCharaController>().InitSupportMonster();
		
		// Re-evaluates whether the opening sing skill should play, and rewinds its state machine
		// to step 0.
		mIsBattleSkillWait	= gobjPlayerController.GetComponent<PlayerCharaController>().IsEnableSingSkill();
		mBattleFirstSkillState	= 0;

		CheckBossEffect();

		gobjExaSupportWindow.SetActive( false );
		// Same support-window rule as Initialize without the EXA check, plus a text refresh.
		if( GameResData.player[4].enable && GameResData.player[4].jobId != -1 ){
			gobjExaSupportWindow.SetActive( true );
			gobjExaSupportWindow.GetComponent<SupportMonster>().UpdateText();
		}
	}
	//====================================================================================
	public void ExaNextSing()
	{
		mBattleFirstSkillState	= 0;
		mIsSingExaNext	= true;
		// Pauses the EXA timer while the sing skill replays; step 3 in Update turns it back on.
		if( mIsBattleSkillWait ){
			ExaTimer.TimerActive(false);
		}
	}
	//====================================================================================
	public void StartSet()
	{
		// Chocobo dungeons skip the rest of the setup, including the sing-skill check.
		if( GameResData.questData.isChocoboDungeon ){
			gobjBattleTurn.GetComponent<BattleTurn>().SetChocoboInit();
			return;
		}
		if( GameResData.questData.isMulti ){
			mIsEnemyBattleStartAction	= true;
		}

		mIsBattleSkillWait	= gobjPlayerController.GetComponent<PlayerCharaController>().IsEnableSingSkill();

		if( GameResData.questData.isResume ){
			gobjEnemyController.GetComponent<EnemyController>().SetResumeContinue();
			gobjPlayerController.GetComponent<PlayerCharaController>().SetResumeContinue();
		}
		// EXA quests keep the freshly computed sing-skill flag even when resumed.
		if( GameResData.questData.isExa ){
			return;
		}

		// For a resumed battle the opening sing skill never replays; a saved State of 2 also marks
		// the quest cleared and cancels the boss effect.
		if( GameResData.questData.isResume ){
			if( HpController.GetNowHp() == 0 ){
				mIsBattleSkillWait	= false;
			}
			if( QuestResData.resumeBattle.State == 2 ){
				mIsBattleSkillWait	= false;
				mIsQuestClear		= true;
				mIsBossEffect		= false;
			}
			mIsBattleSkillWait	= false;
		}
		if( GameResData.questData.isMulti ){
			PffmpManager	pffmp	= PffmpManager.GetPffmpManager();
			int	myPlayerID	= PffmpManager.GetPffmpManager().myPlayerID;
			// In multiplayer, a pending sing skill queues a normal action for player B; otherwise
			// this client clears the active client and reports its phase as ended.
			if( mIsBattleSkillWait ){
				pffmp.AddQueuePlayerB( 0, ePffmpAction.Normal, PhotonTargets.AllViaServer );
			}
			else{
				pffmp.ClearActiveClient(PhotonTargets.All);

				pffmp.SetPhaseEnd( myPlayerID, PhotonTargets.All );
			}
		}
	}
	//====================================================================================
	public void SetBattleStartSkill()
	{
		// Leader skills at battle start apply only to fresh quests, so a resume does not apply
		// them a second time.
		if( !GameResData.questData.isResume ){
			gobjPlayerController.GetComponent<PlayerCharaController>().SetBattleStartLeaderSkill( gameObject.GetComponent<BattleController>().GetNowBattleId() );
		}
	}
	//====================================================================================
	public void SetBattleTurn()
	{
		gobjBattleTurn.GetComponent<BattleTurn>().SetFirstBattle();
	}
	//====================================================================================
	public bool IsBossEffect()
	{
		return (mIsBossEffect || mIsExaFeverEffect);
	}
	//====================================================================================
	public void CheckBossEffect()
	{
		// A boss battle starts the boss effect and the 5-frame wait; when resuming,
		// SetNextBattleSub is told so that it skips the leader skill and passes the flag to
		// BattleTurn.
		if( gameObject.GetComponent<BattleController>().IsBossBattle() ){
			SetBossEffect();
			mEffectWait	= c_bossEffectWait;

			if( GameResData.questData.isResume ){
				mIsBossEffectResume = true;
			}
		}
		// Whenever EXA data exists the wait is set, even if the fever effect is not started.
		if( GameResData.exaData != null ){
			if( GameResData.questData.isExa && GameResData.exaData.isFever ){
				SetExaFeverEffect();
			}
			mEffectWait	= c_bossEffectWait;
		}
	}
	//====================================================================================
	public bool IsSkillPlaying()
	{
		return( mIsBattleSkillWait );
	}
	//====================================================================================
	private int			mInvulnerabilityStat;
	private float		mInvulnerabilityCnt;
	public bool IsmInvulnerability()
	{
		// True only while the countdown in step 2 is running, from 90 down to 0.
		return ( mInvulnerabilityCnt != 0.0f );
	}
	//====================================================================================
    void Update()
    {
		if( mEffectWait > 0.0f ){
			// Converts elapsed seconds to 60-per-second frames; the value is pinned to -1 at the
			// end so this gate stays closed until it is set again.
			mEffectWait	-= Time.deltaTime * 60;
			if( mEffectWait <= 0.0f ){
				mEffectWait = -1.0f;
			}
			return;
		}
		
		if( mNextBattleFlag ){
			// Next-battle setup waits here until BattleController has no action running.
			if( !gameObject.GetComponent<BattleController>().IsAction() ){
				SetNextBattleSub();
				mNextBattleFlag	= false;
			}
		}

		switch( mInvulnerabilityStat ){
		case 1:
			// リライブエフェクトが終了したら
			if( !gobjPlayerController.GetComponent<PlayerCharaController>().IsPlayEffect() ){
				gobjPlayerController.GetComponent<PlayerCharaController>().SetRevival();
				// 90 frames is 1.5 seconds of invulnerability after revival.
				mInvulnerabilityCnt = 90.0f;
				mInvulnerabilityStat = 2;
			}
			break;
			
		case 2:
			if( mInvulnerabilityCnt > 0 ){
				mInvulnerabilityCnt -= Time.deltaTime * 60f;
				if( mInvulnerabilityCnt <= 0 ){
					// 無敵時間終了
					mInvulnerabilityCnt = 0;
					// Records the revival in the resume data, then hands control back: multiplayer
					// reports HP and ends the phase; solo play tells QuestMain not to continue.
					QuestResData.resumeBattle.isRevival = true;
					mInvulnerabilityStat = 0;

					if( GameResData.questData.isMulti ){
						PffmpManager	pffmp	= PffmpManager.GetPffmpManager();
						pffmp.ClearActiveClient(PhotonTargets.All);
						pffmp.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
						pffmp.SetPhaseEnd( pffmp.myPlayerID, PhotonTargets.All );
					}
					else{
						// 戦闘継続でなければリスタート指示
						gobjPicrossMain.GetComponent<QuestMain>().SetContinue( false );
					}
				}
			}
			break;
			
		default:
			break;
		}

		LeaderSkill.CalcUpdate();

        if( mIsBossEffect ){
            Script_SpriteStudio_Root  	pscRoot = gobjBossEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
			
			mBossBattleCnt	+= Time.deltaTime * 60f;
			
			// 終了したら次のアニメーションへ
			if( !pscRoot.StatusIsPlaying || ( Input.GetMouseButtonDown(0) && mBossBattleCnt > 60.0f ) ){
				mIsBossEffect	= false;
				gobjBossEffect.SetActive( false );
				CheckBgmChange();

                // Clearing mIsNext means that after a boss effect the next battle is started here,
                // not by the 30-frame wait at the end of Update.
                mIsNext = false;

				int battleId	= gameObject.GetComponent<BattleController>().GetNowBattleId();
                // A normal quest with a battle id above 0 moves to the next battle, resetting the
                // turn counter unless resuming; otherwise BattleTurn advances, except when both
                // the battle id and the turn are 0.
                if( !Menu_PartyScript.IsEndless && battleId > 0 ){
					if( !GameResData.questData.isResume ){
						QuestResData.battleTurn = 0;
					}
					
					SetNextBattle();
                }
				else if( battleId != 0 || QuestResData.battleTurn != 0 ){
					gobjBattleTurn.GetComponent<BattleTurn>().SetNextBattle(false);
				}
			}
			return;
		}

		if( mIsExaFeverEffect ){
            Script_SpriteStudio_Root  	pscRoot = gobjExaFeverEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
			if( !pscRoot.StatusIsPlaying ){
				gobjExaFeverEffect.SetActive( false );
				mIsExaFeverEffect	= false;
			}
			return;
		}

		if( mIsBattleSkillWait ){

			// The sing skill starts only when no battle action is running, the multiplayer manager
			// is active, and the turn banner is not showing.
			if( gameObject.GetComponent<BattleController>().IsAction() ){
				return;
			}
			// マルチプレイの場合、一番遅い人
			if( GameResData.questData.isMulti ){
				PffmpManager	pffmp	= PffmpManager.GetPffmpManager();
				if( !pffmp.IsActive ){
					return;
				}
			}
			if( gobjBattleTurn.GetComponent<BattleTurn>().IsActive() ){
				return;
			}

			switch( mBattleFirstSkillState ){
			case 0:
				// Step 0 locks the break gauge and starts the first skill; steps 1 and 2 wait
				// until the sing action and then its message report that they are done.
				BreakGauge.SetGaugeEnable( false );
				gobjPlayerController.GetComponent<PlayerCharaController>().SetBattleFirstSkill();
				mBattleFirstSkillState++;
				break;
				
			case 1:
				if( !gobjPlayerController.GetComponent<PlayerCharaController>().SingAction() ){
					gobjPlayerController.GetComponent<PlayerCharaController>().SingMsgInit();
					mBattleFirstSkillState++;
				}
				break;
				
			case 2:
				if( !gobjPlayerController.GetComponent<PlayerCharaController>().SingMsgAction() ){
					mBattleFirstSkillState++;
				}
				break;
				
			case 3:
				if( !BattleCommon.IsActiveBattleController() ){
					// Step 3 runs once no battle controller is active; EXA quests restart the
					// timer that ExaNextSing paused.
					gobjPlayerController.GetComponent<PlayerCharaController>().SingOut( mIsSingExaNext );
					if( GameResData.questData.isExa ){
						ExaTimer.TimerActive(true);
					}
					mIsSingExaNext	= false;
					if( GameResData.questData.isMulti ){
						PffmpManager	pffmp	= PffmpManager.GetPffmpManager();
						int	myPlayerID	= PffmpManager.GetPffmpManager().myPlayerID;
						// キューを消す
						pffmp.DeleteQueuePlayerB( pffmp.FetchQueuePlayerB().Id );
						pffmp.DeleteQueueExec( pffmp.FetchQueueExec().Id );
						pffmp.ClearActiveClient(PhotonTargets.All);

						pffmp.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
						pffmp.SetPhaseEnd( myPlayerID, PhotonTargets.All );
					}
					mIsBattleSkillWait	= false;
				}
				break;
			}
			return;
		}

		// In multiplayer the enemy's start action waits until this client reaches the
		// BattleStartEnemy phase; in solo play it runs at once.
		if( mIsEnemyBattleStartAction ){
			if( GameResData.questData.isMulti ){
				ePffmpPhase	MyPhase		= PffmpManager.GetPffmpManager().MyPhase;
				if( MyPhase != ePffmpPhase.BattleStartEnemy ){
					return;
				}
			}

			gobjEnemyController.GetComponent<EnemyController>().SetBattleStartOperation();
			mIsEnemyBattleStartAction	= false;
		}

        if (mIsNext) {
			if (mIsDropMsg) {
				mDropMsgCnt += Time.deltaTime * 60f;
				// SetNext starts the counter at 30, so the first drop message appears after 30
				// more frames and each later one 60 frames after the previous.
				if (mDropMsgCnt > 60) {
					SetDropMsg();
				}
            }
			else {
                mNextWaitCnt += Time.deltaTime * 60;
				// After drops are done, waits 30 frames and then ends the quest or moves to the
				// next endless, chocobo or normal battle.
				if (mNextWaitCnt > 30) {
					if (mIsQuestClear) {
						// 終了
						gobjPicrossMain.GetComponent<QuestMain>().SetQuestClear();
					}
					else if( Menu_PartyScript.IsEndless ) {
						// 無限ダンジョン
						QuestResData.battleTurn = 0;
						gobjPicrossMain.GetComponent<QuestMain>().EndlessNextBattle();
					}
					else if( GameResData.questData.isChocoboDungeon ) {
						// チョコボダンジョン
						gobjPicrossMain.GetComponent<QuestMain>().ChocoboNextBattle();
					}
					else {
						QuestResData.battleTurn = 0;
						// 通常
						SetNextBattle();
					}
					mIsNext = false;
				}
			}
		}
	}
	//====================================================================================
	public void CheckBgmChange()
	{
        int battleId    = gameObject.GetComponent<BattleController>().GetNowBattleId();
		
		Utility.Log( battleId + " : " + GameResData.questBattleData[battleId].bgm);
		int	bgmId	= GameResData.questBattleData[battleId].bgm;
		// A BGM id saved for a resumed battle (anything but -1) overrides the battle's own BGM.
		if( QuestResData.resumeBattle.bgmId != -1 ){
			bgmId	= QuestResData.resumeBattle.bgmId;
		}
		if( GameResData.questData.isChocoboDungeon ){
			// In the chocobo dungeon the current quest BGM is saved so that ReturnChocoboBgm can
			// play it again later.
			mChocoboBgm	= QuestResData.bgm;
		}
		SoundDrv.PlayBgmOnLoad( bgmId );
	}
	//====================================================================================
	public void ReturnChocoboBgm()
	{
		// Plays the saved chocobo BGM once, then clears it so that later calls do nothing.
		if( mChocoboBgm == string.Empty ){
			return;
		}
		SoundDrv.PlayBgm( mChocoboBgm );
		mChocoboBgm	= string.Empty;
	}
	//====================================================================================
	public void SetNextBattle( bool isChocobo = false )
	{
		mIsNextBattle	= true;
		
        gameObject.GetComponent<BattleController>().ResetStack();
		gameObject.GetComponent<BattleController>().NextInit( isChocobo );
		// Chocobo battles skip the deferred SetNextBattleSub; other battles run it from Update
		// once actions finish.
		if (!isChocobo) {
			mNextBattleFlag = true;
		}
	}
	//====================================================================================
	private void SetNextBattleSub()
	{
		if( GameResData.questData.isMulti ){
			 mIsEnemyBattleStartAction	= true;
		}

        int battleId    = gameObject.GetComponent<BattleController>().GetNowBattleId();
        gobjPicrossMain.GetComponent<QuestMain>().SetNextBattle(battleId);

		// Leader skills are not applied again on a resume or right after a resumed boss effect.
		if( !GameResData.questData.isResume && !mIsBossEffectResume ){
        	gobjPlayerController.GetComponent<PlayerCharaController>().SetBattleStartLeaderSkill( battleId );
        }

		// In endless mode a boss battle always replays the boss effect; BattleTurn is advanced
		// here only when no effect started, and otherwise when the effect ends in Update.
		if( Menu_PartyScript.IsEndless ){
			BreakGauge.SetGaugeEnable( false );
			if( gameObject.GetComponent<BattleController>().IsBossBattle() ){
				SetBossEffect();
			}
			else{
				CheckBgmChange();
			}
			if( !mIsBossEffect ){
				gobjBattleTurn.GetComponent<BattleTurn>().SetNextBattle(false);
			}
		}
		else{
			gobjBattleTurn.GetComponent<BattleTurn>().SetNextBattle( mIsBossEffectResume );
		}

		// The resume flag is used for a single battle change only.
		mIsBossEffectResume	= false;

		// アクションアニメが終了していたら次のアクションリクエスト
		if( GameResData.questData.isMulti && !mIsBattleSkillWait ){
			int	MyPlayerID	= PffmpManager.GetPffmpManager().myPlayerID;
			PffmpManager	pffmp	= PffmpManager.GetPffmpManager();
			pffmp.ClearActiveClient(PhotonTargets.All);
			pffmp.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
			pffmp.SetPhaseEnd( MyPlayerID, PhotonTargets.All );
		}
	}
	//====================================================================================
	public void SingCheck()
	{
		// Does nothing unless SetNextBattle has run since the last check.
		if( !mIsNextBattle ){
			return;
		}
		mBattleFirstSkillState = 0;
		mIsBattleSkillWait	= gobjPlayerController.GetComponent<PlayerCharaController>().IsEnableSingSkill();
		if( mIsBattleSkillWait ){
			BreakGauge.SetGaugeEnable( false );
		}
		mIsNextBattle	= false;
	}
	//====================================================================================
	public bool IsPlaySing()
	{
		return( mIsBattleSkillWait );
	}
	//====================================================================================
	public void SetChocoboNextBattle()
	{
		mBattleFirstSkillState = 0;
		// A chocobo boss floor plays the boss effect, then waits 5 frames.
		if( GameResData.chocoboData.isBoss ){
			SetBossEffect();
			mEffectWait	= c_bossEffectWait;
		}
	}
	//====================================================================================
	void SetDropMsg()
	{
		string strOfs0	= "を手に入れた";
		string strMsg	= string.Empty;
		
		mDropMsgCnt	= 0.0f;

		MsgWindow.eIconType	icon	= MsgWindow.eIconType.item;

		// 消費アイテムのドロップ
		int	itemCount	= QuestResData.battleDropTmp.dropItem.Count;
		// Consumable items are announced first, one per call; type 21 with more than one unit
		// shows a count, and type 1 uses the memoria icon.
		if( mDropMsgOfs < itemCount ){
			if( QuestResData.battleDropTmp.dropItem[mDropMsgOfs] != null ){
				Utility.Log( QuestResData.battleDropTmp.dropItem[mDropMsgOfs].name );
				if( QuestResData.battleDropTmp.dropItem[mDropMsgOfs].type == 21 && QuestResData.battleDropTmp.dropItem[mDropMsgOfs].num > 1 ) {
					string	strNum	= QuestResData.battleDropTmp.dropItem[mDropMsgOfs].num.ToString();
					strMsg	= QuestResData.battleDropTmp.dropItem[mDropMsgOfs].name + "×" + strNum + strOfs0;
				}
				else {
					strMsg	= QuestResData.battleDropTmp.dropItem[mDropMsgOfs].name + strOfs0;
					
					if( QuestResData.battleDropTmp.dropItem[mDropMsgOfs].type == 1 ){
						icon	= MsgWindow.eIconType.memoria;
					}
				}
			}

			// Advances past null entries as well, so the index always reaches the item count.
			mDropMsgOfs++;
		}
		else{
			strMsg	= DropElement();

			// An empty result from DropElement ends the sequence; if BattleController reports a
			// boss battle outside endless mode, the boss effect starts and its end clears mIsNext.
			if( strMsg == string.Empty ){
				QuestResData.battleDropTmp.Reset();
				MsgWindow.EndMessage();
				mIsDropMsg	= false;
				if( !Menu_PartyScript.IsEndless && gameObject.GetComponent<BattleController>().IsBossBattle() ){
					SetBossEffect();
				}
				return;
			}

			icon	= MsgWindow.eIconType.element;
			// The gil line is returned after DropElement sets the offset to 8, so that value
			// selects the gil icon.
			if( mDropMsgElementOfs == 8 ){
				icon	= MsgWindow.eIconType.gil;
			}
		}

		MsgWindow.EndMessage();
		MsgWindow.SetMessageIcon( strMsg, icon );
	}
	//====================================================================================
	public void UpdateTurn()
	{
		gobjBattleTurn.GetComponent<BattleTurn>().UpdateTurn();
	}
	//====================================================================================
	public void UpdateFloor()
	{
		gobjBattleTurn.GetComponent<BattleTurn>().UpdateFloor();
	}
	//====================================================================================
	void SetExaFeverEffect()
	{
		// Starts the fever animation and its sound only if it is not already running; Update hides
		// it when the animation stops.
		if( !mIsExaFeverEffect ){
			gobjExaFeverEffect.SetActive( true );
			Script_SpriteStudio_Root  	pscRoot = gobjExaFeverEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
			pscRoot.AnimationPlay( -1, 1 );
			SoundDrv.PlaySe("se1039");
			mIsExaFeverEffect	= true;
		}
	}
	//====================================================================================
	void SetBossEffect()
	{
		// Outside endless mode the boss effect plays only once per Initialize; endless mode plays
		// it on every boss. It stops the BGM, and CheckBgmChange restarts it when the effect ends.
		if( !mIsBossEffectFirst || Menu_PartyScript.IsEndless ){
			gobjBossEffect.SetActive( true );
			mIsBossEffect	= true;
			
			mBossBattleCnt	= 0.0f;
            Script_SpriteStudio_Root  	pscRoot = gobjBossEffect.GetComponentInChildren<Script_SpriteStudio_Root>();
            pscRoot.AnimationPlay( -1, 1 );
            
            // bgm停止
            SoundDrv.StopBgm();
            SoundDrv.PlaySe("se1039");

			mIsBossEffectFirst	= true;
			mEffectWait	= c_bossEffectWait;
        }
	}
	//====================================================================================
	string DropElement()
	{
		string	strOfs0	= "を手に入れた";
		
		// Builds one drop message per call for up to getMax element slots, resuming from
		// mDropMsgElementOfs; once the elements are exhausted it returns the gil line once, then
		// an empty string.
		int	dropItemCount	= QuestResData.battleDropTmp.dropItem.Count;

		int	ofs		= mDropMsgElementOfs;
		int	elem	= 0;
		int	i;
		
		// 属性の総数をカウント
		for (i = 0; i < 6; i++) {
			if ((int)QuestResData.battleDropTmp.element[i] > 0) {
				elem++;
			}
		}
		
		int	getMax	= 0;
		// Per-message cap: 1–3 elements fit in one message; 4 elements are split 2+2; 5 or 6
		// elements use messages of up to 3 each. Example with slots 0, 1, 3 and 5: the first call
		// shows 0 and 1, the second shows 3 and 5.
		switch( elem ) {
		case 1:
		case 2:
		case 3:
			getMax = elem;
			break;
		case 4:
			getMax = 2;
			break;
		case 5:
		case 6:
			getMax = 3;
			break;
		}
		
		// まだ手に入れていない属性
		string	strOfs	= string.Empty;
		int	getCnt	= 0;
		// Each entry is "$", the slot index, the count padded to two characters, and a unit
		// suffix.
		for (i = ofs; i < 6; i++) {
			if ((int)QuestResData.battleDropTmp.element[i] > 0) {
				strOfs	+= "$" + i.ToString("0") + ((int)QuestResData.battleDropTmp.element[i]).ToString("0").PadLeft(2) + "個";
				mDropMsgElementOfs	= i + 1;
				getCnt++;
				if (getCnt >= getMax) {
					break;
				}
			}
		}
		// 残りが無かったら次の枠に行く
		if (i >= 6 && strOfs.CompareTo( string.Empty ) == 0) {
			mDropMsgElementOfs	= 8;
			if (mDropMsgOfs == dropItemCount) {
				if (QuestResData.battleDropTmp.gil > 0) {
					mDropMsgOfs++;
					return (QuestResData.battleDropTmp.gil.ToString() + "ギル" + strOfs0);
				}
			}
			return string.Empty;
		}

		strOfs	+= strOfs0;

		return strOfs;
	}
	//====================================================================================
	public bool SetNext()
	{
		// Merges this battle's drops into the quest totals before the messages that announce them
		// begin.
		DropDataUpdate();

		mIsNext			= true;
		mIsDropMsg      = true;
        mNextWaitCnt    = 0;
		mDropMsgOfs		= 0;
		mDropMsgCnt		= 30.0f;
		mDropMsgElementOfs	= 0;

		SceneEnable( false );

		var battleId = gameObject.GetComponent<BattleController>().GetNowBattleId();
		gobjPicrossMain.GetComponent<QuestMain>().SetClearStatus( battleId );

		// 終了ならBGMイベント
		if (mIsQuestClear && !GameResData.questData.isExa) {
			SoundDrv.PlayBgm( "plusp_bgm024" );
		}

		// True when SetQuestClear (or a resume with saved State 2) marked the quest finished.
		return mIsQuestClear;
	}
	//====================================================================================
    public void SceneEnable(bool isEnable, bool isMask = false) {
		if (gobjPicrossMain == null) return;
        gobjPicrossMain.GetComponent<QuestMain>().SceneEnable(isEnable, isMask);
	}
	//====================================================================================
	public void SetQuestClear()
	{
		mIsQuestClear	= true;

		SceneEnable( false );

		Utility.Log( "QuestClear" );
	}
	//====================================================================================
	public void MainInputEnd()
	{
		gobjPicrossMain.GetComponent<QuestMain>().SceneEnable( false );
	}
	//====================================================================================
	public bool IsEndTurn()
	{
		if( !gameObject.GetComponent<BattleController>().IsPlayAction() ){
			return false;
		}
		
		return true;
	}
	//====================================================================================
    public void SetBgEffect(int frame)
    {
        gobjBattleBg.GetComponent<BattleBgController>().SetShake(frame);
    }
	//====================================================================================
	private void DropDataUpdate()
	{
		QuestResData.dropData.gil	+= QuestResData.battleDropTmp.gil;
		QuestResData.dropData.exp	+= QuestResData.battleDropTmp.exp;

		// Adds element-wise over the totals' array lengths, so the per-battle arrays must be at
		// least as long.
		for( int i = 0 ; i < QuestResData.dropData.element.Length ; i++ ){
			QuestResData.dropData.element[i]	+= (int)QuestResData.battleDropTmp.element[i];
		}
		for( int i = 0 ; i < QuestResData.dropData.drop.Length ; i++ ){
			QuestResData.dropData.drop[i]	+= (int)QuestResData.battleDropTmp.drop[i];
		}

		for( int i = 0 ; i < QuestResData.battleDropTmp.dropItem.Count ; i++ ){
			// 合成アイテム
			bool	flag	= false;
			// Type 21 items stack onto an existing total with the same type and id; all others,
			// and unmatched type 21 items, are added as clones.
			if( QuestResData.battleDropTmp.dropItem[i].type == 21 ){
				for( int j = 0 ; j < QuestResData.dropData.dropItem.Count ; j++ ){
					QuestResData.DropItem	dropItemOfs	= QuestResData.dropData.dropItem[j];
					if( dropItemOfs.type == QuestResData.battleDropTmp.dropItem[i].type && dropItemOfs.id == QuestResData.battleDropTmp.dropItem[i].id ){
						QuestResData.dropData.dropItem[j].num += QuestResData.battleDropTmp.dropItem[i].num;
						flag	= true;
						break;
					}
				}
			}
			if( !flag ){
				QuestResData.dropData.dropItem.Add( QuestResData.battleDropTmp.dropItem[i].Clone() );
			}
		}
	}
	//====================================================================================
	public void Set5x5Question()
	{
		gobjPicrossMain.GetComponent<QuestMain>().Set5x5Question(true);
	}
	//====================================================================================
	public void ResetQuestion(bool isCreate = false)
	{
		gobjPicrossMain.GetComponent<QuestMain>().Set5x5Question( false, isCreate );
	}
	//====================================================================================
	public void SetInvulnerability()
	{
		gobjPlayerController.GetComponent<PlayerCharaController>().SetInvulnerability();
		// Starts the revival sequence that Update runs: wait for the effect, then 90 frames of
		// invulnerability.
		mInvulnerabilityStat	= 1;
	}
	//====================================================================================
	public void SetMemento()
	{
		gobjPlayerController.GetComponent<PlayerCharaController>().SetMementoStatus();
	}
	//--------------------------------------------------------------------
	public void SetDarknessUpdate()
	{
		gobjPicrossMain.GetComponent<QuestionController>().SetDarknessUpdate();
	}
	//--------------------------------------------------------------------
	public void ChocoboEscape()
	{
		gobjPicrossMain.GetComponent<QuestMain>().ChocoboEscape();
	}
}
