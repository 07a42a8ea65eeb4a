/*
 * Builds an editable answer grid from a size (all blank), a bitmap or arrays, and gives each row
 * and column an AnalizeLine whose hints come from the filled cells. Editing one cell rebuilds only
 * the crossing row and column but wipes every line's deductions, so ExecAnalizeState must run
 * again afterwards. ExecAnalizeState solves step by step, each time applying the easiest deducible
 * line, and adds a difficulty score to the shared AnalizeScore. ExportToPrsResData then packs the
 * grid, hints, score and clearability. CreateBan must run before CreateHintsFromBan, because it
 * sets the m_QSize that sizes the line arrays.
 */
namespace Analize
{
  using Analize.Single;
  using System.Drawing;

  using PrsRes;


  public class AnalizePrs_Edit : AnalizePrs_Play
  {
    AnalizeScore m_analizeScore = new AnalizeScore();


    public AnalizePrs_Edit(QuizSize QSize, AnalizeMode mode)
    {
      // mode is set before CreateHintsFromBan because each AnalizeLine built there takes it. The
      // arrays stay all false, so every line gets the hints of an empty row or column.
      this.mode = mode;
      bool[][] isNuri = new bool[QSize.Height][];
      for (int yPos = 0; yPos < QSize.Height; yPos++)
      {
        isNuri[yPos] = new bool[QSize.Width];
      }
      CreateBan(isNuri, QSize);
      CreateHintsFromBan();
      InitIsInvalidHint();
    }



    protected AnalizePrs_Edit(bool[][] isNuri, byte[][] hintH, byte[][] hintV, QuizSize QSize, AnalizeMode mode)
      : base(isNuri, hintH, hintV, QSize, mode)
    {
      // The base constructor has already analysed every line. Marking all lines NotAnalized while
      // keeping their cell states makes the next ExecAnalizeHints or ExecAnalizeState recompute
      // them.
      ClearAnalizeResultAll();
    }



    public AnalizePrs_Edit(Bitmap bmp, QuizSize QSize, AnalizeMode mode)
    {
      this.mode = mode;

      m_QSize = QSize;
      bool[][] isNuri = new bool[m_QSize.Height][];
      for (int yPos = 0; yPos < m_QSize.Height; yPos++)
      {

        // 高すぎる画像が来た場合の安全対策
        if( yPos>=m_QSize.Height )
          break;

        isNuri[yPos] = new bool[m_QSize.Width];
        for (int xPos = 0; xPos < m_QSize.Width; xPos++)
        {
          // 横長すぎる画像が来た場合の安全対策
          if( xPos>=m_QSize.Width )
            break;


          // A bitmap smaller than the grid is read from its top-left corner, and cells it doesn't
          // cover stay unfilled.
          if (yPos >= bmp.Size.Height || xPos >= bmp.Size.Width)
            continue;

          Color col = bmp.GetPixel(xPos, yPos);

          // A dark pixel counts as filled when its channel sum is below 384, half of the 768
          // maximum. E.g. (100,100,100) sums to 300 and is filled; (200,200,0) sums to 400 and is
          // not.
          if (col.R + col.G + col.B < 384)
          {
            isNuri[yPos][xPos] = true;
          }
        }
      }
      CreateBan(isNuri, QSize);
      CreateHintsFromBan();
      InitIsInvalidHint();
    }

    public AnalizeScore analizeScore
    {
      get { return m_analizeScore; }
    }


    //------------------
    // 編集専用。
    //------------------
    public void SetIsNuri(int x, int y, bool isNuri)
    {
      // An unchanged cell returns early and keeps the analysis. Otherwise only row y and column x
      // get new hints, while ClearAnalizeAll resets the cells of every line. result stays
      // Analizing until the caller runs ExecAnalizeState.
      bool oldVal = m_isNuri[y][x];

      if (oldVal == isNuri)
        return;

      m_isNuri[y][x] = isNuri;
      CreateHintLineHFromBan(y);
      CreateHintLineVFromBan(x);

      ClearAnalizeAll();
      InitIsInvalidHint();
    }


    //------------------
    // 編集専用。
    //------------------
    public void SetIsNuri(bool[][] isNuri, QuizSize QSize, AnalizeMode mode)
    {
      // Unlike the single-cell overload, this runs the full analysis, so result and analizeScore
      // are current on return.
      CreateBan(isNuri, QSize);
      CreateHintsFromBan();
      InitIsInvalidHint();
      ExecAnalizeState();
    }


    /// <summary>
    /// 指定の内部情報、現在のBANから、ヒント情報を作成する。
    /// </summary>
    private void CreateHintsFromBan()
    {
      // New line objects replace all old ones, which drops any earlier cell states. Setting
      // Analizing at the end lets the next analysis run.
      m_analizeH = new AnalizeLine[m_QSize.Height];
      m_analizeV = new AnalizeLine[m_QSize.Width];

      for (int i = 0; i < m_QSize.Height; i++)
      {
        CreateHintLineHFromBan(i);
      }
      for (int i = 0; i < m_QSize.Width; i++)
      {
        CreateHintLineVFromBan(i);
      }
		m_result = eAnalizeResult.Analizing;
	}


	/// <summary>
	/// 列ごとのヒントを作成
	/// </summary>
	/// <param name="x"></param>
	private void CreateHintLineVFromBan(int x)
    {
      bool[] tempV = new bool[m_QSize.Height];
      for (int k = 0; k < m_QSize.Height; k++)
        tempV[k] = m_isNuri[k][x];

      m_analizeV[x] = new AnalizeLine(tempV, m_QSize.maxNumberNumV, mode);
      m_result = eAnalizeResult.Analizing;
	}


	/// <summary>
	/// 行ごとのヒントを作成
	/// </summary>
	/// <param name="y"></param>
	private void CreateHintLineHFromBan(int y)
    {
      m_analizeH[y] = new AnalizeLine(m_isNuri[y], m_QSize.maxNumberNumH, mode);
      m_result = eAnalizeResult.Analizing;
	}


    /// <summary>
    /// 現在の内部情報から、内部の解析状態を更新する。
    /// </summary>
    public void ExecAnalizeState()
    {
      if (m_result != eAnalizeResult.Analizing)
        return;

      m_analizeScore.Clear();

      // Each pass re-analyses the lines that changed, picks the nuriable line with the lowest
      // levelScore and writes its settled cells. A nuriable line always has a blank cell with a
      // settled state, and only non-Non states are written, so each pass fills at least one blank
      // cell. The loop therefore ends within Width×Height passes. SetAnalizeState puts m_result
      // back to Analizing so that the next ExecAnalizeHints does work.
      for (; ; )
      {
        //---
        // 最低一行の線の確定を行う。
        // 解析が不可能なら、そのまま終了する。
        //---
        ExecAnalizeHints();

        Point analizeIndex = GetNriableAnalizeEasiestLineIndex();
        if (analizeIndex.X == -1 && analizeIndex.Y == -1)
          break;

        AnalizeLine analizeInfo = null;
        if (analizeIndex.X != -1) analizeInfo = m_analizeV[analizeIndex.X];
        if (analizeIndex.Y != -1) analizeInfo = m_analizeH[analizeIndex.Y];


        //---
        // スコア計算。
        //---
        m_analizeScore.score += GetEnveronmentScore();
        if (analizeInfo.levelIsDifficult) m_analizeScore.numDifficult++;
        else m_analizeScore.numEasy++;
        m_analizeScore.score += analizeInfo.levelScore;
        ProcessAnalizeState(analizeIndex);
      }

      // Clearable survives only if every row and column ended as CompleteFix.
      for (int i = 0; i < m_analizeH.Length; i++)
      {
        if (m_analizeH[i].analizeResult != eLineAnalizeResult.CompleteFix)
          m_result = eAnalizeResult.NotClearable;
      }
      for (int i = 0; i < m_analizeV.Length; i++)
      {
        if (m_analizeV[i].analizeResult != eLineAnalizeResult.CompleteFix)
          m_result = eAnalizeResult.NotClearable;
      }
    }


    /// <summary>
    /// 解析が可能な行や列において、、その解析だけで確定できるマスのパーセンテージを返す。
    /// </summary>
    /// <returns></returns>
    public int GetEnveronmentScore()
    {
      //---
      // 解析可能な行列と、
      // その解析がLevel0かLevel1に含まれるかを取りだす
      //---
      int numAnalizeble = 0;
      int numUseableLevel = 0;
      int sumCellScore = 0;

      // Complete lines are skipped. Every other line counts in the denominator, but only nuriable
      // lines add their levelScore and can count as usable.
      for (int i = 0; i < m_QSize.Width; i++)
      {
        // 揃ってるか
        if (m_analizeV[i].isComplete)
          continue;

        // 通常解析可能か
        numAnalizeble++;
        if (m_analizeV[i].isNuriable == false)
          continue;

        // Level判定は、まだ確定してなかったら、無理ですよ
        if (m_analizeV[i].levelIsDifficult == false)
          numUseableLevel++;

        //---
        // BANの密度を調べる
        //---
        // ここで調べないのは、Levelの検索が終わってから、
        // 変換が行われて、その時の解析前BANの密度を調べたいため。
        sumCellScore += m_analizeV[i].levelScore;
      }
      for (int i = 0; i < m_QSize.Height; i++)
      {
        // 揃ってるか
        if (m_analizeH[i].isComplete)
          continue;

        // 通常解析可能か
        numAnalizeble++;
        if (m_analizeH[i].isNuriable == false)
          continue;

        // Level判定は、まだ確定してなかったら、無理ですよ
        if (m_analizeH[i].levelIsDifficult == false)
          numUseableLevel++;

        //---
        // BANの密度を調べる
        //---
        // ここで調べないのは、Levelの検索が終わってから、
        // 変換が行われて、その時の解析前BANの密度を調べたいため。
        sumCellScore += m_analizeH[i].levelScore;
      }

      //---
      // パーセンテージ計算
      //---
      float percent = 0.0f;
      // percent is the share of incomplete lines that offer no non-difficult deduction. E.g. 10
      // incomplete lines, 4 of them nuriable with a levelScore sum of 200 and 3 not difficult:
      // percent = 7/10 = 0.7, and the result is (int)(200 × 0.7 × 0.1) = 14. With no incomplete
      // line the result is 0.
      if (numAnalizeble != 0)
        percent = ((float)(numAnalizeble - numUseableLevel)) / ((float)numAnalizeble);

      return (int)(sumCellScore * percent * 0.1f);
    }




    //===============================================
    // 出力
    //===============================================
    private void ClearAnalizeResultAll()
    {
      // Cell states are kept; each line is only marked NotAnalized so that the next
      // ExecAnalizeHints recomputes it. ClearAnalizeAll below also resets the cells to Non.
      for (int i = 0; i < m_QSize.Width; i++)
      {
        m_analizeV[i].ClearAnalizeResult();
      }
      for (int i = 0; i < m_QSize.Height; i++)
      {
        m_analizeH[i].ClearAnalizeResult();
      }
		m_result = eAnalizeResult.Analizing;
	}


    private void ClearAnalizeAll()
    {
      for (int i = 0; i < m_QSize.Height; i++)
      {
        m_analizeH[i].ClearAnalize();
      }
      for (int i = 0; i < m_QSize.Width; i++)
      {
        m_analizeV[i].ClearAnalize();
      }
		m_result = eAnalizeResult.Analizing;
	}




    public PrsResData ExportToPrsResData(string title)
    {
      PrsResData header = new PrsResData();
      header.title = title;
      // score and isClearable reflect the last analysis, so run ExecAnalizeState after editing and
      // before exporting.
      header.score = m_analizeScore.score;
      header.isClearable = isClearable;

      {
        int x = m_QSize.Width;
        int y = m_QSize.Height;

        header.isNuri = new bool[y][];
        for (int i = 0; i < y; i++)
        {
          header.isNuri[i] = new bool[x];
          for (int j = 0; j < x; j++)
          {
            header.isNuri[i][j] = m_isNuri[i][j];
          }
        }
        header.hintV = new byte[x][];
        for (int i = 0; i < x; i++)
        {
          // Hint counts and hint values are cast to byte, so each must lie in 0–255 to be stored
          // unchanged.
          byte maxV = (byte)m_analizeV[i].hints.Length;
          header.hintV[i] = new byte[maxV];
          for (int j = 0; j < header.hintV[i].Length; j++)
          {
            header.hintV[i][j] = (byte)m_analizeV[i].hints[j].num;
          }
        }
        header.hintH = new byte[y][];
        for (int i = 0; i < y; i++)
        {
          byte maxH = (byte)m_analizeH[i].hints.Length;
          header.hintH[i] = new byte[maxH];
          for (int j = 0; j < header.hintH[i].Length; j++)
          {
            header.hintH[i][j] = (byte)m_analizeH[i].hints[j].num;
          }
        }
      }
      return header;
    }
  }


}
