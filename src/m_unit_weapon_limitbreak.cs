/*
 * Holds three integer limit-break values; getLimitBreak returns the largest of them.
 */
using UnityEngine;

public class m_unit_weapon_limitbreak
{
	public int Physic { get; set; }

	public int Magic { get; set; }

	public int Mystic { get; set; }

	public int getLimitBreak()
	{
		return Mathf.Max(Physic, Mathf.Max(Magic, Mystic));
	}
}
