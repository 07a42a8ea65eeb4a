/*
 * Requests a url with a fixed platform value of 2. It passes that url, or an empty string when the
 * reply has none, to finishSQMKCheck on the given menu, then destroys this GameObject. Failures
 * offer a retry window like the one in Yakata_start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yakata_thanks : API_ActionBase
{
	API_Access apiAccessor;
	
	Dictionary<string, object> postData;

	Menu_YakataQuest menuYakataQuest;
	
	public void startGet( Menu_YakataQuest argObject )
	{
		startIndicator ();
		
		MainMenuScript.dispMenuInputMask();

		this.menuYakataQuest = argObject;

		//通信組み立て
		this.postData = new Dictionary<string,object>();

		this.postData.Add ("platform",2);

		//API通信開始
		this.apiAccessor = gameObject.AddComponent< API_Access >();
		
		this.apiAccessor.StartAccess( DefineURL.YAKATA_THANKS, this.postData, getSccess, getFailure );
	}
	void getSccess( Dictionary<string, object> ret_data)
	{
		string str_url = string.Empty;

		if( ret_data.ContainsKey ("url") == true ){

			str_url = System.Convert.ToString( ret_data["url"] );
			
		}

		menuYakataQuest.finishSQMKCheck( str_url );
		
		cleanup();
	}
	void getFailure(  Dictionary<string, object> ret_data )
	{
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[ 65 ],
		                          Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true
		                          );
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}
	/// <summary>
	/// Plays a sound, hides the window and calls startGet again with the saved menu, which adds
	/// another API_Access.
	/// </summary>
	void retry()
	{
		SoundDrv.PlaySe( "se1001" );
		Utility.HideUtilityWindow();
		
		startGet( this.menuYakataQuest );
	}
	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		//通信中をオフ
		MainMenuScript.closeMenuInputMask();

		Object.Destroy( this.gameObject );
	}
}
