/*
 * Starts a server session for a test scene from the saved UUID and a device type. On success it
 * stores the returned native user id and session id, each only if present, and then calls the
 * caller's finish callback. A failure is logged and reported by sending the given method name to
 * the receiver object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テストシーン用の通信準備：保存されたUUIDでセッションを作り（ソルト取得）、終わったら呼び出し元に返す
/// 失敗時は receiver があればその method を呼ぶ
/// </summary>
public class WebApiTest : MonoBehaviour
{
	private GameObject failureReceiver;
	private string failureMethod;
	private Action finishCallback;
	private API_Access apiAccessor;

	public void startCreate(GameObject receiver, string method, Action callback)
	{
		failureReceiver = receiver;
		failureMethod = method;
		finishCallback = callback;

		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Add("UUID", MenuCommon.UserSave.Uuid);
		// Device type is "2" when the operating system string contains Android, and "1" for
		// anything else.
		postData.Add("deviceType", SystemInfo.operatingSystem.Contains("Android") ? "2" : "1");

		// The API_Access component is added once and reused on later calls.
		if (apiAccessor == null)
		{
			apiAccessor = gameObject.AddComponent<API_Access>();
		}
		apiAccessor.StartAccess(DefineURL.Bridge_people_login_create, postData, new DelegateSuccess(createSuccess), new DelegateFailure(createFailure), true, false);
	}

	private void createSuccess(Dictionary<string, object> ret_data)
	{
		if (ret_data.ContainsKey("nativeUserId"))
		{
			MenuCommon.UserCore.NativeUserID = Convert.ToUInt32(ret_data["nativeUserId"]);
		}
		if (ret_data.ContainsKey("session_id"))
		{
			MenuCommon.UserCore.SessionID = Convert.ToString(ret_data["session_id"]);
		}
		if (finishCallback != null)
		{
			finishCallback();
		}
	}

	private void createFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("WebApiTest : session create failed");
		if (failureReceiver != null && !string.IsNullOrEmpty(failureMethod))
		{
			failureReceiver.SendMessage(failureMethod, SendMessageOptions.DontRequireReceiver);
		}
	}
}
