/*
 * Pairs a character with its equipped items; getSlotItem returns the first item whose EquipSlot
 * matches the given slot, or null when none does.
 */
using System.Collections.Generic;

public class m_yakata_memoria
{
	public int Id { get; set; }

	public u_character MemoriaData { get; set; }

	public List<u_item> Equip { get; set; }

	public m_yakata_memoria()
	{
		Equip = new List<u_item>();
	}

	public u_item getSlotItem(int slot)
	{
		u_item result = null;
		foreach (u_item e in Equip)
		{
			if (e.EquipSlot == slot)
			{
				result = e;
				break;
			}
		}
		return result;
	}
}
