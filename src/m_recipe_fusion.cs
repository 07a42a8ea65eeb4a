using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fusion recipe. MatKind, MatID and MatParam appear to be parallel lists, but no length agreement
/// is enforced.
/// </summary>
public class m_recipe_fusion
{
    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public m_recipe_fusion()
    {
        this.MatKind = new List<int>();
        this.MatID = new List<int>();
        this.MatParam = new List<int>();
    }

	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id{ get; set; }

	/// <summary>
	/// 名前
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Title{ get; set; }

	/// <summary>
	/// 消費gil
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Cost{ get; set; }

	/// <summary>
	/// 自動初期化対象外フラグ
	/// </summary>
	///  <remarks>
	/// 外れ値(0・テキストとmipmap以外の素材）
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int NonInitialize{ get; set; }

	/// <summary>
	/// 生成物分類
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ResKind{ get; set; }

	/// <summary>
	/// 生成物
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ResID{ get; set; }

	/// <summary>
	/// 生成評価
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ResParam{ get; set; }

    /// <summary>
    /// 素材分類
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> MatKind { get; set; }

    /// <summary>
    /// 素材ID
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> MatID { get; set; }

    /// <summary>
    /// 素材の熟練度
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> MatParam { get; set; }
}
