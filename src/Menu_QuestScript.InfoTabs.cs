/*
 * Switches the quest info window between its reward, story and mission tabs, opens the daily
 * mission list, and declares the data holders and tab enum used by the quest menu. The three push
 * methods share the tabMode field: each sets it, enables the ON child under its own tab and its
 * own content panel, and disables those of the other two. dispDailyMissionList sets up the main
 * menu bar, hides the quest panels and inventories, and then fills one banner per daily mission
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_QuestScript : BodyMenuBase
{
	private void pushRewardTab()
	{
		// Pressing the tab that is already selected returns at once, so the six Find lookups run
		// only on a real change.
		if (this.tabMode != Menu_QuestScript.InfoTabMode.Reward)
		{
			this.tabMode = Menu_QuestScript.InfoTabMode.Reward;
			// Exactly one of the three ON children and one of the three panels end up active,
			// because each push method writes all six and does not depend on which tab was shown
			// before.
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Reward/ON").gameObject.SetActive(true);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Story/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Mission/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("RewardInfo").gameObject.SetActive(true);
			Menu_QuestScript.questInfoWindow.transform.Find("StoryWindow").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("QuestMissionList").gameObject.SetActive(false);
		}
	}

	private void pushStoryTab()
	{
		if (this.tabMode != Menu_QuestScript.InfoTabMode.Story)
		{
			this.tabMode = Menu_QuestScript.InfoTabMode.Story;
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Reward/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Story/ON").gameObject.SetActive(true);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Mission/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("RewardInfo").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("StoryWindow").gameObject.SetActive(true);
			Menu_QuestScript.questInfoWindow.transform.Find("QuestMissionList").gameObject.SetActive(false);
		}
	}

	private void pushMissionTab()
	{
		if (this.tabMode != Menu_QuestScript.InfoTabMode.Mission)
		{
			this.tabMode = Menu_QuestScript.InfoTabMode.Mission;
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Reward/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Story/ON").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("Tab_Mission/ON").gameObject.SetActive(true);
			Menu_QuestScript.questInfoWindow.transform.Find("RewardInfo").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("StoryWindow").gameObject.SetActive(false);
			Menu_QuestScript.questInfoWindow.transform.Find("QuestMissionList").gameObject.SetActive(true);
		}
	}

	private void dispDailyMissionList()
	{
		// Sets the menu-bar elements for this screen before the material window, scroll bar and
		// list contents are updated.
		MainMenuScript.setUI(MenuCommon.UI.ScrollBar | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ReturnButton | MenuCommon.UI.Categorie, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[0x45]);
		MainMenuScript.setScrollBarLength(this.dailyMissionList.GetComponent<BodyCommonDraggableSetting>());
		this.dailyMissionList.SetActive(true);
		// Resets the list position to the origin each time it opens.
		this.dailyMissionList.transform.localPosition = Vector3.zero;
		Menu_QuestScript.questDragPanel.SetActive(false);
		Menu_QuestScript.overItemInventory.SetActive(false);
		Menu_QuestScript.overCharacterInventory.SetActive(false);
		Menu_QuestScript.questInfoWindow.SetActive(false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setSubCategoryName("デイリーミッション", false);
		// Banner 4 is shown only when a mission with key 4 exists, and the visibility of the other
		// banners is left as it is.
		this.dailyMissionBanners[4].gameObject.SetActive(MenuCommon.DailyMissionData.ContainsKey(4));
		using (Dictionary<int, u_daily_mission>.Enumerator enumerator = MenuCommon.DailyMissionData.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, u_daily_mission> pair = enumerator.Current;
				// Dictionary keys serve directly as indices into dailyMissionBanners, so every key
				// must be a valid index; for a key of 2, the third banner receives that mission.
				this.dailyMissionBanners[pair.Key].Initialize(pair.Value);
			}
		}
		// Called after the banners are filled, once the list is active.
		this.dailyMissionList.GetComponent<BodyCommonDraggableSetting>().clippingReset();
	}

	public class QuestRewardInfo
	{
		public Define.eItemType Type;

		public int Id;

		public int Num;

		public bool IsFirstClearReward;

		public int Limit;

		public bool IsAlreadyGetted;

		public int Rare;

		public int GetNum;

		/// <summary>
		/// Starts as an empty string instead of null.
		/// </summary>
		public string Info = string.Empty;

		public QuestRewardInfo()
		{
		}
	}

	public class QuestMissionData
	{
		public string Id;

		public string Title;

		public bool isDaily;

		public Define.eItemType RewardType;

		public int RewardID;

		public int RewardAmount;

		public bool isCleared;

		public int MissionIndex;

		public int TargetClearNum;

		public int ClearNum;

		public QuestMissionData()
		{
		}
	}

	public class QuestInfomaton
	{
		public bool IsNew;

		public string QuestName;

		public int Difficult;

		public int Stamina;

		public int BattleNum;

		public int[] Element;

		public decimal UpElement;

		public int GilMin;

		public int GilMax;

		public decimal UpGil;

		public string QuestOP;

		public string QuestED;

		public decimal UpDrop;

		public bool MitStamina;

		/// <summary>
		/// Rewards and drops share the QuestRewardInfo shape, so one entry type serves both lists.
		/// </summary>
		public List<Menu_QuestScript.QuestRewardInfo> QuestReward;

		public List<Menu_QuestScript.QuestRewardInfo> QuestDrop;

		public int ClearNum;

		public List<Menu_QuestScript.QuestMissionData> QuestMission;

		public QuestInfomaton()
		{
		}
	}

	public class QuestClearBonus
	{
		public Define.eItemType Type
		{
			get;
			set;
		}

		public int Id
		{
			get;
			set;
		}

		public int Numerator
		{
			get;
			set;
		}

		public int Denominator
		{
			get;
			set;
		}

		public QuestClearBonus()
		{
		}
	}

	public class CollaboBannerData
	{
		public UIAtlas Atlas
		{
			get;
			set;
		}

		public string SprName
		{
			get;
			set;
		}

		public int CollaboID
		{
			get;
			set;
		}

		public int AssetID
		{
			get;
			set;
		}

		public string QuestBannerName
		{
			get;
			set;
		}

		public CollaboBannerData()
		{
		}
	}

	/// <summary>
	/// None (-1) matches none of the three tab guards, so from None any push method applies its
	/// tab.
	/// </summary>
	public enum InfoTabMode
	{
		None = -1,
		Reward = 0,
		Story = 1,
		Mission = 2
	}
}
