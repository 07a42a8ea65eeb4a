/*
 * Shows the aura anchor only for characters whose master entry matches, and builds the aura prefab
 * under it once.
 */
using UnityEngine;

/// <summary>
/// メニューに並ぶパーティーのキャラクター表示。コスモスのメモリアならアウラのエフェクトを付ける
/// </summary>
public class MenuQuestPartyCharacter : MonoBehaviour
{
	// アウラを付ける場所(なければ自分の下に作る)
	public GameObject cosmosAura;

	/// <summary>
	/// コスモスのメモリア(マスターの Kind が 3)ならアウラを読み込む。is_menu ならメニュー用の小さい表示
	/// </summary>
	public void LoadCosmosAura(int index, int master_id, bool is_menu)
	{
		bool is_cosmos = MasterData.UnitCharacterData.ContainsKey(master_id) && MasterData.UnitCharacterData[master_id].Kind == 3;
		cosmosAura.SetActive(is_cosmos);
		// A child already under the anchor means the aura was built before, so later calls only
		// toggle visibility. An id missing from UnitCharacterData counts as no match and hides the
		// anchor.
		if (!is_cosmos || cosmosAura.transform.childCount > 0)
		{
			return;
		}
		GameObject aura = (GameObject)Instantiate(Resources.Load("AbilityPrefab/Cosmos_001_Control"));
		aura.name = "CosmosAura" + index;
		aura.transform.parent = cosmosAura.transform;
		aura.transform.localPosition = Vector3.zero;
		aura.transform.localScale = is_menu ? Vector3.one * 0.5f : Vector3.one;
	}
}
