/*
 * Analyses one row or column, holding its hints, its current cell states and the outcome of the
 * last analysis. ExecAnalizeHint passes hints and cells to AnalizeLineComplete and keeps its
 * settled cells, its two id arrays and a result class. Unless the mode ignores levels, a Nuriable
 * line is then graded by AnalizeLineLevel. ClearAnalize and ClearAnalizeResult reset the line so
 * that the next ExecAnalizeHint recomputes it.
 */
using System;

namespace Analize.Single
{
  //==============================================
  // いわゆる一行の解析体。
  // 一行に対してユーザーが不足している情報を埋めていって、とく仕様になります。
  //==============================================
  public class AnalizeLine
  {
    // モニタリングのための情報。
    private HintLine m_hints;
    private eAnalizeState[] m_line;
    private eLineAnalizeResult m_analizeResult;
    private eLineLevel m_level;
    private int[] m_approvedResult1;
    private int[] m_approvedResult2;
    /// <summary>
    /// Null until ExecAnalizeHint first runs. After that it is AnalizeLineComplete's array, with
    /// Non where nothing is settled.
    /// </summary>
    private eAnalizeState[] m_fixState;
    private AnalizeMode m_mode;

    /// <summary>
    /// ヒントを行単位で作成する。
    /// 盤面の長さ、ヒントの値、ヒントの最大ヒント個数を入れてください。
    /// </summary>
    /// <param name="length"></param>
    /// <param name="numbers"></param>
    public AnalizeLine(int length, byte[] numbers, int maxHintNum, AnalizeMode mode)
    {
      m_mode = mode;
      m_hints = new HintLine(numbers, maxHintNum);
      m_line = new eAnalizeState[length];

      m_approvedResult1 = new int[length];
      m_approvedResult2 = new int[length];
    }

    /// <summary>
    /// 指定の盤面から、ヒントを「行単位で」構築して解析を行う。
    /// この関数は盤面を審査し内部構築するため、
    /// 速度を重視する場合は、ヒントデータと盤面状態を直接把握し構築できる上位クラスを使用してください。
    /// </summary>
    /// <param name="line"></param>
    public AnalizeLine(bool[] line, int maxNumberNum, AnalizeMode mode)
    {
      m_mode = mode;
      m_hints = new HintLine(line, maxNumberNum);
      m_line = new eAnalizeState[line.Length];

      m_approvedResult1 = new int[line.Length];
      m_approvedResult2 = new int[line.Length];
    }





    /// <summary>
    /// // 解析情報が構築しているヒント値
    /// </summary>
    public HintLine hints
    {
      get { return m_hints; }
    }
    /// <summary>
    /// ユーザーの回答一行単位にあたる盤面状態。
    /// 省略可能な記述を代入しても構いません。（塗りと記載された箇所を、０と交換するなど）
    /// </summary>
    public eAnalizeState[] line
    {
      get { return m_line; }
    }
    // 完成状態、解析結果
    public eLineAnalizeResult analizeResult
    {
      get { return m_analizeResult; }
    }
    public bool isComplete
    {
      get { return m_analizeResult == eLineAnalizeResult.CompleteNuriable
        || m_analizeResult == eLineAnalizeResult.CompleteFix; }
    }
    public bool isNuriable
    {
      get { return m_analizeResult == eLineAnalizeResult.Nuriable
        || m_analizeResult == eLineAnalizeResult.CompleteNuriable; }
    }
    public eLineLevel level
    {
      get { return m_level; }
    }
    public int levelScore
    {
      // Uses the level from the last ExecAnalizeHint, which starts at Zero on each run.
      get { return LineLevelScores.GetScore(m_level, (Number[])m_hints); }
    }
    public bool levelIsDifficult
    {
      get { return LineLevelScores.IsDifficult(m_level); }
    }

    public eAnalizeState[] fixState
    {
      get { return m_fixState; }
    }

    /// <summary>
    /// Forgets every cell state as well; ClearAnalizeResult below keeps the cells and only forces
    /// re-analysis.
    /// </summary>
    public void ClearAnalize()
    {
      for (int i = 0; i < m_line.Length; i++)
      {
        m_line[i] = eAnalizeState.Non;
      }
      m_analizeResult = eLineAnalizeResult.NotAnalized;
    }
    public void ClearAnalizeResult()
    {
      m_analizeResult = eLineAnalizeResult.NotAnalized;
    }



    #region 解析を行う



    public void ExecAnalizeHint()
    {
      // Works only on NotAnalized lines, so repeated calls without a clear keep the earlier result
      // and level.
      if (m_analizeResult != eLineAnalizeResult.NotAnalized)
        return;

      m_level = eLineLevel.Zero;
      ExecAnalizeHintSub();

      // Only Nuriable lines are graded. Complete, DeadEnd and InCorrect lines, and all lines when
      // ignoreLevel is set, stay at Zero.
      if( !m_mode.ignoreLevel && m_analizeResult == eLineAnalizeResult.Nuriable)
      {
        m_level = new AnalizeLineLevel((Number[])m_hints, m_line, m_approvedResult1, m_approvedResult2, m_fixState).GetLevel();
      }
    }


	private void ExecAnalizeHintSub()
    {
      m_analizeResult = eLineAnalizeResult.NotAnalized;

      AnalizeLineComplete lineComplete = new AnalizeLineComplete((Number[])m_hints, m_line, m_mode);
      // The id arrays allocated in the constructors are replaced by this analysis's arrays.
      m_fixState = lineComplete.fixState;
      m_approvedResult1 = lineComplete.approved1;
      m_approvedResult2 = lineComplete.approved2;


      // A complete line marks all hints fixed. A line with at least one fitting arrangement
      // updates hint fixes from the id arrays. A line with none marks all hints unfixed and
      // becomes InCorrect. The Nuriable variants mean some blank cell got a settled state.
      if (lineComplete.isComplete)
      {
        m_hints.SetFixAll(true);

        if (lineComplete.isNuriable)
        {
          m_analizeResult = eLineAnalizeResult.CompleteNuriable;
        }
        else
        {
          m_analizeResult = eLineAnalizeResult.CompleteFix;
        }
        return;
      }


      if (lineComplete.isApproved)
      {
        m_hints.CheckHintFix(m_line, m_approvedResult1, m_approvedResult2);

        if (lineComplete.isNuriable)
        {
          m_analizeResult = eLineAnalizeResult.Nuriable;
        }
        else
        {
          m_analizeResult = eLineAnalizeResult.DeadEnd;
        }
      }
      else
      {
        m_hints.SetFixAll(false);
        m_analizeResult = eLineAnalizeResult.InCorrect;
      }
    }

    #endregion
  }
}
