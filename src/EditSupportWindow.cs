/*
 * Opens the support editing window, filling one EditSupportItem per entry of a party's support
 * list, and hides it again on close or OK.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditSupportWindow : MonoBehaviour
{
    public List<EditSupportItem> editItems;

    public void Initialize(u_user_party party)
    {
        for (int i = 0, cnt = party.support.Count; i < cnt; ++i)
        {
            string unique_id = party.support[i];
            u_character ch_data = null;
            if(!string.IsNullOrEmpty(unique_id))
            {
                ch_data = MenuCommon.UserUnit.PossData[unique_id];
            }
            // Empty ids give a blank slot, and slots at index OrganizeSupportNum and above are
            // locked; with 2, only slots 0 and 1 are usable.
            editItems[i].Initialize(ch_data, (i < MenuCommon.UserUnit.OrganizeSupportNum) );
        }
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void closeWindow()
    {
        gameObject.SetActive(false);
    }

    private void pushOk()
    {
        SoundDrv.PlaySe("se1001");
        closeWindow();
    }
}
