/*
 * Keeps an answer grid and one AnalizeLine per row and per column, and solves the puzzle line by
 * line across them. Each line holds its own copy of its cell states and its own result, so every
 * cell is stored twice, in its row and in its column. SetAnalizeState writes both copies, marks
 * both lines NotAnalized and sets m_result to Analizing, so that ExecAnalizeHints recomputes just
 * those lines. One solving step is ExecAnalizeHints, then GetNriableAnalizeEasiestLineIndex, then
 * ProcessAnalizeState, which writes the chosen line's settled cells back through SetAnalizeState.
 */
namespace Analize
{
  using System.Drawing;
  using Analize.Single;

  using PrsRes;

  /// <summary>
  /// 解析画面を再生する際に使用します。
  /// 解析データの構築を行ったのち、速度が欲しい場合はすべての解析情報を削除するClearAnalize()を行っても構いません。
  /// その場合、好きなタイミングでExecAnalize*関数を使用し、不足した情報を生成してください。
  /// </summary>
  public class AnalizePrs_Play
  {
    // 入力情報＿必ず指定してほしい情報たち
    protected QuizSize m_QSize;
    /// <summary>
    /// Analizing means some line awaits re-analysis, and it is the only state in which
    /// ExecAnalizeHints does anything.
    /// </summary>
    protected eAnalizeResult m_result;
    protected AnalizeLine[] m_analizeH;
    protected AnalizeLine[] m_analizeV;

    // 入力情報＿ユーザーが塗りを入れるたびに更新されていく部分
    protected bool[][] m_isNuri;


    /// <summary>
    /// Set by InitIsInvalidHint when any row or column hint set is not correct; isClearable
    /// requires it to be false.
    /// </summary>
    bool m_isInvalidHint;


    AnalizeMode m_mode;
    protected AnalizeMode mode
    {
      get { return m_mode; }
      // The setter stores a new AnalizeMode built from the value, not the passed object itself.
      set { m_mode = new AnalizeMode(value); }
    }




    protected AnalizePrs_Play()
    {
    }


    /// <summary>
    /// 初期内部情報を指定して、内部処理を行う。
    /// 回答情報は、内部情報の塗り情報から構築される。
    /// </summary>
    /// <param name="isNuri"></param>
    public AnalizePrs_Play(bool[][] isNuri, byte[][] hintH, byte[][] hintV, AnalizeMode mode)
      : this(isNuri, hintH, hintV, new QuizSize(isNuri[0].Length, isNuri.Length, 1024, 1024), mode)
    {
    }

    /// <summary>
    /// 初期内部情報を指定して、内部処理を行う。
    /// 回答情報は、内部情報の塗り情報から構築される。
    /// </summary>
    /// <param name="isNuri"></param>
    protected AnalizePrs_Play(bool[][] isNuri, byte[][] hintH, byte[][] hintV, QuizSize QSize, AnalizeMode mode)
    {
      // hintH needs one entry per row and hintV one per column. These hints are taken as given
      // rather than derived from isNuri.
      this.mode = new AnalizeMode(mode);
      m_QSize = QSize;
      CreateBan(isNuri, QSize);

      //---
      // 解析情報作る
      //---
      m_analizeH = new AnalizeLine[m_QSize.Height];
      m_analizeV = new AnalizeLine[m_QSize.Width];

      for (int i = 0; i < m_QSize.Height; i++)
      {
        m_analizeH[i] = new AnalizeLine(m_QSize.Width, hintH[i], m_QSize.maxNumberNumH, m_mode);
      }
      for (int i = 0; i < m_QSize.Width; i++)
      {
        m_analizeV[i] = new AnalizeLine(m_QSize.Height, hintV[i], m_QSize.maxNumberNumV, m_mode);
      }

      // m_result must be Analizing before this first pass, or ExecAnalizeHints would return at
      // once.
      m_result = eAnalizeResult.Analizing;
      ExecAnalizeHints();
      InitIsInvalidHint();
    }





    public QuizSize QSize
    {
      get { return m_QSize; }
    }
    public int Width
    {
      get { return m_QSize.Width; }
    }
    public int Height
    {
      get { return m_QSize.Height; }
    }

    //===============================================
    // 要求情報
    //===============================================
    /// <summary>
    /// 指定のマスの解析状態を取得する。
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public eAnalizeState GetAnalizeState(int x, int y)
    {
      // Reads the column copy; SetAnalizeState keeps the row copy equal to it.
      return m_analizeV[x].line[y];
    }

    /// <summary>
    /// 指定すると、各シミュレート情報がクリアされます。
    /// また、指定を行った行列の完成情報がクリアされます。
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="state"></param>
    public void SetAnalizeState(int x, int y, eAnalizeState state)
    {
      eAnalizeState beforeState = GetAnalizeState(x, y);
      if (beforeState == state)
        return;

      // Both crossing lines become NotAnalized so that the next ExecAnalizeHints recomputes them,
      // while their other cells keep their states.
      m_analizeH[y].ClearAnalizeResult();
      m_analizeH[y].line[x] = state;
      m_analizeV[x].ClearAnalizeResult();
      m_analizeV[x].line[y] = state;

      m_result = eAnalizeResult.Analizing;
    }

    /// <summary>
    /// 指定のマスが共同認識情報上、どのような状態化を参照する。
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool GetIsNuri(int x, int y)
    {
      return m_isNuri[y][x];
    }





    //===============================================
    // 出力情報
    //===============================================
    /// <summary>
    /// 解析状態を取得する
    /// </summary>
    public eAnalizeResult result
    {
      get { return m_result; }
    }
    public bool isClearable
    {
      get { return result == eAnalizeResult.Clearable && !isInvalidHint; }
    }

    public AnalizeLine[] analizeH
    {
      get { return m_analizeH; }
    }
    public AnalizeLine[] analizeV
    {
      get { return m_analizeV; }
    }
    public bool isInvalidHint
    {
      get { return m_isInvalidHint; }
    }
    //===============================================
    //
    //===============================================

    protected void CreateBan(bool[][] isNuri, QuizSize QSize)
    {
      // Only Height×Width cells are copied into new arrays, so isNuri must be at least that large;
      // extra rows or columns are ignored.
      m_QSize = QSize;
      m_isNuri = new bool[m_QSize.Height][];
      for (int i = 0; i < QSize.Height; i++)
      {
        m_isNuri[i] = new bool[m_QSize.Width];
        for (int j = 0; j < m_QSize.Width; j++)
        {
          m_isNuri[i][j] = isNuri[i][j];
        }
      }
    }

    protected void InitIsInvalidHint()
    {
      m_isInvalidHint = false;
      for (int i = 0; i < m_analizeH.Length; i++)
      {
        if (!m_analizeH[i].hints.isCorrect)
        {
          m_isInvalidHint = true;
          return;
        }
      }
      for (int i = 0; i < m_analizeV.Length; i++)
      {
        if (!m_analizeV[i].hints.isCorrect)
        {
          m_isInvalidHint = true;
          return;
        }
      }
    }
    /// <summary>
    /// 現在の内部情報から、解析を行い、解析状態を更新する。
    /// </summary>
    public void ExecAnalizeHints()
    {
      if (m_result != eAnalizeResult.Analizing)
        return;

      // Starts from Clearable and downgrades to NotClearable when any line, after its own
      // analysis, is neither CompleteNuriable nor CompleteFix. Lines already analysed return at
      // once from ExecAnalizeHint.
      m_result = eAnalizeResult.Clearable;
      for (int i = 0; i < m_analizeH.Length; i++)
      {
        m_analizeH[i].ExecAnalizeHint();
        if (!m_analizeH[i].isComplete)
        {
          m_result = eAnalizeResult.NotClearable;
        }
      }

      for (int i = 0; i < m_analizeV.Length; i++)
      {
        m_analizeV[i].ExecAnalizeHint();
        if (!m_analizeV[i].isComplete)
        {
          m_result = eAnalizeResult.NotClearable;
        }
      }
    }
    /// <summary>
    /// 解析情報から、最も容易なヒント解析情報を取得する
    /// </summary>
    /// <returns></returns>
    public Point GetNriableAnalizeEasiestLineIndex()
    {
      // Returns (column, row) with -1 on the unused axis, or (-1,-1) when no line is nuriable. The
      // strict < keeps the first lowest score, checking rows before columns. E.g. row 2 and column
      // 0 both scoring 5 give (-1,2).
      int easiestScore = int.MaxValue;
      int nextIsVindex = -1;
      int nextIsHindex = -1;

      for (int i = 0; i < m_analizeH.Length; i++)
      {
        if (m_analizeH[i].isNuriable == false)
          continue;

        if (m_analizeH[i].levelScore < easiestScore)
        {
          easiestScore = m_analizeH[i].levelScore;
          nextIsHindex = i;
          nextIsVindex = -1;
        }
      }
      for (int i = 0; i < m_analizeV.Length; i++)
      {
        if (m_analizeV[i].isNuriable == false)
          continue;

        if (m_analizeV[i].levelScore < easiestScore)
        {
          easiestScore = m_analizeV[i].levelScore;
          nextIsHindex = -1;
          nextIsVindex = i;
        }
      }

      return new Point(nextIsVindex, nextIsHindex);
    }
    /// <summary>
    /// 現在の解析状態から、自動で解析が可能かを取得する。
    /// </summary>
    /// <returns></returns>
    public bool isNuriable()
    {
      Point analizeIndex = GetNriableAnalizeEasiestLineIndex();
      return analizeIndex.X != -1 || analizeIndex.Y != -1;
    }
    /// <summary>
    /// 現在の解析状態から、もっとも容易に解析できる解析対象を求め、解析状態を結合する。
    /// 解析対象がない場合は処理を中止する。
    /// </summary>
    public void ProcessAnalizeStateEasiest()
    {
      Point analizeHintIndex = GetNriableAnalizeEasiestLineIndex();
      ProcessAnalizeState(analizeHintIndex);
    }
    /// <summary>
    /// 指定のIndexが示す、解析状態情報を決定する。
    /// </summary>
    /// <param name="hintPos"></param>
    public void ProcessAnalizeState(Point hintPos)
    {
      int nextIsVindex = hintPos.X;
      int nextIsHindex = hintPos.Y;

      // A column index wins if both are set. Each non-Non fixState entry is written into the grid,
      // and Non entries leave the cell as it is.
      if (nextIsVindex == -1 && nextIsHindex == -1)
        return;

      if (nextIsVindex != -1)
      {
        eAnalizeState[] fixStateItem = m_analizeV[nextIsVindex].fixState;
        for (int i = 0; i < m_QSize.Height; i++)
        {
          if (fixStateItem[i] == eAnalizeState.Non)
            continue;
          SetAnalizeState(nextIsVindex, i, fixStateItem[i]);
        }
        return;
      }
      if (nextIsHindex != -1)
      {
        eAnalizeState[] fixStateItem = m_analizeH[nextIsHindex].fixState;
        for (int i = 0; i < m_QSize.Width; i++)
        {
          if (fixStateItem[i] == eAnalizeState.Non)
            continue;
          SetAnalizeState(i, nextIsHindex, fixStateItem[i]);
        }
        return;
      }
    }
  }
}
