/*
 * Handles the input-mode toggle. Start copies the mode from PictResData.systemData, and each press
 * cycles it and writes it back. OnPauseOk saves systemData to file and then passes the message on.
 */
using UnityEngine;

public class PrsWindowSystem : MonoBehaviour {

	enum eSysBtn
	{
		InputMode,
		Max
	};

	public GameObject gobjMessageObj;

	public GameObject btn5_inputMode;
	public GameObject btn6_giveupBtn;

	int[] btnStatus;

	void Start () {
		int Max = (int)eSysBtn.Max;
		btnStatus = new int[Max];

		btnStatus[(int)eSysBtn.InputMode] = PictResData.systemData.InputMode;
		ChangeInputModeSprite ();
	}
	
	// 入力モード変更
	void OnInputMode() {
		int n = (int)eSysBtn.InputMode;
		btnStatus[n]++;
		// With Max at 2, presses alternate between Cursor and Direct.
		if (btnStatus[n] >= (int)PrsDefine.E_InputMode.Max ) {
			btnStatus[n] = (int)PrsDefine.E_InputMode.Cursor;
		}

		ChangeInputModeSprite ();
		PictResData.systemData.InputMode = btnStatus [(int)eSysBtn.InputMode];
		SoundDrv.PlaySe ("se1001");
	}

	// 画像チェェンジ
	void ChangeInputModeSprite() {
		// スプライト名
		string[] sprName = {"カーソルモード", "ちょくせつモード" };
		int n = (int)eSysBtn.InputMode;
		UILabel text = btn5_inputMode.GetComponentInChildren<UILabel>();
		// Label texts are indexed by the mode value, so their order must follow E_InputMode.
		text.text = sprName [btnStatus [n]];
	}
	
	
	// メッセージオブジェへ送信
	void OnPauseOk() {
		// 終了ボタンが押された。
		SaveLoadUtility.SaveFile<ResumeData.PictSystemData>(ResumeData.PictSystemDataFileName, PictResData.systemData);
		gobjMessageObj.SendMessage ("OnPauseOk");
	}
}
