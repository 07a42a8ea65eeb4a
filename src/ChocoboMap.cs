using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MapFormat;
using System.IO;
using JsonFx.Json;

/// <summary>
/// The two static fields below hold one shared GameObject and component, so every caller of
/// GetInstance works on the same map.
/// </summary>
public class ChocoboMap : ChocoboBase
{
    /// <summary>
    /// Signature of the completion callback stored in mCallback and invoked once at the end of
    /// MapLoad.
    /// </summary>
    public delegate void Callback();
    public delegate void CallbackInt(int integer);

    // このスクリプトがアタッチされているGameObject
    private static GameObject goMyself = null;

    // このスクリプト
    private static ChocoboMap chocoboMapMyself = null;

    /// <summary>
    /// Static, so the bundles outlive a single floor. MapLoad only loads a bundle while its field
    /// is null, and OnDestroy unloads both with Unload(true), which also destroys assets already
    /// loaded from them.
    /// </summary>
    public static AssetBundle assetTheme;
    public static AssetBundle assetCommon;

    /// <summary>
    /// Pixel pitch of the grid. Chip and object positions, PosToChip, the window size and the
    /// distance that ends a step all count 72 units per cell.
    /// </summary>
    private const int chipSize_X = 72;
    private const int chipSize_Y = 72;
    /// <summary>
    /// Local scale given to every chip object, while the chips themselves are placed 72 units
    /// apart.
    /// </summary>
    private const int chipScale_X = 78;
    private const int chipScale_Y = 78;

    /// <summary>
    /// Units moved per movement tick, multiplied by ChocoboMovSpdMag. At 8 a 72-unit cell takes 9
    /// ticks, and ChocoboMove caps the product at 72 so one tick never passes a whole cell.
    /// </summary>
    private const float ChocoboMovSpd = 8f;
    private float ChocoboMovSpdMag = 1f;
    /// <summary>
    /// ObjectActionStart clears this for stairway and transfer cells, so the MonsterCheck that
    /// follows shows no enemy pop-ups there; every other ObjectActionStart call sets it back to
    /// true.
    /// </summary>
    private bool isMonsterCheck = true;

    public UIRoot uiRoot;
    public GameObject goScroll;
    public GameObject goGrid;
    public GameObject goOrg;
    public GameObject goChocobo;
    public GameObject goChocoboBody;
    public GameObject goChocoboEffect;
    public GameObject goAncBR;
    public GameObject goAncTL;
    public GameObject goAncBRMap;
    public GameObject goAncTLMap;
    public Camera mapCamera;
    public Camera uiCamera;
    public GameObject goMapObjParent;
    public GameObject goSelect;
    public GameObject goDNSelect;
    public API_Access apiAcs;
    public ChocoboFade choFade;
    public GameObject mapShadow;
    public ChocoboMiniMap miniMap;
    public GameObject goMonPopUp;
    public GameObject goBlackMask;
    public ChocoboMapPad mapPad;

    public enum eBattleEndStat
    {
        clear,
        dead,
        revive,
        escape
    }

    /// <summary>
    /// Indices passed to chocoboSsAM.ChangeAnim. The Stand values equal the Stay values, so StandF
    /// and StayF both select animation 4.
    /// </summary>
    enum eChocoboAnim
    {
        StayF = 4,
        StayL = 5,
        StayB = 6,
        StayR = 7,
        StandF = 4,
        StandL = 5,
        StandB = 6,
        StandR = 7,
        Joy = 8,
        Teleport = 9,
        Die = 10,
        Revival = 11
    }

    /// <summary>
    /// Tap target in chip coordinates. It is written through SelectChipX/Y from outside, or by
    /// StartNextFloor and MoveTest, before routeSearch reads it.
    /// </summary>
    private int selectChipX;
    public int SelectChipX
    {
        set { selectChipX = value; }
        get { return selectChipX; }
    }

    private int selectChipY;
    public int SelectChipY
    {
        set { selectChipY = value; }
        get { return selectChipY; }
    }

    /// <summary>
    /// Cell the player stands on. ChocoboMove only updates it when a full cell of travel is done,
    /// so during a step it still holds the cell being left.
    /// </summary>
    private int nowChipX;
    public int NowChipX
    {
        set { nowChipX = value; }
        get { return nowChipX; }
    }

    private int nowChipY;
    public int NowChipY
    {
        set { nowChipY = value; }
        get { return nowChipY; }
    }

    /// <summary>
    /// Set by StartNextFloor after the stairway or transfer dialog is confirmed. While it is true,
    /// ChocoboMove lets the player walk onto those otherwise blocking cells and routeSearch shows
    /// no target marker; NextFloor clears it.
    /// </summary>
    private bool gotoNextFloor = false;
    public bool GotoNextFloor
    {
        get { return gotoNextFloor; }
    }

    /// <summary>
    /// Upper and lower edges of the map viewport, set by SetMapUpperPos or SetMapRect. MapResize,
    /// MapShadowReSize and miniMap.Init read them, so one of those setters must run before MapLoad
    /// reaches MapShadowReSize.
    /// </summary>
    private Transform tfUpper;
    private Transform tfBottom;

    /// <summary>
    /// Callback from InitChocoboMap or DebugMapInit. It may be null, and MapLoad checks for that
    /// before calling it.
    /// </summary>
    Callback mCallback = null;

    /// <summary>
    /// Becomes true once the bundles, atlas, chip data and prefabs are loaded. Later MapLoad runs
    /// for a new floor or a retry skip straight to building the map.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Animation definitions by chip sprite name, read from the theme's ChoMC_Anim text.
    /// dicChipAnimCtrl keeps one timer per animation tag, so all chips that share a tag change
    /// frames together.
    /// </summary>
    private Dictionary<string, ChipAnim> dicChipAnim;
    private Dictionary<string, ChipAnimControll> dicChipAnimCtrl;

    private string assetThemeFile = string.Empty;
    private int assetThemeVer = 0;
    private string assetCommonFile = string.Empty;
    private int assetCommonVer = 0;

    /// <summary>
    /// Chip theme read from ChoMC_Data. Its dicMapChip, keyed by chip id as a string, gives each
    /// chip's sprite name and attributes such as passable and is_anim.
    /// </summary>
    ChipThemeData ctd;
    protected MapFormat.MapData mapData;
    UIAtlas chipAtlas;

    /// <summary>
    /// Live chip objects keyed "Chip{x}_{y}". The key check is what stops InitMap and CreateChip
    /// from creating a cell twice; lisDtryName is a scratch list of keys collected before deletion.
    /// </summary>
    private Dictionary<string, GameObject> dicGoChip;
    private List<string> lisDtryName;

    /// <summary>
    /// Materials and prefabs cached by lowercase file name. MapLoad fills them, and SetMapObject
    /// and ResetEnemyIcon add anything missing on first use.
    /// </summary>
    private Dictionary<string, Material> dicMapObjectMat;
    private Dictionary<string, GameObject> dicMapObjectAsset;

    private Dictionary<string, GameObject> dicEffectAsset;

    /// <summary>
    /// Per-cell object instances and their animation managers, both keyed "MapObj_{x}_{y}".
    /// ResetEnemyIcon parses x and y back out of this key, so its format must not change.
    /// </summary>
    private Dictionary<string, GameObject> dicGoMapObj;
    private Dictionary<string, ChoSsAnimMng> dicMapObjectSsMng;
    private ChoSsAnimMng chocoboSsAM;
    private ChoSsAnimMng chocoboEffectSsAM;
    private int chocoDir;

    /// <summary>
    /// Enemy pop-ups beside the player keyed "monPop_{x}_{y}". MonsterPopUpDestroy empties the
    /// table on the first movement tick of the next walk.
    /// </summary>
    private Dictionary<string, GameObject> dicMonPopUp;

    /// <summary>
    /// dicMapItem is the item table by id. dicMapCapture holds cells the server already lists as
    /// collected, keyed "x_y"; dicMapCaptureUpload holds cells collected locally that GetItemUpload
    /// has not yet posted.
    /// </summary>
    private Dictionary<int, MapItem> dicMapItem;
    private Dictionary<string, MapObjectCapture> dicMapCapture;
    private Dictionary<string, MapObjectCaptureUpload> dicMapCaptureUpload;

    /// <summary>
    /// routeSearch needs both flags. isTapOK follows MapOperationEnable and MapOperationDisable,
    /// while isReCrickOK also drops for five frames after each accepted route.
    /// </summary>
    private bool isTapOK = false;
    private bool isReCrickOK = false;

    private int maxFloor;
    private int eventID;
    private int tryNum;

    /// <summary>
    /// Reset before each step in ChocoboMove. ItemGet sets it for kind 25 items, which ends the
    /// walk after that cell.
    /// </summary>
    private bool force_stop;

    /// <summary>
    /// Cell given to the last ObjectActionStart. TreasureBoxOpen, ItemGet and StartNextFloor read
    /// it instead of taking parameters.
    /// </summary>
    private int actionChipX;
    private int actionChipY;

    /// <summary>
    /// Route cells as int[2] {x, y}. They are pushed from the target back to the first step, so Pop
    /// returns them in walking order; the starting cell is never pushed.
    /// </summary>
    private Stack movStack;
    /// <summary>
    /// Cell the current step heads to. Its y also sets the player's z while moving.
    /// </summary>
    private int[] nextBlock = new int[] { -1, -1 };
    public Vector3 ScrollSpd;
    /// <summary>
    /// Number of chip columns and rows kept around the player. InitMap makes both odd so the player
    /// sits in the middle one, and chip_lim_x/y are those counts times 72.
    /// </summary>
    private int w_num;
    private int h_num;
    private float draw_w;
    private float draw_h;
    private float chip_lim_x;
    private float chip_lim_y;
    /// <summary>
    /// spd is units per tick for the current step. distance counts units travelled since the step
    /// began and goes back to 0 at each cell boundary.
    /// </summary>
    private float spd;
    private float distance;
    /// <summary>
    /// is_choco_move is true during a step. is_choco_stop is raised when a step lands, so the next
    /// ChocoboMove call with an empty stack runs the arrival actions once.
    /// </summary>
    private bool is_choco_move = false;
    private bool is_choco_stop = false;

    /// <summary>
    /// Movement tick timer, using the same scheme as ChipAnimControll: a tick fires when the
    /// accumulated real time in milliseconds reaches movframeNext.
    /// </summary>
    private long movframeNext;
    private float movtimeSinceLastFrameUpdate;
    private float movlastTimeCheck;
    private bool isMovFrame;

    /// <summary>
    /// Set by DestroyChip when it removed at least one chip. CreateChip only builds a new edge line
    /// while it is set, so the two must run in that order.
    /// </summary>
    private bool isDestroyChip = false;

    private bool isDebug = false;

    /// <summary>
    /// Raised by ItemGet and TreasureBoxOpen. ChocoboMove posts the upload only once the route is
    /// finished, so several pickups on one walk go out in one request.
    /// </summary>
    private bool isItemGet = false;

    /// <summary>
    /// Deferred request consumed by Update, which saves the mini map pixels at most once per frame,
    /// after that frame's movement.
    /// </summary>
    private bool isMiniMapSave = false;

    /// <summary>
    /// Last value received from evBattlePosition. BattleEndClearCtrl reads z and w as the chip x
    /// and y of the enemy that was fought.
    /// </summary>
    private Vector4 battlePos = Vector4.zero;

    /// <summary>
    /// Instantiates the prefab on first use, reactivates it if it is hidden, and caches the
    /// ChocoboMap component on its MapRoot child. Both caches are static, so later calls return the
    /// same component without searching again.
    /// </summary>
    public static ChocoboMap GetInstance()
    {
        if (goMyself == null)
        {
            // プレハブからゲームオブジェクトを作る
            goMyself = Instantiate(Resources.Load("Prefab/ChocoboMap")) as GameObject;
        }

        if (chocoboMapMyself == null)
        {
            if (!goMyself.activeSelf)
            {
                // 非表示になっている場合表示させる
                goMyself.SetActive(true);
            }

            chocoboMapMyself = goMyself.transform.FindChild("MapRoot").gameObject.GetComponent<ChocoboMap>();
        }
        return chocoboMapMyself;
    }

    /// <summary>
    /// Uses the cached root object directly, so GetInstance must already have created it.
    /// </summary>
    public static void SetActive(bool active)
    {
        goMyself.SetActive(active);
    }

    /// <summary>
    /// Allocates every collection before any other method runs. ctd and dicChipAnim are not created
    /// here; they only exist once MapLoad has read the theme.
    /// </summary>
    private void Awake()
    {
        Utility.Log("Awake");

        dicGoChip = new Dictionary<string, GameObject>();
        lisDtryName = new List<string>();

        dicGoMapObj = new Dictionary<string, GameObject>();
        dicChipAnimCtrl = new Dictionary<string, ChipAnimControll>();
        mapData = new MapFormat.MapData();
        mapData.dicMapObj = new Dictionary<string, MapObject>();

        dicMapObjectMat = new Dictionary<string, Material>();
        dicMapObjectAsset = new Dictionary<string, GameObject>();
        dicMapObjectSsMng = new Dictionary<string, ChoSsAnimMng>();
        dicEffectAsset = new Dictionary<string, GameObject>();

        dicMonPopUp = new Dictionary<string, GameObject>();

        dicMapItem = new Dictionary<int, MapItem>();
        dicMapCapture = new Dictionary<string, MapObjectCapture>();
        dicMapCaptureUpload = new Dictionary<string, MapObjectCaptureUpload>();

        is_choco_move = false;
        is_choco_stop = false;

        isDestroyChip = false;

        isLoaded = false;

        isItemGet = false;

        isMiniMapSave = false;

        gotoNextFloor = false;

        movStack = new Stack();

        nextBlock = new int[] { -1, -1 };

        battlePos = Vector4.zero;

        isDebug = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Order per frame: chip animation timers, then one movement tick, then any pending mini
        // map save. This way the saved image includes the player position set by this frame's
        // move.
        AnimUpdate();
        ChocoboMove();

        if (isMiniMapSave)
        {
            isMiniMapSave = false;
            miniMap.SavePix(eventID, tryNum, mapData.floor);
        }
    }

    /// <summary>
    /// Subscribes to static events on ChocoboBase. The matching removal in OnDisable matters
    /// because a static event keeps a reference to this instance and would keep calling it while it
    /// is disabled.
    /// </summary>
    void OnEnable()
    {
        ChocoboBase.evEnemyExclamationTap += LogInteger;
        ChocoboBase.evEnemyBattleTap += LogInteger;
        ChocoboBase.evBattlePosition += BattlePosGet;
    }

    void OnDisable()
    {
        ChocoboBase.evEnemyExclamationTap -= LogInteger;
        ChocoboBase.evEnemyBattleTap -= LogInteger;
        ChocoboBase.evBattlePosition -= BattlePosGet;
    }

    /// <summary>
    /// Handler for both enemy tap events. Outside debug mode it only logs; in debug mode it also
    /// unlocks map input.
    /// </summary>
    void LogInteger(int integer)
    {
        Utility.Log("Event : arg = " + integer);

        if (isDebug)
        {
            MapOperationEnable();
        }
    }

    bool BooleanFalse()
    {
        return false;
    }

    bool BooleanTrue()
    {
        return true;
    }

    /// <summary>
    /// Stores the vector for BattleEndClearCtrl, which uses its z and w as cell coordinates.
    /// </summary>
    void BattlePosGet(Vector4 vec4)
    {
        battlePos = vec4;
        Utility.Log("Event : arg = " + vec4);
    }

    /// <summary>
    /// Unloads the static bundles and nulls them, so the next instance's MapLoad reads them from
    /// the cache or downloads them again.
    /// </summary>
    void OnDestroy()
    {
        if (assetTheme != null)
        {
            assetTheme.Unload(true);
            assetTheme = null;
        }
        if (assetCommon != null)
        {
            assetCommon.Unload(true);
            assetCommon = null;
        }
    }


    /// <summary>
    /// アイテム取得反映
    /// </summary>
    void GetItemUpload()
    {
        // Returns at once when nothing is queued. Otherwise input stays locked until
        // successGetItem or a retry succeeds; the request carries the player's cell and the queued
        // MapObjectCaptureUpload values serialized to one JSON string.
        if (dicMapCaptureUpload.Count <= 0) return;

        MapOperationDisable();

        Utility.startIndicator();

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("x", nowChipX);
        param.Add("y", nowChipY);
        param.Add("objects", JsonWriter.Serialize(dicMapCaptureUpload.Values));

        apiAcs.StartAccess(
            DefineURL.CHOCOBO_GET_ITEM,
            param,
            successGetItem,
            failureGetItem,
            false,
            false
            );
    }

    /// <summary>
    /// Called by name from the failure dialog's button, so renaming it breaks the retry.
    /// </summary>
    void GetItemUploadRetry()
    {
        Utility.HideUtilityWindow();
        GetItemUpload();
    }

    /// <summary>
    /// The queue is cleared only after the server accepted it, so a failed upload is sent again in
    /// full on retry. In normal mode the user data, shortcut and bag icon are refreshed, and then
    /// Update is asked to save the mini map.
    /// </summary>
    void successGetItem(Dictionary<string, object> retDat)
    {
        MapOperationEnable();

        Utility.endIndicator();

        if (!isDebug)
        {
            if (retDat.ContainsKey("chocobo_user_data"))
            {
                ChocoboCommon.updateChocoboUserData((Dictionary<string, object>)retDat["chocobo_user_data"]);
            }

            ChocoboUI.Instance.updateShortcut();
            ChocoboUI.Instance.updateBagIcon();
        }

        dicMapCaptureUpload.Clear();

        isMiniMapSave = true;
    }

    /// <summary>
    /// Error code 1 ends the event by going to the teleport-out dialog. Any other failure keeps
    /// input locked and offers only a retry, which calls GetItemUploadRetry.
    /// </summary>
    void failureGetItem(Dictionary<string, object> retDat)
    {
        Utility.endIndicator();

        if (retDat.ContainsKey("errorCode"))
        {
            int errorCode = int.Parse(retDat["errorCode"].ToString());
            if (errorCode == 1)
            {//需要時終了
                EventEndTeleportStart();
                return;
            }
        }

        Utility.dispUtilityWindow(
            MenuCommon.WindowType.OK,
            "通信に失敗しました",
            new Vector2(0, 0),
            gameObject,
            "GetItemUploadRetry",//Yes　リトライ
            "リトライ",
            null,//No
            null,
            "いいえ",
            false,
            "プレミアムメモリアを返喚する",
            true
            );
    }

    public void SetActiveMask(bool active)
    {
        goBlackMask.SetActive(active);
    }

    /// <summary>
    /// Debug entry point. Versions are reset to 0 before the test request, and successMaptest then
    /// overwrites them with the server's values before loading. NextFloor and TransferCtrl also
    /// call this in debug mode to load the next test floor.
    /// </summary>
    public void DebugMapInit(Callback callback)
    {
        Utility.Log("DebugMapInit");
        isDebug = true;

        choFade.InitFadeIn();

        mCallback = callback;
        assetThemeVer = 0;
        assetCommonVer = 0;

        apiAcs.StartAccess(
            DefineURL.CHOCOBO_MAP_TEST,
            null,
            successMaptest,
            failureMaptest,
            false,
            false
            );
    }

    /// <summary>
    /// Reads event, m_map, u_map and item from returnData; a missing key or a wrong type throws on
    /// the casts or in int.Parse. The capture table is cleared, so in debug mode no cell counts as
    /// already collected.
    /// </summary>
    void successMaptest(Dictionary<string, object> retDat)
    {
        Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
        Dictionary<string, object> dbEvent = (Dictionary<string, object>)returnData["event"];
        Dictionary<string, object> dbM_Map = (Dictionary<string, object>)returnData["m_map"];
        Dictionary<string, object> dbU_Map = (Dictionary<string, object>)returnData["u_map"];
        Dictionary<string, object>[] dbItem = (Dictionary<string, object>[])returnData["item"];

        maxFloor = int.Parse(dbEvent["floor_num"].ToString());

        //theme ファイル名
        assetThemeFile = dbEvent["asset_theme_file_name"].ToString();
        assetThemeVer = int.Parse(dbEvent["theme_file_ver"].ToString());

        //common ファイル名
        assetCommonFile = dbEvent["asset_common_file_name"].ToString();
        assetCommonVer = int.Parse(dbEvent["common_file_ver"].ToString());

        //取得データクリア
        dicMapCapture.Clear();

        // m_map + u_mapマップ情報
        Db_MapDataSet(dbM_Map, dbU_Map);

        //アイテム情報
        dicMapItem.Clear();
        // Rows are added by id, so a repeated id makes Dictionary.Add throw. A null icon_id or
        // effect_id is stored as an empty string.
        foreach (Dictionary<string, object> dic_data in dbItem)
        {
            MapItem mp_item = new MapItem();
            mp_item.id = int.Parse(dic_data["id"].ToString());
            mp_item.name = dic_data["name"].ToString();
            mp_item.kind = int.Parse(dic_data["kind"].ToString());
            mp_item.type = int.Parse(dic_data["type"].ToString());
            mp_item.item_id = int.Parse(dic_data["item_id"].ToString());

            if (dic_data["icon_id"] != null)
            {
                mp_item.icon_id = dic_data["icon_id"].ToString();
            }
            else
            {
                mp_item.icon_id = string.Empty;
            }

            if (dic_data["effect_id"] != null)
            {
                mp_item.effect_id = dic_data["effect_id"].ToString();
            }
            else
            {
                mp_item.effect_id = string.Empty;
            }

            mp_item.take_back = int.Parse(dic_data["item_id"].ToString()) == 1 ? true : false;
            mp_item.stock = int.Parse(dic_data["stock"].ToString());

            dicMapItem.Add(mp_item.id, mp_item);
        }

        // Started by name, so MapLoadRetry can start the same routine again.
        StartCoroutine("MapLoad");
    }

    /// <summary>
    /// Failure of the test request only logs keys and values; input stays as it was and no retry is
    /// offered.
    /// </summary>
    void failureMaptest(Dictionary<string, object> retDat)
    {
        foreach (string str in retDat.Keys)
        {
            Utility.Log(str);
        }
        foreach (object obj in retDat.Values)
        {
            Utility.Log(obj);
        }
    }

    /// <summary>
    /// Normal entry point. Map data and captures come from retDat["map_data"]. Floor count, bundle
    /// names and versions come from MasterData when it is present; otherwise the previous values
    /// stay.
    /// </summary>
    public void InitChocoboMap(Callback callback, Dictionary<string, object> retDat)
    {
        Utility.Log("InitChocoboMap");

        mCallback = callback;

        isDebug = false;
        choFade.InitFadeIn();

        // This local shadows the mapData field; the field itself is filled only by Db_MapDataSet
        // below.
        Dictionary<string, object> mapData = (Dictionary<string, object>)retDat["map_data"];

        Dictionary<string, object> mini_map = (Dictionary<string, object>)mapData["m_map"];
        Dictionary<string, object> user_map = (Dictionary<string, object>)mapData["u_map"];


        if (MasterData.ChocoboEventData != null)
        {
            maxFloor = MasterData.ChocoboEventData.floor_num;

            //theme ファイル名
            assetThemeFile = MasterData.ChocoboEventData.asset_theme_file_name;
            assetThemeVer = MasterData.ChocoboEventData.theme_file_ver;

            //common ファイル名
            assetCommonFile = MasterData.ChocoboEventData.asset_common_file_name;
            assetCommonVer = MasterData.ChocoboEventData.common_file_ver;
        }

        //アイテム情報
        if (MasterData.ChocoboDropItemData != null)
        {
            // The item table is rebuilt only when its count differs from the master table, so a
            // later floor with the same master keeps the existing entries.
            if (dicMapItem.Count != MasterData.ChocoboDropItemData.Count)
            {
                foreach (m_chocobo_item dic_data in MasterData.ChocoboDropItemData.Values)
                {
                    MapItem mp_item = new MapItem(dic_data);
                    dicMapItem.Add(mp_item.id, mp_item);
                }
            }
        }

        //取得データクリア
        dicMapCapture.Clear();

        // cap lists cells already collected, keyed "x_y" the same way as dicMapObj, so
        // Db_MapDataSet can hide or invalidate those objects.
        if (mapData.ContainsKey("cap"))
        {
            Dictionary<string, object>[] dbCap = (Dictionary<string, object>[])mapData["cap"];
            foreach (Dictionary<string, object> dic_data in dbCap)
            {
                MapObjectCapture moc = new MapObjectCapture();
                moc.x = int.Parse(dic_data["x"].ToString());
                moc.y = int.Parse(dic_data["y"].ToString());
                moc.type = dic_data["obj_type"].ToString();
                dicMapCapture.Add(moc.x + "_" + moc.y, moc);
            }
        }

        // m_map + u_mapマップ情報
        Db_MapDataSet(mini_map, user_map);

        StartCoroutine("MapLoad");
    }

    /// <summary>
    /// Fills mapData from the master map (base64 chip data, width, height) and the user state
    /// (position, floor, event id, try count, objects). Cnv64ToByte runs after the text and size
    /// are set.
    /// </summary>
    void Db_MapDataSet(Dictionary<string, object> m_map, Dictionary<string, object> u_map)
    {
        mapData.map_data_base64 = m_map["mapdata"].ToString();
        mapData.width = int.Parse(m_map["width"].ToString());
        mapData.height = int.Parse(m_map["height"].ToString());
        mapData.Cnv64ToByte();

        mapData.init_x = int.Parse(u_map["x"].ToString());
        mapData.init_y = int.Parse(u_map["y"].ToString());

        mapData.is_mini_map_all_open = int.Parse(u_map["all_open"].ToString()) == 1 ? true : false;

        mapData.dicMapObj.Clear();
        mapData.floor = int.Parse(u_map["floor"].ToString());
        eventID = int.Parse(u_map["eid"].ToString());
        tryNum = int.Parse(u_map["try_num"].ToString());

        Dictionary<string, object>[] dbObjData = (Dictionary<string, object>[])u_map["object_data"];

        // Each object row becomes a MapObject keyed "x_y". Two rows on one cell make Add throw,
        // and a type string not in MapObjectType makes Enum.Parse throw.
        foreach (Dictionary<string, object> dic_data in dbObjData)
        {
            MapObject mp_obj = new MapObject();

            MapObjectType type = (MapObjectType)System.Enum.Parse(typeof(MapObjectType), dic_data["type"].ToString());
            mp_obj.type = type;

            mp_obj.x = int.Parse(dic_data["x"].ToString());
            mp_obj.y = int.Parse(dic_data["y"].ToString());

            mp_obj.isExist = true;
            mp_obj.isInvalid = false;
            mp_obj.objId = 0;

            if (dic_data.ContainsKey("id"))
            {
                mp_obj.objId = int.Parse(dic_data["id"].ToString());
            }

            mp_obj.objCategory = 0;

            // Start and non cells never show an object, and an item with id -1 is hidden; the
            // other types stay visible.
            switch (type)
            {
                case MapObjectType.boss:
                    break;
                case MapObjectType.enemy:
                    break;
                case MapObjectType.item:
                    if (mp_obj.objId == -1)
                    {
                        mp_obj.isExist = false;
                    }
                    break;
                case MapObjectType.transfer:
                    break;
                case MapObjectType.stairway:
                    break;
                case MapObjectType.start:
                    mp_obj.isExist = false;
                    break;
                case MapObjectType.trap:
                    break;
                case MapObjectType.treasure:
                    break;
                case MapObjectType.non:
                    mp_obj.isExist = false;
                    break;
            }

            //すでに回収しているものは表示を消してステータスを無効化
            string tmpkey = mp_obj.x + "_" + mp_obj.y;
            // Collected bosses, enemies and items disappear. Collected treasure and traps stay
            // drawn but are marked invalid, which SetMapObject turns into animation 1 for
            // treasure.
            if (dicMapCapture.ContainsKey(tmpkey))
            {
                switch (type)
                {
                    case MapObjectType.boss:
                    case MapObjectType.enemy:
                    case MapObjectType.item:
                        mp_obj.isExist = false;
                        break;
                    case MapObjectType.treasure:
                    case MapObjectType.trap:
                        mp_obj.isInvalid = true;
                        break;
                }
            }

            mapData.dicMapObj.Add(mp_obj.x + "_" + mp_obj.y, mp_obj);
        }
    }

    /// <summary>
    /// Loads the bundles and theme data once, then builds the floor. Each yield spreads the work
    /// over frames. On a bundle error it shows a retry dialog and ends; MapLoadRetry restarts it
    /// from the top, and bundles already held in the static fields are skipped.
    /// </summary>
    IEnumerator MapLoad()
    {
        if (!isLoaded)
        {
            // LoadFromCacheOrDownload needs the cache system ready, so the routine waits a frame
            // at a time until it is.
            while (!Caching.ready)
            {
                yield return 1;
            }

            //テーマアセットバンドル
            if (assetTheme == null)
            {
                string abfName = string.Empty;
                if (string.IsNullOrEmpty(assetThemeFile))
                {
                    // 引き渡されてないときはテスト用
                    abfName = "CDThemePackTheme000.unity3d";
                }
                else
                {
                    abfName = assetThemeFile;
                }

                string url = DefineURL.AssetBundleURL + "chocobodungeon/" + abfName;
                Utility.Log("AssetBundleURL : " + url);

                // Yielding the WWW suspends the coroutine until the download or cache read has
                // finished, after which error or assetBundle can be read.
                WWW www = WWW.LoadFromCacheOrDownload(url, assetThemeVer);
                yield return www;

                if (www.error == null)
                {
                    assetTheme = www.assetBundle;
                }
                else
                {
                    Utility.Log(www.error);
                    Utility.Log("AssetBundle Load Error");
                    ShowMapLoadRetryWindow();
                    // エラー終了
                    yield break;
                }
            }

            //共通アセットバンドル
            if (assetCommon == null)
            {
                string abfName = string.Empty;
                if (string.IsNullOrEmpty(assetCommonFile))
                {
                    // 引き渡されてないときはテスト用
                    abfName = "CDCommonPack.unity3d";
                }
                else
                {
                    abfName = assetCommonFile;
                }

                string url = DefineURL.AssetBundleURL + "chocobodungeon/" + abfName;
                Utility.Log("AssetBundleURL : " + url);

                WWW www = WWW.LoadFromCacheOrDownload(url, assetCommonVer);
                yield return www;

                if (www.error == null)
                {
                    assetCommon = www.assetBundle;
                }
                else
                {
                    Utility.Log(www.error);
                    Utility.Log("AssetBundle Load Error");
                    ShowMapLoadRetryWindow();
                    // エラー終了
                    yield break;
                }
            }

            // マップデータ保持用のマテリアル
            GameObject atlas = assetTheme.LoadAsset<GameObject>("ChoMC_Basic");
            // The theme bundle must contain ChoMC_Basic, an object carrying the chip UIAtlas, as
            // well as ChoMC_Data and ChoMC_Anim; every chip sprite and animation comes from these
            // three.
            chipAtlas = atlas.GetComponent<UIAtlas>();
            yield return 1;

            TextAsset chipJson = assetTheme.LoadAsset<TextAsset>("ChoMC_Data");
            ChipSaveData chipSave = JsonReader.Deserialize<ChipSaveData>(chipJson.text);
            ctd = chipSave.chip;
            yield return 1;

            TextAsset animJson = assetTheme.LoadAsset<TextAsset>("ChoMC_Anim");
            dicChipAnim = JsonReader.Deserialize<Dictionary<string, ChipAnim>>(animJson.text);
            yield return 1;

            GameObject resObj = assetCommon.LoadAsset<GameObject>("Chocobo_Common_00");
            yield return 1;

            // The common rig is cloned under goChocoboBody, and the ChoSsAnimMng on goChocoboBody
            // is initialised with material Cho_000. The effect manager on goChocoboEffect gets no
            // material until ChocoboEffectStart.
            GameObject ssobj = GameObject.Instantiate(resObj) as GameObject;
            ssobj.transform.parent = goChocoboBody.transform;
            ssobj.transform.localPosition = new Vector3(0f, 0f, 0f);
            ssobj.transform.localScale = new Vector3(1f, 1f, 1f);
            chocoboSsAM = goChocoboBody.GetComponent<ChoSsAnimMng>();
            chocoboEffectSsAM = goChocoboEffect.GetComponent<ChoSsAnimMng>();
            Material chocoMat = assetCommon.LoadAsset<Material>("Cho_000");
            chocoboSsAM.Initialize(chocoMat);
            yield return 1;

            //モンスターとアイテム
            dicMapObjectAsset.Clear();
            dicMapObjectMat.Clear();

            //Common

            string[] assets = assetCommon.GetAllAssetNames();

            //モンスター
            foreach (string asName in assets)
            {
                // Asset names are full paths, so only the file name is used as the key. A name is
                // loaded only when it holds both the tag and the extension; the else-if chain puts
                // each name into one table at most, and ContainsKey skips names already present.
                string name = Path.GetFileName(asName);

                if (name.IndexOf("chocobomon") >= 0)
                {
                    if (name.IndexOf(".prefab") >= 0)
                    {
                        Utility.Log("Common prefab: " + name);
                        if (!dicMapObjectAsset.ContainsKey(name))
                        {
                            GameObject refObj = assetCommon.LoadAsset<GameObject>(name);
                            yield return 0;
                            if (refObj == null)
                            {
                                Utility.Log("Null Asset: " + name);
                            }
                            dicMapObjectAsset.Add(name, refObj);
                        }
                    }
                }
                else if (name.IndexOf("chomon") >= 0)
                {
                    if (name.IndexOf(".mat") >= 0)
                    {
                        Utility.Log("Common material: " + name);
                        if (!dicMapObjectMat.ContainsKey(name))
                        {
                            Material refMat = assetCommon.LoadAsset<Material>(name);
                            yield return 0;
                            if (refMat == null)
                            {
                                Utility.Log("Null Asset: " + name);
                            }
                            dicMapObjectMat.Add(name, refMat);
                        }
                    }
                }
                //エフェクト
                else if (name.IndexOf("chocoboeff") >= 0)
                {
                    if (name.IndexOf(".prefab") >= 0)
                    {
                        Utility.Log("Common prefab: " + name);
                        if (!dicEffectAsset.ContainsKey(name))
                        {
                            GameObject refObj = assetCommon.LoadAsset<GameObject>(name);
                            yield return 0;
                            if (refObj == null)
                            {
                                Utility.Log("Null Asset: " + name);
                            }
                            dicEffectAsset.Add(name, refObj);
                        }
                    }
                }
            }

            //Theme
            assets = assetTheme.GetAllAssetNames();
            // Theme object prefabs share a table with the common monster prefabs. A file name
            // already taken by the common bundle keeps the common asset.
            foreach (string asName in assets)
            {
                string name = Path.GetFileName(asName);

                if (name.IndexOf("chocoboobj") >= 0)
                {
                    if (name.IndexOf(".prefab") >= 0)
                    {
                        Utility.Log("Theme prefab: " + name);
                        if (!dicMapObjectAsset.ContainsKey(name))
                        {
                            GameObject refObj = assetTheme.LoadAsset<GameObject>(name);
                            yield return 0;
                            if (refObj == null)
                            {
                                Utility.Log("Null Asset: " + name);
                            }
                            dicMapObjectAsset.Add(name, refObj);
                        }
                    }
                }
            }

            // AnimLoad needs ctd and dicChipAnim from above, so it runs only after both are
            // loaded.
            AnimLoad();
            miniMap.Load();
            yield return 1;

            isLoaded = true;
        }

        // スプライトデータの作成
        chocoDir = 1;
        // From here on the code runs for every floor. The player faces front, the chip theme is
        // handed to mapData, and then chips, objects, shadow and mini map are built in that order.
        chocoboSsAM.ChangeAnim((int)eChocoboAnim.StayF, 0);

        mapData.chipTheme = ctd;

        yield return 1;

        // InitMap needs mapData from Db_MapDataSet and the chip atlas. miniMap.Init reads tfUpper,
        // so the viewport setters must already have run.
        InitMap(mapData.init_x, mapData.init_y);

        yield return 1;

        MapShadowReSize();

        miniMap.Init(mapData, tfUpper.localPosition.y);

        yield return 1;

        // With all_open set, the whole mini map is drawn. Otherwise the saved pixels for this
        // event, try and floor are restored, and any save request raised meanwhile is dropped.
        if (mapData.is_mini_map_all_open)
        {
            miniMap.AllDraw(mapData.init_x, mapData.init_y);
        }
        else
        {
            miniMap.LoadPix(eventID, tryNum, mapData.floor);
            isMiniMapSave = false;
        }

        yield return 1;

        miniMap.SetChocoboPix(mapData.init_x, mapData.init_y);

        MonsterCheck(mapData.init_x, mapData.init_y);

        // Map input is unlocked only once the fade-in has reached in_end.
        choFade.FadeInStart();
        while (choFade.GetStat != ChocoboFade.FadeStat.in_end)
        {
            yield return 1;
        }

        MapOperationEnable();

        // Uploads still queued from the previous floor are discarded at this point.
        dicMapCaptureUpload.Clear();

        ChocoboMonsterPopUp.btnEnable = true;
        ChocoboMiniMap.btnEnable = true;

        if (mCallback != null)
        {
            mCallback();
        }

        /* ここから下に処理を入れないこと */
    }

    /// <summary>
    /// The dialog's retry button calls MapLoadRetry by name on this object.
    /// </summary>
    void ShowMapLoadRetryWindow()
    {
        Utility.dispUtilityWindow(
            MenuCommon.WindowType.OK,
            "通信に失敗しました",
            new Vector2(0, 0),
            gameObject,
            "MapLoadRetry",//Yes　リトライ
            "リトライ",
            null,//No
            null,
            "いいえ",
            false,
            "プレミアムメモリアを返喚する",
            true
            );
    }

    /// <summary>
    /// Hides the dialog first, then restarts MapLoad by name; the routine skips any bundle already
    /// loaded.
    /// </summary>
    void MapLoadRetry()
    {
        Utility.HideUtilityWindow();
        StartCoroutine("MapLoad");
    }

    /// <summary>
    /// Creates controllers only if at least one chip in the theme animates. There is one controller
    /// per tag, and if a tag appears twice the first definition is kept.
    /// </summary>
    void AnimLoad()
    {
        bool flag = false;
        foreach (ChipData cd in ctd.dicMapChip.Values)
        {
            if (cd.attr.is_anim)
            {
                flag = true;
                break;
            }
        }

        // アニメーションする固定オブジェクトがなければ中止
        if (!flag) return;

        foreach (ChipAnim ca in dicChipAnim.Values)
        {
            if (!dicChipAnimCtrl.ContainsKey(ca.tag))
            {
                ChipAnimControll cac = new ChipAnimControll();
                cac.tag = ca.tag;
                cac.animIndex = 0;
                cac.frameNext = 0;
                cac.timeSinceLastFrameUpdate = 0;
                cac.lastTimeCheck = 0;
                cac.tmpChipAnim = ca;
                dicChipAnimCtrl.Add(ca.tag, cac);
            }
        }
    }

    /// <summary>
    /// A tag moves on one sprite once its elapsed real time in ms reaches frameNext, wraps at the
    /// end of sprList, and takes the new sprite's frame * 1000 / 60 as its next length, so frame 6
    /// lasts 100 ms. From index 0 and frameNext 0, the first call moves to index 1; because
    /// lastTimeCheck starts at 0, that call adds the whole realtimeSinceStartup, so the second call
    /// advances again.
    /// </summary>
    void AnimUpdate()
    {
        // アニメーションが無ければ中止
        if (dicChipAnimCtrl == null || dicChipAnimCtrl.Count <= 0) return;

        // タグ別コントロール更新
        foreach (ChipAnimControll cac in dicChipAnimCtrl.Values)
        {
            // 時間計算の更新
            cac.timeSinceLastFrameUpdate = Mathf.Max(0f, cac.timeSinceLastFrameUpdate);
            long tmp = (long)(cac.timeSinceLastFrameUpdate * 1000f);

            if (tmp >= cac.frameNext)
            {
                cac.timeSinceLastFrameUpdate = 0f;
                cac.animIndex = cac.animIndex + 1;
                if (cac.animIndex >= cac.tmpChipAnim.sprList.Count)
                {
                    cac.animIndex = 0;
                }
                cac.frameNext = (cac.tmpChipAnim.sprList[cac.animIndex].frame * 1000) / 60;
            }

            // 経過時間を計測しておく
            //UnityEngine.Time.captureFramerate 撮影用機能
            cac.timeSinceLastFrameUpdate += Mathf.Max(0f, Time.realtimeSinceStartup - cac.lastTimeCheck);
            cac.lastTimeCheck = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Turns a chip id into an animated or a static sprite object under goGrid, and returns null
    /// for an id the theme lacks. InitMap and CreateChip use the result at once, so every id in the
    /// map must exist in ctd.dicMapChip.
    /// </summary>
    GameObject chipInstance(int mcid)
    {
        if (ctd.dicMapChip.ContainsKey(mcid.ToString()))
        {
            if (ctd.dicMapChip[mcid.ToString()].attr.is_anim)
            {
                return chipAnimInstance(ctd.dicMapChip[mcid.ToString()].name);
            }
            else
            {
                return chipNoAnimInstance(ctd.dicMapChip[mcid.ToString()].name);
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Clones goOrg and sets the atlas sprite by name. goOrg must carry UISprite and
    /// ChocoboChipBtn, which the callers fetch.
    /// </summary>
    GameObject chipNoAnimInstance(string name)
    {
        GameObject res = GameObject.Instantiate(goOrg) as GameObject;
        res.transform.parent = goGrid.transform;

        UISprite sr = res.GetComponent<UISprite>();
        sr.atlas = chipAtlas;
        sr.spriteName = name;

        return res;
    }

    /// <summary>
    /// Adds a ChocoboChipAnim bound to the tag's shared controller. dicChipAnim must contain the
    /// sprite name and dicChipAnimCtrl its tag; AnimLoad only creates controllers when some chip
    /// animates.
    /// </summary>
    GameObject chipAnimInstance(string name)
    {
        GameObject res = GameObject.Instantiate(goOrg) as GameObject;
        res.transform.parent = goGrid.transform;

        ChocoboChipAnim sr = res.AddComponent<ChocoboChipAnim>();
        sr.chipAnim = dicChipAnim[name];
        sr.chipAnimCtrl = dicChipAnimCtrl[dicChipAnim[name].tag];
        sr.Set(chipAtlas);

        return res;
    }

    public void SetMapCameraDepth(float depth)
    {
        mapCamera.depth = depth;
    }
    public void SetUICameraDepth(float depth)
    {
        uiCamera.depth = depth;
    }

    /// <summary>
    /// 地図表示部分設定（上辺のみ指定 左辺」はWindowのフレームで決定）
    /// </summary>
    public void SetMapUpperPos(Transform upper)
    {
        // The bottom edge is always goAncBR here, and the resize runs one frame later through
        // IE_MapResize.
        tfUpper = upper;
        tfBottom = goAncBR.transform;//BRのみ対応

        StartCoroutine("IE_MapResize");
    }

    /// <summary>
    /// 地図表示サイズ設定（詳細指定）
    /// </summary>
    public void SetMapRect(Transform upper, Transform bottom)
    {
        tfUpper = upper;
        tfBottom = bottom;

        StartCoroutine("IE_MapResize");
    }

    // カメラ付けて保たないとダメなようだ
    IEnumerator IE_MapResize()
    {
        yield return 0;
        MapResize();
    }


    /// <summary>
    /// マップ表示部分
    /// </summary>
    void MapResize()
    {
        // Computes the viewport in normalized camera units. h is the screen height, bottom_y is
        // the map bottom measured from the screen bottom, and rect_h is the map height. With TL.y
        // 480, BR.y -480, bottom -380 and upper 300: h is 960, bottom_y 100, rect_h 200, rh is
        // (960-(480-200))/960 ≈ 0.708 and ry ≈ 0.104. The orthographic size is given the same rh.
        float h = goAncTL.transform.localPosition.y - goAncBR.transform.localPosition.y; ;
        Utility.Log("Screen height:" + h);

        float bottom_y = tfBottom.localPosition.y - goAncBR.transform.localPosition.y; ;

        float rect_h = tfUpper.localPosition.y - bottom_y;
        Utility.Log("Map Screen rect_h:" + rect_h);

        float rh = (h - (goAncTL.transform.localPosition.y - rect_h)) / h;
        float ry = bottom_y / h;
        Utility.Log("Map Screen bottom_y:" + bottom_y);

        mapCamera.rect = new Rect(0f, ry, 1f, rh);
        mapCamera.orthographicSize = rh;

        mapPad.SetPos(UIAnchor.Side.Right, tfBottom);

    }

    /// <summary>
    /// Scales the shadow to the map area plus 10 units on each axis, divided by 256; a horizontal
    /// span of 502 gives a scale of 2.
    /// </summary>
    void MapShadowReSize()
    {
        float w = (goAncBRMap.transform.localPosition.x - goAncTLMap.transform.localPosition.x + 10f) / 256;
        float h = (tfUpper.localPosition.y - tfBottom.localPosition.y + 10f) / 256;

        mapShadow.transform.localScale = new Vector3(w, h, 1f);
    }

    /// <summary>
    /// Converts a pixel offset to a cell index. Negative values have 1 subtracted after the integer
    /// division, so x 100 gives 1 and x -10 gives -1.
    /// </summary>
    int[] PosToChip(int x, int y)
    {
        int cx, cy;
        if (x >= 0)
        {
            cx = x / chipSize_X;
        }
        else
        {
            cx = (x / chipSize_X) - 1;
        }
        if (y >= 0)
        {
            cy = y / chipSize_Y;
        }
        else
        {
            cy = (y / chipSize_Y) - 1;
        }

        return new int[2] { cx, cy };
    }

    /// <summary>
    /// マップの初期化
    /// </summary>
    void InitMap(int cx, int cy)
    {
        // Builds the odd-sized window of chips centred on (cx, cy), then the objects for every map
        // cell, then places the player and shifts goGrid the opposite way.
        nowChipX = cx;
        nowChipY = cy;

        // The map width plus two extra cells. Example: a 576 span gives 720, which is 10 columns,
        // made odd to 11; since 11*72 - 720 = 72 is below 144, two more are added. That gives 13
        // columns, chip_lim_x 936, and a window starting 6 columns left of cx.
        draw_w = goAncBRMap.transform.localPosition.x - goAncTLMap.transform.localPosition.x + 144f;

        w_num = (int)draw_w / chipSize_X;
        if (w_num % 2 == 0) w_num += 1;
        if ((w_num * chipSize_X) - draw_w < chipSize_X * 2) w_num += 2;

        // The same rule applies vertically: a 504 span gives 648, which is 9 rows and already odd;
        // 9*72 - 648 = 0 is below 144, so h_num becomes 11.
        draw_h = goAncTLMap.transform.localPosition.y - goAncBRMap.transform.localPosition.y + 144f;

        h_num = (int)draw_h / chipSize_Y;
        if (h_num % 2 == 0) h_num += 1;
        if ((h_num * chipSize_Y) - draw_h < chipSize_Y * 2) h_num += 2;

        // 奇数にしないと切れ目が出来る
        if (w_num % 2 == 0) w_num += 1;
        if (h_num % 2 == 0) h_num += 1;

        //端点取得
        chip_lim_x = w_num * chipSize_X;
        chip_lim_y = h_num * chipSize_Y;

        int h_w = w_num / 2;
        int h_h = h_num / 2;

        int s_x = cx - h_w;
        int s_y = cy - h_h;
        int tx, ty;
        string grid_name;
        GameObject gridChip;
        // The key check skips cells that already have a chip, so overlapping calls never create
        // duplicates.
        for (int y = 0; y < h_num; y++)
        {
            ty = s_y + y;
            for (int x = 0; x < w_num; x++)
            {
                tx = s_x + x;

                grid_name = "Chip" + tx + "_" + ty;

                if (!dicGoChip.ContainsKey(grid_name))
                {
                    //場所だけセットして生成
                    gridChip = chipInstance(GetMCID_AtChip(tx, ty));
                    gridChip.transform.localPosition = GetChipPos(tx, ty);
                    gridChip.transform.localScale = new Vector3(chipScale_X, chipScale_Y, 1f);
                    gridChip.name = grid_name;
                    gridChip.GetComponent<ChocoboChipBtn>().SetChipID(tx, ty);

                    dicGoChip.Add(grid_name, gridChip);
                }
            }
        }

        // Objects are made for the whole map, not just the window, so the later SetMapObject calls
        // from CreateChip return early on their key check.
        for (int y = 0; y < mapData.height; y++)
        {
            for (int x = 0; x < mapData.width; x++)
            {
                SetMapObject(x, y);
            }
        }

        // The player sits at the cell corner (cx*72, -cy*72), and goGrid is moved by the negated
        // position, so the player's on-screen place stays fixed while the grid scrolls.
        goChocobo.transform.localPosition = new Vector3(cx * chipSize_X, (-cy * chipSize_Y), goChocobo.transform.localPosition.z);
        goGrid.transform.localPosition = new Vector3(-goChocobo.transform.localPosition.x, -goChocobo.transform.localPosition.y, 0f);
    }

    int GetMCID_AtChip(int cx, int cy)
    {
        return mapData.GetChipID(cx, cy);
    }

    /// <summary>
    /// Runs after DestroyChip freed cells and adds one line of chips on the leading edge: a column
    /// of h_num cells for horizontal movement, or a row of w_num cells for vertical movement.
    /// Example for ScrollSpd.x &gt; 0 with the player at x 720 and chip_lim_x 936: cx is 1188,
    /// which PosToChip turns into column 16, the rightmost column of a 13-wide window centred on
    /// column 10.
    /// </summary>
    void CreateChip()
    {
        float cx, cy;
        int tmpcx;
        int tmpcy;
        int[] pts;
        string grid_name;
        GameObject gridChip;
        int tx, ty;

        int ctx, cty;
        if (ScrollSpd.x > 0f)
        {
            if (isDestroyChip)
            {
                cx = goChocobo.transform.localPosition.x + (chip_lim_x / 2f);
                // The row is measured downward, so the player's y is negated. With the player on
                // row 10 (y -720) and chip_lim_y 936, cy is 324, PosToChip gives 4, and the column
                // covers rows 4 to 16.
                cy = -(goChocobo.transform.localPosition.y) - (chip_lim_y / 2f) + chipSize_Y;
                pts = PosToChip((int)cx, (int)cy);
                tmpcx = pts[0];
                tmpcy = pts[1];

                for (int y = 0; y < h_num; y++)
                {
                    ctx = 0;
                    cty = tmpcy + y;

                    tx = tmpcx + ctx;
                    ty = cty;
                    grid_name = "Chip" + tx + "_" + ty;

                    if (!dicGoChip.ContainsKey(grid_name))
                    {
                        //場所だけセットして生成
                        gridChip = chipInstance(GetMCID_AtChip(tx, ty));
                        gridChip.transform.localPosition = GetChipPos(tx, ty);
                        gridChip.transform.localScale = new Vector3(chipScale_X, chipScale_Y, 1f);
                        gridChip.name = grid_name;
                        gridChip.GetComponent<ChocoboChipBtn>().SetChipID(tx, ty);

                        dicGoChip.Add(grid_name, gridChip);
                    }

                    // For cells whose object InitMap already created, this returns at once on the
                    // key check.
                    SetMapObject(tx, ty);
                }
            }
        }

        if (ScrollSpd.x < 0f)
        {
            if (isDestroyChip)
            {
                // Left edge: with the player at x 720 this gives 324, which is column 4, the
                // leftmost column of the window.
                cx = goChocobo.transform.localPosition.x - (chip_lim_x / 2f) + chipSize_X;
                cy = -(goChocobo.transform.localPosition.y) - (chip_lim_y / 2f) + chipSize_Y;
                pts = PosToChip((int)cx, (int)cy);
                tmpcx = pts[0];
                tmpcy = pts[1];

                for (int y = 0; y < h_num; y++)
                {
                    ctx = 0;
                    cty = tmpcy + y;

                    tx = tmpcx + ctx;
                    ty = cty;
                    grid_name = "Chip" + tx + "_" + ty;

                    if (!dicGoChip.ContainsKey(grid_name))
                    {
                        gridChip = chipInstance(GetMCID_AtChip(tx, ty));
                        gridChip.transform.localPosition = GetChipPos(tx, ty);
                        gridChip.transform.localScale = new Vector3(chipScale_X, chipScale_Y, 1f);
                        gridChip.name = grid_name;
                        gridChip.GetComponent<ChocoboChipBtn>().SetChipID(tx, ty);

                        dicGoChip.Add(grid_name, gridChip);
                    }

                    SetMapObject(tx, ty);
                }
            }
        }

        if (ScrollSpd.y > 0f)
        {
            if (isDestroyChip)
            {
                cx = goChocobo.transform.localPosition.x - (chip_lim_x / 2f) + chipSize_X;
                // Here y keeps the grid's upward sign, so PosToChip returns a negative row that is
                // negated below. With the player on row 10 (y -720) and chip_lim_y 936, cy is
                // -252, PosToChip gives -4, and the new row is 4, the top of the window.
                cy = goChocobo.transform.localPosition.y + (chip_lim_y / 2f);
                pts = PosToChip((int)cx, (int)cy);
                tmpcx = pts[0];
                tmpcy = pts[1];

                for (int x = 0; x < w_num; x++)
                {
                    cty = -tmpcy;
                    ctx = tmpcx + x;

                    tx = ctx;
                    ty = cty;
                    grid_name = "Chip" + tx + "_" + ty;

                    if (!dicGoChip.ContainsKey(grid_name))
                    {
                        //場所だけセットして生成
                        gridChip = chipInstance(GetMCID_AtChip(tx, ty));
                        gridChip.transform.localPosition = GetChipPos(tx, ty);
                        gridChip.transform.localScale = new Vector3(chipScale_X, chipScale_Y, 1f);
                        gridChip.name = grid_name;
                        gridChip.GetComponent<ChocoboChipBtn>().SetChipID(tx, ty);

                        dicGoChip.Add(grid_name, gridChip);
                    }

                    SetMapObject(tx, ty);
                }
            }
        }

        if (ScrollSpd.y < 0f)
        {
            if (isDestroyChip)
            {
                cx = goChocobo.transform.localPosition.x - (chip_lim_x / 2f) + chipSize_X;
                // Bottom edge: with the player on row 10, cy is -1116, PosToChip gives -16, and
                // after negation the new row is 16.
                cy = goChocobo.transform.localPosition.y - (chip_lim_y / 2f) + chipSize_Y;
                pts = PosToChip((int)cx, (int)cy);
                tmpcx = pts[0];
                tmpcy = pts[1];

                for (int x = 0; x < w_num; x++)
                {
                    cty = -tmpcy;
                    ctx = tmpcx + x;

                    tx = ctx;
                    ty = cty;
                    grid_name = "Chip" + tx + "_" + ty;

                    if (!dicGoChip.ContainsKey(grid_name))
                    {
                        //場所だけセットして生成
                        gridChip = chipInstance(GetMCID_AtChip(tx, ty));
                        gridChip.transform.localPosition = GetChipPos(tx, ty);
                        gridChip.transform.localScale = new Vector3(chipScale_X, chipScale_Y, 1f);
                        gridChip.name = grid_name;
                        gridChip.GetComponent<ChocoboChipBtn>().SetChipID(tx, ty);

                        dicGoChip.Add(grid_name, gridChip);
                    }

                    SetMapObject(tx, ty);
                }
            }
        }
    }

    /// <summary>
    /// Chip sprites sit half a cell left of and above the object position for the same cell, at z
    /// 100 unless another depth is passed, as the markers do with -250.
    /// </summary>
    Vector3 GetChipPos(int cx, int cy, float z = 100f)
    {
        //y増加と共に前面へ
        return new Vector3(cx * chipSize_X - (chipSize_X / 2), -cy * chipSize_Y + (chipSize_Y / 2), z);
    }

    /// <summary>
    /// z falls by 2 per row, so lower rows are drawn in front; row 3 with z -1 gives -7. While
    /// moving, the player uses -(row*2)-2, one unit in front of objects on its target row.
    /// </summary>
    Vector3 GetObjPos(int cx, int cy, float z = 100f)
    {
        //y増加と共に前面へ
        return new Vector3(cx * chipSize_X, -cy * chipSize_Y, (-cy * 2) + z);
    }

    /// <summary>
    /// Creates at most one object per cell. Bosses and enemies share one common prefab, items take
    /// a theme prefab named from their icon, and the other types use fixed theme prefabs; start,
    /// non and any other type create nothing.
    /// </summary>
    void SetMapObject(int x, int y)
    {
        MapObjectType type = mapData.GetObjType(x, y);

        string objPrefabName = "MapObj_" + x + "_" + y;
        if (dicGoMapObj.ContainsKey(objPrefabName))
        {
            return;
        }

        string tmpAsset = string.Empty;
        AssetBundle tmpAssetBundle = null;

        switch (type)
        {
            case MapObjectType.boss:
                tmpAssetBundle = assetCommon;
                tmpAsset = "chocobomon_common_00.prefab";//ボスのみだだけのAssetBundle名
                break;
            case MapObjectType.enemy:
                tmpAssetBundle = assetCommon;
                tmpAsset = "chocobomon_common_00.prefab";//ザコのみだだけのAssetBundle名
                break;
            case MapObjectType.item:
                tmpAssetBundle = assetTheme;
                tmpAsset = GetItemAnimName(x, y);
                break;
            case MapObjectType.treasure:
                tmpAssetBundle = assetTheme;
                tmpAsset = "chocoboobj_basic_003_00.prefab";
                break;
            case MapObjectType.transfer:
                tmpAssetBundle = assetTheme;
                tmpAsset = "chocoboobj_basic_001_00.prefab";
                break;
            case MapObjectType.stairway:
                tmpAssetBundle = assetTheme;
                tmpAsset = "chocoboobj_basic_002_00.prefab";
                break;
            case MapObjectType.trap:
                tmpAssetBundle = assetTheme;
                tmpAsset = "chocoboobj_basic_004_00.prefab";
                break;
            case MapObjectType.non:
                break;
            case MapObjectType.start:
                break;
        }

        if (tmpAssetBundle == null || string.IsNullOrEmpty(tmpAsset)) return;

        GameObject tmpObj;
        // Prefabs the MapLoad scan did not pick up are loaded now and cached, even when the load
        // returns null.
        if (dicMapObjectAsset.ContainsKey(tmpAsset))
        {
            tmpObj = dicMapObjectAsset[tmpAsset];
        }
        else
        {
            tmpObj = tmpAssetBundle.LoadAsset<GameObject>(tmpAsset);
            dicMapObjectAsset.Add(tmpAsset, tmpObj);
            Utility.Log("LoadAsset :" + tmpAsset);
        }

        // A goMapObjParent clone under goGrid carries the ChoSsAnimMng, and the prefab clone
        // becomes its child.
        GameObject mapObj = GameObject.Instantiate(goMapObjParent) as GameObject;
        mapObj.transform.parent = goGrid.transform;
        mapObj.transform.localPosition = GetObjPos(x, y, -1f);//カメラ位置）
        mapObj.transform.localScale = new Vector3(1f, 1f, 1f);
        mapObj.name = objPrefabName;

        ChoSsAnimMng ssam = mapObj.GetComponent<ChoSsAnimMng>();
        if (!dicMapObjectSsMng.ContainsKey(objPrefabName))
        {
            dicMapObjectSsMng.Add(objPrefabName, ssam);
        }
        GameObject ssobj = GameObject.Instantiate(tmpObj) as GameObject;
        ssobj.transform.parent = mapObj.transform;
        ssobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        ssobj.transform.localScale = new Vector3(1f, 1f, 1f);
        ssobj.name = objPrefabName + "_child";

        if (!dicGoMapObj.ContainsKey(objPrefabName))
        {
            dicGoMapObj.Add(objPrefabName, mapObj);
        }

        string matName = string.Empty;
        tmpAssetBundle = null;
        const int initAnimID = 0;
        int animID = initAnimID;

        // The boss uses chomon_003 on the last floor and chomon_002 on earlier ones. Enemies use
        // chomon_001 when checkQuestLv returns 2 and chomon_000 otherwise; both start at animation
        // 1. Treasure marked invalid starts at animation 1, and every other case starts at 0 with
        // no material.
        switch (type)
        {
            case MapObjectType.boss:
                tmpAssetBundle = assetCommon;

                if (mapData.floor == maxFloor)
                {
                    matName = "chomon_003.mat";
                }
                else
                {
                    matName = "chomon_002.mat";
                }
                animID = 1;
                break;
            case MapObjectType.enemy:
                if (checkQuestLv(x, y) == 2)
                {
                    matName = "chomon_001.mat";//待ち伏せ
                }
                else
                {
                    matName = "chomon_000.mat";//通常モンスター
                }
                tmpAssetBundle = assetCommon;
                animID = 1;
                break;
            case MapObjectType.treasure:
                if (mapData.GetMapObj(x, y) != null)
                {
                    if (mapData.GetMapObj(x, y).isInvalid)
                    {//宝箱は未開封
                        animID = 1;
                    }
                }
                break;
            case MapObjectType.non:
                break;
            case MapObjectType.transfer:
                break;
            case MapObjectType.trap:
                break;
            case MapObjectType.start:
                break;
            case MapObjectType.stairway:
                break;
            case MapObjectType.item:
                break;
        }

        Material tmpmat = null;
        if (tmpAssetBundle != null && !string.IsNullOrEmpty(matName))
        {
            if (dicMapObjectMat.ContainsKey(matName))
            {
                tmpmat = dicMapObjectMat[matName];
            }
            else
            {
                tmpmat = tmpAssetBundle.LoadAsset<Material>(matName);
                dicMapObjectMat.Add(matName, tmpmat);
                Utility.Log("LoadAsset :" + matName);
            }
        }

        // Types without a material pass null to Initialize.
        dicMapObjectSsMng[objPrefabName].Initialize(tmpmat);
        dicMapObjectSsMng[objPrefabName].ChangeAnim(animID, 0);
    }

    /// <summary>
    /// Builds chocoboobj_basic_&lt;icon&gt;.prefab from the item's icon name. An unknown id or an
    /// empty icon name logs a warning and uses the fixed default prefab.
    /// </summary>
    string GetItemAnimName(int x, int y)
    {
        int itemType = mapData.GetObjID(x, y);

        if (dicMapItem.ContainsKey(itemType))
        {
            string tmp = dicMapItem[itemType].GetIconName();
            if (!string.IsNullOrEmpty(tmp))
            {
                return "chocoboobj_basic_" + tmp + ".prefab";
            }
        }
        Debug.LogWarning("This is empty item id=" + itemType);
        return "chocoboobj_basic_005_00_00.prefab";
    }

    /// <summary>
    /// Returns 0 unless the cell holds a visible enemy with a battle entry; then it returns 2 when
    /// that battle's vsLevel is above the party level, and 1 otherwise.
    /// </summary>
    int checkQuestLv(int x, int y)
    {
        //待ち伏せチェック
        if (MasterData.QuestBattleChocoboData == null) return 0;

        MapObjectType type = mapData.GetObjType(x, y);
        if (type != MapObjectType.enemy) return 0;

        //出現判定
        if (!mapData.GetMapObj(x, y).isExist) return 0;

        int id = mapData.GetMapObj(x, y).objId;
        if (!MasterData.QuestBattleChocoboData.ContainsKey(id)) return 0;

        // Adds the levels of the enabled slots among the five and always divides by 5; levels 10
        // and 20 with three slots disabled give 6.
        int mylv = 0;
        for (int i = 0; i < 5; i++)
        {
            if (GameResData.player[i].enable)
            {
                mylv += GameResData.player[i].lv;
            }
        }
        mylv = mylv / 5;

        if (MasterData.QuestBattleChocoboData[id].vsLevel > mylv)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Re-evaluates every object cell after a won battle. Cells where checkQuestLv returns 0 are
    /// left alone; the others get the ambush or normal enemy material and restart animation 1. The
    /// avoid cell is skipped because BattleEndClearCtrl plays its defeat animation next.
    /// </summary>
    void ResetEnemyIcon(int avoid_x, int avoid_y)
    {
        foreach (KeyValuePair<string, ChoSsAnimMng> kvp in dicMapObjectSsMng)
        {
            string[] tmp_str = kvp.Key.Split('_');
            int x = int.Parse(tmp_str[1]);
            int y = int.Parse(tmp_str[2]);

            if (x == avoid_x && y == avoid_y) continue;

            string matName;
            int lvFlg = checkQuestLv(x, y);
            if (lvFlg == 2)
            {
                matName = "chomon_001.mat";//待ち伏せ
            }
            else if (lvFlg == 1)
            {
                matName = "chomon_000.mat";//通常モンスター
            }
            else
            {
                continue;
            }

            Material tmpmat = null;
            if (dicMapObjectMat.ContainsKey(matName))
            {
                tmpmat = dicMapObjectMat[matName];
            }
            else
            {
                tmpmat = assetCommon.LoadAsset<Material>(matName);
                dicMapObjectMat.Add(matName, tmpmat);
                Utility.Log("LoadAsset :" + matName);
            }

            kvp.Value.Initialize(tmpmat);
            kvp.Value.ChangeAnim(1, 0);
        }
    }

    /// <summary>
    /// Keeps chips whose 72x72 box overlaps the window, shrunk by one cell on each side, around the
    /// player, and destroys the rest. Names are collected first because a Dictionary cannot be
    /// changed while it is being enumerated.
    /// </summary>
    void DestroyChip()
    {
        float t_left = goChocobo.transform.localPosition.x - (chip_lim_x / 2f) + chipSize_X;
        float t_right = goChocobo.transform.localPosition.x + (chip_lim_x / 2f) - chipSize_X;
        float t_upper = goChocobo.transform.localPosition.y + (chip_lim_y / 2f) - chipSize_Y;
        float t_bottom = goChocobo.transform.localPosition.y - (chip_lim_y / 2f) + chipSize_Y;

        lisDtryName.Clear();

        isDestroyChip = false;
        foreach (GameObject go in dicGoChip.Values)
        {
            Vector3 tmp = go.transform.localPosition;

            float left = tmp.x;
            float right = tmp.x + chipSize_X;
            float upper = tmp.y;
            float bottom = tmp.y - chipSize_Y;

            if (t_left <= right && t_right >= left && t_upper >= bottom && t_bottom <= upper)
            {
                continue;
            }

            lisDtryName.Add(go.name);

            if (!isDestroyChip)
            {
                isDestroyChip = true;
            }
        }

        foreach (string dty_name in lisDtryName)
        {
            GameObject go = dicGoChip[dty_name];
            dicGoChip.Remove(dty_name);
            Destroy(go);
        }
    }

    /// <summary>
    /// Used before leaving a floor. It destroys every chip and map object and empties the animation
    /// manager table, again collecting names before removal.
    /// </summary>
    void DestroyChipAll()
    {
        lisDtryName.Clear();
        foreach (GameObject go in dicGoChip.Values)
        {
            lisDtryName.Add(go.name);
        }
        foreach (string dty_name in lisDtryName)
        {
            GameObject go = dicGoChip[dty_name];
            dicGoChip.Remove(dty_name);
            Destroy(go);
        }

        lisDtryName.Clear();
        foreach (GameObject go in dicGoMapObj.Values)
        {
            lisDtryName.Add(go.name);
        }
        foreach (string dty_name in lisDtryName)
        {
            GameObject go = dicGoMapObj[dty_name];
            dicGoMapObj.Remove(dty_name);
            Destroy(go);
        }

        dicGoChip.Clear();
        dicGoMapObj.Clear();
        dicMapObjectSsMng.Clear();
    }

    /// <summary>
    /// Breadth-first search over the map grid from the player's cell to the selected cell, followed
    /// by a walk back along falling distances that fills movStack. It leaves the stack empty when
    /// the search is refused or fails, and shows a red marker for unreachable taps.
    /// </summary>
    public void routeSearch(bool isTap = true)
    {
        if (!isTapOK)
        {
            return;
        }
        if (!isReCrickOK)
        {
            return;
        }

        Utility.Log("Strat Chip : X=" + nowChipX + " : Y=" + nowChipY);
        Utility.Log("select Chip : X=" + selectChipX + " : Y=" + selectChipY);

        // The stack is cleared before the moving check. A tap during a walk therefore drops the
        // rest of the route, and the player stops on the cell it is entering.
        movStack.Clear();

        if (is_choco_move) return;

        goSelect.SetActive(false);
        goDNSelect.SetActive(false);

        // 同じチップなら処理しない
        if (nowChipX == selectChipX && nowChipY == selectChipY) return;

        // If the target tile is not passable, the red marker appears only for real taps; MoveTest
        // passes isTap false.
        int pchip_id = mapData.GetChipID(selectChipX, selectChipY);
        if (!ctd.dicMapChip[pchip_id.ToString()].attr.passable)
        {
            if (isTap)
            {
                TapRedActive();
            }
            return;
        }

        // tmpMap holds the search distance from the start, with 0 meaning unvisited. The start
        // keeps 0 and is never entered again, so its neighbours get 1.
        int[,] tmpMap = new int[mapData.width, mapData.height];

        for (int y = 0; y < mapData.height; y++)
        {
            for (int x = 0; x < mapData.width; x++)
            {
                tmpMap[x, y] = 0;
            }
        }

        int[,] tmpvec = new int[4, 2] {
            { -1,  0 },
            {  1,  0 },
            {  0, -1 },
            {  0,  1 }
        };

        int[] tmpChip = { nowChipX, nowChipY };

        Queue que = new Queue();
        que.Clear();
        que.Enqueue(tmpChip);

        //嘘ルート検索
        bool TF = false;
        while (que.Count > 0)
        {
            int[] qq = (int[])que.Dequeue();
            if (qq[0] == selectChipX && qq[1] == selectChipY)
            {
                TF = true;
                break;
            }
            for (int i = 0; i < 4; i++)
            {
                int tmpx = qq[0] + tmpvec[i, 0];
                int tmpy = qq[1] + tmpvec[i, 1];

                // 現在地だった場合通さない
                if (tmpx == nowChipX && tmpy == nowChipY)
                {
                    continue;
                }


                // A neighbour must be passable in the chip theme and, unless it is the target,
                // free of blocking objects per ObjPassable. Exempting the target lets a route end
                // on a chest, enemy, stairway or transfer, where ChocoboMove stops in front of it.
                int chip_id = mapData.GetChipID(tmpx, tmpy);
                if (!ctd.dicMapChip[chip_id.ToString()].attr.passable)
                {
                    continue;
                }

                // 目的地の場合ObjPassableチェックはしない（トレジャーボックスチェック回避）
                if (tmpx == selectChipX && tmpy == selectChipY)
                {
                }
                else
                {
                    if (!ObjPassable(tmpx, tmpy))
                    {
                        continue;
                    }
                }

                // The first visit wins, so each cell keeps its shortest distance.
                if (tmpMap[tmpx, tmpy] == 0)
                {
                    que.Enqueue(new int[2] { tmpx, tmpy });
                    tmpMap[tmpx, tmpy] = tmpMap[qq[0], qq[1]] + 1;
                }
            }
        }

        //ゴールへ行けないところには移動しない
        if (TF == false)
        {
            if (isTap)
            {
                TapRedActive();
            }
            return;
        }

        // Walks back from the target to any neighbour whose distance is one lower, pushing each
        // one, until distance 1 is reached; ties go to the first match in tmpvec order. Example:
        // start (2,2), target (4,2) on open floor. (3,2) has 1 and (4,2) has 2, so (4,2) is pushed
        // and then (3,2), and Pop walks (3,2) and then (4,2).
        movStack.Push(new int[] { selectChipX, selectChipY });

        int cstep = tmpMap[selectChipX, selectChipY];
        int maxstep = cstep;
        int[] chipcnt = { selectChipX, selectChipY };
        for (int i = 0; i < maxstep; i++)
        {
            if (cstep == 1) break;
            for (int ii = 0; ii < 4; ii++)
            {
                int tmpx = chipcnt[0] + tmpvec[ii, 0];
                int tmpy = chipcnt[1] + tmpvec[ii, 1];

                if (tmpMap[tmpx, tmpy] == cstep - 1)
                {
                    movStack.Push(new int[] { tmpx, tmpy });

                    chipcnt[0] = tmpx;
                    chipcnt[1] = tmpy;
                    cstep = cstep - 1;

                    break;
                }
            }
        }

        // ルート検索完了
        if (!gotoNextFloor)
        {
            // The looping target marker appears only for taps outside a confirmed stairway or
            // transfer walk.
            if (isTap)
            {
                PlayPointAnim();
            }
        }

        // ボタン連連打予防
        isReCrickOK = false;
        StartCoroutine("ReclickFlgSet");
    }

    /// <summary>
    /// Each yield of a plain value waits one frame, so new routes are refused for five frames.
    /// </summary>
    IEnumerator ReclickFlgSet()
    {
        int ka = 0;
        while (ka < 5)
        {
            ka++;

            yield return ka;
        }

        isReCrickOK = true;
    }

    /// <summary>
    /// Plays the marker once and restarts PlayPointAnimCtrl, which calls back here when the clip
    /// ends, so the marker loops until EndPointAnim stops that coroutine. Stopping by name works
    /// only because it was started by name.
    /// </summary>
    void PlayPointAnim()
    {
        goSelect.SetActive(true);
        goSelect.transform.localPosition = GetChipPos(selectChipX, selectChipY, -250f);
        goSelect.GetComponent<Animation>().wrapMode = WrapMode.Once;
        goSelect.GetComponent<Animation>().Play();
        StopCoroutine("PlayPointAnimCtrl");
        StartCoroutine("PlayPointAnimCtrl");
    }

    IEnumerator PlayPointAnimCtrl()
    {
        while (goSelect.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        PlayPointAnim();
    }

    /// <summary>
    /// Ends the loop but lets the current play finish before the marker is hidden.
    /// </summary>
    void EndPointAnim()
    {
        StopCoroutine("PlayPointAnimCtrl");
        StartCoroutine("EndPointAnimCtrl");
    }

    IEnumerator EndPointAnimCtrl()
    {
        while (goSelect.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }
        goSelect.SetActive(false);
    }

    /// <summary>
    /// Shows the red marker on the refused target and starts TapRedEnd, which hides it when the
    /// clip ends.
    /// </summary>
    void TapRedActive()
    {
        goDNSelect.SetActive(true);
        goDNSelect.transform.localPosition = GetChipPos(selectChipX, selectChipY, -250f); ;
        goDNSelect.GetComponent<Animation>().wrapMode = WrapMode.Once;
        goDNSelect.GetComponent<Animation>().Play();
        StartCoroutine("TapRedEnd");
    }

    IEnumerator TapRedEnd()
    {
        if (!goDNSelect.activeSelf)
        {
            yield break;
        }
        while (goDNSelect.GetComponent<Animation>().isPlaying)
        {
            yield return 1;
        }
        goDNSelect.SetActive(false);
    }

    /// <summary>
    /// True while a step is running or route cells are still queued.
    /// </summary>
    public bool isChocoboMove
    {
        get
        {
            if (is_choco_move != true && movStack.Count <= 0) return false;
            return true;
        }
    }

    /// <summary>
    /// One movement tick per frame. When idle with an empty stack, it runs the arrival work once
    /// (is_choco_stop) and posts pending pickups. With cells queued, it pops the next one, triggers
    /// the current cell's action, and then either starts a step or stops in front of a blocking
    /// cell and triggers that cell instead.
    /// </summary>
    void ChocoboMove()
    {
        // ムービング中じゃなかったら
        if (is_choco_move != true)
        {
            // 移動スタックが空か調べる
            if (movStack.Count <= 0)
            {
                // Arrival on the last route cell: the player turns to the stored facing, and the
                // cell is triggered with isRideOn true, which is where stairway and transfer act.
                // Neighbouring enemies are then shown and the target marker is stopped.
                if (is_choco_stop)
                {
                    if (!isDebug)
                    {
                        ChocoboUI.Instance.setEnabled(true);
                    }

                    is_choco_stop = false;
                    ChangeChocomoAnimStay(true);

                    ObjectActionStart(nowChipX, nowChipY, true);

                    MonsterCheck(nowChipX, nowChipY);

                    EndPointAnim();
                }

                // The upload runs after the arrival trigger above, so pickups made by the ItemGet
                // or TreasureBoxOpen it started are already queued.
                if (isItemGet)
                {
                    isItemGet = false;

                    GetItemUpload();
                }

                return;
            }

            // 移動先を取得
            nextBlock = (int[])movStack.Pop();

            // 進む方向
            int sx = nextBlock[0] - nowChipX;
            // sx is +1 for right and -1 for left. sy is flipped so +1 means up the screen (row
            // index falling), which makes the next cell (nowChipX + sx, nowChipY - sy).
            int sy = -(nextBlock[1] - nowChipY);

            force_stop = false;

            // 行動開始オブジェクの存在確認
            if (ObjPassable(nowChipX, nowChipY))
            {
                // Leaving a passable cell fires its action, for example picking up an item there.
                // ItemGet runs up to its first yield inside this call and may set force_stop,
                // which the next check reads.
                ObjectActionStart(nowChipX, nowChipY);
            }

            // The step starts when the next cell can be entered and force_stop is not set, or in
            // any case while gotoNextFloor is set; that second case is how the player walks onto a
            // confirmed stairway or transfer.
            if ((ObjRideOn(nowChipX + sx, nowChipY - sy) && !force_stop) || gotoNextFloor)
            {
                spd = ChocoboMovSpd * ChocoboMovSpdMag;
                // The cap keeps one tick from moving more than a cell.
                if ((int)spd > chipSize_X)
                {
                    spd = chipSize_X;
                }
                is_choco_move = true;

                if (!isDebug)
                {
                    ChocoboUI.Instance.setEnabled(false);
                }

                // With movframeNext 0, the first tick happens later in this same call.
                movframeNext = 0;
                movtimeSinceLastFrameUpdate = 0;
                movlastTimeCheck = 0;
                isMovFrame = false;

                ScrollSpd = new Vector3(sx * spd, sy * spd, 0f);

                ChangeChocomoAnim(sx, sy, false);
            }
            else
            {
                // 停止
                movStack.Clear();
                // Blocked: the route is dropped, and the player turns toward the blocking cell
                // unless force_stop is set. That cell's action then runs with isRideOn false,
                // which opens a chest or asks the stairway or transfer question.
                spd = 0f;
                is_choco_move = false;
                is_choco_stop = false;

                if (!isDebug)
                {
                    ChocoboUI.Instance.setEnabled(true);
                }

                ScrollSpd = Vector3.zero;

                if (!force_stop)
                {
                    ChangeChocomoAnim(sx, sy, true);
                }

                ObjectActionStart(nowChipX + sx, nowChipY - sy);

                MonsterCheck(nowChipX, nowChipY);

                EndPointAnim();
            }
        }

        // 動いているか、移動量が０以外
        if (is_choco_move && spd > 0f)
        {
            // 時間計算の更新
            movtimeSinceLastFrameUpdate = Mathf.Max(0f, movtimeSinceLastFrameUpdate);
            // Each time 16 ms of real time has built up, one tick is allowed. The player moves by
            // ScrollSpd with z set from the target row, goGrid moves by the negated position, and
            // the enemy pop-ups are dismissed.
            long tmp = (long)(movtimeSinceLastFrameUpdate * 1000f);

            if (tmp >= movframeNext)
            {
                movtimeSinceLastFrameUpdate = 0f;
                // Ticks after the first wait 16 ms.
                movframeNext = 16;
                //移動可能状態へ
                isMovFrame = true;
            }

            // 経過時間を計測しておく
            //UnityEngine.Time.captureFramerate 撮影用機能
            movtimeSinceLastFrameUpdate += Mathf.Max(0f, Time.realtimeSinceStartup - movlastTimeCheck);
            movlastTimeCheck = Time.realtimeSinceStartup;

            if (isMovFrame)
            {
                isMovFrame = false;

                // モンスター吹きだしの消去
                MonsterPopUpDestroy();

                // スクロール
                goChocobo.transform.localPosition = new Vector3(
                    goChocobo.transform.localPosition.x + ScrollSpd.x,
                    goChocobo.transform.localPosition.y + ScrollSpd.y,
                    -(nextBlock[1] * 2) - 2
                    );
                goGrid.transform.localPosition = new Vector3(-goChocobo.transform.localPosition.x, -goChocobo.transform.localPosition.y, 0f);

                // リミットチェック
                distance += spd;
                // After 72 units of travel (9 ticks at speed 8) the step ends. The player snaps to
                // the exact corner of the new cell, which absorbs any overshoot when spd does not
                // divide 72; nowChip is then updated and is_choco_stop tells the next call to
                // continue or finish.
                bool flg = false;
                if (ScrollSpd.x != 0f)
                {
                    if (distance >= (float)chipSize_X)
                    {
                        flg = true;
                    }
                }
                if (ScrollSpd.y != 0f)
                {
                    if (distance >= (float)chipSize_X)
                    {
                        flg = true;
                    }
                }

                if (flg == true)
                {
                    distance = 0f;
                    is_choco_move = false;
                    is_choco_stop = true;

                    nowChipX = nextBlock[0];
                    nowChipY = nextBlock[1];

                    miniMap.SetChocoboPix(nowChipX, nowChipY);

                    // 細部調整
                    goChocobo.transform.localPosition = new Vector3(nowChipX * chipSize_X, -nowChipY * chipSize_Y, goChocobo.transform.localPosition.z);
                    goGrid.transform.localPosition = new Vector3(-goChocobo.transform.localPosition.x, -goChocobo.transform.localPosition.y, 0f);
                }

                // 画面外のスプライトを削除
                DestroyChip();
                // 次に表示するスプライトを作成
                CreateChip();

                // Chip recycling runs on every tick after the move. ScrollSpd is zeroed only after
                // CreateChip, so CreateChip still sees the direction of the finished step.
                if (flg == true)
                {
                    ScrollSpd = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// Picks the facing from the dominant axis. Right sets chocoDir 3 and StayR, left 2 and StayL,
    /// up (sy &gt; 0) 0 and StayB, and down or no movement 1 and StayF; ChangeChocomoAnimStay reads
    /// the same chocoDir codes.
    /// </summary>
    void ChangeChocomoAnim(int sx, int sy, bool stay)
    {
        eChocoboAnim eca = eChocoboAnim.StayF;

        // 移動方向を取得
        if (Mathf.Abs(sx) > Mathf.Abs(sy))
        {
            if (sx > 0)
            {
                chocoDir = 3;
                if (stay)
                {
                    eca = eChocoboAnim.StayR;
                }
                else
                {
                    eca = eChocoboAnim.StayR;
                }
            }
            else
            {
                chocoDir = 2;
                if (stay)
                {
                    eca = eChocoboAnim.StayL;
                }
                else
                {
                    eca = eChocoboAnim.StayL;
                }
            }
        }
        else
        {
            if (sy > 0)
            {
                chocoDir = 0;
                if (stay)
                {
                    eca = eChocoboAnim.StayB;
                }
                else
                {
                    eca = eChocoboAnim.StayB;
                }
            }
            else
            {
                chocoDir = 1;
                if (stay)
                {
                    eca = eChocoboAnim.StayF;
                }
                else
                {
                    eca = eChocoboAnim.StayF;
                }
            }
        }

        chocoboSsAM.ChangeAnim((int)eca, 0);
    }

    /// <summary>
    /// Applies the idle animation for the facing stored in chocoDir; a value outside 0 to 3 falls
    /// back to StayF.
    /// </summary>
    void ChangeChocomoAnimStay(bool stay)
    {
        eChocoboAnim eca = eChocoboAnim.StayF;

        switch (chocoDir)
        {
            case 0:
                if (stay)
                {
                    eca = eChocoboAnim.StayB;
                }
                else
                {
                    eca = eChocoboAnim.StayB;
                }
                break;
            case 1:
                if (stay)
                {
                    eca = eChocoboAnim.StayF;
                }
                else
                {
                    eca = eChocoboAnim.StayF;
                }
                break;
            case 2:
                if (stay)
                {
                    eca = eChocoboAnim.StayL;
                }
                else
                {
                    eca = eChocoboAnim.StayL;
                }
                break;
            case 3:
                if (stay)
                {
                    eca = eChocoboAnim.StayR;
                }
                else
                {
                    eca = eChocoboAnim.StayR;
                }
                break;
        }

        chocoboSsAM.ChangeAnim((int)eca, 0);
    }

    /// <summary>
    /// Creates a pop-up over each enemy or boss on the four neighbouring cells, once per cell,
    /// until MonsterPopUpDestroy clears the table.
    /// </summary>
    void MonsterCheck(int x, int y)
    {
        if (!isMonsterCheck) return;

        int[,] tmpvec = new int[4, 2] {
            { -1,  0 },
            {  1,  0 },
            {  0, -1 },
            {  0,  1 }
        };

        for (int i = 0; i < 4; i++)
        {
            int tx = x + tmpvec[i, 0];
            int ty = y + tmpvec[i, 1];

            MapObjectType type = mapData.GetObjType(tx, ty);

            if (type == MapObjectType.enemy || type == MapObjectType.boss)
            {
                string objPrefabName = "monPop_" + tx + "_" + ty;
                if (dicMonPopUp.ContainsKey(objPrefabName))
                {
                    continue;
                }

                GameObject mapObj = GameObject.Instantiate(goMonPopUp) as GameObject;
                mapObj.transform.parent = goGrid.transform;
                mapObj.transform.localPosition = GetObjPos(tx, ty, -100f);
                mapObj.transform.localScale = new Vector3(1f, 1f, 1f);
                mapObj.name = objPrefabName;

                ChocoboMonsterPopUp mp = mapObj.GetComponent<ChocoboMonsterPopUp>();
                mp.Init(mapData.GetObjID(tx, ty), objPrefabName);
                dicMonPopUp.Add(objPrefabName, mapObj);

                mp.InCheckAnim();
            }
        }
    }

    /// <summary>
    /// Starts each pop-up's out animation and empties the table without destroying the objects
    /// here.
    /// </summary>
    void MonsterPopUpDestroy()
    {
        if (dicMonPopUp.Count <= 0) return;

        foreach (GameObject go in dicMonPopUp.Values)
        {
            ChocoboMonsterPopUp cmp = go.GetComponent<ChocoboMonsterPopUp>();
            cmp.OutCheckAnim();
        }
        dicMonPopUp.Clear();
    }

    /// <summary>
    /// Used by routeSearch for cells along a route and by ChocoboMove before leaving a cell.
    /// Treasure, boss, transfer, enemy and stairway block; non, trap, start and item do not; any
    /// other value blocks.
    /// </summary>
    bool ObjPassable(int x, int y)
    {
        MapObjectType type = mapData.GetObjType(x, y);

        switch (type)
        {
            case MapObjectType.treasure:
            case MapObjectType.boss:
            case MapObjectType.transfer:
            case MapObjectType.enemy:
            case MapObjectType.stairway:
                return false;
            case MapObjectType.non:

            case MapObjectType.trap://アニメして元に戻るので通行可に
            case MapObjectType.start:
            case MapObjectType.item://アイテムだけは乗ってもOK
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same table as ObjPassable, but asked about the next cell before each step; the two need to
    /// stay in step for routes and walking to agree.
    /// </summary>
    bool ObjRideOn(int x, int y)
    {
        MapObjectType type = mapData.GetObjType(x, y);

        switch (type)
        {
            case MapObjectType.treasure:
            case MapObjectType.boss:
            case MapObjectType.transfer:
            case MapObjectType.enemy:
            case MapObjectType.stairway:
                return false;
            case MapObjectType.non:

            case MapObjectType.trap://アニメして元に戻るので通行可に
            case MapObjectType.start:
            case MapObjectType.item://アイテムだけは乗ってもOK
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the cell's action and records the cell in actionChip. Items and treasure start
    /// coroutines. Stairway and transfer act directly when isRideOn is true (the player is on them)
    /// and otherwise ask for confirmation. Non and start return before the log.
    /// </summary>
    void ObjectActionStart(int x, int y, bool isRideOn = false)
    {
        isMonsterCheck = true;

        MapObjectType type = mapData.GetObjType(x, y);

        actionChipX = x;
        actionChipY = y;

        switch (type)
        {
            case MapObjectType.boss:
            case MapObjectType.enemy:
                break;
            case MapObjectType.item:
                StartCoroutine("ItemGet");
                break;
            case MapObjectType.treasure:
                StartCoroutine("TreasureBoxOpen");
                break;
            case MapObjectType.trap:
                break;
            case MapObjectType.stairway:
                if (isRideOn)
                {
                    StartCoroutine("NextFloor");
                }
                else
                {
                    StartCoroutine(CheckNextFloor(type));
                }
                isMonsterCheck = false;
                break;
            case MapObjectType.transfer:
                if (isRideOn)
                {
                    TeleportStart();
                }
                else
                {
                    StartCoroutine(CheckNextFloor(type));
                }
                isMonsterCheck = false;
                break;
            case MapObjectType.non:
            case MapObjectType.start:
                return;
        }
        Utility.Log("ObjectActionStart : X=" + x + ", Y=" + y + " : Type=" + type);
    }

    /// <summary>
    /// Locks input, waits ten frames, then shows a yes/no dialog whose buttons call StartNextFloor
    /// or SelectNo by name. Types other than stairway and transfer end the routine before any
    /// dialog.
    /// </summary>
    IEnumerator CheckNextFloor(MapObjectType type)
    {
        MapOperationDisable();

        string message = string.Empty;
        switch (type)
        {
            case MapObjectType.stairway:
                message = "次の層へ進みますか？";
                break;
            case MapObjectType.transfer:
                message = "脱出しますか？";
                break;
            default:
                yield break;
        }

        int ka = 0;
        while (ka < 10)
        {
            ka++;

            yield return 1;
        }

        Utility.dispUtilityWindow(
            MenuCommon.WindowType.YES_NO,
            message,
            new Vector2(0, 0),
            gameObject,
            "StartNextFloor",//Yes
            "はい",
            gameObject,//No
            "SelectNo",
            "いいえ",
            false,
            "プレミアムメモリアを返喚する",
            true
            );
    }

    /// <summary>
    /// routeSearch needs isTapOK and isReCrickOK, so input is unlocked just for the call and locked
    /// again for the walk. gotoNextFloor lets the route end on the cell stored in actionChip.
    /// </summary>
    void StartNextFloor()
    {
        MapOperationEnable();

        gotoNextFloor = true;
        selectChipX = actionChipX;
        selectChipY = actionChipY;
        routeSearch();

        MapOperationDisable();

        Utility.HideUtilityWindow();
    }
    void SelectNo()
    {
        MapOperationEnable();
        Utility.HideUtilityWindow();
    }

    /// <summary>
    /// Clears gotoNextFloor and fades out. It then waits until API_Access.AccessSemaphore is clear,
    /// tears down chips, objects and the mini map texture, and hands over through OnEventMapClear;
    /// in debug mode it also loads the next test floor.
    /// </summary>
    IEnumerator NextFloor()
    {
        gotoNextFloor = false;

        choFade.InitFadeOut();
        choFade.FadeOutStrat();
        SoundDrv.PlaySe("se2573");

        while (choFade.GetStat != ChocoboFade.FadeStat.out_end)
        {
            yield return 1;
        }

        while (API_Access.AccessSemaphore)
        {
            yield return 1;
        }

        DestroyChipAll();
        miniMap.DestroyTex();

        OnEventMapClear();

        //Debug
        if (isDebug)
        {
            DebugMapInit(null);
        }
    }

    /// <summary>
    /// stat is cast to eBattleEndStat: 0 clear, 1 dead, 2 revive, 3 escape. Escape unlocks input at
    /// once, requests a mini map save and clears the pop-ups; the others run coroutines.
    /// </summary>
    public void BattleEnd(int stat)
    {
        switch ((eBattleEndStat)stat)
        {
            case eBattleEndStat.clear:
                StartCoroutine("BattleEndClearCtrl");
                break;
            case eBattleEndStat.dead:
                StartCoroutine("BattleEndDeadCtrl");
                break;
            case eBattleEndStat.revive:
                StartCoroutine("BattleEndReviveCtrl");
                break;
            case eBattleEndStat.escape:
                Utility.Log("BattleEnd escape");
                MapOperationEnable();

                isMiniMapSave = true;
                ChocoboMonsterPopUp.InitSelectID();
                MonsterPopUpDestroy();
                break;
        }
    }

    /// <summary>
    /// Enable also hides the black mask, while Disable leaves the mask as it is.
    /// </summary>
    public void MapOperationEnable()
    {
        isTapOK = true;
        isReCrickOK = true;
        SetActiveMask(false);
        ChocoboMonsterPopUp.btnEnable = true;
        ChocoboMiniMap.btnEnable = true;
        if (!isDebug)
        {
            ChocoboUI.Instance.setEnabled(true);
        }
    }

    public void MapOperationDisable()
    {
        isTapOK = false;
        isReCrickOK = false;
        ChocoboMonsterPopUp.btnEnable = false;
        ChocoboMiniMap.btnEnable = false;
        if (!isDebug)
        {
            ChocoboUI.Instance.setEnabled(false);
        }
    }

    /// <summary>
    /// After a win, the enemy icons are refreshed, and after 30 frames the fought cell's object is
    /// marked gone, plays its defeat animation once and is removed. Then the mini map marker is
    /// redrawn, OnEventAfterBattleAnimEnd is called, and input is unlocked.
    /// </summary>
    IEnumerator BattleEndClearCtrl()
    {
        isMiniMapSave = true;

        MapOperationDisable();

        int x = (int)battlePos.z;
        int y = (int)battlePos.w;

        ResetEnemyIcon(x, y);

        int cnt = 0;
        while (cnt < 30)
        {
            cnt++;
            yield return 1;
        }

        MapObjectType type = mapData.GetObjType(x, y);
        // The object is marked as not existing in mapData before its animation starts.
        mapData.SetMapObjExist(x, y, false);
        string objPrefabName = "MapObj_" + x + "_" + y;
        int animid = 2;

        // A boss plays animation 3 and an enemy animation 2, each once. Any other type, transfer
        // included, only unlocks input and ends.
        switch (type)
        {
            case MapObjectType.boss:
                animid = 3;
                SoundDrv.PlaySe("se2580");
                break;
            case MapObjectType.enemy:
                animid = 2;
                SoundDrv.PlaySe("se2579");
                break;
            case MapObjectType.transfer:
            default:
                MapOperationEnable();
                yield break;
        }

        if (dicMapObjectSsMng.ContainsKey(objPrefabName))
        {
            // The wait begins one frame after ChangeAnim and then polls IsPlay each frame before
            // the object is removed.
            dicMapObjectSsMng[objPrefabName].ChangeAnim(animid, 1);

            yield return 0;
            while (dicMapObjectSsMng[objPrefabName].IsPlay())
            {
                yield return 0;
            }

            RemoveMapObject(objPrefabName);
        }

        miniMap.SetChocoboPix(nowChipX, nowChipY);
        OnEventAfterBattleAnimEnd((int)eBattleEndStat.clear);

        MapOperationEnable();
    }

    /// <summary>
    /// Plays Die once and hands over with the dead status; input stays locked within this routine.
    /// </summary>
    IEnumerator BattleEndDeadCtrl()
    {
        MapOperationDisable();

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.Die, 1);
        SoundDrv.PlaySe("se2576");
        yield return 0;
        while (chocoboSsAM.IsPlay())
        {
            yield return 0;
        }

        OnEventAfterBattleAnimEnd((int)eBattleEndStat.dead);
    }

    /// <summary>
    /// Plays Die, then effect chocoboeff_010 on the effect layer, then Revival, waiting out each
    /// one. It then sets the standing pose before handing over with the revive status.
    /// </summary>
    IEnumerator BattleEndReviveCtrl()
    {
        MapOperationDisable();

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.Die, 1);
        SoundDrv.PlaySe("se2576");
        yield return 0;
        while (chocoboSsAM.IsPlay())
        {
            yield return 0;
        }

        ChocoboEffectStart("chocoboeff_010.prefab", 0, 1);
        SoundDrv.PlaySe("se2577");
        yield return 0;
        while (chocoboEffectSsAM.IsPlay())
        {
            yield return 0;
        }
        ChocoboEffectDestroy();

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.Revival, 1);
        SoundDrv.PlaySe("se2578");
        yield return 0;
        while (chocoboSsAM.IsPlay())
        {
            yield return 0;
        }

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.StandF, 0);

        OnEventAfterBattleAnimEnd((int)eBattleEndStat.revive);
    }

    /// <summary>
    /// Replaces any current effect. It returns false without playing when MapLoad found no prefab
    /// of that name among the common bundle's chocoboeff prefabs; otherwise the effect manager is
    /// initialised with no material and plays playTimes times.
    /// </summary>
    bool ChocoboEffectStart(string effectName, int animID, int playTimes = 1)
    {
        ChocoboEffectDestroy();

        if (!dicEffectAsset.ContainsKey(effectName)) return false;

        GameObject tmpObj = dicEffectAsset[effectName];

        GameObject tmpGO = GameObject.Instantiate(tmpObj) as GameObject;
        tmpGO.transform.parent = goChocoboEffect.transform;
        tmpGO.transform.localPosition = new Vector3(0f, 0f, 0f);
        tmpGO.transform.localScale = new Vector3(1f, 1f, 1f);
        tmpGO.name = "effect_child";

        chocoboEffectSsAM.Initialize(null);
        chocoboEffectSsAM.ChangeAnim(animID, playTimes);

        return true;
    }

    /// <summary>
    /// Counts down over the children present now. Unity defers Destroy to the end of the frame, so
    /// childCount does not change during the loop.
    /// </summary>
    void ChocoboEffectDestroy()
    {
        int childs = goChocoboEffect.transform.childCount;
        if (childs > 0)
        {
            for (int i = childs - 1; i >= 0; i--)
            {
                Destroy(goChocoboEffect.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Runs to completion inside StartCoroutine because it never yields a value. It does nothing
    /// for a missing or already invalid chest, an id not in dicMapItem, or when
    /// OnEventItemLimitCheck returns 0 or less. Otherwise it marks the chest invalid, queues the
    /// upload, plays animation 1 and reports the item.
    /// </summary>
    IEnumerator TreasureBoxOpen()
    {
        int x = actionChipX;
        int y = actionChipY;

        if (mapData.GetMapObj(x, y) == null) yield break;
        if (mapData.GetMapObj(x, y).isInvalid) yield break;

        int id = mapData.GetObjID(x, y);

        if (dicMapItem.ContainsKey(id))
        {
            if (OnEventItemLimitCheck(dicMapItem[id].kind, dicMapItem[id].item_id) <= 0)
            {//取得個数上限
                yield break;
            }
        }
        else
        {
            yield break;
        }

        MapOperationDisable();

        mapData.SetMapObjInvalid(x, y, true);

        if (!dicMapCaptureUpload.ContainsKey(x + "_" + y))
        {
            MapObjectCaptureUpload c_up = new MapObjectCaptureUpload(x, y);
            dicMapCaptureUpload.Add(x + "_" + y, c_up);
        }

        string objPrefabName = "MapObj_" + x + "_" + y;
        if (dicMapObjectSsMng.ContainsKey(objPrefabName))
        {
            dicMapObjectSsMng[objPrefabName].ChangeAnim(1, 0);
            SoundDrv.PlaySe("se2572");
        }

        if (dicMapItem.ContainsKey(id))
        {
            OnEventItemGet(dicMapItem[id].kind, dicMapItem[id].item_id);
        }

        isItemGet = true;

        MapOperationEnable();

    }

    /// <summary>
    /// The item is removed from the map and queued for upload before any effect plays. isItemGet is
    /// set before the first yield, so an arrival upload in the same ChocoboMove call already
    /// includes it.
    /// </summary>
    IEnumerator ItemGet()
    {
        int x = actionChipX;
        int y = actionChipY;

        int id = mapData.GetObjID(x, y);

        if (dicMapItem.ContainsKey(id))
        {
            // Kind 25 skips the limit check. It also sets force_stop, starts the joy animation and
            // plays its effect to the end, while other kinds report through OnEventItemGet at
            // once.
            if (dicMapItem[id].kind != 25)
            {//通貨以外のみ判定
                if (OnEventItemLimitCheck(dicMapItem[id].kind, dicMapItem[id].item_id) <= 0)
                {//取得個数上限
                    yield break;
                }
            }
        }
        else
        {
            yield break;
        }

        mapData.SetMapObjExist(x, y, false);
        string objPrefabName = "MapObj_" + x + "_" + y;
        RemoveMapObject(objPrefabName);

        Utility.Log("ItemGet ID=" + id);

        if (!dicMapCaptureUpload.ContainsKey(x + "_" + y))
        {
            MapObjectCaptureUpload c_up = new MapObjectCaptureUpload(x, y);
            dicMapCaptureUpload.Add(x + "_" + y, c_up);
        }
        isItemGet = true;

        bool effectOn = false;
        if (dicMapItem.ContainsKey(id))
        {
            switch (dicMapItem[id].kind)
            {
                case 25:
                    effectOn = true;
                    force_stop = true;
                    ChocoboJoyStart();
                    SoundDrv.PlaySe("se2582");
                    break;
                default:
                    SoundDrv.PlaySe("se2571");
                    break;
            }

            if (effectOn)
            {
                Utility.Log("Item Effect Start ID=" + dicMapItem[id].GetEffectName());
                ChocoboEffectStart("chocoboeff_" + dicMapItem[id].GetEffectName() + ".prefab", 0);
                yield return 0;
                while (chocoboEffectSsAM.IsPlay())
                {
                    yield return 0;
                }
                ChocoboEffectDestroy();
            }
            else
            {
                OnEventItemGet(dicMapItem[id].kind, dicMapItem[id].item_id);
            }
        }
    }

    void ChocoboJoyStart()
    {
        StartCoroutine("JoyAnimCtrl");
    }

    /// <summary>
    /// Locks input while the Joy clip plays once, then stands and unlocks. It can run alongside
    /// effect coroutines that also lock and unlock input.
    /// </summary>
    IEnumerator JoyAnimCtrl()
    {
        MapOperationDisable();

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.Joy, 1);
        yield return 0;
        while (chocoboSsAM.IsPlay())
        {
            yield return 0;
        }

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.StandF, 0);

        MapOperationEnable();
    }

    void TrapStrat()
    {

    }

    /// <summary>
    /// Destroys the cell's object and forgets its animation manager; either step is skipped when
    /// its key is absent.
    /// </summary>
    void RemoveMapObject(string name)
    {
        if (dicGoMapObj.ContainsKey(name))
        {
            GameObject g = dicGoMapObj[name];
            dicGoMapObj.Remove(name);
            Destroy(g);
        }

        if (dicMapObjectSsMng.ContainsKey(name))
        {
            dicMapObjectSsMng.Remove(name);
        }
    }

    /// <summary>
    /// Finds the first item with this kind and item id. An unknown pair, or an item without
    /// effect_id, does nothing.
    /// </summary>
    public void ItemUse(int kind, int iid)
    {
        MapItem useItem = null;

        foreach (MapItem mi in dicMapItem.Values)
        {
            if (mi.kind == kind && mi.item_id == iid)
            {
                useItem = mi;
                break;
            }
        }

        if (useItem == null) return;

        if (string.IsNullOrEmpty(useItem.effect_id)) return;

        StartCoroutine(UseItemAnimCtrl(useItem));
    }

    /// <summary>
    /// If the effect exists, ChocoboItemData Type 6 also redraws the whole mini map and requests a
    /// save; the effect and the joy animation play together and the routine waits for the effect.
    /// Type 1 then teleports out with input still locked, while other types clear the effect and
    /// unlock input.
    /// </summary>
    IEnumerator UseItemAnimCtrl(MapItem useItem)
    {
        MapOperationDisable();

        if (ChocoboEffectStart("chocoboeff_" + useItem.GetEffectName() + ".prefab", 0))
        {
            if (MasterData.ChocoboItemData[useItem.item_id].Type == 6)
            {
                miniMap.AllDraw(nowChipX, nowChipY);
                isMiniMapSave = true;
            }
            SoundDrv.PlaySe("se2581");
            ChocoboJoyStart();
            yield return 0;
            while (chocoboEffectSsAM.IsPlay())
            {
                yield return 0;
            }
        }

        if (MasterData.ChocoboItemData[useItem.item_id].Type == 1)
        {
            TeleportStart();
        }
        else
        {
            ChocoboEffectDestroy();

            MapOperationEnable();
        }
    }

    void TeleportStart()
    {
        StartCoroutine("TransferCtrl");
    }

    /// <summary>
    /// Shows an OK dialog whose button calls TeleportStartWindowHide by name, which hides it and
    /// starts TransferCtrl.
    /// </summary>
    public void EventEndTeleportStart()
    {
        Utility.dispUtilityWindow(
           MenuCommon.WindowType.OK,
           "終了しました(仮)",
           new Vector2(0, 0),
           gameObject,
            "TeleportStartWindowHide",//Yes
            "OK",
           null,//No
           null,
           "いいえ",
           false,
           "プレミアムメモリアを返喚する",
           true
           );
    }

    void TeleportStartWindowHide()
    {
        Utility.HideUtilityWindow();
        TeleportStart();
    }

    /// <summary>
    /// Plays the teleport clip and waits 30 frames, then fades out. It waits until
    /// API_Access.AccessSemaphore is clear and tears down the floor; in debug mode it resets and
    /// reloads a test floor, otherwise it enters the result sequence.
    /// </summary>
    IEnumerator TransferCtrl()
    {
        MapOperationDisable();

        chocoboSsAM.ChangeAnim((int)eChocoboAnim.Teleport, 1);
        SoundDrv.PlaySe("se2574");
        yield return 0;
        while (chocoboSsAM.IsPlay())
        {
            yield return 0;
        }

        int cnt = 0;
        while (cnt < 30)
        {
            cnt++;
            yield return 1;
        }

        choFade.InitFadeOut();
        choFade.FadeOutStrat();

        while (choFade.GetStat != ChocoboFade.FadeStat.out_end)
        {
            yield return 1;
        }

        while (API_Access.AccessSemaphore)
        {
            yield return 1;
        }

        DestroyChipAll();
        miniMap.DestroyTex();

        if (isDebug)
        {
            gotoNextFloor = false;
            OnEventMapClear();
            DebugMapInit(null);
        }
        else
        {
            SeqList.ChocoboResult.EntryLoading();
        }

    }

    /// <summary>
    /// Routes to a cell offset from the player without tap markers. The same isTapOK and
    /// isReCrickOK gates apply as for taps.
    /// </summary>
    public void MoveTest(int x, int y)
    {
        selectChipX = nowChipX + x;
        selectChipY = nowChipY + y;
        routeSearch(false);
    }
}
