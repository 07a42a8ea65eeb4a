/*
 * Fetches the collaboration event reward screen data for one event id, then loads its banner atlas
 * and opens the window. startCheck posts the id. checkSccess passes text, links and missions to
 * the window, then starts LoadAssets. That coroutine fetches the asset bundle, gives the atlas and
 * sprite names to the window, displays it, and destroys this object. Failures offer retry, which
 * calls startCheck again with the stored values. A no-event error offers a data reload instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//*****************************************************************************
//  コラボ(イベント報酬画面の情報取得).
//*****************************************************************************
public class Collaboration_information : API_ActionBase {

	public enum CollaboErrorCode
	{
		None = 0,
		NoEvent = 1,		//現在開催中のイベントが無い
	}

	API_Access					m_ApiAccessor = null;
	Dictionary<string, object>	m_PostData = null;

	Menu_EventRewardWindow		collaboMenu;
	int checkEvent = 0;

	public void startCheck( Menu_EventRewardWindow collabo, int check_event ) {
		startIndicator();

		MainMenuScript.dispMenuInputMask();
		collaboMenu = collabo;
		checkEvent = check_event;

		m_PostData = new Dictionary<string,object>{
			{ "event_id", checkEvent }
		};

		m_ApiAccessor = gameObject.AddComponent<API_Access>();

		m_ApiAccessor.StartAccess( DefineURL.COLLABORATION_INFO, m_PostData, checkSccess, checkFailure );
	}

	void checkSccess( Dictionary<string, object> ret_data ){
		if (ret_data.ContainsKey ("errorCode")) {
			CollaboErrorCode errorCode = (CollaboErrorCode)Convert.ToInt32 (ret_data ["errorCode"]);
			// Only NoEvent shows a window; any other code just closes the mask and indicator, with
			// no message.
			switch (errorCode) {
			case CollaboErrorCode.NoEvent:
				Utility.dispUtilityWindow (MenuCommon.WindowType.OK,
					MenuCommon.WindowTextDataDict [108], Vector2.zero, gameObject, "reload",
					"データ更新", null, null, "いいえ"
					, false, "プレミアムメモリアを返喚する", true);
				break;
			}
			MainMenuScript.closeMenuInputMask ();
			endIndicator ();
			return;
		}

		// Every listed key is read with the indexer, so a reply missing any of them throws here.
		collaboMenu.setTextData( Convert.ToString( ret_data["category"] ), Convert.ToString( ret_data["footer"] ),
		                         Convert.ToString( ret_data["title"] ), Convert.ToString( ret_data["sub_title"] ),
		                         Convert.ToString( ret_data["info"] ), Convert.ToString( ret_data["info2"] ),
		                         Convert.ToString( ret_data["trade_date"] ), Convert.ToString( ret_data["tab1"] ),
		                         Convert.ToString( ret_data["tab2"] ), Convert.ToString( ret_data["button2_text"] ) );
		collaboMenu.setURL( Convert.ToString( ret_data["url"] ), Convert.ToString( ret_data["play_store"] ), Convert.ToString( ret_data["app_store"] ) );
		collaboMenu.setMissionData( getMissionList( ret_data, "mission" ), getMissionList( ret_data, "target_mission" ) );
		// Accepting is enabled only when "accept" converts to 1.
		StartCoroutine( LoadAssets( Convert.ToInt32( ret_data["asset_id"] ), Convert.ToInt32( ret_data["accept"] ) == 1 ) );
	}

	List<Menu_EventRewardWindow.EventMissionInfo> getMissionList( Dictionary<string, object> ret_data, string key ) {
		var list = new List<Menu_EventRewardWindow.EventMissionInfo>();
		// A missing key gives an empty list. A value that is not a dictionary array makes the cast
		// throw.
		if( ret_data.ContainsKey( key ) ) {
			foreach( Dictionary<string, object> d in (Dictionary<string, object>[])ret_data[key] ) {
				var info = new Menu_EventRewardWindow.EventMissionInfo();
				info.Info = Convert.ToString( d["info"] );
				info.Reward = Convert.ToString( d["reward"] );
				info.IsClear = Convert.ToInt32( d["clear"] ) == 1;
				list.Add( info );
			}
		}
		return list;
	}

	/// <summary>
	/// イベントバナーのアトラスを読み込んでから画面を出す(読めなければアトラス無しで出す)
	/// </summary>
	IEnumerator LoadAssets( int asset_id, bool accept_enable )
	{
		// Waits for the asset cache system before using LoadFromCacheOrDownload.
		while (!Caching.ready) {
			yield return null;
		}
		int masterId = AssetLoader.GetMasterId ("Menu_EventBanner");
		string assetPath = "menu/" + MasterData.AssetData [masterId].AssetDay + "/Menu_EventBanner";
		// The master data version is passed so a cached bundle is reused until that version
		// changes.
		WWW www = WWW.LoadFromCacheOrDownload( DefineURL.AssetBundleURL + assetPath + ".unity3d", MasterData.AssetData [masterId].AssetVersion );
		yield return www;

		UIAtlas atlas = null;
		if ( www.error == null ) {
			AssetBundle bundle = www.assetBundle;
			AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>( string.Format( "EventBanner_{0}.prefab", asset_id ) );
			yield return request;
			atlas = ((GameObject)request.asset).GetComponent<UIAtlas>();
			// Unload(false) frees the bundle but keeps the atlas already loaded from it.
			bundle.Unload(false);
		} else {
			Utility.Log ("Download error:" + www.error);
		}
		www.Dispose();

		string id = asset_id.ToString();
		// Sprite names come from the asset id. For example, 12 gives "Menu_EventReward_12" and tab
		// names like "Menu_EventTab1_12_on".
		collaboMenu.setWindowData( atlas, "Menu_EventReward_" + id,
		                           "Menu_EventTab1_" + id + "_on", "Menu_EventTab1_" + id + "_off",
		                           "Menu_EventTab2_" + id + "_on", "Menu_EventTab2_" + id + "_off" );
		collaboMenu.displayMenu( accept_enable );
		// The helper object is destroyed only after the window has its data and is shown.
		cleanup();
	}

	void checkFailure( Dictionary<string, object> ret_data ){
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry"
			, "リトライ", null, null, "いいえ"
			, false, "プレミアムメモリアを返喚する", true );
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	void retry() {
		SoundDrv.PlaySe( "se1001" );
		Utility.HideUtilityWindow();
		startCheck( collaboMenu, checkEvent );
	}

	void cleanup(){
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		UnityEngine.Object.Destroy( gameObject );
	}

	/// <summary>
	/// Does not destroy this object; it hands off to the download sequence, which takes over from
	/// here.
	/// </summary>
	void reload()
	{
		SoundDrv.PlaySe( "se1001" );
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.dispMenuInputMaskAlpha();
		SeqList.Menu_DownLoading.EntryLoading();
	}
}
