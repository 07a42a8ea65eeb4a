/*
 * Endless-mode top screen: picks side 0 or 1 and switches to Menu_Endless, with the side-1 button
 * usable only when statusData.side_open is set.
 */
using UnityEngine;

public class Menu_EndlessTop : MonoBehaviour {
	public GameObject goUra;
	public GameObject goDebug;
	bool isClick;

	private void OnStart() {
		goDebug.SetActive(false);
		isClick = false;
		ButtonSetEnable(goUra, Menu_Endless.statusData.side_open);
	}
	private void ButtonSetEnable(GameObject go, bool enable) {
		// Disabled colliders stop clicks, and alpha 0.5 greys out every sprite and label under the
		// button.
		BoxCollider[] box = go.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider each in box) {
			each.enabled = enable;
		}
		float alpha;
		if(enable) {
			alpha = 1f;
		} else {
			alpha = 0.5f;
		}
		UISprite[] sprite = go.GetComponentsInChildren<UISprite>();
		UILabel[] label = go.GetComponentsInChildren<UILabel>();
		foreach(UISprite each in sprite) {
			each.alpha = alpha;
		}
		foreach(UILabel each in label) {
			each.alpha = alpha;
		}
	}
	//---------
	//ボタン処理
	//---------
	private void Click_Omote() {
		// isClick lets only the first choice switch the menu.
		if(isClick) {
			return;
		}
		isClick = true;
		Menu_Endless.stage_side = 0;
		MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startEntrance");
	}
	private void Click_Ura() {		//裏階層
		if(isClick) {
			return;
		}
		isClick = true;
		Menu_Endless.stage_side = 1;
		MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startEntrance");
	}
	private void Click_Debug() {
	}
}
