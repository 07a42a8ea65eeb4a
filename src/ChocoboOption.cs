/*
 * Drives the option panel's sound switches and its suspend button. Initialize mirrors the stored
 * BGM and SE flags into the switch sprites. Each toggle flips its flag, saves the options, plays
 * the click sound and refreshes its sprite. Suspend opens a yes/no dialog whose callbacks are
 * method names on this object. The yes path restores the fixed party and loads the main menu; the
 * no path only hides the dialog.
 */
using UnityEngine;

public class ChocoboOption : MonoBehaviour
{
    public UISprite switchBGM;
    public UISprite switchSE;

    public void Initialize()
    {
        // Sprite suffix 0 is shown while a flag is on, and suffix 1 while it is off.
        switchBGM.spriteName = MenuCommon.Option.BgmOn ? "Com_OnOffButton_0" : "Com_OnOffButton_1";
        switchSE.spriteName = MenuCommon.Option.SeOn ? "Com_OnOffButton_0" : "Com_OnOffButton_1";
    }

    private void selectBGM()
    {
        MenuCommon.Option.BgmOn = !MenuCommon.Option.BgmOn;

        // The flipped flag is saved before the sound driver is told to change, so the stored
        // option already matches.
        MenuCommon.SaveOption();

        SoundDrv.PlaySe("se1001");
        SoundDrv.ChangeBgmOnOff();
        switchBGM.spriteName = MenuCommon.Option.BgmOn ? "Com_OnOffButton_0" : "Com_OnOffButton_1";
    }

    private void selectSE()
    {
        MenuCommon.Option.SeOn = !MenuCommon.Option.SeOn;

        MenuCommon.SaveOption();

        SoundDrv.PlaySe("se1001");
        switchSE.spriteName = MenuCommon.Option.SeOn ? "Com_OnOffButton_0" : "Com_OnOffButton_1";
    }

    private void selectSuspend()
    {
        SoundDrv.PlaySe("se1001");
        MenuCommon.WindowType windowID = MenuCommon.WindowType.YES_NO;
        string msg = MenuCommon.WindowTextDataDict[126];
        Vector2 init_pos = Vector2.zero;

        GameObject obj = base.gameObject;
        // Callback names are resolved on obj, so renaming suspendChocobo or closeUtilWindow breaks
        // the dialog buttons.
        string cbMeth1 = "suspendChocobo";
        string label1 = "はい";

        GameObject obj2 = base.gameObject;
        string cbMeth2 = "closeUtilWindow";
        string label2 = "いいえ";

        Utility.dispUtilityWindow(windowID, msg, init_pos, obj, cbMeth1, label1, obj2, cbMeth2, label2, false, "プレミアムメモリアを返喚する", true);
    }

    private void suspendChocobo()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
        // The party is restored before the main menu loading is entered.
        Menu_PartyScript.ReturnFixParty();
        SeqList.MainMenu.EntryLoading();
    }

    private void closeUtilWindow()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
    }
}
