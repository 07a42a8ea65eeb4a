/// <summary>
/// スクリップカテゴリー情報
/// </summary>
public class m_scrip_category
{
    /// <summary>
    /// カテゴリ
    /// </summary>
    public int Category { get; set; }
    /// <summary>
    /// カテゴリ名
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 通知
    /// </summary>
    public bool Notif { get; set; }
}
