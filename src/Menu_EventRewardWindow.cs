/*
 * Shows a collaboration event's reward window with two tabs. The first tab lists mission
 * conditions with a claim button; the second lists target missions with a button that opens a
 * link. checkCollaboration, called by name with an event id, stores the id in static eventID,
 * hides the window, sets up the quest menu, and creates a Collaboration_information component that
 * is given this window. The window takes its texts, sprites, links and mission rows through the
 * set methods, and displayMenu then shows it. pushAcceptButton sends the same id to a new
 * Collaboration_acceptreward. finishGetAccessURL asks yes or no, and jumpURL opens the returned
 * link and then a store link.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu_EventRewardWindow : BodyMenuBase
{
	public enum TabState
	{
		Tab1,
		Tab2
	}

	public class EventMissionInfo
	{
		public string Info
		{
			get;
			set;
		}

		public string Reward
		{
			get;
			set;
		}

		public bool IsClear
		{
			get;
			set;
		}
	}

	public GameObject Root;

	public UISprite Window;

	public UILabel Title;

	public UILabel SubTitle;

	public UILabel Info;

	public UILabel Info2;

	public UILabel TradeDate;

	public GameObject AcceptButton;

	public GameObject AcceptButton2;

	public GameObject MissionTemplate;

	public GameObject TargetMissionTemplate;

	public GameObject MissionRoot;

	public GameObject TargetMissionRoot;

	public UISprite Tab1Spr;

	public UISprite Tab2Spr;

	public UILabel Tab1Text;

	public UILabel Tab2Text;

	/// <summary>
	/// Rows stack downward 126 units apart: the third row, num 2, sits at y -252.
	/// </summary>
	private static readonly Vector3 MissionItemOffset = new Vector3(0f, -126f, 0f);

	private string goURL;

	private string goURL2;

	private string playstoreURL;

	private string appstoreURL;

	/// <summary>
	/// Static and shared by all instances. checkCollaboration sets it and pushAcceptButton reuses
	/// it.
	/// </summary>
	private static int eventID;

	private TabState tabState;

	private string tab1OnName;

	private string tab1OffName;

	private string tab2OnName;

	private string tab2OffName;

	private bool clearMissionCheck;

	public static GameObject MenuEventRewardWindowScriptObject
	{
		get;
		set;
	}

	private void Awake()
	{
		// Published in Awake so CollaboBanner can pass this object to
		// MainMenuScript.changeBodyMenu.
		Menu_EventRewardWindow.MenuEventRewardWindowScriptObject = base.gameObject;
		this.Root.SetActive(false);
	}

	public override GameObject Initialize()
	{
		return base.gameObject;
	}

	private void checkCollaboration(object eid)
	{
		// Unboxing needs eid to be a boxed int, otherwise it throws InvalidCastException.
		Menu_EventRewardWindow.eventID = (int)eid;
		this.Root.SetActive(false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(string.Empty);
		MainMenuScript.setSubCategoryName(string.Empty, false);
		// The request component lives on its own new GameObject and receives this window to report
		// back to.
		GameObject gameObject = new GameObject("collabo_info_apiobj");
		Collaboration_information collaboration_information = gameObject.AddComponent<Collaboration_information>();
		collaboration_information.startCheck(this, Menu_EventRewardWindow.eventID);
	}

	public void setTextData(string category, string footer, string title, string sub_title, string info, string info2, string trade_date, string tab1, string tab2, string button2_text)
	{
		// The tab resets to Tab1 here, so displayMenu opens on the first tab for new data.
		this.tabState = TabState.Tab1;
		MainMenuScript.setSubCategoryName(category, false);
		MainMenuScript.updateMaterialWindow(footer);
		this.Title.text = title;
		this.SubTitle.text = sub_title;
		this.Info.text = info;
		this.Info2.text = info2;
		this.TradeDate.text = trade_date;
		this.Tab1Text.text = tab1;
		this.Tab2Text.text = tab2;
		// The second button's text is found on its child named "ButtonText".
		this.AcceptButton2.transform.Find("ButtonText").GetComponent<UILabel>().text = button2_text;
	}

	public void setWindowData(UIAtlas atlas, string spr_name, string tab1_on, string tab1_off, string tab2_on, string tab2_off)
	{
		this.Window.atlas = atlas;
		this.Window.spriteName = spr_name;
		this.tab1OnName = tab1_on;
		this.tab1OffName = tab1_off;
		this.tab2OnName = tab2_on;
		this.tab2OffName = tab2_off;
	}

	public void setURL(string jump_only, string play_store, string app_store)
	{
		// goURL is left alone here; it is only set by finishGetAccessURL.
		this.goURL2 = jump_only;
		this.playstoreURL = play_store;
		this.appstoreURL = app_store;
	}

	public void setMissionData(List<EventMissionInfo> m_list, List<EventMissionInfo> target_m_list)
	{
		int childCount = this.MissionRoot.transform.childCount;
		// Old rows are removed from the last child down. Unity's Destroy takes effect at the end
		// of the frame.
		for (int i = childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.MissionRoot.transform.GetChild(i).gameObject);
		}
		childCount = this.TargetMissionRoot.transform.childCount;
		for (int j = childCount - 1; j >= 0; j--)
		{
			UnityEngine.Object.Destroy(this.TargetMissionRoot.transform.GetChild(j).gameObject);
		}
		// Becomes true if any row in m_list is cleared. The target list does not affect it.
		this.clearMissionCheck = false;
		int num = 0;
		foreach (EventMissionInfo current in m_list)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.MissionTemplate) as GameObject;
			gameObject.SetActive(true);
			gameObject.transform.parent = this.MissionRoot.transform;
			gameObject.name = "mission" + num;
			gameObject.transform.localPosition = Menu_EventRewardWindow.MissionItemOffset * (float)num;
			gameObject.transform.localScale = this.MissionTemplate.transform.localScale;
			// Conditions are numbered from 1, so the row with num 0 is labelled with 1.
			gameObject.transform.Find("RewardData").GetComponent<UILabel>().text = string.Format("獲得条件{0}", num + 1);
			gameObject.transform.Find("Text_RewardData").GetComponent<UILabel>().text = current.Info;
			gameObject.transform.Find("Text_Clear").GetComponent<UILabel>().text = ((!current.IsClear) ? "未達成" : "達成");
			gameObject.transform.Find("Text_RewardName").GetComponent<AutoScaleLabel>().setString(current.Reward);
			gameObject.transform.Find("ClearMark").gameObject.SetActive(current.IsClear);
			if (current.IsClear)
			{
				this.clearMissionCheck = true;
			}
			num++;
		}
		num = 0;
		foreach (EventMissionInfo current2 in target_m_list)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(this.TargetMissionTemplate) as GameObject;
			gameObject2.SetActive(true);
			gameObject2.transform.parent = this.TargetMissionRoot.transform;
			gameObject2.name = "mission" + num;
			gameObject2.transform.localPosition = Menu_EventRewardWindow.MissionItemOffset * (float)num;
			gameObject2.transform.localScale = this.MissionTemplate.transform.localScale;
			gameObject2.transform.Find("RewardData").GetComponent<UILabel>().text = string.Format("獲得条件{0}", num + 1);
			gameObject2.transform.Find("Text_RewardData").GetComponent<UILabel>().text = current2.Info;
			// Target rows get no clear text, only the clear mark.
			gameObject2.transform.Find("Text_RewardName").GetComponent<AutoScaleLabel>().setString(current2.Reward);
			gameObject2.transform.Find("ClearMark").gameObject.SetActive(current2.IsClear);
			num++;
		}
	}

	public void displayMenu(bool accept_enable)
	{
		this.Root.SetActive(true);
		this.setTab(this.tabState);
		// Claiming needs both the caller's permission and at least one cleared mission. For
		// example, true with no cleared rows still disables the button.
		if (!this.clearMissionCheck)
		{
			accept_enable = false;
		}
		// Both the collider, which stops taps, and the visual state are set so they stay in step.
		this.AcceptButton.transform.GetComponent<Collider>().enabled = accept_enable;
		this.AcceptButton.transform.GetComponent<ItemTemplateEnabledManager>().setEnabled(accept_enable);
	}

	private void pushAcceptButton()
	{
		SoundDrv.PlaySe("se1001");
		GameObject gameObject = new GameObject("collabo_acceptreward_apiobj");
		Collaboration_acceptreward collaboration_acceptreward = gameObject.AddComponent<Collaboration_acceptreward>();
		collaboration_acceptreward.startCheck(this, Menu_EventRewardWindow.eventID);
	}

	private void pushAcceptButton2()
	{
		SoundDrv.PlaySe("se1001");
		Application.OpenURL(this.goURL2);
	}

	public void setTab(TabState tab)
	{
		this.tabState = tab;
		// Tab1 shows missions, Info and the claim button; Tab2 shows target missions, Info2 and
		// the link button.
		switch (this.tabState)
		{
		case TabState.Tab1:
			this.MissionRoot.SetActive(true);
			this.TargetMissionRoot.SetActive(false);
			this.Tab1Spr.spriteName = this.tab1OnName;
			this.Tab2Spr.spriteName = this.tab2OffName;
			this.AcceptButton.SetActive(true);
			this.AcceptButton2.SetActive(false);
			this.Info.gameObject.SetActive(true);
			this.Info2.gameObject.SetActive(false);
			break;
		case TabState.Tab2:
			this.MissionRoot.SetActive(false);
			this.TargetMissionRoot.SetActive(true);
			this.Tab1Spr.spriteName = this.tab1OffName;
			this.Tab2Spr.spriteName = this.tab2OnName;
			this.AcceptButton.SetActive(false);
			this.AcceptButton2.SetActive(true);
			this.Info.gameObject.SetActive(false);
			this.Info2.gameObject.SetActive(true);
			break;
		}
	}

	private void selectTab1()
	{
		// The click sound plays only when the tab actually changes, but the tab is reapplied
		// either way.
		if (this.tabState != TabState.Tab1)
		{
			SoundDrv.PlaySe("se1001");
		}
		this.setTab(TabState.Tab1);
	}

	private void selectTab2()
	{
		if (this.tabState != TabState.Tab2)
		{
			SoundDrv.PlaySe("se1001");
		}
		this.setTab(TabState.Tab2);
	}

	public void finishGetAccessURL(string url, string window_message)
	{
		this.goURL = url;
		// Choosing yes in the dialog calls jumpURL on this object by name.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, window_message, Vector2.zero, base.gameObject, "jumpURL", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}

	private void jumpURL()
	{
		SoundDrv.PlaySe("se1001");
		Application.OpenURL(this.goURL);
		// The Play Store link opens half a second later unless OnApplicationPause cancels it
		// first.
		base.Invoke("jumpStore", 0.5f);
	}

	private void jumpStore()
	{
		Application.OpenURL(this.playstoreURL);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// If opening goURL sends the app to the background within that half second, the pending
		// store jump is cancelled.
		if (pauseStatus)
		{
			base.CancelInvoke("jumpStore");
		}
	}
}
