/*
 * Fetches the dungeon top data, stores it in shared static caches and hands the run values to a
 * ChocoboEntrance. start begins the request. On success, sccess rebuilds the dungeon unit list,
 * reads the run state into fields, refreshes the master tables, shop list and previous party, then
 * starts a coroutine that loads the theme and common asset bundles. The fields go to finishTopAPI
 * and the object is destroyed only after both bundles are present. A request failure or a bundle
 * error shows a dialog whose retry calls start again, which repeats the whole request.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チョコボトップ情報取得通信。
/// </summary>
public class Chocobo_top : API_ActionBase
{
	private API_Access apiAccessor;
	private ChocoboEntrance entranceObj;
	/// <summary>
	/// Cleared and refilled by each sccess, and the same list instance is passed to finishTopAPI.
	/// </summary>
	private List<int> clear_mission = new List<int>();
	/// <summary>
	/// Run state that sccess reads and passes unchanged to finishTopAPI. A key missing from the
	/// response leaves 0 or false.
	/// </summary>
	private bool is_first_play;
	private int player_max_floor;
	private int dungeon_floor_num;
	private int limit_day;
	private int limit_hour;
	private int limit_minute;
	private bool is_playing;

	//**********************************************************************
	/// <summary>
	/// 開始
	/// </summary>
	//**********************************************************************
	public void start(ChocoboEntrance entrance)
	{
		//通信開始処理
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		entranceObj = entrance;
        // apiAccessorクラスの取得と、APIへのアクセスを開始。
		apiAccessor = this.gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.CHOCOBO_TOP,null,sccess,failure, false, false);
	}

	//**********************************************************************
	/// <summary>
	/// 取得成功時コールバック。
	/// </summary>
	/// <param name="ret_data">
	/// 受け取ったレスポンス。
	/// </param>
	//**********************************************************************
	private void sccess(Dictionary<string, object> ret_data)
	{
		//プレミアムメモリア
		MenuCommon.UserUnit.Chocobo.Clear();
		// The dungeon unit list is rebuilt on every success. It is first filled from the server's
		// dungeon_memoria entries, keyed by unit Id, and then merged with the owned units.
		if (ret_data.ContainsKey("dungeon_memoria"))
		{
			Dictionary<string, object>[] lists = (Dictionary<string, object>[])ret_data["dungeon_memoria"];
			foreach (Dictionary<string, object> list in lists)
			{
				u_character chara_data = new u_character(list);
				// Add throws if dungeon_memoria holds two entries with the same Id.
				MenuCommon.UserUnit.Chocobo.Add(chara_data.Id, chara_data);
			}
		}
		// Material, Gilgamesh and support units are skipped. For any other owned unit, an existing
		// dungeon entry takes its over-fusion count, leader and premium skills, plus stats and
		// favorite flag; otherwise a copy of the owned unit is added.
		foreach (var pair in MenuCommon.UserUnit.PossData)
        {
			if(pair.Value.isMaterialMemoria () || pair.Value.isGilgamesh () || pair.Value.isSupport() == true)
			{
				continue;
			}

			//オーバーフュージョン数、リーダースキル（レベル）、プレミアムスキル、ステータスの反映。
			u_character chara = pair.Value;
			// The lookup uses the PossData key, while the write-back uses the dungeon unit's Id,
			// so the two are relied on to hold the same value.
			if (MenuCommon.UserUnit.Chocobo.ContainsKey(pair.Key))
			{
				//オーバーフュージョン数反映
				u_character chara_p = MenuCommon.UserUnit.Chocobo[pair.Key];
				chara_p.OverFusionNum = chara.OverFusionNum;
				chara_p.LeaderSkillId = chara.LeaderSkillId;
				chara_p.LeaderSkillLv = chara.LeaderSkillLv;
				chara_p.PremiumSkillID = chara.PremiumSkillID;
				chara_p.PlusHp = chara.PlusHp;
				chara_p.PlusStr = chara.PlusStr;
				chara_p.PlusAgi = chara.PlusAgi;
				chara_p.PlusInt = chara.PlusInt;
				chara_p.PlusLuk = chara.PlusLuk;
				chara_p.Favorite = chara.Favorite;
                MenuCommon.UserUnit.Chocobo[chara_p.Id] = chara_p;
			}
			else
			{
				// An owned unit absent from dungeon_memoria is added as a new u_character built
				// from it, keyed by its Id.
				MenuCommon.UserUnit.Chocobo.Add(chara.Id,new u_character(chara));
			}
		}

		//初回プレイ判定
		this.is_first_play = false;
		// Only the value 1 counts as a first play. Zero, any other number or a missing key gives
		// false.
		if (ret_data.ContainsKey("first_play"))
		{
			this.is_first_play = (Convert.ToInt32(ret_data["first_play"]) == 1);
		}
		//最大到達フロア
		this.player_max_floor = 0;
		if (ret_data.ContainsKey("player_max_floor"))
		{
			this.player_max_floor = Convert.ToInt32(ret_data["player_max_floor"]);
		}
		//ダンジョン最大フロア数
		this.dungeon_floor_num = 0;
		if (ret_data.ContainsKey("dungeon_floor_num"))
		{
			this.dungeon_floor_num = Convert.ToInt32(ret_data["dungeon_floor_num"]);
		}
		//ダンジョン剪定日時
		this.limit_day = 0;
		// The time limit arrives as separate day, hour and minute counts, and each defaults to 0
		// when absent.
		if (ret_data.ContainsKey("time_limit_day"))
		{
			this.limit_day = Convert.ToInt32(ret_data["time_limit_day"]);
		}
		this.limit_hour = 0;
		if (ret_data.ContainsKey("time_limit_hour"))
		{
			this.limit_hour = Convert.ToInt32(ret_data["time_limit_hour"]);
		}
		this.limit_minute = 0;
		if (ret_data.ContainsKey("time_limit_minute"))
		{
			this.limit_minute = Convert.ToInt32(ret_data["time_limit_minute"]);
		}

		//プレイ中
		this.is_playing = ret_data.ContainsKey("playing");
		//クリアしているミッション
		clear_mission.Clear();
		// Mission ids arrive as strings and each is converted, so "3" and "12" become 3 and 12. A
		// non-numeric string throws FormatException.
		if (ret_data.ContainsKey("clear_mission"))
		{
			string[] mlist = (string[])ret_data["clear_mission"];
			foreach (string mis in mlist)
			{
				this.clear_mission.Add(Convert.ToInt32(mis));
			}
		}

		//M_CHOCOBO_MISSION 検索結果格納用変数初期化
		if (MasterData.ChocoboMissionData == null)
		{
			MasterData.ChocoboMissionData = new Dictionary<int, m_chocobo_mission>();
		}
		// Missions are cleared on every success, so they hold only what this response supplies.
		// The other master tables below are updated key by key and keep any entries the response
		// omits.
		MasterData.ChocoboMissionData.Clear();

		//マスターデータ
		if (ret_data.ContainsKey("chocobo_master"))
		{
			Dictionary<string, object> masterlists = (Dictionary<string, object>)ret_data["chocobo_master"];
			//メモリア経験値マスタ
			if (masterlists.ContainsKey("m_unit_chocobo_lv"))
			{
				//M_UNIT_CHOCOBO_LV 検索結果格納用変数初期化
				if (MasterData.ChocoboUnitExp == null)
				{
					MasterData.ChocoboUnitExp = new Dictionary<int, m_unit_chocobo_lv>();
				}
				
				// A table is read only when its value is an array of rows; any other value leaves
				// the existing entries untouched. Existing levels are replaced and new ones are
				// added.
				if( masterlists["m_unit_chocobo_lv"] is Dictionary<string, object>[] )
				{
					Dictionary<string, object>[] chocobounitexp = (Dictionary<string, object>[])masterlists["m_unit_chocobo_lv"];
					foreach (Dictionary<string, object> exp_data in chocobounitexp)
					{
						int Lv = Convert.ToInt32(exp_data["lv"]);
						int Exp = Convert.ToInt32(exp_data["exp"]);
						if (MasterData.ChocoboUnitExp.ContainsKey(Lv))
						{
							MasterData.ChocoboUnitExp[Lv] = new m_unit_chocobo_lv { Lv = Lv, Exp = Exp };
						}
						else
						{
							MasterData.ChocoboUnitExp.Add(Lv, new m_unit_chocobo_lv { Lv = Lv, Exp = Exp });
						}
					}
				}
			}
			//ドロップアイテムマスタ
			if (masterlists.ContainsKey("m_unit_chocobo_item"))
			{
				// M_UNIT_CHOCOBO_ITEM 検索結果格納用変数初期化
				if (MasterData.ChocoboItemData == null)
				{
					MasterData.ChocoboItemData = new Dictionary<int, m_unit_chocobo_item>();
				}
				
				if( masterlists["m_unit_chocobo_item"] is Dictionary<string, object>[] )
				{
					Dictionary<string, object>[] chocobo_items = (Dictionary<string, object>[])masterlists["m_unit_chocobo_item"];
					foreach (Dictionary<string, object> chocobo_item in chocobo_items)
					{
						int ItemId = Convert.ToInt32(chocobo_item["id"]);
						string ItemName = Convert.ToString(chocobo_item["name"]);
						int ItemType = Convert.ToInt32(chocobo_item["type"]);
						string ItemInfo = Convert.ToString(chocobo_item["info"]);
						int ItemRare = Convert.ToInt32(chocobo_item["rare"]);
						// This uses the same upsert as the level table, so if an id repeats within
						// the response, the last row wins.
						if (MasterData.ChocoboItemData.ContainsKey(ItemId))
						{
							MasterData.ChocoboItemData[ItemId] = new m_unit_chocobo_item { Id = ItemId, Name = ItemName, Type = ItemType, Info = ItemInfo, Rare = ItemRare };
						}
						else
						{
							MasterData.ChocoboItemData.Add(ItemId, new m_unit_chocobo_item { Id = ItemId, Name = ItemName, Type = ItemType, Info = ItemInfo, Rare = ItemRare });
						}
					}
				}
			}
			//使用アイテムマスタ
			if (masterlists.ContainsKey("m_unit_chocobo_item_buff"))
			{
				// M_UNIT_CHOCOBO_ITEM_BUFF 検索結果格納用変数初期化
				if (MasterData.ChocoboBuffItemData == null)
				{
					MasterData.ChocoboBuffItemData = new Dictionary<int, m_unit_chocobo_item_buff>();
				}
				
				if( masterlists["m_unit_chocobo_item_buff"] is Dictionary<string, object>[] )
				{
					Dictionary<string, object>[] chocobo_buff_items = (Dictionary<string, object>[])masterlists["m_unit_chocobo_item_buff"];
					foreach (Dictionary<string, object> chocobo_item in chocobo_buff_items)
					{
						int ItemId = Convert.ToInt32(chocobo_item["id"]);
						string ItemName = Convert.ToString(chocobo_item["name"]);
						int ItemType = Convert.ToInt32(chocobo_item["type"]);
						// The server fields param, param_limit and exchange_id are stored as
						// Param, ParamLimit and ConvertChocoboId.
						int StatusUp = Convert.ToInt32(chocobo_item["param"]);
						int StatusUpLimit = Convert.ToInt32(chocobo_item["param_limit"]);
						int EquipChocoboId = Convert.ToInt32(chocobo_item["exchange_id"]);
						if (MasterData.ChocoboBuffItemData.ContainsKey(ItemId))
						{
							MasterData.ChocoboBuffItemData[ItemId] = new m_unit_chocobo_item_buff { Id = ItemId, Name = ItemName, Type = ItemType, Param = StatusUp, ParamLimit = StatusUpLimit, ConvertChocoboId = EquipChocoboId };
						}
						else
						{
							MasterData.ChocoboBuffItemData.Add(ItemId, new m_unit_chocobo_item_buff { Id = ItemId, Name = ItemName, Type = ItemType, Param = StatusUp, ParamLimit = StatusUpLimit, ConvertChocoboId = EquipChocoboId });
						}
					}
				}
			}
			//イベントマスタ
			if (masterlists.ContainsKey("m_chocobo"))
			{
				if (MasterData.ChocoboEventData == null)
				{
					MasterData.ChocoboEventData = new m_chocobo();
				}
				
				// The event master is a single row, not an array, and its fields overwrite the one
				// shared ChocoboEventData object. A missing or null field, or a non-numeric value,
				// throws before the remaining fields are set.
				if( masterlists["m_chocobo"] is Dictionary<string, object> )
				{
					Dictionary<string, object> _row = (Dictionary<string, object>)masterlists["m_chocobo"];
					MasterData.ChocoboEventData.eid = int.Parse(_row["eid"].ToString());
					MasterData.ChocoboEventData.group_id = int.Parse(_row["group_id"].ToString());
					MasterData.ChocoboEventData.title = _row["title"].ToString();
					MasterData.ChocoboEventData.floor_num = int.Parse(_row["floor_num"].ToString());
					MasterData.ChocoboEventData.bg_id = int.Parse(_row["bg_id"].ToString());
					MasterData.ChocoboEventData.op_text = _row["op_text"].ToString();
					MasterData.ChocoboEventData.stat = int.Parse(_row["stat"].ToString());
					MasterData.ChocoboEventData.guest_memoria = int.Parse(_row["guest_memoria"].ToString());
					MasterData.ChocoboEventData.floor_weight_ratio = int.Parse(_row["floor_weight_ratio"].ToString());
					MasterData.ChocoboEventData.gauge_down = int.Parse(_row["gauge_down"].ToString());
					MasterData.ChocoboEventData.asset_theme_file_name = _row["asset_theme_file_name"].ToString();
					MasterData.ChocoboEventData.theme_file_ver = int.Parse(_row["theme_file_ver"].ToString());
					MasterData.ChocoboEventData.asset_common_file_name = _row["asset_common_file_name"].ToString();
					MasterData.ChocoboEventData.common_file_ver = int.Parse(_row["common_file_ver"].ToString());
					MasterData.ChocoboEventData.start_date= _row["start_date"].ToString();
					MasterData.ChocoboEventData.end_date = _row["end_date"].ToString();
					MasterData.ChocoboEventData.use_ep = int.Parse(_row["use_ep"].ToString());
				}
			}
			//落ちているアイテムマスタ
			if (masterlists.ContainsKey("m_chocobo_item"))
			{
				if (MasterData.ChocoboDropItemData == null)
				{
					MasterData.ChocoboDropItemData = new Dictionary<int, m_chocobo_item>();
				}
				
				if( masterlists["m_chocobo_item"] is Dictionary<string, object>[] )
				{
					Dictionary<string, object>[] _rows = (Dictionary<string, object>[])masterlists["m_chocobo_item"];
					foreach (Dictionary<string, object> _row in _rows)
					{
						m_chocobo_item add_data = new m_chocobo_item();
						add_data.id = int.Parse(_row["id"].ToString());
						add_data.name = _row["name"].ToString();
						add_data.group_id = int.Parse(_row["group_id"].ToString());
						add_data.kind = int.Parse(_row["kind"].ToString());
						add_data.type = int.Parse(_row["type"].ToString());
						add_data.item_id = int.Parse(_row["item_id"].ToString());
                        // icon_id and effect_id may be null and then become empty strings; every
                        // other field must be present and non-null.
                        add_data.icon_id = (_row["icon_id"] == null) ? string.Empty : _row["icon_id"].ToString();
						add_data.effect_id = (_row["effect_id"] == null) ? string.Empty : _row["effect_id"].ToString();
						// take_back is true only when the value is exactly 1.
						add_data.take_back = int.Parse(_row["take_back"].ToString()) == 1 ? true : false;
						add_data.stock = int.Parse(_row["stock"].ToString());
						add_data.weight = int.Parse(_row["weight"].ToString());
						add_data.acc_weight = int.Parse(_row["acc_weight"].ToString());
						
						//辞書に突っ込む
						if (MasterData.ChocoboDropItemData.ContainsKey(add_data.id))
						{
							MasterData.ChocoboDropItemData[add_data.id] = add_data;
						}
						else
						{
							MasterData.ChocoboDropItemData.Add(add_data.id,add_data);
						}
					}
				}
			}
			//オプションマスタ
			if (masterlists.ContainsKey("m_chocobo_option"))
			{
				if (MasterData.ChocoboOptionData == null)
				{
					MasterData.ChocoboOptionData = new Dictionary<int, m_chocobo_option>();
				}
				
				if( masterlists["m_chocobo_option"] is Dictionary<string, object>[] )
				{
					Dictionary<string, object>[] chocobo_options = (Dictionary<string, object>[])masterlists["m_chocobo_option"];
					foreach (Dictionary<string, object> chocobo_option in chocobo_options)
					{
						
						int OptionId = Convert.ToInt32(chocobo_option["id"]);
						string OptionName = Convert.ToString(chocobo_option["name"]);
						int OptionType = Convert.ToInt32(chocobo_option["type"]);
						int OptionEp = Convert.ToInt32(chocobo_option["ep"]);
						int OptionLimit = Convert.ToInt32(chocobo_option["opt_limit"]);
						int OptionParam1 = Convert.ToInt32(chocobo_option["param1"]);
						int OptionParam2 = Convert.ToInt32(chocobo_option["param2"]);
						string OptionInfo = Convert.ToString(chocobo_option["info"]);
						
						if (MasterData.ChocoboOptionData.ContainsKey(OptionId))
						{
							MasterData.ChocoboOptionData[OptionId] = new m_chocobo_option { Id = OptionId, Name = OptionName, Type = OptionType, eP = OptionEp, Limit = OptionLimit, Param1 = OptionParam1, Param2 = OptionParam2, Info = OptionInfo };
						}
						else
						{
							MasterData.ChocoboOptionData.Add(OptionId, new m_chocobo_option { Id = OptionId, Name = OptionName, Type = OptionType, eP = OptionEp, Limit = OptionLimit, Param1 = OptionParam1, Param2 = OptionParam2, Info = OptionInfo});
						}
					}
				}
				//ミッション
				if (masterlists.ContainsKey("m_chocobo_mission"))
				{
					// This block sits inside the m_chocobo_option block, so missions load only
					// when the response also carries m_chocobo_option. Add throws if two rows
					// share an id.
					if (masterlists["m_chocobo_mission"] is Dictionary<string, object>[])
					{
						Dictionary<string, object>[] _rows = (Dictionary<string, object>[])masterlists["m_chocobo_mission"];
						foreach (Dictionary<string, object> _row in _rows)
						{
							int id = Convert.ToInt32(_row["id"]);
							string title = Convert.ToString(_row["title"]);
							// reward_category is cast straight to Define.eItemType, so the
							// server's numbers must match that enum's values.
							Define.eItemType reward_category = (Define.eItemType)Convert.ToInt32(_row["reward_category"]);
							int iid = Convert.ToInt32(_row["reward_iid"]);
							int quantity = Convert.ToInt32(_row["reward_quantity"]);
							// 辞書に追加
							MasterData.ChocoboMissionData.Add (id, new m_chocobo_mission (){ 
								Id = id, Title = title, Reward = new MenuCommon.ItemData {
									Type = reward_category, Id = iid, Amount = quantity
								}
							});
						}
					}
				}
			}
		}
		
		//ep shop
		Menu_ExaBattlia.ePShopList.Clear();
		// The shop list is emptied first, so a response without shop_ep leaves it empty.
		if (ret_data.ContainsKey("shop_ep"))
		{
			Dictionary<string, object>[] epLIST = (Dictionary<string, object>[])ret_data["shop_ep"];
			foreach (Dictionary<string, object> ep_shop_data in epLIST)
			{
				Menu_ExaBattlia.ePShop e_shop = new Menu_ExaBattlia.ePShop();
				e_shop.id = int.Parse (ep_shop_data ["id"].ToString ());
				e_shop.ep = int.Parse (ep_shop_data ["ep"].ToString ());
				e_shop.price = int.Parse (ep_shop_data ["price"].ToString ());
				Menu_ExaBattlia.ePShopList.Add (e_shop);
			}
		}
		
		//前回編成したパーティ情報を取得
		for (int i = 0; i < 5; i++)
		{
			// The previous party has five slots. They are reset to empty strings, and the leader
			// to 0, before the response is applied.
			Menu_ChocoboParty.beforeParty[i] = string.Empty;
		}
		Menu_ChocoboParty.beforeLeader = 0;
		if (ret_data.ContainsKey("before_party"))
		{
			// before_party must hold at least five entries, and empty or null slots stay empty.
			// before_leader is read only here, so it must come with before_party or the lookup
			// throws.
			string[] party_list = (string[])ret_data["before_party"];
			for (int i = 0; i < 5; i++)
			{
				if(false == string.IsNullOrEmpty(party_list[i])) {
					Menu_ChocoboParty.beforeParty [i] = party_list [i];
				}
			}

			Menu_ChocoboParty.beforeLeader = Convert.ToInt32(ret_data["before_leader"]);
		}

		// アセットバンドルロード処理
		assetBundleLoad();
	}

	/// <summary>
	/// TOP情報の取得が完了したのでアセットバンドルのダウンロードを開始。
	/// </summary>
	private void assetBundleLoad()
	{
		// Bundle loading runs as a coroutine so the downloads can span several frames.
		// finishTopAPI and cleanup run at its end, not here.
		StartCoroutine( IE_assetBundleLoad() );
	}

	//**********************************************************************
	/// <summary>
	/// アセットバンドルロード
	/// </summary>
	//**********************************************************************
	private IEnumerator IE_assetBundleLoad()
	{
		// The cache cannot be used until Caching.ready is true, so the coroutine waits one frame
		// at a time.
		while( !Caching.ready )
		{
			yield return 1;
		}

		// AssetBundleをダウンロードして、Cacheに保存する
		if( ChocoboMap.assetTheme == null ) {
			string url = DefineURL.AssetBundleURL + "chocobodungeon/" + MasterData.ChocoboEventData.asset_theme_file_name;
			Utility.Log("AssetBundleURL : " + url);
			// LoadFromCacheOrDownload reuses a cached copy for the same URL and version number,
			// and downloads again when the version changes.
			WWW www = WWW.LoadFromCacheOrDownload( url, MasterData.ChocoboEventData.theme_file_ver );
			yield return www;
			if( www.error == null ) {
				ChocoboMap.assetTheme = www.assetBundle;
			}
			else
			{
				// On error, the data already parsed stays in the static caches. The dialog's retry
				// restarts the whole top request, not just this download.
				Utility.Log(www.error);
				Utility.Log("AssetBundle Load Error");
				// リトライ
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
				MainMenuScript.closeMenuInputMask();
				endIndicator();
				yield break;	// 終了
			}
		}
		
		// AssetBundleをダウンロードして、Cacheに保存する
		if( ChocoboMap.assetCommon == null ) {
			string url = DefineURL.AssetBundleURL + "chocobodungeon/" + MasterData.ChocoboEventData.asset_common_file_name;
			Utility.Log("AssetBundleURL : " + url);
			WWW www = WWW.LoadFromCacheOrDownload( url, MasterData.ChocoboEventData.common_file_ver );
			yield return www;
			if( www.error == null ) {
				ChocoboMap.assetCommon = www.assetBundle;
			}
			else
			{
				Utility.Log(www.error);
				Utility.Log("AssetBundle Load Error");
				// リトライ
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
				MainMenuScript.closeMenuInputMask();
				endIndicator();
				yield break;	// 終了
			}
		}

		// Both bundles are loaded at this point, so the run state gathered in sccess is handed to
		// the entrance before teardown.
		entranceObj.finishTopAPI(
			this.is_first_play,
			this.player_max_floor,
			this.dungeon_floor_num,
			this.limit_day,
			this.limit_hour,
			this.limit_minute,
			this.is_playing,
			this.clear_mission
		);

		//通信終了処理
		cleanup();
	}

	//**********************************************************************
	/// <summary>
	/// 取得失敗時コールバック
	/// </summary>
	/// <param name="ret_data">
	/// 受け取ったレスポンス
	/// </param>
	//**********************************************************************
	private void failure(Dictionary<string, object> ret_data)
	{
        // Error -1 offers a return to the quest menu through back. Any other error code, or no
        // error key, offers retry with message 65.
        if (ret_data.ContainsKey("error"))
        {
            int errorNumber = Convert.ToInt32(ret_data["error"]);
            switch (errorNumber)
            {
            case -1:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[119], Vector2.zero, gameObject, "back", "OK");
                break;
            default:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
                break;
            }
        }
        else
        {
            //リトライ確認ダイアログを呼び出して通信を開始する
            Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
        }
		
		// The mask and indicator are lifted so the dialog accepts input.
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	//**********************************************************************
	/// <summary>
	/// リトライボタン時コールバック
	/// </summary>
	//**********************************************************************
	private void retry()
	{
		SoundDrv.PlaySe( "se1001" );
        Utility.HideUtilityWindow();
		// The stored entrance is reused, and start adds another API_Access component and resends
		// the request.
		start(entranceObj);
	}

	//**********************************************************************
	/// <summary>
	/// インエリアメニューOKボタン時コールバック
	/// </summary>
	//**********************************************************************
	private void back()
	{
		SoundDrv.PlaySe( "se1001" );
		// This leaves for the quest menu and destroys the object without notifying the entrance.
		FooterMenuScript.footerFunc(MenuCommon.MenuType.Quest);
		cleanup();
	}

	//**********************************************************************
	/// <summary>
	/// クリアアップ
	/// </summary>
	//**********************************************************************
	private void cleanup()
	{
		endIndicator();
        Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		// Destroying the gameObject also removes the API_Access components that start added.
		Destroy( this.gameObject );
	}

}
