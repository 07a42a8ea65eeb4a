using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MenuCommon;

/// <summary>
/// メインメニュー大元。シーケンスを管理
/// </summary>
public partial class MainMenuScript : MonoBehaviour
{
    // キャラクタの初回配置位置
    private static readonly Vector3 CharacterBasePosition = new Vector3(-11, 370, -50);
    // キャラクタの配置間隔ベクトル
    private static readonly Vector3 CharacterSetInterval = new Vector3(90, 0, 0);
    /// <summary>
    /// Inspector-assigned prefab for the fusion upgrade effect. The static FusionEffect property is
    /// separate from it, and this file never copies one into the other, so do not assume it is set.
    /// </summary>
    public UnityEngine.GameObject fusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab. It sits beside ExFusionEffect, but this file does not link the
    /// two.
    /// </summary>
    public UnityEngine.GameObject exFusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab. The AlchemyEffect property is set elsewhere, if at all.
    /// </summary>
    public UnityEngine.GameObject alchemyEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab. Its static counterpart is named SpAlchemyEffect, not
    /// ExAlchemyEffect, so search by that name when tracing its use.
    /// </summary>
    public UnityEngine.GameObject exAlchemyEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with SkillFusionEffect.
    /// </summary>
    public UnityEngine.GameObject skillFusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with OverFusionEffect.
    /// </summary>
    public UnityEngine.GameObject overFusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with PremiumSkillFusionEffect.
    /// </summary>
    public UnityEngine.GameObject premiumSkillFusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with PlusFusionEffect.
    /// </summary>
    public UnityEngine.GameObject plusFusionEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with MysticEffect.
    /// </summary>
    public UnityEngine.GameObject mysticEffectPrefab;
    /// <summary>
    /// Inspector-assigned prefab paired by name with PlusFusionOverLimitEffect.
    /// </summary>
    public UnityEngine.GameObject plusFusionOverLimitEffectPrefab;
    #region フィールド定数
    // 本体画面移行アニメーション持続時間(sec)
    public static readonly float BodyMenuTransAnimDuration = 0.15f;
    // フィルターソート武器アイコン配置間隔
    public static readonly float FilterSortWeaponInterval = 64;
    // アニメーション用武器右端オフセット
    public static readonly float FilterSortWeaponRightBorder = 400f;
    // アニメーション用武器左端オフセット
    public static readonly float FilterSortWeaponLeftBorder = -400f;
    // ソートタイプ数
    public static readonly int SortTypeNum = 21;
    // フィルターソート職業アイコン配置間隔
    public static readonly float FilterSortJobSkillInterval = 96;
    // ユーザー名初回配置位置
    private static readonly Vector3 UserNameBasePosition = new Vector3(-35f, 460f, -23f);
    #endregion

    #region フィールド/プロパティ
    // 本体シーンのルートオブジェクト
    private static GameObject activeBodySceneObject = null;
    /// <summary>
    /// Instance field, unlike most state here. It is reset whenever a new MainMenuScript component
    /// is created.
    /// </summary>
    private bool announceChecking;
	/// <summary>
	/// Public so it can be assigned in the inspector. It may be null if left unassigned.
	/// </summary>
	public EventAnnounce announceObject;

    // 本体表示シーン切り替えフラグ
    private static bool bodySceneChangeFlag = false;
    // 読み込み済み本体シーン
    private static Dictionary<string, GameObject> loadedBodyScene;
    // 非同期読み込みオペレータ
    private static AsyncOperation bodyMenuAsyncOperation = null;
    // 非同期読み込み中フラグ
    private static bool bodyMenuAsyncLoadFlag;
    // 本体シーン切り替え用一時シーン名
    private static string asyncChangeTempSceneName;
    // 画面切り替えイベント
    private static GameObject asyncChangeEventReceiver;
    // 画面切り替えイベント処理方法
    private static string asyncChangeEventMethod;
    // 画面切り替えイベント引数
    private static object asyncChangeEventArgument;
    // 切り替え時にパラメータをリセットするかどうか
    private static bool asyncChangeEventResetReturn;
    // 画面切り替え時に復帰フラグをセットするかどうか
    private static bool asyncChangeEventPushReturn;
    // 画面切り替えアニメーションオブジェクト
    private static GameObject asyncChangeAnimationObject;
    // 画面切り替えアニメーションで使用されるUIAnchor
    private static UIAnchor asyncChangeAnimationAnchor;

    /// <summary>
    /// 画面切り替えイベント引数
    /// </summary>
    public static object AsyncChangeEventArgument { get { return asyncChangeEventArgument; } set { asyncChangeEventArgument = value; } }

    /// <summary>
    /// 画面切り替えアニメーションオブジェクト
    /// </summary>
    public static GameObject AsyncChangeAnimationObject { get { return asyncChangeAnimationObject; } }

    /// <summary>
    /// Static, so it outlives any single MainMenuScript instance. It starts null, and the public
    /// getter gives callers no way to set it.
    /// </summary>
    private static GameObject onMenuDeployManager = null;

    /// <summary>
    /// オンメニュー画面遷移マネージャー
    /// </summary>
    public static GameObject OnMenuDeployManager { get { return onMenuDeployManager; } }

    /// <summary>
    /// オンメニュー画面遷移非同期オペレータ
    /// </summary>
    private static AsyncOperation onMenuDeployAsyncOperation = null;
    
    /// <summary>
    /// オンメニュー画面遷移非同期オペレータ
    /// </summary>
    public static AsyncOperation OnMenuDeployAsyncOperation { get { return MainMenuScript.onMenuDeployAsyncOperation; } set { MainMenuScript.onMenuDeployAsyncOperation = value; } }

    /// <summary>
    /// オンメニュー遷移時の一時的な読み込み済みメニューシーン名
    /// </summary>
    private static string asyncDeployMenuTempSceneName;

    /// <summary>
    /// オンメニュー遷移時の一時的な読み込み済みメニューシーン名
    /// </summary>
    public static string AsyncDeployMenuTempSceneName { get { return asyncDeployMenuTempSceneName; } set { MainMenuScript.asyncDeployMenuTempSceneName = value; } }

    /// <summary>
    /// メインメニュー大元
    /// </summary>
    private static GameObject mainMenuScriptObject;

    /// <summary>
    /// UICameraオブジェクト
    /// </summary>
    private static GameObject uiCameraObject;
    
    /// <summary>
    /// ボディ部分オブジェクト
    /// </summary>
    private static GameObject menuBodyObject;
    
    /// <summary>
    /// ボディ左上画像
    /// </summary>
    private static GameObject menuBodyTL;
    /// <summary>
    /// Mask under the top-left body image. Like the masks below it, it is static and only exposed
    /// through a read-only property, so all assignment happens inside this class.
    /// </summary>
    private static GameObject menuBodyTL_DetailMask;
    /// <summary>
    /// Filter mask, kept separate from the all-filter mask on the next line so that each can be
    /// toggled on its own.
    /// </summary>
    private static GameObject menuBodyTL_FilterMask;
    /// <summary>
    /// Exposed read-only as MenuBodyTL_FilterAllMask.
    /// </summary>
    private static GameObject menuBodyTL_FilterAllMask;
    /// <summary>
    /// Exposed read-only as MenuBodyTL_EquipMask.
    /// </summary>
    private static GameObject menuBodyTL_EquipMask;

    /// <summary>
    /// 機能画面メニュー非表示切り替え用マスク
    /// </summary>
    private static GameObject menuBodyTL_TabMask;

    /// <summary>
    /// ボディ右下画像
    /// </summary>
    private static GameObject menuBodyBR;
    /// <summary>
    /// ボディ右下画像
    /// </summary>
    private static GameObject menuBodyBR_Activity;

    /// <summary>
    /// Bottom-right premium info object, exposed read-only as MenuBodyBR_PremiumInfo.
    /// </summary>
    private static GameObject menuBodyBR_PremiumInfo;
    
    /// <summary>
    /// ヘッダ部分オブジェクト
    /// </summary>
    private static GameObject menuHeaderObject;

    /// <summary>
    /// キャラクタリスト(key:配置番号ex:0～2, value:キャラクタ)
    /// </summary>
    private static Dictionary<int, GameObject> headerCharacters;

    /// <summary>
    /// 汎用大元
    /// </summary>
    private static GameObject generalofMenu;

    /// <summary>
    /// 機能名オブジェクト
    /// </summary>
    private static GameObject categoryObject;

    /// <summary>
    /// 機能詳細オブジェクト
    /// </summary>
    private static GameObject subCategoryObject;

    /// <summary>
    /// 戻る押下オブジェクト
    /// </summary>
    private static GameObject menuBackButton;

    /// <summary>
    /// 所持アイテム数/上限オブジェクト
    /// </summary>
    private static GameObject dispItemNumObject;

    /// <summary>
    /// アイテム編集, クエスト, ガチャ待機アイコンオブジェクト
    /// </summary>
    private static GameObject selectThumbnailObject;

    /// <summary>
    /// スクロールビュー（アクティビティ）オブジェクト
    /// </summary>
    private static GameObject scrollActivityObject;

    /// <summary>
    /// フッタボタン押下時に親オブジェクト（スクロールビュー）にスクロール処理をゆだねるためのテンプレート
    /// </summary>
    private static GameObject plateTapAnimationTemplate;

    /// <summary>
    /// 取り出しaｐobject
    /// </summary>
    private static GameObject removeButtonObject;

    /// <summary>
    /// ユーザー名object
    /// </summary>
    private static GameObject userNameObject;

    /// <summary>
    /// 売却オブジェクト
    /// </summary>
    private static GameObject sellModeButtonObject;

    /// <summary>
    /// 売却確認ウィンドウオブジェクト
    /// </summary>
    private static GameObject sellWindowObject;

    /// <summary>
    /// 削除確認ウィンドウオブジェクト
    /// </summary>
    private static GameObject deleteWindowObject;

    /// <summary>
    /// 拡張ボタンオブジェクト
    /// </summary>
    private static GameObject extensionButtonObject;

    /// <summary>
    /// 素材選択オブジェクト
    /// </summary>
    private static GameObject selectMaterialObject;
	
	/// <summary>
    /// フッターオブジェクト
    /// </summary>
    private static GameObject footerObject;

    /// <summary>
    /// Webビュー閉じるボタン
    /// </summary>
    private static GameObject closeWebViewButtonObject;
    
    /// <summary>
    /// サポートボタン
    /// </summary>
    private static GameObject supportButtonObject;
    
    /// <summary>
    /// ユーテリティボタン
    /// </summary>
    private static GameObject utilityButtonObject;

    /// <summary>
    /// 詳細閲覧オブジェクト
    /// </summary>
    private static GameObject tapDetailObject;

    /// <summary>
    /// スクロールビューのミニバーオブジェクト
    /// </summary>
    private static GameObject scrollBarObject;

    /// <summary>
    /// スクロールビューのミニバーオブジェクト（Volumeゲージ左上用）
    /// </summary>
    private static GameObject scrollBarLeftObject;

    /// <summary>
    /// フィルターソートボタン
    /// </summary>
    private static GameObject filterSortButtonObject;

    /// <summary>
    /// 並び替えボタン
    /// </summary>
    private static GameObject listOrderButtonObject;

    /// <summary>
    /// クエスト次へボタン
    /// </summary>
    private static GameObject questNextButtonObject;
    
    /// <summary>
    /// クエストテキスト
    /// </summary>
    private static GameObject questTextObject;
    
    /// <summary>
    /// 所持ピクチャ数/上限オブジェクト
    /// </summary>
    private static GameObject dispPictItemNumObject;
    
    /// <summary>
    /// 購入リミットオブジェクト
    /// </summary>
    private static GameObject buyLimitObject;

    /// <summary>
    /// アイテムが存在しませんオブジェクト
    /// </summary>
    private static GameObject noItemTextObject;

    /// <summary>
    /// リストタブオブジェクト
    /// </summary>
    private static GameObject listTabObject;

    /// <summary>
    /// リストタブ2オブジェクト
    /// </summary>
    private static GameObject listTab2Object;

    /// <summary>
    /// ウェポンフィルターオブジェクト
    /// </summary>
    private static GameObject weaponFilterObject;

    /// <summary>
    /// パーティプリセットオブジェクト
    /// </summary>
    private static GameObject partyPresetTabObject;

    /// <summary>
    /// 装備状態表示オブジェクト
    /// </summary>
    private static GameObject equipViewObject;

    /// <summary>
    /// Button object held only in a private static field. This file gives it no public accessor.
    /// </summary>
    private static GameObject premiumSkillInfomationButtonObject;

    /// <summary>
    /// ピクチャ収集一括ボタン
    /// </summary>
    private static GameObject pictCollectAllButtonObject;
    /// <summary>
    /// もぐりきんのお手伝い
    /// </summary>
    private static GameObject mogNutObject;

    /// <summary>
    /// スクロールビューのミニバーオブジェクト(横スクロール)
    /// </summary>
    private static GameObject sideScrollBarObject;

    /// <summary>
    /// ヘルプボタンオブジェクト
    /// </summary>
    private static GameObject menuHelpButtonObject;

    /// <summary>
    /// クエストタブ
    /// </summary>
    private static GameObject questTabObject;

    /// <summary>
    /// ゲストキャラチェンジ用再表示
    /// </summary>
    private static GameObject guestReloadButtonObject;

    /// <summary>
    /// 検索テキスト
    /// </summary>
    private static GameObject searchTextObject;

    /// <summary>
    /// ジョブスキル検索数
    /// </summary>
    private static GameObject jobSkillFilterObject;

    /// <summary>
    /// 本体画面シーンキャッシュ
    /// </summary>
    private static GameObject bodySceneCacheObject;
    /// <summary>
    /// 開いているウィンドウのシーン情報リスト(key:ウィンドウタイプ, value:ウィンドウシーン名)
    /// </summary>
    private static Dictionary<int, GameObject> menuWindowList;
    
    /// <summary>
    /// 開いているウィンドウの詳細情報リスト(key:ウィンドウタイプ, value:ウィンドウシーン名)
    /// </summary>
    private static Dictionary<int, GameObject> menuWindowDetailList;

    /// <summary>
    /// メール閲覧ウィンドウオブジェクト
    /// </summary>
    private static GameObject readMailWindow;

    /// <summary>
    /// メール送信ウィンドウオブジェクト
    /// </summary>
    private static GameObject sendMailWindow;
    
    /// <summary>
    /// 入力マスクオブジェクト
    /// </summary>
    private static GameObject menuInputMask;

    /// <summary>
    /// 入力マスク(フッターのみ)
    /// </summary>
    private static GameObject footerInputMask;

    /// <summary>
    /// Alpha-variant input mask. It is kept apart from menuInputMask, and both it and the Original
    /// copy below are published read-only.
    /// </summary>
    private static GameObject menuInputMaskAlpha;

    /// <summary>
    /// A second reference kept next to menuInputMaskAlpha. Both are public through getters, so
    /// callers can tell the current mask from this one.
    /// </summary>
    private static GameObject menuInputMaskAlphaOriginal;
    /// <summary>
    /// フィルターソートウィンドウ
    /// </summary>
    private static GameObject filterSortWindow;

    /// <summary>
    /// アイテム詳細ウィンドウ
    /// </summary>
    private static GameObject itemDetailWindow;

    /// <summary>
    /// アイテム詳細プレハブ
    /// </summary>
    public GameObject ItemDetailPrefab;

    /// <summary>
    /// Static UI data shared by every instance. Its type comes from the MenuCommon namespace.
    /// </summary>
    private static MenuCommon.UI uiData;
    /// <summary>
    /// Second MenuCommon UI data set. It is held separately from uiData.
    /// </summary>
    private static MenuCommon.UI2 uiData2;
    /// <summary>
    /// Current window type. Being static, it is shared across scene changes as long as the class
    /// stays loaded.
    /// </summary>
    private static MenuCommon.WindowType menuWindowType;

    /// <summary>
    /// Starts false. Only a read-only getter (IsMenuWindowDisplay) is exposed, so only this class
    /// changes it.
    /// </summary>
    private static bool isMenuWindowDisplay = false;
    /// <summary>
    /// Starts false. This file gives it no public accessor.
    /// </summary>
    private static bool isMysticWindowDisplay = false;
    /// <summary>
    /// Starts false. Read externally through IsLeaderSettingDisplay.
    /// </summary>
    private static bool isLeaderSettingDisplay = false;
    /// <summary>
    /// Starts false. This file gives it no public accessor.
    /// </summary>
    private static bool isMailWindowDisplay = false;
    /// <summary>
    /// Starts false. This file gives it no public accessor.
    /// </summary>
    private static bool isFooterMaskDisplay = false;

    /// <summary>
    /// Read-only view. External code cannot clear the flag directly.
    /// </summary>
    public static bool IsMenuWindowDisplay { get { return isMenuWindowDisplay; } }
    /// <summary>
    /// Read-only view of isLeaderSettingDisplay.
    /// </summary>
    public static bool IsLeaderSettingDisplay { get { return isLeaderSettingDisplay; } }

    /// <summary>
    /// イラストプレヴュー中
    /// </summary>
    public static bool IllustPreviewing { get; set; }
    /// <summary>
    /// Instance auto-property. It defaults to false on each new component.
    /// </summary>
    public bool CheckDeer { get; set; }
    /// <summary>
    /// Static mask object, with no public accessor in this file.
    /// </summary>
    private static GameObject illustPreviewMask;

    /// <summary>
    /// 強化エフェクト
    /// </summary>
    public static GameObject FusionEffect { get; set; } 

    /// <summary>
    /// 超次元強化エフェクト
    /// </summary>
    public static GameObject ExFusionEffect { get; set; }

    /// <summary>
    /// 練成エフェクト
    /// </summary>
    public static GameObject AlchemyEffect { get; set; }

    /// <summary>
    /// 絶対練成エフェクト
    /// </summary>
    public static GameObject SpAlchemyEffect { get; set; }

    /// <summary>
    /// スキル再生成エフェクト
    /// </summary>
    public static GameObject SkillFusionEffect { get; set; }

    /// <summary>
    /// リミット解放エフェクト
    /// </summary>
    public static GameObject OverFusionEffect { get; set; }

    /// <summary>
    /// レアスキル再生成エフェクト
    /// </summary>
    public static GameObject PremiumSkillFusionEffect { get; set; }
    
    /// <summary>
    /// プラス強化エフェクト
    /// </summary>
    public static GameObject PlusFusionEffect { get; set; }

    /// <summary>
    /// 守護石付け替えエフェクト
    /// </summary>
    public static GameObject MysticEffect { get; set; }

    /// <summary>
    /// プラス強化MAX超過エフェクト
    /// </summary>
    public static GameObject PlusFusionOverLimitEffect { get; set; }

    /// <summary>
    /// 本体表示シーン切り替えフラグ
    /// </summary>
    public static bool BodySceneChangeFlag { get { return bodySceneChangeFlag; } }

	/// <summary>
    /// 戻るボタン押下時のスタック保管場所
    /// </summary>
    private static Stack<ReturnData> backStateManager = new Stack<ReturnData>();

    /// <summary>
    /// 戻るボタン押下時のスタック保管場所
    /// </summary>
    public static Stack<ReturnData> BackStateManager { get { return backStateManager; } }

    /// <summary>
    /// マルチクエスト用「進む」ボタン
    /// </summary>
    private static GameObject multiQuestNextButtonObject;
    /// <summary>
    /// マルチクエスト用「決定」ボタン
    /// </summary>
    private static GameObject multiQuestReadyButtonObject;
    /// <summary>
    /// マルチクエスト用「決定」ボタンメッセージ
    /// </summary>
    public static UIButtonMessage MultiReadyButton;
    /// <summary>
    /// マルチクエスト用「戻る」ボタン
    /// </summary>
    private static GameObject multiQuestBackButtonObject;
    /// <summary>
    /// マルチクエスト用「戻る」ボタンメッセージ
    /// </summary>
    public static UIButtonMessage MultiBackButton;

    /// <summary>
    /// アイテム増減ふわーっオブジェクト
    /// </summary>
    public ItemUseWindow ItemUseWindowObject;

    /// <summary>
    /// クイックメニューオブジェクト
    /// </summary>
    public QuickMenu QuickMenuObject;

    /// <summary>
    /// ヘルプウィンドウオブジェクト
    /// </summary>
    public MenuHelpView HelpView;

    /// <summary>
    /// ギルクエ購入ウィンドウオブジェクト
    /// </summary>
    public GilQuestWindow GilQuestBuyWindow;

    /// <summary>
    /// ギルクエおねがいウィンドウマネージャー
    /// </summary>
    public GilQuestInfoManager GilQuestInfomationManager;

    /// <summary>
    /// ミスティック
    /// </summary>
    private static GameObject mysticDetailWindow;

    /// <summary>
    /// リーダー設定ウィンドウ
    /// </summary>
    private static GameObject leaderSettingWindow;

    /// <summary>
    /// Public instance flag. It defaults to false for each new component.
    /// </summary>
    public bool isAlreadyDispBridgeInfo;

    /// <summary>
    /// ルーキーボーナス確認ウィンドウオブジェクト
    /// </summary>
    public RookieBonusWindow RookieBonusConfirmWindow;

    /// <summary>
    /// Webビューオブジェクト
    /// </summary>
    private static WebViewObject webViewObject;

    /// <summary>
    /// 簡易メモリア詳細ウィンドウオブジェクト
    /// </summary>
    public SimpleMemoriaDetail simpleMemoriaDetailWindow;
    
    /// <summary>
    /// アイテム取得ウィンドウオブジェクト
    /// </summary>
    public MenuItemGetWindow itemGetWindow;

    /// <summary>
    /// Inspector-assigned window reference. It may be null if left unassigned.
    /// </summary>
    public ScripShopExWindow scripShopWindow;

    /// <summary>
    /// Public static and writable from anywhere. It defaults to 0 and is never reset in this file.
    /// </summary>
    public static int freePlateState;
    /// <summary>
    /// Public static. It defaults to 0.
    /// </summary>
    public static int mogPlateState;
    /// <summary>
    /// Public static. It defaults to 0.
    /// </summary>
    public static int exMogPlateState;

    /// <summary>
    /// Static counter-style state. It is explicitly initialised to 0 and keeps its value across
    /// instances.
    /// </summary>
    public static int mogChainState = 0;
    /// <summary>
    /// Static id, initialised to 0.
    /// </summary>
    public static int spGrpId = 0;
    /// <summary>
    /// Initialised to string.Empty rather than null, so callers can use string methods on it
    /// without a null check.
    /// </summary>
    public static string plateNewsUrl = string.Empty;
    /// <summary>
    /// Static, defaults to false.
    /// </summary>
    public static bool isQuestBonus = false;
    /// <summary>
    /// Private static flag, false at start.
    /// </summary>
    private static bool frameReading = false;
    /// <summary>
    /// Private static flag, false at start. It is paired with bgLoadId.
    /// </summary>
    private static bool isBgLoading = false;
    /// <summary>
    /// Uses -1 as its starting value rather than 0, so a real id of 0 can be told apart from
    /// "none".
    /// </summary>
    private static int bgLoadId = -1;
    /// <summary>
    /// Static callback taking a string. It is null until assigned, so invoking it unguarded would
    /// throw.
    /// </summary>
    private static Action<string> wi;

    /// <summary>
    /// クエストエラー時の再開チェッカー
    /// </summary>
    private bool questResumeChecker;

    /// <summary>
    /// 絶対イブエラー時の再開チェッカー
    /// </summary>
    private bool pictlogicaResumeChecker;

    /// <summary>
    /// 絶対イブ開催中物販バナーの表示チェック
    /// </summary>
    private bool isExaBattliaBannerEnable;
    /// <summary>
    /// Static API_Access handle kept alongside loginBonusChecker and festaBonusChecker. It is null
    /// until assigned.
    /// </summary>
    private static API_Access exabattliaOpenChecker;
    /// <summary>
    /// アイテム取得ウィンドウオブジェクト
    /// </summary>
    public CollectWindow collectWindow;

    /// <summary>
    /// 支援要請リストタブウィンドウオブジェクト
    /// </summary>
    public OriginalTabManager tabManager;
    
    /// <summary>
    /// ページ変更ボタンマネージャー
    /// </summary>
    public PageChangeButton pageChangeButton;

    /// <summary>
    /// プラス強化ウィンドウオブジェクト
    /// </summary>
    public PlusFusionMatWindow plusFusionMatWindow;

    /// <summary>
    /// 物販告知オープンチェッカー
    /// </summary>
    public static int ExabattliaStatus { get; set; }
    /// <summary>
    /// Static and auto-implemented. It defaults to false.
    /// </summary>
    public static bool BeforeExabattliaEnable { get; set; }

    /// <summary>
    /// チュートリアル中フラグ
    /// </summary>
    public static bool IsTutorial { get; set; }
    /// <summary>
    /// Static, defaults to false. It is independent of IsTutorial.
    /// </summary>
    public static bool TutorialUtilityFlag { get; set; }
    /// <summary>
    /// Read-only wrapper over the private instance field exaCheckFlag.
    /// </summary>
    public bool ExaCheckFlag { get { return this.exaCheckFlag; } }
    /// <summary>
    /// Public read/write wrapper over the private static festaStartChecker.
    /// </summary>
    public static bool FestaStartChecker { get { return festaStartChecker; } set { festaStartChecker = value; } }
    /// <summary>
    /// Public read/write wrapper over the private static festaEndChecker.
    /// </summary>
    public static bool FestaEndChecker { get { return festaEndChecker; } set { festaEndChecker = value; } }
    /// <summary>
    /// Static, defaults to false.
    /// </summary>
    public static bool ExaTopSkipFlag { get; set; }

    /// <summary>
    /// Static flag anyone can set. It defaults to false.
    /// </summary>
    public static bool MenuUINumUpdate { get; set; }
    /// <summary>
    /// Static flag anyone can set. It defaults to false.
    /// </summary>
    public static bool DeployMenuLoadFlag { get; set; }
    /// <summary>
    /// Holds a MenuCommon.MenuType. It defaults to that enum's zero value.
    /// </summary>
    public static MenuCommon.MenuType TempMenuType { get; set; }

    /// <summary>
    /// エンドレス表示オープンチェッカー
    /// </summary>
    public static int EndlessStatus { get; set; }
    /// <summary>
    /// Static, defaults to false. It is paired with EndlessStatus.
    /// </summary>
    public static bool BeforeEndlessEnable { get; set; }

    /// <summary>
    /// チョコボ表示オープンチェッカー
    /// </summary>
    public static int ChocoboStatus { get; set; }

    /// <summary>
    /// Instance field. It is false on each new component.
    /// </summary>
    private bool isTutorialFooterPartyCheck;
    /// <summary>
    /// Instance field. It is false on each new component.
    /// </summary>
    private bool isTutorialFooterPlateCheck;
    /// <summary>
    /// Backing field for FestaStartChecker. Because it is static, its state survives between
    /// MainMenuScript instances.
    /// </summary>
    private static bool festaStartChecker;
    /// <summary>
    /// Backing field for FestaEndChecker.
    /// </summary>
    private static bool festaEndChecker;
    
    /// <summary>
    /// 編成支援用ウィンドウオブジェクト
    /// </summary>
    public EditSupportWindow editSupportWindow;

    /// <summary>
    /// 通常編成画面のお手伝い切り替えボタン
    /// </summary>
    public GameObject changeNormalSupportButton;

    /// <summary>
    /// 支援パーティ選出タブ
    /// </summary>
    public GameObject listTab3Object;

    /// <summary>
    /// オートスクロールボタンオブジェクト高精細
    /// </summary>
    public static GameObject AutoScroll_TopHigh{ get; set; }

    /// <summary>
    /// オートスクロールボタンオブジェクト低精細
    /// </summary>
    public static GameObject AutoScroll_TopLow { get; set; }

    /// <summary>
    /// オートスクロールボタンオブジェクト高精細
    /// </summary>
    public static GameObject AutoScroll_BottomHigh { get; set; }

    /// <summary>
    /// オートスクロールボタンオブジェクト低精細
    /// </summary>
    public static GameObject AutoScroll_BottomLow { get; set; }
    /// <summary>
    /// みんなでクエストシーン待機ウィンドウオブジェクト
    /// </summary>
    public MultiPlayPartyDetail multiplayPartyDetailWindow;

    /// <summary>
    /// デイリーニュースウィンドウオブジェクト
    /// </summary>
    public DailyNews dailyNewsWindow;

    /// <summary>
    /// ユーザー称号ラベル
    /// </summary>
    public UILabel userTitle;

    /// <summary>
    /// エスケープキー許可
    /// </summary>
    public static bool EscapekeyEnabled { get; set; }

     /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    private GameObject filterSortAnimationObject;

    /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    public GameObject FilterSortAnimationObject
    {
        // Plain pass-through to the instance field, with no change notification.
        get { return filterSortAnimationObject; }
        // Assigning null is accepted without a check.
        set { filterSortAnimationObject = value; }
    }

    /// <summary>
    /// ミスティック属性のアニメーション
    /// </summary>
    private GameObject mysticElementAnimationObject;

    /// <summary>
    /// ミスティック属性のアニメーション
    /// </summary>
    public GameObject MysticElementAnimationObject
    {
        // Plain pass-through to the instance field.
        get { return mysticElementAnimationObject; }
        // Assigning null is accepted without a check.
        set { mysticElementAnimationObject = value; }
    }

    /// <summary>
    /// フィルターソート武器アイコンの並びの大元
    /// </summary>
    public static GameObject WeaponCenterObject { get; set; }

    /// <summary>
    /// ミスティック属性の大元
    /// </summary>
    public static GameObject ElementCenterObject { get; set; }

    /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    private GameObject filterSortAnimationObject_JobSkill;

    /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    public GameObject FilterSortAnimationObject_JobSkill
    {
        // Plain pass-through to the instance field.
        get { return filterSortAnimationObject_JobSkill; }
        // Assigning null is accepted without a check.
        set { filterSortAnimationObject_JobSkill = value; }
    }

    /// <summary>
    /// フィルターソート職業アイコンの並びの大元
    /// </summary>
    public static GameObject JobSkillCenterObject { get; set; }

    /// <summary>
    /// マイチョコボ報酬ウィンドウオブジェクト
    /// </summary>
    public ChocoboMissionWindow chocoboMissionWindow;

    /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    public float FilterSortAnimatonMagnitude { get; set; }

    /// <summary>
    /// ミスティック属性のアニメーション
    /// </summary>
    public float MysticElementAnimatonMagnitude { get; set; }

    /// <summary>
    /// フィルターソートボタンのアニメーション
    /// </summary>
    public float FilterSortAnimatonMagnitude_JobSkill { get; set; }


     /// <summary>
    /// 本体画面切替アニメーションフラグ
    /// </summary>
    private static bool asyncChangeAnimationFinishChecker = true;

    /// <summary>
    /// Static, defaults to false. It is independent of IsQuestBGFadeOut, so both can be true at
    /// once.
    /// </summary>
    public static bool IsQuestBGFadeIn { get; set; }
    /// <summary>
    /// Static, defaults to false.
    /// </summary>
    public static bool IsQuestBGFadeOut { get; set; }

    /// <summary>
    /// Instance flag, false on creation.
    /// </summary>
    private bool characterSelectFlag;
    /// <summary>
    /// Pressed/check pairs exist for the weapon, mystic element and job skill filters. Each of the
    /// six fields is independent and starts false.
    /// </summary>
    private bool filterSortWeaponPressed;
    /// <summary>
    /// Pressed state for the mystic element, paired with mysticElementCheck.
    /// </summary>
    private bool mysticElementPressed;
    /// <summary>
    /// Pressed state for the job skill filter, paired with filterSortJobSkillCheck.
    /// </summary>
    private bool filterSortJobSkillPressed;
    /// <summary>
    /// Check state for the weapon filter.
    /// </summary>
    private bool filterSortWeaponCheck;
    /// <summary>
    /// Check state for the mystic element.
    /// </summary>
    private bool mysticElementCheck;
    /// <summary>
    /// Check state for the job skill filter.
    /// </summary>
    private bool filterSortJobSkillCheck;

    /// <summary>
    /// エスケープキーSkipの代替
    /// </summary>
    private static bool escapeSkip;
    /// <summary>
    /// Public read/write access to the private static escapeSkip.
    /// </summary>
    public static bool EscapeSkip { get { return escapeSkip; } set { escapeSkip = value; } }

    /// <summary>
    /// 汎用カメラ
    /// </summary>
    public Camera mainCamera;

    /// <summary>
    /// Instance int, starts at 0.
    /// </summary>
    private int initSelectCharacter;

    /// <summary>
    /// Target character for quick removal. It is null until set.
    /// </summary>
    private u_character quickRemoveTargetCharacter;
    /// <summary>
    /// Target item for quick removal. It is null until set.
    /// </summary>
    private u_item quickRemoveTargetItem;

    /// <summary>
    /// N秘：鑑定状態保持フラグ
    /// bool＝非鑑定フラグ（セーブ判定用）
    /// </summary>
    private bool premiumCheckBoxState;

    /// <summary>
    /// バトル中絶とチェック用挿入フラグ
    /// </summary>
    private bool exaCheckFlag;
    /// <summary>
    /// Instance flag, false on creation.
    /// </summary>
    private bool initCheckSkip;
    
    /// <summary>
    /// ログインボーナス受け取り中かどうか
    /// </summary>
     private static API_Access loginBonusChecker;
     /// <summary>
     /// Static API_Access handle, null until assigned. It sits next to loginBonusChecker.
     /// </summary>
     private static API_Access festaBonusChecker;

     /// <summary>
     /// Instance counter, starts at 0 for each new component.
     /// </summary>
     private int guestReloadCount;
     /// <summary>
     /// Instance flag, false on creation. The name is used as written.
     /// </summary>
     private bool tutorialFadeSkil;
     /// <summary>
     /// Instance flag, false on creation.
     /// </summary>
     private bool presetInitialized;

    /// <summary>
    /// チョコボ表示オープンチェッカー
    /// </summary>
    public static bool ChocoboNew{ get; set; }
    /// <summary>
    /// Static, defaults to false. It is independent of ChocoboNew.
    /// </summary>
    public static bool ChocoboClear { get; set; }

    /// <summary>
    /// Read-only static accessors begin here. Each returns its private static field as it stands,
    /// so it yields null until this class assigns that field.
    /// </summary>
    public static GameObject MainMenuScriptObject { get { return mainMenuScriptObject; } }
    /// <summary>
    /// Read-only accessor for uiCameraObject.
    /// </summary>
    public static GameObject UiCameraObject { get { return uiCameraObject; } }
    /// <summary>
    /// Read-only accessor for menuBodyObject.
    /// </summary>
    public static GameObject MenuBodyObject { get { return menuBodyObject; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL.
    /// </summary>
    public static GameObject MenuBodyTL { get { return menuBodyTL; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL_DetailMask.
    /// </summary>
    public static GameObject MenuBodyTL_DetailMask { get { return menuBodyTL_DetailMask; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL_FilterMask.
    /// </summary>
    public static GameObject MenuBodyTL_FilterMask { get { return menuBodyTL_FilterMask; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL_FilterAllMask.
    /// </summary>
    public static GameObject MenuBodyTL_FilterAllMask { get { return menuBodyTL_FilterAllMask; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL_EquipMask.
    /// </summary>
    public static GameObject MenuBodyTL_EquipMask { get { return menuBodyTL_EquipMask; } }
    /// <summary>
    /// Read-only accessor for menuBodyTL_TabMask.
    /// </summary>
    public static GameObject MenuBodyTL_TabMask { get { return menuBodyTL_TabMask; } }
    /// <summary>
    /// Read-only accessor for menuBodyBR.
    /// </summary>
    public static GameObject MenuBodyBR { get { return menuBodyBR; } }
    /// <summary>
    /// Read-only accessor for menuBodyBR_Activity.
    /// </summary>
    public static GameObject MenuBodyBR_Activity { get { return menuBodyBR_Activity; } }
    /// <summary>
    /// Read-only accessor for menuBodyBR_PremiumInfo.
    /// </summary>
    public static GameObject MenuBodyBR_PremiumInfo { get { return menuBodyBR_PremiumInfo; } }
    /// <summary>
    /// Read-only accessor for menuHeaderObject.
    /// </summary>
    public static GameObject MenuHeaderObject { get { return menuHeaderObject; } }
    /// <summary>
    /// Read-only accessor for scrollActivityObject.
    /// </summary>
    public static GameObject ScrollActivityObject { get { return scrollActivityObject; } }
    /// <summary>
    /// Read-only accessor for removeButtonObject.
    /// </summary>
    public static GameObject RemoveButtonObject { get { return removeButtonObject; } }
    /// <summary>
    /// Read-only accessor for sellModeButtonObject.
    /// </summary>
    public static GameObject SellModeButtonObject { get { return sellModeButtonObject; } }
    /// <summary>
    /// Read-only accessor for sellWindowObject.
    /// </summary>
    public static GameObject SellWindowObject { get { return sellWindowObject; } }
    /// <summary>
    /// Read-only accessor for deleteWindowObject.
    /// </summary>
    public static GameObject DeleteWindowObject { get { return deleteWindowObject; } }
    /// <summary>
    /// Read-only accessor for extensionButtonObject.
    /// </summary>
    public static GameObject ExtensionButtonObject { get { return extensionButtonObject; } }
    /// <summary>
    /// Read-only accessor for selectMaterialObject.
    /// </summary>
    public static GameObject SelectMaterialObject { get { return selectMaterialObject; } }
    /// <summary>
    /// Read-only accessor for footerObject.
    /// </summary>
    public static GameObject FooterObject { get { return footerObject; } }
    /// <summary>
    /// Read-only accessor for closeWebViewButtonObject.
    /// </summary>
    public static GameObject CloseWebViewButtonObject { get { return closeWebViewButtonObject; } }
    /// <summary>
    /// Read-only accessor for utilityButtonObject.
    /// </summary>
    public static GameObject UtilityButtonObject { get { return utilityButtonObject; } }
    /// <summary>
    /// Read-only accessor for tapDetailObject.
    /// </summary>
    public static GameObject TapDetailObject { get { return tapDetailObject; } }
    /// <summary>
    /// Read-only accessor for scrollBarObject.
    /// </summary>
    public static GameObject ScrollBarObject { get { return scrollBarObject; } }
    /// <summary>
    /// Read-only accessor for scrollBarLeftObject.
    /// </summary>
    public static GameObject ScrollBarLeftObject { get { return scrollBarLeftObject; } }
    /// <summary>
    /// Read-only accessor for filterSortButtonObject.
    /// </summary>
    public static GameObject FilterSortButtonObject { get { return filterSortButtonObject; } }
    /// <summary>
    /// Read-only accessor for listOrderButtonObject.
    /// </summary>
    public static GameObject ListOrderButtonObject { get { return listOrderButtonObject; } }
    /// <summary>
    /// Read-only accessor for listTabObject.
    /// </summary>
    public static GameObject ListTabObject { get { return listTabObject; } }
    /// <summary>
    /// Read-only accessor for listTab2Object.
    /// </summary>
    public static GameObject ListTab2Object { get { return listTab2Object; } }
    /// <summary>
    /// Read-only accessor for partyPresetTabObject.
    /// </summary>
    public static GameObject PartyPresetTabObject { get { return partyPresetTabObject; } }
    /// <summary>
    /// Read-only accessor for sideScrollBarObject.
    /// </summary>
    public static GameObject SideScrollBarObject { get { return sideScrollBarObject; } }
    /// <summary>
    /// Read-only accessor for searchTextObject.
    /// </summary>
    public static GameObject SearchTextObject { get { return searchTextObject; } }
    /// <summary>
    /// Read-only accessor for jobSkillFilterObject.
    /// </summary>
    public static GameObject JobSkillFilterObject { get { return jobSkillFilterObject; } }
    /// <summary>
    /// Read-only accessor for bodySceneCacheObject.
    /// </summary>
    public static GameObject BodySceneCacheObject { get { return bodySceneCacheObject; } }
    /// <summary>
    /// Read-only accessor for menuInputMaskAlpha.
    /// </summary>
    public static GameObject MenuInputMaskAlpha { get { return menuInputMaskAlpha; } }
    /// <summary>
    /// Read-only accessor for menuInputMaskAlphaOriginal.
    /// </summary>
    public static GameObject MenuInputMaskAlphaOriginal { get { return menuInputMaskAlphaOriginal; } }
    /// <summary>
    /// Read-only accessor for itemDetailWindow.
    /// </summary>
    public static GameObject ItemDetailWindow { get { return itemDetailWindow; } }
    #endregion
}
