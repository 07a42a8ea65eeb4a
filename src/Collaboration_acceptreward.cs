/*
 * Requests a reward-access URL for a single event id and passes the result to a reward window.
 * startCheck stores the window and event id, shows the indicator and input mask, and starts the
 * request. checkSccess either shows an error dialog or passes the url and message to the window
 * and destroys this object. A failed request shows a dialog whose retry button reruns startCheck
 * with the stored arguments, and reload moves into the loading sequence instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
//  コラボ.
//*****************************************************************************
public class Collaboration_acceptreward : API_ActionBase {

	public Collaboration_acceptreward() {}
	
	API_Access					m_ApiAccessor = null;
	Dictionary<string, object>	m_PostData = null;

	Menu_EventRewardWindow			collaboMenu;
	/// <summary>
	/// Kept so that retry can send the same event id again without the caller.
	/// </summary>
	int checkEvent = 0;

	public void startCheck( Menu_EventRewardWindow collabo, int check_event) {
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();
		collaboMenu = collabo;
		checkEvent = check_event;

		m_PostData = new Dictionary<string,object>{
			{ "event_id", checkEvent }
		};

		
		
		m_ApiAccessor = gameObject.AddComponent<API_Access>();
		
		m_ApiAccessor.StartAccess( DefineURL.COLLABORATION_ACCEPT_REWARD, m_PostData, checkSccess, checkFailure );
	}
	
	void checkSccess( Dictionary<string, object> ret_data ){

		// A reply that contains errorCode is an error. Only NoEvent shows a dialog, and every
		// error code then releases the mask and indicator but leaves this object alive.
		if (ret_data.ContainsKey ("errorCode")) {
			Collaboration_information.CollaboErrorCode errorCode = (Collaboration_information.CollaboErrorCode)Convert.ToInt32 (ret_data ["errorCode"]);
			switch (errorCode) {			//エラーの種類
			case Collaboration_information.CollaboErrorCode.NoEvent:		//失敗、現在開催中のイベントが無い。
					// The dialog gets this object and the name "reload", which matches the reload
					// method below.
					Utility.dispUtilityWindow (MenuCommon.WindowType.OK,
						MenuCommon.WindowTextDataDict [108], Vector2.zero, gameObject, "reload",
					"データ更新", null, null, "いいえ"
						, false, "プレミアムメモリアを返喚する", true);
				break;
			}

			MainMenuScript.closeMenuInputMask ();
			endIndicator ();
		} else {
			string jumpURL = Convert.ToString (ret_data ["url"]);
			Utility.Log ("JUMP URL: " + jumpURL);					//どこにアクセスしてきたか保存
			string ewaMessage = Convert.ToString (ret_data ["message"]);	//EWAの画面に表示するメッセージ
			// Only this branch destroys the object, through cleanup, after the window has the url
			// and message.
			collaboMenu.finishGetAccessURL (jumpURL , ewaMessage);
			cleanup ();
		}
	}

	/// <summary>
	/// The object stays alive here so the dialog's "retry" handler can restart the request with the
	/// saved window and event id.
	/// </summary>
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

		startCheck( collaboMenu, checkEvent );
		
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

	//* EVENT
	void reload() 
	{
		SoundDrv.PlaySe( "se1001" );
		endIndicator();
		Utility.HideUtilityWindow();
		// The mask is switched to its alpha variant rather than closed before the loading sequence
		// starts.
		MainMenuScript.dispMenuInputMaskAlpha();
		SeqList.Menu_DownLoading.EntryLoading();
	}

}
