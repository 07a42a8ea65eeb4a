/*
 * Runs the 5x5 picross board inside a battle. LoadQuestion builds a Prs_Play analysis object from
 * a tutorial or generated question, and every later paint, hint and line check reads it, so
 * Initialize and LoadQuestion must run before any input arrives. Taps go through OnPaint and drags
 * through OnPaintMove. Both convert screen coordinates to field coordinates for mirror modes,
 * punish wrong fills via IsPenalty, and push each change through UpdateField, which re-analyses
 * hints and detects finished lines. Finished rows place characters, fills feed the break and
 * premium gauges, and Update advances frame-scaled timers plus the wizard reveal that spreads
 * outward from the last painted panel.
 */
using UnityEngine;

public class QuestionController : MonoBehaviour {

	// Line演出Object.
	public GameObject gobjMissLineController = null;
	public GameObject gobjLineEffectController = null;
	public GameObject gobjAttrChara = null;
	public GameObject gobjInput = null;
	public GameObject gobjBattleMain = null;
	public GameObject gobjBreakGauge = null;
	public GameObject gobjOptimaBtn = null;
	public GameObject gobjAnswerScore = null;

	/// <summary>
	/// Created anew by each LoadQuestion. UpdateField, CheckLineEffect, SetAutoZero and the wizard
	/// code all dereference it.
	/// </summary>
	private PrsEditor.Prs_Play				prs = null;
	/// <summary>
	/// Solution grid; isNuri is indexed row first, as isNuri[y][x].
	/// </summary>
	private PrsRes.PrsResData				resData = null;
	/// <summary>
	/// Cell state at the start of the current stroke. OnPaintMove passes it to
	/// PaintController.OnPaintUpdate as the stroke's origin state, and OnPaintOutSide resets it to
	/// Non.
	/// </summary>
	private Analize.eAnalizeState			mNow;

	// 定数.
	private const int c_PicrossSize = 5;
	/// <summary>
	/// Frames between wizard reveal steps.
	/// </summary>
	private const int c_wizardPaintWait = 4;

	private void Update() {
		// Timers count frames at 60 per second. mAddPremCnt = 90 delays the premium gauge update
		// by about 1.5 s (at a steady 60 fps the count reaches 0 exactly).
		if( mAddPremCnt > 0 ) {
			mAddPremCnt -= ( Time.deltaTime * 60 );
			if( mAddPremCnt <= 0 ) {
				gobjAttrChara.GetComponent<AttrCharaController>().SetPremiumGauge( mAddPremPoint );
			
				mAddPremCnt = 0;
			}
		}

		// Paint time only accumulates after the first touch and while the timer is enabled;
		// CheckPremiumGauge stops it by clearing mIsPaintStart.
		if( mIsPaintStart ) {
			if( mIsTimeEnable ) {
				mPaintTime += ( Time.deltaTime * 60 );

				FFPrsDebug.paintTime = mPaintTime;
			}
		}

		// One reveal step every 4 frames. SetClaerPanel starts the count at -15, so the first step
		// comes after 19 frames.
		if( mIsWizardMode ) {
			mWizardPaintCnt += ( Time.deltaTime * 60 );
			if( mWizardPaintCnt >= c_wizardPaintWait ) {
				WizardOnPaint();
				mWizardPaintCnt = 0;
			}
		}

		// Ends the break once the gauge reports inactive. This also finishes the deferred end from
		// SetBreakEnd's Exa branch.
		if( mIsBreak && !BreakGauge.IsBreakActive( true ) ) {
			SetBreakEnd( false );
			gobjBreakGauge.GetComponent<BreakGauge>().CheckExaSupport();
		}
	}

	/// <summary>
	/// Idempotent. Resetting mPaintSeOfs makes each break's fill sounds start from the first entry.
	/// </summary>
	public void SetBreak() {
		if( mIsBreak ) {
			return;
		}

		gameObject.GetComponent<QuestMain>().SetFeverBg( true );
		mPaintSeOfs = 0;
		mIsBreak = true;
	}

	public void SetBreakEnd( bool isClear = false ) {
		if( !mIsBreak ) {
			return;
		}

		// In Exa quests with the gauge still active, only the gauge is switched off and mIsBreak
		// stays true. Update re-enters here once IsBreakActive turns false.
		if( GameResData.questData.isExa && BreakGauge.IsBreakActive( true ) ) {
			gobjBreakGauge.GetComponent<BreakGauge>().SetActive( false );
			return;
		}

		gameObject.GetComponent<QuestMain>().SetFeverBg( false );
		gobjBreakGauge.GetComponent<BreakGauge>().EndBreak();
		mIsBreak = false;
	}

	/// <summary>
	/// Resets the gauge even when no break is running.
	/// </summary>
	public void SetBreakEndExa() {
		if( mIsBreak ) {
			gameObject.GetComponent<QuestMain>().SetFeverBg( false );
			mIsBreak = false;
		}

		gobjBreakGauge.GetComponent<BreakGauge>().ResetGauge();
	}

	public void Initialize() {
		gameObject.GetComponent<QuestionCreater>().Initialize( GameResData.questData.picDifficulty );		
	
		gobjLineEffectController.GetComponent<LineEffectController>().Initialize();

		// Jagged 5x5 grid, indexed [y][x].
		mPaintField = new bool[5][];
		for( int pos_y = 0 ; pos_y < c_PicrossSize ; ++pos_y ) {
			mPaintField[ pos_y ] = new bool[5];
		}
		
		InitField();

		// -1 means there is no previous panel; OnPaintMove skips interpolation and SetClaerPanel
		// falls back to 0.
		mLastPanel.x = -1.0f;
		mLastPanel.y = -1.0f;

		mIsInputEnable = true;
	}

	public void QuestionSystemInitialize() {
		gameObject.GetComponent<QuestionCreater>().Initialize( GameResData.questData.picDifficulty );		
	}

	/// <summary>
	/// The H arrays are indexed by column x and the V arrays by row y, as CheckLineEffect fills
	/// them. mSetAttribute marks a line whose completion must not trigger the line effect or
	/// character placement; mTutoSuccess feeds IsLineFix; mFixLine records that completion was
	/// already handled.
	/// </summary>
	private bool[] mSetAttributeH = new bool[ 5 ];
	private bool[] mSetAttributeV = new bool[ 5 ];
	private bool[] mTutoSuccessLineH = new bool[ 5 ];
	private bool[] mTutoSuccessLineV = new bool[ 5 ];
	
	private bool[] mFixLineH = new bool[ 5 ];
	private bool[] mFixLineV = new bool[ 5 ];

	public PrsEditor.Prs_Play LoadQuestion( string str, bool setFever = false ) {
		for( int i = 0 ; i < 5 ; ++i ) {
			mSetAttributeH[i] = false;
			mSetAttributeV[i] = false;
			mTutoSuccessLineH[ i ] = false;
			mTutoSuccessLineV[ i ] = false;
			mFixLineH[ i ] = false;
			mFixLineV[ i ] = false;
		}
		QuestResData.paintNum = 0;

		mIsPaintStart = false;
		mPaintTime = 0.0f;
		
		FFPrsDebug.paintTime = mPaintTime;
		
		// A non-empty name loads that tutorial question; otherwise a question is generated.
		if( str != string.Empty ) {
			Utility.Log( "Tutorial Load : " + str );

			resData = gameObject.GetComponent<QuestionCreater>().GetTutorialQuestion( str );
		}
		else {
			resData = gameObject.GetComponent<QuestionCreater>().CreateQuestion( setFever );
		}

		mIsInputEnable = true;
		mIsTimeEnable = true;
		
		QuestResData.resumeBattle.puzzleSpeed = 0;
		
		prs = new PrsEditor.Prs_Play( resData, true );

		return prs;
	}

	private void InitField() {
	
		for( int pos_y = 0 ; pos_y < c_PicrossSize ; ++pos_y ) {
			for( int pos_x = 0 ; pos_x < c_PicrossSize ; ++pos_x ) {
				mPaintField[pos_y][pos_x] = false;
			}
		}
	}

	public void SetInputEnable( bool enable ) {
		mIsInputEnable = enable;
	}

	public void SetTimeEnable( bool enable ) {
		mIsTimeEnable = enable;
	}

	/// <summary>
	/// Only columns are checked. It returns true once all five mFixLineH flags are set, including
	/// those that SetAutoZero sets for empty columns.
	/// </summary>
	public bool IsComplate() {
		for( int i = 0 ; i < 5 ; ++i ) {
			if( !mFixLineH[ i ] ) {
				return false;
			}
		}

		return true;
	}

	public void CheckPremiumGauge() {
		mIsPaintStart = false;
		
		int eventType = 0;
		// With crystalCore active, the second premium gauge table is used.
		if( AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.crystalCore ) ) {
			eventType = 1;
		}
		
		if( MasterData.PremiumGaugeData != null ) {
			// Picks the first of four tiers whose time limit is not below the paint time, with -1
			// matching any time. With limits {60,120,180,-1} and a paint time of 100, tier 1 is
			// chosen; tier 0 also counts as excellent.
			for( int i = 0 ; i < 4 ; ++i ) {
				float time = MasterData.PremiumGaugeData[ eventType ].time[ i ];
				if( mPaintTime <= time || time == -1 ) {
					QuestResData.resumeBattle.puzzleSpeed = i;
					
					mAddPremPoint = MasterData.PremiumGaugeData[ eventType ].point[ i ];
					
					gobjAnswerScore.GetComponent<AnswerSpeed>().SetEffect( (AnswerSpeed.eScore)i );
					
					if( i == 0 ) {
						QuestResData.resumeBattle.excellentNum++;
					}
					
					break;
				}
			}
		}
		
		// The chosen points are applied by Update 90 frames later.
		mAddPremCnt = 90.0f;
	}

	public void SetLineEffect() {
		InitField();
	}

	public void OnPaintOutSide() {
		mNow = Analize.eAnalizeState.Non;
		mLastPanel.x = -1.0f;
		mLastPanel.y = -1.0f;
	}


	// ミラーモードのX軸取得.
	private int SetMirrorX( int x ) {
		if( FFPrsDebug.mirrorMode == 1 || FFPrsDebug.mirrorMode == 3 ) {
			return Mathf.Abs( 4 - x );
		}
	
		return x;
	}

	// ミラーモードのy軸取得.
	private int SetMirrorY( int y ) {
		if( FFPrsDebug.mirrorMode == 2 || FFPrsDebug.mirrorMode == 3 ) {
			return Mathf.Abs( 4 - y );
		}
	
		return y;
	}

	public bool OnPaint( int x, int y, Analize.eAnalizeState state ) {
		if( !mIsInputEnable ) {
			return false;
		}

		x = SetMirrorX( x );
		y = SetMirrorY( y );
		
		// Read before the penalty check, which compares it with the requested state.
		mNow = gameObject.GetComponent<PaintController>().GetState( x, y );
		
		SetPlayActive();
		mIsPaintStart = true;

		// A wrong fill on an empty cell turns into a Batu mark inside IsPenalty, and the tap is
		// rejected.
		if( IsPenalty( x, y, mNow, state ) ) {
			return false;
		}
		
		// In quest mode an already marked cell is not overwritten. A filled cell is still
		// recorded, in screen coordinates, as the last panel so a drag can continue from it, and
		// the stroke origin is treated as Non.
		if( !IsOverwriteMode( state ) ) {
			if( GameResData.gameMode == Define.eGameMode.quest && mNow != Analize.eAnalizeState.Batu ) {
				mNow = Analize.eAnalizeState.Non;
				mLastPanel.x = SetMirrorX( x );
				mLastPanel.y = SetMirrorY( y );
				
				return true;
			}

			return false;
		}

		// 前回入力が黒マス && 正解と解析結果が違う場合は入力を受けないようにする.
		if( state == Analize.eAnalizeState.Batu ) {
			if( resData.isNuri[ y ][ x ]) {
				return false;
			}
		}

		// The state PaintController actually applied is the one fed to the analysis.
		var resState = gameObject.GetComponent<PaintController>().OnPaint( x, y, state );
		UpdateField( x, y, resState );

		// Cleared first, so a tap leaves only this cell set; drag steps add cells without
		// clearing.
		InitField();
		
		mPaintField[y][x] = true;
		
		// Back to screen coordinates, because OnPaintMove compares mLastPanel with raw input
		// positions.
		x = SetMirrorX( x );
		y = SetMirrorY( y );
		
		// Batu marks skip sound, counters and break gauge.
		if( state == Analize.eAnalizeState.Batu ) {
			return true;
		}
		
		PlayNuriSe();
		
		gobjBattleMain.GetComponent<BattleController>().AddCACount( 1 );
		gobjAttrChara.GetComponent<AttrCharaController>().UpdateGaugeNum();
		
		AddBreakNumber();
		
		mLastPanel.x = x;
		mLastPanel.y = y;
		QuestResData.paintNum++;
		
		QuestResData.mainBackKeyWait = 3;
		
		gobjBattleMain.GetComponent<BattleController>().AddPaintCount();
		gobjBattleMain.GetComponent<BattleMain>().InputCheck();
		return true;
	}

	// 塗る音の再生.
	private void PlayNuriSe() {
		if( BreakGauge.IsBreakActive( true ) ) {
			string[] seName = {
				"se1013",
				"se1014",
				"se1015",
				"se1016",
				"se1017",
				"se1018",
				"se1019",
			};

			// Cycles through the seven break sounds; the eighth fill wraps back to the first.
			string name = seName[ mPaintSeOfs ];

			SoundDrv.PlaySe( name );
			mPaintSeOfs++;
			if( seName.Length <= mPaintSeOfs ) {
				mPaintSeOfs = 0;
			}
		}
		else {
			SoundDrv.PlaySe( "se1007" );
		}

	}

	private void AddBreakNumber() {
		gobjBreakGauge.GetComponent<BreakGauge>().AddGaugeNumber();
	}
	
	public bool OnPaintMove( int x, int y, bool skipCheck = true ) {
		if( !mIsInputEnable ) {
			return false;
		}

		// Only the top-level call, with skipCheck true, interpolates and moves mLastPanel.
		// Recursive fills pass false so they do neither.
		bool isSkipCheck = skipCheck;

		if( mLastPanel.x == -1 || mLastPanel.y == -1 ) {
			skipCheck = false;
		}

		if( skipCheck ) {
			int distX = Mathf.Abs( (int)mLastPanel.x - x );
			int distY = Mathf.Abs( (int)mLastPanel.y - y );
		
			// Fills the cells skipped when the pointer jumps more than one cell; x is checked
			// first, so a diagonal jump only fills along the last row. From last x 0 to x 3, cells
			// 0 to 2 are visited here and 3 below.
			if( distX > 1 ) {
				int minX = 0;
				int maxX = 0;
			
				if( mLastPanel.x < x ) {
					minX = (int)mLastPanel.x;
					maxX = x;
				}
				else {
					minX = x;
					maxX = (int)mLastPanel.x;
				}
			
				for( int i = minX ; i < maxX ; ++i ) {
					if( !OnPaintMove( i, (int)mLastPanel.y, false ) ) {
						return false;
					}
				}
			}
			else if( distY > 1 ) {
				int minY = 0;
				int maxY = 0;
			
				minY = (int)mLastPanel.y;
				maxY = y;
			
				// Downward the loop stops before y, but upward it includes y: from last y 4 to y 1
				// it visits 4, 3, 2 and 1. Any rejected step aborts the whole move.
				if( (int)mLastPanel.y < y ) {
					for( int i = minY ; i < maxY ; ++i ) {
						if( !OnPaintMove( (int)mLastPanel.x, i, false ) ) {
							return false;
						}
					}
				}
				else {
					for( int i = minY ; i >= maxY ; --i ) {
						if( !OnPaintMove( (int)mLastPanel.x, i, false ) ) {
							return false;
						}
					}
				}
			}
		}

		// Index 5 lies one past the grid and is accepted without painting.
		if( x == 5 || y == 5 ) {
			return true;
		}

		x = SetMirrorX( x );
		y = SetMirrorY( y );

		Analize.eAnalizeState now = gameObject.GetComponent<PaintController>().GetState( x, y );
		
		SetPlayActive();
		mIsPaintStart = true;
		
		// Drags always try to fill, so a wrong cell is penalised as for a tap.
		if( IsPenalty( x, y, now, Analize.eAnalizeState.Nuri ) ) {
			return false;
		}

		// Counters, sound and gauges only advance when PaintController reports that the cell
		// changed from the stroke origin state.
		if( gameObject.GetComponent<PaintController>().OnPaintUpdate( x, y, mNow, Analize.eAnalizeState.Nuri ) ) {
			UpdateField( x, y, Analize.eAnalizeState.Nuri );

			mPaintField[y][x] = true;

			x = SetMirrorX( x );
			y = SetMirrorY( y );
		
			PlayNuriSe();

			gobjBattleMain.GetComponent<BattleController>().AddCACount( 1 );

			AddBreakNumber();
			gobjAttrChara.GetComponent<AttrCharaController>().UpdateGaugeNum();
			gobjBattleMain.GetComponent<BattleController>().AddPaintCount();
			gobjBattleMain.GetComponent<BattleMain>().InputCheck();
			
			QuestResData.mainBackKeyWait = 3;
			
			QuestResData.paintNum++;
		}
		
		// Stored in screen coordinates, matching what callers pass in.
		if( isSkipCheck ) {
			mLastPanel.x = x;
			mLastPanel.y = y;
		}

		return true;
	}

	public void SetPlayActive( bool gaugeActive = true, bool isEnergyShare = false ) {
		gobjBreakGauge.GetComponent<BreakGauge>().CheckStart( gaugeActive );
		gobjOptimaBtn.GetComponent<Memento>().SetBtnActive( false, true, !isEnergyShare, true );
		gobjBattleMain.GetComponent<BattleMain>().SetMemento();
	}

	public void EsunaAction() {
		gameObject.GetComponent<HintController>().HintNumActive( true );
		gameObject.GetComponent<HintController>().UpdateHintColor( prs );
	}

	/// <summary>
	/// Offsets for the eight neighbours that the wizard reveal spreads to; mMoveDirMax equals its
	/// row count.
	/// </summary>
	int[,] mMoveDir = new int[,] {
		{ -1, 1 },	// 左上			// 1.
		{ 0, 1 },	// 上			// 2.
		{ 1, 1 },	// 右上			// 3.
		{ -1, 0 },	// 左			// 4.
		{ 1, 0 },	// 右			// 5.
		{ -1, -1 },	// 左下			// 6.
		{ 0, -1 },	// 下			// 7.
		{ 1, -1 },	// 右下			// 8.
	};

	private bool mIsInputEnable = true;
	private bool mIsBreak = false;
	private bool mIsTimeEnable = true;

	private const int mMoveDirMax = 8;
	private bool[][] mPaintField = null;

	private bool mIsPaintStart = false;
	float mPaintTime = 0.0f;

	private int mPaintSeOfs = 0;

	private bool mIsWizardMode = false;
	private float mWizardPaintCnt = 0.0f;
	private bool mIsWizardFirst = false;
	private Vector2 mLastPanel;
	/// <summary>
	/// Wizard reveal sets, indexed [y, x]: mCheckPoint is the current frontier, mNewNext the next
	/// one, and mNuriField the visited cells.
	/// </summary>
	private bool[,] mNuriField = null;
	private bool[,] mNewNext = null;
	private bool[,] mCheckPoint = null;

	private int				mAddPremPoint = 0;
	private float			mAddPremCnt = 0;

	/// <summary>
	/// Outside quest mode every cell can be overwritten; in quest mode only a cell whose stroke
	/// origin is neither Nuri nor Batu.
	/// </summary>
	private bool IsOverwriteMode( Analize.eAnalizeState state ) {
		if( GameResData.gameMode != Define.eGameMode.quest ) {
			return true;
		}
		
		if( mNow == Analize.eAnalizeState.Nuri || mNow == Analize.eAnalizeState.Batu ) {
			return false;
		}
			
		return true;
	}

	/// <summary>
	/// The order matters: CheckLineEffect reads line results that ExecAnalizeHints has just
	/// recomputed.
	/// </summary>
	public void UpdateField( int posX, int posY, Analize.eAnalizeState stat ) {
		prs.SetAnalizeState( posX, posY, stat );
		prs.ExecAnalizeHints();
		gameObject.GetComponent<HintController>().UpdateHintColor( prs );

		CheckLineEffect( posX, posY );
	}

	public void FieldReset() {
		gameObject.GetComponent<PaintController>().AllHide();
		gobjAttrChara.GetComponent<AttrCharaController>().ResetAll();
		SetAutoZero();
		gameObject.GetComponent<HintController>().UpdateHintNum( prs );
		gobjLineEffectController.GetComponent<LineEffectController>().Reset();
	}

	/// <summary>
	/// Column x is read from prs.analizeV[x] and drives the H flags; row y is read from
	/// prs.analizeH[y] and drives the V flags.
	/// </summary>
	private void CheckLineEffect( int x, int y ) {
		// Horizon.
		Analize.Single.AnalizeLine analize = prs.analizeV[ x ];
		if( analize.analizeResult == Analize.eLineAnalizeResult.CompleteNuriable ||
			analize.analizeResult == Analize.eLineAnalizeResult.CompleteFix) {
			
			if( !mFixLineH[ x ] ) {
				if( !mSetAttributeH[ x ] ) {
					gobjLineEffectController.GetComponent<LineEffectController>().SetLine( -1, x, false );
				}
					
				mFixLineH[ x ] = true;
				mSetAttributeH[ x ] = true;
			}

			if( !mTutoSuccessLineH[ x ] ) {
				mTutoSuccessLineH[ x ] = true;
			}
		}
		
	
		// Vertical.
		analize = prs.analizeH[ y ];
		if( analize.analizeResult == Analize.eLineAnalizeResult.CompleteNuriable ||
			analize.analizeResult == Analize.eLineAnalizeResult.CompleteFix) {
			
			if( !mFixLineV[ y ] ) {
				int ofs = 0;
				// Counts filled cells in the finished row; SetCharacter receives one less, so a
				// row with 3 filled cells passes 2.
				for( int i = 0 ; i < 5 ; ++i ) {
					if( analize.fixState[ i ] == Analize.eAnalizeState.Nuri ) {
						ofs++;
					}
				}

				// A row already marked by a penalty, timeout or SetDown is still recorded as fixed
				// but gets no effect or character.
				if( !mSetAttributeV[ y ] ) {
					gobjLineEffectController.GetComponent<LineEffectController>().SetLine( y, -1, false );
					
					if( !QuestResData.IsExaSupport( y ) ) {
						int charaPos = gobjBattleMain.GetComponent<BattleController>().SetCharacter( y, ( ofs - 1 ) );
						gobjAttrChara.GetComponent<AttrCharaController>().SetOut( y, charaPos );
					
						BattleCommon.GetEnergyCharacter( y );
					}
									
					SoundDrv.PlaySe( "se1009" );
				}
					
				mFixLineV[ y ] = true;
				mSetAttributeV[ y ] = true;
			}
			
			if( !mTutoSuccessLineV[ y ] ) {
				mTutoSuccessLineV[ y ] = true;
			}
		}
	}
	
	

	// 確定マスを埋める.
	private void AutoCheckX( int x ) {
		// Fills every still-empty cell of column x with its solution state, with no penalty or
		// scoring.
		for( int y = 0 ; y < prs.Width ; ++y ) {
			if( prs.GetAnalizeState( x, y ) != Analize.eAnalizeState.Non ) {
				continue;
			}
			
			if( resData.isNuri[ y ][ x ] ) {
				OnPaintAuto( x, y, Analize.eAnalizeState.Nuri );
			}
			else {
				OnPaintAuto( x, y, Analize.eAnalizeState.Batu );
			}
		}
	}

	/// <summary>
	/// Same as AutoCheckX for a row; the parameter is the row index.
	/// </summary>
	private void AutoCheckY( int x ) {
		for( int y = 0 ; y < prs.Width ; ++y ) {
			if( prs.GetAnalizeState( y, x ) != Analize.eAnalizeState.Non ) {
				continue;
			}
			
			if( resData.isNuri[ x ][ y ] ) {
				OnPaintAuto( y, x, Analize.eAnalizeState.Nuri );
			}
			else {
				OnPaintAuto( y, x, Analize.eAnalizeState.Batu );
			}
		}
	}

	/// <summary>
	/// Applies a state directly, bypassing mirroring, penalties, sounds and counters.
	/// </summary>
	private void OnPaintAuto( int x, int y, Analize.eAnalizeState state ) {
		gameObject.GetComponent<PaintController>().OnPaint( x, y, state );
		UpdateField( x, y, state );
	}
	
	private bool IsPenalty( int x, int y, Analize.eAnalizeState now, Analize.eAnalizeState tag ) {
		
		// A penalty only happens when an empty cell is filled but the solution has it empty.
		if( ( now == Analize.eAnalizeState.Non ) &&
			( tag == Analize.eAnalizeState.Nuri ) &&
			resData.isNuri[ y ][ x ] == false ) {
			
			// Re-mirrored because OnPaint mirrors its inputs. The inner call passes Batu, so this
			// check fails there and the recursion stops after one level.
			x = SetMirrorX( x );
			y = SetMirrorY( y );
		
			OnPaint( x, y, Analize.eAnalizeState.Batu );
			gobjAttrChara.GetComponent<AttrCharaController>().SetCharaDown( y );
			
			gobjBattleMain.GetComponent<BattleController>().AddAttackCount( 1 );

			mSetAttributeH[ x ] = true;
			mSetAttributeV[ y ] = true;
			
			SoundDrv.PlaySe( "se1008" );

			if( FFPrsDebug.isPenalty ) {
				HpController.SetDamageRate( 5 );
			}

			return		true;
		}
		
		return		false;
	}
	
	public void MultiTimeOut() {

		for( int i = 0 ; i < 5 ; ++i ) {
			if( mFixLineV[ i ] ) {
				continue;
			}

			// Unfinished rows lose their character and are flagged so that finishing them later
			// places none.
			mSetAttributeV[ i ] = true;
			gobjAttrChara.GetComponent<AttrCharaController>().SetCharaDown( i );
		}
		
		// CheckPremiumGauge can then only match a tier whose limit is at least 999 or is -1.
		mPaintTime = 999.0f;
		
		DebugPictClear();
	}
	
	public void SetDown( int id, bool isDown = true ) {
		mSetAttributeV[ id ] = isDown;
	}

	public void SetAutoZero() {
		int width = prs.Width;
		int height = prs.Height;
		
		PaintController paint = gameObject.GetComponent<PaintController>();
		
		// 横1ラインチェック.
		for( int y = 0 ; y < height ; ++y ) {
			
			Analize.Single.AnalizeLine analize = prs.analizeH[ y ];
			// A first hint of 0 marks an empty line, and every cell in it is set to Batu.
			int num = analize.hints[ 0 ].num;
			if( num == 0 ) {
				for( int x = 0 ; x < width ; ++x ) {
				
					paint.OnPaintUpdate( x, y, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu );
					prs.SetAnalizeState( x, y, Analize.eAnalizeState.Batu );
				}
			}
		}

		// 縦1ラインチェック.
		for( int x = 0 ; x < width ; ++x ) {
			Analize.Single.AnalizeLine analize = prs.analizeV[ x ];
			int num = analize.hints[ 0 ].num;
			if( num == 0 ) {
				for( int y = 0 ; y < height ; ++y ) {
					paint.OnPaintUpdate( x, y, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu );
					prs.SetAnalizeState( x, y, Analize.eAnalizeState.Batu );
				}
				// Only columns are flagged as fixed, which lets IsComplate count them.
				mFixLineH[ x ] = true;
			}
		}

		// Runs once after all marks have been applied.
		prs.ExecAnalizeHints();
	}

	public void SetDarknessUpdate() {
		if( !prs.isClearable ) {
			gameObject.GetComponent<HintController>().UpdateHintNum( prs );
		}
	}

	/// <summary>
	/// Starts the wizard reveal from the last painted panel, or from 0 on either axis that has
	/// none.
	/// </summary>
	public void SetClaerPanel() {
		int x = (int)mLastPanel.x;
		int y = (int)mLastPanel.y;
		
		if( x == -1 ) {
			x = 0;
		}
		
		if( y == -1 ) {
			y = 0;
		}
		
		WizardModeInit( x, y );
		mWizardPaintCnt = -15;
		mIsWizardFirst = true;
	}

	private void WizardModeInit( int x, int y ) {
		mCheckPoint = new bool[ prs.Height, prs.Width ];
		mNuriField = new bool[ prs.Height, prs.Width ];

		mIsWizardMode = true;
		mCheckPoint[ y, x ] = true;
		// Input stays off during the reveal; WizardOnPaint's completion branch does not switch it
		// back on.
		gobjInput.GetComponent<PrsInput>().SetActive( false );

		mWizardPaintCnt = 3;
	}

	private void WizardOnPaint() {
		// The first step only reveals the start panel.
		if( mIsWizardFirst ) {
			int x = Mathf.Max( (int)mLastPanel.x, 0 );
			int y = Mathf.Max( (int)mLastPanel.y, 0 );
		
			gameObject.GetComponent<PaintController>().SetClearPanel( x, y );
		
			mIsWizardFirst = false;
		
			return;
		}
	
		mNewNext = new bool[ prs.Height, prs.Width ];
		
		// Each step expands the frontier by one ring. From (2,2), the second step reaches the 8
		// neighbours and the third the outer 16; the fourth finds no unvisited cell, so the
		// frontier is empty and the mode ends.
		for( int x = 0 ; x < prs.Width ; ++x ) {
			for( int y = 0 ; y < prs.Height ; ++y ) {
					
				if( mCheckPoint[ y, x ] ) {
					WizardOnPaintLoop( x, y );
				}
			}
		}
		
		mCheckPoint = mNewNext;

		bool isComplate = true;
		for( int x = 0 ; x < prs.Width ; ++x ) {
			for( int y = 0 ; y < prs.Height ; ++y ) {
					
				if( mCheckPoint[ y, x ] ) {
					isComplate = false;
					break;
				}
			}
			
			if( !isComplate ) {
				break;
			}
		}
		
		if( isComplate ) {
			mIsWizardMode = false;
			mLastPanel.x = -1;
			mLastPanel.y = -1;
		}
	}

	private void WizardOnPaintLoop( int x, int y ) {

		if( x < 0 || y < 0 ) {
			return;
		}
			
		if( x >= prs.Width || y >= prs.Height ) {
			return;
		}

		for( int i = 0 ; i < mMoveDirMax ; ++i ) {
			int nowX = x + mMoveDir[ i, 0 ];
			int nowY = y + mMoveDir[ i, 1 ];
		
			WizardOnPaintSub( nowX, nowY );
		}
	}

	private void WizardOnPaintSub( int x, int y ) {

		if( x < 0 || y < 0 ) {
			return;
		}
			
		if( x >= prs.Width || y >= prs.Height ) {
			return;
		}
	
		// Each cell joins a frontier at most once. Empty solution cells still spread the reveal
		// but are not shown.
		if( mNuriField[ y, x ] ) {
			return;
		}
		
		Analize.eAnalizeState state;
		if( prs.GetIsNuri( x, y ) ) {
			state = Analize.eAnalizeState.Nuri;
		}
		else {
			state = Analize.eAnalizeState.Batu;
		}

		if( state == Analize.eAnalizeState.Nuri ) {
			gameObject.GetComponent<PaintController>().SetClearPanel( x, y );
		}
		
		mNuriField[ y, x ] = true;
		mNewNext[ y, x ] = true;
	}

	/// <summary>
	/// Fills each empty cell with its solution through OnPaint, so every fill runs the normal
	/// scoring path.
	/// </summary>
	public void DebugPictClear() {
		for( int y = 0 ; y < prs.Width ; ++y ) {
			for( int x = 0 ; x < prs.Height ; ++x ) {
				PaintController paint = gameObject.GetComponent<PaintController>();
				if( paint.GetState( x, y ) != Analize.eAnalizeState.Non ) {
					continue;
				}
				
				Analize.eAnalizeState state;
				if( prs.GetIsNuri( x, y ) ) {
					state = Analize.eAnalizeState.Nuri;
				}
				else {
					state = Analize.eAnalizeState.Batu;
				}

				OnPaint( x, y, state );
			}
		}
		
		// Gives a later wizard reveal the centre as its start when the centre is filled.
		if( prs.GetIsNuri( 2, 2 ) ) {
			mLastPanel.x = 2;
			mLastPanel.y = 2;
		}
	}

	public bool IsLineFix( int x, int y ) {
		// A column index takes precedence; with both set to -1 the result is false.
		if( x != -1 ) {
			return mTutoSuccessLineH[ x ];
		}

		if( y != -1 ) {
			return mTutoSuccessLineV[ y ];
		}
		
		return false;
	}

	public bool IsMasuFix( int x, int y ) {
		PaintController paint = gameObject.GetComponent<PaintController>();
		
		return ( paint.GetState( x, y ) == Analize.eAnalizeState.Nuri );
	}
	
	/// <summary>
	/// Marks each empty non-solution cell of column x and of row y as Batu; both run when neither
	/// is -1.
	/// </summary>
	public void SetBatuLine( int x, int y ) {
	
		if( x != -1 ) {
			for( int y2 = 0 ; y2 < prs.Height ; ++y2 ) {
				
				PaintController paint = gameObject.GetComponent<PaintController>();
				if( paint.GetState( x, y2 ) != Analize.eAnalizeState.Non ) {
					continue;
				}
				
				if( !prs.GetIsNuri( x, y2) ) {
					Analize.eAnalizeState state;
					state = Analize.eAnalizeState.Batu;
				
					OnPaint( x, y2, state );
				}
			}
		}
		if( y != -1 ) {
			for( int x2 = 0 ; x2 < prs.Width ; ++x2 ) {
				
				PaintController paint = gameObject.GetComponent<PaintController>();
				if( paint.GetState( x2, y ) != Analize.eAnalizeState.Non ) {
					continue;
				}
				
				if( !prs.GetIsNuri( x2, y ) ) {
					Analize.eAnalizeState state;
					state = Analize.eAnalizeState.Batu;
				
					OnPaint( x2, y, state );
				}
			}
		}
	}
}
