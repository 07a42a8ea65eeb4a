/*
 * Central controller of the chocobo screen UI, reached through the static Instance set in Awake. A
 * UIType bit mask decides which panels, masks and buttons are active. setUI applies the whole
 * mask, while addUI and removeUI edit bits and reapply it, so every layout change passes through
 * setUI. A UIStatus value tracks which screen is open and gates the remove, cancel and dump
 * actions. Detail, dump and use flows open yes/no dialogs whose callbacks are method names on this
 * object. Dump, use and equip requests run in modules on new GameObjects while AllUIMask blocks
 * input. OnEnable hooks item-get events to the popup manager and the bag-space check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChocoboUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later ChocoboUI's Awake overwrites it.
    /// </summary>
    private static ChocoboUI self;

    public GameObject uiMask;

    public ChocoboItemShortcut itemShortcut;
    public ItemBoxButton itemBoxButton;
    public ChocoboParty party;
    public ItemBoxTop itemBox;
    public ChocoboMemoriaStatus memoriaStatus;
    public GameObject overlayBackMask;
    public DetailItemData itemDetail;

    public GameObject backButton;
    public GameObject closeButton;
    public GameObject removeButton;
    public GameObject cancelButton;
    public GameObject pickupMask;
    public GameObject allUIMask;
    public GameObject optionButton;

    public ChocoboOption option;

    public ChocoboGetItemWindowManager getAnimManager;

    public ChocoboDefaultItem defaultItemWindow;

    /// <summary>
    /// Stops dispItemDetail from opening twice and lets closeItemDetail do nothing when no detail
    /// is open.
    /// </summary>
    private bool isDispItemDetail = false;

    /// <summary>
    /// Each member is one bit so values can be combined, and each bit maps to one object in setUI.
    /// </summary>
    [System.Flags]
    public enum UIType
    {
        None = 0,
        BaseMask = (1 << 0),
        Shortcut = (1 << 1),
        BoxButton = (1 << 2),
        ItemBox = (1 << 3),
        Party = (1 << 4),
        Status = (1 << 5),
        OverlayMask = (1 << 6),
        BackButton = (1 << 7),
        CloseButton = (1 << 8),
        CancelButton = (1 << 9),
        RemoveButton = (1 << 10),
        PickupMask = (1 << 11),
        AllUIMask = (1 << 12),
        OptionButton = (1 << 13),
        Option = (1 << 14),
        DefaultItem = (1 << 15)
    }
    /// <summary>
    /// The bag button moves None to OpenBox, and picking a party member moves it to ViewStatus. The
    /// close button returns to OpenBox, and leaveEquip returns SelectEquip to ViewStatus.
    /// SelectEquip is reachable only through the public UiStatus setter; no method here sets it.
    /// </summary>
    public enum UIStatus
    {
        None,
        OpenBox,
        OpenOption,
        ViewStatus,
        SelectEquip,
    }

    private UIType uiType;
    private UIStatus uiStatus;
    /// <summary>
    /// The party slot last picked in selectPartyItem, later passed to the equip module. It is
    /// stored even when that slot is empty.
    /// </summary>
    private int selectPartyIndex;
    public int SelectPartyIndex
    {
        get { return this.selectPartyIndex; }
    }

    /// <summary>
    /// The item that the open detail or confirmation dialog acts on; dumpProc and useProc send its
    /// Id.
    /// </summary>
    private u_item_chocobo dispDetailData;

    public static ChocoboUI Instance
    {
        get { return ChocoboUI.self; }
    }
    public ChocoboUI.UIStatus UiStatus
    {
        get { return this.uiStatus; }
        set { this.uiStatus = value; }
    }

    private void Awake()
    {
        ChocoboUI.self = this;

        this.uiStatus = UIStatus.None;

        // Starts with every object hidden; a None mask also clears any item-get popups.
        this.setUI(UIType.None);
        this.itemDetail.gameObject.SetActive(false);
    }

    public void setUI(UIType ui)
    {
        this.uiType = ui;
        // Each object is active exactly when its bit is set. Passing a mask here replaces the
        // whole layout rather than merging with the previous one.
        uiMask.gameObject.SetActive((uiType & UIType.BaseMask) == UIType.BaseMask);

        itemShortcut.gameObject.SetActive((uiType & UIType.Shortcut) == UIType.Shortcut);
        itemBoxButton.gameObject.SetActive((uiType & UIType.BoxButton) == UIType.BoxButton);
        party.gameObject.SetActive((uiType & UIType.Party) == UIType.Party);
        itemBox.gameObject.SetActive((uiType & UIType.ItemBox) == UIType.ItemBox);
        memoriaStatus.gameObject.SetActive((uiType & UIType.Status) == UIType.Status);
        overlayBackMask.gameObject.SetActive((uiType & UIType.OverlayMask) == UIType.OverlayMask);
        backButton.gameObject.SetActive((uiType & UIType.BackButton) == UIType.BackButton);
        closeButton.gameObject.SetActive((uiType & UIType.CloseButton) == UIType.CloseButton);
        removeButton.gameObject.SetActive((uiType & UIType.RemoveButton) == UIType.RemoveButton);
        cancelButton.gameObject.SetActive((uiType & UIType.CancelButton) == UIType.CancelButton);
        pickupMask.gameObject.SetActive((uiType & UIType.PickupMask) == UIType.PickupMask);
        allUIMask.gameObject.SetActive((uiType & UIType.AllUIMask) == UIType.AllUIMask);
        optionButton.SetActive((uiType & UIType.OptionButton) == UIType.OptionButton);
        option.gameObject.SetActive((uiType & UIType.Option) == UIType.Option);
        defaultItemWindow.gameObject.SetActive((uiType & UIType.DefaultItem) == UIType.DefaultItem);

        // This also runs when removeUI clears the last remaining bit, because removeUI passes the
        // resulting mask here.
        if (ui == UIType.None)
        {
            getAnimManager.clearAnimation();
        }
    }

    public void addUI(UIType ui)
    {
        // Example: with BaseMask|ItemBox (9), addUI(Party) gives 25, showing the party panel and
        // keeping the rest.
        this.uiType |= ui;
        this.setUI(this.uiType);
    }

    public void removeUI(UIType ui)
    {
        this.uiType &= ~ui;
        this.setUI(this.uiType);
    }

    public bool checkUI(UIType ui)
    {
        // True only when every requested bit is set. With mask 9, checkUI(ItemBox|Party) is
        // 9&24=8, not 24, so it is false. checkUI(None) is always true.
        return (this.uiType & ui) == ui;
    }

    public void setEnabled(bool enabled)
    {
        // Turns input on or off for the bag button, the option button collider and the shortcuts
        // together.
        this.itemBoxButton.setEnabled(enabled);
        this.optionButton.GetComponent<BoxCollider>().enabled = enabled;
        this.itemShortcut.setEnabled(enabled);
    }

    public void closeBag()
    {
        this.uiStatus = UIStatus.None;
        // Removes the bag-related bits but leaves Shortcut, BoxButton and OptionButton as they
        // were.
        this.removeUI(UIType.BaseMask | UIType.ItemBox | UIType.Party | UIType.Status | UIType.BackButton | UIType.CloseButton
            | UIType.CancelButton | UIType.RemoveButton);
        this.closeItemDetail();
    }

    public void closeOption()
    {
        this.uiStatus = UIStatus.None;
        this.removeUI(UIType.BaseMask | UIType.Option);
        this.closeItemDetail();
    }

    public void updateBagIcon()
    {
        // checkBagSpace is true while there is room, so the icon receives true once the bag is
        // full.
        this.itemBoxButton.updateBagIcon(!this.checkBagSpace());
    }

    private List<u_item_chocobo> getUseItems()
    {
        List<u_item_chocobo> ret = new List<u_item_chocobo>();

        var enumr = ChocoboCommon.ItemData.GetEnumerator();
        while (enumr.MoveNext())
        {
            var val = enumr.Current;
            // Keeps only items usable now: of chocobo item type, at least one held, and passing
            // the master entry's checkUse. The result feeds the shortcut bar.
            if(val.Value.Type == Define.eItemType.ChocoboItem 
                && val.Value.Num > 0 
                && MasterData.ChocoboItemData[val.Value.Iid].checkUse())
            {
                ret.Add(val.Value);
            }
        }

        return ret;
    }

    public void updateParty()
    {
        // There are five party slots, each with five item slots. An empty party slot passes a null
        // set so its member entry shows as empty.
        for(int i = 0; i < 5; i++)
        {
            var mem = ChocoboCommon.PartyData[i];

            MenuCommon.MemoriaSet memSet = null;
            if (mem != null)
            {
                memSet = new MenuCommon.MemoriaSet();
                memSet.Memoria = mem.Memoria;
                for(int j = 0; j < 5; j++)
                {
                    u_item item = null;
                    // Empty keys, and keys no longer in ItemData, add a null entry. This keeps
                    // each list index equal to its equip slot.
                    if(!string.IsNullOrEmpty(mem.Item[j]) && ChocoboCommon.ItemData.ContainsKey(mem.Item[j]))
                    {
                        item = new u_item(ChocoboCommon.ItemData[mem.Item[j]]);
                        item.EquipSlot = j;
                    }
                    memSet.Item.Add(item);
                }
            }
            // Slot 4 is always flagged as leader, in addition to LeaderIndex. With LeaderIndex 1,
            // slots 1 and 4 get true and the rest get false.
            bool isLeader = ChocoboCommon.LeaderIndex == i || i == 4;
            this.party.memberItem[i].Initialize(memSet, isLeader, isLeader, i == 4);
        }
    }

    public void updateItemBox()
    {
        // Copies every held item, so the box lists all types, not only usable ones.
        List<u_item_chocobo> item = new List<u_item_chocobo>(ChocoboCommon.ItemData.Values);
        this.itemBox.Initialize(item);
        this.itemBox.gameObject.SetActive(true);
    }


    public void dispItemDetail(u_item_chocobo data)
    {
        if (!this.isDispItemDetail)
        {
            this.dispDetailData = data;
            this.addUI(UIType.OverlayMask);
            this.isDispItemDetail = true;

            // Usable chocobo items get YesNo and unusable ones get OK. Weapons and abilities get
            // OK unless some party member holds this same Id, in which case the type stays None.
            // Every other type gets OK.
            DetailItemData.ButtonType btnType = DetailItemData.ButtonType.None;
            // Filled only for weapons and abilities; it stays 0 for every other type.
            int limitLv = 0;

            if(data.Type == Define.eItemType.ChocoboItem)
            {
                if (MasterData.ChocoboItemData[data.Iid].checkUse())
                {
                    btnType = DetailItemData.ButtonType.YesNo;
                }
                else
                {
                    btnType = DetailItemData.ButtonType.OK;
                }
            }
            else if (data.Type == Define.eItemType.weapon || data.Type == Define.eItemType.ability)
            {
                if (data.Type == Define.eItemType.weapon)
                {
                    limitLv = MasterData.UnitWeaponData[data.Iid].LimitLv;
                }
                else if (data.Type == Define.eItemType.ability)
                {
                    limitLv = MasterData.UnitAbilityData[data.Iid].LimitLv;
                }

                bool check = false;
                for (int i = 0; i < 5; i++)
                {
                    var party = ChocoboCommon.PartyData[i];
                    if (party != null)
                    {
                        foreach (var val in party.Item)
                        {
                            // Compares the held item's Id, so a match means this exact item is
                            // equipped. The inner break stops at the first match, and the outer
                            // check ends the slot loop.
                            if (val == data.Id)
                            {
                                check = true;
                                break;
                            }
                        }
                    }
                    if (check)
                    {
                        break;
                    }
                }

                if (!check)
                {
                    btnType = DetailItemData.ButtonType.OK;
                }
            }
            else
            {
                btnType = DetailItemData.ButtonType.OK;
            }

            this.itemDetail.dispDetailData(data.Type, data.Iid, limitLv, btnType, "捨てる", "使う");
        }
    }

    private void selectOverlayBackMask()
    {
        this.closeItemDetail();
    }

    public void closeItemDetail()
    {
        if(this.isDispItemDetail)
        {
            // Also clears AllUIMask, so closing the detail releases an input block set by dump,
            // use or equip.
            this.removeUI(UIType.OverlayMask | UIType.AllUIMask);
            this.isDispItemDetail = false;
            this.itemDetail.gameObject.SetActive(false);
        }
    }

    public void updateShortcut()
    {
        this.itemShortcut.genShortcut(this.getUseItems());
    }

    private void pushBoxButton()
    {
        SoundDrv.PlaySe("se1001");
        this.uiStatus = UIStatus.OpenBox;
        this.addUI(UIType.BaseMask | UIType.ItemBox | UIType.Party | UIType.BackButton);
        // Marks the detail as closed without hiding itemDetail. The party and box are rebuilt
        // every time the bag opens, so they reflect current data.
        this.isDispItemDetail = false;
        this.updateParty();
        this.updateItemBox();
    }

    private void pushOptionButton()
    {
        SoundDrv.PlaySe("se1001");
        this.uiStatus = UIStatus.OpenOption;
        this.addUI(UIType.BaseMask | UIType.BackButton | UIType.Option);
        this.isDispItemDetail = false;
        this.option.Initialize();
    }

    public void selectPartyItem(int index)
    {
        Utility.Log("Party Item " + index);
        this.selectPartyIndex = index;
        var party = ChocoboCommon.PartyData[index];
        // An empty slot does nothing: no sound, no status change.
        if (party != null)
        {
            SoundDrv.PlaySe("se1001");

            var memSet = party.convertToMemoriaSet();
            this.memoriaStatus.Initialize(memSet);

            this.uiStatus = UIStatus.ViewStatus;
            // Status and close button are added before the party is removed; each edit reapplies
            // the full mask.
            this.addUI(UIType.Status | UIType.CloseButton);
            this.removeUI(UIType.Party);
        }
    }

    private void pushBackButton()
    {
        SoundDrv.PlaySe("se1001");
        // Both close paths run whichever panel is open. Each removes only its own bits and resets
        // the status to None.
        this.closeBag();
        this.closeOption();
    }

    private void pushCloseButton()
    {
        // Acts only while the status panel is showing. The party is rebuilt before it reappears so
        // it reflects current PartyData.
        if (this.memoriaStatus.gameObject.activeSelf)
        {
            this.uiStatus = UIStatus.OpenBox;
            this.removeUI(UIType.Status | UIType.CloseButton);
            this.updateParty();
            this.addUI(UIType.Party);
        }
    }

    private void pushRemoveButton()
    {
        if (this.uiStatus == UIStatus.SelectEquip)
        {
            // Input is blocked while the module runs. It receives this controller, the selected
            // party index and the status panel's selected slot.
            this.addUI(UIType.AllUIMask);
            GameObject obj = new GameObject("dungeon_equip_apiobj");
            Dungeon_equip module = obj.AddComponent<Dungeon_equip>();
            module.start(this, string.Empty, selectPartyIndex, this.memoriaStatus.SelectSlotIndex);
        }
    }

    private void pushCancelButton()
    {
        if (this.uiStatus == UIStatus.SelectEquip)
        {
            this.leaveEquip();
        }
    }

    public void leaveEquip()
    {
        this.uiStatus = UIStatus.ViewStatus;
        this.removeUI(UIType.CancelButton | UIType.RemoveButton | UIType.PickupMask | UIType.AllUIMask);
        this.itemBox.resetPickup();
    }

    public void settingRemoveButtonEnabled(bool enabled)
    {
        this.removeButton.GetComponent<BoxCollider>().enabled = enabled;
        this.removeButton.GetComponent<ItemTemplateEnabledManager>().setEnabled(enabled);
    }

    private void itemDetailYes()
    {
        MenuCommon.WindowType windowID = MenuCommon.WindowType.YES_NO;
        // Message 122 is formatted with the item name. Yes leads to dumpProc; no only hides the
        // dialog.
        string msg = string.Format(MenuCommon.WindowTextDataDict[122], MenuCommon.GetItemName((int)this.dispDetailData.Type, this.dispDetailData.Iid));
        Vector2 init_pos = Vector2.zero;

        GameObject obj = base.gameObject;
        string cbMeth1 = "dumpProc";
        string label1 = "はい";

        GameObject obj2 = base.gameObject;
        string cbMeth2 = "closeUtilWindow";
        string label2 = "いいえ";

        Utility.dispUtilityWindow(windowID, msg, init_pos, obj, cbMeth1, label1, obj2, cbMeth2, label2, false, "プレミアムメモリアを返喚する", true);
    }
    private void dumpProc()
    {
        // The dump request is sent only while the bag is open.
        if(this.uiStatus == UIStatus.OpenBox)
        {
            this.addUI(UIType.AllUIMask);
            Utility.HideUtilityWindow();
            GameObject obj = new GameObject("dungeon_dump_apiobj");
            Dungeon_dump module = obj.AddComponent<Dungeon_dump>();
            module.start(this, this.dispDetailData.Id);
        }
    }

    private void itemDetailNo()
    {
        // Detail-window callback; forwards the currently shown item to the public overload.
        this.itemDetailNo(this.dispDetailData);
    }

    public void itemDetailNo(u_item_chocobo use_item)
    {
        // Stored so that useProc, triggered later from the dialog, sends this item's Id.
        this.dispDetailData = use_item;
        bool is_recoveryHp = false;
        if (this.dispDetailData.Type == Define.eItemType.ChocoboItem)
        {
            var m = MasterData.ChocoboItemData[this.dispDetailData.Iid];
            // A master Type of 1 selects message 124, which has no item name. Every other case,
            // including non-chocobo items, uses message 123 formatted with the name. Both confirm
            // into useProc.
            if (m.Type == 1)
            {
                is_recoveryHp = true;
            }
        }
        if (is_recoveryHp)
        {
            MenuCommon.WindowType windowID = MenuCommon.WindowType.YES_NO;
            string msg = MenuCommon.WindowTextDataDict[124];
            Vector2 init_pos = Vector2.zero;

            GameObject obj = base.gameObject;
            string cbMeth1 = "useProc";
            string label1 = "はい";

            GameObject obj2 = base.gameObject;
            string cbMeth2 = "closeUtilWindow";
            string label2 = "いいえ";

            Utility.dispUtilityWindow(windowID, msg, init_pos, obj, cbMeth1, label1, obj2, cbMeth2, label2, false, "プレミアムメモリアを返喚する", true);
        }
        else
        {
            MenuCommon.WindowType windowID = MenuCommon.WindowType.YES_NO;
            string msg = string.Format(MenuCommon.WindowTextDataDict[123], MenuCommon.GetItemName((int)this.dispDetailData.Type, this.dispDetailData.Iid));
            Vector2 init_pos = Vector2.zero;

            GameObject obj = base.gameObject;
            string cbMeth1 = "useProc";
            string label1 = "はい";

            GameObject obj2 = base.gameObject;
            string cbMeth2 = "closeUtilWindow";
            string label2 = "いいえ";

            Utility.dispUtilityWindow(windowID, msg, init_pos, obj, cbMeth1, label1, obj2, cbMeth2, label2, false, "プレミアムメモリアを返喚する", true);
        }
    }

    private void useProc()
    {
        // Unlike dumpProc there is no status check. Input is masked before the dialog is hidden,
        // then Dungeon_use starts with the item's Id.
        this.addUI(UIType.AllUIMask);
        Utility.HideUtilityWindow();
        GameObject obj = new GameObject("dungeon_use_apiobj");
        Dungeon_use module = obj.AddComponent<Dungeon_use>();
        module.start(this, this.dispDetailData.Id);
    }

    private void closeUtilWindow()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
    }

    public void startDispDefaultItem()
    {
        // finishDispDefaultItem removes the same two bits again.
        this.addUI(UIType.OverlayMask | UIType.DefaultItem);
        this.defaultItemWindow.display();
    }

    private void finishDispDefaultItem()
    {
        this.removeUI(UIType.OverlayMask | UIType.DefaultItem);
    }

    #region 通知系
    private bool checkBagSpace()
    {
        // The bag holds up to 24 entries: with 23 entries there is room, with 24 there is none.
        // Count is the number of entries, not the quantities held.
        return ChocoboCommon.ItemData.Count < 24;
    }

    private int checkGetItemPossible(int type, int iid)
    {
        // Returns 1 when there is room and 0 when the bag is full.
        int ret = this.checkBagSpace() ? 1 : 0;
        return ret;
    }

    private void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so a disabled UI is not called and
        // re-enabling does not register them twice.
        ChocoboBase.evItemLimitCheck += checkGetItemPossible;
        ChocoboBase.evItemGet += getAnimManager.dispAnimation;
    }
    private void OnDisable()
    {
        ChocoboBase.evItemLimitCheck -= checkGetItemPossible;
        ChocoboBase.evItemGet -= getAnimManager.dispAnimation;
    }
    #endregion
}
