/*
 * A plain holder for a total score and the counts of easy and difficult lines. Clear zeroes all
 * three.
 */
namespace Analize
{
  /// <summary>
  /// 問題の解析スコア。ExecAnalizeState で一行確定するたびに加算される。
  /// </summary>
  public class AnalizeScore
  {
    public int score;
    public int numEasy;
    public int numDifficult;

    public void Clear()
    {
      score = 0;
      numEasy = 0;
      numDifficult = 0;
    }
  }
}
