/*
 * Drives the client side of the endless event menu. Each start method switches the header UI,
 * raises the loading indicator and input mask, and posts a request through apiAcs with a matching
 * success and failure callback. Success callbacks parse the reply dictionaries into the nested
 * data classes, store them in static fields that outlive any one instance, and load the next menu
 * prefab through menuRoot. Failure callbacks pass the reply through getErrorData, which picks one
 * of the private handlers at the end of the class, and show the message in a utility window given
 * this object and that handler name. The entrance reply is the only place the monster cache is
 * filled, and BattleDataInit builds every battle's monster table from that cache. BattleDataInit
 * then fills the shared quest, battle, drop, gil and element data and moves on to the quest or to
 * the test loading sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Instance members are only the menu root, the API accessor and the callbacks. Every parsed list,
/// flag and status object is static, so it keeps its contents across instances until a later reply
/// clears or replaces it.
/// </summary>
public class Menu_Endless : BodyMenuBase {

	/// <summary>
	/// One ranking list entry. successEventInfo and successRankingList build it from ranking_id,
	/// name, unit and chk_column.
	/// </summary>
	public class RankingItem
	{
		public int id;			// ランキングID
		public string name;		// ランキング名
		public string unit;
		public string column;	// DB: ハイスコア列名
		public int turn;		// 最終ターン数
	}

	/// <summary>
	/// partyList starts as an empty list, so a new instance can take Add calls without a null
	/// check.
	/// </summary>
	public class RankingData
	{
		public uint uid;
		public uint order;		// 順位
		public uint point;		// ポイント
		public string name;		// 名前
		public List<u_character> partyList = new List<u_character>();
	}

	public class MyRankingData 
	{
		public int ranking_id;
		public string column_name;
		public string unit;
		public int format;		// ランキングフォーマット(種類)
		public string ranking_name;
		public int turn;		// 最終ターン数
		public int my_data;
		public int my_order;
		public int up_data;
		public int up_order;
		public string dif_text;
	}

	/// <summary>
	/// One row of the reward or mission list, built from rid and item. startMissionPersonalData
	/// reads title at index missionListID for the header.
	/// </summary>
	public class RewardItem
	{
		public int id;			// 報酬ID
		public string title;	// タイトル
	}

	/// <summary>
	/// One reward line. When a server row carries a reward_script JSON array, each array element
	/// becomes its own RewardData that shares the parent row's id, title, conditions and
	/// description. Several entries can therefore hold the same id. isClear starts false and only
	/// successMissionPersonalData sets it.
	/// </summary>
	public class RewardData
	{
		public int id;			// 報酬ID
		public string title;	// 報酬タイトル
		public string conditions_text;	// 条件
		public string reward_text;	// 報酬内容
		public string description;	// 報酬説明
		public int category;	// 報酬種類
		public int item_id;		// 報酬アイテムID
		public int quantity;	// 報酬数
		public bool isClear;	// クリア判定用
	}

	/// <summary>
	/// Result of getErrorData. code is -1 and message is a fixed failure text unless the reply
	/// overrides them. funcName is the handler name passed with this object to the error window.
	/// </summary>
	public class Error
	{
		public int code;		// エラーコード
		public string message;	// エラー文言
		public string funcName;
	}


	/// <summary>
	/// Built by successMissionRankingList. column is sent back as chk_column by the rank-list and
	/// rank-data requests.
	/// </summary>
	public class RankingReward
	{
		public int ranking_id;			// ランキングID
		public string name;		// ランキング名
		public string column;	// DB: ハイスコア列名
		public int turn;		// 最終ターン数
	}

	/// <summary>
	/// upper and lower bound an order range; name is derived from them in
	/// successMissionRankingRankList rather than read from the reply.
	/// </summary>
	public class RankingRewardRank
	{
		public int upper;		// 順位A:100位(100~200)上から
		public int lower;		// 順位B:200位(100~200)下から
		public string name;		// 名前	// 100位～200位
	}

	/// <summary>
	/// Player entry state for the event. successEntrance and successEntry parse every field from
	/// the entry block. successBlockStart parses the same keys except avoid_open and
	/// skip_avoid_open, which then stay false from the constructor.
	/// </summary>
	public class StatusData
	{
		public int n_side;
		public int n_block;
		public int n_floor;
		public int m_block_omote;
		public int m_floor_omote;
		public int m_block_ura;
		public int m_floor_ura;
		public int side_open_num;
		public bool side_open;
		public bool entry;
		public bool avoid_open;
		public bool skip_avoid_open;
		/// <summary>
		/// Sets every field to zero or false, so an instance built when the reply has no entry
		/// block reads as side 0, block 0, floor 0 with all flags off.
		/// </summary>
		public StatusData()
		{
			n_side = 0;
			n_block = 0;
			n_floor = 0;
			m_block_omote = 0;
			m_floor_omote = 0;
			m_block_ura = 0;
			m_floor_ura = 0;
			side_open_num = 0;
			side_open = false;
			entry = false;
			avoid_open = false;
			skip_avoid_open = false;
		}
	}

	public class ChceckPoint
	{
		public int n_side;
		public int n_block;
		public int n_floor;
	}

	/// <summary>
	/// The quest reply's integer stat field is cast straight to this enum. Server values therefore
	/// map by declaration order: 0 is AtBattle, 1 CheckRetry, 2 QuestFaild, 3 QuestClear, 4
	/// NextBattle.
	/// </summary>
	public enum ePlayStatus
	{
		AtBattle,		// 戦闘中 再開可 	
		CheckRetry,		// チェックポイントでのリトライ	再開不可
		QuestFaild,		// クエストに失敗　(CP含む)　ブロック開始から 再開不可
		QuestClear,		// 区画クリア済
		NextBattle		// 次の区画から開始
	}				

	/// <summary>
	/// Built in successEntrance. option always starts at -1 there and is sent back as opt by the
	/// block start requests. valid is true only when the server sends exactly 1.
	/// </summary>
	public class Item
	{
		public int id;				// アイテムID
		public int price;			// 価格
		public string name;			// 名前
		public string description;	// 説明
		public int option;			// 持ち込みオプション
		public bool valid;			// 選択有効フラグ
	}

	public enum eItemID
	{
		avoid = 0,		// 脱出オーブ
		skip,			// 坑道Skipの書
		statusup		// 短期育成スクロール
	}


	/// <summary>
	/// Pairs an id with an action point amount, parsed from ep_def entries in the entrance reply.
	/// </summary>
	public class EpDefine
	{
		public int id;				// 行動力定義ID
		public int eP;				// 行動力
	}

	/// <summary>
	/// Written by JsonWriter as objects with id and opt. The same shape is read back from the quest
	/// block's item string.
	/// </summary>
	public class UseItem
	{
		public int id;				// 持ち込み消費アイテムID
		public int opt;				// 持ち込みオプション指定
	}

	/// <summary>
	/// Current challenge position and state. The entrance and block start replies fill it from
	/// their quest block, and the debug battle path sets it by hand.
	/// </summary>
	public class PlayingQuest
	{
		public int n_side;			// 現在の挑戦ステージ  
		public int n_block;			// 現在の挑戦区画
		public int n_floor;			// 現在の挑戦階層
		public ePlayStatus status;	// 挑戦状態
	}

	/// <summary>
	/// Always replaced by successEntrance. Fields stay at their defaults when the reply has no stat
	/// block, and both descriptions are null when the server sends null.
	/// </summary>
	public class EndlessMain
	{
		public int eid;
		public int gid;
		public string title;
		public string omote_file_name;
		public string ura_file_name;
		public string omote_description;
		public string ura_description;
		public bool isEnd;
		public timeStamp start;
		public timeStamp end;
		public string remtimeText;
	}


	/// <summary>
	/// One guest equipment entry inside the guestinfo JSON built by GuestDataToJson.
	/// </summary>
	public class GuestItemInfo
	{
		public int slot;
		public string id;
		public int iid;
	}

	/// <summary>
	/// Shape serialized by GuestDataToJson into the guestinfo request parameter; uid is the guest
	/// user id as text.
	/// </summary>
	public class GuestInfo
	{
		public string uid;
		public string mid;
		public int cid;
		public int rare;
		public int job;
		public int premium;
		public List<GuestItemInfo> items;
	}

	public class FloorMapFriend
	{
		public string name;
		public int cid;
		public int floor;
	}

	/// <summary>
	/// Both values are kept as the raw strings of the last_floor n and m keys from the return
	/// reply.
	/// </summary>
	public class LastFloor
	{
		public string floorNum;
		public string maxFloorNum;
	}

	/// <summary>
	/// The constructor creates rewardList, so a new instance never holds a null list.
	/// </summary>
	public class RewardDataList
	{
		public List<RewardData> rewardList;

		public RewardDataList()
		{
			rewardList = new List<Menu_Endless.RewardData>();
		}
	}


	/// <summary>
	/// Set in Awake to this component's GameObject; GoMyself returns null until an instance has
	/// woken.
	/// </summary>
	private static GameObject goMyself;
	public static GameObject GoMyself
	{
		get { return goMyself; }
	}

	/// <summary>
	/// Reset to 0 in Start. Sent as side by the event info, mission list, personal mission and
	/// entry requests.
	/// </summary>
	public static int stage_side;
    public static bool isOmoteClear = false;
	/// <summary>
	/// missionListID, rrListID and rrRankListID are set outside this class. The start methods index
	/// rewardItem, rrList and rrRankList with them directly, so each must be in range of the list
	/// the previous request filled.
	/// </summary>
	public static int missionListID;
	/// <summary>
	/// Passed to Menu_EndlessRankingMain.setData by startRanking.
	/// </summary>
	public static int rankingID;
	public static int rrListID;
	public static int rrRankListID;
	/// <summary>
	/// True whenever the entrance reply has a first key, whatever its value.
	/// </summary>
	public static bool isFirst;
	public static bool isRankingConfrimation;	// ランキング報酬を確認済みか
	/// <summary>
	/// Keeps its previous value when an entrance reply has no entry_ep key. backEpMess, by
	/// contrast, is reset to null on every entrance reply.
	/// </summary>
	public static int entryEp;
	public static string backEpMess;
	/// <summary>
	/// Reset to 1 at the start of every BattleDataInit.
	/// </summary>
	public static float statusUpRate;
	public static List<RankingItem> rankingItemList = new List<RankingItem>();
	public static List<RankingData> rankingDataList = new List<RankingData>();
	public static List<RewardItem> rewardItem = new List<RewardItem>();
	public static List<RankingReward> rrList = new List<RankingReward>();
	public static List<RankingRewardRank> rrRankList = new List<RankingRewardRank>();
	public static List<MyRankingData> myRankingDataList = new List<MyRankingData>();
	public static List<RewardData> rewardList = new List<RewardData>();
	public static List<RewardData> achieveList = new List<RewardData>();
	public static List<RewardData> notAchievedList = new List<RewardData>();
	/// <summary>
	/// Set to 25 by each entrance and entry reply, then overwritten when the reply carries a bg
	/// key.
	/// </summary>
	public static int cpBgId;

	public static Dictionary<int, RewardDataList> floorMapAchievedDic = new Dictionary<int, RewardDataList>();
	public static List<Item> itemList = new List<Item>();
	public static List<EpDefine> epDefList = new List<EpDefine>();
	public static List<UseItem> useitemList = new List<UseItem>();
	public static List<FloorMapFriend> floorMapFriendList = new List<FloorMapFriend>();
	/// <summary>
	/// Filled from the quest_bonus_kind_a and quest_bonus_kind_b arrays of the entrance reply; each
	/// element is parsed through ToString.
	/// </summary>
	public static List<int> buffIdList_A = new List<int>();
	public static List<int> buffIdList_B = new List<int>();
	
	/// <summary>
	/// Null after an entrance reply with no entry block; the entry and block start replies always
	/// create a new instance.
	/// </summary>
	public static StatusData statusData;
	public static PlayingQuest playinqData;
	public static EndlessMain mainData;
	public static LastFloor lastFloor;
	/// <summary>
	/// isNextRewardAtSkip, isNextRewardOpen and NextRewardConditionsText are reset by each entrance
	/// and entry reply. They are only set again when that reply has a next_reward list.
	/// </summary>
	public static bool isNextRewardAtSkip;
	public static bool isNextRewardOpen;
	public static string NextRewardConditionsText;
	
	public Menu_Root menuRoot;
	public API_Access apiAcs;
	/// <summary>
	/// Cache of event monster stats, filled only by the entrance reply's monsterData. While it is
	/// null, the entrance request asks for monsters with get_monster 1. BattleDataInit copies every
	/// entry from it, so an entrance reply carrying monsterData must have been handled first.
	/// </summary>
	private static Dictionary<int, m_unit_monster> unitEndlessMonsterDataMaster = null;
	/// <summary>
	/// Refilled only when the entrance reply carries a debug key; otherwise they keep whatever they
	/// held before.
	/// </summary>
	public static List<int> omoteBlockID = new List<int>();
	public static List<int> uraBlockID = new List<int>();
	
	// カスタムのUtilWindow。　SendMessage用
	private static GameObject funcObj = null;
	/// <summary>
	/// Together with funcObj, names the target that CudtomFunc forwards to with SendMessage.
	/// CudtomFunc does nothing while either is unset.
	/// </summary>
	private static string funcName = null;
	/// <summary>
	/// Registers the object and method name that CudtomFunc calls. failureBlockStart and
	/// failureReturn route their error window through CudtomFunc.
	/// </summary>
	public static void setCustomFuncStatus(GameObject go, string name)
	{
		funcObj = go;
		funcName = name;
	}
	
	/**
	* メンバー変数初期化。最初の１回のみ動く。
	* @return  なし
	*/
	void Awake()
	{
		// Publishes this instance's GameObject through the static GoMyself getter.
		goMyself = base.gameObject;
	}
	
	/**
	* BodyMenuBaseの関数の実装。
	* メニュー実態化時のみ動作。メニュー進行中は動かない。メニュー画面の煩雑化を防ぐため、下位層の初期化はここから呼ぶ。
	* @return  なし
	*/
	public override GameObject Initialize()
	{
		// No child setup is needed here; it simply hands back this menu's own GameObject.
		return gameObject;
	}
	
	/**
	* 初期起動
	*/
	void Start() {
		// Each new instance starts on side 0 with an empty personal ranking list.
		stage_side = 0;
		myRankingDataList.Clear ();
	}

#region デバッグ起動
	/**
	* デバッグ起動
	*/
	private void startDebug()
	{
		// Shows the category bar and back button with a debug header, then loads the debug prefab
		// with no request.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("デバッグ", false);
		menuRoot.loadPrefab("Endless_Debug");
	}

#endregion


#region　エレスティアルエンドレス入場関連
	/// <summary>
	/// Flags party editing as endless and not a re-entry, clears the header, hides the scroll bar
	/// and the menu, and raises both the plain and the alpha input masks before requesting the
	/// entrance data.
	/// </summary>
	private void startEntrance()
	{
		Menu_PartyScript.IsEndless = true;
		Menu_PartyScript.IsEndlessReEntry = false;
		
		MainMenuScript.changeCategory(MenuCommon.MenuType.Endless);
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(string.Empty, false);
		MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>().alpha = 0.0f;
		
		// メニューのON,OFF
		menuRoot.setActive( null, false);
		showInvalid();
		// This alpha mask is closed by failureEntrance, by the no-entry branch of successEntrance,
		// or at the end of WaitCharaLoad.
		MainMenuScript.dispMenuInputMaskAlphaOriginal();
		
		// マスターデータアクセス時のget_master部分を操作
		int get_monster = 0;
		// モンスターマスターが取れていない
		if (unitEndlessMonsterDataMaster == null)
		{
			get_monster = 1;
		}
		
		// get_monster is 1 only while the monster cache is null. Once an entrance reply has filled
		// the cache, later visits send 0 and reuse it.
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "get_monster" , get_monster );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_ENTRANCE, dat, successEntrance, failureEntrance, false, false);
	}

	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successEntrance(Dictionary<string, object> retDat)
	{
		// Parses the whole entrance reply. Top-level keys are checked with ContainsKey, but keys
		// inside each block are read directly, so every listed key must be present in a block that
		// is sent.
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		mainData = null;
		mainData = new EndlessMain();
		//「どのエレスティアルエンドレスか」を表示する為のデータを生成
		if ( returnData.ContainsKey( "stat" ) ){
			Dictionary<string, object> stat = (Dictionary<string, object>)returnData["stat"];

			// Unlike the top-level keys, these stat keys are not checked, so a missing one throws
			// here.
			mainData.eid = int.Parse( stat[ "eid" ].ToString() );			// エンドレスベースID
			mainData.gid = int.Parse( stat[ "use_gid"].ToString () );		// 開催グループID
			mainData.title = stat[ "title" ].ToString();					// タイトル
			mainData.omote_file_name = stat[ "title_pict_name_omote" ].ToString();		// タイトル画像表
			mainData.ura_file_name = stat[ "title_pict_name_ura" ].ToString();			// タイトル画像裏
			mainData.start = new timeStamp( stat[ "start_date" ].ToString(), 0 );		// イベント開始日付
			mainData.end = new timeStamp( stat[ "end_date" ].ToString(), 0 );			// イベント終了日付
			// Any end value of 1 or more counts as ended; for example 2 gives true and 0 gives
			// false.
			mainData.isEnd = int.Parse( stat[ "end" ].ToString() ) >= 1 ? true : false;	// イベント終了フラグ
            mainData.remtimeText = stat["end_time"].ToString();                         // 残り日時
			// A null description is stored as null rather than as text.
			if ( stat[ "description_a" ] != null ){
				mainData.omote_description = stat[ "description_a" ].ToString();		// タイトル概要表
			}
			else{
				mainData.omote_description = null;		// タイトル概要表
			}
			
			if ( stat[ "description_b" ] != null ){
				mainData.ura_description = stat[ "description_b" ].ToString();			// タイトル裏
			}
			else{
				mainData.ura_description = null;		// タイトル概要裏
			}
		}
		
		// Cleared first so a reply without an entry block leaves statusData null. The branch near
		// the end then treats null as "not entered".
		statusData = null;
		if ( returnData.ContainsKey( "entry" ) ){
			statusData = new StatusData();

			Dictionary<string, object> entry = (Dictionary<string, object>)returnData["entry"];

			statusData.n_side 		= int.Parse( entry[ "n_side" ].ToString() );
			statusData.n_block 		= int.Parse( entry[ "n_block" ].ToString() );
			statusData.n_floor 		= int.Parse( entry[ "n_floor" ].ToString() );

			statusData.m_block_omote 	= int.Parse( entry[ "m_block_omote" ].ToString() );
			statusData.m_floor_omote 	= int.Parse( entry[ "m_floor_omote" ].ToString() );
			statusData.m_block_ura 		= int.Parse( entry[ "m_block_ura" ].ToString() );
			statusData.m_floor_ura 		= int.Parse( entry[ "m_floor_ura" ].ToString() );

			// entry, avoid_open and skip_avoid_open become true only for exactly 1. side_open is
			// true for any value of 1 or more, while side_open_num keeps the raw count; a value of
			// 2 gives side_open_num 2 and side_open true.
			statusData.entry 		= int.Parse( entry[ "entry" ].ToString() ) == 1 ? true : false;
			statusData.side_open_num= int.Parse( entry[ "side_open" ].ToString() );
			statusData.side_open 	= int.Parse( entry[ "side_open" ].ToString() ) >= 1 ? true : false;
			statusData.avoid_open 	= int.Parse( entry[ "avoid_open" ].ToString() ) == 1 ? true : false;
			statusData.skip_avoid_open = int.Parse( entry[ "skip_avoid_open" ].ToString() ) == 1 ? true : false;
		}

		// エンドレス初参加フラグ識別のパラメータ
		if ( returnData.ContainsKey( "first" ) ){
			// Only the presence of the first key matters; its value is never read.
			isFirst = true;
		}
		else{
			isFirst = false;
		}
		
		// EP回復アイテムショップ
		Menu_ExaBattlia.ePShopList.Clear();
        // The EP shop list is cleared just before this, so a reply without shop_ep leaves it empty
        // rather than stale.
        if (returnData.ContainsKey("shop_ep"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["shop_ep"];
			foreach( Dictionary<string, object> ddat in list ){
				Menu_ExaBattlia.ePShop sdat = new Menu_ExaBattlia.ePShop();
				sdat.id 	= int.Parse( ddat[ "id" ].ToString() );					// 交換アイテムID
				sdat.ep 	= int.Parse( ddat[ "ep" ].ToString() );					// 回復EP
				sdat.price	= int.Parse( ddat[ "price" ].ToString() );					// 価格
				Menu_ExaBattlia.ePShopList.Add( sdat );								// リストインスタンス生成
			}
		}
		
		// アイテムの一覧を生成
		itemList.Clear();
        // itemList is cleared just before this and rebuilt from the item array, so selections from
        // an earlier visit are dropped.
        if (returnData.ContainsKey("item"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["item"];
			foreach( Dictionary<string, object> ddat in list ){
				Item intance = new Item();
				intance.id = int.Parse( ddat[ "id" ].ToString() );				// ID
				intance.price = int.Parse( ddat[ "price" ].ToString() );			// 価格
				intance.name = ddat[ "name" ].ToString();			// 名前
				intance.description = ddat[ "description" ].ToString();			// 説明
				// -1 marks an item with no option chosen; startBlockStartData sends this value
				// unchanged unless something else changes it first.
				intance.option = -1;											// 選択されていないオプション
				intance.valid = int.Parse( ddat[ "valid" ].ToString() ) == 1 ? true : false;			// 選択有効
				itemList.Add( intance );
			}
		}
		
		// 持ち込みアイテム、プレイ状態から行動力の増減数値を取得
		epDefList.Clear();
        // epDefList is cleared just before this and refilled from ep_def, with ep_num read into
        // eP.
        if (returnData.ContainsKey("ep_def"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["ep_def"];
			foreach( Dictionary<string, object> ddat in list ){
				EpDefine intance = new EpDefine();
				intance.id = int.Parse( ddat[ "id" ].ToString() );				// ID
				intance.eP = int.Parse( ddat[ "ep_num" ].ToString() );			// 行動力
				epDefList.Add( intance );
			}
		}
		
		// クエストプレイ情報の取得
		playinqData = null;
		// playinqData is set to null and useitemList cleared together, so without a quest block
		// both read as empty.
		useitemList.Clear();
        if (returnData.ContainsKey("quest"))
        {
			playinqData = new PlayingQuest();

			Dictionary<string, object> ddat = (Dictionary<string, object>)returnData["quest"];

			playinqData.n_side = int.Parse( ddat[ "n_side" ].ToString() );		// 現在の挑戦ステージ  
			playinqData.n_block = int.Parse( ddat[ "n_block" ].ToString() );	// 現在の挑戦区画
			playinqData.n_floor = int.Parse( ddat[ "n_floor" ].ToString() );	// 現在の挑戦階層
			// The integer is cast without a range check, so a value outside 0 to 4 becomes an
			// unnamed ePlayStatus value.
			playinqData.status = (ePlayStatus)int.Parse( ddat[ "stat" ].ToString() );	// 挑戦状態
			
			// クエストシステムのアイテムステータス補正データをリストに
			string item = ddat[ "item" ].ToString();

			// The item field is itself a JSON string inside the reply and is parsed a second time.
			// Each element must carry id and opt.
			Dictionary<string, object>[] arr = (Dictionary<string, object>[])JsonFx.Json.JsonReader.Deserialize( item );

			foreach( Dictionary<string, object> json in arr ){
				UseItem intance = new UseItem();
				intance.id = int.Parse( json[ "id" ].ToString() );				// ID
				intance.opt = int.Parse( json[ "opt" ].ToString() );			// 持ち込みアイテムオプション
				useitemList.Add( intance );
			}
		}

		// The endless bonus table is rebuilt on every entrance reply. Dictionary.Add throws if two
		// bonus rows share an id.
		MasterData.UnitQuestBonusEndlessData = null;
		MasterData.UnitQuestBonusEndlessData = new Dictionary<int, m_unit_quest_bonus>();
		if (returnData.ContainsKey ("bonus")) {
			Dictionary<string, object> [] list = (Dictionary<string, object>[])returnData["bonus"];

			foreach(Dictionary<string, object> dic in list)
			{
				m_unit_quest_bonus data = new m_unit_quest_bonus();
				data.Id = int.Parse(dic["id"].ToString());
				data.UnitId = int.Parse(dic["ui"].ToString());
				data.ItemType = int.Parse(dic["it"].ToString());
				data.ItemId = int.Parse(dic["ii"].ToString());
				// Keys h, s, i, a, l, d and m fill HpRate, StrRate, IntrRate, AgiRate, LukRate,
				// DefRate and MdefRate in that order.
				data.HpRate = float.Parse (dic["h"].ToString());
				data.StrRate = float.Parse (dic["s"].ToString());
				data.IntrRate = float.Parse (dic["i"].ToString());
				data.AgiRate = float.Parse (dic["a"].ToString());
				data.LukRate = float.Parse (dic["l"].ToString());
				data.DefRate = float.Parse (dic["d"].ToString());
				data.MdefRate = float.Parse (dic["m"].ToString());
				
				// This reply carries no drop, gil, exp, element or quest-group values, so those
				// fields are set to zero.
				data.DropRate = 0f;
				data.GilRate = 0f;
				data.ExpRate = 0f;
				data.ElementRate = 0f;
				data.QuestGid = 0;
				data.QuestLv = 0;

                data.WeaponId = int.Parse(dic["wid"].ToString());
				MasterData.UnitQuestBonusEndlessData.Add(data.Id, data);
			}
		}

		// Rebuilds the endless party, items and guest from the party block when one is sent.
		if (returnData.ContainsKey ("party")) {
			PartyReset ((Dictionary<string, object>)returnData ["party"]);
		}

        if (returnData.ContainsKey("guest"))
        {
			// Parsed as uint, so the guest value must be a non-negative integer.
			Menu_GuestSelectScript.GuestUserID = uint.Parse (returnData ["guest"].ToString ());
		}
        if (returnData.ContainsKey("is_friend"))
        {
			Menu_GuestSelectScript.IsGuestFriend = int.Parse (returnData ["is_friend"].ToString ()) == 1 ? true : false;
		}
        if (returnData.ContainsKey("entry_ep"))
        {
			entryEp = int.Parse (returnData ["entry_ep"].ToString ());
		}
		
		// Reset before the check so an earlier message never survives a reply that omits
		// back_ep_mess.
		backEpMess = null;
        if (returnData.ContainsKey("back_ep_mess"))
        {
			backEpMess = returnData ["back_ep_mess"].ToString ();
		}

		if (returnData.ContainsKey ("debug")) {
			// Block id lists are cleared and refilled only inside the debug branch.
			omoteBlockID.Clear();
			uraBlockID.Clear();
			if (returnData.ContainsKey ("omote")) {
				Dictionary<string, object> [] list = (Dictionary<string, object>[])returnData ["omote"];
				
				foreach (Dictionary<string, object> dic in list) {
					omoteBlockID.Add (int.Parse (dic ["block"].ToString ()));
				}
			}
			
			if (returnData.ContainsKey ("ura")) {
				Dictionary<string, object> [] list = (Dictionary<string, object>[])returnData ["ura"];
				
				foreach (Dictionary<string, object> dic in list) {
					uraBlockID.Add (int.Parse (dic ["block"].ToString ()));
				}
			}
		}

		// Default background id used when the reply has no bg key.
		cpBgId = 25;
		if (returnData.ContainsKey ("bg")) {
			cpBgId = int.Parse (returnData ["bg"].ToString ());
		}

		// 行動力を現在の値に更新
        if (returnData.ContainsKey("eP"))
        {
			// The event action points from the eP key are written into
			// MenuCommon.UserPoint.FriendPoint, and the UI is flagged to refresh its numbers. The
			// block start reply uses the lowercase key ep for the same value.
			MenuCommon.UserPoint.FriendPoint = int.Parse (returnData ["eP"].ToString ());
			MainMenuScript.MenuUINumUpdate = true;
		}
		
		// モンスターマスターはEndlessでは特別な補正がかかったステータスを使う為、個別にマスターデータを取得出来る場所
		if ( returnData.ContainsKey( "monsterData" ) )
		{
			// A reply carrying monsterData replaces the whole cache. Without it, the earlier cache
			// stays and is what BattleDataInit scales.
			unitEndlessMonsterDataMaster = null;
			unitEndlessMonsterDataMaster = new Dictionary<int, m_unit_monster>();
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["monsterData"];
			foreach( Dictionary<string, object> ddat in list )
			{
				m_unit_monster monster = new m_unit_monster();
				monster.Id = int.Parse( ddat[ "id" ].ToString() );                  	// ID
				monster.Name = ddat[ "name" ].ToString();                      		// 名前
				monster.Gid = int.Parse( ddat[ "gid" ].ToString() );                   	// グラフィック
				monster.Gsize = int.Parse( ddat[ "gsize" ].ToString() );           		// 立ち絵半身・全身(0:立ち絵全身1:立ち絵半身)
				monster.Scale = float.Parse( ddat[ "scale" ].ToString() );              // Scale
				monster.Csize = int.Parse( ddat[ "csize" ].ToString() );                // 当たり判定
				monster.Kind = int.Parse( ddat[ "kind" ].ToString() );              		// モンスター属性
				monster.HP = int.Parse( ddat[ "hp" ].ToString() );
				monster.AtkName = ddat[ "atk_name" ].ToString();            		// 攻撃演出
				monster.Atk = int.Parse( ddat[ "atk" ].ToString() );               // 攻撃力
				monster.AtkKind = int.Parse( ddat[ "atk_kind" ].ToString() );        // 攻撃属性
				monster.AtkGid = int.Parse( ddat[ "atk_gid" ].ToString() );                       // 「Use」攻撃素材ID -> MaterialAtkMaster
				monster.AtkInterval = float.Parse( ddat[ "atk_interval" ].ToString() );            // 次の行動までのインターバル
				// An atk_addition of -1 adds nothing. Any other value becomes the first entry of
				// AtkAddition, and atk_addition_multi values are appended after it; for example 5
				// with a multi string of "7,9" gives [5, 7, 9].
				int atk_addition = int.Parse( ddat[ "atk_addition" ].ToString() );
				if(atk_addition != -1){ monster.AtkAddition.Add(atk_addition); }	// 攻撃時の追加効果ID「Use」
				monster.DamageType = int.Parse( ddat[ "damage_type" ].ToString() );                 // 攻撃タイプ：打撃BA物理
				monster.Def = int.Parse( ddat[ "def" ].ToString() );               // 物理防御力
				monster.DefRate = int.Parse( ddat[ "def_rate" ].ToString() );          // 物理防御％
				monster.Mdef = int.Parse( ddat[ "mdef" ].ToString() );              // 魔法防御力
				monster.MdefRate = int.Parse( ddat[ "mdef_rate" ].ToString() );         // 魔法防御％
				monster.AbiId = int.Parse( ddat[ "abi_id" ].ToString() );   // モンスター固有技ID-> AbiMaster
				monster.AbiTurn = int.Parse( ddat[ "abi_turn" ].ToString() );             // モンスター固有技ターン
				monster.AbiParam = float.Parse( ddat[ "abi_param" ].ToString() );           // モンスター固有技補正値
				monster.RegistData = ddat[ "resist_data" ].ToString();		            // 属性耐性対応表
				monster.WeakData = ddat[ "weak_data" ].ToString();		                // 属性弱体対応表
				monster.AttrPriority = ddat[ "attr_priority" ].ToString();                // 属性強化・弱体選択優先度
				monster.AddParam = ddat[ "add_param" ].ToString();       		        // 上限強化率など
				monster.DispOfsY = int.Parse( ddat[ "disp_ofs_y" ].ToString() );        // 立ち絵表示位置オフセット
				monster.ActParam0 = int.Parse( ddat[ "act_param0" ].ToString() );       // 味方に特殊な行動を取らせる場合のパラメータ０
				monster.ActParam1 = int.Parse( ddat[ "act_param1" ].ToString() );      // 味方に特殊な行動を取らせる場合のパラメータ１
				monster.ActParam2 = int.Parse( ddat[ "act_param2" ].ToString() );       // 味方に特殊な行動を取らせる場合のパラメータ２
				// ここはnullを許容する
                monster.AddOperation = (ddat["add_operation"] == null) ? null : ddat["add_operation"].ToString();
                // AddOperation keeps null as null. ProtectData turns null into an empty string.
                monster.ProtectData = (ddat["protect_data"] == null) ? string.Empty : ddat["protect_data"].ToString();
				// An empty string leaves AbiOfs unchanged. Otherwise up to three comma-separated
				// parts fill x, y and z in order and any further parts are ignored; for example
				// "1.5,-2" gives (1.5, -2, 0).
				string abi_gauge_ofs = ddat[ "abi_gauge_ofs" ].ToString();
				if( abi_gauge_ofs != string.Empty )
				{
					string[] strAry = abi_gauge_ofs.Split(',');
					Vector3 vec = Vector3.zero;
					for( int i = 0; i < strAry.Length; i++ )
					{
						switch(i)
						{
						case 0:
							vec.x = float.Parse(strAry[i]);
							break;
						case 1:
							vec.y = float.Parse(strAry[i]);
							break;
						case 2:
							vec.z = float.Parse(strAry[i]);
							break;
						}
					}
					monster.AbiOfs = vec;                                                 // 技ゲージ表示位置オフセット
				}
				// The entrance reply carries no element, drop, gil or exp values for monsters, so
				// these fields are set to zero.
				monster.ElementID = 0;
				monster.ElementNum = 0;
				monster.DropID = 0;
				monster.DropRate = 0f;
				monster.Gil = 0;
				monster.Exp = 0;

				// 攻撃追加
				if( ddat.ContainsKey( "atk_addition_multi" ) )
				{
					// The value is split on commas and each part must parse as an int; an empty
					// string adds nothing.
					string atk_add_data = ddat[ "atk_addition_multi" ].ToString();
					if( atk_add_data != string.Empty )
					{
						string[] add_ids = atk_add_data.Split(',');
						foreach( string s_add_id in add_ids )
						{
							int add_id = int.Parse(s_add_id);
							monster.AtkAddition.Add( add_id );
						}
					}
				}
				
				// Dictionary.Add throws if two monsters in the reply share an id.
				unitEndlessMonsterDataMaster.Add( monster.Id, monster );
			}

		}

		// 未達成報酬の取得
		notAchievedList.Clear();
		// notAchievedList has just been cleared, and these flags and the text are reset before
		// parsing, so a reply without next_reward leaves no pending reward and both flags false.
		isNextRewardOpen = false;
		isNextRewardAtSkip = false;
		NextRewardConditionsText = string.Empty;

        if (returnData.ContainsKey("next_reward"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["next_reward"];
			foreach( Dictionary<string, object> ddat in list ){
				//配列の場合
				if(ddat[ "reward_script" ] == null)
				{
					// A null reward_script means the row itself holds one reward. Otherwise the
					// script is a JSON array whose elements use keys t, c, i and q for text,
					// category, item id and quantity, each becoming its own entry.
					RewardData rd = new RewardData();
					rd.reward_text = ddat[ "reward_text" ].ToString();	// 報酬内容テキスト
					rd.category = int.Parse(ddat[ "reward_category" ].ToString());	// 報酬種類
					rd.item_id = int.Parse(ddat[ "reward_item_id" ].ToString());	// 報酬アイテムID
					rd.quantity = int.Parse(ddat[ "reward_quantity" ].ToString());	// 報酬数
					
					notAchievedList.Add(rd);
					Utility.Log("notAchievedList Add " + notAchievedList.Count);	
				}
				else
				{
					Dictionary<string, object>[] rewardArray = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>[]>( ddat[ "reward_script" ].ToString() );
					foreach( Dictionary<string, object> rd in rewardArray ){
						RewardData deriChild = new RewardData();
						deriChild.reward_text = rd[ "t" ].ToString();	// 報酬内容テキスト
						deriChild.category = int.Parse(rd[ "c" ].ToString());	// 報酬種類
						deriChild.item_id = int.Parse(rd[ "i" ].ToString());	// 報酬アイテムID
						deriChild.quantity = int.Parse(rd[ "q" ].ToString());	// 報酬数
						notAchievedList.Add(deriChild);
						Utility.Log("notAchievedList Add " + notAchievedList.Count);	
					}
				}
			}
		
			// These three optional keys are read only when next_reward is present; otherwise the
			// reset values stand.
			if( returnData.ContainsKey( "next_reward_open" ) ){
				isNextRewardOpen = int.Parse( returnData[ "next_reward_open" ].ToString() ) == 1 ? true : false;	// 達成可能フラグ　未達成報酬の有効時
			}
		
			if( returnData.ContainsKey( "next_reward_skip" ) ){
				isNextRewardAtSkip = int.Parse( returnData[ "next_reward_skip" ].ToString() ) == 1 ? true : false;	// 達成可能フラグ　未達成報酬の有効時
			}
		
			if( returnData.ContainsKey( "next_reward_condition_text" ) ){
				NextRewardConditionsText = returnData[ "next_reward_condition_text" ].ToString();	// 条件文
			}
			Utility.Log("Next Reward Init");	
		}
		
		// Both buff lists are cleared first, so a missing key leaves its list empty.
		buffIdList_A.Clear();
		buffIdList_B.Clear();
		if(returnData.ContainsKey("quest_bonus_kind_a")){
			foreach(object item in (object[])returnData["quest_bonus_kind_a"])
			{
				buffIdList_A.Add(int.Parse(item.ToString()));
			}
		}
		
		if(returnData.ContainsKey("quest_bonus_kind_b")){
			foreach(object item in (object[])returnData["quest_bonus_kind_b"])
			{
				buffIdList_B.Add(int.Parse(item.ToString()));
			}
		}
		
		// A non-null status with entry set means the player is already entered. Party editing then
		// stays locked to the party from the reply, and WaitCharaLoad opens the checkpoint screen
		// after characters load.
		if (statusData != null && statusData.entry) {
			// リトライ可能な場合、パーティ固定でパーティ画面へ
			Menu_PartyScript.IsEndlessReEntry = true;

			// The coroutine is started by name. It is what closes the indicator mask on this
			// branch, since closeInvalid is not called here directly.
			StartCoroutine ("WaitCharaLoad");
		} else {
			// Not entered: both masks close here. The resume data is replaced with an empty
			// BattleResume and everything is saved before the entrance prefab loads.
			closeInvalid ();
			MainMenuScript.closeMenuInputMaskAlphaOriginal ();
			Menu_PartyScript.IsEndlessReEntry = false;
			QuestResData.resumeBattle = new ResumeData.BattleResume ();
			QuestSave.SaveAll (true);
			menuRoot.loadPrefab ("Endless_Entrance");
		}

	}

	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureEntrance(Dictionary<string, object> retDat)
	{
		// Closes both masks that startEntrance raised. The window falls back to HideWindow unless
		// the error code selects another handler.
		closeInvalid();
		MainMenuScript.closeMenuInputMaskAlphaOriginal();
		
		Error err = getErrorData( retDat, "HideWindow" );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
#endregion

#region　イベント情報関連
	
	/**
	* イベント情報取得開始時
	* @param   なし
	* @return  なし
	*/
	private void startEventInfo()
	{
		// Shows the category bar, back button and scroll bar under an event info header, hides the
		// menu and raises the indicator mask, then requests event info for the current side.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("イベント情報", false);

		menuRoot.setActive(null, false);
		showInvalid();
				
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , stage_side );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_EVENTINFO, dat, successEventInfo, failureEventInfo, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successEventInfo(Dictionary<string, object> retDat)
	{
		// The reply is a dictionary with optional ranking and reward arrays. Both static lists are
		// cleared even when their key is missing.
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		closeInvalid();
		
		rankingItemList.Clear ();
        if (returnData.ContainsKey("ranking"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["ranking"];
			foreach( Dictionary<string, object> ddat in list ){
				RankingItem rankingItem = new RankingItem();
				rankingItem.id 	= int.Parse( ddat[ "ranking_id" ].ToString() );		// ランキングID
				rankingItem.name 	= ddat[ "name" ].ToString();					// ランキング名
				rankingItem.unit 	= ddat[ "unit" ].ToString();
				rankingItem.column 	= ddat[ "chk_column" ].ToString();

				rankingItemList.Add( rankingItem );		// ランキング一覧　リスト
			}
		}

		// rewardItem is also rebuilt by successMissionList, so whichever reply came last decides
		// its contents.
		rewardItem.Clear();
        if (returnData.ContainsKey("reward"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["reward"];
			foreach( Dictionary<string, object> ddat in list ){
				RewardItem intance = new RewardItem();
				intance.id = int.Parse( ddat[ "rid" ].ToString() );					// 報酬ID
				intance.title = ddat[ "item" ].ToString();					// 報酬タイトル

				rewardItem.Add( intance );		// ランキング報酬一覧　リスト
			}
		}
		
		menuRoot.loadPrefab("Endless_EventInfo");
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureEventInfo(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		// Unlike the list failures, this one falls back to HideWindow instead of pushBackButton.
		Error err = getErrorData( retDat, "HideWindow" );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
                          err.message,
                          Vector2.zero,
                          gameObject,
                          err.funcName,
                          "はい",
                          null, null,
                          "いいえ",
                          false,
                          "プレミアムメモリアを返喚する",
                          true);
	}

#endregion
	
#region　ランキングリスト関連

	/**
	* ランキングリスト取得開始時
	* @param   なし
	* @return  なし
	*/
	private void startRankingList()
	{
		// Shows the category bar, back button and scroll bar under a ranking header and requests
		// the ranking list with no parameters.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("ランキング", false);

		menuRoot.setActive(null, false);
        showInvalid();
				
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_RANKING_LIST, dat, successRankingList, failureRankingList, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successRankingList(Dictionary<string, object> retDat)
	{
		// Here returnData is the array itself rather than a dictionary holding it, and every
		// element must carry all four keys.
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
		closeInvalid();
		
		rankingItemList.Clear ();
		foreach( Dictionary<string, object> ddat in returnData ){
			RankingItem rankingItem = new RankingItem();
			rankingItem.id 		= int.Parse( ddat[ "ranking_id" ].ToString() );		// ランキングID
			rankingItem.name 	= ddat[ "name" ].ToString();					// ランキング名
			rankingItem.unit 	= ddat[ "unit" ].ToString();
			rankingItem.column 	= ddat[ "chk_column" ].ToString();

			rankingItemList.Add( rankingItem );		// ランキング一覧　リスト
		}
		
		menuRoot.loadPrefab("Endless_RankingList");
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureRankingList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		// With the default handler name pushBackButton, accepting the error closes the window and
		// runs the main menu's back action, unless the error code selects another handler.
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}


    /**
     * ランキングトップ画面の表示
     */ 
	private void startRanking()
	{
        // No request is made. The prefab must be loaded before getPrefab can return it, so these
        // two calls must stay in this order before setData.
        menuRoot.loadPrefab("Endless_RankingMain");
		GameObject prefab = menuRoot.getPrefab("Endless_RankingMain");
		prefab.GetComponent<Menu_EndlessRankingMain>().setData(apiAcs,rankingID);
	}

#endregion
	
#region　ミッションリスト関連

	/**
	* ミッションリスト取得開始時
	* @param   なし
	* @return  なし
	*/
	private void startMissionList()
	{
		// Hides the menu and raises the indicator mask, sets a mission header, then requests the
		// mission list for the current side.
		menuRoot.setActive( null, false );
        showInvalid();
		
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("ミッション", false);
				
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , stage_side );
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_MISSION_LIST, dat, successMissionList, failureMissionList, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successMissionList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
				
		// Rebuilt from the reply array; each element must carry rid and item.
		rewardItem.Clear();
		foreach( Dictionary<string, object> ddat in returnData ){
			RewardItem intance = new RewardItem();
			intance.id = int.Parse( ddat[ "rid" ].ToString() );					// 報酬ID
			intance.title = ddat[ "item" ].ToString();					// 報酬タイトル
		
			rewardItem.Add( intance );		// ランキング発表ミッション一覧　リスト
		}
		
		menuRoot.loadPrefab("Endless_MissionList");

	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureMissionList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
	
#endregion

#region　ランキングミッションリスト関連
	
	/**
	* ランキングミッションリスト取得開始時
	* @param   なし
	* @return  なし
	*/
	private void startMissionRankingList()
	{
		// Shows a ranking mission header, raises the indicator mask and requests the ranking
		// reward list with no parameters.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("ランキングミッション", false);

		showInvalid();
		menuRoot.setActive(null, false);

        Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_MISSION_RANKING_LIST, dat, successMissionRankingList, failureMissionRankingList, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successMissionRankingList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
		
		// rrList is rebuilt here. The later rank-list and rank-data requests index it with
		// rrListID, so this must run first.
		rrList.Clear ();
		foreach( Dictionary<string, object> ddat in returnData ){
			RankingReward intance = new RankingReward();
			intance.ranking_id 	= int.Parse( ddat[ "ranking_id" ].ToString() );		// ランキングID
			intance.name 		= ddat[ "name" ].ToString();					// ランキング名
			intance.column 		= ddat[ "chk_column" ].ToString();					// DB カラム名

			rrList.Add( intance );		// ランキング報酬リスト　リスト
		}
		
		menuRoot.loadPrefab("Endless_MissionRankingList");
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureMissionRankingList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}

#endregion

#region　ランキング順位報酬詳細リスト表示

	/// <summary>
	/// Uses the ranking chosen by rrListID for both the header and the chk_column parameter, so
	/// rrList must already hold that index.
	/// </summary>
	private void startMissionRankingRankList()
	{
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(rrList[rrListID].name, false);
		showInvalid();

		menuRoot.setActive(null, false);
		
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "chk_column" , rrList[ rrListID ].column );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_MISSION_RANKING_RANK_LIST, dat, successMissionRankingRankList, failureMissionRankingRankList, false, false);
    }

	private void successMissionRankingRankList(Dictionary<string, object> retDat)
	{
		// Each row's order range is turned into a display name instead of reading one from the
		// reply.
		closeInvalid();
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
		
		rrRankList.Clear ();
		foreach( Dictionary<string, object> ddat in returnData ){
			RankingRewardRank intance = new RankingRewardRank();
			intance.upper 	= int.Parse( ddat[ "upper_order" ].ToString() );	// 順位A:100位(100~200)上から
			intance.lower 	= int.Parse( ddat[ "lower_order" ].ToString() );	// 順位B:200位(100~200)下から
			// Equal bounds show one rank, for example upper 1 and lower 1 give "1位". Otherwise
			// both are joined, for example 100 and 200 give "100位～200位".
			if( intance.upper == intance.lower ){
				intance.name = intance.upper + "位";					// 名前
			}
			else{
				intance.name 	= intance.upper  + "位～" + intance.lower + "位";					// 名前	// 100位～200位
			}

			rrRankList.Add( intance );		// ミッションランキング報酬 順位　一覧　リスト
		}
		
		menuRoot.loadPrefab("Endless_MissionRankingRankList");

	}

	private void failureMissionRankingRankList(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
#endregion

#region　ランキング順位報酬詳細を表示

	/// <summary>
	/// Needs valid rrListID and rrRankListID values. The header comes from the chosen rank range,
	/// and the request sends that ranking's column with the range's upper and lower bounds.
	/// </summary>
	private void startMissionRankingData()
	{
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(rrRankList[rrRankListID].name, false);
		showInvalid();
		menuRoot.setActive(null, false);
        
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "chk_column" , rrList[ rrListID ].column );
		dat.Add( "upper" , rrRankList[ rrRankListID ].upper );
		dat.Add( "lower" , rrRankList[ rrRankListID ].lower );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_MISSION_RANKING_DATA, dat, successMissionRankingData, failureMissionRankingData, false, false);
    }

	private void successMissionRankingData(Dictionary<string, object> retDat)
	{
		closeInvalid();
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
		
		// rewardList is shared with successMissionPersonalData; both clear it and load the same
		// Endless_MissionData prefab.
		rewardList.Clear();
		foreach( Dictionary<string, object> ddat in returnData ){
			//配列の場合
			if(ddat[ "reward_script" ] == null)
			{
				// A row with no reward_script gives one entry. A scripted row gives one entry per
				// script element, all copying the row's id, title, conditions and description;
				// isClear starts false either way.
				RewardData rd = new RewardData();
				rd.id = int.Parse(ddat[ "id" ].ToString());
				rd.title = ddat[ "title" ].ToString();	// 報酬タイトル
				rd.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
				rd.reward_text = ddat[ "reward_text" ].ToString();	// 報酬内容
				rd.description = ddat[ "description" ].ToString();	// 報酬説明
				rd.category = int.Parse(ddat[ "reward_category" ].ToString());	// 報酬種類
				rd.item_id = int.Parse(ddat[ "reward_item_id" ].ToString());	// 報酬アイテムID
				rd.quantity = int.Parse(ddat[ "reward_quantity" ].ToString());	// 報酬数
				rd.isClear = false;	// 達成フラグ
				rewardList.Add(rd);
			}
			else
			{
				Dictionary<string, object>[] rewardArray = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>[]>( ddat[ "reward_script" ].ToString() );
				foreach( Dictionary<string, object> rd in rewardArray ){
					RewardData deriChild = new RewardData();
					deriChild.id = int.Parse(ddat[ "id" ].ToString());
					deriChild.title = ddat[ "title" ].ToString();	// 報酬タイトル
					deriChild.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
					deriChild.reward_text = rd[ "t" ].ToString();	// 報酬内容
					deriChild.description = ddat[ "description" ].ToString();	// 報酬説明
					deriChild.category = int.Parse(rd[ "c" ].ToString());	// 報酬種類
					deriChild.item_id = int.Parse(rd[ "i" ].ToString());	// 報酬アイテムID
					deriChild.quantity = int.Parse(rd[ "q" ].ToString());	// 報酬数
					deriChild.isClear = false;	// 達成フラグ
					rewardList.Add(deriChild);
				}
			}
		}

		menuRoot.loadPrefab("Endless_MissionData");
	}

	private void failureMissionRankingData(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}

#endregion
	
#region　ミッション表示

	private void startMissionPersonalData()
	{
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		// The header is the title of rewardItem at missionListID, so that index must be in range
		// of the last list reply.
		MainMenuScript.setSubCategoryName(rewardItem[missionListID].title, false);
		showInvalid();
		
		menuRoot.setActive(null, false);
        
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , stage_side );
							
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_MISSION_PERSONAL_DATA, dat, successMissionPersonalData, failureMissionPersonalData, false, false);
    }

	/// <summary>
	/// Builds rewardList the same way as successMissionRankingData, then marks achieved entries.
	/// </summary>
	private void successMissionPersonalData(Dictionary<string, object> retDat)
	{
		closeInvalid();
	
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		
		// The reward key is read without a check, so the personal reply must always carry it.
		Dictionary<string, object>[] reward = (Dictionary<string, object>[])returnData["reward"];
		rewardList.Clear();
		foreach( Dictionary<string, object> ddat in reward ){
			//配列の場合
			if(ddat[ "reward_script" ] == null)
			{
				RewardData rd = new RewardData();
				rd.id = int.Parse(ddat[ "id" ].ToString());
				rd.title = ddat[ "title" ].ToString();	// 報酬タイトル
				rd.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
				rd.reward_text = ddat[ "reward_text" ].ToString();	// 報酬内容
				rd.description = ddat[ "description" ].ToString();	// 報酬説明
				rd.category = int.Parse(ddat[ "reward_category" ].ToString());	// 報酬種類
				rd.item_id = int.Parse(ddat[ "reward_item_id" ].ToString());	// 報酬アイテムID
				rd.quantity = int.Parse(ddat[ "reward_quantity" ].ToString());	// 報酬数
				rd.isClear = false;	// 達成フラグ
				rewardList.Add(rd);
			}
			else
			{
				Dictionary<string, object>[] rewardArray = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>[]>( ddat[ "reward_script" ].ToString() );
				foreach( Dictionary<string, object> rd in rewardArray ){
					RewardData deriChild = new RewardData();
					deriChild.id = int.Parse(ddat[ "id" ].ToString());
					deriChild.title = ddat[ "title" ].ToString();	// 報酬タイトル
					deriChild.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
					deriChild.reward_text = rd[ "t" ].ToString();	// 報酬内容
					deriChild.description = ddat[ "description" ].ToString();	// 報酬説明
					deriChild.category = int.Parse(rd[ "c" ].ToString());	// 報酬種類
					deriChild.item_id = int.Parse(rd[ "i" ].ToString());	// 報酬アイテムID
					deriChild.quantity = int.Parse(rd[ "q" ].ToString());	// 報酬数
					deriChild.isClear = false;	// 達成フラグ
					rewardList.Add(deriChild);
				}
			}
		}	// ミッション項目報一覧 リスト
				
		
		if ( returnData.ContainsKey( "achieve" )){
			Dictionary<string, object>[] achieve = (Dictionary<string, object>[])returnData["achieve"];
	
			// Every entry whose id equals any achieve_id is marked, so all entries split from one
			// scripted row are marked together. For example, achieve_id 12 marks both children of
			// a row with id 12 and two script elements.
			foreach( RewardData rd in rewardList ){
				foreach( Dictionary<string, object> ddat in achieve ){
					int id = int.Parse( ddat[ "achieve_id" ].ToString() );	// 条件ID	DB:m_ranking_condition:id
					if( id == rd.id ){
						rd.isClear = true;	// 達成フラグ
					}
				}
			}
		}
		
		Utility.Log ("Endless Endless_MissionData Start");
		menuRoot.loadPrefab("Endless_MissionData");
	}
	
	private void failureMissionPersonalData(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat, "HideWindow" );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}

#endregion




#region　入場データ更新開始
	
	/// <summary>
	/// Clears the header, hides the menu, raises both masks and sends the side, the guest user id
	/// and the guest's character and items as JSON.
	/// </summary>
	private void startEntry()
	{
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		
		// メニューのON,OFF
		menuRoot.setActive(null, false);
		showInvalid();
		MainMenuScript.dispMenuInputMaskAlphaOriginal();
		
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , stage_side );
		dat.Add( "guest", Menu_GuestSelectScript.GuestUserID.ToString() );
		// GuestDataToJson reads the guest character and item list from Menu_GuestSelectScript, so
		// both must be set before entry starts.
		dat.Add( "guestinfo", GuestDataToJson() );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_ENTRY, dat, successEntry, failureEntry, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successEntry(Dictionary<string, object> retDat)
	{
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];

		// Unlike the entrance reply, this always creates a fresh StatusData, so a reply without an
		// entry block gives an all-zero status rather than null.
		statusData = new StatusData();
		if ( returnData.ContainsKey( "entry" ) ){
			Dictionary<string, object> entry = (Dictionary<string, object>)returnData["entry"];

			statusData.n_side 		= int.Parse( entry[ "n_side" ].ToString() );
			statusData.n_block 		= int.Parse( entry[ "n_block" ].ToString() );
			statusData.n_floor 		= int.Parse( entry[ "n_floor" ].ToString() );

			statusData.m_block_omote 	= int.Parse( entry[ "m_block_omote" ].ToString() );
			statusData.m_floor_omote 	= int.Parse( entry[ "m_floor_omote" ].ToString() );
			statusData.m_block_ura 		= int.Parse( entry[ "m_block_ura" ].ToString() );
			statusData.m_floor_ura 		= int.Parse( entry[ "m_floor_ura" ].ToString() );

			statusData.entry 		= int.Parse( entry[ "entry" ].ToString() ) == 1 ? true : false;
			statusData.side_open_num= int.Parse( entry[ "side_open" ].ToString() );
			statusData.side_open 	= int.Parse( entry[ "side_open" ].ToString() ) >= 1 ? true : false;
			statusData.avoid_open 	= int.Parse( entry[ "avoid_open" ].ToString() ) == 1 ? true : false;
			statusData.skip_avoid_open = int.Parse( entry[ "skip_avoid_open" ].ToString() ) == 1 ? true : false;
		}
		
		// Re-entry is flagged only when the reply carries a party block to rebuild from.
		Menu_PartyScript.IsEndlessReEntry = false;
        if (returnData.ContainsKey("party"))
        {
			PartyReset ((Dictionary<string, object>)returnData ["party"]);
			Menu_PartyScript.IsEndlessReEntry = true;
		}

        if (returnData.ContainsKey("guest"))
        {
			Menu_GuestSelectScript.GuestUserID = uint.Parse (returnData ["guest"].ToString ());
		}
        if (returnData.ContainsKey("is_friend"))
        {
			Menu_GuestSelectScript.IsGuestFriend = int.Parse (returnData ["is_friend"].ToString ()) == 1 ? true : false;
		}

		// Same default background id and bg override as the entrance reply.
		cpBgId = 25;
        if (returnData.ContainsKey("bg"))
        {
			cpBgId = int.Parse (returnData ["bg"].ToString ());
		}

		// 未達成報酬の取得
		notAchievedList.Clear();
		// notAchievedList has just been cleared, and the same next-reward parsing as the entrance
		// reply follows: flags reset first, list rebuilt only when next_reward is present.
		isNextRewardOpen = false;
		isNextRewardAtSkip = false;
		NextRewardConditionsText = string.Empty;

        if (returnData.ContainsKey("next_reward"))
        {
			Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["next_reward"];
			foreach( Dictionary<string, object> ddat in list ){
				//配列の場合
				if(ddat[ "reward_script" ] == null)
				{
					RewardData rd = new RewardData();
					rd.reward_text = ddat[ "reward_text" ].ToString();	// 報酬内容テキスト
					rd.category = int.Parse(ddat[ "reward_category" ].ToString());	// 報酬種類
					rd.item_id = int.Parse(ddat[ "reward_item_id" ].ToString());	// 報酬アイテムID
					rd.quantity = int.Parse(ddat[ "reward_quantity" ].ToString());	// 報酬数
					
					notAchievedList.Add(rd);
					Utility.Log("notAchievedList Add " + notAchievedList.Count);	
				}
				else
				{
					Dictionary<string, object>[] rewardArray = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>[]>( ddat[ "reward_script" ].ToString() );
					foreach( Dictionary<string, object> rd in rewardArray ){
						RewardData deriChild = new RewardData();
						deriChild.reward_text = rd[ "t" ].ToString();	// 報酬内容テキスト
						deriChild.category = int.Parse(rd[ "c" ].ToString());	// 報酬種類
						deriChild.item_id = int.Parse(rd[ "i" ].ToString());	// 報酬アイテムID
						deriChild.quantity = int.Parse(rd[ "q" ].ToString());	// 報酬数
						notAchievedList.Add(deriChild);
						Utility.Log("notAchievedList Add " + notAchievedList.Count);	
					}
				}
			}
		
			if( returnData.ContainsKey( "next_reward_open" ) ){
				isNextRewardOpen = int.Parse( returnData[ "next_reward_open" ].ToString() ) == 1 ? true : false;	// 達成可能フラグ　未達成報酬の有効時
			}
		
			if( returnData.ContainsKey( "next_reward_skip" ) ){
				isNextRewardAtSkip = int.Parse( returnData[ "next_reward_skip" ].ToString() ) == 1 ? true : false;	// 達成可能フラグ　未達成報酬の有効時
			}

			if( returnData.ContainsKey( "next_reward_condition_text" ) ){
				NextRewardConditionsText = returnData[ "next_reward_condition_text" ].ToString();	// 条件文
			}
			Utility.Log("Next Reward Init");	
		}

		// Always continues to the checkpoint screen through WaitCharaLoad, which also closes the
		// indicator mask.
		StartCoroutine ("WaitCharaLoad");
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureEntry(Dictionary<string, object> retDat)
	{
		// Closes both masks raised by startEntry.
		closeInvalid();
		MainMenuScript.closeMenuInputMaskAlphaOriginal();
		
		Error err = getErrorData( retDat, "HideWindow" );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}

#endregion

#region　区画開始 部分データロード開始
	
	/// <summary>
	/// Builds the item selection from itemList with each item's current option and sends it with
	/// the guest id to start a block.
	/// </summary>
	private void startBlockStartData()
	{
		showInvalid();
		
		// useitemList is overwritten with the selection here, and successBlockStart replaces it
		// again with the server's quest item data.
		useitemList.Clear();
		string json = string.Empty;
		foreach( Item item in itemList ){
			UseItem intance = new UseItem();
			intance.id 	= item.id;
			intance.opt = item.option;
			useitemList.Add( intance );
		}
		// JsonWriter writes the list as an array of objects with id and opt fields.
		json = JsonFx.Json.JsonWriter.Serialize ( useitemList );
	
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "guest_id" , Menu_GuestSelectScript.GuestUserID.ToString() );
		dat.Add( "items" , json );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_BLOCK_START, dat, successBlockStart, failureBlockStart, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successBlockStart(Dictionary<string, object> retDat)
	{
		// Refreshes quest and status data from the reply, updates action points if sent, then
		// hands the whole reply to BattleDataInit.
		closeInvalid();
		
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];

		// クエストプレイ情報の取得
		playinqData = null;
		// A fresh PlayingQuest is in place even when the quest block is missing, leaving zero
		// positions and status AtBattle, the enum's zero value.
		playinqData = new PlayingQuest();
		useitemList.Clear();
        if (returnData.ContainsKey("quest"))
        {
			playinqData = new PlayingQuest();

			Dictionary<string, object> ddat = (Dictionary<string, object>)returnData["quest"];

			playinqData.n_side = int.Parse( ddat[ "n_side" ].ToString() );		// 現在の挑戦ステージ  
			playinqData.n_block = int.Parse( ddat[ "n_block" ].ToString() );	// 現在の挑戦区画
			playinqData.n_floor = int.Parse( ddat[ "n_floor" ].ToString() );	// 現在の挑戦階層
			playinqData.status = (ePlayStatus)int.Parse( ddat[ "stat" ].ToString() );	// 挑戦状態
			
			// クエストシステムのアイテムステータス補正データをリストに
			string item = ddat[ "item" ].ToString();

			// As in the entrance reply, the quest item field is a JSON string parsed a second time
			// into id and opt pairs.
			Dictionary<string, object>[] arr = (Dictionary<string, object>[])JsonFx.Json.JsonReader.Deserialize( item );

			foreach( Dictionary<string, object> json in arr ){
				UseItem intance = new UseItem();
				intance.id = int.Parse( json[ "id" ].ToString() );				// ID
				intance.opt = int.Parse( json[ "opt" ].ToString() );			// 持ち込みアイテムオプション
				useitemList.Add( intance );
			}
		}

		// エンドレス状態の取得
		statusData = new StatusData();
        // statusData is replaced just before this. avoid_open and skip_avoid_open are not read
        // here, so they stay false.
        if (returnData.ContainsKey("entry"))
        {

			Dictionary<string, object> entry = (Dictionary<string, object>)returnData["entry"];

			statusData.n_side 		= int.Parse( entry[ "n_side" ].ToString() );
			statusData.n_block 		= int.Parse( entry[ "n_block" ].ToString() );
			statusData.n_floor 		= int.Parse( entry[ "n_floor" ].ToString() );

			statusData.m_block_omote 	= int.Parse( entry[ "m_block_omote" ].ToString() );
			statusData.m_floor_omote 	= int.Parse( entry[ "m_floor_omote" ].ToString() );
			statusData.m_block_ura 		= int.Parse( entry[ "m_block_ura" ].ToString() );
			statusData.m_floor_ura 		= int.Parse( entry[ "m_floor_ura" ].ToString() );

			statusData.entry 		= int.Parse( entry[ "entry" ].ToString() ) == 1 ? true : false;
			statusData.side_open_num= int.Parse( entry[ "side_open" ].ToString() );
			statusData.side_open 	= int.Parse( entry[ "side_open" ].ToString() ) >= 1 ? true : false;
		}
        // Same action point update as the entrance reply, but under the lowercase key ep.
        if (returnData.ContainsKey("ep"))
        {
			MenuCommon.UserPoint.FriendPoint = int.Parse (returnData ["ep"].ToString ());
			MainMenuScript.MenuUINumUpdate = true;
		}

		// BattleDataInit receives the full reply, not returnData, and extracts returnData itself.
		BattleDataInit (retDat);
	}

	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureBlockStart(Dictionary<string, object> retDat)
	{
		closeInvalid();
		// CudtomFunc forwards to whatever setCustomFuncStatus registered, unless the error code
		// selects another handler.
		Error err = getErrorData( retDat, "CudtomFunc" );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
                          err.message,
                          Vector2.zero,
                          gameObject,
                          err.funcName,
                          "はい",
                          null, null,
                          "いいえ",
                          false,
                          "プレミアムメモリアを返喚する",
                          true);
	}
	
#endregion

	

#region　あきらめて移動　イベント終了まで残ります


	/// <summary>
	/// Requests the return with no parameters.
	/// </summary>
	private void startReturn()
	{
		showInvalid();
		
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		
		apiAcs.StartAccess(DefineURL.ENDLESS_RETURN, dat, successReturn, failureReturn, false, false);
    }
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successReturn(Dictionary<string, object> retDat)
	{
		closeInvalid();
		// The utility window is hidden as soon as the reply arrives.
		Utility.HideUtilityWindow();
		
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		// Fills achieveList from the reply's achieve array before the end sequence loads.
		SetAchiveData(returnData);

		lastFloor = new LastFloor();
		// lastFloor is always a new object, so without a last_floor block both strings are null.
		if( returnData.ContainsKey( "last_floor" ) ){
			Dictionary<string, object> last_floor = (Dictionary<string, object>)returnData[ "last_floor" ];
			lastFloor.floorNum = last_floor[ "n" ].ToString();
			lastFloor.maxFloorNum = last_floor[ "m" ].ToString();
		}
		
		// Both flags are set before EntryLoading starts the endless end sequence.
		Menu_EndlessEnd.isReturn = true;
		MenuCommon.isGotoEndless = true;
		SeqList.Endless_End.EntryLoading();
	}

	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureReturn(Dictionary<string, object> retDat)
	{
		// Falls back to CudtomFunc like failureBlockStart, unless the error code selects another
		// handler.
		closeInvalid();
		
		Error err = getErrorData( retDat , "CudtomFunc");
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
	
#endregion
				
#region　デバッグ用インスタンス生成

	// デバッグ用入場時
	private void startDebugEntry()
	{
		// Sends only the debug side and block; startDebugBattleData sends the same pair plus the
		// guest id.
		showInvalid();
		
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , Menu_EndlessDebug.Side );
		dat.Add( "block" , Menu_EndlessDebug.Block );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_DEBUG_BATTLE_DATA, dat, successDebugBattleData, failureDebugBattleData, false, false);
	}
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successDebugEntry(Dictionary<string, object> retDat)
	{
		closeInvalid();
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureDebugEntry(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}

	// デバッグ用戦闘入場時
	private void startDebugBattleData()
	{
		showInvalid();
		
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "side" , Menu_EndlessDebug.Side );
		dat.Add( "block" , Menu_EndlessDebug.Block );
		// The guest id is sent as text, matching the block start requests.
		dat.Add( "guest_id" , Menu_GuestSelectScript.GuestUserID.ToString() );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_GET_DEBUG_BATTLE_DATA, dat, successDebugBattleData, failureDebugBattleData, false, false);
	}
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successDebugBattleData(Dictionary<string, object> retDat)
	{
		// Instead of parsing quest data, builds a fixed debug state and then runs the normal
		// BattleDataInit.
		closeInvalid();
	
		useitemList.Clear();
		// アイテムサンプルにstatusアップを付けて持っている
		for( int i = 0; i < 5; i++ ){
			// Five items with ids 0 to 4, each with option -1.
			UseItem intance = new UseItem();
			intance.id =  i;			// 色々全部盛り
			intance.opt = -1;			// オプションなし
		
			useitemList.Add( intance );
		}
		
		// Status and playing data both take the debug side and block at floor 0, and the play
		// state is set to AtBattle.
		statusData = new StatusData();
		statusData.n_side = Menu_EndlessDebug.Side;
		statusData.n_block = Menu_EndlessDebug.Block;
		statusData.n_floor = 0;

		playinqData = new PlayingQuest();
		playinqData.n_side = Menu_EndlessDebug.Side;
		playinqData.n_block = Menu_EndlessDebug.Block;
		playinqData.n_floor = 0;
		playinqData.status = ePlayStatus.AtBattle;
		
		BattleDataInit (retDat);
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureDebugBattleData(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
#endregion


#region　戦闘テスト用データ生成

	// テスト入場時入場データ確定
	private void startTestBlockStartData()
	{
		// Same request as startBlockStartData, but the selection goes into a local list, so
		// useitemList is left untouched.
		showInvalid();
		
		List<UseItem> testItemList = new List<UseItem>();
		testItemList.Clear();
		
		string json = string.Empty;
		foreach( Item item in itemList ){
			UseItem intance = new UseItem();
			intance.id 	= item.id;
			intance.opt = item.option;
			testItemList.Add( intance );
		}
		json = JsonFx.Json.JsonWriter.Serialize ( testItemList );
	
		Dictionary<string, object> dat = new Dictionary<string, object>();
		dat.Clear();
		dat.Add( "guest_id" , Menu_GuestSelectScript.GuestUserID.ToString() );
		dat.Add( "items" , json );
		
		apiAcs.StartAccess(DefineURL.ENDLESS_BLOCK_START, dat, successTestBlockStart, failureTestBlockStart, false, false);
	}
	
	/**
	* 通信成功時
	* @param   なし
	* @return  なし
	*/
	private void successTestBlockStart(Dictionary<string, object> retDat)
	{
		closeInvalid();
		// isTest true makes BattleDataInit end in the test loading sequence instead of
		// Menu_PartyScript.gotoQuest.
		BattleDataInit ( retDat, true );
	}
	
	/**
	* 通信失敗時
	* @param   なし
	* @return  なし
	*/
	private void failureTestBlockStart(Dictionary<string, object> retDat)
	{
		closeInvalid();
		
		Error err = getErrorData( retDat );
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
	                          err.message,
	                          Vector2.zero,
	                          gameObject,
	                          err.funcName,
	                          "はい",
	                          null, null,
	                          "いいえ",
	                          false,
	                          "プレミアムメモリアを返喚する",
	                          true);
	}
	
	/// <summary>
	/// Turns a block start style reply into the shared battle state. Keys questData, battleData,
	/// questRoot, dropData, gilData and eleData are read without checks and must be present.
	/// unitEndlessMonsterDataMaster must already be filled by an entrance reply.
	/// </summary>
	private void BattleDataInit( Dictionary<string, object> retDat, bool isTest = false )
	{
		// Player work data is reset before any quest or drop data is written.
		GameResData.PlayerWorkInit();
		
		statusUpRate = 1f;
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		
		float hp_rate = 0f;
		float str_rate = 0f;
		// Both rates default to 0, which leaves monster HP and attack unscaled. When upper_rate is
		// sent, hp and atk are percentages added on top of the cached values.
		if( returnData.ContainsKey( "upper_rate" ) ){
			Dictionary<string, object> bonus = (Dictionary<string, object>)returnData["upper_rate"];
			hp_rate = float.Parse(bonus[ "hp" ].ToString());
			str_rate = float.Parse(bonus[ "atk" ].ToString());
	
			Utility.Log("various rate log id=" + bonus[ "id" ].ToString());
		}
	
		// Only some of the parsed quest fields reach GameResData.questData; the rest are set to
		// zero or empty.
		Dictionary<string, object> quest = (Dictionary<string, object>)returnData["questData"];
		m_quest mQuest = new m_quest();
		
		mQuest.Qid = int.Parse( quest[ "qid" ].ToString() );            // クエストID
		mQuest.GTitle = quest[ "g_title" ].ToString();        // クエストグループ名
		mQuest.QTitle = quest[ "q_title" ].ToString();     // クエスト名
		mQuest.Script = quest[ "script" ].ToString();         // スクリプト名
		mQuest.Round = int.Parse( quest[ "round" ].ToString() );           // ラウンド数
		mQuest.PicDifficulty = int.Parse( quest[ "pic_diff" ].ToString() ); // 挿絵難易度
		mQuest.Bgm = int.Parse( quest[ "bgm" ].ToString() );               // BGM
		mQuest.DetailText = quest[ "detail_text" ].ToString();    // ストーリー詳細文
		mQuest.LowerLimitRank = int.Parse( quest[ "lower_rank" ].ToString() );     // 解放ランク制限下限
		mQuest.UpperLimitRank = int.Parse( quest[ "upper_rank" ].ToString() );     // 解放ランク制限上限
		mQuest.LimitedType = 0;          // 期間限定タイプ
		mQuest.LimitedStart = new Nullable<System.DateTime>();       // 期間限定開始
		mQuest.LimitedEnd = new Nullable<System.DateTime>();     // 期間限定終了
		mQuest.QuestCloseOR = null;
		mQuest.FullOpen = 0;          // クエストフルオープン
		mQuest.Stamina = 0;                   // スタミナ
		mQuest.UserExp = 0;               // ユーザEXP
		mQuest.ClearNumLimit = 0;          // クリア回数制限
		mQuest.Gid = 0;                       // 集客メッセージ表示グループID
		mQuest.Lv = 0;                      // クエスト難易度表示
		mQuest.ItemType = 0;          // なにも表示しないとき： 0 / 装備アビリティなどの重要：1 / ドロップアイテムのとき：2
		mQuest.ItemId = 0;            // なにも表示しないとき： 0 / 装備アビリティなどの重要：ItemID / ドロップアイテムのとき：1~4
		
		// While a resumed battle is playing, the existing questData object is kept and only the
		// fields below are overwritten.
		if( !QuestResData.resumeBattle.IsPlaying )
			GameResData.questData = new GameResData.QuestData(0);
		GameResData.questData.isExa = false;
		GameResData.questData.groupId = 0;
		GameResData.questData.lv = 0;
		GameResData.questData.groupTitle = mQuest.GTitle;
		GameResData.questData.questTitle = mQuest.QTitle;
		GameResData.questData.questText = quest[ "q_text" ].ToString();
		GameResData.questData.questTextEd = quest[ "q_text2" ].ToString();
		GameResData.questData.userExp = mQuest.UserExp;
		GameResData.questData.picDifficulty = mQuest.PicDifficulty;
		GameResData.questData.bgm = mQuest.Bgm;
		GameResData.questData.itemType = mQuest.ItemType;
		GameResData.questData.itemId = mQuest.ItemId;
		
		if( MasterData.QuestBattleEndlessData != null ){
			MasterData.QuestBattleEndlessData = null;
		}
		// The battle table is rebuilt from scratch. Dictionary.Add throws if two battles share a
		// bid.
		MasterData.QuestBattleEndlessData = new Dictionary<int, m_quest_battle>();
		Dictionary<string, object>[] list = (Dictionary<string, object>[])returnData["battleData"];
		
		foreach( Dictionary<string, object> ddat in list )
		{
			m_quest_battle mBattle = new m_quest_battle();
			mBattle.Bid = int.Parse( ddat[ "bid" ].ToString() );        // バトルID
			mBattle.Kind = int.Parse( ddat[ "kind" ].ToString() );                // バトル種別
			mBattle.Bg = int.Parse( ddat[ "bg" ].ToString() );                   // 背景
			mBattle.Prize = int.Parse( ddat[ "prize" ].ToString() );                // 報酬类型（経験値・AP・アイテム　全てあり）
			mBattle.Bgm = int.Parse( ddat[ "bgm" ].ToString() );                   // BGM
			mBattle.SortType = int.Parse( ddat[ "dsort_type" ].ToString() );        // バトル表示切り替え
			
			mBattle.Element[0] = 0;          // 属性付与モンスターに入れる属性
			mBattle.Element[1] = 0;          //     "
			mBattle.Element[2] = 0;          //     "
			mBattle.Element[3] = 0;          //     "
			mBattle.Element[4] = 0;          //     "
			mBattle.Element[5] = 0;          // Nで６体分の属性を指定してください
			
			mBattle.Gil = 0;
			
			// Every battle has six slots, read from monster0 to monster5 and position0 to
			// position5, so all twelve keys must be present.
			for (int i = 0; i < 6; i++)            // モンスター募集条件の小条件数分、以下２つが繰り返す
			{
				mBattle.Monster[i] = int.Parse( ddat[ "monster" + i ].ToString() );       // モンスター
				mBattle.Position[i] = int.Parse( ddat[ "position" + i ].ToString() );      // 配置場所
			}
			MasterData.QuestBattleEndlessData.Add( mBattle.Bid, mBattle );
		}
		
		if( MasterData.UnitEndlessMonsterData != null ){
			MasterData.UnitEndlessMonsterData = null;
		}
		MasterData.UnitEndlessMonsterData = new Dictionary<int, m_unit_monster>();

		// Each cached monster is copied into a new entry of MasterData.UnitEndlessMonsterData,
		// with HP and attack scaled. The cache's own values stay unscaled, so the next block
		// scales from the same base.
		foreach( m_unit_monster temp in unitEndlessMonsterDataMaster.Values ){
			m_unit_monster monster = new m_unit_monster();
			monster.Id = temp.Id;                  // ID
			monster.Name = temp.Name;                // 名前
			monster.Gid = temp.Gid;                         // グラフィック
			monster.Gsize = temp.Gsize;                       // 立ち絵半身・全身(0:立ち絵全身1:立ち絵半身)
			monster.Scale = temp.Scale;                       // Scale
			monster.Csize = temp.Csize;                       // 当たり判定
			monster.Kind = temp.Kind;                         // モンスター属性
			// The scaled part is truncated toward zero before adding. For example HP 1000 with
			// hp_rate 25 gives 1250, and attack 333 with str_rate 10 gives 333 + 33 = 366.
			monster.HP = temp.HP + (int)(temp.HP * hp_rate / 100f);                         // ＨＰ
			monster.AtkName = temp.AtkName;              // 攻撃演出
			monster.Atk = temp.Atk + (int)(temp.Atk * str_rate / 100f);                        // 攻撃力
			monster.AtkKind = temp.AtkKind;                  // 攻撃属性
			monster.AtkGid = temp.AtkGid;                         // 「Use」攻撃素材ID -> MaterialAtkMaster
			monster.AtkInterval = temp.AtkInterval;                  // 次の行動までのインターバル
			monster.AtkAddition = temp.AtkAddition; // 攻撃時の追加効果ID「Use」
			monster.DamageType = temp.DamageType;                 // 攻撃タイプ：打撃BA物理
			monster.Def = temp.Def;                      // 物理防御力
			monster.DefRate = temp.DefRate;                 // 物理防御％
			monster.Mdef = temp.Mdef;                     // 魔法防御力
			monster.MdefRate = temp.MdefRate;                // 魔法防御％
			monster.AbiId = temp.AbiId;          // モンスター固有技ID-> AbiMaster
			monster.AbiTurn = temp.AbiTurn;                    // モンスター固有技ターン
			monster.AbiParam = temp.AbiParam;                  // モンスター固有技補正値
			monster.RegistData = temp.RegistData;   // 属性耐性対応表
			monster.WeakData = temp.WeakData;       // 属性弱体対応表
			monster.AttrPriority = temp.AttrPriority;       // 属性強化・弱体選択優先度
			monster.AddParam = temp.AddParam; // 上限強化率など
			monster.DispOfsY = temp.DispOfsY;       // 立ち絵表示位置オフセット
			monster.ActParam0 = temp.ActParam0;              // 味方に特殊な行動を取らせる場合のパラメータ０
			monster.ActParam1 = temp.ActParam1;             // 味方に特殊な行動を取らせる場合のパラメータ１
			monster.ActParam2 = temp.ActParam2;              // 味方に特殊な行動を取らせる場合のパラメータ２
			monster.AddOperation = temp.AddOperation;		// 独自計算する場合に使用する
			monster.ElementID = temp.ElementID;
			monster.ElementNum = temp.ElementNum;
			monster.DropID = temp.DropID;
			monster.DropRate = temp.DropRate;
			monster.Gil = temp.Gil;
			monster.Exp = temp.Exp;
			monster.AbiOfs = temp.AbiOfs;           // 技ゲージ表示位置オフセット
			monster.ProtectData = temp.ProtectData;
			MasterData.UnitEndlessMonsterData.Add( monster.Id, monster );
		}

		
		// When present, battle_master is passed to MasterData.updateBattleMaster with the second
		// argument true.
		if( returnData.ContainsKey("battle_master") )
		{
			MasterData.updateBattleMaster((Dictionary<string, object>)returnData["battle_master"],true);
		}
		
		// questRoot must deserialize to a string array, since it is cast directly.
		string[] ja = (string[])returnData[ "questRoot" ];
		GameResData.questData.rootId = ja;
		
		// Quest bonus is turned on before the party update, which is called with false here.
		MainMenuScript.isQuestBonus = true;
		MainMenuScript.QuestPartyUpdate(false);
		
		// The outer array is indexed by battle and the inner by drop slot. Both indexes go
		// straight into GameResData.questBattleData, so the reply must not have more battles or
		// drops than those arrays hold.
		Dictionary<string, object>[][] dropData = (Dictionary<string, object>[][])returnData["dropData"];
		int battleIndex = 0;
		foreach (var dec in dropData)
		{
			int dropIndex = 0;
			foreach (var dnd in dec)
			{
				int drop_item_id = Convert.ToInt32(dnd["drop_item_id"]);	// ドロップアイテムID「ItemID」
				int drop_item_type = Convert.ToInt32(dnd["drop_item_type"]);	// ドロップアイテム種別「ItemType」
				bool drop_drop = Convert.ToBoolean(dnd["drop_drop"]);	// ドロップフラグ
				GameResData.questBattleData[battleIndex].dropData[dropIndex].itemId = drop_item_id;
				GameResData.questBattleData[battleIndex].dropData[dropIndex].itemType = drop_item_type;
				// A false drop flag sets the slot to none; a true flag leaves the slot's existing
				// drop value as it was.
				if (!drop_drop)
				{
					GameResData.questBattleData[battleIndex].dropData[dropIndex].drop = Define.eDrop.none;
				}
				// The name is looked up in the master table for weapon, ability, material and
				// plate types. Any other type leaves it empty, and an id missing from its table
				// throws.
				string text = string.Empty;
				switch ((Define.eItemType)drop_item_type)
				{
				case Define.eItemType.weapon:
				{
					m_unit_weapon m_weapon = MasterData.UnitWeaponData[drop_item_id];
					text = m_weapon.Name;
					break;
				}
				case Define.eItemType.ability:
				{
					m_unit_ability m_ability = MasterData.UnitAbilityData[drop_item_id];
					text = m_ability.Name;
					break;
				}
				case Define.eItemType.material:
				{
					m_unit_material m_material = MasterData.UnitMaterialData[drop_item_id];
					text = m_material.Name;
					break;
				}
				case Define.eItemType.plate:
				{
					m_unit_character m_unit_character = MasterData.UnitCharacterData[drop_item_id];
					text = m_unit_character.Name;
					break;
				}
				}
				GameResData.questBattleData[battleIndex].dropData[dropIndex].itemName = text;
				dropIndex++;
			}
			battleIndex++;
		}
		// stealItem is always a new list. It stays empty when dropSteal is missing or null.
		QuestResData.stealItem = new List<QuestResData.DropItem>();
        // Same lookup as the drop names, but with no plate case, so a plate item here gets an
        // empty name.
        if (returnData.ContainsKey("dropSteal") && returnData["dropSteal"] != null)
        {
			var dropSteal = (Dictionary<string, object>[][])returnData["dropSteal"];
			if (dropSteal != null)
			{
				foreach (var item in dropSteal)
				{
					foreach (var item2 in item)
					{
						int steal_item_id = Convert.ToInt32(item2["drop_item_id"]);
						int steal_item_type = Convert.ToInt32(item2["drop_item_type"]);
						var dropItem = new QuestResData.DropItem();
						dropItem.id = steal_item_id;
						dropItem.type = steal_item_type;
						string itemName = string.Empty;
						switch ((Define.eItemType)steal_item_type)
						{
						case Define.eItemType.weapon:
						{
							m_unit_weapon m_unit_weapon = MasterData.UnitWeaponData[steal_item_id];
							itemName = m_unit_weapon.Name;
							break;
						}
						case Define.eItemType.ability:
						{
							m_unit_ability m_unit_ability = MasterData.UnitAbilityData[steal_item_id];
							itemName = m_unit_ability.Name;
							break;
						}
						case Define.eItemType.material:
						{
							m_unit_material m_unit_material = MasterData.UnitMaterialData[steal_item_id];
							itemName = m_unit_material.Name;
							break;
						}
						}
						dropItem.name = itemName;
						QuestResData.stealItem.Add(dropItem);
					}
				}
			}
		}
		// Marked as set even when there was no steal data.
		QuestResData.isDropSet = true;
		
		// One gil value per battle, assigned by index; the array must not be longer than
		// questBattleData.
		int[] gilData = (int[])returnData[ "gilData" ];
		for( int i = 0; i < gilData.Length; i++ ){
			GameResData.questBattleData[i].gil = gilData[i];
		}
		
		int[][] eleData = (int[][])returnData[ "eleData" ];
		for( int j = 0; j <eleData.Length; j++ ){
			
			int[] array = eleData[j];
			// Exactly six elements are copied per battle, so every inner array needs at least six
			// values.
			for( int k = 0; k < 6; k++ ){
				GameResData.questBattleData[j].element[k] = array[k];
			}
		}

		// Event gil, exp and element bonuses are cleared for endless battles.
		GameResData.questData.eventGil = 0f;
		GameResData.questData.eventExp = 0f;
		GameResData.questData.eventEle = 0f;
		
		// Marks the destination as endless rather than the other battle mode before leaving the
		// menu.
		MenuCommon.isGotoEndless = true;
		MenuCommon.isGotoExabattlia = false;
		
		
		MainMenuScript.MenuUINumUpdate = true;
		
		// -1 clears any selected map.
		Menu_QuestScript.SelectMapID = -1;
		
		// 開催記念アセット差し替えバージョン
		MenuCommon.PremiumAssetVer[] verAry = new MenuCommon.PremiumAssetVer[5];
		// Five default asset versions with an empty directory and version 0. When psver is sent,
		// it must hold at least five entries, and entry i is read into slot i.
		for( int i = 0; i < 5; i++ ){
			MenuCommon.PremiumAssetVer defVer = new MenuCommon.PremiumAssetVer();
			defVer.Directory = string.Empty;
			defVer.Version = 0;
			verAry[i] = defVer;
		}
		if(returnData.ContainsKey("psver")){
			MenuCommon.PremiumAssetVer ver = null;
			Dictionary<string, object>[] data = (Dictionary<string, object>[])returnData["psver"];
			for(int i = 0;i < 5;i++){
				ver = new MenuCommon.PremiumAssetVer();
				ver.Directory = Convert.ToString(data[i]["dir"]);
				ver.Version = Convert.ToInt32(data[i]["ver"]);
				verAry[i] = ver;
			}
		}
		// Each player slot takes the version at its own index; empty slots are skipped.
		for( int l = 0; l < 5; l++ ){
			if(GameResData.player[l] == null){ continue; }
			GameResData.player[l].premiumData.assetversion = verAry[l];
		}
		
		// The normal path goes to the quest; the test path starts the endless test sequence.
		if( !isTest ){
			Menu_PartyScript.gotoQuest();
		}
		else{
			SeqList.EndleseTest.EntryLoading();
		}
	}
	
#endregion


#region 受け取りパーティ関数

	/// <summary>
	/// Rebuilds the endless-only party, item store and guest from the reply. All five keys are read
	/// without checks.
	/// </summary>
	void PartyReset( Dictionary<string, object> partyDat )
	{
		// u_party_setting holds the party layout, u_charas and u_items the user's characters and
		// items, and g_charas and g_items the guest.
		Dictionary<string, object> u_party_setting = (Dictionary<string, object>)partyDat["u_party_setting"];
		Dictionary<string, object>[] u_charas = (Dictionary<string, object>[])partyDat[ "u_charas" ];
		Dictionary<string, object>[] u_items = (Dictionary<string, object>[])partyDat[ "u_items" ];
		Dictionary<string, object>[] g_charas = (Dictionary<string, object>[])partyDat[ "g_charas" ];
		Dictionary<string, object>[] g_items = (Dictionary<string, object>[])partyDat[ "g_items" ];

		// ユーザーパーティ
		MenuCommon.UserUnit_Endless = null;
		// Replaces any earlier endless party data and selects party 0.
		MenuCommon.UserUnit_Endless = new UserData.Unit();
		MenuCommon.UserUnit_Endless.CurrentPartyNo = 0;

		u_user_party party = new u_user_party();
		party.Pid = 0;
		// Four members, each with five equipment slots. Keys are memoria0 to memoria3 and
		// memoria{i}_slot{j}; the third member's last slot, for example, is memoria2_slot4.
		for (int i = 0; i < 4; i++)
		{
			party.chara.Add( Convert.ToString(u_party_setting[ "memoria" + i ]) );

			List<string> ls = new List<string>();
			for (int j = 0; j < 5; j++)
			{
				ls.Add(Convert.ToString( u_party_setting[ string.Format("memoria{0}_slot{1}", i, j) ] ));
			}
			party.equip.Add( ls );
		}
		// Stored under party id 0, the same id CurrentPartyNo selects.
		MenuCommon.UserUnit_Endless.PartyData.Add( party.Pid, party );

		foreach (Dictionary<string, object> u in u_charas)
		{
			// Dictionary.Add throws if two characters share an id.
			u_character uchara = new u_character(u);
			MenuCommon.UserUnit_Endless.PossData.Add(uchara.Id, uchara);
		}

		// The leader index is optional and set only when the key exists.
		if(u_party_setting.ContainsKey("leader_index"))
		{
			MenuCommon.UserUnit_Endless.getParty( 0 ).LeaderIndex = Convert.ToInt32(u_party_setting["leader_index"]);
		}
		
		// ユーザーアイテム
		MenuCommon.UserItem_Endless = null;
		// The endless item store is replaced and filled from u_items; a duplicate item id throws
		// on Add.
		MenuCommon.UserItem_Endless = new UserData.Item();
		foreach (Dictionary<string, object> u in u_items)
		{
			u_item ui = new u_item(u);
			MenuCommon.UserItem_Endless.PossData.Add(ui.Id, ui);
		}

		{
			// Only the first guest character is used, so g_charas must hold at least one entry.
			Dictionary<string, object> gdata = (Dictionary<string, object>)g_charas[0];
			
			// ゲストメモリア
			u_character gust = new u_character(gdata);
			Menu_GuestSelectScript.GuestCharacterData = gust;
			
			
			Menu_GuestSelectScript.GuestItem = null;
			// The guest item list is replaced, not merged.
			Menu_GuestSelectScript.GuestItem = new List<u_item>();
			foreach (Dictionary<string, object> u in g_items)
			{
				u_item ui = new u_item(u);
				Menu_GuestSelectScript.GuestItem.Add(ui);
			}

            // Mastery is nested by character id and then by weapon. The inner map is created on
            // first use, and Add throws if the same weapon appears twice for one id.
            if (partyDat.ContainsKey("gilgamesh") && partyDat["gilgamesh"] != null)
            {
                Dictionary<string, object>[] gilgameshs = (Dictionary<string, object>[])partyDat["gilgamesh"];
                foreach (Dictionary<string, object> u in gilgameshs)
                {
                    u_gilgamesh gdata2 = new u_gilgamesh(u);
                    if (!MenuCommon.UserUnit_Endless.Mastery.ContainsKey(gdata2.Id))
                    {
                        MenuCommon.UserUnit_Endless.Mastery[gdata2.Id] = new Dictionary<int, u_gilgamesh>();
                    }
                    MenuCommon.UserUnit_Endless.Mastery[gdata2.Id].Add(gdata2.Weapon, gdata2);
                }
            }

		}
	}

#endregion

#region 精霊績受け取り

	/// <summary>
	/// Rebuilds achieveList from the achieve array with the same reward_script splitting used
	/// elsewhere; without the key, the list is left empty. It is public and static, and
	/// successReturn calls it here.
	/// </summary>
	public static void SetAchiveData(Dictionary<string,object> retDic)
	{
		achieveList.Clear();
		// 獲得した精霊績リストの受け取り
		if( retDic.ContainsKey( "achieve" ) ){
			// Each achieve row needs id, title, conditions_text, description and reward_script,
			// plus the flat reward fields when reward_script is null.
			Dictionary<string, object>[] json = (Dictionary<string, object>[])retDic[ "achieve" ];
			foreach( Dictionary<string, object> ddat in json ){
				//配列の場合
				if(ddat[ "reward_script" ] == null)
				{
					RewardData rd = new RewardData();
					rd.id = int.Parse(ddat[ "id" ].ToString());
					rd.title = ddat[ "title" ].ToString();	// 報酬タイトル
					rd.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
					rd.reward_text = ddat[ "reward_text" ].ToString();	// 報酬内容
					rd.description = ddat[ "description" ].ToString();	// 報酬説明
					rd.category = int.Parse(ddat[ "reward_category" ].ToString());	// 報酬種類
					rd.item_id = int.Parse(ddat[ "reward_item_id" ].ToString());	// 報酬アイテムID
					rd.quantity = int.Parse(ddat[ "reward_quantity" ].ToString());	// 報酬数
					rd.isClear = false;	// 達成フラグ
					achieveList.Add(rd);
				}
				else
				{
					Dictionary<string, object>[] rewardArray = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>[]>( ddat[ "reward_script" ].ToString() );
					foreach( Dictionary<string, object> rd in rewardArray ){
						RewardData deriChild = new RewardData();
						deriChild.id = int.Parse(ddat[ "id" ].ToString());
						deriChild.title = ddat[ "title" ].ToString();	// 報酬タイトル
						deriChild.conditions_text = ddat[ "conditions_text" ].ToString();	// 条件
						deriChild.reward_text = rd[ "t" ].ToString();	// 報酬内容
						deriChild.description = ddat[ "description" ].ToString();	// 報酬説明
						deriChild.category = int.Parse(rd[ "c" ].ToString());	// 報酬種類
						deriChild.item_id = int.Parse(rd[ "i" ].ToString());	// 報酬アイテムID
						deriChild.quantity = int.Parse(rd[ "q" ].ToString());	// 報酬数
						deriChild.isClear = false;	// 達成フラグ
						achieveList.Add(deriChild);
					}
				}
			}
		}
	}

#endregion

	/// <summary>
	/// Waits for characters to load, opens the checkpoint screen, then waits for a second load
	/// before lifting the alpha mask.
	/// </summary>
	IEnumerator WaitCharaLoad()
	{
		// キャラデータ取得待ち
		do { yield return 0; } while( CharacterLoader.IsLoading() );
		
		// The do-while yields at least one frame before the first IsLoading check, so this line
		// always runs a frame or more after the coroutine starts.
		closeInvalid();
		
		// Player work data is reset and the party refreshed before AllLoad starts the next load,
		// and the checkpoint prefab is loaded in the same frame.
		GameResData.PlayerWorkInit();
		MainMenuScript.QuestPartyUpdate(true);
		CharacterLoader.AllLoad();
		menuRoot.loadPrefab("Endless_CheckPoint");
		
		// ゲストキャラデータ取得待ち
		do { yield return 0; } while( CharacterLoader.IsLoading() );
        // Closes the alpha mask raised by startEntrance or startEntry only after the second load
        // finishes.
        MainMenuScript.closeMenuInputMaskAlphaOriginal();

		yield break;
	}
	
	/// <summary>
	/// Starts the loading indicator and blocks input. Every start method pairs it with closeInvalid
	/// in its callbacks.
	/// </summary>
	public static void showInvalid()
	{
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
	}
	
	/// <summary>
	/// Counterpart of showInvalid. It does not close the alpha mask, which the callers close
	/// separately.
	/// </summary>
	public static void closeInvalid()
	{
		Menu_DownloadingScript.endIndicator();
		MainMenuScript.closeMenuInputMask();
	}
	
	/**
	* エラーデータの取得
	* @param   Dictionary<string, object>
	* @return  Error
	*/
	private Error getErrorData( Dictionary<string, object> retDat, string funcName = "pushBackButton" )
	{
		// Builds the error shown by every failure callback. A missing returnData keeps the fixed
		// message, code -1 and the handler name passed in.
		Error err = new Error();
		err.message = "通信に失敗しました";
		err.code = -1;
		
		err.funcName = funcName;
		if( retDat.ContainsKey( "returnData" ) ){
			Dictionary<string, object> returnData = (Dictionary<string, object>)retDat[ "returnData" ];
			if( returnData.ContainsKey( "errorMessage" ) ){
				err.message = returnData[ "errorMessage" ].ToString();
			}
			if( returnData.ContainsKey( "errorCode" ) ){
				err.code = int.Parse( returnData[ "errorCode" ].ToString() );

				// Three codes replace the handler: 101 goes to ReturnEntrance, 121 to ResetGuest
				// and 222 to ReturnMenu. Any other code keeps the caller's funcName.
				switch( err.code ){
				// 入場まで戻る
				case 101:
					err.funcName = "ReturnEntrance";
					break;
				// ゲストを外す
				case 121:
					err.funcName = "ResetGuest";
					break;
				// 入場のEPが無い
				case 222:
					err.funcName = "ReturnMenu";
					break;
				default:
					break;
				}
			}
		}
		
		return err;
	}
	
	/// <summary>
	/// Copies the selected guest from Menu_GuestSelectScript into GuestInfo and serializes it with
	/// JsonWriter. GuestCharacterData and GuestItem must both be set.
	/// </summary>
	private string GuestDataToJson()
	{
		// Json用クラスへ変換
		GuestInfo info = new GuestInfo();
		info.uid = Menu_GuestSelectScript.GuestUserID.ToString();
		info.mid = Menu_GuestSelectScript.GuestCharacterData.Id;
		info.cid = Menu_GuestSelectScript.GuestCharacterData.Cid;
		info.rare = Menu_GuestSelectScript.GuestCharacterData.Rare;
		info.job = Menu_GuestSelectScript.GuestCharacterData.SkillID;
		info.premium = Menu_GuestSelectScript.GuestCharacterData.PremiumSkillID;
		// アイテムは複数あるので、配列でJsonの形を整える
		// Json用のクラスにプライベート変数は出さないため、メソッドから取得して格納
		info.items = new List<GuestItemInfo>();
		// Each owned item becomes an entry with its id, iid and equip slot; the serialized
		// info.items is an array in the list's order.
		foreach( u_item item in Menu_GuestSelectScript.GuestItem ){
			GuestItemInfo iinfo = new GuestItemInfo();
			iinfo.id = item.Id;
			iinfo.iid = item.Iid;
			iinfo.slot = item.EquipSlot;
			info.items.Add(iinfo);
		}
		string rtn = JsonFx.Json.JsonWriter.Serialize( info );
		Utility.Log("Guest Info Json = " + rtn);
		return rtn;
	}
	
	
	
	/* EndlessUtilityBtn SendMessage関連 */
	private void pushBackButton()
	{
		// Closes the utility window first, then runs the main menu's back button handler.
		Utility.HideUtilityWindow();
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
	}
	
	/// <summary>
	/// Only closes the utility window and leaves the screen as it is.
	/// </summary>
	private void HideWindow() 
	{ 
		Utility.HideUtilityWindow(); 
	}
	
	/// <summary>
	/// Forwards to the method registered through setCustomFuncStatus by calling SendMessage on
	/// funcObj; it does nothing when no target is set.
	/// </summary>
	private void CudtomFunc()
	{
		if (funcObj != null && !string.IsNullOrEmpty(funcName))
		{
			funcObj.SendMessage(funcName);
		}
	}
	
	/// <summary>
	/// Keeps the endless destination flag on so the main menu load leads back toward the endless
	/// entrance, after restoring the fixed party.
	/// </summary>
	private void ReturnEntrance()
	{
		MenuCommon.isGotoEndless = true;
		MenuCommon.isGotoExabattlia = false;
		Menu_PartyScript.ReturnFixParty();
		SeqList.MainMenu.EntryLoading();
		Utility.HideUtilityWindow();
	}
	
	/// <summary>
	/// Same as ReturnEntrance but clears the endless flag, so the main menu loads without heading
	/// back into endless.
	/// </summary>
	private void ReturnMenu()
	{
		MenuCommon.isGotoEndless = false;
		MenuCommon.isGotoExabattlia = false;
		Menu_PartyScript.ReturnFixParty();
		SeqList.MainMenu.EntryLoading();
		Utility.HideUtilityWindow();
	}
	
	/// <summary>
	/// Same as ReturnEntrance, and also marks the guest as not loaded before the main menu reloads.
	/// </summary>
	private void ResetGuest()
	{
		MenuCommon.isGotoEndless = true;
		MenuCommon.isGotoExabattlia = false;
		Menu_GuestSelectScript.IsAlreadyLoadedGuest = false;
		Menu_PartyScript.ReturnFixParty();
		SeqList.MainMenu.EntryLoading();
		Utility.HideUtilityWindow();
	}
	
	/// <summary>
	/// Runs each time this component is disabled, calling MEnu_ExaEpWindow.DestroyMySelf before
	/// logging.
	/// </summary>
	void OnDisable()
	{
		MEnu_ExaEpWindow.DestroyMySelf();
		Utility.Log("Menu_Endless OnDisable");
	}
}
