using UnityEngine;
using Global = Database;


/// <summary>
/// A long press on a header character opens the party slot equip menu for that character, with its
/// CharacterIndex as the long-tap index.
/// </summary>
public class LongtapHeaderChara : LongtapButton
{

    /// <summary>
    /// Empty, so enabling this component neither runs Initialize nor touches the shared flag.
    /// </summary>
    void OnEnable()
    {
    }

    void LateUpdate()
    {
        // Unlike the base, this ignores the shared isEnabled flag and the input mask. It acts only
        // while no async change animation exists, no tutorial runs and the party menu is not in
        // chocobo dungeon mode.
        if (MainMenuScript.AsyncChangeAnimationObject == null && MainMenuScript.IsTutorial == false && !Menu_PartyScript.IsChocoboDungeon)
        {
            if (isPressing)
            {
                tapCounter++;
                if (tapCounter >= longtapFrame)
                {
                    SoundDrv.PlaySe("se1001");
                    tapCounter = 0;
                    isPressing = false;
                    if (Menu_PartyScript.IsSpecialAlchemy == true)
                    {
                        // During special alchemy, MatInitFlag is cleared before the menu change.
                        Menu_PartyScript.MatInitFlag = false;
                    }
                    MainMenuScript.EscapekeyEnabled = true;
                    MainMenuCharacterScript chara = GetComponent<MainMenuCharacterScript>();
                    Menu_PartyScript.LongtapIndex = 0;
                    Menu_PartyScript.LongtapIndex = chara.CharacterIndex;
                    MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", chara.CharacterStatus, false, true);
                }
            }
            else
            {
                tapCounter = 0;
            }
        }

    }
}
