using System;

/// <summary>
/// お知らせ情報
/// </summary>
public class m_news
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public m_news()
	{
	}

	/// <summary>
	/// 端末区分
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public int Os { get; set; }

	/// <summary>
	/// お希区分
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public int Kind { get; set; }

	/// <summary>
	/// タイトル
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public string Title { get; set; }
	
	/// <summary>
	/// 送信者
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public string From { get; set; }

	/// <summary>
	/// 受信時間文字列
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public string DateString { get; set; }

	/// <summary>
	/// 本文
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public string Body { get; set; }

	/// <summary>
	/// 掲載開始時間
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public DateTime? StartDate { get; set; }

	/// <summary>
	/// 掲載終了時間
	/// </summary>
	/// <remarks></remarks>
	/// <example></example>
	public DateTime? EndDate { get; set; }
}
