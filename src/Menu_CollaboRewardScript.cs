/*
 * Shows each entry of the static RewardList in order in one overlay window. dispCollaboReward
 * starts at entry 0, and each pushWindowOK plays a sound and advances to the next entry. When the
 * list is null or used up, EndBonus clears the list and hands control back to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_CollaboRewardScript : BodyMenuBase
{
	public class RewardData{
		public Define.eItemType type;
		public int id;
		public int amount;
		public string message;
		public string message2;
	};
	public static GameObject MenuCollaboRewardScriptObject { get; set; }
	public static List<RewardData> RewardList {get; set;}
	public CollaboRewardOverlayWindow overlayWindow;
	int waitCount;

	void Awake ()
	{
		MenuCollaboRewardScriptObject = this.gameObject;
	}

	void Start ()
	{
		overlayWindow.Initialize();
	}

	public override GameObject Initialize ()
	{
		return this.gameObject;
	}

	void dispCollaboReward()
	{
		checkIndex = 0;
		checkNext();
	}

	int checkIndex;

	void checkNext(){
		// A null list ends at once, so the main menu still gets its handback.
		if(RewardList == null) {
			EndBonus();
			return;
		}
		if (RewardList.Count > checkIndex) {
			RewardData r = RewardList[checkIndex];
			overlayWindow.Initialize(r.type, r.id, r.amount, r.message, r.message2);
			overlayWindow.scaleOpen();
		}
		else
		{
			EndBonus();
		}
	}

	void pushWindowOK ()
	{
		SoundDrv.PlaySe ("se1001");
		++checkIndex;
		checkNext();
	}

	void EndBonus ()
	{
		// Clearing the list means a later run ends immediately unless a new list is assigned
		// first.
		RewardList = null;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript> ().menuPriorityDispMode ();
	}
}
