/*
 * Starts the quest scene. For an Exa quest it initializes any ExaTimer found in the scene. When a
 * MenuExaOpeningScript is present, it disables QuestMain and its puzzle input and sends
 * OnLoadFinish to the opening. QuestMain stays idle until GameStart re-enables it; without an
 * opening, QuestMain is left running.
 */
using UnityEngine;

/// <summary>
/// クエストシーン(QuestMain)の開始。エクサバトリアのオープニングに追加読み込みされた時は、
/// 読み込み完了をオープニングに知らせ、GameStart が呼ばれるまでクエストを止めておく
/// </summary>
public class QuestInitialize : MonoBehaviour
{
	private QuestMain questMain;

	void Start()
	{
		questMain = (QuestMain)FindObjectOfType(typeof(QuestMain));
		if (GameResData.questData != null && GameResData.questData.isExa)
		{
			ExaTimer timer = (ExaTimer)FindObjectOfType(typeof(ExaTimer));
			if (timer != null)
			{
				timer.Initialize();
			}
		}
		MenuExaOpeningScript opening = (MenuExaOpeningScript)FindObjectOfType(typeof(MenuExaOpeningScript));
		if (opening == null)
		{
			return;
		}
		questMain.enabled = false;
		questMain.SceneEnable(false);	// オープニングの間、パズルは入力を受けない
		opening.SendMessage("OnLoadFinish");
	}

	/// <summary>オープニングが終わった：クエストを始める</summary>
	public void GameStart()
	{
		questMain.enabled = true;
	}
}
