using UnityEngine;

/// <summary>
/// Fusion coefficients held as floats.
/// </summary>
public class m_fusion_define
{
	/// <summary>
	/// 合成合計経験値補正
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float DivAccumExp { get; set; }

	/// <summary>
	/// 同キャラ合成ボーナス倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float MulSameCharacter { get; set; }

	/// <summary>
	/// 素材とギルの合成レベルの差による倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public float MulGilLevel { get; set; }
}
