/*
 * Fetches resume data and prepares the download menu from it. When the reply has a "leader", it
 * rebuilds the guest character, its equipped items, its mastery skill, the continue count and the
 * premium asset versions, then calls resumeQuest. Otherwise it calls entryNext. In both cases the
 * frog values are copied from QuestResData.resumeQuest before the object destroys itself.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class Quest_getresumequest : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Menu_DownloadingScript downloadMenu;

	public Quest_getresumequest()
	{
	}
	
	public void startGet(Menu_DownloadingScript dl_menu)
	{
		apiAccessor = gameObject.AddComponent<API_Access>();
		startIndicator();
		downloadMenu = dl_menu;
		apiAccessor.StartAccess(DefineURL.Quest_getresumequest, null, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false);
	}
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
		// Battle master data is updated whenever the reply includes it, whether or not a leader is
		// present.
		if(ret_data.ContainsKey("battle_master"))
		{
			MasterData.updateBattleMaster((Dictionary<string, object>)ret_data["battle_master"], false);
		}

		if(ret_data.ContainsKey("leader"))
		{
			Dictionary<string, object> leader = (Dictionary<string, object>)ret_data["leader"];
			
			Menu_GuestSelectScript.GuestCharacterData = new u_character((Dictionary<string, object>)leader["memoria"]);
			if(Menu_GuestSelectScript.GuestItem == null)
			{
				Menu_GuestSelectScript.GuestItem = new List<u_item>();
			}
			// The shared guest item list is created once and emptied here, so items from an
			// earlier guest do not remain.
			Menu_GuestSelectScript.GuestItem.Clear();
			// Slots memoria_slot0 to memoria_slot4 are checked and a missing slot is skipped, so
			// three present slots give three items with no gaps.
			for(int i=0; i<5; i++)
			{
				string csSlotKey = string.Format("memoria_slot{0}", i);
				//装備記憶石全部fを取得
				if(leader.ContainsKey(csSlotKey) == true)
				{
					Menu_GuestSelectScript.GuestItem.Add(new u_item((Dictionary<string, object>)leader[csSlotKey]));
				}
			}
			// Stays -1 unless the reply carries "gilgamesh".
			Menu_GuestSelectScript.GuestCharacterMasterySkill = -1;
			if(leader.ContainsKey("gilgamesh"))
			{
				Menu_GuestSelectScript.GuestCharacterMasterySkill = Convert.ToInt32(leader["gilgamesh"]);
			}
			
			// continue_num is read only when a leader is present.
			if(ret_data.ContainsKey("continue_num"))
			{
				QuestResData.continueNum = Convert.ToInt32(ret_data["continue_num"]);
			}
			
			// All five entries start with an empty directory and version 0, and resumeQuest
			// receives these defaults when premium_skill_ver is absent.
			MenuCommon.PremiumAssetVer[] premiumVer = new MenuCommon.PremiumAssetVer[5];
			for(int i=0; i<5; i++)
			{
				premiumVer[i] = new MenuCommon.PremiumAssetVer{
					Directory = string.Empty,
					Version = 0
				};
			}
			
			if(ret_data.ContainsKey("premium_skill_ver"))
			{
				Dictionary<string, object>[] premiumVerJsonArray = (Dictionary<string, object>[])ret_data["premium_skill_ver"];
				// Entries 0 through 4 of the reply array are read, and each replaces its default.
				for(int i=0; i<5; i++)
				{
					premiumVer[i] = new MenuCommon.PremiumAssetVer{
						Directory = Convert.ToString(premiumVerJsonArray[i]["dir"]),
						Version = Convert.ToInt32(premiumVerJsonArray[i]["ver"])
					};
				}
			}
			
			downloadMenu.resumeQuest(premiumVer);
		}
		else
		{
			downloadMenu.entryNext();
		}
		
		
		QuestResData.userFrog = QuestResData.resumeQuest.userFrog;
		QuestResData.guestFrog = QuestResData.resumeQuest.guestFrog;
		
		cleanup();
	}

	private void getFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
	}

	private void cleanup()
	{
		endIndicator();
		Destroy (gameObject);
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		startGet(downloadMenu);
	}

}
