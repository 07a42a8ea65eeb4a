/*
 * Holds the current input type and, while enabled, forwards it every frame to
 * PrsCursorController.UpdateMain. The paint, cross and erase callbacks change the type, and each
 * change refreshes the button colours and the how-to message for the input mode read from
 * PictResData.systemData. In Cursor mode a chosen type lasts only while the mouse button is held
 * and falls back to moving on release. In Direct mode it persists until another button is chosen.
 * Initialize enables input, and End or SetPenalty disables it.
 */
using UnityEngine;

/// <summary>
/// 入力用ボタンの処理を管理するクラス。
/// </summary>
public class PrsInputBtn : MonoBehaviour
{
    // 入力モードの列挙型
    public enum E_InputType
    {
        /// <summary>
        /// eInput_None is the plain move mode; as the zero value it is also the type set in Start.
        /// </summary>
        eInput_None = 0, // 移動
        eInput_Paint,    // 塗り
        eInput_Check,    // ペケ
        eInput_Erase,    // 消し
    }

    public GameObject gobjCursorController;
    public GameObject gobjInput;

    public GameObject gobjPaintBtn;
    public GameObject gobjBatuBtn;
    public GameObject gobjEraseBtn;

    public GameObject gobjCamera;

    public GameObject questionController;

    /// <summary>
    /// Gates Update. It is false until Initialize and is cleared by SetPenalty, SetEnable(false) or
    /// End.
    /// </summary>
    private bool isEnable;

    public E_InputType inputType
    {
        get;
        private set;
    }
    void Start()
    {
        // Input stays off and its UI hidden until Initialize is called.
        this.inputType = E_InputType.eInput_None;

        this.isEnable = false;
        this.gobjInput.SetActive(false);
    }

    void Update()
    {
        if (isEnable == false)
            return;

        // カーソルの状態に応じてマス目を更新する
        gobjCursorController.GetComponent<PrsCursorController>().UpdateMain(this.inputType);

        // 操作方式がカーソルの場合で、ボタンを押されていないときには入力タイプを移動モードへ変更する
        if (PictResData.systemData.InputMode == (int)PrsDefine.E_InputMode.Cursor
        &&  Input.GetMouseButton(0) == false
        &&  this.inputType != E_InputType.eInput_None)
        {
            // The cursor controller has already handled this frame with the previous type, so the
            // switch to moving takes effect from the next frame.
            this.inputType = E_InputType.eInput_None;
            SetHowToMessage();
        }
    }

    /// <summary>
    /// ボタンの配色切り替え
    /// </summary>
    void SetBtnBright()
    {
        // 色
        Color brightColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // Cursor mode leaves all three buttons bright. Direct mode dims them all and brightens
        // only the selected one, so with eInput_None every button stays dimmed.
        Color darkColor = new Color(0.5f, 0.5f, 0.5f);

        if (PictResData.systemData.InputMode == (int)PrsDefine.E_InputMode.Cursor)
        {
            // 全て普通にする
            gobjPaintBtn.GetComponentInChildren<UISprite>().color = brightColor;
            gobjBatuBtn.GetComponentInChildren<UISprite>().color = brightColor;
            gobjEraseBtn.GetComponentInChildren<UISprite>().color = brightColor;
        }
        else if (PictResData.systemData.InputMode == (int)PrsDefine.E_InputMode.Direct)
        {
            //------------
            // 全て薄くして
            gobjPaintBtn.GetComponentInChildren<UISprite>().color = darkColor;
            gobjBatuBtn.GetComponentInChildren<UISprite>().color = darkColor;
            gobjEraseBtn.GetComponentInChildren<UISprite>().color = darkColor;

            // 普通になるべきものを普通にする
            switch (inputType)
            {
                case E_InputType.eInput_Paint:
                    gobjPaintBtn.GetComponentInChildren<UISprite>().color = brightColor;
                    break;
                case E_InputType.eInput_Check:      
                    gobjBatuBtn.GetComponentInChildren<UISprite>().color = brightColor;
                    break;
                case E_InputType.eInput_Erase:
                    gobjEraseBtn.GetComponentInChildren<UISprite>().color = brightColor;
                    break;
            }
        }
    }

    /// <summary>
    /// 入力モードに応じた説明メッセージを表示する。
    /// </summary>
    void SetHowToMessage()
    {
        // Direct mode has no message for moving, so None skips SelectMessage and the current
        // message stays as it is.
        PrsHowToMessage.E_HowToMsg howToMsg = PrsHowToMessage.E_HowToMsg.None;

        switch( (PrsDefine.E_InputMode)(PictResData.systemData.InputMode) )
        {
            case PrsDefine.E_InputMode.Direct:
                    switch( this.inputType )
                    {
                        case E_InputType.eInput_None: 
                                break;
                        case E_InputType.eInput_Paint: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Direct_Paint; 
                                break;
                        case E_InputType.eInput_Check: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Direct_Batu; 
                                break;
                        case E_InputType.eInput_Erase: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Direct_Erase; 
                                break;
                    }
                    break;

            case PrsDefine.E_InputMode.Cursor: 
                        switch( inputType )
                        {
                             case E_InputType.eInput_None: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Cursor_Default;
                                break;
                            case E_InputType.eInput_Paint: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Cursor_Paint; 
                                break;
                            case E_InputType.eInput_Check: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Cursor_Batu; 
                                break;
                            case E_InputType.eInput_Erase: 
                                howToMsg = PrsHowToMessage.E_HowToMsg.Cursor_Erase; 
                                break;
                        }
                        break;
        }

        if( howToMsg != PrsHowToMessage.E_HowToMsg.None )
        {
            PrsHowToMessage.SelectMessage(howToMsg);
        }
    }


    /// <summary>
    /// 「入力無効」フラグを設定する。
    /// </summary>
    /// <param name="enable">入力可能になるなら、真。</param>
    public void SetEnable(bool enable )
    {
        // Only sets the flag; unlike End, the input UI and cursor stay visible.
        this.isEnable = enable;
    }



    /// <summary>
    /// ペナルティのタイミングで、カーソルの入力モードを受け付けなくする。
    /// </summary>
    public void SetPenalty()
    {
        // Input stays off until Initialize or SetEnable(true) turns it back on.
        this.SetEnable(false);
    }


    /// <summary>
    /// ぬりぬりボタン関係初期化
    /// </summary>
    public void Initialize()
    {
        this.isEnable = true;
        this.gobjInput.SetActive(true);
        // ModeInit picks the starting type for the current input mode.
        ModeInit();
    }

    #region ボタン通知コールバック。各種入力を切り替える

    /// <summary>
    /// ペケ入力ボタンが押されました。
    /// </summary>
    void OnPushCheck()
    {
        // Each callback only sets the type and refreshes colours and message; painting happens
        // through the next UpdateMain.
        this.inputType = E_InputType.eInput_Check;
        SetBtnBright();
        SetHowToMessage();
    }

    /// <summary>
    /// 消し入力ボタンが押されました。
    /// </summary>
    void OnPushErase()
    {
        this.inputType = E_InputType.eInput_Erase;
        SetBtnBright();
        SetHowToMessage();
    }

    /// <summary>
    /// ぬり入力ボタンが押されました。
    /// </summary>
    void OnPushPaint()
    {
        this.inputType = E_InputType.eInput_Paint;
        SetBtnBright();
        SetHowToMessage();
    }

    #endregion

    /// <summary>
    /// 入力モード変更専用モードクリアメソッド
    /// </summary>
    public void ModeInit()
    {
        // Direct mode starts on painting and Cursor mode on moving. A mode value matching neither
        // keeps the current type.
        switch( (PrsDefine.E_InputMode)(PictResData.systemData.InputMode) )
        {
            case PrsDefine.E_InputMode.Direct: 
                inputType = E_InputType.eInput_Paint;
                break;
            case PrsDefine.E_InputMode.Cursor: 
                inputType = E_InputType.eInput_None;
                break;
        }
        SetBtnBright();
        SetHowToMessage();
    }
    
    /// <summary>
    /// 入力関係の処理を終了する。
    /// </summary>
    public void End()
    {
        this.isEnable = false;
        // End also hides the cursor and guide lines, which clearing the flag alone does not.
        this.gobjCursorController.GetComponent<PrsCursorController>().SetVisible(false);

        this.gobjInput.SetActive(false);
    }



}
