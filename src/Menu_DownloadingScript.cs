/*
 * Drives the startup sequence after the title screen. It either creates a new user or logs in,
 * then handles name entry and a missing account. The DLMaster coroutine fetches master data
 * through an encrypted local cache and then runs the update check, asset list, login bonus and
 * user data steps in turn. Each step runs on a temporary helper GameObject, and the coroutine
 * waits until that object is destroyed or a flag is set. DLAsset waits for the asset and sound
 * downloads. reviewContinueButton, finishCheckEvent and resumeQuest carry the flow on after the
 * review, event and resume checks, ending in entryNext, which saves and opens the main menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

/// <summary>
/// ダウンロード画面:ログイン(新規なら人作成と名前入力)、マスター・アセット一覧・ユーザーデータの取得、
/// アセットのダウンロード、イベント情報と中断クエストの確認をしてメインメニューへ進む
/// </summary>
public class Menu_DownloadingScript : MonoBehaviour
{
	public enum DLMenuPhase
	{
		Login = 0,
		ContinueLogin,
		NameInput,
		DLMaster,
		DLAssets,
	}

	public static DLMenuPhase FlowPhase = DLMenuPhase.Login;	// 次の表示を呼ぶ側(people_create など)が書く
	public static GameObject DownloadingScriptObject;
	// ユーザーデータの取得済み([0]:Save_restorelocal)
	public static bool[] UserDataDLChecker = new bool[1];

	public GameObject nameInputWindow;		// 名前入力(子に Input と OkButton)
	public GameObject continueLoginWindow;	// アカウントが見つからないとき(子に YesButton と NoButton)
	public UILabel statusLabel;				// 進行の表示

	/// <summary>
	/// Set by fetchMaster's success callback and polled by DLMaster each frame; retries after a
	/// failure leave it false, so the wait goes on.
	/// </summary>
	private bool masterDone;
	private const string MasterCacheName = "master.dat";

	void Awake()
	{
		DownloadingScriptObject = gameObject;
		// Replacing the array here keeps a flag left true by an earlier run from ending the
		// user-data wait early.
		UserDataDLChecker = new bool[1];
	}

	void Start()
	{
		API_Access.InitAccess();
		nameInputWindow.SetActive(false);
		continueLoginWindow.SetActive(false);

		if (TitleScript.IsNewPictlogicker)
		{
			// 新規:人作成(成功で名前入力へ)
			setStatus("ユーザーを作成しています");
			new GameObject("people_create_apiobj").AddComponent<people_create>().startCreate();
		}
		else
		{
			// 引き継ぎ済み:ログイン(成功でマスター取得か名前入力へ)
			setStatus("ログインしています");
			new GameObject("people_login_create_apiobj").AddComponent<people_login_create>().startCreate();
		}
	}

	public static void startIndicator()
	{
		Utility.startIndicator();
	}

	public static void endIndicator()
	{
		Utility.endIndicator();
	}

	private void setStatus(string text)
	{
		if (statusLabel != null)
		{
			statusLabel.text = text;
		}
	}

	//==================================================================
	// 名前入力
	//==================================================================
	public void dispNameInput()
	{
		setStatus("名前を入力してください");
		nameInputWindow.SetActive(true);
		// The field is cleared every time it opens, so a refused name has to be typed again.
		nameInputWindow.transform.Find("Input").GetComponent<UIInput>().text = string.Empty;
	}

	// 名前決定ボタン
	private void OnNameDecide()
	{
		UIInput input = nameInputWindow.transform.Find("Input").GetComponent<UIInput>();
		// A null text counts as empty and surrounding spaces are dropped, so a blank or space-only
		// name does nothing and the window stays open.
		string name = (input.text ?? string.Empty).Trim();
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		SoundDrv.PlaySe("se1001");
		nameInputWindow.SetActive(false);
		sendName(name);
	}

	private void sendName(string name)
	{
		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("name", name);
		startIndicator();
		gameObject.AddComponent<API_Access>().StartAccess(DefineURL.Info_setname, post,
			delegate(Dictionary<string, object> ret_data)
			{
				endIndicator();
				// An errorCode in a successful reply means the name was refused; setStatus runs
				// after dispNameInput, so the refusal message replaces its prompt.
				if (ret_data.ContainsKey("errorCode"))
				{
					// 使えない名前:入れ直し
					dispNameInput();
					setStatus("その名前は使えません");
					return;
				}
				// The name is stored locally only after the server accepts it.
				MenuCommon.UserCore.UserName = name;
				if (TitleScript.IsNewPictlogicker)
				{
					// 新規:ワールド作成 → ログイン作成 → マスター取得
					new GameObject("game_world_create_apiobj").AddComponent<game_world_create>().startCreate();
				}
				else
				{
					dispDLMaster();
				}
			},
			delegate(Dictionary<string, object> ret_data)
			{
				endIndicator();
				// The window reopens without calling dispNameInput, so the typed name is still in
				// the field.
				nameInputWindow.SetActive(true);
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, null, null, "はい");
			});
	}

	//==================================================================
	// アカウントが見つからないとき
	//==================================================================
	public void dispContinueLogin()
	{
		setStatus("データが見つかりません");
		continueLoginWindow.SetActive(true);
	}

	// 新しく始める
	private void OnContinueLoginYes()
	{
		SoundDrv.PlaySe("se1001");
		continueLoginWindow.SetActive(false);
		// A fresh Uuid plus the new-user flag lead into the same creation path that Start uses for
		// new users.
		MenuCommon.UserSave.Uuid = Guid.NewGuid().ToString();
		TitleScript.IsNewPictlogicker = true;
		new GameObject("people_create_apiobj").AddComponent<people_create>().startCreate();
	}

	// タイトルへ戻る
	private void OnContinueLoginNo()
	{
		SoundDrv.PlaySe("se1001");
		SeqList.Title.EntryLoading();
	}

	//==================================================================
	// マスター・アセット一覧・ユーザーデータ
	//==================================================================
	public void dispDLMaster()
	{
		setStatus("データを確認しています");
		StartCoroutine(DLMaster());
	}

	private IEnumerator DLMaster()
	{
		// 手元のマスターの版を送り、同じ版なら手元のものを使う
		Dictionary<string, object> cache = loadMasterCache();
		if (cache != null)
		{
			MenuCommon.UserCore.MasterDataVersion = Convert.ToString(cache["master_version"]);
		}
		masterDone = false;
		fetchMaster(cache);
		// Waiting on the flag keeps the later steps from starting before setMaster has run.
		while (!masterDone)
		{
			yield return null;
		}

		// 更新確認(バージョン・マスター版・メンテナンスはAPI_Accessがそれぞれの画面へ進める)
		new GameObject("login_updatecheck_apiobj").AddComponent<Login_updatecheck>().startUpdateCheck(2, appVersionNumber(), assetVersion(), masterVersionNumber(), 0);

		// アセット一覧(終わると自分のGameObjectを消す)
		setStatus("追加データを確認しています");
		// The update check above is not waited for, but this step is: the loop ends once the
		// helper's GameObject is destroyed, because Unity's null comparison is true for destroyed
		// objects.
		GameObject asset = new GameObject("asset_fetch_apiobj");
		asset.AddComponent<Asset_fetch>().startFetch();
		while (asset != null)
		{
			yield return null;
		}

		// ログインボーナス(品物はこの後のユーザーデータに入る)
		GameObject bonus = new GameObject("login_getloginbonus_apiobj");
		bonus.AddComponent<Login_getLoginBonus>().startGetLoginBonus();
		while (bonus != null)
		{
			yield return null;
		}

		// ユーザーデータ(初回はSave_restorelocalがアセットのダウンロードへ進める)
		setStatus("ユーザーデータを取得しています");
		// The flag is reset before the request so the loop waits for this run's Save_restorelocal.
		UserDataDLChecker[0] = false;
		bool first_play = TitleScript.IsNewPictlogicker;
		new GameObject("save_restorelocal_apiobj").AddComponent<Save_restorelocal>().startSet(first_play);
		while (!UserDataDLChecker[0])
		{
			yield return null;
		}
		// On a first play the coroutine ends here, and the plate fetch and asset window start are
		// skipped.
		if (!first_play)
		{
			// 持っているプレート
			GameObject plates = new GameObject("pictlogica_get_apiobj");
			plates.AddComponent<Pictlogica_get>().startGet();
			while (plates != null)
			{
				yield return null;
			}
			AssetLoadWindow.LoadStart(-1, true);
			dispDLAsset();
		}
	}

	private void fetchMaster(Dictionary<string, object> cache)
	{
		gameObject.AddComponent<API_Access>().StartAccess(DefineURL.Master_fetch, new Dictionary<string, object>(),
			delegate(Dictionary<string, object> ret_data)
			{
				Dictionary<string, object> tables = ret_data.ContainsKey("returnData") ? ret_data["returnData"] as Dictionary<string, object> : null;
				string version = Convert.ToString(ret_data["master_version"]);
				// Cached tables are used only when the reply has no tables or empty ones and the
				// versions match. For example, with a cache at version 12, a reply of 12 with
				// empty returnData uses the cache. A reply of 13 with no returnData passes null
				// on, which saveMasterCache skips, and setMaster receives that null.
				if ((tables == null || tables.Count == 0) && cache != null && Convert.ToString(cache["master_version"]) == version)
				{
					tables = (Dictionary<string, object>)cache["tables"];
				}
				else
				{
					saveMasterCache(version, tables);
				}
				MasterData.setMaster(tables);
				MenuCommon.UserCore.MasterDataVersion = version;
				masterDone = true;
			},
			delegate(Dictionary<string, object> ret_data)
			{
				// A timeout retries at once with the same cache. Any other failure shows a window
				// whose retry button calls retryMaster, which reloads the cache from disk.
				if (ret_data.ContainsKey("isTimeout"))
				{
					fetchMaster(cache);
					return;
				}
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retryMaster", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
			});
	}

	private void retryMaster()
	{
		Utility.HideUtilityWindow();
		fetchMaster(loadMasterCache());
	}

	private static string masterCachePath()
	{
		// MasterSaveDirectory is joined by plain concatenation, so it has to end with a path
		// separator.
		return UserData.MasterSaveDirectory + MasterCacheName;
	}

	// 手元に保存したマスター({"master_version", "tables"})。ないか読めなければnull
	private static Dictionary<string, object> loadMasterCache()
	{
		if (!File.Exists(masterCachePath()))
		{
			return null;
		}
		// Any read, decrypt or parse error is logged and treated as no cache, so a corrupt file
		// behaves like a missing one.
		try
		{
			string json = SaveLoadUtility.Decrypt(File.ReadAllText(masterCachePath()), UserData.SaveDataCryptoKey);
			return JsonReader.Deserialize<Dictionary<string, object>>(json);
		}
		catch (Exception e)
		{
			Utility.Log("master cache error : " + e.Message);
			return null;
		}
	}

	private static void saveMasterCache(string version, Dictionary<string, object> tables)
	{
		// Null tables are not written, so an existing cache file keeps its older content.
		if (tables == null)
		{
			return;
		}
		Dictionary<string, object> cache = new Dictionary<string, object>();
		cache.Add("master_version", version);
		cache.Add("tables", tables);
		Directory.CreateDirectory(UserData.MasterSaveDirectory);
		File.WriteAllText(masterCachePath(), SaveLoadUtility.Encrypt(JsonWriter.Serialize(cache), UserData.SaveDataCryptoKey));
	}

	// "1.8.3" → 10803
	private static int appVersionNumber()
	{
		int number = 0;
		foreach (string part in Define.APP_VERSION.Split('.'))
		{
			// Each part takes two decimal places: "1.8.3" gives ((0*100+1)*100+8)*100+3 = 10803.
			// Parts must stay within 0-99 to keep their places, and a non-numeric part throws
			// FormatException.
			number = number * 100 + Convert.ToInt32(part);
		}
		return number;
	}

	private static int masterVersionNumber()
	{
		int version;
		// A missing or non-numeric master version is reported as 0.
		return int.TryParse(MenuCommon.UserCore.MasterDataVersion, out version) ? version : 0;
	}

	// 手元のアセット一覧の最新の版
	private static int assetVersion()
	{
		int version = 0;
		if (MasterData.AssetData != null)
		{
			foreach (m_asset asset in MasterData.AssetData.Values)
			{
				// Takes the highest AssetVersion over all entries, and stays 0 when there is no
				// asset data.
				version = Math.Max(version, asset.AssetVersion);
			}
		}
		return version;
	}

	//==================================================================
	// アセットのダウンロード
	//==================================================================
	public void dispDLAsset()
	{
		setStatus("追加データをダウンロードしています");
		AssetLoader.LoadStart();	// メニューとバトルのアセット(キャラ・アイテム・モンスター)
		SoundLoader.LoadStart(1);	// 効果音のパック
		StartCoroutine(DLAsset());
	}

	private IEnumerator DLAsset()
	{
		// Loops until the load window is closed and both loaders report done; on any frame with an
		// error it calls SetRetry instead of stopping.
		while (AssetLoadWindow.IsActive() || !AssetLoader.IsLoadEnd() || !SoundLoader.isLoadFinished())
		{
			if (AssetLoadWindow.IsError())
			{
				// ダウンロード失敗はリトライ
				AssetLoadWindow.SetRetry();
			}
			yield return null;
		}
		setStatus("イベント情報を確認しています");
		new GameObject("review_check_apiobj").AddComponent<Review_check>().startCheck(true);
	}

	//==================================================================
	// イベント・中断クエスト
	//==================================================================
	// Review_checkの後
	public void reviewContinueButton()
	{
		new GameObject("eventparam_fetch_apiobj").AddComponent<EventParam_fetch>().startGet(this);
	}

	// EventParam_fetchの後
	public void finishCheckEvent()
	{
		StartCoroutine(CheckResumeQuest());
	}

	// 中断したバトルがあれば、サーバーでまだ続けられるかを確かめてから(続けられなければ中断データは消える)中断クエストを取得
	private IEnumerator CheckResumeQuest()
	{
		// Only a resume battle that is still playing goes to the server, and the loop waits until
		// Quest_resume.errorCode moves off -1.
		if (QuestResData.resumeBattle != null && QuestResData.resumeBattle.IsPlaying)
		{
			new GameObject("quest_resume_apiobj").AddComponent<Quest_resume>().startSet();
			while (Quest_resume.errorCode == -1)
			{
				yield return null;
			}
		}
		new GameObject("quest_getresumequest_apiobj").AddComponent<Quest_getresumequest>().startGet(this);
	}

	// 中断中のクエストあり:プレミアムスキルのアセット版をパーティに渡してメインメニューへ(再開はメインメニューが行う)
	public void resumeQuest(MenuCommon.PremiumAssetVer[] premium_ver)
	{
		if (GameResData.player != null)
		{
			// Copies values by slot index up to the shorter of the two arrays, skipping null
			// players.
			for (int i = 0; i < premium_ver.Length && i < GameResData.player.Length; i++)
			{
				if (GameResData.player[i] != null)
				{
					GameResData.player[i].premiumData.assetversion = premium_ver[i];
				}
			}
		}
		entryNext();
	}

	// メインメニューへ
	public void entryNext()
	{
		// The save is written before the main menu load is requested.
		SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		SeqList.MainMenu.EntryLoading();
	}
}
