/*
 * Fetches the current event parameters and copies them into static state read by the menus.
 * startGet adds an API_Access component, remembers the optional download screen, shows the
 * indicator and posts the launch URL when one exists. getSccess writes the following into
 * MenuCommon, MasterData and MainMenuScript statics, then destroys the GameObject: quest
 * multipliers, event texts, end times, limited-quest lists, gacha button states, point counts and
 * any collaboration reward. Passing a download screen or not selects how festa data is handled. On
 * failure, the retry option calls startGet again with the same screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// イベントパラメータ取得
/// </summary>
public class EventParam_fetch : API_ActionBase
{
	// ID認証のためのアクセサ
	private API_Access apiAccessor;

	// ダウンロード中の画面
	private Menu_DownloadingScript downloadMenu;

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="dl_menu">完了を通知するダウンロード中の画面</param>
	public void startGet(Menu_DownloadingScript dl_menu = null)
	{
		apiAccessor = gameObject.AddComponent<API_Access>();
		downloadMenu = dl_menu;
		startIndicator();

		// URLスキームの取得
		PictlogicaPlugins.copyUrlScheme();

		// パラメータ作成
		var postData = new Dictionary<string, object>();
		postData.Clear();

        // 招待リンク経由で起動
		if(!string.IsNullOrEmpty(PictlogicaPlugins.Url))
		{
			// URLスキームの取得
			postData.Add("url", PictlogicaPlugins.Url);
		}

		// APIアクセス
		apiAccessor.StartAccess( DefineURL.EventParam_feath, postData, new DelegateSuccess( getSccess ), new DelegateFailure( getFailure ), false, false );
	}

	/// <summary>
	/// 完了～ イベントパラメータ取得完了時
	/// </summary>
	private void getSccess(Dictionary<string, object> ret_data)
	{
		// Every multiplier key from "rq_stamina" to "alchemy_excellent" is required: a missing key
		// throws, while a null value converts to 0.
		var userData = (Dictionary<string, object>)ret_data["returnData"];

		// イベント情報
		MenuCommon.EventParameter.NormalQuestStamina  = Convert.ToDecimal(userData["rq_stamina"]);		// 通常クエスト開催倍率（スタミナ消費）
		MenuCommon.EventParameter.NormalItemDrop = Convert.ToDecimal(userData["rq_itemdrop"]);			// 通常クエスト開催倍率（星発生）
		MenuCommon.EventParameter.NormalQuestGil = Convert.ToDecimal(userData["rq_gil"]);				// 通常クエスト開催倍率（G獲得）
		MenuCommon.EventParameter.NormalQuestElement = Convert.ToDecimal(userData["rq_ele"]);			// 通常クエスト開催倍率（因子獲得）
		MenuCommon.EventParameter.NormalQuestExp  = Convert.ToDecimal(userData["rq_exp"]);				// 通常クエスト開催倍率（EXP獲得）
		MenuCommon.EventParameter.NormalQuestEp = Convert.ToDecimal(userData["rq_ep"]);					// 通常クエスト開催倍率（EP獲得）
		MenuCommon.EventParameter.SpecialQuestStamina = Convert.ToDecimal(userData["sq_stamina"]);		// スペシャルクエスト開催倍率（スタミナ消費）
		MenuCommon.EventParameter.SpecialItemDrop = Convert.ToDecimal(userData["sq_itemdrop"]);			// スペシャルクエスト開催倍率（星発生）
		MenuCommon.EventParameter.SpecialQuestGil = Convert.ToDecimal(userData["sq_gil"]);				// スペシャルクエスト開催倍率（G獲得）
		MenuCommon.EventParameter.SpecialQuestElement  = Convert.ToDecimal(userData["sq_ele"]);		// スペシャルクエスト開催倍率（因子獲得）
		MenuCommon.EventParameter.SpecialQuestExp = Convert.ToDecimal(userData["sq_exp"]);				// スペシャルクエスト開催倍率（EXP獲得）
		MenuCommon.EventParameter.SpecialQuestEp = Convert.ToDecimal(userData["sq_ep"]);				// スペシャルクエスト開催倍率（EP獲得）
		MenuCommon.EventParameter.FusionExp = Convert.ToDecimal(userData["fusion_exp"]);				// 合成イベント発生
		MenuCommon.EventParameter.AlchemyExp = Convert.ToDecimal(userData["alchemy_exp"]);				// 錬成イベント発生
		// PlateFlag may be overwritten further down when the response also carries "bannerId".
		MenuCommon.EventParameter.PlateFlag = Convert.ToDecimal(userData["plate_flag"]);				// 新プレートイベント発生
		MenuCommon.EventParameter.FusionExcellent  = Convert.ToDecimal(userData["fusion_excellent"]);	// 合成できずにすすめないメモリアイベント発生にする
		MenuCommon.EventParameter.AlchemyExcellent = Convert.ToDecimal(userData["alchemy_excellent"]);	// 錬成できずにすすめないメモリアイベント発生にする

		// Both text lists are cleared first, so a response without "fusion_text" or "alchemy_text"
		// leaves them empty rather than holding old lines.
		MenuCommon.EventParameter.FusionText.Clear();
		if (userData.ContainsKey("fusion_text")) {
			// The value must be a string array; the cast throws for any other type.
			string[] text_data = (string[])userData["fusion_text"];
			for (int i = 0; i < text_data.Length; i++)
				MenuCommon.EventParameter.FusionText.Add(text_data[i]);
		}
		MenuCommon.EventParameter.AlchemyText.Clear();
		if (userData.ContainsKey("alchemy_text")) {
			string[] text_data = (string[])userData["alchemy_text"];
			for (int i = 0; i < text_data.Length; i++)
				MenuCommon.EventParameter.AlchemyText.Add(text_data[i]);
		}

		// A missing key and an unparsable string both leave FusionLimitedEnd null; TryParse reads
		// the text using the current culture's rules.
		if(userData.ContainsKey("fusion_time"))
		{
			DateTime tmp;
			if(DateTime.TryParse( System.Convert.ToString(userData["fusion_time"]), out tmp))
			{
				MenuCommon.EventParameter.FusionLimitedEnd = tmp;
			}
			else
			{
				MenuCommon.EventParameter.FusionLimitedEnd = null;
			}
		}
		else
		{
			MenuCommon.EventParameter.FusionLimitedEnd = null;
		}

		// This follows the same rule as the fusion end time.
		if(userData.ContainsKey("alchemy_time"))
		{
			DateTime tmp;
			if(DateTime.TryParse( System.Convert.ToString(userData["alchemy_time"]), out tmp))
			{
				MenuCommon.EventParameter.AlchemyLimitedEnd = tmp;
			}
			else
			{
				MenuCommon.EventParameter.AlchemyLimitedEnd = null;
			}
		}
		else
		{
			MenuCommon.EventParameter.AlchemyLimitedEnd = null;
		}

		// 限定クエストステータスのセット
		MasterData.ExclusiveEventData = new List<m_exclusive>();
		// ExclusiveEventData is replaced on every success, so it is left empty when
		// "quest_limited_status" is absent.
		if(userData.ContainsKey("quest_limited_status"))
		{
			var questLimited = (Dictionary<string, object>[])userData["quest_limited_status"];
			foreach(var limited in questLimited)
			{
				m_exclusive mst = new m_exclusive();

				// A missing "open_end" leaves OpenEnd at the m_exclusive default; only an
				// unparsable value is set to null explicitly.
				if(limited.ContainsKey("open_end"))
				{
					DateTime tmp;
					if(DateTime.TryParse( System.Convert.ToString(limited["open_end"]), out tmp))
					{
						mst.OpenEnd = tmp;
					}
					else
					{
						mst.OpenEnd = null;
					}
				}
				// Each multiplier, rank, group and info field is copied only when its key is
				// present; absent ones keep the m_exclusive defaults.
				if(limited.ContainsKey("stamina"))
					mst.Stamina = Convert.ToDecimal(limited["stamina"]); // 限定クエスト開催倍率（スタミナ消費）:LIMITED QUEST STATUS BACKUP現.スタミナ消費
				if(limited.ContainsKey("drop"))
					mst.ItemDrop = Convert.ToDecimal(limited["drop"]); // 限定クエスト開催倍率（星発生）:LIMITED QUEST STATUS BACKUP現.星発生
				if(limited.ContainsKey("gil"))
					mst.Gil = Convert.ToDecimal(limited["gil"]); // 限定クエスト開催倍率（G獲得）:LIMITED QUEST STATUS BACKUP現.G獲得
				if(limited.ContainsKey("element"))
					mst.Element = Convert.ToDecimal(limited["element"]); // 限定クエスト開催倍率（因子獲得）:LIMITED QUEST STATUS BACKUP現.因子獲得
				if(limited.ContainsKey("exp"))
					mst.Exp = Convert.ToDecimal(limited["exp"]); // 限定クエスト開催倍率（EXP獲得）:LIMITED QUEST STATUS BACKUP現.EXP獲得
				if(limited.ContainsKey("ep"))
					mst.Ep = Convert.ToDecimal(limited["ep"]); // 限定クエスト開催倍率（EP獲得）:LIMITED QUEST STATUS BACKUP現.EP獲得

				if(limited.ContainsKey("boost_end"))
				{
					DateTime tmp;
					if(DateTime.TryParse( System.Convert.ToString(limited["boost_end"]), out tmp))
					{
						mst.BoostedEnd = tmp;
					}
					else
					{
						mst.BoostedEnd = null;
					}
				}

				if(limited.ContainsKey("low_rank"))
					mst.LowerRank = Convert.ToInt32(limited["low_rank"]);
				if(limited.ContainsKey("up_rank"))
					mst.UpperRank = Convert.ToInt32(limited["up_rank"]);
				if(limited.ContainsKey("group_id"))
					mst.GroupID = Convert.ToInt32(limited["group_id"]);
				if(limited.ContainsKey("info_text"))
					mst.Info = Convert.ToString(limited["info_text"]);

				MasterData.ExclusiveEventData.Add(mst);
			}
		}

		// 限定クエストステータスのセット
		MasterData.ExclusiveLimited0Data = new List<m_exclusive>();
		// Entries in this second list carry only a group id and an opening start time.
		if(userData.ContainsKey("quest_limited0_list"))
		{
			var questLimited0 = (Dictionary<string, object>[])userData["quest_limited0_list"];
			foreach(var limited in questLimited0)
			{
				m_exclusive mst = new m_exclusive();

				if(limited.ContainsKey("group_id"))
					mst.GroupID = Convert.ToInt32(limited["group_id"]);
				if(limited.ContainsKey("open_start"))
				{
					DateTime tmp;
					if(DateTime.TryParse( System.Convert.ToString(limited["open_start"]), out tmp))
					{
						mst.OpenStart = tmp;
					}
					else
					{
						mst.OpenStart = null;
					}
				}

				MasterData.ExclusiveLimited0Data.Add(mst);
			}
		}

		// 新プレート無料ボタン
		if(ret_data.ContainsKey("plateFree"))
			MainMenuScript.freePlateState = Convert.ToInt32(ret_data["plateFree"]);
		// 新プレート有料ボタン
		if(ret_data.ContainsKey("plateMog"))
			MainMenuScript.mogPlateState = Convert.ToInt32(ret_data["plateMog"]);
		// 連続プレートボタン
		if(ret_data.ContainsKey("chainMog"))
			MainMenuScript.mogChainState = Convert.ToInt32(ret_data["chainMog"]);
		// 金剛石ガチャボタン
		if(ret_data.ContainsKey("exMog"))
			MainMenuScript.exMogPlateState = Convert.ToInt32(ret_data["exMog"]);
		// 新プレートハチボタン
		if(ret_data.ContainsKey("bannerId"))
			MenuCommon.EventParameter.PlateFlag = System.Convert.ToInt32(ret_data["bannerId"]);
		// 金剛石ガチャ専用グループID
		if(ret_data.ContainsKey("specialId"))
			MainMenuScript.spGrpId = System.Convert.ToInt32(ret_data["specialId"]);

		// プレートガチャのURL
		if (ret_data.ContainsKey("plate_url"))
			MainMenuScript.plateNewsUrl = System.Convert.ToString(ret_data["plate_url"]);
		else
			MainMenuScript.plateNewsUrl = string.Empty;

		// "festa" is required on both paths. With a download screen, only DispFestaBonus is set
		// and the screen is told. Without one, FestaStartChecker is raised when "festa" is 1 and
		// ExabattliaStatus is not 2. FestaEndChecker is raised when "festa" is 0 and the status is
		// 2; for example, a stored 2 with "festa" 0 sets the end flag. The status is then
		// overwritten from "exa_stat". "mystic_festa" is compared against EndlessStatus the same
		// way and shares both flags.
		if (downloadMenu != null)
		{
			// フェスタ開催中ならメインメニューでフェスタボーナスを表示する
			MenuCommon.DispFestaBonus = System.Convert.ToInt32(ret_data["festa"]) == 1;
			downloadMenu.finishCheckEvent ();
		}
		else
		{
			// エクサバトリア開始チェッカー
			if(System.Convert.ToInt32(ret_data["festa"]) == 1 && MainMenuScript.ExabattliaStatus != 2)
				MainMenuScript.FestaStartChecker = true;
			else if((System.Convert.ToInt32(ret_data["festa"]) == 0 && MainMenuScript.ExabattliaStatus == 2))
				MainMenuScript.FestaEndChecker = true;
			// エクサバリアステータス
			MainMenuScript.ExabattliaStatus = Convert.ToInt32(ret_data["exa_stat"]);
			// エンドレスエクサバトリア開始チェッカー
			if(System.Convert.ToInt32(ret_data["mystic_festa"]) == 1 && MainMenuScript.EndlessStatus != 2)
				MainMenuScript.FestaStartChecker = true;
			else if((System.Convert.ToInt32(ret_data["mystic_festa"]) == 0 && MainMenuScript.EndlessStatus == 2))
				MainMenuScript.FestaEndChecker = true;
			// エンドレスエクサバリアステータス
			MainMenuScript.EndlessStatus = Convert.ToInt32(ret_data["mystic_stat"]);
		}

		// 金剛石ガチャ限定フラグ
		if(ret_data.ContainsKey("shpo_limited_id"))
			ShopSaleCheck.limitedID = System.Convert.ToInt32(ret_data["shpo_limited_id"]);
		else
			ShopSaleCheck.limitedID = -1;

		// モグの実
		if(ret_data.ContainsKey("mog_nut"))
			MenuCommon.UserPoint.MogNut = System.Convert.ToInt32(ret_data["mog_nut"]);
		// カエル
		if(ret_data.ContainsKey("frog"))
			MenuCommon.UserPoint.Frog = System.Convert.ToInt32(ret_data["frog"]);


		// コラボ報酬を受け取る
		if (ret_data.ContainsKey("collabo"))
		{
			// This block mirrors the one in EventParam_checkurl. "reward_list" and "num_data" are
			// read without key checks, and the URL scheme is deleted only after a reward is
			// applied.
			var collaboData = (Dictionary<string, object>)ret_data["collabo"];

			// 報酬リストの取得
			Menu_CollaboRewardScript.RewardList = new List<Menu_CollaboRewardScript.RewardData>();

			var rewardList = (Dictionary<string, object>[])collaboData["reward_list"];
			foreach (var rewardData in rewardList)
			{
				var rewardInfo = new Menu_CollaboRewardScript.RewardData();

				// The server integer is cast to the enum without a range check.
				rewardInfo.type = (Define.eItemType)System.Convert.ToInt32(rewardData["item_type"]);
				rewardInfo.id = System.Convert.ToInt32(rewardData["item_id"]);
				rewardInfo.amount = System.Convert.ToInt32(rewardData["item_amount"]);
				rewardInfo.message = System.Convert.ToString(rewardData["message"]);

				if (rewardData.ContainsKey("message2"))
				{
					rewardInfo.message2 = System.Convert.ToString(rewardData["message2"]);
				}
				else
				{
					rewardInfo.message2 = null;
				}

				Menu_CollaboRewardScript.RewardList.Add(rewardInfo);
			}

			// メモリア情報
			if (collaboData.ContainsKey("reward_memoria"))
			{
				var charaDataList = (Dictionary<string, object>[])collaboData["reward_memoria"];
				foreach (var charaData in charaDataList)
				{
					MenuCommon.getCharacterForLocal(charaData);
				}
			}

			// アイテム情報
			if (collaboData.ContainsKey("reward_item"))
			{
				var itemDataList = (Dictionary<string, object>[])collaboData["reward_item"];
				foreach(var itemData in itemDataList)
				{
					// 受け取ってアイテムに足す
					var iid = System.Convert.ToInt32(itemData["iid"]);
					var kind = System.Convert.ToInt32(itemData["kind"]);
					var type = Define.eItemType.none;

					// Kind 1 or any unlisted kind leaves type as none, and the item is still
					// added.
					switch (kind)
					{
						// 0:装備
						case 0:
							type = Define.eItemType.weapon;
							break;
						// 2:エヴィルブレイカー
						case 2:
							type = Define.eItemType.ability;
							break;
						// 3:素材
						case 3:
							type = Define.eItemType.material;
							break;
					}

					// Each entry adds a single unit, with its "id" passed as a string.
					ItemCommon.AddItemDefault(type, iid, 1, System.Convert.ToString(itemData["id"]), string.Empty, 0);
				}
			}
            
			{
				var numData = (Dictionary<string, object>)collaboData["num_data"];
				MenuCommon.getNumForLocal(numData);

                // URLスキームの削除
                PictlogicaPlugins.deleteUrlScheme();
			}
		}

		// Reached only on success; the failure path leaves the indicator showing until a retry
		// succeeds.
		cleanup();
	}

	/// <summary>
	/// 失敗～ イベントパラメータ取得失敗時
	/// </summary>
	private void getFailure(Dictionary<string, object> ret_data)
	{
		// No input mask is closed here, and each retry adds another API_Access component through
		// startGet.
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[ 65 ], Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true );
	}

	/// <summary>
	/// 掃除
	/// </summary>
	private void cleanup()
	{
		endIndicator();

		// Destroying the GameObject also removes the API_Access components added to it.
		Destroy(gameObject);
	}

	/// <summary>
	/// リトライ
	/// </summary>
	private void retry()
	{
		// ウィンドウを閉じる
		Utility.HideUtilityWindow();
		// 終わったらリトライ
		startGet( downloadMenu );
	}
}
