/*
 * Fetches the festa bonus and shows how many gems were granted on the Menu_FestaBonusScript passed
 * to startGetFestaBonus. A reply holding errorCode, or a failed request, starts that script's
 * SetEnd coroutine instead. Either way this object then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Login_getFestaBonus : API_ActionBase
{
    API_Access apiAccessor = null;
    Dictionary<string, object> postData;
    Menu_FestaBonusScript festaBonus;

    public void startGetFestaBonus(Menu_FestaBonusScript festa)
    {
        festaBonus = festa;
        apiAccessor = gameObject.AddComponent<API_Access>();
        postData = new Dictionary<string, object>();

        apiAccessor.StartAccess(DefineURL.FESTABONUS_GET, postData,
            new DelegateSuccess(this.setSccess), new DelegateFailure(this.setFailure));
    }

    void setSccess(Dictionary<string, object> ret_data)
    {
        bool isErrorCode = false;
        
        // Only the key's presence counts; its value is not read.
        if (ret_data.ContainsKey("errorCode"))
        {
            isErrorCode = true;
            festaBonus.StartCoroutine("SetEnd");
        }

        if (isErrorCode == false) {     // エラーが無ければ。
            // getGem may arrive as a whole number or a decimal, and ConvertObjectToInt accepts
            // both.
            int festaBonusClaimedAmount = ConvertObjectToInt(ret_data["getGem"]);
            festaBonus.SetText(festaBonusClaimedAmount);
            MenuCommon.UserPoint.Gem = Convert.ToInt32(ret_data["gem"]);
            MainMenuScript.MenuUINumUpdate = true;
        }

        this.cleanup();
    }

    /// <summary>
    /// Tries an integer parse first and falls back to a float parse, truncating toward zero: "12.7"
    /// gives 12 and "-3.5" gives -3. A value that neither parse accepts throws from the catch
    /// block.
    /// </summary>
    private int ConvertObjectToInt(object obj)
    {
        try
        {
            int data = int.Parse(obj.ToString());
            return (data);
        }
        catch
        {
            float data = float.Parse(obj.ToString());
            return ((int)data);
        }

    }

    void setFailure(Dictionary<string, object> ret_data)
    {
        // Ends the bonus screen the same way as an errorCode response.
        festaBonus.StartCoroutine("SetEnd");
        this.cleanup();
    }

    void cleanup()
    {
        Destroy(gameObject);
    }

}
