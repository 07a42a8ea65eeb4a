/*
 * A quest-clear popup that shows an event name in brackets, blocks input with an optional mask and
 * reports confirmation back to a sender object. Initialize should run before Set: it places the
 * window and re-enables the OK button. Set shows the window and turns Escape handling on. The
 * button or Escape calls pushConfirmButton, which forwards a message to the sender.
 */
using UnityEngine;

public class QuestClearSerialMailWindow : MonoBehaviour {
	public GameObject   gobjMaskObject;		// マスクオブジェクト
	public GameObject   gobjParentObject;	// 送信元オブジェクト
	public UILabel      textEventName;		// イベント名
	public GameObject   gobjNextBtn;		// OKボタンオブジェクト
	bool       isActive   = false;		// 稼働中

	// 初期化
	public void Initialize( GameObject sendMessageObject = null, GameObject maskObject = null )
	{
		// A null argument keeps whatever object was assigned before, such as the one set in the
		// inspector.
		if( sendMessageObject != null ) {
			this.gobjParentObject = sendMessageObject;
			
		}
		
		if( maskObject != null ) {
			this.gobjMaskObject = maskObject;
		}
		
		// 現在のposition.zを保存
		float nowPosition_z = gameObject.transform.localPosition.z ;
		
		// ボタンを有効にする
		this.gobjNextBtn.GetComponent<UIButton>().isEnabled = true ;
		
		// 初期位置設定
		gameObject.transform.localPosition = new Vector3(0, 0, nowPosition_z) ;
		
		// マスク設定
		if(gobjMaskObject != null) {
			// The mask is centred like the window but sits 5 units further along z, so a window at
			// z 10 puts the mask at z 15.
			this.gobjMaskObject.transform.localPosition = new Vector3(0, 0, nowPosition_z+5) ;
		}
		
		// Escape stays ignored until Set makes the window active.
		isActive = false;
	}

	void Update ()
	{
		// pushConfirmButton clears this flag, so a second Escape press cannot send the message
		// again.
		if(isActive == false)
			return;

		if( Input.GetKeyDown(KeyCode.Escape) )
			pushConfirmButton();
	}

	// 表示
	public void Set(string event_name)
	{
		gameObject.SetActive(true) ;
		isActive = true;
		
		// An event name of "Spring" is shown as "[Spring]".
		this.textEventName.text = string.Format( "[{0}]", event_name ) ;
		
		// マスク表示
		if(gobjMaskObject != null) {
			if(gobjMaskObject.activeSelf == false) {
				gobjMaskObject.SetActive(true) ;
			}
		}
		
		// 表示時のSE
		SoundDrv.PlaySe("se1004");
	}

	// 終了
	public void End()
	{
		// 稼働状態解除
		gameObject.SetActive(false);
		// The mask is not touched here and stays as it is.
		isActive = false;
	}
	
	// 確認ボタンを押す
	public void pushConfirmButton()
	{
		// ボタンを無効にする
		this.gobjNextBtn.GetComponent<UIButton>().isEnabled = false ;
		
		// 送信元オブジェクトにメッセージ送信
		this.gobjParentObject.SendMessage("pushConfirmButton") ;
		
		// 稼働状態解除
		isActive = false;
	}
}
