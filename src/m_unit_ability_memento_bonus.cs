/// <summary>
/// Memento bonus row keyed by ability ID (Iid). Fields marked as addition are flat values; the Mul
/// fields are floats.
/// </summary>
public class m_unit_ability_memento_bonus
{
	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// アビリティID
	/// </summary>
	public int Iid { get; set; }

	/// <summary>
	/// メメント値
	/// </summary>
	public int Memento { get; set; }

	/// <summary>
	/// 力（加算）
	/// </summary>
	public int Str { get; set; }

	/// <summary>
	/// 器用（加算）
	/// </summary>
	public int Agi { get; set; }

	/// <summary>
	/// 魔力（加算）
	/// </summary>
	public int Inte { get; set; }

	/// <summary>
	/// 運（加算）
	/// </summary>
	public int Luk { get; set; }

	/// <summary>
	/// 物理ダメージ軽減％
	/// </summary>
	public int Def { get; set; }

	/// <summary>
	/// 魔法ダメージ軽減％
	/// </summary>
	public int Mdef { get; set; }

	/// <summary>
	/// ダメージ増加量（真理の秘宝バッジ装飾）
	/// </summary>
	public int DamageUp { get; set; }

	/// <summary>
	/// ダメージ減少量（真理の秘宝バッジ装飾）
	/// </summary>
	public int DamageDown { get; set; }

	/// <summary>
	/// 力倍率
	/// </summary>
	public float StrMul { get; set; }

	/// <summary>
	/// 白魔法倍率
	/// </summary>
	public float WhiteMul { get; set; }

	/// <summary>
	/// 白星治癒ボーナス
	/// </summary>
	public int WhiteStar { get; set; }

	/// <summary>
	/// 黒魔法倍率
	/// </summary>
	public float BlackMul { get; set; }

	/// <summary>
	/// 召喚倍率
	/// </summary>
	public float SummonMul { get; set; }

	/// <summary>
	/// 回避率
	/// </summary>
	public int Evasion { get; set; }

	/// <summary>
	/// クリティカル率
	/// </summary>
	public int Critical { get; set; }

	/// <summary>
	/// 物理武技発動率
	/// </summary>
	public int PhysicalUp { get; set; }

	/// <summary>
	/// 同属性魔法武技発動率
	/// </summary>
	public int MagicUp { get; set; }

	/// <summary>
	/// 回復倍率
	/// </summary>
	public int HealRate { get; set; }

	/// <summary>
	/// 装飾可能上限MAX値
	/// </summary>
	public int Limit { get; set; }
}
