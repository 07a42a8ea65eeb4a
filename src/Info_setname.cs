/*
 * Sends a name and title change and exposes the outcome through the static flags IsFinish and IsNG
 * for a caller that polls them. Nothing here clears the flags except Initialize, so it must run
 * before each new request. On success the stored title always changes and the name only when
 * non-empty; the object then destroys itself. On failure a retry window resends the stored values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// 名前・称号の変更.
// 結果は静的に持ち、その他メニューが毎フレーム IsFinish を見る
//*****************************************************************************
public class Info_setname : API_ActionBase
{
	/// <summary>返事が来た</summary>
	public static bool IsFinish { get; private set; }
	/// <summary>使えない名前だった</summary>
	public static bool IsNG { get; private set; }

	API_Access apiAccessor = null;
	string setName;
	int setTitle;

	public static void Initialize()
	{
		IsFinish = false;
		IsNG = false;
	}

	/// <summary>name が空なら名前は変えず称号だけ変える</summary>
	public void startSet(string name, int title_id)
	{
		startIndicator();
		setName = name;
		setTitle = title_id;
		var post = new Dictionary<string, object>();
		post.Add("name", name);
		post.Add("title", title_id);
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Info_setname, post, setSccess, setFailure, false, false);
	}

	void setSccess(Dictionary<string, object> ret_data)
	{
		if (ret_data.ContainsKey("errorCode"))
		{
			// An errorCode means the name was refused. Local data stays as it was, but IsFinish is
			// still set below.
			IsNG = true;
		}
		else
		{
			if (!string.IsNullOrEmpty(setName))
			{
				MenuCommon.UserCore.UserName = setName;
			}
			MenuCommon.UserCore.NowTitle = setTitle;
			MainMenuScript.MenuUINumUpdate = true;
		}
		IsFinish = true;
		endIndicator();
		// Destroys this object after answering, so each request needs a new instance.
		Destroy(gameObject);
	}

	void setFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		// The object is kept on failure so retry can resend the stored setName and setTitle.
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startSet(setName, setTitle);
	}
}
