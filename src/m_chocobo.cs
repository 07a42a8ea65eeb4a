using UnityEngine;

/// <summary>
/// Chocobo event record exposed as public fields rather than properties, with snake_case names, so
/// any reader or mapper must bind to fields. start_date and end_date are kept as strings and are
/// not parsed here. Each asset file name travels with its own version number, so the file and its
/// version must be updated together.
/// </summary>
public class m_chocobo
{
	/// <summary>
	/// 大冒険ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int eid;

	/// <summary>
	/// グループID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int group_id;

	/// <summary>
	/// タイトル
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string title;

	/// <summary>
	/// フロア数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int floor_num;

	/// <summary>
	/// チョコボ背景ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int bg_id;

	/// <summary>
	/// 告知文
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string op_text;

	/// <summary>
	/// ステータス
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int stat;

	/// <summary>
	/// ゲストメモリア
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int guest_memoria;

	/// <summary>
	/// フロア経過毎の上昇
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int floor_weight_ratio;

	/// <summary>
	/// ゲージ低下速度
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int gauge_down;

	/// <summary>
	/// テーマで利用するアセットファイル名
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string asset_theme_file_name;

	/// <summary>
	/// テーマで利用するアセットファイルバージョン
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int theme_file_ver;

	/// <summary>
	/// 共通で利用するアセットファイル名
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string asset_common_file_name;

	/// <summary>
	/// 共通で利用するアセットファイルバージョン
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int common_file_ver;

	/// <summary>
	/// 開催日時
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string start_date;

	/// <summary>
	/// 終了日時
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string end_date;

	/// <summary>
	/// 入場費ep
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int use_ep;
}
