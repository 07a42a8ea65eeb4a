/*
 * Sends a memoria draw request and applies the server's reply to shared user state. startSet
 * builds the post data from the draw type, the mog parameters and the current menu statuses,
 * resets errorNext and errorCode, and starts the request. On success, fetchSccess stores the drawn
 * character, flags whether its picture id is new, copies the gem, mog point, ticket, gil and nut
 * totals, rebuilds the plate bonus list, and destroys the object. On failure, fetchFailure maps
 * returnCode onto eResult. Listed codes update totals or the gem cost and destroy the object; any
 * other code shows a retry/cancel dialog. Results stay in errorCode and in the static fields
 * errorNext, weaponID and getCharData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



//*****************************************************************************
// プラチナメモリアゲット.
//*****************************************************************************
public class Plate_get : MasterFetchBase {
	/// <summary>
	/// fetchFailure casts the server's returnCode straight into this enum, so each value must equal
	/// the server's number. Codes not listed fall to the default branch. none is the reset state
	/// before each request, and max follows 100, so it equals 101.
	/// </summary>
	public enum eResult {
		none = -1,
		success = 1,					////<成功.
		remainingTime = 11,		////<失敗、プレミアムメモリア残時間.
		notEnoughGem = 10,		////<失敗、GEM不足.
		chara = 12,						////<失敗、キャラデータ補正値.
		charaNumError = 13,		////<失敗、持ってるキャラ数がセーブデータと一緒じゃない.
		notEnoughMogPoint = 14,	///<失敗.MP不足
		notEnoughMogGoldTicket = 15, ///<失敗。金のモーグリチケットが足りない
		notEnoughMogSilverTicket = 16, ///<失敗.銀のモーグリチケットが足りない
		notFesta = 17,					///<失敗.フェスタで頑張ってない
		notEvent = 18,					///<失敗.イベントで頑張ってない
		festaStart = 19,				///<失敗.フェスタ始まってる
		eventStart = 20,				///<失敗.イベント始まっている
		dailyError = 23,				///<失敗.
		notEnoughGil = 31,		////<失敗、Gil不足.
		checkGemOk = 50,			///<確認API使用可能.
		checkGemNg = 51,			///<確認API非.
		updateMogPoint = 100,	///<モーグリポイントクエリ更新.
		max,
	}

	API_Access	m_ApiAccessor = null;
	Dictionary<string, object>	m_PostData = null;

	/// <summary>
	/// The last type and mog arguments are kept so retry can resend them unchanged.
	/// </summary>
	int m_iType = 0;
	int m_iMog = 0;		///<モーグリ判定用.
	int m_iMogId = 0;		///<モーグリ判定用.
  /// <summary>
  /// Holds none while a request is pending, success after fetchSccess, or the failure code set by
  /// fetchFailure.
  /// </summary>
  public eResult errorCode;
	/// <summary>
	/// Reset to 0 on every startSet and set to 1 only by cancel.
	/// </summary>
	public static int errorNext = 0;

	public static int weaponID = 0;		//実際取出したキャラの武器IDを保存しておく
	public static u_character getCharData = null;

	#region Fetching Properties Or Operation
	/// <summary>
	/// Empty; requests start from startSet instead.
	/// </summary>
	public override void startFetch(){
	}
	
	
	/**
	 *	@brief	キャラ取出し
	 */
	public void startSet( int type, int mog = 0, int mog_id = 0 ) {
		startIndicator();

		m_ApiAccessor = gameObject.AddComponent<API_Access>();
		
		m_PostData = new Dictionary<string,object>{
			{ "type", type },
			{ "isFesta", ( ( MainMenuScript.ExabattliaStatus != 2 && MainMenuScript.EndlessStatus != 2 ) ? 0 : 1 ) },
			{ "charaNum", MenuCommon.UserUnit.PossData.Count },
			{ "eventParam", MenuCommon.EventParameter.PlateFlag },
			{ "daily", MainMenuScript.mogPlateState },
			{ "mog", mog },
			{ "mog_id", mog_id },
		};
		m_iType = type;
		m_iMog = mog;				//	ログ用.
		m_iMogId = mog_id;

		// Resetting here keeps results from an earlier attempt from being read as this request's
		// outcome.
		Plate_get.errorNext = 0;
		errorCode = eResult.none;
		
		startIndicator();
		m_ApiAccessor.StartAccess( DefineURL.Plate_get, m_PostData, fetchSccess, fetchFailure );
	}
	
	
	void fetchSccess( Dictionary<string, object> ret_data ){
		Utility.Log( ret_data );
	
		Dictionary<string, object>	returnData = ret_data[ "returnData" ] as Dictionary<string, object>;
		Dictionary<string, object>	charData = returnData[ "character" ] as Dictionary<string, object>;
		int NewPictID = Convert.ToInt32( charData["cid"] );
		// isNew is cleared first so a previous draw's flag does not carry over. It becomes true
		// only when no PlateDataDict entry has the drawn cid as its PictId.
		PictResData.isNew = false;
		bool IsFoundPictID = false;
			foreach( KeyValuePair<int, PlateData> plate_data_pair  in MenuCommon.PlateDataDict )	{
				if( plate_data_pair.Value.PictId == NewPictID )
				{
					IsFoundPictID = true;
					break;
				}
			}
        if( IsFoundPictID == false ) {
                    PictResData.isNew = true;
        }

		getCharData = MenuCommon.getCharacterForLocal( returnData );
	
		// Type 0 stamps the search time and zeroes freePlateState; a freeSearch value in the reply
		// then overrides that zero.
		if( m_iType == 0 ){
			MenuCommon.UserCore.PlateSearch = DateTime.Now;
			MainMenuScript.freePlateState = 0;
		}

		if( returnData.ContainsKey( "freeSearch" ) ){
			MainMenuScript.freePlateState = Convert.ToInt32( returnData[ "freeSearch" ] );
		}
		if( returnData.ContainsKey( "dailyMoogle" ) ){
			MainMenuScript.mogPlateState = Convert.ToInt32( returnData[ "dailyMoogle" ] );
		}
		
		errorCode = eResult.success;
		
		// gem, mog_point, the ticket keys, get_mog_point, color, gil and mog_nut are read without
		// ContainsKey, so a success reply has to include all of them.
		Utility.Log( "Gem : " + MenuCommon.UserPoint.Gem + " -> " + Convert.ToInt32( returnData[ "gem" ] ) );
		MenuCommon.UserPoint.Gem = Convert.ToInt32( returnData[ "gem" ] );

        Utility.Log("MogPoint : " + MenuCommon.UserPoint.MogPoint + " -> " + Convert.ToInt32(returnData["mog_point"]));
        MenuCommon.UserPoint.MogPoint = Convert.ToInt32(returnData["mog_point"]);

		Utility.Log("GoldTicket : " + MenuCommon.UserPoint.MogGoldTicket + " -> " + Convert.ToInt32(returnData["gold_ticket"]));
        MenuCommon.UserPoint.MogGoldTicket = Convert.ToInt32(returnData["gold_ticket"]);

		Utility.Log("SilverTicket : " + MenuCommon.UserPoint.MogSilverTicket + " -> " + Convert.ToInt32(returnData["silver_ticket"]));
        MenuCommon.UserPoint.MogSilverTicket = Convert.ToInt32(returnData["silver_ticket"]);

        MainMenuScript.MenuUINumUpdate = true;

		MenuCommon.addMogPoint = Convert.ToInt32( returnData[ "get_mog_point" ] );
		PictResData.plateColor = Convert.ToInt32( returnData[ "color" ] );
		Utility.Log( "PlateColor :" + PictResData.plateColor );
		MenuCommon.UserPoint.Gil = Convert.ToInt32( returnData[ "gil" ] );
				
		//表記変更
		MenuCommon.timerUpdate = false;

		//武器のIDを見てプレートの数値の上乗せを変更
		weaponID = Convert.ToInt32( charData["weapon_id"] );	//返ってきた武器のIDを格納して毎回取る。
		
		//モーグリナット取得
		MenuCommon.UserPoint.MogNut = Convert.ToInt32(returnData["mog_nut"]);

		// Cleared on every success so that only this draw's bonuses remain. bonus_char, bonus_item
		// and bonus_scrip are handled only when bonus is also present, because they are nested
		// inside that check.
		MenuCommon.addPlateBonus.Clear();
		if( returnData.ContainsKey( "bonus" ) ) {
			Dictionary<string, object>[]	br = (Dictionary<string, object>[])returnData["bonus"];
			foreach (Dictionary<string, object> dr in br) {
				// The adv flag is true only when the server sends exactly 1.
				MenuCommon.addPlateBonus.Add( new MenuCommon.ItemData_plate(
					(Define.eItemType)( Convert.ToInt32( dr[ "type" ] ) ), Convert.ToInt32( dr[ "id" ] ),
					Convert.ToInt32( dr[ "amount" ] ), ( Convert.ToInt32( dr[ "adv" ] ) == 1 ) ) );
			}
			
			if( returnData.ContainsKey( "bonus_char" ) ) {
				Dictionary<string, object>[]	bc = (Dictionary<string, object>[])returnData["bonus_char"];
				foreach (Dictionary<string, object> dC in bc) {
					MenuCommon.getCharacterForLocal( dC );
				}
			}
			
			if( returnData.ContainsKey( "bonus_item" ) ) {
				Dictionary<string, object>[]	bi = (Dictionary<string, object>[])returnData["bonus_item"];
				foreach (Dictionary<string, object> di in bi) {
					MenuCommon.getItemForLocal( di );
				}
			}
			
			if( returnData.ContainsKey( "bonus_scrip" ) ) {
				Dictionary<string, object>[]	bs = (Dictionary<string, object>[])returnData["bonus_scrip"];
				foreach (Dictionary<string, object> ds in bs) {
					MenuCommon.getScripForLocal( ds );
				}
			}
		}
		

		cleanup();
	}
	
	
	void fetchFailure( Dictionary<string, object> ret_data ){
		Utility.Log( "fetch failure" );
	
		// The (int) casts in this method unbox directly, unlike Convert.ToInt32, so returnCode and
		// the totals must arrive as boxed ints.
		errorCode = (eResult)(int)(ret_data[ "returnCode" ]);
		endIndicator();

		// These are zeroed on every failure, and only the checkGem branch refills them.
		Menu_PlateScript.getMogPoint = 0;
		Menu_PlateScript.getMogPointID = 0;

		switch (errorCode)
		{
			// Each shortage case overwrites the local total with the server's value and sets
			// MenuUINumUpdate so the displayed number changes.
			case eResult.notEnoughGem:	// gemが足りない
			{
				int gem = (int)ret_data["gem"];
				MenuCommon.UserPoint.Gem = gem;
                MainMenuScript.MenuUINumUpdate = true;
				MenuCommon.timerUpdate = false;				//表記済みにしておく
				cleanup();
				break;
			}
			case eResult.remainingTime:
			{
				MenuCommon.PlateRemainingTime = Convert.ToSingle( ret_data["remainingTime"] );
				cleanup();
				break;
			}
			case eResult.charaNumError:
			{
				MenuCommon.timerUpdate = false;				//表記済みにしておく
				cleanup();
				break;
			}

      case eResult.notEnoughMogPoint:// MP が足りない
			{
				int mp = (int)ret_data["mog_point"];					//サーバから返ってきたMPを返す
				MenuCommon.UserPoint.MogPoint = mp;
        MainMenuScript.MenuUINumUpdate = true;
				MenuCommon.timerUpdate = false;					//表記済みにしておく
				cleanup();
				break;
			}
			case eResult.notEnoughMogGoldTicket:// 金のモーグリチケットが足りない
			{
				int ticket = (int)ret_data["gold_ticket"];				//サーバから返ってきた金チケットを返す
				MenuCommon.UserPoint.MogGoldTicket = ticket;
        MainMenuScript.MenuUINumUpdate = true;
				MenuCommon.timerUpdate = false;					//表記済みにしておく
				cleanup();
				break;
			}
			case eResult.notEnoughMogSilverTicket:// 銀のモーグリチケットが足りない
			{
				int ticket = (int)ret_data["silver_ticket"];				//サーバから返ってきた銀チケットを返す
				MenuCommon.UserPoint.MogSilverTicket = ticket;
        MainMenuScript.MenuUINumUpdate = true;
				MenuCommon.timerUpdate = false;					//表記済みにしておく
				cleanup();
				break;
			}
			case eResult.notFesta:
			case eResult.notEvent:
			case eResult.festaStart:
			case eResult.eventStart:
			{
				MenuCommon.timerUpdate = false;				//表記済みにしておく
				cleanup();
				break;
			}
			case eResult.dailyError:
			case eResult.notEnoughGil:
			{
				cleanup();
				break;
			}
			// Gem confirmation results come through this failure path. needGem becomes -1 when the
			// reply has no needGem key.
			case eResult.checkGemOk:
			case eResult.checkGemNg:
			{
				//ダイヤ消費.
				if( ret_data.ContainsKey( "needGem" ) )	{
					Menu_PlateScript.needGem = Convert.ToInt32( ret_data["needGem"] );		
				}
				else {
					Menu_PlateScript.needGem = -1;
				}
				if( ret_data.ContainsKey( "getMog" ) ) {
					Menu_PlateScript.getMogPoint = Convert.ToInt32( ret_data["getMog"] );
				}
				if( ret_data.ContainsKey( "getMogID" ) ) {
					Menu_PlateScript.getMogPointID = Convert.ToInt32( ret_data["getMogID"] );
				}
				cleanup();
				break;
			}
				
			case eResult.updateMogPoint:
			{
				MenuCommon.timerUpdate = false;			//表記済みにしておく
				cleanup();
				break;
			}

			// The only branch that keeps the object alive. The dialog's cancel sets errorNext to 1
			// and then destroys the object, while retry resends the stored arguments.
			default:
			{
				MenuCommon.timerUpdate = false;			//表記済みにしておく
				Utility.dispUtilityWindow( MenuCommon.WindowType.YES_NO,
				MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry"
				, "リトライ", gameObject, "cancel", "キャンセル"
				  , false, "プレミアムメモリアを返喚する", true );
				break;
			}
		}
	}
		
		
	//でストロイ
	void cleanup(){
		Utility.HideUtilityWindow();		//後片付け
		
		endIndicator();
		UnityEngine.Object.Destroy( gameObject );
	}
	
	void cancel() { //キャンセルボタン(NGの時)
		Plate_get.errorNext = 1;
		MainMenuScript.closeMenuInputMask();
		Utility.HideUtilityWindow();		//後片付け
		cleanup();
	}

	/// <summary>
	/// retry leaves the object alive and calls startSet again, which adds another API_Access
	/// component and resets errorCode.
	/// </summary>
	void retry() {		//リトライボタン
		Utility.HideUtilityWindow();
		startSet(m_iType, m_iMog, m_iMogId );
	}
	
	#endregion
}
