/*
 * Drives the detail screen for one Yakata mission, looked up in MasterData.YakataData by the
 * static YakataSelectId. startCheck sets up the main menu header and calls finishCheck, which
 * shows the window and calls updateYakataQuestWindow. That method rebuilds the reward grid through
 * SetRewardItem, fills in the element counts, and points the one action button at pushJumpQuest,
 * pushGetReward, pushReview or pushSQMKCheck, depending on mission status and achievement type.
 * The request actions add a component to a new GameObject and pass it this menu. The finish
 * methods then show a dialog or open a URL and leave through pushRewardOK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_YakataQuest : BodyMenuBase {
    /// <summary>
    /// Holds the object of the most recent instance whose Awake ran, exposed read-only through
    /// MenuYakataQuestScriptObject.
    /// </summary>
    private static GameObject menuYakataQuestScriptObject;
    public GameObject yakataQuestMainWindow;
    public UILabel txtMissionTitle;
    public UILabel txtMissionInfoObject;
    public UIButtonMessage buttonMessageObject;
    public UILabel buttonLabelObject;
    public UISprite buttonSpriteObject;
    public GameObject jumpButton;
    public GameObject clearMark;
    public GameObject rewardGilObject;
    /// <summary>
    /// Element reward slots. Visible ones are packed to the front of this list, and the mission's
    /// RewardElement array must have at least as many entries as this list has.
    /// </summary>
    public List<GameObject> rewardElementObject;
    public GameObject rewardItemTemplate;
    public GameObject dragPanelMissionInfo;
    public GameObject dragPanelReward;
    /// <summary>
    /// When true, finishCheck skips its issue dialog for that one call; finishCheck clears it on
    /// every call.
    /// </summary>
    private bool checkExceptSkip;
    public static bool isYakataBouken;

    public static GameObject MenuYakataQuestScriptObject {
        get {
            return menuYakataQuestScriptObject;
        }
    }

    public static int Option0 {
        get;
        set;
    }

    public static int Option1 {
        get;
        set;
    }

    public static int Option2 {
        get;
        set;
    }

    /// <summary>
    /// Key into MasterData.YakataData. It must be set before startCheck, updateYakataQuestWindow,
    /// pushJumpQuest or pushGetReward run, since each of them indexes with it.
    /// </summary>
    public static int YakataSelectId {
        get;
        set;
    }

    /// <summary>
    /// Reads and writes the public static field isYakataBouken, so the field and the property
    /// always hold the same value.
    /// </summary>
    public static bool IsYakataBouken {
        get {
            return isYakataBouken;
        }
        set {
            isYakataBouken = value;
        }
    }

    /// <summary>
    /// The template stays inactive because SetRewardItem clones it and activates only the clones.
    /// The window stays hidden until finishCheck shows it.
    /// </summary>
    private void Awake() {
        menuYakataQuestScriptObject = base.gameObject;
        this.yakataQuestMainWindow.SetActive(false);
        this.rewardItemTemplate.SetActive(false);
    }

    public override GameObject Initialize() {
        return base.gameObject;
    }

    /// <summary>
    /// Switches the main menu to the Quest category with return button and scroll activity, and
    /// sets the sub-category title. It then passes false to finishCheck, so no dialog appears and
    /// the window is just shown and refreshed.
    /// </summary>
    private void startCheck() {
        m_yakata data = MasterData.YakataData[Menu_YakataQuest.YakataSelectId];
        this.yakataQuestMainWindow.SetActive(false);
        MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[71]);
        MainMenuScript.setSubCategoryName("ミッション詳細", false);
        this.finishCheck(false, data.Info, false);
    }

    /// <summary>
    /// The issue dialog appears only when issue is true and checkExceptSkip is false. Its target is
    /// null, so its buttons call nothing on this menu. In every case the flag is reset and the
    /// window is shown and rebuilt.
    /// </summary>
    public void finishCheck(bool issue, string text, bool jump) {
        if (!this.checkExceptSkip) {
            if (issue) {
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[86], Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
            }
        }
        this.checkExceptSkip = false;
        this.yakataQuestMainWindow.SetActive(true);
        this.updateYakataQuestWindow();
    }

    private void pushQuestAccept() {
        SoundDrv.PlaySe("se1001");
    }

    /// <summary>
    /// Refreshes the window first, then shows a message whose OK routes to pushRewardOK, the same
    /// exit used after claiming a reward.
    /// </summary>
    public void noneQuest() {
        this.updateYakataQuestWindow();
        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "受諾可能なクエストが在りませんでした。", Vector2.zero, base.gameObject, "pushRewardOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
    }

    public void finishAccept(string text, bool jump) {
        this.updateYakataQuestWindow();
    }

    /// <summary>
    /// Sends the player to the party menu with a fixed party built from the mission's Memoria.
    /// setStartingQuestMenu is the method the party menu is asked to run on arrival.
    /// </summary>
    private void pushJumpQuest() {
        SoundDrv.PlaySe("se1001");
        m_yakata data = MasterData.YakataData[Menu_YakataQuest.YakataSelectId];
        Menu_PartyScript.IsYakata = true;
        Menu_PartyScript.UseFixParty = true;
        // InitFixParty runs before the copy loop so that the loop's writes are the values left in
        // FixParty.
        Menu_PartyScript.InitFixParty();
        // Exactly five slots are copied, so data.Memoria must hold at least five entries.
        for (int i = 0; i < 5; i++) {
            Menu_PartyScript.FixParty[i] = data.Memoria[i];
        }
        MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setStartingQuestMenu", null, false, true);
    }

    private void pushGetReward() {
        SoundDrv.PlaySe("se1001");
        // Each press creates a new GameObject carrying the request component, which receives the
        // mission Id and this menu.
        GameObject apiObject = new GameObject("yakata_getreward_apiobj");
        Yakata_getreward script = apiObject.AddComponent<Yakata_getreward>();
        script.startGet(MasterData.YakataData[Menu_YakataQuest.YakataSelectId].Id, this);
    }

    public void finishGetReward() {
        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[87], Vector2.zero, base.gameObject, "pushRewardOK", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
    }

    /// <summary>
    /// Decides where to go after a dialog. Capacity is base inventory plus quest inventory. For
    /// example, with 100 + 20 unit slots and 121 units held, 120 &lt; 121, so the Quest menu opens
    /// with genMapItem. The item check runs only when units fit. When both fit, the main menu's
    /// back button is pressed.
    /// </summary>
    private void pushRewardOK() {
        MainMenuScript.closeMenuWindow();
        int unitCapacity = MenuCommon.UserUnit.InventoryNum + MenuCommon.UserUnit.InventoryNum_Quest;
        int itemCapacity = MenuCommon.UserItem.InventoryNum + MenuCommon.UserItem.InventoryNum_Quest;
        if (unitCapacity < MenuCommon.UserUnit.PossData.Count) {
            MainMenuScript.changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
        } else if (itemCapacity < MenuCommon.UserItem.PossData.Count) {
            MainMenuScript.changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
        } else {
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
        }
    }

    private void pushReview() {
        SoundDrv.PlaySe("se1001");
        GameObject apiObject = new GameObject("yakata_review_apiobj");
        Yakata_review script = apiObject.AddComponent<Yakata_review>();
        script.startGet(this);
    }

    /// <summary>
    /// Opens the returned address in the system browser, then leaves through the same routing as a
    /// reward claim.
    /// </summary>
    public void finishReview(string review_url) {
        Application.OpenURL(review_url);
        this.pushRewardOK();
    }

    private void pushSQMKCheck() {
        SoundDrv.PlaySe("se1001");
        GameObject apiObject = new GameObject("yakata_thanks_apiobj");
        Yakata_thanks script = apiObject.AddComponent<Yakata_thanks>();
        script.startGet(this);
    }

    /// <summary>
    /// Opens the returned address externally and then leaves the screen the same way finishReview
    /// does.
    /// </summary>
    public void finishSQMKCheck(string sqmk_url) {
        Application.OpenURL(sqmk_url);
        this.pushRewardOK();
    }

    /// <summary>
    /// The dialog is closed before startCheck so that the window rebuild is not left under an open
    /// menu window.
    /// </summary>
    private void checkAgain() {
        SoundDrv.PlaySe("se1001");
        MainMenuScript.closeMenuWindow();
        this.startCheck();
    }

    /// <summary>
    /// Scrolls both drag panels back to the top and asks each to reposition its clipping after the
    /// contents change.
    /// </summary>
    private void scrollReset() {
        this.dragPanelMissionInfo.GetComponent<UIDraggablePanel>().ResetPosition();
        this.dragPanelMissionInfo.GetComponent<UIDraggablePanel>().repositionClipping = true;
        this.dragPanelReward.GetComponent<UIDraggablePanel>().ResetPosition();
        this.dragPanelReward.GetComponent<UIDraggablePanel>().repositionClipping = true;
    }

    /// <summary>
    /// Rebuilds the whole window from the master data entry on every call, so it is safe to call
    /// repeatedly after any state change.
    /// </summary>
    private void updateYakataQuestWindow() {
        m_yakata data = MasterData.YakataData[Menu_YakataQuest.YakataSelectId];
        this.txtMissionTitle.text = data.Title;
        this.txtMissionInfoObject.text = data.Info;
        this.jumpButton.SetActive(false);
        // Removes every reward item from earlier builds. Unity's Destroy is deferred to the end of
        // the frame, so the new items are placed by index rather than by child count.
        int childCount = this.yakataQuestMainWindow.transform.Find("RewardFrame/RewardPanel/RewardItem").childCount;
        for (int childIndex = childCount - 1; childIndex >= 0; childIndex--) {
            UnityEngine.Object.Destroy(this.yakataQuestMainWindow.transform.Find("RewardFrame/RewardPanel/RewardItem").GetChild(childIndex).gameObject);
        }
        // index counts only the items actually placed, so slots with id -1 leave no gaps. For
        // example, RewardId {5, -1, 7, -1, -1, -1} puts two items at grid positions 0 and 1.
        bool isSet = false;
        int index = 0;
        for (int rewardIndex = 0; rewardIndex < 6; rewardIndex++) {
            isSet = this.SetRewardItem(index, data.RewardType[rewardIndex], data.RewardId[rewardIndex]);
            if (isSet) {
                index++;
            }
        }
        // Gems (type 8) and then gil (type 7) are appended after the six regular slots. Gil comes
        // last, so index is not advanced after it.
        if (data.RewardGem > 0) {
            this.SetRewardItem(index, 8, data.RewardGem);
            index++;
        }
        // The separate gil object is always hidden; gil appears only as a grid item.
        this.rewardGilObject.SetActive(false);
        if (data.RewardGil > 0) {
            this.SetRewardItem(index, 7, data.RewardGil);
        }
        int shownIndex = 0;
        // Each slot is hidden first, and positive counts fill slots from shownIndex upward. Since
        // shownIndex never exceeds element, the loop never hides a slot it has already filled.
        // Example: counts {0, 3, 0, 2} show slot 0 with Element_1 and slot 1 with Element_3.
        for (int element = 0; element < this.rewardElementObject.Count; element++) {
            this.rewardElementObject[element].SetActive(false);
            if (data.RewardElement[element] > 0) {
                GameObject gameObject = this.rewardElementObject[shownIndex];
                gameObject.SetActive(true);
                gameObject.transform.Find("ElementIcon").GetComponent<UISprite>().spriteName = string.Format("Element_{0}", element);
                gameObject.transform.Find("Num").GetComponent<UILabel>().text = data.RewardElement[element].ToString();
                shownIndex++;
            }
        }
        // At most one of these flags can end up true. Type 17 and type 18 only set theirs under
        // status None, and type 1 sets showJump under None or GotReward.
        bool showJump = false;
        bool showReview = false;
        bool showCheck = false;
        // Only Clear recolours the button sprite to white; the other branches leave its colour as
        // it was.
        switch (data.Stat) {
            case m_yakata.Status.None:
                this.buttonMessageObject.gameObject.SetActive(false);
                this.clearMark.SetActive(false);
                if (data.MissionAchieveType == 1) {
                    showJump = true;
                }
                if (data.MissionAchieveType == 17) {
                    showReview = true;
                }
                if (data.MissionAchieveType == 18) {
                    showCheck = true;
                    break;
                }
                break;
            case m_yakata.Status.Clear:
                this.clearMark.SetActive(true);
                this.buttonMessageObject.gameObject.SetActive(true);
                this.buttonMessageObject.target = base.gameObject;
                this.buttonMessageObject.functionName = "pushGetReward";
                this.buttonLabelObject.text = "受け取り";
                this.buttonSpriteObject.color = Color.white;
                break;
            case m_yakata.Status.GotReward:
                this.buttonMessageObject.gameObject.SetActive(false);
                this.clearMark.SetActive(true);
                if (data.MissionAchieveType == 1) {
                    showJump = true;
                    break;
                }
                break;
        }
        // The flags are applied after the switch, so they reopen the button that the None and
        // GotReward cases hid and retarget it. UIButtonMessage calls methods by these name
        // strings, so renaming the private handlers would break the buttons.
        if (showJump) {
            this.buttonMessageObject.gameObject.SetActive(true);
            this.buttonMessageObject.target = base.gameObject;
            this.buttonMessageObject.functionName = "pushJumpQuest";
            this.buttonLabelObject.text = "出発";
        }
        if (showReview) {
            this.buttonMessageObject.gameObject.SetActive(true);
            this.buttonMessageObject.target = base.gameObject;
            this.buttonMessageObject.functionName = "pushReview";
            this.buttonLabelObject.text = "レビューを書く";
        }
        if (showCheck) {
            this.buttonMessageObject.gameObject.SetActive(true);
            this.buttonMessageObject.target = base.gameObject;
            this.buttonMessageObject.functionName = "pushSQMKCheck";
            this.buttonLabelObject.text = "チェックする";
        }
        this.scrollReset();
    }

    /// <summary>
    /// Returns false without creating anything when rewardId is -1. Otherwise it clones the
    /// template into the reward panel, places it on the grid and fills its icon, rarity frame and
    /// name according to rewardType. For types 7, 8, 10, 11 and 16 to 20, rewardId is an amount
    /// rather than an id.
    /// </summary>
    private bool SetRewardItem(int index, int rewardType, int rewardId) {
        if ((rewardId == -1)) {
            return false;
        }
        GameObject item = ((GameObject)(UnityEngine.Object.Instantiate(this.rewardItemTemplate)));
        item.SetActive(true);
        item.transform.parent = this.yakataQuestMainWindow.transform.Find("RewardFrame/RewardPanel/RewardItem").transform;
        item.name = ("DropItem" + index);
        // Grid position comes from index. If QuestRewardItemSetSideNum were 3, index 4 would give
        // column 1 and row 1, so it would sit one interval width and one interval height from the
        // origin.
        Vector3 origin = new Vector3(-194f, 4f, -50f);
        int column = (index % Menu_QuestScript.QuestRewardItemSetSideNum);
        int row = (index / Menu_QuestScript.QuestRewardItemSetSideNum);
        item.transform.localPosition = new Vector3((origin.x + (Menu_QuestScript.QuestRewardItemIntervalWidth * column)), (origin.y + (Menu_QuestScript.QuestRewardItemIntervalHeight * row)), origin.z);
        item.transform.localScale = this.rewardItemTemplate.transform.localScale;
        // Type 1 is a character: it shows the job sprite from the character atlas, named by the
        // character's Gid, and hides the item icon.
        if ((rewardType == 1)) {
            m_unit_character character = MasterData.UnitCharacterData[rewardId];
            item.transform.Find("Job").gameObject.SetActive(true);
            item.transform.Find("Job").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
            item.transform.Find("Job").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", character.Gid);
            item.transform.Find("Item").gameObject.SetActive(false);
            item.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(1, rewardId);
            item.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(character.Name);
            item.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
            item.transform.Find("dmy2").gameObject.SetActive(false);
        }
        else if (((rewardType == 2) || ((rewardType == 4) || (rewardType == 9)))) {
            string spriteName = string.Empty;
            string itemName = string.Empty;
            if ((rewardType == 2)) {
                m_unit_weapon weapon = MasterData.UnitWeaponData[rewardId];
                spriteName = MenuCommon.GetIconSprName(2, rewardId);
                itemName = weapon.Name;
            }
            else if ((rewardType == 4)) {
                m_unit_ability ability = MasterData.UnitAbilityData[rewardId];
                spriteName = MenuCommon.GetIconSprName(4, rewardId);
                itemName = ability.Name;
            }
            else if ((rewardType == 9)) {
                m_unit_material material = MasterData.UnitMaterialData[rewardId];
                spriteName = MenuCommon.GetIconSprName(9, rewardId);
                itemName = material.Name;
            }
            item.transform.Find("Job").gameObject.SetActive(false);
            item.transform.Find("Item").gameObject.SetActive(true);
            item.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
            item.transform.Find("Item").GetComponent<UISprite>().spriteName = spriteName;
            item.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(rewardType, rewardId);
            item.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(itemName);
            item.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
            item.transform.Find("dmy2").gameObject.SetActive(false);
        }
        else {
            // All other types keep the template's icon atlas and build a text label from the
            // amount. An unlisted type gets an icon but an empty name.
            string spriteName = string.Empty;
            string itemName = string.Empty;
            spriteName = MenuCommon.GetIconSprName(rewardType, rewardId);
            if ((rewardType == 7)) {
                itemName = string.Format("{0}ギル", rewardId);
            }
            else if ((rewardType == 8)) {
                itemName = string.Format("{0}ジェム", rewardId);
            }
            else if ((rewardType == 10)) {
                itemName = string.Format("メモリア枠+{0}", rewardId);
            }
            else if ((rewardType == 11)) {
                itemName = string.Format("アイテム枠+{0}", rewardId);
            }
            else if ((rewardType == 17)) {
                // rewardId is a number of seconds, split into hours, minutes and seconds, and zero
                // parts are left out. For example, 3725 gives 1 hour, then 125 remaining gives 2
                // minutes, and 5 seconds are left over. An amount of 0 shows only the prefix.
                int remaining = rewardId;
                int hours = (remaining / 3600);
                remaining -= (hours * 3600);
                int minutes = (remaining / 60);
                remaining -= (minutes * 60);
                int seconds = remaining;
                itemName = "スタミナ回復-";
                if ((hours > 0)) {
                    itemName = string.Format("{0}{1}時間", itemName, hours);
                }
                if ((minutes > 0)) {
                    itemName = string.Format("{0}{1}分", itemName, minutes);
                }
                if ((seconds > 0)) {
                    itemName = string.Format("{0}{1}秒", itemName, seconds);
                }
            }
            else if ((rewardType == 18)) {
                // Same seconds split as type 17, with a different prefix.
                int remaining = rewardId;
                int hours = (remaining / 3600);
                remaining -= (hours * 3600);
                int minutes = (remaining / 60);
                remaining -= (minutes * 60);
                int seconds = remaining;
                itemName = "報酬回収-";
                if ((hours > 0)) {
                    itemName = string.Format("{0}{1}時間", itemName, hours);
                }
                if ((minutes > 0)) {
                    itemName = string.Format("{0}{1}分", itemName, minutes);
                }
                if ((seconds > 0)) {
                    itemName = string.Format("{0}{1}秒", itemName, seconds);
                }
            }
            else if ((rewardType == 19)) {
                itemName = string.Format("フレンド枠+{0}", rewardId);
            }
            else if ((rewardType == 16)) {
                itemName = string.Format("eP+{0}", rewardId);
            }
            else if ((rewardType == 20)) {
                itemName = string.Format("クポの実{0}個", rewardId);
            }
            item.transform.Find("Job").gameObject.SetActive(false);
            item.transform.Find("Item").gameObject.SetActive(true);
            item.transform.Find("Item").GetComponent<UISprite>().spriteName = spriteName;
            item.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(rewardType, rewardId);
            item.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(itemName);
            item.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
            item.transform.Find("dmy2").gameObject.SetActive(false);
        }
        return true;
    }
}
