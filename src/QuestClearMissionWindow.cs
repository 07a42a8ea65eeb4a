/*
 * Shows the list of missions cleared in a quest. Set shows the window and passes the mission data
 * to the list manager. A confirm, from the button or from Escape while active, forwards
 * "pushConfirmButton" to the parent object, which later calls End to hide the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestClearMissionWindow : MonoBehaviour
{
	public GameObject gobjParentObject;
	public QuestMissionListItemManager gobjMissionListParent;
	private bool isActive;

	// Use this for initialization
	public void Initialize(GameObject sendMessageObject = null, GameObject maskObject = null)
	{
		if (sendMessageObject != null) 
		{
			gobjParentObject = sendMessageObject;
		}
		float orgPosZ = this.gameObject.transform.localPosition.z;
		this.gameObject.transform.localPosition = new Vector3(0f, 0f, orgPosZ);

		this.isActive = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!this.isActive) {
			return;
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.pushConfirmButton ();
		}
	}

	public void Set(List<Menu_QuestScript.QuestMissionData> items)
	{
		this.gameObject.SetActive (true);
		this.isActive = true;
		
		gobjMissionListParent.setItems(items, false);
	}
	
	public void End()
	{
		this.gameObject.SetActive (false);
		this.isActive = false;
	}

	public void pushConfirmButton()
	{
		// Clearing isActive stops further Escape presses from resending. Hiding the window is left
		// to End.
		this.gobjParentObject.SendMessage("pushConfirmButton");
		this.isActive = false;
	}
}
