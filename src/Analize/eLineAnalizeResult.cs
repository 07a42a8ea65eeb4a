namespace Analize
{
  /// <summary>
  /// 一行の解析結果。
  /// </summary>
  public enum eLineAnalizeResult
  {
    NotAnalized,       // 未解析
    InCorrect,         // ヒントに合う並びが無い
    DeadEnd,           // 並びはあるが、新たに確定できるマスが無い
    Nuriable,          // 新たに確定できるマスがある
    CompleteNuriable,  // 完成しているが、まだ確定を置けるマスがある
    CompleteFix,       // 完成していて、置くものが無い
  }
}
