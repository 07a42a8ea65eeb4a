/*
 * Builds and runs two fusion screens of the party menu: over fusion, which raises FusionTarget's
 * over-fusion count using a chosen OverFusionMat plus items and Gil, and premium skill fusion,
 * which spends recipe items and Gil. Both screens share static state on Menu_PartyScript. The
 * set...Menu methods fill FusionTarget-derived values and the gathered item lists, and the exec
 * methods later read them to send item ids to a Character_overfusion or
 * Character_premiumskillfusion component. Over fusion is confirmed through a chain of yes/no
 * dialogs whose callbacks are named by string. The public finish...Server methods then play a
 * reused effect and start a texture-loading coroutine by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
	/// <summary>
	/// Rebuilds the whole over-fusion screen from static state and can be called again after
	/// OverFusionMat changes. It works out the target count, reserves matching items, totals the
	/// stat bonuses, fills the labels and sprites, and enables the button only when the
	/// requirements are met.
	/// </summary>
	private void setOverFusionMenu()
	{
		MainMenuScript.setSubCategoryName("オーバーフュージョン", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[37]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.overFusionMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.overFusionMenuObject.SetActive(true);
		m_unit_character unitData = Menu_PartyScript.FusionTarget.getUnitData();
		// On the first call only, any stale OverFusionMat is cleared. Later calls keep the
		// material the player picked, so re-entering this screen after a selection shows that
		// choice.
		if (!Menu_PartyScript.MatInitFlag)
		{
			Menu_PartyScript.MatInitFlag = true;
			Menu_PartyScript.OverFusionMat = null;
		}
		m_unit_character m_unit_character = null;
		// flag marks a material with PlusOverFusion > 0. Such a material sets the step size by
		// itself and skips the item and Gil costs below.
		bool flag = false;
		Menu_PartyScript.OverFusionExecNumBefore = Menu_PartyScript.FusionTarget.OverFusionNum;
		if (Menu_PartyScript.OverFusionMat != null)
		{
			m_unit_character = Menu_PartyScript.OverFusionMat.getUnitData();
			if (m_unit_character.PlusOverFusion > 0)
			{
				// Example: the target has OverFusionNum 2 and the material has PlusOverFusion 4,
				// so ExecNum is 6. With no such material the step is 1, giving 3.
				Menu_PartyScript.OverFusionExecNum = Menu_PartyScript.FusionTarget.OverFusionNum + m_unit_character.PlusOverFusion;
				flag = true;
			}
			else
			{
				Menu_PartyScript.OverFusionExecNum = Menu_PartyScript.FusionTarget.OverFusionNum + 1;
			}
		}
		else
		{
			Menu_PartyScript.OverFusionExecNum = Menu_PartyScript.FusionTarget.OverFusionNum + 1;
		}
		// Clamp to the unit's limit. With limit 5, an ExecNum of 6 from the example above becomes
		// 5.
		if (Menu_PartyScript.OverFusionExecNum > unitData.OverFusionLimit)
		{
			Menu_PartyScript.OverFusionExecNum = unitData.OverFusionLimit;
		}
		// The cost row for the level being reached is read at key ExecNum - 1. With ExecNum 3 that
		// is key 2, and indexing throws if the key is absent.
		m_unit_over_fusion m_unit_over_fusion = MasterData.UnitOverFusionData[Menu_PartyScript.OverFusionExecNum - 1];
		if (Menu_PartyScript.OverFusionMatMaterial == null)
		{
			Menu_PartyScript.OverFusionMatMaterial = new List<u_item>();
		}
		// Cleared on every rebuild so that reservations from an earlier visit don't carry over.
		Menu_PartyScript.OverFusionMatMaterial.Clear();
		if (!flag)
		{
			// For each required material id, this reserves the first owned item that is not a
			// favorite, has Kind 3 and a matching Iid, and is not already reserved. The Contains
			// check stops one item from filling two slots that need the same id. A null is added
			// when nothing matches, so the list stays aligned index-for-index with Mat.
			foreach (int num in m_unit_over_fusion.Mat)
			{
				u_item u_item = null;
				foreach (KeyValuePair<string, u_item> keyValuePair in MenuCommon.UserItem.PossData)
				{
					if (!keyValuePair.Value.Favorite && keyValuePair.Value.Kind == 3 && keyValuePair.Value.Iid == num && !Menu_PartyScript.OverFusionMatMaterial.Contains(keyValuePair.Value))
					{
						u_item = keyValuePair.Value;
						break;
					}
				}
				Menu_PartyScript.OverFusionMatMaterial.Add(u_item);
			}
		}
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		// Sums the bonuses of every existing UnitOverFusionData key from 0 to ExecNum - 1. Missing
		// keys are skipped rather than throwing.
		for (int i = 0; i < Menu_PartyScript.OverFusionExecNum; i++)
		{
			if (MasterData.UnitOverFusionData.ContainsKey(i))
			{
				m_unit_over_fusion m_unit_over_fusion2 = MasterData.UnitOverFusionData[i];
				num2 += m_unit_over_fusion2.UpHP;
				num3 += m_unit_over_fusion2.UpStr;
				num4 += m_unit_over_fusion2.UpInt;
				num5 += m_unit_over_fusion2.UpAgi;
				num6 += m_unit_over_fusion2.UpLuk;
			}
		}
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/TextFont_MemoriaName").GetComponent<UILabel>().text = string.Format("{0}(+{1})", unitData.getGradeName(), Menu_PartyScript.OverFusionExecNum);
		// The gauge has five slots. Slots at or beyond OverFusionLimit are hidden, and slots below
		// ExecNum get the lit sprite. Example: with limit 4 and ExecNum 3, slots 0–2 are lit, slot
		// 3 is unlit and slot 4 is hidden.
		for (int j = 0; j < 5; j++)
		{
			string path = string.Format("Window/OverFusionLv_{0}", j);
			GameObject gameObject = Menu_PartyScript.overFusionMenuObject.transform.Find(path).gameObject;
			if (j < unitData.OverFusionLimit)
			{
				gameObject.SetActive(true);
				if (j < Menu_PartyScript.OverFusionExecNum)
				{
					gameObject.transform.GetComponent<UISprite>().spriteName = "Menu_OverFusionLv_1";
				}
				else
				{
					gameObject.transform.GetComponent<UISprite>().spriteName = "Menu_OverFusionLv_0";
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		// Status_3 pairs Agi with num5 and Status_4 pairs Int with num4. This follows the label
		// order, not the order the sums were declared in.
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_1/Text_BaseNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Hp);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_2/Text_BaseNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Str);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_3/Text_BaseNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Agi);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_4/Text_BaseNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Int);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_5/Text_BaseNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Luk);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_1/Text_AddNum").GetComponent<UILabel>().text = string.Format("(+{0})", num2);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_2/Text_AddNum").GetComponent<UILabel>().text = string.Format("(+{0})", num3);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_3/Text_AddNum").GetComponent<UILabel>().text = string.Format("(+{0})", num5);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_4/Text_AddNum").GetComponent<UILabel>().text = string.Format("(+{0})", num4);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_5/Text_AddNum").GetComponent<UILabel>().text = string.Format("(+{0})", num6);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_1/TotalNum_Anime/Text_TotalNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Hp + num2);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_2/TotalNum_Anime/Text_TotalNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Str + num3);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_3/TotalNum_Anime/Text_TotalNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Agi + num5);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_4/TotalNum_Anime/Text_TotalNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Int + num4);
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Status_5/TotalNum_Anime/Text_TotalNum").GetComponent<UILabel>().text = string.Format("{0}", Menu_PartyScript.FusionTarget.Luk + num6);
		Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Memoria").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
		Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Memoria").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", unitData.Gid);
		// The material portrait is shown only once a material unit has been chosen.
		if (Menu_PartyScript.OverFusionMat == null)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Character").gameObject.SetActive(false);
		}
		else
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Character").gameObject.SetActive(true);
			Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
			Menu_PartyScript.overFusionMenuObject.transform.Find("MaterialMemoria/Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", Menu_PartyScript.OverFusionMat.getGid());
		}
		// There are three item slots. A slot is shown only when the cost row has a material at
		// that index and flag is false. Its index k reads OverFusionMatMaterial[k], which works
		// because that list was filled in the same order as Mat.
		for (int k = 0; k < 3; k++)
		{
			if (k < m_unit_over_fusion.Mat.Count && !flag)
			{
				Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
				{
					"FusionItem",
					k + 1
				})).gameObject.SetActive(true);
				Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
				{
					"FusionItem",
					k + 1,
					"/ItemIcon"
				})).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
				Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
				{
					"FusionItem",
					k + 1,
					"/ItemIcon"
				})).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(9, m_unit_over_fusion.Mat[k]);
				m_unit_material m_unit_material = MasterData.UnitMaterialData[m_unit_over_fusion.Mat[k]];
				Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
				{
					"FusionItem",
					k + 1,
					"/Slot_RareFrame"
				})).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(9, m_unit_material.Id);
				// A null reservation means the player owns no usable item for that slot, so its
				// icon and frame are greyed.
				if (Menu_PartyScript.OverFusionMatMaterial[k] == null)
				{
					Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
					{
						"FusionItem",
						k + 1,
						"/ItemIcon"
					})).GetComponent<UISprite>().color = Color.gray;
					Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
					{
						"FusionItem",
						k + 1,
						"/Slot_RareFrame"
					})).GetComponent<UISprite>().color = Color.gray;
				}
				else
				{
					Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
					{
						"FusionItem",
						k + 1,
						"/ItemIcon"
					})).GetComponent<UISprite>().color = Color.white;
					Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
					{
						"FusionItem",
						k + 1,
						"/Slot_RareFrame"
					})).GetComponent<UISprite>().color = Color.white;
				}
			}
			else
			{
				Menu_PartyScript.overFusionMenuObject.transform.Find(string.Concat(new object[]
				{
					"FusionItem",
					k + 1
				})).gameObject.SetActive(false);
			}
		}
		// When a PlusOverFusion material is used, the cost is shown as 0 instead of the row's Gil.
		Menu_PartyScript.overFusionMenuObject.transform.Find("Window/Gil/Num").GetComponent<UILabel>().text = ((!flag) ? m_unit_over_fusion.Gil.ToString() : "0");
		bool flag2 = false;
		foreach (u_item u_item2 in Menu_PartyScript.OverFusionMatMaterial)
		{
			if (u_item2 == null)
			{
				flag2 = true;
				break;
			}
		}
		// Only one message is shown, checked in priority order: a PlusOverFusion material hides
		// it, then missing items, then too little Gil, then no material chosen.
		if (flag)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(false);
		}
		else if (flag2)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "素材が不足しています";
		}
		else if (MenuCommon.UserPoint.Gil < m_unit_over_fusion.Gil)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "ギルが足りません";
		}
		else if (Menu_PartyScript.OverFusionMat == null)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "素材が設定されていません";
		}
		else
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(false);
		}
		// The button is enabled under the same conditions that leave the message hidden.
		if (((!flag2 && Menu_PartyScript.OverFusionMat != null) && MenuCommon.UserPoint.Gil >= m_unit_over_fusion.Gil) || flag)
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = true;
			Menu_PartyScript.overFusionMenuObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			Menu_PartyScript.overFusionMenuObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = false;
			Menu_PartyScript.overFusionMenuObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
		}
		this.scrollReset();
	}

	/// <summary>
	/// First step of the confirmation chain. Each dialog's "yes" calls the next method by its
	/// string name, so renaming checkOverFusionNum, checkPremiumSkill or execOverFusion breaks the
	/// chain. Whenever a check doesn't apply, control skips straight to the next step. With no
	/// checks applying, execOverFusion runs without any dialog.
	/// </summary>
	private void checkJobSkill()
	{
		if (MasterData.UnitJobSkillData.ContainsKey(Menu_PartyScript.OverFusionMat.SkillID))
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[97], Vector2.zero, base.gameObject, "checkOverFusionNum", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else if (Menu_PartyScript.OverFusionMat.OverFusionNum > 0 || Menu_PartyScript.OverFusionMat.isAlreadyPlusUp())
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[96], Vector2.zero, base.gameObject, "checkPremiumSkill", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else if (Menu_PartyScript.OverFusionMat.getPremiumSkillData() != null)
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[98], Vector2.zero, base.gameObject, "execOverFusion", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else
		{
			this.execOverFusion();
		}
	}

	/// <summary>
	/// Reached from the first dialog. It repeats the over-fusion and premium-skill checks that
	/// follow the job-skill check.
	/// </summary>
	private void checkOverFusionNum()
	{
		if (Menu_PartyScript.OverFusionMat.OverFusionNum > 0 || Menu_PartyScript.OverFusionMat.isAlreadyPlusUp())
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[96], Vector2.zero, base.gameObject, "checkPremiumSkill", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else if (Menu_PartyScript.OverFusionMat.getPremiumSkillData() != null)
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[98], Vector2.zero, base.gameObject, "execOverFusion", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else
		{
			this.execOverFusion();
		}
	}

	/// <summary>
	/// Last check before executing. It warns only when the material has premium skill data.
	/// </summary>
	private void checkPremiumSkill()
	{
		if (Menu_PartyScript.OverFusionMat.getPremiumSkillData() != null)
		{
			MainMenuScript.closeMenuWindow();
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[98], Vector2.zero, base.gameObject, "execOverFusion", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
		else
		{
			this.execOverFusion();
		}
	}

	/// <summary>
	/// Hides the menu and sends the target id, the material's id and the reserved item ids. It
	/// relies on OverFusionMatMaterial still holding the list built by setOverFusionMenu.
	/// </summary>
	private void execOverFusion()
	{
		MainMenuScript.closeMenuWindow();
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		SoundDrv.PlaySe("se1001");
		this.allPartyMenuObjectDisable();
		// The result type is set before the request so that the shared result screen knows which
		// fusion produced it.
		FAResult_Script.ResultType = FAResult_Script.FAResultType.OverFusion;
		List<string> list = new List<string>();
		foreach (u_item u_item in Menu_PartyScript.OverFusionMatMaterial)
		{
			list.Add(u_item.Id);
		}
		// A fresh GameObject carries the request component. Passing this gives the component a
		// reference back to this menu.
		new GameObject("over_fusion_apiobj").AddComponent<Character_overfusion>().startFusion(Menu_PartyScript.FusionTarget.Id, Menu_PartyScript.OverFusionMat.Id, list, this);
	}

	/// <summary>
	/// The effect is instantiated once under the OverFusionEffect container and named
	/// "Ensyutu_Overfusion", so later calls find and reuse it by that name. Its container is
	/// positioned and deactivated before the animations restart.
	/// </summary>
	public void finishOverFusionServer()
	{
		MainMenuScript.dispMenuInputMaskAlpha();
		MainMenuScript.OverFusionEffect.transform.localPosition = Vector3.zero;
		MainMenuScript.OverFusionEffect.SetActive(false);
		GameObject gameObject;
		if (MainMenuScript.OverFusionEffect.transform.childCount == 0)
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().overFusionEffectPrefab);
			gameObject.layer = MainMenuScript.OverFusionEffect.layer;
			gameObject.transform.parent = MainMenuScript.OverFusionEffect.transform;
			// z is set to -1000 while x and y stay at the container origin.
			Vector3 localPosition = new Vector3(0f, 0f, -1000f);
			gameObject.transform.localPosition = localPosition;
			gameObject.transform.localScale = Vector3.one;
			gameObject.name = "Ensyutu_Overfusion";
		}
		else
		{
			gameObject = MainMenuScript.OverFusionEffect.transform.Find("Ensyutu_Overfusion").gameObject;
		}
		// Every SpriteStudio root in the effect is restarted, so nested animations also replay.
		Script_SpriteStudio_Root[] componentsInChildren = gameObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
		foreach (Script_SpriteStudio_Root script_SpriteStudio_Root in componentsInChildren)
		{
			script_SpriteStudio_Root.AnimationPlay(-1, -1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
		}
		AssetLoader.LoadIllust(Menu_PartyScript.FusionTarget.getGid());
		// The coroutine is started by its string name, so the name must match a coroutine method
		// on this class. The illustration load is issued just before it.
		base.StartCoroutine("loadTexture_OverFusion");
	}

	/// <summary>
	/// Rebuilds the skill fusion screen. It picks the first premium skill whose Cid matches the
	/// target and whose SkillId is 0, then reserves recipe items and instantiates one icon per
	/// recipe material.
	/// </summary>
	private void setPremiumSkillFusionMenu()
	{
		MainMenuScript.setSubCategoryName("スキルフュージョン", false);
		MainMenuScript.setSelectThumbnail(Menu_PartyScript.FusionTarget, null, null);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.SelectThumbnail | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[40]);
		this.allPartyMenuObjectDisable();
		Menu_PartyScript.premiumSkillFusionMenuObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.premiumSkillFusionMenuObject.SetActive(true);
		// If nothing matches, fusionSkillID keeps its previous value, and the lookups below use
		// that value.
		foreach (KeyValuePair<int, m_unit_premium_skill> keyValuePair in MasterData.UnitPremiumSkill)
		{
			if (keyValuePair.Value.Cid == Menu_PartyScript.FusionTarget.Cid && keyValuePair.Value.SkillId == 0)
			{
				Menu_PartyScript.fusionSkillID = keyValuePair.Value.Id;
				break;
			}
		}
		m_unit_premium_skill m_unit_premium_skill = MasterData.UnitPremiumSkill[Menu_PartyScript.fusionSkillID];
		m_recipe_premium_skill m_recipe_premium_skill = MasterData.RecipePremiumSkillData[Menu_PartyScript.fusionSkillID];
		if (Menu_PartyScript.PremiumSkillFusionMaterial == null)
		{
			Menu_PartyScript.PremiumSkillFusionMaterial = new List<u_item>();
		}
		Menu_PartyScript.PremiumSkillFusionMaterial.Clear();
		// These items can't be spent as materials: party equipment, items with a non-empty
		// OwnerId, and favorites. Each reserved material is also added here, so it can't be picked
		// twice.
		Menu_PartyScript.NonMaterialList_Item = new List<u_item>();
		foreach (KeyValuePair<string, u_item> keyValuePair2 in MenuCommon.UserItem.PossData)
		{
			if (MenuCommon.isPartyEquipItem(keyValuePair2.Value.Id))
			{
				Menu_PartyScript.NonMaterialList_Item.Add(keyValuePair2.Value);
			}
			else if (!string.IsNullOrEmpty(keyValuePair2.Value.OwnerId))
			{
				Menu_PartyScript.NonMaterialList_Item.Add(keyValuePair2.Value);
			}
			else if (keyValuePair2.Value.Favorite)
			{
				Menu_PartyScript.NonMaterialList_Item.Add(keyValuePair2.Value);
			}
		}
		GameObject gameObject = Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("Material").gameObject;
		Transform transform = Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("MaterialParent");
		int childCount = transform.childCount;
		// Clears the icons left from the previous build. Iterating in reverse keeps the indices
		// stable while children are removed.
		for (int i = childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
		}
		bool flag = false;
		int num = 0;
		using (List<int>.Enumerator enumerator3 = m_recipe_premium_skill.Mat.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				int num2 = enumerator3.Current;
				m_unit_material m_unit_material = MasterData.UnitMaterialData[num2];
				u_item u_item = null;
				foreach (KeyValuePair<string, u_item> keyValuePair3 in MenuCommon.UserItem.PossData)
				{
					// Takes the first owned, unexcluded item with Kind 3 and a matching Iid.
					// Unlike the over-fusion list, nothing is added when no item matches, so
					// PremiumSkillFusionMaterial can be shorter than the recipe.
					if (!Menu_PartyScript.NonMaterialList_Item.Contains(keyValuePair3.Value))
					{
						if (keyValuePair3.Value.Kind == 3 && keyValuePair3.Value.Iid == num2)
						{
							u_item = keyValuePair3.Value;
							Menu_PartyScript.PremiumSkillFusionMaterial.Add(u_item);
							Menu_PartyScript.NonMaterialList_Item.Add(u_item);
							break;
						}
					}
				}
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
				gameObject2.transform.parent = transform;
				gameObject2.name = "Material" + num;
				Vector3 fusionMaterialItemBasePosition = Menu_PartyScript.FusionMaterialItemBasePosition;
				// Icons are laid out in rows of five. Example: num 7 gives column 7 % 5 = 2 and
				// row 7 / 5 = 1, each offset by FusionMaterialItemSetInterval from the base
				// position.
				gameObject2.transform.localPosition = new Vector3(fusionMaterialItemBasePosition.x + Menu_PartyScript.FusionMaterialItemSetInterval.x * (float)(num % 5), fusionMaterialItemBasePosition.y + Menu_PartyScript.FusionMaterialItemSetInterval.y * (float)(num / 5), fusionMaterialItemBasePosition.z);
				gameObject2.transform.localScale = gameObject.transform.localScale;
				gameObject2.GetComponent<MenuItemUtility>().id = num;
				UISprite component = gameObject2.transform.Find("Icon").GetComponent<UISprite>();
				component.atlas = AssetLoader.GetItemAtlas();
				component.spriteName = MenuCommon.GetIconSprName(9, m_unit_material.Id);
				// A missing item greys its icon and sets flag, which later disables the button.
				if (u_item == null)
				{
					component.color = Color.gray;
					flag = true;
				}
				UISprite component2 = gameObject2.transform.Find("Slot_RareFrame").GetComponent<UISprite>();
				component2.spriteName = MenuCommon.GetRarityFrameSprName(9, m_unit_material.Id);
				gameObject2.SetActive(true);
				num++;
			}
		}
		UILabel component3 = Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("Window/TextFont_SkillName").GetComponent<UILabel>();
		component3.text = m_unit_premium_skill.Name;
		int memento = m_unit_premium_skill.getMemento();
		UISprite component4 = Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("PremiumSkillIcon").GetComponent<UISprite>();
		component4.spriteName = string.Format("Menu_MeIcon_{0}", memento);
		// The memento icon is placed left of the name label's position, by half of its scaled
		// width plus 20 units.
		component4.transform.localPosition = new Vector3(component3.transform.localPosition.x - component3.transform.localScale.x * component3.relativeSize.x / 2f - 20f, component4.transform.localPosition.y, component4.transform.localPosition.z);
		Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("Memento_Text").GetComponent<UILabel>().text = Define.MementoStr[memento];
		Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ChargeSpeed_Text").GetComponent<UILabel>().text = m_unit_premium_skill.getChargeSpeedText();
		Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("Window/TextFont_SkillData").GetComponent<AutoScaleLabel>().setString(m_unit_premium_skill.Text);
		// A missing item outranks too little Gil. The message is hidden only when both
		// requirements are met, which are the same conditions that enable the button.
		if (flag)
		{
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "素材が不足しています";
		}
		else if (MenuCommon.UserPoint.Gil < m_recipe_premium_skill.Gil)
		{
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "ギルが足りません";
		}
		else
		{
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(false);
		}
		Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("Window/Gil/Num").GetComponent<UILabel>().text = m_recipe_premium_skill.Gil.ToString();
		if (!flag && MenuCommon.UserPoint.Gil >= m_recipe_premium_skill.Gil)
		{
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<BoxCollider>().enabled = true;
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
		}
		else
		{
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<BoxCollider>().enabled = false;
			Menu_PartyScript.premiumSkillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
		}
		this.scrollReset();
	}

	/// <summary>
	/// Records the result type, the target's master id and fusionSkillID for the result screen
	/// before the request. It then sends only the items reserved by setPremiumSkillFusionMenu.
	/// </summary>
	private void execPremiumSkillFusion()
	{
		MainMenuScript.closeMenuWindow();
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		SoundDrv.PlaySe("se1001");
		this.allPartyMenuObjectDisable();
		FAResult_Script.ResultType = FAResult_Script.FAResultType.PremiumSkillFusion;
		FAResult_Script.ResultID = Menu_PartyScript.FusionTarget.getMasterID();
		FAResult_Script.MixSkillID = Menu_PartyScript.fusionSkillID;
		List<string> list = new List<string>();
		foreach (u_item u_item in Menu_PartyScript.PremiumSkillFusionMaterial)
		{
			list.Add(u_item.Id);
		}
		new GameObject("premium_skill_fusion_apiobj").AddComponent<Character_premiumskillfusion>().startFusion(Menu_PartyScript.fusionSkillID, Menu_PartyScript.FusionTarget.Id, list, this);
	}

	/// <summary>
	/// Same pattern as finishOverFusionServer, with its own container and effect instance named
	/// "Ensyutu_PremiumSkillfusion". AnimationPlay gets 1 rather than -1 as its second argument
	/// here.
	/// </summary>
	public void finishPremiumSkillFusionServer()
	{
		MainMenuScript.dispMenuInputMaskAlpha();
		MainMenuScript.PremiumSkillFusionEffect.transform.localPosition = Vector3.zero;
		MainMenuScript.PremiumSkillFusionEffect.SetActive(false);
		GameObject gameObject;
		if (MainMenuScript.PremiumSkillFusionEffect.transform.childCount == 0)
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().premiumSkillFusionEffectPrefab);
			gameObject.layer = MainMenuScript.PremiumSkillFusionEffect.layer;
			gameObject.transform.parent = MainMenuScript.PremiumSkillFusionEffect.transform;
			Vector3 localPosition = new Vector3(0f, 0f, -1000f);
			gameObject.transform.localPosition = localPosition;
			gameObject.transform.localScale = Vector3.one;
			gameObject.name = "Ensyutu_PremiumSkillfusion";
		}
		else
		{
			gameObject = MainMenuScript.PremiumSkillFusionEffect.transform.Find("Ensyutu_PremiumSkillfusion").gameObject;
		}
		Script_SpriteStudio_Root[] componentsInChildren = gameObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
		foreach (Script_SpriteStudio_Root script_SpriteStudio_Root in componentsInChildren)
		{
			script_SpriteStudio_Root.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
		}
		AssetLoader.LoadIllust(Menu_PartyScript.FusionTarget.getGid());
		// Started by string name, so the name must match a coroutine method on this class.
		base.StartCoroutine("loadTexture_PremiumSkillFusion");
	}
}
