using System;
using System.Collections.Generic;

/// <summary>
/// Battle record with six monster, position and element slots.
/// </summary>
public class m_quest_battle
{
    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public m_quest_battle()
    {
        // The arrays have a fixed length of 6 even in the empty constructor, so index 0 to 5 is
        // always valid.
        this.Monster = new int[6];
        this.Position = new int[6];
        this.Element = new int[6];
    }

    /// <summary>
    /// 連携用コンストラクタ（Masterのみ呼び出し可能）
    /// </summary>
    /// <param name="data"></param>
    public m_quest_battle(Dictionary<string, object> data)
    {
        this.Monster = new int[6];
        this.Position = new int[6];
        this.Element = new int[6];

        // 必須
        this.Bid = Convert.ToInt32(data["bid"]);
        // monster0 to monster4 and their positions are required keys. A missing key throws
        // KeyNotFoundException, and Convert.ToInt32 throws on non-numeric values.
        this.Kind = Convert.ToInt32(data["kind"]);
        this.Bg = Convert.ToInt32(data["bg"]);
        this.Monster[0] = Convert.ToInt32(data["monster0"]);
        this.Position[0] = Convert.ToInt32(data["position0"]);
        this.Monster[1] = Convert.ToInt32(data["monster1"]);
        this.Position[1] = Convert.ToInt32(data["position1"]);
        this.Monster[2] = Convert.ToInt32(data["monster2"]);
        this.Position[2] = Convert.ToInt32(data["position2"]);
        this.Monster[3] = Convert.ToInt32(data["monster3"]);
        this.Position[3] = Convert.ToInt32(data["position3"]);
        this.Monster[4] = Convert.ToInt32(data["monster4"]);
        this.Position[4] = Convert.ToInt32(data["position4"]);
        this.Prize = Convert.ToInt32(data["prize"]);

        // 任意
        this.Element[0] = data.ContainsKey("get_ele1") ? Convert.ToInt32(data["get_ele1"]) : 0;
        // Keys get_ele1 to get_ele6 are 1-based and fill slots 0 to 5. A missing key leaves 0.
        this.Element[1] = data.ContainsKey("get_ele2") ? Convert.ToInt32(data["get_ele2"]) : 0;
        this.Element[2] = data.ContainsKey("get_ele3") ? Convert.ToInt32(data["get_ele3"]) : 0;
        this.Element[3] = data.ContainsKey("get_ele4") ? Convert.ToInt32(data["get_ele4"]) : 0;
        this.Element[4] = data.ContainsKey("get_ele5") ? Convert.ToInt32(data["get_ele5"]) : 0;
        this.Element[5] = data.ContainsKey("get_ele6") ? Convert.ToInt32(data["get_ele6"]) : 0;
        this.Gil = data.ContainsKey("get_gil") ? Convert.ToInt32(data["get_gil"]) : 0;
        // bgm, dsort_type, monster5 and position5 sit under the optional section but are read
        // without a ContainsKey check, so a row missing any of them throws.
        this.Bgm = Convert.ToInt32(data["bgm"]);
        this.SortType = Convert.ToInt32(data["dsort_type"]);
        this.Monster[5] = Convert.ToInt32(data["monster5"]);
        this.Position[5] = Convert.ToInt32(data["position5"]);
        // vs_level is optional and defaults to 0.
        this.vsLevel = data.ContainsKey("vs_level") ? Convert.ToInt32(data["vs_level"]) : 0;
    }

	/// <summary>
	/// バトルID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Bid{ get; set; }

	/// <summary>
	/// 格納値
	/// </summary>
	///  <remarks>
	/// 0=離れた内(vs時はプレイヤー)、1vsプレイヤー
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Kind{ get; set; }

	/// <summary>
	/// 戦う背景
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Bg{ get; set; }

	/// <summary>
	/// 対戦するモンスターの格納値
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int[] Monster{ get; set; }

	/// <summary>
	/// 対戦するモンスターの位置
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int[] Position{ get; set; }

	/// <summary>
	/// 勝利報酬
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Prize{ get; set; }

	/// <summary>
	/// ＢＧＭ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Bgm{ get; set; }

	/// <summary>
	/// ロギスで獲得できる魔素
	/// </summary>
	///  <remarks>
	/// ０＝通常/バトル
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int[] Element{ get; set; }

	/// <summary>
	/// ロギスで獲得できるGIL
	/// </summary>
	///  <remarks>
	/// 0＝通常/GIL
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Gil{ get; set; }

    /// <summary>
    /// データ類型
    /// </summary>
    /// <remarks>
    /// 0：同一データ, 1,2：報酬+若干加減
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public int SortType { get; set; }

    /// <summary>
    /// vsメモリアレベル
    /// </summary>
    public int vsLevel { get; set; }
}
