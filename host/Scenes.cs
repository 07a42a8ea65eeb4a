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
		{ "Menu_MakerLogo", new[] { "MakerLogo=MakerLogoScript" } },
		{ "Title", new[] { "Title=TitleScript" } },
		{ "Menu_DownLoading", new[] { "DownLoading=Menu_DownloadingScript" } },
		{ "MainMenu", new[] { "Main Menu=MainMenuScript" } },
		{ "Opening", new[] { "Opening=TitleOPScript" } },
		{ "QuestMain", new[] { "QuestMain=QuestMain" } },
		{ "Exa_OP", new[] { "Exa_OP=MenuExaOpeningScript" } },
		{ "Exa_Success", new[] { "Exa_Success=Menu_ExaSuccess" } },
		{ "Endless_End", new[] { "Endless_End=Menu_EndlessEnd" } },
		{ "ChocoboResult", new[] { "ChocoboResult=ChocoboResult" } },
		{ "EndleseTest", new[] { "EndleseTest=Endless_Test" } },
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
		{ "Seq_Maintenance", new string[0] },
		{ "Seq_VersionErr", new string[0] },
	};

	/// <summary>The prefabs that screens load from Resources ("Prefab/Name"): what each holds, as in the scene table,
	/// with paths from the prefab's root ("=Script" for the root itself, "path>Function" for a button).</summary>
	public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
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

	/// <summary>Gives the engine stand-in the table and the project's resources folder (src/Resources).</summary>
	public static void Install()
	{
		EngineLoop.Scenes = Table;
		foreach (KeyValuePair<string, string[]> p in Prefabs) EngineLoop.Prefabs[p.Key] = p.Value;
		if (string.IsNullOrEmpty(Resources.Root))
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Resources.Root = Path.Combine(d.FullName, "src", "Resources"); break; }
		}
	}
}
