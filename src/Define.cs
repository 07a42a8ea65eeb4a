/*
 * Gathers game-wide constants, enums and display-string tables as static members, so code anywhere
 * reads them through the Define type. Most enums count up from zero and end in a max member equal
 * to the number of real values, and a none of -1 declared after max leaves that count unchanged.
 * Several string tables follow the order of an enum, so position i holds the label for value i.
 * getUseGemNum, the one method, turns an eUseGemDefine value into a key through the private
 * useGemDefine table and reads the matching number from MasterData.
 */
using UnityEngine;

/// <summary>
/// Although it derives from MonoBehaviour, the class has no instance members, so none of this needs
/// a component to exist before it can be read.
/// </summary>
public class Define : MonoBehaviour {
	public const int QuestPicFieldSize = 5;
	public const int PartyMax = 5;
	/// <summary>
	/// Guest slot 4 is the last of the PartyMax (5) slots, 0 to 4; ePartyEnemy.Friend takes its
	/// value from here.
	/// </summary>
	public const int GuestPartyId = 4;
	public const int EnemyMax = 6;
	public const int CharaStateEffectMax = 9;
	public const int PartyStateEffectMax = 9;
	public const int QuestRootLen = 32;
	public const int MemoriaGradeMax = 5;
	public const int UseRewardItemMax = 8;
	public const int AtkAdditionMax = 5;
	public const int GilQuestRank = 30;
	public const int ChocoboBoxMax = 24;
	public const int EQUIP_WEAPON_SLOT_MAX = 5;
	public static readonly string APP_VERSION = "1.8.3";
	public static readonly string GALBELIA_PLUGIN_PACAGE = "jp.jupiter.unitysqmkplugins";
	public static readonly int OLD_TUTORIAL_GID = 1;
	public static readonly int NEW_TUTORIAL_GID = 701;
	public static readonly int CID_MASH = 69;
	public static readonly int IID_ROSETTA = 1152;
	public static readonly int CID_GILGAMESH = 294;
	public static readonly int IID_IKASAMADICE = 3367;
	public static readonly int IID_IKASAMADICE_R6 = 3587;
	public static readonly int IID_RECYCLE = 1276;
	public static readonly int CID_SERAH = 128;
	public static readonly int IID_BREEZECLOAK = 3430;
	public static readonly int IID_DEBUFFUP = 3465;
	public static readonly int IID_DEFBRACELET = 3494;
	public static readonly int IID_SNIPEREYE = 3529;
	public static readonly int IID_Talisman = 3576;
	public static readonly int IID_WIZARDBREATH = 3391;
	public static readonly int IID_WIZARDBREATH_R6 = 3588;
	public static readonly int IID_BREAKRING = 3630;
	public static readonly int IID_ANGEL_NECKLACE = 3656;
	public static readonly int CID_QUINA = 100;
	public static readonly int CID_URIANGER = 314;
	public static readonly int CID_KINGLEO = 293;
	public static readonly int LEADER_PID = 999;
	public static readonly int CID_CHOCOBO = 445;
	public static readonly int BG_CHOCOBO_ENTRANCE = 149;
	/// <summary>
	/// Eight labels in eDrop order, white through purple, so eDrop.max (8) equals the length;
	/// eDrop.none (-1) has no entry and cannot index this array.
	/// </summary>
	public static string[] DropStr = new string[]{ "白", "赤", "橙", "黄", "緑", "青", "水", "紫"};
	/// <summary>
	/// The first six labels follow eElement red through black; the seventh, at index eElement.max
	/// (6), is an all-types label with no enum member of its own.
	/// </summary>
	public static string[] ElemtntStr = new string[]{ "赤", "青", "黄", "緑", "白", "黒", "全種"};
	/// <summary>
	/// Indexes 0 to 3 follow eMemento power, wisdom, prayer and defence; index 4, which equals
	/// eMemento.max, and index 6 both read ALL, and index 5 is a combined power/wisdom label.
	/// </summary>
	public static string[] MementoStr = new string[] {"力", "知恵", "祈り", "守り", "ALL", "力/知恵", "ALL"};
	/// <summary>
	/// Holds 26 labels, as many as eWeaponType has members before max.
	/// </summary>
	public static string[] WeaponTypeStr = new string[]
	{"剣", "槍", "弓", "杖", "楽器", "格闘", "銃", "騎士剣", "短剣", "刀", "斧", "ロッド", "鞭", "カード", "鐘", "本", "筆", "ギミックアーム", "投擲", "ブラスターエッジ", "ブリッツボール", "ぬいぐるみ", "ブーメラン", "体当たり", "手裏剣", "波動"};
	/// <summary>
	/// Position i holds the master-data key for eUseGemDefine value i, seven keys for seven
	/// members; a new eUseGemDefine member needs its key at the matching position, or getUseGemNum
	/// reads past the end.
	/// </summary>
	private static string[] useGemDefine = {
		"exabattlia_retry",
		"item_extend",
		"memoria_extend",
		"plate_moogle_search",
		"quest_retry",
		"stamina_recovery",
		"buy_ep"
	};
	

	/// <summary>
	/// Each entry is an eGysahlType value plus one, so Hp (0) gives 1 and Luk (4) gives 5, five
	/// entries in enum order.
	/// </summary>
	public static int[] gysahlIid = {
		(int)eGysahlType.Hp + 1,
		(int)eGysahlType.Str + 1,
		(int)eGysahlType.Int + 1,
		(int)eGysahlType.Agi + 1,
		(int)eGysahlType.Luk + 1
	};

	/// <summary>
	/// Four zero-filled buffers of 32, 16, 16 and 16 bytes; the field is static and not readonly,
	/// so every caller shares the same arrays and can replace them.
	/// </summary>
	public static byte[][] byteArray = {
		new byte[32],
		new byte[16],
		new byte[16],
		new byte[16]
	};

	/// <summary>
	/// Entry 0 is empty and entries 1 to 5 hold numerals, giving MemoriaGradeMax + 1 entries, so a
	/// grade from 1 to MemoriaGradeMax can index it directly.
	/// </summary>
	public static string[] GradeStr = new string[]{ string.Empty, "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ"};

	/// <summary>
	/// Casts the enum to int, takes the key at that position in useGemDefine and returns the number
	/// MasterData.UseGemDefineData holds for it; for example BUY_EP is 6, which selects buy_ep. A
	/// value outside 0 to 6 throws IndexOutOfRangeException before MasterData is reached.
	/// </summary>
	public static int getUseGemNum(eUseGemDefine def)
	{
		return MasterData.UseGemDefineData[useGemDefine[(int)def]];
	}

	/// <summary>
	/// 汎用
	/// </summary>
	public enum eGameMode : int
	{
		quest = 0,
		picross,

		// ゲームモード数
		max,
	};

	/// <summary>
	/// ドロップの色
	/// </summary>
	public enum eDrop : int
	{
		white = 0,
		red,
		orange,
		yellow, 
		green, 
		blue, 
		cyan,
		purple,
		max,		//	上記ドロップ数
		/// <summary>
		/// Declared after max with an explicit -1, so it does not shift max away from the eight
		/// real colours.
		/// </summary>
		none = -1,
	}

	public enum eMemento : int
	{
		power = 0,
		wisdom,
		prayer,
		defence,

		max,
	}

	/// <summary>
	/// エレメント(属性)
	/// </summary>
	public enum eElement : int
	{
		red = 0,
		blue,
		yellow,
		green,
		white,
		black,

		max,

 		none = -1,
	}

	/// <summary>
	/// ブレイブ解放属性
	/// </summary>
	public enum eCharaAttr : int
	{
		fire = 0,
		ice,
		thunder,
		wind,
		earth,
		saint,
		water,
		dark,
		
		max,

		/// <summary>
		/// fly shares the value 8 with max, so it lies outside the eight attributes, fire through
		/// dark, that max counts.
		/// </summary>
		fly = max,
	}

	public enum eSex : int
	{
		male = 0,
		female,

		max,
	}
	
	public enum eCharaOpIn : int
	{
		none = 0,
		init,			//1
		hp,				//2
		turn,			//3
		dead,			//4
		damage,			//5
		turnStart,		//6
		turnEnd,		//7
		battleStart,	//8
		breakNum,		//9
		state,			//10
		/// <summary>
		/// Placeholder that keeps hpNum and every later member on the numbers listed beside them.
		/// </summary>
		empty11,		//11
		hpNum,			//12
		premium,		//13
		jobSkill,		//14
		answerSpeed,	//15
		memento,		//16
		monsterNum,		//17
		max,
	}

	public enum eCharaOpOut : int
	{
		none = 0,
		attack,		//攻撃
		ability,	//アビリティ使用
		morph,		//変身
		counter,	//反撃
		revival,	//復活
		addition,	//特効
		/// <summary>
		/// empty7 here, and empty18 and empty19 below, only hold their numbers, keeping paramChange
		/// at 8, abilitySp at 20 and resetOp at 21.
		/// </summary>
		empty7,		//7
		paramChange,
		message,	//メッセージを表示
		translation,	//翻訳とか
		turnBody,	//みがわりの対象として強制指定
		destruct,	//自爆
		escape,		//戦場から強制退場		
		bgmChange,	//BGM切り替え
		entryReset,	//あらかじめカウントされていた入場カウントをリセット
		selfDamage,	//1で自分ダメージを有効
		movePosition,//味方と位置取引
		empty18 ,
		empty19,
		abilitySp,
		resetOp,	// OPを削除
		max,
	}

	public enum eLeaderSkillIn : int
	{
		none = 0,
		li001_AllMen,		// 男
		li002_AllWoman,		// 女
		li003_OtherMen,		// 異性キャラ 男
		li004_OtherWoman,	// 異性キャラ 女
		li005_Series,
		li006_JobMemoria,
		li007_WeaponMore,	// 多い武器
		li008_WeaponLess,	// 少ない武器
		li009_NoAbility,
		li010_SetBuff,
		li011_NoBuff,
		li012_AttackNum,	// 攻撃回数
		li013_MementoPower,	// メモリア(力)
		li014_MementoWisdom,// メモリア(知恵)
		li015_MementoPraver,// メモリア(祈り)
		li016_MementoDefence,// メモリア(守り)
		li017_BreakGaugeMore,	// ブレイブゲージ多い
		li018_BreakGaugeLess,	// ブレイブゲージ少ない
		li019_RementGaugeMore,	// リメントゲージ
		li020_RementGaugeLess,	// リメントゲージ
		li021_PaintMore,	// ペイント数
		li022_PaintLess,	// ペイント数
		li023_PartyHpEqual,
		li024_PartyHpMore,
		li025_PartyHpLess,
		li026_StrMore,		// STR
		li027_StrLess,		// STR
		li028_IntMore,		// INT
		li029_IntLess,		// INT
		li030_AgiMore,		// AGI
		li031_AgiLess,		// AGI
		li032_LukMore,		// LUK
		li033_LukLess,		// LUK
		li034_DefMore,		// DEF
		li035_DefLess,		// DEF
		li036_MdefMore,		// MDEF
		li037_MdefLess,		// MDEF
		li038_AttackNumMore,// 攻撃回数
		li039_AttackNumLess,// 攻撃回数
		li040_MenMore,		// 男多い
		li041_MenLess,		// 男少ない
		li042_WomenMore,	// 女多い
		li043_WomenLess,	// 女少ない
		li044_DebuffOne,
		li045_NoAbilityOne,
		li046_TurnEven,		// 偶数ターン
		li047_TurnOdd,		// 奇数ターン
		li048_DebuffAll,	// 状態異常
		li049_WhenDead,		// 戦闘不能
		li050_WaveWeapon,	// 同じ武器
		li051_WeaponOver,	// 多すぎ
		li052_MonsterNum,	// モンスター数
		li053_MonsterKill,	// モンスター死亡数
		li054_PuzzleSpeed,	// 素早くフリック
		li055_BattleStart,	// バトル開始時
		li056_PremiumSkill,	// プレミアムスキル
		li057_FriendSet,
		li058_None,
		li059_SortieNum,	// 出撃回数
		
		max,
	}

	public enum eLeaderSkillOut : int
	{
		none = 0,
		/// <summary>
		/// The explicit 1 and 2 equal what implicit numbering would give, so each later member's
		/// value matches the number in its name: lo081 is 81 and max is 82.
		/// </summary>
		lo001_HpUp = 1,		// HPアップ
		lo002_StrUp = 2,	// STRアップ
		lo003_IntUp,		// INTアップ
		lo004_AgiUp,		// AGIアップ
		lo005_LukUp,		// LUKアップ
		lo006_DamageUp,		// ダメージアップ
		lo007_PhysicalUp,	// 物理ダメージアップ
		lo008_MagicUp,		// 魔法ダメージアップ
		lo009_DamageGuard,	// ダメージ軽減
		lo010_PhysicalGuard,// 物理ダメージ軽減
		lo011_MagicGuard,	// 魔法ダメージ軽減
		lo012_PhysicalDefUp,// 物理防御アップ
		lo013_MagicDefUp,	// 魔法防御アップ
		lo014_MagicWhiteUp,	// 魔法白アップ
		lo015_MagicBlackUp,	// 魔法黒アップ
		lo016_MagicSummonUp,// 魔法召喚アップ
		lo017_RecoveryUp,	// 回復アップ
		lo018_JobSkill,
		lo019_Weapon,
		lo020_ElementFire,	//エレメンタル
		lo021_ElementIce,	//エレメンタル
		lo022_ElementThunder,	//エレメンタル
		lo023_ElementWind,	//エレメンタル
		lo024_ElementEarth,	//エレメンタル
		lo025_ElementSaint,	//エレメンタル
		lo026_ElementWater,	//エレメンタル
		lo027_ElementDark,	//エレメンタル
		lo028_Evasion,		// 回避アップ
		lo029_Critical,		// CTアップ
		lo030_Fire,			// 魔法アップファイア
		lo031_Blizzard,		// 魔法アップブリザド
		lo032_Thunder,		// 魔法アップサンダー
		lo033_Aero,			// 魔法アップエアロ
		lo034_Quake,		// 魔法アップクエイク
		lo035_Holy,			// 魔法アップホーリー
		lo036_Water,		// 魔法アップウォータ
		lo037_Dark,			// 魔法アップダーク
		lo038_AllParam,		// 全ステータスアップ
		lo039_AllElement,	// 全属性アップ
		lo040_BlackWhite,
		lo041_BreakStart,	// 初期ブレイブ値
		lo042_GaugeUp,		// ゲージ量アップ
		lo043_GaugeDown,	// ゲージ量低下
		lo044_MagicNoAttribute,	// 無属性魔法アップ
		lo045_DefMdefUp,	//防御と魔防アップ
		lo046_DefMdefGuard,	//防御と魔防ガード
		lo047_PhysicalNoAttribute,	//無属性攻撃
		lo048_BreakRate,	//ブレイク倍率up
		lo049_HpStrUp,
		lo050_HpIntUp,
		lo051_HpAgiUp,
		lo052_HpLukUp,
		lo053_StrIntUp,
		lo054_StrAgiUp,
		lo055_StrLukUp,
		lo056_IntAgiUp,
		lo057_IntLukUp,
		lo058_AgiLukUp,
		lo059_FireIceEarth,
		lo060_Invulnerability,	// 不死身
		lo061_Dia,				// ディア
		lo062_WaveMemoria,		//シリーズ連携リーダースキル
		lo063_WeaponOver,
		lo064_AbiChargeRate,	// 能力クリスタルゲージ増加率
		lo065_TurnDamageDown,
		lo066_FriendBuff,		// フレンドバフ
		lo067_ElementFlyUp,
		lo068_ElementFireAndBuff,
		lo069_ElementIceAndBuff,
		lo070_ElementThunderAndBuff,
		lo071_ElementWindAndBuff,
		lo072_ElementEarthAndBuff,
		lo073_ElementSaintAndBuff,
		lo074_ElementWaterAndBuff,
		lo075_ElementDarkAndBuff,
		lo076_ElementSaintDarkAndBuff,
		lo077_DamageUpAndBuff,
		lo078_DamageDownAndBuff,
		lo079_RecoveryUpAndBuff,
		lo080_LimitAndStrInt,
		lo081_ElementIceAndFly,
		
		max,
	}

	public enum eUseEpDefine : int
	{
		BUY_ADD_EP = 0,
		ENTRY,		// クエスト参加
		RETRY,		// リトライ
		ELIXIR,
		GRAVIDE,
		TEXTBOOK,
		STRONG,
		GRAVIGA,
		STRONG2,
		/// <summary>
		/// last is 9, the count of the values before it.
		/// </summary>
		last,
	}

	// エクサバトリアの状態
	public enum EXSTATE : int
	{
		CLOSE = 0,		// 終了
		OPEN,			// 戦闘期間
		FESTA,			// 祝祭
	}

	// エクサバトリアのエラーコード
	public enum EXERROR : int
	{
		/// <summary>
		/// Explicit codes with gaps between them, unlike the zero-based enums in this file.
		/// </summary>
		WAIT_TO_OPEN = 200,	// 祝祭になった
		CLOSE = 210,		// 終了した
		NOT_ENTRY = 512,	// 参加できない
	}

	public enum eUseGemDefine : int
	{
		/// <summary>
		/// The order must stay in step with useGemDefine, because getUseGemNum uses the int value
		/// as a position there.
		/// </summary>
		JALVODEX_RETRY = 0,
		ITEM_EXTEND,
		MEMORIA_EXTEND,
		MOOGLE_SEARCH,
		QUEST_RETRY,
		STAMINA_RECOVERY,
		BUY_EP,
	}

	// 装備効果の種類
	public enum eAbilityEffectType : int
	{
		damage,
		heal,
		atk,
		def,
		speed,
		luck,
		turnHeal,
		slow,
		reraise,
		death,
		rateDamage,
		gauge,
		fixationDamage,
		poison,
		destruct,
		mdef,
		darkness,
		multiDamage,
		mgc,
		hpHeal,
		abilityAdd,
		flareStar,
		power,
		guard,
		downDamageUp,
		rateDamageMax,
		turnDamageUp,
		knightsOfRound,
		meikyo,
		familiar,


		/// <summary>
		/// Values jump to 100 here, leaving 30 to 99 unused, so stoneskin through
		/// heal_for_received_damage run from 100 to 159.
		/// </summary>
		stoneskin = 100,
		soulVoice,
		mightyGuard,
		enFire,
		finalDance,
		abilityDamage,
		mafuken,
		whiteMagicCura,
		premHaste,
		autoPotion,
		damageCharge,
		pictFever,
		revengeMode,
		fireAddParty,
		healSong,
		blackRequiem,
		masterSummon,
		guardianDeity,
		forceOfMore,
		crystalCore,
		blink16,
		jobChangeSing,
		angeloSearch,
		butigire,
		synchroDrive,
		bahamutShin,
		premHasteFairy,
		sensualDance,
		elementAllUp,
		blitzAce,
		doublePhase,
		jobChange,
		safetyGuard,
		shell16,
		darkAddParty,
		saintUpParty,
		hissatsu,
		blowOfAkatsuki,
		aria,
		seiki,
		redBeard,
		ultraBaall,
		cometUp,
		GrandTrine,
		violentShell,
		violentGuard,
		overSoul,
		enWater,
		limitBreak,
		architecturePower,
		architectureWizdom,
		architecturePrayer,
		architectureDefence,
		saintAddParty,
		encouraged,
		guidingLight,
		aerialPulse,
		aerialHeal,
		enlightenment,
		heal_for_received_damage,
		/// <summary>
		/// stateStart is set to 2, the same value as atk; because mantra is assigned explicitly
		/// next, nothing after it is renumbered.
		/// </summary>
		stateStart = 2,

		/// <summary>
		/// Restarts at 300, so singStr is 301, singFire 308, singDark 315, aura 316 and max 317.
		/// </summary>
		mantra = 300,
		singStr ,
		singInt ,
		singAgi ,
		singLuk ,
		singDef ,
		singMdef,
		singRec ,
		singFire ,
		singIce,
		singThunder ,
		singWind ,
		singEarth ,
		singSaint ,
		singWater ,
		singDark ,
		aura ,
		max,
		singMax = singDark,   // 前後に数値が入ることがあるので、 max ではない
		
		//UI表記用　抽出時に数字が被ってはいけない！
		all = max + 1,
		/// <summary>
		/// all works out to 318 and singAll to 319, just past max.
		/// </summary>
		singAll,
		none=-1,
	}

	public enum eSorceryType : int
	{
		none = 0,
		white,
		black,
		summon,
		blue,
		time,		// TIMER
		eventAct,	// EVENT_ACT

		max,
	}

	// 装備スロット(0:武器、1～:アビリティ)
	public enum eAbility : int
	{
		WEAPON = 0,
		ABILITY1,
	}

	// スキルの攻撃タイプ
	public enum eAbilityAttackType : int
	{
		attack = 0,
		/// <summary>
		/// physical is an alias for attack (0), and heal continues from it at 1.
		/// </summary>
		physical = attack,
		heal,
		summon,
		skillBlack,
		skillWhite,
		skillSummon,
		slot,
		slotSummon,
		premium,
		magicCombo,
		skillBlue,
		skillComet,
		premBlack,	//	プレミアム黒魔法
		skillElement, // エレメンタルバーストから発動できるアビリティ

		max,
	}


	public enum eAbilityType : int
	{
		command = 0,
		summon,
		suport,
		monster,
		skill,

		sing,
		mantra,

		/// <summary>
		/// These sing members run from 7 to 21, not 301 to 315 as in eAbilityEffectType, so casting
		/// between the two enums does not give the member with the same name.
		/// </summary>
		singStr,
		singInt,
		singAgi,
		singLuk,
		singDef,
		singMdef,
		singRec,
		singFire,
		singIce,
		singThunder,
		singWind,
		singEarth,
		singSaint,
		singWater,
		singDark,

		aura,
		premium,
		magicCombo,	// サポートアビリティに魔法コンボを追加
		cosmos,		// サポートアビリティにコスモスを追加
		chaos,		// サポートアビリティにカオスを追加
		meikyo,		// メイキョウシスイ
		encouraged,	// エンカレッジ専用
		max,
	}

	public enum eAttackAddition : int
	{
		/// <summary>
		/// Starting at -1 makes poison 0, so max (22) counts the additions from poison to
		/// shootoverlaid.
		/// </summary>
		none = -1,	//なし

		poison,					//毒
		death,					//即死
		drain,					//吸収
		critical,				//クリティカル
		hpRateStrUp,			//HPが少ないほど威力アップ
		randomDamageUp,			//威力がランダムでアップ
		slipDamage,				//一定間隔でダメージ
		defDown,				//防御力ダウン
		darkness,				//暗闇
		sleep,					//睡眠
		silence,				//沈黙
		gaugeDown,				//与えたブレイブポイントを減らす
		paralysis,				//麻痺
		buffReset,
		freeze,					//凍結
		curse,					//呪い
		slow,					//放心
		receiveDamageUp,		//被ダメージ増加
		debuffErase,
		lymmentOverDamage,		// リメントダメージアップ専用
		LymmentDown,			// リメントゲージダウン
		shootoverlaid,			// 撃ち抜かれ
	
		max,
	}


	// 単体・全体・範囲判定用
	public enum eAttackArea : int
	{
		single = 0,
		all,
		area,

		max,
	}

	public enum eDamageNum : int
	{
		/// <summary>
		/// Every value is negative, so none can coincide with a damage amount of zero or more.
		/// </summary>
		miss = -1,
		guard = -2,
		destruct = -3,
		skillGuard = -4,
		none = -10,
		animOnly = -11,
	}

	public enum eMonsterActParam : int
	{
		none = 0,
		abilityOnce = 1,
		abilityFast = 2,
		abilityFellow = 3,
		skipTurn = 4,
		revival = 5,
		addition = 6,
		abilitySecond = 7,
		counter = 8,

		/// <summary>
		/// Because of the jump to 100 and the explicit max of 101, max is not a count of members
		/// here.
		/// </summary>
		resentment = 100,

		max = 101,
	}

	public enum eDamageType : int
	{
		normal = 0,
		magic,
		ignored,
		fixd,

		max,
	}

	public enum eStateEffectId : int{
		// 最大９つ（定義を増やす場合は Define.CharaStateEffectMax を変更してください）
		poison = 0,
		death,
		darkness,
		slip,
		sleep,
		silence,
		paralysis,
		freeze,
		curse,
		slow,
		receiveDamageUp,
		catchOut,

		/// <summary>
		/// dummy0 to dummy4 take 12 to 16, so shieldOfLight starts at 17.
		/// </summary>
		dummy0,
		dummy1,
		dummy2,
		dummy3,
		dummy4,
		shieldOfLight,
		autoPotion,
		arousal,
		damageCharge,
		transform,
		noctune,
		dolphine,
		revengeMode,
		spilitWave,
		attackUp,
		shout,
		bloodyCard,
		shippujinrai,
		canonLaser,
		pretendStrong,
		angeloStrike,
		enochian,
		mafuken,
		shadowFang,
		elementDark,
		bahamutShin,
		helpOfFairy,
		breezeCloak,
		quickDraw,
		friendThrow,
		eclipse,
		praise,
		hekatonkheires,
		superNova,
		bigBurn,
		shadowFlare,
		strUp,
		defUp,
		mgcUp,
		mdefUp,
		encourage,
		hissatsu,
		earthquake,
		meteorite10,
		thunderOfReferee,
		missing,
		jechtShoot,
		waveChannon,
		megaFlare,
		enterprise,
		completeAltema,
		gigaflareSword,
		massiveAnchor,
		magicReflection,
		newtonsRings,
		apocalypseChaos,
		impration,
		grandCross,
		violent,
		psSummon,
		rouse,
		fiveWayShot,
		bomber,
		breakRing,
		elementIceUpOne,
		elementEarthUpOne,
		whiteAbilityUpOne,
		angelNecklace,
		eyebrowsDragon,

		max,

		/// <summary>
		/// debuffMax equals dummy4 (16), which places poison through catchOut and the dummy slots
		/// at or below it.
		/// </summary>
		debuffMax = dummy4,

		// 特殊

		none = -1,
		/// <summary>
		/// These special values are negative, so they never collide with a real effect id counted
		/// up from 0.
		/// </summary>
		all = -2,
		debuff = -3,
	}

	public enum eGysahlType : int
	{
		Hp = 0,
		Str,
		Int,
		Agi,
		Luk,

		// 総数
		max,
	}

	// アイテムリストバナー用
	public enum eItemType : int
	{
		none = 0,
		plate,		// プレート
		weapon,	 	//　強化アイテム
		equip, 		// 装備アイテム
		ability,	// 憑依アビリティ
		drop, 		// ドロップ
		element, 	// 属性
		gil, 		//　ギル（通貨）
		gem, 		// ジェム（通貨）
		material,
		unitExtension , 
		itemExtension,
		mogPoint, 		// モーグリポイント（通貨）
		mogGoldTicket, // モーグリゴールドチケット（アイテム）
		mogSilverTicket,// モーグリシルバーチケット（アイテム）
		exaHugePlateChip,
		eP,
		staminaInterval,	// スタミナ回復時間短縮（アイテム）
		harvestInterval,
		friendMax,
		mogNut,
		stock,
		tuningcrystal,
		elementMax,
		ChocoboItem,
		ChocoboBuff,
		max,
	}

	// 表記用　抽出時に数字が被ってはいけない！
	public enum eWeaponType : int
	{
		sword = 0,
		spear,
		bow,
		cane,
		harp,
		nail, 
		gun, 
		knightSword,
		dagger, 
		katana,
		axe,
		rod, 
		whip,
		throwing,
		bell, 
		book,
		brush,
		gimmickArm,
		shuriken,
		blasterEdge,
		blitzBall,
		stuffed,
		boomerang,
		tackle,
		dart,
		wave,
		/// <summary>
		/// max is 26, the length of WeaponTypeStr.
		/// </summary>
		max,
	}

	public enum eSkill : int
	{
		none = 0,
		/// <summary>
		/// Each explicit value equals its place in the list, so max becomes 50.
		/// </summary>
		s001_OverPower = 1,
		s002_Guard = 2,
		s003_Mantra = 3,
		s004_Steal = 4,
		s005_Blessings = 5,
		s006_Holy = 6,
		s007_Fountain = 7,
		s008_Flare = 8,
		s009_Continuous = 9,
		s010_Berserk = 10,
		s011_Iai = 11,
		s012_AlterEgo = 12,
		s013_Jump = 13,
		s014_Disturbance = 14,
		s015_Charge = 15,
		s016_AstralFlow = 16,
		s017_Shelling = 17,
		s018_DarkSword = 18,
		s019_Arakure = 19,
		s020_Preparation = 20,
		s021_Bahamut = 21,
		s022_Dance = 22,
		s023_MagicSword = 23,
		s024_Sing = 24,
		s025_Snipe = 25,
		s026_Arithmetic = 26,
		s027_Decapitate = 27,
		s028_Aura = 28,
		s029_FastBoost = 29,
		s030_HpDrain = 30,
		s031_OverRush = 31,
		s032_Throw = 32,
		s033_Mystery = 33,
		s034_Slot = 34,
		s035_FastCast = 35,
		s036_WarCry = 36,
		s037_AstralPassage = 37,
		s038_Dark = 38,
		s039_ShadowAlterEgo = 39,
		s040_BlueMagic = 40,
		s041_ShootOverlaid = 41,
		s042_Praise = 42,
		s043_Sentinel = 43,
		s044_Comet = 44,
		s045_Sange = 45,
		s046_CatchOut = 46,
		s047_ElementalBurst = 47,
		s048_Meikyo = 48,
		s049_Encouraged = 49,
		max,
	}

	// 入力演出の状態
	public static class State
	{
		/// <summary>
		/// Plain int constants, not an enum, so they compare with int fields without a cast.
		/// </summary>
		public const int Init = 0;
		public const int Main = 1;
		public const int Next = 2;
	}

	// パーティの並び（フレンドはゲスト枠）
	public enum ePartyEnemy : int
	{
		/// <summary>
		/// Both members are bound to the constants above, so Friend is 4 and TotalNum is 5, and
		/// both follow any change to GuestPartyId or PartyMax.
		/// </summary>
		Friend = GuestPartyId,
		TotalNum = PartyMax,
	}

	public enum eJobId : int
	{
		Ninja = 106,
		Samurai = 110,
	}

	// デバッグ無敵の対象
	public enum eInvincibleMode : int
	{
		/// <summary>
		/// none is 0, the default of an unset field, so invincibility stays off unless it is set.
		/// </summary>
		none = 0,
		player,
		enemy,
	}
}
