/*
 * Asks the server which collaboration banners apply to the user, downloads a banner atlas for each
 * one, and passes the collected list to the quest menu. startCheck saves the menu and its flags
 * and starts the request. checkSccess fills two parallel id lists and sets checkAsset, or builds
 * the quest map at once with a null list. Update then starts one LoadAssets coroutine at a time,
 * guarded by dlAsset and indexed by checkAssetIndex. When the index reaches collaboID's count,
 * Update calls setQuestMap with the banners and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//***************
// コラボ.
//*****************************************************************************
public class Collaboration_check : API_ActionBase {
	API_Access	m_ApiAccessor = null;

	/// <summary>
	/// collaboID and assetID are parallel: index i of each describes the same banner. LoadAssets
	/// reads assetID at every index below collaboID.Count, so asset_list needs at least that many
	/// entries.
	/// </summary>
	List<int> collaboID = new List<int>();	//CollaboItemのID。タイトル画面へのURLリストでのIDも確保。
	List<int> assetID = new List<int>();	//アセットバンドルのID。	
	Menu_QuestScript menuQuest;
	bool issueQuest;
	bool firstPlay;
	bool yakataEvo;
	bool newYakata;
	bool yakataNotif;
	/// <summary>
	/// These three fields form a loop. Update starts a download only while checkAsset is set and
	/// dlAsset is clear. LoadAssets clears dlAsset and advances checkAssetIndex when it finishes,
	/// whether the download succeeded or failed.
	/// </summary>
	bool checkAsset;				//アセットバンドルチェック中
	bool dlAsset;					//アセットバンドルＤＬ中
	int checkAssetIndex = 0;				//アセットバンドルＤＬ中、checkAssetの中の配列要素数
	/// <summary>
	/// Update sets mVersion and mUrl just before each coroutine starts, and LoadAssets reads them.
	/// </summary>
	int mVersion = 0;

	string mUrl;
	List<Menu_QuestScript.CollaboBannerData> collaboList = new List<Menu_QuestScript.CollaboBannerData>();

	public void startCheck( Menu_QuestScript quest, bool issue_quest, bool first_play, bool yakata_evo, bool new_yakata, bool yakata_notif) {
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();
		menuQuest = quest;
		issueQuest = issue_quest;
		firstPlay = first_play;
		yakataEvo = yakata_evo;
		newYakata = new_yakata;
		yakataNotif = yakata_notif;
		
		m_ApiAccessor = gameObject.AddComponent<API_Access>();
		
		m_ApiAccessor.StartAccess( DefineURL.COLLABORATION_CHECK, null, checkSccess, checkFailure );
	}
	
	void checkSccess( Dictionary<string, object> ret_data ){
		if( ret_data.ContainsKey ( "collabo_list" ) ){			//ユーザーの進行度に合わせたアクセス先リストが送られてきたら

// 読込バンドルの作成
			string[] tmp = (string[])ret_data[ "collabo_list" ];	//コラボリストのIDを返す
			foreach( string id in tmp ){
				collaboID.Add( Convert.ToInt32( id ) );
			}
 
			string[] tmp2 = (string[])ret_data[ "asset_list" ];	//コラボリストのＩＤから作ったアセットバンドルのIDを返す
			foreach( string id in tmp2 ){
				assetID.Add( Convert.ToInt32( id ) );
			}
			checkAsset = true;
		} else {		//送られてこなかったら
			// Without collabo_list, no downloads happen and the menu receives null instead of a
			// list.
			menuQuest.setQuestMap( issueQuest, firstPlay, yakataEvo, newYakata, yakataNotif, null );
			cleanup();
		}

	}
	
	
	void checkFailure( Dictionary<string, object> ret_data ){
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK,
		MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry"
		, "リトライ", null, null, "いいえ"
		  , false, "プレミアムメモリアを返喚する", true );
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}
		
	/**
	*	@brief	リトライ
	*/
	void retry() {
		SoundDrv.PlaySe( "se1001" );
		
		Utility.HideUtilityWindow();

		startCheck( menuQuest, issueQuest, firstPlay, yakataEvo, newYakata, yakataNotif );
		
		return;
	}

	/**
	 *	@brief	終了.
	 */
	void cleanup(){
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		UnityEngine.Object.Destroy( gameObject );
	}

	void Update()
	{
		if ( checkAsset && !dlAsset ) {			//読んだら
			// Example: with 3 ids, Update starts downloads for index 0, 1 and 2. At index 3 the
			// count is no longer greater, so the list is handed over.
			if ( collaboID.Count > checkAssetIndex ) {						//送られてきたアセットバンドルIDと見比べてまだ最後まで到達していない時
				dlAsset = true;
				// Every index builds the same Menu_EventBanner bundle URL. Only the prefab loaded
				// from inside the bundle changes with assetID.
				int masterId = AssetLoader.GetMasterId ("Menu_EventBanner");
				string assetDay = MasterData.AssetData [masterId].AssetDay;
				mVersion = MasterData.AssetData [masterId].AssetVersion;
				string assetPath = "menu/" + assetDay + "/Menu_EventBanner";
				mUrl = DefineURL.AssetBundleURL + assetPath + ".unity3d";
				StartCoroutine ("LoadAssets");

			} else {			//最後まで行ったら
				checkAsset = false;
				menuQuest.setQuestMap( issueQuest, firstPlay, yakataEvo, newYakata, yakataNotif, collaboList );
				cleanup();
			}
		}
	}

	public IEnumerator LoadAssets()
	{
		// Test for AssetBundle Cache
		while (!Caching.ready) 
		{
			yield return null;
		}
		
		// Passing mVersion lets Unity reuse the cached bundle until the master data version
		// changes.
		WWW www = WWW.LoadFromCacheOrDownload( mUrl, mVersion );
		yield return www;
		
		// On error this banner is skipped, so Update moves on to the next index.
		if ( www.error != null ) {
			Utility.Log ("Download error:" + www.error + mUrl);
			www.Dispose();
			checkAssetIndex++;
			dlAsset = false;
			yield break;
		}
		Utility.Log ("Load Success");    
		
		AssetBundle bundle = www.assetBundle;
		
		Menu_QuestScript.CollaboBannerData banner_data = new Menu_QuestScript.CollaboBannerData();
		// Example: asset id 12 loads "EventBanner_12.prefab" and yields the sprite names
		// "Menu_EventReward_12" and "Menu_EventQuest_12".
		string atlasName = string.Format("EventBanner_{0}.prefab", assetID[checkAssetIndex]);
		AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(atlasName);
		yield return request;

		banner_data.Atlas = ((GameObject)request.asset).GetComponent<UIAtlas>();
		banner_data.AssetID = assetID[checkAssetIndex];
		banner_data.CollaboID = collaboID[checkAssetIndex];
		banner_data.SprName = "Menu_EventReward_" + assetID[checkAssetIndex].ToString ();
		banner_data.QuestBannerName = "Menu_EventQuest_" + assetID[checkAssetIndex].ToString ();		//クエストメニューに出るやつの名前

		collaboList.Add(banner_data);

		// Unload(false) frees the bundle but keeps the loaded objects, so the atlas stays usable
		// inside collaboList.
		bundle.Unload(false);
		bundle = null;
		www.Dispose();
		// Advancing the index and clearing dlAsset lets the next Update start the following
		// banner.
		checkAssetIndex++;
		dlAsset = false;
	}

}
