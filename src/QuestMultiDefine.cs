/*
 * Fixed integer timing constants for multiplayer quests, as compile-time const values.
 */
using UnityEngine;

public class QuestMultiDefine : MonoBehaviour
{
	public const int c_MementoTime = 10;

	public const int c_PuzzleTime = 15;

	public const int c_AbilityTime = 30;

	public const int c_PremiumTime = 30;
}
