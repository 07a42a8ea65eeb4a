/*
 * Shows the event's overall status screen. Start makes sure the event track is playing, hides
 * allObj and requests EXABATTLIA_GET_STATUS with an empty post. successStatus reads the retutnData
 * key, fills the damage, plate, pace and time-left labels, and loads the huge plate display.
 * failureStatus does nothing, so allObj stays hidden; ClickOK moves to main menu loading once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_ExaSituation : MonoBehaviour 
{
	public GameObject					allObj				= null;
	public GameObject					hugePlateParent		= null;


	public UILabel						all_damage			= null;
	public UILabel						avrg_damage			= null;
	public UILabel						plate_num			= null;
	public UILabel						plate_rem_num		= null;
	public UILabel						plate_rate			= null;
	public UILabel						pace				= null;
	public UILabel						remaining			= null;


	bool								isClick				= false;
	API_Access							apiAcs				= null;

	
	// Use this for initialization
	void Start () 
	{
		// The track is started only when it is not already the current BGM, so it is not
		// restarted.
		if(SoundDrv.GetNowBgmId().CompareTo("plusp_bgm024") != 0)
		{
			SoundDrv.PlayBgm("plusp_bgm024");
		}

		apiAcs = gameObject.GetComponent<API_Access>();
		allObj.SetActive(false);
		isClick = false;
		getStatus();

	}

	private void ClickOK()
	{
		if(isClick == true) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();

		SeqList.MainMenu.EntryLoading();
	}


	private void getStatus()
	{
		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Clear();

		apiAcs.StartAccess(DefineURL.EXABATTLIA_GET_STATUS, postData, new DelegateSuccess(successStatus), new DelegateFailure(failureStatus), false, false);
	}

	private void successStatus(Dictionary<string, object> retDat)
	{
		Dictionary<string, object> retutnData = (Dictionary<string, object>)retDat["retutnData"];
		Dictionary<string, object> st = (Dictionary<string, object>)retutnData["status"];

		Menu_ExaBattlia.RemainingTime rTime = new Menu_ExaBattlia.RemainingTime(uint.Parse(retutnData["remTime"].ToString()));

		allObj.SetActive(true);
		all_damage.text = st["total_damage"].ToString();
		long tdam = long.Parse(st["total_damage"].ToString());
		long tbam = long.Parse(st["total_battle_num"].ToString());
		// The average is total damage divided by battle count, or 0 with no battles; for example,
		// 1000 damage over 4 battles gives 250.
		float avr = ((tbam != 0) ? (float)((float)tdam / (float)tbam) : 0);
		avrg_damage.text = avr.ToString();
		int rpl = int.Parse(st["recovered_plate"].ToString());
		int rml = int.Parse(st["remaining_plate"].ToString());
		// Recovered plates as a percent of remaining plates, or 0 when none remain; for example,
		// 30 and 120 give 25.
		float rpr = ((rml != 0) ? (float)((float)rpl / (float)rml * 100.0f) : 0);
		plate_num.text = rpl.ToString();
		plate_rem_num.text = rml.ToString();
		plate_rate.text = rpr.ToString();
		string[] pace_w = {"高", "中", "低"};
		// pace must be 0, 1 or 2, which index the high, middle and low labels.
		pace.text = pace_w[int.Parse(st["pace"].ToString())];

		// The [ff0000]…[-] pairs are NGUI color tags; minutes are padded to two digits, so 5 shows
		// as 05.
		remaining.text = "モンスタ一達の勝利まで、あと[ff0000]" + rTime.day + "日[-]と[ff0000]"+ rTime.hour + "時間" + rTime.minute.ToString("00")+"分[-]!";

		//進行度の進行状況
		Menu_ExaHugePlate.HugePlateLoad(hugePlateParent.transform, true);
		// Positions the plate display after HugePlateLoad has built it under hugePlateParent.
		Menu_ExaHugePlate.SetLocalPos( new Vector3(0, 7, -200) );
	}


	private void failureStatus(Dictionary<string, object> retDat)
	{}
}
