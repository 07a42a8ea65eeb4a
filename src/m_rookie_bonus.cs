/// <summary>
/// 見習いボーナスプレゼント情報
/// </summary>
public class m_rookie_bonus
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public m_rookie_bonus()
	{
	}

    /// <summary>
    /// 実装時期
    /// </summary>
    public int Series { get; set; }
    /// <summary>
    /// メモリアID
    /// </summary>
    public int MemoriaId { get; set; }
    /// <summary>
    /// プレミアムスキルID
    /// </summary>
    public int PremiumSkillId { get; set; }
    /// <summary>
    /// 武器ID
    /// </summary>
    public int Weapon { get; set; }
}
