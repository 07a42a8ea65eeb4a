/*
 * Builds and drives the puzzle screen. Initialize takes the puzzle state (prs) and answer data
 * (resData) from PictResData. CreateQuestion analyses the hints, clones a template label under
 * hintBox for every row and column hint, and colours them. A tap goes through OnPaintResult, and
 * each cell a drag passes goes through OnPaintMove. IsPenalty checks fills against the answer, the
 * paint controller shows the cell, and UpdateField writes prs, re-analyses it and recolours every
 * hint. Undo keeps one snapshot that each OnDebugUndo swaps with the live grid.
 */
using UnityEngine;

public class PrsQuestionController : MonoBehaviour {
    #region Member
    /// <summary>
    /// Holds the row analyses (analizeH, one per row), the column analyses (analizeV, one per
    /// column) and the recorded cell states.
    /// </summary>
    PrsEditor.Prs_Play prs;
    /// <summary>
    /// isNuri[y][x] is true where the answer has a filled cell; penalties and revealed lines are
    /// checked against it.
    /// </summary>
    PrsRes.PrsResData resData;

    /// <summary>
    /// Defaults that Start and CreateQuestion replace from PicrossResData.mainGame.Hint. The Size
    /// values space hints within one line; the Len values space one line from the next.
    /// </summary>
    private int hintSizeH = 28;
    private int hintSizeV = 28;
    private int hintLenH = 28;
    private int hintLenV = 28;
    private int hintV_StartX = -106;
    private int hintV_StartY = 224;
    private int hintH_StartX = -137;
    private int hintH_StartY = 196;
    public GameObject copyHintObject;
    public GameObject gobjPaintController;
    public GameObject hintBox;
    public GameObject gobjPenalty;
    /// <summary>
    /// Column hint labels indexed [column, hint]; the second size is 6, so a column may have at
    /// most six hints.
    /// </summary>
    private GameObject[,] hintObjH;
    /// <summary>
    /// Row hint labels indexed [hint, row], likewise limited to six hints per row.
    /// </summary>
    private GameObject[,] hintObjV;
    public GameObject gobjInput;
    /// <summary>
    /// Set at each tap in OnPaintResult and reused as the from-state for every cell of the drag
    /// that follows.
    /// </summary>
    private Analize.eAnalizeState nowState;		//判定前のstate
    /// <summary>
    /// The state the tap produced, applied to each cell the drag passes.
    /// </summary>
    private Analize.eAnalizeState targetState;	//ドラッグで使用
    private bool mIsInitialize;
	/// <summary>
	/// Single undo snapshot of all cell states, [row, column], swapped with the live grid by
	/// OnDebugUndo.
	/// </summary>
	private int[,] undoData;
	/// <summary>
	/// Pending snapshot from OnUpdateUndoReady, promoted by OnUpdateUndoReflection; null when
	/// nothing is pending.
	/// </summary>
	private int[,] tmpUndoData;
	/// <summary>
	/// 0 when the next undo press undoes, 1 when it redoes; every paint sets it back to 0.
	/// </summary>
	private int undoStat;
    #endregion
    #region Interface
    public PrsEditor.Prs_Play GetPrs()
    {
        return prs;
    }
    #endregion
    #region Routine
    //=================================================================================
    /** 
	 * @brief	初期化
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void Awake()
    {
    }

    public void Initialize()
    {
        // Both must already be loaded (see LoadQuestion); Update and the paint methods rely on
        // this call having run.
        prs = PictResData.prs;
        resData = PictResData.resData;

        gobjPaintController.GetComponent<PrsPaintController>().Initialize(prs.Width);

		undoData = new int[prs.Height, prs.Width];
		for(int i = 0; i < prs.Height; i++)
		{
			for(int j = 0; j < prs.Width; j++){
				undoData[i,j] = 0;
			}
		}
		tmpUndoData = null;

        mIsInitialize = true;
    }

    void Start()
    {
		// Without layout data, the defaults above and the penalty object are left as they are.
		if(PicrossResData.mainGame == null){
			return;
		}

        hintLenH = PicrossResData.mainGame.Hint.fontLenX;
        hintLenV = PicrossResData.mainGame.Hint.fontLenY;
        hintSizeH = PicrossResData.mainGame.Hint.fontScaleY;
        hintSizeV = PicrossResData.mainGame.Hint.fontScaleY;
        hintV_StartX = PicrossResData.mainGame.Hint.fontV_StartX;
        hintV_StartY = PicrossResData.mainGame.Hint.fontV_StartY;
        hintH_StartX = PicrossResData.mainGame.Hint.fontH_StartX;
        hintH_StartY = PicrossResData.mainGame.Hint.fontH_StartY;

        gobjPenalty.transform.localPosition = Vector3.zero;
        gobjPenalty.SetActive(false);

		undoStat = 0;
    }
    //=================================================================================
    /** 
	 * @brief	更新
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    void Update()
    {
        if (!mIsInitialize)
        {
            return;
        }

        // Once the penalty animation has finished, the marker is hidden and the input button is
        // enabled again.
        if (gobjPenalty.activeSelf &&
            !gobjPenalty.GetComponentInChildren<Animation>().isPlaying)
        {
            gobjPenalty.SetActive(false);
            gobjInput.GetComponent<PrsInputBtn>().SetEnable(true);
        }
    }
    //=================================================================================
    /** 
	 * @brief	問題読み込み
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void LoadQuestion()
    {
        // Loading runs as a coroutine, so PictResData.prs is still null when this returns, and
        // Initialize must wait for it.
        if (PictResData.prs == null)
        {
            StartCoroutine(PictLoad.LoadAssets());
        }
    }

    //=================================================================================
    /** 
	 * @brief	問題読み込み
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================    
    private void LoadDummyPrsData()
    {
        Utility.Log("LoadDummy");
        // Parses a puzzle bundled under Resources straight into resData and prs, without going
        // through PictResData.
        TextAsset ta = Resources.Load("Mondai/Pict_Job_001") as TextAsset;

        resData = PrsRes.PrsResReader.Read(ta.bytes);
        prs = new PrsEditor.Prs_Play(resData, false);
    }

    //=================================================================================
    /** 
	 * @brief	問題作成
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public PrsEditor.Prs_Play CreateQuestion()
    {
        // レイアウト
        hintLenH = PicrossResData.mainGame.Hint.fontLenX;
        hintLenV = PicrossResData.mainGame.Hint.fontLenY;
        hintSizeH = PicrossResData.mainGame.Hint.fontScaleY;
        hintSizeV = PicrossResData.mainGame.Hint.fontScaleY;
        hintV_StartX = PicrossResData.mainGame.Hint.fontV_StartX;
        hintV_StartY = PicrossResData.mainGame.Hint.fontV_StartY;
        hintH_StartX = PicrossResData.mainGame.Hint.fontH_StartX;
        hintH_StartY = PicrossResData.mainGame.Hint.fontH_StartY;

        GetComponent<PrsDebugController>().SetResData( resData );

        // The hints are analysed before the loops below read analizeH and analizeV.
        prs.ExecAnalizeHints(); //解析

        // Activated so the clones start active, then deactivated at the end so the template itself
        // stays hidden.
        copyHintObject.SetActive(true);

        UILabel ulabel = copyHintObject.GetComponentInChildren<UILabel>();
        // The font depends on puzzle width: 5 uses FontHint5x5, 10 uses FontHint10x10, and any
        // other width uses FontHint. GameObject.Find only finds active objects.
        string fontName = (prs.Width == 5) ? "FontHint5x5" : (prs.Width ==10) ? "FontHint10x10" : "FontHint";
        ulabel.font = GameObject.Find(fontName).GetComponent<UIFont>();

        // Same label as above; centring it on its parent puts each clone's number exactly where
        // Initialize places that clone.
        UILabel xlabel = copyHintObject.GetComponentInChildren<UILabel>();
        Vector3 posH = xlabel.transform.localPosition;
        xlabel.transform.localPosition = new Vector3(0, 0, posH.z);

        //ヒント生成
        int num;
        {
            int dataCnt = prs.Height;
            // Row hints form one horizontal strip per row, laid out right to left so the last hint
            // sits nearest the field.
            hintObjV = new GameObject[6, dataCnt];
            for (int i = 0; i < dataCnt; i++)
            {
                //１行ずつ配置していく
                Analize.Single.AnalizeLine analizeLine = prs.analizeH[i];
                int hintLineCnt = analizeLine.hints.Length;
                for (int hintIdx = 0; hintIdx < hintLineCnt; hintIdx++)
                {
                    //１マス毎に配置していく
                    num = analizeLine.hints[hintIdx].num;
                    // Example: hints 3 1 with hintH_StartX -137 and spacing 28 put the 3 at -165
                    // and the 1 at -137.
                    int posHintX = hintH_StartX - hintSizeH * (hintLineCnt - hintIdx - 1);
                    CreateCellV(hintIdx, i, num, posHintX);
                }
            }
        }

        {//左ヒント作成
            int dataCnt = prs.Width;
            // Column hints form one vertical stack per column, with the last hint lowest and
            // earlier hints above it.
            hintObjH = new GameObject[dataCnt, 6];
            for (int i = 0; i < dataCnt; i++)
            {
                //１行ずつ配置していく
                Analize.Single.AnalizeLine analizeLine = prs.analizeV[i];
                int hintLineCnt = analizeLine.hints.Length;
                for (int hintIdx = 0; hintIdx < hintLineCnt; hintIdx++)
                {
                    //１マス毎に配置していく
                    num = analizeLine.hints[hintIdx].num;
                    // Example: hints 2 2 with hintV_StartY 224 and spacing 28 put the first 2 at
                    // 252 and the second at 224.
                    int posHintY = hintV_StartY + hintSizeV * (hintLineCnt - hintIdx - 1);
                    CreateCellH(i, hintIdx, num, posHintY );
                }
            }
        }

        // Analysed again so UpdateHintColor colours the new labels from current results.
        prs.ExecAnalizeHints(); //解析
        UpdateHintColor();      //ヒントカラー更新

        copyHintObject.SetActive(false);


        return prs;
    }

    //=================================================================================
    /** 
	 * @brief	確定マスを埋める
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void SetAutoZero()
    {
        // A line whose first hint is 0 has no filled cells, so every cell in it is marked with a
        // cross.
        int dataCnt = prs.Width;
        int dataSize = prs.Height;

        // The paint sound stays off while many cells are marked and is turned back on at the end.
        PictResData.isPlayPaintSe = false;

        PrsPaintController paintController = gobjPaintController.GetComponent<PrsPaintController>();

        for (int i = 0; i < dataSize; i++)
        {
            //１行ずつ配置していく
            Analize.Single.AnalizeLine analizeLine = prs.analizeH[i];

            int num = analizeLine.hints[0].num;

            if (num == 0)
            {
                for (int j = 0; j < dataCnt; j++)
                {
                    // The screen shows the cell going from empty to a cross, and prs records the
                    // same state. Analysis runs once after both loops, not per cell.
                    paintController.OnPaintUpdate(j, i, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu);
                    prs.SetAnalizeState(j, i, Analize.eAnalizeState.Batu);
                }
            }
        }
        for (int i = 0; i < dataCnt; i++)
        {
            //１行ずつ配置していく
            Analize.Single.AnalizeLine analizeLine = prs.analizeV[i];

            int num = analizeLine.hints[0].num;

            if (num == 0)
            {
                for (int j = 0; j < dataSize; j++)
                {
                    paintController.OnPaintUpdate(i, j, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu);
                    prs.SetAnalizeState(i, j, Analize.eAnalizeState.Batu);
                }
            }

        }
        prs.ExecAnalizeHints();//解析
        UpdateHintColor();      //ヒントカラー更新

        PictResData.isPlayPaintSe = true;
    }

    //=================================================================================
    /** 
	 * @brief	再挑戦
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void ResetQuestion()
    {
        // Only the hint clones and the painted cells on screen are cleared; prs and the undo data
        // are not reset here.
        DestroyHint();
        gobjPaintController.GetComponent<PrsPaintController>().AllHide();
    }

    //=================================================================================
    /** 
	 * @brief	マスの更新
	 * @param	x座標
     * @param	y座標
     * @param	設定statue
	 * @retval	無し
	 */
	//=================================================================================
    public void UpdateField(int posX, int posY, Analize.eAnalizeState stat)
    {
        // Every state change passes through these three steps, so the hint colours always match
        // prs.
        prs.SetAnalizeState(posX, posY, stat);  //マス情報更新

        prs.ExecAnalizeHints();                 //再解析

        UpdateHintColor();                      //ヒントカラー更新
    }

    //=================================================================================
    /** 
	 * @brief	ヒント色更新
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void UpdateHintColor()
    {
        {//上ヒント
            {
                // Row labels sit at hintObjV[hint, row] and column labels at hintObjH[column,
                // hint], as CreateQuestion stored them. Every label is recoloured on each call.
                int hintLineMax = prs.Height;
                for (int y = 0; y < hintLineMax; y++)
                {
                    Analize.Single.AnalizeLine analizeLine = prs.analizeH[y];
                    int hintLineCnt = analizeLine.hints.Length;
                    for (int x = 0; x < hintLineCnt; x++)
                    {
                        PrsHintScript.eColorType type = SetHintColor(analizeLine, x);

                        hintObjV[x, y].GetComponent<PrsHintScript>().SetColorStatus(type);
                    }
                }
            }
        }

        {//左ヒント
            int hintLineMax = prs.Width;
            for (int y = 0; y < hintLineMax; y++)
            {
                Analize.Single.AnalizeLine analizeLine = prs.analizeV[y];
                int hintLineCnt = analizeLine.hints.Length;
                for (int x = 0; x < hintLineCnt; x++)
                {
                    PrsHintScript.eColorType type = SetHintColor(analizeLine, x);

                    hintObjH[y, x].GetComponent<PrsHintScript>().SetColorStatus(type);
                }
            }
        }
    }

    //=================================================================================
    /** 
	 * @brief	ヒント色取得
	 * @param	解析データ
     * @param	ヒント番号
	 * @retval	PrsHintScript.eColorType	ヒント色
	 */
	//=================================================================================
    private PrsHintScript.eColorType SetHintColor(Analize.Single.AnalizeLine analizeLine,int index)
    {
        // Two flags pick one of four colours. Both set gives FixBlue, only isFix gives Fix, only
        // the line's isNuriable gives Blue, and neither gives Normal.
        PrsHintScript.eColorType colorType = PrsHintScript.eColorType.eColorType_Normal;

        bool isFix = analizeLine.hints[index].isFix;

        if (isFix)
        {
            if (analizeLine.isNuriable)
            {
                colorType = PrsHintScript.eColorType.eColorType_FixBlue;
            }
            else
            {
                colorType = PrsHintScript.eColorType.eColorType_Fix;
            }
        }
        else
        {
            if (analizeLine.isNuriable)
            {
                colorType = PrsHintScript.eColorType.eColorType_Blue;
            }
            else
            {
                colorType = PrsHintScript.eColorType.eColorType_Normal;
            }
        }

        return colorType;
    }

    //=================================================================================
    /** 
	 * @brief	セル生成
	 * @param	X座標
     * @param	Y座標
     * @param	表示番号
     * @param	オフセット座標
	 * @retval	無し
	 */
	//=================================================================================
    private void CreateCellH(int x, int y, int num, int startY)
    {
        // Column labels step right by hintLenV per column; y is the stack position the caller
        // worked out.
        int posX = hintV_StartX + x * hintLenV;
        int posY = startY;

        hintObjH[x, y] = (GameObject)Instantiate(copyHintObject);
        // Parenting under hintBox lets DestroyHint and SetHintVisible act on every label at once.
        hintObjH[x, y].transform.parent = hintBox.transform;
        hintObjH[x, y].GetComponent<PrsHintScript>().Initialize(posX, posY, num);
    }

    //=================================================================================
    /** 
	 * @brief	セル生成
	 * @param	X座標
     * @param	Y座標
     * @param	表示番号
     * @param	オフセット座標
	 * @retval	無し
	 */
	//=================================================================================
    private void CreateCellV(int x, int y, int num, int startX)
    {
        int posX = startX;
        // Row labels step down by hintLenH per row; x is the strip position the caller worked out.
        int posY = hintH_StartY - y * hintLenH;

        hintObjV[x, y] = (GameObject)Instantiate(copyHintObject);
        hintObjV[x, y].transform.parent = hintBox.transform;
        hintObjV[x, y].GetComponent<PrsHintScript>().Initialize(posX, posY, num);
    }

    //=================================================================================
    /** 
	 * @brief	ヒント削除
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void DestroyHint()
    {
        // Destroy takes effect at the end of the frame, so the children stay listed while this
        // loop runs.
        foreach (Transform child in hintBox.transform)
        {
            Destroy(child.gameObject);
        }
    }

    //=================================================================================
    /** 
	 * @brief	画面に表示
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void SetHintVisible( bool visible )
    {
        hintBox.SetActive(visible);
    }

    public void SetHintLine(int x, int y)
    {
        // Reveals column x and row y from the answer, giving each cell a fill or a cross on screen
        // and in prs while the paint sound is off.
        PictResData.isPlayPaintSe = false;

        for(int i = 0; i < prs.Height; i++){
            if (resData.isNuri[i][x])
            {
                gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, i, Analize.eAnalizeState.Non, Analize.eAnalizeState.Nuri);
                // UpdateField runs per cell, so the hints are re-analysed once for each cell; cell
                // (x, y) is set by both loops.
                UpdateField(x, i, Analize.eAnalizeState.Nuri);
            }
            else
            {
                gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, i, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu);
                UpdateField(x, i, Analize.eAnalizeState.Batu);
            }
        }

        for (int i = 0; i < prs.Width; i++)
        {
            if (resData.isNuri[y][i])
            {
                gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(i, y, Analize.eAnalizeState.Non, Analize.eAnalizeState.Nuri);
                UpdateField(i, y, Analize.eAnalizeState.Nuri);
            }
            else
            {
                gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(i, y, Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu);
                UpdateField(i, y, Analize.eAnalizeState.Batu);
            }
        }

        PictResData.isPlayPaintSe = true;
    }

    //=================================================================================
    /** 
	 * @brief	ペナルティ判定
	 * @param	入力状態
	 * @retval	ペナルティ立ったか判定
	 */
	//=================================================================================
    private bool IsPenalty(int x, int y, Analize.eAnalizeState now, Analize.eAnalizeState tag)
    {
        // Only filling an empty cell can be a penalty. Crosses and erasing never are, and filling
        // a cell the answer has filled passes.
        if (now == Analize.eAnalizeState.Non && tag == Analize.eAnalizeState.Nuri)
        {
            // When the answer has no fill here, OnPaint marks the cell with a cross instead. That
            // nested call asks for a cross, so it cannot raise a second penalty.
            if (resData.isNuri[y][x])
            {
            }
            else
            {
                //塗っちゃったよ
                OnPaint(x,y,Analize.eAnalizeState.Batu);
                Utility.Log("Penalty!!!");

                //ペナルティ音
                SoundDrv.PlaySe("se1002");
                gobjPenalty.SetActive(true);
                Vector3 pos = gobjPaintController.GetComponent<PrsPaintController>().GetTranslate(x, y);
                // The marker appears 20 units above the cell, at z -20.
                gobjPenalty.transform.localPosition = new Vector3(pos.x, pos.y + 20, -20);
                gobjPenalty.GetComponentInChildren<Animation>().Play();

                this.gameObject.GetComponent<PicrossMain>().SetPenalty();
                gobjInput.GetComponent<PrsInputBtn>().SetPenalty();

                // -1 means no penalty has been counted yet, so the first penalty sets 1.
                if (PictResData.penaltyCount == -1)
                {
                    PictResData.penaltyCount = 1;
                }
                else
                {
                    PictResData.penaltyCount++;
                }

                return true;
            }
        }
        return false;
    }

    //=================================================================================
    /** 
	 * @brief	マス設定
	 * @param	X座標
     * @param	Y座標
     * @param	入力状態
	 * @retval	状態0の場合に1を返す
	 */
	//=================================================================================
    public bool OnPaint(int x, int y, Analize.eAnalizeState analizeState)
    {
        // True for any result except a penalty, whether or not the cell changed.
        return !(OnPaintResult(x, y, analizeState) == PrsDefine.E_PaintResult.Penalty);
    }

    public PrsDefine.E_PaintResult OnPaintResult(int x, int y, Analize.eAnalizeState analizeState)
    {
        // Stored in the field so the drag that follows this tap paints from the same state.
        nowState = gobjPaintController.GetComponent<PrsPaintController>().GetState(x, y);
        //ペナルティ判定
        if (IsPenalty(x, y, nowState, analizeState))
        {
            return PrsDefine.E_PaintResult.Penalty;
        }

        //■マスクエリア表示状態更新
        Analize.eAnalizeState targetState = gobjPaintController.GetComponent<PrsPaintController>().OnPaint(x, y, analizeState);

        // The controller returns the state the cell actually took, which can differ from the one
        // requested. That state is what prs records and what drags reuse.
        UpdateField(x, y, targetState);               //解析など

        this.targetState = targetState;
		
		undoStat = 0;

        // Paint when the cell changed, NotPaint when it kept its state.
        if (targetState != nowState)
        {
            return PrsDefine.E_PaintResult.Paint;
        }
        return PrsDefine.E_PaintResult.NotPaint;
    }

    //=================================================================================
    /** 
	 * @brief	ドラッグ入力
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public bool OnPaintMove(int x, int y)
    {
        // The penalty check uses the cell's current state, but the update below uses the tap's
        // nowState as its from-state.
        Analize.eAnalizeState now = gobjPaintController.GetComponent<PrsPaintController>().GetState(x, y);
        //ペナルティ判定
        if (IsPenalty(x, y, now, targetState))
        {
            return false;
        }

        // Cells the controller leaves unchanged skip re-analysis.
        if (gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, y, nowState, targetState))
        {
            // A drag from a marked cell clears cells, so the new state is read back, not targetState.
            Analize.eAnalizeState newState = gobjPaintController.GetComponent<PrsPaintController>().GetState(x, y);
            UpdateField(x, y, newState);               //解析など
            prs.SetAnalizeState(x, y, newState);
            prs.ExecAnalizeHints();
            UpdateHintColor();
        }

		// After any paint, the next undo press undoes again.
		undoStat = 0;
        return true;
    }

    public Analize.eAnalizeState GetTargetState()
    {
        return targetState;
    }

    //=================================================================================
    /** 
	 * @brief	ドラッグ入力(下層処理)
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    bool PaintUpdateSub( int x, int y, Analize.eAnalizeState now, Analize.eAnalizeState tag)
    {
        return gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, y, now, tag);
    }

	//==================
	//	Undo, Redo
	//==================
    public void OnUpdateUndo()
    {
        // Takes the current grid at once as the undo point.
        undoData = gobjPaintController.GetComponent<PrsPaintController>().GetAllState(null);
    }
    public void OnUpdateUndoReady()
    {
        tmpUndoData = gobjPaintController.GetComponent<PrsPaintController>().GetAllState(null);
    }
    public void OnUpdateUndoReflection()
    {
        // Nothing to commit when OnUpdateUndoReady has not run since the last commit.
        if (tmpUndoData == null)
        {
            return;
        }
        int[,] work = gobjPaintController.GetComponent<PrsPaintController>().GetAllState(tmpUndoData);
        // The pending snapshot becomes the undo point only when GetAllState, given it, returns
        // non-null; it is dropped either way.
        if (work != null)
        {
            undoData = tmpUndoData;
        }
        tmpUndoData = null;
    }

    public void SetPaint( int i,int j, Analize.eAnalizeState stat ){
        // Drawn as a change from empty, then recorded and analysed through UpdateField.
        gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(i, j, Analize.eAnalizeState.Non, stat);
        UpdateField(i, j, stat);
    }

    //=================================================================================
    /** 
	 * @brief	■表示更新データをセットする
	 * @param	無し
	 * @retval	無し
	 */
	//=================================================================================
    public void OnDebugUndo()
    {
        // Swaps the live grid with the snapshot, so a second press returns to where the first
        // began; presses alternate as undo and redo.
        int[,] work = undoData;
        PictResData.isPlayPaintSe = false;

        undoData = gobjPaintController.GetComponent<PrsPaintController>().GetAllState(null);
        gobjPaintController.GetComponent<PrsPaintController>().SetAllState( work, prs);

		prs.ExecAnalizeHints();
		UpdateHintColor();
		
		// Shows the undo help on the first press after a paint and the redo help on the next,
		// alternating as undoStat flips between 0 and 1.
		PrsHowToMessage.SelectMessage( undoStat!=0 ? PrsHowToMessage.E_HowToMsg.RedoBtn : PrsHowToMessage.E_HowToMsg.UndoBtn );
		undoStat ^= 1;

        PictResData.isPlayPaintSe = true;
        SoundDrv.PlaySe("se1002");
    }

    #endregion
}
