/*
 * Holds the current battle and quest state in static fields on one MonoBehaviour, along with the
 * nested data classes that describe quests, monsters, party members, abilities, equipment and
 * scripted enemy operations. Most static fields start null or at a default and stay that way until
 * other code assigns them; PlayerWorkInit is the only routine here that builds the five player and
 * five support slots. GetBattleAgilityBonus and GetBattleLuckBonus read the player array directly,
 * so player must already hold at least five entries when they run. Several classes offer Clone
 * through MemberwiseClone, which copies references, so a clone shares its arrays, lists and nested
 * objects with the original.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResData : MonoBehaviour
{
	/// <summary>
	/// The loops in PlayerWorkInit and the two bonus methods use a literal 5, not this field, so
	/// changing this value alone does not resize those arrays or loops.
	/// </summary>
	public static int partyNum = 5;

	public static Define.eGameMode gameMode;
	public static bool IsExaBattriaOpen = false;
	public static int exaRetryNum = 0;
    public static int skipOpType = 0;

	public class FestivalData {
		public bool isOpen;
		public float dropRate;
	}

	public class QuestDropList {
		public int itemType;
		public int itemId;
		public int sellFlg;
		public bool is_exclusive;
		public int itemNum;
	}

	public class QuestData {
		/// <summary>
		/// The three event values default to 1.0, while every flag defaults to false and both
		/// groupId and endlessId default to -1.
		/// </summary>
		public float eventGil = 1.0f;
		public float eventExp = 1.0f;
		public float eventEle = 1.0f;
		public bool isTutorialGroup = false;
		public bool isTutorialQuest = false;
		public bool isTutorialIntro = false;
		public bool isExa = false;
		public bool isResume = false;
		public int endlessId  = -1;
		public bool isMulti = false;
		public bool isChocoboDungeon = false;
		public int groupId = -1;
		public int lv;
		public int userExp;
		public string groupTitle;
		public string questTitle;
		public string questText;
		public string questTextEd;
		public int[] battleIdSet;
		public int picDifficulty;
		public int bgm;
		public int itemType;
		public int itemId;
		public QuestDropList[] dropList;
		public bool isFirstTurn;
		public string[] rootId;

		/// <summary>
		/// battleIdSet is created at once, so it is never null after construction; every slot
		/// starts at 0.
		/// </summary>
		public QuestData(int battleSetNum)
		{
			SetBattleSize(battleSetNum);			
		}

		/// <summary>
		/// Replaces the array with a new zeroed one, so any ids already stored are discarded. A
		/// size of 0 gives an empty array, and a negative size throws OverflowException.
		/// </summary>
		public void SetBattleSize(int battleSetNum) {
			battleIdSet = new int[battleSetNum];
		}

	}

	/// <summary>
	/// Stays null until another part of the program assigns a quest.
	/// </summary>
	public static QuestData questData = null;

	public class ExaMonsterData {
		public int id;
		public string name;
		public string no;
		public int hp;
		public int hpMax;
		public float size;
		public float menuSize;

		/// <summary>
		/// Fills the fields with random sample values. The integer Random.Range excludes its upper
		/// bound, so hpMax falls in 500..9999 and hp in 200..hpMax-1. For example, hpMax 600 gives
		/// hp between 200 and 599, so hp is always below hpMax.
		/// </summary>
		public ExaMonsterData() {
			id = 0;
			name = "dummy";
			hpMax = Random.Range(500, 10000);
			hp = Random.Range(200, hpMax);
			size = 1.0f;
			menuSize = 1.0f;
		}
	}

	public class ExaAssistMonster {
		public int id;
		public int gid;
		public int lv;
		public int effectType;
		public int effectValue;
		public string text;

		/// <summary>
		/// Only id is set, to -1; every other field keeps its zero or null default.
		/// </summary>
		public ExaAssistMonster() {
			id = -1;
		}
	}

	public class ExaData {
		public bool isFever;
		public int battleTime;
		public int totalDamage;
		public int plateNum;
		public ExaAssistMonster assistMonster;
		public List<ExaMonsterData> monsterList;

		/// <summary>
		/// Builds a fresh empty monster list and a fresh assist monster whose id is -1, so neither
		/// field is null after construction. The battle time starts at 180 and the plate count at
		/// 1.
		/// </summary>
		public ExaData() {
			isFever = false;
			battleTime = 180;
			totalDamage = 0;
			plateNum = 1;
			monsterList = new List<ExaMonsterData>();
			assistMonster = new ExaAssistMonster();
		}
	}
	public static ExaData exaData = null;

	public class ChocoboData {
		public float gaugeDown;
		public int nowFloor;
		public int maxFloor;
		public Vector2 chocoboPos;
		public Vector2 targetPos;
		public bool isBoss;
		public int bid;
		public int getExp;
		public int[] baseLv;
		public int[] baseExp;

		/// <summary>
		/// Gives each of the five baseLv and baseExp slots the value 1, and sets maxFloor to 10
		/// while the current floor starts at 0.
		/// </summary>
		public ChocoboData() {
			gaugeDown = 0.0f;
			nowFloor = 0;
			maxFloor = 10;
			bid = 0;
			getExp = 0;
			baseLv = new int[5];
			baseExp = new int[5];
			for(int i=0; i < 5; ++i) {
				baseLv[i] = 1; baseExp[i] = 1;
			}
		}
	}
	public static ChocoboData chocoboData = null;

	public class QuestMonsterParam {
		public int masterId;
		public string name;
		public int grapId;
		public int gsize;
		public float scale;
		public int csize;
		public int kind;
		public int maxHp;
		public int hp;
		public int exp;
		public int gil;
		public int elementId;
		public int elementNum;
		public int dropId;
		public float dropRate;
		public string atk_name;
		public int atk;
		public int atk_kind; //0:物理 1:魔法 2:回復
		public int atk_grpId;
		/// <summary>
		/// These initializer defaults only survive the parameterless constructor; the master-row
		/// constructor overwrites both atk_interval and abi_id.
		/// </summary>
		public float atk_interval = -1.0f;
		public int damage_type; //0:単発攻撃 1:多段攻撃
		public int def;
		public int def_rate;
		public int mdef;
		public int mdef_rate;
		public int abi_id = -1;
		public int abi_turn;
		public int abi_param;
		public string resistData;
		public string weakData;
		public string attrPriority;
		public string addParam;
		public string protectData;

		public int actParam0 = 0;
		public int actParam1 = 0;
		public int actParam2 = 0;
		public string addOperation = null;
		public int dispOfsY = 0;
		public Vector3 abi_ofs = Vector3.zero;

		/// <summary>
		/// The master-row constructor replaces this list with whatever list
		/// enemy_master.AtkAddition returns, instead of adding to the list created here.
		/// </summary>
		public List<int> atkAddition = new List<int>();

		public QuestMonsterParam()
		{
			
		}
		
		/// <summary>
		/// Copies one master row field by field, and hp starts equal to maxHp, so the monster
		/// begins at full health. dropRate is not filled in here and stays 0.
		/// </summary>
		public QuestMonsterParam(m_unit_monster enemy_master)
		{
			masterId = enemy_master.Id;
			name = enemy_master.Name;
			grapId = enemy_master.Gid;
			gsize = enemy_master.Gsize;
			scale = enemy_master.Scale;
			csize = enemy_master.Csize;
			kind = enemy_master.Kind;
			maxHp = enemy_master.HP;
			hp = enemy_master.HP;
			exp = enemy_master.Exp;
			gil = enemy_master.Gil;
			elementId = enemy_master.ElementID;
			elementNum = enemy_master.ElementNum;
			dropId = enemy_master.DropID;
			atk_name = enemy_master.AtkName;
			atk = enemy_master.Atk;
			atk_kind = enemy_master.AtkKind;
			atk_grpId = enemy_master.AtkGid;
			atk_interval = enemy_master.AtkInterval;
			def = enemy_master.Def;
			def_rate = enemy_master.DefRate;
			mdef = enemy_master.Mdef;
			mdef_rate = enemy_master.MdefRate;
			dispOfsY = enemy_master.DispOfsY;
			actParam0 = enemy_master.ActParam0;
			actParam1 = enemy_master.ActParam1;
			actParam2 = enemy_master.ActParam2;
			addOperation = enemy_master.AddOperation;
			atkAddition = enemy_master.AtkAddition;
			damage_type = enemy_master.DamageType;
			abi_id = enemy_master.AbiId;
			abi_turn = enemy_master.AbiTurn;
			abi_param = (int)enemy_master.AbiParam;
			resistData = enemy_master.RegistData;
			weakData = enemy_master.WeakData;
			attrPriority = enemy_master.AttrPriority;
			addParam = enemy_master.AddParam;
			abi_ofs = enemy_master.AbiOfs;
			protectData = enemy_master.ProtectData;
		}
	}
	public static List<QuestMonsterParam> questMonsterDataList;

	public class QuestBattleData
	{
		public int kind;
		public int bgId;
		public int[] enemyId;
		public int[] positionId;
		public int gil;
		public int[] element;
		public DropData[] dropData;
		public int bgm;
		public int sortType;

		/// <summary>
		/// Gives each of the six slots an enemyId of -1 and its own DropData instance; positionId
		/// is left at 0 for every slot.
		/// </summary>
		public QuestBattleData()
		{
			int max = 6;
			enemyId = new int[max];
			positionId = new int[max];
			dropData = new DropData[max];
			for(int i=0; i < max; ++i) {
				enemyId[i] = -1;
				dropData[i] = new GameResData.DropData();
			}
			gil = 0;
			// All six element counters start at 0.
			element = new int[6];
			for(int i=0; i < 6; ++i) {
				element[i] = 0;
			}
		}
	}
	/// <summary>
	/// Both collections stay null until other code assigns them.
	/// </summary>
	public static QuestBattleData[] questBattleData;
	public static List<EnemyPositionData> enemyPosData;
	public static bool isIphone5 = false;

	public class EnemyPositionData
	{
		public int x;
		public int y;
	};

	public static int questId = 1;

	public static string[] questMsg;

	public class PremiumSkillData {
		public bool enable;
		public bool isPlay;
		public bool isHide;
		public int master_id;
		public int[] memento;
		public string name;
		public int point;
		public int pointMax;
		public int damage;
		public int param0;
		public int param1;
		public int param2;
		public int rate;
		public float strRate;
		public float intRate;
		public float agiRate;
		public float lukRate;
		public MenuCommon.PremiumAssetVer assetversion;
		
		public PremiumSkillData()
		{
			Initialize();
		}

		/// <summary>
		/// Resets the gauge to 0 of 10000 and clears the rates. It also replaces memento and
		/// assetversion with new objects, so references held elsewhere keep the old ones. param2
		/// and rate are not touched, so when an instance is reused they keep the values from the
		/// last Set.
		/// </summary>
		public void Initialize() {
			enable = false;
			isPlay = false;
			isHide = false;
			master_id = 1;
			memento = new int[4];
			name = string.Empty;
			point = 0;
			pointMax = 10000;
			damage = 0;
			param0 = 0;
			param1 = 0;
			strRate = 0.0f;
			intRate = 0.0f;
			agiRate = 0.0f;
			lukRate = 0.0f;
			assetversion = new MenuCommon.PremiumAssetVer();
			assetversion.Directory = string.Empty;
			assetversion.Version = 0;
		}

		/// <summary>
		/// Copies the master data and reads only index 0 of DamageNum, Param0 and Param1, so an
		/// empty one of these throws. memento receives the master's reference in place of the
		/// four-slot array. enable, point and assetversion are left unchanged.
		/// </summary>
		public void Set(m_unit_premium_skill skill) {
			master_id = skill.Id;
			memento = skill.Memento;
			name = skill.Name;
			pointMax = skill.GaugeMax;
			damage = skill.DamageNum[0];
			param0 = skill.Param0[0];
			param1 = skill.Param1[0];
			param2 = skill.Param2;
			rate = skill.Rate;
		}
	}
	public static StateEffect[] playerPartyEffect;
	public static StateEffect[] enemyPartyEffect;

	public class CommandAbilityData {
		public int masterId;
		public int id;
		public string name;
		public string actName;
		public Define.eAbilityAttackType attackType;
		public Define.eAbilityType type;
		public Define.eAbilityEffectType effectType;
		public float effectValue;
		public int effectArea;
		public int effectTurn;
		public float effectValue2;
		public int effectRate;
		public int attribute;
		public int[] attr;
		public Define.eSorceryType sorceryType;
		public int damageType;
		public List<int> atkAddition;
		public int attrFly;
		public int invocCount;
		public string info;
		public int iconType;
		public int counter;
		public int count;
		public bool isReflection;
		public int continuousId;
		public int damageLimit;

		/// <summary>
		/// attr gets eight slots to hold one value for each of the eight attributes that
		/// CharaAbilityData.Import writes. iconType and continuousId start at -1.
		/// </summary>
		public CommandAbilityData() {
			attr = new int[8];
			iconType = -1;
			isReflection = false;
			atkAddition = new List<int>();
			continuousId = -1;
		}

		/// <summary>
		/// This is a shallow copy: the clone shares the same attr array and atkAddition list as the
		/// original, so a write such as clone.attr[0] = 1 shows up in both.
		/// </summary>
		public CommandAbilityData Clone()
		{
			return (CommandAbilityData)this.MemberwiseClone();
		}
	}
	public static List<CommandAbilityData> abilityDataList;

	public class MysticAdditionData {
		public m_mystic_additional.AdditionalType type;
		public int rate;
		public int turn;
		public float param;
		public int limit;
		public int lv;

		public MysticAdditionData() {
			type = m_mystic_additional.AdditionalType.Nothing;
			rate = 0;
			turn = 0;
			param = 0;
			limit = 0;
			lv = 0;
		}
	}
	
	public class CharaEquipData {
		public int id;
		public int grpId;
		public int kind;
		public int type;
		public int hp;
		public int strength;
		public int intelligence;
		public int agility;
		public int luck;
		public int attributeType;
		public int attributeParam;
		public int[] attr;
		public int attrFly;
		public List<MysticAdditionData> mysticAddition;
		public int magicComboElementId;

		public CharaEquipData() {
			attr = new int[8];
			mysticAddition = new List<MysticAdditionData>();
			magicComboElementId = 0;
		}
	}
	public static CharaEquipData[] charaEquipList;

	public class CharaAbilityData {
		public int masterId;
		public bool isEquip;
		public bool isSet;
		public bool isReady;
		public int invocSet;

		public Define.eAbilityType type;
		public CommandAbilityData data;
		
		/// <summary>
		/// Each instance creates its own CommandAbilityData, so data is never null after
		/// construction.
		/// </summary>
		public CharaAbilityData() {
			data = new CommandAbilityData();
			isSet = isReady = false;
		}

		/// <summary>
		/// This is a shallow copy, so the clone and the original point to the same data object. An
		/// Import or any field change made through the clone's data therefore also changes the
		/// original.
		/// </summary>
		public CharaAbilityData Clone()
		{
			return (CharaAbilityData)this.MemberwiseClone();
		}

		/// <summary>
		/// Clears the three state flags, then copies one master row into this object and into data.
		/// Ability kind goes into both type and data.type, and the visual group id (EffectGrp) goes
		/// into data.id, separate from masterId.
		/// </summary>
		public void Import(m_unit_ability ability_data)
		{
			isEquip = false;
			isSet = false;
			isReady = false;
			
			invocSet = ability_data.InvocCount;
			
			type = (Define.eAbilityType)ability_data.Kind;
		
			data.masterId = ability_data.Id;
			data.id = ability_data.EffectGrp;
			data.name = ability_data.Name;
			data.actName = ability_data.ActName;
			data.attackType = (Define.eAbilityAttackType)ability_data.AttackType;
			data.type = (Define.eAbilityType)ability_data.Kind;
			data.effectType = (Define.eAbilityEffectType)ability_data.EffectKind;
			data.effectValue = ability_data.EffectParam0;
			// Each (int) cast drops any fractional part. For effectValue2 this happens before the
			// result is stored in a float field, so a value of 2.75 becomes 2.0.
			data.effectArea = (int)ability_data.EffectParam1;
			data.effectTurn = (int)ability_data.EffectParam2;
			data.effectValue2 = (int)ability_data.EffectParam3;
			data.effectRate = ability_data.EffectRate;
			data.sorceryType = (Define.eSorceryType)ability_data.SorceryType;
			data.damageType = ability_data.DamageType;
			data.info = ability_data.Info;
			data.atkAddition = ability_data.AtkAddition;
			data.damageLimit = ability_data.DamageLimit;
			
			// Attr1..Attr8 map to indices 0..7, which relies on the eight-slot attr array made by
			// the CommandAbilityData constructor.
			data.attr[0] = ability_data.Attr1;
			data.attr[1] = ability_data.Attr2;
			data.attr[2] = ability_data.Attr3;
			data.attr[3] = ability_data.Attr4;
			data.attr[4] = ability_data.Attr5;
			data.attr[5] = ability_data.Attr6;
			data.attr[6] = ability_data.Attr7;
			data.attr[7] = ability_data.Attr8;
		}
	}

	public class CharaSkillData {
		public Define.eSkill id;
		public bool isHide;
		public int listId;
		public int lv;
		public string name;
		public int param0;
		public int param1;
		public int param2;
		public int param3;
		public int param4;
		public int param5;
		public int param6;

		/// <summary>
		/// param3 through param6 and lv are not set here and keep their default of 0.
		/// </summary>
		public CharaSkillData() {
			id = Define.eSkill.none;
			name = string.Empty;
			param0 = 0;
			param1 = 0;
			param2 = 0;
			isHide = false;
		}
	}

	public class LeaderSkillData {
		public int id;
		public int lv;
		public bool isActive;
		public bool isPlaying;

		public LeaderSkillData() {
			// id starts at -1 and lv at 0, with both flags false.
			id = -1;
			lv = 0;
			isActive = false;
			isPlaying = false;
		}
	}

	public class LeaderSkillBonus {
		public float[] param;
		public int[] num;
		public float[] weaponParam;
		public int[] weaponNum;

		public LeaderSkillBonus()
		{
			Initialize();
		}

		/// <summary>
		/// Creates 82 parameter slots, each set to 1.0 with a count of 0, then 26 weapon slots set
		/// the same way. Calling this again replaces all four arrays.
		/// </summary>
		public void Initialize() {
			param = new float[82];
			num = new int[82];
			for(int i=0; i < param.Length; ++i) {
				param[i] = 1.0f;
				num[i] = 0;
			}
			// These seven entries start at 0.0 instead of 1.0. Each index is the enum member's
			// integer value, so any of these members at 82 or above would throw
			// IndexOutOfRangeException.
			param[(int)Define.eLeaderSkillOut.lo029_Critical] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo030_Fire] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo042_GaugeUp] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo043_GaugeDown] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo044_MagicNoAttribute] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo061_Dia] = 0.0f;
			param[(int)Define.eLeaderSkillOut.lo065_TurnDamageDown] = 0.0f;
			weaponParam = new float[26];
			weaponNum = new int[26];
			for(int i=0; i < weaponParam.Length; ++i) {
				weaponParam[i] = 1.0f;
				weaponNum[i] = 0;
			}
		}
	}
	public static LeaderSkillBonus leaderSkill = null;

	public class OpInHp {
		public int rate;
		public Comp compType;
		public int target;
		public Timing procTiming;
		public bool isCheckNum;

		/// <summary>
		/// Several condition classes nest enums that share the names Comp and Timing. The XmlType
		/// attribute gives each one a distinct XML type name, which XmlSerializer needs to tell
		/// them apart.
		/// </summary>
		[System.Xml.Serialization.XmlType("OpInHpComp")]
		public enum Comp
		{
			over,
			under,
			equal,
			/// <summary>
			/// max is the last member, so it equals the number of real members before it: over is
			/// 0, under 1, equal 2 and max 3.
			/// </summary>
			max
		};

		[System.Xml.Serialization.XmlType("OpInHpTiming")]
		public enum Timing
		{
			turnEnd,
			turnStart,
			damage,
			dead,
			attackEntry,
            max
		};
	}

	public class OpInBattleStart {
		public int turn;
		public int turnNow;
		public Comp compType;

		[System.Xml.Serialization.XmlType("OpInBattleStartComp")]
		public enum Comp
		{
			loop,
			over,
			under,
			equal,
			max
		};
	}

	public class OpInTurn {
		public int turn;
		public int turnNow;
		public Comp compType;
		public Timing procTiming;

		[System.Xml.Serialization.XmlType("OpInTurnComp")]
		public enum Comp
		{
			loop,
			over,
			under,
			equal,
			max
		};

		[System.Xml.Serialization.XmlType("OpInTurnTiming")]
		public enum Timing
		{
			turnEnd,
			turnStart,
			/// <summary>
			/// The two dummy members keep attackEntry at 4, the same value it has in OpInHp.Timing,
			/// so turnEnd, turnStart and attackEntry match between the two enums.
			/// </summary>
			dummy0,
			dummy1,
			attackEntry,
			max
		};
	}

	public class OpInDamage {
		/// <summary>
		/// Values are explicit: the element members run from 1 to 8 and the named ones from 11 to
		/// 18, so max is 19, and 0, 9 and 10 have no name.
		/// </summary>
		public enum Special
		{
			elementFire  = 1,
			elementIce  ,
			elementThunder  ,
			elementWind  ,
			elementEarth  ,
			elementSaint  ,
			elementWater  ,
			elementDark  ,
			fire = 11,
			blizzard,
			thunder,
			aero,
			quake,
			dia,
			water,
			dark,
			max
		};
		[System.Xml.Serialization.XmlType("OpInDamageType")]
		public enum Type
		{
			normal,
			ability,
			jobSkill,
			weapon,
			special,
			premium,
			weaponId,
			max
		};
		public Type damageType;
		public int arg1;
	}

	public class OpInBreakNum {
		public int compType;
		public int breakNum;
	}

	public class OpInState {
		[System.Xml.Serialization.XmlType("OpInStateTiming")]
		public enum Timing
		{
            /// <summary>
            /// Because awake takes 0, turnEnd is 1 and turnStart is 2 here, unlike the other Timing
            /// enums where turnEnd is 0.
            /// </summary>
            awake,
			turnEnd,
			turnStart,
			max
		};
		public List<int> stateIdList;
		public Timing procTiming;
	}

	public class OpInPremium {
		public List<int> premIdList;
	}

	public class OpInJobSkill {
		public List<int> jobSkillIdList;
	}

	public class OpInAnswerSpeed {
		[System.Xml.Serialization.XmlType("OpInAnswerSpeedComp")]
		public enum Comp
		{
			equal,
			els,
			max
		};
		[System.Xml.Serialization.XmlType("OpInAnswerSpeedTiming")]
		public enum Timing
		{
			turnEnd,
			turnStart,
			attackEntry,
			max
		};
		public Comp compType;
		public int speed;
		public Timing procTiming;
	}

	public class OpInMemento {
		[System.Xml.Serialization.XmlType("OpInMementoTiming")]
		public enum Timing
		{
			turnEnd,
			turnStart,
			max
		};
		public Define.eMemento compType;
		public Timing procTiming;
	}

	public class OpInMonsterNum {
		[System.Xml.Serialization.XmlType("OpInMonsterNumComp")]
		public enum Comp
		{
			over,
			under,
			equal,
			max
		};
		[System.Xml.Serialization.XmlType("OpInMonsterNumTiming")]
		public enum Timing
		{
			turnEnd,
			turnStart,
			dead,
			max
		};
		public int num;
		public Comp compType;
		public Timing procTiming;
	}

	/// <summary>
	/// Pairs an input condition (inId, inScript, inData) with an output action (outId, outScript,
	/// outData). There is no constructor, so inData, outData and the three id lists stay null until
	/// they are assigned.
	/// </summary>
	public class CharaOperation {
		public int masterId;
		public Define.eCharaOpIn inId;
		public string inScript;
		public OperationDataIn inData;
		public Define.eCharaOpOut outId;
		public string outScript;
		public OperationDataOut outData;
		public int validNum;
		public int validNumMax;
		public int playCount;
		public string lockScript;
		public List<int> lockOpIdList;
		public string unlockScript;
		public List<int> unlockOpIdList;
		public string overrideScript;
		public List<int> overrideOpIdList;
		public int continueLock;
		public bool resumeActive;
	}

	public class OpOutAttack {
		public int damage;
		public bool isFirst;
		public int attackNum;
		public AttackType attackType;
		public int messageId;
		/// <summary>
		/// none is -1, so single is 0 and multi is 1.
		/// </summary>
		public enum AttackType
		{
			none = -1,
			single,
			multi
		};
	}

	public class OpOutAbility {
		public int abilityId;
		public Target targetType;
		public int targetNo;
		public bool isFirst;
		public int deadTarget;
		public int entryMsg;

		/// <summary>
		/// Every numeric field starts at -1 and targetType starts at player, which is 0.
		/// </summary>
		public OpOutAbility()
		{
			abilityId = -1;
			targetType = Target.player;
			targetNo = -1;
			isFirst = false;
			deadTarget = -1;
			entryMsg = -1;
		}

		public enum Target
		{
			player,
			enemy,
			nearDeath,
			self,
			counter,
			invocation,
			max
		};
	}

	public class OpOutMorph {
		public int id;
		public Type animType;
		public int msgBefore;
		public int msgAfter;
		public ResetType resetType;
		public int hpType;
		public AbilityType abilityType;
		public BuffType buffType;
		public int dir;
		[System.Xml.Serialization.XmlType("OpOutMorphType")]
		public enum Type
		{
			normal,
			quick,
			revivalIn,
			revival,
			outLeft,	// 抜け
			max
		};
		public enum ResetType
		{
			none,
			player,
			all,
			max
		};
		public enum BuffType
		{
			hold,
			reset,
			max
		};
		public enum AbilityType
		{
			hold,
			reset,
			max
		};
	}

	public class OpOutRevival {
		public int animId;
		public int messageId;
		public int hpRate;
	}

	public class OpOutParam {
		public Type type;
		public int arg1;
		[System.Xml.Serialization.XmlType("OpOutParamType")]
		public enum Type
		{
			immortal,
			animDamage,
			animAttack,
			immortalNum,
			max
		};
		/// <summary>
		/// Several members share values: immortal_Off, animDamage_Default and animAttack_Default
		/// are all 0, and animDamage_Stop and animAttack_flash are both 1. max follows
		/// animAttack_flash, so it equals 2.
		/// </summary>
		public enum eArg
		{
			immortal_Off = 0,
			immortal_AllOff = -2,
			animDamage_Default = 0,
			animDamage_Stop = 1,
			animAttack_Default = 0,
			animAttack_flash = 1,
			max
		};
	}

	public class RevivalArg {
		public int animId;
		public int messageId;
		public float hpRate;

		/// <summary>
		/// hpRate here is a float that starts at 1.0, while OpOutRevival stores an int hpRate.
		/// messageId starts at -1 here but at 0 in OpOutRevival.
		/// </summary>
		public RevivalArg()
		{
			animId = 0;
			messageId = -1;
			hpRate = 1.0f;
		}
	}

	public class OpOutAbilitySp {
		public Type type;
		public int abilityId;
		public int arg1;
		public int arg2;
		public int arg3;
		/// <summary>
		/// type starts at max, which is 1, because ODive is the only other member; every id and
		/// argument starts at -1.
		/// </summary>
		public OpOutAbilitySp()
		{
			type = Type.max;
			abilityId = -1;
			arg1 = -1;
			arg2 = -1;
			arg3 = -1;
		}

		[System.Xml.Serialization.XmlType("OpOutAbilitySpType")]
		public enum Type
		{
			ODive,
			max
		};
	}

	public class OpOutResetOP {
		public Type targetType;
		public int targetId;
		public bool isEntry;
		public bool isTurn;
		public bool isValidNum;
		public bool isPlayNum;

		/// <summary>
		/// targetType starts at max, which is 2, and all four reset flags start false.
		/// </summary>
		public OpOutResetOP()
		{
			targetType = Type.max;
			targetId = -1;
			isEntry = false;
			isTurn = false;
			isValidNum = false;
			isPlayNum = false;
		}
		
		[System.Xml.Serialization.XmlType("OpOutResetOPType")]
		public enum Type
		{
			opId,
			outId,
			max
		};
	}
	
	public class OpOutSelfDamage {
		public int targetId;
		public int damage;

		public OpOutSelfDamage()
		{
			targetId = -1;
			damage = 0;
		}
	}

	public class OpOutMovePosition {
		public int posId;
		
		public OpOutMovePosition()
		{
			posId = -1;
		}
	}

	/// <summary>
	/// Each condition field stays null unless it is filled, so one operation may carry any subset
	/// of them.
	/// </summary>
	public class OperationDataIn {
		public OpInHp hp;
		public OpInTurn turn;
		public OpInDamage damage;
		public OpInBreakNum breakNum;
		public OpInState state;
		public OpInPremium premium;
		public OpInJobSkill jobSkill;
		public OpInAnswerSpeed answer;
		public OpInMemento memento;
		public OpInMonsterNum monsterNum;
		public OpInBattleStart battleStart;

		public OperationDataIn() {
			hp = null;
			turn = null;
			damage = null;
			breakNum = null;
			state = null;
			premium = null;
			jobSkill = null;
			answer = null;
			memento = null;
			monsterNum = null;
			battleStart = null;
		}
	}

	public class OperationDataOut {
		public OpOutAttack attack;
		public OpOutAbility ability;
		public OpOutMorph morph;
		public OpOutRevival revival;
		public OpOutParam param;
		public OpOutAbilitySp abilitySp;
		public OpOutResetOP resetOp;
		public OpOutSelfDamage selfDamage;
		public OpOutMovePosition movePosition;
		
		/// <summary>
		/// As with the input side, each action stays null until assigned.
		/// </summary>
		public OperationDataOut() {
			attack = null;
			ability = null;
			morph = null;
			revival = null;
			param = null;
			abilitySp = null;
			resetOp = null;
			selfDamage = null;
			movePosition = null;
		}
	}

	public class EnemyOperationWork {
		public int immortalOpIndex;
		public int animDamageOpIndex;
		public int animAttackOpIndex;
		public int playAbiNo;
		/// <summary>
		/// All four indices start at -1.
		/// </summary>
		public EnemyOperationWork()
		{
			immortalOpIndex = -1;
			animDamageOpIndex = -1;
			animAttackOpIndex = -1;
			playAbiNo = -1;
		}
	}

	public class DropData {
		public int gil;
		public int exp;
		public Define.eDrop drop;
		public Define.eElement element;
		public int elementNum;
		public string itemName;
		public int itemType;
		public int itemId;
		public int itemNum;

		/// <summary>
		/// itemType and itemId start at -1 and itemNum at 0; gil, exp and the other fields keep
		/// their zero defaults.
		/// </summary>
		public DropData()
		{
			itemType = -1;
			itemId = -1;
			itemNum = 0;
		}
	}

	public class SkillBonus {
		public int strUp;
		public int strRate;
		public int intRate;
		public int damageRate;
		public int guardRate;
		public int skillTurn;
		public int skillPlayCnt;
		public int skillQuest;
		public bool singExtension;

		public SkillBonus()
		{
			strUp = 0;
			strRate = 0;
			damageRate = 0;
			guardRate = 0;
			skillTurn = 0;
			skillPlayCnt = 0;
			skillQuest = 0;
			singExtension = false;
		}
	}

	public class MementoParam {
		public int str;
		public int inte;
		public int agi;
		public int luk;
		public int def;
		public int mdef;
		public int damageUp;
		public int damageDown;
		public float strMul;
		public float whiteMul;
		public int whiteStar;
		public float blackMul;
		public float summonMul;
		public int evasion;
		public int critical;
		public int physicalUp;	// 物理ダメージ受信増加％
		public int magicUp;		// 魔法ダメージ受信増加％
		public int healRate;
		public int limit;

		public MementoParam()
		{
			Initialize();
		}

		/// <summary>
		/// Sets every field to zero, so the same instance can be reused without building a new one.
		/// </summary>
		public void Initialize()
		{
			str = 0;
			inte = 0;
			agi = 0;
			luk = 0;
			def = 0;
			mdef = 0;
			damageUp = 0;
			damageDown = 0;
			strMul = 0.0f;
			whiteMul = 0.0f;
			whiteStar = 0;
			blackMul = 0.0f;
			summonMul = 0.0f;
			evasion = 0;
			critical = 0;
			physicalUp = 0;
			magicUp = 0;
			healRate = 0;
			limit = 0;
		}
	}

	public class CharaStatus {
		public bool enable;
		public string id;	// ユニークID
		public int cid;	// UnitクラスのcId
		public int masterId;
		public string name;
		public int jobId = -2;// 新タグ用 初期はセットされない状態にする
		public int lv;
		public int ofNum;
		public float hp;
		public float maxHp;
		public float baseStr;
		public float baseInt;
		public float strength;
		public float intelligence;
		public float agility;
		public float luck;
		public int critical = 0;	// 会心の一撃確率
		public int avoid = 0;	//回避数
		public bool isNotavoid;
		public float catchOutNum;
		public float strMul;
		public float intMul;
		public bool isFly;	// 空中状態
		public bool isDebuffCut;	// 弱体を受けない全力解放中
		public bool isDeath;
		public bool isRatioDamage;	// 残りHPゲージ割合攻撃
		public int atkTimingParam;
		public int breakReflection;	// ブレイク時の反映タイミング
		public int hitDown;
		public int flyBonus;
		public int[] atkAttribute;
		public int nonAttributeResist;
		public int[] resistAttribute;
		public int[] weakAttribute;
		public int[] attrPriority; // 攻撃属性優先度（その属性に精通している度合い）
		public int[] buffAttribute;
		public int[] skillAttribute;
		public int premAttrFly;
		public bool skillAttrFly;
		public bool isMagicSword;
		public bool isSkillElement;
		public string protectData;	// かばうステータスマスタ値転送用
		public float intAttackMul;	// スロットデータ[攻撃時効果 Int値倍率※、回復時効果 Int値倍率※]
		public float intRecoveryMul;// スロットデータ[攻撃時効果 Int値倍率※、回復時効果 Int値倍率※]
		public float intSummonMul;	// スロットデータ[召喚時・ジョブスキル効果 Int値倍率※]
		public int gradeRec;
		public bool isCltSkip;
		public bool isCritical;
		public bool isDebuffGrant;
		public bool isTransForm;
		public bool[] protect;
		public int addElement;

		public MementoParam mementoParam;
		public LeaderSkillData leaderSkillData;
		public CharaSkillData skillData;
		public PremiumSkillData premiumData;
		public SkillBonus skillBonus;
		public CharaEquipData equipMainWeapon;
		public CharaAbilityData[] abilityData;	// 4つ用意
		public DropData dropData;
		public List<CharaOperation> operationData;
		public EnemyOperationWork operationWork;

		public float damageRate;
		public float atk;
		public float atkBuffRate;
		public float atkEnCourageRate;
		public float mgcBuffRate;
		public float premDamageRate;
		public float abilityDamageRate;
		public float healDamageUpRate;

		public float def;
		public float defOpt;
		public float defRate;
		public int defBuffNum;
		public float debuffRate;
		public bool defSkip;
		public float defCut;
		public float receivePhysicalUp;
		public float mdef;
		public float mdefRate;
		public int mdefBuffNum;
		public float mdefBuffRate;
		public bool mdefSkip;
		public float mdefCut;
		public float receiveMagicUp;
		public float catchOut;
		public float sortieParam;
		public float summonBonus;
		public float allAttribute;
		public float atkNoAttribute;
		public float mgcNoAttribute;
		public int luckBuffNum;
		public bool isCriticalDown;
		public float criticalBonus;
		public float luckPremBonus;
		public float defMdefUpRate;
		public int stateGrapType;
		public Define.eDamageType damageType;
		public float tagDebuffUpRate;
		public float tagMdefEraseUpRate;
		public List<int> attackAddition;
		public int premLsUp;

		public float actCount;
		public float actInterval;
		public int actOfs;
		public int attackArea;
		public int attackCharge;
		public int invocCount;

		public int weaponType; // masterの必要な装備タイプ
		public int weaponId;

		public int[] abilityCnt;
		public int abilityMag;

		public int atkGid;
		public int kind;
		public int gsize;
		public int csize;
		public float scale;
		public int actParam0;
		public int actParam1;
		public int actParam2;
		public string addOperation = null;
		public int dispOfsY = 0;
		public Vector3 abiOfs = Vector3.zero;
		public int damageLimit;
		public int physicalLimit;
		public int magicLimit;
		public int premLimit;
		public int cheatingRate;

		public StateEffect[] stateEffect; // マニアックアビリティ状態異常格納用
		public CharaEquipData[] equipItem; // 装備ステータスマスタ値転送用

		public CharaStatus()
		{
			Initialize();
		}

		/// <summary>
		/// Resets only the fields listed here. Others, such as name, id, lv, maxHp, strength,
		/// agility and luck, keep their previous values when an existing instance is reinitialized.
		/// Every nested object and array is rebuilt, so references taken before the call still
		/// point to the old objects.
		/// </summary>
		public void Initialize()
		{
			enable = false;
			jobId = -2;
			cid = -1;
			masterId = -1;
			hp = 0.0f;
			atk = 0.0f;
			// The rate fields start at 1.0, while def, mdef and most buff counters start at 0.
			damageRate = 1.0f;
			atkBuffRate = 1.0f;
			mgcBuffRate = 1.0f;
			premDamageRate = 1.0f;
			abilityDamageRate = 1.0f;
			def = 0.0f;
			defOpt = 0.0f;
			defSkip = false;
			defCut = 1.0f;
			mdef = 0.0f;
			mdefSkip = false;
			mdefCut = 1.0f;
			hitDown = 0;
			damageType = Define.eDamageType.normal;
			actCount = 0.0f;
			abilityCnt = new int[4];
			attackArea = 0;
			weaponType = 0;
			weaponId = 0;
			isFly = false;
			isDebuffCut = false;
			isDeath = false;
			attackAddition = new List<int>();
			debuffRate = 0.0f;
			defBuffNum = 0;
			mdefBuffRate = 0.0f;
			mdefBuffNum = 0;
			tagDebuffUpRate = 0.0f;
			summonBonus = 1.0f;
			catchOut = 0.0f;
			receivePhysicalUp = 1.0f;
			receiveMagicUp = 1.0f;
			intAttackMul = 1.0f;
			intRecoveryMul = 1.0f;
			intSummonMul = 1.0f;
			gradeRec = 0;
			atkGid = 0;
			kind = 0;
			critical = 0;
			avoid = 0;
			actParam0 = 0;
			actParam1 = 0;
			breakReflection = 0;
			isDebuffGrant = false;
			dispOfsY = 0;
			abiOfs = Vector3.zero;
			isTransForm = false;
			// addElement starts at -1, unlike most other integer fields here, which start at 0.
			addElement = -1;
			criticalBonus = 1.0f;
			luckPremBonus = 1.0f;
			
			equipMainWeapon = new CharaEquipData();
			AttributeInit();
			mementoParam = new MementoParam();

			//リーダースキル関連の初期化
			leaderSkillData = new LeaderSkillData();

			//キャラクタスキル初期化 マニアックアビリティ、エレメントアビリティ、会心の一撃アビリティ
			skillData = new CharaSkillData();
			skillBonus = new SkillBonus();
			
			premiumData = new PremiumSkillData();
			
			// Each of the four slots gets its own CharaAbilityData, which in turn builds its own
			// CommandAbilityData.
			abilityData = new CharaAbilityData[4];
			for(int i=0; i < 4; ++i) {
		        abilityData[i] = new CharaAbilityData();
			}

			isMagicSword = false;
			isSkillElement = false;
			
			// Unlike abilityData, this array only holds references, so all nine entries stay null
			// until they are assigned.
			stateEffect = new StateEffect[9]; // マニアックアビリティ状態異常格納用
			
			dropData = new DropData();
			dropData.itemType = -1;
			dropData.itemId = -1;
			
			// Only damageLimit gets a nonzero default; physicalLimit, magicLimit and premLimit
			// start at 0.
			damageLimit = 9999;
			physicalLimit = 0;
			magicLimit = 0;
			premLimit = 0;
			cheatingRate = 0;
			
			// All 17 protect flags start false.
			protect = new bool[17];
			atkNoAttribute = 0.0f;
			mgcNoAttribute = 0.0f;
			premLsUp = 0;
		}
		
		/// <summary>
		/// This is a shallow copy: arrays such as atkAttribute, abilityData and protect, the
		/// attackAddition list, and objects such as mementoParam are shared with the original.
		/// Calling Initialize on the clone gives the clone new objects and leaves the original
		/// intact. Writing through a shared reference, such as clone.abilityData[0].data, changes
		/// both.
		/// </summary>
		public CharaStatus Clone()
		{
			return (CharaStatus)this.MemberwiseClone();
		}
		
		/// <summary>
		/// Builds new arrays, each with eight slots except buffAttribute, which has nine. The loop
		/// covers indices 0..7, so buffAttribute[8] keeps the 0 it received when the array was
		/// created.
		/// </summary>
		public void AttributeInit()
		{
			flyBonus = 0;
			atkAttribute = new int[8];
			resistAttribute = new int[8];
			weakAttribute = new int[8];
			attrPriority = new int[8];
			buffAttribute = new int[9];
			skillAttribute = new int[8];
			
			skillAttrFly = false;
			premAttrFly = 0;
			
			for(int i=0; i < 8; ++i) {
				atkAttribute[i] = 0;
				resistAttribute[i] = 0;
				weakAttribute[i] = 0;
				attrPriority[i] = 0;
				buffAttribute[i] = 0;
				skillAttribute[i] = 0;
			}
			nonAttributeResist = 0;
			
		}
	}

	/// <summary>
	/// Stays null until PlayerWorkInit or other code assigns it. Both bonus methods index it from 0
	/// to 4 without a null check.
	/// </summary>
	public static CharaStatus[] player = null;

	public class SupportStatus {
		public bool enable;
		public int cid;
		public int lv;
		public int skillId;
		public int num;
		public int param0;
		public int param1;

		/// <summary>
		/// cid starts at -1 and lv at 1; skillId, num and the two params start at 0.
		/// </summary>
		public SupportStatus()
		{
			enable = false;
			cid = -1;
			lv = 1;
		}
	}
	public static SupportStatus[] support = null;

	public class StateEffect {
		public bool enable;
		public int id;
		public int turn;
		public int count;
		public Define.eAbilityEffectType effectType;
		public float effectValue;
		public float effectValue2;
		public Define.eAbilityType abiType;
		public int masterId;
		public int charaId = -1;
		public bool isExtension;
		public int option;

		public StateEffect() {
			Initialize();
		}

		/// <summary>
		/// Resets enable, id, turn, charaId, isExtension and option only. count, effectType, both
		/// effect values, abiType and masterId keep their previous values when an instance is
		/// reused.
		/// </summary>
		public void Initialize()
		{
			enable = false;
			id = 0;
			turn = 0;
			charaId = -1;
			isExtension = false;
			option = 0;
		}
	}

	public class GuestData {
		public bool enable;
		public string name;
		public int rank;
		public GuestData(){}
	}

	/// <summary>
	/// Nothing in this class creates the enemy array; it stays null until it is assigned elsewhere.
	/// </summary>
	public static CharaStatus[] enemy = null;
	public static GuestData guestData = null;
	public static float cameraOrthographicSize = 0.0f;

	public static bool debugTutorialSkip = false;

	public static bool menuEnable = false;

	public static Vector3 battleFieldCenter = new Vector3(0, 280, 0);

	public static bool isBasicAttack = true;

	/// <summary>
	/// Truncates each enabled member's agility to an int before adding it, so 20.7 counts as 20. It
	/// then passes the sum through LeaderSkill.GetCalcParam with the agility-up entry. A result
	/// below 60 gives 0. Otherwise the bonus is (val - 60) / 40 + 1, so 60 gives 1.0, 100 gives 2.0
	/// and 59 gives 0, a jump from 0 straight to 1 at the threshold.
	/// </summary>
	public static float GetBattleAgilityBonus()
	{
		float val = 0.0f;

		// Expects player to hold at least five entries: a null array throws
		// NullReferenceException, and fewer entries throws IndexOutOfRangeException.
		for(int i=0; i < 5; ++i) {
			if(!player[i].enable) continue;
			val += (int)player[i].agility;
		}
		val = LeaderSkill.GetCalcParam(Define.eLeaderSkillOut.lo004_AgiUp, val);

		if(val < 60.0f) return 0.0f;
		return (((val - 60) / 40) + 1);
	}

	/// <summary>
	/// Works the same way as the agility bonus, but uses the luck-up entry and a divisor of 45, and
	/// truncates the result to an int. A total of 104 gives (44 / 45) + 1 = 1.97, which becomes 1,
	/// while 105 gives 2 and 150 gives 3.
	/// </summary>
	public static int GetBattleLuckBonus()
	{
		float val = 0.0f;
		for(int i=0; i < 5; ++i) {
			if(!player[i].enable) continue;
			val += (int)player[i].luck;
		}
		val = LeaderSkill.GetCalcParam(Define.eLeaderSkillOut.lo005_LukUp, val);

		if(val < 60.0f) return 0;
		return (int)(((val - 60) / 45) + 1);
	}

	/// <summary>
	/// Creates each array only when it is still null, so calling this again keeps existing player
	/// and support data instead of resetting it. Fresh slots start with enable false, so both bonus
	/// methods skip them until they are set up.
	/// </summary>
	public static void PlayerWorkInit()
	{
		if(player == null) {
			player = new CharaStatus[5];
			for(int i=0; i < 5; ++i) {
				player[i] = new CharaStatus();
			}
		}
		if(support == null) {
			support = new SupportStatus[5];
			for(int i=0; i < 5; ++i) {
				support[i] = new SupportStatus();
			}
		}
	}
}
