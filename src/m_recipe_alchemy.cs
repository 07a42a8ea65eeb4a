using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Alchemy recipe. The four lists start empty, and nothing here keeps their lengths equal.
/// </summary>
public class m_recipe_alchemy
{
    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public m_recipe_alchemy()
    {
        this.MatKind = new List<int>();
        this.MatID = new List<int>();
        this.MatParam = new List<int>();
        this.ElementCost = new List<int>();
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
	/// 生成評価(element+gil+経験値）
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
    /// 素材のID
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> MatID { get; set; }

    /// <summary>
    /// 素材の経験値
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> MatParam { get; set; }

    /// <summary>
    /// 消費エレメント
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> ElementCost { get; set; }

    /// <summary>
    /// 錬金使用素材補正倍率計算に使用する係数
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int BaseParam { get; set; }
}
