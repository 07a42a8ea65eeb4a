/*
 * Lists the player's weapons that are neither equipped nor favorites as material for raising one
 * character's mastery of one weapon kind. The player toggles rows, and the summed points are
 * shown. On OK, calcMastery computes the new mastery locally, stores it and its type in the static
 * properties, and posts it to one of two endpoints chosen by that type. A successful reply writes
 * the result into the user's mastery table, removes the spent weapons from the owned items and
 * loads the Menu_Gilgamesh scene. A failure offers a retry that resends the same post data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 武種マスターの素材画面(ギルガメッシュ)。手持ちの武器を素材に選び、習得率(習得前)か熟練度(習得後)を上げる。
/// 結果は UpdatedMastery / UpdatedMasteryType に残し、結果画面(Menu_Gilgamesh)がそれを表示する
/// </summary>
public class WeaponMasteryMaterial : MonoBehaviour
{
	public enum MasteryType
	{
		Lerning,
		Skill,
	}

	public static u_gilgamesh UpdatedMastery { get; set; }
	public static MasteryType UpdatedMasteryType { get; set; }

	public GameObject itemTemplate;
	public GameObject grid;
	public UILabel pointLabel;
	public GameObject okButton;

	private int weaponKind;
	private u_character target;
	/// <summary>
	/// Candidate weapons in listing order; selectIds holds the chosen item Ids, which are also the
	/// row names.
	/// </summary>
	private List<u_item> materials = new List<u_item>();
	private List<string> selectIds = new List<string>();
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	public void Initialize(int weapon, u_character fusion_target)
	{
		weaponKind = weapon;
		target = fusion_target;
		selectIds.Clear();
		materials.Clear();
		foreach (Transform child in grid.transform)
		{
			Destroy(child.gameObject);
		}
		// 素材になる武器: 装備もお気に入りもしていない武器
		foreach (u_item item in MenuCommon.UserItem.PossData.Values)
		{
			if ((MasterData.SlotItemKind)item.Kind == MasterData.SlotItemKind.Weapon && string.IsNullOrEmpty(item.OwnerId) && !item.Favorite)
			{
				materials.Add(item);
			}
		}
		foreach (u_item item in materials)
		{
			GameObject row = (GameObject)Instantiate(itemTemplate);
			// Each row is named by its item Id so selectMaterial can map a tapped row back to its
			// selection entry.
			row.name = item.Id;
			row.transform.parent = grid.transform;
			row.SetActive(true);
			row.transform.Find("Name").GetComponent<UILabel>().text = item.getItemName();
			row.transform.Find("Point").GetComponent<UILabel>().text = getPoint(item, weaponKind).ToString();
			row.transform.Find("Select").gameObject.SetActive(false);
			UIButtonMessage message = row.GetComponent<UIButtonMessage>();
			if (message == null)
			{
				message = row.AddComponent<UIButtonMessage>();
			}
			message.target = gameObject;
			// Each row calls selectMaterial on this object, passing the row itself.
			message.functionName = "selectMaterial";
		}
		updatePoint();
	}

	/// <summary>
	/// 素材の武器が与えるポイント(同じ武種ならボーナスつき)
	/// </summary>
	public static int getPoint(u_item item, int weapon)
	{
		m_unit_weapon data = MasterData.UnitWeaponData[item.Iid];
		// Example: GilgameshExp 100 and GilgameshExpBonus 50 give 150 when the weapon's kind
		// equals the target kind, and 100 otherwise.
		return data.GilgameshExp + ((data.Kind == weapon) ? data.GilgameshExpBonus : 0);
	}

	/// <summary>
	/// ポイントを足した後の武種マスター。習得前は習得率、習得後は熟練度が上がる(どちらも上限まで)
	/// </summary>
	public static u_gilgamesh calcMastery(u_gilgamesh now, int point, out MasteryType type)
	{
		m_gilgamesh_define def = MasterData.GilgameshDefineData;
		u_gilgamesh next = new u_gilgamesh(now);
		next.Exp += point;
		// Learning is filled first, and points go to Skill only once Lerning has reached
		// LerningMax. Example with LerningMax 100: Lerning 90 plus 30 points gives Lerning 100 and
		// type Lerning. The remaining 20 are not moved to Skill, while Exp still grows by the full
		// 30.
		if (now.Lerning < def.LerningMax)
		{
			type = MasteryType.Lerning;
			next.Lerning = Math.Min(now.Lerning + point, def.LerningMax);
		}
		else
		{
			type = MasteryType.Skill;
			next.Skill = Math.Min(now.Skill + point, def.SkillMax);
		}
		return next;
	}

	private int selectPoint()
	{
		int point = 0;
		foreach (u_item item in materials)
		{
			if (selectIds.Contains(item.Id))
			{
				point += getPoint(item, weaponKind);
			}
		}
		return point;
	}

	private void updatePoint()
	{
		pointLabel.text = selectPoint().ToString();
		// OK is shown only while at least one material is selected.
		okButton.SetActive(selectIds.Count > 0);
	}

	private void selectMaterial(GameObject row)
	{
		SoundDrv.PlaySe("se1001");
		if (selectIds.Contains(row.name))
		{
			selectIds.Remove(row.name);
		}
		else
		{
			selectIds.Add(row.name);
		}
		row.transform.Find("Select").gameObject.SetActive(selectIds.Contains(row.name));
		updatePoint();
	}

	private void pushOKButton()
	{
		if (selectIds.Count == 0)
		{
			return;
		}
		SoundDrv.PlaySe("se1001");
		// A character with no mastery yet for this weapon starts from a new record that holds only
		// its Id and the weapon kind.
		u_gilgamesh now = target.getWeaponMastery(weaponKind) ?? new u_gilgamesh { Id = target.Id, Weapon = weaponKind };
		MasteryType type;
		u_gilgamesh next = calcMastery(now, selectPoint(), out type);
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target.Id);
		postData.Add("weapon", weaponKind);
		// Selected Ids are sent as one comma-separated string, in the order they were picked.
		postData.Add("material_id", string.Join(",", selectIds.ToArray()));
		postData.Add("lerning", next.Lerning);
		postData.Add("skill", next.Skill);
		postData.Add("exp", next.Exp);
		UpdatedMasteryType = type;
		// The static result is set before sending so the result screen can read it after the scene
		// change; send also reads UpdatedMasteryType to pick the endpoint.
		UpdatedMastery = next;
		send();
	}

	private void send()
	{
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		string url = (UpdatedMasteryType == MasteryType.Lerning) ? DefineURL.Character_gilgameshweaponlerning : DefineURL.Character_gilgameshweaponskill;
		apiAccessor.StartAccess(url, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		MainMenuScript.closeMenuInputMask();
		// An errorCode inside a successful reply shows a message and leaves the local mastery,
		// owned items and selection unchanged.
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			return;
		}
		if (!MenuCommon.UserUnit.Mastery.ContainsKey(target.Id))
		{
			MenuCommon.UserUnit.Mastery[target.Id] = new Dictionary<int, u_gilgamesh>();
		}
		// The new mastery is written locally only after the server has accepted it, and the spent
		// weapons are removed from the owned items next.
		MenuCommon.UserUnit.Mastery[target.Id][weaponKind] = new u_gilgamesh(UpdatedMastery);
		foreach (string id in selectIds)
		{
			MenuCommon.UserItem.PossData.Remove(id);
		}
		selectIds.Clear();
		MainMenuScript.MenuUINumUpdate = true;
		DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Gilgamesh");
	}

	private void setFailure(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		// Resends the postData built in pushOKButton without recomputing it.
		send();
	}
}
