/// <summary>
/// Shows the guests fetched for the selected map and quest as a scrolling column of plates, and
/// publishes the picked guest through static properties that other menus read. dispGuestSelectFirst
/// or dispGuestSelect sets up the menu chrome, then either hands this instance to a new
/// Guest_getGuestUser request or redraws the cached guestList. SetGuestList lays out the plates and
/// reuses pooled objects from itemList. Update polls the static selectIndex: once it holds a row,
/// that row's fields are copied into the Guest* statics, selectIndex returns to -1, and the menu
/// moves on. ReloadInit destroys the plates and clears the cache so the next display fetches again.
/// </summary>
public class Menu_GuestSelectScript : BodyMenuBase {
    /// <summary>
    /// Set in Awake to this instance's GameObject, so other menus can reach it through
    /// MenuGuestSelectScriptObject without searching the scene.
    /// </summary>
    private static UnityEngine.GameObject menuGuestSelectScriptObject;
    /// <summary>
    /// When true, the display methods redraw the cached guestList and send no request; Awake and
    /// ReloadInit reset it to false, and only the public setter sets it true.
    /// </summary>
    private static bool isAlreadyLoadedGuest;

    public UnityEngine.GameObject plateTemplate;

    public UnityEngine.Transform plateBox;

    private Guest_getGuestUser getGuest;

    public BodyCommonDraggableSetting dragPanel;

    /// <summary>
    /// Rows from the last SetGuestList call; Update indexes it with selectIndex, so any
    /// non-negative selectIndex must be below its Count.
    /// </summary>
    private System.Collections.Generic.List<GuestInfo> guestList;

    /// <summary>
    /// Pool of plate objects that SetGuestList only grows; plates past the current row count stay
    /// inactive until ReloadInit destroys them and empties the pool.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> itemList;

    /// <summary>
    /// -1 means no pending choice; any value of 0 or more set elsewhere is consumed by the next
    /// Update.
    /// </summary>
    public static int selectIndex;

    public static bool updateCharacter;

    private bool isFirst;

    /// <summary>
    /// Plate n sits at y = 90 + ItemSetOffsetHeight * n, so with -130 the third plate (n = 2) lands
    /// at y = -170.
    /// </summary>
    public static readonly UnityEngine.Vector3 ItemBasePosition = new UnityEngine.Vector3(0f, 90f, 0f);

    public static readonly float ItemSetOffsetHeight = -130f;

    public static UnityEngine.GameObject MenuGuestSelectScriptObject
    {
        get
        {
            return menuGuestSelectScriptObject;
        }
    }

    public static bool IsAlreadyLoadedGuest
    {
        get
        {
            return isAlreadyLoadedGuest;
        }
        set
        {
            isAlreadyLoadedGuest = value;
        }
    }

    public System.Collections.Generic.List<GuestInfo> GuestList
    {
        get
        {
            return guestList;
        }
    }

    public static int GuestEnableDay
    {
        get;
        set;
    }

    public static string GuestName
    {
        get;
        set;
    }

    public static uint GuestUserID
    {
        get;
        set;
    }

    public static int GuestUserRank
    {
        get;
        set;
    }

    public static u_character GuestCharacterData
    {
        get;
        set;
    }

    public static System.Collections.Generic.List<u_item> GuestItem
    {
        get;
        set;
    }

    public static bool IsGuestFriend
    {
        get;
        set;
    }

    public static int GuestCharacterMasterySkill
    {
        get;
        set;
    }

    public static int GuestTitle
    {
        get;
        set;
    }

    public static System.Collections.Generic.List<u_item> GuestItemDisplay
    {
        get;
        set;
    }

    public bool IsFirst
    {
        get
        {
            return isFirst;
        }
    }

    private void Awake()
    {
        isAlreadyLoadedGuest = false;
        menuGuestSelectScriptObject = base.gameObject;
        this.guestList = new System.Collections.Generic.List<GuestInfo>();
        this.itemList = new System.Collections.Generic.List<UnityEngine.GameObject>();
        Menu_GuestSelectScript.selectIndex = -1;
        // Reuses the main menu's shared scroll bar as this panel's vertical bar, which must exist
        // before Awake runs.
        this.dragPanel.gameObject.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        Menu_GuestSelectScript.GuestItemDisplay = new System.Collections.Generic.List<u_item>();
        // Guest* statics are reset here because Awake has just replaced GuestItemDisplay with an
        // empty list.
        Menu_GuestSelectScript.guestDataInit();
    }

    private void Update()
    {
        // The scroll offset is saved under "guest_select" every frame, except while a delayed
        // restore is pending or the body scene is changing, so a saved position isn't overwritten
        // before loadScrollLater applies it.
        if (!this.dragPanel.IsScrollLoadWaiting && !MainMenuScript.BodySceneChangeFlag)
        {
            this.dragPanel.saveScroll("guest_select");
        }

        if (Menu_GuestSelectScript.selectIndex < 0)
        {
            return;
        }

        // AlreadyChanged is reset only by the display methods, so at most one choice per display
        // is copied; a later selectIndex is left untouched and Update returns here each frame.
        if (!LongtapGuest.AlreadyChanged)
        {
            LongtapGuest.AlreadyChanged = true;
            Menu_GuestSelectScript.GuestUserRank = this.guestList[Menu_GuestSelectScript.selectIndex].rank;
            Menu_GuestSelectScript.GuestUserID = this.guestList[Menu_GuestSelectScript.selectIndex].uid;
            Menu_GuestSelectScript.GuestName = this.guestList[Menu_GuestSelectScript.selectIndex].name;
            Menu_GuestSelectScript.GuestCharacterData = this.guestList[Menu_GuestSelectScript.selectIndex].reader;
            Menu_GuestSelectScript.GuestCharacterMasterySkill = this.guestList[Menu_GuestSelectScript.selectIndex].gilgamesh_skill;
            Menu_GuestSelectScript.GuestTitle = this.guestList[Menu_GuestSelectScript.selectIndex].title_id;
            // GuestItem and GuestItemDisplay get separate lists, each filled with new u_item
            // objects built from the row's items, so adding or removing entries in one list leaves
            // the other as it was.
            Menu_GuestSelectScript.GuestItem = new System.Collections.Generic.List<u_item>();
            for (int i = 0; i < this.guestList[Menu_GuestSelectScript.selectIndex].items.Count; i++)
            {
                Menu_GuestSelectScript.GuestItem.Add(new u_item(this.guestList[Menu_GuestSelectScript.selectIndex].items[i]));
            }

            Menu_GuestSelectScript.IsGuestFriend = this.guestList[Menu_GuestSelectScript.selectIndex].is_friend;
            Menu_GuestSelectScript.GuestItemDisplay = new System.Collections.Generic.List<u_item>();
            for (int j = 0; j < this.guestList[Menu_GuestSelectScript.selectIndex].items.Count; j++)
            {
                Menu_GuestSelectScript.GuestItemDisplay.Add(new u_item(this.guestList[Menu_GuestSelectScript.selectIndex].items[j]));
            }

            // Cleared before navigating so the same row is not read again on the next frame.
            Menu_GuestSelectScript.selectIndex = -1;
            SoundDrv.PlaySe("se1001");
            // The flag is set true only by dispGuestSelectFirst, which opens the party menu with
            // setStartingQuestMenu; after dispGuestSelect the menu simply goes back.
            if (Menu_PartyScript.IsFirstGuestSelect)
            {
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setStartingQuestMenu", null, false, true);
                MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
            }
            else
            {
                MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
            }
        }
    }

    public void ReloadInit()
    {
        isAlreadyLoadedGuest = false;
        int num = this.plateBox.childCount;
        // Children are destroyed from the last index to the first.
        for (int i = num - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(this.plateBox.GetChild(i).gameObject);
        }

        if (this.guestList == null)
        {
            this.guestList = new System.Collections.Generic.List<GuestInfo>();
        }
        else
        {
            this.guestList.Clear();
        }

        if (this.itemList == null)
        {
            this.itemList = new System.Collections.Generic.List<UnityEngine.GameObject>();
        }
        else
        {
            this.itemList.Clear();
        }

        Menu_GuestSelectScript.selectIndex = -1;
    }

    /// <summary>
    /// Defaults for "no guest chosen"; the mastery skill uses -1 while the numeric fields use 0.
    /// </summary>
    public static void guestDataInit()
    {
        Menu_GuestSelectScript.GuestName = string.Empty;
        Menu_GuestSelectScript.GuestUserID = 0u;
        Menu_GuestSelectScript.GuestUserRank = 0;
        Menu_GuestSelectScript.GuestCharacterData = null;
        Menu_GuestSelectScript.GuestItem = null;
        Menu_GuestSelectScript.IsGuestFriend = false;
        Menu_GuestSelectScript.GuestItemDisplay = null;
        Menu_GuestSelectScript.GuestCharacterMasterySkill = -1;
        Menu_GuestSelectScript.GuestTitle = 0;
    }

    public override UnityEngine.GameObject Initialize()
    {
        return base.gameObject;
    }

    /// <summary>
    /// Differs from dispGuestSelect only in setting isFirst and IsFirstGuestSelect to true and
    /// clearing any earlier guest through guestDataInit.
    /// </summary>
    public void dispGuestSelectFirst()
    {
        this.isFirst = true;
        Utility.Log("ゲスト選択.");
        MainMenuScript.isQuestBonus = true;
        LongtapGuest.AlreadyChanged = false;
        Menu_GuestSelectScript.guestDataInit();
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        // In the tutorial the guest reload button is left out of the UI.
        if (MainMenuScript.IsTutorial)
        {
            MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
        }
        else
        {
            MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar | MenuCommon.UI.GuestReloadButton, MenuCommon.UI2.None);
        }

        MainMenuScript.setSubCategoryName("ゲスト選択", false);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[6]);
        this.dragPanel.changeDispDetail(false);
        MainMenuScript.setScrollBarLength(this.dragPanel);
        Menu_PartyScript.IsFirstGuestSelect = true;
        // Pooled plates are hidden first, so rows from an earlier list don't show while the
        // request runs.
        for (int i = 0; i < this.itemList.Count; i++)
        {
            this.itemList[i].SetActive(false);
        }

        Menu_GuestSelectScript.selectIndex = -1;
        if (!Menu_GuestSelectScript.isAlreadyLoadedGuest)
        {
            MainMenuScript.dispMenuInputMask();
            Menu_DownloadingScript.startIndicator();
            // A new GameObject holds the request component, and startGetGuest receives this menu
            // together with the selected map, quest and tutorial flag.
            UnityEngine.GameObject gameObject = new UnityEngine.GameObject("guestApiObj");
            this.getGuest = gameObject.AddComponent<Guest_getGuestUser>();
            this.getGuest.startGetGuest(this, Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID, MainMenuScript.IsTutorial);
        }
        else
        {
            // The cached path rebuilds the plates from the stored list, then resets the panel to
            // its origin and clears its clipping.
            this.SetGuestList(this.guestList);
            this.dragPanel.transform.localPosition = UnityEngine.Vector3.zero;
            this.dragPanel.clippingReset();
        }
    }

    /// <summary>
    /// Because guestDataInit is not called here, any guest chosen earlier stays in the Guest*
    /// statics until a new choice replaces it.
    /// </summary>
    public void dispGuestSelect()
    {
        this.isFirst = false;
        Utility.Log("ゲスト選択.");
        MainMenuScript.isQuestBonus = true;
        LongtapGuest.AlreadyChanged = false;
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        if (MainMenuScript.IsTutorial)
        {
            MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
        }
        else
        {
            MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar | MenuCommon.UI.GuestReloadButton, MenuCommon.UI2.None);
        }

        MainMenuScript.setSubCategoryName("ゲスト選択", false);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[6]);
        this.dragPanel.changeDispDetail(false);
        MainMenuScript.setScrollBarLength(this.dragPanel);
        Menu_PartyScript.IsFirstGuestSelect = false;
        for (int i = 0; i < this.itemList.Count; i++)
        {
            this.itemList[i].SetActive(false);
        }

        Menu_GuestSelectScript.selectIndex = -1;
        if (!Menu_GuestSelectScript.isAlreadyLoadedGuest)
        {
            MainMenuScript.dispMenuInputMask();
            Menu_DownloadingScript.startIndicator();
            UnityEngine.GameObject gameObject = new UnityEngine.GameObject("guestApiObj");
            this.getGuest = gameObject.AddComponent<Guest_getGuestUser>();
            this.getGuest.startGetGuest(this, Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID, MainMenuScript.IsTutorial);
        }
        else
        {
            this.SetGuestList(this.guestList);
            this.dragPanel.transform.localPosition = UnityEngine.Vector3.zero;
            this.dragPanel.clippingReset();
        }
    }

    public void SetGuestList(System.Collections.Generic.List<GuestInfo> list)
    {
        // Stores the caller's list itself, not a copy, so later changes to that list show up in
        // guestList.
        this.guestList = list;
        for (int i = 0; i < this.itemList.Count; i++)
        {
            this.itemList[i].SetActive(false);
        }

        // By operator precedence, progress 7 continues the tutorial whether or not IsTutorial is
        // set, while progress 6 needs IsTutorial.
        if ((MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 6) || MenuCommon.Tutorial2.Progress == 7)
        {
            TutorialCommon.SetContinue(5);
        }

        int num = 0;
        for (int j = 0; j < this.guestList.Count; j++)
        {
            Utility.Log(this.guestList[j].date);
            UnityEngine.GameObject gameObject;
            // num rises with j, so row j reuses pooled plate j when one exists, and a new plate is
            // instantiated from plateTemplate only when the pool runs out.
            if (num < this.itemList.Count)
            {
                gameObject = this.itemList[num];
            }
            else
            {
                gameObject = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(this.plateTemplate);
                this.itemList.Add(gameObject);
            }

            // Reparenting under plateBox brings reused and new plates into the scrolled container,
            // and the name carries the row index.
            gameObject.transform.parent = this.plateBox;
            gameObject.name = "GuestItem" + j.ToString();
            UnityEngine.Vector3 itemBasePosition = Menu_GuestSelectScript.ItemBasePosition;
            gameObject.transform.localPosition = new UnityEngine.Vector3(itemBasePosition.x, itemBasePosition.y + Menu_GuestSelectScript.ItemSetOffsetHeight * (float)num, itemBasePosition.z);
            // The template's scale is copied because a plate instantiated and then reparented can
            // keep a scale other than the template's.
            gameObject.transform.localScale = this.plateTemplate.transform.localScale;
            Guest_GuestDragContents component = gameObject.GetComponent<Guest_GuestDragContents>();
            // The plate receives the row and its index j, which matches its position in guestList.
            component.setData(this.guestList[j], j);
            gameObject.SetActive(true);
            num++;
        }

        // The saved "guest_select" offset is restored later instead of at once, because the plates
        // have only just been placed.
        this.dragPanel.loadScrollLater("guest_select", 2);
        Utility.Log("ゲスト情報設定完了");
    }
}
