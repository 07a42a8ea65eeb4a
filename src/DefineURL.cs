/*
 * Builds every server endpoint, web-view page and asset address the client uses as static strings.
 * Each one is formed by concatenating a host, the shared ReferenceDirectory, a controller path and
 * an action name. Values are computed once, when the type is first touched, by field initializers
 * that run top to bottom, so every derived field reads only fields declared above it. Most fields
 * are readonly, but a trailing group of web and asset addresses is plain static and can be
 * reassigned at runtime. A few entries carry string.Format placeholders that callers must fill
 * before use.
 */
using UnityEngine;

/// <summary>
/// Has no instance members; all access goes through static fields. Touching any one of them runs
/// the whole initializer list once, in declaration order. A new field that concatenates another
/// must therefore be placed below it: a field declared later still reads null at that point, and
/// string concatenation treats null as empty, silently dropping that prefix from the result.
/// </summary>
public class DefineURL
{
	/// <summary>
	/// Ends in a slash, so the host before it and the controller path after it join without an
	/// extra separator. BaseURL, BaseURL_old and WebViewURL all include it, so changing it moves
	/// all three roots and everything derived from them.
	/// </summary>
	public static readonly string ReferenceDirectory = "ffpA1/public/";

	/// <summary>
	/// Underscore-separated version form, used as a path segment in AssetBundleURL; changing it
	/// points asset downloads at a different folder on the static host.
	/// </summary>
	public static readonly string UnityVersion = "5_3_4";

	/// <summary>
	/// Holds the same three digits as UnityVersion packed into one integer. Nothing in this class
	/// derives one from the other, so both must be edited together to stay consistent.
	/// </summary>
	public static readonly int IUnityVersion = 534;

	/// <summary>
	/// Plain-HTTP host followed by ReferenceDirectory. It builds exactly the same string as
	/// WebViewURL, and WebViewURL2 copies its value.
	/// </summary>
	public static readonly string BaseURL_old = "http://app.game-server.example/" + DefineURL.ReferenceDirectory;

	/// <summary>
	/// HTTPS root for almost every API endpoint below. Worked example: Login_create is this value,
	/// then user/login/, then create, giving host + ReferenceDirectory + user/login/create.
	/// </summary>
	public static readonly string BaseURL = "https://app-s.game-server.example/" + DefineURL.ReferenceDirectory;

	/// <summary>
	/// Root for static downloads, with no ReferenceDirectory after it. AssetBundleURL appends
	/// asset_bundle/, the version segment and a platform folder to it.
	/// </summary>
	public static readonly string StaticURL = "http://cache.app.game-server.example/";

	/// <summary>
	/// Root for pages opened in a web view (update notes, help, credits, lineups, law pages,
	/// descriptions). It uses the plain-HTTP host, whereas OtherSupport, BridgeNews and PlateNews
	/// are built on BaseURL instead.
	/// </summary>
	public static readonly string WebViewURL = "http://app.game-server.example/" + DefineURL.ReferenceDirectory;

	/// <summary>
	/// Format template with three slots: {0} goes into the path, {1} fills the UUID query value and
	/// {2} the type value. Callers must pass all three to string.Format, which throws
	/// FormatException if fewer arguments are given. Arguments are inserted exactly as passed; no
	/// URL escaping happens here.
	/// </summary>
	public static readonly string BridgeRegistURL = "https://psg.member-portal.example/ntv/{0}/reg/top?UUID={1}&type={2}";

	/// <summary>
	/// Same three-slot layout and argument order as BridgeRegistURL; only the update/top path
	/// segment differs.
	/// </summary>
	public static readonly string BridgeLoginURL = "https://psg.member-portal.example/ntv/{0}/update/top?UUID={1}&type={2}";

	/// <summary>
	/// Absolute address with no placeholders and no shared root, so it does not move when BaseURL
	/// or ReferenceDirectory change.
	/// </summary>
	public static readonly string BridgeCommunityURL = "https://member-portal.example/communities/view/19764";

	/// <summary>
	/// Initialized from BaseURL_old, which is declared above it, so it receives that value during
	/// type initialization. Both are readonly, so the two always stay equal.
	/// </summary>
	public static readonly string WebViewURL2 = DefineURL.BaseURL_old;

	/// <summary>
	/// Controller prefixes end in a slash so that action names can be appended directly. Each
	/// action field below reads its prefix at initialization, so the prefix must stay declared
	/// first.
	/// </summary>
	public static readonly string UserLoginController = DefineURL.BaseURL + "user/login/";

	public static readonly string Login_create = DefineURL.UserLoginController + "create";

	public static readonly string Login_login = DefineURL.UserLoginController + "login";

	public static readonly string Login_updatecheck = DefineURL.UserLoginController + "update-check";

	/// <summary>
	/// All party actions concatenate this one prefix. Moving the server path therefore needs only
	/// this value changed, because every Party_ field is rebuilt from it when the type initializes.
	/// </summary>
	public static readonly string UserPartyController = DefineURL.BaseURL + "user/party/";

	public static readonly string Party_setcharacter = DefineURL.UserPartyController + "set-character";

	public static readonly string Party_expratio = DefineURL.UserPartyController + "exp-ratio";

	public static readonly string Party_switchparty = DefineURL.UserPartyController + "switch-party";

	public static readonly string Party_setleader = DefineURL.UserPartyController + "set-leader";

	public static readonly string Party_getleader = DefineURL.UserPartyController + "get-leader";

	public static readonly string Party_setleaderindex = DefineURL.UserPartyController + "set-leader-index";

	public static readonly string Party_setsupport = DefineURL.UserPartyController + "set-support";

	/// <summary>
	/// Quest endpoints. MODULE_CTRL_GIL_QUEST further down holds the same relative path,
	/// user/quest/, so the GIL_QUEST fields reach this controller too, even though they are built
	/// from BaseURL separately.
	/// </summary>
	public static readonly string UserQuestController = DefineURL.BaseURL + "user/quest/";

	public static readonly string Quest_start = DefineURL.UserQuestController + "start";

	public static readonly string Quest_clear = DefineURL.UserQuestController + "clear";

	public static readonly string Quest_continue = DefineURL.UserQuestController + "continue";

	public static readonly string Quest_staminaratio = DefineURL.UserQuestController + "stamina-ratio";

	public static readonly string Quest_playend = DefineURL.UserQuestController + "play-end";

	public static readonly string Quest_getbgid = DefineURL.UserQuestController + "get-bg-id";

	public static readonly string Quest_getinfomation = DefineURL.UserQuestController + "get-infomation";

	public static readonly string Quest_checkresume = DefineURL.UserQuestController + "check-resume";

	/// <summary>
	/// Shares the play-end stem with Quest_playend but sends the separate action play-end-tonzura,
	/// so the two fields are not interchangeable.
	/// </summary>
	public static readonly string Quest_tonzura = DefineURL.UserQuestController + "play-end-tonzura";

	public static readonly string Quest_getmission = DefineURL.UserQuestController + "get-mission";

	public static readonly string Quest_getresumequest = DefineURL.UserQuestController + "get-resume-quest";

	public static readonly string UserSaveController = DefineURL.BaseURL + "user/save/";

	public static readonly string Save_restorelocal = DefineURL.UserSaveController + "restore-local";

	/// <summary>
	/// User info actions. Info_reviewcheck, despite its prefix, is not built on this controller.
	/// </summary>
	public static readonly string UserInfoController = DefineURL.BaseURL + "user/info/";

	public static readonly string Info_setname = DefineURL.UserInfoController + "set-name";

	public static readonly string Info_maintenancecheck = DefineURL.UserInfoController + "maintenance-check";

	public static readonly string Info_platenotification = DefineURL.UserInfoController + "plate-notification";

	public static readonly string Info_pictlogicaachieve = DefineURL.UserInfoController + "pictlogica-achievement";

	public static readonly string Info_memoriaachieve = DefineURL.UserInfoController + "memoria-achievement";

	public static readonly string Info_itemachieve = DefineURL.UserInfoController + "item-achievement";

	public static readonly string Info_checkregbridge = DefineURL.UserInfoController + "check-reg-bridge";

	/// <summary>
	/// Built from BaseURL plus default/review/review-check rather than from UserInfoController, so
	/// changing UserInfoController leaves this address untouched.
	/// </summary>
	public static readonly string Info_reviewcheck = DefineURL.BaseURL + "default/review/review-check";

	public static readonly string UserParamController = DefineURL.BaseURL + "user/param/";

	public static readonly string Param_staminarecovery = DefineURL.UserParamController + "stamina-recovery";

	/// <summary>
	/// Character actions. Several share the fusion stem (fusion, ex-fusion, skill-fusion,
	/// over-fusion, premium-skill-fusion, plus-fusion), and each field maps to exactly one of them.
	/// Character_plusoverlimit sends plus-fusion-over-limit.
	/// </summary>
	public static readonly string UnitCharacterController = DefineURL.BaseURL + "unit/character/";

	public static readonly string Character_fusion = DefineURL.UnitCharacterController + "fusion";

	public static readonly string Character_exfusion = DefineURL.UnitCharacterController + "ex-fusion";

	public static readonly string Character_sell = DefineURL.UnitCharacterController + "sell";

	public static readonly string Character_expandinventory = DefineURL.UnitCharacterController + "expand-inventory";

	public static readonly string Character_initcharacter = DefineURL.UnitCharacterController + "init-character";

	public static readonly string Character_setfavorite = DefineURL.UnitCharacterController + "set-favorite";

	public static readonly string Character_skillfusion = DefineURL.UnitCharacterController + "skill-fusion";

	public static readonly string Character_overfusion = DefineURL.UnitCharacterController + "over-fusion";

	public static readonly string Character_premiumskillfusion = DefineURL.UnitCharacterController + "premium-skill-fusion";

	public static readonly string Character_plusfusion = DefineURL.UnitCharacterController + "plus-fusion";

	public static readonly string Character_gilgameshweaponlerning = DefineURL.UnitCharacterController + "gilgamesh-weapon-lerning";

	public static readonly string Character_gilgameshweaponskill = DefineURL.UnitCharacterController + "gilgamesh-weapon-skill";

	public static readonly string Character_plusoverlimit = DefineURL.UnitCharacterController + "plus-fusion-over-limit";

	/// <summary>
	/// Item actions. The sell, expand-inventory and set-favorite actions also exist under
	/// UnitCharacterController, so choosing an Item_ or a Character_ field decides which controller
	/// handles the request.
	/// </summary>
	public static readonly string UnitItemController = DefineURL.BaseURL + "unit/item/";

	public static readonly string Item_setequip = DefineURL.UnitItemController + "set-equip";

	public static readonly string Item_setequiprow = DefineURL.UnitItemController + "set-equip-row";

	public static readonly string Item_alchemy = DefineURL.UnitItemController + "alchemy";

	public static readonly string Item_spalchemy = DefineURL.UnitItemController + "sp-alchemy";

	public static readonly string Item_sell = DefineURL.UnitItemController + "sell";

	public static readonly string Item_expandinventory = DefineURL.UnitItemController + "expand-inventory";

	public static readonly string Item_setfavorite = DefineURL.UnitItemController + "set-favorite";

	public static readonly string Item_setadditional = DefineURL.UnitItemController + "set-additional";

	public static readonly string Item_usecommand = DefineURL.UnitItemController + "use-command";

	public static readonly string Item_removeadditional = DefineURL.UnitItemController + "remove-additional";

	/// <summary>
	/// Besides fetch, this controller exposes fetch0 to fetch3 and hash-target as separate actions
	/// on the same prefix.
	/// </summary>
	public static readonly string MasterMasterController = DefineURL.BaseURL + "master/master/";

	public static readonly string Master_fetch = DefineURL.MasterMasterController + "fetch";

	public static readonly string Master_fetch0 = DefineURL.MasterMasterController + "fetch0";

	public static readonly string Master_fetch1 = DefineURL.MasterMasterController + "fetch1";

	public static readonly string Master_fetch2 = DefineURL.MasterMasterController + "fetch2";

	public static readonly string Master_fetch3 = DefineURL.MasterMasterController + "fetch3";

	public static readonly string Master_hashtarget = DefineURL.MasterMasterController + "hash-target";

	/// <summary>
	/// Built straight from BaseURL with the full path written out, so it has no controller field of
	/// its own; its path uses rookie-bonus.
	/// </summary>
	public static readonly string RoonkieBonus_fetch = DefineURL.BaseURL + "master/rookie-bonus/fetch";

	/// <summary>
	/// From here the master tables follow one pattern: a controller field ending in
	/// master/&lt;table&gt;/ and a _fetch field that appends fetch. For example,
	/// UnitCharacter_fetch resolves to BaseURL + master/unit-character/fetch.
	/// </summary>
	public static readonly string MasterAssetController = DefineURL.BaseURL + "master/asset/";

	public static readonly string Asset_fetch = DefineURL.MasterAssetController + "fetch";

	public static readonly string MasterQuestBattleController = DefineURL.BaseURL + "master/quest-battle/";

	public static readonly string QuestBattle_fetch = DefineURL.MasterQuestBattleController + "fetch";

	public static readonly string MasterQuestRController = DefineURL.BaseURL + "master/quest-r/";

	public static readonly string QuestR_fetch = DefineURL.MasterQuestRController + "fetch";

	public static readonly string MasterQuestSController = DefineURL.BaseURL + "master/quest-s/";

	public static readonly string QuestS_fetch = DefineURL.MasterQuestSController + "fetch";

	public static readonly string MasterUnitCharacterController = DefineURL.BaseURL + "master/unit-character/";

	public static readonly string UnitCharacter_fetch = DefineURL.MasterUnitCharacterController + "fetch";

	public static readonly string MasterUnitMonsterController = DefineURL.BaseURL + "master/unit-monster/";

	public static readonly string UnitMonster_fetch = DefineURL.MasterUnitMonsterController + "fetch";

	public static readonly string MasterUnitEquipController = DefineURL.BaseURL + "master/unit-equip/";

	public static readonly string UnitEquip_fetch = DefineURL.MasterUnitEquipController + "fetch";

	public static readonly string MasterUnitWeaponController = DefineURL.BaseURL + "master/unit-weapon/";

	public static readonly string UnitWeapon_fetch = DefineURL.MasterUnitWeaponController + "fetch";

	public static readonly string MasterUnitAbilityController = DefineURL.BaseURL + "master/unit-ability/";

	public static readonly string UnitAbility_fetch = DefineURL.MasterUnitAbilityController + "fetch";

	public static readonly string MasterBattleMonsterPositionController = DefineURL.BaseURL + "master/battle-monster-position/";

	public static readonly string BattleMonsterPosition_fetch = DefineURL.MasterBattleMonsterPositionController + "fetch";

	public static readonly string MasterBattleBreakGaugeController = DefineURL.BaseURL + "master/battle-break-gauge/";

	public static readonly string BattleBreakGauge_fetch = DefineURL.MasterBattleBreakGaugeController + "fetch";

	public static readonly string MasterBattleMementoController = DefineURL.BaseURL + "master/battle-memento/";

	public static readonly string BattleMemento_fetch = DefineURL.MasterBattleMementoController + "fetch";

	public static readonly string MasterBattlePictlogicaController = DefineURL.BaseURL + "master/battle-pictlogica/";

	public static readonly string BattlePictlogica_fetch = DefineURL.MasterBattlePictlogicaController + "fetch";

	public static readonly string MasterRecipeFusionController = DefineURL.BaseURL + "master/recipe-fusion/";

	public static readonly string RecipeFusion_fetch = DefineURL.MasterRecipeFusionController + "fetch";

	public static readonly string MasterFusionDefineController = DefineURL.BaseURL + "master/fusion-define/";

	public static readonly string FusionDefine_fetch = DefineURL.MasterFusionDefineController + "fetch";

	public static readonly string MasterUnitCharacterRecipeController = DefineURL.BaseURL + "master/unit-character-recipe/";

	public static readonly string UnitCharacterRecipe_fetch = DefineURL.MasterUnitCharacterRecipeController + "fetch";

	public static readonly string MasterUnitCharacterExpController = DefineURL.BaseURL + "master/unit-character-exp/";

	public static readonly string UnitCharacterExp_fetch = DefineURL.MasterUnitCharacterExpController + "fetch";

	public static readonly string MasterUnitCharacterSlotController = DefineURL.BaseURL + "master/unit-character-slot/";

	public static readonly string UnitCharacterSlot_fetch = DefineURL.MasterUnitCharacterSlotController + "fetch";

	public static readonly string MasterUserDefaultController = DefineURL.BaseURL + "master/user-default/";

	public static readonly string UserDefault_fetch = DefineURL.MasterUserDefaultController + "fetch";

	public static readonly string MasterPlayerLvController = DefineURL.BaseURL + "master/player-lv/";

	public static readonly string PlayerLv_fetch = DefineURL.MasterPlayerLvController + "fetch";

	public static readonly string MasterUnitWeaponRecipeController = DefineURL.BaseURL + "master/unit-weapon-recipe/";

	public static readonly string UnitWeaponRecipe_fetch = DefineURL.MasterUnitWeaponRecipeController + "fetch";

	public static readonly string MasterUnitEquipRecipeController = DefineURL.BaseURL + "master/unit-equip-recipe/";

	public static readonly string UnitEquipRecipe_fetch = DefineURL.MasterUnitEquipRecipeController + "fetch";

	public static readonly string MasterUnitAbilityRecipeController = DefineURL.BaseURL + "master/unit-ability-recipe/";

	public static readonly string UnitAbilityRecipe_fetch = DefineURL.MasterUnitAbilityRecipeController + "fetch";

	public static readonly string MasterRecipeAlchemyController = DefineURL.BaseURL + "master/recipe-alchemy/";

	public static readonly string RecipeAlchemy_fetch = DefineURL.MasterRecipeAlchemyController + "fetch";

	public static readonly string MasterNewsController = DefineURL.BaseURL + "master/news/";

	public static readonly string News_fetch = DefineURL.MasterNewsController + "fetch";

	public static readonly string MasterLoginBonusController = DefineURL.BaseURL + "master/login-bonus/";

	public static readonly string LoginBonus_fetch = DefineURL.MasterLoginBonusController + "fetch";

	public static readonly string MasterPrizeController = DefineURL.BaseURL + "master/prize/";

	public static readonly string Prize_fetch = DefineURL.MasterPrizeController + "fetch";

	public static readonly string MasterUnitMaterialController = DefineURL.BaseURL + "master/unit-material/";

	public static readonly string UnitMaterial_fetch = DefineURL.MasterUnitMaterialController + "fetch";

	public static readonly string MasterUnitWeaponExpController = DefineURL.BaseURL + "master/unit-weapon-exp/";

	public static readonly string UnitWeaponExp_fetch = DefineURL.MasterUnitWeaponExpController + "fetch";

	public static readonly string MasterUnitAbilityExpController = DefineURL.BaseURL + "master/unit-ability-exp/";

	public static readonly string UnitAbilityExp_fetch = DefineURL.MasterUnitAbilityExpController + "fetch";

	public static readonly string MasterVersionController = DefineURL.BaseURL + "master/master-version/";

	public static readonly string MasterVersion_fetch = DefineURL.MasterVersionController + "fetch";

	/// <summary>
	/// Unlike its neighbours, this controller field has no Master prefix in its name, but its path
	/// still sits under master/.
	/// </summary>
	public static readonly string UseGemDefineController = DefineURL.BaseURL + "master/use-gem-define/";

	public static readonly string UseGemDefine_fetch = DefineURL.UseGemDefineController + "fetch";

	public static readonly string MasterPictNgQuestionController = DefineURL.BaseURL + "master/pict-ng-question/";

	/// <summary>
	/// PictNgQuestion_feath and EventParam_feath both append fetch, the same action used by the
	/// _fetch fields.
	/// </summary>
	public static readonly string PictNgQuestion_feath = DefineURL.MasterPictNgQuestionController + "fetch";

	public static readonly string MasterEventParamController = DefineURL.BaseURL + "master/event-param/";

	public static readonly string EventParam_feath = DefineURL.MasterEventParamController + "fetch";

	/// <summary>
	/// A second action on the event-param controller; its segment checkurl has no hyphen and must
	/// match the server path exactly as written.
	/// </summary>
	public static readonly string EventParam_checkurl = DefineURL.MasterEventParamController + "checkurl";

	/// <summary>
	/// Single endpoint with its full path spelled out from BaseURL; its action is get rather than
	/// fetch.
	/// </summary>
	public static readonly string MenuOther_link = DefineURL.BaseURL + "master/other-link/get";

	/// <summary>
	/// Sits under a quest/ root, separate from both the user/quest/ controller and the master/
	/// tables.
	/// </summary>
	public static readonly string QuestDropController = DefineURL.BaseURL + "quest/quest-drop/";

	public static readonly string QuestDrop_get = DefineURL.QuestDropController + "get";

	/// <summary>
	/// The game-serialcode-update action exists both here and under bridge/bridge-no-login/, so
	/// Bridge_game_serialcode_update and BridgeNoLogin_game_serialcode_update differ only in
	/// controller path.
	/// </summary>
	public static readonly string BridgeController = DefineURL.BaseURL + "bridge/bridge/";

	public static readonly string Bridge_people_create = DefineURL.BridgeController + "people-create";

	public static readonly string Bridge_people_login_create = DefineURL.BridgeController + "people-login-create";

	public static readonly string Bridge_game_world_ceate = DefineURL.BridgeController + "game-world-create";

	public static readonly string Bridge_game_serialcode_update = DefineURL.BridgeController + "game-serialcode-update";

	public static readonly string BridgeNoLoginController = DefineURL.BaseURL + "bridge/bridge-no-login/";

	public static readonly string BridgeNoLogin_game_serialcode_update = DefineURL.BridgeNoLoginController + "game-serialcode-update";

	/// <summary>
	/// User-side pictlogica actions. PictlogicaController further down is a different controller
	/// under master/pictlogica/, so Pictlogica_get and Pictlogica_fetch reach separate paths.
	/// </summary>
	public static readonly string UserPictlogicaController = DefineURL.BaseURL + "user/pictlogica/";

	public static readonly string Pictlogica_update = DefineURL.UserPictlogicaController + "update";

	public static readonly string Pictlogica_get = DefineURL.UserPictlogicaController + "get";

	public static readonly string Pictlogica_check = DefineURL.UserPictlogicaController + "check";

	public static readonly string Pictlogica_collect = DefineURL.UserPictlogicaController + "collect";

	public static readonly string Pictlogica_collectall = DefineURL.UserPictlogicaController + "collectall";

	/// <summary>
	/// Sits under unit/, alongside UnitCharacterController and UnitItemController.
	/// </summary>
	public static readonly string PlateController = DefineURL.BaseURL + "unit/plate/";

	public static readonly string Plate_get = DefineURL.PlateController + "get";

	public static readonly string Plate_chain = DefineURL.PlateController + "chain";

	public static readonly string Plate_information = DefineURL.PlateController + "information";

	public static readonly string Plate_checkmogbonus = DefineURL.PlateController + "check-mog-bonus";

	/// <summary>
	/// A second style starts here. MODULE_CTRL_ fields hold only a relative controller path, with
	/// no host and no ReferenceDirectory. Each endpoint concatenates BaseURL, the module path and
	/// its action itself, so a module string alone is not a usable address.
	/// </summary>
	public static readonly string MODULE_CTRL_EXABATTLIA = "exabattlia/exabattlia/";

	/// <summary>
	/// Worked example: BaseURL + exabattlia/exabattlia/ + index gives host, ReferenceDirectory,
	/// then exabattlia/exabattlia/index.
	/// </summary>
	public static readonly string EXABATTLIA_INDEX = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "index";

	public static readonly string EXABATTLIA_GET_TOP_INFO = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-top-info";

	public static readonly string EXABATTLIA_GET_REWARD_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-reward-data";

	public static readonly string EXABATTLIA_ENTRY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "entry";

	public static readonly string EXABATTLIA_GET_RANKING_ITEM = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-ranking-item";

	public static readonly string EXABATTLIA_GET_RANKING_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-ranking-data";

	/// <summary>
	/// The action sent is get-before-battle-data, whatever the field name suggests.
	/// </summary>
	public static readonly string EXABATTLIA_GET_MONSTER_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-before-battle-data";

	public static readonly string EXABATTLIA_CHANGE_MATCHING_MONSTER = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "change-matching-monster";

	public static readonly string EXABATTLIA_GET_BREAK_REWARD_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-break-reward-list";

	public static readonly string EXABATTLIA_GET_BREAK_REWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-break-reward";

	public static readonly string EXABATTLIA_CHECK_OPEN = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "check-open";

	public static readonly string EXABATTLIA_GET_STATUS = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-status";

	public static readonly string EXABATTLIA_BATTLE_START = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "battle-start";

	public static readonly string EXABATTLIA_SET_RESULT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "set-result";

	public static readonly string EXABATTLIA_RETRY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "retry";

	public static readonly string EXABATTLIA_GET_PARSONAL_REWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-parsonal-reward-turn";

	public static readonly string EXABATTLIA_GET_REWARD_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-reward-list";

	public static readonly string EXABATTLIA_BUY_EP = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "buy-ep";

	public static readonly string EXABATTLIA_GET_RANKING_REWARD_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-ranking-reward-list";

	public static readonly string EXABATTLIA_GET_RANKING_REWARD_RANK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-ranking-reward-rank";

	public static readonly string EXABATTLIA_GET_RANKING_REWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-ranking-reward";

	public static readonly string EXABATTLIA_GET_PERSONAL_ACHIEVE_COMP = DefineURL.BaseURL + DefineURL.MODULE_CTRL_EXABATTLIA + "get-personal-achieve-comp";

	/// <summary>
	/// Five shop module paths share the shop/ root. index, iab, iap, sqmk and mog-shop are separate
	/// controllers, so each endpoint below selects one explicitly.
	/// </summary>
	public static readonly string MODULE_CTRL_SHOP = "shop/index/";

	public static readonly string MODULE_CTRL_SHOP_IAB = "shop/iab/";

	public static readonly string MODULE_CTRL_SHOP_IAP = "shop/iap/";

	public static readonly string MODULE_CTRL_SHOP_SQMK = "shop/sqmk/";

	public static readonly string MODULE_CTRL_SHOP_MOGSHOP = "shop/mog-shop/";

	public static readonly string SHOP_GET_ITEM_DAT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "get-shop-item";

	/// <summary>
	/// SHOP_IAB_VERIFY, SHOP_IAP_VERIFY and SHOP_SQMK_VERIFY all use the action verify, but on
	/// different controllers, so only the module path tells them apart.
	/// </summary>
	public static readonly string SHOP_IAB_VERIFY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_IAB + "verify";

	public static readonly string SHOP_IAP_VERIFY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_IAP + "verify";

	public static readonly string SHOP_SQMK_CHECK_TRANSACTION = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_SQMK + "check-transaction";

	public static readonly string SHOP_SQMK_VERIFY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_SQMK + "verify";

	/// <summary>
	/// make-transaction and cancel-transaction are on shop/index/, while
	/// SHOP_SQMK_CHECK_TRANSACTION is on shop/sqmk/.
	/// </summary>
	public static readonly string SHOP_MAKE_TRANSACTION = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "make-transaction";

	public static readonly string SHOP_CANCEL_TRANSACTION = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "cancel-transaction";

	public static readonly string SHOP_SET_BIRTH = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "set-birth";

	public static readonly string SHOP_CHECK_LIMIT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "check-limit";

	public static readonly string SHOP_GET_GEM_REMAIN = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "get-gem-remain";

	/// <summary>
	/// Mog shop endpoints use their own controller, shop/mog-shop/, with the actions catalog and
	/// exchange.
	/// </summary>
	public static readonly string MOGSHOP_GET_CATALOG = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_MOGSHOP + "catalog";

	public static readonly string MOGSHOP_ITEM_EXCHANGE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP_MOGSHOP + "exchange";

	public static readonly string SHOP_GET_SALE_EVENT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_SHOP + "get-sale-event";

	/// <summary>
	/// Mail actions come in single and multi pairs on one controller: set-delete with
	/// set-multi-delete, and get-gift with get-gift-multi.
	/// </summary>
	public static readonly string MODULE_CTRL_MAIL = "friend/mail/";

	public static readonly string MAIL_GET_ACTIVE_MAIL = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "check-active-mail";

	public static readonly string MAIL_GET_BODY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "check-body";

	public static readonly string MAIL_SET_DELETE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "set-delete";

	public static readonly string MAIL_DELETE_MULTI = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "set-multi-delete";

	public static readonly string MAIL_POST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "post-mail";

	public static readonly string MAIL_CHECK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "check-mail";

	public static readonly string MAIL_GET_GIFT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "get-gift";

	public static readonly string MAIL_GET_GIFT_MULTI = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MAIL + "get-gift-multi";

	/// <summary>
	/// friend/index/, friend/mail/ and friend/guest/ share the friend/ root but are separate
	/// controllers.
	/// </summary>
	public static readonly string MODULE_CTRL_FRIEND = "friend/index/";

	public static readonly string FRIEND_GET_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "get-friend";

	public static readonly string FRIEND_DELETE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "delete-friend";

	public static readonly string FRIEND_REQUEST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "request-friend";

	public static readonly string FRIEND_AGREE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "agree-friend";

	public static readonly string FRIEND_CHECK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "check";

	public static readonly string FRIEND_SEARCH = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "search";

	public static readonly string FRIEND_REQUEST_SUB = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "request-friend-sub";

	public static readonly string FRIEND_GET_REQUEST_MAIL = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "get-request-mail";

	public static readonly string FRIEND_GET_INVITE_CODE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "get-invite-code";

	public static readonly string FRIEND_SET_INVITE_CODE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_FRIEND + "set-invite-code";

	public static readonly string MODULE_CTRL_GUEST = "friend/guest/";

	public static readonly string GUEST_GET_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_GUEST + "get-guest-user";

	public static readonly string MODULE_CTRL_LOGINBONUS = "news/login-bonus/";

	public static readonly string LOGINBONUS_GET = DefineURL.BaseURL + DefineURL.MODULE_CTRL_LOGINBONUS + "get-login-bonus";

	/// <summary>
	/// Not built from a MODULE_CTRL_ field; its path is written out under exabattlia/festa/, so
	/// changing MODULE_CTRL_EXABATTLIA leaves it unchanged.
	/// </summary>
	public static readonly string FESTABONUS_GET = DefineURL.BaseURL + "exabattlia/festa/get-festa-bonus";

	public static readonly string EVENT_ANNOUNCE_GET = DefineURL.BaseURL + "news/announce/get-event-start";

	/// <summary>
	/// Master-side pictlogica controller, using the same fetch pattern as the master tables above.
	/// </summary>
	public static readonly string PictlogicaController = DefineURL.BaseURL + "master/pictlogica/";

	public static readonly string Pictlogica_fetch = DefineURL.PictlogicaController + "fetch";

	public static readonly string MODULE_CTRL_DAILYMISSION = "user/daily-mission/";

	public static readonly string DAILYMISSION_CHECK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_DAILYMISSION + "check";

	public static readonly string DAILYMISSION_ACCEPT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_DAILYMISSION + "accept";

	public static readonly string DAILYMISSION_REWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_DAILYMISSION + "reward";

	public static readonly string MODULE_CTRL_YAKATA = "user/yakata/";

	public static readonly string YAKATA_GETLIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_YAKATA + "get-list";

	public static readonly string YAKATA_GETREWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_YAKATA + "get-reward";

	public static readonly string YAKATA_START = DefineURL.BaseURL + DefineURL.MODULE_CTRL_YAKATA + "start";

	public static readonly string YAKATA_REVIEW = DefineURL.BaseURL + DefineURL.MODULE_CTRL_YAKATA + "review";

	public static readonly string YAKATA_THANKS = DefineURL.BaseURL + DefineURL.MODULE_CTRL_YAKATA + "thanks";

	/// <summary>
	/// Endless endpoints, including get-debug-battle-data and debug-battle-end, all go through this
	/// one endless/index/ controller on BaseURL. ENDLESS_OPEN_CHEK sends the action open-check.
	/// </summary>
	public static readonly string MODULE_CTRL_ENDLESS = "endless/index/";

	public static readonly string ENDLESS_ENTRANCE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "entrance";

	public static readonly string ENDLESS_GET_RANKING_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-ranking-list";

	public static readonly string ENDLESS_GET_RANKING_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-ranking-data";

	public static readonly string ENDLESS_GET_MISSION_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-mission-list";

	public static readonly string ENDLESS_GET_MISSION_RANKING_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-mission-ranking-list";

	public static readonly string ENDLESS_GET_MISSION_RANKING_RANK_LIST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-mission-ranking-rank-list";

	public static readonly string ENDLESS_GET_MISSION_RANKING_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-mission-ranking-data";

	public static readonly string ENDLESS_GET_MISSION_PERSONAL_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-mission-personal-data";

	public static readonly string ENDLESS_OPEN_CHEK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "open-check";

	public static readonly string ENDLESS_ENTRY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "entry";

	public static readonly string ENDLESS_RETURN = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "return";

	public static readonly string ENDLESS_BLOCK_START = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "block-start";

	public static readonly string ENDLESS_BATTLE_END = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "battle-end";

	public static readonly string ENDLESS_NEXT_BATTLE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "next-battle";

	public static readonly string ENDLESS_GET_EVENTINFO = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-event-info";

	public static readonly string ENDLESS_GET_DEBUG_BATTLE_DATA = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "get-debug-battle-data";

	public static readonly string ENDLESS_DEBUG_BATTLE_END = DefineURL.BaseURL + DefineURL.MODULE_CTRL_ENDLESS + "debug-battle-end";

	public static readonly string MODULE_CTRL_COLLABORATION = "user/collaboration/";

	public static readonly string COLLABORATION_CHECK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_COLLABORATION + "check";

	public static readonly string COLLABORATION_INFO = DefineURL.BaseURL + DefineURL.MODULE_CTRL_COLLABORATION + "information";

	public static readonly string COLLABORATION_ACCEPT_REWARD = DefineURL.BaseURL + DefineURL.MODULE_CTRL_COLLABORATION + "accept-reward";

	/// <summary>
	/// Holds the same relative path as UserQuestController, so these gil quest actions reach that
	/// controller. The two prefixes are stored separately and must be changed together if the path
	/// moves.
	/// </summary>
	public static readonly string MODULE_CTRL_GIL_QUEST = "user/quest/";

	public static readonly string GIL_QUEST_GET = DefineURL.BaseURL + DefineURL.MODULE_CTRL_GIL_QUEST + "get-gil-quest";

	public static readonly string GIL_QUEST_BUY = DefineURL.BaseURL + DefineURL.MODULE_CTRL_GIL_QUEST + "buy-gil-quest";

	public static readonly string GIL_QUEST_INFO = DefineURL.BaseURL + DefineURL.MODULE_CTRL_GIL_QUEST + "get-gil-quest-info";

	/// <summary>
	/// Web-view pages start here and use WebViewURL, the plain-HTTP root, unless noted otherwise.
	/// </summary>
	public static readonly string OtherUpdate = DefineURL.WebViewURL + "web/update/index";

	public static readonly string OtherHelp = DefineURL.WebViewURL + "web/help/index";

	public static readonly string OtherCredit = DefineURL.WebViewURL + "web/credit/index";

	/// <summary>
	/// Has one {0} slot for the session id, filled with string.Format before use. It is built on
	/// BaseURL, so it uses the HTTPS host, unlike OtherHelp and OtherCredit. Example: with session
	/// id abc, the path ends in session_id/abc.
	/// </summary>
	public static readonly string OtherSupport = DefineURL.BaseURL + "web/support/index/page/_gp/session_id/{0}";

	public static readonly string InitAgreement = DefineURL.WebViewURL + "web/kiyaku/index/page/_gp";

	/// <summary>
	/// Same single-slot session_id pattern and HTTPS root as OtherSupport.
	/// </summary>
	public static readonly string BridgeNews = DefineURL.BaseURL + "web/bridgenews/index/session_id/{0}";

	/// <summary>
	/// Lineup pages share web/lineup/; the Gem, Gil, MogNut, AllGold and Chaos variants each append
	/// a different final segment.
	/// </summary>
	public static readonly string PlateLineup = DefineURL.WebViewURL + "web/lineup/index";

	public static readonly string PlateLineup_Gem = DefineURL.WebViewURL + "web/lineup/mogu";

	public static readonly string PlateLineup_Gil = DefineURL.WebViewURL + "web/lineup/jibun";

	public static readonly string PlateLineup_MogNut = DefineURL.WebViewURL + "web/lineup/kupo";

	public static readonly string PlateLineup_AllGold = DefineURL.WebViewURL + "web/lineup/moguall";

	public static readonly string PlateLineup_Chaos = DefineURL.WebViewURL + "web/lineup/chaos";

	/// <summary>
	/// Two slots: {0} is the session id and {1} follows info/, and string.Format needs both.
	/// Example: arguments abc and 7 give a path ending in session_id/abc/info/7.
	/// </summary>
	public static readonly string PlateNews = DefineURL.BaseURL + "web/bridgenews/seleinfo/session_id/{0}/info/{1}";

	public static readonly string PremiumSkillInformation = DefineURL.WebViewURL + "web/premiumskill/index";

	/// <summary>
	/// From here fields are not readonly, so any code can reassign them at runtime. This one is a
	/// fixed absolute address tied to no base.
	/// </summary>
	public static string AppSiteURL = "https://www.google.co.jp/";

	/// <summary>
	/// Computed once from WebViewURL. None of the fields shown is built from it, so reassigning it
	/// affects only code that reads it directly.
	/// </summary>
	public static string MaintenanceURL = DefineURL.WebViewURL + "default/maintenance/webview";

	/// <summary>
	/// Absolute address with its own query string; it shares no root with the other fields.
	/// </summary>
	public static string SupportURL = "http://support.publisher.example/main.php?id=8761&la=0";

	/// <summary>
	/// ShopLaw1 and ShopLaw2 are two law pages under web/law/, differing only in the last segment.
	/// </summary>
	public static string ShopLaw1 = DefineURL.WebViewURL + "web/law/sikin";

	public static string ShopLaw2 = DefineURL.WebViewURL + "web/law/syotori";

	public static string InviteInfo = DefineURL.WebViewURL + "web/invite/description";

	public static string ExabattliaInfo = DefineURL.WebViewURL + "web/exabattlia/description";

	/// <summary>
	/// EndlessInfoA and EndlessInfoB differ only in the trailing side segment, a or b.
	/// </summary>
	public static string EndlessInfoA = DefineURL.WebViewURL + "web/endless/description/side/a";

	public static string EndlessInfoB = DefineURL.WebViewURL + "web/endless/description/side/b";

	public static string ChocoboInfo = DefineURL.WebViewURL + "web/chocobo/description";

	/// <summary>
	/// Worked example: StaticURL, then asset_bundle/, then UnityVersion 5_3_4, then /android/,
	/// giving cache host + asset_bundle/5_3_4/android/. The platform folder is fixed in this
	/// initializer, and the trailing slash lets bundle names be appended directly. Being
	/// non-readonly, the whole string can be replaced at runtime.
	/// </summary>
	public static string AssetBundleURL = DefineURL.StaticURL + "asset_bundle/" + DefineURL.UnityVersion + "/android/";

	/// <summary>
	/// Six multiplay actions, from get-master-url through check, share one controller on BaseURL.
	/// </summary>
	public static readonly string MODULE_CTRL_MULTIPLAY = "multiplay/index/";

	public static readonly string MULTIPLAY_GET_MASTER_URL = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "get-master-url";

	public static readonly string MULTIPLAY_MATCHING = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "matching";

	public static readonly string MULTIPLAY_CLOSE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "close";

	public static readonly string MULTIPLAY_DISCONNECT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "disconnect";

	public static readonly string MULTIPLAY_CORRECT = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "correct";

	public static readonly string MULTIPLAY_CHECK = DefineURL.BaseURL + DefineURL.MODULE_CTRL_MULTIPLAY + "check";

	/// <summary>
	/// The chocobo/index/ actions maptest, top and cancel have no hyphens, unlike get-item; each
	/// must match the server path exactly.
	/// </summary>
	public static readonly string MODULE_CTRL_CHOCOBO = "chocobo/index/";

	public static readonly string CHOCOBO_MAP_TEST = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO + "maptest";

	public static readonly string CHOCOBO_TOP = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO + "top";

	public static readonly string CHOCOBO_CANCEL = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO + "cancel";

	public static readonly string CHOCOBO_GET_ITEM = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO + "get-item";

	/// <summary>
	/// A separate controller under the same chocobo/ root. floorstart, battlestart and battleend
	/// have no hyphens and must be kept exactly as written.
	/// </summary>
	public static readonly string MODULE_CTRL_CHOCOBO_DUNGEON = "chocobo/dungeon/";

	public static readonly string DUNGEON_FLOOR_START = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "floorstart";

	public static readonly string DUNGEON_BATTLE_START = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "battlestart";

	public static readonly string DUNGEON_BATTLE_END = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "battleend";

	public static readonly string DUNGEON_CLEAR = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "clear";

	public static readonly string DUNGEON_EQUIP = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "equip";

	public static readonly string DUNGEON_DUMP = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "dump";

	/// <summary>
	/// Last initializer in the class; a field added below it runs last and may safely read any
	/// field above.
	/// </summary>
	public static readonly string DUNGEON_USE = DefineURL.BaseURL + DefineURL.MODULE_CTRL_CHOCOBO_DUNGEON + "use";
}
