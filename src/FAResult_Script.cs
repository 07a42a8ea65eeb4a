/*
 * Fills a result panel from static values that callers set before the scene opens. Start sets the
 * title from ResultType and picks one display: dispCreated for EX fusion and EX alchemy, dispItem
 * with AlchemyTarget for alchemy, and dispCharacter with FusionTarget for every other type. Each
 * display finds child objects by name and writes before-and-after lines through setLine. pushOK
 * closes the overlay and returns to the party menu, and for newly created results it asks that
 * menu to show their details.
 */
using UnityEngine;

/// <summary>
/// 強化(フュージョン)・練成(錬金)の結果画面。メニュー上乗せシーン"Menu_Fusion"のルートにあり、
/// 実行前に控えた値(ResultBefore～)と実行後の対象を並べて表示する
/// </summary>
public class FAResult_Script : MonoBehaviour
{
	/// <summary>
	/// The enum order must match TitleText, which Start indexes by the enum's value.
	/// </summary>
	public enum FAResultType
	{
		Fusion,
		FusionEx,
		Alchemy,
		AlchemySp,
		SkillFusion,
		OverFusion,
		PremiumSkillFusion,
		PlusFusion,
		PlusFusionOverLimit,
	}

	// 結果の種類
	public static FAResultType ResultType { get; set; }
	// 対象のマスターID(作成物ならその ID)
	public static int ResultID { get; set; }
	// 練成対象の種類
	public static MasterData.SlotItemKind ResultKind { get; set; }
	// 実行前の値
	public static int ResultBeforeExp { get; set; }
	public static int ResultBeforeLv { get; set; }
	public static int ResultBeforeHP { get; set; }
	public static int ResultBeforeStr { get; set; }
	public static int ResultBeforeInt { get; set; }
	public static int ResultBeforeAgi { get; set; }
	public static int ResultBeforeLuk { get; set; }
	public static int ResultBeforeDef { get; set; }
	public static int ResultBeforeMdef { get; set; }
	public static int ResultBeforeCharge { get; set; }
	// スキル再生成で付いたスキル
	public static int MixSkillID { get; set; }
	// 大成功か
	public static bool IsExcellent { get; set; }

	/// <summary>
	/// One title per FAResultType, in enum order. For example, OverFusion (5) shows the sixth
	/// entry.
	/// </summary>
	private static readonly string[] TitleText = { "レベルアップ", "EXフュージョン", "錬金", "EX錬金", "スキルフュージョン", "オーバーフュージョン", "スキル習得", "プラスアップ", "プラスアップ上限解放" };

	void Start()
	{
		transform.Find("Title").GetComponent<UILabel>().text = TitleText[(int)ResultType];
		// The excellent mark shows only for a skill fusion marked IsExcellent.
		transform.Find("Excellent").gameObject.SetActive(IsExcellent && ResultType == FAResultType.SkillFusion);

		switch (ResultType)
		{
		case FAResultType.FusionEx:
		case FAResultType.AlchemySp:
			dispCreated();
			break;
		case FAResultType.Alchemy:
			dispItem(Menu_PartyScript.AlchemyTarget);
			break;
		default:
			dispCharacter(Menu_PartyScript.FusionTarget);
			break;
		}
	}

	/// <summary>
	/// メモリアの強化結果(実行前→実行後)
	/// </summary>
	void dispCharacter(u_character chara)
	{
		setName(chara.getUnitData().Name);
		// オーバーフュージョンは突破段階
		setLine("Lv", ResultBeforeLv, ResultType == FAResultType.OverFusion ? chara.OverFusionNum : chara.Lv);
		setLine("HP", ResultBeforeHP, chara.getStatus(u_character.Status.HP, u_character.GetArea.ALL));
		setLine("Str", ResultBeforeStr, chara.getStatus(u_character.Status.STR, u_character.GetArea.ALL));
		setLine("Int", ResultBeforeInt, chara.getStatus(u_character.Status.INT, u_character.GetArea.ALL));
		setLine("Agi", ResultBeforeAgi, chara.getStatus(u_character.Status.AGI, u_character.GetArea.ALL));
		setLine("Luk", ResultBeforeLuk, chara.getStatus(u_character.Status.LUK, u_character.GetArea.ALL));
		setLine("Def", ResultBeforeDef, chara.Def);
		setLine("Mdef", ResultBeforeMdef, chara.Mdef);
		// Characters have no charge value, so that row is hidden.
		transform.Find("Charge").gameObject.SetActive(false);
		UILabel skill = transform.Find("Skill").GetComponent<UILabel>();
		// The skill name appears only for premium skill fusion; other types leave it blank.
		m_unit_premium_skill premium = ResultType == FAResultType.PremiumSkillFusion ? chara.getPremiumSkillData() : null;
		skill.text = premium != null ? premium.Name : string.Empty;
	}

	/// <summary>
	/// 装備・アイテムの練成結果(実行前→実行後)
	/// </summary>
	void dispItem(u_item item)
	{
		setName(item.getItemName());
		setLine("Lv", ResultBeforeLv, item.Lv);
		setLine("HP", ResultBeforeHP, item.Hp);
		setLine("Str", ResultBeforeStr, item.Str);
		setLine("Int", ResultBeforeInt, item.Int);
		setLine("Agi", ResultBeforeAgi, item.Agi);
		setLine("Luk", ResultBeforeLuk, item.Luk);
		setLine("Def", ResultBeforeDef, item.Def);
		setLine("Mdef", ResultBeforeMdef, item.Mdef);
		setLine("Charge", ResultBeforeCharge, item.getChargeCount());
		transform.Find("Skill").GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// 新しく作られたもの(EXフュージョン・EX錬金)
	/// </summary>
	void dispCreated()
	{
		string name;
		// A FusionEx ID missing from the character data falls through to the ResultKind lookup.
		if (ResultType == FAResultType.FusionEx && MasterData.UnitCharacterData.ContainsKey(ResultID))
		{
			name = MasterData.UnitCharacterData[ResultID].Name;
		}
		else
		{
			switch (ResultKind)
			{
			case MasterData.SlotItemKind.Weapon: name = MasterData.UnitWeaponData[ResultID].Name; break;
			case MasterData.SlotItemKind.Ability: name = MasterData.UnitAbilityData[ResultID].Name; break;
			case MasterData.SlotItemKind.MaterialObject: name = MasterData.UnitMaterialData[ResultID].Name; break;
			case MasterData.SlotItemKind.Stock: name = MasterData.UnitStockData[ResultID].Name; break;
			// Unlisted kinds leave the name blank.
			default: name = string.Empty; break;
			}
		}
		setName(name);
		// Created results show only the name, with every stat row hidden.
		foreach (string line in new[] { "Lv", "HP", "Str", "Int", "Agi", "Luk", "Def", "Mdef", "Charge" })
		{
			transform.Find(line).gameObject.SetActive(false);
		}
		transform.Find("Skill").GetComponent<UILabel>().text = string.Empty;
	}

	void setName(string name)
	{
		transform.Find("Name").GetComponent<UILabel>().text = name;
	}

	void setLine(string line, int before, int after)
	{
		GameObject obj = transform.Find(line).gameObject;
		obj.SetActive(true);
		// 上がった値は緑で
		obj.GetComponent<UILabel>().text = after > before ? string.Format("{0} → [00FF00]{1}[-]", before, after) : string.Format("{0} → {1}", before, after);
	}

	/// <summary>
	/// 結果を閉じてメニューに戻る:新しく作ったものはその詳細を、それ以外はパーティーのトップを開く
	/// </summary>
	void pushOK()
	{
		SoundDrv.PlaySe("se1001");
		switch (ResultType)
		{
		case FAResultType.FusionEx:
			// New results close the overlay and ask the party menu to show the created item's
			// details.
			DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(Menu_PartyScript.MenuPartyScriptObject, "dispAfterFusionData");
			break;
		case FAResultType.AlchemySp:
			DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(Menu_PartyScript.MenuPartyScriptObject, "dispAfterAlchemyData");
			break;
		default:
			// Every other type clears the overlay without a callback and opens the party top menu.
			DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(null, null);
			MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPartyTopMenu", null, true, true);
			break;
		}
	}
}
