using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Premium skill recipe whose material list starts empty.
/// </summary>
public class m_recipe_premium_skill
{
    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public m_recipe_premium_skill()
    {
        this.Mat = new List<int>();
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
    public int Id { get; set; }

    /// <summary>
    /// 消費gil
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public int Gil { get; set; }

    /// <summary>
    /// 素材
    /// </summary>
    ///  <remarks>
    /// 
    ///  </remarks>
    ///  <example>
    /// 
    ///  </example>
    public List<int> Mat { get; set; }
}
