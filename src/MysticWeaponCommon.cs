/*
 * Checks a player's main weapon for a mystic addition type and rolls percentage chances.
 */
using System;
using UnityEngine;

public class MysticWeaponCommon : MonoBehaviour
{
	public static bool IsSet(int charaId, m_mystic_additional.AdditionalType type)
	{
		if (GameResData.player[charaId].equipMainWeapon.mysticAddition.Count == 0)
		{
			return false;
		}
		foreach (GameResData.MysticAdditionData current in GameResData.player[charaId].equipMainWeapon.mysticAddition)
		{
			if (current.type == type)
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsHit(int rate)
	{
		// Yields 0 to 99, so rate 30 succeeds on 30 of 100 values and rate 100 always succeeds.
		int num = UnityEngine.Random.Range(0, 100);
		return num < rate;
	}
}
