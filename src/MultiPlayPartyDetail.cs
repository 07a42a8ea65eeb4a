/*
 * Shows another player's name and party, one EasyMemberView per slot, with the party's total HP
 * and a heal value. Initialize sums HP and intelligence through GetPartyHP_Heal and passes both to
 * BattleCommon.GetHealRate with a rate of 1.0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// みんなでクエストの待機中に仲間の編成を見せるウィンドウ
/// </summary>
public class MultiPlayPartyDetail : MonoBehaviour
{
	public UILabel userName;
	public UILabel partyHP;
	public UILabel partyHeal;
	public EasyMemberView[] members = new EasyMemberView[5];

	/// <summary>
	/// 仲間の名前と編成を並べて開く
	/// </summary>
	public void Initialize(string user_name, List<MenuCommon.MemoriaSet> memoria_set, int leader_index)
	{
		userName.text = user_name;
		for (int i = 0; i < members.Length; i++)
		{
			// Slots past memoria_set get null, so a 3-member party leaves slots 3 and 4 empty;
			// only the slot at leader_index is marked leader.
			members[i].Initialize(i < memoria_set.Count ? memoria_set[i] : null, i == leader_index);
		}
		int[] hp_heal = GetPartyHP_Heal(memoria_set);
		partyHP.text = hp_heal[0].ToString();
		partyHeal.text = BattleCommon.GetHealRate(hp_heal[0], hp_heal[1], 1.0f).ToString();
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 編成のHPと魔力(回復量のもと)の合計 {HP, 魔力}
	/// </summary>
	public int[] GetPartyHP_Heal(List<MenuCommon.MemoriaSet> memoria_set)
	{
		int[] sum = new int[2];
		foreach (MenuCommon.MemoriaSet set in memoria_set)
		{
			if (set == null || set.Memoria == null)
			{
				continue;
			}
			int hp, intelligence;
			set.calcPartyStatus(out hp, out intelligence);
			sum[0] += hp;
			sum[1] += intelligence;
		}
		return sum;
	}

	public void closeWindow()
	{
		gameObject.SetActive(false);
	}
}
