/*
 * Restores the player's whole local state from the server in one request and rebuilds the static
 * MenuCommon user containers from it. startSet posts an empty body through an API_Access component
 * added to this GameObject. The success callback decrypts the "returnData" string, parses it as
 * JSON, and refills core stats, points, units, parties, items, quest progress, stock, mastery,
 * guild quests and titles in place. On a first play it then writes the save file and starts asset
 * downloading, marks slot 0 of Menu_DownloadingScript.UserDataDLChecker and destroys the
 * GameObject. A failure keeps the object alive and offers a retry, which reruns startSet with the
 * same first-play flag.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

// プレイヤー情報取得関数
public class Save_restorelocal : API_ActionBase
{
    private API_Access apiAccessor = null;
    private Dictionary<string, object> postData = null;

    /// <summary>
    /// Kept so that setSccess knows whether to save and start the download, and so that retry can
    /// repeat the request with the same value.
    /// </summary>
    private bool isFirstPlay = false;

    //==========================================================================================

    public void startSet(bool is_first_play)
    {
        // Stored before the request starts, because both callbacks read it later.
        this.isFirstPlay = is_first_play;

        apiAccessor = gameObject.AddComponent<API_Access>();
        postData = new Dictionary<string, object>();
        // The post body is empty; the server response is handled only through the two delegates,
        // setSccess on success and setFailure on failure.
        apiAccessor.StartAccess(DefineURL.Save_restorelocal, postData, new DelegateSuccess(setSccess), new DelegateFailure(setFailure), false, false);
    }

    //==========================================================================================

    private void setSccess(Dictionary<string, object> ret_data)
    {
        // 暗号解除
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        // The response carries its payload encrypted under "returnData"; the key string comes from
        // UTF-8 decoding the bytes that Utility.getByte(1) returns, and the decrypted text is the
        // JSON parsed on the next line.
        string json_text = AESCrypt.DecryptString(ret_data["returnData"].ToString(), encoding.GetString(Utility.getByte(1)));

        // jsonデータ
        ret_data = JsonReader.Deserialize<Dictionary<string, object>>(json_text);

        // ユーザー設定
        if (MenuCommon.UserCore == null)
        {
            // The container is created only when missing, and an existing one is refilled field by
            // field, so anything already holding this object sees the new values.
            MenuCommon.UserCore = new UserData.Core();
        }

        // The "core" and "point" sections are read without a ContainsKey check, so a response
        // lacking either throws at the indexer. Convert.ToInt32 turns a null value into 0.
        Dictionary<string, object> core = (Dictionary<string, object>)ret_data["core"];
        MenuCommon.UserCore.Exp = System.Convert.ToInt32(core["exp"]);
        MenuCommon.UserCore.Rank = System.Convert.ToInt32(core["rank"]);
        MenuCommon.UserCore.RankMax = System.Convert.ToInt32(core["rank_max"]);
        MenuCommon.UserCore.Stamina = System.Convert.ToInt32(core["stamina"]);
        MenuCommon.UserCore.StaminaMax = System.Convert.ToInt32(core["stamina_max"]);
        System.DateTime time;
        // Convert.ToString turns a null value into an empty string, which TryParse rejects, so a
        // missing or unparseable time leaves StaminaUseTime null rather than a default date.
        if (System.DateTime.TryParse(System.Convert.ToString(core["stamina_use_time"]), out time))
        {
            MenuCommon.UserCore.StaminaUseTime = time;
        }
        else
        {
            MenuCommon.UserCore.StaminaUseTime = null;
        }
        // The same DateTime variable is reused for every parse in this method; each success branch
        // copies it out immediately, so later parses do not disturb earlier results.
        if (System.DateTime.TryParse(System.Convert.ToString(core["plate_search"]), out time))
        {
            MenuCommon.UserCore.PlateSearch = time;
        }
        else
        {
            MenuCommon.UserCore.PlateSearch = null;
        }
        Utility.Log("PlateSearch--------------------------------------> " + MenuCommon.UserCore.PlateSearch);
        MenuCommon.UserCore.UserName = System.Convert.ToString(core["name"]);
        MenuCommon.UserCore.StaminaInterval = System.Convert.ToInt32(core["stamina_interval"]);
        MenuCommon.UserCore.HarvestInterval = System.Convert.ToInt32(core["harvest_interval"]);

        // ポイント所持設定
        if (MenuCommon.UserPoint == null)
        {
            MenuCommon.UserPoint = new UserData.Point();
        }

        Dictionary<string, object> point = (Dictionary<string, object>)ret_data["point"];
        MenuCommon.UserPoint.Gil = System.Convert.ToInt32(point["gil"]);
        MenuCommon.UserPoint.Gem = System.Convert.ToInt32(point["gem"]);
        MenuCommon.UserPoint.FriendPoint = System.Convert.ToInt32(point["friend_point"]);
        // Reads six counters, element0 to element5, into Element[0..5] of the existing array; that
        // array must already hold at least six slots.
        for (int i = 0; i < 6; i++)
        {
            MenuCommon.UserPoint.Element[i] = System.Convert.ToInt32(point["element" + i.ToString()]);
        }
        MenuCommon.UserPoint.MogPoint = System.Convert.ToInt32(point["mog_point"]);
        MenuCommon.UserPoint.MogGoldTicket = System.Convert.ToInt32(point["mog_gold_ticket"]);
        MenuCommon.UserPoint.MogSilverTicket = System.Convert.ToInt32(point["mog_silver_ticket"]);
        MenuCommon.UserPoint.MogNut = System.Convert.ToInt32(point["mog_nut"]);
        MenuCommon.UserPoint.Frog = System.Convert.ToInt32(point["frog"]);

        // メモリア設定
        if (MenuCommon.UserUnit == null)
        {
            MenuCommon.UserUnit = new UserData.Unit();
        }

        // Cleared unconditionally, so a response without "unit" leaves the player with no owned
        // units instead of keeping the old ones.
        MenuCommon.UserUnit.PossData.Clear();
        if (ret_data.ContainsKey("unit"))
        {
            // The cast expects the JSON reader to have produced a typed array of dictionaries for
            // "unit"; the same holds for every list section below.
            Dictionary<string, object>[] poss_unit = (Dictionary<string, object>[])ret_data["unit"];
            foreach (Dictionary<string, object> poss_unit_element in poss_unit)
            {
                u_character u_chara = new u_character(poss_unit_element);
                // Keyed by the unit's Id; two entries with the same Id make Dictionary.Add throw
                // and stop the restore partway.
                MenuCommon.UserUnit.PossData.Add(u_chara.Id, u_chara);
            }
        }

        // If the restored save owns at least one unit while Tutorial2 is still at 0, progress is
        // moved to 11 and saved at once, so a restored player is not sent back to the start of
        // that tutorial.
        if (MenuCommon.UserUnit.PossData.Count > 0 && MenuCommon.Tutorial2.Progress == 0)
        {
            MenuCommon.Tutorial2.Progress = 11;
            MenuCommon.SaveTutorial();
        }

        // 編成設定
        if (ret_data.ContainsKey("party"))
        {
            // Both branches clear PartyData first, so the parties are always replaced, never
            // merged with the old ones.
            MenuCommon.UserUnit.PartyData.Clear();
            Dictionary<string, object>[] poss_party = (Dictionary<string, object>[])ret_data["party"];
            foreach (Dictionary<string, object> poss_party_element in poss_party)
            {
                u_user_party u_party = new u_user_party();
                u_party.Pid = System.Convert.ToInt32(poss_party_element["pid"]);
                // Each party has four character slots, chara0 to chara3, and each slot owns five
                // memoria keys, so equip[i] lines up with chara[i]; for example equip[2][4] comes
                // from "memoria2_slot4".
                for (int i = 0; i < 4; i++)
                {
                    u_party.chara.Add(System.Convert.ToString(poss_party_element["chara" + i.ToString()]));

                    List<string> memoria_temp = new List<string>();
                    for (int j = 0; j < 5; j++)
                    {
                        memoria_temp.Add(System.Convert.ToString(poss_party_element["memoria" + i.ToString() + "_slot" + j.ToString()]));
                    }
                    u_party.equip.Add(memoria_temp);
                }
                u_party.LeaderIndex = System.Convert.ToInt32(poss_party_element["l_index"]);
                // Exactly five support entries are appended, with an empty string wherever a key
                // is absent, so support indexes 0 to 4 stay aligned even when the server sends
                // fewer keys.
                for (int i = 0; i < 5; i++)
                {
                    string paramName = "support" + i.ToString();
                    if (poss_party_element.ContainsKey(paramName))
                    {
                        u_party.support.Add(System.Convert.ToString(poss_party_element[paramName]));
                    }
                    else
                    {
                        u_party.support.Add(string.Empty);
                    }
                }

                MenuCommon.UserUnit.PartyData.Add(u_party.Pid, u_party);
            }
        }
        else
        {
            // Without party data, one blank party with Pid 0 is built in the same shape as a
            // server party: four empty characters, each with five empty memoria slots, leader
            // index 0 and five empty supports. This lets code that indexes those lists work
            // unchanged.
            MenuCommon.UserUnit.PartyData.Clear();
            u_user_party u_party = new u_user_party();
            u_party.Pid = 0;
            for (int i = 0; i < 4; i++)
            {
                u_party.chara.Add(string.Empty);

                List<string> memoria_temp = new List<string>();
                for (int j = 0; j < 5; j++)
                {
                    memoria_temp.Add(string.Empty);
                }
                u_party.equip.Add(memoria_temp);
            }
            u_party.LeaderIndex = 0;
            for (int i = 0; i < 5; i++)
            {
                u_party.support.Add(string.Empty);
            }

            MenuCommon.UserUnit.PartyData.Add(u_party.Pid, u_party);
        }

        // When the key is absent, CurrentPartyNo keeps its previous value and is not reset.
        if (ret_data.ContainsKey("current_party"))
        {
            MenuCommon.UserUnit.CurrentPartyNo = System.Convert.ToInt32(ret_data["current_party"]);
        }

        // アイテム設定
        if (MenuCommon.UserItem == null)
        {
            MenuCommon.UserItem = new UserData.Item();
        }

        // Cleared before the optional refill, so a missing "item" section leaves no items;
        // duplicate Ids throw, as they do for units.
        MenuCommon.UserItem.PossData.Clear();
        if (ret_data.ContainsKey("item"))
        {
            Dictionary<string, object>[] poss_item = (Dictionary<string, object>[])ret_data["item"];
            foreach (Dictionary<string, object> poss_item_element in poss_item)
            {
                u_item u_item = new u_item(poss_item_element);
                MenuCommon.UserItem.PossData.Add(u_item.Id, u_item);
            }
        }

        // クエスト進捗データ
        MenuCommon.UserCore.QuestProgress.Clear();
        // QuestProgress was cleared just above, so every quest group entry comes only from this
        // response.
        if (ret_data.ContainsKey("quest_progress"))
        {
            Dictionary<string, object>[] quest_progress = (Dictionary<string, object>[])ret_data["quest_progress"];
            foreach (Dictionary<string, object> quest_progress_element in quest_progress)
            {
                u_quest_progress qp = new u_quest_progress();
                qp.GroupID = System.Convert.ToInt32(quest_progress_element["group_id"]);
                qp.Lv = System.Convert.ToInt32(quest_progress_element["lv"]);
                qp.ClearNum = System.Convert.ToInt32(quest_progress_element["clear_num"]);
                if (System.DateTime.TryParse(System.Convert.ToString(quest_progress_element["upd_date"]), out time))
                {
                    qp.UpdDate = time;
                }
                else
                {
                    // An unparseable update date falls back to the device's current local time
                    // rather than leaving the entry undated.
                    qp.UpdDate = System.DateTime.Now;
                }

                qp.Mission = new List<u_quest_progress.u_quest_mission>();
                if (quest_progress_element.ContainsKey("mission_list"))
                {
                    Dictionary<string, object>[] mission_list = (Dictionary<string, object>[])quest_progress_element["mission_list"];
                    foreach (Dictionary<string, object> mission_list_element in mission_list)
                    {
                        u_quest_progress.u_quest_mission mission = new u_quest_progress.u_quest_mission();

                        mission.MissionId = System.Convert.ToString(mission_list_element["id"]);
                        // Only the number 1 marks a mission as daily; any other value makes it a
                        // one-time mission.
                        mission.IsDaily = System.Convert.ToInt32(mission_list_element["daily"]) == 1;
                        mission.ClearDate = null;
                        mission.IsClear = false;

                        // For each mission, the clear records of the same quest group are scanned
                        // for a matching mission_id, and the first match decides the state. A
                        // non-daily mission counts as cleared if any record matches. A daily
                        // mission counts as cleared only if the record's date is today.
                        if (quest_progress_element.ContainsKey("mission_clear_list"))
                        {
                            Dictionary<string, object>[] mission_clear_list = (Dictionary<string, object>[])quest_progress_element["mission_clear_list"];
                            foreach (Dictionary<string, object> mission_clear_list_element in mission_clear_list)
                            {
                                if (mission.MissionId == System.Convert.ToString(mission_clear_list_element["mission_id"]))
                                {
                                    if (mission.IsDaily)
                                    {
                                        if (System.DateTime.TryParse(System.Convert.ToString(mission_clear_list_element["clear_date"]), out time))
                                        {
                                            mission.ClearDate = time;
                                            // Compares calendar dates in local time. For example,
                                            // a clear_date from yesterday at 23:59 sets ClearDate
                                            // but leaves IsClear false, so the daily mission shows
                                            // as open again.
                                            if (mission.ClearDate.Value.Year == System.DateTime.Today.Year &&
                                                mission.ClearDate.Value.Month == System.DateTime.Today.Month &&
                                                mission.ClearDate.Value.Day == System.DateTime.Today.Day)
                                            {
                                                mission.IsClear = true;
                                            }
                                        }
                                        else
                                        {
                                            // An unparseable clear date leaves ClearDate null, and
                                            // IsClear stays false from its initial value above.
                                            mission.ClearDate = null;
                                        }
                                    }
                                    else
                                    {
                                        mission.IsClear = true;
                                    }

                                    // Stops at the first matching record, so any later duplicate
                                    // records for the same mission are ignored.
                                    break;
                                }
                            }
                        }

                        qp.Mission.Add(mission);
                    }
                }

                MenuCommon.UserCore.QuestProgress.Add(qp);
            }
        }

        // These inventory and limit values are optional; when a key is missing, the previous value
        // is kept rather than reset.
        if (ret_data.ContainsKey("character_inventory"))
        {
            MenuCommon.UserUnit.InventoryNum = System.Convert.ToInt32(ret_data["character_inventory"]);
        }

        if (ret_data.ContainsKey("item_inventory"))
        {
            MenuCommon.UserItem.InventoryNum = System.Convert.ToInt32(ret_data["item_inventory"]);
        }

        if (ret_data.ContainsKey("character_inventory_quest"))
        {
            MenuCommon.UserUnit.InventoryNum_Quest = System.Convert.ToInt32(ret_data["character_inventory_quest"]);
        }

        if (ret_data.ContainsKey("item_inventory_quest"))
        {
            MenuCommon.UserItem.InventoryNum_Quest = System.Convert.ToInt32(ret_data["item_inventory_quest"]);
        }

        if (ret_data.ContainsKey("edit_support_max"))
        {
            MenuCommon.UserUnit.OrganizeSupportNum = System.Convert.ToInt32(ret_data["edit_support_max"]);
        }

        if (ret_data.ContainsKey("leader_memoria"))
        {
            MenuCommon.UserUnit.LeaderID = System.Convert.ToString(ret_data["leader_memoria"]);
        }

        // リーダーメモリアの所持設定
        MenuCommon.UserItem.LeaderItemID.Clear();
        // LeaderItemID was cleared just above; this section is cast to a plain string array,
        // unlike the dictionary-array sections.
        if (ret_data.ContainsKey("leader_memoria_item"))
        {
            string[] leader_memoria_item = (string[])ret_data["leader_memoria_item"];
            foreach (string element in leader_memoria_item)
            {
                MenuCommon.UserItem.LeaderItemID.Add(element);
            }
        }

        // ストック
        MenuCommon.UserItem.Stock.Clear();
        if (ret_data.ContainsKey("stock"))
        {
            Dictionary<string, object>[] stock = (Dictionary<string, object>[])ret_data["stock"];
            foreach (Dictionary<string, object> stock_element in stock)
            {
                u_stock s = new u_stock(stock_element);
                // Stock is keyed by each entry's Id; a repeated Id throws at Add.
                MenuCommon.UserItem.Stock.Add(s.Id, s);
            }
        }

        // Mastery
        MenuCommon.UserUnit.Mastery.Clear();
        // Mastery is two levels deep: the entry Id maps to a dictionary keyed by weapon. For
        // example, entries (Id 5, Weapon 1) and (Id 5, Weapon 2) both go under Mastery[5]. A
        // repeated weapon under the same Id throws.
        if (ret_data.ContainsKey("gilgamesh"))
        {
            Dictionary<string, object>[] gilgamesh = (Dictionary<string, object>[])ret_data["gilgamesh"];
            foreach (Dictionary<string, object> gilgamesh_element in gilgamesh)
            {
                u_gilgamesh g = new u_gilgamesh(gilgamesh_element);
                if (!MenuCommon.UserUnit.Mastery.ContainsKey(g.Id))
                {
                    // The inner dictionary is created the first time an Id appears, so later
                    // entries with that Id add to it.
                    MenuCommon.UserUnit.Mastery[g.Id] = new Dictionary<int, u_gilgamesh>();
                }

                MenuCommon.UserUnit.Mastery[g.Id].Add(g.Weapon, g);
            }
        }

        // ギルド開放
        MenuCommon.UserCore.GilQuest.Clear();
        if (ret_data.ContainsKey("gil_quest"))
        {
            Dictionary<string, object>[] mastery_quest = (Dictionary<string, object>[])ret_data["gil_quest"];
            foreach (Dictionary<string, object> element in mastery_quest)
            {
                u_quest_gil gil = new u_quest_gil(element);
                // Guild quests are keyed by Gid; the list was cleared above, so absent data leaves
                // it empty.
                MenuCommon.UserCore.GilQuest.Add(gil.Gid, gil);
            }
        }

        // 称号
        MenuCommon.UserCore.PlayerTitle.Clear();
        if (ret_data.ContainsKey("title"))
        {
            Dictionary<string, object>[] title = (Dictionary<string, object>[])ret_data["title"];
            foreach (Dictionary<string, object> title_element in title)
            {
                MenuCommon.UserCore.PlayerTitle.Add(System.Convert.ToInt32(title_element["title_id"]));
            }
        }
        // Unlike the inventory values, the selected title is reset to 0 first, so a response
        // without "now_title" clears the previous selection.
        MenuCommon.UserCore.NowTitle = 0;
        if (ret_data.ContainsKey("now_title"))
        {
            MenuCommon.UserCore.NowTitle = System.Convert.ToInt32(ret_data["now_title"]);
        }

        // Only on a first play: the current UserSave is written to the encrypted save file, the
        // asset load window opens, and the download flow switches to the DLAssets phase through
        // the Menu_DownloadingScript component on DownloadingScriptObject.
        if (this.isFirstPlay)
        {
            SaveLoadUtility.SaveBinary(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);

            AssetLoadWindow.LoadStart(-1, true);
            Menu_DownloadingScript.FlowPhase = Menu_DownloadingScript.DLMenuPhase.DLAssets;
            Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispDLAsset();
        }

        // Marked after every fully parsed response, whatever the first-play flag, so the download
        // flow can see that this piece of user data has arrived.
        Menu_DownloadingScript.UserDataDLChecker[0] = true;

        // Destroying the GameObject also removes the API_Access component added in startSet.
        cleanup();
    }

    private void setFailure(Dictionary<string, object> ret_data)
    {
        // The window shows text entry 65 with a "Retry" button that names the "retry" method on
        // this GameObject, plus a "No" label. The object is not destroyed here, so retry can still
        // run.
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
            MenuCommon.WindowTextDataDict[65],
            Vector2.zero,
            gameObject, "retry", "リトライ", null, null, "いいえ");
    }

    //----------------------------------

    private void cleanup()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Hides the window and starts the whole request again; each run builds a new post body and
    /// adds another API_Access component.
    /// </summary>
    private void retry()
    {
        Utility.HideUtilityWindow();
        startSet(this.isFirstPlay);
    }
}
