using UnityEngine;

/// <summary>
/// Reward entry; tapping it opens the detail window for its item type and id.
/// </summary>
public class QuestRewardTarget : MonoBehaviour {
	
	/// <summary>
	/// 選択時の処理
	/// </summary>
	void selectItem() {
		MainMenuScript.dispDetailWindow(Type, Id);
	}

	/// <summary>
	/// タイプ
	/// </summary>
	public Define.eItemType Type { get; set; }

	/// <summary>
	/// ID
	/// </summary>
	public int Id { get; set; }

	/// <summary>
	/// 数
	/// </summary>
	public int Num { get; set; }
}
