/*
 * Runs the plate search menu and its deposit screen, where each search button starts a server
 * request and the result picks the next dialog. Awake records scene objects and the starting
 * layout. setPlateMenu and setDepositMenu each hide the menus and start a request component;
 * finishCheckMogBonus and finishGetBannerInfo then fill and show a screen. finishGetBannerInfo may
 * first load a chaos banner atlas in a coroutine before setBanner rebuilds the banners and calls
 * SetBonusPanel. The confirm methods create a Plate_get or Plate_chain and set isNext, and Update
 * then polls its errorCode each frame and opens result dialogs whose buttons call methods here by
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_PlateScript : BodyMenuBase
{
	public  static int freePlateState = 0;

	/// <summary>
	/// Vertical offsets added to the positions and scale that Awake records. BonusDispOffset lowers
	/// the top rows when bonus rows appear and ChaosBannerOffset lowers them when the chaos panel
	/// shows. MogpoInfoOffset is both the height added to NormalMogBg and the distance the button
	/// set drops when the info tab is shown.
	/// </summary>
	static readonly float BonusDispOffset = -30.0f;
	static readonly float ChaosBannerOffset = -140.0f;
	static readonly float MogpoInfoOffset = 55.0f;

	/// <summary>
	/// Dialogs opened from Update and the request methods use this object as the target that
	/// receives their button callbacks.
	/// </summary>
	public static GameObject MenuPlateScriptObject { get { return menuPlateScriptObject; } }

	/// <summary>
	/// These statics are assigned in Awake, so if more than one instance exists, the last one to
	/// wake owns them.
	/// </summary>
	static GameObject menuPlateScriptObject;
	static GameObject plateMenuObject;
	static GameObject depositMenuObject;

	/// <summary>
	/// finishCheckMogBonus fills these two labels with the plate count and the number of cleared
	/// plates.
	/// </summary>
	public UILabel			textPlateNum;
	public UILabel			textClearNum;
	/// <summary>
	/// Shown or hidden from PlateEventExist and PictEventExist in finishCheckMogBonus and Update,
	/// and forced off during the tutorial step.
	/// </summary>
	public GameObject		plateNotidicationIcon;
	public GameObject		pictNotidicationIcon;


	/// <summary>
	/// Holds the request component of the search in progress; Update reads errorCode from plateGet
	/// or plateChain, whichever mIsChain selects.
	/// </summary>
	Plate_get				plateGet = null;
	Plate_chain				plateChain = null;
	/// <summary>
	/// mIsChain selects which request Update polls and which confirm callback the checkGemOk dialog
	/// calls. mIsGoldAll and mIsChaos record which chain variant the check step used, so
	/// confirmSearchOnMoogleChain repeats it and the gem dialogs pick the matching text.
	/// </summary>
	bool					mIsChain = false;
	bool					mIsGoldAll = false;
	bool					mIsChaos = false;

	/// <summary>
	/// Created once by SetErrorWindow and then reused. OnYes only hides it, so later calls just
	/// show it again.
	/// </summary>
	GameObject				msgObject;

	/// <summary>
	/// isNext is true while a request is in flight; every confirm method returns at once while it
	/// is set, and Update polls only then. isTimeError marks a dialog left open, which
	/// OnApplicationPause closes through serchError when the app resumes.
	/// </summary>
	bool					isNext = false;
	bool					isTimeError = false;

	/// <summary>
	/// Found lazily in setBanner. SetBonusPanel resets its scroll only once it is non-null, so the
	/// call from Awake skips that step.
	/// </summary>
	BodyCommonDraggableSetting drag_panel = null;

	/// <summary>
	/// setBanner clears PlateEventExist when the deposit screen opens.
	/// </summary>
	public static bool PlateEventExist { get; set; }
	public static bool PictEventExist { get; set; }

	/// <summary>
	/// Other code sets this flag; the next Update rebuilds the panels with SetBonusPanel and clears
	/// it.
	/// </summary>
	public static bool plateStateUpdate = false;
	/// <summary>
	/// Gem cost shown in the checkGemOk and checkGemNg dialogs. A value of -1 is replaced by a
	/// fallback cost in checkGemNg.
	/// </summary>
	public static int	 needGem = 0;
	/// <summary>
	/// Update consumes this only while the plate menu object is active, so a request made while it
	/// is hidden waits until the menu is shown.
	/// </summary>
	public static bool plateNotificationUpdate = false;

	/// <summary>
	/// Outside the tutorial these flags show or hide the all-gold and chaos panels, and
	/// IsChaosEnable also lowers the top rows by ChaosBannerOffset.
	/// </summary>
	public static bool IsGoldAllEnable { get; set; }
	public static bool IsChaosEnable { get; set; }

	/// <summary>
	/// Shows advMogBanner even when EndlessStatus is not 2.
	/// </summary>
	public static bool IsReAdventureEnable { get; set; }

	/// <summary>
	/// Count and UnitStockData key of a bonus present. They are passed to startSet, and the
	/// checkGemOk text adds them only when both are positive and the key exists.
	/// </summary>
	public static int			 getMogPoint	= 0;
	public static int			 getMogPointID	= 0;

	//============================
	//Meau PlateGacha Parameter
	//============================

	//FreePlate Panel
	public GameObject		gobjFreeOwnPanel;
	//OwnGil Panel
	public GameObject		gobjGilOwnPanel;
	public UILabel			gobjGilOwnNum;
	//Chain Gil Panel
	public GameObject		gobjGilChainPanel;
	/// <summary>
	/// The chain gil panel is always shown, but it is disabled, with its collider off, when the
	/// user's gil is below SearchGilChain.
	/// </summary>
	public UILabel			gobjGilChainNum;
	//DailyGemPanel
	public GameObject		gobjDailyGemPanel;
	/// <summary>
	/// Only one of the daily, festa, limited and normal single-search gem panels is active at a
	/// time, and SetBonusPanel writes the cost into the active one.
	/// </summary>
	public UILabel			textDaylyGemNum;
	//ChainSaleGem Panel
	public GameObject		gobjChainSaleGemPanel;
	public UILabel			textChainSaleGemNum;
	//NormalPlateGemPanel
	public GameObject		gobjNormalGemPanel;
	public UILabel			textNormalGemNum;
	//ChainGemPanel
	public GameObject		gobjChainGemPanel;
	public UILabel			textChainGemNum;
	//FestaGemPanel
	public GameObject		gobjFestaGemPanel;
	public UILabel			textFestaGemNum;
	//FestaChainGemPanel
	public GameObject		gobjFestaChainGemPanel;
	/// <summary>
	/// The chain gem panels follow the same one-active rule, chosen by mogChainState instead of
	/// mogPlateState.
	/// </summary>
	public UILabel			textFestaChainGemNum;
	//AdventureGemPanel
	public GameObject		gobjLimitedGemPanel;
	public UILabel			textLimitedGemNum;
	//AdventureChainGemPanel
	public GameObject		gobjLimitedChainGemPanel;
	public UILabel			textLimitedChainGemNum;
	//MogNut Panel
	public GameObject		gobjMogNutPanel;

	//--------------
	//Meau PlateGacha Parameter
	//--------------

	//Plate RootObject
	public GameObject		plateMenuRoot;

	//banner
	public PlateBannerLoader bannerLoader;
	/// <summary>
	/// Cloned once per banner id into bannerRoot by setBanner; it also supplies the scale of every
	/// clone.
	/// </summary>
	public GameObject		bannerTemplate;
	public GameObject		bannerRoot;

	/// <summary>
	/// Shown only when MainMenuScript.plateNewsUrl is non-empty.
	/// </summary>
	public GameObject		plateNewsButton;

	/// <summary>
	/// Shown by setTutorialButton only during the tutorial step.
	/// </summary>
	public GameObject		plateMogCursor;

	//ReAdventure Plate
	public GameObject		advMogBanner;

	//Plate All gold Panel
	public GameObject		setAllGoldObject;
	public UILabel			textAllGoldGemNum;

	//Plate Chaos Panel
	public GameObject		setChaosObject;
	public UILabel			textChaosGemNum;
	/// <summary>
	/// Its atlas and sprite name come from finishGetBannerInfo. The atlas stays null when there is
	/// no chaos asset or when the download fails.
	/// </summary>
	public UISprite			sprChaosBanner;

	/// <summary>
	/// finishCheckMogBonus shows the remaining time here, or hides it when there is no end time or
	/// the time has passed.
	/// </summary>
	public GameObject		entranceMogBonus;
	public UILabel			entranceMogBonusLabel;

	// Mog Bonus
	public GameObject		NormalMogBg;
	//---- Top Panel---
	public GameObject		TopMog;
	/// <summary>
	/// SetBonusPanel moves TopMog, TopSelf and TopNut from the positions Awake recorded.
	/// </summary>
	public GameObject		TopSelf;
	public GameObject		TopNut;
	public GameObject		TopAllGold;
	public GameObject		TopChaos;
	//-----
	public GameObject		mogBonus_AllGold_Normal;
	/// <summary>
	/// Each bonus row has a Normal variant showing the plain points and a Special variant showing
	/// the bonus points and a ratio; at most one of the two is active.
	/// </summary>
	public UILabel			mogBonus_AllGold_Normal_Point;
	public GameObject		mogBonus_AllGold_Special;
	public UILabel			mogBonus_AllGold_Special_Point;
	public UILabel			mogBonus_AllGold_Special_Ratio;

	public GameObject		mogBonus_Mog_Normal;
	public UILabel			mogBonus_Mog_Normal_Point;
	public GameObject		mogBonus_Mog_Special;
	public UILabel			mogBonus_Mog_Special_Point;
	public UILabel			mogBonus_Mog_Special_Ratio;
	public GameObject		mogBonus_MogChain_Normal;
	public UILabel			mogBonus_MogChain_Normal_Point;
	public GameObject		mogBonus_MogChain_Special;
	public UILabel			mogBonus_MogChain_Special_Point;
	public UILabel			mogBonus_MogChain_Special_Ratio;

	// Buttons
	public GameObject		buttonSet;

	// Mog Info
	public GameObject		mogInfo;
	/// <summary>
	/// Cycles the info items built from mogInfoTemplate; SetBonusPanel destroys its children and
	/// rebuilds them each time there is bonus data.
	/// </summary>
	public CrossFadeObjectManager mogInfoList;
	public GameObject		mogInfoTemplate;

	// Mog Bonus info
	public enum PlateBonusType
	{
		/// <summary>
		/// Keys of bonusMogData. None means the mode checks picked no type, which hides that bonus
		/// row.
		/// </summary>
		None = -1,
		Mog = 0,				// モーグリ
		MogDaily = 1,			// モーグリ（福袋型）
		MogChain = 2,			// モーグリ・チェイン
		MogChainDaily = 3,		// モーグリ・チェイン（福袋型）
		ExaMog = 4,				// モーグリ・エクサバトル
		ExaMogChain = 5,		// モーグリ・エクサバトル・チェイン
		AdvMog = 6,				// モーグリ・リアドベンチャー通常
		AdvMogChain = 7,		// モーグリ・リアドベンチャー・チェイン
		MogAllGold = 8,			// モーグリ総動員・オールゴールド
		MogChaos = 9,			// モーグリ総動員・混沌の魔窟
	}

	/// <summary>
	/// Bonus points for one PlateBonusType, passed in through finishGetBannerInfo. SetBonusPanel
	/// compares Normal with Bonus to choose the plain or special row and to decide whether a second
	/// info line appears.
	/// </summary>
	public class MogBonus
	{
		public int Normal { get; set; }
		public int Bonus { get; set; }
		public string RatioStr { get; set; }
		public int Iid { get; set; }
		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }
		public DateTime? BonusStart { get; set; }
		public DateTime? BonusEnd { get; set; }

		/// <summary>
		/// Builds month/day text without a year or zero padding, for example 3/5～4/12 when Start is
		/// March 5 and End is April 12. It returns an empty string if either end is null.
		/// </summary>
		public string getNormalDateString()
		{
			string ret = string.Empty;
			if (Start != null && End != null)
			{
				ret = string.Format("{0}/{1}～{2}/{3}", Start.Value.Month, Start.Value.Day, End.Value.Month, End.Value.Day);
			}
			return ret;
		}

		/// <summary>
		/// Same format as getNormalDateString, built from the bonus period.
		/// </summary>
		public string getBonusDateString()
		{
			string ret = string.Empty;
			if (BonusStart != null && BonusEnd != null)
			{
				ret = string.Format("{0}/{1}～{2}/{3}", BonusStart.Value.Month, BonusStart.Value.Day, BonusEnd.Value.Month, BonusEnd.Value.Day);
			}
			return ret;
		}

		/// <summary>
		/// Looks up the unit name by Iid with a direct indexer; both info lines in SetBonusPanel
		/// use it.
		/// </summary>
		public string getTargetName()
		{
			return MasterData.UnitStockData[Iid].Name;
		}
	}

	/// <summary>
	/// Null until setBanner stores it. While it is null, SetBonusPanel hides every bonus row and
	/// resets the background scale.
	/// </summary>
	Dictionary<PlateBonusType, MogBonus> bonusMogData = null;
	/// <summary>
	/// Baselines recorded once in Awake. SetBonusPanel adds its offsets to these values rather than
	/// to the current transform, so repeated rebuilds do not drift.
	/// </summary>
	Vector3 InitScale_NormalMog;
	Vector3 InitPos_TopMog;
	Vector3 InitPos_TopSelf;
	Vector3 InitPos_TopNut;
	Vector3 InitPos_TopAllGold;
	Vector3 InitPos_Chaos;

	Dictionary<int, UIAtlas> bannerAtlas = new Dictionary<int, UIAtlas>();

	/// <summary>
	/// Records the static handles and finds both menu children by path, then records the layout
	/// baselines. The baselines must be recorded before SetBonusPanel runs, because its layout math
	/// reads them.
	/// </summary>
	private void Awake()
	{
		menuPlateScriptObject	= gameObject;
		plateMenuObject			= gameObject.transform.Find("Anchor/Plate Menu").gameObject;
		depositMenuObject		= gameObject.transform.Find("Anchor/Plate Deposit Menu").gameObject;

		// Local position
		InitScale_NormalMog = NormalMogBg.transform.localScale;
		InitPos_TopMog = TopMog.transform.localPosition;
		InitPos_TopSelf = TopSelf.transform.localPosition;
		InitPos_TopNut = TopNut.transform.localPosition;
		InitPos_TopAllGold = TopAllGold.transform.localPosition;
		InitPos_Chaos = TopChaos.transform.localPosition;

		SetBonusPanel();
	}

	// Use this for initialization
	void Start () {
	}

//=======================================
//Get Data
//=======================================
	private void SetBonusPanel()
	{
		// Own Gil
		PlateBonusType type_mog = PlateBonusType.None;
		// SetBonusPanel rebuilds the deposit screen from static menu state: currencies, which gem
		// panel each mode shows, event toggles, bonus rows and the info tab, then moves the top
		// rows. Each type variable below starts as None and is set only when its mode is chosen.
		PlateBonusType type_mogchain = PlateBonusType.None;
		PlateBonusType type_allgold = PlateBonusType.None;
		PlateBonusType type_chaos = PlateBonusType.None;

		// A freePlateState of 1 shows the free panel; any other value shows the gil panel with the
		// SearchGil cost.
		if (MainMenuScript.freePlateState == 1)
		{
		 	gobjFreeOwnPanel.SetActive(true);
		 	gobjGilOwnPanel.SetActive(false);
		}
		else{
		 	gobjFreeOwnPanel.SetActive(false);
		 	gobjGilOwnPanel.SetActive(true);
		 	gobjGilOwnNum.gameObject.SetActive(true);
		 	gobjGilOwnNum.text = MasterData.UserDefaultData.SearchGil.ToString();
		}

		// Chain Gil
		gobjGilChainPanel.SetActive(true);
		gobjGilChainNum.gameObject.SetActive(true);
		gobjGilChainNum.text = MasterData.UserDefaultData.SearchGilChain.ToString();
		// The comparison includes equality, so gil exactly equal to the chain cost (for example
		// 1000 against 1000) keeps the panel enabled.
		if (MenuCommon.UserPoint.Gil >= MasterData.UserDefaultData.SearchGilChain)
		{
		 	gobjGilChainPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
			gobjGilChainPanel.GetComponent<Collider>().enabled = true;
		}
		else
		{
		 	gobjGilChainPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			gobjGilChainPanel.GetComponent<Collider>().enabled = false;
		}

		// Daily
		if (MainMenuScript.mogPlateState == 1)
		{
		 	// The checks run in a fixed order: daily state, then Exabattlia status 2, then Endless
		 	// status 2, then normal. The first match wins, so during the daily state the festa and
		 	// limited panels stay hidden even if those statuses are 2. Update uses the same order
		 	// to pick its confirm text.
		 	gobjNormalGemPanel.SetActive(false);
		 	gobjFestaGemPanel.SetActive(false);
			gobjLimitedGemPanel.SetActive(false);
		 	gobjDailyGemPanel.SetActive(true);
		 	textDaylyGemNum.text = MasterData.UseGemDefineData["plate_moogle_daily"].ToString();
			type_mog = PlateBonusType.MogDaily;
		}
		else if (MainMenuScript.ExabattliaStatus == 2)
		{
			gobjDailyGemPanel.SetActive(false);
			gobjNormalGemPanel.SetActive(false);
			gobjLimitedGemPanel.SetActive(false);
			gobjFestaGemPanel.SetActive(true);
			textFestaGemNum.text = MasterData.UseGemDefineData["festa_moogle_search"].ToString();
			type_mog = PlateBonusType.ExaMog;
		}
		else if (MainMenuScript.EndlessStatus == 2)
		{
			gobjDailyGemPanel.SetActive(false);
			gobjNormalGemPanel.SetActive(false);
			gobjFestaGemPanel.SetActive(false);
			gobjLimitedGemPanel.SetActive(true);
			textLimitedGemNum.text = MasterData.UseGemDefineData["festa_moogle_search"].ToString();
			advMogBanner.SetActive(true);
			type_mog = PlateBonusType.AdvMog;
		}
		else
		{
			gobjDailyGemPanel.SetActive(false);
			gobjFestaGemPanel.SetActive(false);
			gobjLimitedGemPanel.SetActive(false);
			gobjNormalGemPanel.SetActive(true);
			textNormalGemNum.text = MasterData.UseGemDefineData["plate_moogle_search"].ToString();
			type_mog = PlateBonusType.Mog;
		}
		// Adv
		advMogBanner.SetActive((MainMenuScript.EndlessStatus == 2) || IsReAdventureEnable);

		// Chain
		if (MainMenuScript.mogChainState == 1)
		{
			// The chain panels use the same order but test mogChainState instead of mogPlateState
			// for the daily case.
			gobjFestaChainGemPanel.SetActive(false);
			gobjChainGemPanel.SetActive(false);
			gobjLimitedChainGemPanel.SetActive(false);
			gobjChainSaleGemPanel.SetActive(true);
			textChainSaleGemNum.text = MasterData.UseGemDefineData["plate_limited_chain"].ToString();
			type_mogchain = PlateBonusType.MogChainDaily;
		}
		else if (MainMenuScript.ExabattliaStatus == 2)
		{
			gobjChainSaleGemPanel.SetActive(false);
			gobjChainGemPanel.SetActive(false);
			gobjLimitedChainGemPanel.SetActive(false);
			gobjFestaChainGemPanel.SetActive(true);
			textFestaChainGemNum.text = MasterData.UseGemDefineData["festa_moogle_chain"].ToString();
			type_mogchain = PlateBonusType.ExaMogChain;
		}
		else if (MainMenuScript.EndlessStatus == 2)
		{
			gobjChainSaleGemPanel.SetActive(false);
			gobjChainGemPanel.SetActive(false);
			gobjFestaChainGemPanel.SetActive(false);
			gobjLimitedChainGemPanel.SetActive(true);
			textLimitedChainGemNum.text = MasterData.UseGemDefineData["festa_moogle_chain"].ToString();
			type_mogchain = PlateBonusType.AdvMogChain;
		}
		else
		{
			gobjChainSaleGemPanel.SetActive(false);
			gobjFestaChainGemPanel.SetActive(false);
			gobjLimitedChainGemPanel.SetActive(false);
			gobjChainGemPanel.SetActive(true);
			textChainGemNum.text = MasterData.UseGemDefineData["plate_moogle_chain"].ToString();
			type_mogchain = PlateBonusType.MogChain;
		}

		// Mog Nut
		gobjMogNutPanel.SetActive(true);
		// With at least one mog nut, the panel is enabled and its ON child shown; with zero, it is
		// disabled and the OFF child shown. Both children must exist, since the Find results are
		// used without a null check.
		if (MenuCommon.UserPoint.MogNut > 0)
		{
		 	gobjMogNutPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
			gobjMogNutPanel.GetComponent<Collider>().enabled = true;
			gobjMogNutPanel.transform.Find("ON").gameObject.SetActive(true);
			gobjMogNutPanel.transform.Find("OFF").gameObject.SetActive(false);
		}
		else
		{
		 	gobjMogNutPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			gobjMogNutPanel.GetComponent<Collider>().enabled = false;
			gobjMogNutPanel.transform.Find("ON").gameObject.SetActive(false);
			gobjMogNutPanel.transform.Find("OFF").gameObject.SetActive(true);
		}

		// Special Plate
		if (MainMenuScript.spGrpId > 0)
		{
		}

		// 「総動員」のスイッチ
		if (MainMenuScript.IsTutorial)
		{
			// チュートリアル中は非表示
			setAllGoldObject.SetActive(false);
		}
		else
		{
			// The panel's visibility follows IsGoldAllEnable, but type_allgold is set whenever the
			// tutorial is off, so the bonus row below tests IsGoldAllEnable again.
			setAllGoldObject.SetActive(IsGoldAllEnable);
			textAllGoldGemNum.text = MasterData.UseGemDefineData["plate_moogle_chain_gold"].ToString();
			type_allgold = PlateBonusType.MogAllGold;
		}

		// 混沌
		if (MainMenuScript.IsTutorial)
		{
			//チュートリアル時は非表示
			setChaosObject.SetActive(false);
		}
		else
		{
			setChaosObject.SetActive(IsChaosEnable);
			// These may still be null or empty when SetBonusPanel runs from Awake, before
			// finishGetBannerInfo has stored any chaos banner values.
			sprChaosBanner.atlas = chaosBannerAtlas;
			sprChaosBanner.spriteName = chaosBannerName;
			textChaosGemNum.text = MasterData.UseGemDefineData["plate_moogle_chain_chaos"].ToString();
			type_chaos = PlateBonusType.MogChaos;
		}

		plateNewsButton.SetActive(!string.IsNullOrEmpty(MainMenuScript.plateNewsUrl));

		//　以下のオブジェクトは必ず有効にしないと CrossFadeObjectManager の初期化に影響する
		buttonSet.transform.localPosition = Vector3.zero;
		// Resetting the button set and hiding the info tab here means a pass that finds no
		// single-search bonus leaves no offset or tab from an earlier pass.
		mogInfo.SetActive(false);

		// setPlus is set when a single or chain bonus row is found, and setPlus2 when the all-gold
		// row is found. Both feed the top-row offsets at the end of the method.
		bool setPlus = false; // モグポNormal
		bool setPlus2 = false;	// 総動員・ボーナス
		if (bonusMogData != null)
		{
			// Restores the background before deciding whether the info tab stretches it again.
			NormalMogBg.transform.localScale = InitScale_NormalMog;

			// Destroy takes effect at the end of the frame, so the child count is read once and
			// every old info item is removed by index.
			for (int i = mogInfoList.transform.childCount, cnt = 0; cnt < i; cnt++)
			{
				Destroy(mogInfoList.transform.GetChild(cnt).gameObject);
			}

			//　ノーマルモグポな期間中なら表示(type_mog)
			if (type_mog != PlateBonusType.None)
			{
				if (bonusMogData.ContainsKey(type_mog))
				{
					var mogData = bonusMogData[type_mog];
					setPlus = true;



					// When Normal equals Bonus, the plain row shows Normal. Otherwise the special
					// row shows Bonus and RatioStr; for example, Normal 10 and Bonus 20 show 20
					// with the ratio text.
					if (mogData.Normal == mogData.Bonus)
					{
						mogBonus_Mog_Normal.SetActive(true);
						mogBonus_Mog_Special.SetActive(false);
						mogBonus_Mog_Normal_Point.text = mogData.Normal.ToString();
					}
					else
					{
						mogBonus_Mog_Normal.SetActive(false);
						mogBonus_Mog_Special.SetActive(true);
						mogBonus_Mog_Special_Point.text = mogData.Bonus.ToString();
						mogBonus_Mog_Special_Ratio.text = mogData.RatioStr;
					}

					//　情報タブ
					mogInfo.SetActive(true);
					mogInfoList.ItemList.Clear();
					// The info tab adds MogpoInfoOffset to the background's y scale and moves the
					// buttons down by the same amount.
					NormalMogBg.transform.localScale = new Vector3(InitScale_NormalMog.x, InitScale_NormalMog.y + MogpoInfoOffset, InitScale_NormalMog.z);	// 背景を伸ばす
					buttonSet.transform.localPosition = new Vector3(0, -MogpoInfoOffset, 0);																// ボタンをさげる

					// 期間情報
					{
						// The period line is always added when single-search bonus data exists.
						var newAd = GameObject.Instantiate(mogInfoTemplate) as GameObject;
						newAd.transform.parent = mogInfoList.transform;
						newAd.transform.localScale = Vector3.one;
						newAd.transform.localPosition = Vector3.zero;
						newAd.transform.Find("Info").GetComponent<UILabel>().text = string.Format("{0}プレゼント中！", mogData.getTargetName());
						newAd.transform.Find("Date").GetComponent<UILabel>().text = mogData.getNormalDateString();
						newAd.SetActive(true);
						mogInfoList.ItemList.Add(newAd);
					}

					// ボーナス期間情報
					if (mogData.Normal != mogData.Bonus)
					{
						// A second line for the bonus period is added only when Bonus differs from
						// Normal.
						var newAd = GameObject.Instantiate(mogInfoTemplate) as GameObject;
						newAd.transform.parent = mogInfoList.transform;
						newAd.transform.localScale = Vector3.one;
						newAd.transform.localPosition = Vector3.zero;
						newAd.transform.Find("Info").GetComponent<UILabel>().text = string.Format("期間限定で{0}が{1}倍！", mogData.getTargetName(), mogData.RatioStr);
						newAd.transform.Find("Date").GetComponent<UILabel>().text = mogData.getBonusDateString();
						newAd.SetActive(true);
						mogInfoList.ItemList.Add(newAd);
					}

					// 起動
					mogInfoList.Initialize();
					mogInfoList.startAnimation();
				}
				else
				{
					mogBonus_Mog_Normal.SetActive(false);
					mogBonus_Mog_Special.SetActive(false);
				}
			}
			else
			{
				mogBonus_Mog_Normal.SetActive(false);
				mogBonus_Mog_Special.SetActive(false);
			}

			// モグポチェインな期間中なら表示(type_mogchain)
			if (type_mogchain != PlateBonusType.None)
			{
				// The chain row follows the same plain/special rule but adds no info tab items.
				if (bonusMogData.ContainsKey(type_mogchain))
				{
					var mogData = bonusMogData[type_mogchain];
					setPlus = true;
					if (mogData.Normal == mogData.Bonus)
					{
						mogBonus_MogChain_Normal.SetActive(true);
						mogBonus_MogChain_Special.SetActive(false);
						mogBonus_MogChain_Normal_Point.text = mogData.Normal.ToString();
					}
					else
					{
						mogBonus_MogChain_Normal.SetActive(false);
						mogBonus_MogChain_Special.SetActive(true);
						mogBonus_MogChain_Special_Point.text = mogData.Bonus.ToString();
						mogBonus_MogChain_Special_Ratio.text = mogData.RatioStr;
					}
				}
				else
				{
					mogBonus_MogChain_Normal.SetActive(false);
					mogBonus_MogChain_Special.SetActive(false);
				}
			}
			else
			{
				mogBonus_MogChain_Normal.SetActive(false);
				mogBonus_MogChain_Special.SetActive(false);
			}

			//　総動員（オールゴールド）が有効ならば表示
			if (type_allgold != PlateBonusType.None && IsGoldAllEnable)
			{
				// Reached only when the tutorial is off and IsGoldAllEnable is true; the row then
				// appears only if bonusMogData has an all-gold entry.
				if (bonusMogData.ContainsKey(type_allgold))
				{
					var mogData = bonusMogData[type_allgold];
					setPlus2 = true;
					if (mogData.Normal == mogData.Bonus)
					{
						mogBonus_AllGold_Normal.SetActive(true);
						mogBonus_AllGold_Special.SetActive(false);
						mogBonus_AllGold_Normal_Point.text = mogData.Normal.ToString();
					}
					else
					{
						mogBonus_AllGold_Normal.SetActive(false);
						mogBonus_AllGold_Special.SetActive(true);
						mogBonus_AllGold_Special_Point.text = mogData.Bonus.ToString();
						mogBonus_AllGold_Special_Ratio.text = mogData.RatioStr;
					}
				}
				else
				{
					mogBonus_AllGold_Normal.SetActive(false);
					mogBonus_AllGold_Special.SetActive(false);
				}
			}
			else
			{
				mogBonus_AllGold_Normal.SetActive(false);
				mogBonus_AllGold_Special.SetActive(false);
			}
		}
		else
		{
			// Without bonus data every bonus row is hidden; the info tab stays hidden from the
			// reset above.
			mogBonus_Mog_Normal.SetActive(false);
			mogBonus_Mog_Special.SetActive(false);
			mogBonus_MogChain_Normal.SetActive(false);
			mogBonus_MogChain_Special.SetActive(false);
			mogBonus_AllGold_Normal.SetActive(false);
			mogBonus_AllGold_Special.SetActive(false);

			NormalMogBg.transform.localScale = InitScale_NormalMog;
		}

		// show / hide top status
		TopMog.transform.localPosition = new Vector3(InitPos_TopMog.x, InitPos_TopMog.y + (setPlus2 ? BonusDispOffset : 0.0f) + ((MainMenuScript.IsTutorial || !IsChaosEnable) ? 0.0f : ChaosBannerOffset), InitPos_TopMog.z);
		TopSelf.transform.localPosition = new Vector3(InitPos_TopSelf.x, InitPos_TopSelf.y + (setPlus2 ? BonusDispOffset : 0.0f) + (setPlus ? BonusDispOffset - MogpoInfoOffset : 0.0f) + ((MainMenuScript.IsTutorial || !IsChaosEnable) ? 0.0f : ChaosBannerOffset), InitPos_TopSelf.z);
		TopNut.transform.localPosition = new Vector3(InitPos_TopNut.x, InitPos_TopNut.y + (setPlus2 ? BonusDispOffset : 0.0f) + (setPlus ? BonusDispOffset - MogpoInfoOffset : 0.0f) + ((MainMenuScript.IsTutorial || !IsChaosEnable) ? 0.0f : ChaosBannerOffset), InitPos_TopNut.z);

		// Returns the scroll view to its top and resets its clipping after the content height
		// changes.
		if (drag_panel != null)
		{
			drag_panel.transform.localPosition = Vector3.zero;
			drag_panel.clippingReset();
		}
}

	//----------------------------
	//Public Methods
	//----------------------------
	public override GameObject Initialize()
	{
		// Only returns the component's own object; all screen setup happens in setPlateMenu and
		// setDepositMenu.
		return gameObject;
	}

	// Update is called once per frame
	void Update () {

		// Each frame, Update applies any pending panel rebuild and notification refresh, and then,
		// while a request is in flight, turns its result into a scene change or a dialog.
		if (plateStateUpdate == true)
		{
			SetBonusPanel();
			plateStateUpdate = false;
		}

		// リアドベンチャー解放、ガチャ解禁時の通知反映
		if (plateMenuObject.activeSelf && plateNotificationUpdate)
		{
			// The flag is cleared before the icons are set, so each request refreshes the icons
			// once.
			plateNotificationUpdate = false;

			plateNotidicationIcon.SetActive(PlateEventExist);
			pictNotidicationIcon.SetActive(PictEventExist);
		}

		// With no request in flight, none of the polling below runs.
		if (isNext == false)
		{
			return;
		}

		// An errorCode of -1 means no result yet. When errorNext is 1, the wait ends and the input
		// mask closes; if the code is still -1, the method returns without a dialog.
		int check = -1;
		if (mIsChain == false)
		{
			check = (int)plateGet.errorCode;
			if (Plate_get.errorNext == 1)
			{
				isNext = false;
				Plate_get.errorNext = 0;
				MainMenuScript.closeMenuInputMask();
			}
			if (check == -1)
			{
				return;
			}
		}
		else
		{
			check = (int)plateChain.errorCode;
			if (Plate_chain.errorNext == 1)
			{
				isNext = false;
				Plate_chain.errorNext = 0;
				MainMenuScript.closeMenuInputMask();
			}
			if (check == -1)
			{
				return;
			}
		}
		// Chain results are also read through Plate_get.eResult, so both request types share one
		// set of integer codes.
		switch ((Plate_get.eResult)check)
		{
		    // A successful search loads the chain or single result scene, depending on which
		    // request ran.
		    case Plate_get.eResult.success:			// Plate生成成功
				if (mIsChain){
					DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Enshutu_PlateChain");
				}
				else{
					DeployMenuScript.DeployMenuScriptObject.readOnMenuDeployScene("Enshutu_Plate");
				}
				isNext = false;
			    break;
		    case Plate_get.eResult.notEnoughGem:
				MainMenuScript.closeMenuWindow();
				// Dialog callbacks are given as method names on the target object, so renaming
				// serchError, gilSearch, backTitle or any other callback breaks these dialogs
				// without a compile error.
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetNotEnoughGem], Vector2.zero, gameObject, "serchError", "かくにん", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isNext = false;
				break;
		    case Plate_get.eResult.notEnoughGil:
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetNotEnoughGil], Vector2.zero, gameObject, "serchError", "かくにん", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
				isNext = false;
				break;
		    // Unlike the other cases, this one does not close the current window first. It offers
		    // a gil search, showing SearchGil and the current gil, with gilSearch on yes and
		    // serchError on no.
		    case Plate_get.eResult.remainingTime:				// 提示金不足
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetUseGil], 
					MasterData.UserDefaultData.SearchGil.ToString(), MenuCommon.UserPoint.Gil), Vector2.zero, gameObject, "gilSearch", "はい", gameObject, "serchError", "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
				isNext = false;
				break;
			// From this case on, each error dialog sets isTimeError, so if the app is paused and
			// resumed, OnApplicationPause closes the dialog through serchError before its button
			// is pressed.
			case Plate_get.eResult.charaNumError:				// キャラ数エラー
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetOverChara], Vector2.zero, gameObject, "backLogo", "かくにん", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.notFesta:					// フェスティバル未開催
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetNotFesta], Vector2.zero, gameObject, "backTitle", "はい", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.festaStart:				// フェスティバルが開催を開始した
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetFestaStart], Vector2.zero, gameObject, "backTitle", "はい", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.notEvent:					// リアルイベント未開催
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetNotEvent], Vector2.zero, gameObject, "backTitle", "はい", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.eventStart:				// リアルイベントが開催を開始した
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetEventStart], Vector2.zero, gameObject, "backTitle", "はい", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.dailyError:					// モグポ福袋期間が終了
				MainMenuScript.closeMenuWindow();
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.WorldNotFound], Vector2.zero, gameObject, "backTitle", "はい", null, null, "いいえ");
 				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
		        isNext = false;
				break;
			case Plate_get.eResult.updateMogPoint:				// モグポイント情報が更新された
				MainMenuScript.closeMenuWindow();
				// This case sends the user to backPlate, which reopens the plate menu so the
				// updated points are read again.
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetUpdateMogPoint], Vector2.zero, gameObject, "backPlate", "はい", null, null, "いいえ");
				MainMenuScript.closeMenuInputMask();
				isTimeError = true;
				isNext = false;
				break;
			// checkGemOk answers a check-step request by asking the user to confirm the paid
			// search. Its yes button starts the real request in confirmSearchOnMoogle or
			// confirmSearchOnMoogleChain.
			case Plate_get.eResult.checkGemOk:
				{
 					MainMenuScript.closeMenuInputMask();

					var winTypes = MenuCommon.WindowType.YES_NO;
					var pushButton = false;

					// チュートリアル中ならOKボタンに変更
					if (MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 9)
					{
						winTypes = MenuCommon.WindowType.OK;
						pushButton = true;
					}

					int msgId = 0;
					// For chain requests, chaos is checked first, then all-gold, then the same
					// mode order as SetBonusPanel; single requests use only the mode order.
					if (mIsChain)
					{
						if (mIsChaos)
						{
							// 混沌
							msgId = (int)MenuCommon.WindowText.MogGetChainChaos;
						}
						else if (mIsGoldAll)
						{
							// オールゴールド
							msgId = (int)MenuCommon.WindowText.MogGetChainAll;
						}
						else
						{
							if (MainMenuScript.mogChainState == 1)
							{
								// デイリー
								msgId = (int)MenuCommon.WindowText.MogGetChainDaily;
							}
							else if (MainMenuScript.ExabattliaStatus == 2)
							{
								// エクサバトル
								msgId = (int)MenuCommon.WindowText.MogGetChainExa;
							}
							else if (MainMenuScript.EndlessStatus == 2)
							{
								// リアドベンチャー
								msgId = (int)MenuCommon.WindowText.MogGetChainAdv;
							}
							else
							{
								// ノーマル
								msgId = (int)MenuCommon.WindowText.MogGetChain;
							}
						}
					}
					else
					{
						if (MainMenuScript.mogPlateState == 1)
						{
							// デイリー
							msgId = (int)MenuCommon.WindowText.MogGetDaily;
						}
						else if (MainMenuScript.ExabattliaStatus == 2)
						{
							// エクサバトル
							msgId = (int)MenuCommon.WindowText.MogGetExa;
						}
						else if (MainMenuScript.EndlessStatus == 2)
						{
							// リアドベンチャー
							msgId = (int)MenuCommon.WindowText.MogGetAdv;
						}
						else
						{
							// ノーマル
							msgId = (int)MenuCommon.WindowText.MogGet;
						}
					}

					needGem = needGem;
					// The text template takes the required gems as {0} and the user's current gems
					// as {1}.
					string str = string.Format(MenuCommon.WindowTextDataDict[msgId], needGem, MenuCommon.UserPoint.Gem);
					if (getMogPoint > 0 && getMogPointID > 0 && MasterData.UnitStockData.ContainsKey(getMogPointID))
					{
						var unitStockData = MasterData.UnitStockData[getMogPointID];
						str += "\n\n" + string.Format("[E05050]{0}x{1}プレゼント", unitStockData.Name, getMogPoint);
						string timeStr = unitStockData.getValidDateString();
						if (!string.IsNullOrEmpty(timeStr))
						{
							str += string.Format("\n有効期間：{0}", timeStr);
						}
					}
 					// The confirm callback matches mIsChain, so the paid request uses the same
 					// single or chain path as the check.
 					MainMenuScript.dispMenuWindow(winTypes, str, Vector2.zero, MenuPlateScriptObject, !mIsChain ? "confirmSearchOnMoogle" : "confirmSearchOnMoogleChain", "はい", null, null, "いいえ");
					MainMenuScript.SetMenuWindowCursor(pushButton);
 					isTimeError = true;
 					isNext = false;
				}
				break;
			case Plate_get.eResult.checkGemNg:
				{
 					MainMenuScript.closeMenuInputMask();

					// 強制的異常系です;
					if (needGem == -1)
					{
						needGem = 300;
						if (MainMenuScript.ExabattliaStatus == 2)
						{
							needGem = 200;
						}
						else if (MainMenuScript.EndlessStatus == 2)
						{
							needGem = 200;
						}
					}

					string str = "モーグリに頼んで探索";
					// The label checks all-gold before chaos, though the chain check methods never
					// set both flags.
					if (mIsGoldAll)
					{
						str = "モーグリ総動員で探索";
					}
					else if (mIsChaos)
					{
						str = "モーグリに頼んで探索【混沌の魔窟】";
					}

 					// The count in the message is 1 for a single search and 10 for a chain. The
 					// dialog offers GoShop or NotGem.
 					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetNotEnoughGem2],
						!mIsChain ? 1 : 10, needGem, MenuCommon.UserPoint.Gem, str), Vector2.zero, MenuPlateScriptObject, "GoShop", "ショップへ", MenuPlateScriptObject, "NotGem", "とじる");
 					isTimeError = true;
 					isNext = false;
				}
				break;
		}
	}

	/// <summary>
	/// Dialog callbacks that leave the menu by loading another sequence.
	/// </summary>
	void backLogo()
	{
		SeqList.Menu_MakerLogo.EntryLoading();
	}

	void backTitle()
	{
		SeqList.Title.EntryLoading();
	}

	/// <summary>
	/// Closes the dialog and reopens the plate menu through changeBodyMenu, which is given
	/// setPlateMenu as the method to call.
	/// </summary>
	void backPlate()
	{
		SoundDrv.PlaySe("se1001");
		MainMenuScript.closeMenuWindow();
		
		MenuCommon.staminaRatioCheckFlag = true;
		MainMenuScript.changeBodyMenu("Menu_Plate", menuPlateScriptObject, "setPlateMenu", null, true, true);
	}

	/// <summary>
	/// On resume, a dialog flagged by isTimeError is closed through serchError, which also clears
	/// the flag.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			if (isTimeError == true)
			{
				serchError();
			}
		}
	}

    /// <summary>
    /// Creates the error window once and places it at z -30. Later calls only show the existing
    /// window again, because OnYes hides it rather than destroying it.
    /// </summary>
    void SetErrorWindow()
	{
		if (msgObject != null)
		{
			msgObject.SetActive(true);
			return;
		}

		msgObject = Utility.dispUtilityWindow(MenuCommon.WindowType.OK, " error ", Vector2.zero, gameObject, "OnYes", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		msgObject.transform.localPosition = new Vector3(0.0f, 0.0f, -30.0f);
		msgObject.transform.localScale = Vector3.one;
     	msgObject.SetActive(true);
	}

	void OnYes()
	{
		msgObject.SetActive(false);
	}

	/// <summary>
	/// Hides both menus and starts the bonus check on a new GameObject, passing this component to
	/// it. Both menus stay hidden until finishCheckMogBonus shows the plate menu.
	/// </summary>
	void setPlateMenu()
	{
		plateMenuObject.SetActive(false);
		depositMenuObject.SetActive(false);

		GameObject plate_checkmogbonus_apiobj=new GameObject("plate_checkmogbonus_apiobj");
		Plate_checkmogbonus plate_checkmogbonus = plate_checkmogbonus_apiobj.AddComponent<Plate_checkmogbonus>();
		plate_checkmogbonus.startCheck(this);
	}
	/// <summary>
	/// Fills the plate and cleared counts, sets the plate category UI, shows the plate menu and the
	/// remaining-time label, and applies the tutorial lock when needed.
	/// </summary>
	public void finishCheckMogBonus(DateTime? limited)
	{
		textPlateNum.text = MenuCommon.PlateDataDict.Count.ToString();

		int cnt = 0;
		foreach (PlateData data in MenuCommon.PlateDataDict.Values)
		{
			if (data.IsClear == true)
				cnt++;
		}
		textClearNum.text = cnt.ToString();

		MainMenuScript.setSubCategoryName(string.Empty, false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Plate);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);

		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[(int)MenuCommon.ActivityText.Mog]);

		plateMenuObject.transform.localPosition = Vector3.zero;
		plateMenuObject.SetActive(true);
		depositMenuObject.SetActive(false);

		plateNotidicationIcon.SetActive(PlateEventExist);
		pictNotidicationIcon.SetActive(PictEventExist);

		// 期間表示
		if (limited != null)
		{
			entranceMogBonus.SetActive(true);
			// The largest nonzero unit wins: days, then hours, then minutes. Two days five hours
			// ahead shows 2 days, and 30 minutes ahead shows 30 minutes. Ten minutes past gives
			// Minutes of -10, which hides the label, but less than a minute past gives 0 and still
			// shows 0 minutes.
			TimeSpan time = limited.Value - DateTime.Now;
			string str = string.Empty;
			if (time.Days > 0)
			{
				str = string.Format("のこり{0}日", time.Days);
			}
			else if (time.Hours > 0)
			{
				str = string.Format("のこり{0}時間", time.Hours);
			}
			else if(time.Minutes >= 0)
			{
				str = string.Format("のこり{0}分", time.Minutes);
			}
			else
			{
				entranceMogBonus.SetActive(false);
			}
			entranceMogBonusLabel.text = str;
		}
		else
		{
			entranceMogBonus.SetActive(false);
		}

		// チュートリアル時の処理（バナーを選択不可にしてチュートリアルの誘導矢印を出す）
		if (MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 9)
		{
			// At the tutorial step the footer and the Pictlogica collider are blocked and the
			// deposit cursor is shown, so only the deposit entry can be tapped.
			MainMenuScript.dispFooterInputMask();
			plateMenuObject.transform.Find("Plate Pictlogica").GetComponent<BoxCollider>().enabled = false;

			plateMenuObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			plateMenuObject.transform.Find("Plate Deposit/TutorialSelectCursor").gameObject.SetActive(true);

			plateNotidicationIcon.SetActive(false);
			pictNotidicationIcon.SetActive(false);

			TutorialCommon.SetContinue((int)TutorialCommon.ContinueType.Tap);
		}
		else
		{
			plateMenuObject.transform.Find("Plate Deposit/TutorialSelectCursor").gameObject.SetActive(false);
		}
	}

	//ピクトロジカ画面に遷移
	public void setDepositMenu()
	{
		// Hides every part of the plate screen while Plate_information fetches banner data with
		// bannerLoader; setBanner shows the deposit screen again.
		depositMenuObject.transform.localPosition = Vector3.zero;
		depositMenuObject.SetActive(false);
		plateMenuObject.SetActive(false);
		plateMenuRoot.SetActive(false);

		GameObject plate_info_apiobj = new GameObject("plate_info_apiobj");
		Plate_information plate_info = plate_info_apiobj.AddComponent<Plate_information>();
		plate_info.startCheck(this, bannerLoader);
	}

	/// <summary>
	/// Stores the chaos banner names and clears any atlas from before. With no chaos asset, the
	/// banners are built at once. Otherwise the lists are kept in bannersTemp and bonusTemp until
	/// loadChaosBanner finishes.
	/// </summary>
	public void finishGetBannerInfo(List<int> banners, Dictionary<PlateBonusType, MogBonus> bonus, string chaos_asset, string chaos_prefab, string chaos_spr_name)
	{
		// Chaos
		chaosBannerAsset = chaos_asset;
		chaosBannerPrefab = chaos_prefab;
		chaosBannerName = chaos_spr_name;
		chaosBannerAtlas = null;

		if (string.IsNullOrEmpty(chaosBannerAsset))
		{
			// バナーの設定
			setBanner(banners, bonus);
		}
		else
		{
			// AssetBundle から混沌バナーのアトラスを読み込む
			bannersTemp = banners;
			bonusTemp = bonus;
			// The coroutine is started by its name string, so the method name loadChaosBanner must
			// stay the same.
			StartCoroutine("loadChaosBanner");
		}

	}

	string chaosBannerAsset;
	string chaosBannerPrefab;
	string chaosBannerName;
	UIAtlas chaosBannerAtlas;

	/// <summary>
	/// Blocks input and shows the indicator while the chaos atlas bundle is fetched from the cache
	/// or downloaded. The banners are built on both the success and the error path, and each path
	/// closes the mask and indicator.
	/// </summary>
	private IEnumerator loadChaosBanner()
	{
		MainMenuScript.dispMenuInputMask();
		Menu_DownloadingScript.startIndicator();

		// LoadFromCacheOrDownload needs the cache system to be ready, so the coroutine waits one
		// frame at a time until it is.
		while (!Caching.ready) { yield return null; }
		string url = string.Format("{0}chaosbanner/{1}", DefineURL.AssetBundleURL, chaosBannerAsset);
		Utility.Log("AssetBundleURL : " + url);
		WWW www = WWW.LoadFromCacheOrDownload(url, DefineURL.IUnityVersion);
		yield return www;
		AssetBundle bundle;
		if (www.error == null)
		{
			bundle = www.assetBundle;
		}
		else
		{
			Utility.Log(www.error);
			Utility.Log("ChaosBanner AssetBundle Load Error");
			// On failure the banners are still set, without the chaos atlas.
			setBanner(bannersTemp, bonusTemp);
			MainMenuScript.closeMenuInputMask();
			Menu_DownloadingScript.endIndicator();
			yield break;
		}

		// アトラス取得
		chaosBannerAtlas = ((GameObject)bundle.mainAsset).GetComponent<UIAtlas>();

		// AssetBundle開放
		bundle.Unload(false);
		bundle = null;

		www.Dispose();

		// バナーの設定
		setBanner(bannersTemp, bonusTemp);
		MainMenuScript.closeMenuInputMask();
		Menu_DownloadingScript.endIndicator();
	}

	List<int> bannersTemp;
	Dictionary<PlateBonusType, MogBonus> bonusTemp;

	/// <summary>
	/// Stores the bonus data, sets up the top bar, switches to the deposit screen, and rebuilds the
	/// banner carousel. It then applies the tutorial state and calls SetBonusPanel so the rows
	/// reflect the new bonusMogData.
	/// </summary>
	private void setBanner(List<int> banners, Dictionary<PlateBonusType, MogBonus> bonus)
	{
		bonusMogData = bonus;

		// top panel
		MenuCommon.UI ui = MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity | MenuCommon.UI.MogNut;
		// The return button is added only outside the tutorial.
		if (!MainMenuScript.IsTutorial) { ui |= MenuCommon.UI.ReturnButton; }

		MainMenuScript.updateMogNutNum(MenuCommon.UserPoint.MogNut);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Plate);
		MainMenuScript.setUI(ui, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[(int)MenuCommon.ActivityText.MogPict]);

		MainMenuScript.setSubCategoryName(string.Empty, false);
		depositMenuObject.transform.localPosition = Vector3.zero;
		depositMenuObject.SetActive(true);
		plateMenuObject.SetActive(false);
		plateMenuRoot.SetActive(true);

		PlateEventExist = false;

		CrossFadeObjectManager manager = bannerRoot.transform.GetComponent<CrossFadeObjectManager>();

		int childCount = bannerRoot.transform.childCount;
		// Removes every old banner, iterating from the last child to the first.
		for (int cnt = childCount - 1; cnt >= 0; cnt--)
		{
			Destroy(bannerRoot.transform.GetChild(cnt).gameObject);
		}
		// ItemList is cleared and the manager initialized before the new banners are added; the
		// animation starts only after they are all in place.
		manager.ItemList.Clear();
		manager.Initialize();

		foreach (var data in banners)
		{
			var newBanner = GameObject.Instantiate(bannerTemplate) as GameObject;
			newBanner.transform.parent = bannerRoot.transform;
			newBanner.transform.localPosition = Vector3.zero;
			newBanner.transform.localScale = bannerTemplate.transform.localScale;
			var sprite = newBanner.GetComponent<UISprite>();
			sprite.atlas = PlateBannerLoader.GetAtlas(data);
			// Each id becomes a three-digit sprite suffix; id 7 gives MogSearch_Banner007.
			sprite.spriteName = string.Format("MogSearch_Banner{0:D3}", data);

			newBanner.SetActive(true);

			manager.ItemList.Add(newBanner);
		}
		{
			// After the id banners, one more banner is added that keeps the template's own sprite.
			var newBanner = GameObject.Instantiate(bannerTemplate) as GameObject;
			newBanner.transform.parent = bannerRoot.transform;
			newBanner.transform.localPosition = Vector3.zero;
			newBanner.transform.localScale = bannerTemplate.transform.localScale;

			newBanner.SetActive(true);

			manager.ItemList.Add(newBanner);
		}

		//起動
		manager.startAnimation();

		// チュートリアルのタッチモードを変更
		if (MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 9)
		{
			setTutorialButton(true);
			TutorialCommon.SetContinue((int)TutorialCommon.ContinueType.Tap);
		}
		else
		{
			setTutorialButton(false);
		}

		SetBonusPanel();

		// Fetched once from the deposit menu; after that, SetBonusPanel can reset the scroll as
		// well.
		if (drag_panel == null)
		{
			drag_panel = depositMenuObject.transform.GetComponent<BodyCommonDraggableSetting>();
		}
		drag_panel.transform.localPosition = Vector3.zero;
		drag_panel.clippingReset();
	}

    //-------------------------
    //Plate生成確認ウィンド表示
    //-------------------------
	void confirmSerchOnSelf()
	{
		// Each search entry point starts with the same guard: while a request is in flight,
		// presses are ignored.
		if (isNext == true)
		{
			return;
		}

		// With freePlateState 0, the user is first asked to pay gil through gilSearch. Otherwise
		// the free search request starts at once.
		if (MainMenuScript.freePlateState == 0)
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogGetUseGil],
				MasterData.UserDefaultData.SearchGil.ToString(), MenuCommon.UserPoint.Gil), Vector2.zero, gameObject, "gilSearch", "はい", gameObject, "serchError", "いいえ");
 			MainMenuScript.closeMenuInputMask();

			isTimeError = true;
			isNext = false;
		}
		else
		{
			MainMenuScript.dispMenuInputMask();

			// Every Plate_get request follows the same pattern: a new GameObject carries the
			// component, startSet takes a mode, PlateMode records a menu mode, and isNext starts
			// polling. The startSet and PlateMode pairs are: free 0/0, check 10/10, moogle 1/1,
			// point 2/2, gold ticket 3/2, silver ticket 4/2, gil 5/3, nut 6/4.
			GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
			plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
			plateGet.startSet(0, 0, 0);
			MenuCommon.timerUpdate = true;
			MenuCommon.PlateMode = 0;

			mIsChain = false;
			isNext = true;
		}
	}

    //--------------------
    //確認ウィンド表示OKで
    //-------------------
    void serchError()
    {   //serchWindowOnを閉じて
	    // Callback for no, OK and error dialogs: closes the window and mask, sets the menu type
	    // and item values and plays the sound. It also clears isTimeError, so a resume does not
	    // close the dialog again.
	    MainMenuScript.closeMenuWindow();

 		MainMenuScript.closeMenuInputMask();
 		MenuCommon.nowMenuType = (MenuCommon.MenuType)100;
		MenuCommon.nowItemId = (MenuCommon.MenuScreenList)100;

		SoundDrv.PlaySe("se1001");

		isTimeError = false;
    }

    void shopMove()
    {
    }

	/// <summary>
	/// Check step for a single moogle search, with mode 10. It leaves the current window open, and
	/// a checkGemOk result leads to confirmSearchOnMoogle.
	/// </summary>
	void confirmCheckOnMoogle()
	{
		Utility.Log("confirmCheckOnMoogle");

		if (isNext == true)
		{
			return;
		}

 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(10, 0, 0);
		MenuCommon.PlateMode = 10;

		mIsChain = false;
		isNext = true;

		// チュートリアル対応
		if (MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 9)
		{
			TutorialCommon.SetContinue((int)TutorialCommon.ContinueType.Tap);
		}
	}

	/// <summary>
	/// Paid single moogle search started from the checkGemOk dialog; it passes the bonus present
	/// values. At the tutorial step it moves progress to 10, saves, and removes the locks set in
	/// finishCheckMogBonus.
	/// </summary>
	void confirmSearchOnMoogle()
	{
		Utility.Log("confirmSearchOnMoogle");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(1, getMogPoint, getMogPointID);
		MenuCommon.PlateMode = 1;
		mIsChain = false;
		isNext = true;

		SoundDrv.PlaySe("se1001");

		// チュートリアルのパターン
		if (MainMenuScript.IsTutorial && MenuCommon.Tutorial2.Progress == 9)
		{
			TutorialCommon.SetContinue((int)TutorialCommon.ContinueType.Tap);
			MenuCommon.Tutorial2.Progress = 10;
			MenuCommon.SaveTutorial();
			MainMenuScript.closeFooterInputMask();
			plateMenuObject.transform.Find("Plate Pictlogica").GetComponent<BoxCollider>().enabled = true;
			plateMenuObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
		}
	}


	/// <summary>
	/// Chain check with both variant flags cleared, so the later paid call runs a plain chain.
	/// </summary>
	void confirmCheckOnMoogleChain()
	{
		Utility.Log("confirmCheckOnMoogleChain");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("plateMoogleChain");
		plateChain = quest_battle_apiobj.AddComponent<Plate_chain>();
		plateChain.startSet(10, false, false, 0, false, 0);
		mIsChain = true;
		mIsGoldAll = false;
		mIsChaos = false;
		MenuCommon.PlateMode = 10;
		isNext = true;
	}

	/// <summary>
	/// Chain check for the all-gold variant; the stored mIsGoldAll makes confirmSearchOnMoogleChain
	/// repeat it.
	/// </summary>
	void confirmCheckOnMoogleChainAll()
	{
		Utility.Log("confirmCheckOnMoogleChainAll");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("plateMoogleChain");
		plateChain = quest_battle_apiobj.AddComponent<Plate_chain>();
		plateChain.startSet(10, false, true, getMogPoint, false, getMogPointID);
		mIsChain = true;
		mIsGoldAll = true;
		mIsChaos = false;
		MenuCommon.PlateMode = 10;
		isNext = true;
	}

	/// <summary>
	/// Chaos chain check; it differs from all-gold only in the fifth startSet argument and the
	/// mIsChaos flag.
	/// </summary>
	void confirmCheckOnMoogleChainChaos()
	{
		Utility.Log("confirmCheckOnMoogleChainChaos");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("plateMoogleChain");
		plateChain = quest_battle_apiobj.AddComponent<Plate_chain>();
		plateChain.startSet(10, false, true, getMogPoint, true, getMogPointID);
		mIsChain = true;
		mIsGoldAll = false;
		mIsChaos = true;
		MenuCommon.PlateMode = 10;
		isNext = true;
	}

	/// <summary>
	/// Paid chain search. It rebuilds the startSet arguments from the flags stored by the check
	/// step, with mode 0 in place of 10.
	/// </summary>
	void confirmSearchOnMoogleChain()
	{
		Utility.Log("confirmSearchOnMoogleChain");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("plateMoogleChain");
		plateChain = quest_battle_apiobj.AddComponent<Plate_chain>();
		plateChain.startSet(0, false, mIsGoldAll, getMogPoint, mIsChaos, getMogPointID);

		mIsChain = true;
		MenuCommon.PlateMode = 1;
		isNext = true;

		SoundDrv.PlaySe("se1001");
	}

	/// <summary>
	/// Asks the user to confirm a gil chain costing SearchGilChain; gilChain runs on yes and
	/// serchError on no.
	/// </summary>
	void confirmSearchOnNormalChain()
	{
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[(int)MenuCommon.WindowText.MogChainGilSearch],
			MasterData.UserDefaultData.SearchGilChain.ToString(), MenuCommon.UserPoint.Gil), Vector2.zero, gameObject, "gilChain", "はい", gameObject, "serchError", "いいえ");
 		MainMenuScript.closeMenuInputMask();

		isTimeError = true;
		isNext = false;
	}

	/// <summary>
	/// The second startSet argument set to true selects the gil chain; the variant flags are not
	/// reset here.
	/// </summary>
	void gilChain()
	{
		Utility.Log("confirmCheckOnNormalChain");

		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject plateNormalChain = new GameObject("plateNormalChain");
		plateChain = plateNormalChain.AddComponent<Plate_chain>();
		plateChain.startSet(0, true, false, 0, false, 0);
		mIsChain = true;
		MenuCommon.PlateMode = 1;
		isNext = true;
		SoundDrv.PlaySe("se1001");
	}

	void notEnoughGem()
	{
	}

	/// <summary>
	/// Closes the not-enough-gems dialog and its input mask.
	/// </summary>
	void NotGem()
	{
		SoundDrv.PlaySe("se1001");

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.closeMenuInputMask();
	}

    //-----------
    //足りない時　ショップへボタン
    //-----------
    void GoShop()
    {
		SoundDrv.PlaySe("se1001");
 
 		MainMenuScript.closeMenuWindow();
 		MainMenuScript.closeMenuInputMask();

		MainMenuScript.changeBodyMenu("Menu_Shop", Shop_Main.GobjMyself, "GemShopActive", null, false, true);
	}

	//=========================
	//Mog Suru
	//=========================
	void confirmSearchOnMogSecretPoint()
	{
		// Point and ticket searches share PlateMode 2 and differ only in the mode passed to
		// startSet.
		Utility.Log("ConfirmOnMogSecretPoint");
		if (isNext == true)
		{
			return;
		}

 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(2, 0, 0);
		mIsChain = false;
		MenuCommon.PlateMode = 2;
		isNext = true;

		SoundDrv.PlaySe("se1001");

	}

	void confirmSearchOnMogSecretGoldTicket()
	{
		Utility.Log("ConfirmOnMogSecretGoldTicket");
		if (isNext == true)
		{
			return;
		}

 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(3, 0, 0);
		mIsChain = false;
		MenuCommon.PlateMode = 2;
		isNext = true;

		SoundDrv.PlaySe("se1001");

	}

	void confirmSearchOnMogSecretSilverTicket()
	{
		Utility.Log("ConfirmOnMogSecretSilverTicker");
		if (isNext == true)
		{
			return;
		}

 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(4, 0, 0);
		mIsChain = false;
		MenuCommon.PlateMode = 2;
		isNext = true;

		SoundDrv.PlaySe("se1001");

	}

	/// <summary>
	/// Callback from the gil confirm dialogs: closes the dialog and starts a gil search.
	/// </summary>
	void gilSearch()
	{
		Utility.Log("confirmSearchOnGil");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(5, 0, 0);
		mIsChain = false;
		MenuCommon.PlateMode = 3;
		isNext = true;
		SoundDrv.PlaySe("se1001");

	}

	/// <summary>
	/// Mog nut search. The nut panel is enabled only when the user has at least one nut.
	/// </summary>
	void confirmSearchUseMogNut()
	{
		Utility.Log("confirmSearchUseMogNut");
		if (isNext == true)
		{
			return;
		}

		MainMenuScript.closeMenuWindow();
 		MainMenuScript.dispMenuInputMask();

		GameObject quest_battle_apiobj = new GameObject("quest_battle_apiobj");
		plateGet = quest_battle_apiobj.AddComponent<Plate_get>();
		plateGet.startSet(6, 0, 0);
		MenuCommon.PlateMode = 4;
		mIsChain = false;
		isNext = true;
		SoundDrv.PlaySe("se1001");

	}

	// プレートニュース
	void dispPlateNews()
	{
		// Each web view method blocks the menu, adds a close button and opens a page; the news
		// page URL is built from the session id and plateNewsUrl.
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, string.Format(DefineURL.PlateNews, MenuCommon.UserCore.SessionID, MainMenuScript.plateNewsUrl), false);
	}

	// ラインナップ
	void dispLineup_Gem()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.PlateLineup_Gem, false);
	}
	void dispLineup_Gil()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.PlateLineup_Gil, false);
	}
	void dispLineup_MogNut()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.PlateLineup_MogNut, false);
	}
	void dispLineup_AllGold()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.PlateLineup_AllGold, false);
	}

	void dispLineup_Chaos()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		MainMenuScript.setActiveWebView(true, DefineURL.PlateLineup_Chaos, false);
	}

	/// <summary>
	/// In the tutorial, shows the cursor and disables the listed panels and their colliders;
	/// outside it, enables them again.
	/// </summary>
	void setTutorialButton(bool is_tutorial)
	{
		plateMogCursor.SetActive(is_tutorial);

		gobjFreeOwnPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjFreeOwnPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjGilChainPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjGilChainPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjChainSaleGemPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjChainSaleGemPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjChainGemPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjChainGemPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjFestaChainGemPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjFestaChainGemPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjMogNutPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjMogNutPanel.GetComponent<Collider>().enabled = !is_tutorial;

		gobjLimitedChainGemPanel.GetComponent<ItemTemplateEnabledManager>().setEnabled(!is_tutorial);
		gobjLimitedChainGemPanel.GetComponent<Collider>().enabled = !is_tutorial;
	}
}
