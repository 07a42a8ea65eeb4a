/*
 * Runs one picross puzzle scene from load to exit. Awake reads the saved resume and system data,
 * looks up the puzzle's size in master data and enables the matching 5, 10 or 15 board, and Start
 * writes a fresh resume record when no game was in progress. Update then acts as a per-frame state
 * machine: it waits for PictResData.prs to appear, restores a resumed board, runs the optional
 * hint roulette, routes Escape to whichever window is open, and handles give-up, clear detection,
 * the result fetch and the hand-off back to the menu. Progress is saved into
 * PictResData.resumeData at each state change and whenever the timer moves more than five seconds.
 */
using UnityEngine;
using PrsRes;
using PrsEditor;

public class PicrossMain : MonoBehaviour {

	public GameObject gobjRoot;

	PrsEditor.Prs_Play prs;

	public GameObject gobjQuestionController;
	public GameObject gobjTimerController;
	public GameObject gobjCursorController;
	public GameObject gobjInputBtn;
	public GameObject gobjWindowController;

	public GameObject picross5x5;
	public GameObject picross10x10;
	public GameObject picross15x15;

	public GameObject gobjBtnPause;
	public GameObject gobjBtnUndo;
	public GameObject gobjPicrossParent;

	public GameObject gobjClear;
	public GameObject gobjGiveup;

	public GameObject gobjResult;
	
	public GameObject gobjMoogleHint;

	/// <summary>
	/// True from the roulette's Yes choice until PictMoogleHint reports its end; while set, Update
	/// starts the game from the chosen hint line once the animation ends, and Escape does not open
	/// the pause window.
	/// </summary>
	private bool playRoulette;

	//Update
	private bool mIsResultAccess;

	/// <summary>
	/// Frame counter scaled by Time.deltaTime * 60, so it grows by about 1 per frame at 60 fps;
	/// shared by the give-up wait (more than 15) and the post-clear wait (80 or more).
	/// </summary>
	private float clearWaitCnt;

	//クリアしているかのフラグ
	private bool isClear;
	private bool isGiveup;
	private bool isResult;

	/// <summary>
	/// Set in Awake when the saved record says a game was in progress; Update consumes it one frame
	/// after initialization to replay the saved cells.
	/// </summary>
	private bool isResume;

	private bool isSetWindow;

	/// <summary>
	/// Set by Initialize when the roulette is skipped; the next Update starts the game directly and
	/// clears it.
	/// </summary>
	private bool noRouletteStart;

	/// <summary>
	/// False until PictResData.prs has been built by the loader and Initialize has run; Update
	/// returns early until then.
	/// </summary>
	private bool prsInitialize;

	/// <summary>
	/// Guards OnNextBtn so the menu change is requested only once even if several paths call it.
	/// </summary>
	private bool isDeployPushed;

	/// <summary>
	/// Set when the saved puzzle id is missing from master data; Start and Update then do nothing.
	/// </summary>
	private bool isResumeError;

	private GameObject gobjCompEffectRoot;

	private Pictlogica_update qbf;

	/// <summary>
	/// Input mode captured when pausing, compared in OnPauseOk to detect a change.
	/// </summary>
	private PrsDefine.E_InputMode mInputModeTmp;

	/// <summary>
	/// Timer value at the last periodic save, used by SaveTimerCheck.
	/// </summary>
	private float saveTmpTime;

	public GameObject gobjFps;
	public GameObject gobjDebugBtn;

	public bool IsSetWindow
	{
		get{ return isSetWindow; }
		set{ isSetWindow = value; } 
	}

	////	ピ	ク	ロ		ス	メ	イ	ン	ス	ク	リ	プ	ト	////
	void Awake()
	{
		Application.targetFrameRate = 60;
		PicrossResData.mainGame = null;//ゲームスクリプトを、ゲーム開始時点で参照不可にしておく

		gobjFps.SetActive(false);
		gobjDebugBtn.SetActive(false);

		if(PictResData.mondaiData == null){
			PictResData.mondaiData = new PictResData.MondaiData();
		}
		
		if(PictResData.resumeData == null){
			PictResData.resumeData = new ResumeData.PictResume();
		}
		
		if(PictResData.systemData == null){
			PictResData.systemData = new ResumeData.PictSystemData();
		}
		
		PictResData.resumeData = SaveLoadUtility.LoadFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName);
		PictResData.resumeBack = false;
		PictResData.penaltyCount = 0;
		// A saved game in progress overrides the selected puzzle id and penalty count, and
		// resumeBack records that this play came from a resume.
		if(PictResData.resumeData.IsPlaying){
			isResume = true;
			PictResData.mondaiData.id = PictResData.resumeData.MondaiId;
			PictResData.penaltyCount = PictResData.resumeData.PenaltyCount;
			PictResData.resumeBack = true;
		}
		Utility.Log("MondaiId : " + PictResData.mondaiData.id + " : " + isResume);

		noRouletteStart = false;
		
		PictResData.systemData = SaveLoadUtility.LoadFile<ResumeData.PictSystemData>(ResumeData.PictSystemDataFileName);

		PictResData.ResultParamInit();
		
		gobjQuestionController.GetComponent<PrsQuestionController>().LoadQuestion();

		picross5x5.SetActive(false);
		picross10x10.SetActive(false);
		picross15x15.SetActive(false);
		
		int mondaiId = PictResData.mondaiData.id;

		int size = 15;
		isResumeError = false;
		if(MasterData.PictlogicaData != null){
			//masterDataが存在する場合
			if(!MasterData.PictlogicaData.ContainsKey(mondaiId)){
				// An id absent from master data cannot be played: the resume record is closed and
				// saved so the next launch does not retry it, and Awake returns before any board
				// is enabled or the BGM starts.
				PictResData.resumeData.IsPlaying = false;
				SaveLoadUtility.SaveFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName,PictResData.resumeData);
				isResumeError = true;
				return;
			}
			m_pictlogica masterData = MasterData.PictlogicaData[mondaiId];
			PictResData.mondaiData.grpId = MasterData.getCharacterGid(masterData.Id);
			PictResData.mondaiData.dispId = masterData.DispId;
			PictResData.mondaiData.title = masterData.Title;

			size = masterData.Size;
		}
		PictResData.mondaiData.size = size;
		
		// Sizes 5 and 10 get their own boards; any other size, including the default 15 used when
		// master data is absent, uses the 15x15 board.
		GameObject pic;
		if(size == 5){
			pic = picross5x5;
		}else if(size == 10){
			pic = picross10x10;
		}else{
			pic = picross15x15;
		}

		PicrossResData.fieldChipNum = size;

		pic.SetActive(true);

		pic.GetComponent<PrsSizeDataInit>().Initialize();

		// Roulette is offered by default; Initialize turns it off for a resumed game whose state
		// is past NoAction.
		PictResData.systemData.HintRoulette = true;

		SoundDrv.PlayBgm("plusp_bgm027");
	}

	void Start()
	{
		if(isResumeError){
			return;
		}
		if(PictResData.mondaiData.isMoogle){
			gobjInputBtn.GetComponent<PrsInputBtn>().SetEnable(false);
			return;
		}

		// A new game writes a fresh resume record with state NoAction; a resumed one keeps the
		// loaded record.
		if(!PictResData.resumeData.IsPlaying)
			SaveDataInit();
	}

	/// <summary>
	/// Called once from Update after prs exists. For a game in state NoAction it opens the roulette
	/// window with hints, cursor and menu buttons hidden; otherwise noRouletteStart makes the next
	/// Update begin play at once.
	/// </summary>
	private void Initialize()
	{
		gobjQuestionController.GetComponent<PrsQuestionController>().Initialize();
		gobjQuestionController.GetComponent<PrsQuestionController>().CreateQuestion();
		
		base.GetComponent<PrsDebugController>().Initialize(prs);
		
		if(PictResData.resumeData.State != (int)ResumeData.PictResume.ePictResumeState.NoAction){
			PictResData.systemData.HintRoulette = false;
		}
		
		if(PictResData.systemData.HintRoulette){
			SetWindow(PrsWindowController.eWindowType.HintRoulette,true);
			gobjQuestionController.GetComponent<PrsQuestionController>().SetHintVisible(false);
			gobjCursorController.GetComponent<PrsCursorController>().SetVisible(false);

			SetMenuBtnEnable(false);
			noRouletteStart = false;
		}else{
			noRouletteStart = true;
		}

		isClear = false;
	}

	//ゲーム開始
	private void GameStart(int x = 0, int y = 0)
	{
		gobjTimerController.GetComponent<PrsTimerScript>().TimerStart();
		gobjCursorController.GetComponent<PrsCursorController>().Initialize(x,y);
	}

	/// <summary>
	/// Order of checks matters: each early return blocks every later stage, so result access,
	/// initialization, resume restore, open windows, give-up and result display each take over the
	/// whole frame while active.
	/// </summary>
	void Update()
	{
		if(isResumeError){
			return;
		}
		if(PictResData.mondaiData.isMoogle){
			return;
		}

		// After OnClearNextBtn, waits for the fetch to report code 1, then shows the item window
		// for a reward puzzle or goes straight to the menu.
		if(mIsResultAccess){
			int errorCode = qbf.GetErrorCode();
			if(errorCode == 1){
				if(PictResData.mondaiData.isReward){
					SetWindow(PrsWindowController.eWindowType.ItemGet,true,true);
				}else{
					OnNextBtn();
				}
				mIsResultAccess = false;
			}

			return;
		}

		// The loader fills PictResData.prs asynchronously, so Update polls it each frame until it
		// is non-null.
		if(!prsInitialize){
			prs = PictResData.prs;
			if(prs == null) return;

			Initialize();
			prsInitialize = true;
			// For a resume, cell restore is deferred to the next frame's else branch, and
			// noRouletteStart starts play on the frame after that.
			if(isResume) return;
		}else{
			//リジューム時のデータ復元をする
			if(isResume){
				SaveDataResume();
				isResume = false;
				return;
			}
		}

		// Reached once after Initialize skipped the roulette; marks the state Playing and saves,
		// so a later resume also skips the roulette.
		if(noRouletteStart){
			GameStart();
			
			//Hintオン
			gobjQuestionController.GetComponent<PrsQuestionController>().SetHintVisible(true);
			gobjQuestionController.GetComponent<PrsQuestionController>().SetAutoZero();
			gobjInputBtn.GetComponent<PrsInputBtn>().Initialize();
			
			SetMenuBtnEnable(true);
			
			gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndo();

			noRouletteStart = false;

			PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.Playing;

			SaveDataUpdate();
		}

		//ルーレット後のゲーム開始
		if(playRoulette){
			if(gobjMoogleHint.GetComponent<PictMoogleHint>().IsEnd())
			{
				int hintX = gobjMoogleHint.GetComponent<PictMoogleHint>().GetFixLineX();
				int hintY = gobjMoogleHint.GetComponent<PictMoogleHint>().GetFixLineY();
				
				gobjQuestionController.GetComponent<PrsQuestionController>().SetHintLine(hintX,hintY);
				
				playRoulette = false;
				
				GameStart(hintY,hintX);
				
				gobjInputBtn.GetComponent<PrsInputBtn>().Initialize();
				
				SetMenuBtnEnable(true);
				
				gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndo();
				PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.Playing;
				SaveDataUpdate();
			}
		}

		////	ウ	ィ	ン	ド	ウ	開	い	て	る	と	き	ボ	タ	ン	無	効	/	////
		if(isSetWindow){

			if(Input.GetKeyDown(KeyCode.Escape)){
				if(GetWindowEnabled(PrsWindowController.eWindowType.HintRoulette)){
					// Escape on the roulette counts as declining it.
					OnRouletteBtnNo();
				}else if(GetWindowEnabled(PrsWindowController.eWindowType.Pause)){
					OnPauseOk();
				}else if(GetWindowEnabled(PrsWindowController.eWindowType.Giveup)){
					OnGiveupCancel();
				}else if(GetWindowEnabled(PrsWindowController.eWindowType.ItemGet)){
					gobjResult.GetComponent<PrsResultFadeBg>().gobjResultWindow.GetComponent<PrsResultWindow>().pushConfirmItemGetBtn();
				}
			}
			
			return;
		}
		////	あ	き	ら	め	時		処	理	////
		if(isGiveup){
			// At 60 fps the count passes 15 after about 16 frames; only a click after that leaves
			// the give-up screen.
			clearWaitCnt += Time.deltaTime * 60.0f;
			if(clearWaitCnt > 15.0f && Input.GetMouseButtonDown(0)){
				gobjGiveup.SetActive(false);
				OnNextBtn();
				// The resume record is closed so the abandoned puzzle is not resumed on the next
				// launch.
				PictResData.resumeData.IsPlaying = false;
				PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.NoAction;
				SaveDataUpdate();
			}
			
			return;
		}

		////	Ｃ	ｌ	ｅ	ａ	ｒ	時	の	処	理	////
		if(isResult){
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(isSetWindow){
					if(GetWindowEnabled(PrsWindowController.eWindowType.ItemGet)){
						OnItemGetNext();
					}
				}else{
					if(gobjResult.GetComponent<PrsResultFadeBg>().gobjResultWindow.activeSelf)
						gobjResult.GetComponent<PrsResultFadeBg>().gobjResultWindow.GetComponent<PrsResultWindow>().pushConfirmButton();
				}
			}
			
			return;
		}
		////	ク	リ	ア	判	定	////
		// Prsにより、クリアしているかを判定
		if(prs.isClearable && !isClear){
		
			// isClear makes this block run once: the timer stops, the elapsed time is stored
			// truncated (83.7 s becomes 83), input and menu are disabled and a Pictlogica_update
			// fetch starts.
			isClear = true;
			
			gobjTimerController.GetComponent<PrsTimerScript>().TimerStop();

			//クリアしました表示
			PrsHowToMessage.SelectMessage(PrsHowToMessage.E_HowToMsg.Congratulations);
			float clearTime = gobjTimerController.GetComponent<PrsTimerScript>().GetTime();
			PictResData.clearTime = (int)clearTime;
			
			gobjInputBtn.GetComponent<PrsInputBtn>().End();
			SetMenuBtnEnable(false);

			GameObject apiObj = new GameObject("quest_battle_apiobj");
			qbf = apiObj.AddComponent<Pictlogica_update>();
			qbf.startFetch();
		}
		
		////	ク	リ	ア	後	////
		if(isClear){
			// The static errorCode reaching 1 gates the result; until then the wait count does not
			// advance.
			if(Pictlogica_update.errorCode == 1){
				// The IsPlaying guard makes the Clear-state save happen only on the first frame
				// the fetch succeeds.
				if(PictResData.resumeData.IsPlaying){
					PictResData.resumeData.IsPlaying = false;
					PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.Clear;
					SaveDataUpdate();
				}
				clearWaitCnt += Time.deltaTime * 60.0f;
				// 80 frames is about 1.33 s at 60 fps; once isResult is set the isResult branch
				// returns earlier on the next frame, so Set runs once.
				if(clearWaitCnt >= 80.0f){
					gobjResult.GetComponent<PrsResultFadeBg>().Set();
					isResult = true;
				}
			}
			return;
		}

		////	ま	だ	ク	リ	ア	し	て	な	い	////
		if(!playRoulette && Input.GetKeyDown(KeyCode.Escape) && !GetWindowEnabled(PrsWindowController.eWindowType.Pause)){
			// Escape opens pause only while no roulette is running and pause is not already shown.
			OnPause();
		}

		//一定時間毎のResume処理
		SaveTimerCheck();
	}
	
	////	メ	イ	ン	プ	レ	イ	コ	ー	ル	バ	ッ	ク	関	係	////
	
	//メニューボタンのEnable切り替え
	private void SetMenuBtnEnable( bool enable)
	{
		gobjBtnPause.GetComponent<UIButton>().isEnabled = enable;
		gobjBtnUndo.GetComponent<UIButton>().isEnabled = enable;
	}

	//ルーレットではい
	private void OnRouletteBtnYes()
	{//ルーレットを始める
		// Closes the roulette window, turns hints on and starts the hint animation; the game
		// itself starts later in Update when PictMoogleHint reports its end.
		SoundDrv.PlaySe("se1001");
		SetWindow(PrsWindowController.eWindowType.HintRoulette,false,true);
		//Hintオン
		gobjQuestionController.GetComponent<PrsQuestionController>().SetHintVisible(true);
		gobjQuestionController.GetComponent<PrsQuestionController>().SetAutoZero();

		playRoulette = true;
		PrsHowToMessage.SelectMessage(PrsHowToMessage.E_HowToMsg.HintRoulette);
		gobjMoogleHint.GetComponent<PictMoogleHint>().Initialize();
		SetMenuBtnEnable(false);
	}

	//ルーレットでないに呼び出し
	private void OnRouletteBtnNo()
	{
		//ゲームスタート
		SoundDrv.PlaySe("se1001");
		// Same start sequence as the noRouletteStart branch in Update, triggered by declining the
		// roulette.
		SetWindow(PrsWindowController.eWindowType.HintRoulette,false,true);
		GameStart();
		//Hintオン
		gobjQuestionController.GetComponent<PrsQuestionController>().SetHintVisible(true);
		gobjQuestionController.GetComponent<PrsQuestionController>().SetAutoZero();

		gobjInputBtn.GetComponent<PrsInputBtn>().Initialize();
		
		SetMenuBtnEnable(true);
		
		gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndo();

		PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.Playing;

		SaveDataUpdate();
	}


	//ポーズ
	private void OnPause()
	{
		SoundDrv.PlaySe("se1001");
		// The timer stops while paused and the current input mode is remembered for OnPauseOk.
		SetWindow(PrsWindowController.eWindowType.Pause,true,true);
		gobjTimerController.GetComponent<PrsTimerScript>().TimerStop();

		gobjInputBtn.GetComponent<PrsInputBtn>().SetEnable(false);
		mInputModeTmp = (PrsDefine.E_InputMode)PictResData.systemData.InputMode;
	}

	//ポーズＯＫ
	private void OnPauseOk()
	{
		SoundDrv.PlaySe("se1001");
		SetWindow(PrsWindowController.eWindowType.Pause,false,true);
		gobjTimerController.GetComponent<PrsTimerScript>().TimerStart();

		//入力操作を取得
		gobjInputBtn.GetComponent<PrsInputBtn>().SetEnable(true);

		//ヒントの見たやつを更新
		gobjQuestionController.GetComponent<PrsQuestionController>().UpdateHintColor();

		//入力操作が変わってたら変える
		if((int)mInputModeTmp != PictResData.systemData.InputMode){
			// Only a changed mode reinitializes the input buttons.
			mInputModeTmp = (PrsDefine.E_InputMode)PictResData.systemData.InputMode;
			gobjInputBtn.GetComponent<PrsInputBtn>().ModeInit();
		}
	}

	//あきらめる
	private void OnGiveup()
	{
		SoundDrv.PlaySe("se1001");
		// SetWindow copies its enable flag into isSetWindow, so closing pause first and opening
		// give-up second leaves isSetWindow true.
		SetWindow(PrsWindowController.eWindowType.Pause,false,false);
		SetWindow(PrsWindowController.eWindowType.Giveup,true,false);
	}

	//あきらめるＯＫ
	private void OnGiveupOk()
	{
		SoundDrv.PlaySe("se1001");
		SetWindow(PrsWindowController.eWindowType.Giveup,false,true);
		SetMenuBtnEnable(false);
		gobjInputBtn.GetComponent<PrsInputBtn>().End();

		//あきらめるフラグ
		PictResData.isGiveUp = true;
		gobjGiveup.GetComponent<PrsGiveup>().SetActive(true);
		// From the next frame Update's give-up branch waits for a click to leave.
		isGiveup = true;
		PrsHowToMessage.SelectMessage(PrsHowToMessage.E_HowToMsg.None);
	}

	//あきらめるキャンセル
	private void OnGiveupCancel()
	{
		SoundDrv.PlaySe("se1001");
		// Order mirrors OnGiveup: the last call opens a window, keeping isSetWindow true.
		SetWindow(PrsWindowController.eWindowType.Giveup,false,false);
		SetWindow(PrsWindowController.eWindowType.Pause,true,false);
	}

	//次へ
	private void OnNextBtn()
	{
		if(!isDeployPushed)
		{
			isDeployPushed = true;
			// The string matches the clearWait method below, which switches to the check menu;
			// renaming clearWait must keep the two in step.
			DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(this.gameObject, "clearWait");
		}
	}

	private void OnItemGetNext()
	{
		OnNextBtn();
	}
	
	private void clearWait()
	{
		MenuCommon.PlayMenuBgm();
		MainMenuScript.changeBodyMenu("Menu_Pict_Check", Menu_PictScript.MenuPictScriptObject, "setPictlogicaItem");
	}

	//次へ
	private void OnClearNextBtn()
	{
		Utility.Log("OnClearNextBtn");
		// Starts a second fetch; Update polls qbf through mIsResultAccess until it returns code 1.
		GameObject apiObj = new GameObject("pict_apiobj");
		qbf = apiObj.AddComponent<Pictlogica_update>();
		qbf.startFetch();
		mIsResultAccess = true;
	}

	//	ウ	ィ	ン	ド	ウ	処	理	////

	//ウィンドウをセットするほう（Enableなら普通に表示、ほかは前面） 
	// isUpdateMask で、上に表示するということをしないと、重なってるウィンドウがデフォルトだと消えるのでいれ
	private void SetWindow(PrsWindowController.eWindowType type, bool enable, bool isUpdateMask = true)
	{
		gobjWindowController.GetComponent<PrsWindowController>().SetWindow(type,enable, isUpdateMask);
		// isSetWindow follows only the last call, not how many windows are open.
		isSetWindow = enable;
	}

	//ウィンドウの開閉状態
	private bool GetWindowEnabled(PrsWindowController.eWindowType type)
	{
		return gobjWindowController.GetComponent<PrsWindowController>().GetWindowEnabled(type);
	}

	////	デ	バ	ッ	ハ	用	関	数	////
	//デバッグ用即クリア
	private void OnDebugClear()
	{
		base.gameObject.GetComponent<PrsDebugController>().SetClear();
	}

	//ペナルティー
	public void SetPenalty()
	{
	}

	//デバッグ用モーグル答え
	private void SetMoogleAnswer()
	{
		base.gameObject.GetComponent<PrsDebugController>().SetMoogle();
	}
	////	Ｒ	ｅ	ｓ	ｕ	ｍ	ｅ	処	理	////
	private void SaveDataInit()
	{
		PictResData.resumeData.IsPlaying = true;
		PictResData.resumeData.MondaiId = PictResData.mondaiData.id;
		PictResData.resumeData.PlayTime = 0;
		PictResData.resumeData.State = (int)ResumeData.PictResume.ePictResumeState.NoAction;
		PictResData.resumeData.PenaltyCount = PictResData.penaltyCount;
		
		SaveLoadUtility.SaveFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName, PictResData.resumeData);
	}
	
	private void SaveDataUpdate()
	{
		// Copies the current timer and every cell state from prs.analizeH, row i and column j,
		// into NuriData, then writes the file; NuriData must already hold at least Height rows of
		// Width entries.
		PictResData.resumeData.PlayTime = gobjTimerController.GetComponent<PrsTimerScript>().GetTime();
		Analize.Single.AnalizeLine[] resumeData = prs.analizeH;
		for(int i = 0; i < prs.Height; i++){
			for(int j = 0; j < prs.Width; j++){
				PictResData.resumeData.NuriData[i][j] = (int)resumeData[i].line[j];
			}
		}
		PictResData.resumeData.PenaltyCount = PictResData.penaltyCount;
		
		SaveLoadUtility.SaveFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName, PictResData.resumeData);
	}

	private void SaveDataResume()
	{
		// Nothing to restore when the game never left NoAction; Initialize shows the roulette for
		// that state instead.
		if(PictResData.resumeData.State == (int)ResumeData.PictResume.ePictResumeState.NoAction){
			return;
		}

		// Cleared during the replay and set again after, so cells repainted from the save run with
		// the flag off.
		PictResData.isPlayPaintSe = false;
		//リジュームフラグが立ってる場合はセルを塗る
		int size = PictResData.mondaiData.size;
		for(int i = 0; i < size; i++){
			for(int j = 0; j < size; j++){
				// Zero cells are skipped; SetPaint takes column then row, hence (j, i).
				if(PictResData.resumeData.NuriData[i][j] == 0) continue;
				Analize.eAnalizeState nuri = (Analize.eAnalizeState)PictResData.resumeData.NuriData[i][j];
				gobjQuestionController.GetComponent<PrsQuestionController>().SetPaint(j,i,nuri);
			}
		}
		PictResData.isPlayPaintSe = true;
		
		gobjTimerController.GetComponent<PrsTimerScript>().SetTime(PictResData.resumeData.PlayTime);
		// Aligning saveTmpTime with the restored time stops SaveTimerCheck from saving at once on
		// a long resumed game.
		saveTmpTime = PictResData.resumeData.PlayTime;
	}
	
	private void SaveTimerCheck()
	{
		//５秒経過でセーブする
		float time = gobjTimerController.GetComponent<PrsTimerScript>().GetTime();
		// Abs means a timer that moved backwards by more than 5 s also triggers a save; with
		// saveTmpTime 10 and time 15.2 it saves and the mark moves to 15.2.
		if(System.Math.Abs(saveTmpTime - time) > 5.0f){
			SaveDataUpdate();
			saveTmpTime = time;
		}
	}
}
