// The scene table: each scene the game loads, with the root objects it holds and their scripts
// ("object path=Script,Script"). Scenes are not written as files; a script that is not in the build yet
// leaves its object empty.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
	{
		{ "Menu_MakerLogo", new[] { "MakerLogo=MakerLogoScript", "SoundDrv=SoundDrv,SoundLoader", "AssetLoader=AssetLoader", "AssetLoader/AssetLoadWindow=AssetLoadWindow" } },
		{ "Title", new[] { "Title=TitleScript" } },
		{ "Menu_DownLoading", new[] { "DownLoading=Menu_DownloadingScript" } },
		{ "MainMenu", new[] { "Main Menu=MainMenuScript" } },
		{ "Opening", new[] { "Opening=TitleOPScript" } },
		{ "QuestMain", new[] { "QuestMain=QuestMain" } },
		{ "Exa_OP", new[] { "Exa_OP=MenuExaOpeningScript", "Exa_OP/TouchPanel>OnTouchLow",
			"Exa_OP/Monster=MenuExaOpeningMonster", "gobjMonsterPoint[6]", "Exa_OP/Monster/gobjCursorL>OnCursorL", "Exa_OP/Monster/gobjCursorR>OnCursorR" } },
		{ "Exa_Success", new[] { "Exa_Success=Menu_ExaSuccess", "Exa_Success/ConfirmButton>pushConfirmButton",
			"Exa_Success/achieveWindow=Menu_ExaSuccessAchivement", "Exa_Success/achieveWindow/ScrollOriginalObj=Menu_ExaSuccessAchiveDragContents",
			"Exa_Success/achieveWindow/NextButton>ClickAchiveNext" } },
		{ "Endless_End", new[] { "Endless_End=Menu_EndlessEnd", "Endless_End/goResultWindow/OKButton>ClickView",
			"Endless_End/achieveWindow=Menu_EndlessAchivement", "Endless_End/achieveWindow/ScrollOriginalObj=Menu_EndlessAchiveDragContents",
			"Endless_End/achieveWindow/OKButton>ClickAchiveNext" } },
		{ "Menu_Endless", new[] { "Menu_Endless=Menu_Endless", "Menu_Endless/menuRoot=Menu_Root", "Menu_Endless/apiAcs=API_Access" } },
		{ "Menu_ExaBattlia", new[] { "Menu_ExaBattlia=Menu_ExaBattlia", "Menu_ExaBattlia/jalvodexRoot=Menu_Root", "Menu_ExaBattlia/apiAcs=API_Access" } },
		{ "ChocoboResult", new[] { "ChocoboResult=ChocoboResult" } },
		{ "EndleseTest", new[] { "EndleseTest=Endless_Test", "EndleseTest/NextButton>Click_Next", "EndleseTest/RetireButton>Click_Retire",
			"EndleseTest/FaildButton>Click_Faild" } },
		// body menus that the main menu loads additively (the root carries the scene's name)
		{ "Menu_Friend", new[] { "Menu_Friend=Friend_Main", "Menu_Friend/Anchor=UIAnchor" } },
		{ "Menu_Shop", new[] { "Menu_Shop=Shop_Main", "Menu_Shop/Anchor=UIAnchor" } },
		{ "Menu_ScripShop", new[] { "Menu_ScripShop=Menu_ScripShop", "Menu_ScripShop/Anchor=UIAnchor" } },
		{ "Menu_Plate", new[] { "Menu_Plate=Menu_PlateScript", "Menu_Plate/Anchor=UIAnchor", "Menu_Plate/bannerLoader=PlateBannerLoader" } },
		{ "Menu_Others", new[] {
			"Menu_Others=Menu_OthersScript", "Menu_Others/Anchor=UIAnchor",
			"Menu_Others/Anchor/Others_Option=Menu_OthersOption",
			"Menu_Others/Anchor/Others_Option/gobjStaminaNextBtn>OnStaminaNext", "Menu_Others/Anchor/Others_Option/gobjStaminaMaxBtn>OnStaminaMax",
			"Menu_Others/Anchor/Others_Option/gobjBgmOnBtn>OnBgmOn", "Menu_Others/Anchor/Others_Option/gobjBgmOffBtn>OnBgmOff",
			"Menu_Others/Anchor/Others_Option/gobjSeOnBtn>OnSeOn", "Menu_Others/Anchor/Others_Option/gobjSeOffBtn>OnSeOff",
			"Menu_Others/Anchor/Others_Option/gobjPushOnBtn>OnPushOn", "Menu_Others/Anchor/Others_Option/gobjPushOffBtn>OnPushOff",
			"Menu_Others/Anchor/Others_Option/gobjFps60Btn>OnFps60", "Menu_Others/Anchor/Others_Option/gobjFps30Btn>OnFps30",
			"Menu_Others/Anchor/Others_NameChange/OKButton>pushNameChangeOKButton",
			"Menu_Others/Anchor/Others_GemCheck/OKButton>pushGemRemainOK" } },
		{ "Menu_GuestSelect", new[] { "Menu_GuestSelect=Menu_GuestSelectScript", "Menu_GuestSelect/Anchor=UIAnchor" } },
		{ "Menu_Mystic", new[] { "Menu_Mystic=Menu_Mystic", "Menu_Mystic/Anchor=UIAnchor" } },
		{ "Menu_DailyQuest", new[] { "Menu_DailyQuest=Menu_DailyMission", "Menu_DailyQuest/Anchor=UIAnchor",
			"Menu_DailyQuest/acceptButton>pushAccept", "Menu_DailyQuest/rewardButton>pushReward" } },
		{ "Menu_EventRewardWindow", new[] { "Menu_EventRewardWindow=Menu_EventRewardWindow", "Menu_EventRewardWindow/Anchor=UIAnchor" } },
		{ "Menu_CollaboReward", new[] { "Menu_CollaboReward=Menu_CollaboRewardScript", "Menu_CollaboReward/Anchor=UIAnchor" } },
		{ "Menu_DailyBonus", new[] { "Menu_DailyBonus=Menu_DailyBonusScript", "Menu_DailyBonus/Anchor=UIAnchor" } },
		{ "TitleDesignation", new[] { "TitleDesignation=TitleDesignation", "TitleDesignation/Anchor=UIAnchor" } },
		{ "ChocoboMapTest", new[] { "ChocoboMapTest=ChocoboMapTest,WebApiTest" } },
		{ "Menu_ChocoboEntrance", new[] { "Menu_ChocoboEntrance=ChocoboEntrance", "Menu_ChocoboEntrance/StartButton>pushStart",
			"Menu_ChocoboEntrance/MissionButton>pushMission", "Menu_ChocoboEntrance/cancelButton>pushCancel", "Menu_ChocoboEntrance/openingWindow>closeOpening" } },
		{ "Menu_ChocoboParty", new[] { "Menu_ChocoboParty=Menu_ChocoboParty", "Menu_ChocoboParty/chocoboPartyEditObj/StartButton>selectChocoboPartyStart",
			"Menu_ChocoboParty/chocoboParty=ChocoboParty", "Menu_ChocoboParty/chocoboParty/memberItem0=ChocoboPartyEditItem", "Menu_ChocoboParty/chocoboParty/memberItem0>selectItem" } },
		{ "Menu_Yakata", new[] { "Menu_Yakata=Menu_Yakata", "Menu_Yakata/itemTemplate=MenuItemUtility", "Menu_Yakata/itemTemplate>selectMenuItem" } },
		{ "Menu_YakataQuest", new[] { "Menu_YakataQuest=Menu_YakataQuest" } },
		{ "Menu_Multi", new[] { "Menu_Multi=MultiPlayMenu.Menu_Multi", "Menu_Multi/menuRoot=Menu_Root" } },
		{ "Seq_Maintenance", new[] { "Maintenance" } },
		{ "Seq_VersionErr", new[] { "VersionErr" } },
	};

	/// <summary>What each prefab that the game loads holds: its scripts, its buttons' functions, the sizes of its script arrays
	/// (as in the scene table, with paths from the prefab's root).</summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		// エンドレス
		{ "Prefab/Endless_Entrance", new[] { "=Menu_EndlessEntrance", "titlePict=Menu_EndlessTitlePict", "entryBtn>ClickEntry", "eventInfoBtn>ClickEventInfo",
			"rankingBtn>ClickRanking", "rightBtn>ClickRightBtn", "leftBtn>ClickLeftBtn", "webBtn>ClickWebInfo" } },
		{ "Prefab/Endless_CheckPoint", new[] { "=Menu_EndlessCheckPoint", "goItem[3]", "ulItemPrice[3]", "ulItemName[3]", "usEffectNum[3]", "usItemFrame[3]",
			"goItem0>ClickItem_0", "goItem1>ClickItem_1", "goItem2>ClickItem_2", "goEnterBtn>Click_BattleStart", "goReturnBtn>ClickReturn",
			"goEventInfoBtn>ClickEventInfo", "goRewardBtn>ClickReward", "BuyEpButton>ClickBuyEp", "RankingButton>ClickRanking", "WebInfoButton>ClickWebInfo",
			"goNextRewardWindow=Menu_EndlessNextRewardItemWindow", "goNextRewardWindow/ScrollOriginalObj=Menu_EndlessNextRewardItem",
			"goNextRewardWindow/OKButton>ClickOK" } },
		{ "Prefab/Endless_EventInfo", new[] { "=Menu_EndlessEventInfo", "ScrollOriginalObj=Menu_EndlessEventInfoDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Endless_RankingList", new[] { "=Menu_EndlessRankingList", "ScrollOriginalObj=Menu_EndlessRankingListDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Endless_RankingMain", new[] { "=Menu_EndlessRankingMain", "goTop/RankingDragContents=Menu_EndlessRankingTopData", "charaDat[5]",
			"goNormal/RankingDragContents=Menu_EndlessRankingDragContents", "buttonSet/TopButton>TopRanking", "self_btn>SelfRanking",
			"goSlider>OnSliderBtnRelease" } },
		{ "Prefab/Endless_MissionList", new[] { "=Menu_EndlessMissionList", "ScrollOriginalObj=Menu_EndlessMissionListDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Endless_MissionRankingList", new[] { "=Menu_EndlessMissionRankingList", "ScrollOriginalObj=Menu_EndlessMissionRankingListDragContents",
			"ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Endless_MissionRankingRankList", new[] { "=Menu_EndlessMissionRankingRankList", "ScrollOriginalObj=Menu_EndlessMissionRankingRankListDragContents",
			"ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Endless_MissionData", new[] { "=Menu_EndlessMissionData", "originalObj=Menu_EndlessMissionDataDragContents", "originalObj>ClickListItem" } },
		{ "Prefab/Endless_Debug", new[] { "=Menu_EndlessDebug", "edScrollContent=Menu_EndlessDebugScrollContents", "edScrollContent>Click_ScrollContents",
			"SideButton>EditWindow_Click_Side", "BlockButton>EditWindow_Click_Block", "OKButton>EditWindow_Click_OK" } },
		{ "Prefab/Endless_NextBattle", new[] { "=Menu_EndlessNextBattle", "apiAcs=API_Access", "goItem[3]", "ulItemName[3]", "usEffectNum[3]",
			"goEnterBtn>ClickNextBattle", "goEntryUI/ReturnButton>ClickReturn", "goEntryUI/BuyEpButton>ClickBuyEp",
			"scrollFloorMap=Menu_EndlessScrollFloorMap", "scrollFloorMap/goOriginalCheckPoint=Menu_EndlessFloorMapCheckPoint",
			"scrollFloorMap/goOriginalCheckPoint#floorMap=scrollFloorMap", "scrollFloorMap/goOriginalCheckPoint>ClickCheckPoint",
			"scrollFloorMap/goOriginalFriendPanel=Menu_EndlessFloorMapFriendPanel", "scrollFloorMap/achieveWindow=Menu_EndlessFloorMapAchivement",
			"scrollFloorMap/achieveWindow/ScrollOriginalObj=Menu_EndlessAchiveDragContents", "scrollFloorMap/achieveWindow/OKButton>ClickAchiveOK" } },
		// エクサバトリア
		{ "Prefab/Exa_Top", new[] { "=Menu_ExaTop", "entryButton>TapEntry", "rankingButton>TapRanking", "rewardButton>TapQuestMedal", "buyEpButton>ClickBuyEp",
			"webInfoButton>ClickWebInfo", "sp_infoBtn>TapInfomation", "infoAnchor/LeftButton>ClickLeftBtn", "infoAnchor/RightButton>ClickRightBtn",
			"MonsterListButton>MonsterList", "BreakRewardButton>BreakReward" } },
		{ "Prefab/Exa_HugePlate", new[] { "=Menu_ExaHugePlate" } },
		{ "Prefab/Exa_MedalList", new[] { "=Menu_ExaMedalList", "ScrollOriginalObj=Menu_ExaMedalListDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Exa_QuestMedal", new[] { "=Menu_ExaMedal", "originalObj=Menu_ExaMedalDragContents", "originalObj>ClickListItem" } },
		{ "Prefab/Exa_ParsonalRewardTurnList", new[] { "=Menu_ExaTurnList", "ScrollOriginalObj=Menu_ExaTurnDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Exa_RankingRewardList", new[] { "=Menu_ExaRankingRewardList", "ScrollOriginalObj=Menu_ExaRankingRewardListDragContents",
			"ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Exa_RankingRewardRankList", new[] { "=Menu_ExaRankingRewardRankList", "ScrollOriginalObj=Menu_ExaRankingRewardRankListDragContents",
			"ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Exa_RankingList", new[] { "=Menu_ExaRankingList", "ScrollOriginalObj=Menu_ExaRankingListDragContents", "ScrollOriginalObj>ClickListItem" } },
		{ "Prefab/Exa_RankingMain", new[] { "=Menu_ExaRankingMain", "goTop/RankingDragContents=Menu_ExaRankingTopData", "charaDat[5]",
			"goNormal/RankingDragContents=Menu_ExaRankingDragContents", "buttonSet/TopButton>TopRanking", "self_btn>SelfRanking",
			"goSlider>OnSliderBtnRelease" } },
		{ "Prefab/Exa_ChangeMonster", new[] { "=Menu_ExaChangeMonster", "ScrollOriginalObj=Menu_ExaChangeMonsterDragContents", "ScrollOriginalObj#parent=",
			"ScrollOriginalObj>ClickItem" } },
		{ "Prefab/Exa_BreakReward", new[] { "=Menu_ExaBreakReward", "ScrollOriginalObj=Menu_ExaBreakRewardDragContents", "ScrollOriginalObj#parent=",
			"ScrollOriginalObj>ClickItem" } },
		{ "Prefab/Exa_Entry_Root", new[] { "=Menu_ExaEntryRoot" } },
		{ "Prefab/Exa_Entry", new[] { "=Menu_ExaEntry", "api=API_Access", "fIcon[5]", "goItemBtn[4]", "ulItemName[4]", "ulItemPrice[4]", "usItemFrame[4]",
			"usItemIcon[4]", "goItemIcon[4]", "goItemBtn0>ClickElixir", "goItemBtn1>ClickGravide", "goItemBtn2>ClickTextbook", "goItemBtn3>ClickStrong",
			"goEntryBtn>ClickBattle", "goAssistMonsterBtn>ClickAssistMonster", "goMonsterBtnL>ClickMonsterL", "goMonsterBtnR>ClickMonsterR",
			"goPartyEdit>ClickPartyEdhit", "goBattleEnd>ClickBattleEnd", "BuyEpButton>ClickBuyEp",
			"goAssistMonsterWindow=Menu_ExaAssistMonsterWindow", "goAssistMonsterWindow/ScrollOriginalObj>ClickMonster",
			"goAssistMonsterWindow/HoldButton>ClickHold", "goAssistMonsterWindow/PageLButton>ClickPageL", "goAssistMonsterWindow/PageRButton>ClickPageR",
			"goAssistMonsterWindow/CloseButton>ClickClose" } },
		{ "Prefab/MEnu_ExaEpWindow", new[] { "=MEnu_ExaEpWindow", "apiAcs=API_Access", "#ScrollGrid=windowParent/ScrollGrid",
			"windowParent/ScrollOriginalObj=Menu_ExaEpShopDragContents", "#ScrollOriginalObj=windowParent/ScrollOriginalObj",
			"windowParent/ScrollOriginalObj>OnButton", "windowParent/CloseButton>ClickClose" } },
		// friends
		{ "Prefab/Friend_FriendList", new[] { "=Friend_FriendList", "originalObj=Friend_FriendDragContents,BoxCollider",
			"originalObj/DeleteButton>friendDeleteClick", "originalObj/MailButton>friendMailClick", "originalObj/InfoButton>frienfInfoClick" } },
		{ "Prefab/Friend_RequestList", new[] { "=Friend_RequestList", "originalObj=Friend_RequestDragContents,BoxCollider",
			"originalObj>WindowClick", "originalObj/InfoButton>LongTap" } },
		{ "Prefab/Friend_Agree", new[] { "=Friend_Agree", "AgreeButton>agreeClick", "DeleteButton>deleteClick", "InfoButton>charaInfoClick" } },
		{ "Prefab/Friend_Search", new[] { "=Friend_Search", "SearchButton>searchClick" } },
		{ "Prefab/Friend_Request", new[] { "=Friend_Request", "RequestButton>requestClick", "InfoButton>charaInfoClick", "CancelButton>cancelClick" } },
		{ "Prefab/Friend_Invite", new[] { "=Friend_Invite", "LineButton>clickLine", "TwitterButton>clickTwitter", "MailButton>clickMail", "InfoButton>clickInfo" } },
		{ "Prefab/Friend_MailList", new[] { "=Friend_MailList", "originalObj=Friend_MailDragContents,BoxCollider", "originalObj>ClicItem" } },
		{ "Prefab/Friend_MailWindow", new[] { "=Friend_MailWindow", "okBtn>clickOK", "dlBtn>clickDelete" } },
		{ "Prefab/Friend_SendMailWindow", new[] { "=Friend_SendMailWindow", "SendButton>SendMail", "CancelButton>CancelClic" } },
		{ "Prefab/Friend_ItemWindow", new[] { "=Friend_ItemWindow", "ConfirmButton>pushConfirmButton" } },
		{ "Prefab/Friend_MailItemListWindow", new[] { "=Friend_MailItemListWindow", "ScrollOriginalObj=Friend_MailItem,BoxCollider",
			"getButton>GetItemButton", "RetButton>RetButton" } },
		// shop
		{ "Prefab/Shop_Top", new[] { "=Shop_Top,UIDraggablePanel,BodyCommonDraggableSetting", "scripItemTemplate=ScripShop_Category,BoxCollider",
			"GemShopButton>ClickGemShop" } },
		{ "Prefab/Shop_Gem", new[] { "=ShopScript", "itemTemplate=ShopItem,BoxCollider", "itemTemplate>OnClickShopList" } },
		{ "Prefab/Shop_AgeWindow", new[] { "=Shop_AgeWindow", "scrollTemplate=Shop_AgeScrollContents,BoxCollider", "scrollTemplate>Click_ScrollContents",
			"okButton>EditWindow_Click_OK", "EditWindow/CancelButton>EditWindow_Click_Cancel", "CheckWindow/CloseButton>CheckWindow_Click_Close" } },
	};

	/// <summary>Gives the engine stand-in the tables and the project's resources folder (src/Resources).</summary>
	/// <summary>What the prefabs that scripts load by resource path hold ("path=Script", "path>Function"; paths from the root).</summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		{ "Prefab/ChocoboMap", new[] { "MapRoot=ChocoboMap",
			"UI=ChocoboUI", "UI/itemBoxButton=ItemBoxButton", "UI/itemBoxButton>pushBoxButton", "UI/optionButton>pushOptionButton",
			"UI/backButton>pushBackButton", "UI/closeButton>pushCloseButton", "UI/removeButton>pushRemoveButton",
			"UI/cancelButton>pushCancelButton", "UI/overlayBackMask>selectOverlayBackMask",
			"UI/itemDetail/YesButton>itemDetailYes", "UI/itemDetail/NoButton>itemDetailNo",
			"UI/itemBox=ItemBoxTop", "UI/itemBox/itemTemplate=ItemBoxItemTemplate", "UI/itemBox/itemTemplate>selectItem",
			"UI/itemShortcut=ChocoboItemShortcut", "UI/itemShortcut/itemTemplate=ShortcutItemTemplate", "UI/itemShortcut/itemTemplate>selectItem",
			"UI/party=ChocoboParty", "UI/party/memberItem0=ChocoboPartyItem", "UI/party/memberItem0>selectItem",
			"UI/memoriaStatus=ChocoboMemoriaStatus", "UI/memoriaStatus/slotSetting0=SlotSet", "UI/memoriaStatus/slotSetting0>selectSlot",
			"UI/option=ChocoboOption", "UI/option/BgmButton>selectBGM", "UI/option/SeButton>selectSE", "UI/option/SuspendButton>selectSuspend" } },
		{ "Prefab/Multi_Matching", new[] { "=MultiPlayMenu.Menu_MultiMatching,PhotonView" } },
		{ "Prefab/PffmpManager", new[] { "=PffMultiPlay.PffmpManager,PhotonView" } },
	};

	/// <summary>The buttons a scene's UIButtonMessage components hold: scene, button path, target path, method.</summary>
	public static readonly string[][] Buttons =
	{
		new[] { "Title", "Title/StartButton", "Title", "pushGameStartButton" },
		new[] { "Title", "Title/RecoveryButton", "Title", "OnRecovery" },
		new[] { "Title", "Title/gobjRecoveryWindow/SystemDataButton", "Title", "OnSystemDataBtn" },
		new[] { "Title", "Title/gobjRecoveryWindow/AssetBundleButton", "Title", "OnAssetBundleBtn" },
		new[] { "Title", "Title/gobjRecoveryWindow/CloseButton", "Title", "OnRecoveryClose" },
		new[] { "Menu_DownLoading", "DownLoading/nameInputWindow/OkButton", "DownLoading", "OnNameDecide" },
		new[] { "Menu_DownLoading", "DownLoading/continueLoginWindow/YesButton", "DownLoading", "OnContinueLoginYes" },
		new[] { "Menu_DownLoading", "DownLoading/continueLoginWindow/NoButton", "DownLoading", "OnContinueLoginNo" },
		new[] { "Menu_MakerLogo", "AssetLoader/AssetLoadWindow/gobjOkBtn", "AssetLoader/AssetLoadWindow", "OnLoadOk" },
	};

	static void WireButtons(string scene)
	{
		foreach (string[] b in Buttons)
		{
			if (b[0] != scene) continue;
			Transform button = Node(b[1]), target = Node(b[2]);
			if (button == null || target == null) continue;
			UIButtonMessage m = button.gameObject.AddComponent<UIButtonMessage>();
			m.target = target.gameObject;
			m.functionName = b[3];
		}
	}

	// A scene object by path (its missing children are made, as on a scene placeholder).
	static Transform Node(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		if (root == null) return null;
		return slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
	}

	/// <summary>Gives the engine stand-in the table and the project's resources folder (src/Resources).</summary>
	public static void Install()
	{
		EngineLoop.Scenes = Table;
		EngineLoop.Prefabs = Prefabs;
		EngineLoop.SceneLoaded -= WireButtons;
		EngineLoop.SceneLoaded += WireButtons;
		if (string.IsNullOrEmpty(Resources.Root))
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Resources.Root = Path.Combine(d.FullName, "src", "Resources"); break; }
		}
	}
}
