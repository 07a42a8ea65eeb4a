/// <summary>
/// ブリッジ登録確認クラス
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;

public class Info_checkregbridge : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	public Info_checkregbridge()
	{
		
	}

	public void startCheck()
	{
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();

		// API_Access is added to this same GameObject, so the Destroy in cleanup removes it along
		// with this component.
		apiAccessor = this.gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();
		postData.Add("UUID", MenuCommon.UserSave.Uuid);

		//OSを取得して端末種別を指定。
		if(SystemInfo.operatingSystem.Contains("iPhone"))
		{
			// SystemInfo.operatingSystem is matched by substring: "iPhone" sends "1" and "Android"
			// sends "2".
			postData.Add("deviceType","1");
		}
		else if(SystemInfo.operatingSystem.Contains("Android"))
		{
			postData.Add("deviceType","2");
		}
		else
		{
			Utility.Log("[people.create] os not support.");
			// Any other OS string is logged and still sent as "1", the same as iPhone.
			postData.Add("deviceType","1");
		}

		// cleanup is both the success and the failure callback, so either result clears the
		// indicator and input mask.
		apiAccessor.StartAccess( DefineURL.Info_checkregbridge, postData, new DelegateSuccess(this.cleanup), new DelegateFailure(this.cleanup),false, false );
	}

	void cleanup(Dictionary<string, object> ret_data)
	{
		if( ret_data.ContainsKey("deer") )
		{
			// The dialog appears only when the response has a "deer" key, and that value is its
			// message text.
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, Convert.ToString(ret_data["deer"]), Vector2.zero, null, null, 
			                              "はい", null, null, "いいえ",false, "プレミアムメモリアを返喚する");
		}
		
		endIndicator();
		
		MainMenuScript.closeMenuInputMask();

		Destroy(this.gameObject);
	}
}
