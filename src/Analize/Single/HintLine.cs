/*
 * Holds one line's hints, either given as numbers or counted from a paint pattern, and records
 * whether their count stays within a limit. SetFixAll and CheckHintFix set each Number's isFix
 * flag. CheckHintFix does so by comparing two hint-ID lines against the line's cells.
 */
using System.Collections.Generic;

namespace Analize.Single
{
  /// <summary>
  /// 一行分のヒント数字。数字が一つも無い行は「0」一つで表す。
  /// </summary>
  public class HintLine
  {
    private Number[] m_numbers;
    private bool m_isCorrect;

    /// <summary>
    /// The numbers are kept as given; an empty array gets no 0 added.
    /// </summary>
    public HintLine(byte[] numbers, int maxHintNum)
    {
      m_numbers = new Number[numbers.Length];
      for (int i = 0; i < numbers.Length; i++)
      {
        m_numbers[i] = new Number(numbers[i]);
      }
      m_isCorrect = m_numbers.Length <= maxHintNum;
    }

    /// <summary>
    /// 塗りの並びからヒントを作る。
    /// </summary>
    public HintLine(bool[] line, int maxNumberNum)
    {
      List<Number> list = new List<Number>();
      int count = 0;
      // The loop runs one step past the end to flush a run that ends at the last cell. [T, T, F,
      // T] gives [2, 1], and a pattern that is all false gives [0].
      for (int i = 0; i <= line.Length; i++)
      {
        if (i < line.Length && line[i])
        {
          count++;
          continue;
        }
        if (count > 0)
        {
          list.Add(new Number(count));
        }
        count = 0;
      }
      if (list.Count == 0)
      {
        list.Add(new Number(0));
      }
      m_numbers = list.ToArray();
      m_isCorrect = m_numbers.Length <= maxNumberNum;
    }

    public bool isCorrect
    {
      get { return m_isCorrect; }
    }

    public int Length
    {
      get { return m_numbers.Length; }
    }

    public Number this[int i]
    {
      get { return m_numbers[i]; }
    }

    public void SetFixAll(bool isFix)
    {
      for (int i = 0; i < m_numbers.Length; i++)
      {
        m_numbers[i].isFix = isFix;
      }
    }

    /// <summary>
    /// 最初（左詰）と最後（右詰）の並びで同じマスを受け持ち、そのマスが全て塗られている数字を確定にする。
    /// </summary>
    public void CheckHintFix(eAnalizeState[] line, int[] approved1, int[] approved2)
    {
      for (int n = 0; n < m_numbers.Length; n++)
      {
        // Hints of 0 or less are always marked settled.
        if (m_numbers[n].num <= 0)
        {
          m_numbers[n].isFix = true;
          continue;
        }
        bool isFix = true;
        for (int i = 0; i < line.Length; i++)
        {
          bool isA = approved1[i] == n;
          bool isB = approved2[i] == n;
          // A hint is settled only if both ID lines give it exactly the same cells and every one
          // of those cells is painted.
          if (isA != isB || (isA && line[i] != eAnalizeState.Nuri))
          {
            isFix = false;
            break;
          }
        }
        m_numbers[n].isFix = isFix;
      }
    }

    public static explicit operator Number[](HintLine hints)
    {
      // Returns the stored array itself, so changes made through it reach this HintLine.
      return hints.m_numbers;
    }
  }
}
