/*
 * Opens the item detail window for the item in slot slotIndex of the character on the target
 * long-tap button, but only when that button has a character attached.
 */
using UnityEngine;
using Global = Database;

public class JumpPartyEquip : MonoBehaviour
{
    public LongtapButton target;
    
    public int partyIndex;
    public int slotIndex;

    private void pushParty()
    {
        if (target.catalogItem != null && target.catalogItem.CharacterStatus != null)
        {
            u_item event_item = null;
            // Party indices below 4 read the user's own equipment by character id and slot. Any
            // other index searches the guest item list and takes the first item whose EquipSlot
            // matches.
            if (partyIndex < 4)
            {
                event_item = MenuCommon.UserItem.getItemData(target.catalogItem.CharacterStatus.Id, slotIndex);
            }
            else
            {
                if (Menu_GuestSelectScript.GuestItem != null)
                {
                    foreach (u_item item in Menu_GuestSelectScript.GuestItem)
                    {
                        if (item.EquipSlot == slotIndex)
                        {
                            event_item = item;
                            break;
                        }
                    }
                }
            }
            // If nothing fills the slot, no window opens.
            if (event_item != null)
            {
                MainMenuScript.dispItemDetailWindow(event_item, null, false, false, false);
            }
        }
    }
    
}
