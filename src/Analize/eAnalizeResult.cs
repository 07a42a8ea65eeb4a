namespace Analize
{
  /// <summary>
  /// 盤面全体の解析状態。
  /// </summary>
  public enum eAnalizeResult
  {
    Analizing,     // 変更があり、再解析が必要
    Clearable,     // 全ての行列が完成している
    NotClearable,  // 完成していない行列がある
  }
}
