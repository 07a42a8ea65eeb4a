/*
 * Plays the plates one animation at a time. Start plays the first, and Update waits while the
 * animation runs, then advances index until the count is reached.
 */
using UnityEngine;

/// <summary>
/// プレート取得演出。メニュー上乗せシーン"Enshutu_Plate"(1枚)と"Enshutu_PlateChain"(連続)のルートにあり、
/// 取得したメモリアごとに演出アニメーションを1回再生し、すべて終わったら上乗せを消してプレート画面を更新する
/// </summary>
public class Enshutu_Plate : MonoBehaviour
{
	// 連続取得(Plate_chain)の演出か
	public bool isChain;
	// 演出アニメーション
	public Script_SpriteStudio_Root anim;
	// 取得したメモリアの名前
	public UILabel textName;

	private int index;
	/// <summary>
	/// Set once every plate has played, so Update stops and the menu is cleared only once.
	/// </summary>
	private bool isEnd;

	void Start()
	{
		index = 0;
		isEnd = false;
		playPlate();
	}

	void Update()
	{
		if (isEnd || anim.StatusIsPlaying)
		{
			return;
		}
		index++;
		// Chain mode plays one animation per chainData entry; single mode plays exactly one.
		if (index < (isChain ? Plate_chain.chainData.Length : 1))
		{
			playPlate();
			return;
		}
		// 演出終了:メニューに戻りプレート数などを更新
		isEnd = true;
		DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(Menu_PlateScript.MenuPlateScriptObject, "setPlateMenu");
	}

	private void playPlate()
	{
		u_character chara = isChain ? Plate_chain.chainData[index].getChatData : Plate_get.getCharData;
		bool is_new = isChain ? Plate_chain.chainData[index].isNew : PictResData.isNew;
		textName.text = chara.getName() + (is_new ? " NEW" : string.Empty);
		anim.AnimationPlay(-1, 1);
	}
}
