/*
 * A half-open span with public, writable ends. num is its length, so Range(2, 5) covers 3 cells.
 * The copy constructor returns a separate object.
 */
namespace Analize
{
  /// <summary>
  /// [start, end) の範囲。
  /// </summary>
  public class Range
  {
    public int start;
    public int end;

    public Range(int start, int end)
    {
      this.start = start;
      this.end = end;
    }

    public Range(Range range)
      : this(range.start, range.end)
    {
    }

    public int num
    {
      get { return end - start; }
    }
  }
}
