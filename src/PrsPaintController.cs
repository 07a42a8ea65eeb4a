/*
 * Owns the grid of cell objects. Initialize clones a template once per cell under paintBox, and
 * every other method addresses a cell by [x, y] and forwards to its PrsPaintScript. The whole grid
 * is also converted to and from an int array of eAnalizeState values, and SetAllState writes that
 * array into both the cells and a Prs_Play. Initialize must run before any other call, since the
 * array is created there.
 */
using UnityEngine;

/// <summary>
/// フィールドと配置ブロック表示の管理スクリプト。
/// ぬりろぐも管理している。
/// </summary>
public class PrsPaintController : MonoBehaviour
{
    /// <summary>
    /// コピー先オブジェクト
    /// </summary>
    public GameObject copyPaintObject;

    public GameObject copyBatu;

    /// <summary>
    /// コピー親
    /// </summary>
    public Transform paintBox;

    /// <summary>
    /// Serves as both width and height, so the grid is square.
    /// </summary>
    int panelNum;

    GameObject[,] paintObj;

    /// <summary>
    /// 起きた瞬間に
    /// </summary>
    void Awake()
    {
        // The template is kept inactive so it never shows as a cell itself.
        copyPaintObject.SetActive(false);
    }

    /// <summary>
    /// 作る
    /// </summary>
    /// <param name="width">幅</param>
    public void Initialize(int width)
    {
        // The template is active only during cloning, so the clones start active; it is
        // deactivated again at the end.
        copyPaintObject.SetActive(true);

        string no;
        // Widths 5 and 10 have their own sprite names; any other width uses the third.
        if (width == 5)
        {
            no = "no_5";
        }
        else if (width == 10)
        {
            no = "no_10";
        }
        else
        {
            no = "no_15";
        }

        panelNum = width;
        UISprite sprite = copyBatu.GetComponent<UISprite>();
        sprite.spriteName = no;

        paintObj = new GameObject[panelNum, panelNum];

        for (int y = 0; y < panelNum; ++y)
        {
            for (int x = 0; x < panelNum; ++x)
            {
                CreateCell(x, y);
            }
        }
        copyPaintObject.SetActive(false);
     
    }

    /// <summary>
    /// セルを作る
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    void CreateCell(int x, int y)
    {
        // Each clone is parented to paintBox and given its own indices, from which it positions
        // itself.
        paintObj[x, y] = (GameObject)Instantiate(copyPaintObject);
        paintObj[x, y].transform.parent = paintBox;
        paintObj[x, y].GetComponent<PrsPaintScript>().Initialize(x,y);
    }

    /// <summary>
    /// ぬり
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="stat"></param>
    public Analize.eAnalizeState OnPaint(int x, int y, Analize.eAnalizeState stat)
    {
        return paintObj[x, y].GetComponent<PrsPaintScript>().OnPaint(stat);
    }

    /// <summary>
    /// 与えられた座標の表示状態を更新する。
    /// 表示が変わったら真を返す。
    /// </summary>
    /// <param name='x'>
    /// X
    /// </param>
    /// <param name='y'>
    /// Y
    /// </param>
    /// <param name='now'>
    /// 現在の状態
    /// </param>
    /// <param name='target'>
    /// 目標の状態
    /// </param>
    public bool OnPaintUpdate(int x, int y, Analize.eAnalizeState now, Analize.eAnalizeState target)
    {
        return paintObj[x, y].GetComponent<PrsPaintScript>().OnPaintUpdate(now, target);
    }


    /// <summary>
    /// 表示を全て非表示にする処理
    /// </summary>
    public void AllHide()
    {
        for (int i = 0; i < panelNum; i++)
        {
            for (int j = 0; j < panelNum; j++)
            {
                paintObj[i, j].GetComponent<PrsPaintScript>().Reset();
            }
        }
    }

    /// <summary>
    /// その座標に表示されているものを返します
    /// </summary>
    /// <param name="x">横位置</param>
    /// <param name="y">縦位置</param>
    /// <returns>表示されているぬり表示</returns>
    public Analize.eAnalizeState GetState(int x, int y)
    {
        return paintObj[x, y].gameObject.GetComponent<PrsPaintScript>().m_status;
    }

    /// <summary>
    /// 位置情報を返す
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public Vector3 GetTranslate(int x,int y)
    {
        return paintObj[x, y].transform.localPosition;
    }

    /// <summary>
    /// eAnalizeStateを数値で返します。
    /// </summary>
    /// <returns>全マスの状態。currentDataと同じならnull</returns>
    public int[,] GetAllState(int[,] currentData = null)
    {
        // Copies each cell's state as an int, indexed [x, y] like the cells.
        int[,] returnState = new int[panelNum, panelNum];
        for (int i = 0; i < panelNum; i++)
        {
            for (int j = 0; j < panelNum; j++)
            {
                returnState[i, j] = (int)this.GetState(i, j);
            }
        }

        // With no comparison array the snapshot is always returned. Otherwise null means every
        // cell matches, and a single differing cell such as [2,3] returns the full snapshot.
        // currentData must be at least panelNum by panelNum.
        if (currentData == null)
        {
            return returnState;
        }

        for (int i = 0; i < panelNum; i++)
        {
            for (int j = 0; j < panelNum; j++)
            {
                if (returnState[i, j] != currentData[i, j])
                {
                    return returnState;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// ぜんぶのマスを塗ったりなんかしたりよ
    /// </summary>
    /// <param name="data"></param>
    /// <param name="prs"></param>
    public void SetAllState(int[,] data, PrsEditor.Prs_Play prs)
    {
        for (int i = 0; i < panelNum; i++)
        {
            for (int j = 0; j < panelNum; j++)
            {
                // The display and the Prs_Play state are written together so they stay equal.
                // ChangeStatus plays the paint sound here if it is enabled.
                this.paintObj[i, j].GetComponent<PrsPaintScript>().ChangeStatus((Analize.eAnalizeState)data[i, j]);
                prs.SetAnalizeState(i, j, (Analize.eAnalizeState)data[i, j]);
            }
        }
    }
}
