/*
 * Serializes a PrsResData into the line format PrsResReader parses, writing title, score and
 * clearable first, then every nuri row, then row hints and column hints, each line ending in a
 * bare '\n', all encoded as UTF-8.
 */
using System.Text;

namespace PrsRes
{
  /// <summary>
  /// 問題データを書く（PrsResReader が読む書式）。
  ///   title=タイトル / score=解析スコア / clearable=0|1
  ///   nuri=#..#.   行ごと、上から（# が塗り）
  ///   hintH=1 2    行ヒント、上から
  ///   hintV=3      列ヒント、左から
  /// </summary>
  public static class PrsResWriter
  {
    public static byte[] Write(PrsResData data)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("title=").Append(data.title).Append('\n');
      sb.Append("score=").Append(data.score).Append('\n');
      sb.Append("clearable=").Append(data.isClearable ? 1 : 0).Append('\n');
      foreach (bool[] row in data.isNuri)
      {
        sb.Append("nuri=");
        foreach (bool isNuri in row)
          sb.Append(isNuri ? '#' : '.');
        sb.Append('\n');
      }
      foreach (byte[] hint in data.hintH)
        sb.Append("hintH=").Append(string.Join(" ", hint)).Append('\n');
      foreach (byte[] hint in data.hintV)
        sb.Append("hintV=").Append(string.Join(" ", hint)).Append('\n');
      return Encoding.UTF8.GetBytes(sb.ToString());
    }
  }
}
