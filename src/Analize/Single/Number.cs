/*
 * Pairs one hint value with a flag saying its position is settled.
 */
namespace Analize.Single
{
  /// <summary>
  /// ヒントの数字一つ。num が負の時は、その列に数字が無い。
  /// </summary>
  public class Number
  {
    public int num;
    /// <summary>この数字の位置が確定し、塗り終わっている。</summary>
    public bool isFix;

    /// <summary>
    /// Only num is set here, so isFix always starts false.
    /// </summary>
    public Number(int num)
    {
      this.num = num;
    }
  }
}
