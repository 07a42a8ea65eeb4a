/*
 * Builds the POST form for a server request. The caller's parameters go into one JSON field named
 * data, followed by the app version, session id and master-data version when known, tutorial
 * progress while the tutorial runs, and a fixed store value. Callers read the URL and form back
 * through the two properties.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class WWWFormData {
	private string accessURL;
	private WWWForm formData;
	private string accessParameter;
	
	public WWWFormData(string url, Dictionary<string, object> data)
	{
		accessURL = url;
		Utility.Log("WWWFormData: accessURL : " + accessURL);
        formData = new WWWForm();
        if (data != null)
        {
            if (data.Count > 0)
            {
                // Values are turned into strings, so {"id": 5} is sent as {"id":"5"}, and a null
                // value throws on ToString. Null or empty input still sends an empty data field.
                Dictionary<string, string> postJsonObject = new Dictionary<string, string>();
                foreach (KeyValuePair<string, object> pair in data)
                {
                    postJsonObject.Add(pair.Key, pair.Value.ToString());
                }
                string postParameter = JsonWriter.Serialize(postJsonObject);

                Utility.Log("WWWFormData: PostJsonObject " + postParameter);
                formData.AddField("data", postParameter);
            }
            else
            {
                formData.AddField("data", string.Empty);
            }
        }else
		{
			formData.AddField("data", string.Empty);
		}
		
		formData.AddField("version", Define.APP_VERSION);
		if(MenuCommon.UserCore != null && !string.IsNullOrEmpty(MenuCommon.UserCore.SessionID)){
			formData.AddField("session_id", MenuCommon.UserCore.SessionID.ToString());
		}
		// MasterDataVersionも付ける
		if(MenuCommon.UserCore != null && !string.IsNullOrEmpty(MenuCommon.UserCore.MasterDataVersion) == true){
			formData.AddField("master_version", MenuCommon.UserCore.MasterDataVersion.ToString());
		}
		// チュートリアル状態も付ける
		if(MainMenuScript.IsTutorial){
			formData.AddField("tutorial", MenuCommon.Tutorial2.Progress);
		}

		// ストア種別も付ける
		formData.AddField("store", 2);

	}
	public string AccessURL{
		get{
			return accessURL;
		}
	}
	public WWWForm FormData{
		get{
			return formData;
		}
	}
}
