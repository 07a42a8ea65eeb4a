/*
 * Drives the main menu: it holds static references to the shared menu UI objects and switches the
 * body screen. Most static methods here use those references without null checks, so the
 * references must be set before any of these methods runs. changeBodyMenu stores a pending switch
 * in static fields. If the scene is not already in loadedBodyScene, it also starts an additive
 * load held before activation; later calls are ignored until bodySceneChangeFlag clears. setUI
 * turns objects on or off from two bit-flag sets, and addUI and removeUI combine new flags with
 * the last set. Window open and close pairs set and clear display flags that block a second open.
 * Server-check replies store event statuses and start the menu, and the filter bars are built from
 * a template into a ring of linked nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
    /// Public fields so each effect prefab can be assigned in the Inspector; they are separate from
    /// the static effect properties further down, and nothing shown copies one into the other.
    /// </summary>
    public UnityEngine.GameObject fusionEffectPrefab;
    public UnityEngine.GameObject exFusionEffectPrefab;
    public UnityEngine.GameObject alchemyEffectPrefab;
    public UnityEngine.GameObject exAlchemyEffectPrefab;
    public UnityEngine.GameObject skillFusionEffectPrefab;
    public UnityEngine.GameObject overFusionEffectPrefab;
    public UnityEngine.GameObject premiumSkillFusionEffectPrefab;
    public UnityEngine.GameObject plusFusionEffectPrefab;
    public UnityEngine.GameObject mysticEffectPrefab;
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
    private bool announceChecking;
    // イベント告知の取得待ち
    private bool announceGetFlag;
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
    /// Has no setter on its public property, so only code inside this class can assign it.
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
    /// Masks laid over the top-left body image; they are read from outside through the MenuBodyTL_*
    /// properties.
    /// </summary>
    private static GameObject menuBodyTL_DetailMask;
    private static GameObject menuBodyTL_FilterMask;
    private static GameObject menuBodyTL_FilterAllMask;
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
    /// Exposed read-only through MenuBodyBR_PremiumInfo.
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
    /// Shown only while setUI receives the PremiumSkillInfo bit.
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
    /// Shown and hidden only by dispMenuInputMaskAlpha and closeMenuInputMaskAlpha; other scripts
    /// can read it through MenuInputMaskAlpha.
    /// </summary>
    private static GameObject menuInputMaskAlpha;

    /// <summary>
    /// Toggled by its own disp and close pair, separately from menuInputMaskAlpha.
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
    /// Last flags passed to setUI. addUI and removeUI build their result from these, so they must
    /// match what is currently shown.
    /// </summary>
    private static MenuCommon.UI uiData;
    /// <summary>
    /// Second flag set, for UI elements that MenuCommon.UI does not cover; it is kept in step with
    /// uiData by every setUI call.
    /// </summary>
    private static MenuCommon.UI2 uiData2;
    private static MenuCommon.WindowType menuWindowType;

    /// <summary>
    /// One flag shared by the item detail and filter sort windows, so while either is open the
    /// other cannot open.
    /// </summary>
    private static bool isMenuWindowDisplay = false;
    /// <summary>
    /// Kept apart from isMenuWindowDisplay, so the mystic window can open while an item detail or
    /// filter sort window is showing.
    /// </summary>
    private static bool isMysticWindowDisplay = false;
    private static bool isLeaderSettingDisplay = false;
    private static bool isMailWindowDisplay = false;
    /// <summary>
    /// Set and cleared only by dispFooterInputMask and closeFooterInputMask.
    /// </summary>
    private static bool isFooterMaskDisplay = false;

    /// <summary>
    /// Read-only, so outside code cannot clear the guard without closing the window.
    /// </summary>
    public static bool IsMenuWindowDisplay { get { return isMenuWindowDisplay; } }
    public static bool IsLeaderSettingDisplay { get { return isLeaderSettingDisplay; } }

    /// <summary>
    /// イラストプレヴュー中
    /// </summary>
    public static bool IllustPreviewing { get; set; }
    public bool CheckDeer { get; set; }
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
    /// Public instance field, so it is visible in the Inspector and can be set there.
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

    public ScripShopExWindow scripShopWindow;

    public static int freePlateState;
    public static int mogPlateState;
    public static int exMogPlateState;

    public static int mogChainState = 0;
    public static int spGrpId = 0;
    public static string plateNewsUrl = string.Empty;
    public static bool isQuestBonus = false;
    private static bool frameReading = false;
    private static bool isBgLoading = false;
    private static int bgLoadId = -1;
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
    /// Request object for the event-open check. checkExabattlia_Success destroys it and sets it to
    /// null, while retryExabattliaCheck starts the same request again on it.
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
    /// Set from the "exa_before" reply value: true only when that value equals 1.
    /// </summary>
    public static bool BeforeExabattliaEnable { get; set; }

    /// <summary>
    /// チュートリアル中フラグ
    /// </summary>
    public static bool IsTutorial { get; set; }
    public static bool TutorialUtilityFlag { get; set; }
    public bool ExaCheckFlag { get { return this.exaCheckFlag; } }
    /// <summary>
    /// Static property over festaStartChecker; gotoFestaError resets the field to false before it
    /// shows its message.
    /// </summary>
    public static bool FestaStartChecker { get { return festaStartChecker; } set { festaStartChecker = value; } }
    public static bool FestaEndChecker { get { return festaEndChecker; } set { festaEndChecker = value; } }
    public static bool ExaTopSkipFlag { get; set; }

    /// <summary>
    /// finishUrlCheck sets this to true to ask for the header numbers to be refreshed.
    /// </summary>
    public static bool MenuUINumUpdate { get; set; }
    public static bool DeployMenuLoadFlag { get; set; }
    public static MenuCommon.MenuType TempMenuType { get; set; }

    /// <summary>
    /// エンドレス表示オープンチェッカー
    /// </summary>
    public static int EndlessStatus { get; set; }
    /// <summary>
    /// Set from the "mystic_before" reply value: true only when that value equals 1.
    /// </summary>
    public static bool BeforeEndlessEnable { get; set; }

    /// <summary>
    /// チョコボ表示オープンチェッカー
    /// </summary>
    public static int ChocoboStatus { get; set; }

    private bool isTutorialFooterPartyCheck;
    private bool isTutorialFooterPlateCheck;
    /// <summary>
    /// Backing fields for FestaStartChecker and FestaEndChecker, cleared by gotoFestaError and
    /// gotoFestaEndError.
    /// </summary>
    private static bool festaStartChecker;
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
        // finishFilterSortCategoryAnim destroys this object and then sets it to null, so callers
        // can check for null to see if the animation is still running.
        get { return filterSortAnimationObject; }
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
        // finishMysticElementAnim destroys this object and sets it to null.
        get { return mysticElementAnimationObject; }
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
        // finishFilterSortCategoryAnim_JobSkill destroys this object and sets it to null.
        get { return filterSortAnimationObject_JobSkill; }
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

    public static bool IsQuestBGFadeIn { get; set; }
    public static bool IsQuestBGFadeOut { get; set; }

    private bool characterSelectFlag;
    private bool filterSortWeaponPressed;
    private bool mysticElementPressed;
    private bool filterSortJobSkillPressed;
    private bool filterSortWeaponCheck;
    private bool mysticElementCheck;
    private bool filterSortJobSkillCheck;

    /// <summary>
    /// エスケープキーSkipの代替
    /// </summary>
    private static bool escapeSkip;
    /// <summary>
    /// Static property over escapeSkip, readable and writable from any script.
    /// </summary>
    public static bool EscapeSkip { get { return escapeSkip; } set { escapeSkip = value; } }

    /// <summary>
    /// 汎用カメラ
    /// </summary>
    public Camera mainCamera;

    private int initSelectCharacter;

    private u_character quickRemoveTargetCharacter;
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
    private bool initCheckSkip;
    
    /// <summary>
    /// ログインボーナス受け取り中かどうか
    /// </summary>
     private static API_Access loginBonusChecker;
     private static API_Access festaBonusChecker;

     private int guestReloadCount;
     private bool tutorialFadeSkil;
     private bool presetInitialized;

    /// <summary>
    /// チョコボ表示オープンチェッカー
    /// </summary>
    public static bool ChocoboNew{ get; set; }
    public static bool ChocoboClear { get; set; }

    /// <summary>
    /// Read-only accessors let other scripts reach the shared objects but not replace them.
    /// </summary>
    public static GameObject MainMenuScriptObject { get { return mainMenuScriptObject; } }
    public static GameObject UiCameraObject { get { return uiCameraObject; } }
    public static GameObject MenuBodyObject { get { return menuBodyObject; } }
    public static GameObject MenuBodyTL { get { return menuBodyTL; } }
    public static GameObject MenuBodyTL_DetailMask { get { return menuBodyTL_DetailMask; } }
    public static GameObject MenuBodyTL_FilterMask { get { return menuBodyTL_FilterMask; } }
    public static GameObject MenuBodyTL_FilterAllMask { get { return menuBodyTL_FilterAllMask; } }
    public static GameObject MenuBodyTL_EquipMask { get { return menuBodyTL_EquipMask; } }
    public static GameObject MenuBodyTL_TabMask { get { return menuBodyTL_TabMask; } }
    public static GameObject MenuBodyBR { get { return menuBodyBR; } }
    public static GameObject MenuBodyBR_Activity { get { return menuBodyBR_Activity; } }
    public static GameObject MenuBodyBR_PremiumInfo { get { return menuBodyBR_PremiumInfo; } }
    public static GameObject MenuHeaderObject { get { return menuHeaderObject; } }
    public static GameObject ScrollActivityObject { get { return scrollActivityObject; } }
    public static GameObject RemoveButtonObject { get { return removeButtonObject; } }
    public static GameObject SellModeButtonObject { get { return sellModeButtonObject; } }
    public static GameObject SellWindowObject { get { return sellWindowObject; } }
    public static GameObject DeleteWindowObject { get { return deleteWindowObject; } }
    public static GameObject ExtensionButtonObject { get { return extensionButtonObject; } }
    public static GameObject SelectMaterialObject { get { return selectMaterialObject; } }
    public static GameObject FooterObject { get { return footerObject; } }
    public static GameObject CloseWebViewButtonObject { get { return closeWebViewButtonObject; } }
    public static GameObject UtilityButtonObject { get { return utilityButtonObject; } }
    public static GameObject TapDetailObject { get { return tapDetailObject; } }
    public static GameObject ScrollBarObject { get { return scrollBarObject; } }
    public static GameObject ScrollBarLeftObject { get { return scrollBarLeftObject; } }
    public static GameObject FilterSortButtonObject { get { return filterSortButtonObject; } }
    public static GameObject ListOrderButtonObject { get { return listOrderButtonObject; } }
    public static GameObject ListTabObject { get { return listTabObject; } }
    public static GameObject ListTab2Object { get { return listTab2Object; } }
    public static GameObject PartyPresetTabObject { get { return partyPresetTabObject; } }
    public static GameObject SideScrollBarObject { get { return sideScrollBarObject; } }
    public static GameObject SearchTextObject { get { return searchTextObject; } }
    public static GameObject JobSkillFilterObject { get { return jobSkillFilterObject; } }
    public static GameObject BodySceneCacheObject { get { return bodySceneCacheObject; } }
    public static GameObject MenuInputMaskAlpha { get { return menuInputMaskAlpha; } }
    public static GameObject MenuInputMaskAlphaOriginal { get { return menuInputMaskAlphaOriginal; } }
    public static GameObject ItemDetailWindow { get { return itemDetailWindow; } }
    #endregion
    #region 画面切り替え
    /// <summary>
    /// 本体画面を切り替える(戻るスタックは空にする:フッターなどのトップ画面)
    /// </summary>
    public static void changeBodyMenu(string scene_name, GameObject event_receiver, string event_method)
    {
        // Top-level form: it passes no argument, empties the return stack (reset_return true) and
        // pushes a return entry (push_return true).
        changeBodyMenu(scene_name, event_receiver, event_method, null, true, true);
    }

    /// <summary>
    /// 本体画面を切り替える。未読み込みのシーンは加算読み込みし、LateUpdateで差し替える
    /// </summary>
    public static void changeBodyMenu(string scene_name, GameObject event_receiver, string event_method, object argument, bool reset_return = false, bool push_return = true)
    {
        // 切り替え中の要求は受け付けない
        if (bodySceneChangeFlag)
        {
            // A second request made during a switch is dropped without notice, so the caller
            // cannot tell that its scene was never shown.
            return;
        }
        // Set before anything else. Until it clears, every later call returns at once and
        // pushBackButtonNoSE does nothing.
        bodySceneChangeFlag = true;
        // The target and its callback are stored in statics because the switch finishes after this
        // call returns, not inside it.
        asyncChangeTempSceneName = scene_name;
        asyncChangeEventReceiver = event_receiver;
        asyncChangeEventMethod = event_method;
        asyncChangeEventArgument = argument;
        asyncChangeEventResetReturn = reset_return;
        asyncChangeEventPushReturn = push_return;

        // loadedBodyScene is keyed by scene name. A cached scene needs no load, and a null
        // operation marks that case.
        if (loadedBodyScene.ContainsKey(scene_name))
        {
            bodyMenuAsyncOperation = null;
        }
        else
        {
            // The additive load keeps the current scene in place while the new one loads alongside
            // it.
            bodyMenuAsyncOperation = Application.LoadLevelAdditiveAsync(scene_name);
            // With activation turned off, Unity holds the load just before it finishes, so the new
            // scene is not activated until allowSceneActivation is set back to true.
            bodyMenuAsyncOperation.allowSceneActivation = false;
            // Tells the pending switch to wait for the load rather than use a cached scene.
            bodyMenuAsyncLoadFlag = true;
        }
    }

    /// <summary>
    /// 本体画面の登場アニメーション終了
    /// </summary>
    void finishBodyInAnimation()
    {
        // Set back to true so the next body switch does not wait on this animation.
        asyncChangeAnimationFinishChecker = true;
        if (asyncChangeAnimationAnchor != null)
        {
            // Clears the slide offset the anchor used during the entry animation, so the body sits
            // at its resting place.
            asyncChangeAnimationAnchor.relativeOffset = Vector2.zero;
        }
        if (asyncChangeAnimationObject != null)
        {
            // Destroying the object and then setting the field to null lets pushBackButtonNoSE
            // work again, because it blocks while this object exists.
            Destroy(asyncChangeAnimationObject);
            asyncChangeAnimationObject = null;
        }
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void pushBackButton()
    {
        // Plays the sound and then runs the same checks as the silent version, so the sound plays
        // even when the back press is then ignored.
        SoundDrv.PlaySe("se1001");
        pushBackButtonNoSE();
    }

    /// <summary>
    /// 戻るボタン(SEなし)
    /// </summary>
    public void pushBackButtonNoSE()
    {
        // Back presses are ignored while a body switch is pending or its entry animation is still
        // running.
        if (bodySceneChangeFlag || asyncChangeAnimationObject != null)
        {
            return;
        }
        pushBackButton_Pop();
    }

    /// <summary>
    /// 表示するUIを設定する
    /// </summary>
    public static void setUI(MenuCommon.UI ui, MenuCommon.UI2 ui2 = MenuCommon.UI2.None)
    {
        // Stored before the objects are toggled, so addUI and removeUI build on what is really
        // shown.
        uiData = ui;
        uiData2 = ui2;

        // Each object is active only when its bit is set. For example, ui = Categorie |
        // ReturnButton turns on the category name, the sub-category and the back button, and turns
        // every other object here off. Some bits drive two objects: Categorie, ScrollBar and
        // FilterSort.
        categoryObject.SetActive((ui & MenuCommon.UI.Categorie) != 0);
        subCategoryObject.SetActive((ui & MenuCommon.UI.Categorie) != 0);
        menuBackButton.SetActive((ui & MenuCommon.UI.ReturnButton) != 0);
        scrollActivityObject.SetActive((ui & MenuCommon.UI.ScrollActivity) != 0);
        scrollBarObject.SetActive((ui & MenuCommon.UI.ScrollBar) != 0);
        scrollBarLeftObject.SetActive((ui & MenuCommon.UI.ScrollBar) != 0);
        sideScrollBarObject.SetActive((ui & MenuCommon.UI.SideScrollBar) != 0);
        listTabObject.SetActive((ui & MenuCommon.UI.ListTab) != 0);
        listTab2Object.SetActive((ui & MenuCommon.UI.ListTab2) != 0);
        filterSortButtonObject.SetActive((ui & MenuCommon.UI.FilterSort) != 0);
        listOrderButtonObject.SetActive((ui & MenuCommon.UI.FilterSort) != 0);
        dispItemNumObject.SetActive((ui & MenuCommon.UI.DispNum) != 0);
        extensionButtonObject.SetActive((ui & MenuCommon.UI.ExtensionButton) != 0);
        sellModeButtonObject.SetActive((ui & MenuCommon.UI.SellModeButton) != 0);
        removeButtonObject.SetActive((ui & MenuCommon.UI.RemoveButton) != 0);
        deleteWindowObject.SetActive((ui & MenuCommon.UI.DeleteWindow) != 0);
        equipViewObject.SetActive((ui & MenuCommon.UI.EquipView) != 0);
        selectThumbnailObject.SetActive((ui & MenuCommon.UI.SelectThumbnail) != 0);
        selectMaterialObject.SetActive((ui & MenuCommon.UI.MatSelectWindow) != 0);
        partyPresetTabObject.SetActive((ui & MenuCommon.UI.PartyPresetTab) != 0);
        guestReloadButtonObject.SetActive((ui & MenuCommon.UI.GuestReloadButton) != 0);
        questNextButtonObject.SetActive((ui & MenuCommon.UI.QuestNextButton) != 0);
        premiumSkillInfomationButtonObject.SetActive((ui & MenuCommon.UI.PremiumSkillInfo) != 0);
        mogNutObject.SetActive((ui & MenuCommon.UI.MogNut) != 0);
        menuHelpButtonObject.SetActive((ui & MenuCommon.UI.MenuHelp) != 0);
        weaponFilterObject.SetActive((ui & MenuCommon.UI.WeaponFilter) != 0);

        // The method is static, so instance fields such as listTab3Object and pageChangeButton are
        // read from the component on the stored main menu object.
        MainMenuScript script = mainMenuScriptObject.GetComponent<MainMenuScript>();
        script.listTab3Object.SetActive((ui2 & MenuCommon.UI2.ListTab3) != 0);
        jobSkillFilterObject.SetActive((ui2 & MenuCommon.UI2.JobSkillFilter) != 0);
        script.pageChangeButton.gameObject.SetActive((ui2 & MenuCommon.UI2.PageChangeButton) != 0);
        searchTextObject.SetActive((ui2 & MenuCommon.UI2.SearchBox) != 0);
        script.plusFusionMatWindow.gameObject.SetActive((ui2 & MenuCommon.UI2.PlusFusionMatWindow) != 0);
        script.changeNormalSupportButton.SetActive((ui2 & MenuCommon.UI2.NormalSupportChange) != 0);
        multiQuestReadyButtonObject.SetActive((ui2 & MenuCommon.UI2.MultiQuestReadyButton) != 0);
        multiQuestNextButtonObject.SetActive((ui2 & MenuCommon.UI2.MultiQuestNextButton) != 0);
        multiQuestBackButtonObject.SetActive((ui2 & MenuCommon.UI2.MultiQuestBackButton) != 0);
        // Hidden on every call, including calls made through addUI and removeUI, so any caller
        // that needs the "no items" text must turn it on again afterwards.
        noItemTextObject.SetActive(false);
    }

    /// <summary>
    /// 表示中のUIに追加する
    /// </summary>
    public static void addUI(MenuCommon.UI ui, MenuCommon.UI2 ui2 = MenuCommon.UI2.None)
    {
        // Adds bits with OR. For example, if ReturnButton is shown, addUI(ScrollBar) calls
        // setUI(ReturnButton | ScrollBar), which leaves the back button on and adds both scroll
        // bars.
        setUI(uiData | ui, uiData2 | ui2);
    }

    /// <summary>
    /// 表示中のUIから外す
    /// </summary>
    public static void removeUI(MenuCommon.UI ui, MenuCommon.UI2 ui2 = MenuCommon.UI2.None)
    {
        // Clears only the given bits with AND NOT. Removing a bit that is not set changes nothing,
        // and passing None for one set leaves that set unchanged.
        setUI(uiData & ~ui, uiData2 & ~ui2);
    }

    /// <summary>
    /// 機能名(天井タブ)とフッタの選択状態を切り替える
    /// </summary>
    public static void changeCategory(MenuCommon.MenuType type)
    {
        string name;
        int footerIndex;
        // Uses the same type-to-index mapping as footerIndexOf, so the two must be changed
        // together.
        switch (type)
        {
            case MenuCommon.MenuType.Plate: name = "メモリアプレート"; footerIndex = 0; break;
            case MenuCommon.MenuType.Quest: name = "クエスト"; footerIndex = 1; break;
            case MenuCommon.MenuType.Party: name = "パーティー"; footerIndex = 2; break;
            case MenuCommon.MenuType.Shop: name = "ショップ"; footerIndex = 3; break;
            case MenuCommon.MenuType.Friend: name = "フレンド"; footerIndex = 4; break;
            case MenuCommon.MenuType.Other: name = "その他"; footerIndex = 5; break;
            // Any other type clears the label and gives index -1, so no footer button shows its
            // selected state.
            default: name = string.Empty; footerIndex = -1; break;
        }
        categoryObject.transform.Find("Text").GetComponent<UILabel>().text = name;
        // The six passes match FooterButton0 to FooterButton5, and only the button whose index
        // matches gets its "Select" child turned on.
        for (int i = 0; i < 6; i++)
        {
            footerObject.transform.Find("FooterButton" + i + "/Select").gameObject.SetActive(i == footerIndex);
        }
        // The quest tab shows only for Quest and the buy limit only for Shop. The quest text,
        // picture count and collect-all button are hidden on every call.
        questTabObject.SetActive(type == MenuCommon.MenuType.Quest);
        questTextObject.SetActive(false);
        dispPictItemNumObject.SetActive(false);
        pictCollectAllButtonObject.SetActive(false);
        buyLimitObject.SetActive(type == MenuCommon.MenuType.Shop);
    }

    /// <summary>
    /// 機能詳細名を設定する
    /// </summary>
    public static void setSubCategoryName(string name, bool is_support = false)
    {
        subCategoryObject.transform.Find("Text").GetComponent<UILabel>().text = name;
        // The support icon is shown only when is_support is true, and it defaults to hidden.
        subCategoryObject.transform.Find("SupportIcon").gameObject.SetActive(is_support);
    }

    /// <summary>
    /// スクロールバーをリストのドラッグパネルに結び付ける
    /// </summary>
    public static void setScrollBarLength(BodyCommonDraggableSetting drag_setting)
    {
        // A missing setting or panel leaves the scroll bars untouched.
        if (drag_setting == null)
        {
            return;
        }
        UIDraggablePanel panel = drag_setting.uiDraggablePanel;
        if (panel == null)
        {
            return;
        }
        UIScrollBar bar = scrollBarObject.GetComponent<UIScrollBar>();
        // The longer scale axis picks the bar. For example, scale (1, 0) gets the horizontal bar
        // and (0, 1) the vertical one, and equal values go to the vertical one.
        if (panel.scale.x > panel.scale.y)
        {
            panel.horizontalScrollBar = sideScrollBarObject.GetComponent<UIScrollBar>();
        }
        else
        {
            panel.verticalScrollBar = bar;
        }
        // Refreshes the bars at once so they match the panel's current content right after being
        // assigned.
        panel.UpdateScrollbars(true);
    }

    /// <summary>
    /// 強化・練成の対象を表示する
    /// </summary>
    public static void setSelectThumbnail(u_character chara, u_item item, u_stock stock)
    {
        UISprite icon = selectThumbnailObject.transform.Find("Icon").GetComponent<UISprite>();
        UILabel label = selectThumbnailObject.transform.Find("Name").GetComponent<UILabel>();
        // Character comes first, then item, then stock; only the first non-null argument is shown.
        if (chara != null)
        {
            icon.atlas = AssetLoader.GetCharaAtlas();
            // The id is padded to three digits, so an id of 7 gives "Menu_Job_007_0".
            icon.spriteName = string.Format("Menu_Job_{0:D3}_0", chara.getGid());
            label.text = chara.getUnitData().Name;
        }
        else if (item != null)
        {
            icon.atlas = AssetLoader.GetItemAtlas();
            icon.spriteName = MenuCommon.GetIconSprName(item.Kind, item.Iid);
            label.text = MenuCommon.GetItemName(item.Kind, item.Iid);
        }
        else if (stock != null)
        {
            icon.atlas = AssetLoader.GetItemAtlas();
            // A stock has no kind of its own, so the stock item type is cast to int and used as
            // the kind.
            icon.spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.stock, stock.Iid);
            label.text = MenuCommon.GetItemName((int)Define.eItemType.stock, stock.Iid);
        }
        else
        {
            // With nothing to show, the sprite and name are cleared but the atlas from the last
            // use stays set.
            icon.spriteName = string.Empty;
            label.text = string.Empty;
        }
    }

    /// <summary>
    /// 所持数/上限の表示
    /// </summary>
    public static void updateDispNum(int num, int max)
    {
        UILabel label = dispItemNumObject.transform.Find("Num").GetComponent<UILabel>();
        // 上限を超えたら赤で表示
        if (num > max)
        {
            // The NGUI colour tag paints the number red, and "[-]" ends the colour before the
            // slash.
            label.text = string.Format("[FF0000]{0}[-] / {1}", num, max);
        }
        else
        {
            label.text = string.Format("{0} / {1}", num, max);
        }
    }

    /// <summary>
    /// もぐりきんの数の表示
    /// </summary>
    public static void updateMogNutNum(int num)
    {
        mogNutObject.transform.Find("Num").GetComponent<UILabel>().text = num.ToString();
    }

    /// <summary>
    /// 削除件数の表示
    /// </summary>
    public static void updateDeleteWindow(int num)
    {
        deleteWindowObject.transform.Find("Num").GetComponent<UILabel>().text = num.ToString();
        // With a count of 0 the delete button is greyed out and its collider is turned off, so it
        // can neither be tapped nor look tappable.
        deleteWindowObject.transform.Find("DeleteButton").GetComponent<ItemTemplateEnabledManager>().setEnabled(num > 0);
        deleteWindowObject.transform.Find("DeleteButton").GetComponent<BoxCollider>().enabled = num > 0;
    }

    /// <summary>
    /// クエスト次へボタンのチュートリアルカーソル
    /// </summary>
    public static void setQuestNextButtonTutorial(bool active)
    {
        questNextButtonObject.transform.Find("TutorialSelectCursor").gameObject.SetActive(active);
    }

    /// <summary>
    /// メニュー全体の表示切り替え(上乗せシーン表示中は隠す)
    /// </summary>
    public static void setAllMenuActive(bool active)
    {
        // The active body scene root is hidden as well, but only if one is set.
        uiCameraObject.SetActive(active);
        menuBodyObject.SetActive(active);
        if (activeBodySceneObject != null)
        {
            activeBodySceneObject.SetActive(active);
        }
        generalofMenu.transform.Find("Menu BG").gameObject.SetActive(active);
        generalofMenu.transform.Find("Menu Quest BG").gameObject.SetActive(active);
    }

    /// <summary>
    /// フッタのボタンを一つだけ押せるようにする(フッタマスク中のチュートリアル用)
    /// </summary>
    public static void footerItemSetEnable(MenuCommon.MenuType type, bool enable = true)
    {
        int index = footerIndexOf(type);
        // Types with no footer button give -1 and are ignored.
        if (index < 0)
        {
            return;
        }
        // Changes only the collider, not the mask object. After dispFooterInputMask turns off all
        // six buttons, this can turn one back on.
        footerObject.transform.Find("FooterButton" + index).GetComponent<BoxCollider>().enabled = enable;
    }

    /// <summary>
    /// Maps a menu type to its footer slot from 0 to 5, or -1 when it has none; it must match the
    /// mapping in changeCategory.
    /// </summary>
    static int footerIndexOf(MenuCommon.MenuType type)
    {
        switch (type)
        {
            case MenuCommon.MenuType.Plate: return 0;
            case MenuCommon.MenuType.Quest: return 1;
            case MenuCommon.MenuType.Party: return 2;
            case MenuCommon.MenuType.Shop: return 3;
            case MenuCommon.MenuType.Friend: return 4;
            case MenuCommon.MenuType.Other: return 5;
        }
        return -1;
    }

    /// <summary>
    /// ヘッダのキャラクターのアニメーションを切り替える
    /// </summary>
    public static void changeCharacterAnimation(int index, CharaMgr.eCharaStat stat)
    {
        // An index with no header character is ignored.
        if (headerCharacters.ContainsKey(index))
        {
            headerCharacters[index].GetComponent<CharaMgr>().ChangeSsAnim(stat, false);
        }
    }

    /// <summary>
    /// クエストの種類(通常/特別/ギル)を切り替える
    /// </summary>
    public static void changeQuestCategory(MenuCommon.QuestType type)
    {
        // Updates the shared current quest category before the tabs, so other scripts read the new
        // value.
        MenuCommon.nowQuestCategorie = type;
        // Of the three tabs, only the one matching the type gets the selected sprite name; the
        // other two get the unselected one.
        questTabObject.transform.Find("Normal").GetComponent<UISprite>().spriteName = type == MenuCommon.QuestType.Normal ? "Menu_QuestTab_1" : "Menu_QuestTab_0";
        questTabObject.transform.Find("Special").GetComponent<UISprite>().spriteName = type == MenuCommon.QuestType.Special ? "Menu_QuestTab_1" : "Menu_QuestTab_0";
        questTabObject.transform.Find("Gil").GetComponent<UISprite>().spriteName = type == MenuCommon.QuestType.Gil ? "Menu_QuestTab_1" : "Menu_QuestTab_0";
    }
    #endregion

    #region マスク
    /// <summary>
    /// These pairs only show or hide their mask; they keep no flag, so nesting a pair does not
    /// count how many times it was opened.
    /// </summary>
    public static void dispMenuInputMask() { menuInputMask.SetActive(true); }
    public static void closeMenuInputMask() { menuInputMask.SetActive(false); }
    public static void dispMenuInputMaskAlpha() { menuInputMaskAlpha.SetActive(true); }
    public static void closeMenuInputMaskAlpha() { menuInputMaskAlpha.SetActive(false); }
    public static void dispMenuInputMaskAlphaOriginal() { menuInputMaskAlphaOriginal.SetActive(true); }
    public static void closeMenuInputMaskAlphaOriginal() { menuInputMaskAlphaOriginal.SetActive(false); }

    /// <summary>
    /// フッタだけを押せなくする
    /// </summary>
    public static void dispFooterInputMask()
    {
        // Along with showing the mask, this turns off the colliders of all six footer buttons.
        footerInputMask.SetActive(true);
        isFooterMaskDisplay = true;
        for (int i = 0; i < 6; i++)
        {
            footerObject.transform.Find("FooterButton" + i).GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Turns on all six footer colliders again, including any that footerItemSetEnable turned off.
    /// </summary>
    public static void closeFooterInputMask()
    {
        footerInputMask.SetActive(false);
        isFooterMaskDisplay = false;
        for (int i = 0; i < 6; i++)
        {
            footerObject.transform.Find("FooterButton" + i).GetComponent<BoxCollider>().enabled = true;
        }
    }
    #endregion

    #region ウィンドウ
    /// <summary>
    /// アイテム詳細ウィンドウ
    /// </summary>
    public static void dispItemDetailWindow(u_item item_data, GameObject item_obj = null, bool disp_favorite = false, bool button1_enable = true, bool button2_enable = true)
    {
        // Does nothing if another window is open or there is no item data.
        if (isMenuWindowDisplay || item_data == null)
        {
            return;
        }
        DetailItemData detail = openItemDetailWindow();
        // The detail window shows an OK button; the two enable flags are passed on to it.
        detail.dispDetailData(item_data, disp_favorite, item_obj, DetailItemData.ButtonType.OK, string.Empty, string.Empty, button1_enable, button2_enable);
    }

    /// <summary>
    /// Stock overload: it plays no sound and uses the detail window's default buttons.
    /// </summary>
    public static void dispItemDetailWindow(u_stock stock_data)
    {
        if (isMenuWindowDisplay || stock_data == null)
        {
            return;
        }
        openItemDetailWindow().dispDetailData(stock_data);
    }

    /// <summary>
    /// 種類とIDで詳細を表示する(報酬など所持していない物)
    /// </summary>
    public static void dispDetailWindow(Define.eItemType type, int id)
    {
        // Unlike the item overloads, this one plays the tap sound itself.
        if (isMenuWindowDisplay)
        {
            return;
        }
        SoundDrv.PlaySe("se1001");
        // Passes 0 as the third value and shows an OK button.
        openItemDetailWindow().dispDetailData(type, id, 0, DetailItemData.ButtonType.OK);
    }

    static DetailItemData openItemDetailWindow()
    {
        // Sets the flag before showing the window, so a second open in the same frame is refused.
        isMenuWindowDisplay = true;
        // Puts the window at the centre at z -200, the same place used by the filter sort, mystic
        // and leader windows.
        itemDetailWindow.transform.localPosition = new Vector3(0f, 0f, -200f);
        itemDetailWindow.SetActive(true);
        DetailItemData detail = itemDetailWindow.transform.Find("Detail").GetComponent<DetailItemData>();
        // The OK button calls a method by name on the main menu object, so renaming
        // defaultCloseItemDetailWindow would break this button.
        detail.Button_OK.target = mainMenuScriptObject;
        detail.Button_OK.functionName = "defaultCloseItemDetailWindow";
        return detail;
    }

    public static void closeItemDetailWindow()
    {
        itemDetailWindow.SetActive(false);
        isMenuWindowDisplay = false;
    }

    /// <summary>
    /// Reached through the OK button set up by openItemDetailWindow: it plays the tap sound, then
    /// closes.
    /// </summary>
    void defaultCloseItemDetailWindow()
    {
        SoundDrv.PlaySe("se1001");
        closeItemDetailWindow();
    }

    /// <summary>
    /// Clears the shared window flag, so an item detail window can open again afterwards.
    /// </summary>
    public static void closeFilterSortWindow()
    {
        filterSortWindow.SetActive(false);
        isMenuWindowDisplay = false;
    }

    /// <summary>
    /// Reached by name through the close button that dispFilterSortWindow sets up.
    /// </summary>
    void defaultCloseFilterSortWindow()
    {
        SoundDrv.PlaySe("se1001");
        closeFilterSortWindow();
    }

    /// <summary>
    /// 魔晶石の付与ウィンドウ
    /// </summary>
    public static void dispMysticDetailWindow(m_mystic_additional additional_data)
    {
        // Uses its own flag, so it is not blocked by an item detail or filter sort window.
        if (isMysticWindowDisplay)
        {
            return;
        }
        mysticDetailWindow.transform.localPosition = new Vector3(0f, 0f, -200f);
        mysticDetailWindow.SetActive(true);
        // Fills the window only after it is active.
        mysticDetailWindow.GetComponent<MysticDetail>().setWindow(additional_data);
        isMysticWindowDisplay = true;
    }

    public static void closeMysticDetailWindow()
    {
        mysticDetailWindow.SetActive(false);
        isMysticWindowDisplay = false;
    }

    void defaultCloseMysticDetailWindow()
    {
        SoundDrv.PlaySe("se1001");
        closeMysticDetailWindow();
    }

    /// <summary>
    /// リーダー設定ウィンドウ
    /// </summary>
    public static void dispLeaderSettingWindow()
    {
        // This is the only guard; the leader window ignores isMenuWindowDisplay.
        if (isLeaderSettingDisplay)
        {
            return;
        }
        leaderSettingWindow.transform.localPosition = new Vector3(0f, 0f, -200f);
        leaderSettingWindow.SetActive(true);
        isLeaderSettingDisplay = true;
    }

    /// <summary>
    /// リーダー設定ウィンドウを閉じる(leave_select:リーダー選択の状態を残すか)
    /// </summary>
    public static void closeLeaderSettingWindow(bool leave_select)
    {
        leaderSettingWindow.SetActive(false);
        isLeaderSettingDisplay = false;
        // If leave_select is false, the leader selection in the party screen is cleared as well.
        // pushLeaderSelectButton passes true to keep it while it moves to the list.
        if (!leave_select)
        {
            Menu_PartyScript.IsLeaderSelect = false;
        }
    }

    /// <summary>
    /// Closes with the selection cleared.
    /// </summary>
    void defaultCloseLeaderSettingWindow()
    {
        SoundDrv.PlaySe("se1001");
        closeLeaderSettingWindow(false);
    }

    /// <summary>
    /// イラストのプレビュー
    /// </summary>
    public static void dispIllustPreview(UISprite illust)
    {
        illustPreviewMask.SetActive(true);
        // The preview copies the source's atlas and sprite name, so it shows the same image and
        // needs no atlas of its own.
        UISprite preview = illustPreviewMask.transform.Find("Illust").GetComponent<UISprite>();
        preview.atlas = illust.atlas;
        preview.spriteName = illust.spriteName;
        // IllustPreviewing is set after the mask is shown and cleared again by closeIllustPreview.
        IllustPreviewing = true;
    }

    public static void closeIllustPreview()
    {
        illustPreviewMask.SetActive(false);
        IllustPreviewing = false;
    }

    void closeIllustAnimation()
    {
        SoundDrv.PlaySe("se1001");
        closeIllustPreview();
    }

    /// <summary>
    /// メール送信ウィンドウ
    /// </summary>
    public static void dispSendMaillWindow()
    {
        // Unlike the other windows, it is put at the local origin with z 0.
        if (!isMailWindowDisplay)
        {
            sendMailWindow.transform.localPosition = Vector3.zero;
            sendMailWindow.SetActive(true);
            isMailWindowDisplay = true;
        }
    }

    /// <summary>
    /// Closes both the read and the send mail window, whatever the caller opened, and clears the
    /// shared mail flag.
    /// </summary>
    public static void closeReadMailWindow()
    {
        readMailWindow.SetActive(false);
        sendMailWindow.SetActive(false);
        isMailWindowDisplay = false;
    }
    #endregion

    #region 開催確認
    /// <summary>
    /// エクスアバトリアの開催確認の返答:状態を記録してメニューを始める
    /// </summary>
    void checkExabattlia_Success(Dictionary<string, object> ret_data)
    {
        // Each key is optional; a missing key leaves the old value. Convert.ToInt32 takes a boxed
        // number or a numeric string.
        if (ret_data.ContainsKey("exa_stat")) ExabattliaStatus = Convert.ToInt32(ret_data["exa_stat"]);
        // Only exactly 1 gives true; 0, 2 or any other value gives false.
        if (ret_data.ContainsKey("exa_before")) BeforeExabattliaEnable = Convert.ToInt32(ret_data["exa_before"]) == 1;
        if (ret_data.ContainsKey("mystic_stat")) EndlessStatus = Convert.ToInt32(ret_data["mystic_stat"]);
        if (ret_data.ContainsKey("mystic_before")) BeforeEndlessEnable = Convert.ToInt32(ret_data["mystic_before"]) == 1;
        if (ret_data.ContainsKey("chocobo_stat")) ChocoboStatus = Convert.ToInt32(ret_data["chocobo_stat"]);
        // Destroy removes the request component, and the field is set to null so nothing reuses
        // the destroyed object.
        Destroy(exabattliaOpenChecker);
        exabattliaOpenChecker = null;
        // Set before menuStart so the menu start sees the check as done.
        exaCheckFlag = true;
        menuStart();
    }

    void checkExabattlia_Failure(Dictionary<string, object> ret_data)
    {
        // The window's retry button calls retryExabattliaCheck by name on this object.
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retryExabattliaCheck", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
    }

    void retryExabattliaCheck()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
        // Sends the same request with the same callbacks, so a failure opens the retry window
        // again; this repeats until a success reply arrives.
        exabattliaOpenChecker.StartAccess(DefineURL.EXABATTLIA_CHECK_OPEN, null, checkExabattlia_Success, checkExabattlia_Failure, false, false);
    }

    /// <summary>
    /// 祝祭の開始
    /// </summary>
    public static void startExabattliaFestival()
    {
        // Sets the status directly on the client, without a server round trip.
        ExabattliaStatus = 2;
    }

    /// <summary>
    /// エクスアバトリアから抜ける
    /// </summary>
    public static void endExabattlia()
    {
        // Clears both the party-side flag and the shared menu flag, so neither screen keeps the
        // event mode.
        Menu_PartyScript.IsExabattlia = false;
        MenuCommon.isGotoExabattlia = false;
    }

    /// <summary>
    /// チュートリアル終了後のボーナス確認:通常の優先順位で画面を開く
    /// </summary>
    void checkLoginBonus()
    {
        menuPriorityDispMode();
    }

    /// <summary>
    /// フェスタの開始/終了を検知したらタイトルからやり直す
    /// </summary>
    void gotoFestaError()
    {
        // Cleared before the window opens, so the same start is not reported twice.
        festaStartChecker = false;
        // The window's button calls pushReturnToTitleButton by name on this object.
        dispMenuWindow(MenuCommon.WindowType.OK, "フェスタが開始されました。\nタイトルに戻ります。", Vector2.zero, gameObject, "pushReturnToTitleButton", "はい");
    }

    void gotoFestaEndError()
    {
        // Cleared before the window opens, so the same end is not reported twice.
        festaEndChecker = false;
        dispMenuWindow(MenuCommon.WindowType.OK, "フェスタが終了しました。\nタイトルに戻ります。", Vector2.zero, gameObject, "pushReturnToTitleButton", "はい");
    }

    /// <summary>
    /// URLの確認が終わった:届いたものを反映するためヘッダーの数値を更新する
    /// </summary>
    public void finishUrlCheck()
    {
        // Only raises the flag; the header numbers are refreshed by whichever code reads it.
        MenuUINumUpdate = true;
    }

    /// <summary>
    /// パーティー未編成時:ロゴからやり直す
    /// </summary>
    void returnToLogo()
    {
        SoundDrv.PlaySe("se1001");
        // The window is closed first, then the input mask blocks taps while the logo sequence
        // loads.
        closeMenuWindow();
        dispMenuInputMask();
        SeqList.Menu_MakerLogo.EntryLoading();
    }
    #endregion

    #region フィルターソート
    void finishFilterSortCategoryAnim()
    {
        // Destroys the animation, then rebuilds the item list, so the list shows the category the
        // animation ended on.
        Destroy(filterSortAnimationObject);
        filterSortAnimationObject = null;
        Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().updateItemList();
    }

    void finishFilterSortCategoryAnim_JobSkill()
    {
        // Same order as the weapon version: destroy and set to null, then refresh the item list.
        Destroy(filterSortAnimationObject_JobSkill);
        filterSortAnimationObject_JobSkill = null;
        Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().updateItemList();
    }

    void finishMysticElementAnim()
    {
        // Unlike the filter sort versions, this does not refresh the item list.
        Destroy(mysticElementAnimationObject);
        mysticElementAnimationObject = null;
    }
    #endregion

    #region フィルター・並び替え
    /// <summary>
    /// 武器種フィルターの帯を作る(全部と武器種ごと。端がつながった輪にする)
    /// </summary>
    public static void setWeaponFilter()
    {
        // The -1 entry stands for "all"; buildChain gives any negative id the all-filter sprite.
        List<int> kinds = new List<int> { -1 };
        foreach (m_unit_weapon weapon in MasterData.UnitWeaponData.Values)
        {
            // Many weapons share a kind, so each kind is added once.
            if (!kinds.Contains(weapon.Kind)) kinds.Add(weapon.Kind);
        }
        // For example, kinds 3, 1, 3, 2 give [-1, 1, 2, 3], so the "all" entry comes first as long
        // as real kinds are non-negative.
        kinds.Sort();
        GameObject panel = weaponFilterObject.transform.Find("Panel").gameObject;
        // The panel is stored on the chain type before the nodes are built.
        FilterSortWeaponCategoryDaisyChain.DraggablePanelObject = panel;
        // Kinds are padded to two digits, so kind 3 gives "Menu_ArmsIcon_03". The first node
        // returned becomes StartChain.
        FilterSortWeaponCategoryDaisyChain.StartChain = buildChain<FilterSortWeaponCategoryDaisyChain>(panel, kinds, "Menu_ArmsIcon_{0:00}", (node, id) =>
        {
            node.WeaponCategory = id;
            node.FilterCategory = FilterSortWeaponCategoryDaisyChain.Category.Weapon;
        }, (a, b) => { a.NextChain = b; b.BeforeChain = a; });
    }

    /// <summary>
    /// ジョブスキルフィルターの帯を作る(全部とジョブスキルごと)
    /// </summary>
    public static void setJobSkillFilter()
    {
        List<int> skills = new List<int> { -1 };
        // Dictionary keys are already unique, so, unlike the weapon kinds, no duplicate check is
        // needed.
        foreach (int id in MasterData.UnitJobSkillData.Keys)
        {
            skills.Add(id);
        }
        skills.Sort();
        GameObject panel = jobSkillFilterObject.transform.Find("Panel").gameObject;
        JobSkillFilterDaisyChain.DraggablePanelObject = panel;
        // Ids are padded to three digits, so id 12 gives "Menu_JobSkillIcon_012". The entries use
        // the same spacing as the weapon bar.
        JobSkillFilterDaisyChain.StartChain = buildChain<JobSkillFilterDaisyChain>(panel, skills, "Menu_JobSkillIcon_{0:000}", (node, id) =>
        {
            node.JobSkillId = id;
        }, (a, b) => { a.NextChain = b; b.BeforeChain = a; });
    }

    /// <summary>
    /// 帯の項目をテンプレートから並べ、輪につないで先頭を返す
    /// </summary>
    static T buildChain<T>(GameObject panel, List<int> ids, string sprite_format, Action<T, int> setup, Action<T, T> link) where T : MonoBehaviour
    {
        // The template is hidden and kept, so it never shows as an entry and can be cloned again
        // on the next build.
        GameObject template = panel.transform.Find("Template").gameObject;
        template.SetActive(false);
        // Goes backwards through the children and destroys every one except the template. Destroy
        // waits until the end of the frame, so old entries stay until then.
        for (int i = panel.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = panel.transform.GetChild(i).gameObject;
            if (child != template) Destroy(child);
        }
        List<T> nodes = new List<T>();
        for (int i = 0; i < ids.Count; i++)
        {
            // A clone of the hidden template starts out inactive.
            GameObject obj = (GameObject)Instantiate(template);
            obj.name = "Category" + ids[i];
            // Setting transform.parent keeps the world transform, which is why the local position
            // and scale are set again next.
            obj.transform.parent = panel.transform;
            // Each entry is placed 64 units further right along x: index 0 at 0, index 2 at 128.
            obj.transform.localPosition = new Vector3(FilterSortWeaponInterval * i, 0f, 0f);
            obj.transform.localScale = template.transform.localScale;
            // Negative ids get the all-filter sprite; every other id is formatted into
            // sprite_format.
            obj.GetComponent<UISprite>().spriteName = ids[i] < 0 ? "Menu_FilterAll" : string.Format(sprite_format, ids[i]);
            UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
            // The button sends pushCategory to the entry itself, so the node component added below
            // is on the same object that gets the message.
            message.target = obj;
            message.functionName = "pushCategory";
            // Turned on here because the clone copied the template's inactive state.
            obj.SetActive(true);
            T node = obj.AddComponent<T>();
            setup(node, ids[i]);
            nodes.Add(node);
        }
        // Links each node to the next one, and the modulo wraps the last node back to the first.
        // With three nodes this gives 0→1, 1→2 and 2→0.
        for (int i = 0; i < nodes.Count; i++)
        {
            link(nodes[i], nodes[(i + 1) % nodes.Count]);
        }
        // Returns the first entry, which is the "all" entry in both callers; both add -1 before
        // building, so the list is never empty.
        return nodes[0];
    }

    /// <summary>
    /// 並び替えウィンドウを開く(ボタンの押し先は一覧が設定する)
    /// </summary>
    public static GameObject dispFilterSortWindow()
    {
        // Returns null when another window is open, so callers must check for null before they
        // wire up buttons.
        if (isMenuWindowDisplay)
        {
            return null;
        }
        isMenuWindowDisplay = true;
        filterSortWindow.transform.localPosition = new Vector3(0f, 0f, -200f);
        filterSortWindow.SetActive(true);
        UIButtonMessage close = filterSortWindow.transform.Find("CloseButton").GetComponent<UIButtonMessage>();
        // Only the close button is wired here; the caller wires the others on the returned window.
        close.target = mainMenuScriptObject;
        close.functionName = "defaultCloseFilterSortWindow";
        return filterSortWindow;
    }
    #endregion

    #region クエスト・リーダー
    /// <summary>
    /// クエスト詳細の「次へ」:出発確認(パーティー選択)へ
    /// </summary>
    void pushQuestNextButton()
    {
        SoundDrv.PlaySe("se1001");
        // Turns off the tutorial cursor before the switch, so it does not stay on the next screen.
        setQuestNextButtonTutorial(false);
        // Keeps the return stack and pushes an entry (reset false, push true), so going back
        // returns to the quest detail.
        changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setStartingQuestMenu", null, false, true);
    }

    /// <summary>
    /// マルチクエストの出発確認の「次へ」:部屋探し(マッチング)へ
    /// </summary>
    void pushMultiQuestNextButton()
    {
        SoundDrv.PlaySe("se1001");
        // Looks up the quest stage from the map and quest ids chosen in the quest screen; its id
        // and player limit go into the matching request.
        m_quest quest = Utility.getQuestStageData(Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID);
        MultiPlayMenu.MatchingDataSet set = new MultiPlayMenu.MatchingDataSet();
        set.quest_id = quest.Qid;
        set.player_max = quest.MultiPlayerNum;
        // Clears only the UI2 next-button bit; passing None leaves the main UI flags unchanged.
        removeUI(MenuCommon.UI.None, MenuCommon.UI2.MultiQuestNextButton);
        // The matching data travels as the switch argument, which the matching screen gets through
        // MatchingStart.
        changeBodyMenu("Menu_Multi", MultiPlayMenu.Menu_Multi.GobjMyself, "MatchingStart", set, false, true);
    }

    /// <summary>
    /// リーダー設定ウィンドウの「選ぶ」:リーダーにするメモリアの一覧へ
    /// </summary>
    void pushLeaderSelectButton()
    {
        SoundDrv.PlaySe("se1001");
        // Passing true keeps the leader selection active while the list is shown.
        closeLeaderSettingWindow(true);
        // Set before the switch so the party screen does not reopen the leader window when control
        // comes back.
        Menu_PartyScript.SkipLeaderReopen = true;
        changeBodyMenu("Menu_ItemList", Menu_ItemListScript.MenuItemListScriptObject, "setItemList", new Menu_ItemListScript.ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory.SelectLeader), false, true);
    }
    #endregion
}
