/*
 * Represents one field cell. It places itself from its indices, the field origin and the chip
 * size, and shows a paint or cross child according to m_status. OnPaint and OnPaintUpdate hold the
 * rules for changing state, and ChangeStatus applies a state to the visuals, scale and sound.
 * Update moves the cell only while the break flag is set.
 */
using UnityEngine;

/// <summary>
/// 管理マスのスクリプト
/// </summary>
public class PrsPaintScript : MonoBehaviour
{
    /// <summary>
    /// ぬってるよ
    /// </summary>
    public GameObject gobjPaint;

    /// <summary>
    /// バツ印
    /// </summary>
    public GameObject gobjBatu;

    
    /// <summary>
    /// Turns on the per-frame motion in Update; it starts false.
    /// </summary>
    private bool mIsBreak = false;
    
    /// <summary>
    /// 移動方向。
    /// </summary>
    private Vector3 moveDir;
    
    /// <summary>
    /// 移動速度。
    /// </summary>
    private Vector3 moveSpeed;
    


    /// <summary>
    /// 自分のいちじょおう
    /// </summary>
    public int indexH { get; private set; }
    /// <summary>
    /// 自分のいっちじょおう
    /// </summary>
    public int indexV{ get; private set; }    



    /// <summary>
    /// 前の状態
    /// </summary>
    public Analize.eAnalizeState m_status { get; private set; }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="x">x</param>
    /// <param name="y">y</param>
    public void Initialize(int x, int y)
    {
        indexH = x;
        indexV = y;
        // A new cell starts empty with both marks hidden.
        ChangeStatus(Analize.eAnalizeState.Non);
    }

    /// <summary>
    /// 初期位置修正。
    /// Startの初速だ。
    /// </summary>
    void Start()
    {
        SetPosition();

        // Scale is reset to one and both marks are centred, so a fresh cell looks the same
        // whatever the template held.
        this.transform.localScale = Vector3.one;

        // 部分を中央に寄せる
        this.gobjPaint.transform.localPosition = Vector3.zero;
        this.gobjBatu.transform.localPosition = Vector3.zero;
    }
    void SetPosition()
    {

        float px = PicrossResData.mainGame.fieldStartX;
        float py = PicrossResData.mainGame.fieldStartY;

        float chipSize = PicrossResData.mainGame.chipSize;

        // Y decreases with the row, so rows run downward from fieldStartY. For example, start X
        // -100 and chip size 20 put column 2 at -100 + 40 + 10 = -50, the cell centre.
        float x = px + indexH * chipSize + chipSize / 2.0f;
        float y = py - indexV * chipSize - chipSize / 2.0f;
        this.transform.localPosition = new Vector3(x, y, 0);
    }


    /// <summary>
    /// 呼ばれたらぬるよ
    /// </summary>
    public Analize.eAnalizeState OnPaint(Analize.eAnalizeState state)
    {
        SetPosition();
        // An empty cell takes any state, and a marked cell changes only when it is cleared. For
        // example, Nuri over Batu leaves Batu and returns it.
        if (m_status == Analize.eAnalizeState.Non)
        {
            ChangeStatus(state);
        }
        else if (state == Analize.eAnalizeState.Non)
        {
            ChangeStatus(state);
        }

        return m_status;
    }
    public bool OnPaintUpdate(Analize.eAnalizeState now, Analize.eAnalizeState target)
    {
        SetPosition();
        // now is the caller's reading of the cell. For paint or cross with now empty, only an
        // empty cell is marked; with now marked, the cell is cleared. Any other target clears the
        // cell. The result is true only when the display changed.
        if (target == Analize.eAnalizeState.Nuri || target == Analize.eAnalizeState.Batu)
        {
            if (now == Analize.eAnalizeState.Non)
            {
                if (m_status == Analize.eAnalizeState.Non)
                {
                    OnPaint(target);
                    return true;
                }
                return false;
            }
            else
            {
                bool changed = m_status != Analize.eAnalizeState.Non;
                Reset();
                return changed;
            }
        }

        if (m_status != Analize.eAnalizeState.Non)
        {
            Reset();
            return true;
        }
        return false;
    }

    /// <summary>
    /// クリアだね
    /// </summary>
    public void Reset()
    {
        ChangeStatus(Analize.eAnalizeState.Non);
    }
     
    public void ChangeStatus(Analize.eAnalizeState status)
    {
        m_status = status;

        // For Non both marks hide, but the scale set by the last mark stays. Paint and cross set
        // their own scale and play their sound only if isPlayPaintSe is true.
        float scale = 1.0f;

        switch (m_status)
        {
            case Analize.eAnalizeState.Non:
                
                gobjPaint.SetActive(false);
                gobjBatu.SetActive(false);
                break;
            case Analize.eAnalizeState.Nuri:
                gobjPaint.SetActive(true);

                scale = PicrossResData.mainGame.paintScale;
                gameObject.transform.localScale = new Vector3(scale, scale, 1);

                gobjBatu.SetActive(false);
                if (PictResData.isPlayPaintSe == true)
                {
					SoundDrv.PlaySe("se1020");
                }
                break;
            case Analize.eAnalizeState.Batu:
                gobjPaint.SetActive(false);
                gobjBatu.SetActive(true);

                scale = PicrossResData.mainGame.batuScale;
                gameObject.transform.localScale = new Vector3(scale, scale, 1);

                if (PictResData.isPlayPaintSe == true)
                {
					SoundDrv.PlaySe("se1021");
                }
                break;
        }
    }

    public void SetBatuOut()
    {
        // Hides the cross but leaves m_status as it is.
        gobjBatu.SetActive(false);
    }

    /// <summary>
    /// うごくよ。
    /// </summary>
    void Update()
    {
        if (!mIsBreak)
        {
            return;
        }

        Vector3 pos = gameObject.transform.localPosition;
        
        // XとYの移動の仕方が分けられている模様
        pos.x += moveDir.x * moveSpeed.x;
        // Y moves by the speed alone, which falls by 0.05 each frame and so traces an arc; X moves
        // by direction times speed.
        pos.y += moveSpeed.y;
        gameObject.transform.localPosition = pos;
        moveSpeed.y -= 0.05f;
    }


    /// <summary>
    /// ぬり表示を消す
    /// </summary>
    public void SetBreak()
    {
        // Hides only the paint mark and leaves m_status unchanged.
        if( gobjPaint.activeSelf == false )
            return;

        gobjPaint.SetActive(false);
    }
    
}
