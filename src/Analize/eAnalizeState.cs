namespace Analize
{
  /// <summary>
  /// 1マスの状態。数値はリジュームデータにそのまま保存される（0 = 未入力）。
  /// </summary>
  public enum eAnalizeState
  {
    Non,      // 未入力
    Nuri,     // 塗り
    Batu,     // バツ
    Hole,     // 穴（塗れないマス）
    Unknown,  // 不明
  }
}
