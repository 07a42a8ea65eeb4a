using UnityEngine;
using System;

/// <summary>
/// Master record for one asset entry. Os and Valid are plain ints with no meaning enforced here, so
/// any value the table holds passes through unchanged. AssetRocation is spelled as it stands;
/// renaming it would break any code or mapper that binds to the property by name.
/// </summary>
public class m_asset
{
	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id { get; set; }

	/// <summary>
	/// 端末区分
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Os { get; set; }

	/// <summary>
	/// アセットバージョン
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int AssetVersion { get; set; }

	/// <summary>
	/// アセット格納場所
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string AssetRocation { get; set; }

	/// <summary>
	/// アセット日付
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string AssetDay { get; set; }

	/// <summary>
	/// アセット名
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string AssetName { get; set; }

	/// <summary>
	/// 初回フラグ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int FirstLoading { get; set; }

	/// <summary>
	/// 有効無効
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Valid { get; set; }

	/// <summary>
	/// 登録日
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public DateTime RegDate { get; set; }

	/// <summary>
	/// 更新日
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public DateTime UpdDate { get; set; }
}
