/*
 * Lists the yakata quests in MasterData.YakataData as rows cloned from a hidden template.
 * startCheck puts the player's own party back if returning from a yakata quest, sets up the menu
 * UI, and starts Yakata_getlist on a new GameObject, handing it this menu. finishCheck draws
 * whatever MasterData.YakataData holds when it runs: rows ordered by SortId then Id, each marked
 * NEW or cleared, with the scroll reset to the top.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 秘伝の書（屋形クエスト）の一覧（メインメニューのボディメニュー）
/// 項目を押すと Menu_YakataQuest でその詳細を開く
/// </summary>
public class Menu_Yakata : BodyMenuBase
{
	private static GameObject menuQuestScriptObject;

	public GameObject itemTemplate;
	public GameObject listParent;
	public UIDraggablePanel listParent_DraggablePanel;

	public Vector3 itemInitPosition = new Vector3(0f, 225f, 0f);
	public float itemSetInterval = -115f;

	public static GameObject MenuQuestScriptObject
	{
		get { return menuQuestScriptObject; }
	}

	/// <summary>
	/// 一覧の先頭から開く（プレートから・館のクエストの後は false）。一覧はいつもサーバーから取り直す：
	/// 報酬を受け取った後やクリアの後は、その状態（MasterData.YakataData の Stat）がサーバーにしかない
	/// </summary>
	public static bool IsQuestSelect { get; set; }

	void Awake()
	{
		menuQuestScriptObject = gameObject;
		itemTemplate.SetActive(false);
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	private void startCheck()
	{
		// 館のクエストから戻った：館の固定パーティを解き、プレイヤーのパーティに戻す
		if (Menu_PartyScript.IsYakata)
		{
			Menu_PartyScript.ReturnFixParty();
		}

		MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("秘伝の書", false);


		GameObject obj = new GameObject("yakata_getlist_apiobj");
		obj.AddComponent<Yakata_getlist>().startGet(this);
	}

	/// <summary>
	/// 一覧の表示（並び順 SortId）
	/// </summary>
	public void finishCheck()
	{
		IsQuestSelect = true;

		int childCount = listParent.transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			Destroy(listParent.transform.GetChild(i).gameObject);
		}

		List<m_yakata> list = new List<m_yakata>(MasterData.YakataData.Values);
		// Example: SortId 2 comes before SortId 5, and two entries sharing SortId 3 are ordered by
		// Id.
		list.Sort((a, b) => a.SortId != b.SortId ? a.SortId.CompareTo(b.SortId) : a.Id.CompareTo(b.Id));

		int setNo = 0;
		foreach (m_yakata data in list)
		{
			GameObject item = Instantiate(itemTemplate) as GameObject;
			item.transform.parent = listParent.transform;
			item.transform.localScale = Vector3.one;
			// With the defaults the third row (setNo 2) sits at y = 225 - 230 = -5.
			item.transform.localPosition = new Vector3(itemInitPosition.x, itemInitPosition.y + itemSetInterval * setNo, itemInitPosition.z);
			item.name = "YakataItem" + setNo;

			MenuItemUtility utility = item.GetComponent<MenuItemUtility>();
			utility.type = MenuCommon.MenuType.YakataTop;
			utility.id = data.Id;

			item.transform.Find("Title").GetComponent<UILabel>().text = data.Title;
			item.transform.Find("NEW").gameObject.SetActive(data.IsNew);
			// Any Stat other than None shows the Clear mark.
			item.transform.Find("Clear").gameObject.SetActive(data.Stat != m_yakata.Status.None);
			item.SetActive(true);
			setNo++;
		}

		listParent_DraggablePanel.ResetPosition();
	}
}
