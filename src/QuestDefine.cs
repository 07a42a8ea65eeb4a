/*
 * Quest-wide constants and the battle-start skill enum, held on a component with no methods or
 * state.
 */
using UnityEngine;

public class QuestDefine : MonoBehaviour
{
	public enum eBattleStartSkill
	{
		wait,
		HealSong,
		PsSummon,
		Violent,
		BlackRequiem,
		CanonLaser,
		Nocturne,
		BahamutShin,
		MasterSummon,
		MultiPsWait,
		MultiJsStart,
		First,
		Arithmetic,
		Meikyo,
		Shelling,
		Slot,
		Preparation,
		BlueMagic,
		FastBoost,
		End,
		max,
		/// <summary>
		/// max equals 20, one past End; Praise jumps to 100, so CatchOut is 101.
		/// </summary>
		Praise = 100,
		CatchOut
	}

	public const int prsSize = 5;

	public const int numLineMax = 2;

	public static readonly int IID_WIZARDBREATH = 3391;

	public const int nuriChipSize = 78;

	public const int c_FirajaId = 91;

	public const int c_BlizzagaId = 92;
}
