/*
 * Shared static state and helpers for the menus: the user data containers, text tables, current
 * menu selection, and conversions from master-data ids to names, sprites, experience, stats and
 * prices. Init fills the three text dictionaries from a tab-separated resource. InitUserData must
 * run before any helper that reads UserUnit, UserItem, UserPoint or UserCore, because those stay
 * null until it creates them. The Save and Load pairs persist Option, Sort, Tutorial2 and the
 * event announce list with SaveLoadUtility and the shared crypto key; loadOrNew falls back to a
 * fresh object when a file is absent or fails to load. The get...ForLocal methods copy server
 * response dictionaries into the containers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// メニュー共通:ユーザーデータ、セーブ、テキストテーブル、表示と計算の補助
/// </summary>
public class MenuCommon
{
	//==================================================================
	// 定義
	//==================================================================
	// メニューの部品(表示する物をビットで指定)
	[Flags]
	public enum UI
	{
		/// <summary>
		/// Each member is its own bit so a screen can OR several parts together; None (0) shows
		/// none of them.
		/// </summary>
		None = 0,
		Categorie = 1 << 0,
		ReturnButton = 1 << 1,
		ScrollActivity = 1 << 2,
		ScrollBar = 1 << 3,
		SideScrollBar = 1 << 4,
		ListTab = 1 << 5,
		ListTab2 = 1 << 6,
		FilterSort = 1 << 7,
		DispNum = 1 << 8,
		ExtensionButton = 1 << 9,
		SellModeButton = 1 << 10,
		RemoveButton = 1 << 11,
		DeleteWindow = 1 << 12,
		EquipView = 1 << 13,
		SelectThumbnail = 1 << 14,
		MatSelectWindow = 1 << 15,
		PartyPresetTab = 1 << 16,
		GuestReloadButton = 1 << 17,
		QuestNextButton = 1 << 18,
		PremiumSkillInfo = 1 << 19,
		MogNut = 1 << 20,
		MenuHelp = 1 << 21,
		WeaponFilter = 1 << 22,
	}

	/// <summary>
	/// These bits restart at 1 &lt;&lt; 0 and overlap UI's (ListTab3 has the same value as
	/// Categorie), so a value is meaningful only as UI2.
	/// </summary>
	[Flags]
	public enum UI2
	{
		None = 0,
		ListTab3 = 1 << 0,
		JobSkillFilter = 1 << 1,
		PageChangeButton = 1 << 2,
		SearchBox = 1 << 3,
		PlusFusionMatWindow = 1 << 4,
		NormalSupportChange = 1 << 5,
		MultiQuestReadyButton = 1 << 6,
		MultiQuestNextButton = 1 << 7,
		MultiQuestBackButton = 1 << 8,
	}

	public enum WindowType
	{
		OK = 0,
		YES_NO,
	}

	// 詳細ウィンドウ(メインメニューの menuWindowDetailList の添字。はい・いいえの1つだけ)
	public enum WindowDetailType
	{
		YES_NO = 0,
		/// <summary>
		/// Alias with the same value 0, so both names select the single detail window.
		/// </summary>
		Yes_No = YES_NO,
	}

	public enum WindowDetailCategory
	{
		Character = 0,
		/// <summary>
		/// Charcter is an alias for 0, so Item, which has no explicit value, takes the next value,
		/// 1.
		/// </summary>
		Charcter = Character,
		Item,
	}

	// 並びは一覧の表(Menu_ItemListScriptのsubCatalogName・catalogActivity、ソート保存の初期値)の添字と同じ
	public enum ItemCatalogCategory
	{
		/// <summary>
		/// The values run 0 to 25 in declaration order, so inserting or moving a member shifts
		/// every later index.
		/// </summary>
		SelectPartyCharacter = 0,
		Weapon,
		NoOwnerItem,
		CharacterList,
		ItemList,
		FusionCharacter,
		ExFusionCharacter,
		OverFusionCharacter,
		PremiumSkillFusionCharacter,
		ItemAlchemy,
		ItemExAlchemy,
		LevelUpMaterial_fusion,
		LevelUpMaterial_alchemy,
		SkillPrismMaterial,
		OverFusionMaterial,
		SkillFusionMaterial,
		SkillFusionPremium,
		PlusUpFusionCharacter,
		PlusUpFusionMaterial,
		AdditionalMysticWeapon,
		SelectLeader,
		GilgameshPresent,
		RecycleWeapon,
		SelectPartySupport,
		ChocoboDungeonCharacter,
		PlusUpOverLimitCharacter,
	}

	public enum MenuType
	{
		Plate = 0,
		Pictlogica,
		Quest,
		StartingQuest,
		Party,
		PartyOrganizeRoot,
		SlotEquip,
		Catalog,
		FusionTop,
		FusionRecipe,
		FusionDetail,
		SkillFusionTop,
		SkillFusionRecipe,
		SkillFusionMain,
		PremiumSkillFusionMain,
		OverFusionTop,
		OverFusionMain,
		PlusFusionMain,
		PlusFusionOverLimit,
		AlchemyTop,
		AlchemyRecipe,
		AlchemyDetail,
		MysticMain,
		MysticRecycle,
		Shop,
		Friend,
		MailList,
		Information,
		Other,
		YakataTop,
		YakataQuest,
		Endless,
		Exabattlia_Top,
	}

	// プレートメニューの項目(サーバーのIDと同じ並び)
	public enum MenuScreenList
	{
		PlateLineup = 0,
		PlateDeposit,
		Pictologica,
		SearchOnOwn,
		SearchOnMoogle,
		SearchSpecial,
		SearchUseMogNut,
		SearchOnNormalChain,
		SearchOnMoogleChain,
		SearchOnMoogleChainAll,
		SearchOnMoogleChainChaos,
		SearchMogSecret,
		UseMogPoint,
		UseMogGoldTicket,
		UseMogSilverTicket,
	}

	public enum QuestType
	{
		Normal = 0,
		Special,
		Gil,
		Event,
	}

	// QuestType の別名
	public static class QuestCategorie
	{
		/// <summary>
		/// A const of the enum type, so it can be used in switch cases and as a default value.
		/// </summary>
		public const QuestType Normal = QuestType.Normal;
	}

	// 名前付きのテキストID(ActivityTextDataDict)
	public enum ActivityText
	{
		/// <summary>
		/// These numbers are the int keys that Init stores from "A" rows; MogPict is 101.
		/// </summary>
		Mog = 100,
		MogPict,
	}

	// 名前付きのテキストID(WindowTextDataDict)
	public enum WindowText
	{
		/// <summary>
		/// The keys run from 200 (MogGet) to 221 (WorldNotFound) and must match the "W" row ids in
		/// the text resource.
		/// </summary>
		MogGet = 200,
		MogGetAdv,
		MogGetChain,
		MogGetChainAdv,
		MogGetChainAll,
		MogGetChainChaos,
		MogGetChainDaily,
		MogGetChainExa,
		MogGetDaily,
		MogGetExa,
		MogGetEventStart,
		MogGetFestaStart,
		MogGetNotEvent,
		MogGetNotFesta,
		MogGetNotEnoughGem,
		MogGetNotEnoughGem2,
		MogGetNotEnoughGil,
		MogGetOverChara,
		MogGetUpdateMogPoint,
		MogGetUseGil,
		MogChainGilSearch,
		WorldNotFound,
	}

	// サポートフィルターの範囲
	public static class Filter
	{
		/// <summary>
		/// Const aliases for Menu_ItemListScript.FilterType members, so callers can name the
		/// support filter range without that enum.
		/// </summary>
		public const Menu_ItemListScript.FilterType SupportHight = Menu_ItemListScript.FilterType.Support_Job;
		public const Menu_ItemListScript.FilterType SupportNone = Menu_ItemListScript.FilterType.Support_Max;
	}

	// 通信で使うキー名
	public static class DataName
	{
		public const string serialcode = "serialcode";
		public const string friendinvite = "friendinvite";
		public const string gilquest = "gilquest";
		public const string support = "support";
		public const string fid = "fid";
		public const string body = "body";
	}

	// ウィンドウの大きさ
	public static class WindowSize
	{
		public const float TextLineHight = 30.0f;
		public const float DetailWindowTextLineHeight = 28.0f;
		public const float CheckBoxHight = 50.0f;
		public const float WindowUpperOffset = 20.0f;
		public const float WindowLowerOffset = 20.0f;
		public const float WindowShadowOffset = 4.0f;
		public const float ShadowUpperOffset = 30.0f;
		public const float ShadowLowerOffset = 100.0f;
		public const float ShadowTextOffset = -30.0f;
		public const float ShadowButtonOffset = 50.0f;
		public const float ShadowCheckBoxOffset = 80.0f;
	}

	// 報酬などのアイテム1件
	public class ItemData
	{
		/// <summary>
		/// Leaves Type at enum value 0 and Id and Amount at 0 until the setters are used.
		/// </summary>
		public ItemData()
		{
		}
		public ItemData(Define.eItemType type, int id, int amount)
		{
			this.Type = type;
			this.Id = id;
			this.Amount = amount;
		}
		public Define.eItemType Type { get; set; }
		public int Id { get; set; }
		public int Amount { get; set; }
	}

	// プレート抽選のおまけ
	public class ItemData_plate
	{
		public ItemData_plate(Define.eItemType type, int id, int amount, bool adv)
		{
			this.Type = type;
			this.Id = id;
			this.Amount = amount;
			this.Adv = adv;
		}
		public Define.eItemType Type { get; set; }
		public int Id { get; set; }
		public int Amount { get; set; }
		public bool Adv { get; set; }
	}

	// メモリアと装備アイテムの組
	public class MemoriaSet
	{
		public MemoriaSet()
		{
			// The list starts empty so calcPartyStatus can loop without a null check; null entries
			// added later are skipped there.
			this.Item = new List<u_item>();
		}
		public u_character Memoria { get; set; }
		public List<u_item> Item { get; set; }
		public u_gilgamesh Mastery { get; set; }

		// メモリアと装備のHP・魔力の合計(武器は熟練の率を掛ける)
		public void calcPartyStatus(out int hp, out int intelligence)
		{
			// Starts from the memoria's own HP and INT over all areas; only items are scaled by a
			// ratio.
			hp = Memoria.getStatus(u_character.Status.HP, u_character.GetArea.ALL);
			intelligence = Memoria.getStatus(u_character.Status.INT, u_character.GetArea.ALL);
			foreach (u_item item in Item)
			{
				if (item == null)
				{
					continue;
				}
				float ratio = 1.0f;
				if (item.Kind == (int)MasterData.SlotItemKind.Weapon)
				{
					// A mastery, when set, decides the weapon ratio from its skill; otherwise the
					// memoria's ratio for the weapon's kind is used. Non-weapons stay at 1.0.
					ratio = (Mastery != null) ? u_character.calcWeaponRatioFromSkill(Mastery.Skill) : Memoria.getWeaponStatusRatio(MasterData.UnitWeaponData[item.Iid].Kind);
				}
				// Each item is floored separately before summing: Hp 105 at ratio 1.5 adds 157,
				// not 157.5.
				hp += Mathf.FloorToInt(item.Hp * ratio);
				intelligence += Mathf.FloorToInt(item.Int * ratio);
			}
		}
	}

	// プレミアムアセットのバージョン
	public class PremiumAssetVer
	{
		public string Directory { get; set; }
		public int Version { get; set; }
	}

	// クエストボーナス(倍率とアップ/ダウン表示)
	public class UnitQuestBonus
	{
		/// <summary>
		/// 1.0 in every rate means no change; GetUnitQuestBonus returns this untouched when no row
		/// matches.
		/// </summary>
		public float hp = 1.0f;
		public float str = 1.0f;
		public float inte = 1.0f;
		public float agi = 1.0f;
		public float luk = 1.0f;
		public float def = 1.0f;
		public float mdef = 1.0f;
		public int updown;		// 1:アップ -1:ダウン 0:なし
	}

	//==================================================================
	// データ
	//==================================================================
	public static UserData.Save UserSave;
	/// <summary>
	/// Null until InitUserData; that method keeps UserSave unless is_new but replaces all the
	/// others.
	/// </summary>
	public static UserData.Core UserCore;
	public static UserData.Point UserPoint;
	public static UserData.Unit UserUnit;
	public static UserData.Item UserItem;
	/// <summary>
	/// Endless-mode counterparts of UserUnit and UserItem, recreated together with them in
	/// InitUserData.
	/// </summary>
	public static UserData.Unit UserUnit_Endless;
	public static UserData.Item UserItem_Endless;
	public static UserData.Option Option;
	public static UserData.Sort Sort;
	public static UserData.Tutorial2 Tutorial2;

	/// <summary>
	/// Init fills the two int-keyed tables from "W" and "A" rows; StatusTextDataDict keeps the raw
	/// string id from "S" rows.
	/// </summary>
	public static Dictionary<int, string> WindowTextDataDict = new Dictionary<int, string>();
	public static Dictionary<int, string> ActivityTextDataDict = new Dictionary<int, string>();
	public static Dictionary<string, string> StatusTextDataDict = new Dictionary<string, string>();

	public static m_event_param EventParameter = new m_event_param();
	/// <summary>
	/// Keyed by the plate's display id, as chosen in getPlateForLocal, not by pid.
	/// </summary>
	public static Dictionary<int, PlateData> PlateDataDict = new Dictionary<int, PlateData>();
	public static Dictionary<int, MapData> MapDataDict_Normal = new Dictionary<int, MapData>();
	public static Dictionary<int, MapData> MapDataDict_Special = new Dictionary<int, MapData>();
	public static Dictionary<int, MapData> MapDataDict_Gil = new Dictionary<int, MapData>();
	public static Dictionary<int, u_daily_mission> DailyMissionData = new Dictionary<int, u_daily_mission>();
	public static UserData.EventAnnounceList eventAnnounceList = new UserData.EventAnnounceList();
	public static UserData.EventAnnounceList eventAnnounceListBuf = new UserData.EventAnnounceList();
	public static List<int> getTitleList = new List<int>();
	public static List<ItemData_plate> addPlateBonus = new List<ItemData_plate>();

	public static MenuType nowMenuType;
	public static MenuScreenList nowItemId;
	public static QuestType nowQuestCategorie = QuestType.Normal;
	public static int PlateMode;
	public static int addMogPoint;
	public static float PictRemainingTime;
	public static float PlateRemainingTime;
	public static string questOpeningText = string.Empty;
	public static string questEndingText = string.Empty;

	public static bool timerUpdate;
	public static bool staminaRatioCheckFlag = true;
	public static bool expRatioCheckFlag = true;
	public static bool isGotoExabattlia;
	public static bool isGotoEndless;
	public static bool DispInitInformation;
	public static bool DispFestaBonus;
	public static bool DispDailyBonus;
	public static bool funcSerialcode;
	public static bool funcFriendInvite;
	public static bool funcGilQuest;
	public static bool isSupportMemoriaEnabled;
	public static bool smartbeat;

	public static readonly string LvMaxString = "MAX";
	public static readonly string NoDispString = "---";
	/// <summary>
	/// Returned by GetItemName whenever the type or id has no entry.
	/// </summary>
	public static readonly string NoString = "なし";
	public static readonly string OverFusion_ON = "Menu_OverFusionLv_1";
	public static readonly string OverFusion_OFF = "Menu_OverFusionLv_0";
	/// <summary>
	/// Same name GetRarityFrameSprName builds for rarity 0, which is also what an unknown id
	/// yields.
	/// </summary>
	public static readonly string RareFrameEmpty = "Slot_RareFrame_0";
	public static readonly string bonusSprNameUp = "Menu_BonusUp";
	public static readonly string bonusSprNameDown = "Menu_BonusDown";
	public static readonly Color colorSpecialy = new Color(1.0f, 0.85f, 0.2f);
	public static readonly Color colorParamUp = new Color(0.4f, 0.8f, 1.0f);
	public static readonly Color colorParamDown = new Color(1.0f, 0.4f, 0.4f);

	// テキストテーブルのリソース(1行 "W|A|S <tab> ID <tab> 文")
	private const string TextResourceName = "MenuText";

	//==================================================================
	// 初期化・セーブ
	//==================================================================
	/// <summary>
	/// メニュー系の初期化(起動時に1回):テキストテーブルを読む
	/// </summary>
	public static void Init()
	{
		WindowTextDataDict.Clear();
		ActivityTextDataDict.Clear();
		StatusTextDataDict.Clear();
		// Either a missing resource or a non-text asset leaves null here, and the method returns
		// with all three tables already emptied.
		TextAsset text = Resources.Load(TextResourceName) as TextAsset;
		if (text == null || string.IsNullOrEmpty(text.text))
		{
			return;
		}
		// Splitting on '\n' and trimming a trailing '\r' lets both LF and CRLF files parse the
		// same way.
		foreach (string line in text.text.Split('\n'))
		{
			// A limit of 3 keeps any further tabs inside the text column; blank or short lines
			// have fewer than 3 columns and are skipped.
			string[] cols = line.TrimEnd('\r').Split(new char[] { '\t' }, 3);
			if (cols.Length < 3)
			{
				continue;
			}
			// The two characters backslash and n in the file become a real line break in the
			// stored text.
			string value = cols[2].Replace("\\n", "\n");
			switch (cols[0])
			{
			// Later rows with the same id overwrite earlier ones. A non-numeric id makes
			// Convert.ToInt32 throw out of Init, and rows with any other first column are ignored.
			case "W": WindowTextDataDict[Convert.ToInt32(cols[1])] = value; break;
			case "A": ActivityTextDataDict[Convert.ToInt32(cols[1])] = value; break;
			case "S": StatusTextDataDict[cols[1]] = value; break;
			}
		}
	}

	/// <summary>
	/// ユーザーデータの器を作る。is_new(初回起動)ならセーブデータも新しくする
	/// </summary>
	public static void InitUserData(bool is_new)
	{
		// UserSave survives repeated calls; it is only rebuilt when is_new or when it was never
		// created, and only is_new gives it a fresh Uuid.
		if (is_new || UserSave == null)
		{
			UserSave = new UserData.Save();
			if (is_new)
			{
				UserSave.Uuid = Guid.NewGuid().ToString();
			}
		}
		// Every other container is replaced and the shared lists and dictionaries are cleared, so
		// references taken before this call point at old data.
		UserCore = new UserData.Core();
		UserPoint = new UserData.Point();
		UserUnit = new UserData.Unit();
		UserItem = new UserData.Item();
		UserUnit_Endless = new UserData.Unit();
		UserItem_Endless = new UserData.Item();
		Option = new UserData.Option();
		Sort = new UserData.Sort();
		Tutorial2 = new UserData.Tutorial2();
		PlateDataDict.Clear();
		DailyMissionData.Clear();
		getTitleList.Clear();
		addPlateBonus.Clear();
	}

	/// <summary>
	/// メニューの初回説明:まだ見ていなければ記録して表示する
	/// </summary>
	public static void SetMenuTutorial(TutorialCommon.eMenuTuto menu)
	{
		// MenuList is indexed by the enum value; the flag is set and saved before the tutorial is
		// created, so each menu intro is shown only once.
		if (Tutorial2.MenuList[(int)menu])
		{
			return;
		}
		Tutorial2.MenuList[(int)menu] = true;
		SaveTutorial();
		TutorialCommon.Create(TutorialCommon.eTutoType.infoMenu);
		TutorialCommon.SetStart((int)menu);
	}

	public static void SaveTutorial()
	{
		// All saves share UserData.SaveDataCryptoKey, the same key loadOrNew uses to read them
		// back.
		SaveLoadUtility.SaveBinary<UserData.Tutorial2>(UserData.Tutorial2DataFileName, Tutorial2, UserData.SaveDataCryptoKey);
	}

	public static void LoadTutorial()
	{
		Tutorial2 = loadOrNew<UserData.Tutorial2>(UserData.Tutorial2DataFileName);
	}

	public static void SaveOption()
	{
		SaveLoadUtility.SaveBinary<UserData.Option>(UserData.OptionDataFileName, Option, UserData.SaveDataCryptoKey);
	}

	public static void LoadOption()
	{
		Option = loadOrNew<UserData.Option>(UserData.OptionDataFileName);
	}

	public static void SaveSort()
	{
		SaveLoadUtility.SaveBinary<UserData.Sort>(UserData.SortDataFileName, Sort, UserData.SaveDataCryptoKey);
	}

	public static void LoadSort()
	{
		Sort = loadOrNew<UserData.Sort>(UserData.SortDataFileName);
		// Covers both a fresh default object and a loaded file whose settings list is missing or
		// empty.
		if (Sort.FilterSortSetting == null || Sort.FilterSortSetting.Count == 0)
		{
			Sort.Initialize();
		}
	}

	public static void SaveEventAnnounce()
	{
		SaveLoadUtility.SaveBinary<UserData.EventAnnounceList>(UserData.AnnounceDataFileName, eventAnnounceList, UserData.SaveDataCryptoKey);
	}

	public static void LoadEventAnnounce()
	{
		eventAnnounceList = loadOrNew<UserData.EventAnnounceList>(UserData.AnnounceDataFileName);
	}

	// 暗号化セーブを読む。ないか壊れていれば新しいデータ
	private static T loadOrNew<T>(string path) where T : new()
	{
		// A missing file and any load exception both end in new T(); the error is only logged, and
		// the file is left in place for the next Save to overwrite.
		if (File.Exists(path))
		{
			try
			{
				return SaveLoadUtility.LoadBinary<T>(path, UserData.SaveDataCryptoKey);
			}
			catch (Exception e)
			{
				Utility.Log("load error " + path + " : " + e.Message);
			}
		}
		return new T();
	}

	public static void PlayMenuBgm()
	{
		// Compares the playing BGM id so reopening a menu does not restart the track.
		if (SoundDrv.GetNowBgmId() != "plusp_bgm002")
		{
			SoundDrv.PlayBgm("plusp_bgm002");
		}
	}

	//==================================================================
	// 種類の変換
	//==================================================================
	public static Define.eItemType SlotKindToItemType(int kind)
	{
		// The three converters cover the same five kinds; any other value maps to none or None, so
		// a round trip keeps only those five.
		switch ((MasterData.SlotItemKind)kind)
		{
		case MasterData.SlotItemKind.Weapon: return Define.eItemType.weapon;
		case MasterData.SlotItemKind.Equip: return Define.eItemType.equip;
		case MasterData.SlotItemKind.Ability: return Define.eItemType.ability;
		case MasterData.SlotItemKind.MaterialObject: return Define.eItemType.material;
		case MasterData.SlotItemKind.Stock: return Define.eItemType.stock;
		}
		return Define.eItemType.none;
	}

	public static MasterData.SlotItemKind ItemTypeToSlotKind(Define.eItemType type)
	{
		switch (type)
		{
		case Define.eItemType.weapon: return MasterData.SlotItemKind.Weapon;
		case Define.eItemType.equip: return MasterData.SlotItemKind.Equip;
		case Define.eItemType.ability: return MasterData.SlotItemKind.Ability;
		case Define.eItemType.material: return MasterData.SlotItemKind.MaterialObject;
		case Define.eItemType.stock: return MasterData.SlotItemKind.Stock;
		}
		return MasterData.SlotItemKind.None;
	}

	public static MasterData.SlotItemKind RecipeKindToSlotKind(MasterData.RecipeItemKind kind)
	{
		switch (kind)
		{
		case MasterData.RecipeItemKind.Weapon: return MasterData.SlotItemKind.Weapon;
		case MasterData.RecipeItemKind.Equip: return MasterData.SlotItemKind.Equip;
		case MasterData.RecipeItemKind.Ability: return MasterData.SlotItemKind.Ability;
		case MasterData.RecipeItemKind.MaterialObject: return MasterData.SlotItemKind.MaterialObject;
		case MasterData.RecipeItemKind.Stock: return MasterData.SlotItemKind.Stock;
		}
		return MasterData.SlotItemKind.None;
	}

	//==================================================================
	// 名前・スプライト
	//==================================================================
	// type は Define.eItemType
	public static string GetItemName(int type, int id)
	{
		// type arrives as an int and is cast, so an undefined value falls through to NoString.
		switch ((Define.eItemType)type)
		{
		case Define.eItemType.plate:
			return MasterData.UnitCharacterData.ContainsKey(id) ? MasterData.UnitCharacterData[id].getGradeName() : NoString;
		case Define.eItemType.weapon:
			return MasterData.UnitWeaponData.ContainsKey(id) ? MasterData.UnitWeaponData[id].Name : NoString;
		case Define.eItemType.ability:
			return MasterData.UnitAbilityData.ContainsKey(id) ? MasterData.UnitAbilityData[id].Name : NoString;
		case Define.eItemType.material:
			return MasterData.UnitMaterialData.ContainsKey(id) ? MasterData.UnitMaterialData[id].Name : NoString;
		case Define.eItemType.stock:
			return MasterData.UnitStockData.ContainsKey(id) ? MasterData.UnitStockData[id].Name : NoString;
		case Define.eItemType.drop:
			// Drop and element ids index string arrays with a bounds check and get a suffix; id 2
			// gives DropStr[2] + "の星".
			return (id >= 0 && id < Define.DropStr.Length) ? Define.DropStr[id] + "の星" : NoString;
		case Define.eItemType.element:
			return (id >= 0 && id < Define.ElemtntStr.Length) ? Define.ElemtntStr[id] + "の因子" : NoString;
		case Define.eItemType.gil: return "ギル";
		case Define.eItemType.gem: return "ジェム";
		case Define.eItemType.mogPoint: return "モーグリポイント";
		case Define.eItemType.mogGoldTicket: return "モーグリゴールドチケット";
		case Define.eItemType.mogSilverTicket: return "モーグリシルバーチケット";
		case Define.eItemType.mogNut: return "モーグリナッツ";
		case Define.eItemType.eP: return "EP";
		case Define.eItemType.ChocoboItem:
		case Define.eItemType.ChocoboBuff:
			// ChocoboItem and ChocoboBuff are looked up in the same table, which may be null.
			return (MasterData.ChocoboItemData != null && MasterData.ChocoboItemData.ContainsKey(id)) ? MasterData.ChocoboItemData[id].Name : NoString;
		}
		return NoString;
	}

	public static string GetIconSprName(int type, int id)
	{
		switch ((Define.eItemType)type)
		{
		// Plates use the character group id, padded to three digits: gid 7 gives "Menu_Job_007_0".
		case Define.eItemType.plate: return string.Format("Menu_Job_{0:D3}_0", MasterData.getCharacterGid(id));
		// D4 pads with zeros: weapon 12 gives "Slot_Arms_0012".
		case Define.eItemType.weapon: return string.Format("Slot_Arms_{0:D4}", id);
		case Define.eItemType.ability: return string.Format("Slot_Ability_{0:D4}", id);
		case Define.eItemType.material: return string.Format("Slot_Item_{0:D4}", id);
		case Define.eItemType.stock: return string.Format("Slot_Stock_{0:D4}", id);
		case Define.eItemType.drop: return string.Format("Slot_Drop_{0}", id);
		case Define.eItemType.element: return string.Format("Slot_Element_{0}", id);
		case Define.eItemType.gil: return "Slot_Gil";
		}
		// Types without their own prefix get a generic name: type 5, id 12 gives
		// "Slot_Icon_05_0012".
		return string.Format("Slot_Icon_{0:D2}_{1:D4}", type, id);
	}

	// レア度(種類とマスターIDから)
	private static int getRare(int type, int id)
	{
		switch ((Define.eItemType)type)
		{
		// Unknown ids give rarity 0, so the frame becomes "Slot_RareFrame_0", the same as
		// RareFrameEmpty.
		case Define.eItemType.plate: return MasterData.UnitCharacterData.ContainsKey(id) ? MasterData.UnitCharacterData[id].Rare : 0;
		case Define.eItemType.weapon: return MasterData.UnitWeaponData.ContainsKey(id) ? MasterData.UnitWeaponData[id].Rare : 0;
		case Define.eItemType.ability: return MasterData.UnitAbilityData.ContainsKey(id) ? MasterData.UnitAbilityData[id].Rare : 0;
		case Define.eItemType.material: return MasterData.UnitMaterialData.ContainsKey(id) ? MasterData.UnitMaterialData[id].Rare : 0;
		case Define.eItemType.stock: return MasterData.UnitStockData.ContainsKey(id) ? MasterData.UnitStockData[id].Rare : 0;
		}
		return 0;
	}

	private static int getExRare(int type, int id)
	{
		switch ((Define.eItemType)type)
		{
		// There is no plate case, so plates always use the normal frame and icon.
		case Define.eItemType.weapon: return MasterData.UnitWeaponData.ContainsKey(id) ? MasterData.UnitWeaponData[id].ExRare : 0;
		case Define.eItemType.ability: return MasterData.UnitAbilityData.ContainsKey(id) ? MasterData.UnitAbilityData[id].ExRare : 0;
		case Define.eItemType.material: return MasterData.UnitMaterialData.ContainsKey(id) ? MasterData.UnitMaterialData[id].ExRare : 0;
		case Define.eItemType.stock: return MasterData.UnitStockData.ContainsKey(id) ? MasterData.UnitStockData[id].ExRare : 0;
		}
		return 0;
	}

	public static string GetRarityFrameSprName(int type, int id = 0)
	{
		return string.Format("Slot_RareFrame_{0}", getRare(type, id));
	}

	// アイテムの枠(EXレア度があればEX枠)
	public static string GetItemRarityFrameSprName(int type, int id)
	{
		int ex = getExRare(type, id);
		// A positive ExRare wins: ExRare 2 gives "Slot_RareFrameEx_2"; otherwise the name uses the
		// plain Rare value.
		return (ex > 0) ? string.Format("Slot_RareFrameEx_{0}", ex) : GetRarityFrameSprName(type, id);
	}

	public static string GetItemRarityFrameSprName(u_item item)
	{
		// The slot kind is first turned into an item type, so kinds outside the five mapped ones
		// give rarity 0.
		return GetItemRarityFrameSprName((int)SlotKindToItemType(item.Kind), item.Iid);
	}

	public static string GetItemRarityIconSprName(int type, int id)
	{
		int ex = getExRare(type, id);
		return (ex > 0) ? string.Format("Slot_RareIconEx_{0}", ex) : string.Format("Slot_RareIcon_{0}", getRare(type, id));
	}

	public static string GetItemRarityIconSprName(u_item item)
	{
		return GetItemRarityIconSprName((int)SlotKindToItemType(item.Kind), item.Iid);
	}

	// 特殊進化段階のアイコン(段階なしは空)
	public static string getGradeIconName(m_unit_character chara)
	{
		// Null data or Grade 0 gives an empty string; Grade 3 gives "Menu_Grade_3".
		return (chara != null && chara.Grade > 0) ? string.Format("Menu_Grade_{0}", chara.Grade) : string.Empty;
	}

	public static string getGradeIconName(u_character chara)
	{
		return getGradeIconName(chara.getUnitData());
	}

	// ボーナスの上下アイコン(専用装備のボーナスは上向き)
	public static string GetBonusUpDown(int updown, bool is_bonus)
	{
		// is_bonus takes priority: (-1, true) still gives the up icon, and (0, false) gives an
		// empty string.
		if (is_bonus || updown > 0)
		{
			return bonusSprNameUp;
		}
		if (updown < 0)
		{
			return bonusSprNameDown;
		}
		return string.Empty;
	}

	//==================================================================
	// 専用装備・クエストボーナス
	//==================================================================
	/// <summary>
	/// キャラクター専用装備の補正(該当なしなら補正0のデータ)。cid 0 はキャラクターを問わない
	/// </summary>
	public static m_unit_specialy GetCharaSpecialyData(int cid, int kind, int iid)
	{
		// Linear scan over all rows, returning the first match in enumeration order; cid 0 matches
		// any UnitId.
		if (MasterData.UnitSpecialyData != null)
		{
			foreach (m_unit_specialy spec in MasterData.UnitSpecialyData.Values)
			{
				if ((cid == 0 || spec.UnitId == cid) && spec.ItemType == kind && spec.ItemId == iid)
				{
					return spec;
				}
			}
		}
		// Returns a fresh default object rather than null, so callers can read its fields without
		// checking.
		return new m_unit_specialy();
	}

	/// <summary>
	/// 今のクエストのボーナス。キャラクター(cid)・アイテム(kind,iid)・武器種(weapon)のどれか一致したもの(-1は見ない)
	/// </summary>
	public static UnitQuestBonus GetUnitQuestBonus(int cid, int kind, int iid, int weapon = -1)
	{
		UnitQuestBonus bonus = new UnitQuestBonus();
		// The endless table is used when Menu_PartyScript.IsEndless is set.
		Dictionary<int, m_unit_quest_bonus> table = Menu_PartyScript.IsEndless ? MasterData.UnitQuestBonusEndlessData : MasterData.UnitQuestBonusData;
		if (table == null)
		{
			return bonus;
		}
		foreach (m_unit_quest_bonus data in table.Values)
		{
			// Any one of three tests matches. A weapon-type row counts only if it has no unit or
			// item id, so rows tied to a unit or item never match by weapon alone.
			bool hit = (cid != -1 && data.UnitId == cid)
				|| (kind != -1 && iid != -1 && data.ItemType == kind && data.ItemId == iid)
				|| (weapon != -1 && data.WeaponId == weapon && data.UnitId <= 0 && data.ItemId <= 0);
			if (!hit)
			{
				continue;
			}
			bonus.hp = data.HpRate;
			bonus.str = data.StrRate;
			bonus.inte = data.IntrRate;
			bonus.agi = data.AgiRate;
			bonus.luk = data.LukRate;
			bonus.def = data.DefRate;
			bonus.mdef = data.MdefRate;
			float sum = data.HpRate + data.StrRate + data.IntrRate + data.AgiRate + data.LukRate + data.DefRate + data.MdefRate;
			// All seven rates at 1.0 sum to 7.0. HpRate 1.2 with the rest at 1.0 gives 7.2 and so
			// up; any sum below 7 is down, and gains and losses that cancel give 0.
			bonus.updown = (sum > 7.0f) ? 1 : (sum < 7.0f) ? -1 : 0;
			// The first matching row wins; bonuses from several rows are never combined.
			break;
		}
		return bonus;
	}

	//==================================================================
	// 経験値・レベル・ステータス計算
	//==================================================================
	// レベル lv までの累積経験値(カーブ × 経験値ID)
	private static int totalExp(Dictionary<int, m_unit_character_exp> curve, int exp_id, int lv)
	{
		// -1 marks a missing curve or level so callers can tell it apart from a real total.
		if (curve == null || !curve.ContainsKey(lv))
		{
			return -1;
		}
		// The curve coefficient is scaled by exp_id and truncated: 1.5 × 100 gives 150.
		return (int)(curve[lv].TotalCoefficient * exp_id);
	}

	// lv から lv+1 に必要な経験値(次がなければ0)
	private static int needExp(Dictionary<int, m_unit_character_exp> curve, int exp_id, int lv, int limit_lv)
	{
		// At or above the cap there is no next level, so the answer is 0.
		if (lv >= limit_lv)
		{
			return 0;
		}
		int now = totalExp(curve, exp_id, lv);
		int next = totalExp(curve, exp_id, lv + 1);
		// Totals of 150 at one level and 400 at the next give 250; a missing level on either side
		// gives 0.
		return (now < 0 || next < 0) ? 0 : next - now;
	}

	// 経験値からレベル(上限 limit_lv)
	public static int calcLv(int exp_id, int exp, int limit_lv)
	{
		// Climbs from 1 while exp reaches the next level's total and stops at limit_lv or at a
		// missing row. With totals 150 at lv 2 and 400 at lv 3, exp 300 gives lv 2.
		int lv = 1;
		while (lv < limit_lv)
		{
			// Always reads the character curve, so item levels go through the item helpers below
			// instead.
			int next = totalExp(MasterData.UnitCharacterExpData, exp_id, lv + 1);
			if (next < 0 || exp < next)
			{
				break;
			}
			lv++;
		}
		return lv;
	}

	public static int NeedExp(int master_id, int lv)
	{
		m_unit_character chara = MasterData.UnitCharacterData[master_id];
		return needExp(MasterData.UnitCharacterExpData, chara.ExpId, lv, chara.LimitLv);
	}

	public static int NeedExp(string chara_id, int lv)
	{
		// Resolves the owned character's string id to its master id, then uses that master's
		// curve.
		return NeedExp(UserUnit.PossData[chara_id].getMasterID(), lv);
	}

	// 次のレベルまでの残り経験値
	public static int RestExp(int master_id, int exp)
	{
		m_unit_character chara = MasterData.UnitCharacterData[master_id];
		// The level is derived from exp here, not read from a stored level.
		int lv = calcLv(chara.ExpId, exp, chara.LimitLv);
		if (lv >= chara.LimitLv)
		{
			return 0;
		}
		int next = totalExp(MasterData.UnitCharacterExpData, chara.ExpId, lv + 1);
		// With 400 needed for the next level and exp 300, 100 remains.
		return (next < 0) ? 0 : next - exp;
	}

	public static int RestExp(string chara_id)
	{
		u_character chara = UserUnit.PossData[chara_id];
		return RestExp(chara.getMasterID(), chara.Exp);
	}

	private static void itemCurve(u_item item, out int exp_id, out int limit_lv)
	{
		// Kinds other than weapon and ability keep exp_id 0 and cap 1, so at level 1 or above both
		// item helpers return 0.
		exp_id = 0;
		limit_lv = 1;
		switch ((MasterData.SlotItemKind)item.Kind)
		{
		case MasterData.SlotItemKind.Weapon:
			exp_id = MasterData.UnitWeaponData[item.Iid].ExpId;
			limit_lv = MasterData.UnitWeaponData[item.Iid].LimitLv;
			break;
		case MasterData.SlotItemKind.Ability:
			exp_id = MasterData.UnitAbilityData[item.Iid].ExpId;
			limit_lv = MasterData.UnitAbilityData[item.Iid].LimitLv;
			break;
		}
	}

	public static int NeedExp_Item(string item_id, int lv)
	{
		int exp_id, limit_lv;
		itemCurve(UserItem.PossData[item_id], out exp_id, out limit_lv);
		// Items use UnitItemExpData, a curve separate from the character one.
		return needExp(MasterData.UnitItemExpData, exp_id, lv, limit_lv);
	}

	public static int RestExp_Item(string item_id)
	{
		u_item item = UserItem.PossData[item_id];
		int exp_id, limit_lv;
		itemCurve(item, out exp_id, out limit_lv);
		if (item.Lv >= limit_lv)
		{
			return 0;
		}
		int next = totalExp(MasterData.UnitItemExpData, exp_id, item.Lv + 1);
		// Clamped at 0 so exp beyond the next total never reports a negative remainder.
		return (next < 0) ? 0 : Math.Max(0, next - item.Exp);
	}

	// ランク rank から次のランクに必要な経験値
	public static int NeedRankExp(int rank)
	{
		// Both rank rows must exist, so the last rank gives 0.
		if (MasterData.PlayerLvData == null || !MasterData.PlayerLvData.ContainsKey(rank) || !MasterData.PlayerLvData.ContainsKey(rank + 1))
		{
			return 0;
		}
		// The Exp values are cumulative: rank 10 at 1000 and rank 11 at 1300 give 300.
		return MasterData.PlayerLvData[rank + 1].Exp - MasterData.PlayerLvData[rank].Exp;
	}

	// 次のランクまでの残り経験値
	public static int RestRankExp()
	{
		if (MasterData.PlayerLvData == null || !MasterData.PlayerLvData.ContainsKey(UserCore.Rank + 1))
		{
			return 0;
		}
		// Clamped so surplus exp before the rank-up shows 0 rather than a negative number.
		return Math.Max(0, MasterData.PlayerLvData[UserCore.Rank + 1].Exp - UserCore.Exp);
	}

	// チョコボの次レベルに必要な経験値
	public static int NeedChocoboExp(u_character chara)
	{
		if (MasterData.ChocoboUnitExp == null || !MasterData.ChocoboUnitExp.ContainsKey(chara.Lv) || !MasterData.ChocoboUnitExp.ContainsKey(chara.Lv + 1))
		{
			return 0;
		}
		// Same rule as ranks, using the chocobo table keyed by Lv.
		return MasterData.ChocoboUnitExp[chara.Lv + 1].Exp - MasterData.ChocoboUnitExp[chara.Lv].Exp;
	}

	public static int RestChocoboExp(u_character chara)
	{
		if (MasterData.ChocoboUnitExp == null || !MasterData.ChocoboUnitExp.ContainsKey(chara.Lv + 1))
		{
			return 0;
		}
		return Math.Max(0, MasterData.ChocoboUnitExp[chara.Lv + 1].Exp - chara.Exp);
	}

	// 装備アイテムのステータス(基本値 + 成長率 × (lv - 1))
	public static int calcStatus_Item(int lv, int base_value, float up)
	{
		// The cast truncates: lv 10, base 50, up 2.5 gives 50 + 22 = 72.
		return base_value + (int)(up * (lv - 1));
	}

	// マスターとレベルからアイテムを作る(kind は SlotItemKind)。マスターにない id（空きスロットの -1 など）は null
	public static u_item calcItemStatus(int kind, int iid, int lv)
	{
		// Only weapon and ability ids are checked against master data; other kinds are built
		// without a check.
		if ((kind == (int)MasterData.SlotItemKind.Weapon && (MasterData.UnitWeaponData == null || !MasterData.UnitWeaponData.ContainsKey(iid)))
			|| (kind == (int)MasterData.SlotItemKind.Ability && (MasterData.UnitAbilityData == null || !MasterData.UnitAbilityData.ContainsKey(iid))))
		{
			return null;
		}
		// The slot kind is converted to an item type because the u_item constructor takes an item
		// type.
		return new u_item((int)SlotKindToItemType(kind), iid, lv);
	}

	// マスターとレベルからメモリアを作る(ステータスは成長率でレベル分上げる)
	public static u_character calcMemoriaStatus(int master_id, int lv)
	{
		m_unit_character data = MasterData.UnitCharacterData[master_id];
		u_character chara = new u_character();
		chara.Cid = data.Cid;
		chara.Rare = data.Rare;
		chara.Lv = lv;
		chara.SkillID = data.SkillID;
		// Level 1 keeps the base value; Hp 100 with UpHp 12.5 at lv 10 gives 100 + 112 = 212.
		chara.Hp = data.Hp + (int)(data.UpHp * (lv - 1));
		chara.Str = data.Str + (int)(data.UpStr * (lv - 1));
		chara.Agi = data.Agi + (int)(data.UpAgi * (lv - 1));
		chara.Int = data.Int + (int)(data.UpInt * (lv - 1));
		chara.Luk = data.Luk + (int)(data.UpLuk * (lv - 1));
		// Def and Mdef are built from growth alone, with no base value, so they are 0 at level 1.
		chara.Def = (int)(data.UpDef * (lv - 1));
		chara.Mdef = (int)(data.UpMdef * (lv - 1));
		return chara;
	}

	// アビリティの使用回数(基本回数 + レベルによる加算)
	public static int CalcInvocCount(int ability_id, int lv)
	{
		m_unit_ability ability = MasterData.UnitAbilityData[ability_id];
		// InvocCount 3, ShortPerLevel 5 and lv 11 give 3 + 10/5 = 5; a ShortPerLevel of 0 or less
		// adds nothing and avoids dividing by zero.
		int add = (ability.ShortPerLevel > 0) ? (int)((lv - 1) / ability.ShortPerLevel) : 0;
		return ability.InvocCount + add;
	}

	// 売却価格
	public static int CalcSellPrice_Item(u_item item)
	{
		int price = 0;
		switch ((MasterData.SlotItemKind)item.Kind)
		{
		case MasterData.SlotItemKind.Weapon: price = MasterData.UnitWeaponData[item.Iid].SellPrice; break;
		case MasterData.SlotItemKind.Ability: price = MasterData.UnitAbilityData[item.Iid].SellPrice; break;
		case MasterData.SlotItemKind.MaterialObject: price = MasterData.UnitMaterialData[item.Iid].SellPrice; break;
		}
		// The price scales with level, with at least one times the base: 100 at lv 3 gives 300.
		// Kinds outside the three cases sell for 0.
		return price * Math.Max(1, item.Lv);
	}

	public static int CalcSellPrice_Character(u_character chara)
	{
		// Same rule as items: the master sell price times the level, with at least one times the
		// base.
		return chara.getUnitData().SellPrice * Math.Max(1, chara.Lv);
	}

	public static int CalcSellPoint_Character(u_character chara)
	{
		return chara.getUnitData().MogPoint;
	}

	//==================================================================
	// 編成
	//==================================================================
	// 今のパーティでのメンバー位置(いなければ-1)
	public static int isPartyMember(string chara_id)
	{
		// Checks the party currently selected in UserUnit.CurrentPartyNo.
		return isPresetPartyMember(UserUnit.CurrentPartyNo, chara_id);
	}

	public static int isPresetPartyMember(int party_no, string chara_id)
	{
		if (string.IsNullOrEmpty(chara_id) || !UserUnit.PartyData.ContainsKey(party_no))
		{
			return -1;
		}
		// The index in the chara list is the member slot; IndexOf gives -1 when the id is absent.
		return UserUnit.PartyData[party_no].chara.IndexOf(chara_id);
	}

	// 指定パーティで装備しているメンバー位置(していなければ-1)
	public static int getPartyEquipItemIndex(int party_no, string item_id)
	{
		if (string.IsNullOrEmpty(item_id) || !UserUnit.PartyData.ContainsKey(party_no))
		{
			return -1;
		}
		// equip holds one list per member slot; the first slot holding the id is returned.
		List<List<string>> equip = UserUnit.PartyData[party_no].equip;
		for (int i = 0; i < equip.Count; i++)
		{
			if (equip[i].Contains(item_id))
			{
				return i;
			}
		}
		return -1;
	}

	public static bool isPresetEquip(int party_no, string item_id)
	{
		return getPartyEquipItemIndex(party_no, item_id) >= 0;
	}

	// どれかのパーティで装備しているか
	public static bool isPartyEquipItem(string item_id)
	{
		// Stops at the first party that has the item equipped.
		foreach (int party_no in UserUnit.PartyData.Keys)
		{
			if (isPresetEquip(party_no, item_id))
			{
				return true;
			}
		}
		return false;
	}

	// 指定アイテムを装備しているキャラクターID(全パーティ)
	public static List<string> getPresetEquipList(string item_id)
	{
		List<string> list = new List<string>();
		foreach (u_user_party party in UserUnit.PartyData.Values)
		{
			// Bounded by both list lengths so a party whose lists differ in length is never
			// indexed past either one; empty slots and repeated ids are skipped.
			for (int i = 0; i < party.equip.Count && i < party.chara.Count; i++)
			{
				if (party.equip[i].Contains(item_id) && !string.IsNullOrEmpty(party.chara[i]) && !list.Contains(party.chara[i]))
				{
					list.Add(party.chara[i]);
				}
			}
		}
		return list;
	}

	//==================================================================
	// 通信結果のローカル反映
	//==================================================================
	/// <summary>
	/// 入手したキャラクターを所持に加える。{"character","pictlogica"} の組ならプレートも登録する
	/// </summary>
	public static u_character getCharacterForLocal(Dictionary<string, object> data)
	{
		// Accepts either a wrapper holding a "character" entry or the character dictionary itself;
		// an existing entry with the same Id is replaced.
		Dictionary<string, object> chara_data = data.ContainsKey("character") ? (Dictionary<string, object>)data["character"] : data;
		u_character chara = new u_character(chara_data);
		UserUnit.PossData[chara.Id] = chara;
		if (data.ContainsKey("pictlogica") && data["pictlogica"] != null)
		{
			// The plate is tied to the character just added, through its Cid.
			getPlateForLocal((Dictionary<string, object>)data["pictlogica"], chara.Cid);
		}
		return chara;
	}

	/// <summary>
	/// プレート({"pid","clear","perfect","record","last_play"})をキャラクター cid のものとして登録する
	/// </summary>
	public static void getPlateForLocal(Dictionary<string, object> pict_data, int cid)
	{
		u_pictlogica pict = new u_pictlogica();
		// "pid" is the only key the method requires; every other field has a fallback.
		pict.Pid = Convert.ToInt32(pict_data["pid"]);
		// A missing record gives -1; clear and perfect are true only when the value equals 1; a
		// missing or unparsable last_play gives DateTime.MinValue.
		pict.Record = pict_data.ContainsKey("record") ? Convert.ToInt32(pict_data["record"]) : -1;
		pict.IsClear = pict_data.ContainsKey("clear") && Convert.ToInt32(pict_data["clear"]) == 1;
		pict.IsPerfect = pict_data.ContainsKey("perfect") && Convert.ToInt32(pict_data["perfect"]) == 1;
		DateTime last_play;
		pict.LastPlay = (pict_data.ContainsKey("last_play") && DateTime.TryParse(Convert.ToString(pict_data["last_play"]), out last_play)) ? last_play : DateTime.MinValue;
		// The plate is keyed by the master display id when the pid is known and by the pid itself
		// otherwise; an unknown pid gets an empty title.
		int disp_id = MasterData.PictlogicaData != null && MasterData.PictlogicaData.ContainsKey(pict.Pid) ? MasterData.PictlogicaData[pict.Pid].DispId : pict.Pid;
		string title = MasterData.PictlogicaData != null && MasterData.PictlogicaData.ContainsKey(pict.Pid) ? MasterData.PictlogicaData[pict.Pid].Title : string.Empty;
		PlateDataDict[disp_id] = new PlateData(disp_id, title, cid, pict.IsClear, pict.LastPlay, pict.IsPerfect, pict.Record);
	}

	public static u_item getItemForLocal(Dictionary<string, object> data)
	{
		u_item item = new u_item(data);
		// An existing item with the same Id is replaced.
		UserItem.PossData[item.Id] = item;
		return item;
	}

	public static void getScripForLocal(Dictionary<string, object> data)
	{
		u_stock.setLocal(data);
	}

	// 所持数の反映(返ってきた項目だけ)
	public static void getNumForLocal(Dictionary<string, object> data)
	{
		// Only keys present in the response are applied; the other counters keep their local
		// values.
		if (data.ContainsKey("gil")) UserPoint.Gil = Convert.ToInt32(data["gil"]);
		if (data.ContainsKey("gem")) UserPoint.Gem = Convert.ToInt32(data["gem"]);
		if (data.ContainsKey("friend_point")) UserPoint.FriendPoint = Convert.ToInt32(data["friend_point"]);
		if (data.ContainsKey("mog_point")) UserPoint.MogPoint = Convert.ToInt32(data["mog_point"]);
		if (data.ContainsKey("mog_gold_ticket")) UserPoint.MogGoldTicket = Convert.ToInt32(data["mog_gold_ticket"]);
		if (data.ContainsKey("mog_silver_ticket")) UserPoint.MogSilverTicket = Convert.ToInt32(data["mog_silver_ticket"]);
		if (data.ContainsKey("mog_nut")) UserPoint.MogNut = Convert.ToInt32(data["mog_nut"]);
		// Keys run "element0", "element1" and so on up to the array length; any further keys are
		// ignored.
		for (int i = 0; i < UserPoint.Element.Length; i++)
		{
			if (data.ContainsKey("element" + i)) UserPoint.Element[i] = Convert.ToInt32(data["element" + i]);
		}
		if (data.ContainsKey("stamina")) UserCore.Stamina = Convert.ToInt32(data["stamina"]);
		// Tells the main menu to redraw the counters.
		MainMenuScript.MenuUINumUpdate = true;
	}

	/// <summary>
	/// 因子(element)・ギル(gil)を加える。type は Define.eItemType(星は所持に残らない)
	/// </summary>
	public static void AddUserResource(int type, int id, int num)
	{
		switch ((Define.eItemType)type)
		{
		case Define.eItemType.gil:
			UserPoint.Gil += num;
			break;
		case Define.eItemType.element:
			// The array is read, changed and assigned back so the Element setter runs; other
			// types, stars among them, change nothing.
			int[] element = UserPoint.Element;
			element[id] += num;
			UserPoint.Element = element;
			break;
		}
	}

	//==================================================================
	// その他
	//==================================================================
	// デイリーミッションの枠番号(なければ-1)
	public static int checkDailyMissionTarget(int key)
	{
		// Returns the key's position in the dictionary's enumeration order, not the key itself.
		int index = 0;
		foreach (int k in DailyMissionData.Keys)
		{
			if (k == key)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	// コスモスのプレミアムスキルの説明文(そのキャラクターのもの全部)
	public static List<string> getCosmosPremiumText(int cid)
	{
		List<string> list = new List<string>();
		// A missing table gives an empty list, and rows with empty text are skipped.
		if (MasterData.UnitPremiumSkill != null)
		{
			foreach (m_unit_premium_skill skill in MasterData.UnitPremiumSkill.Values)
			{
				if (skill.Cid == cid && !string.IsNullOrEmpty(skill.Text))
				{
					list.Add(skill.Text);
				}
			}
		}
		return list;
	}

	// ピクトロジカの報酬間隔(時間)
	public static string getPictlogicaRewardIntervalText()
	{
		// HarvestInterval is in seconds and divided by 3600 with whole-number division: 5400 gives
		// 1 hour. A missing core or a value of 0 or less shows 24.
		int hours = (UserCore != null && UserCore.HarvestInterval > 0) ? UserCore.HarvestInterval / 3600 : 24;
		return string.Format("{0}時間", hours);
	}
}
