/*
 * Builds and updates the number hints around a puzzle of up to 5×5, with at most three hint slots
 * per line. Initialize clones copyHintObject into two jagged arrays placed relative to
 * baseTransform. UpdateHintNum fills row hints from analizeH and column hints from analizeV,
 * right-aligned so a line's last hint sits in slot 2, and applies the row mask. It then calls
 * UpdateHintColor to tint each digit. HintNumActive shows or hides the digits later using the
 * puzzle stored by UpdateHintNum.
 */
using UnityEngine;

public class HintController : MonoBehaviour {
    public Transform baseTransform;
    public GameObject copyHintObject;
    public Transform hintBox;

    /// <summary>
    /// Indexed [column][slot]; holds hints for analizeV lines.
    /// </summary>
    private GameObject[][] mHintObjH;
    /// <summary>
    /// Indexed [slot][row]; holds hints for analizeH lines.
    /// </summary>
    private GameObject[][] mHintObjV;

    PrsEditor.Prs_Play m_prs;

    /// <summary>
    /// Defaults only; Initialize recomputes all four from baseTransform.
    /// </summary>
    int c_hintH_StartX = -172;
    int c_hintH_StartY = 41;

    int c_hintV_StartX = -233;
    int c_hintV_StartY = -20;

    const int c_lineNumMax = 3;

    const int c_hintSizeY = 31;
    const int c_hintSizeX = 30;

    public void Initialize()
    {

        c_hintH_StartX = (int)(baseTransform.localPosition.x + 41);
        c_hintH_StartY = (int)(baseTransform.localPosition.y + 21);

        c_hintV_StartX = (int)(baseTransform.localPosition.x - 20);
        c_hintV_StartY = (int)(baseTransform.localPosition.y - 40);

        int maxX = 5;//横幅
        int maxY = 5;//高さ

        int basePosX = 78;
        int setPosX, setPosY;

        mHintObjV = new GameObject[c_lineNumMax][];
        mHintObjH = new GameObject[maxX][];

        for (int y = 0; y < c_lineNumMax; y++)
        {
            mHintObjV[y] = new GameObject[maxY];
        }
        for (int x = 0; x < maxX; x++)
        {
            mHintObjH[x] = new GameObject[c_lineNumMax];
        }

        // Line index y sets both the row hint's Y (c_hintV_StartY − 78y) and the column hint's X
        // (c_hintH_StartX + 78y). The variable names hold the opposite axes. Example with the base
        // at (0,0): row 1 is at Y −118, column 1 at X 119.
        for (int y = 0; y < maxY; y++)
        {
            setPosY = c_hintH_StartX + (y * basePosX);
            setPosX = c_hintV_StartY - (y * basePosX);

            for (int x = 0; x < c_lineNumMax; x++)
            {
                //縦
                int posX = (c_hintV_StartX - c_hintSizeX * (c_lineNumMax - x - 1));

                int posY = setPosX;

                // Row slot x sits at startX − 30×(2−x), so slot 2 is at startX and slot 0 is 60
                // left. CreateCellV(y, x) stores into [x][y].
                CreateCellV(y, x, posX, posY);
                mHintObjV[x][y].SetActive(false);

                //横
                int xx =c_hintH_StartY + c_hintSizeY * (c_lineNumMax - x - 1);
                // Column slot x sits at startY + 31×(2−x), so higher slots are lower. CreateCellH
                // receives X then Y and stores into [y][x].
                int yy = setPosY;
                CreateCellH(x, y, yy, xx);
                mHintObjH[y][x].SetActive(false);
            }
        }

        // Only the clones are ever shown.
        copyHintObject.SetActive(false);
    }

    public void UpdateHintNum( PrsEditor.Prs_Play prs)
    {
        m_prs = prs;

        //パズルの大きさを取得
        //横幅
        int w = prs.Width;
        //高さ
        int h = prs.Height;

        //＜◎表示可/不可(完全サプライズ用)
        bool[] mask = new bool[5];
        // With a debug maskNum above 0, that many distinct rows out of 5 are picked at random, and
        // a repeated pick is retried by stepping i back. Otherwise the mask comes from maskLine.
        if (FFPrsDebug.maskNum > 0)//FFPrsDebug.maskNum個ランダム表示、不可
        {
            for (int i = 0; i < FFPrsDebug.maskNum; i++)
            {
                int hito = UnityEngine.Random.Range(0, 5);
                if (mask[hito])
                {
                    i--;
                    continue;
                }

                mask[hito] = true;
            }
        }
        else
        {//表示設定通り
            for (int i = 0; i < 5; i++)
            {
                mask[i] = QuestResData.maskLine[i];
            }
        }
        //＞

        //横
        for (int y = 0; y < h; y++)
        {
            Analize.Single.AnalizeLine line = prs.analizeH[y];

            int hintLen = line.hints.Length;

            int cnt = 0;

            cnt = hintLen;
            // Hint i goes to slot 3 − hintLen + i. Example hints [4,1]: 4 in slot 1, 1 in slot 2,
            // and the next loop hides slot 0. SetNum also activates the object.
            for (int i = 0; cnt > 0; cnt--, i++)
            {
                int num = line.hints[i].num;

                mHintObjV[(c_lineNumMax - cnt)][y].SetActive(true);
                mHintObjV[(c_lineNumMax - cnt)][y].GetComponent<HintObj>().SetNum(num);
            }

            //ヒント外を消す
            cnt = 0;
            for (; cnt < (c_lineNumMax - hintLen); cnt++)
            {
                mHintObjV[cnt][y].SetActive(false);
            }

            //◎のためのヌル
            if (mask[y])
            {
                // A masked row is filled and then fully hidden; only rows are masked, never
                // columns.
                cnt = 0;
                for (; cnt < c_lineNumMax; cnt++)
                {
                    mHintObjV[cnt][y].SetActive(false);
                }
            }
        }

        //縦
        for (int x = 0; x < w; x++)
        {
            Analize.Single.AnalizeLine line = prs.analizeV[x];

            int hintLen = line.hints.Length;

            int cnt = 0;

            cnt = hintLen;
            for (int i = 0; cnt > 0; cnt--, i++)
            {
                int num = line.hints[i].num;

                mHintObjH[x][(c_lineNumMax - cnt)].SetActive(true);
                mHintObjH[x][(c_lineNumMax - cnt)].GetComponent<HintObj>().SetNum(num);
            }

            //ヒント外を消す
            cnt = 0;
            for (; cnt < (c_lineNumMax - hintLen); cnt++)
            {
                mHintObjH[x][cnt].SetActive(false);
            }
        }

        // Coloring runs after the numbers because it skips row slots that are inactive.
        UpdateHintColor(prs);
    }


    /// <summary>
    /// Does nothing before the first UpdateHintNum. Masked rows are left hidden, and slots beyond a
    /// line's hint count are forced off whatever isActive is.
    /// </summary>
    public void HintNumActive(bool isActive)
    {
        //ヒント表示
        if (m_prs == null) return;

        //パズルの大きさを取得
        //横幅
        int w = m_prs.Width;
        //高さ
        int h = m_prs.Height;

        //＜◎表示可/不可
        bool[] mask = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            mask[i] = QuestResData.maskLine[i];
        }

        //横
        for (int y = 0; y < h; y++)
        {
            Analize.Single.AnalizeLine line = m_prs.analizeH[y];

            int hintLen = line.hints.Length;

            int cnt = 0;

            cnt = hintLen;
            for (int i = 0; cnt > 0; cnt--, i++)
            {
                if(!mask[y])
                {
                    mHintObjV[(c_lineNumMax - cnt)][y].SetActive(isActive);
                }
            }

            //ヒント外を消す
            cnt = 0;
            for (; cnt < (c_lineNumMax - hintLen); cnt++)
            {
                mHintObjV[cnt][y].SetActive(false);
            }
        }

        //縦
        for (int x = 0; x < w; x++)
        {
            Analize.Single.AnalizeLine line = m_prs.analizeV[x];

            int hintLen = line.hints.Length;

            int cnt = 0;

            cnt = hintLen;
            for (int i = 0; cnt > 0; cnt--, i++)
            {
                mHintObjH[x][(c_lineNumMax - cnt)].SetActive(isActive);
            }

            //ヒント外を消す
            cnt = 0;
            for (; cnt < (c_lineNumMax - hintLen); cnt++)
            {
                mHintObjH[x][cnt].SetActive(false);
            }
        }    
    }

    void CreateCellV(int x, int y, int posX, int posY)
    {
        mHintObjV[y][x] = (GameObject)Instantiate(copyHintObject);

        mHintObjV[y][x].transform.parent = hintBox;

        mHintObjV[y][x].GetComponent<HintObj>().Initialize(posX, posY);
    }

    void CreateCellH(int x, int y, int posX, int posY)
    {
        mHintObjH[y][x] = (GameObject)Instantiate(copyHintObject);

        mHintObjH[y][x].transform.parent = hintBox;

        mHintObjH[y][x].GetComponent<HintObj>().Initialize(posX, posY);
    }

    public void UpdateHintColor(PrsEditor.Prs_Play prs)
    {
        //パズルの大きさを取得
        //横幅
        int w = prs.Width;
        //高さ
        int h = prs.Height;

        //-------------ヒントとパズルの当たり-------

        //ヒント情報をパズル解析結果を元に間違い判定
        //合致ー＞n 未定 ー＞青　枠外ー＞Ｘ


        //横
        for (int y = 0; y < h; y++)
        {
            Analize.Single.AnalizeLine line = prs.analizeH[y];

            int hintLen = line.hints.Length;

            int cnt = 0;

            //ヒントの桁数
            cnt = hintLen;
            for (int i = 0; cnt > 0; cnt--, i++)
            {

                //色表示(枠外)
                if (mHintObjV[(c_lineNumMax - cnt)][y].activeSelf)
                {
                    HintObj.eColorType col = GetHintColor(line, i);
                    // 2 + (i+1) − hintLen equals c_lineNumMax − cnt, so the color lands on the
                    // digit just written for hint i.
                    mHintObjV[(2 + ((i + 1) - hintLen))][y].GetComponent<HintObj>().SetColorStatus(col);
                }
            }
        }

        //縦
        for (int x = 0; x < w; x++)
        {
            Analize.Single.AnalizeLine line = prs.analizeV[x];

            int hintLen = line.hints.Length;

            int cnt = 0;

            //ヒントの桁数
            cnt = hintLen;
            for (int i = 0; cnt > 0; cnt--, i++)
            {
                // Column hints are colored without the active check used for rows.
                HintObj.eColorType col = GetHintColor(line, i);
                    //色表示(枠外)
                mHintObjH[x][(2 + ((i + 1) - hintLen))].GetComponent<HintObj>().SetColorStatus(col);
            }
        }
    }

    /// <summary>
    /// Fix takes priority: a fixed hint is dimmed, otherwise a paintable line gives Blue, otherwise
    /// Normal.
    /// </summary>
    private HintObj.eColorType GetHintColor(Analize.Single.AnalizeLine analizeLine, int index)
    {
        bool fix = analizeLine.hints[index].isFix;

        var libalCol = HintObj.eColorType.eColorType_Normal;
        if (fix)
        {
            libalCol = HintObj.eColorType.eColorType_Fix;
        }
        else if (analizeLine.isNuriable)
        {
            libalCol = HintObj.eColorType.eColorType_Blue;
        }
        else
        {
            libalCol = HintObj.eColorType.eColorType_Normal;
        }

        return libalCol;
    }
}
