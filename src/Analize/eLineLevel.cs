namespace Analize
{
  /// <summary>
  /// 一行を解くのに必要な手筋。易しい順に並ぶ（解析は若い順に当てはめる）。
  /// Combine_* は2列結合ラインの手筋。
  /// </summary>
  public enum eLineLevel
  {
    Zero,           // 未判定
    NormalCount,    // 左詰・右詰の重なり
    NumberFix,      // 最大数字と同じ長さの塗りを閉じる
    NumberFixEx,    // 数字の依存を絞って閉じる
    WithEdge,       // バツに接した塗りから伸ばす
    BatuUme,        // バツに挟まれた隙間を埋める
    NuriCombine,    // 塗りの結合
    GeneralExBatu,  // 隣り合う数字の入る幅からバツを置く
    Unknown,        // 上記以外

    Combine_FixNuri,
    Combine_FixBatu,
    Combine_Unknown,

    Max,
  }
}
