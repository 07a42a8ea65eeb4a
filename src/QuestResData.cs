/*
 * Keeps quest-wide state in static fields so that battle, result and menu code all share one copy.
 * That state covers resume snapshots, party bonuses, drops, stolen and sold items, memento and
 * break-gauge settings, Exa turn data and per-turn counters. The nested classes are data holders
 * with default values. Only PremStatus.Initialize and DropData.Reset put an object back to its
 * start values; nothing here resets the static counters.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// クエスト中の共有データ(バトル・ドロップ・中断情報)
/// </summary>
public class QuestResData
{
	/// <summary>
	/// QuestSave.Load, Reset and EndSet replace this field with new objects, so a reference cached
	/// before those calls points at the old data.
	/// </summary>
	public static ResumeData.QuestResume resumeQuest = new ResumeData.QuestResume();
	public static ResumeData.BattleResume resumeBattle = new ResumeData.BattleResume();

	public static PartyBonusData partyBonus = new PartyBonusData();
	public static DropData dropData = new DropData();
	public static DropData battleDropTmp = new DropData();
	public static List<DropItem> stealItem = new List<DropItem>();
	public static List<DropItem> sellItem = new List<DropItem>();
	public static bool isDropSet;

	public static MementoData memento = new MementoData();
	/// <summary>
	/// Starts as an empty array rather than null, so loops over it run zero times until it is
	/// filled.
	/// </summary>
	public static MementoData[] mementoData = new MementoData[0];
	public static BreakGaugeData breakGaugeData = new BreakGaugeData();
	public static JalvodexUtility.BattleTurnData exaTurnData = new JalvodexUtility.BattleTurnData();
	public static List<JalvodexUtility.BattleTurnData> exaTurnList = new List<JalvodexUtility.BattleTurnData>();
	public static QuestClearData questClearData = new QuestClearData();

	public static bool[] maskLine = new bool[5];
	public static string bgm = string.Empty;

	public static int leaderId;
	public static int battleTurn;
	public static int monsterNum;
	public static int attackNum;
	public static int paintNum;
	public static int arithmeticNum;
	public static int equipAbilityNum;
	public static int abilityKillNum;
	public static int turnDamageNum;
	public static int turnDamageTotal;
	public static int gilStealTotal;
	public static int frogTotal;
	public static int userFrog;
	public static int guestFrog;
	public static int eP;
	public static int continueNum;
	public static int mainBackKeyWait;

	// エクサバトルの支援キャラ(5人目)か
	public static bool IsExaSupport( int id )
	{
		// True only in an Exa quest for index 4, the fifth member when counting from 0. It is
		// false whenever no quest data is loaded.
		return GameResData.questData != null && GameResData.questData.isExa && id == 4;
	}

	// パーティ全体にかかるボーナス
	public class PartyBonusData
	{
		public PremStatus premStatus = new PremStatus();
		/// <summary>
		/// Six multipliers, each starting at 1 so they change nothing until set.
		/// </summary>
		public float[] gysahlParam = new float[] { 1f, 1f, 1f, 1f, 1f, 1f };
		public int addElement = -1;
		public int masterSummon;
		public int stoneskin;
		public int encouraged;
		public int aerialPulse;
		public int forceOfMore;
		public bool isProtect;
		public bool skillCritical;
		public float breakRate = 1.0f;
		public float breakShellingRate = 1.0f;
		public float dragonPower;
		public float prayerRate = 1.0f;
		public float slotSummonMul = 1.0f;
	}

	// プレミアムスキルによるステータス加算
	public class PremStatus
	{
		public int str;
		public int intr;
		public int agi;
		public int luk;
		public int def;
		public int mdef;

		public void Initialize()
		{
			str = 0;
			intr = 0;
			agi = 0;
			luk = 0;
			def = 0;
			mdef = 0;
		}
	}

	// 手に入れたアイテム1件
	public class DropItem
	{
		public int id = -1;
		public int type = -1;
		public int num;
		public string name = string.Empty;
		public string uniqueId = string.Empty;
		public int sellFlg;
		public bool is_exclusive;

		public DropItem Clone()
		{
			// Shallow copy; every field is a value type or an immutable string, so the copy can be
			// changed without touching the original.
			return (DropItem)MemberwiseClone();
		}
	}

	// クエストで手に入れたもの
	public class DropData
	{
		public int gil;
		public int exp;
		public Define.eElement[] element = new Define.eElement[6];
		public float[] drop = new float[8];
		public int[] bonusExp = new int[4];
		public List<DropItem> dropItem = new List<DropItem>();

		public void Reset()
		{
			gil = 0;
			exp = 0;
			// Allocates new arrays and a new list instead of clearing the old ones, so code that
			// kept the old list or arrays still sees the previous values.
			element = new Define.eElement[6];
			drop = new float[8];
			bonusExp = new int[4];
			dropItem = new List<DropItem>();
		}
	}

	// メメントの効果
	public class MementoData
	{
		public Define.eMemento type;
		public float gaugeUp;
		public float breakNumUp;
		public int gaugeWaitFrame;
		public float gaugeDownRate;
		public int atkBonus;
		public int mgcBonus;
		public int healBonus;
		public int healRate;
		public int defBonus;
		public int healMul;
		public int healInt;
	}

	// ブレイクゲージの設定
	public class BreakGaugeData
	{
		public int startRate;
		public float breakTime;
		public float downSpeed;
		public int magic_bonus;
		public int heal_bonus;
		public int summon_bonus;
		public int summon_int;
	}

	// クエストクリア時の結果
	public class QuestClearData
	{
		/// <summary>
		/// Four entries are created up front, so indexes 0 to 3 can be written without a null
		/// check.
		/// </summary>
		public CharaParam[] charaParam = new CharaParam[] { new CharaParam(), new CharaParam(), new CharaParam(), new CharaParam() };
	}

	public class CharaParam
	{
		public LvUpData[] lvUpData = new LvUpData[0];
		public int weaponExp;
	}
}
