/*
 * Stores the start cell of each hint for one arrangement, written by AnalizeLineResume as it
 * walks. It also converts a paint pattern into hint IDs per cell.
 */
namespace Analize.Single
{
  /// <summary>
  /// 一行の中の数字の並び一つ：数字ごとの先頭位置（数字が0以下なら-1）。
  /// </summary>
  public class AnalizeLineResumeData
  {
    private int[] m_pos;

    public AnalizeLineResumeData(int numberNum)
    {
      m_pos = new int[numberNum];
    }

    public int this[int numI]
    {
      get { return m_pos[numI]; }
      set { m_pos[numI] = value; }
    }

    /// <summary>
    /// 塗りの並びから、各マスを受け持つヒント番号（numRange.start からの通し番号）を書き込む。
    /// 塗りでないマスは負の数で、何番目の隙間か（最初の塗りの前が-1、次の隙間が-2…）。
    /// </summary>
    public static void GetApprovedIdLine(ref int[] approvedId, bool[] nuris, Number[] numbers, Range numRange)
    {
      // approvedId is replaced when it is null or a different length, which is why it is passed by
      // ref.
      if (approvedId == null || approvedId.Length != nuris.Length)
      {
        approvedId = new int[nuris.Length];
      }

      // Example: nuris [F, T, T, F, T] with hints [2, 1] gives [-1, 0, 0, -2, 1]. Hints of 0 or
      // less are skipped, but the skip never goes past the last index of numRange.
      int numI = numRange.start - 1;
      int gap = -1;
      for (int i = 0; i < nuris.Length; i++)
      {
        if (!nuris[i])
        {
          if (i > 0 && nuris[i - 1]) gap--;
          approvedId[i] = gap;
          continue;
        }
        // 塗りの始まりで次の（0より大きい）数字へ
        if (i == 0 || !nuris[i - 1])
        {
          numI++;
          while (numI < numRange.end - 1 && numbers[numI].num <= 0)
          {
            numI++;
          }
        }
        approvedId[i] = numI;
      }
    }
  }
}
