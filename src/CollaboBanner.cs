/*
 * Plays a click sound, logs collaboID, and switches the body menu to the event reward window,
 * passing the method name "checkCollaboration" and collaboID.
 */
using UnityEngine;

public class CollaboBanner : MonoBehaviour
{
	public int collaboID;

	private void selectBanner()
	{
		SoundDrv.PlaySe("se1001");
		Utility.Log("select collabo banner: " + this.collaboID);
		MainMenuScript.changeBodyMenu("Menu_EventRewardWindow", Menu_EventRewardWindow.MenuEventRewardWindowScriptObject, "checkCollaboration", this.collaboID, false, true);
	}
}
