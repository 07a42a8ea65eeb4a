/*
 * Walks, one at a time, every way the hints in numRange can be placed over the cells of lineRange.
 * The constructor precomputes the space each remaining run of hints needs and starts a lazy
 * recursive enumerator. Each call to IsLineApproves or GetLineApprovedEndPos advances that
 * enumerator, and the start positions it writes into m_data describe the current arrangement.
 * GetNurisApproved and GetApprovedIdLine read those positions, so their output only means
 * something after an advance returned true or a non-negative end.
 */
using System.Collections.Generic;

namespace Analize.Single
{
  /// <summary>
  /// 一行の中で、ヒント数字（numRange）がマス（lineRange）に入る並びを、左詰から右詰の順に一つずつ取り出す。
  /// 塗りのマスは必ず覆い、バツ・穴のマスには置かない。数字の間は1マス以上空ける。
  /// </summary>
  public class AnalizeLineResume
  {
    /// <summary>GetLineApprovedEndPos：並びに塗りが一つも無い。</summary>
    public const int NoNuriPos = 1024;

    private Number[] m_numbers;
    private Range m_numRange;
    private eAnalizeState[] m_line;
    private Range m_lineRange;
    private AnalizeLineResumeData m_data;
    private IEnumerator<bool> m_approves;
    private int[] m_needSpace;

    public AnalizeLineResume(Number[] numbers, Range numRange, eAnalizeState[] line, Range lineRange)
    {
      m_numbers = numbers;
      m_numRange = new Range(numRange);
      m_line = line;
      // The ranges are copied, so later changes to the caller's Range objects don't shift this
      // walk.
      m_lineRange = new Range(lineRange);
      m_data = new AnalizeLineResumeData(numbers.Length);

      // 数字 i 以降を置くのに要るマス数（間の空きを含む）
      m_needSpace = new int[numbers.Length + 1];
      // Filled from the last hint backwards. For [2, 1] over 0..2, m_needSpace[1] = 1 and
      // m_needSpace[0] = 1 + 2 + 1 = 4, the four cells of XX_X. Hints of 0 or less add nothing.
      for (int i = m_numRange.end - 1; i >= m_numRange.start; i--)
      {
        int num = numbers[i].num;
        m_needSpace[i] = m_needSpace[i + 1];
        if (num > 0)
        {
          m_needSpace[i] += num + (m_needSpace[i + 1] > 0 ? 1 : 0);
        }
      }
      m_approves = Approves(m_numRange.start, m_lineRange.start).GetEnumerator();
    }

    public Range numRange
    {
      get { return m_numRange; }
    }

    /// <summary>
    /// 次の並びへ進む。並びが尽きたら false。
    /// </summary>
    public bool IsLineApproves()
    {
      return m_approves.MoveNext();
    }

    /// <summary>
    /// 次の並びへ進み、その最後の塗りの位置を返す。塗りが無ければ NoNuriPos、並びが尽きたら-1。
    /// </summary>
    public int GetLineApprovedEndPos()
    {
      if (!IsLineApproves())
        return -1;

      // The end is the last cell of the rightmost positive hint: a 3 placed at cell 4 ends at cell
      // 6.
      for (int i = m_numRange.end - 1; i >= m_numRange.start; i--)
      {
        if (m_numbers[i].num > 0)
          return m_data[i] + m_numbers[i].num - 1;
      }
      return NoNuriPos;
    }

    /// <summary>
    /// 今の並びの塗りを書き込む（範囲外は false）。
    /// </summary>
    public void GetNurisApproved(bool[] nuris)
    {
      for (int i = 0; i < nuris.Length; i++)
      {
        nuris[i] = false;
      }
      // Positions index the whole line, so nuris must be at least lineRange.end long. Hints of 0
      // or less are never written, so their -1 is never used as an index.
      for (int i = m_numRange.start; i < m_numRange.end; i++)
      {
        int num = m_numbers[i].num;
        for (int j = 0; j < num; j++)
        {
          nuris[m_data[i] + j] = true;
        }
      }
    }

    public bool[] GetNurisApproved()
    {
      bool[] nuris = new bool[m_line.Length];
      GetNurisApproved(nuris);
      return nuris;
    }

    /// <summary>
    /// 今の並びで各マスを受け持つヒント番号。tmp は作業用。
    /// </summary>
    public void GetApprovedIdLine(ref int[] approvedId, bool[] tmp)
    {
      GetNurisApproved(tmp);
      AnalizeLineResumeData.GetApprovedIdLine(ref approvedId, tmp, m_numbers, m_numRange);
    }

    private bool IsNuri(int pos)
    {
      return m_line[pos] == eAnalizeState.Nuri;
    }

    private bool IsBlank(int pos)
    {
      return m_line[pos] == eAnalizeState.Batu || m_line[pos] == eAnalizeState.Hole;
    }

    /// <summary>
    /// 数字 numI 以降を from 以降に置く並びを、左から順に列挙する。
    /// </summary>
    private IEnumerable<bool> Approves(int numI, int from)
    {
      if (numI >= m_numRange.end)
      {
        // 残りのマスに塗りがあれば不成立
        for (int i = from; i < m_lineRange.end; i++)
        {
          if (IsNuri(i))
            yield break;
        }
        yield return true;
        yield break;
      }

      int num = m_numbers[numI].num;
      // A hint of 0 or less gets position -1 and takes no space.
      if (num <= 0)
      {
        m_data[numI] = -1;
        foreach (bool ret in Approves(numI + 1, from))
          yield return ret;
        yield break;
      }

      // Stops once the remaining hints can't fit from pos. It also stops as soon as a start would
      // pass a painted cell, since that cell would then be left uncovered.
      for (int pos = from; pos + m_needSpace[numI] <= m_lineRange.end; pos++)
      {
        // 手前の塗りを飛び越えることはできない
        if (pos > from && IsNuri(pos - 1))
          yield break;

        // A start is rejected when any of its cells is crossed or a hole. It is also rejected when
        // the cell right after the run is painted, because the run would then be longer than the
        // hint.
        bool isPut = true;
        for (int j = 0; j < num; j++)
        {
          if (IsBlank(pos + j))
          {
            isPut = false;
            break;
          }
        }
        int next = pos + num;
        if (isPut && next < m_lineRange.end && IsNuri(next))
          isPut = false;
        if (!isPut)
          continue;

        // The next hint must start at least one empty cell after this run ends.
        m_data[numI] = pos;
        foreach (bool ret in Approves(numI + 1, next + 1))
          yield return ret;
      }
    }
  }
}
