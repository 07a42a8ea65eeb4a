/*
 * Shows one daily mission, chosen by the static displayMissionDifficulty, and lets the player
 * accept it or claim its reward. The check request loads every mission into
 * MenuCommon.DailyMissionData keyed by difficulty, and dispMission fills the labels and buttons
 * from that entry. Accept and reward requests change the stored state locally on success and
 * redraw, and each request is wrapped in startWait and endWait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デイリーミッション一件(難易度ごと)の内容・受注・報酬受取のボディメニュー
/// </summary>
public class Menu_DailyMission : BodyMenuBase
{
	/// <summary>表示するミッションの難易度(バナーが選ぶ)</summary>
	public static int displayMissionDifficulty = 0;

	/// <summary>
	/// Set in Awake so other scripts can reach this menu's object, and the instance that awakens
	/// last wins.
	/// </summary>
	public static GameObject MenuDailyMissionScriptObject { get; private set; }

	public API_Access apiAcs;
	public UILabel missionText1;
	public UILabel missionText2;
	public UILabel stateText;
	public UIButton acceptButton;
	public UIButton rewardButton;

	private void Awake()
	{
		MenuDailyMissionScriptObject = this.gameObject;
	}

	public override GameObject Initialize()
	{
		return this.gameObject;
	}

	private void startCheck()
	{
		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("デイリーミッション", false);
		startWait();
		apiAcs.StartAccess(DefineURL.DAILYMISSION_CHECK, new Dictionary<string, object>(), successCheck, failure, false, false);
	}

	private void successCheck(Dictionary<string, object> retDat)
	{
		endWait();
		if (retDat.ContainsKey("mission"))
		{
			// The table is cleared only when the reply carries a mission array, so a reply without
			// one redraws from the previous data.
			MenuCommon.DailyMissionData.Clear();
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["mission"])
			{
				u_daily_mission mission = new u_daily_mission(d);
				if (d.ContainsKey("reward"))
				{
					mission.Reward = new m_daily_mission_reward((Dictionary<string, object>)d["reward"]);
				}
				// Entries are keyed by Difficulty, so when two missions share a difficulty only
				// the later one is kept.
				MenuCommon.DailyMissionData[mission.Difficulty] = mission;
			}
		}
		dispMission();
	}

	private void dispMission()
	{
		u_daily_mission mission;
		// A difficulty with no entry shows the empty state and disables both buttons.
		if (!MenuCommon.DailyMissionData.TryGetValue(displayMissionDifficulty, out mission))
		{
			missionText1.text = string.Empty;
			missionText2.text = string.Empty;
			stateText.text = "ミッションはありません";
			acceptButton.isEnabled = false;
			rewardButton.isEnabled = false;
			return;
		}
		missionText1.text = mission.Text1;
		missionText2.text = mission.Text2;
		switch (mission.State)
		{
		case u_daily_mission.Status.Issue: stateText.text = "未受注"; break;
		case u_daily_mission.Status.Accept: stateText.text = "ミッション進行中"; break;
		case u_daily_mission.Status.Clear: stateText.text = "報酬受取可能"; break;
		case u_daily_mission.Status.Done: stateText.text = "ミッション達成済"; break;
		default: stateText.text = string.Empty; break;
		}
		// 受注は未受注のときだけ、報酬受取はクリア済みのときだけ
		acceptButton.isEnabled = mission.State == u_daily_mission.Status.Issue;
		rewardButton.isEnabled = mission.State == u_daily_mission.Status.Clear;
	}

	private void pushAccept()
	{
		JalvodexUtility.PlaySE_OK();
		var post = new Dictionary<string, object>();
		post.Add("difficulty", displayMissionDifficulty);
		startWait();
		apiAcs.StartAccess(DefineURL.DAILYMISSION_ACCEPT, post, (ret) => {
			endWait();
			// This indexes the stored entry directly, so an entry for displayMissionDifficulty
			// must exist, which holds whenever dispMission enabled the accept button.
			MenuCommon.DailyMissionData[displayMissionDifficulty].State = u_daily_mission.Status.Accept;
			dispMission();
		}, failure, false, false);
	}

	private void pushReward()
	{
		JalvodexUtility.PlaySE_OK();
		var post = new Dictionary<string, object>();
		post.Add("difficulty", displayMissionDifficulty);
		startWait();
		apiAcs.StartAccess(DefineURL.DAILYMISSION_REWARD, post, (ret) => {
			endWait();
			if (ret.ContainsKey("item_data"))
			{
				// Each granted item is added to local holdings before the counts in the reply are
				// applied.
				foreach (Dictionary<string, object> d in (Dictionary<string, object>[])ret["item_data"])
				{
					MenuCommon.getItemForLocal(d);
				}
			}
			MenuCommon.getNumForLocal(ret);
			// Done disables both buttons on the redraw, before the confirmation window opens.
			MenuCommon.DailyMissionData[displayMissionDifficulty].State = u_daily_mission.Status.Done;
			dispMission();
			// closeWindow is passed by name with this GameObject as the receiver of the window's
			// button.
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "報酬を受け取りました", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
		}, failure, false, false);
	}

	private void closeWindow()
	{
		MainMenuScript.closeMenuWindow();
	}

	/// <summary>
	/// All three requests share this callback, and it ends the wait first so the indicator and
	/// input mask are cleared before the error window appears.
	/// </summary>
	private void failure(Dictionary<string, object> retDat)
	{
		endWait();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "通信に失敗しました", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
	}

	/// <summary>
	/// startWait and endWait come in pairs: each request calls startWait once, and each of its
	/// reply paths calls endWait once.
	/// </summary>
	private void startWait()
	{
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
	}

	private void endWait()
	{
		Menu_DownloadingScript.endIndicator();
		MainMenuScript.closeMenuInputMask();
	}
}
