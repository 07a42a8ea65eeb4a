using System;
using System.Collections.Generic;

/// <summary>
/// 開催中のイベント情報
/// </summary>
public class m_event_param
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public m_event_param()
	{
        // Every rate defaults to 1.0, meaning no change, so the object is usable before any event
        // data is applied.
        this.NormalQuestStamina = 1.0m;
        this.NormalItemDrop = 1.0m;
        this.NormalQuestGil = 1.0m;
        this.NormalQuestElement = 1.0m;
        this.NormalQuestExp = 1.0m;
        this.NormalQuestEp = 1.0m;
        this.SpecialQuestStamina = 1.0m;
        this.SpecialItemDrop = 1.0m;
        this.SpecialQuestGil = 1.0m;
        this.SpecialQuestElement = 1.0m;
        this.SpecialQuestExp = 1.0m;
        this.SpecialQuestEp = 1.0m;
        this.FusionExp = 1.0m;
        this.AlchemyExp = 1.0m;
        this.PlateFlag = 1.0m;
        this.FusionExcellent = 1.0m;
        this.AlchemyExcellent = 1.0m;
        // Null end dates mean no deadline is set. The text lists start empty, not null.
        this.FusionLimitedEnd = null;
        this.AlchemyLimitedEnd = null;
        this.FusionText = new List<string>();
        this.AlchemyText = new List<string>();
	}

    #region 倍率
    /// <summary>
    /// 【クエスト】スタミナ消費倍率
    /// </summary>
    public decimal NormalQuestStamina { get; set; }
    /// <summary>
    /// 【クエスト】ドロップ補正
    /// </summary>
    public decimal NormalItemDrop { get; set; }
    /// <summary>
    /// 【クエスト】報酬gil
    /// </summary>
    public decimal NormalQuestGil { get; set; }
    /// <summary>
    /// 【クエスト】報酬魔素
    /// </summary>
    public decimal NormalQuestElement { get; set; }
    /// <summary>
    /// 【クエスト】報酬経験値
    /// </summary>
    public decimal NormalQuestExp { get; set; }
    /// <summary>
    /// 【クエスト】報酬ep
    /// </summary>
    public decimal NormalQuestEp { get; set; }
    /// <summary>
    /// 【大海】スタミナ消費倍率
    /// </summary>
    public decimal SpecialQuestStamina { get; set; }
    /// <summary>
    /// 【大海】ドロップ補正
    /// </summary>
    public decimal SpecialItemDrop { get; set; }
    /// <summary>
    /// 【大海】報酬gil
    /// </summary>
    public decimal SpecialQuestGil { get; set; }
    /// <summary>
    /// 【大海】報酬魔素
    /// </summary>
    public decimal SpecialQuestElement { get; set; }
    /// <summary>
    /// 【大海】報酬経験値
    /// </summary>
    public decimal SpecialQuestExp { get; set; }
    /// <summary>
    /// 【大海】報酬ep
    /// </summary>
    public decimal SpecialQuestEp { get; set; }
    /// <summary>
    /// 【クリエイト】融合報酬経験
    /// </summary>
    public decimal FusionExp { get; set; }
    /// <summary>
    /// 【クリエイト】錬成報酬経験
    /// </summary>
    public decimal AlchemyExp { get; set; }
    /// <summary>
    /// 【クリエイト】融合プレート経験
    /// </summary>
    public decimal PlateFlag { get; set; }
    /// <summary>
    /// 【クリエイト】融合優良excellent
    /// </summary>
    public decimal FusionExcellent { get; set; }
    /// <summary>
    /// 【クリエイト】錬成優良excellent
    /// </summary>
    public decimal AlchemyExcellent { get; set; }
    #endregion

    #region 期限
    /// <summary>
    /// 【クリエイト】融合倍率終了日時
    /// </summary>
    public DateTime? FusionLimitedEnd { get; set; }
    /// <summary>
    /// 【クリエイト】錬成倍率終了日時
    /// </summary>
    public DateTime? AlchemyLimitedEnd { get; set; }
    /// <summary>
    /// 【クリエイト】融合期限テキスト
    /// </summary>
    public List<string> FusionText { get; set; }
    /// <summary>
    /// 【クリエイト】錬成期限テキスト
    /// </summary>
    public List<string> AlchemyText { get; set; }
    #endregion
}
