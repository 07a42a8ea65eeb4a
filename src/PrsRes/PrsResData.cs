namespace PrsRes
{
  /// <summary>
  /// 問題データ一つ：タイトル、解析スコア、クリア可能か、答えの塗り [y][x]、行ヒント [y]、列ヒント [x]。
  /// </summary>
  public class PrsResData
  {
    public string title;
    public int score;
    public bool isClearable;
    public bool[][] isNuri;
    public byte[][] hintH;
    public byte[][] hintV;
  }
}
