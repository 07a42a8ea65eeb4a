/*
 * Opens and closes the pause, hint roulette, give-up and item windows along with a shared mask;
 * Awake centers each one under its parent and hides it.
 */
using UnityEngine;

public class PrsWindowController : MonoBehaviour {

	public enum eWindowType
	{
		Pause = 0,
		HintRoulette,
		Giveup,
		ItemGet,
		Max,
	};
	
	public GameObject gobjMask;
	
	//ポーズウィンドウ
	public GameObject gobjPauseWindow;
	//ヒントルーレットウィンドウ
	public GameObject gobjHintRouletteWindow;
	//ゲーム終了確認ウィンドウ
	public GameObject gobjGiveupWindow;
	// アイテム入手通知ウィンドウ
	public GameObject gobjItemGetWindow;
	
	// Use this for initialization
	void Awake() {
		// 親に座標を合わせる
		gobjMask.transform.localPosition = Vector3.zero;
		gobjMask.SetActive (false);
		gobjPauseWindow.transform.localPosition = Vector3.zero;
		gobjPauseWindow.SetActive (false);
		gobjHintRouletteWindow.transform.localPosition = Vector3.zero;
		gobjHintRouletteWindow.SetActive (false);
		gobjGiveupWindow.transform.localPosition = Vector3.zero;
		gobjGiveupWindow.SetActive (false);
		gobjItemGetWindow.transform.localPosition = Vector3.zero;
		gobjItemGetWindow.SetActive (false);
	}

	public void SetWindow(eWindowType type, bool enable, bool changeMask = true)  {
		// The array order must match eWindowType, because the enum value is the index; Max has no
		// entry and would be out of range.
		GameObject[] tWindowObj = {
			gobjPauseWindow,
			gobjHintRouletteWindow,
			gobjGiveupWindow,
			gobjItemGetWindow,
		};

		tWindowObj [(int)type].SetActive (enable);

		// マスク変更？
		if (changeMask == true) {
			// Closing any window this way also hides the mask, even if another window is still
			// open; passing changeMask as false leaves the mask as it is.
			gobjMask.SetActive (enable);
		}
	}

	/// <summary>
	/// 指定したウィンドウが開いていたらtrue
	/// </summary>
	/// <param name="type">ウィンドウの種類</param>
	/// <returns>開いているかどうか</returns>
	public bool GetWindowEnabled(eWindowType type)  {
		GameObject[] tWindowObj = {
			gobjPauseWindow,
			gobjHintRouletteWindow,
			gobjGiveupWindow,
			gobjItemGetWindow,
		};
		// activeSelf reports the window's own flag, so this returns true even when a parent is
		// inactive.
		return tWindowObj [(int)type].activeSelf;
	}
}
