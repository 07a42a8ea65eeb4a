using System;

/// <summary>
/// 排他モード情報
/// </summary>
public class m_exclusive
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public m_exclusive()
    {
        // Every rate starts as null, which is kept distinct from 0: the remarks give 0 as none or
        // no consumption, so null means not configured. A rank of 0 means no limit on that side.
        this.OpenStart = null;
        this.OpenEnd = null;
        this.Stamina = null;
        this.ItemDrop = null;
        this.Gil = null;
        this.Element = null;
        this.Exp = null;
        this.Ep = null;
        this.BoostedEnd = null;
        this.LowerRank = 0;
        this.UpperRank = 0;
        this.GroupID = null;
        // Info starts as an empty string rather than null.
        this.Info = string.Empty;
    }

    /// <summary>
    /// 開始日時
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public DateTime? OpenStart { get; set; }

    /// <summary>
    /// 終了日時
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public DateTime? OpenEnd { get; set; }

    /// <summary>
    /// スタミナ消費倍率
    /// </summary>
    /// <remarks>
    /// 0：消費しない
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? Stamina { get; set; }

    /// <summary>
    /// ドロップ補正
    /// </summary>
    /// <remarks>
    /// 0：何もドロップしない
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? ItemDrop { get; set; }

    /// <summary>
    /// 報酬gil
    /// </summary>
    /// <remarks>
    /// 0：gil無し
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? Gil { get; set; }

    /// <summary>
    /// 報酬element
    /// </summary>
    /// <remarks>
    /// 0：element無し
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? Element { get; set; }

    /// <summary>
    /// 報酬exp
    /// </summary>
    /// <remarks>
    /// 0：exp無し
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? Exp { get; set; }

    /// <summary>
    /// 報酬ep
    /// </summary>
    /// <remarks>
    /// 0：ep無し
    /// </remarks>
    /// <example>
    /// 0.5
    /// </example>
    public decimal? Ep { get; set; }

    /// <summary>
    /// ブーストエンド
    /// </summary>
    /// <remarks>
    /// null指定の場合は制限無し
    /// </remarks>
    /// <example></example>
    public DateTime? BoostedEnd { get; set; }

    /// <summary>
    /// 下限ランク
    /// </summary>
    /// <remarks>
    /// 低いランクの方は0指定
    /// </remarks>
    /// <example></example>
    public int LowerRank { get; set; }

    /// <summary>
    /// 上限ランク
    /// </summary>
    /// <remarks>
    /// 高いランクの方は0指定
    /// </remarks>
    /// <example></example>
    public int UpperRank { get; set; }

    /// <summary>
    /// 排他グループ
    /// </summary>
    /// <remarks>
    /// 複数ヒットした場合にピックアップするグループを特定する。nullは動的取得
    /// </remarks>
    /// <example></example>
    public int? GroupID { get; set; }

    /// <summary>
    /// 備考欄
    /// </summary>
    /// <remarks>
    /// 備考
    /// </remarks>
    /// <example></example>
    public string Info { get; set; }
}
