/// <summary>
/// Slot row; DefWeapon is the initial weapon frame count.
/// </summary>
public class m_unit_character_slot
{
	/// <summary>
	///ID
	/// </summary>
	public int Id { get; set; }


	/// <summary>
	///初期装備枠
	/// </summary>
	public int DefWeapon { get; set; }
}
