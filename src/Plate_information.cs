/*
 * Fetches plate screen settings and banner ids, then reports them to the plate menu. checkSccess
 * sets static flags on Menu_PlateScript for all-gold, chaos and re-adventure, and builds bonusData
 * keyed by bonus target. If banner ids are present, it asks the PlateBannerLoader to load them,
 * and Update polls IsLoadEnd until loading finishes. Only then does it call finishGetBannerInfo
 * and cleanup. Without banner ids, the menu is told at once. A failed request shows a dialog whose
 * retry restarts with the same menu and loader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//*****************************************************************************
// プラチナメモリア情報取得.
//*****************************************************************************
public class Plate_information : API_ActionBase {
	API_Access	m_ApiAccessor = null;

	List<int> bannerID = new List<int>();
	Menu_PlateScript plateMenu;
	PlateBannerLoader bannerLoader;
	/// <summary>
	/// True only between LoadSub and the frame where Update sees loading end; startCheck resets it.
	/// </summary>
	bool startLoad;
	/// <summary>
	/// Stays null when the reply has no bonus_info, so the menu then receives null rather than an
	/// empty dictionary.
	/// </summary>
	Dictionary<Menu_PlateScript.PlateBonusType, Menu_PlateScript.MogBonus> bonusData;
	/// <summary>
	/// The chaos strings stay empty unless chaos_asset is present.
	/// </summary>
	string chaosBannerAsset = string.Empty;
	string chaosBannerPrefab = string.Empty;
	string chaosBannerName = string.Empty;


	public void startCheck( Menu_PlateScript plate, PlateBannerLoader loader ) {
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();
		plateMenu = plate;
		bannerLoader = loader;
		startLoad = false;

		m_ApiAccessor = gameObject.AddComponent<API_Access>();
		m_ApiAccessor.StartAccess( DefineURL.Plate_information, null, checkSccess, checkFailure );
	}
	
	
	void checkSccess( Dictionary<string, object> ret_data ){
		// When all_gold is absent, the flag stays false, the same result as a value of 1.
		Menu_PlateScript.IsGoldAllEnable = false;
		if( ret_data.ContainsKey( "all_gold" ) ) {
			//1だと出ないので、0の時に出す。
			if( Convert.ToInt32( ret_data["all_gold"] ) == 1 ) {
				Menu_PlateScript.IsGoldAllEnable = false;
			}
			else {
				Menu_PlateScript.IsGoldAllEnable = true;
			}
		}

		bonusData = null;
		if( ret_data.ContainsKey( "bonus_info" ) ) {
			bonusData =  new Dictionary<Menu_PlateScript.PlateBonusType, Menu_PlateScript.MogBonus>();
			Dictionary<string, object>[] valueArray = (Dictionary<string, object>[])ret_data["bonus_info"];
			foreach( Dictionary<string, object> dic in valueArray ) {
				Menu_PlateScript.PlateBonusType target = (Menu_PlateScript.PlateBonusType)Convert.ToInt32( dic[ "target" ] );

				DateTime tmpDate;
				// Each date uses TryParse, so an empty or unparsable string gives null instead of
				// throwing.
				DateTime? start = ( DateTime.TryParse( Convert.ToString( dic[ "start" ] ), out tmpDate ) ) ? tmpDate : (DateTime?)null;
				DateTime? end = ( DateTime.TryParse( Convert.ToString( dic[ "end" ] ), out tmpDate ) ) ? tmpDate : (DateTime?)null;
				DateTime? bonus_start = ( DateTime.TryParse( Convert.ToString( dic[ "bonus_start" ] ), out tmpDate ) ) ? tmpDate : (DateTime?)null;
				DateTime? bonus_end = ( DateTime.TryParse( Convert.ToString( dic[ "bonus_end" ] ), out tmpDate ) ) ? tmpDate : (DateTime?)null;

				// Dictionary.Add throws if the same target appears twice in one reply, so each
				// target may appear at most once.
				bonusData.Add( target, new Menu_PlateScript.MogBonus {
					Normal = Convert.ToInt32( dic[ "normal" ] ),
					Bonus = Convert.ToInt32( dic[ "bonus" ] ),
					RatioStr = Convert.ToString( dic[ "ratio" ] ),
					Iid = Convert.ToInt32( dic[ "iid" ] ),
					Start = start,
					End = end,
					BonusStart = bonus_start,
					BonusEnd = bonus_end,
				} );
			}
		}

		Menu_PlateScript.IsChaosEnable = false;
		if( ret_data.ContainsKey( "chaos_asset" ) ) {
			Menu_PlateScript.IsChaosEnable = true;
			chaosBannerAsset = Convert.ToString( ret_data[ "chaos_asset" ] );
			chaosBannerPrefab = Convert.ToString( ret_data[ "chaos_prefab" ] );
			chaosBannerName = Convert.ToString( ret_data[ "chaos_banner" ] );
		}

		// Only the key's presence matters; its value is never read.
		Menu_PlateScript.IsReAdventureEnable = (ret_data.ContainsKey("re_adv_mode"));

		if( ret_data.ContainsKey( "banner_id" ) ) {
			string[] tmp = (string[])ret_data[ "banner_id" ];
			foreach( string id in tmp ){
				bannerID.Add( Convert.ToInt32( id ) );
			}	
			startLoad = true;
			bannerLoader.LoadSub( bannerID );			
		}
		else {
			// With no banner_id, bannerID stays empty and is passed as is.
			plateMenu.finishGetBannerInfo( bannerID, bonusData, chaosBannerAsset, chaosBannerPrefab, chaosBannerName );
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

		startCheck( plateMenu, bannerLoader );
		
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


	/**
	 *	@brief	Update()
	 */
	void Update()
	{
		if( startLoad == true ) {
			// IsLoadEnd is static and checked every frame. startLoad is cleared before the call so
			// the menu is notified only once.
			if( PlateBannerLoader.IsLoadEnd() == true ) {
				startLoad = false;
				plateMenu.finishGetBannerInfo( bannerID, bonusData, chaosBannerAsset, chaosBannerPrefab, chaosBannerName );
				cleanup();
			}
		}
	}

}
