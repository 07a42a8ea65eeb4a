/*
 * Switches the party area between its top-level panels and animates the sliding status and
 * premium-skill pages. LateUpdate runs each frame, moving a horizontal offset toward its target
 * and placing every page at its base position plus that offset, so the pages slide together as one
 * strip. Each set*TopMenu method sets the main menu header and UI flags, hides every party panel
 * through allPartyMenuObjectDisable, shows one panel at the origin, and ends with scrollReset. The
 * panels are static GameObjects shared across the class, so hiding everything before showing one
 * leaves exactly one top panel visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
	/// <summary>
	/// Runs after Update each frame; the page sliding only happens while the slot/equip edit panel
	/// is active, so the offsets keep their last values while it is hidden.
	/// </summary>
	private void LateUpdate()
	{
		if (Menu_PartyScript.slotEquipEditMenuObject.activeSelf)
		{
			if (this.statusTabMode == Menu_PartyScript.StatusTabType.Status)
			{
				// dispPageOne pushes the offset toward StatusPageMoveMax by StatusPageMoveSpeed
				// per frame, otherwise toward StatusPageMoveMin; the clamp stops it at either end,
				// so pressing the same way repeatedly has no extra effect.
				if (this.dispPageOne)
				{
					this.statusPageMove += Menu_PartyScript.StatusPageMoveSpeed;
				}
				else
				{
					this.statusPageMove -= Menu_PartyScript.StatusPageMoveSpeed;
				}
				this.statusPageMove = Mathf.Clamp(this.statusPageMove, Menu_PartyScript.StatusPageMoveMin, Menu_PartyScript.StatusPageMoveMax);
				// Both status pages take the same offset, so their spacing from their base
				// positions never changes; only y and z stay fixed.
				Menu_PartyScript.statusPage1Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage1BasePosition.x + this.statusPageMove, Menu_PartyScript.StatusPage1BasePosition.y, Menu_PartyScript.StatusPage1BasePosition.z);
				Menu_PartyScript.statusPage2Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage2BasePosition.x + this.statusPageMove, Menu_PartyScript.StatusPage2BasePosition.y, Menu_PartyScript.StatusPage2BasePosition.z);
			}
			if (this.statusTabMode == Menu_PartyScript.StatusTabType.PremiumSkill)
			{
				// This character's premium view has more than two pages, so instead of flipping
				// between Min and Max it steps toward a target of StatusPageMoveMin times the page
				// index.
				if (Menu_PartyScript.selectStatusDetail.Cid == Define.CID_KINGLEO)
				{
					// Page 0 gives a target of 0, the base layout; page n gives n multiples of
					// StatusPageMoveMin, and this branch is not clamped to the Min/Max range,
					// which lets later pages come into place.
					float num = Menu_PartyScript.StatusPageMoveMin * (float)this.dispCosmosPage;
					// Moves one speed step per frame and snaps to the target if the step would
					// pass it; for example with target -800, offset -750 and speed 100, the step
					// gives -850, which is then set back to -800.
					if (this.premiumPageMove < num)
					{
						this.premiumPageMove += Menu_PartyScript.StatusPageMoveSpeed;
						if (this.premiumPageMove > num)
						{
							this.premiumPageMove = num;
						}
					}
					else if (this.premiumPageMove > num)
					{
						this.premiumPageMove -= Menu_PartyScript.StatusPageMoveSpeed;
						if (this.premiumPageMove < num)
						{
							this.premiumPageMove = num;
						}
					}
				}
				else
				{
					// Characters other than the one above use the same two-page toggle and clamp
					// as the status tab, driven by dispPremiumPageOne.
					if (this.dispPremiumPageOne)
					{
						this.premiumPageMove += Menu_PartyScript.StatusPageMoveSpeed;
					}
					else
					{
						this.premiumPageMove -= Menu_PartyScript.StatusPageMoveSpeed;
					}
					this.premiumPageMove = Mathf.Clamp(this.premiumPageMove, Menu_PartyScript.StatusPageMoveMin, Menu_PartyScript.StatusPageMoveMax);
				}
				// All five premium pages share premiumPageMove, so they move as one strip and each
				// keeps its own base position from the StatusPage*BasePosition fields.
				Menu_PartyScript.premiumPage1Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage1BasePosition.x + this.premiumPageMove, Menu_PartyScript.StatusPage1BasePosition.y, Menu_PartyScript.StatusPage1BasePosition.z);
				Menu_PartyScript.premiumPage2Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage2BasePosition.x + this.premiumPageMove, Menu_PartyScript.StatusPage2BasePosition.y, Menu_PartyScript.StatusPage2BasePosition.z);
				Menu_PartyScript.premiumPage3Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage3BasePosition.x + this.premiumPageMove, Menu_PartyScript.StatusPage3BasePosition.y, Menu_PartyScript.StatusPage3BasePosition.z);
				Menu_PartyScript.premiumPage4Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage4BasePosition.x + this.premiumPageMove, Menu_PartyScript.StatusPage4BasePosition.y, Menu_PartyScript.StatusPage4BasePosition.z);
				Menu_PartyScript.premiumPage5Object.transform.localPosition = new Vector3(Menu_PartyScript.StatusPage5BasePosition.x + this.premiumPageMove, Menu_PartyScript.StatusPage5BasePosition.y, Menu_PartyScript.StatusPage5BasePosition.z);
			}
		}
		// Opens the leader setting window while the party organize or starting-quest panel is
		// visible and a leader selection is flagged, unless SkipLeaderReopen is set; the
		// IsLeaderSettingDisplay check stops it from being opened again on every following frame.
		if ((Menu_PartyScript.partyOrganizeRootObject.activeSelf || Menu_PartyScript.startingQuestObject.activeSelf) && !MainMenuScript.IsLeaderSettingDisplay && !Menu_PartyScript.SkipLeaderReopen && Menu_PartyScript.IsLeaderSelect && !MainMenuScript.IsLeaderSettingDisplay)
		{
			MainMenuScript.dispLeaderSettingWindow();
		}
	}

	/// <summary>
	/// Starts with every party panel hidden and hands this component's own GameObject back to the
	/// caller.
	/// </summary>
	public override GameObject Initialize()
	{
		this.allPartyMenuObjectDisable();
		return base.gameObject;
	}

	/// <summary>
	/// Hides every party panel, including the weapon mastery views held in instance fields rather
	/// than static ones; every top-menu method calls this before activating its own panel, so a
	/// panel added here must be listed to stay hidden on switch.
	/// </summary>
	private void allPartyMenuObjectDisable()
	{
		Menu_PartyScript.partyTopMenuObject.SetActive(false);
		Menu_PartyScript.partyOrganizeRootObject.SetActive(false);
		Menu_PartyScript.slotEquipEditMenuObject.SetActive(false);
		Menu_PartyScript.recipeListObject.SetActive(false);
		Menu_PartyScript.exFusionMenuObject.SetActive(false);
		Menu_PartyScript.alchemyRecipeListObject.SetActive(false);
		Menu_PartyScript.alchemyMenuObject.SetActive(false);
		Menu_PartyScript.startingQuestObject.SetActive(false);
		Menu_PartyScript.execFusionObject.SetActive(false);
		Menu_PartyScript.execAlchemyObject.SetActive(false);
		Menu_PartyScript.skillFusionRecipeListObject.SetActive(false);
		Menu_PartyScript.skillFusionMenuObject.SetActive(false);
		Menu_PartyScript.overFusionMenuObject.SetActive(false);
		Menu_PartyScript.fusionTopMenuObject.SetActive(false);
		Menu_PartyScript.alchemyTopMenuObject.SetActive(false);
		Menu_PartyScript.skillFusionTopMenuObject.SetActive(false);
		Menu_PartyScript.premiumSkillFusionMenuObject.SetActive(false);
		Menu_PartyScript.overFusionTopMenuObject.SetActive(false);
		Menu_PartyScript.plusFusionMenuObject.SetActive(false);
		Menu_PartyScript.mysticTopMenuObject.SetActive(false);
		this.weaponMasteryTop.gameObject.SetActive(false);
		this.weaponMasteryMaterial.gameObject.SetActive(false);
		Menu_PartyScript.mysticRecycleMenuObject.SetActive(false);
		Menu_PartyScript.plusUpOverLimitObject.SetActive(false);
	}

	/// <summary>
	/// Puts each scrollable recipe list and the weapon mastery top back at the origin and resets
	/// its clipping through BodyCommonDraggableSetting, so a list shows from its start the next
	/// time it opens instead of keeping an earlier scroll position.
	/// </summary>
	private void scrollReset()
	{
		Menu_PartyScript.alchemyRecipeListObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.alchemyRecipeListObject.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		Menu_PartyScript.recipeListObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.recipeListObject.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		Menu_PartyScript.skillFusionRecipeListObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.skillFusionRecipeListObject.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		this.weaponMasteryTop.transform.localPosition = Vector3.zero;
		this.weaponMasteryTop.transform.GetComponent<BodyCommonDraggableSetting>().clippingReset();
	}

	/// <summary>
	/// Leaves FixParty holding exactly five null entries; the list is created only on the first
	/// call and later calls clear and refill the same instance.
	/// </summary>
	public static void InitFixParty()
	{
		if (Menu_PartyScript.FixParty == null)
		{
			Menu_PartyScript.FixParty = new List<m_yakata_memoria>();
		}
		Menu_PartyScript.FixParty.Clear();
		for (int i = 0; i < 5; i++)
		{
			Menu_PartyScript.FixParty.Add(null);
		}
	}

	/// <summary>
	/// Builds the party top menu: no sub-category name, no return button, the party activity text,
	/// and event banners on the fusion and alchemy entries.
	/// </summary>
	private void setPartyTopMenu()
	{
		MainMenuScript.setSubCategoryName(string.Empty, false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[8]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.partyTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.partyTopMenuObject.SetActive(true);
		// During tutorial progress 5 or 6, every entry except TopItem1 is disabled, so TopItem1 is
		// the only one the player can press.
		if (MainMenuScript.IsTutorial && (MenuCommon.Tutorial2.Progress == 6 || MenuCommon.Tutorial2.Progress == 5))
		{
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem0").GetComponent<UIButton>().isEnabled = false;
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem2").GetComponent<UIButton>().isEnabled = false;
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3").GetComponent<UIButton>().isEnabled = false;
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4").GetComponent<UIButton>().isEnabled = false;
			// The cursor is set up only when TutorialUtilityFlag is false; it is placed 250 units
			// left of TopItem1 and 10 units nearer on z, and tutorialCommonCursorCheckFlag records
			// that this was done.
			if (!MainMenuScript.TutorialUtilityFlag)
			{
				this.tutorialCommonCursorCheckFlag = true;
				TutorialCommon.SetCursorActive(false);
				TutorialCommon.SetCursorPos(Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem1").localPosition + new Vector3(-250f, 0f, -10f));
				TutorialCommon.SetContinue(0);
			}
		}
		// A fusion event exists when either decimal multiplier differs from exactly 1.0; the label
		// is then raised to y = 10 to make room for the banner, against y = 5 when there is no
		// event.
		if (MenuCommon.EventParameter.FusionExp != 1.0m || MenuCommon.EventParameter.FusionExcellent != 1.0m)
		{
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/Place").localPosition = new Vector3(0f, 10f, -10f);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionWindow").gameObject.SetActive(true);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionInfomation").gameObject.SetActive(true);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").gameObject.SetActive(true);
			EventNewsString component = Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionInfomation").GetComponent<EventNewsString>();
			component.StringList.Clear();
			// Each multiplier that is not 1.0 adds its own line, so an event changing only the
			// experience rate shows a single line.
			if (MenuCommon.EventParameter.FusionExp != 1.0m)
			{
				component.StringList.Add(string.Format("獲得経験値{0}倍！", MenuCommon.EventParameter.FusionExp));
			}
			if (MenuCommon.EventParameter.FusionExcellent != 1.0m)
			{
				component.StringList.Add(string.Format("Excellent発生率 {0}倍！", MenuCommon.EventParameter.FusionExcellent));
			}
			// Any custom event text replaces the generated lines entirely, which is why the list
			// is cleared a second time.
			if (MenuCommon.EventParameter.FusionText.Count > 0)
			{
				component.StringList.Clear();
				using (List<string>.Enumerator enumerator = MenuCommon.EventParameter.FusionText.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string item = enumerator.Current;
						component.StringList.Add(item);
					}
				}
			}
			component.startAnimation();
			if (MenuCommon.EventParameter.FusionLimitedEnd != null)
			{
				// Shows the largest nonzero unit of the time left: 2 days 5 hours gives the days
				// text with 2, 0 days 3 hours gives 3 hours, and 40 minutes gives 40 minutes;
				// negative minutes after the end time hide the label.
				TimeSpan timeSpan = MenuCommon.EventParameter.FusionLimitedEnd.Value - DateTime.Now;
				if (timeSpan.Days > 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}日", timeSpan.Days);
				}
				else if (timeSpan.Hours > 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}時間", timeSpan.Hours);
				}
				else if (timeSpan.Minutes >= 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}分", timeSpan.Minutes);
				}
				else
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").gameObject.SetActive(false);
				}
			}
			else
			{
				// With no end time there is nothing to count down, so the time label is hidden
				// while the rest of the banner stays visible.
				Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").gameObject.SetActive(false);
			}
		}
		else
		{
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/Place").localPosition = new Vector3(0f, 5f, -10f);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionWindow").gameObject.SetActive(false);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionInfomation").gameObject.SetActive(false);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem3/OptionTime").gameObject.SetActive(false);
		}
		// The alchemy entry gets the same banner logic as fusion, built from the alchemy
		// multipliers, text and end time.
		if (MenuCommon.EventParameter.AlchemyExp != 1.0m || MenuCommon.EventParameter.AlchemyExcellent != 1.0m)
		{
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/Place").localPosition = new Vector3(0f, 10f, -10f);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionWindow").gameObject.SetActive(true);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionInfomation").gameObject.SetActive(true);
			EventNewsString component2 = Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionInfomation").GetComponent<EventNewsString>();
			component2.StringList.Clear();
			if (MenuCommon.EventParameter.AlchemyExp != 1.0m)
			{
				component2.StringList.Add(string.Format("獲得経験値{0}倍！", MenuCommon.EventParameter.AlchemyExp));
			}
			if (MenuCommon.EventParameter.AlchemyExcellent != 1.0m)
			{
				component2.StringList.Add(string.Format("Excellent発生率 {0}倍！", MenuCommon.EventParameter.AlchemyExcellent));
			}
			// As with fusion, custom alchemy text replaces the generated multiplier lines.
			if (MenuCommon.EventParameter.AlchemyText.Count > 0)
			{
				component2.StringList.Clear();
				using (List<string>.Enumerator enumerator = MenuCommon.EventParameter.AlchemyText.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string item2 = enumerator.Current;
						component2.StringList.Add(item2);
					}
				}
			}
			component2.startAnimation();
			if (MenuCommon.EventParameter.AlchemyLimitedEnd != null)
			{
				// Uses the same days, hours and minutes cascade as the fusion countdown, and hides
				// the label once the minutes go negative.
				TimeSpan timeSpan2 = MenuCommon.EventParameter.AlchemyLimitedEnd.Value - DateTime.Now;
				if (timeSpan2.Days > 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}日", timeSpan2.Days);
				}
				else if (timeSpan2.Hours > 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}時間", timeSpan2.Hours);
				}
				else if (timeSpan2.Minutes >= 0)
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").GetComponent<UILabel>().text = string.Format("のこり{0}分", timeSpan2.Minutes);
				}
				else
				{
					Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").gameObject.SetActive(false);
				}
			}
			else
			{
				Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").gameObject.SetActive(false);
			}
		}
		else
		{
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/Place").localPosition = new Vector3(0f, 5f, -10f);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionWindow").gameObject.SetActive(false);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionInfomation").gameObject.SetActive(false);
			Menu_PartyScript.partyTopMenuObject.transform.Find("TopItem4/OptionTime").gameObject.SetActive(false);
		}
		// Run last so the scroll lists are back at their origin whichever panels were shown
		// before.
		this.scrollReset();
	}

	/// <summary>
	/// Fusion, alchemy, skill fusion, over fusion and mystic top menus all follow one pattern:
	/// header text, UI flags including the return button, activity text, hide all panels, show one
	/// at the origin, reset scrolling.
	/// </summary>
	private void setFusionTopMenu()
	{
		MainMenuScript.setSubCategoryName("フュージョン", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		// Each top menu passes its own key into ActivityTextDataDict; a missing key would throw
		// KeyNotFoundException here before any panel switches.
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[9]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.fusionTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.fusionTopMenuObject.SetActive(true);
		this.scrollReset();
	}

	private void setAlchemyTopMenu()
	{
		MainMenuScript.setSubCategoryName("錬金", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[12]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.alchemyTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.alchemyTopMenuObject.SetActive(true);
		// Alchemy clears the quest background, while the mystic menu shows its own; the other top
		// menus leave the background unchanged.
		MainMenuScript.hideQuestBG();
		this.scrollReset();
	}

	private void setSkillFusionTopMenu()
	{
		MainMenuScript.setSubCategoryName("スキルフュージョン", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[10]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.skillFusionTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.skillFusionTopMenuObject.SetActive(true);
		this.scrollReset();
		// The skill fusion menu tutorial is requested only outside the main tutorial, so the two
		// never run at the same time.
		if (!MainMenuScript.IsTutorial)
		{
			MenuCommon.SetMenuTutorial(TutorialCommon.eMenuTuto.skillFusion);
		}
	}

	private void setOverFusionTopMenu()
	{
		MainMenuScript.setSubCategoryName("オーバーフュージョン", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[11]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.overFusionTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.overFusionTopMenuObject.SetActive(true);
		this.scrollReset();
	}

	private void setMysticTopMenu()
	{
		MainMenuScript.setSubCategoryName("ミスティックウェポン", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[13]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.mysticTopMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.mysticTopMenuObject.SetActive(true);
		// Shows the background chosen by Menu_Mystic.MysticMenuBGNo, which is read on each open.
		MainMenuScript.dispQuestBG(Menu_Mystic.MysticMenuBGNo);
		this.scrollReset();
		// Each opening creates a new named GameObject carrying Info_itemachieve and starts its
		// check right away, so every visit to this menu runs the check again.
		new GameObject("info_itemachieve_apiobj").AddComponent<Info_itemachieve>().startCheck();
	}
}
