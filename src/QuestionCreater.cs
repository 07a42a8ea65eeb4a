/*
 * Generates 5x5 fill boards and returns them as PrsResData, with parameters taken from a built-in
 * table or from master data according to the difficulty set by Initialize. Each CreateLoop call
 * builds one candidate from straight lines, edge lines and random cells. It then prunes or rejects
 * the candidate and scores it with the analyzer. A rejected candidate returns with the request
 * still pending, so Update retries every frame, or CreateQuestion spins until one succeeds. Fever
 * boards have every cell filled, and in textbook exam mode prebuilt question assets are loaded
 * instead.
 */
using UnityEngine;

public class QuestionCreater : MonoBehaviour
{
	/// <summary>
	/// Parameters for one difficulty. The score range bounds the analyzer score, the line counts
	/// feed SetOneLine and SetCornerLine, and both rates are percentages rolled with
	/// Random.Range(0,100).
	/// </summary>
	public struct EvaluationData
	{
		public int nuriNum;
		public int scoreMin;
		public int scoreMax;
		public int randomLine;
		public int cornerLine;
		public int batuLineRate;
        public int feverRate;
		public bool isStary;

        public EvaluationData(int nuri, int sMin, int sMax, int rLine, 
                              int cLine, int batu, int fever, bool stray)
		{
            nuriNum = nuri;
            scoreMin = sMin;
            scoreMax = sMax;
            randomLine = rLine;
            cornerLine = cLine;
            batuLineRate = batu;
            feverRate = fever;
            isStary = stray;
		}
	}
	/// <summary>
	/// Used only when master data is null, indexed directly by mDifficulty, so Initialize must have
	/// been given a value from 0 to 6.
	/// </summary>
	EvaluationData[] mEvaluationTbl = new EvaluationData[]{
		new EvaluationData( 8, 0, 75, 1, 2, 3, 3, true ),
		new EvaluationData( 5, 0, 75, 1, 2, 10, 3, false),
		new EvaluationData( 15, 0, 75, 2, 0, 10, 3, false),
		new EvaluationData( 22, 0, 100, 0, 1, 5, 3, false),
		new EvaluationData( 25, 0, 1000, 0, 0, 5, 2, false),
		new EvaluationData( 20, 100, 1000, 0, 0, 0, 1, false),
		new EvaluationData( 15, 150, 1000, 0, 0, 0, 1, false),
	};

	static GameObject thisObj;
	/// <summary>
	/// Capacity of mStartX/mStartY; SetStartPos and CheckStary both scan this many slots.
	/// </summary>
	private const int c_lineStartLen = 8;

	private PrsRes.PrsResData resData;
	private bool mIsCreateReq;
	/// <summary>
	/// Set by CreateLoop on success and cleared by CreateQuestion once it hands back resData.
	/// </summary>
	private bool mIsCreateCompleate;
	/// <summary>
	/// Allows a single random fever roll per QuestionCreateReq; retries after that reuse the result
	/// without rolling again.
	/// </summary>
	private bool mIsFeverCheck;
	private int mDifficulty;
	/// <summary>
	/// Starts at -1 so the first step in GetExaQuestion lands between 0 and 34.
	/// </summary>
	private int mExaQuestion = -1;
	/// <summary>
	/// Start cells of the first random line and the first edge line; -1 marks a free slot, and
	/// CheckStary floods from these.
	/// </summary>
	private int[] mStartX;
	private int[] mStartY;
	private bool mIsFever;

	public bool IsFever()
	{
		return mIsFever;
	}
	
	public int GetDifficulty()
	{
		return mDifficulty;
	}
	
	/// <summary>
	/// With master data present, the value is clamped to the last index and then raised by one:
	/// count 10 and difficulty 3 give mDifficulty 4. Without master data it is stored unchanged.
	/// </summary>
	public void Initialize( int difficulty )
	{
		if( GameResData.questData.isExa == true && Menu_ExaBattlia.supportItem.textbook == 1 ){
			mDifficulty = 100;
            return;
		}
		if( MasterData.BattlePictlogicaData == null ){
			mDifficulty = difficulty;
		}else{
			int cnt = MasterData.BattlePictlogicaData.Count;
			if( difficulty >= cnt ){
				difficulty = cnt - 1;
			}
			mDifficulty = difficulty + 1;

			Utility.Log( "Difficulty : " + difficulty );
		}
	}

	/// <summary>
	/// An empty name generates a random question instead; otherwise the asset is read from
	/// Resources under "Mondai/".
	/// </summary>
	public PrsRes.PrsResData GetTutorialQuestion(string str ){
        if (str == string.Empty){
			return CreateQuestion();
		}
        TextAsset txtAsset = Resources.Load("Mondai/" + str) as TextAsset;
		if( txtAsset == null ){
			Utility.Log( "question load err:" + str );
		}
        resData = PrsRes.PrsResReader.Read(txtAsset.bytes);
        return resData;
    }
	
	public PrsRes.PrsResData GetExaQuestion(){
		int questionNum = 35;
		// Advances by 1 to 35 and wraps once: at 30 with a roll of 9 the value becomes 40, then 5,
		// which loads "Pict_Exa_Shinan_05".
		mExaQuestion = mExaQuestion + Random.Range(0,questionNum) + 1;
		if( mExaQuestion >= questionNum ){
			mExaQuestion = mExaQuestion - questionNum;
		}
		// While the fever ability is active, a full fever board replaces the asset, and the
		// counter has still advanced.
		if( AbilityStateController.GetActiveAbilityTurn( true, Define.eAbilityEffectType.pictFever) > 0){
			CreateLoop(true);
			return resData;	
		}
		
		TextAsset txtAsset = Resources.Load( "Mondai/Pict_Exa_Shinan_"+ mExaQuestion.ToString("00") ) as TextAsset;
		if( txtAsset == null ){
			// A missing asset retries recursively with a new random step.
			return GetExaQuestion();
		}
		
		resData = PrsRes.PrsResReader.Read( txtAsset.bytes );
		return resData;
	}

	void Update ()
	{
		// Keeps retrying once per frame until CreateLoop accepts a board and clears the request.
		if( mIsCreateReq == true ){
			CreateLoop();
		}
	}

	public void QuestionCreateReq(){
		mIsCreateReq = true;
		mIsFeverCheck = true;
		// Tries once right away; if that attempt is rejected, Update continues it.
		CreateLoop();
	}

	public PrsRes.PrsResData CreateQuestion(bool setFever = false)
	{
		// Blocks until a board is accepted. Each CreateLoop call makes one attempt, and success
		// sets mIsCreateCompleate.
		while( mIsCreateReq == true || mIsCreateCompleate == false )
		{
			CreateLoop( setFever );
		}
		mIsCreateCompleate = false;
		return resData;
	}
	
	public void CreateLoop( bool setFever = false ){
		// Textbook exam mode replaces generation with a prebuilt question unless a fever board is
		// forced.
		if( GameResData.questData.isExa == true && setFever == false ){
			if( Menu_ExaBattlia.supportItem.textbook == 1){
				GetExaQuestion();
				mIsCreateReq = false;
				mIsCreateCompleate = true;
                return;
			}
		}
		int row = 5;
		int col = 2;
		Analize.AnalizePrs_Edit analize = null;
		Analize.QuizSize quizSize = new Analize.QuizSize ( row, row, col, col );

		Analize.AnalizeMode analizeMode = new Analize.AnalizeMode ();
		int nuriNum;
		int scoreMin;
		int scoreMax;
		int randomLine;
		int cornerLine;
		bool isStary;
		if( GameResData.questData.isExa == true && Menu_ExaBattlia.supportItem.textbook == 1 ){
			// Only fever boards are generated here; they use none of the table values.
			nuriNum = 0;
			scoreMin = 0;
			scoreMax = 0;
			randomLine = 0;
			cornerLine = 0;
			isStary = false;
		}else if( MasterData.BattlePictlogicaData == null ){
			nuriNum = mEvaluationTbl[mDifficulty].nuriNum;
			scoreMin = mEvaluationTbl[mDifficulty].scoreMin;
			scoreMax = mEvaluationTbl[mDifficulty].scoreMax;
			randomLine = mEvaluationTbl[mDifficulty].randomLine;
			cornerLine = mEvaluationTbl[mDifficulty].cornerLine;
			isStary = mEvaluationTbl[mDifficulty].isStary;

			analizeMode.ignoreBatu = true;
		}else{
			nuriNum = MasterData.BattlePictlogicaData[mDifficulty].NuriNum;
			scoreMin = MasterData.BattlePictlogicaData[mDifficulty].ScoreMin;
			scoreMax = MasterData.BattlePictlogicaData[mDifficulty].ScoreMax;
			randomLine = MasterData.BattlePictlogicaData[mDifficulty].RandomLine;
			cornerLine = MasterData.BattlePictlogicaData[mDifficulty].CornerLine;
			isStary = (MasterData.BattlePictlogicaData[mDifficulty].Stary == 1)?true:false;
			analizeMode.ignoreBatu = (MasterData.BattlePictlogicaData[mDifficulty].IgnoreBatu == 1)?true:false;
			uint gaugeNum = (uint)BreakGauge.GetBreakGaugeNum();
			// arithmeticNum is capped at 5 in place, so the shift `question` is at most 25.
			if( QuestResData.arithmeticNum > 0 ){
				if( QuestResData.arithmeticNum > 5){
					QuestResData.arithmeticNum = 5;
				}
				// Example: arithmeticNum 3, gauge 700, scoreMin 30, scoreMax 75 give question 15,
				// scoreMin max(30,45+15)=60 and scoreMax 110+15=125.
				int question = QuestResData.arithmeticNum * 5;
				if( scoreMin <= 60 ){
					if( gaugeNum > 650 ){
						if( scoreMin < 45 + question ){
							scoreMin = 45 + question;
						}else{
							scoreMin = scoreMin + question;
						}
						if( scoreMax < 110 + question ){
							scoreMax = 110 + question;
						}else{
							scoreMax = scoreMax + question;
						}
					}else if( gaugeNum > 400 ){
						if( scoreMin < 40 + question ){
							scoreMin = 40 + question;
						}else{
							scoreMin = scoreMin + question;
						}
						if( scoreMax < 85 + question ){
							scoreMax = 85 + question;
						}else{
							scoreMax = scoreMax + question;
						}
					}else{
						scoreMin = scoreMin + question;
						scoreMax = scoreMax + question;
					}
					// Max報酬を超えないように
					if( scoreMin > 60 ){
						scoreMin = 60;
					}
				}
			}else{
				// Without arithmetic, a high gauge only raises the score ceiling: above 650 it
				// becomes at least 110, above 400 at least 85.
				if( gaugeNum > 650 ){
					if( scoreMax < 110 ){
						scoreMax = 110;
					}
				}else if( gaugeNum > 400 ){
					if( scoreMax < 85 ){
						scoreMax = 85;
					}
				}
			}
		}

		mIsFever = FeverCheck( setFever );

		bool isSuccess;
		int errLoopCnt = 0;
		do{
			analize = new Analize.AnalizePrs_Edit(quizSize, analizeMode);


			// ぬり設定用
			bool[][] isSetTbl = new bool[row][];
			for (int x = 0; x < row; x++) {
				isSetTbl[x] = new bool[row];
			}
			// A fever board fills all 25 cells and leaves the loop, skipping every check and
			// scoring step below.
			if( mIsFever == true ){
				for (int y = 0; y < row; y++) {
					for (int x = 0; x < row; x++) {
						isSetTbl[x][y] = true;
						analize.SetIsNuri( isSetTbl, quizSize, analizeMode );
					}
				}
				break;
			}
			
			// Reset for each attempt, before the line placers record their start cells.
			mStartX = new int[8];
			mStartY = new int[8];
			for( int ii=0; ii<8; ii++ ){
				mStartX[ii] = -1;
				mStartY[ii] = -1;
			}
			SetOneLine( randomLine, ref isSetTbl );
			SetCornerLine( cornerLine, ref isSetTbl );
	
			// Picks can repeat, so fewer than nuriNum distinct cells may be added.
			for (int ii = 0; ii < nuriNum; ii++) {
				int x = Random.Range( 0, row );
				int y = Random.Range( 0, row );
				isSetTbl[y][x] = true;
			}

			bool isNg = false;
			// CheckStary also clears, in place, every filled cell not connected to a line start,
			// so the NG comparison sees the pruned board.
			if( isStary == true && CheckStary( ref isSetTbl ) == true ){
				isNg = true;
			}else if( NgCheck( isSetTbl ) == true ){
                isNg = true;
            }
            isSuccess = false;
			if( isNg == false ){
				// May clear a whole column before scoring, so the score reflects the final board.
				CheckBatu( ref isSetTbl );
				analize.SetIsNuri( isSetTbl, quizSize, analizeMode );

				// 抵抗力チェック
				int score = analize.analizeScore.score;
				if( score >= scoreMin && score <= scoreMax ){
					isSuccess = true;
				}

				if (IsAllWidthLineSet(isSetTbl) == false) {
					isSuccess = false;
				}
			}
			errLoopCnt ++;
			// A rejected or unclearable board returns without touching the flags, so the next
			// CreateLoop call starts a fresh attempt.
			if( analize.isClearable == false || isSuccess == false ){
				return;
			}
		}while( analize.isClearable == false || isSuccess == false );

		resData = analize.ExportToPrsResData("test");
		Utility.Log( "Success Score : " + analize.analizeScore.score +
				           		" NumEasy : " + analize.analizeScore.numEasy +
					            " NumDifficult : " + analize.analizeScore.numDifficult +
								" LoopNum : " + errLoopCnt );
		mIsCreateReq = false;
		mIsCreateCompleate = true;
	}

	/// <summary>
	/// Returns true only when the board equals the stored pattern exactly: 25 comma-separated 0/1
	/// values in row-major order. Null or empty master data never rejects.
	/// </summary>
	bool NgCheck( bool[][] setTbl ){

		if( MasterData.PictNgQuestionData == null ){
			return false;
		}

		if( MasterData.PictNgQuestionData.Count == 0 ){
			return false;
		}

        string data = MasterData.PictNgQuestionData[1].Data;
        string[] splitData = data.ToString().Replace("\r", string.Empty)
                                            .Replace("\n", string.Empty)
                                            .Split(',');
        for (int y=0; y<5; y++) {
			for (int x=0; x<5; x++) {
                int i = y * 5 + x;
                bool b = (int.Parse(splitData[i]) == 1)? true :false;
				if( b != setTbl[y][x] ){
					return false;
				}
			}
		}
		Utility.Log( "NG QUESTION!!!");
		return true;
	}

    bool IsDifficultLine()
    {
        return false;
    }

    /// <summary>
    /// Order matters: a forced fever and the ability return true without consuming mIsFeverCheck.
    /// With rate 3, rolls 0 to 2 of 0 to 99 give fever, which is 3%.
    /// </summary>
    bool FeverCheck(bool setFever)
    {
        // 強制的にフィーバー問題を作る場合
        if( setFever == true ){
			return true;
		}
		// アビリティの設定がある場合
		if( AbilityStateController.GetActiveAbilityTurn( true, Define.eAbilityEffectType.pictFever ) > 0){
			return true;
		}
		
		if( mIsFeverCheck == false ){
			return false;
		}
		
		mIsFeverCheck = false;
		int rate;
		if( MasterData.BattlePictlogicaData == null ){
            // 旧データ  
			rate = mEvaluationTbl[mDifficulty].feverRate;
		}else{
			rate = MasterData.BattlePictlogicaData[mDifficulty].FeverRate;
		}
		
		if( Random.Range(0, 100) < rate ){
			return true;
		}

		return false;
    }

	/// <summary>
	/// Flood-fills from every recorded start cell and clears each filled cell it never reaches.
	/// More than 4 cleared cells rejects the board, so 5 stray cells rejects it and 4 only prunes
	/// it.
	/// </summary>
	bool CheckStary( ref bool[][] isSetTbl ){
		int size = 5;
		bool[][] check = new bool[size][];
		for (int y = 0; y < size; y++) {
			check[y] = new bool[size];
		}
		for (int y = 0; y < size; y++) {
			for (int x = 0; x < size; x++) {
				check[y][x] = false;
			}
		}


		// line sが設定されていたらstart位置がある
		for( int ii=0; ii<c_lineStartLen; ii++ ){
			// Slots fill in order, so the first -1 ends the list; with no starts, every filled
			// cell counts as stray.
			if( mStartX[ii] == -1 ){
				break;
			}
			CheckStaryLoop( isSetTbl, ref check, mStartX[ii], mStartY[ii] );
		}

		int returnNum = 0;
        for (int y=0; y<size; y++) {
			for (int x=0; x<size; x++) {
				if( isSetTbl[y][x] != check[y][x] ){
					isSetTbl[y][x] = false;
					returnNum ++;
				}
			}
		}
		return (returnNum > 4)? true: false;
    }

	/// <summary>
	/// Recursive four-neighbour fill. The bounds, visited and unfilled checks stop recursion, so
	/// the depth stays within the 25 cells.
	/// </summary>
	void CheckStaryLoop( bool[][] setNuri, ref bool[][] check, int x, int y ){
		int size = 5;
		if( x < 0 || y < 0 ){
			return;
		}
		if( x >= size || y >= size ){
			return;
		}
		if( check[y][x] == true ){
			return;
		}
		if( setNuri[y][x] == false ){
			return;
		}

        check[y][x] = true;
        CheckStaryLoop(setNuri, ref check, x + 1, y);
        CheckStaryLoop(setNuri, ref check, x - 1, y);
        CheckStaryLoop(setNuri, ref check, x, y - 1);
        CheckStaryLoop(setNuri, ref check, x, y + 1);
	}

	void CheckBatu( ref bool[][] check ){
		int batuLineRate;
		if( MasterData.BattlePictlogicaData == null ){
            // 旧データ
			batuLineRate = mEvaluationTbl[mDifficulty].batuLineRate;
		}else{
			batuLineRate = MasterData.BattlePictlogicaData[mDifficulty].BatuLineRate;
		}

        uint gaugeNum = (uint)BreakGauge.GetBreakGaugeNum();
        // Above 600 gauge no column is cleared.
        if( gaugeNum > 600 ){
			return;
		}
		// Clears when the roll is at most the rate: rate 5 clears on 0 through 5, which is 6 of
		// 100.
		if( Random.Range(0,100) > batuLineRate ){
			return;
		}

        int size = 5;
		int x = Random.Range(0, size);
        for (int y = 0; y < size; y++) {
            // Sets column x to false in every row, using the [y][x] layout.
            check[y][x] = false;
        }
	}

	/// <summary>
	/// Requires each inner array, which is each row in the [y][x] layout, to hold at least one
	/// filled cell.
	/// </summary>
	bool IsAllWidthLineSet( bool[][] isSetTbl ){
        int size = 5;
        for (int x = 0; x < size; x++) {
			bool isSet = false;
            for (int y = 0; y < size; y++) {
				if( isSetTbl[x][y] == true ){
					isSet = true;
					// Setting y to size ends the inner scan at the first filled cell.
					y = size;
				}
            }
			if( isSet == false ){
				return false;
			}
        }
		return true;
	}

    /// <summary>
    /// Each pick fills one full column (UD 0) or one full row. Only the first line's start is
    /// recorded for CheckStary.
    /// </summary>
    void SetOneLine(int num, ref bool[][] isSet)
    {
        int size = 5;
        for( int ii=0; ii<num; ii++ ){
            int UD = Random.Range(0,2);
            int x = 0;
            int y = 0;
            int movX = 0;
            int movY = 0;
            if( UD == 0 ){  // UP
                x = Random.Range(0,size);
                movY = 1;
            }else{  // LEFT
                y = Random.Range(0,size);
                movX = 1;
            }
            
			SetLineNuri( x, y, movX, movY, ref isSet );
			if( ii == 0 ){
				SetStartPos( x, y );
			}
		}
    }
	
    void SetCornerLine(int num, ref bool[][] isSet)
    {
        // Each row gives start x, start y, step x and step y, covering the top row, left column,
        // right column and bottom row in that order.
        int[,] tbl = { 
					{ 0, 0, 1, 0 },
					{ 0, 0, 0, 1 },
					{ 4, 0, 0, 1 },
					{ 0, 4, 1, 0 },
					};
		int num2 = Random.Range(0,4);
        for( int ii=0; ii<num; ii++ ){
            int x = tbl[num2, 0];
            int y = tbl[num2, 1];
            int movX = tbl[num2, 2];
            int movY = tbl[num2, 3];
			SetLineNuri( x, y, movX, movY, ref isSet );
			if( ii == 0 ){
				SetStartPos( x, y );
			}
			// With one or two lines, a random offset of 1 to 3 guarantees the next edge differs;
			// with more, the edges cycle in order.
			if( num <= 2 ){
				num2 += Random.Range( 1, 4 );
			}else{
				num2 += 1;
			}
			// Wraps the index back into 0 to 3; for example, 2 + 3 = 5 becomes 1.
			if( num2 > 3 ){
				num2 -= 4;
			}
		}
    }

    /// <summary>
    /// Marks 5 cells from (x,y), stepping by movX/movY each time. Callers pass starts and steps
    /// that keep all 5 cells inside the board.
    /// </summary>
    void SetLineNuri(int x, int y, int movX ,int movY,ref bool[][] isSet)
    {
		int size = 5;
        for( int ii=0; ii<size; ii++ ){
			isSet[y][x] = true;
			x += movX;
			y += movY;
        }
	}

	/// <summary>
	/// Stores the start in the first free slot; when all 8 slots are used, it is dropped.
	/// </summary>
	void SetStartPos( int x, int y )
	{
		for( int ii=0; ii<c_lineStartLen; ii++ ){
			if( mStartX[ii] != -1 ){
				continue;
			}
			mStartX[ii] = x;
			mStartY[ii] = y;
			break;
		}
	}
}
