/*
 * Drives the on-field cursor of the puzzle grid: it keeps the cursor's cell index, places the
 * cursor sprite and two guide lines on it, and turns each frame's mouse or single-touch input into
 * paint, cross or erase requests sent to PrsQuestionController. PrsInputBtn calls UpdateMain every
 * frame with the current input type. UpdateMain decides when a drag starts and ends,
 * PrsMoveTargetPos tracks the dragged position in touch coordinates, and PaintMain walks the cells
 * between the previous and the current position. PrsSizeCalc, built in Start, does every
 * conversion between touch, camera and cell-index coordinates, so Start must have run before
 * UpdateMain or Initialize.
 */
using UnityEngine;
using System.Drawing;

public class PrsCursorController : MonoBehaviour
{
    //ぱらめーたー
    [SerializeField]
    GameObject gobjInputBtn;
    [SerializeField]
    GameObject gobjQuestionController;
    [SerializeField]
    private GameObject gobjPaint;
    [SerializeField]
    private GameObject gobjBatu;
    [SerializeField]
    private GameObject gobjErase;
    [SerializeField]
    private GameObject gobjMove;
    [SerializeField]
    private GameObject gobjMoveTarget;
    [SerializeField]
    GameObject gobjCursor;
    [SerializeField]
    GameObject gobjLineV;
    [SerializeField]
    GameObject gobjLineH;
    [SerializeField]
    GameObject gobjCamera;

    /// <summary>
    /// Cursor cell index: H is the column and V the row. SetIndex keeps both within 0 to
    /// fieldChipNum-1.
    /// </summary>
    int m_indexV = 0;
    int m_indexH = 0;
    /// <summary>
    /// Packs the indices as a Point with X from H and Y from V, the layout PrsSizeCalc takes.
    /// </summary>
    Point indexHV
    {
        get
        {
            return new Point(m_indexH, m_indexV);
        }
        set
        {
            m_indexH = value.X;
            m_indexV = value.Y;
        }
    }
    // 各種サイズを計算
    Seq_Picross.PrsSizeCalc m_prsSize;
    /// <summary>
    /// Drag state for the current action, re-initialised on every accepted press.
    /// </summary>
    Seq_Picross.PrsMoveTargetPos m_moveTargetPos;
    /// <summary>
    /// True from a press that StartNuriAction accepts until the button is released or a paint
    /// returns Penalty. While it is false, held input paints nothing.
    /// </summary>
    bool m_inNuriAction = false;

    void Start()
    {
		//6/22バグ対策
		if( PicrossResData.mainGame == null){
			// Without the main game data no scale or field origin can be read, so setup stops here
			// and m_prsSize stays null.
			return;
		}
        
        m_indexH = 0;
        m_indexV = 0;

        m_inNuriAction = false;

        // The size calculator reads the camera, and the move tracker shares it, so both must exist
        // before SetPosition below.
        m_prsSize = new Seq_Picross.PrsSizeCalc(gobjCamera);
        m_moveTargetPos = new Seq_Picross.PrsMoveTargetPos(m_prsSize);

        // カーソルスケール反映
        var scale = PicrossResData.mainGame.cursorScale;
        // The cursor's first child takes the configured scale in X and Y, and the four mode icons
        // are rescaled relative to it.
        gobjCursor.transform.GetChild(0).transform.localScale = new Vector3(scale, scale, 1);
        SetSmallIconScale(gobjPaint, scale);
        SetSmallIconScale(gobjBatu, scale);
        SetSmallIconScale(gobjErase, scale);
        SetSmallIconScale(gobjMove, scale);

        // Only the lines' X scale takes lineScale; their Y scale is kept from the scene.
        var stVec = gobjLineV.transform.localScale;
        scale = PicrossResData.mainGame.lineScale;
        gobjLineV.transform.localScale = new Vector3(scale, stVec.y, 1);
        gobjLineH.transform.localScale = new Vector3(scale, stVec.y, 1);

        // The icons and the move target start hidden until a drag shows them.
        HidePaintIcon();
        gobjMoveTarget.SetActive(false);

        SetPosition();

        //カーソルを通常位置
        transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The icon's new uniform scale is its current X scale / 24 × cursor scale × 0.6. For example,
    /// X scale 24 with cursor scale 1.5 gives 0.9. Because it reads the current scale, a second
    /// call would compound it, so it runs once in Start.
    /// </summary>
    void SetSmallIconScale(GameObject go,float scale)
    {
        // アイコンはカーソルの60%のスケール
        var siz = go.transform.localScale.x / 24f * scale * 0.6f;
        go.transform.localScale = new Vector3(siz, siz, 1);

    }

    void Update()
    {
    }

    /// <summary>
    /// カーソル、線の位置を現在のX,Yにあわせる
    /// インデックスを使用
    /// </summary>
    private void SetPosition()
    {
        // The cursor sits at the cell centre at z -20. The vertical line takes the centre's X with
        // the field's starting Y, and the horizontal line takes the centre's Y with the field's
        // starting X, so the two lines cross at the cursor.
        Point indexVH = new Point(m_indexH, m_indexV);

        Vector2 centerPos = m_prsSize.GetCursorCenterPos_AsLocalCameraMatrix(indexVH);

        float px = PicrossResData.mainGame.fieldStartX;
        float py = PicrossResData.mainGame.fieldStartY;

        gobjCursor.transform.localPosition = new Vector3(centerPos.x, centerPos.y, -20f);
        gobjLineV.transform.localPosition = new Vector3(centerPos.x, py, 0);
        gobjLineH.transform.localPosition = new Vector3(px, centerPos.y, 0);
    }

    /// <summary>
    /// カーソル位置を指定インデックスに設定
    /// </summary>
    /// <param name="x">指定X</param>
    /// <param name="y">指定Y</param>
    void SetIndex(int x, int y)
    {
        // Clamps both indices before moving. With 10 cells, a request of (12, -1) becomes (9, 0).
        int PaintNum = PicrossResData.fieldChipNum;
        m_indexH = Mathf.Clamp(x, 0, PaintNum - 1);
        m_indexV = Mathf.Clamp(y, 0, PaintNum - 1);
        SetPosition();
    }

    /// <summary>
    /// ブロック配置表示をすべて非表示
    /// </summary>
    private void HidePaintIcon()
    {
        // Hides the four icons and leaves the move target as it is.
        gobjPaint.SetActive(false);
        gobjBatu.SetActive(false);
        gobjErase.SetActive(false);
        gobjMove.SetActive(false);
    }

    /// <summary>
    /// ブロック配置表示を設置する
    /// </summary>
    /// <param name="inputType">入力モード</param>
    private void SetPaintIcon(PrsInputBtn.E_InputType inputType)
    {
        // 配置表示を現在の入力モードにあわせる      
        switch (inputType)
        {
            // Exactly one icon is shown: paint, cross, erase, or the move icon for eInput_None.
            case PrsInputBtn.E_InputType.eInput_Paint:
                gobjPaint.SetActive(true);
                gobjBatu.SetActive(false);
                gobjErase.SetActive(false);
                gobjMove.SetActive(false);
                break;
            case PrsInputBtn.E_InputType.eInput_Check:
                gobjPaint.SetActive(false);
                gobjBatu.SetActive(true);
                gobjErase.SetActive(false);
                gobjMove.SetActive(false);
                break;
            case PrsInputBtn.E_InputType.eInput_Erase:
                gobjPaint.SetActive(false);
                gobjBatu.SetActive(false);
                gobjErase.SetActive(true);
                gobjMove.SetActive(false);
                break;
            case PrsInputBtn.E_InputType.eInput_None:
                gobjPaint.SetActive(false);
                gobjBatu.SetActive(false);
                gobjErase.SetActive(false);
                gobjMove.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// ブロック配置表示を設置箇所に移動させる
    /// </summary>
    private void SetPaintIconPos()
    {
        // Moves the move target and all four icons to the drag position in camera-local
        // coordinates. infieldLocalCameraMatrixPos has already snapped the locked axis to the cell
        // centre.
        var localPos = m_moveTargetPos.infieldLocalCameraMatrixPos;

        SetMoveTargetPos(gobjMoveTarget, localPos);
        SetMoveTargetPos(gobjPaint, localPos);
        SetMoveTargetPos(gobjBatu, localPos);
        SetMoveTargetPos(gobjErase, localPos);
        SetMoveTargetPos(gobjMove, localPos);
    }
    void SetMoveTargetPos(GameObject go, Vector2 pos)
    {
        // Only X and Y are replaced; each object keeps its own Z.
        var stVec = go.transform.localPosition;
        stVec.x = pos.x;
        stVec.y = pos.y;
        go.transform.localPosition = stVec;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="x">初期位置:横</param>
    /// <param name="y">初期位置:縦</param>
    public void Initialize(int x, int y)
    {
        // The indices are stored as given, without SetIndex's clamping, before the cursor is
        // placed and shown.
        m_indexV = x;
        m_indexH = y;
        // 真ん中座標にしカーソルを表示
        this.SetPosition();
        this.SetVisible(true);

    }

    /// <summary>
    /// カーソルの表示状態（表示、非表示）を変更する。
    /// </summary>
    /// <param name="visible">false:非表示、true:表示</param>
    public void SetVisible(bool visible)
    {
        // Shows or hides the cursor and both lines. Hiding also hides the paint, cross and erase
        // icons, while showing leaves the icons to the drag logic.
        this.gobjCursor.SetActive(visible);
        this.gobjLineV.SetActive(visible);
        this.gobjLineH.SetActive(visible);

        if (!visible)
        {
            gobjPaint.SetActive(visible);
            gobjBatu.SetActive(visible);
            gobjErase.SetActive(visible);
        }
    }

    /// <summary>
    /// ボタンの入力状態に応じて、
    /// マス目を駆逐する
    /// </summary>
    /// <param name="inputType"></param>
    public void UpdateMain( PrsInputBtn.E_InputType inputType )
    {
        // 左クリックが押されていないかを検知
        bool isButtonUp = !Input.GetMouseButton(0);

        // 画面上タッチなのに、2本以上操作していたらカーソルを移動させない（ピンチ操作）
        if (Input.touchCount != 1)
        {
            // Any touch count other than one is handled like a release, so a second finger landing
            // also ends a drag.
            isButtonUp = true;
        }

        // ボタンが押されていない時は塗りアクションを終了する
        if (isButtonUp)
        {
            // A drag ending inside the short one-cell window may still move one cell:
            // SetOneHexMove shifts the target, and PaintMain applies it before the action closes.
            if (m_inNuriAction)
            {
                if (m_moveTargetPos.SetOneHexMove())
                {
                    PaintMain(inputType);
                }

                m_inNuriAction = false;
            }

            // Every released frame reports to the question controller for undo and hides the
            // icons, so no icon stays on the field after a drag.
            gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndoReflection();
            HidePaintIcon();
            return;
        }

        // 入力ボタン直後に左クリックが押された場合
        if (Input.GetMouseButtonDown(0))
        {
            // StartNuriAction decides from the input mode, the GUI hit and the press position
            // whether this press may start an action.
            StartNuriAction(inputType);
                
            // 起動可能なら
            if (m_inNuriAction)
            {
                // Undo is readied only for accepted presses. It is paired with the reflection call
                // made on release or on penalty.
                gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndoReady();

                switch ((PrsDefine.E_InputMode)(PictResData.systemData.InputMode))
                {
                    // Direct mode starts tracking at the touch point itself. Cursor mode starts at
                    // the cursor cell's centre, so the drag moves the cursor relative to where it
                    // already is.
                    case PrsDefine.E_InputMode.Direct:
                        m_moveTargetPos.Initialize((PrsDefine.E_InputMode)(PictResData.systemData.InputMode),
                            inputType, Input.mousePosition);
                        break;
                    case PrsDefine.E_InputMode.Cursor:
                        m_moveTargetPos.Initialize((PrsDefine.E_InputMode)(PictResData.systemData.InputMode),
                            inputType, m_prsSize.GetCursorCenterPos_AsTouchMatrix(indexHV));
                        break;
                }
            }
        }

        // ぬり禁止フラグが立っていたら中断
        if (m_inNuriAction == false)
        {
            return;
        }

        // ボタンが押され続けている間に座標を更新していく
        if (Input.GetMouseButton(0))
        {
            // Order matters here. Update computes the new target, PaintMain needs both bef and now
            // to walk the cells between them, and only then does UpdateFix copy now into bef for
            // the next frame.
            m_moveTargetPos.Update();
            PaintMain(inputType);
            m_moveTargetPos.UpdateFix();

            SetPaintIconPos();
        }
    }
        
    /// <summary>
    /// タッチ開始済み。
    ///  * ぬれるかどうか判断する
    /// </summary>
    private void StartNuriAction(PrsInputBtn.E_InputType inputType)
    {
        // Starts from false so a rejected press never keeps an earlier action.
        m_inNuriAction = false;
                
        var inputMode = (PrsDefine.E_InputMode)(PictResData.systemData.InputMode);
                

        // 「カーソル」タッチを触った瞬間にHit判定が出ていたら起動禁止。
        // 起動禁止でもタッチした瞬間にカーソルは動かして実行。
        if (inputMode == PrsDefine.E_InputMode.Direct
           &&
            InputScript.HitGUI == false
           &&
            m_prsSize.IsInfieldMargined(Input.mousePosition, true) == true
           )
        {

            // In Direct mode a press is accepted only when it misses the GUI and lies inside the
            // margined field area.
            m_inNuriAction = true;
        }
        if (inputMode == PrsDefine.E_InputMode.Cursor)
        {
            // In Cursor mode a press on the GUI still starts the painting types but not plain
            // moving. Any press off the GUI starts an action wherever it lands.
            if (InputScript.HitGUI)
            {
                // 塗るのに失敗したとき、画面外タップ時は、カーソルが引き続き移動追従しなければならない。
                // つまり、塗りアクション開始と判断させるために、
                // フィールド範囲内だろうが、左あせキーだろうが、塗黒と壁消しはむりー。
                if (inputType != PrsInputBtn.E_InputType.eInput_None)
                {
                    m_inNuriAction = true;
                }
            }
            else
            {
                m_inNuriAction = true;
            }
        }
    }

    /// <summary>
    /// マスを塗る
    /// </summary>
    private void PaintMain(PrsInputBtn.E_InputType inputType)
    {
        // Cell indices of the previous and the current target. The step per axis is the sign of
        // their difference: -1, 0 or 1.
        Point indexVH_Bef = m_prsSize.ToInfieldHexIndex(m_moveTargetPos.bef);
        Point indexVH_Now = m_prsSize.ToInfieldHexIndex(m_moveTargetPos.now);
        Point indexVH_Step;
        indexVH_Step = new Point();
        if (indexVH_Now.X != indexVH_Bef.X)
        {
            indexVH_Step.X = (indexVH_Now.X - indexVH_Bef.X) / Mathf.Abs(indexVH_Now.X - indexVH_Bef.X);
        }
        if (indexVH_Now.Y != indexVH_Bef.Y)
        {
            indexVH_Step.Y = (indexVH_Now.Y - indexVH_Bef.Y) / Mathf.Abs(indexVH_Now.Y - indexVH_Bef.Y);
        }
        // The walk starts at the previous cell and visits each cell up to the current one. For
        // example, bef (2,3) and now (5,3) give step (1,0) and paint (2,3), (3,3), (4,3), (5,3),
        // so a fast drag leaves no gaps.
        Point indexVH_Ite = indexVH_Bef;
        if (inputType == PrsInputBtn.E_InputType.eInput_None)
        {
            // Moving paints nothing; the cursor jumps straight to the current cell.
            indexVH_Ite = indexVH_Now;
        }
        else
        {
            while (true)
            {
                // Erase maps to Non, so erasing requests the empty state.
                Analize.eAnalizeState target = Analize.eAnalizeState.Non;
                switch (inputType)
                {
                    case PrsInputBtn.E_InputType.eInput_Paint: target = Analize.eAnalizeState.Nuri; break;
                    case PrsInputBtn.E_InputType.eInput_Check: target = Analize.eAnalizeState.Batu; break;
                    case PrsInputBtn.E_InputType.eInput_Erase: target = Analize.eAnalizeState.Non; break;
                }
                // The question controller judges each cell, and Penalty is the only result acted
                // on here.
                var result = gobjQuestionController.GetComponent<PrsQuestionController>().OnPaintResult(indexVH_Ite.X, indexVH_Ite.Y, target);

                // A penalty stops the walk at that cell, ends the action and reports undo, so the
                // cursor stays on the penalised cell.
                if (result == PrsDefine.E_PaintResult.Penalty)
                {
                    m_inNuriAction = false;
                    gobjQuestionController.GetComponent<PrsQuestionController>().OnUpdateUndoReflection();
                    break;
                }
                // 終端到達
                if (indexVH_Ite.X == indexVH_Now.X && indexVH_Ite.Y == indexVH_Now.Y)
                    break;
                indexVH_Ite.X += indexVH_Step.X;
                indexVH_Ite.Y += indexVH_Step.Y;
            }
        }
        // The mode icon shows only while the action continues and outside the one-cell window;
        // otherwise all icons hide.
        if (m_inNuriAction && !m_moveTargetPos.isInOneHexMove)
        {
            SetPaintIcon(inputType);
        }
        else
        {
            HidePaintIcon();
        }

        // The cursor ends on the last cell visited, clamped by SetIndex.
        SetIndex(indexVH_Ite.X, indexVH_Ite.Y);
    }
    
}
