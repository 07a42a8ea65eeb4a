/*
 * Runs the screen shown before an Exa battle. apiAccess asks the server for the current match, and
 * successEntry parses the reply into this component and into static fields on Menu_ExaBattlia:
 * monster parties by strength level, fever reel data, item prices, plates and assist monsters.
 * Init then builds the UI. The Click handlers toggle four support items and keep totalUseEp equal
 * to the base eP cost plus the price of each selected item, and Update enables the entry button
 * only while that total plus the assist cost fits within FriendPoint. ClickBattle sends the
 * selection to the battle-start endpoint, and successStart stores the returned match state before
 * handing control to the next sequence. isMenu switches between the main-menu layout and the
 * after-battle layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_ExaEntry : MonoBehaviour
{
    /// <summary>
    /// Parsed from the entry response. Before it is replaced, its id is copied to
    /// Menu_ExaBattlia.befMonID, which setReel compares to decide whether to animate the fever
    /// reel.
    /// </summary>
    private MatchingMonster matchingMonster;
    /// <summary>
    /// Snapshot of the monster being displayed. CurrentMonster refills it from the chosen party
    /// entry before each redraw, and SupportItemObjSet reads it to build the labels.
    /// </summary>
    private Menu_Monster menuMon;
    /// <summary>
    /// Index into the displayed party's mDat list. It wraps in both directions and is reset to 0 on
    /// each entry response and whenever the strong level changes, so it never indexes past a
    /// shorter party.
    /// </summary>
    private int menu_monster_index;
    public UILabel ul_hp;
    public UILabel ul_hp_max;
    public GameObject hpDown;
    public GameObject goMonster;
    public UILabel monster_name;
    public GameObject fReel;
    /// <summary>
    /// Five reel slots. setReel fills them, and in the animated case slot 4 holds the icon that
    /// slides in while slot 0 narrows out.
    /// </summary>
    public UISprite[] fIcon;
    public GameObject fTimer;
    public UILabel fRemTime;
    public GameObject fNowAnim;
    public API_Access api;
    /// <summary>
    /// Set once a battle start, battle end or party edit has begun, and tap handlers check it
    /// first. Init clears it, so a new entry response re-enables input; ClickBattleEndNo also
    /// clears it.
    /// </summary>
    private bool isClick;
    /// <summary>
    /// Player's pending choice for the elixir item, 0 or 1. It is sent as is to the battle-start
    /// call. It differs from Menu_ExaBattlia.supportItem, which holds what the server has already
    /// applied.
    /// </summary>
    private int elixir;
    /// <summary>
    /// Pending gravide level, 0 to 2. Each press of its button moves it one step through 0 → 1 → 2
    /// → 0.
    /// </summary>
    private int gravide;
    /// <summary>
    /// Pending textbook choice, 0 or 1. It is the only item that can be combined with gravide.
    /// </summary>
    private int textbook;
    /// <summary>
    /// Pending strong level, 0 to 2. When the match has not started it also picks the party that
    /// CurrentMonster shows.
    /// </summary>
    private int strong;
    /// <summary>
    /// Running eP cost of the entry. It starts at the base price useEp[1], or at 0 when stat is 1,
    /// and each Click handler adds the price of what it selects and subtracts the price of what it
    /// deselects.
    /// </summary>
    private int totalUseEp;
    /// <summary>
    /// Set to 10 when Escape is pressed and decremented once per Update. ClickBattle refuses to
    /// start while it is positive, which covers the ten frames after a back press.
    /// </summary>
    private int backKeyInterval;
    private GameObject icons;
    /// <summary>
    /// Seconds left on the fever timer while mode is 1. Update lowers it by real elapsed time.
    /// </summary>
    private float remTime;
    /// <summary>
    /// Last Time.realtimeSinceStartup sample. Update subtracts it to get a frame delta that ignores
    /// Time.timeScale.
    /// </summary>
    private float oldTime;
    /// <summary>
    /// Display state of the fever area: -1 is inactive (Awake, OnDisable, OnDestroy), 0 shows the
    /// reel, and 1 shows the countdown. The deselect branches re-enable the elixir button only when
    /// it is 0.
    /// </summary>
    private int mode;
    /// <summary>
    /// Last value of totalUseEp + assistUseEp + FriendPoint seen by Update. Setting it to -1 forces
    /// the entry button to refresh on the next frame.
    /// </summary>
    private int befFp;
    /// <summary>
    /// The three statics are shared by every caller of the accessors. Each is created from a
    /// Resources prefab or found by path on first use, and reused afterwards.
    /// </summary>
    private static GameObject goRoot;
    private static GameObject goMySelf;
    private static GameObject itemGetWindow;
    public GameObject entryObj;
    public GameObject blackMask;
    public GameObject goBattleEnd;
    public GameObject goPartyEdit;
    public GameObject goMonsterBtnR;
    public GameObject goMonsterBtnL;
    public GameObject goAssistMonsterWindow;
    public Menu_ExaAssistMonsterWindow assistMonsterWindow;
    public GameObject goAssistMonsterBtnSet;
    public GameObject goAssistMonsterBtn;
    public GameObject goAssistMonsterWidget;
    public UISprite usAssistMonster;
    public UILabel ulAssistMonsterLv;
    public GameObject goMonsterDotParent;
    public GameObject goMonsterDotOriginal;
    public GameObject goItemDescription;
    public GameObject goItemDescriptionWindow;
    public UILabel itemDescription_0;
    public UILabel itemDescription_1;
    public GameObject goPlateNum;
    public UILabel ulPlateNum;
    public GameObject[] goItemBtn;
    public UILabel[] ulItemName;
    public UILabel[] ulItemPrice;
    public UISprite[] usItemFrame;
    public UISprite[] usItemIcon;
    public GameObject[] goItemIcon;
    public UISprite baseWindow;
    public UILabel entryEp;
    public UISlicedSprite ssMonsterWindow;
    /// <summary>
    /// Frames left before the item description popup hides itself. ShowDescription sets it to
    /// decShowTimeMax.
    /// </summary>
    private int decShowTime;
    public GameObject fever100;
    public UIButton goEntryBtn;
    /// <summary>
    /// Blocks item and monster taps. CurrentMonster and StartChangeMonster set it, and LateUpdate
    /// clears it only when no change animation is running, so taps are dropped for the frame of a
    /// change and for the whole animation.
    /// </summary>
    private bool isSingleTap;
    /// <summary>
    /// Row of itemDescription now shown, or -1. HideDescription hides the popup only when this
    /// matches the id it is given, so deselecting one item does not close another item's popup.
    /// </summary>
    private int dispDescriptionID;
    /// <summary>
    /// Gid whose material is loaded on goMonster. MonsterGidSet skips the reload when it is
    /// unchanged, and -1 forces a load.
    /// </summary>
    private int befGid;
    /// <summary>
    /// Number of page dots last built. CurrentMonster rebuilds the dots only when the party size
    /// differs from it.
    /// </summary>
    private int befDotNum;
    private int monsterCount;
    /// <summary>
    /// eP price of the selected assist monster. Update recomputes it every frame and it is 0 when
    /// there is no selection.
    /// </summary>
    private int assistUseEp;
    /// <summary>
    /// Assist id seen in the previous Update, or -1. A change triggers a widget refresh.
    /// </summary>
    private int bef_selectAssistID;
    /// <summary>
    /// 1 while the ChangeMonster coroutine runs and 0 otherwise. StartChangeMonster will not start
    /// a second run over a running one.
    /// </summary>
    private int ChangeMonsterStat;
    /// <summary>
    /// Idle frame counter. Update advances to the next monster once it passes 180.
    /// </summary>
    private int cntChangeMonster;
    private List<GameObject> goMonsterDotList = new List<GameObject>();
    /// <summary>
    /// Set only when the entry response contains AssistMonster. Init uses it to show or hide the
    /// assist button set.
    /// </summary>
    private bool isAssistMonsterOn;
    /// <summary>
    /// True for the main-menu layout and false for the after-battle layout. It also selects the
    /// loading indicator and which screen the error callbacks return to.
    /// </summary>
    private bool isMenu = true;
    private int decShowTimeMax = 180;
    /// <summary>
    /// Description rows. Rows 0 to 3 belong to item buttons 0 to 3, row 4 to gravide level 2 and
    /// row 5 to strong level 2, as the ShowDescription calls show.
    /// </summary>
    private string[][] itemDescription = new string[][] { 
        new string[] { "[ffffff]マジックポットをおびき出します", "[ffffff]※フィーバー発生率を100%にします" },
            new string[] { "[ffffff]モンスターが弱体化します", "[ffffff]※モンスターのHPが半減します" },
            new string[] { "[ffffff]ピクトロジカの理解が深まります", "[ffffff]※パズルの難易度が下がります" },
            new string[] { "[ffffff]強敵をおびき出します", "[ffffff]※討伐するとモンスターのHPが更に高まります" }, 
            new string[] { "[ffffff]モンスターが弱体化します", "[ffffff]※モンスターのHPが１／４になります" }, 
            new string[] { "[ffffff]強敵をおびき出します", "[ffffff]※討伐するとモンスターのHPが更に高まります" }
     };
    /// <summary>
    /// Names indexed by [item][level]. Only gravide and strong have a second entry, which is used
    /// for their level 2.
    /// </summary>
    private string[][] itemName = new string[][] { new string[] { "EXAエリクサー" }, new string[] { "EXAグラビデ", "EXAグラビガ" }, new string[] { "EXA指南書" }, new string[] { "強敵挑戦", "超強敵挑戦" } };

    /// <summary>
    /// The timing baseline is taken here so that the first Update has a sane delta. mode and befFp
    /// start unset.
    /// </summary>
    private void Awake()
    {
        oldTime = Time.realtimeSinceStartup;
        mode = -1;
        befFp = -1;
    }

    /// <summary>
    /// Returns the root without creating the entry panel. The item window is hidden, and the root
    /// is activated in case an earlier use left it disabled.
    /// </summary>
    public static GameObject GetRootInstance()
    {
        if (goRoot == null)
        {
            goRoot = Instantiate(Resources.Load("Prefab/Exa_Entry_Root")) as GameObject;
        }
        if (itemGetWindow == null)
        {
            itemGetWindow = goRoot.transform.Find("Camera/Anchor/ItemGetWindow").gameObject;
        }
        itemGetWindow.SetActive(false);
        goRoot.SetActive(true);
        return goRoot;
    }

    /// <summary>
    /// Lazily creates the root and the entry panel and places the panel under Camera/Anchor.
    /// Because it always calls apiAccess, every call sends a new entry request and rebuilds the
    /// screen from the reply.
    /// </summary>
    public static GameObject GetInstance(bool is_menu = false)
    {
        if (goRoot == null)
        {
            goRoot = Instantiate(Resources.Load("Prefab/Exa_Entry_Root")) as GameObject;
        }
        goRoot.SetActive(true);
        if (goMySelf == null)
        {
            goMySelf = Instantiate(Resources.Load("Prefab/Exa_Entry")) as GameObject;
        }
        goMySelf.SetActive(true);
        // The parent is set first so that the zero position and unit scale that follow are
        // relative to the anchor.
        goMySelf.transform.parent = goRoot.transform.Find("Camera/Anchor");
        goMySelf.transform.localPosition = Vector3.zero;
        goMySelf.transform.localScale = new Vector3(1f, 1f, 1f);
        // isMenu must be set before apiAccess, because apiAccess picks the layer and the loading
        // indicator from it.
        goMySelf.GetComponent<Menu_ExaEntry>().isMenu = is_menu;
        goMySelf.GetComponent<Menu_ExaEntry>().apiAccess();
        if (itemGetWindow == null)
        {
            itemGetWindow = goRoot.transform.Find("Camera/Anchor/ItemGetWindow").gameObject;
        }
        itemGetWindow.SetActive(false);
        return goMySelf;
    }

    /// <summary>
    /// Shows only the item window. The entry panel is made to exist but its entryObj is hidden,
    /// which makes Update and LateUpdate return early, and no entry request is sent.
    /// </summary>
    public static GameObject GetItemWindowInstance()
    {
        if (goRoot == null)
        {
            goRoot = Instantiate(Resources.Load("Prefab/Exa_Entry_Root")) as GameObject;
        }
        goRoot.SetActive(true);
        if (itemGetWindow == null)
        {
            itemGetWindow = goRoot.transform.Find("Camera/Anchor/ItemGetWindow").gameObject;
        }
        itemGetWindow.SetActive(true);
        if (goMySelf == null)
        {
            goMySelf = Instantiate(Resources.Load("Prefab/Exa_Entry")) as GameObject;
        }
        goMySelf.SetActive(true);
        goMySelf.GetComponent<Menu_ExaEntry>().isMenu = false;
        goMySelf.GetComponent<Menu_ExaEntry>().entryObj.SetActive(false);
        return itemGetWindow;
    }

    /// <summary>
    /// Returns null until one of the other accessors has created the panel.
    /// </summary>
    public static GameObject GetMyselfInstance()
    {
        return goMySelf;
    }

    /// <summary>
    /// Entry point for the main-menu layout. It forces isMenu to true, clears the back-key guard
    /// and the cached eP sum, then fetches the match again.
    /// </summary>
    public void OnStart()
    {
        backKeyInterval = 0;
        isMenu = true;
        befFp = -1;
        apiAccess();
    }

    /// <summary>
    /// Sets the layer on the whole hierarchy, 0 for the menu and 14 otherwise. It then hides the
    /// entry UI and the assist window and blocks input with showInvalid until successEntry or
    /// failureEntry calls closeInvalid.
    /// </summary>
    public void apiAccess()
    {
        if (isMenu)
        {
            NGUITools.SetLayer(gameObject, 0);
        }
        else
        {
            NGUITools.SetLayer(gameObject, 14);
        }
        goAssistMonsterWindow.SetActive(false);
        entryObj.SetActive(false);
        showInvalid();
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Clear();
        // The entry request has no parameters. The reply drives the rest of the setup through
        // successEntry.
        api.StartAccess(DefineURL.EXABATTLIA_ENTRY, param, new DelegateSuccess(successEntry), new DelegateFailure(failureEntry), false, false);
    }

    /// <summary>
    /// Parses the whole reply, then resets the per-response view state and calls Init. Any required
    /// key that is missing or not numeric throws, which leaves the entry UI hidden.
    /// </summary>
    private void successEntry(Dictionary<string, object> retDat)
    {
        closeInvalid();
        Utility.Log("Exabattlia Exa_Entry Start");
        Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
        Dictionary<string, object> monster = (Dictionary<string, object>)returnData["monster"];
        Dictionary<string, object> match = (Dictionary<string, object>)returnData["match"];
        Dictionary<string, object>[] monsterDats = (Dictionary<string, object>[])returnData["monsterDats"];
        Dictionary<string, object>[] matchArray = (Dictionary<string, object>[])returnData["matchArray"];

        // 0 on the first load. Otherwise it is the id of the monster shown before this reply, and
        // setReel animates the reel only when the id changes.
        Menu_ExaBattlia.befMonID = 0;
        if (matchingMonster != null)
        {
            Menu_ExaBattlia.befMonID = matchingMonster.id;
        }
        matchingMonster = new MatchingMonster();
        matchingMonster.id = int.Parse(monster["id"].ToString());
        matchingMonster.stat = int.Parse(monster["stat"].ToString());
        matchingMonster.isFever = int.Parse(monster["fever"].ToString()) == 1;
        matchingMonster.assist_monster = int.Parse(monster["assist_monster"].ToString());
        matchingMonster.matchMonsterParty = new List<Match_MonsterParty>();

        // Each matchArray element describes one party level. CurrentMonster indexes the list by
        // strong level, so element 0 is the normal party and elements 1 and 2 are the stronger
        // ones.
        foreach (Dictionary<string, object> matchDat in matchArray)
        {
            Match_MonsterParty party = new Match_MonsterParty();
            party.lv = int.Parse(matchDat["lv"].ToString());
            party.lv_max = int.Parse(matchDat["lv_max"].ToString()) == 1;
            party.plate = int.Parse(matchDat["plate"].ToString());
            party.mDat = new List<Menu_ExaBattlia.MonsterDat>();
            object[] monIds = (object[])matchDat["mon_id"];
            foreach (object monId in monIds)
            {
                Menu_ExaBattlia.MonsterDat dat = new Menu_ExaBattlia.MonsterDat();
                dat.id = int.Parse(monId.ToString());
                party.mDat.Add(dat);
            }
            // The hp, pos_id and size arrays are read in parallel with mon_id by position, so they
            // need at least as many entries.
            object[] hpList = (object[])matchDat["hp"];
            object[] posList = (object[])matchDat["pos_id"];
            object[] sizeList = (object[])matchDat["size"];
            for (int i = 0; i < party.mDat.Count; i++)
            {
                Menu_ExaBattlia.MonsterDat dat = party.mDat[i];
                // hp and hp_max are taken from the same value, so every monster in these parties
                // is shown at full HP.
                dat.hp = int.Parse(hpList[i].ToString());
                dat.hp_max = int.Parse(hpList[i].ToString());
                dat.position = int.Parse(posList[i].ToString());
                dat.size = float.Parse(sizeList[i].ToString());
                // Stats are copied from the monsterDats entry with the same id. The loop does not
                // stop at a match, so if an id appears twice the last definition wins, and if no
                // definition matches the stat fields keep their defaults.
                foreach (Dictionary<string, object> monsterDef in monsterDats)
                {
                    if (int.Parse(monsterDef["id"].ToString()) == dat.id)
                    {
                        dat.name = monsterDef["name"].ToString();
                        dat.gid = int.Parse(monsterDef["gid"].ToString());
                        dat.regist = int.Parse(monsterDef["regist"].ToString());
                        dat.week = int.Parse(monsterDef["week"].ToString());
                        dat.atk = int.Parse(monsterDef["atk"].ToString());
                        dat.def = int.Parse(monsterDef["def"].ToString());
                        dat.def_rate = int.Parse(monsterDef["def_rate"].ToString());
                        dat.mdef = int.Parse(monsterDef["mdef"].ToString());
                        dat.mdef_rate = int.Parse(monsterDef["mdef_rate"].ToString());
                        dat.disp_ofs_y = int.Parse(monsterDef["disp_ofs_y"].ToString());
                        dat.menu_size = float.Parse(monsterDef["menu_size"].ToString());
                        // Optional keys that are missing become empty strings.
                        dat.week_data = !monsterDef.ContainsKey("weak_data") ? string.Empty : monsterDef["weak_data"].ToString();
                        dat.add_param = !monsterDef.ContainsKey("add_param") ? string.Empty : monsterDef["add_param"].ToString();
                        dat.reg_data = !monsterDef.ContainsKey("resist_data") ? string.Empty : monsterDef["resist_data"].ToString();
                        dat.difficulty = int.Parse(monsterDef["difficulty"].ToString());
                    }
                }
            }
            matchingMonster.matchMonsterParty.Add(party);
        }

        // matMonster is recreated on every reply but filled only when stat is not 0, that is, when
        // a match is already in progress.
        Menu_ExaBattlia.matMonster = new Menu_ExaBattlia.MatchingMonster();
        if (matchingMonster.stat != 0)
        {
            Menu_ExaBattlia.matMonster.id = int.Parse(monster["id"].ToString());
            Menu_ExaBattlia.matMonster.plate = int.Parse(monster["plate"].ToString());
            Menu_ExaBattlia.matMonster.stat = int.Parse(monster["stat"].ToString());
            Menu_ExaBattlia.matMonster.times = int.Parse(monster["times"].ToString());
            Menu_ExaBattlia.matMonster.isFever = int.Parse(monster["fever"].ToString()) == 1;
            Menu_ExaBattlia.matMonster.limitTime = new Menu_ExaBattlia.RemainingTime(uint.Parse(monster["limit_times"].ToString()));
            Menu_ExaBattlia.matMonster.No = "No." + monster["id"].ToString() + monster["sid"].ToString();
            Menu_ExaBattlia.matMonster.lv = int.Parse(monster["lv"].ToString());
            Menu_ExaBattlia.matMonster.assist_monster = int.Parse(monster["assist_monster"].ToString());
            // The lists are comma separated and aligned by position. For example, ids "12,15" with
            // hp_remain "300,450" give monster 12 with 300 HP and monster 15 with 450 HP.
            string[] monIdList = monster["monster_id_list"].ToString().Split(new char[] { ',' });
            string[] hpRemainList = monster["hp_remain_list"].ToString().Split(new char[] { ',' });
            string[] hpMaxList = monster["hp_max_list"].ToString().Split(new char[] { ',' });
            string[] positionList = monster["position_list"].ToString().Split(new char[] { ',' });
            string[] sizeList = monster["size_list"].ToString().Split(new char[] { ',' });
            Menu_ExaBattlia.matMonster.monList = new List<Menu_ExaBattlia.MonsterDat>();
            for (int i = 0; i < monIdList.Length; i++)
            {
                Menu_ExaBattlia.MonsterDat dat = new Menu_ExaBattlia.MonsterDat();
                dat.id = int.Parse(monIdList[i]);
                dat.hp = int.Parse(hpRemainList[i]);
                dat.hp_max = int.Parse(hpMaxList[i]);
                dat.position = int.Parse(positionList[i]);
                dat.size = float.Parse(sizeList[i]);
                // Unlike the party loop above, this lookup stops at the first matching definition.
                foreach (Dictionary<string, object> monsterDef in monsterDats)
                {
                    if (int.Parse(monsterDef["id"].ToString()) == dat.id)
                    {
                        dat.name = monsterDef["name"].ToString();
                        dat.gid = int.Parse(monsterDef["gid"].ToString());
                        dat.regist = int.Parse(monsterDef["regist"].ToString());
                        dat.week = int.Parse(monsterDef["week"].ToString());
                        dat.atk = int.Parse(monsterDef["atk"].ToString());
                        dat.def = int.Parse(monsterDef["def"].ToString());
                        dat.def_rate = int.Parse(monsterDef["def_rate"].ToString());
                        dat.mdef = int.Parse(monsterDef["mdef"].ToString());
                        dat.mdef_rate = int.Parse(monsterDef["mdef_rate"].ToString());
                        dat.disp_ofs_y = int.Parse(monsterDef["disp_ofs_y"].ToString());
                        dat.menu_size = float.Parse(monsterDef["menu_size"].ToString());
                        dat.week_data = !monsterDef.ContainsKey("weak_data") ? string.Empty : monsterDef["weak_data"].ToString();
                        dat.add_param = !monsterDef.ContainsKey("add_param") ? string.Empty : monsterDef["add_param"].ToString();
                        dat.reg_data = !monsterDef.ContainsKey("resist_data") ? string.Empty : monsterDef["resist_data"].ToString();
                        dat.difficulty = int.Parse(monsterDef["difficulty"].ToString());
                        break;
                    }
                }
                Menu_ExaBattlia.matMonster.monList.Add(dat);
            }
        }

        MenuCommon.UserPoint.Gem = int.Parse(returnData["gem"].ToString());
        // Built from a seconds count carried in the reply.
        Menu_ExaBattlia.remTime = new Menu_ExaBattlia.RemainingTime(uint.Parse(returnData["remTime"].ToString()));
        Menu_ExaBattlia.feverDat = new Menu_ExaBattlia.Fever();
        // fever_col is the reel position now reached, fever_time the seconds left on a running
        // fever, and feverArray the icon order of the reel.
        Menu_ExaBattlia.feverDat.index = int.Parse(match["fever_col"].ToString());
        Menu_ExaBattlia.feverDat.remTime = int.Parse(match["fever_time"].ToString());
        foreach (object fever in (object[])returnData["fever"])
        {
            int feverId = int.Parse(fever.ToString());
            Menu_ExaBattlia.feverDat.feverArray.Add(feverId);
        }
        Menu_ExaBattlia.buyEP = int.Parse(returnData["buy_ep"].ToString());

        // Cleared first, so that a fever monster from an earlier reply does not survive a reply
        // that lacks one.
        Menu_ExaBattlia.feverMonster = null;
        if (returnData.ContainsKey("fever_monster"))
        {
            Dictionary<string, object> feverMon = (Dictionary<string, object>)returnData["fever_monster"];
            Menu_ExaBattlia.feverMonster = new Menu_ExaBattlia.FeverMonster();
            Menu_ExaBattlia.feverMonster.hp = int.Parse(feverMon["hp"].ToString());
            Menu_ExaBattlia.feverMonster.hp_max = int.Parse(feverMon["hp_max"].ToString());
            Menu_ExaBattlia.feverMonster.size = int.Parse(feverMon["size"].ToString());
            Menu_ExaBattlia.feverMonster.name = feverMon["name"].ToString();
            Menu_ExaBattlia.feverMonster.gid = int.Parse(feverMon["gid"].ToString());
            Menu_ExaBattlia.feverMonster.regist = int.Parse(feverMon["regist"].ToString());
            Menu_ExaBattlia.feverMonster.week = int.Parse(feverMon["week"].ToString());
            Menu_ExaBattlia.feverMonster.atk = int.Parse(feverMon["atk"].ToString());
            Menu_ExaBattlia.feverMonster.def = int.Parse(feverMon["def"].ToString());
            Menu_ExaBattlia.feverMonster.position = int.Parse(feverMon["position"].ToString());
            Menu_ExaBattlia.feverMonster.disp_ofs_y = int.Parse(feverMon["disp_ofs_y"].ToString());
            Menu_ExaBattlia.feverMonster.week_data = !feverMon.ContainsKey("week_data") ? string.Empty : feverMon["week_data"].ToString();
            Menu_ExaBattlia.feverMonster.add_param = !feverMon.ContainsKey("add_param") ? string.Empty : feverMon["add_param"].ToString();
            Menu_ExaBattlia.feverMonster.reg_data = !feverMon.ContainsKey("resist_data") ? string.Empty : feverMon["resist_data"].ToString();
            Menu_ExaBattlia.feverMonster.difficulty = int.Parse(feverMon["difficulty"].ToString());
        }

        // supportItem records what the server has already applied to the match. The elixir counts
        // as applied while fever time remains. The pending choices start as copies of the applied
        // gravide, textbook and strong values, and elixir starts at 0.
        Menu_ExaBattlia.supportItem = new Menu_ExaBattlia.SupportItem();
        Menu_ExaBattlia.supportItem.elixir = Menu_ExaBattlia.feverDat.remTime <= 0 ? 0 : 1;
        Menu_ExaBattlia.supportItem.gravide = int.Parse(match["gravide"].ToString());
        Menu_ExaBattlia.supportItem.textbook = int.Parse(match["textbook"].ToString());
        Menu_ExaBattlia.supportItem.strong = int.Parse(match["strong"].ToString());
        elixir = 0;
        gravide = Menu_ExaBattlia.supportItem.gravide;
        textbook = Menu_ExaBattlia.supportItem.textbook;
        strong = Menu_ExaBattlia.supportItem.strong;

        // Prices are stored by their id, so ids must fall within 0 to count-1. This class reads id
        // 1 as the base cost, 3 elixir, 4 gravide level 1, 5 textbook, 6 strong level 1, 7 gravide
        // level 2 and 8 strong level 2.
        if (returnData.ContainsKey("ep_def"))
        {
            Dictionary<string, object>[] epDefs = (Dictionary<string, object>[])returnData["ep_def"];
            Menu_ExaBattlia.supportItem.useEp = new int[epDefs.Length];
            foreach (Dictionary<string, object> epDef in epDefs)
            {
                Menu_ExaBattlia.supportItem.useEp[int.Parse(epDef["id"].ToString())] = int.Parse(epDef["ep_num"].ToString());
            }
            totalUseEp = Menu_ExaBattlia.supportItem.useEp[1];
        }
        // When stat is 1 the entry costs nothing here, and Init disables every item button.
        if (matchingMonster.stat == 1)
        {
            totalUseEp = 0;
        }

        // Each plate's broken count is capped at its maximum before it is added. For example,
        // plates (max 10, brk 12) and (max 10, brk 5) give brkTotal 15 out of maxTotal 20, so
        // HugePlatePerfection is 0.75.
        if (returnData.ContainsKey("plate"))
        {
            Dictionary<string, object>[] plates = (Dictionary<string, object>[])returnData["plate"];
            int maxTotal = 0;
            int brkTotal = 0;
            Menu_ExaBattlia.plateList.Clear();
            foreach (Dictionary<string, object> plateDat in plates)
            {
                Menu_ExaBattlia.Plate plate = new Menu_ExaBattlia.Plate();
                plate.x = int.Parse(plateDat["x"].ToString());
                plate.y = int.Parse(plateDat["y"].ToString());
                plate.max = int.Parse(plateDat["max_num"].ToString());
                plate.brk = int.Parse(plateDat["brk_num"].ToString());
                plate.prop = (float)plate.brk / (float)plate.max;
                maxTotal += plate.max;
                if (plate.max > plate.brk)
                {
                    brkTotal += plate.brk;
                }
                else
                {
                    brkTotal += plate.max;
                }
                Menu_ExaBattlia.plateList.Add(plate);
            }
            Menu_ExaBattlia.HugePlatePerfection = (float)brkTotal / (float)maxTotal;
            Utility.Log("Huge Plate Perfection = " + Menu_ExaBattlia.HugePlatePerfection);
        }

        // All assist state is cleared before refilling, so a reply without AssistMonster leaves no
        // selection behind.
        Menu_ExaBattlia.assistMonsterListDic.Clear();
        Menu_ExaBattlia.assistMonsterDic.Clear();
        Menu_ExaBattlia.selectAssistMonster = null;
        if (returnData.ContainsKey("AssistMonster"))
        {
            // A remaining assist on the match takes precedence over the monster record's assist
            // id, but only when both the remaining count and the id are positive.
            int assistRemain = int.Parse(match["assist_remain"].ToString());
            int assistMonsterId = int.Parse(match["assist_monster"].ToString());
            if (assistRemain > 0 && assistMonsterId > 0)
            {
                matchingMonster.assist_monster = assistMonsterId;
            }
            isAssistMonsterOn = true;
            Dictionary<string, object> assistData = (Dictionary<string, object>)returnData["AssistMonster"];
            // Expects keys assist0 to assist(n-1), one for each entry in the dictionary. Ids must
            // be unique across all lists, because Dictionary.Add rejects duplicates.
            for (int i = 0; i < assistData.Count; i++)
            {
                Dictionary<string, object>[] assistList = (Dictionary<string, object>[])assistData["assist" + i];
                List<Menu_ExaBattlia.AssistMonster> monsters = new List<Menu_ExaBattlia.AssistMonster>();
                foreach (Dictionary<string, object> assistDat in assistList)
                {
                    Menu_ExaBattlia.AssistMonster assist = new Menu_ExaBattlia.AssistMonster();
                    assist.id = int.Parse(assistDat["id"].ToString());
                    assist.mid = int.Parse(assistDat["mid"].ToString());
                    assist.gid = int.Parse(assistDat["gid"].ToString());
                    assist.lv = int.Parse(assistDat["lv"].ToString());
                    assist.eP = int.Parse(assistDat["eP"].ToString());
                    assist.token = int.Parse(assistDat["token"].ToString());
                    assist.stock_id = int.Parse(assistDat["stock_id"].ToString());
                    assist.effect_type = int.Parse(assistDat["effect_type"].ToString());
                    assist.effect_value = int.Parse(assistDat["effect_value"].ToString());
                    assist.effect_num = int.Parse(assistDat["effect_num"].ToString());
                    assist.effect_second = int.Parse(assistDat["effect_second"].ToString());
                    assist.name = assistDat["name"].ToString();
                    assist.effect_text = assistDat["effect_text"].ToString();
                    assist.description = assistDat["description"].ToString();
                    Utility.Log("mid = " + assist.mid + ": lv = " + assist.lv);
                    monsters.Add(assist);
                    Menu_ExaBattlia.assistMonsterDic.Add(assist.id, assist);
                    // Restores the selection whose id matches the assist id chosen above.
                    if (assist.id == matchingMonster.assist_monster)
                    {
                        Menu_ExaBattlia.selectAssistMonster = assist;
                    }
                }
                Menu_ExaBattlia.assistMonsterListDic.Add(i, monsters);
            }
        }
        else
        {
            isAssistMonsterOn = false;
        }

        // Updates the stock counts that holdAssistMonsterSet and Update read to decide whether an
        // assist can be paid with tokens.
        if (returnData.ContainsKey("token_stock"))
        {
            Dictionary<string, object>[] tokenStocks = (Dictionary<string, object>[])returnData["token_stock"];
            foreach (Dictionary<string, object> tokenStock in tokenStocks)
            {
                int iid = int.Parse(tokenStock["iid"].ToString());
                uint num = uint.Parse(tokenStock["num"].ToString());
                MenuCommon.UserItem.setStock(iid, num);
            }
        }

        // Resets the view caches. befFp -1 forces an entry-button refresh, befGid -1 forces a
        // material load and befDotNum 0 forces a dot rebuild.
        assistUseEp = 0;
        bef_selectAssistID = -1;
        befFp = -1;
        menu_monster_index = 0;
        menuMon = new Menu_Monster();
        befGid = -1;
        befDotNum = 0;
        cntChangeMonster = 0;
        // Runs after the token stock update, so the held assist is checked against the fresh
        // counts.
        holdAssistMonsterSet();
        if (isMenu)
        {
            // The achievement list and the plate count are cleared only in the menu layout.
            Menu_ExaBattlia.achieveList.Clear();
            Menu_ExaBattlia.getPlateNum = 0;
        }
        Init();
    }

    /// <summary>
    /// When the server reports no assist selection but the player has pinned one in the assist
    /// window, the pinned one is reused if the stock covers its token cost. Otherwise the pin is
    /// dropped. For example, a token cost of 3 with a stock of 2 sets isHold to false.
    /// </summary>
    private void holdAssistMonsterSet()
    {
        if (Menu_ExaBattlia.selectAssistMonster == null && Menu_ExaAssistMonsterWindow.holdAssistMonster != null && Menu_ExaAssistMonsterWindow.isHold)
        {
            int stockId = Menu_ExaAssistMonsterWindow.holdAssistMonster.stock_id;
            uint stock = MenuCommon.UserItem.getStock(stockId);
            if (stock >= (uint)Menu_ExaAssistMonsterWindow.holdAssistMonster.token)
            {
                Menu_ExaBattlia.selectAssistMonster = Menu_ExaAssistMonsterWindow.holdAssistMonster;
            }
            else
            {
                Menu_ExaAssistMonsterWindow.isHold = false;
            }
        }
    }

    /// <summary>
    /// exaOpenError handles the match-level error codes and shows its own dialog. Beyond those, a
    /// dialog is shown only for a timeout or an isError flag, and it returns to the previous screen
    /// in the menu layout or to the top otherwise.
    /// </summary>
    private void failureEntry(Dictionary<string, object> retDat)
    {
        Utility.Log("Exabattlia API entry Failure");
        closeInvalid();
        if (!exaOpenError(retDat))
        {
            string message = "通信に失敗しました";
            string callback = "pushBackButton";
            if (retDat.ContainsKey("isTimeout") || retDat.ContainsKey("isError"))
            {
                message = "通信に失敗しました";
                if (!isMenu)
                {
                    callback = "returnTop";
                }
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, message, Vector2.zero, gameObject, callback, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
            }
        }
    }

    /// <summary>
    /// Does nothing while the assist button set is hidden. Otherwise it shows the button, greys it
    /// out when stat is 1, and shows the selected monster's icon and level. The sprite name pads
    /// gid to three digits, so gid 7 becomes Menu_Job_007_0.
    /// </summary>
    private void SetAsistMonsterWidget()
    {
        if (!goAssistMonsterBtnSet.activeSelf)
        {
            return;
        }
        goAssistMonsterBtn.SetActive(true);
        if (matchingMonster.stat == 1)
        {
            ButtonSetEnable(goAssistMonsterBtn, false);
            Utility.Log("ButtonSetEnable goAssistMonsterBtn false");
        }
        if (Menu_ExaBattlia.selectAssistMonster == null)
        {
            goAssistMonsterWidget.SetActive(false);
        }
        else
        {
            goAssistMonsterWidget.SetActive(true);
            usAssistMonster.atlas = AssetLoader.GetCharaAtlas();
            usAssistMonster.spriteName = string.Format("Menu_Job_{0:D3}_0", Menu_ExaBattlia.selectAssistMonster.gid);
            ulAssistMonsterLv.text = "Lv." + Menu_ExaBattlia.selectAssistMonster.lv;
        }
    }

    /// <summary>
    /// Closes the dialog and delegates the back navigation to the main menu.
    /// </summary>
    private void pushBackButton()
    {
        Utility.HideUtilityWindow();
        MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
    }

    /// <summary>
    /// Builds the screen from the parsed reply. The after-battle layout uses a taller base window
    /// (376 against 192), raises entryObj by 80 and shows the black mask and end button instead of
    /// party edit.
    /// </summary>
    private void Init()
    {
        entryObj.SetActive(true);
        if (isMenu)
        {
            goBattleEnd.SetActive(false);
            goPartyEdit.SetActive(true);
            blackMask.SetActive(false);
            baseWindow.transform.localScale = new Vector3(640f, 192f, 1f);
        }
        else
        {
            goBattleEnd.SetActive(true);
            goPartyEdit.SetActive(false);
            entryObj.transform.localPosition = new Vector3(0f, 80f, 0f);
            baseWindow.transform.localScale = new Vector3(640f, 376f, 1f);
            blackMask.SetActive(true);
        }
        // The entry and assist buttons are re-enabled first, and later steps may disable them
        // again.
        goEntryBtn.isEnabled = true;
        ButtonSetEnable(goAssistMonsterBtn, true);
        goItemDescription.SetActive(false);
        decShowTime = 0;
        dispDescriptionID = -1;

        // Item buttons 0 to 3 take their prices from useEp[3] to useEp[6]. A button is disabled
        // when stat is 1, or when the server has already applied that item.
        for (int i = 0; i < 4; i++)
        {
            ulItemPrice[i].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[3 + i].ToString() + "eP";
            if (matchingMonster.stat == 1)
            {
                ButtonSetEnable(goItemBtn[i], false);
            }
            else
            {
                ButtonSetEnable(goItemBtn[i], true);
            }
            switch (i)
            {
                case 0:
                    if (Menu_ExaBattlia.supportItem.elixir == 1)
                    {
                        ButtonSetEnable(goItemBtn[i], false);
                    }
                    break;
                case 1:
                    if (Menu_ExaBattlia.supportItem.gravide == 1)
                    {
                        ButtonSetEnable(goItemBtn[i], false);
                    }
                    break;
                case 2:
                    if (Menu_ExaBattlia.supportItem.textbook == 1)
                    {
                        ButtonSetEnable(goItemBtn[i], false);
                    }
                    break;
                case 3:
                    if (Menu_ExaBattlia.supportItem.strong >= 1)
                    {
                        ButtonSetEnable(goItemBtn[i], false);
                    }
                    break;
            }
        }
        // An applied strong level also locks gravide and textbook, the same exclusivity that
        // ClickStrong enforces.
        if (Menu_ExaBattlia.supportItem.strong >= 1)
        {
            ButtonSetEnable(goItemBtn[1], false);
            ButtonSetEnable(goItemBtn[2], false);
        }
        // The strong button is unavailable when party 1 is at its level cap, the same check that
        // ClickStrong makes.
        if (matchingMonster.matchMonsterParty[1].lv_max)
        {
            ButtonSetEnable(goItemBtn[3], false);
        }

        // menuMon is a fresh object at this point, so these labels show default values until
        // SupportItemObjSet rewrites them at the end of Init.
        ul_hp.text = menuMon.rem_hp.ToString();
        ul_hp_max.text = "[ffffff]/[-]" + menuMon.max_hp.ToString();
        monster_name.text = menuMon.name + " Lv" + menuMon.lv;
        isClick = false;
        isSingleTap = false;
        ChangeMonsterStat = 0;
        // oldTime is resampled so that Update's first delta does not include the time spent
        // waiting for the server.
        remTime = Menu_ExaBattlia.feverDat.remTime;
        Utility.Log("remTime" + remTime);
        Utility.Log("nowTime" + Time.realtimeSinceStartup);
        Utility.Log("oldTime" + oldTime);
        oldTime = Time.realtimeSinceStartup;
        // A running fever shows the countdown and sets mode to 1. Otherwise setReel shows the icon
        // reel and sets mode to 0.
        if (Menu_ExaBattlia.feverDat.remTime > 0)
        {
            fReel.SetActive(false);
            fTimer.SetActive(true);
            Menu_ExaBattlia.RemainingTime remain = new Menu_ExaBattlia.RemainingTime((uint)Menu_ExaBattlia.feverDat.remTime);
            fRemTime.text = "残り時間 " + remain.minute.ToString("00") + "：" + remain.second.ToString("00");
            Script_SpriteStudio_Root anim = fNowAnim.GetComponentInChildren<Script_SpriteStudio_Root>();
            anim.AnimationPlay(-1, -1, -1, 0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
            mode = 1;
        }
        else
        {
            setReel();
        }
        // Loads the monster before the assist widget is set up. SupportItemObjSet calls
        // CurrentMonster again while applying the item visuals.
        CurrentMonster();
        goAssistMonsterBtnSet.SetActive(isAssistMonsterOn);
        SetAsistMonsterWidget();
        SupportItemObjSet();
    }

    /// <summary>
    /// Refuses to overlap a running change. The coroutine is started by name so that the
    /// StopCoroutine("ChangeMonster") calls elsewhere can stop it, and isSingleTap blocks taps
    /// until it ends.
    /// </summary>
    private void StartChangeMonster()
    {
        if (ChangeMonsterStat != 0)
        {
            return;
        }
        ChangeMonsterStat = 1;
        isSingleTap = true;
        cntChangeMonster = 0;
        StartCoroutine("ChangeMonster");
    }

    /// <summary>
    /// Shrinks goMonster by 0.35 per frame (1 → 0.65 → 0.3 → 0) and swaps the monster at zero size
    /// through SupportItemObjSet. It then grows the new monster over the next frames before
    /// restoring its full size.
    /// </summary>
    private IEnumerator ChangeMonster()
    {
        Vector3 orgScale = goMonster.transform.localScale;
        float scale = 1f;
        float speed = 0.35f;
        while (scale > 0f)
        {
            scale -= speed;
            if (scale <= 0f)
            {
                scale = 0f;
            }
            goMonster.transform.localScale = new Vector3(orgScale.x * scale, orgScale.y * scale, 1f);
            yield return scale;
        }
        scale = 0f;
        goMonster.transform.localScale = new Vector3(orgScale.x * scale, orgScale.y * scale, 1f);
        SupportItemObjSet();
        // Read after SupportItemObjSet, where MonsterGidSet has set the scale to the new monster's
        // menu_size, so the monster grows toward its own size rather than the old one.
        orgScale = goMonster.transform.localScale;
        while (scale < 1f)
        {
            goMonster.transform.localScale = new Vector3(orgScale.x * scale, orgScale.y * scale, 1f);
            scale += speed;
            if (scale >= 1f)
            {
                scale = 1f;
            }
            yield return scale;
        }
        goMonster.transform.localScale = new Vector3(orgScale.x, orgScale.y, 1f);
        // Clearing this lets LateUpdate release isSingleTap and lets Update resume the idle
        // counter.
        ChangeMonsterStat = 0;
    }

    /// <summary>
    /// Chooses the party by strong level: the server's applied level once a match has started,
    /// otherwise the player's pending choice. It copies the shown monster into menuMon and rebuilds
    /// the page dots when the party size changes.
    /// </summary>
    private void CurrentMonster()
    {
        int partyIndex;
        if (matchingMonster.stat != 0)
        {
            partyIndex = Menu_ExaBattlia.supportItem.strong;
        }
        else
        {
            partyIndex = strong;
        }
        Match_MonsterParty party = matchingMonster.matchMonsterParty[partyIndex];
        menuMon.lv = party.lv;
        menuMon.isLvMax = party.lv_max;
        menuMon.plate = party.plate;
        menuMon.rem_hp = party.mDat[menu_monster_index].hp;
        menuMon.max_hp = party.mDat[menu_monster_index].hp_max;
        menuMon.gid = party.mDat[menu_monster_index].gid;
        menuMon.name = party.mDat[menu_monster_index].name;
        menuMon.menu_size = party.mDat[menu_monster_index].menu_size;
        monsterCount = party.mDat.Count;
        // The arrows and dots are shown only for a party of more than one monster.
        if (monsterCount > 1)
        {
            goMonsterBtnL.SetActive(true);
            goMonsterBtnR.SetActive(true);
            goMonsterDotParent.SetActive(true);
        }
        else
        {
            goMonsterBtnL.SetActive(false);
            goMonsterBtnR.SetActive(false);
            goMonsterDotParent.SetActive(false);
        }
        if (goMonsterDotParent.activeSelf)
        {
            if (befDotNum != monsterCount)
            {
                befDotNum = monsterCount;
                int childCount = goMonsterDotParent.transform.childCount;
                // Destroy takes effect only at the end of the frame, so DetachChildren is called
                // as well to empty the parent at once.
                for (int i = childCount - 1; i >= 0; i--)
                {
                    Destroy(goMonsterDotParent.transform.GetChild(i).gameObject);
                }
                goMonsterDotParent.transform.DetachChildren();
                // The template is activated only while it is cloned, so the copies start active
                // while the template stays hidden.
                goMonsterDotOriginal.SetActive(true);
                goMonsterDotList.Clear();
                for (int i = 0; i < monsterCount; i++)
                {
                    GameObject dot = Instantiate<GameObject>(goMonsterDotOriginal);
                    dot.transform.parent = goMonsterDotParent.transform;
                    dot.transform.localPosition = new Vector3(0f, 0f, 0f);
                    dot.transform.localScale = new Vector3(20f, 20f, 1f);
                    dot.name = "Dot" + i;
                    goMonsterDotList.Add(dot);
                }
                goMonsterDotOriginal.SetActive(false);
                // Centers the dots 30 units apart. A party of 3 gives x positions -30, 0 and 30.
                float posX = -15 * (monsterCount - 1);
                float interval = 30f;
                foreach (GameObject dot in goMonsterDotList)
                {
                    dot.transform.localPosition = new Vector3(posX, 0f, -10f);
                    posX += interval;
                }
            }
            // Highlights the dot for the current index and resets the others.
            if (goMonsterDotList.Count > 1)
            {
                foreach (GameObject dot in goMonsterDotList)
                {
                    dot.GetComponent<UISprite>().spriteName = "Menu_Exa_MultiMonster_0";
                }
                goMonsterDotList[menu_monster_index].GetComponent<UISprite>().spriteName = "Menu_Exa_MultiMonster_1";
            }
        }
        MonsterGidSet();
        // Drops any tap in the frame of the change. LateUpdate clears it unless a change animation
        // is running.
        isSingleTap = true;
    }

    /// <summary>
    /// Applies menu_size on every call, but loads a material only when the gid changes. Each load
    /// passes a new copy of the asset material to CharaMgr and restarts the Stand animation.
    /// </summary>
    private void MonsterGidSet()
    {
        goMonster.transform.localScale = new Vector3(menuMon.menu_size, menuMon.menu_size, 1f);
        if (befGid == menuMon.gid)
        {
            return;
        }
        befGid = menuMon.gid;
        Utility.Log("Monster Gid = " + menuMon.gid);
        Material baseMaterial = AssetLoader.GetMonsterMaterial(menuMon.gid);
        Material material = Instantiate<Material>(baseMaterial);
        CharaMgr chara = goMonster.GetComponent<CharaMgr>();
        chara.SetMaterial(material);
        chara.ChangeSsAnim(CharaMgr.eCharaStat.Stand, true);
    }

    /// <summary>
    /// Refreshes the monster, then shows the pending choices on the item frames, labels and summary
    /// icons. Summary icons fill goItemIcon from slot 0 in the order elixir, gravide, textbook,
    /// strong, and unused slots are hidden. For example, gravide 2 with textbook 1 fills slot 0
    /// with Exa_BattleItem_1_1 and slot 1 with Exa_BattleItem_2.
    /// </summary>
    private void SupportItemObjSet()
    {
        CurrentMonster();
        int iconIndex = 0;
        if (elixir == 1)
        {
            fever100.SetActive(true);
            usItemFrame[0].spriteName = "Menu_SlotButton_1";
            goItemIcon[iconIndex].SetActive(true);
            goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_0";
            iconIndex++;
        }
        else
        {
            fever100.SetActive(false);
            usItemFrame[0].spriteName = "Menu_SlotButton_0";
        }
        usItemIcon[0].spriteName = "Exa_BattleItem_0";
        ulItemName[0].text = itemName[0][0];
        // This runs after the click handlers, so it disables the strong button again if a deselect
        // has just re-enabled it.
        if (matchingMonster.matchMonsterParty[1].lv_max)
        {
            ButtonSetEnable(goItemBtn[3], false);
        }

        // Shows a preview of the reduced HP: level 1 halves it and level 2 quarters it, so 1000 HP
        // shows as 500 or 250 in integer division. When the server has already applied gravide,
        // the value is shown as is.
        switch (gravide)
        {
            case 0:
                usItemFrame[1].spriteName = "Menu_SlotButton_0";
                hpDown.SetActive(false);
                ul_hp.text = "[ffffff]" + menuMon.rem_hp.ToString();
                ulItemName[1].text = itemName[1][0];
                usItemIcon[1].spriteName = "Exa_BattleItem_1";
                ulItemPrice[1].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[4] + "eP";
                SetToggleSignal(1, 0);
                break;
            case 1:
                usItemFrame[1].spriteName = "Menu_SlotButton_1";
                hpDown.SetActive(true);
                if (Menu_ExaBattlia.supportItem.gravide >= 1)
                {
                    ul_hp.text = "[00d2ff]" + menuMon.rem_hp.ToString();
                }
                else
                {
                    ul_hp.text = "[00d2ff]" + (menuMon.rem_hp / 2).ToString();
                }
                ulItemName[1].text = itemName[1][0];
                usItemIcon[1].spriteName = "Exa_BattleItem_1";
                goItemIcon[iconIndex].SetActive(true);
                goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_1";
                iconIndex++;
                ulItemPrice[1].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[4] + "eP";
                SetToggleSignal(1, 1);
                break;
            case 2:
                usItemFrame[1].spriteName = "Menu_SlotButton_2";
                hpDown.SetActive(true);
                if (Menu_ExaBattlia.supportItem.gravide >= 1)
                {
                    ul_hp.text = "[00d2ff]" + menuMon.rem_hp.ToString();
                }
                else
                {
                    ul_hp.text = "[00d2ff]" + (menuMon.rem_hp / 4).ToString();
                }
                usItemIcon[1].spriteName = "Exa_BattleItem_1_1";
                ulItemName[1].text = itemName[1][1];
                goItemIcon[iconIndex].SetActive(true);
                goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_1_1";
                iconIndex++;
                ulItemPrice[1].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[7] + "eP";
                SetToggleSignal(1, 2);
                break;
        }

        if (textbook == 1)
        {
            usItemFrame[2].spriteName = "Menu_SlotButton_1";
            goItemIcon[iconIndex].SetActive(true);
            goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_2";
            iconIndex++;
        }
        else
        {
            usItemFrame[2].spriteName = "Menu_SlotButton_0";
        }
        usItemIcon[2].spriteName = "Exa_BattleItem_2";
        ulItemName[2].text = itemName[2][0];

        // Strong levels 1 and 2 color the HP orange and show the party's plate count. At level 0
        // the HP text is rewritten only when no gravide preview has set it.
        switch (strong)
        {
            case 0:
                usItemFrame[3].spriteName = "Menu_SlotButton_0";
                ssMonsterWindow.spriteName = "Menu_SlotButton_0";
                ul_hp_max.text = "[ffffff]/" + menuMon.max_hp.ToString();
                if (gravide == 0)
                {
                    ul_hp.text = "[ffffff]" + menuMon.rem_hp.ToString();
                }
                usItemIcon[3].spriteName = "Exa_BattleItem_3";
                monster_name.text = menuMon.name + " Lv" + menuMon.lv;
                ulItemName[3].text = itemName[3][0];
                ulItemPrice[3].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[6] + "eP";
                SetToggleSignal(3, 0);
                goPlateNum.SetActive(false);
                break;
            case 1:
                usItemFrame[3].spriteName = "Menu_SlotButton_1";
                ssMonsterWindow.spriteName = "Menu_SlotButton_1";
                ul_hp.text = "[ff5a00]" + menuMon.rem_hp.ToString();
                ul_hp_max.text = "[ffffff]/[-][ff5a00]" + menuMon.max_hp.ToString();
                monster_name.text = menuMon.name + " Lv" + menuMon.lv;
                usItemIcon[3].spriteName = "Exa_BattleItem_3";
                goItemIcon[iconIndex].SetActive(true);
                goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_3";
                iconIndex++;
                ulItemName[3].text = itemName[3][0];
                ulItemPrice[3].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[6] + "eP";
                SetToggleSignal(3, 1);
                goPlateNum.SetActive(true);
                ulPlateNum.text = menuMon.plate.ToString();
                break;
            case 2:
                usItemFrame[3].spriteName = "Menu_SlotButton_2";
                ssMonsterWindow.spriteName = "Menu_SlotButton_2";
                ul_hp.text = "[ff5a00]" + menuMon.rem_hp.ToString();
                ul_hp_max.text = "[ffffff]/[-][ff5a00]" + menuMon.max_hp.ToString();
                monster_name.text = menuMon.name + " Lv" + menuMon.lv;
                usItemIcon[3].spriteName = "Exa_BattleItem_3_1";
                goItemIcon[iconIndex].SetActive(true);
                goItemIcon[iconIndex].GetComponent<UISprite>().spriteName = "Exa_BattleItem_3_1";
                iconIndex++;
                ulItemName[3].text = itemName[3][1];
                ulItemPrice[3].text = "[ffc800]" + Menu_ExaBattlia.supportItem.useEp[8] + "eP";
                SetToggleSignal(3, 2);
                goPlateNum.SetActive(true);
                ulPlateNum.text = menuMon.plate.ToString();
                break;
        }

        // Hides the summary slots not used above. For example, with two items selected, slots 2
        // and 3 are hidden.
        for (int i = iconIndex; i < 4; i++)
        {
            goItemIcon[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the cost in red and disables entry when it exceeds FriendPoint. For example, a cost of
    /// 30 against 20 points disables the button.
    /// </summary>
    private void entryBtnUpDate(int totalEp)
    {
        if (totalEp > MenuCommon.UserPoint.FriendPoint)
        {
            entryEp.text = "[ff0000]" + totalEp.ToString() + "eP";
            goEntryBtn.isEnabled = false;
        }
        else
        {
            entryEp.text = "[ffffff]" + totalEp.ToString() + "eP";
            goEntryBtn.isEnabled = true;
        }
        Utility.Log("entry ep = " + totalEp);
    }

    /// <summary>
    /// Shows the five-icon fever reel and sets mode to 0. It is called from Init, and from Update
    /// when the fever countdown runs out.
    /// </summary>
    private void setReel()
    {
        mode = 0;
        fReel.SetActive(true);
        fTimer.SetActive(false);
        icons = fReel.transform.FindChild("Icon").gameObject;
        icons.transform.localPosition = Vector3.zero;
        for (int i = 0; i < 5; i++)
        {
            fIcon[i].gameObject.SetActive(true);
            fIcon[i].gameObject.transform.localScale = new Vector3(72f, 72f, 1f);
        }
        // When the monster has changed, the reel starts one position before the current index and
        // slides in. With five fever ids and index 0, the slots get ids at positions 4, 0, 1, 2
        // and 3, and after ReelAnim hides slot 0 the visible icons match the static branch.
        if (Menu_ExaBattlia.befMonID != matchingMonster.id)
        {
            int index = Menu_ExaBattlia.feverDat.index - 1;
            // Index 0 wraps back to the last entry.
            if (index < 0)
            {
                index = Menu_ExaBattlia.feverDat.feverArray.Count - 1;
            }
            for (int i = 0; i < 5; i++)
            {
                if (index >= Menu_ExaBattlia.feverDat.feverArray.Count)
                {
                    index = 0;
                }
                int feverId = Menu_ExaBattlia.feverDat.feverArray[index];
                fIcon[i].spriteName = "Menu_FeverIcon_" + feverId.ToString("0");
                index++;
            }
            fIcon[4].gameObject.transform.localScale = new Vector3(0f, 72f, 1f);
            StartCoroutine(ReelAnim());
        }
        else
        {
            // When the monster is unchanged, the four visible slots start at the current index and
            // wrap, and slot 4 is hidden.
            int index = Menu_ExaBattlia.feverDat.index;
            for (int i = 0; i < 4; i++)
            {
                if (index >= Menu_ExaBattlia.feverDat.feverArray.Count)
                {
                    index = 0;
                }
                int feverId = Menu_ExaBattlia.feverDat.feverArray[index];
                fIcon[i].spriteName = "Menu_FeverIcon_" + feverId.ToString("0");
                index++;
            }
            fIcon[4].gameObject.SetActive(false);
        }
        // When stat is not 1, the applied elixir is cleared because the fever is over. The elixir
        // button is re-enabled only when no other item is pending, since the items exclude it.
        if (matchingMonster.stat != 1)
        {
            Menu_ExaBattlia.supportItem.elixir = 0;
            if (gravide == 0 && strong == 0 && textbook == 0)
            {
                ButtonSetEnable(goItemBtn[0], true);
            }
        }
    }

    /// <summary>
    /// Does nothing while the entry UI is hidden. It runs the back-key guard, the fever countdown,
    /// the description timer, the idle auto-rotation and the assist cost, then refreshes the entry
    /// button only when the eP sum has changed.
    /// </summary>
    private void Update()
    {
        if (!entryObj.activeSelf)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backKeyInterval = 10;
            Utility.Log("backKeyInterval : " + backKeyInterval);
        }
        if (backKeyInterval > 0)
        {
            backKeyInterval--;
        }
        // Uses real time, so the countdown keeps pace even if the time scale changes.
        float deltaTime = Time.realtimeSinceStartup - oldTime;
        oldTime = Time.realtimeSinceStartup;
        if (mode == 1)
        {
            // When the timer reaches zero or below, the display switches back to the reel.
            if (remTime > 0f)
            {
                remTime -= deltaTime;
                Menu_ExaBattlia.RemainingTime remain = new Menu_ExaBattlia.RemainingTime((uint)remTime);
                fRemTime.text = "残り時間 " + remain.minute.ToString("00") + "：" + remain.second.ToString("00");
            }
            else
            {
                setReel();
            }
        }
        if (decShowTime > 0)
        {
            decShowTime--;
            if (decShowTime <= 0)
            {
                decShowTime = 0;
                goItemDescription.SetActive(false);
                dispDescriptionID = -1;
            }
        }
        // After 180 frames with no change animation, the view moves to the next monster. The
        // counter is reset only by StartChangeMonster.
        if (ChangeMonsterStat == 0)
        {
            cntChangeMonster++;
            if (cntChangeMonster > 180)
            {
                SetChangeMonsterR();
            }
        }
        if (Menu_ExaBattlia.selectAssistMonster != null)
        {
            // The assist is free when stat is 1 or when the player holds any of its stock item.
            // Otherwise its eP price is added to the entry cost.
            if (matchingMonster.stat == 1)
            {
                assistUseEp = 0;
            }
            else
            {
                uint stock = MenuCommon.UserItem.getStock(Menu_ExaBattlia.selectAssistMonster.stock_id);
                if (stock > 0u)
                {
                    assistUseEp = 0;
                }
                else
                {
                    assistUseEp = Menu_ExaBattlia.selectAssistMonster.eP;
                }
            }
            if (bef_selectAssistID != Menu_ExaBattlia.selectAssistMonster.id)
            {
                bef_selectAssistID = Menu_ExaBattlia.selectAssistMonster.id;
                SetAsistMonsterWidget();
            }
        }
        else
        {
            // Refreshes the widget once when the selection has just been cleared.
            if (bef_selectAssistID != -1)
            {
                SetAsistMonsterWidget();
            }
            assistUseEp = 0;
            bef_selectAssistID = -1;
        }
        // Comparing the sum avoids relabelling every frame. For example, a cost of 20, an assist
        // of 10 and 50 points give 80, and buying eP changes the sum and triggers a refresh.
        if (totalUseEp + assistUseEp + MenuCommon.UserPoint.FriendPoint != befFp)
        {
            befFp = totalUseEp + assistUseEp + MenuCommon.UserPoint.FriendPoint;
            entryBtnUpDate(totalUseEp + assistUseEp);
        }
    }

    /// <summary>
    /// Releases isSingleTap at the end of each frame unless a monster change is animating, so item
    /// taps are blocked for the rest of the frame in which the monster changed.
    /// </summary>
    private void LateUpdate()
    {
        if (!entryObj.activeSelf)
        {
            return;
        }
        if (ChangeMonsterStat == 0)
        {
            isSingleTap = false;
        }
    }

    /// <summary>
    /// Setting mode to -1 stops the countdown. Init sets mode again on the next entry response.
    /// </summary>
    private void OnDestroy()
    {
        mode = -1;
    }

    private void OnDisable()
    {
        mode = -1;
    }

    /// <summary>
    /// The guards run in order: back-key window, affordability, then double tap. Escape stays
    /// disabled until successStart or failureStart enables it again.
    /// </summary>
    private void ClickBattle()
    {
        if (backKeyInterval > 0)
        {
            Utility.Log("ClickBattle Cancel -> backKeyInterval : " + backKeyInterval);
            return;
        }
        if (totalUseEp + assistUseEp > MenuCommon.UserPoint.FriendPoint)
        {
            return;
        }
        if (isClick)
        {
            return;
        }
        isClick = true;
        MainMenuScript.EscapekeyEnabled = false;
        JalvodexUtility.PlaySE_OK();
        StartBattle();
    }

    /// <summary>
    /// Refuses when the server has already applied an item. Selecting the elixir clears every other
    /// pending item and removes its price, and it also drops the assist selection. For example,
    /// base 10 with gravide level 2 at 8 gives 18, and choosing an elixir at 5 gives 18 + 5 − 8 =
    /// 15.
    /// </summary>
    private void ClickElixir()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (Menu_ExaBattlia.supportItem.elixir == 1 || Menu_ExaBattlia.supportItem.gravide == 1 || Menu_ExaBattlia.supportItem.textbook == 1 || Menu_ExaBattlia.supportItem.strong == 1)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        int useEp = totalUseEp;
        // Deselecting re-enables all item buttons and the assist button, and restores a pinned
        // assist if the stock still covers it. SupportItemObjSet then applies the strong level-cap
        // rule again.
        if (elixir == 1)
        {
            elixir = 0;
            useEp -= Menu_ExaBattlia.supportItem.useEp[3];
            HideDescription(0);
            ButtonSetEnable(goItemBtn[0], true);
            ButtonSetEnable(goItemBtn[1], true);
            ButtonSetEnable(goItemBtn[2], true);
            ButtonSetEnable(goItemBtn[3], true);
            ButtonSetEnable(goAssistMonsterBtn, true);
            holdAssistMonsterSet();
        }
        else
        {
            useEp += Menu_ExaBattlia.supportItem.useEp[3];
            if (textbook == 1)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[5];
            }
            if (gravide == 1)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[4];
            }
            if (gravide == 2)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[7];
            }
            if (strong == 1)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[6];
            }
            if (strong == 2)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[8];
            }
            elixir = 1;
            textbook = 0;
            gravide = 0;
            strong = 0;
            ShowDescription(0);
            ButtonSetEnable(goItemBtn[0], true);
            ButtonSetEnable(goItemBtn[1], false);
            ButtonSetEnable(goItemBtn[2], false);
            ButtonSetEnable(goItemBtn[3], false);
            Menu_ExaBattlia.selectAssistMonster = null;
            ButtonSetEnable(goAssistMonsterBtn, false);
        }
        totalUseEp = useEp;
        SupportItemObjSet();
    }

    /// <summary>
    /// Steps through 0 → 1 → 2 → 0. With prices useEp[4] = 6 and useEp[7] = 10, the cost changes by
    /// +6, then −6 + 10, then −10. Gravide excludes the elixir and strong but keeps the textbook.
    /// </summary>
    private void ClickGravide()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (Menu_ExaBattlia.supportItem.gravide >= 1)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        int useEp = totalUseEp;
        switch (gravide)
        {
            case 0:
                useEp += Menu_ExaBattlia.supportItem.useEp[4];
                if (elixir == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[3];
                }
                if (strong == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[6];
                }
                if (strong == 2)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[8];
                }
                gravide = 1;
                elixir = 0;
                strong = 0;
                ShowDescription(1);
                ButtonSetEnable(goItemBtn[0], false);
                ButtonSetEnable(goItemBtn[1], true);
                ButtonSetEnable(goItemBtn[2], true);
                ButtonSetEnable(goItemBtn[3], false);
                break;
            case 1:
                useEp -= Menu_ExaBattlia.supportItem.useEp[4];
                useEp += Menu_ExaBattlia.supportItem.useEp[7];
                if (elixir == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[3];
                }
                if (strong == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[6];
                }
                if (strong == 2)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[8];
                }
                gravide = 2;
                elixir = 0;
                strong = 0;
                ShowDescription(4);
                ButtonSetEnable(goItemBtn[0], false);
                ButtonSetEnable(goItemBtn[1], true);
                ButtonSetEnable(goItemBtn[2], true);
                ButtonSetEnable(goItemBtn[3], false);
                break;
            // On deselect, strong is re-enabled only if no textbook is pending, and the elixir
            // only while the reel is shown.
            case 2:
                gravide = 0;
                useEp -= Menu_ExaBattlia.supportItem.useEp[7];
                HideDescription(4);
                if (textbook == 1)
                {
                    ButtonSetEnable(goItemBtn[0], false);
                    ButtonSetEnable(goItemBtn[1], true);
                    ButtonSetEnable(goItemBtn[2], true);
                    ButtonSetEnable(goItemBtn[3], false);
                }
                else
                {
                    ButtonSetEnable(goItemBtn[0], mode == 0);
                    ButtonSetEnable(goItemBtn[1], true);
                    ButtonSetEnable(goItemBtn[2], true);
                    ButtonSetEnable(goItemBtn[3], true);
                }
                break;
        }
        totalUseEp = useEp;
        SupportItemObjSet();
    }

    /// <summary>
    /// Toggles the textbook. Selecting it clears the elixir and strong and removes their prices,
    /// and it keeps gravide.
    /// </summary>
    private void ClickTextbook()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (Menu_ExaBattlia.supportItem.textbook == 1)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        int useEp = totalUseEp;
        if (textbook == 1)
        {
            textbook = 0;
            useEp -= Menu_ExaBattlia.supportItem.useEp[5];
            HideDescription(2);
            // With gravide still pending, the elixir and strong stay locked.
            if (gravide != 0)
            {
                ButtonSetEnable(goItemBtn[0], false);
                ButtonSetEnable(goItemBtn[1], true);
                ButtonSetEnable(goItemBtn[2], true);
                ButtonSetEnable(goItemBtn[3], false);
            }
            else
            {
                ButtonSetEnable(goItemBtn[0], mode == 0);
                ButtonSetEnable(goItemBtn[1], true);
                ButtonSetEnable(goItemBtn[2], true);
                ButtonSetEnable(goItemBtn[3], true);
            }
        }
        else
        {
            useEp += Menu_ExaBattlia.supportItem.useEp[5];
            if (elixir == 1)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[3];
            }
            if (strong == 1)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[6];
            }
            if (strong == 2)
            {
                useEp -= Menu_ExaBattlia.supportItem.useEp[8];
            }
            textbook = 1;
            elixir = 0;
            strong = 0;
            ShowDescription(2);
            ButtonSetEnable(goItemBtn[0], false);
            ButtonSetEnable(goItemBtn[1], true);
            ButtonSetEnable(goItemBtn[2], true);
            ButtonSetEnable(goItemBtn[3], false);
        }
        totalUseEp = useEp;
        SupportItemObjSet();
    }

    /// <summary>
    /// Refuses when the server has already applied strong or when party 1 is at its level cap.
    /// Otherwise it steps 0 → 1 → 2 → 0, clearing every other item, and changes which party is
    /// shown.
    /// </summary>
    private void ClickStrong()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (Menu_ExaBattlia.supportItem.strong >= 1)
        {
            return;
        }
        if (matchingMonster.matchMonsterParty[1].lv_max)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        int useEp = totalUseEp;
        // When party 2 is capped, level 1 is moved to 2 here and case 2 below resets it to 0. The
        // net change is −useEp[6] + useEp[8] − useEp[8], which removes only the level-1 price, so
        // the press goes straight from 1 to 0.
        if (strong == 1 && matchingMonster.matchMonsterParty[2].lv_max)
        {
            strong = 2;
            useEp -= Menu_ExaBattlia.supportItem.useEp[6];
            useEp += Menu_ExaBattlia.supportItem.useEp[8];
            Utility.Log("mLv Max at strong 2");
        }
        switch (strong)
        {
            case 0:
                useEp += Menu_ExaBattlia.supportItem.useEp[6];
                if (elixir == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[3];
                }
                if (textbook == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[5];
                }
                if (gravide == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[4];
                }
                if (gravide == 2)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[7];
                }
                strong = 1;
                elixir = 0;
                textbook = 0;
                gravide = 0;
                ShowDescription(3);
                ButtonSetEnable(goItemBtn[0], false);
                ButtonSetEnable(goItemBtn[1], false);
                ButtonSetEnable(goItemBtn[2], false);
                ButtonSetEnable(goItemBtn[3], true);
                break;
            case 1:
                useEp -= Menu_ExaBattlia.supportItem.useEp[6];
                useEp += Menu_ExaBattlia.supportItem.useEp[8];
                if (elixir == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[3];
                }
                if (textbook == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[5];
                }
                if (gravide == 1)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[4];
                }
                if (gravide == 2)
                {
                    useEp -= Menu_ExaBattlia.supportItem.useEp[7];
                }
                strong = 2;
                elixir = 0;
                textbook = 0;
                gravide = 0;
                ShowDescription(5);
                ButtonSetEnable(goItemBtn[0], false);
                ButtonSetEnable(goItemBtn[1], false);
                ButtonSetEnable(goItemBtn[2], false);
                ButtonSetEnable(goItemBtn[3], true);
                break;
            case 2:
                strong = 0;
                useEp -= Menu_ExaBattlia.supportItem.useEp[8];
                HideDescription(5);
                ButtonSetEnable(goItemBtn[0], mode == 0);
                ButtonSetEnable(goItemBtn[1], true);
                ButtonSetEnable(goItemBtn[2], true);
                ButtonSetEnable(goItemBtn[3], true);
                break;
        }
        totalUseEp = useEp;
        // A different party can have fewer monsters, so the index restarts at 0. The redraw
        // happens midway through the change animation rather than immediately.
        menu_monster_index = 0;
        StartChangeMonster();
    }

    /// <summary>
    /// Shows the description for 180 frames. The popup width is the wider of the two printed lines
    /// times its label scale, plus 44. For example, line widths of 200 and 260 give a window 304
    /// wide and 70 high.
    /// </summary>
    private void ShowDescription(int id)
    {
        decShowTime = decShowTimeMax;
        dispDescriptionID = id;
        goItemDescription.SetActive(true);
        itemDescription_0.text = itemDescription[id][0];
        itemDescription_1.text = itemDescription[id][1];
        Vector2 size0 = itemDescription_0.font.CalculatePrintedSize(itemDescription[id][0], true, UIFont.SymbolStyle.None);
        float width0 = size0.x * itemDescription_0.transform.localScale.x;
        float width1 = itemDescription_1.font.CalculatePrintedSize(itemDescription[id][1], true, UIFont.SymbolStyle.None).x * itemDescription_1.transform.localScale.x;
        float windowWidth;
        if (width0 > width1)
        {
            windowWidth = width0 + 44f;
        }
        else
        {
            windowWidth = width1 + 44f;
        }
        goItemDescriptionWindow.transform.localScale = new Vector3(windowWidth, 70f, 1f);
    }

    private void HideDescription(int id)
    {
        if (dispDescriptionID != id)
        {
            return;
        }
        decShowTime = 0;
        goItemDescription.SetActive(false);
        dispDescriptionID = -1;
    }

    /// <summary>
    /// Shows the level as two lamps: level 0 lights neither, 1 lights the second and 2 lights both.
    /// </summary>
    private void SetToggleSignal(int btn_id, int num)
    {
        UISprite toggle0 = goItemBtn[btn_id].transform.FindChild("ToggleButton_0").GetComponent<UISprite>();
        UISprite toggle1 = goItemBtn[btn_id].transform.FindChild("ToggleButton_1").GetComponent<UISprite>();
        switch (num)
        {
            case 0:
                toggle0.spriteName = "Menu_Exa_ToggleButton_0";
                toggle1.spriteName = "Menu_Exa_ToggleButton_0";
                break;
            case 1:
                toggle0.spriteName = "Menu_Exa_ToggleButton_0";
                toggle1.spriteName = "Menu_Exa_ToggleButton_1";
                break;
            case 2:
                toggle0.spriteName = "Menu_Exa_ToggleButton_1";
                toggle1.spriteName = "Menu_Exa_ToggleButton_1";
                break;
        }
    }

    /// <summary>
    /// Opens the eP purchase window in mode 1 unless it is already open.
    /// </summary>
    private void ClickBuyEp()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (MEnu_ExaEpWindow.IsOpen())
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        MEnu_ExaEpWindow.InitEpWindow(1);
    }

    /// <summary>
    /// Opens the assist picker. The choice comes back through Menu_ExaBattlia.selectAssistMonster,
    /// which Update watches.
    /// </summary>
    private void ClickAssistMonster()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        goAssistMonsterWindow.SetActive(true);
        assistMonsterWindow.OnStart();
        JalvodexUtility.PlaySE_OK();
    }

    /// <summary>
    /// Moves to the previous monster, wrapping from index 0 to the last. With 3 monsters, index 0
    /// becomes 2.
    /// </summary>
    private void ClickMonsterL()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (monsterCount <= 1)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        menu_monster_index--;
        if (menu_monster_index < 0)
        {
            menu_monster_index = monsterCount - 1;
        }
        StartChangeMonster();
    }

    private void ClickMonsterR()
    {
        if (isClick || isSingleTap)
        {
            return;
        }
        if (monsterCount <= 1)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        SetChangeMonsterR();
    }

    /// <summary>
    /// Shared by the right arrow and Update's auto-rotation. It checks isClick but not isSingleTap,
    /// so the automatic advance is not held back by the tap guard.
    /// </summary>
    private void SetChangeMonsterR()
    {
        if (isClick)
        {
            return;
        }
        if (monsterCount <= 1)
        {
            return;
        }
        menu_monster_index++;
        if (menu_monster_index >= monsterCount)
        {
            menu_monster_index = 0;
        }
        StartChangeMonster();
    }

    /// <summary>
    /// Waits 15 frames, then slides the reel left 80 units in steps of 80/30 per frame, about 30
    /// frames. Over the same steps slot 0 narrows from 72 by 2.4 per frame while slot 4 widens by
    /// the same amount, and the final values are set exactly at the end.
    /// </summary>
    private IEnumerator ReelAnim()
    {
        float speed = 30f;
        float scale = 72f;
        float pos_x = 80f;
        float frame_x = pos_x / speed;
        float frame_s = scale / pos_x * (pos_x / speed);
        int cnt = 0;
        while (cnt < 15)
        {
            cnt++;
            yield return cnt;
        }
        while (pos_x > 0f)
        {
            scale -= frame_s;
            pos_x -= frame_x;
            if (scale < 0f)
            {
                scale = 0f;
            }
            icons.transform.localPosition = new Vector3(pos_x - 80f, 0f, 0f);
            fIcon[0].gameObject.transform.localScale = new Vector3(scale, 72f, 1f);
            fIcon[4].gameObject.transform.localScale = new Vector3(72f - scale, 72f, 1f);
            yield return pos_x;
        }
        icons.transform.localPosition = new Vector3(-80f, 0f, 0f);
        fIcon[0].gameObject.SetActive(false);
        fIcon[4].gameObject.transform.localScale = new Vector3(72f, 72f, 1f);
    }

    /// <summary>
    /// Sends the four pending item levels and the assist id, or -1 when none is selected. Input is
    /// blocked until a reply arrives.
    /// </summary>
    private void StartBattle()
    {
        showInvalid();
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Clear();
        param.Add("elixir", elixir);
        param.Add("gravide", gravide);
        param.Add("textbook", textbook);
        param.Add("strong", strong);
        if (Menu_ExaBattlia.selectAssistMonster != null)
        {
            param.Add("assist", Menu_ExaBattlia.selectAssistMonster.id);
        }
        else
        {
            param.Add("assist", -1);
        }
        api.StartAccess(DefineURL.EXABATTLIA_BATTLE_START, param, new DelegateSuccess(successStart), new DelegateFailure(failureStart), false, false);
    }

    /// <summary>
    /// Stores the new match state in the Menu_ExaBattlia statics and hands off. The five
    /// asset-version slots default to an empty directory and version 0 unless psver supplies them,
    /// and psver needs at least five entries.
    /// </summary>
    private void successStart(Dictionary<string, object> retDat)
    {
        MainMenuScript.EscapekeyEnabled = true;
        MenuCommon.PremiumAssetVer[] assetVersions = new MenuCommon.PremiumAssetVer[5];
        for (int i = 0; i < 5; i++)
        {
            MenuCommon.PremiumAssetVer ver = new MenuCommon.PremiumAssetVer();
            ver.Directory = string.Empty;
            ver.Version = 0;
            assetVersions[i] = ver;
        }

        if (retDat.ContainsKey("returnData"))
        {
            Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
            MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());
            Menu_ExaBattlia.matMonster.plate = int.Parse(returnData["plate"].ToString());
            Menu_ExaBattlia.feverDat.remTime = int.Parse(returnData["feverRem"].ToString());
            // Stays 0 when the reply has no match. It picks which local party supplies the stats
            // for the returned monster list.
            int partyIndex = 0;
            if (returnData.ContainsKey("match"))
            {
                Dictionary<string, object> match = (Dictionary<string, object>)returnData["match"];
                Menu_ExaBattlia.supportItem = new Menu_ExaBattlia.SupportItem();
                Menu_ExaBattlia.supportItem.elixir = Menu_ExaBattlia.feverDat.remTime <= 0 ? 0 : 1;
                Menu_ExaBattlia.supportItem.gravide = int.Parse(match["gravide"].ToString());
                Menu_ExaBattlia.supportItem.textbook = int.Parse(match["textbook"].ToString());
                partyIndex = Menu_ExaBattlia.supportItem.strong = int.Parse(match["strong"].ToString());
            }
            if (returnData.ContainsKey("monster"))
            {
                Dictionary<string, object> monster = (Dictionary<string, object>)returnData["monster"];
                Menu_ExaBattlia.matMonster.id = int.Parse(monster["id"].ToString());
                Menu_ExaBattlia.matMonster.plate = int.Parse(monster["plate"].ToString());
                Menu_ExaBattlia.matMonster.stat = int.Parse(monster["stat"].ToString());
                Menu_ExaBattlia.matMonster.times = int.Parse(monster["times"].ToString());
                Menu_ExaBattlia.matMonster.isFever = int.Parse(monster["fever"].ToString()) == 1;
                Menu_ExaBattlia.matMonster.limitTime = new Menu_ExaBattlia.RemainingTime(uint.Parse(monster["limit_times"].ToString()));
                Menu_ExaBattlia.matMonster.No = "No." + monster["id"].ToString() + monster["sid"].ToString();
                Menu_ExaBattlia.matMonster.lv = int.Parse(monster["lv"].ToString());
                Menu_ExaBattlia.matMonster.assist_monster = int.Parse(monster["assist_monster"].ToString());
                string[] monIdList = monster["monster_id_list"].ToString().Split(new char[] { ',' });
                string[] hpRemainList = monster["hp_remain_list"].ToString().Split(new char[] { ',' });
                string[] hpMaxList = monster["hp_max_list"].ToString().Split(new char[] { ',' });
                string[] positionList = monster["position_list"].ToString().Split(new char[] { ',' });
                string[] sizeList = monster["size_list"].ToString().Split(new char[] { ',' });
                Menu_ExaBattlia.matMonster.monList = new List<Menu_ExaBattlia.MonsterDat>();
                for (int i = 0; i < monIdList.Length; i++)
                {
                    Menu_ExaBattlia.MonsterDat dat = new Menu_ExaBattlia.MonsterDat();
                    dat.id = int.Parse(monIdList[i]);
                    dat.hp = int.Parse(hpRemainList[i]);
                    dat.hp_max = int.Parse(hpMaxList[i]);
                    dat.position = int.Parse(positionList[i]);
                    dat.size = float.Parse(sizeList[i]);
                    // The reply carries only ids, HP, positions and sizes, so names and stats are
                    // copied from the party parsed in successEntry.
                    foreach (Menu_ExaBattlia.MonsterDat src in matchingMonster.matchMonsterParty[partyIndex].mDat)
                    {
                        if (src.id == dat.id)
                        {
                            dat.name = src.name;
                            dat.gid = src.gid;
                            dat.regist = src.regist;
                            dat.week = src.week;
                            dat.atk = src.atk;
                            dat.def = src.def;
                            dat.def_rate = src.def_rate;
                            dat.mdef = src.mdef;
                            dat.mdef_rate = src.mdef_rate;
                            dat.disp_ofs_y = src.disp_ofs_y;
                            dat.menu_size = src.menu_size;
                            dat.week_data = src.week_data;
                            dat.add_param = src.add_param;
                            dat.reg_data = src.reg_data;
                            dat.difficulty = src.difficulty;
                            break;
                        }
                    }
                    Menu_ExaBattlia.matMonster.monList.Add(dat);
                }
                // The assist id must be one parsed in successEntry, because the lookup uses the
                // dictionary indexer. With no assist, the assist window state is reset unless this
                // is a fever match.
                if (Menu_ExaBattlia.matMonster.assist_monster > 0)
                {
                    Menu_ExaBattlia.selectAssistMonster = Menu_ExaBattlia.assistMonsterDic[Menu_ExaBattlia.matMonster.assist_monster];
                }
                else
                {
                    Menu_ExaBattlia.selectAssistMonster = null;
                    if (!Menu_ExaBattlia.matMonster.isFever)
                    {
                        Menu_ExaAssistMonsterWindow.InitStatus();
                    }
                }
                Utility.Log("Select Assist Monster ID = " + Menu_ExaBattlia.matMonster.assist_monster);
            }
            if (returnData.ContainsKey("fever_monster"))
            {
                Dictionary<string, object> feverMon = (Dictionary<string, object>)returnData["fever_monster"];
                Menu_ExaBattlia.feverMonster = new Menu_ExaBattlia.FeverMonster();
                Menu_ExaBattlia.feverMonster.hp = int.Parse(feverMon["hp"].ToString());
                Menu_ExaBattlia.feverMonster.hp_max = int.Parse(feverMon["hp_max"].ToString());
                Menu_ExaBattlia.feverMonster.size = int.Parse(feverMon["size"].ToString());
                Menu_ExaBattlia.feverMonster.name = feverMon["name"].ToString();
                Menu_ExaBattlia.feverMonster.gid = int.Parse(feverMon["gid"].ToString());
                Menu_ExaBattlia.feverMonster.regist = int.Parse(feverMon["regist"].ToString());
                Menu_ExaBattlia.feverMonster.week = int.Parse(feverMon["week"].ToString());
                Menu_ExaBattlia.feverMonster.atk = int.Parse(feverMon["atk"].ToString());
                Menu_ExaBattlia.feverMonster.def = int.Parse(feverMon["def"].ToString());
                Menu_ExaBattlia.feverMonster.position = int.Parse(feverMon["position"].ToString());
                Menu_ExaBattlia.feverMonster.disp_ofs_y = int.Parse(feverMon["disp_ofs_y"].ToString());
                Menu_ExaBattlia.feverMonster.week_data = !feverMon.ContainsKey("week_data") ? string.Empty : feverMon["week_data"].ToString();
                Menu_ExaBattlia.feverMonster.add_param = !feverMon.ContainsKey("add_param") ? string.Empty : feverMon["add_param"].ToString();
                Menu_ExaBattlia.feverMonster.reg_data = !feverMon.ContainsKey("resist_data") ? string.Empty : feverMon["resist_data"].ToString();
                Menu_ExaBattlia.feverMonster.difficulty = int.Parse(feverMon["difficulty"].ToString());
            }
            if (returnData.ContainsKey("u_stock"))
            {
                Dictionary<string, object> stock = (Dictionary<string, object>)returnData["u_stock"];
                int iid = int.Parse(stock["iid"].ToString());
                uint num = uint.Parse(stock["num"].ToString());
                MenuCommon.UserItem.setStock(iid, num);
            }
        }

        if (retDat.ContainsKey("psver"))
        {
            Dictionary<string, object>[] psver = (Dictionary<string, object>[])retDat["psver"];
            for (int i = 0; i < 5; i++)
            {
                MenuCommon.PremiumAssetVer ver = new MenuCommon.PremiumAssetVer();
                ver.Directory = Convert.ToString(psver[i]["dir"]);
                ver.Version = Convert.ToInt32(psver[i]["ver"]);
                assetVersions[i] = ver;
            }
        }

        // The monster-change coroutine is stopped before leaving. The menu layout starts the
        // loading sequence, and the after-battle layout hides this panel and records a result
        // status.
        StopCoroutine("ChangeMonster");
        if (isMenu)
        {
            MenuCommon.isGotoExabattlia = true;
            Menu_PartyScript.IsExabattlia = true;
            MainMenuScript.QuestPartyUpdate(false);
            LeaderSkill.CheckSkillAwake(false);
            SeqList.Exa_OP.EntryLoading();
            JalvodexUtility.breakNum = 0;
        }
        else
        {
            goMySelf.SetActive(false);
            JalvodexUtility.setResultStat(103);
        }
        // Empty player slots are skipped, and each remaining player gets the asset version at its
        // own index.
        for (int i = 0; i < 5; i++)
        {
            if (GameResData.player[i] == null)
            {
                continue;
            }
            GameResData.player[i].premiumData.assetversion = assetVersions[i];
        }
        MainMenuScript.SetExaMonster();
        Menu_DownloadingScript.endIndicator();
    }

    /// <summary>
    /// Handles the match-level codes in exaOpenError first. Codes 180, 181, 202 to 205 and 310 show
    /// a dialog that returns to the entry screen, and only 180 restores FriendPoint from the reply.
    /// 109 opens the eP window in mode 0 with no dialog, and anything else shows the generic
    /// failure dialog.
    /// </summary>
    private void failureStart(Dictionary<string, object> retDat)
    {
        closeInvalid();
        MainMenuScript.EscapekeyEnabled = true;
        if (exaOpenError(retDat))
        {
            return;
        }
        if (retDat.ContainsKey("returnData"))
        {
            Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
            if (returnData.ContainsKey("errorCode"))
            {
                int errorCode = int.Parse(returnData["errorCode"].ToString());
                string message = string.Empty;
                string callback = string.Empty;
                bool isShow = false;
                switch (errorCode)
                {
                    case 180:
                        MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());
                        MainMenuScript.MenuUINumUpdate = true;
                        message = "このモンスターは逃走しました\n直前に使用したePは返却されます";
                        callback = "returnEntry";
                        isShow = true;
                        break;
                    case 181:
                        message = "このモンスターは逃走しました";
                        callback = "returnEntry";
                        isShow = true;
                        break;
                    case 202:
                    case 203:
                    case 204:
                    case 205:
                        message = returnData["errorMessage"].ToString();
                        callback = "returnEntry";
                        isShow = true;
                        break;
                    case 310:
                        message = "リーダーメモリアが未設定のため\nエクサバトリアに出発できません";
                        callback = "returnEntry";
                        isShow = true;
                        break;
                    case 109:
                        MEnu_ExaEpWindow.InitEpWindow(0);
                        return;
                    default:
                        isShow = false;
                        break;
                }
                if (isShow)
                {
                    Utility.dispUtilityWindow(MenuCommon.WindowType.OK, message, Vector2.zero, gameObject, callback, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
                    return;
                }
            }
        }
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "通信に失敗しました", Vector2.zero, gameObject, "returnEntry", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
    }

    /// <summary>
    /// Returns true only for codes 200, 210 and 512, after showing their dialog. In the
    /// after-battle layout each of these returns to the top, whatever its menu-layout callback is.
    /// </summary>
    private bool exaOpenError(Dictionary<string, object> retDat)
    {
        bool isError = false;
        if (retDat.ContainsKey("returnData"))
        {
            Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
            if (returnData.ContainsKey("errorCode"))
            {
                int errorCode = int.Parse(returnData["errorCode"].ToString());
                string message = string.Empty;
                string callback = string.Empty;
                switch (errorCode)
                {
                    case 200:
                        message = "祝祭になりました";
                        callback = "returnTop";
                        isError = true;
                        break;
                    case 210:
                        message = "エクサバトリアは終了しました";
                        callback = "returnQuest";
                        isError = true;
                        break;
                    case 512:
                        message = returnData["errorMessage"].ToString();
                        callback = "returnEntry";
                        isError = true;
                        break;
                    default:
                        isError = false;
                        break;
                }
                if (isError)
                {
                    if (!isMenu)
                    {
                        callback = "returnTop";
                    }
                    Utility.dispUtilityWindow(MenuCommon.WindowType.OK, message, Vector2.zero, gameObject, callback, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
                }
            }
        }
        return isError;
    }

    /// <summary>
    /// Turning the collider off stops the button receiving clicks. Active child sprites and labels
    /// are dimmed to alpha 0.5, or restored to 1.
    /// </summary>
    private void ButtonSetEnable(GameObject go, bool enable)
    {
        go.GetComponent<Collider>().enabled = enable;
        float alpha;
        if (enable)
        {
            alpha = 1f;
        }
        else
        {
            alpha = 0.5f;
        }
        UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
        UILabel[] labels = go.GetComponentsInChildren<UILabel>();
        foreach (UISprite sprite in sprites)
        {
            sprite.alpha = alpha;
        }
        foreach (UILabel label in labels)
        {
            label.alpha = alpha;
        }
    }

    /// <summary>
    /// Reopens the screen in the after-battle layout, which fetches the match again.
    /// </summary>
    private void pushConfirmButton()
    {
        JalvodexUtility.PlaySE_OK();
        GetInstance(false);
    }

    /// <summary>
    /// isClick stays set while the yes/no dialog is open, so other handlers ignore taps. The No
    /// path clears it.
    /// </summary>
    private void ClickBattleEnd()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "バトルを終了しますか？", Vector2.zero, gameObject, "ClickBattleEndYes", "はい", gameObject, "ClickBattleEndNo", "いいえ", false, "プレミアムメモリアを返喚する", true);
    }

    private void ClickBattleEndYes()
    {
        Utility.HideUtilityWindow();
        JalvodexUtility.PlaySE_OK();
        StopCoroutine("ChangeMonster");
        SeqList.Exa_Success.EntryLoading();
    }

    private void ClickBattleEndNo()
    {
        isClick = false;
        JalvodexUtility.PlaySE_OK();
        Utility.HideUtilityWindow();
    }

    /// <summary>
    /// Opens party editing with the Exa flag set. isClick stays set, and only the next entry
    /// response clears it.
    /// </summary>
    private void ClickPartyEdhit()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        StopCoroutine("ChangeMonster");
        Menu_PartyScript.IsExabattlia = true;
        MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setStartingQuestMenu", null, false, true);
    }

    /// <summary>
    /// Fetches the match again in the current layout. Init then clears isClick, which re-enables
    /// the screen after a failed start.
    /// </summary>
    private void returnEntry()
    {
        JalvodexUtility.PlaySE_OK();
        Utility.HideUtilityWindow();
        if (isMenu)
        {
            OnStart();
        }
        else
        {
            GetInstance(false);
        }
    }

    /// <summary>
    /// In the menu layout this goes back to the Exa top panel; otherwise it loads the main menu
    /// sequence.
    /// </summary>
    private void returnTop()
    {
        JalvodexUtility.PlaySE_OK();
        Utility.HideUtilityWindow();
        if (isMenu)
        {
            MainMenuScript.startExabattliaFestival();
            MainMenuScript.changeBodyMenu("Menu_ExaBattlia", Menu_ExaBattlia.GobjMyself, "TopPanelActive", null, false, true);
        }
        else
        {
            SeqList.MainMenu.EntryLoading();
        }
    }

    /// <summary>
    /// In the menu layout this ends the Exa mode and opens the quest menu; otherwise it loads the
    /// main menu sequence.
    /// </summary>
    private void returnQuest()
    {
        JalvodexUtility.PlaySE_OK();
        Utility.HideUtilityWindow();
        if (isMenu)
        {
            MainMenuScript.endExabattlia();
            MainMenuScript.FooterObject.transform.Find("FooterButton1/TutorialSelectCursor").gameObject.SetActive(false);
            Menu_QuestScript.IsQuestSelect = false;
            MenuCommon.staminaRatioCheckFlag = true;
            MainMenuScript.changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genMapItem", null, true, true);
        }
        else
        {
            SeqList.MainMenu.EntryLoading();
        }
    }

    /// <summary>
    /// Paired with closeInvalid. The menu layout uses the Menu_ExaBattlia blocker, and the
    /// after-battle layout uses the downloading indicator.
    /// </summary>
    private void showInvalid()
    {
        if (isMenu)
        {
            Menu_ExaBattlia.showInvalid();
        }
        else
        {
            Menu_DownloadingScript.startIndicator();
        }
    }

    private void closeInvalid()
    {
        if (isMenu)
        {
            Menu_ExaBattlia.closeInvalid();
        }
        else
        {
            Menu_DownloadingScript.endIndicator();
        }
    }

    /// <summary>
    /// On resume the match is fetched again, unless a battle start is in progress or the eP window
    /// is open. The change animation is stopped first because the reply rebuilds the monster view.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Utility.Log("Pause");
        }
        else
        {
            if (isClick)
            {
                return;
            }
            if (MEnu_ExaEpWindow.IsOpen())
            {
                return;
            }
            Utility.Log("ComeBack");
            StopCoroutine("ChangeMonster");
            apiAccess();
        }
    }

    /// <summary>
    /// Display copy of one monster in the chosen party, refilled by CurrentMonster.
    /// </summary>
    private class Menu_Monster
    {
        public int rem_hp;
        public int max_hp;
        public int gid;
        public float menu_size;
        public string name;
        public int lv;
        public int plate;
        public bool isLvMax;
    }

    /// <summary>
    /// Local view of the match. matchMonsterParty is indexed by strong level.
    /// </summary>
    private class MatchingMonster
    {
        public int id;
        public int stat;
        public int times;
        public int assist_monster;
        public bool isFever;
        public List<Match_MonsterParty> matchMonsterParty;
    }

    /// <summary>
    /// One strength level of the match: its level, cap flag, plate count and monster list.
    /// </summary>
    private class Match_MonsterParty
    {
        public int lv;
        public bool lv_max;
        public int plate;
        public List<Menu_ExaBattlia.MonsterDat> mDat;
    }
}
