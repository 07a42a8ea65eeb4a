/*
 * Runs the dungeon result scene. It posts the dungeon end, fills the floor, the brought-back
 * items, the members and the cleared missions from the reply, then waits for taps. stat controls
 * OnClick: taps do nothing while stat is Access or End. From Result, a tap shows the missions if
 * any were cleared, otherwise it goes straight back. From Mission, a tap closes the window and
 * goes back. Failed posts offer retry, which resends the same request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// チョコボダンジョンのリザルト（シーン ChocoboResult）
/// ダンジョンの終了を送り、到達階層・持ち帰ったアイテム・メンバー・達成したミッションを見せてメインメニューへ戻る
/// </summary>
public class ChocoboResult : MonoBehaviour
{
	private enum eStat
	{
		Access,			//!< 通信中
		Result,			//!< リザルト表示中
		Mission,		//!< 達成ミッション表示中
		End				//!< メインメニューへ
	}

	public API_Access apiAcs;
	public UILabel floorLabel;
	public GameObject itemTemplate;
	public GameObject itemParent;
	public Vector3 itemInitPosition = new Vector3(-200f, 100f, 0f);
	public float itemInterval = -70f;
	public ChocoboMemberStatus memberStatus;
	public ChocoboMissionWindow missionWindow;

	private eStat stat = eStat.Access;
	private List<int> clearMission = new List<int>();

	void Start()
	{
		itemTemplate.SetActive(false);
		missionWindow.closeWindow();
		startClear();
	}

	private void startClear()
	{
		stat = eStat.Access;
		Menu_DownloadingScript.startIndicator();

		Dictionary<string, object> post = new Dictionary<string, object>();
		// Reports whether a teleport was used; the flag is set to false only after a successful
		// reply.
		post.Add("teleport", ChocoboCommon.IsUseTeleport ? 1 : 0);
		apiAcs.StartAccess(DefineURL.DUNGEON_CLEAR, post, successClear, failureClear, false, false);
	}

	private void successClear(Dictionary<string, object> ret_data)
	{
		Menu_DownloadingScript.endIndicator();

		// A missing floor shows as 0F.
		int floor = ret_data.ContainsKey("floor") ? Convert.ToInt32(ret_data["floor"]) : 0;
		floorLabel.text = string.Format("{0}F 到達", floor);

		// 持ち帰ったアイテム
		int childCount = itemParent.transform.childCount;
		// Existing item rows are removed before new ones are built.
		for (int i = childCount - 1; i >= 0; i--)
		{
			Destroy(itemParent.transform.GetChild(i).gameObject);
		}
		// Items are listed only when take_back is an array of dictionaries; any other value leaves
		// the list empty.
		if (ret_data.ContainsKey("take_back") && ret_data["take_back"] is Dictionary<string, object>[])
		{
			int setNo = 0;
			foreach (Dictionary<string, object> item in (Dictionary<string, object>[])ret_data["take_back"])
			{
				int type = Convert.ToInt32(item["type"]);
				int iid = Convert.ToInt32(item["iid"]);
				int num = Convert.ToInt32(item["num"]);

				GameObject obj = Instantiate(itemTemplate) as GameObject;
				obj.transform.parent = itemParent.transform;
				obj.transform.localScale = Vector3.one;
				// Rows step down from the start position. For example, the third item (setNo 2)
				// sits at y = 100 + (-70 × 2) = 30.
				obj.transform.localPosition = new Vector3(itemInitPosition.x, itemInitPosition.y + itemInterval * setNo, itemInitPosition.z);
				obj.name = "Item" + setNo;
				UISprite icon = obj.transform.Find("Icon").GetComponent<UISprite>();
				// Plate-type rewards use the character atlas; every other type uses the item
				// atlas.
				icon.atlas = type == (int)Define.eItemType.plate ? AssetLoader.GetCharaAtlas() : AssetLoader.GetItemAtlas();
				icon.spriteName = MenuCommon.GetIconSprName(type, iid);
				obj.transform.Find("Name").GetComponent<UILabel>().text = MenuCommon.GetItemName(type, iid);
				obj.transform.Find("Num").GetComponent<UILabel>().text = "×" + num;
				obj.SetActive(true);
				setNo++;
			}
		}

		// メンバー（ダンジョンで上がったレベル）
		u_character[] party = new u_character[5];
		for (int i = 0; i < 5; i++)
		{
			// Empty party slots stay null in the array given to the member view.
			party[i] = ChocoboCommon.PartyData[i] != null ? ChocoboCommon.PartyData[i].Memoria : null;
		}
		memberStatus.Initialize(party);

		clearMission.Clear();
		if (ret_data.ContainsKey("clear_mission") && ret_data["clear_mission"] is string[])
		{
			// Mission ids arrive as strings and are converted to ints; a non-numeric id makes
			// Convert.ToInt32 throw.
			foreach (string id in (string[])ret_data["clear_mission"])
			{
				clearMission.Add(Convert.ToInt32(id));
			}
		}

		ChocoboCommon.IsUseTeleport = false;
		stat = eStat.Result;
	}

	private void failureClear(Dictionary<string, object> ret_data)
	{
		Menu_DownloadingScript.endIndicator();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
	}

	private void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startClear();
	}

	/// <summary>
	/// タップで次へ：達成したミッションがあれば見せてからメインメニューへ
	/// </summary>
	void OnClick()
	{
		// Taps while stat is Access or End fall through and do nothing.
		switch (stat)
		{
			case eStat.Result:
				SoundDrv.PlaySe("se1001");
				if (clearMission.Count > 0)
				{
					missionWindow.setClearChocoboMission(clearMission);
					stat = eStat.Mission;
				}
				else
				{
					backMenu();
				}
				break;
			case eStat.Mission:
				missionWindow.selectOk();
				backMenu();
				break;
		}
	}

	private void backMenu()
	{
		stat = eStat.End;
		// Restores the party that was fixed before the dungeon.
		Menu_PartyScript.ReturnFixParty();
		// ダンジョンの戦闘はクエストの戦闘データを使った：クエストの結果と同じく消す（残るとメニューが中断したクエストとして開く）
		QuestSave.Reset();
		SeqList.MainMenu.EntryLoading();
	}
}
