/*
 * Long-press handler for guest characters. After longtapFrame pressed frames it copies the guest's
 * items and mastery skill into Menu_GuestSelectScript and opens the party slot equip menu for that
 * guest. The static alreadyChanged allows only one such change until a guest component is enabled
 * again.
 */
using UnityEngine;
using Global = Database;

public class LongtapGuest : LongtapButton
{
    private static bool alreadyChanged = false;
    public static bool AlreadyChanged
    {
        get { return alreadyChanged; }
        set { alreadyChanged = value; }
    }
    /// <summary>
    /// Resets both shared flags. Unlike the base OnEnable, it does not call Initialize.
    /// </summary>
    void OnEnable()
    {
        Utility.Log("guest enable");
        LongtapGuest.alreadyChanged = false;
        LongtapButton.isEnabled = true;
    }

    void LateUpdate()
    {
        if (MainMenuScript.IsTutorial == false && LongtapButton.isEnabled)
        {
            if (isPressing)
            {
                tapCounter++;
                if (tapCounter >= longtapFrame && LongtapGuest.alreadyChanged == false && !MainMenuScript.MenuInputMaskAlpha.activeSelf)
                {
                    // Set before the menu change, so later frames of this guest or any other fail
                    // the check above.
                    LongtapGuest.alreadyChanged = true;
                    SoundDrv.PlaySe("se1001");
                    tapCounter = 0;
                    isPressing = false;
                    Menu_GuestSelectScript.GuestItemDisplay = this.catalogItem.GetComponent<Guest_GuestDragContents>().getGuestInfo().items;
                    Menu_GuestSelectScript.GuestCharacterMasterySkill = this.catalogItem.GetComponent<Guest_GuestDragContents>().getGuestInfo().gilgamesh_skill;
                    MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", catalogItem.CharacterStatus, false, true);
                    // Also blocks long presses on base buttons until something re-enables them.
                    LongtapButton.isEnabled = false;
                }
            }
            else
            {
                tapCounter = 0;
            }
        }
    }
}
