/*
 * Solves one line by overlap. For each arrangement of the hints that AnalizeLineResume yields for
 * the current cells, it ORs and ANDs the filled cells: a cell filled in no arrangement becomes
 * Batu and a cell filled in all becomes Nuri in fixState. It derives two id arrays from the first
 * and the last arrangement. It reports whether any arrangement fits, whether the line is fully
 * settled and whether it settles any blank cell. The mode may afterwards strip Batu results.
 */
using System;

namespace Analize.Single
{
  //=====================================================
  // LineResumeDataと異なる点は、FlaImageもやってくれるところ。
  //=====================================================
  /// <summary>
  /// 一行のヒントに関する分析データを取り出す。
  /// この盤面は一行単位です。
  /// </summary>
  internal class AnalizeLineComplete
  {
    private bool m_isComplete;
    private bool m_isApproved;
    private bool m_isNuriable;
    private eAnalizeState[] m_fixState;
    private int[] m_approved1;
    private int[] m_approved2;

    public AnalizeLineComplete(Number[] numbers, eAnalizeState[] line, AnalizeMode mode)
      : this(numbers, new Range(0, numbers.Length), line, new Range(0, line.Length), mode)
    {
    }

    public AnalizeLineComplete(Number[] numbers, Range numRange, eAnalizeState[] line, Range lineRange, AnalizeMode mode)
    {
      this.m_fixState = new eAnalizeState[line.Length];

      // resultNeko keeps the first arrangement, while resultDog is reused for each later one and
      // ends holding the last.
      bool[] resultNeko = new bool[line.Length];
      bool[] resultDog = new bool[line.Length];
      this.m_approved1 = new int[line.Length];
      this.m_approved2 = new int[line.Length];
      bool[] logicalOr = new bool[line.Length];
      bool[] logicalAnd = new bool[line.Length];
      int i;
      // AND starts all true and OR all false, so the first arrangement sets both exactly.
      for (i = 0; i < logicalAnd.Length; i++)
      {
        logicalAnd[i] = true;
      }
      AnalizeLineResume data = new AnalizeLineResume(numbers, numRange, line, lineRange);
      while (data.IsLineApproves())
      {
        if (!this.m_isApproved)
        {
          data.GetNurisApproved(resultNeko);
          Array.Copy(resultNeko, resultDog, this.m_approved1.Length);
          this.m_isApproved = true;
        }
        else
        {
          data.GetNurisApproved(resultDog);
        }
        for (int j = 0; j < line.Length; j++)
        {
          logicalOr[j] |= resultDog[j];
          logicalAnd[j] &= resultDog[j];
        }
      }
      // With no fitting arrangement, fixState keeps its default values, the id arrays stay zero,
      // and isApproved, isComplete and isNuriable are all false.
      if (!this.m_isApproved)
      {
        return;
      }
      if (this.m_isApproved)
      {
        // E.g. length 5, hint [4], all blank: arrangements 11110 and 01111 give AND true at cells
        // 1–3 and OR true everywhere. Cells 1–3 become Nuri and none become Batu.
        for (int k = 0; k < line.Length; k++)
        {
          if (!logicalOr[k])
          {
            this.fixState[k] = eAnalizeState.Batu;
          }
          if (logicalAnd[k])
          {
            this.fixState[k] = eAnalizeState.Nuri;
          }
        }
      }
      AnalizeLineResumeData.GetApprovedIdLine(ref this.m_approved1, resultNeko, numbers, data.numRange);
      AnalizeLineResumeData.GetApprovedIdLine(ref this.m_approved2, resultDog, numbers, data.numRange);
      this.m_isComplete = true;
      // Complete needs every cell settled and every cell settled as Nuri already Nuri in the line;
      // settled Batu cells need not be marked. This is decided before ExecCustom may clear Batu
      // entries.
      for (int l = 0; l < this.m_fixState.Length; l++)
      {
        if (this.m_fixState[l] == eAnalizeState.Non)
        {
          this.m_isComplete = false;
          break;
        }
        if (this.m_fixState[l] == eAnalizeState.Nuri && line[l] != eAnalizeState.Nuri)
        {
          this.m_isComplete = false;
        }
      }
      ExecCustom(mode, numbers);

      m_isNuriable = false;
      // Nuriable means applying fixState would change at least one blank cell. It is checked after
      // ExecCustom, so stripped Batu results don't count.
      for (int m = 0; m < this.m_fixState.Length; m++)
      {
        if (line[m] != eAnalizeState.Non)
          continue;
        if (this.m_fixState[m] != eAnalizeState.Non)
        {
          m_isNuriable = true;
          break;
        }
      }
    }

    public bool isComplete
    {
      get
      {
        return this.m_isComplete;
      }
    }

    public bool isApproved
    {
      get
      {
        return this.m_isApproved;
      }
    }

    public bool isNuriable
    {
      get
      {
        return this.m_isNuriable;
      }
    }

    public eAnalizeState[] fixState
    {
      get
      {
        return this.m_fixState;
      }
    }

    public int[] approved1
    {
      get
      {
        return this.m_approved1;
      }
    }

    public int[] approved2
    {
      get
      {
        return this.m_approved2;
      }
    }



    /// <summary>
    /// With ignoreBatu, Batu results become Non so that the line only adds filled cells. A line
    /// whose only hint is 0 is exempt, and so is a complete line when ignoreBatuButCompleteBatu is
    /// set.
    /// </summary>
    private void ExecCustom(AnalizeMode mode, Number[] numbers)
    {
      // 解析モード設定上、バツは不要
      if (!mode.ignoreBatu)
        return;

      //---
      // 例外処理
      //---

      // 0オンリーの場合のみ全てのマスがバツで埋まっているor無しで解析を開始できないため、
      if (numbers.Length == 1 && numbers[0].num == 0)
        return;

      // 無視する該当のモード設定である上、
      if( mode.ignoreBatuButCompleteBatu && m_isComplete )
        return;

      for (int i = 0; i < m_fixState.Length; i++)
      {
        if (m_fixState[i] == eAnalizeState.Batu)
        {
          m_fixState[i] = eAnalizeState.Non;
        }
      }
    }
  }
}
