/*
 * Asks the server for an optional time limit and passes it to a Menu_PlateScript. startCheck shows
 * the indicator and input mask and sends a request with no post data. checkSccess parses the
 * limited value with DateTime.TryParse. It passes null when the value is missing or cannot be
 * parsed, then calls finishCheckMogBonus and destroys this GameObject. A failed request shows a
 * dialog whose retry calls startCheck again with the same menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Plate_checkmogbonus : API_ActionBase
{
    private API_Access     apiAccessor;

    private Menu_PlateScript plateMenu;

    /// <summary>
    /// Methods
    /// </summary>
    // Processig Main
    public void startCheck( Menu_PlateScript plate )
    {
        // Bar start
        startIndicator();
        MainMenuScript.dispMenuInputMask();

        // Stored so that retry can repeat the check for the same menu.
        plateMenu = plate;
        apiAccessor = gameObject.AddComponent<API_Access>();        
        apiAccessor.StartAccess(DefineURL.Plate_checkmogbonus,
                                null,
                                new DelegateSuccess(checkSccess),
                                new DelegateFailure(checkFailure),false,false);
    }

    private void checkSccess(Dictionary<string, object> ret_data)
    {
        // Stays null unless limited exists and parses as a date.
        System.DateTime? Limited = null;
        if (ret_data.ContainsKey("limited"))
        {
            System.DateTime start_time;
            if (DateTime.TryParse (Convert.ToString(ret_data ["limited"]), out start_time)) 
            {
                Limited = start_time;
            }
        }

        plateMenu.finishCheckMogBonus(Limited);
        cleanup();
    }

    private void checkFailure(Dictionary<string, object> ret_data)
    {
        // Window
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
                                  MenuCommon.WindowTextDataDict[65],
                                  Vector2.zero,
                                  gameObject,
                                  "retry",
                                  "リトライ",
                                  null,
                                  null,
                                  "いいえ",
                                  false,
                                  "プレミアムメモリアを返喚する",
                                  true);
        
        // Only the mask and indicator end here. This GameObject stays alive so that the dialog can
        // call retry.
        MainMenuScript.closeMenuInputMask();
        endIndicator();
    }

    /// <summary>
    /// On click of retry from retry window.
    /// </summary>
    private void retry()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
        startCheck(plateMenu);
    }
    
    private void cleanup()
    {
        // Bar finish
        endIndicator();
        Utility.HideUtilityWindow();
        MainMenuScript.closeMenuInputMask();

        // Also removes the API_Access component added in startCheck.
        Destroy(gameObject);
    }
}
