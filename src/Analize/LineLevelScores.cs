/*
 * Turns a line's difficulty level into points. It indexes a table by the level's enum value and
 * multiplies by the number of hints. It also tells which levels count as difficult.
 */
using Analize.Single;
using Analize.Combine;

namespace Analize
{
  /// <summary>
  /// 手筋（Level）ごとの点数。一行の点数は、手筋の点数 × その行の数字の数。
  /// 5x5 のバトル問題（QuestionCreater）の点数帯に合うよう、一段12点。
  /// </summary>
  public static class LineLevelScores
  {
    /// <summary>
    /// One entry per eLineLevel member up to Combine_Unknown, in enum order; Max has no entry.
    /// </summary>
    private static readonly int[] s_scores = new int[]
    {
      0,   // Zero
      12,  // NormalCount
      24,  // NumberFix
      36,  // NumberFixEx
      48,  // WithEdge
      60,  // BatuUme
      72,  // NuriCombine
      84,  // GeneralExBatu
      120, // Unknown
      24,  // Combine_FixNuri
      36,  // Combine_FixBatu
      120, // Combine_Unknown
    };

    public static int GetScore(eLineLevel level, Number[] numbers)
    {
      int count = 0;
      foreach (Number number in numbers)
      {
        // Only positive numbers count, with a minimum of one. NumberFix (24) over [3, 0, 1] scores
        // 24 × 2 = 48, and over [0] scores 24.
        if (number.num > 0)
          count++;
      }
      return s_scores[(int)level] * System.Math.Max(count, 1);
    }

    public static int GetScore(eLineLevel level, NumberCombine[] numbers)
    {
      // Here every combined hint counts, whatever its numbers are.
      return s_scores[(int)level] * System.Math.Max(numbers.Length, 1);
    }

    /// <summary>
    /// 左詰・右詰（Level0,1）までで解けない手筋。
    /// </summary>
    public static bool IsDifficult(eLineLevel level)
    {
      // Relies on enum order: every level after NormalCount is difficult, the Combine_ levels
      // included.
      return level > eLineLevel.NormalCount;
    }
  }
}
