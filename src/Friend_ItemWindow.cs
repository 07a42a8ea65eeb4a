/*
 * Shows a mail's attached item in a QuestClearQuestItemWindow and keeps the window's y and z while
 * centering it on x. The confirm button pops two menu levels and is guarded by a static tap flag.
 */
using UnityEngine;

public class Friend_ItemWindow : MonoBehaviour
{
	//クリック防御
	public static bool isClick;
	public QuestClearQuestItemWindow qcIw;
		
	private void OnStart()
	{
		isClick = false;	
	}

	public void setData(Friend_Main.Mail mail)
	{
		//位置を再設定
		Vector3 oldPos = qcIw.gameObject.transform.localPosition;

		qcIw.Initialize(this.gameObject, null, false);
		qcIw.Set(mail.item_category, mail.item_setNum, mail.item_quantity, false);

		qcIw.gameObject.transform.localPosition = new Vector3(0f,oldPos.y,oldPos.z);

		//クリック防御
		isClick = false;
	}

	//確認
	private void pushConfirmButton()
	{
		//クリック防御
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		
		if (isClick)
		{
			return;
		}
		isClick = true;
		
		//SE再生
		JalvodexUtility.PlaySE_OK();
		
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton_Pop(2);
		
		Utility.Log("pushConfirmButton");
	}
	
}
