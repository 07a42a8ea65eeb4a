/*
 * Starts a yakata quest. startSet posts the yakata id through a new API_Access, and on success
 * setSccess fills GameResData.questData from the reply and from master data. It then enters the
 * quest and destroys this GameObject. On failure a retry window is shown whose handler repeats the
 * same request.
 */
using UnityEngine;
using System.Collections.Generic;


public class Yakata_start : API_ActionBase
{
	API_Access apiAccessor;

	Dictionary<string, object> postData;

	int yakataId;

	public void startSet( int yakata_id )
	{
		startIndicator ();

		MainMenuScript.dispMenuInputMask();

		this.yakataId = yakata_id;

		// Each call, retries included, adds another API_Access to this GameObject; the Destroy in
		// cleanup removes them all.
		this.apiAccessor = gameObject.AddComponent< API_Access >();
		this.postData = new Dictionary<string, object>();

		this.postData.Add( "yakata_id", this.yakataId );

		this.apiAccessor.StartAccess( DefineURL.YAKATA_START, this.postData, setSccess, setFailure );
	}

	void setSccess( Dictionary<string, object> ret_data)
	{
		if( ret_data.ContainsKey( "battle_master" ) == true ){
			MasterData.updateBattleMaster( (Dictionary< string, object>)ret_data[ "battle_master" ], false );
		}

		// questData is created only when absent, so any field not set below keeps its value from
		// an earlier quest.
		if( GameResData.questData == null ){
			GameResData.questData = new GameResData.QuestData(1);
		}

		// questRoot must be present and hold a string array for this cast to succeed.
		GameResData.questData.rootId = (string[])ret_data[ "questRoot" ];
		
		MainMenuScript.QuestPartyUpdate( false );
		
		QuestResData.isDropSet = true;

		if( ret_data.ContainsKey( "op_text" ) == true )
		{
			MenuCommon.questOpeningText = System.Convert.ToString( ret_data[ "op_text" ] );

			GameResData.questData.questText = MenuCommon.questOpeningText;
		}else{
			MenuCommon.questOpeningText = string.Empty;

			GameResData.questData.questText = MenuCommon.questOpeningText;
		}

		// When the id is missing from YakataData, the title, difficulty and bgm are left
		// unchanged.
		if( MasterData.YakataData.ContainsKey( this.yakataId ) == true )
		{
			m_yakata tmp = MasterData.YakataData[ this.yakataId ];
			
			GameResData.questData.isExa = false;
			GameResData.questData.questTitle = tmp.Title;
			GameResData.questData.picDifficulty = tmp.PicDifficulty;
			GameResData.questData.bgm = tmp.Bgm;
			GameResData.questData.userExp = 0;
			GameResData.questData.itemType = -1;
			GameResData.questData.itemId = -1;
		}
		
		GameResData.questData.isResume = false;
		
		if( Menu_YakataQuest.IsYakataBouken == true ){
			GameResData.questData.groupTitle = "冒険者の館";
		}else{
			GameResData.questData.groupTitle = "初心者の館";
		}
		
		MenuCommon.questEndingText = string.Empty;
		
		GameResData.questData.questTextEd = MenuCommon.questEndingText;
		
		QuestResData.eP = 0;
		
		Menu_PartyScript.gotoQuest();

		cleanup();

	}
	void setFailure( Dictionary<string, object> ret_data )
	{
		MainMenuScript.closeMenuInputMask();
		endIndicator ();	

		// The window names "retry" as its handler, which resends the request with the stored
		// yakataId.
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[ 65 ],
		                          Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true
		                          ); 	
	}
	void cleanup()
	{
		Utility.HideUtilityWindow();
		endIndicator ();

		Object.Destroy( this.gameObject );
	}

	void retry()
	{
		Utility.HideUtilityWindow();
		startSet( this.yakataId );
	}
}
