/*
 * Holds three switches for an analysis run: skip the line level check, solve with paint only, and
 * with paint only still place crosses in finished lines. The parameterless constructor leaves all
 * three false, and the copy constructor takes the three values of another mode.
 */
namespace Analize
{
  /// <summary>
  /// 解析の設定。
  /// </summary>
  public class AnalizeMode
  {
    /// <summary>行の難易度（Level）を調べない。</summary>
    public bool ignoreLevel;
    /// <summary>バツの確定を置かない（塗りだけで解く）。</summary>
    public bool ignoreBatu;
    /// <summary>ignoreBatu でも、完成した行のバツは置く。</summary>
    public bool ignoreBatuButCompleteBatu;

    public AnalizeMode()
    {
    }

    public AnalizeMode(bool ignoreLevel, bool ignoreBatu, bool ignoreBatuButCompleteBatu)
    {
      this.ignoreLevel = ignoreLevel;
      this.ignoreBatu = ignoreBatu;
      this.ignoreBatuButCompleteBatu = ignoreBatuButCompleteBatu;
    }

    public AnalizeMode(AnalizeMode mode)
      : this(mode.ignoreLevel, mode.ignoreBatu, mode.ignoreBatuButCompleteBatu)
    {
    }
  }
}
