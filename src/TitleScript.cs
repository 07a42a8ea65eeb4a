/*
 * Runs the title screen. Awake loads the saved user, tutorial, option, sort, quest and resume
 * data; on a first run it creates and writes defaults instead. It then registers background music
 * and one sound effect and initializes the menu once per process. Start plays the title music and
 * starts social authentication. Handlers start account creation, open links, repair data, clear
 * downloaded bundles or sign out, several of them passed by name to utility dialogs; Update counts
 * down returnLogoCnt to quit and handles the back key.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.IO;

public class TitleScript : MonoBehaviour {

	public GameObject	inputFilterObject;					// 画面入力フィルター
	public GameObject	userID;								// ユーザーID
	public GameObject	tapToStart;							// タップしてスタート
	public GameObject	gobjRecoveryWindow;					// データ修復用
	/// <summary>
	/// When set above zero, Update counts it down and quits the application once it reaches zero.
	/// </summary>
	public float		returnLogoCnt;						// ロゴ表示に戻る
	public GameObject gpgBtn;
	public GameObject gpgSignoutBtn;
	public GameObject gcBtn;
	public GameObject gcDebugBtn;

	/// <summary>
	/// This flag is static, so it survives reloads of this scene and MenuCommon.Init runs only once
	/// per process.
	/// </summary>
	private static bool	initFlag = false;					// 初期化終了フラグ

	private void Awake() {
		// ステータス初期化
		IsNewPictlogicker		= false;
		// Both static flags are reset on every Awake, so values from an earlier visit do not carry
		// over.
		GoNameEntry				= false;

		// Only the existence of the user save file decides which branch runs.
		if (File.Exists(UserData.SaveDataFileName) != false)
		{
			// User data is initialized before the saved data is loaded over it.
			MenuCommon.InitUserData(false);
			MenuCommon.UserSave	= SaveLoadUtility.LoadBinary<UserData.Save>(UserData.SaveDataFileName, UserData.SaveDataCryptoKey);				// ユーザーデータ読み込み
			MenuCommon.LoadTutorial();					// チュートリアル状態読み込み
			MenuCommon.LoadOption();					// オプション読み込み
			MenuCommon.LoadSort();						// ソート状態読み込み
			QuestSave.Load(false);
			PictResData.resumeData = SaveLoadUtility.LoadFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName);
		}
		else
		{
			// On a first run, default PictResume and PictSystemData objects are written to their
			// files, and the in-memory resume data is set to new objects.
			MenuCommon.InitUserData(true);

			// 各セーブデータ確認/作成(初回起動)
			ResumeData.PictResume			resumePict	= new ResumeData.PictResume();				// コンティニュー用ピクットデータ読み込み
			SaveLoadUtility.SaveFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName, resumePict);
			PictResData.resumeData = resumePict;

			ResumeData.PictSystemData		sysData		= new ResumeData.PictSystemData();			// システムデータ(前回FBをチェック)読み込み
			SaveLoadUtility.SaveFile<ResumeData.PictSystemData>(ResumeData.PictSystemDataFileName, sysData);

			MenuCommon.SaveTutorial();					// チュートリアル状態書き込み
			MenuCommon.SaveOption();					// オプション書き込み
			MenuCommon.Sort.Initialize();				// ソート状態初期化
			MenuCommon.SaveSort();						// ソート状態書き込み
			QuestResData.resumeBattle	= new ResumeData.BattleResume();			// コンティニュー用バトルデータ
			QuestSave.SaveAll(false);
			QuestSave.SaveAll(true);
		}

		// BGM取得
		TextAsset akb01 = Resources.Load("plusp_bgm001.akb") as TextAsset;
		// Each music asset is loaded from Resources and registered under the name PlayBgm uses
		// later, as with plusp_bgm001 in Start.
		SoundDrv.Initialize_LoadBgm(akb01, "plusp_bgm001");
		TextAsset akb02 = Resources.Load("plusp_bgm002.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb02, "plusp_bgm002");
		TextAsset akb03 = Resources.Load("plusp_bgm005.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb03, "plusp_bgm005");
		TextAsset akb04 = Resources.Load("plusp_bgm013.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb04, "plusp_bgm013");
		TextAsset akb05 = Resources.Load("plusp_bgm023.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb05, "plusp_bgm023");
		TextAsset akb06 = Resources.Load("plusp_bgm024.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb06, "plusp_bgm024");
		TextAsset akb07 = Resources.Load("plusp_bgm025.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb07, "plusp_bgm025");
		TextAsset akb08 = Resources.Load("plusp_bgm026.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb08, "plusp_bgm026");
		TextAsset akb09 = Resources.Load("plusp_bgm027.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb09, "plusp_bgm027");
		TextAsset akb10 = Resources.Load("plusp_bgm028.akb") as TextAsset;
		SoundDrv.Initialize_LoadBgm(akb10, "plusp_bgm028");
		// ＳＥ取得
		TextAsset akb99 = Resources.Load("se1001.akb") as TextAsset;
		SoundDrv.Initialize_LoadSe(akb99, "se1001");

		// メニュー系初期化
		if (initFlag == false)
		{
			initFlag = true;
			MenuCommon.Init();
		}

		//アプリ初回起動時にアプリＩＤをクリップボードにコピーする
		PictlogicaPlugins.copyUrlScheme();
	}

	// Use this for initialization
	void Start () {
		inputFilterObject.SetActive(false);
		// Music already playing from an earlier scene is not restarted.
		if (SoundDrv.GetNowBgmId() != "plusp_bgm001")
		{
			SoundDrv.PlayBgm("plusp_bgm001");
		}

		SocialAPI.Auth();


		// The gc buttons are hidden, and the gpg sign-in and sign-out buttons are shown.
		gcBtn.SetActive(false);
		gcDebugBtn.SetActive(false);

		gpgBtn.SetActive(true);
		gpgSignoutBtn.SetActive(true);
		Utility.Log("GooglePlayGames  Application Id= YOUR_GPG_APP_ID");
	}
	// Update is called once per frame
	void Update ()
	{
		if (returnLogoCnt > 0.0f)
		{
			// Scaling by 60 counts in frame units at any frame rate: at 30 fps each frame
			// subtracts 2, so a count of 30 ends after 15 frames, about half a second.
			returnLogoCnt -= (Time.deltaTime * 60.0f);		// フレーム化
			if (returnLogoCnt <= 0.0f)
			{
				returnLogoCnt = 0.0f;
				Application.Quit();
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// While an error dialog is shown the back key does nothing; otherwise it closes the
			// recovery window if it is open, or else quits.
			if (!Utility.isDispErrorDialog()) {
				if(gobjRecoveryWindow.activeSelf) {
					OnRecoveryClose();
				}else{
					Application.Quit();
				}
			}
		}

	}

	// 直接呼ばれるメニュー管理用関数
	//========================================================
	// ゲーム開始
	//--------------------------------------------------------
	private void	pushGameStartButton() {
		// The input filter is turned on so the screen takes no further taps while the account
		// creation request runs.
		inputFilterObject.SetActive(true);

		SoundDrv.PlaySe("se1001");

		// パーティトラッキング 初期化
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");

		// ■新規プレイヤー作成AppAPI Step.2([2.2] WebAPI呼び出し)
		GameObject api_go = new GameObject("people_login_create_apiobj");
		people_login_create api = api_go.AddComponent<people_login_create> ();
		api.startCreate (this);
	}

	//新規ログインした際のログイン時間終了後にアクセスされるメソッド
	public void finishLogin() {
		// Keeps the screen awake for the download sequence entered next.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SeqList.Menu_DownLoading.EntryLoading();
	}


	public static bool IsNewPictlogicker { get; set; }
			//======================================================
	//メンテナンス終了後の処理
	public static void	finishMaintenanceCheck() {
		
	}
	
	//アクティビティパラメータ取得後の処理
	public static void	finishEventParamCheck() {
	}
	
	public static bool GoNameEntry { get; set; }
	//========================================================


	//========================================================
	// 遊びかたパネル
	//--------------------------------------------------------

	private void	pushHowToPlayButton() {
		Application.OpenURL("http://www.publisher.example/");
	}
	//--------------------------------------------------------
	
	//ブリッジボタン
	private void	OnDaltalorBtn() {
		Application.OpenURL("http://bridge.publisher.example/?utm_source=pictlogica-ff&utm_medium=app");
	}



	// ポータルへのリンク
	private void OnPortalBtn() {
		SoundDrv.PlaySe("se1001");

		// The portal app's scheme is opened at once, and the store page is scheduled to open 0.5
		// seconds later.
		Invoke("jumpStore", 0.5f);
		StartCoroutine("runPortal");
	}
	
	private IEnumerator runPortal() {
		//アプリのキックを必要にするために変更
		Application.OpenURL ("com.publisher-example.ffportal.googleplay://");
		yield break;
	}

	private void jumpStore() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.publisher_example.ffportal.googleplay&hl=ja");
	}

	/**
	 * ゲームに戻るタイミングをアプリ側で認識できないため
	 * アプリに戻ってきた場合に呼んでいる処理をキャンセルする仕様とする
	 */
	private void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
			// If opening the scheme sends the app to the background, the scheduled store page is
			// cancelled; if nothing opens, no pause occurs and the store page opens.
			CancelInvoke("jumpStore");
		}
	}

	// 修復系
	//========================================================
	// 修復
	//--------------------------------------------------------
	private void	OnRecovery() {
		SoundDrv.PlaySe("se1001");
		gobjRecoveryWindow.SetActive(true);
	}
	//--------------------------------------------------------
	private void	OnRecoveryClose() {
		SoundDrv.PlaySe("se1001");
		gobjRecoveryWindow.SetActive(false);
	}
	//--------------------------------------------------------
	// アセットバンドル削除
	//--------------------------------------------------------
	private void	OnAssetBundleBtn() {
		SoundDrv.PlaySe("se1001");

		// 警告表示
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "[ffffff]更新のため、追加データを削除します \nよろしいですか？", Vector2.zero, gameObject, "AssetBundleYes", "はい", gameObject, "RecWinClose", "いいえ");
	}
	//--------------------------------------------------------
	private void	AssetBundleYes() {
		SoundDrv.PlaySe("se1001");
		
		// 追加データの削除
		Caching.CleanCache();

		// 警告表示
		Utility.HideUtilityWindow();
		// Once the cache is cleared the app can only quit: the OK button calls ReturnLogo.
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "[ffffff]追加データを削除しました \nアプリを終了します。 \nゲームを開始すると \n追加データの再更新がおこなわれます", Vector2.zero, gameObject, "ReturnLogo", "終了する");
	}

	//--------------------------------------------------------
	private void ReturnLogo() {
		SoundDrv.PlaySe("se1001");
		// This starts Update's countdown, which quits after about half a second.
		returnLogoCnt	= 30.0f;
	}

	//--------------------------------------------------------
	// システムデータ
	//--------------------------------------------------------
	private void	OnSystemDataBtn() {
		SoundDrv.PlaySe("se1001");
		// 警告表示
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "[ffffff]システムデータの修復を行います\nよろしいですか？", Vector2.zero, gameObject, "SystemDataYes", "はい", gameObject, "RecWinClose", "いいえ");
	}
	//--------------------------------------------------------
	private void	SystemDataYes() {
		SoundDrv.PlaySe("se1001");

		// システムデータを修復
		ResumeData.PictResume			resumePict	= new ResumeData.PictResume();				// コンティニュー用ピクットデータ読み込み
		// Repair overwrites both resume files with fresh objects, dropping any saved continue
		// state.
		SaveLoadUtility.SaveFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName, resumePict);

		ResumeData.BattleResume			resumeBtl	= new ResumeData.BattleResume();				// コンティニュー用バトルデータ読み込み
		SaveLoadUtility.SaveFile<ResumeData.BattleResume>(ResumeData.QuestBattleResumeDataFileName, resumeBtl);
		if (QuestResData.resumeBattle == null)
			QuestResData.resumeBattle	= new ResumeData.BattleResume();
		// The in-memory battle resume becomes the same object just written to its file.
		QuestResData.resumeBattle	= resumeBtl;			// コンティニュー用バトルデータ


		// 警告表示
		Utility.HideUtilityWindow();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "[ffffff]システムデータの修復を行いました", Vector2.zero, gameObject, "RecWinClose", "はい");
	}
	//--------------------------------------------------------
	private void	RecWinClose() {
		SoundDrv.PlaySe("se1001");
		// Shared close handler for every "no" answer and for the OK after repair.
		Utility.HideUtilityWindow();
	}
	
	//--------------
	// 実績解除
	private void openAchievementUI() {
		SoundDrv.PlaySe("se1001");
		SocialAPI.ShowAchievementsUI();
	}
	
	// GPGからSignout
	private void gpgSignoutStart() {
		SoundDrv.PlaySe("se1001");
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "[ffffff]Google Play ゲームから\nサインアウトしますか？", Vector2.zero, gameObject, "gpgSignout", "はい", gameObject, "RecWinClose", "いいえ");
	}
	
	private void gpgSignout() {
		// The dialog is closed before signing out, and RecWinClose also plays the sound.
		RecWinClose ();
		SocialAPI.SignOut ();
	}

	//--------------
	// GCの実績初期化
	private void gcResetAchieveStart() {
		SoundDrv.PlaySe("se1001");
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "[ffffff]実績を初期化しますか？", Vector2.zero, gameObject, "gcResetAchieve", "はい", gameObject, "RecWinClose", "いいえ");
	}
	private void gcResetAchieve() {
		// Resetting achievements keeps the same order: close the dialog first, then reset.
		RecWinClose ();
		SocialAPI.ResetAchieve();
	}
}
