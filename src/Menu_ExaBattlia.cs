/*
 * Runs the screens of an event mode inside the main menu. A public Tap method asks MainMenuScript
 * to switch to this body menu and names a panel method to run. That panel method sets the header,
 * hides the current content, shows the input mask and sends one request through apiAcs. Its
 * success callback parses the reply into public static fields and then loads a prefab through
 * jalvodexRoot. Its failure callback first lets setEndJalvodexWindow handle event-wide error
 * codes, and otherwise shows an OK window. Selection fields such as medalListID, turnNum, rrListID
 * and rrRankListID must hold valid values before the matching Tap call, because the panel methods
 * read them.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Body menu that switches its screens by method name: every changeBodyMenu call passes GobjMyself
/// as the target object together with a string such as "TopPanelActive", so renaming a panel method
/// breaks its caller.
/// </summary>
public class Menu_ExaBattlia : BodyMenuBase
{
/// <summary>
/// Set only in Awake, so it stays null until this component has woken, and GobjMyself returns null
/// before then.
/// </summary>
private static GameObject gobjMyself;

/// <summary>
/// Hides the current content through setActive(null, false), and loads or fetches screen prefabs by
/// name such as "Exa_Top".
/// </summary>
public Menu_Root jalvodexRoot;
/// <summary>
/// Sends every request in this class through StartAccess with a success and a failure callback, and
/// is also handed to Menu_ExaRankingMain in RankingMainPanelActive.
/// </summary>
public API_Access apiAcs;

/// <summary>
/// Replaced by a new instance on each successTop, so no field carries over from an earlier reply;
/// it stays null until the first top reply arrives.
/// </summary>
public static ExaData exDat
= null;
/// <summary>
/// Share of all plate pieces that are broken, with each plate's broken count capped at its maximum.
/// Only a reply that contains "plate" updates it, so a reply without plate data keeps the old
/// value.
/// </summary>
static float huge_plate_perfection = 0;
/// <summary>
/// Setting this from outside overrides the computed ratio until the next top reply that contains
/// plate data.
/// </summary>
public static float HugePlatePerfection
{
	get { return huge_plate_perfection; }
	set { huge_plate_perfection = value; }
}
/// <summary>
/// Rebuilt on each top reply from "remTime", with a negative value clamped to zero first.
/// </summary>
public static RemainingTime remTime
= null;
public static MatchingMonster matMonster
= null;
/// <summary>
/// Passed to Menu_ExaRankingMain.setData. This class never writes it, so it must be set before
/// TapRankingList.
/// </summary>
public static int rankingID
= 0;
public static int rankingPage
= 0;
public static int rankingSelf
= 0;
/// <summary>
/// Sent as "rid" by QuestMedalPanelActive, and also used there to find the header title in
/// rewardItem. It must match a loaded entry's id.
/// </summary>
public static int medalListID
= 0;
public static bool isRankingMiddleOpen
= false;
/// <summary>
/// Reset to 0 on each successful ranking item reply.
/// </summary>
public static int rankingPart
= 0;
/// <summary>
/// Read from "use_ep" in the top reply's "dat" block. If "dat" is missing, the previous value
/// stays.
/// </summary>
public static int useFriendPoint
= 0;
/// <summary>
/// Read from "retry_ep" in the same "dat" block, under the same rule.
/// </summary>
public static int useRetryFriendPoint
= 0;
/// <summary>
/// Index into rrList, read by GetRankingRewardRank and GetRankingReward. It must be a valid index
/// into the list that successRRL loaded last.
/// </summary>
public static int rrListID
= 0;
/// <summary>
/// Index into rrRankList, read by GetRankingReward. It must be valid for the list that successRRR
/// loaded last.
/// </summary>
public static int rrRankListID
= 0;
public static int getPlateNum
= 0;
public static AssistMonster selectAssistMonster
= null;
public static Fever feverDat
= null;
public static FeverMonster feverMonster
= null;
/// <summary>
/// Cleared to null on every top reply and set only when the reply holds "ranking_manage".
/// </summary>
public static timeStamp severUpdateTime
= null;
/// <summary>
/// Sent as "turn" by ParsonalRewardActive. -1 selects the cumulative header; any other value shows
/// turnNum + 1 as the day number.
/// </summary>
public static int turnNum
= 0;
/// <summary>
/// Set by TopPanelActive (false) or TopPanelBefActive (true). When true, the top request and the
/// ranking item request both send "bef" = 1.
/// </summary>
public static bool isBefore
= false;
/// <summary>
/// Read from "buy_ep" in the top reply, or 1500 when that key is missing.
/// </summary>
public static int buyEP
= 0;
public static int befMonID
= 0;
/// <summary>
/// True only when the last top reply held "score_turn".
/// </summary>
public static bool haveNowTurnScore = false;
public static string ranking_update_text;
public static SupportItem supportItem
= null;

/// <summary>
/// One Plate per entry in the top reply's "plate" array. It is cleared only when that key exists,
/// so a reply without plates keeps the old list.
/// </summary>
public static List<Plate> plateList
= new List<Plate>();
public static List<RewardItem> rewardItem
= new List<RewardItem>();
public static List<ParsonalRewardItem> parsonalRewardItem
= new List<ParsonalRewardItem>();
/// <summary>
/// Shared by successQM, successPR and successRR. Each one clears and refills it before loading
/// "Exa_QuestMedal", so it holds the result of whichever of the three ran last.
/// </summary>
public static List<RewardData> rewardList
= new List<RewardData>();
public static List<RankingItem> rankingItemList
= new List<RankingItem>();
public static List<RankingData> rankingDataList
= new List<RankingData>();
public static List<MatchingMonster> chgMonsterList
= new List<MatchingMonster>();
public static List<BreakRewardData> breakRewardList
= new List<BreakRewardData>();
/// <summary>
/// Built from the same "prosess" rows as userScoreNowTurnList, but as separate objects, so overall
/// scores and current-turn scores can differ per column.
/// </summary>
public static List<UserScore> userScoreList
= new List<UserScore>();
public static List<UserScore> userScoreNowTurnList
= new List<UserScore>();
public static List<MonsterDat> turnMonsterList
= new List<MonsterDat>();
public static List<RankingReward> rrList
= new List<RankingReward>();
public static List<RankingRewardRank> rrRankList
= new List<RankingRewardRank>();
public static List<MyRankingData> myRankingDataList
= new List<MyRankingData>();
public static List<PersonalAchieveComp> personalAchiveCmpList = new List<PersonalAchieveComp>();
/// <summary>
/// Holds exactly five display rows after every successTop, in a fixed order.
/// </summary>
public static List<AllScore> allScoreList
= new List<AllScore>();
public static List<MyScore> myScoreList
= new List<MyScore>();
public static List<RewardData> achieveList
= new List<RewardData>();
public static List<ePShop> ePShopList
= new List<ePShop>();
public static Dictionary<int, AssistMonster> assistMonsterDic
= new Dictionary<int, AssistMonster>();
public static Dictionary<int, List<AssistMonster>> assistMonsterListDic
= new Dictionary<int, List<AssistMonster>>();
/// <summary>
/// Read-only access to the object stored in Awake, used as the target of every changeBodyMenu call
/// here.
/// </summary>
public static GameObject GobjMyself
{
	get { return gobjMyself; }
}

void Awake()
{
	// Must run before any Tap method, since those pass GobjMyself as the object that receives the
	// panel method name.
	gobjMyself = this.gameObject;
	Utility.Log("Menu_ExaBattlia Awake");
}

void Start()
{
	Utility.Log("Menu_ExaBattlia Start");
}

public override GameObject Initialize()
{
	// Returns this component's own GameObject as the body menu root for BodyMenuBase.
	return this.gameObject;
}

//---------------------------------------------------------------
void TopPanelActive()
{
	// Live-period entry: clears isBefore so TopPanelStart sends no "bef" flag.
	isBefore = false;
	TopPanelStart();
}

void TopPanelBefActive()
{
	// Entry that sets isBefore, so TopPanelStart and later RankingItemActive send "bef" = 1.
	isBefore = true;
	TopPanelStart();
}

void TopPanelStart()
{
	// Shared by both top entries: resets the category, header and subcategory, hides the content,
	// resets the assist monster window status, shows the mask and requests top info.
	MainMenuScript.changeCategory( MenuCommon.MenuType.Exabattlia_Top );
	MainMenuScript.setUI( MenuCommon.UI.None, MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( string.Empty );
	// Hides the scroll bar by making it transparent instead of deactivating it.
	MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>().alpha = 0;

	jalvodexRoot.setActive( null, false );

	Menu_ExaAssistMonsterWindow.InitStatus();

	Utility.Log( "Exabattlia API Top Start" );
	showInvalid();
	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	if( isBefore ) data.Add( "bef", 1 );
	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_TOP_INFO,
		data,
		successTop,
		failureTop,
		false,
		false
		);
}

void successTop( Dictionary<string, object> retDat )
{
	Utility.Log( "Exabattlia Exa_Top Start" );

	// In a top reply, "returnData" is a dictionary of optional blocks; only "remTime" is read
	// without a presence check.
	Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
	exDat = null;
	// A fresh object, so when "dat" is missing, eid, title, dates, split sizes and turn fields
	// keep their default values.
	exDat = new ExaData();
	if( returnData.ContainsKey( "dat" ) )
	{
		Dictionary<string, object> data = (Dictionary<string, object>)returnData["dat"];
		exDat.eid = int.Parse( data["eid"].ToString() );
		exDat.title = data["title"].ToString();
		exDat.plateFileName = data["plate_file_name"].ToString();
		exDat.startDate = new timeStamp( data["start_date"].ToString() );
		exDat.endDate = new timeStamp( data["end_date"].ToString() );
		exDat.validDate = new timeStamp( data["valid_date"].ToString() );
		exDat.split_x = int.Parse( data["plate_split_x"].ToString() );
		exDat.split_y = int.Parse( data["plate_split_y"].ToString() );
		exDat.turn_num = int.Parse( data["turn_num"].ToString() );
		exDat.turn_interval = int.Parse( data["turn_interval"].ToString() );
		useFriendPoint = int.Parse( data["use_ep"].ToString() );
		useRetryFriendPoint = int.Parse( data["retry_ep"].ToString() );
		Utility.Log( exDat );
	}
	// Pace labels, indexed by the server's "pace" value: 0, 1 and 2 map to the high, middle and
	// low labels.
	string[] pace = {
		"高", "中", "低"
	};
	
	// Cleared before the five rows are added again below, so repeated visits do not pile up rows.
	allScoreList.Clear();

	if( returnData.ContainsKey( "stat" ) )
	{
		var data = (Dictionary<string, object>)returnData["stat"];
		exDat.stat = int.Parse( data["stat"].ToString() );
		exDat.total_damage = data["total_damage"].ToString();
		var total_damage = long.Parse( data["total_damage"].ToString() );
		var total_battle_num = long.Parse( data["total_battle_num"].ToString() );
		// Average damage per battle, computed in float; it is 0 when no battles have been fought.
		// Example: 1000 damage over 8 battles gives 125.
		var avarage = (total_battle_num != 0) ? ( total_damage * 1f / (total_battle_num * 1f) ) : 0f;
		exDat.avarage_damage = avarage.ToString();

		int recovered_plate = int.Parse( data["recovered_plate"].ToString() );
		int remaining_plate = int.Parse( data["remaining_plate"].ToString() );
		// Recovered pieces as a percentage of all pieces. Example: 30 recovered and 70 remaining
		// gives 30 / 100 * 100 = 30.
		float rate = ( (float)recovered_plate / (float)( recovered_plate + remaining_plate ) ) * 100f;

		// The counts are kept as strings because ExaData stores them ready for display.
		exDat.recovered_plate = recovered_plate.ToString();
		exDat.remaining_plate = remaining_plate.ToString();
		exDat.plate_rate = rate.ToString();
		exDat.total_plate = ( recovered_plate + remaining_plate ).ToString();

		exDat.total_collect_plate = data["total_collect_prate"].ToString();
		exDat.pace = pace[int.Parse( data["pace"].ToString() )];
	}
	else
	{
		// Without a "stat" block, every score becomes "0", the pace becomes the first label and
		// the state becomes CLOSE.
		exDat.total_damage = "0";
		exDat.avarage_damage = "0";
		
		exDat.recovered_plate = "0";
		exDat.remaining_plate = "0";
		exDat.total_plate = "0";

		exDat.total_collect_plate = "0";
		exDat.pace = pace[0];	// 高
		exDat.plate_rate = "0";

		exDat.stat = (int)Define.EXSTATE.CLOSE;
	}

	// The AllScore constructor takes title, data, unit in that order. The row order here is the
	// display order.
	allScoreList.Add(new AllScore("総ダメージ数", exDat.total_damage, "DMG"));
	allScoreList.Add(new AllScore("１エントリーの平均ダメージ数", exDat.avarage_damage.ToString(), "DMG"));
	// This row shows the remaining pieces, not the total.
	allScoreList.Add(new AllScore("完成までに必要な欠片の数", exDat.remaining_plate.ToString(), "枚"));
	allScoreList.Add(new AllScore("集めたプレートの欠片数", exDat.total_collect_plate.ToString(), "枚"));
	allScoreList.Add(new AllScore("プレートの回収ペース", exDat.pace.ToString(), ""));

	if( returnData.ContainsKey( "plate" ) )
	{
		var data = (Dictionary<string, object>[])returnData["plate"];
		int totalPlate = 0;
		int totalBrk = 0;
		plateList.Clear();
		foreach( var d in data )
		{
			Plate p = new Plate();
			p.x = int.Parse( d["x"].ToString() );
			p.y = int.Parse( d["y"].ToString() );
			p.max = int.Parse( d["max_num"].ToString() );
			p.brk = int.Parse( d["brk_num"].ToString() );
			// Breaks per piece. It can exceed 1 when brk is larger than max: brk 12 and max 10
			// give 1.2.
			p.prop = (float)p.brk / (float)p.max;

			totalPlate += p.max;

			// Each piece adds at most its max to the broken total. Example: pieces of (max 10, brk
			// 12) and (max 10, brk 5) add 10 + 5 = 15 of 20, giving a perfection of 0.75.
			if( p.max > p.brk ) {
				totalBrk += p.brk;
			} else {
				totalBrk += p.max;
			}

			plateList.Add( p );
		}
		huge_plate_perfection = (float)totalBrk / (float)totalPlate;
		Utility.Log("Huge Plate Perfection = " + huge_plate_perfection);
	}

	// "remTime" is required. A negative value is clamped to 0 before the uint cast, because
	// casting a negative int to uint would wrap to a very large number of seconds.
	int retTime = int.Parse( returnData["remTime"].ToString() );
	if( retTime < 0 )
	{
		retTime = 0;
	}
	remTime = new RemainingTime( (uint)retTime );
	Utility.Log( remTime );

	// Both lists are cleared on every reply but filled only when "prosess" exists. Each score
	// starts as "0" until a score block supplies its column.
	userScoreList.Clear();
	userScoreNowTurnList.Clear();
	if( returnData.ContainsKey( "prosess" ) )
	{
		var prosessData = (Dictionary<string, object>[])returnData["prosess"];
		foreach ( var d in prosessData )
		{
			UserScore score = new UserScore();
			score.name = d["name"].ToString();
			score.column = d["chk_column"].ToString();
			score.unit = d["unit"].ToString();
			score.score = "0";
			userScoreList.Add( score );

			UserScore score_turn = new UserScore();
			score_turn.name = d["name"].ToString();
			score_turn.column = d["chk_column"].ToString();
			score_turn.unit = d["unit"].ToString();
			score_turn.score = "0";
			userScoreNowTurnList.Add( score_turn );
		}
	}

	// Scores are matched by column name; a column missing from "score" keeps "0".
	if( returnData.ContainsKey( "score" ) )
	{
		var parsonalData = (Dictionary<string, object>)returnData["score"];
		foreach ( var score in userScoreList )
		{
			if( parsonalData.ContainsKey( score.column ) )
			{
				score.score = parsonalData[score.column].ToString();
			}
		}
	}

	if( returnData.ContainsKey( "score_turn" ) )
	{
		// Fills the current-turn copies from "score_turn" by column name, under the same rule.
		var parsonalData = (Dictionary<string, object>)returnData["score_turn"];
		foreach ( var score in userScoreNowTurnList )
		{
			if( parsonalData.ContainsKey( score.column ) )
			{
				score.score = parsonalData[score.column].ToString();
			}
		}
		haveNowTurnScore = true;
	}
	else
	{
		haveNowTurnScore = false;
	}

	// Only the presence of "first" matters; its value is never read.
	if( returnData.ContainsKey( "first" ) )
	{
		exDat.first = true;
	}
	else
	{
		exDat.first = false;
	}

	if( returnData.ContainsKey( "buy_ep" ) )
	{
		buyEP = int.Parse( returnData["buy_ep"].ToString() );
	}
	else
	{
		buyEP = 1500;
	}

	// Cleared on every reply, so a reply without "my_ranking" leaves the list empty.
	myRankingDataList.Clear();
	if( returnData.ContainsKey( "my_ranking" ) ) {
		var gw = (Dictionary<string, object>[])returnData["my_ranking"];
		MyRankingData mrd;
		foreach( var gwr in gw ) {
			mrd = new MyRankingData();
			mrd.ranking_id	= int.Parse( gwr["ranking_id"].ToString() );
			mrd.ranking_name= gwr["name"].ToString();
			mrd.column_name	= gwr["chk_column"].ToString();
			mrd.unit		= gwr["unit"].ToString();
			mrd.dif_text	= gwr["dif_text"].ToString();
			mrd.turn		= int.Parse( gwr["turn"].ToString() );
			mrd.my_data		= int.Parse( gwr["data"].ToString() );
			mrd.my_order	= int.Parse( gwr["order_num"].ToString() );
			mrd.up_data		= int.Parse( gwr["up_data"].ToString() );
			mrd.up_order	= int.Parse( gwr["up_order_num"].ToString() );
			myRankingDataList.Add( mrd );
		}
	}

	severUpdateTime = null;
	if( returnData.ContainsKey( "ranking_manage" ) ) {
		var gw = (Dictionary<string, object>)returnData["ranking_manage"];
		severUpdateTime = new timeStamp( gw["run_date"].ToString() );
	}
	
	// Cleared on every reply and refilled from "shop_ep" when that key is present.
	ePShopList.Clear();
	if( returnData.ContainsKey( "shop_ep" ) )
	{
		var data = (Dictionary<string, object>[])returnData["shop_ep"];
		ePShop ep_shop;
		foreach( var d in data )
		{
			ep_shop = new ePShop();
			ep_shop.id = int.Parse( d["id"].ToString() );
			ep_shop.ep = int.Parse( d["ep"].ToString() );
			ep_shop.price = int.Parse( d["price"].ToString() );
			ePShopList.Add( ep_shop );
		}
	}
	
	// Applies title rewards to local data. A title id is added to both getTitleList and the
	// player's titles, characters go through getCharacterForLocal, items are added one each, and
	// stock rows go through u_stock.setLocal.
	if( returnData.ContainsKey( "exa_title" ) )
	{
		var window = (Dictionary<string, object>)returnData["exa_title"];
		if( window.ContainsKey( "get_title_id" ) ) {
			int t_id = Convert.ToInt32( window["get_title_id"] );
			MenuCommon.getTitleList.Add( t_id );
			MenuCommon.UserCore.PlayerTitle.Add( t_id );
		}
		if( window.ContainsKey( "title_add_char" ) ) {
			var ws = (Dictionary<string, object>[])window["title_add_char"];
			foreach( var ws_c in ws ) {
				MenuCommon.getCharacterForLocal( ws_c );
			}
		}
		if( window.ContainsKey( "title_add_item" ) ) {
			var ws = (Dictionary<string, object>[])window["title_add_item"];
			foreach( var ws_c in ws ) {
				int iid = Convert.ToInt32( ws_c["iid"] );
				int skind = Convert.ToInt32( ws_c["kind"] );
				Define.eItemType kind = Define.eItemType.none;
				// Server kind 0 maps to weapon, 2 to ability and 3 to material. Any other value,
				// including 1, leaves the kind as none.
				switch( skind ) {
				case 0: kind = Define.eItemType.weapon; break;
				case 2: kind = Define.eItemType.ability; break;
				case 3: kind = Define.eItemType.material; break;
				default: break;
				}
				// Adds one copy of the item, passing the row's "id" as a string.
				ItemCommon.AddItemDefault( kind, iid, 1, Convert.ToString(ws_c["id"]) );
			}
		}
		if( window.ContainsKey( "title_add_stock" ) ) {
			var ws = (Dictionary<string, object>[])window["title_add_stock"];
			foreach( var ws_s in ws ) {
				u_stock.setLocal( ws_s );
			}
		}
	}
	
	// The prefab is loaded only after every static above has been refreshed, then moved 40 units
	// down.
	jalvodexRoot.loadPrefab( "Exa_Top" );
	GameObject target;
	target = jalvodexRoot.getPrefab( "Exa_Top" );
	target.transform.localPosition = new Vector3( 0, -40, 0);
}

void failureTop( Dictionary<string, object> retDat )
{
	// The mask is closed first so the error window can take input.
	closeInvalid();
	// When setEndJalvodexWindow has already shown an event-wide error window, the generic message
	// is skipped.
	if( !setEndJalvodexWindow( retDat ) )
	{
		Utility.Log( "Exabattlia API Top Failure" );
		string msg = "通信に失敗しました";
		// The OK button calls pushBackButton on this GameObject by name, which closes the window
		// and goes back.
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapQuestMedal()
{
	// Switches to this body menu and asks it to run MedalListPanelActive, which is named by
	// string.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "MedalListPanelActive", null, false, true );
}

void MedalListPanelActive()
{
	jalvodexRoot.setActive( null, false );
	showInvalid();
	MainMenuScript.setUI( MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "ミッション" );

	// 通信開始
	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_REWARD_LIST,
		data,
		successRL,
		failureRL,
		false,
		false
		);
}

void successRL( Dictionary<string, object> retDat )
{
	closeInvalid();

	// Here "returnData" is an array of mission groups, each with "rid" and "item".
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
	rewardItem.Clear();
	foreach( var d in returnData )
	{
		RewardItem ri = new RewardItem();
		ri.id = int.Parse( d["rid"].ToString() );
		ri.title = d["item"].ToString();
		rewardItem.Add( ri );
	}

	jalvodexRoot.loadPrefab( "Exa_MedalList" );
}

void failureRL( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		// Requires "returnCode". A code of 0 means the request worked but there are no missions;
		// any other code shows the communication failure text.
		int returnCode = int.Parse( retDat["returnCode"].ToString() );

		string message;
		if( returnCode == 0 )
			message = "ミッションはありません";
		else
			message = "通信に失敗しました";

		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, message, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapQuestMedalList()
{
	// Opens the selected mission group; medalListID must already point at an entry in rewardItem.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "QuestMedalPanelActive", null, false, true );
}

void QuestMedalPanelActive()
{
	RewardItem rewardItem = null;
	// A local variable shadows the static list, so the static is named through the class. When no
	// entry matches medalListID, the subcategory name is not changed.
	foreach( var item in Menu_ExaBattlia.rewardItem )
	{
		if( item.id == Menu_ExaBattlia.medalListID )
		{
			rewardItem = item;
			break;
		}
	}

	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	if(rewardItem != null)
		MainMenuScript.setSubCategoryName( rewardItem.title );
	//通信中マスク
	showInvalid();

	jalvodexRoot.setActive( null, false );

	Utility.Log( "Exabattlia API TEST Start" );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The server selects the mission group by "rid".
	data.Add( "rid", medalListID );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_REWARD_DATA,
		data,
		successQM,
		failureQM,
		false,
		false
		);
}

void successQM( Dictionary<string, object> retDat )
{
	closeInvalid();

	Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
	// Each row either carries its reward fields directly, or holds a "reward_script" JSON string
	// that lists several rewards.
	var rewardDat = (Dictionary<string, object>[])returnData["rewardDat"];
	rewardList.Clear();
	foreach( var d in rewardDat )
	{
		// A null "reward_script" means a single reward taken from the row's own reward columns.
		if( d["reward_script"] == null )
		{
			RewardData rd = new RewardData();
			rd.id = int.Parse( d["id"].ToString() );
			rd.title = d["title"].ToString();
			rd.conditions_text = d["conditions_text"].ToString();
			rd.reward_text = d["reward_text"].ToString();
			rd.description = d["description"].ToString();
			rd.category = int.Parse( d["reward_category"].ToString() );
			rd.item_id = int.Parse( d["reward_item_id"].ToString() );
			rd.quantity = int.Parse( d["reward_quantity"].ToString() );
			rd.isClear = false;
			rewardList.Add( rd );
		}
		else
		{
			// The script decodes to an array of objects with keys t, c, i and q. Each element
			// becomes one RewardData that shares the row's id, title, conditions and description.
			// Example: a script with two entries adds two rows with the same id.
			var reward_scripts = (Dictionary<string, object>[])JsonReader.Deserialize<Dictionary<string, object>[]>( d["reward_script"].ToString() );
			foreach( var script in reward_scripts )
			{
				RewardData rd = new RewardData();
				rd.id = int.Parse( d["id"].ToString() );
				rd.title = d["title"].ToString();
				rd.conditions_text = d["conditions_text"].ToString();
				rd.reward_text = script["t"].ToString();
				rd.description = d["description"].ToString();
				rd.category = int.Parse( script["c"].ToString() );
				rd.item_id = int.Parse( script["i"].ToString() );
				rd.quantity = int.Parse( script["q"].ToString() );
				rd.isClear = false;
				rewardList.Add( rd );
			}
		}
	}

	Utility.Log("Exabattlia Exa_QuestMedal Start");
	jalvodexRoot.loadPrefab( "Exa_QuestMedal" );
}

void failureQM( Dictionary<string, object> retDat )
{
	Utility.Log( "Exabattlia API medal Failure" );
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		// Only a timeout or error flag shows the communication failure text; any other failure is
		// shown as missions not ready yet.
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ミッションは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapParsonalReward()
{
	// Opens the per-turn list of personal missions.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "TurnListPanelActive", null, false, true );
}

void TurnListPanelActive()
{
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	
	MainMenuScript.setSubCategoryName( "個人ミッション" );

	showInvalid();
	jalvodexRoot.setActive( null, false );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_PERSONAL_ACHIEVE_COMP,
		data,
		successPAC,
		failurePAC,
		false,
		false
		);
}

void successPAC( Dictionary<string, object> retDat )
{
	closeInvalid();
	// Here "returnData" is an array with one entry per turn.
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];

	personalAchiveCmpList.Clear();
	foreach( var d in returnData ) 
	{
		PersonalAchieveComp pac = new PersonalAchieveComp();
		pac.turn = int.Parse( d["turn"].ToString() );
		pac.r_num = int.Parse( d["r_num"].ToString() );
		pac.a_num = int.Parse( d["a_num"].ToString() );
		personalAchiveCmpList.Add(pac);
	}

	// The list screen is loaded after personalAchiveCmpList has been refilled.
	jalvodexRoot.loadPrefab( "Exa_ParsonalRewardTurnList" );
}

void failurePAC( Dictionary<string, object> retDat )
{
	Utility.Log("failurePAC");
	closeInvalid();
	if(!setEndJalvodexWindow(retDat))
	{
		string msg = "通信に失敗しました";
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapParsonalRewardTurn()
{
	// turnNum must be set before this call: -1 for cumulative, otherwise a turn index.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "ParsonalRewardActive", null, false, true );
}

void ParsonalRewardActive()
{
	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	
	// Example: turnNum 2 gives a "3日目" header, and -1 gives the cumulative header.
	if(turnNum == -1)
		MainMenuScript.setSubCategoryName( "通算ミッション" );
	else
		MainMenuScript.setSubCategoryName( (turnNum + 1) + "日目ミッション" );

	//通信中マスク
	showInvalid();

	jalvodexRoot.setActive( null, false );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The raw turnNum, including -1, is sent to the server.
	data.Add( "turn", turnNum );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_PARSONAL_REWARD,
		data,
		successPR,
		failurePR,
		false,
		false
		);
}

void successPR( Dictionary<string, object> retDat )
{
	closeInvalid();

	Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
	var rewardDat = (Dictionary<string, object>[])returnData["reward"];
	rewardList.Clear();
	foreach( var d in rewardDat )
	{
		// Same single-or-script expansion as in successQM.
		if( d["reward_script"] == null )
		{
			RewardData rd = new RewardData();
			rd.id = int.Parse( d["id"].ToString() );
			rd.title = d["title"].ToString();
			rd.conditions_text = d["conditions_text"].ToString();
			rd.reward_text = d["reward_text"].ToString();
			rd.description = d["description"].ToString();
			rd.category = int.Parse( d["reward_category"].ToString() );
			rd.item_id = int.Parse( d["reward_item_id"].ToString() );
			rd.quantity = int.Parse( d["reward_quantity"].ToString() );
			rd.isClear = false;
			rewardList.Add( rd );
		}
		else
		{
			var reward_scripts = (Dictionary<string, object>[])JsonReader.Deserialize<Dictionary<string, object>[]>( d["reward_script"].ToString() );
			foreach( var script in reward_scripts )
			{
				RewardData rd = new RewardData();
				rd.id = int.Parse( d["id"].ToString() );
				rd.title = d["title"].ToString();
				rd.conditions_text = d["conditions_text"].ToString();
				rd.reward_text = script["t"].ToString();
				rd.description = d["description"].ToString();
				rd.category = int.Parse( script["c"].ToString() );
				rd.item_id = int.Parse( script["i"].ToString() );
				rd.quantity = int.Parse( script["q"].ToString() );
				rd.isClear = false;
				rewardList.Add( rd );
			}
		}
	}

	// Marks every reward row whose id matches an "achieve_id" as cleared, including all script
	// rows that share that id.
	if( returnData.ContainsKey( "achieve" ) )
	{
		var achieveData = (Dictionary<string, object>[])returnData["achieve"];
		foreach( var reward in rewardList )
		{
			foreach( var achieve in achieveData )
			{
				int rid = int.Parse( achieve["achieve_id"].ToString() );
				if( rid == reward.id )
				{
					reward.isClear = true;
				}
			}
		}
	}

	Utility.Log("Exabattlia Exa_QuestMedal Start");
	jalvodexRoot.loadPrefab( "Exa_QuestMedal" );
}

void failurePR( Dictionary<string, object> retDat )
{
	Utility.Log( "Exabattlia API medal Failure" );
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ミッションは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapRankingReward()
{
	// Opens the list of ranking-based missions.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "GetRankingRewardList", null, false, true );
}

void GetRankingRewardList()
{
	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "ランキングミッション" );

	//通信中マスク
	showInvalid();
	
	jalvodexRoot.setActive( null, false );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_RANKING_REWARD_LIST,
		data,
		successRRL,
		failureRRL,
		false,
		false
		);
}

void successRRL( Dictionary<string, object> retDat )
{
	closeInvalid();

	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];

	// Holds the list that rrListID indexes into.
	rrList.Clear();
	foreach( var d in returnData ) 
	{
		RankingReward rr = new RankingReward();
		rr.ranking_id = int.Parse( d["ranking_id"].ToString() );
		rr.name = d["name"].ToString();
		rr.column = d["chk_column"].ToString();
		rr.turn = int.Parse( d["turn"].ToString() );
		rrList.Add(rr);
	}

	jalvodexRoot.loadPrefab( "Exa_RankingRewardList" );
}

void failureRRL( Dictionary<string, object> retDat )
{
	closeInvalid();

	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ミッションは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapRankingRewardList()
{
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "GetRankingRewardRank", null, false, true );
}

void GetRankingRewardRank()
{
	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	// rrListID must be a valid index here, or the list access throws.
	MainMenuScript.setSubCategoryName( rrList[rrListID].name );

	showInvalid();

	jalvodexRoot.setActive( null, false );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The server picks the ranking by column and turn.
	data.Add( "chk_column", rrList[rrListID].column );
	data.Add( "turn", rrList[rrListID].turn );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_RANKING_REWARD_RANK,
		data,
		successRRR,
		failureRRR,
		false,
		false
		);
}

void successRRR( Dictionary<string, object> retDat )
{
	closeInvalid();

	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];

	// Holds the list that rrRankListID indexes into.
	rrRankList.Clear();
	foreach( var d in returnData ) 
	{
		RankingRewardRank rrr = new RankingRewardRank();
		rrr.upper = int.Parse( d["upper_order"].ToString() );
		rrr.lower = int.Parse( d["lower_order"].ToString() );
		// Rank bands become labels: upper 3 and lower 3 give "3位", while upper 4 and lower 10 give
		// "4位～10位".
		if( rrr.upper == rrr.lower ) rrr.name = rrr.upper + "位";
		else rrr.name = rrr.upper + "位～" + rrr.lower + "位";
		rrRankList.Add( rrr );
	}

	jalvodexRoot.loadPrefab( "Exa_RankingRewardRankList" );
}

void failureRRR( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ミッションは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapRankingRewardRank()
{
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "GetRankingReward", null, false, true );
}

void GetRankingReward()
{
	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	// Uses both selections: rrRankListID for the header and the band, rrListID for the column and
	// turn.
	MainMenuScript.setSubCategoryName( rrRankList[rrRankListID].name );
	//通信中マスク
	showInvalid();
	
	jalvodexRoot.setActive( null, false );

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	data.Add( "chk_column", rrList[rrListID].column );
	data.Add( "turn", rrList[rrListID].turn );
	// The band's upper and lower ranks are sent as they are.
	data.Add( "upper", rrRankList[rrRankListID].upper );
	data.Add( "lower", rrRankList[rrRankListID].lower );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_RANKING_REWARD,
		data,
		successRR,
		failureRR,
		false,
		false
		);
}

void successRR( Dictionary<string, object> retDat )
{
	closeInvalid();

	// Same single-or-script expansion as the other reward replies, but no cleared flags are set
	// here.
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
	rewardList.Clear();
	foreach( var d in returnData )
	{
		if( d["reward_script"] == null )
		{
			RewardData rd = new RewardData();
			rd.id = int.Parse( d["id"].ToString() );
			rd.title = d["title"].ToString();
			rd.conditions_text = d["conditions_text"].ToString();
			rd.reward_text = d["reward_text"].ToString();
			rd.description = d["description"].ToString();
			rd.category = int.Parse( d["reward_category"].ToString() );
			rd.item_id = int.Parse( d["reward_item_id"].ToString() );
			rd.quantity = int.Parse( d["reward_quantity"].ToString() );
			rd.isClear = false;
			rewardList.Add( rd );
		}
		else
		{
			var reward_scripts = (Dictionary<string, object>[])JsonReader.Deserialize<Dictionary<string, object>[]>( d["reward_script"].ToString() );
			foreach( var script in reward_scripts )
			{
				RewardData rd = new RewardData();
				rd.id = int.Parse( d["id"].ToString() );
				rd.title = d["title"].ToString();
				rd.conditions_text = d["conditions_text"].ToString();
				rd.reward_text = script["t"].ToString();
				rd.description = d["description"].ToString();
				rd.category = int.Parse( script["c"].ToString() );
				rd.item_id = int.Parse( script["i"].ToString() );
				rd.quantity = int.Parse( script["q"].ToString() );
				rd.isClear = false;
				rewardList.Add( rd );
			}
		}
	}

	jalvodexRoot.loadPrefab( "Exa_QuestMedal" );
}

void failureRR( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ミッションは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapRanking()
{
	// Opens the ranking category list.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "RankingItemActive", null, false, true );
}

void RankingItemActive()
{
	//　ヘッダー設定
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar,
		MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "ランキング" );

	jalvodexRoot.setActive( null, false );

	//通信中マスク
	showInvalid();

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The "bef" flag follows isBefore as last set by a top entry.
	if( isBefore ) data.Add( "bef", 1 );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_RANKING_ITEM,
		data,
		successRankingItem,
		failureRankingItem,
		false,
		false
		);
}

void successRankingItem( Dictionary<string, object> retDat )
{
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
	closeInvalid();

	rankingItemList.Clear();
	foreach( var d in returnData ) 
	{
		RankingItem ri = new RankingItem();
		ri.id = int.Parse( d["ranking_id"].ToString() );
		ri.name = d["name"].ToString();
		ri.unit = d["unit"].ToString();
		ri.column = d["chk_column"].ToString();
		ri.turn = int.Parse( d["turn"].ToString() );
		rankingItemList.Add(ri);
	}

	// "middle" is read from the top level of the reply, not from "returnData"; only the value 1
	// opens the middle ranking.
	isRankingMiddleOpen = ( int.Parse( retDat["middle"].ToString() ) == 1);

	rankingPart = 0;

	jalvodexRoot.loadPrefab( "Exa_RankingList" );
}

void failureRankingItem( Dictionary<string, object> retDat )
{
	closeInvalid();

	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = string.Empty;
		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		} else {
			msg = "ランキングは準備中です\nしばらくお待ち下さい";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

//---------------------------------------------------------------
public void TapRankingList()
{
	// rankingID must already be set; this panel sends no request of its own.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "RankingMainPanelActive", null, false, true );
}

void RankingMainPanelActive()
{
	// No header, mask or request is set here; the ranking screen receives apiAcs and rankingID and
	// works from them.
	jalvodexRoot.loadPrefab( "Exa_RankingMain" );
	GameObject target;
	target = jalvodexRoot.getPrefab( "Exa_RankingMain" );
	target.GetComponent<Menu_ExaRankingMain>().setData( apiAcs, rankingID);
}

//--------------------------------------------
public void TapEntry()
{
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "EntryPanelActive", null, false, true );
}

void EntryPanelActive()
{
	// The entry screen shows no scroll bar and needs no request before loading.
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton,
		MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "エントリー" );

	jalvodexRoot.setActive( null, false );

	jalvodexRoot.loadPrefab( "Exa_Entry" );
}

//---------------------------------------------------------------
public void MonsterList()
{
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "MonsterListPanelActive", null, false, true );
}

/// <summary>
/// Also used by failureChangeMonsterOK to reload the list after a failed change.
/// </summary>
void MonsterListPanelActive()
{
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton,
		MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "モンスター変更" );

	jalvodexRoot.setActive( null, false );
	showInvalid();

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_MONSTER_LIST,
		data,
		successMonsterList,
		failureMonsterList,
		false,
		false
		);
}

void successMonsterList( Dictionary<string, object> retDat )
{
	closeInvalid();
	// Each row pairs a "monster" state block with a "monsterDat" master block.
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
	chgMonsterList.Clear();
	foreach( var d in returnData ) 
	{
		Dictionary<string, object> m = (Dictionary<string, object>)d["monster"];
		Dictionary<string, object> md = (Dictionary<string, object>)d["monsterDat"];

		MatchingMonster mon = new MatchingMonster();
		mon.id = int.Parse( m["id"].ToString() );
		mon.sid = int.Parse( m["sid"].ToString() );
		mon.mid = int.Parse( m["mid"].ToString() );
		mon.plate = int.Parse( m["plate"].ToString() );
		mon.hp = int.Parse( m["hp"].ToString() );
		mon.hp_max = int.Parse( m["hp_max"].ToString() );
		mon.size = float.Parse( m["size"].ToString() );
		mon.stat = int.Parse( m["stat"].ToString() );
		mon.times = int.Parse( m["times"].ToString() );
		// "limit_times" is parsed as uint, so a negative value there fails to parse.
		mon.limitTime = new RemainingTime( uint.Parse(m["limit_times"].ToString()) );
		mon.lastMatch = new timeStamp( m["last_match"].ToString() );
		mon.nextMatch = new timeStamp( m["next_match"].ToString() );

		mon.monDat = new MonsterDat();

		mon.monDat.id = int.Parse( md["id"].ToString() );
		mon.monDat.name = md["name"].ToString();
		mon.monDat.fileName = md["assetbundle_file_name"].ToString();
		mon.monDat.gid = int.Parse( md["gid"].ToString() );
		mon.monDat.regist = int.Parse( md["regist"].ToString() );
		mon.monDat.week = int.Parse( md["week"].ToString() );
		mon.monDat.atk = int.Parse( md["atk"].ToString() );
		mon.monDat.def = int.Parse( md["def"].ToString() );
		mon.monDat.def_rate = int.Parse( md["def_rate"].ToString() );
		mon.monDat.mdef = int.Parse( md["mdef"].ToString() );
		mon.monDat.mdef_rate = int.Parse( md["mdef_rate"].ToString() );
		mon.monDat.position = int.Parse( md["position"].ToString() );
		mon.monDat.disp_ofs_y = int.Parse( md["disp_ofs_y"].ToString() );
		mon.monDat.menu_size = float.Parse( md["menu_size"].ToString() );
		// These three text fields are optional and default to empty.
		mon.monDat.week_data = !md.ContainsKey( "week_data" ) ? string.Empty : md["week_data"].ToString();
		mon.monDat.add_param = !md.ContainsKey( "add_param" ) ? string.Empty : md["add_param"].ToString();
		mon.monDat.reg_data = !md.ContainsKey( "resist_data" ) ? string.Empty : md["resist_data"].ToString();
		mon.monDat.difficulty = int.Parse( md["difficulty"].ToString() );

		// The id and sid are joined with no separator: id 12 and sid 3 give "No.123".
		mon.No = "No." + m["id"].ToString() + m["sid"].ToString();
		chgMonsterList.Add( mon );
	}

	jalvodexRoot.loadPrefab( "Exa_ChangeMonster" );
}

void failureMonsterList( Dictionary<string, object> table )
{
	Utility.Log( "Exabattlia API monster list Failure" );
	closeInvalid();
	if( !setEndJalvodexWindow( table ) )
	{
		string msg = "ほかのモンスターは\n出現していません";
		if( table.ContainsKey( "isTimeout" ) || table.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

public void ChangeMonster( MatchingMonster mMonster )
{
	showInvalid();
	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The request's "mid" field carries the monster's id, not its mid field.
	data.Add( "mid", mMonster.id );
	data.Add( "sid", mMonster.sid );

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_CHANGE_MATCHING_MONSTER,
		data,
		successChangeMonster,
		failureChangeMonster,
		false,
		false
		);
}

void successChangeMonster( Dictionary<string, object> table )
{
	closeInvalid();
	// On success, the main menu goes back to the previous view.
	MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript> ().pushBackButton ();
}

void failureChangeMonster( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		// By default, a failure here is read as the monster having already escaped.
		string msg = "このモンスターは\nすでに逃走したようです";

		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "failureChangeMonsterOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

/// <summary>
/// The OK button plays the sound, closes the window and reloads the monster list.
/// </summary>
void failureChangeMonsterOK()
{
	JalvodexUtility.PlaySE_OK();
	MainMenuScript.closeMenuWindow();
	MonsterListPanelActive();
}

//---------------------------------------------------------------
public void BreakReward()
{
	// Opens the list of earned defeat rewards.
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "BreakRewardPanelActive", null, false, true );
}

void BreakRewardPanelActive()
{
	MainMenuScript.setUI(
		MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton,
		MenuCommon.UI2.None );
	MainMenuScript.setSubCategoryName( "獲得撃破報酬一覧" );

	jalvodexRoot.setActive( null, false );
	showInvalid();

	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_BREAK_REWARD_LIST,
		data,
		successBreakRewardList,
		failureBreakRewardList,
		false,
		false
		);
}

void successBreakRewardList( Dictionary<string, object> retDat )
{
	closeInvalid();
	Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
	breakRewardList.Clear();
	foreach( var d in returnData ) 
	{
		Dictionary<string, object> r = (Dictionary<string, object>)d["reward"];
		Dictionary<string, object> md = (Dictionary<string, object>)d["monsterDat"];

		BreakRewardData brd = new BreakRewardData();
		brd.id = uint.Parse( r["id"].ToString() );
		brd.breakDate = new timeStamp( r["break_date"].ToString() );

		brd.monDat = new MonsterDat();

		brd.monDat.id = int.Parse( md["id"].ToString() );
		brd.monDat.name = md["name"].ToString();
		brd.monDat.fileName = md["assetbundle_file_name"].ToString();
		brd.monDat.gid = int.Parse( md["gid"].ToString() );
		brd.monDat.regist = int.Parse( md["regist"].ToString() );
		brd.monDat.week = int.Parse( md["week"].ToString() );
		brd.monDat.atk = int.Parse( md["atk"].ToString() );
		brd.monDat.def = int.Parse( md["def"].ToString() );
		brd.monDat.def_rate = int.Parse( md["def_rate"].ToString() );
		brd.monDat.mdef = int.Parse( md["mdef"].ToString() );
		brd.monDat.mdef_rate = int.Parse( md["mdef_rate"].ToString() );
		brd.monDat.position = int.Parse( md["position"].ToString() );
		brd.monDat.disp_ofs_y = int.Parse( md["disp_ofs_y"].ToString() );
		brd.monDat.week_data = !md.ContainsKey( "week_data" ) ? string.Empty : md["week_data"].ToString();
		brd.monDat.add_param = !md.ContainsKey( "add_param" ) ? string.Empty : md["add_param"].ToString();
		brd.monDat.reg_data = !md.ContainsKey( "resist_data" ) ? string.Empty : md["resist_data"].ToString();
		brd.monDat.difficulty = int.Parse( md["difficulty"].ToString() );

		// The display number comes from the reward's "no" field, not from the monster.
		brd.No = "No." + r["no"].ToString();

		breakRewardList.Add( brd );
	}

	jalvodexRoot.loadPrefab( "Exa_BreakReward" );
}

void failureBreakRewardList( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		string msg = "獲得撃破報酬はありません";

		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

public void GetBreakReward( BreakRewardData breakreward )
{
	showInvalid();
	Dictionary<string, object> data = new Dictionary<string, object>();
	data.Clear();
	// The reward is claimed by its uint id, sent as "rid".
	data.Add( "rid", breakreward.id);

	apiAcs.StartAccess(
		DefineURL.EXABATTLIA_GET_BREAK_REWARD,
		data,
		successBreakReward,
		failureBreakReward,
		false,
		false
		);
}

void successBreakReward( Dictionary<string, object> retDat )
{
	closeInvalid();
	var returnData = (Dictionary<string, object>[])(retDat["returnData"]);
	string str=string.Empty;
	foreach( var data in returnData )
	{
		// Each reward name ends with a newline before the closing text: names A and B give
		// "A\nB\n獲得しました".
		str = str + data["rewardName"].ToString() + "\n";
	}
	MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, str+"獲得しました", Vector2.zero, gameObject, "successBreakRewardOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");

}

/// <summary>
/// After the OK button, the list is reloaded so the claimed reward reflects the server's current
/// state.
/// </summary>
void successBreakRewardOK()
{
	JalvodexUtility.PlaySE_OK();
	MainMenuScript.closeMenuWindow();
	BreakRewardPanelActive();
}



void failureBreakReward( Dictionary<string, object> retDat )
{
	closeInvalid();
	if( !setEndJalvodexWindow( retDat ) )
	{
		// By default, a failure here is read as the reward having already been claimed.
		string msg = "すでに獲得済みです";

		if( retDat.ContainsKey( "isTimeout" ) || retDat.ContainsKey( "isError" ) ) {
			msg = "通信に失敗しました";
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "failureBreakRewardOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}
}

void failureBreakRewardOK()
{
	JalvodexUtility.PlaySE_OK();
	MainMenuScript.closeMenuWindow();
	BreakRewardPanelActive();
}

//---------------------------------------
bool setEndJalvodexWindow(Dictionary<string, object> retDat)
{
	// Returns true only when "returnData" holds an "errorCode" equal to WAIT_TO_OPEN, CLOSE or
	// NOT_ENTRY. It has then already shown an OK window that calls returnTop or returnQuest; any
	// other code returns false and shows nothing.
	bool flag = false;
	if( retDat.ContainsKey( "returnData" ) )
	{
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		if( returnData.ContainsKey( "errorCode" ) )
		{
			int errorCode = int.Parse( returnData["errorCode"].ToString());
			string str = string.Empty;
			string func = string.Empty;
			switch( errorCode )
			{
				case (int)Define.EXERROR.WAIT_TO_OPEN:
					str = "祝祭になりました";
					func = "returnTop";
					flag = true;
					break;
				case (int)Define.EXERROR.CLOSE:
					str = "エクサバトリアは終了しました";
					func = "returnQuest";
					flag = true;
					break;
				case (int)Define.EXERROR.NOT_ENTRY:
					// For NOT_ENTRY, the server's "errorMessage" text is shown as it is.
					str = returnData["errorMessage"].ToString();
					func = "returnQuest";
					flag = true;
					break;
				default:
					flag = false;
					break;
			}
			
			if( flag )
			{
				MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, str, Vector2.zero, gameObject, func, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
			}
		}
	}
	return flag;
}

void returnTop()
{
	// Starts the festival, then re-enters the top panel with isBefore cleared before closing the
	// window.
	JalvodexUtility.PlaySE_OK();
	MainMenuScript.startExabattliaFestival();
	MainMenuScript.changeBodyMenu( "Menu_ExaBattlia", GobjMyself, "TopPanelActive", null, false, true );
	MainMenuScript.closeMenuWindow();
}

void returnQuest()
{
	// Ends the event mode, hides the footer tutorial cursor, resets the quest selection and
	// stamina check flags, and switches to the quest menu's genMapItem.
	JalvodexUtility.PlaySE_OK();
	MainMenuScript.endExabattlia();
	MainMenuScript.FooterObject.transform.Find("FooterButton1/TutorialSelectCursor").gameObject.SetActive( false );
	Menu_QuestScript.IsQuestSelect = false;
	MenuCommon.staminaRatioCheckFlag = true;
	MainMenuScript.changeBodyMenu( "Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true );

	MainMenuScript.closeMenuWindow();
}


//=====================
public static void showInvalid()
{
	// Starts the loading indicator and blocks menu input. closeInvalid undoes both, and the two
	// are static so no instance is needed.
	Menu_DownloadingScript.startIndicator();
	MainMenuScript.dispMenuInputMask();
}

public static void closeInvalid()
{
	Menu_DownloadingScript.endIndicator();
	MainMenuScript.closeMenuInputMask();
}

void pushBackButton()
{
	// The window is closed before going back, so it does not stay over the previous view.
	MainMenuScript.closeMenuWindow();
	MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
}

void OnDisable()
{
	// Destroys the EP window whenever this menu is disabled.
	MEnu_ExaEpWindow.DestroyMySelf();

	Utility.Log( "Menu_ExaBattlia OnDisable" );
}

//-データクラス---------------------------
public class Plate
{
	/// <summary>
	/// Grid cell of one plate piece (x, y), its piece capacity (max), broken count (brk) and their
	/// ratio (prop, which can exceed 1).
	/// </summary>
	public int x, y;
	public int max, brk;
	public float prop;
	public override string ToString()
	{
		return string.Format( "<Plate> x: {0}, y: {1}, brk: {2}, max: {3}, prop {4}", x, y, brk, max, prop );
	}
}

/// <summary>
/// Event settings and display-ready scores from the top reply; the score fields are strings.
/// ToString lists only the setting fields.
/// </summary>
public class ExaData
{
	public int eid;
	public int stat;
	public string title;
	public string plateFileName;
	public timeStamp startDate;
	public timeStamp endDate;
	public timeStamp validDate;
	public int split_x;
	public int split_y;
	public int turn_num;
	public int turn_interval;

	public string total_damage;
	public string avarage_damage;

	public string recovered_plate;
	public string remaining_plate;
	public string total_plate;

	public string total_collect_plate;
	public string plate_rate;
	public string pace;
	public bool first;
	public override string ToString()
	{
		return string.Format( "<ExaData> eid : {0}\ntitle : {1}\nplateFileName : {2}\nstartDate : {3}\nendDate : {4}\nvalidDate : {5}\nplate_split_x : {6}\nplate_split_y : {7}\nstat : {8}\n", eid, title, plateFileName, startDate, endDate, validDate, split_x, split_y, stat );
	}
}

/// <summary>
/// Splits a second count into days, hours, minutes and seconds.
/// </summary>
public class RemainingTime
{
	public uint		time_stamp;
	public int		day;
	public int		hour;
	public int		minute;
	public int		second;

	public RemainingTime( uint time )
	{
		time_stamp = time;
		// Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second.
		day = (int)(time / 86400);
		hour = (int)(time % 86400 / 3600);
		minute = (int)(time % 86400 % 3600 / 60);
		second = (int)(time % 86400 % 3600 % 60);
	}
	public override string ToString()
	{
		return string.Format( "<RemainingTime> time_stamp: {0}, day: {1}, hour: {2}, minute: {3}, second: {4}", time_stamp, day, hour, minute, second );
	}
}

/// <summary>
/// State of one matchable monster. successMonsterList leaves isFever, monList, lv and
/// assist_monster at their defaults.
/// </summary>
public class MatchingMonster
{
	public int id;
	public int sid;
	public int mid;
	public int plate;
	public int hp;
	public int hp_max;
	public float size;
	public int stat;
	public int times;
	public bool isFever;
	public RemainingTime limitTime;
	public timeStamp lastMatch;
	public timeStamp nextMatch;
	public MonsterDat monDat;

	public List<MonsterDat> monList;

	public string No;

	public int lv;
	public int assist_monster;
	public override string ToString()
	{
		return string.Format( "<MatchingMonster> id: {0}, mid: {1}, plate: {2}, hp: {3}, hp_max: {4}, stat: {5}, times: {6}", id, mid, plate, hp, hp_max, stat, times );
	}
}

/// <summary>
/// Monster master data. The reply parsers in this class do not fill hp, hp_max or size, and
/// successBreakRewardList also leaves menu_size unset.
/// </summary>
public class MonsterDat
{
	public int id;
	public string name;
	public string fileName;
	public int gid;
	public int atk;
	public int def;
	public int def_rate;
	public int mdef;
	public int mdef_rate;
	public int regist;
	public string reg_data;
	public int week;
	public string week_data;
	public string add_param;
	public int disp_ofs_y;
	public int difficulty;
	public float menu_size;
	public int hp;
	public int hp_max;
	public float size;
	public int position;
	public override string ToString()
	{
		return string.Format( "<MonsterDat> id: {0}, name: {1}, fileName: {2}, regist: {3}, week: {4}", id, name, fileName, regist, week );
	}
}


public class RewardItem
{
	public int id;
	public string title;
}

public class ParsonalRewardItem
{
	public int id;
	public string title;
}

/// <summary>
/// isClear is set to true only by successPR.
/// </summary>
public class RewardData
{
	public int id;
	public string title;
	public string conditions_text;
	public string reward_text;
	public string description;
	public int category;
	public int item_id;
	public int quantity;
	public bool isClear;
}

public class RankingItem
{
	public int id;
	public string name;
	public string unit;
	public string column;
	public int turn;
}

public class RankingData
{
	public uint	uid;
	public uint order;
	public uint point;
	public string name;
	
	/// <summary>
	/// Starts as an empty list, so it is never null after construction.
	/// </summary>
	public List<u_character> partyList
	= new List<u_character>();
}

public class MyRankingData
{
	public int ranking_id;
	public string column_name;
	public string unit;
	/// <summary>
	/// The top reply parser leaves format at its default value.
	/// </summary>
	public int format;
	public string ranking_name;
	public int turn;
	public int my_data;
	public int my_order;
	public int up_data;
	public int up_order;
	public string dif_text;
}

public class AllScore
{
	public string title;
	public string unit;
	public string data;
	/// <summary>
	/// Takes its arguments as title, data, unit, which differs from MyScore's title, unit, data.
	/// </summary>
	public AllScore( string T, string D, string U ) 
	{
		title = T;
		unit = U;
		data = D;
	}
}

public class MyScore
{
	public string title;
	public string unit;
	public string data;

	/// <summary>
	/// Takes its arguments as title, unit, data, which differs from AllScore.
	/// </summary>
	public MyScore( string T, string U, string D )
	{
		title = T;
		unit = U;
		data = D;
	}
}

/// <summary>
/// Defeat reward with a uint id, sent back as "rid" when the reward is claimed.
/// </summary>
public class BreakRewardData
{
	public uint id;
	public string No;
	public timeStamp breakDate;
	public MonsterDat monDat;
}

public class UserScore
{
	public string column;
	public string score;
	public string name;
	public string unit;
}

public class Fever
{
	public List<int> feverArray;
	public int index;
	public int remTime;
	public Fever()
	{
		// The list is created here, so feverArray is never null after construction.
		feverArray = new List<int>();
	}
}

public class FeverMonster
{
	public int hp;
	public int hp_max;
	public float size;
	public string name;
	public int gid;
	public int regist;
	public int week;
	public int atk;
	public int def;
	public int position;
	public int disp_ofs_y;
	public string reg_data;
	public string week_data;
	public string add_param;
	public int difficulty;
}

public class RankingReward
{
	public int ranking_id;
	public string name;
	public string column;
	public int turn;
}

public class RankingRewardRank
{
	public int upper;
	public int lower;
	/// <summary>
	/// Display label built by successRRR from upper and lower.
	/// </summary>
	public string name;
}

public class PersonalAchieveComp
{
	public int turn;
	public int r_num;
	/// <summary>
	/// Per-turn counts read from the "r_num" and "a_num" fields.
	/// </summary>
	public int a_num;
}

public class SupportItem
{
	public int elixir;
	public int gravide;
	public int textbook;
	public int strong;
	public int[] useEp;
}

/// <summary>
/// One EP purchase option from the "shop_ep" block: id, EP amount and price.
/// </summary>
public class ePShop
{
	public int id;
	public int ep;
	public int price;
}

public class AssistMonster
{
	public int id;
	public int mid;
	public int gid;
	public int lv;
	public int eP;
	public int token;
	public int stock_id;
	public int effect_type;
	public int effect_value;
	public int effect_num;
	public int effect_second;
	public string name;
	public string effect_text;
	public string description;
}
}
