/*
 * Polls the server for plate, pictlogica and scrip trade notifications, and shows or hides Icon to
 * match. Start waits for MainMenuScript's ExaCheckFlag, sends the first request and only then sets
 * exaWait, so Update stays idle until then. Update sends a new request every INTERVAL seconds of
 * real time while checkEvent is on and the access semaphore is free. It also hides the icon once
 * neither Menu_PlateScript event flag is set. Both success and failure restart the interval timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlateCheck : MonoBehaviour
{
	//問い合わせ間隔(秒)
	private const float INTERVAL = 300.0f;

	//イベント有無
	public static bool haveEvent;

	//通知アイコン
	public GameObject Icon;

	//定期問い合わせを行うか
	public bool checkEvent = true;

	/// <summary>
	/// API_Access must sit on this same object, and apiAcs must be fetched before eventCheck uses
	/// it.
	/// </summary>
	private IEnumerator Start() {
		while (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().ExaCheckFlag == false) {
			yield return 0;
		}
		//初回問い合わせ
		apiAcs = gameObject.GetComponent<API_Access>();
		Icon.SetActive(haveEvent);
		eventCheck();
		//問い合わせ時刻を求める。
		oldTime = Time.realtimeSinceStartup;
		exaWait = true;
	}

	//API
	private API_Access apiAcs;

	//問い合わせ時刻
	private float oldTime = 0f;

	private bool exaWait = false;

	private void Update() {
		//起動時の問い合わせページがあるなら、終わるまで待つ処理を入れる
		if (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().ExaCheckFlag == false) {
			return;
		}
		if (exaWait == false) {
			return;
		}

		//指定間隔経過したら問い合わせ
		//通信中は、通信端末じゃまともに処理できないので、アクセス中は待機状態にしておく。
		float newTime = Time.realtimeSinceStartup;
		float sa = newTime - oldTime;
		// realtimeSinceStartup ignores time scale. A request sent at 10 s is repeated at 310 s or
		// later, and later still if the semaphore is held.
		if (checkEvent == true && sa >= INTERVAL && API_Access.AccessSemaphore == false) {
			Utility.Log(Time.realtimeSinceStartup);
			eventCheck();
			oldTime = Time.realtimeSinceStartup;
		}
		// When other code clears both menu flags, the icon follows without a new request.
		if ((!Menu_PlateScript.PlateEventExist) && (!Menu_PlateScript.PictEventExist) && haveEvent == true) {
			haveEvent = false;
			Icon.SetActive(haveEvent);
		}
	}

	//イベント確認API
	private void eventCheck() {
		Utility.Log("check plate event");
		apiAcs.StartAccess(DefineURL.Info_platenotification, null, success, failure, false, false);
	}

	//通信成功
	void success(Dictionary<string, object> retDat) {
		// Every flag is reset first, so a response that lacks a key reports no event for that key.
		haveEvent = false;
		Menu_PlateScript.PlateEventExist = false;
		Menu_PlateScript.PictEventExist = false;
		oldTime = Time.realtimeSinceStartup;

		//エクストラプレートに
		if (retDat.ContainsKey("plate")) {
			// Only the value 1 counts as an event; any other number leaves the flag false.
			int have = System.Convert.ToInt32(retDat["plate"]);
			if (have == 1) {
				//エクストラプレートイベント
				haveEvent = true;
				Utility.Log("plate event exist");
				Menu_PlateScript.PlateEventExist = true;
			}
		}
		if (retDat.ContainsKey("pictlogica")) {
			int have = System.Convert.ToInt32(retDat["pictlogica"]);
			if (have == 1) {
				//ピクトロジカイベント
				haveEvent = true;
				Utility.Log("pictlogica event exist");
				Menu_PlateScript.PictEventExist = true;
			}
		}

		if (retDat.ContainsKey("scrip_trade")) {
			ShopSaleCheck.findScripTradeNotification = System.Convert.ToInt32(retDat["scrip_trade"]) == 1;
		}

		// Set on every successful response, whether or not an event was found.
		Menu_PlateScript.plateNotificationUpdate = true;
		
		Icon.SetActive(haveEvent);
	}

	//通信失敗
	void failure(Dictionary<string, object> retDat) {
		//問い合わせ時刻
		oldTime = Time.realtimeSinceStartup;
		Utility.Log("no plate event");
		// A failed request hides the icon but leaves the Menu_PlateScript flags as they were.
		haveEvent = false;
		Icon.SetActive(haveEvent);
	}
}
