/*
 * Debug helpers that fill the field from the picture data. SetClear sets every cell at once with
 * the paint sound silenced, while SetMoogle starts a reveal in which Update paints one filled cell
 * per frame in row order. Each cell is written both to PrsPaintController's display and to the
 * PrsQuestionController on the object named "PicrossData". SetResData and Initialize must both
 * have been called first, since every path reads resData and prs.
 */
using UnityEngine;

/// <summary>
/// デバック用のスクリプト。
/// </summary>
public class PrsDebugController : MonoBehaviour
{
    // 絵塗りControler
    public GameObject gobjPaintController;
    // 絵のデータ。
    private PrsRes.PrsResData resData;

    /// <summary>
    /// 絵のデータを設定する
    /// </summary>
    /// <param name="resDataR"></param>
    public void SetResData(PrsRes.PrsResData resDataR)
    {
        resData = resDataR;
    }
     
    private PrsEditor.Prs_Play prs;
    public void Initialize(PrsEditor.Prs_Play resource)
    {
        this.prs = resource;
    }

    /// <summary>
    /// クリア状態にしてみる
    /// </summary>
    public void SetClear()
    {
        PictResData.isPlayPaintSe = false;

        // Every cell is reset to empty first. OnPaintUpdate with now set to Non draws only on an
        // empty cell, so without the reset earlier marks would stay.
        gobjPaintController.GetComponent<PrsPaintController>().AllHide();

        // 絵に必要なマスを塗る
        for (int x = 0; x < prs.Width; ++x)
        {
            for (int y = 0; y < prs.Height; ++y)
            {
                // resData.isNuri is indexed row first, [y][x]. Cells it marks false get a cross,
                // so the field ends fully decided.
                if (resData.isNuri[y][x])
                {
                    gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, y, 
                        Analize.eAnalizeState.Non, Analize.eAnalizeState.Nuri);
                    GameObject gob28 = GameObject.Find("PicrossData");
                    gob28.GetComponent<PrsQuestionController>().UpdateField(x, y, Analize.eAnalizeState.Nuri);
                }
                else
                {
                     
                    gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, y,
                        Analize.eAnalizeState.Non, Analize.eAnalizeState.Batu);
                    GameObject gob28 = GameObject.Find("PicrossData");
                    gob28.GetComponent<PrsQuestionController>().UpdateField(x, y, Analize.eAnalizeState.Batu);
                }
            }
        }

        PictResData.isPlayPaintSe = true;
    }

    /// <summary>
    /// モグる
    /// </summary>
    public void SetMoogle()
    {
        isPlayMoogle = true;
        mogPosX = 0;
        mogPosY = 0;
    }
    private bool isPlayMoogle;
    private int mogPosX;
    private int mogPosY;
    
    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        if (isPlayMoogle == false)
            return;

    
        // Resumes at the saved position, skips unfilled cells within the same frame and stops
        // after painting one. For example, if row 0 is filled only at x=3, this frame paints (3,0)
        // and saves (4,0) for the next frame.
        int x = mogPosX;
        int y = mogPosY;
        bool paintFlag = false;
        while (true)
        {
            paintFlag = false;
            if (resData.isNuri[y][x])
            {

                gobjPaintController.GetComponent<PrsPaintController>().OnPaintUpdate(x, y,
                    Analize.eAnalizeState.Non, Analize.eAnalizeState.Nuri);
                GameObject gob28 = GameObject.Find("PicrossData");
                gob28.GetComponent<PrsQuestionController>().UpdateField(x, y, Analize.eAnalizeState.Nuri);

                paintFlag = true;
            }


            x++;
            if (x >= prs.Width)
            {
                x = 0;
                y++;

                // Passing the last row ends the reveal.
                if (y >= prs.Height)
                {
                    paintFlag = true;

                    isPlayMoogle = false;
                    break;
                }
            }
            mogPosX = x;
            mogPosY = y;
            if (paintFlag)
            {
                break;
            }
        }
    }
}
