/*
 * Shows the after-clear offer to send a friend request to the guest player and handles the answer.
 * Start fills in the guest's job sprite, name and rank, then hides the window. Set shows the mask
 * and enables Update, and End turns it off again. Yes starts a Friend_request, and Update polls
 * its errorCode each frame until a result arrives. No and Ok hand control back to the clear screen
 * through pushConfirmButton.
 */
using UnityEngine;

public class QuestClearFriendRequest : MonoBehaviour {


	public GameObject gobjRequestWindow;
	public GameObject gobjOkWindow;
	public GameObject gobjClearMain;
	public GameObject gobjMaskObject;
	public UISprite sprCharacter;
	public UILabel textName;
	public UILabel textRank;
	
	public GameObject yesBtn;
	public GameObject noBtn;
	public BoxCollider boxCollider;
	Friend_request qbf;
	bool mIsFriendReq;
	bool mIsSet;
	
	// Use this for initialization
	void Start () {
		gobjOkWindow.transform.localPosition = Vector3.zero;
		
		// The job id of player slot 4 is zero-padded to three digits for the sprite name, so 7
		// gives Menu_Job_007_0.
		int jobId = GameResData.player[4].jobId;
		
		sprCharacter.atlas = AssetLoader.GetCharaAtlas();
		sprCharacter.spriteName = "Menu_Job_"+ jobId.ToString("000") +"_0";
		textRank.text = Menu_GuestSelectScript.GuestUserRank.ToString();
		textName.text = Menu_GuestSelectScript.GuestName;
		
		gameObject.transform.localPosition = new Vector3(0, 0, -50);
		gameObject.SetActive(false);
		boxCollider.enabled = false;
		
		mIsFriendReq = false;
		mIsSet = false;
	}
	
	public void Set(){
		gobjMaskObject.SetActive(true);
		gobjMaskObject.transform.localPosition = new Vector3(0, 0, -50);
		mIsSet = true;
	}
	
	public void End() {
		gameObject.SetActive(false);
		mIsSet = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!mIsSet){
			return;	
		}
		// Escape acts as No only while the No button is enabled, so it is ignored while a request
		// is pending or after an answer was given.
		if(Input.GetKeyDown(KeyCode.Escape) && noBtn.GetComponent<UIButton>().isEnabled){
			OnNo();	
		}
		
		if(!mIsFriendReq){
			return;	
		}
		
		// 結果が返るまで抜ける
		if (qbf.errorCode == -1) {
			// -1 means no result yet; 1 and 100 are the only results handled, and any other code
			// leaves the request being polled.
			return;
		}
		
		// フレンド申請成功OK報酬
		if (qbf.errorCode == 1) {
			mIsFriendReq = false;
			boxCollider.enabled = false;
			
			gobjRequestWindow.SetActive(false);
		}
		
		// フレンド申請済みリターン
		if (qbf.errorCode == 100) {
			// When the player cancels the request's retry window, both buttons are turned back on
			// so the player can pick again.
			mIsFriendReq = false;
			boxCollider.enabled = false;
			
			yesBtn.GetComponent<UIButton>().isEnabled = true;
			noBtn.GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	void OnYes () {
		Utility.Log("OnYes");
		GameObject apiObj = new GameObject("friend_apiobj");
		qbf = apiObj.AddComponent<Friend_request>();
		qbf.startSet(1, "test");
		mIsFriendReq = true;
		// The collider stays enabled only while the request is pending.
		boxCollider.enabled = true;
		
		SoundDrv.PlaySe("se1001");
		
		yesBtn.GetComponent<UIButton>().isEnabled = false;
		noBtn.GetComponent<UIButton>().isEnabled = false;
	}
	
	void OnNo() {
		Utility.Log("OnNo");
		
		// クリア画面に戻る
		gobjClearMain.SendMessage("pushConfirmButton");
		
		boxCollider.enabled = false;
		
		SoundDrv.PlaySe("se1001");
		
		yesBtn.GetComponent<UIButton>().isEnabled = false;
		noBtn.GetComponent<UIButton>().isEnabled = false;
	}
	
	void OnOk() {
		// クリア画面に戻る
		gobjClearMain.SendMessage("pushConfirmButton");
		
		boxCollider.enabled = false;
		
		SoundDrv.PlaySe("se1001");
		
		yesBtn.GetComponent<UIButton>().isEnabled = false;
		noBtn.GetComponent<UIButton>().isEnabled = false;
	}
}
