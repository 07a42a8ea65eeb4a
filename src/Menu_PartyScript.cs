/*
 * Holds the party menu's layout constants, cached references to its sub-windows, and the static
 * state that the party, fusion, alchemy, skill fusion, over-fusion and awakening screens pass to
 * one another. Awake finds every child window once by a fixed path and stores it in a static
 * field, and it wires the party preset tab buttons to methods on this object by name. Update runs
 * every frame: it swaps in the character illustration once assets finish loading, and it shows
 * tutorial cursors again once tutorial messages end. It also waits for each result effect to stop
 * playing. Each loadTexture_ coroutine starts an effect through playEffect, waits in
 * showEffectAfterLoad, then sets the isWaiting flag that Update watches before it returns to the
 * "Menu_Fusion" scene. ReturnFixParty and the tab handlers handle leaving a fixed party and
 * switching party presets.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Menu_PartyScript : BodyMenuBase
{
    // アイテム描画位置
    public static readonly Vector3 RecipeItemBasePosition = new Vector3(0.0f, 145.0f, 0);	// レシピアイテムの一番最初の位置
	/// <summary>
	/// If row n is placed at the base plus n times this step, row 2 lands at y = 145 + 2 × (-100) =
	/// -55.
	/// </summary>
	public static readonly float RecipeItemSetOffsetHeight = -100.0f;						// 縦（次へ）
    
    // アイテム描画位置（錬金）
    public static readonly Vector3 AlchemyRecipeItemBasePosition = new Vector3(0.0f, 145.0f, 0);	// レシピアイテムの一番最初の位置
	/// <summary>
	/// Same values as the normal recipe list, kept as separate fields so the alchemy list can be
	/// moved without shifting the fusion list.
	/// </summary>
	public static readonly float AlchemyRecipeItemSetOffsetHeight = -100.0f;						// 縦（次へ）

    // 素材欄描画位置（合成・超越共通）
    public static readonly Vector3 FusionMaterialItemBasePosition = new Vector3(-210.0f, -60.0f, 0);// 素材リストの一番最初の位置
	/// <summary>
	/// x is a rightward step of 105 and y a downward step of 100 from
	/// FusionMaterialItemBasePosition, so the cell to the right of the first one sits at x = -210 +
	/// 105 = -105.
	/// </summary>
	public static readonly Vector3 FusionMaterialItemSetInterval = new Vector3(105.0f, -100.0f, 0);	// 何個ごとに折り返すか

    // 素材欄描画位置（錬金術）
    public static readonly Vector3 ExAlchemyMaterialItemBasePosition = new Vector3(-210.0f, -150.0f, 0);// 素材リストの一番最初の位置

    // ステータスページ
    public static readonly Vector3 StatusPage1BasePosition = new Vector3(0, 0, 0);
    /// <summary>
    /// The status pages are 600 apart on x, which is exactly the span between StatusPageMoveMax (0)
    /// and StatusPageMoveMin (-600).
    /// </summary>
    public static readonly Vector3 StatusPage2BasePosition = new Vector3(600, 0, 0);
    public static readonly Vector3 StatusPage3BasePosition = new Vector3(1200, 0, 0);
	public static readonly Vector3 StatusPage4BasePosition = new Vector3(1800, 0, 0);
	public static readonly Vector3 StatusPage5BasePosition = new Vector3(2400, 0, 0);
	/// <summary>
	/// statusPageMove is meant to stay between this 0 and StatusPageMoveMin; -600 shifts the view
	/// by one page width.
	/// </summary>
	public static readonly float   StatusPageMoveMax = 0;
    public static readonly float   StatusPageMoveMin = -600; 
    /// <summary>
    /// If this is applied once per frame, a full 600-unit slide takes 600 / 60 = 10 frames.
    /// </summary>
    public static readonly float   StatusPageMoveSpeed = 60;
    
    // 錬金用エラーメッセージ再配置
    public static readonly Vector3 AlchemyErrorTextPosition = new Vector3(-74.0f, 6.0f, -80.0f);	// エラー位置X=-74,Y=6.0
    /// <summary>
    /// The special alchemy error text sits lower and further right than the normal one, while z
    /// stays at -80.
    /// </summary>
    public static readonly Vector3 ExAlchemyErrorTextPosition = new Vector3(-55.0f, -50.0f, -80.0f);	// エラー位置X=-55,Y=-50.0
    
    // オブジェクト
    static GameObject menuPartyScriptObject;
    /// <summary>
    /// These fields are static and are filled in Awake, so if a second instance runs Awake it
    /// overwrites them, and every static accessor then sees that instance's objects.
    /// </summary>
    static GameObject partyTopMenuObject;
    static GameObject partyOrganizeRootObject;
    static GameObject slotEquipEditMenuObject;
    static GameObject recipeListObject;
    static GameObject recipeListParent;
    static GameObject recipeItemTemplate;
    static GameObject exFusionMenuObject;
    static GameObject exFusionPowerUpObject;
    static GameObject exFusionSlotPlusObject;
    static GameObject exFusionItemTemplate;
    static GameObject exFusionItemsParent;
    static GameObject exFusionGilCost;
    static GameObject exFusionErrorText;
    static GameObject exFusionStartButton;
    static GameObject alchemyRecipeListObject;
    static GameObject alchemyRecipeListParent;
    static GameObject alchemyRecipeItemTemplate;
    static GameObject alchemyMenuObject;
    static GameObject alchemyPowerUpObject;
    static GameObject alchemySlotPlusObject;
    static GameObject alchemyItemTemplate;
    static GameObject alchemyItemsParent;
    /// <summary>
    /// Awake clears this list and then fills it with exactly six labels, where index i is the
    /// Element_i cost label. Clearing first stops a repeated Awake from piling up stale entries.
    /// </summary>
    static List<GameObject> alchemyElementCost = new List<GameObject>();
    static GameObject alchemyErrorText;
    static GameObject alchemyStartButton;
    static GameObject startingQuestObject;
    static GameObject execFusionObject;
    static GameObject execAlchemyObject;
    static GameObject skillFusionRecipeListObject;
    static GameObject skillFusionRecipeListParent;
    static GameObject skillFusionRecipeItemTemplate;
    static GameObject skillFusionMenuObject;
    static GameObject statusPage1Object;
    static GameObject statusPage2Object;
    static GameObject overFusionMenuObject;
    static GameObject fusionTopMenuObject;      // 合成呼び出しの一番最初のウィンドウ
    static GameObject alchemyTopMenuObject;     // 錬金呼び出しの一番最初のウィンドウ
    static GameObject skillFusionTopMenuObject; // スキル継承呼び出しの一番最初のウインドウ
    static GameObject premiumSkillFusionMenuObject; // プレミアムスキル習得の素材ウインドウ
    static GameObject overFusionTopMenuObject;  // 超越呼び出しの一番最初のウィンドウ 
    static GameObject plusFusionMenuObject;     // ＋ボタンの素材ウィンドウ
    static GameObject mysticTopMenuObject;  // 覚醒呼び出しの一番最初のウィンドウ 
    
    static string      selectItemID;
    static bool        isSetRemoveButton;
    static bool        isSetRemoveButtonBlack;
    static bool        isPartyMemberFront;
    /// <summary>
    /// Update reads getGid() from this character when loading the illustration, so it must be set
    /// before loadCharaIllust is turned on.
    /// </summary>
    static u_character selectStatusDetail;
    
    // 武器マスタリー
    public WeaponMasteryTop      weaponMasteryTop;
    public WeaponMasteryMaterial weaponMasteryMaterial;
    
    // コスモス用プレミアムスキル呼び出し
    public GameObject cosmosPremiumTop;         // 一番最初に移動対象となるオブジェクト
    public GameObject cosmosPremiumTemplate;    // テンプレートとなるコピー元オブジェクト
    /// <summary>
    /// An instance field, unlike the static windows above, so it is not shared between instances.
    /// </summary>
    private List<GameObject> cosmosPremiumPageObject = new List<GameObject>(); // リソースロード後のオブジェクト内容を保有
    
    /// <summary>
    /// Found under slotEquipEditMenuObject in Awake, so each page depends on that window already
    /// being resolved.
    /// </summary>
    private static GameObject premiumPage1Object;
    private static GameObject premiumPage2Object;
    private static GameObject premiumPage3Object;
    private static GameObject premiumPage4Object;
    private static GameObject premiumPage5Object;
    private bool dispPageOne = true;
    private bool dispPremiumPageOne = true;
    private int cosmosPremiumPageNum = 0;
    private int dispCosmosPage = 0;
    
    private bool   tempMaterialKeepFlag = false;
    private bool   isCharacter = false;
    
    //マスタ再初期化フラグ
    public static bool               MatInitFlag = false;

    // 覚醒メニューオブジェクト群
    public Texture fusionTex;
    static GameObject mysticRecycleMenuObject;
    static GameObject plusUpItemTemplate;
    static GameObject plusUpItemsParent;
    static GameObject plusUpOverLimitObject;
    private u_character plusUpOverLimitMat;

    // エフェクト用テクスチャ
    public Texture  plusfusionTex;
    private List<Texture2D> effectTextureList = new List<Texture2D>();

    // ソートタイプ
    public enum CatalogSortType
    {
        /// <summary>
        /// The values are implicit, so DEFAULT is 0 and MYSTIC_RARITY is 11. Inserting a member
        /// renumbers every later one, which matters anywhere the int is saved.
        /// </summary>
        DEFAULT,
        LEVEL_HIGHNESS,
        LEVEL_LOWNESS,
		WEAPON_TYPE,
		LIMITSTEP,
		USERBOOK,
        ELEMENTARY_ATTRIBUTE,
        MAGIC_ATTRIBUTE,
        /* 覚醒管理ソート */
        MYSTIC_ELEMENTARY_ATTRIBUTE,
        MYSTIC_MAGIC_ATTRIBUTE,
        MYSTIC_WEAPON_TYPE,
        MYSTIC_RARITY
    };
    
    // フィルター保持用キー
    private static string catalogSortType_TempChara = string.Empty;
    /// <summary>
    /// These hold the sort settings separately for the character catalog and the item catalog, so
    /// switching between them can put back the last choice for each.
    /// </summary>
    private static string catalogSortType_TempItem  = string.Empty;
    // ソートタイブ
    private static CatalogSortType catalogSortType = CatalogSortType.DEFAULT;
    /// <summary>
    /// The reverse flag pairs with catalogSortType, and the _Temp copies save it per catalog in the
    /// same way as the keys above.
    /// </summary>
    private static bool catalogSortReverse = false;
    private static bool catalogSortReverse_TempChara = false;
    private static bool catalogSortReverse_TempItem  = false;
    // スキル合成エフェクト管理
    private static bool    isWaitingFusionEffect = false;
    /// <summary>
    /// A loadTexture_ coroutine sets each isWaiting flag once its effect root is visible, and
    /// Update clears it after every animation root has stopped. Fusion and ex-fusion share
    /// isWaitingFusionEffect, and both alchemy kinds share isWaitingAlchemyEffect.
    /// </summary>
    private static bool    isWaitingAlchemyEffect = false;
    private static bool    isWaitingSkillFusionEffect = false;
    private static bool    isWaitingOverFusionEffect = false;
    private static bool    isWaitingPremiumSkillFusionEffect = false;
    private static bool    isWaitingPlusFusionEffect = false;
    private static bool    isWaitingPlusFusionOverLimitEffect = false;
    
    /// <summary>
    /// The status screen opens on the weapon equip tab until something else sets this field.
    /// </summary>
    private StatusTabType statusTabMode = StatusTabType.EQUIP_WEAPON;
    private bool          isSkillFusionTarget = false;
    /// <summary>
    /// Only the class itself can write this value; outside code reads it through the get-only
    /// FusionSkillID.
    /// </summary>
    private static int    fusionSkillID = 0;
    /// <summary>
    /// ReturnFixParty clears IsEndless and IsEndlessReEntry, but it leaves IsExabattlia and
    /// IsChocoboDungeon as they are.
    /// </summary>
    public  static bool   IsExabattlia = false;
    public  static bool   IsEndless = false;
    public  static bool   IsEndlessReEntry = false;
    public  static bool   IsChocoboDungeon = false;
    // ソートフィルター初期化フラグ
    public static bool 	          IsInitializeFilter = false;
    
    // 立ち絵ロードキー
    private bool          loadCharaIllust = false;
    
    // ステータスページスライド処理用
    private float         statusPageMove = 0.0f;
    /// <summary>
    /// Tracks the slide of the premium skill pages, kept apart from the status page slide in
    /// statusPageMove.
    /// </summary>
    private float         premiumPageMove = 0.0f;
    
    // 通常物理錬金かの判定フラグ
    private bool          isNormalAlchemy = false;
    
    // 立ち絵を表示しない為のオブジェクトを一時保存
    public  List<GameObject> illustHideObject      = new List<GameObject>();
    public  List<GameObject> illustHideNoFriendObject  = new List<GameObject>();
    
    /// <summary>
    /// Per-instance flags that track which illustration and detail views are open on the party
    /// screens.
    /// </summary>
    bool isIllustMode              = false;
    bool isStartLeaderExtDispMode  = false;
    bool isStartFriendExtDispMode  = false;
    bool isEditLeaderExtDispMode   = false;
    bool isQuestStartEdit          = false;
    
    public static bool     IsYakata = false;
    /// <summary>
    /// ReturnFixParty turns off IsYakata and UseFixParty together before it reloads the normal
    /// party.
    /// </summary>
    public static bool     UseFixParty = false;
    
    /// <summary>
    /// Update waits until TutorialCommon.IsMsgEnd is true, then clears this flag and turns the
    /// shared tutorial cursor back on. It does this at most once per time the flag is set.
    /// </summary>
    private bool tutorialCommonCursorCheckFlag = false;
    
    // 再マスク起動時のカーソル再表示
    private static bool tutorialCursorCheckFlag = false;
    /// <summary>
    /// Update activates this object once the tutorial message ends and then sets it to null, so
    /// each stored cursor is shown again only once.
    /// </summary>
    private static GameObject tutorialCursorObject = null;
	
	// 覚醒管理
	private u_item recycleMatItem;

    #region ★Property★
    public static GameObject MenuPartyScriptObject
    {
        get { return menuPartyScriptObject; }
    }
    public static string SelectItemID
    {
        get { return selectItemID; }
        set { selectItemID = value; }
    }
    public static bool IsSetRemoveButton
    {
        get { return isSetRemoveButton; }
        set { isSetRemoveButton = value; }
    }
    public static bool IsSetRemoveButtonBlack
    {
        get { return isSetRemoveButtonBlack; }
        set { isSetRemoveButtonBlack = value; }
    }
    public static bool IsPartyMemberFront 
    { 
        get { return isPartyMemberFront; }
        set { isPartyMemberFront = value; }
    }
    
    /// <summary>
    /// Update uses this character's gid to pick the illustration atlas and sprite names.
    /// </summary>
    public static u_character SelectStatusDetail
    {
        get
        { 
            return selectStatusDetail; 
        }
        set
        {
            selectStatusDetail = value;
        }
    }
    /// <summary>
    /// Every loadTexture_ coroutine except the two alchemy ones calls FusionTarget.getGid(), so
    /// this must be non-null before any of them starts.
    /// </summary>
    public static u_character FusionTarget 
    { 
        get; 
        set; 
    }
    public static u_character OldFusionTarget 
    { 
        get; 
        set; 
    }
    public static List<m_recipe_fusion> FusionRecipeList
    {
        get;
        set;
    }
    public static u_item AlchemyTarget
    { 
        get; 
        set; 
    }
    public static u_item OldAlchemyTarget 
    { 
        get; 
        set; 
    }
    public static u_stock AlchemyTargetStock
    {
        get;
        set;
    }
    
    public static u_stock OldAlchemyTargetStock
    {
        get;
        set;
    }
    public static List<m_recipe_alchemy> AlchemyRecipeList
    {
        get;
        set;
    }
    public static int SelectRecipeIndex
    {
        get;
        set;
    }
        
    // 素材は必ず２つ、６スロットまで必要なため
    public static Dictionary<int, RecipeMaterial> MaterialBox
    {
        get;
        set;
    }
    
    // スキル継承を選択する一覧
    public static List<u_character> NonMaterialList_Character
    {
        get;
        set;
    }
    
    // 錬金を選択する一覧
    public static List<u_item> NonMaterialList_Item
    {
        get;
        set;
    }
    
    public static int SelectMaterialBoxIndex
    {
        get;
        set;
    }
    public static uint FusionCost
    {
        get;
        set;
    }
    public static List<uint> AlchemyCost
    {
        get;
        set;
    }
    /// <summary>
    /// Update reads this every frame to decide whether to watch ExFusionEffect or FusionEffect. It
    /// must keep the value it had when the coroutine started until isWaitingFusionEffect is
    /// cleared.
    /// </summary>
    public static bool IsExFusion
    {
        get;
        set;
    }
    /// <summary>
    /// Like IsExFusion, this picks SpAlchemyEffect or AlchemyEffect in Update, so it should not
    /// change while isWaitingAlchemyEffect is set.
    /// </summary>
    public static bool IsSpecialAlchemy
    {
        get;
        set;
    }
    
    // 素材選択時の一時保存用
    public static MasterData.RecipeItemKind SelectMatKind
    {
        get;
        set;
    }
    public static int SelectMatID
    {
        get;
        set;
    }
    public static int SelectMatParam
    {
        get;
        set;
    }
    
    // 素材の有無を判断
    public static bool IsNotEnoughMaterial
    {
        get;
        set;
    }

    // 売却価格等の保存
    public static int SellPrice
    {
        get;
        set;
    }

    public static int SellPoint
    {
        get;
        set;
    }
    
    // スロット切り替えに備え、素材更新時に使用する一次保存用
    public static Dictionary<int, RecipeMaterial> TempMaterialBox
    {
        get;
        set;
    }
    
    // スキル合成です。スキル合成だよスキル合成
    public static u_character SkillFusionMat
    {
        get;
        set;
    }
    
    public static u_item SkillFusionMatMaterial
    {
        get;
        set;
    }
    
    // ここから超越合成
    public static u_character OverFusionMat
    {
        get;
        set;
    }
    public static List<u_item> OverFusionMatMaterial
    {
        get;
        set;
    }
    
    public static int OverFusionExecNum
    {
        get;
        set;
    }
    
    // 超越合成は回数分の素材データを送信します
    // そのため、１回素材を取得した時に何回なら指定可能か記録しておく必要があります
    public static int OverFusionExecNumBefore
    {
        get;
        set;
    }
    
    // スキル継承の素材リスト
    public static List<u_item> PremiumSkillFusionMaterial
    {
        get;
        set;
    }
    
    // 継承するモノ次第で使用出来ないレシピ
    public static bool IsNoMaterialRecipe
    {
        get;
        set;
    }
    
    // 最初の案内役を選択するフラグ
    public static bool IsFirstGuestSelect
    {
        get;
        set;
    }
    
    // 編成として使用する配列
    public static List<m_yakata_memoria> FixParty
    {
        get;
        set;
    }
    
    // 再マスクかけた時にカーソルを再表示するかチェックフラグ
    public static bool TutorialCursorCheckFlag
    {
        // Setting this to true together with TutorialCursorObject makes Update show that object
        // again after the tutorial message ends.
        get
        {
            return tutorialCursorCheckFlag;
        }
        set
        {
            tutorialCursorCheckFlag = value;
        }
    }

    // 再マスクかけた時にカーソルを再表示するかチェックフラグ
    public static GameObject TutorialCursorObject
    {
        get
        {
            return tutorialCursorObject;
        }
        set
        {
            tutorialCursorObject = value;
        }
    }
    
    // no32371 メニュー再起動性対応
    // スキルIDを保存しておく
    public static int FusionSkillID
    {
        // Read-only from outside; only code inside the class assigns fusionSkillID.
        get { return fusionSkillID; }
    }

    /// <summary>
    /// pushLeaderSet sets this and pushPartyTab clears it. tabInitialize uses it to show the leader
    /// tab's line, and pushPartyTab uses it to allow picking the current party again.
    /// </summary>
    public static bool IsLeaderSelect { get; set; }

    // 編成メニュー再構築用スキップフラグ
    public static bool SkipLeaderReopen { get; set; }
    public static int LongtapIndex { get; set; }
    
    // 覚醒場所
    public static bool IsCreateMystic { get; set; }

    // スロット拡張ダイアログ
    public static bool IsSlotOver { get; set; }

    //覚醒素材選択後の戻り場所
    public static bool IsReturnSupport { get; set; }
    #endregion
    
    
    #region ★Initialize★
    /// <summary>
    /// インポート処理
    /// </summary>
    void Awake()
    {
        // Every path below must exist. Transform.Find returns null for a missing child, and the
        // .gameObject access that follows then throws, so the rest of Awake would not run.
        menuPartyScriptObject       = this.gameObject;
        partyTopMenuObject          = this.gameObject.transform.Find("Anchor/PartyMenu_Top").gameObject;
        partyOrganizeRootObject     = this.gameObject.transform.Find("Anchor/PartyEditMain").gameObject;
        slotEquipEditMenuObject     = this.gameObject.transform.Find("Anchor/CharacterSlotEquipEdit").gameObject;
        // These lookups go through slotEquipEditMenuObject, so the line that assigns it must stay
        // above them.
        statusPage1Object           = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1").gameObject;
        statusPage2Object           = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2").gameObject;
        recipeListObject            = this.gameObject.transform.Find("Anchor/FusionRecipeSelect").gameObject;
        // The list parent and template are children of the recipe window found just above, so that
        // window must be found first.
        recipeListParent            = recipeListObject.transform.Find("RecipeList").gameObject;
        recipeItemTemplate          = recipeListObject.transform.Find("FusionRecipeTemplate").gameObject;
        exFusionMenuObject          = this.gameObject.transform.Find("Anchor/FusionConfirm_Ex").gameObject;
        exFusionPowerUpObject       = exFusionMenuObject.transform.Find("PowerUpInfo").gameObject;
        exFusionSlotPlusObject      = exFusionMenuObject.transform.Find("SlotPlusInfo").gameObject;
        exFusionItemTemplate        = exFusionMenuObject.transform.Find("MaterialTemplate").gameObject;
        exFusionItemsParent         = exFusionMenuObject.transform.Find("Materials").gameObject;
        exFusionGilCost             = exFusionMenuObject.transform.Find("FusionMaterialWindow/Window/Gil/Num").gameObject;
        exFusionErrorText           = exFusionMenuObject.transform.Find("FusionMaterialWindow/ErrorText").gameObject;
        exFusionStartButton         = exFusionMenuObject.transform.Find("FusionButton").gameObject;
        alchemyRecipeListObject     = this.gameObject.transform.Find("Anchor/AlchemyRecipeSelect").gameObject;
        alchemyRecipeListParent     = alchemyRecipeListObject.transform.Find("RecipeList").gameObject;
        alchemyRecipeItemTemplate   = alchemyRecipeListObject.transform.Find("AlchemyRecipeTemplate").gameObject;
        alchemyMenuObject           = this.gameObject.transform.Find("Anchor/Alchemy").gameObject;
        alchemyPowerUpObject        = alchemyMenuObject.transform.Find("PowerUpInfo").gameObject;
        alchemySlotPlusObject        = alchemyMenuObject.transform.Find("SlotPlusInfo").gameObject;
        alchemyItemTemplate         = alchemyMenuObject.transform.Find("MaterialTemplate").gameObject;
        alchemyItemsParent          = alchemyMenuObject.transform.Find("Materials").gameObject;
        alchemyElementCost.Clear();
        // Builds paths such as i = 3 → "FusionMaterialWindow/Window/Element/Element_3/Ele3_Num";
        // the count of six must match the number of Element_ children.
        for(int i = 0; i < 6; ++i)
        {
            alchemyElementCost.Add (alchemyMenuObject.transform.Find("FusionMaterialWindow/Window/Element/Element_" + i + "/Ele"+i+"_Num").gameObject);
        }
        alchemyErrorText            = alchemyMenuObject.transform.Find("FusionMaterialWindow/ErrorText").gameObject;
        alchemyStartButton          = alchemyMenuObject.transform.Find("FusionButton").gameObject;
        startingQuestObject         = this.gameObject.transform.Find("Anchor/PartyEditQuestStarting").gameObject;
        execFusionObject            = this.gameObject.transform.Find("Anchor/ExecFusion").gameObject;
        execAlchemyObject           = this.gameObject.transform.Find("Anchor/ExecAlchemy").gameObject;
        
        skillFusionRecipeListObject = this.gameObject.transform.Find("Anchor/SkillFusionRecipe").gameObject;
        skillFusionRecipeListParent = skillFusionRecipeListObject.transform.Find("RecipeList").gameObject;
        skillFusionRecipeItemTemplate = skillFusionRecipeListObject.transform.Find("SkillFusionRecipeTemplate").gameObject;
        
        skillFusionMenuObject = this.gameObject.transform.Find("Anchor/SkillFusionMaterialWindow").gameObject;
        overFusionMenuObject = this.gameObject.transform.Find("Anchor/OverFusionMaterialWindow").gameObject;
        
        // ＩＴ、リストの一番最初になるウィンドウ
        fusionTopMenuObject         = this.gameObject.transform.Find("Anchor/PartyMenu_FusionMain").gameObject;
        alchemyTopMenuObject        = this.gameObject.transform.Find("Anchor/PartyMenu_AlchemyMain").gameObject;
        skillFusionTopMenuObject    = this.gameObject.transform.Find("Anchor/PartyMenu_SkillFusionMain").gameObject;
        premiumSkillFusionMenuObject = this.gameObject.transform.Find("Anchor/PremiumSkillFusionMaterialWindow").gameObject;
        overFusionTopMenuObject     = this.gameObject.transform.Find("Anchor/PartyMenu_OverFusionMain").gameObject;
        plusFusionMenuObject        = this.gameObject.transform.Find("Anchor/PlusFusionMaterialWindow").gameObject;
        mysticTopMenuObject         = this.gameObject.transform.Find("Anchor/PartyMenu_MysticMain").gameObject;
        
        // プレミアムスキルリスト呼び出し
        premiumPage1Object          = slotEquipEditMenuObject.transform.Find("PremiumSkill/Page1").gameObject;
        premiumPage2Object          = slotEquipEditMenuObject.transform.Find("PremiumSkill/Page2").gameObject;
        premiumPage3Object          = slotEquipEditMenuObject.transform.Find("PremiumSkill/Page3").gameObject;
        premiumPage4Object          = slotEquipEditMenuObject.transform.Find("PremiumSkill/Page4").gameObject;
        premiumPage5Object          = slotEquipEditMenuObject.transform.Find("PremiumSkill/Page5").gameObject;

        // 覚醒メニュー
        mysticRecycleMenuObject     = this.gameObject.transform.Find("Anchor/RecycleWeapon").gameObject;
        plusUpOverLimitObject       = this.gameObject.transform.Find("Anchor/PlusFusionOverLimitWindow").gameObject;
        // The template and parent are children of plusFusionMenuObject, which is assigned at the
        // plus fusion window line above, so these two lines must stay after it.
        plusUpItemTemplate          = plusFusionMenuObject.transform.Find("MaterialTemplate").gameObject;
        plusUpItemsParent           = plusFusionMenuObject.transform.Find("Materials").gameObject;
        
        // スクロールバー追加
        recipeListObject.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        alchemyRecipeListObject.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        skillFusionRecipeListObject.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        weaponMasteryTop.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

        // クエストスペシャルパーティー
        UIButtonMessage partyPresetTab00 = MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_0/ON/ListTab").GetComponent<UIButtonMessage>();
        UIButtonMessage partyPresetTab01 = MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_1/ON/ListTab").GetComponent<UIButtonMessage>();
        UIButtonMessage partyPresetTab02 = MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_2/ON/ListTab").GetComponent<UIButtonMessage>();
        UIButtonMessage partyPresetTab03 = MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_3/ON/ListTab").GetComponent<UIButtonMessage>();
        UIButtonMessage partyPresetTab04 = MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_4/ON/ListTab").GetComponent<UIButtonMessage>();
        UIButtonMessage partyPresetLeader = MainMenuScript.PartyPresetTabObject.transform.Find("Leader/Button").GetComponent<UIButtonMessage>();
        // The chained assignment gives all six buttons the same target.
        partyPresetTab00.target = partyPresetTab01.target = partyPresetTab02.target = partyPresetTab03.target = partyPresetTab04.target = partyPresetLeader.target = this.gameObject;
        // The buttons reach the handlers only through these name strings, so renaming
        // pushTab0–pushTab4 or pushLeaderSet without updating the strings breaks the tabs, and
        // nothing catches it at compile time.
        partyPresetTab00.functionName = "pushTab0";
        partyPresetTab01.functionName = "pushTab1";
        partyPresetTab02.functionName = "pushTab2";
        partyPresetTab03.functionName = "pushTab3";
        partyPresetTab04.functionName = "pushTab4";
        partyPresetLeader.functionName = "pushLeaderSet";
    }

    /// <summary>
    /// Runs several independent polls each frame. None of them blocks the others, and each one
    /// clears its own flag when it finishes.
    /// </summary>
    void Update()
    {
        // 立ち絵ロードは通常とスターターが存在する為、使いまわしているオブジェクトの差し替えを検知して実行する
        if(loadCharaIllust == true)
        {
            // loadCharaIllust stays true until loading ends, so the swap below is retried every
            // frame until then.
            if(AssetLoader.IsLoadEnd() == true)
            {
                // As the code stands, standardObj holds the PremiumIllust child and basicObj holds
                // the StandardIllust child.
                GameObject standardObj = slotEquipEditMenuObject.transform.Find("CharaIllust/PremiumIllust").gameObject;
                GameObject basicObj    = slotEquipEditMenuObject.transform.Find("CharaIllust/StandardIllust").gameObject;
                GameObject expIllust   = slotEquipEditMenuObject.transform.Find("IllustExpansionIcon").gameObject;
                standardObj.GetComponent<UISprite>().atlas      = AssetLoader.GetCharaIllustAtlas(selectStatusDetail.getGid());
                // D3 pads the gid to three digits, so gid 7 becomes "Illust_Job_007".
                standardObj.GetComponent<UISprite>().spriteName = string.Format("Illust_Job_{0:D3}", selectStatusDetail.getGid());
                
                // A null sprite means the atlas has no sprite with that name. The premium view is
                // then hidden and the regular illustration is shown instead.
                if(standardObj.GetComponent<UISprite>().GetAtlasSprite() == null)
                {
                    // プレミアム立ち絵を解放できていない場合、通常立ち絵で再読み込み
                    standardObj.SetActive(false);
                    basicObj.SetActive(true);
                    basicObj.GetComponent<UISprite>().atlas      = AssetLoader.GetCharaAtlas();
                    // For example, gid 42 gives "Menu_Job_042_0" in the common character atlas.
                    // The expansion icon is hidden because there is no large illustration to
                    // expand.
                    basicObj.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", selectStatusDetail.getGid());
                    expIllust.SetActive(false);
                }
                else
                {
                    standardObj.SetActive(true);
                    basicObj.SetActive(false);
                    expIllust.SetActive(true);
                }
                loadCharaIllust = false;
            }
        }
        
        // 再マスク起動時のカーソル再表示処理
        if(true == tutorialCursorCheckFlag)
        {
            if(true == TutorialCommon.IsMsgEnd())
            {
                tutorialCursorCheckFlag = false;
                if(null != tutorialCursorObject)
                {
                    tutorialCursorObject.SetActive(true);
                    tutorialCursorObject = null;
                }
            }
        }
        if(true == tutorialCommonCursorCheckFlag)
        {
            if(true == TutorialCommon.IsMsgEnd())
            {
                tutorialCommonCursorCheckFlag = false;

                TutorialCommon.SetCursorActive(true);
            }
        }
        
        // 合成
        if(isWaitingFusionEffect == true)
        {
            // Counts the effect as loaded only once its named child exists under the root;
            // playEffect creates that child with this name.
            bool isLoadedEffect = false;
            if(IsExFusion == true)
            {
                if(MainMenuScript.ExFusionEffect.transform.Find ("enshutu_EXfusion") != null)
                {
                    isLoadedEffect = true;
                }
            }
            else
            {
                if(MainMenuScript.FusionEffect.transform.Find ("enshutu_fusion") != null)
                {
                    isLoadedEffect = true;
                }
            }
            
            if(isLoadedEffect == true)
            {
                // isEnd starts true, so an effect with no animation roots counts as finished on
                // the first check.
                bool isEnd = true;
                GameObject effectObject = null;
                if(IsExFusion == true)
                {
                    effectObject = MainMenuScript.ExFusionEffect.transform.Find("enshutu_EXfusion").gameObject;
                }
                else
                {
                    effectObject = MainMenuScript.FusionEffect.transform.Find("enshutu_fusion").gameObject;
                }
                Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
                foreach(Script_SpriteStudio_Root ss in ssList)
                {
                    if(ss.StatusIsPlaying == true)
                    {
                        isEnd = false;
                        break;
                    }
                }
                
                // Every effect block finishes the same way: it clears its flag, closes the alpha
                // input mask, and loads the "Menu_Fusion" scene.
                if(isEnd == true)
                {
                    isWaitingFusionEffect = false;
                    MainMenuScript.closeMenuInputMaskAlpha();
                    DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
                }
            }
        }
        // 錬金
        if(isWaitingAlchemyEffect == true)
        {
            // Same flow as fusion; IsSpecialAlchemy picks between the "enshutu_SPrenkin" and
            // "enshutu_renkin" effects.
            bool isLoadedEffect = false;
            if(IsSpecialAlchemy == true)
            {
                if(MainMenuScript.SpAlchemyEffect.transform.Find ("enshutu_SPrenkin") != null)
                {
                    isLoadedEffect = true;
                }
            }
            else
            {
                if(MainMenuScript.AlchemyEffect.transform.Find ("enshutu_renkin") != null)
                {
                    isLoadedEffect = true;
                }
            }
            
            if(isLoadedEffect == true)
            {
                bool isEnd = true;
                GameObject effectObject = null;
                if(IsSpecialAlchemy == true)
                {
                    effectObject = MainMenuScript.SpAlchemyEffect.transform.Find("enshutu_SPrenkin").gameObject;
                }
                else
                {
                    effectObject = MainMenuScript.AlchemyEffect.transform.Find("enshutu_renkin").gameObject;
                }
                Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
                foreach(Script_SpriteStudio_Root ss in ssList)
                {
                    if(ss.StatusIsPlaying == true)
                    {
                        isEnd = false;
                        break;
                    }
                }
                
                if(isEnd == true)
                {
                    isWaitingAlchemyEffect = false;
                    MainMenuScript.closeMenuInputMaskAlpha();
                    DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
                }
            }
        }
        // スキル合成
        if(isWaitingSkillFusionEffect == true)
        {
            // The skill fusion, over-fusion and premium skill blocks each watch one fixed effect
            // root, with no variant flag.
            bool isLoadedEffect = false;
            if(MainMenuScript.SkillFusionEffect.transform.Find ("Ensyutu_Skillfusion") != null)
            {
                isLoadedEffect = true;
            }
            
            if(isLoadedEffect == true)
            {
                bool isEnd = true;
                GameObject effectObject = null;
                effectObject = MainMenuScript.SkillFusionEffect.transform.Find("Ensyutu_Skillfusion").gameObject;
                Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
                foreach(Script_SpriteStudio_Root ss in ssList)
                {
                    if(ss.StatusIsPlaying == true)
                    {
                        isEnd = false;
                        break;
                    }
                }
                
                if(isEnd == true)
                {
                    isWaitingSkillFusionEffect = false;
                    MainMenuScript.closeMenuInputMaskAlpha();
                    DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
                }
            }
        }
        // 超越合成
        if(isWaitingOverFusionEffect == true)
        {
            bool isLoadedEffect = false;
            if(MainMenuScript.OverFusionEffect.transform.Find ("Ensyutu_Overfusion") != null)
            {
                isLoadedEffect = true;
            }
            
            if(isLoadedEffect == true)
            {
                bool isEnd = true;
                GameObject effectObject = null;
                effectObject = MainMenuScript.OverFusionEffect.transform.Find("Ensyutu_Overfusion").gameObject;
                Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
                foreach(Script_SpriteStudio_Root ss in ssList)
                {
                    if(ss.StatusIsPlaying == true)
                    {
                        isEnd = false;
                        break;
                    }
                }
                
                if(isEnd == true)
                {
                    isWaitingOverFusionEffect = false;
                    MainMenuScript.closeMenuInputMaskAlpha();
                    DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
                }
            }
        }
        // スキル習得
        if(isWaitingPremiumSkillFusionEffect == true)
        {
            bool isLoadedEffect = false;
            if(MainMenuScript.PremiumSkillFusionEffect.transform.Find ("Ensyutu_PremiumSkillfusion") != null)
            {
                isLoadedEffect = true;
            }
            
            if(isLoadedEffect == true)
            {
                bool isEnd = true;
                GameObject effectObject = null;
                effectObject = MainMenuScript.PremiumSkillFusionEffect.transform.Find("Ensyutu_PremiumSkillfusion").gameObject;
                Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
                foreach(Script_SpriteStudio_Root ss in ssList)
                {
                    if(ss.StatusIsPlaying == true)
                    {
                        isEnd = false;
                        break;
                    }
                }
                
                if(isEnd == true)
                {
                    isWaitingPremiumSkillFusionEffect = false;
                    MainMenuScript.closeMenuInputMaskAlpha();
                    DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
                }
            }
        }
		// 覚醒
		if(isWaitingPlusFusionEffect == true)
		{
			// The plus fusion effect child is named "enshutu_fusion", the same as the normal
			// fusion child, but it is looked up under PlusFusionEffect, so the two never clash.
			bool isLoadedEffect = false;
			if(MainMenuScript.PlusFusionEffect.transform.Find ("enshutu_fusion") != null)
			{
				isLoadedEffect = true;
			}
			
			if(isLoadedEffect == true)
			{
				bool isEnd = true;
				GameObject effectObject = null;
				effectObject = MainMenuScript.PlusFusionEffect.transform.Find("enshutu_fusion").gameObject;
				Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
				foreach(Script_SpriteStudio_Root ss in ssList)
				{
					if(ss.StatusIsPlaying == true)
					{
						isEnd = false;
						break;
					}
				}
				
				if(isEnd == true)
				{
					isWaitingPlusFusionEffect = false;
					MainMenuScript.closeMenuInputMaskAlpha();
					DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
				}
			}
		}
		// 超過覚醒
		if(isWaitingPlusFusionOverLimitEffect == true)
		{
			// The over-limit effect also uses the child name "enshutu_fusion", under its own
			// PlusFusionOverLimitEffect root.
			bool isLoadedEffect = false;
			if(MainMenuScript.PlusFusionOverLimitEffect.transform.Find ("enshutu_fusion") != null)
			{
				isLoadedEffect = true;
			}
			
			if(isLoadedEffect == true)
			{
				bool isEnd = true;
				GameObject effectObject = null;
				effectObject = MainMenuScript.PlusFusionOverLimitEffect.transform.Find("enshutu_fusion").gameObject;
				Script_SpriteStudio_Root[] ssList = effectObject.GetComponentsInChildren<Script_SpriteStudio_Root>();
				foreach(Script_SpriteStudio_Root ss in ssList)
				{
					if(ss.StatusIsPlaying == true)
					{
						isEnd = false;
						break;
					}
				}
				
				if(isEnd == true)
				{
					isWaitingPlusFusionOverLimitEffect = false;
					MainMenuScript.closeMenuInputMaskAlpha();
					DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Menu_Fusion");
				}
			}
		}
    }
    #endregion

    #region 追加(画面の状態・遷移)
    /// <summary>
    /// ステータス画面のタブ
    /// </summary>
    public enum StatusTabType
    {
        /// <summary>
        /// None is -1, so the tabs that follow count up from 0: Status is 0 and EQUIP_WEAPON is 7.
        /// </summary>
        None = -1,
        Status,
        Skill,
        Leader,
        PremiumSkill,
        Support,
        SupportBook,
        EQUIP,
        EQUIP_WEAPON,
    }

    /// <summary>
    /// 固定パーティー(エンドレス・屋形船)から通常のパーティーに戻し、キャラクターを読み直す
    /// </summary>
    public static void ReturnFixParty()
    {
        // The flags are cleared first, so InitFixParty and QuestPartyUpdate run with every
        // fixed-party mode already off.
        IsEndless = false;
        IsEndlessReEntry = false;
        IsYakata = false;
        UseFixParty = false;
        InitFixParty();
        MainMenuScript.QuestPartyUpdate(true);
        // Only slots that are non-null and enabled get their character reloaded; empty or disabled
        // slots are skipped.
        for (int i = 0; i < GameResData.player.Length; i++)
        {
            if (GameResData.player[i] != null && GameResData.player[i].enable)
            {
                CharacterLoader.LoadRequestAll(i);
            }
        }
    }

    /// <summary>
    /// クエストへ出発:メニューを止めてバトルのシーンを読み込む
    /// </summary>
    public static void gotoQuest()
    {
        // Masks input before the scene change so taps are ignored while the quest scene loads;
        // LoadScene by name needs "QuestMain" to be in the build's scene list.
        MainMenuScript.dispMenuInputMaskAlpha();
        SoundDrv.StopBgm();
        UnityEngine.SceneManagement.SceneManager.LoadScene("QuestMain");
    }

    /// <summary>
    /// パーティープリセットのタブを今のパーティーに合わせる
    /// </summary>
    private void tabInitialize()
    {
        // With now = 2, only ListTab_2 shows its LINE. Every tab shows ON and hides OFF. A party
        // number outside 0–4 leaves every LINE hidden.
        int now = MenuCommon.UserUnit.CurrentPartyNo;
        for (int i = 0; i < 5; i++)
        {
            MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_" + i + "/LINE").gameObject.SetActive(i == now);
            MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_" + i + "/ON").gameObject.SetActive(true);
            MainMenuScript.PartyPresetTabObject.transform.Find("ListTab_" + i + "/OFF").gameObject.SetActive(false);
        }
        // The leader tab's line follows IsLeaderSelect, so it is visible only while leader
        // selection is active.
        MainMenuScript.PartyPresetTabObject.transform.Find("LeaderSet/LINE").gameObject.SetActive(IsLeaderSelect);
    }

    private void pushTab0() { pushPartyTab(0); }
    private void pushTab1() { pushPartyTab(1); }
    private void pushTab2() { pushPartyTab(2); }
    private void pushTab3() { pushPartyTab(3); }
    private void pushTab4() { pushPartyTab(4); }

    /// <summary>
    /// パーティープリセットの切り替え
    /// </summary>
    private void pushPartyTab(int party_no)
    {
        // Tapping the current party again does nothing, with no sound and no request, unless
        // leader selection is open; in that case it switches back to the party view.
        if (party_no == MenuCommon.UserUnit.CurrentPartyNo && !IsLeaderSelect)
        {
            return;
        }
        SoundDrv.PlaySe("se1001");
        // Cleared before the switch starts, so the tabInitialize in finishSwitchParty hides the
        // leader line.
        IsLeaderSelect = false;
        // Each switch creates a new GameObject to carry the Party_switchparty component and passes
        // it this instance together with the party number.
        GameObject apiObj = new GameObject("party_switchparty_apiobj");
        apiObj.AddComponent<Party_switchparty>().startSwitch(party_no, this, false, null);
    }

    /// <summary>
    /// プリセットの切り替えが終わった:表示中の編成画面を作り直す
    /// </summary>
    public void finishSwitchParty()
    {
        // Rebuilds whichever screen is open: the quest start confirmation if startingQuestObject
        // is active, otherwise the party edit root.
        tabInitialize();
        if (startingQuestObject.activeSelf)
        {
            setStartingQuestMenu();
        }
        else
        {
            setPartyOrganizeRootMenu();
        }
    }

    /// <summary>
    /// リーダー設定(ウィンドウは次のフレームのUpdateで開く)
    /// </summary>
    private void pushLeaderSet()
    {
        // Marks leader selection and clears SkipLeaderReopen, then refreshes the tabs so the
        // leader line shows.
        SoundDrv.PlaySe("se1001");
        IsLeaderSelect = true;
        SkipLeaderReopen = false;
        tabInitialize();
    }

    /// <summary>
    /// 編成画面のリーダーの詳細(2ページ目)の表示切り替え
    /// </summary>
    private void setDispEditLeader(bool disp)
    {
        // Plates are named by the leader's index, so LeaderIndex 1 switches "Plate_1". Page1 and
        // Page2 are always set to opposite states.
        int leader = MenuCommon.UserUnit.getCurrentParty().LeaderIndex;
        GameObject plate = partyOrganizeRootObject.transform.Find("Plate_" + leader).gameObject;
        plate.transform.Find("Page1").gameObject.SetActive(!disp);
        plate.transform.Find("Page2").gameObject.SetActive(disp);
    }

    /// <summary>
    /// 出発確認のリーダーの詳細の表示切り替え
    /// </summary>
    private void setDispStartLeader(bool disp)
    {
        int leader = MenuCommon.UserUnit.getCurrentParty().LeaderIndex;
        GameObject plate = startingQuestObject.transform.Find("Plate_" + leader).gameObject;
        plate.transform.Find("Page1").gameObject.SetActive(!disp);
        plate.transform.Find("Page2").gameObject.SetActive(disp);
    }

    /// <summary>
    /// 出発確認のゲストの詳細の表示切り替え
    /// </summary>
    private void setDispStartFriend(bool disp)
    {
        // The guest plate has one fixed name, so no index lookup is needed.
        GameObject plate = startingQuestObject.transform.Find("Plate_Guest").gameObject;
        plate.transform.Find("Page1").gameObject.SetActive(!disp);
        plate.transform.Find("Page2").gameObject.SetActive(disp);
    }
    #endregion

    #region 強化・錬金の演出
    /// <summary>
    /// 演出を用意して再生する(初回は複製して名前を付け、以後は使い回す)
    /// </summary>
    private static GameObject playEffect(GameObject effect_root, GameObject prefab, string effect_name)
    {
        // Resets the root's position and hides it; showEffectAfterLoad makes it visible again once
        // assets have loaded.
        effect_root.transform.localPosition = Vector3.zero;
        effect_root.SetActive(false);
        Transform found = effect_root.transform.Find(effect_name);
        GameObject effect;
        // The first call copies the prefab and names it effect_name. Later calls find that copy by
        // the same name and reuse it, so only one copy exists per root.
        if (found == null)
        {
            effect = (GameObject)Instantiate(prefab);
            // The copy takes the root's layer so that it is drawn by the same cameras as the root.
            effect.layer = effect_root.layer;
            // Assigning transform.parent keeps the world transform, so the local position and
            // scale are set again right after to place the copy at z -1000 and at scale one under
            // the root.
            effect.transform.parent = effect_root.transform;
            effect.transform.localPosition = new Vector3(0f, 0f, -1000f);
            effect.transform.localScale = Vector3.one;
            // Update and the loadTexture_ coroutines find the effect by this name, so it must
            // match the strings they search for.
            effect.name = effect_name;
        }
        else
        {
            effect = found.gameObject;
        }
        // Starts every animation root inside the effect, which is also what Update later checks
        // through StatusIsPlaying.
        foreach (Script_SpriteStudio_Root root in effect.GetComponentsInChildren<Script_SpriteStudio_Root>())
        {
            root.AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
        }
        return effect;
    }

    /// <summary>
    /// 立ち絵の読み込みを待ってから演出を表示する
    /// </summary>
    private System.Collections.IEnumerator showEffectAfterLoad(GameObject effect_root, int gid)
    {
        // yield return 0 waits one frame between checks, so the coroutine waits without blocking
        // the frame.
        while (!AssetLoader.IsLoadEnd())
        {
            yield return 0;
        }
        Transform illust = effect_root.transform.Find("Illust");
        // A gid of 0 skips the illustration swap; the alchemy coroutines pass 0, and the effect is
        // then shown without a character illustration.
        if (illust != null && gid > 0)
        {
            UISprite sprite = illust.GetComponent<UISprite>();
            sprite.atlas = AssetLoader.GetCharaIllustAtlas(gid);
            sprite.spriteName = string.Format("Illust_Job_{0:D3}", gid);
        }
        // Shows the root even when it has no Illust child, so the effect still appears.
        effect_root.SetActive(true);
    }

    private System.Collections.IEnumerator loadTexture_Fusion()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // Order matters: the effect is started, then the illustration load is requested, and the
        // waiting flag is set only after the root is visible, so Update polls only a shown effect.
        playEffect(MainMenuScript.FusionEffect, mainMenu.fusionEffectPrefab, "enshutu_fusion");
        AssetLoader.LoadIllust(FusionTarget.getGid());
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.FusionEffect, FusionTarget.getGid()));
        isWaitingFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_ExFusion()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // Same as normal fusion but uses the ex-fusion prefab and child name; it still sets
        // isWaitingFusionEffect, and IsExFusion tells Update which root to watch.
        playEffect(MainMenuScript.ExFusionEffect, mainMenu.exFusionEffectPrefab, "enshutu_EXfusion");
        AssetLoader.LoadIllust(FusionTarget.getGid());
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.ExFusionEffect, FusionTarget.getGid()));
        isWaitingFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_Alchemy()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // No illustration load is requested and gid 0 is passed, so the wait only covers loads
        // that are already pending.
        playEffect(MainMenuScript.AlchemyEffect, mainMenu.alchemyEffectPrefab, "enshutu_renkin");
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.AlchemyEffect, 0));
        isWaitingAlchemyEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_ExAlchemy()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // Uses the special alchemy root and child name; it sets the shared alchemy flag, and
        // IsSpecialAlchemy picks the root in Update.
        playEffect(MainMenuScript.SpAlchemyEffect, mainMenu.exAlchemyEffectPrefab, "enshutu_SPrenkin");
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.SpAlchemyEffect, 0));
        isWaitingAlchemyEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_SkillFusion()
    {
        // Does not call playEffect or request an illustration load. Update only reacts once an
        // "Ensyutu_Skillfusion" child already exists under SkillFusionEffect.
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.SkillFusionEffect, FusionTarget.getGid()));
        isWaitingSkillFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_OverFusion()
    {
        // Like skill fusion, this waits on the existing "Ensyutu_Overfusion" child, not one
        // created here.
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.OverFusionEffect, FusionTarget.getGid()));
        isWaitingOverFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_PremiumSkillFusion()
    {
        // Waits on "Ensyutu_PremiumSkillfusion" under its own root, with no playEffect call here.
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.PremiumSkillFusionEffect, FusionTarget.getGid()));
        isWaitingPremiumSkillFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_PlusFusion()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // playEffect runs only when the child is missing, so this coroutine does not restart an
        // effect that already exists, unlike loadTexture_Fusion, which always replays.
        if (MainMenuScript.PlusFusionEffect.transform.Find("enshutu_fusion") == null)
        {
            playEffect(MainMenuScript.PlusFusionEffect, mainMenu.plusFusionEffectPrefab, "enshutu_fusion");
        }
        AssetLoader.LoadIllust(FusionTarget.getGid());
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.PlusFusionEffect, FusionTarget.getGid()));
        isWaitingPlusFusionEffect = true;
    }

    private System.Collections.IEnumerator loadTexture_PlusFusionOverLimit()
    {
        MainMenuScript mainMenu = MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>();
        // Same check as plus fusion, under the over-limit root; the illustration load and wait
        // follow in the same order.
        if (MainMenuScript.PlusFusionOverLimitEffect.transform.Find("enshutu_fusion") == null)
        {
            playEffect(MainMenuScript.PlusFusionOverLimitEffect, mainMenu.plusFusionOverLimitEffectPrefab, "enshutu_fusion");
        }
        AssetLoader.LoadIllust(FusionTarget.getGid());
        yield return StartCoroutine(showEffectAfterLoad(MainMenuScript.PlusFusionOverLimitEffect, FusionTarget.getGid()));
        isWaitingPlusFusionOverLimitEffect = true;
    }
    #endregion
}
