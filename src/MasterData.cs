/*
 * Holds master tables as public static fields filled by reflection from a server reply. setMaster
 * matches each reply key to a field name, and makeTable builds the field's shape: a keyed
 * Dictionary, a List or a single record. makeRecord creates each record either through a
 * constructor taking the row or by copying columns into same-named members; findColumn matches
 * those columns in snake_case. convert coerces every value to its member's type and recurses for
 * lists and nested rows. updateBattleMaster merges battle tables into the existing ones instead of
 * replacing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// マスターデータ
/// 通信で受け取ったテーブル(returnData[テーブル名] = 行の配列)を、Asset_fetchと同じく1行ずつレコードにして保持する。
/// テーブル名は下のフィールド名、列名はレコードのプロパティ名をスネークケースにしたもの(AssetRocation → asset_rocation)。
/// </summary>
public class MasterData
{
	/// <summary>
	/// None is -1, so Weapon starts at 0 and the rest count up to Stock = 4.
	/// </summary>
	public enum SlotItemKind
	{
		None = -1,
		Weapon = 0,
		Equip,
		Ability,
		MaterialObject,
		Stock,
	}

	/// <summary>
	/// The numbers are explicit and not contiguous: nothing is defined for 8 or for 10 through 20,
	/// yet convert's Enum.ToObject would still produce such a value without a name.
	/// </summary>
	public enum RecipeItemKind
	{
		None = 0,
		Character = 1,
		Weapon = 2,
		Equip = 3,
		Ability = 4,
		Drop = 5,
		Class = 6,
		Money = 7,
		MaterialObject = 9,
		Stock = 21,
	}

	public enum UnitKind
	{
		Weapon = 0,
		Equip,
		Ability,
		MAT,
	}

	/// <summary>
	/// The type of each field decides what makeTable builds. A Dictionary is keyed by the record's
	/// Id unless KeyName names another member, a List keeps row order, and any other type holds one
	/// record. A field stays null until a reply containing its name arrives.
	/// </summary>
	public static Dictionary<int, m_asset> AssetData;
	public static Dictionary<int, m_unit_character> UnitCharacterData;
	public static Dictionary<int, m_unit_weapon> UnitWeaponData;
	public static Dictionary<int, m_unit_ability> UnitAbilityData;
	public static Dictionary<int, m_unit_material> UnitMaterialData;
	public static Dictionary<int, m_unit_stock> UnitStockData;
	public static Dictionary<int, m_unit_job_skill> UnitJobSkillData;
	public static Dictionary<int, m_unit_job_skill_bluemagic> UnitJobSkillBlueMagicData;
	public static Dictionary<int, m_unit_job_skill_change> UnitJobSkillChangeData;
	public static Dictionary<int, m_unit_premium_skill> UnitPremiumSkill;
	public static Dictionary<int, m_unit_premium_adversity> UnitPremiumAdversity;
	public static Dictionary<int, m_unit_premium_break> UnitPremiumBreak;
	public static Dictionary<int, m_unit_premium_cosmos> UnitPremiumCosmos;
	public static Dictionary<int, m_unit_premium_debuff> UnitPremiumDebuff;
	public static Dictionary<int, m_unit_premium_num> UnitPremiumNum;
	public static Dictionary<int, m_unit_premium_status> UnitPremiumStatus;
	public static List<m_unit_leader_skill_replace_text> UnitPremiumSkillReplaceTextData;
	public static Dictionary<int, m_unit_leader_skill> UnitLeaderSkillData;
	public static Dictionary<int, m_unit_leader_skill_exp> UnitLeaderSkillExpData;
	public static Dictionary<int, m_unit_leader_skill_cosmos> UnitLeaderSkillCosmosData;
	public static Dictionary<int, m_unit_leader_skill_turn> UnitLeaderSkillTurnData;
	public static Dictionary<int, m_unit_leader_skill_enemy> UnitLeaderSkillEnemyData;
	public static Dictionary<int, m_unit_leader_skill_speed> UnitLeaderSkillSpeedData;
	public static Dictionary<int, m_unit_leader_skill_sortie> UnitLeaderSkillSortieData;
	public static Dictionary<int, m_unit_leader_skill_ability> UnitLeaderSkillAbilityData;
	public static List<m_unit_leader_skill_replace_text> UnitLeaderSkillReplaceTextData;
	public static Dictionary<int, m_unit_support_memoria> UnitSupportMemoria;
	public static Dictionary<int, m_unit_support_memoria_exp> UnitSupportMemoriaExp;
	public static Dictionary<int, m_unit_support_memoria_book> UnitSupportMemoriaBookData;
	public static Dictionary<int, m_unit_character_exp> UnitCharacterExpData;	// レベルごとの経験値カーブ(Id=レベル)
	public static Dictionary<int, m_unit_character_exp> UnitItemExpData;		// 武器・アビリティの経験値カーブ(Id=レベル)
	public static Dictionary<int, m_player_lv> PlayerLvData;
	public static Dictionary<int, m_unit_over_fusion> UnitOverFusionData;
	public static m_unit_plus_fusion PlusFusionData;
	public static Dictionary<int, m_unit_plus_fusion_overlimit> PlusFusionOverLimitData;
	public static Dictionary<int, m_unit_recipe> UnitCharacterRecipeData;
	public static Dictionary<int, m_unit_recipe> UnitWeaponRecipeData;
	public static Dictionary<int, m_unit_recipe> UnitAbilityRecipeData;
	public static Dictionary<int, m_unit_recipe> UnitMaterialRecipeData;
	public static Dictionary<int, m_unit_recipe> UnitStockRecipeData;
	public static Dictionary<int, m_recipe_fusion> RecipeFusionData;
	public static Dictionary<int, m_recipe_alchemy> RecipeAlchemyData;
	public static Dictionary<int, m_recipe_premium_skill> RecipePremiumSkillData;
	public static m_fusion_define FusionDefineData;
	public static Dictionary<int, m_unit_slot> UnitSlotData;
	public static Dictionary<int, m_unit_character_slot> UnitCharacterSlotData;
	public static Dictionary<int, m_unit_instrument> UnitInstrumentData;
	public static Dictionary<int, m_unit_throw> UnitThrowData;
	public static Dictionary<int, m_unit_preparation> UnitPreparationData;
	public static Dictionary<int, m_unit_attack_addition> UnitAttackAdditionData;
	public static Dictionary<int, m_unit_ability_memento_bonus> UnitAbilityMementoBonusData;
	public static Dictionary<int, m_unit_specialy> UnitSpecialyData;
	public static Dictionary<int, m_unit_quest_bonus> UnitQuestBonusData;
	public static Dictionary<int, m_unit_quest_bonus> UnitQuestBonusEndlessData;
	public static Dictionary<int, m_unit_monster> UnitMonsterData;
	public static Dictionary<int, m_unit_monster> UnitEndlessMonsterData;
	public static Dictionary<int, m_unit_monster> UnitChocoboMonsterData;
	public static Dictionary<int, m_unit_monster_operation> UnitMonsterOperationData;
	public static Dictionary<int, m_quest> QuestSData;
	public static Dictionary<int, m_quest> QuestRData;
	public static Dictionary<int, m_quest_battle> QuestBattleData;
	public static Dictionary<int, m_quest_battle> QuestBattleEndlessData;
	public static Dictionary<int, m_quest_battle> QuestBattleChocoboData;
	public static List<m_quest_mission> QuestMissionData;
	public static Dictionary<int, m_battle_monster_position> BattleMonsterPositionData;
	public static Dictionary<int, m_battle_memento> BattleMementoData;
	public static m_battle_break_gauge BattleBreakGaugeData;
	public static Dictionary<int, m_battle_msg> BattleMsgData;
	public static Dictionary<int, m_battle_pictlogica> BattlePictlogicaData;
	public static Dictionary<int, m_pictlogica> PictlogicaData;
	public static Dictionary<int, m_pict_ng_question> PictNgQuestionData;
	public static Dictionary<int, m_premium_gauge> PremiumGaugeData;
	public static Dictionary<int, m_premium_inheritance> PremiumInheritanceData;
	public static Dictionary<int, m_mystic_additional> MysticAdditionalData;
	public static Dictionary<int, m_mystic_status_up> MysticStatusUpData;
	public static Dictionary<int, m_player_title> PlayerTitle;
	/// <summary>
	/// This table is filled from a name-to-value object rather than from rows, through the
	/// key/value branch of makeTable.
	/// </summary>
	public static Dictionary<string, int> UseGemDefineData;
	public static m_user_default UserDefaultData;
	public static m_gilgamesh_define GilgameshDefineData;
	public static Dictionary<int, m_yakata> YakataData;
	public static List<m_exclusive> ExclusiveEventData;
	public static List<m_exclusive> ExclusiveLimited0Data;
	public static m_chocobo ChocoboEventData;
	public static Dictionary<int, m_unit_chocobo_item> ChocoboItemData;
	public static Dictionary<int, m_chocobo_item> ChocoboDropItemData;
	public static Dictionary<int, m_unit_chocobo_item_buff> ChocoboBuffItemData;
	public static Dictionary<int, m_chocobo_mission> ChocoboMissionData;
	public static Dictionary<int, m_chocobo_option> ChocoboOptionData;
	public static Dictionary<int, m_unit_chocobo_lv> ChocoboUnitExp;
	public static Dictionary<int, m_unit_chocobo_default_weapon> ChocoboWeaponData;

	// 行のキーがIdでないテーブル
	private static readonly Dictionary<string, string> KeyName = new Dictionary<string, string>
	{
		{ "UnitSupportMemoria", "Cid" },
		{ "UnitSupportMemoriaBookData", "Cid" },
		{ "PlayerLvData", "Lv" },
		{ "ChocoboUnitExp", "Lv" },
		{ "ChocoboWeaponData", "Category" },
		{ "ChocoboDropItemData", "id" },
		{ "PlusFusionOverLimitData", "Num" },
		{ "QuestSData", "Qid" },
		{ "QuestRData", "Qid" },
		{ "QuestBattleData", "Bid" },
		{ "QuestBattleEndlessData", "Bid" },
		{ "QuestBattleChocoboData", "Bid" },
	};

	/// <summary>
	/// マスター取得の返り値を各テーブルに入れる。返り値にないテーブルは前の内容のまま。
	/// </summary>
	public static void setMaster(Dictionary<string, object> data)
	{
		// Each key is looked up as a public static field of this class. Unknown keys are skipped,
		// and a matched field is replaced wholesale, not merged. Fields are assigned one by one,
		// so if a later table fails to convert, the earlier ones keep their new contents.
		foreach (KeyValuePair<string, object> pair in data)
		{
			FieldInfo field = typeof(MasterData).GetField(pair.Key, BindingFlags.Public | BindingFlags.Static);
			if (field == null)
			{
				continue;
			}
			field.SetValue(null, makeTable(field.FieldType, pair.Key, pair.Value));
		}
	}

	/// <summary>
	/// クエスト開始時に届く戦闘用マスター(クエストバトル・モンスター・行動)を差し替える。
	/// エンドレスではエンドレス用のテーブルに足す。
	/// </summary>
	public static void updateBattleMaster(Dictionary<string, object> data, bool is_endless)
	{
		if (data == null)
		{
			return;
		}
		if (data.ContainsKey("QuestBattleData"))
		{
			// The reply always uses the QuestBattleData key; is_endless only decides which table
			// it lands in. Rows are upserted by Bid, so a repeated Bid keeps the last row and
			// entries missing from the reply remain.
			Dictionary<int, m_quest_battle> table = is_endless ? QuestBattleEndlessData : QuestBattleData;
			if (table == null)
			{
				table = new Dictionary<int, m_quest_battle>();
			}
			// The rows must arrive as Dictionary<string, object>[]; any other collection type
			// fails the cast.
			foreach (Dictionary<string, object> row in (Dictionary<string, object>[])data["QuestBattleData"])
			{
				m_quest_battle battle = new m_quest_battle(row);
				table[battle.Bid] = battle;
			}
			if (is_endless) { QuestBattleEndlessData = table; } else { QuestBattleData = table; }
		}
		if (data.ContainsKey("UnitMonsterData"))
		{
			// Monsters are merged by Id the same way, into the endless or the normal table.
			Dictionary<int, m_unit_monster> table = is_endless ? UnitEndlessMonsterData : UnitMonsterData;
			if (table == null)
			{
				table = new Dictionary<int, m_unit_monster>();
			}
			foreach (Dictionary<string, object> row in (Dictionary<string, object>[])data["UnitMonsterData"])
			{
				m_unit_monster monster = new m_unit_monster(row);
				table[monster.Id] = monster;
			}
			if (is_endless) { UnitEndlessMonsterData = table; } else { UnitMonsterData = table; }
		}
		if (data.ContainsKey("UnitMonsterOperationData"))
		{
			// A single operation table is shared by both modes.
			if (UnitMonsterOperationData == null)
			{
				UnitMonsterOperationData = new Dictionary<int, m_unit_monster_operation>();
			}
			foreach (Dictionary<string, object> row in (Dictionary<string, object>[])data["UnitMonsterOperationData"])
			{
				m_unit_monster_operation operation = new m_unit_monster_operation(row);
				UnitMonsterOperationData[operation.Id] = operation;
			}
		}
	}

	/// <summary>
	/// キャラクターIDからグラフィックのGidを取る(ないときは0)
	/// </summary>
	public static int getCharacterGid(int id)
	{
		// Returns 0 both before the character table is loaded and for an unknown id.
		if (UnitCharacterData != null && UnitCharacterData.ContainsKey(id))
		{
			return UnitCharacterData[id].Gid;
		}
		return 0;
	}

	/// <summary>
	/// ギルガメッシュのマスターを全部取る
	/// </summary>
	public static List<m_unit_character> getAllGilgameshMaster()
	{
		// Keeps the records whose Cid equals Define.CID_GILGAMESH. An unloaded table yields an
		// empty list, never null.
		List<m_unit_character> list = new List<m_unit_character>();
		if (UnitCharacterData != null)
		{
			foreach (m_unit_character chara in UnitCharacterData.Values)
			{
				if (chara.Cid == Define.CID_GILGAMESH)
				{
					list.Add(chara);
				}
			}
		}
		return list;
	}

	//------------------------------------------------------------------
	// 行の読み込み
	//------------------------------------------------------------------
	private static object makeTable(Type type, string name, object value)
	{
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			Type[] args = type.GetGenericArguments();
			IDictionary table = (IDictionary)Activator.CreateInstance(type);
			// A keyed object rather than a list of rows is copied entry by entry, converting each
			// key and value to the dictionary's type arguments.
			if (value is IDictionary && !(value is Array))
			{
				// キーと値の表(UseGemDefineDataなど)
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					table[convert(entry.Key, args[0])] = convert(entry.Value, args[1]);
				}
				return table;
			}
			// ChocoboDropItemData is keyed by lowercase id because m_chocobo_item exposes id, and
			// getMember matches names exactly.
			string key = KeyName.ContainsKey(name) ? KeyName[name] : "Id";
			foreach (object row in (IEnumerable)value)
			{
				object record = makeRecord(args[1], (Dictionary<string, object>)row);
				// Rows go in through the indexer, so a duplicate key overwrites the earlier row
				// instead of throwing.
				table[convert(getMember(record, key), args[0])] = record;
			}
			return table;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			// List fields go through convert, which turns each row dictionary into a record via
			// makeRecord.
			return convert(value, type);
		}
		if (value is Array)
		{
			// 1行だけのテーブル
			foreach (object row in (IEnumerable)value)
			{
				// A single-record field takes only the first row of an array; an empty array gives
				// null.
				return makeRecord(type, (Dictionary<string, object>)row);
			}
			return null;
		}
		return makeRecord(type, (Dictionary<string, object>)value);
	}

	private static object makeRecord(Type type, Dictionary<string, object> row)
	{
		// A type with a constructor taking the row dictionary builds itself from the row, and the
		// member mapping below is skipped.
		ConstructorInfo ctor = type.GetConstructor(new Type[] { typeof(Dictionary<string, object>) });
		if (ctor != null)
		{
			return ctor.Invoke(new object[] { row });
		}
		// Otherwise a parameterless constructor is required. Columns with no matching member are
		// ignored, and members with no column keep their defaults.
		object record = Activator.CreateInstance(type);
		foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			object value;
			// Read-only and indexer properties are skipped here, as readonly fields are below.
			if (prop.CanWrite && prop.GetIndexParameters().Length == 0 && findColumn(row, prop.Name, out value))
			{
				prop.SetValue(record, convert(value, prop.PropertyType));
			}
		}
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object value;
			if (!field.IsInitOnly && findColumn(row, field.Name, out value))
			{
				field.SetValue(record, convert(value, field.FieldType));
			}
		}
		return record;
	}

	private static bool findColumn(Dictionary<string, object> row, string name, out object value)
	{
		// The snake_case form is tried before the exact name, so AssetRocation matches
		// asset_rocation first and AssetRocation second.
		if (row.TryGetValue(snakeCase(name), out value))
		{
			return true;
		}
		return row.TryGetValue(name, out value);
	}

	private static object getMember(object record, string name)
	{
		// A property wins over a field of the same name. A name matching neither makes GetField
		// return null, and the call throws.
		PropertyInfo prop = record.GetType().GetProperty(name);
		if (prop != null)
		{
			return prop.GetValue(record);
		}
		return record.GetType().GetField(name).GetValue(record);
	}

	private static string snakeCase(string name)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < name.Length; i++)
		{
			// An underscore goes before a capital that follows a lowercase letter or a digit, or
			// that ends a run of capitals before a lowercase letter. So NativeUserID gives
			// native_user_id, HPMax gives hp_max and Lv2Exp gives lv2_exp.
			if (char.IsUpper(name[i]) && i > 0 && name[i - 1] != '_' && (char.IsLower(name[i - 1]) || char.IsDigit(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
			{
				sb.Append('_');
			}
			sb.Append(char.ToLowerInvariant(name[i]));
		}
		return sb.ToString();
	}

	private static object convert(object value, Type type)
	{
		Type inner = Nullable.GetUnderlyingType(type);
		if (inner != null)
		{
			// For nullable targets an empty string counts as missing: int? from "" is null, and
			// from "7" it is 7.
			if (value == null || (value is string && (string)value == string.Empty))
			{
				return null;
			}
			return convert(value, inner);
		}
		if (value == null)
		{
			// A null value gives the type's default: 0 or false for value types, null otherwise.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		if (type == typeof(string))
		{
			return Convert.ToString(value);
		}
		if (type == typeof(bool))
		{
			// Booleans may come as bool or as a number, where any nonzero value is true; a string
			// such as "true" fails in Convert.ToInt32.
			return (value is bool) ? value : Convert.ToInt32(value) != 0;
		}
		if (type.IsEnum)
		{
			// Enums are read as numbers, so a name string fails to convert.
			return Enum.ToObject(type, Convert.ToInt32(value));
		}
		if (type == typeof(DateTime))
		{
			return Convert.ToDateTime(value);
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			// The invariant culture keeps "1.5" reading as 1.5 whatever the device locale.
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		// Arrays and List<T> share this path. string is tested first, so text is split on commas
		// rather than walked one character at a time.
		Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) ? type.GetGenericArguments()[0] : null;
		if (element != null)
		{
			List<object> items = new List<object>();
			if (value is string)
			{
				// "1,2,3" の形の列
				foreach (string item in ((string)value).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Empty pieces are dropped: "1,,3" yields two elements and "" yields an empty
					// collection.
					items.Add(convert(item, element));
				}
			}
			else
			{
				foreach (object item in (IEnumerable)value)
				{
					items.Add(convert(item, element));
				}
			}
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(items[i], i);
				}
				return array;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in items)
			{
				list.Add(item);
			}
			return list;
		}
		if (value is Dictionary<string, object>)
		{
			// Nested row dictionaries become records of the target type.
			return makeRecord(type, (Dictionary<string, object>)value);
		}
		// Anything else is returned unchanged, so a mismatched type surfaces only when SetValue
		// assigns it.
		return value;
	}
}
