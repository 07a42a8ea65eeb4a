/*
 * Asks the server for a review URL and hands it to the Menu_YakataQuest that was passed in.
 * startGet turns on the indicator and input mask and posts platform 2 and an OS version. getSccess
 * passes the URL, or an empty string, to finishReview and destroys itself. A failure shows a retry
 * window, and retry repeats startGet with the same menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yakata_review : API_ActionBase
{
	private API_Access apiAccessor   = null;
	private Dictionary<string,  object> postData    = null;
    private Menu_YakataQuest menuYakataQuest = null;

    //==========================================================================================

    public void startGet(Menu_YakataQuest argObject)
    {
        startIndicator();

        MainMenuScript.dispMenuInputMask();

        menuYakataQuest = argObject;

        postData = new Dictionary<string, object>();
        postData.Add("platform", 2);
        // GetiOSVersion as written returns -1, so osver is always sent as -1.
        postData.Add("osver", GetiOSVersion());

        apiAccessor = gameObject.AddComponent<API_Access>();
        apiAccessor.StartAccess(DefineURL.YAKATA_REVIEW, postData, new DelegateSuccess(this.getSccess), new DelegateFailure(this.getFailure), false, false);
    }
	
	//==========================================================================================

    private void getSccess(Dictionary<string, object> ret_data)
	{
        // Starts empty so finishReview gets an empty string, never null, when the response has no
        // "url".
        string url = string.Empty;
        if (ret_data.ContainsKey("url"))
        {
            url = System.Convert.ToString(ret_data["url"]);
        }

        menuYakataQuest.finishReview(url);

		cleanup();
	}
	
	//----------------------------------
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, 
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0f, 0f),
		                          gameObject, "retry", "リトライ", null, null, "いいえ");
		
		MainMenuScript.closeMenuInputMask();
		
		// The object is not destroyed on failure, so the window's "retry" message still has this
		// component to call.
		endIndicator();
	}
	
	// リトライ確定
	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
        startGet(menuYakataQuest);
	}
	
	//----------------------------------
	
	private void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		GameObject.Destroy(gameObject);
    }

    public static decimal GetiOSVersion()
    {
        return -1;
    }
}
