/*
 * Plays magic-combo abilities through the AttackEffectController on the same object, turning an
 * element index into an ability id and name.
 */
using UnityEngine;

public class MagicComboController : MonoBehaviour
{
	/// <summary>
	/// Indexed by element id, valid 0 to 7; e.g. element 3 maps to 20, giving the name
	/// Ability_Mc_020.
	/// </summary>
	private int[] magicComboIdTbl = new int[]
	{
		1,
		7,
		4,
		20,
		17,
		99,
		10,
		90
	};

	public void Set(int elementId)
	{
		string text = "Ability_Mc_" + this.magicComboIdTbl[elementId].ToString("000");
		// Joins each ability only once; a name already enabled is left alone.
		if (base.gameObject.GetComponent<AttackEffectController>().IsEnableAbility(text))
		{
			return;
		}
		base.gameObject.GetComponent<AttackEffectController>().JoinAbility(this.magicComboIdTbl[elementId], Define.eAbilityType.magicCombo, base.gameObject);
	}

	public void ChildInitialize(GameObject player)
	{
		base.gameObject.GetComponent<AttackEffectController>().Initialize(player);
	}

	public void PlayAbility(GameObject gobjChara, int elementId)
	{
		string abilityName = "Ability_Mc_" + this.magicComboIdTbl[elementId].ToString("000");
		// The character is set first so SetParent starts the named effect on it.
		base.gameObject.GetComponent<AttackEffectController>().SetCharacter(gobjChara);
		base.gameObject.GetComponent<AttackEffectController>().SetParent(abilityName, null, false);
	}

	public bool IsPlaying()
	{
		return base.gameObject.GetComponent<AttackEffectController>().IsPlaying();
	}
}
