/*
 * Shows one page of Menu_ExaBattlia.assistMonsterListDic as rows cloned from a template, and lets
 * the player select, deselect or hold one monster. The selection is
 * Menu_ExaBattlia.selectAssistMonster and the hold is the static holdAssistMonster and isHold, so
 * both outlive this window. OnStart opens the page that holds the current selection. Each row and
 * page handler changes state and then rebuilds through makeList, which ends by refreshing the info
 * panel in setSelectInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// エクサバトリア エントリー画面の助っ人モンスター選択ウィンドウ
/// </summary>
public class Menu_ExaAssistMonsterWindow : MonoBehaviour
{
	// 固定した助っ人（次回のエントリーでもトークンが足りれば再選択される）
	public static Menu_ExaBattlia.AssistMonster holdAssistMonster = null;
	/// <summary>
	/// True only while holdAssistMonster is set; ClickMonster and ClickHold keep the two in step.
	/// </summary>
	public static bool isHold = false;

	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;
	public UILabel ulPage;
	public UILabel ulName;
	public UILabel ulEffect;
	public UILabel ulDescription;
	public UISprite usHoldCheck;

	private int page;
	/// <summary>
	/// Copy of the current page; a row named ContentsN stands for pageList[N].
	/// </summary>
	private List<Menu_ExaBattlia.AssistMonster> pageList = new List<Menu_ExaBattlia.AssistMonster>();

	/// <summary>固定を解除する</summary>
	public static void InitStatus()
	{
		holdAssistMonster = null;
		isHold = false;
	}

	public void OnStart()
	{
		page = 0;
		// 選択中の助っ人がいるページから開く
		if (Menu_ExaBattlia.selectAssistMonster != null)
		{
			// If the selection is found under several keys the last one enumerated wins; if under
			// none, page stays 0.
			foreach (KeyValuePair<int, List<Menu_ExaBattlia.AssistMonster>> pair in Menu_ExaBattlia.assistMonsterListDic)
			{
				if (pair.Value.Contains(Menu_ExaBattlia.selectAssistMonster))
				{
					page = pair.Key;
				}
			}
		}
		makeList();
	}

	private void makeList()
	{
		ScrollOriginalObj.SetActive(true);
		// Destroy only takes effect after the current frame, so DetachChildren is what empties the
		// grid at once before the new rows are added.
		for (int i = ScrollGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(ScrollGrid.transform.GetChild(i).gameObject);
		}
		ScrollGrid.transform.DetachChildren();

		pageList.Clear();
		if (Menu_ExaBattlia.assistMonsterListDic.ContainsKey(page))
		{
			pageList.AddRange(Menu_ExaBattlia.assistMonsterListDic[page]);
		}
		int index = 0;
		foreach (Menu_ExaBattlia.AssistMonster assist in pageList)
		{
			GameObject goCnt = (GameObject)Instantiate(ScrollOriginalObj);
			goCnt.transform.parent = ScrollGrid.transform;
			goCnt.transform.localPosition = new Vector3(0f, -110f * index, 0f);
			goCnt.transform.localScale = Vector3.one;
			goCnt.name = "Contents" + index;

			UISprite icon = goCnt.transform.Find("Icon").GetComponent<UISprite>();
			icon.atlas = AssetLoader.GetCharaAtlas();
			icon.spriteName = string.Format("Menu_Job_{0:D3}_0", assist.gid);
			goCnt.transform.Find("Name").GetComponent<UILabel>().text = assist.name + " Lv." + assist.lv;
			goCnt.transform.Find("Effect").GetComponent<UILabel>().text = assist.effect_text;
			// トークンを持っていればトークン、無ければePを消費する
			uint stock = MenuCommon.UserItem.getStock(assist.stock_id);
			// Example: with 2 tokens owned and a cost of 3 the label reads トークン×3（所持2）; with none
			// owned only the eP price is shown.
			goCnt.transform.Find("Cost").GetComponent<UILabel>().text = stock > 0u ? "トークン×" + assist.token + "（所持" + stock + "）" : assist.eP + "eP";
			goCnt.transform.Find("Select").gameObject.SetActive(assist == Menu_ExaBattlia.selectAssistMonster);
			index++;
		}
		ScrollOriginalObj.SetActive(false);

		// The counter is 1-based, and an empty dictionary still shows 1/1.
		ulPage.text = (page + 1) + "/" + Mathf.Max(1, Menu_ExaBattlia.assistMonsterListDic.Count);
		setSelectInfo();
	}

	private void setSelectInfo()
	{
		Menu_ExaBattlia.AssistMonster select = Menu_ExaBattlia.selectAssistMonster;
		if (select == null)
		{
			ulName.text = "助っ人なし";
			ulEffect.text = string.Empty;
			ulDescription.text = string.Empty;
		}
		else
		{
			ulName.text = select.name + " Lv." + select.lv;
			ulEffect.text = select.effect_text;
			ulDescription.text = select.description;
		}
		usHoldCheck.spriteName = isHold ? "Menu_CheckBox_2" : "Menu_CheckBox_3";
	}

	/// <summary>一覧の行が押された（行の名前 Contents{番号} で判別）</summary>
	private void ClickMonster(GameObject row)
	{
		int index;
		// A row whose name does not parse, or whose number is outside pageList, is ignored without
		// a sound.
		if (row == null || !int.TryParse(row.name.Replace("Contents", string.Empty), out index) || index < 0 || index >= pageList.Count)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.AssistMonster assist = pageList[index];
		// 選択中を押すと解除
		if (Menu_ExaBattlia.selectAssistMonster == assist)
		{
			Menu_ExaBattlia.selectAssistMonster = null;
		}
		else
		{
			Menu_ExaBattlia.selectAssistMonster = assist;
		}
		// While held, the hold follows the new selection; deselecting clears the hold too.
		if (isHold)
		{
			holdAssistMonster = Menu_ExaBattlia.selectAssistMonster;
			isHold = holdAssistMonster != null;
		}
		makeList();
	}

	private void ClickHold()
	{
		JalvodexUtility.PlaySE_OK();
		// Pressing while held releases the hold; with nothing selected it just clears.
		if (isHold || Menu_ExaBattlia.selectAssistMonster == null)
		{
			InitStatus();
		}
		else
		{
			holdAssistMonster = Menu_ExaBattlia.selectAssistMonster;
			isHold = true;
		}
		setSelectInfo();
	}

	private void ClickPageL()
	{
		if (Menu_ExaBattlia.assistMonsterListDic.Count <= 1)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		// Paging wraps: left from 0 goes to Count-1, right from the last goes to 0. A page number
		// with no key shows an empty list.
		page--;
		if (page < 0)
		{
			page = Menu_ExaBattlia.assistMonsterListDic.Count - 1;
		}
		makeList();
	}

	private void ClickPageR()
	{
		if (Menu_ExaBattlia.assistMonsterListDic.Count <= 1)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		page++;
		if (page >= Menu_ExaBattlia.assistMonsterListDic.Count)
		{
			page = 0;
		}
		makeList();
	}

	private void ClickClose()
	{
		JalvodexUtility.PlaySE_OK();
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}
}
