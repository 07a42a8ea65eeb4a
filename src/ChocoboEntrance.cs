/*
 * Runs the dungeon entrance menu. startEntrance either asks to depart after the user returns from
 * party editing, or creates a Chocobo_top API object whose result comes back through finishTopAPI.
 * The stored top values (floors, playing flag, missions) feed dispEntrance. pushStart resumes a
 * dungeon in progress, or sets isPartyEdit and opens party editing so the next startEntrance shows
 * the departure prompt. Cancelling goes through Chocobo_cancel and finishCancel. startDungeon
 * prepares the party and dungeon data and enters the quest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チョコボダンジョンの入口（メインメニューのボディメニュー）
/// トップ情報の取得、ミッション、編成、出発・再開、中断したダンジョンの破棄
/// </summary>
public class ChocoboEntrance : BodyMenuBase
{
	/// <summary>
	/// Holds the most recently awakened entrance object for static access.
	/// </summary>
	private static GameObject gobjMyself;

	public UILabel titleLabel;
	public UILabel floorLabel;
	public UILabel limitLabel;
	public UILabel startLabel;
	public GameObject cancelButton;
	public GameObject openingWindow;
	public UILabel openingText;

	private bool isFirstPlay;
	private int playerMaxFloor;
	private int dungeonFloorNum;
	private bool isPlaying;
	private List<int> clearMission = new List<int>();
	private bool isPartyEdit = false;

	public static GameObject GobjMyself
	{
		get { return gobjMyself; }
	}

	void Awake()
	{
		gobjMyself = gameObject;
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	/// <summary>
	/// 入口を開く（編成から戻ったときは出発の確認）
	/// </summary>
	private void startEntrance()
	{
		Menu_PartyScript.IsChocoboDungeon = true;

		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(MasterData.ChocoboEventData != null ? MasterData.ChocoboEventData.title : string.Empty, false);

		if (isPartyEdit)
		{
			isPartyEdit = false;
			dispEntrance();
			Menu_ChocoboParty edit = Menu_ChocoboParty.ChocoboEdit;
			// The prompt appears only if the edited party has a unit id in the leader slot.
			if (edit != null && !string.IsNullOrEmpty(edit.TempParty[edit.TempLeaderIndex]))
			{
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, "チョコボダンジョンに出発しますか？", Vector2.zero, gameObject, "startDungeon", "はい", gameObject, "closeWindow", "いいえ", false, "プレミアムメモリアを返喚する");
			}
			// Returning here skips the top API, so the labels reuse values from the last
			// finishTopAPI.
			return;
		}

		// The API component gets its own GameObject, so its self-destruction does not affect the
		// menu.
		GameObject obj = new GameObject("chocobo_top_apiobj");
		obj.AddComponent<Chocobo_top>().start(this);
	}

	/// <summary>
	/// トップ情報取得完了
	/// </summary>
	public void finishTopAPI(bool first_play, int max_floor, int floor_num, int limit_day, int limit_hour, int limit_minute, bool playing, List<int> clear_mission)
	{
		isFirstPlay = first_play;
		playerMaxFloor = max_floor;
		dungeonFloorNum = floor_num;
		isPlaying = playing;
		// The list is copied, so later changes to the caller's list do not reach the mission
		// window.
		clearMission = new List<int>(clear_mission);

		// For example, 2, 5 and 30 show "終了まで 2日5時間30分".
		limitLabel.text = string.Format("終了まで {0}日{1}時間{2}分", limit_day, limit_hour, limit_minute);
		dispEntrance();

		// 初めての挑戦ではダンジョンの案内を出す
		openingWindow.SetActive(isFirstPlay);
		if (isFirstPlay && MasterData.ChocoboEventData != null)
		{
			openingText.text = MasterData.ChocoboEventData.op_text;
		}
	}

	private void dispEntrance()
	{
		titleLabel.text = MasterData.ChocoboEventData != null ? MasterData.ChocoboEventData.title : string.Empty;
		// For example, max 12 of 30 floors shows "到達 12F / 30F".
		floorLabel.text = string.Format("到達 {0}F / {1}F", playerMaxFloor, dungeonFloorNum);
		startLabel.text = isPlaying ? "再開" : "出発";
		// Discarding is offered only while a dungeon is in progress.
		cancelButton.SetActive(isPlaying);
	}

	private void closeOpening()
	{
		SoundDrv.PlaySe("se1001");
		openingWindow.SetActive(false);
	}

	/// <summary>
	/// 出発（挑戦中なら再開、でなければ編成へ）
	/// </summary>
	private void pushStart()
	{
		SoundDrv.PlaySe("se1001");
		if (isPlaying)
		{
			startDungeon();
			return;
		}
		// Set before leaving so that startEntrance, on return, shows the departure prompt instead
		// of reloading.
		isPartyEdit = true;
		MainMenuScript.changeBodyMenu("Menu_ChocoboParty", Menu_ChocoboParty.ChocoboEditObj, "chocoboPartyEdit", null, false, true);
	}

	private void pushMission()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().chocoboMissionWindow.setChocoboMission(clearMission);
	}

	/// <summary>
	/// 挑戦中のダンジョンを破棄
	/// </summary>
	private void pushCancel()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, "挑戦中のダンジョンを破棄しますか？", Vector2.zero, gameObject, "cancelDungeon", "はい", gameObject, "closeWindow", "いいえ", false, "プレミアムメモリアを返喚する");
	}

	private void cancelDungeon()
	{
		MainMenuScript.closeMenuWindow();
		GameObject obj = new GameObject("chocobo_cancel_apiobj");
		obj.AddComponent<Chocobo_cancel>().start(this);
	}

	public void finishCancel()
	{
		// Only local state changes. The labels switch to the start text and the cancel button
		// hides.
		isPlaying = false;
		dispEntrance();
	}

	private void closeWindow()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.closeMenuWindow();
	}

	/// <summary>
	/// ダンジョンへ：編成（再開時はサーバーの編成）をチョコボダンジョン用に設定してクエストへ
	/// </summary>
	private void startDungeon()
	{
		MainMenuScript.closeMenuWindow();

		Menu_ChocoboParty edit = Menu_ChocoboParty.ChocoboEdit;
		// When resuming, the local edited party is not copied.
		if (!isPlaying && edit != null)
		{
			// Five slots are copied, so TempParty must hold at least five entries.
			for (int i = 0; i < 5; i++)
			{
				Menu_ChocoboParty.beforeParty[i] = edit.TempParty[i];
			}
			Menu_ChocoboParty.beforeLeader = edit.TempLeaderIndex;
			ChocoboCommon.LeaderIndex = edit.TempLeaderIndex;
			ChocoboCommon.partyInit();
		}
		// Cleared on every departure; the result screen sends this flag to the server.
		ChocoboCommon.IsUseTeleport = false;

		// A fresh dungeon record, seeded with the dungeon's floor count, replaces any earlier one.
		GameResData.chocoboData = new GameResData.ChocoboData();
		GameResData.chocoboData.maxFloor = dungeonFloorNum;
		MainMenuScript.QuestStageInitialize();
		Menu_PartyScript.gotoQuest();
	}
}
