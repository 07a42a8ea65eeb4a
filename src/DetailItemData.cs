/*
 * Fills one reusable item-detail popup and sizes it to fit what it shows. Each dispDetailData
 * overload first works out the display values from master data and, when given, the owned item:
 * name, icons, element flags, eight status values or percentages, level, restriction and
 * description. It then writes these into the serialized widgets and adds up a window height from
 * base values plus increments for description lines, buttons and the mystic block. It scales the
 * window sprites to that height and moves the bottom items to the new lower edge. The widgets and
 * their generated children persist between calls, so each call resets or destroys what an earlier
 * call changed. The ability overload wraps an ability record as an item and reuses the item path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every public widget reference below must be assigned on the prefab or in the scene; apart from
/// the window collider, the display methods use them without null checks.
/// </summary>
public class DetailItemData : MonoBehaviour
{
	/// <summary>
	/// Selects the buttons: None hides all three, OK shows the single button, YesNo shows the pair;
	/// the two visible cases also add ButtonHeight to the outer window height.
	/// </summary>
	public enum ButtonType
	{
		None,
		OK,
		YesNo
	}

	public UISprite Window;
	public UISprite DetailWindow;

	public UISprite Icon;
	public UISprite RareFrame;
	public UISprite CategoryIcon;
	public UILabel  Name;
	
	public GameObject FlyIcon;
	public UISprite  LimitCharIcon;
	public UISprite  LimitFrame;

	public UILabel Lv;
	public UILabel LvLimit;
	public UILabel LvMax;

	/// <summary>
	/// Parent of children named Attr0 to Attr7, each with Icon, Boost and Enchant children;
	/// Transform.Find returns null for a missing child, so the element loops fail on a prefab that
	/// lacks any of them.
	/// </summary>
	public GameObject AttributeRoot;

	/// <summary>
	/// Status rows in a fixed order (HP, Str, Int, Agi, Luk, Def, Mdef, Charge); each display
	/// method lists them in this order and indexes that list in parallel with its status and rate
	/// lists, so index 7 is the charge row.
	/// </summary>
	public GameObject HpRoot;
	public GameObject StrRoot;
	public GameObject IntRoot;
	public GameObject AgiRoot;
	public GameObject LukRoot;
	public GameObject DefRoot;
	public GameObject MdefRoot;
	public GameObject ChargeRoot;

	public UILabel InfoText;

	public FavoriteSetting_Item Favorite;

	public UISprite Rare;
	public UISprite MagicIcon;

	public UIButtonMessage Button_OK;
	public UIButtonMessage Button_Yes;
	public UIButtonMessage Button_No;

	/// <summary>
	/// Holds children named Category0 to Category3; generated skill rows are parented under them
	/// with names that start with Additional, so a later call can find and destroy them.
	/// </summary>
	public GameObject MysticBase;
	/// <summary>
	/// Templates cloned for each mystic skill row and for each element icon in a row; the row
	/// template needs a Name child with a UILabel.
	/// </summary>
	public GameObject MysticSkillBase;
	public GameObject MysticAttrBase;
	
	/// <summary>
	/// Template cloned once per allowed weapon kind; the clones are parented under LimitWeaponRoot
	/// and the template itself is kept hidden.
	/// </summary>
	public UISprite LimitWeaponTypeIcon;
	
	public GameObject SlotFreeIcon;
	public GameObject LimitBreakIcon;

	public UISprite ButtonIcon_OK;
	public UILabel  ButtonLabel_OK;
	public UISprite ButtonIcon_Yes;
	public UILabel  ButtonLabel_Yes;
	public UISprite ButtonIcon_No;
	public UILabel  ButtonLabel_No;

	/// <summary>
	/// Set only by the u_item overload, including the ability wrapper that calls it; the stock and
	/// type-and-id overloads leave it as it was.
	/// </summary>
	private u_item itemData;
	public u_item ItemData { get { return itemData; } }
	
	/// <summary>
	/// Fallback labels used when a caller passes empty button text; only the label text is
	/// replaced, so the button colour and collider keep whatever state an earlier call left.
	/// </summary>
	private static string DefaultButton_OK = "とじる";
	private static string DefaultButton_YES = "発動";
	private static string DefaultButton_NO = "とじる";

	public GameObject LimitWeaponRoot;

	/// <summary>
	/// Base heights written into the sprites' localScale.y: the StatusOn pair applies when any
	/// status row has a value, the StatusOff pair otherwise; description, button and mystic
	/// increments are added on top.
	/// </summary>
	public float DefaultWindowHeight_StatusOn = 210;
	public float DefaultWindowHeight_StatusOff = 125;

	public float DefaultDetailWindowHeight_StatusOn = 95;
	public float DefaultDetailWindowHeight_StatusOff = 12;

	/// <summary>
	/// Per-line description height: the first line adds TextHeightOne and each later line adds
	/// TextHeight, to both windows; three lines with status shown give 210 + 28 + 24 + 24 = 286.
	/// </summary>
	public float TextHeightOne = 28;
	public float TextHeight = 24;
	/// <summary>
	/// ButtonHeight is added only to the outer window, and only when a button set is visible;
	/// ButtonBottomHeight places the buttons that far above the outer window's computed lower edge.
	/// </summary>
	public float ButtonHeight = 70;
	public float ButtonBottomHeight = 43;

	/// <summary>
	/// MysticHeightBase is added to the window together with both mystic row heights;
	/// MysticDetailHeight places the mystic block that far above the detail window's lower edge.
	/// </summary>
	public float MysticHeightBase = 80;
	public float MysticDetailHeight = 100;

	/// <summary>
	/// Tint for unlit element icons and for status rows without a value.
	/// </summary>
	public Color DisabledColor = new Color (0.2f, 0.2f, 0.2f);

	/// <summary>
	/// InfoText positions with status rows shown and with them hidden; the higher y in the
	/// StatusOff position moves the description up into the space the rows would use.
	/// </summary>
	public Vector3 TextPosition_StatusOn = new Vector3 (-290, -30, -520);
	public Vector3 TextPosition_StatusOff = new Vector3 (-290, 43, -520);

	/// <summary>
	/// Mystic row layout: each skill row sits SkillName_Interval below the one before it, and its
	/// element icons start SkillElement_Start past the end of the skill name, spaced
	/// SkillElement_Interval apart.
	/// </summary>
	public Vector3 SkillName_Start = new Vector3 (40, -13, 0);
	public Vector3 SkillName_Interval = new Vector3 (0, -25, 0);
	public Vector3 SkillElement_Start = new Vector3 (6, 0, 0);
	public Vector3 SkillElement_Interval = new Vector3 (24, 0, 0);

	/// <summary>
	/// Grid for up to four mystic categories in two columns. The first two filled categories sit at
	/// Start and Start + Interval; later ones move down by the tallest top-row height. Each
	/// category's height starts at HeightBase and grows by HeightSkill per skill row.
	/// </summary>
	public Vector3 AdditionalCategory_Start = new Vector3 (-285, -190, 0);
	public Vector3 AdditionalCategory_Interval = new Vector3 (300, 0, 0);
	public Vector3 AdditionalCategory_HeightBase = new Vector3 (0, 30, 0);
	public Vector3 AdditionalCategory_HeightSkill = new Vector3 (0, 28, 0);

	/// <summary>
	/// Shows an owned item, or hides the popup when item_data is null. When disp_favorite is true,
	/// the window collider is enabled and the favourite control receives the item and item_obj;
	/// otherwise that control gets nulls. The button texts and enable flags apply to the set that
	/// b_type selects.
	/// </summary>
	public void dispDetailData (u_item item_data, bool disp_favorite, GameObject item_obj = null, ButtonType b_type = ButtonType.None, string button_text1 = "", string button_text2 = "", bool button1_enable = true, bool button2_enable = true)
	{
		itemData = item_data;
		if (itemData != null) {
			string sprIcon = string.Empty;
			string sprMagic = string.Empty;
			string textName = string.Empty;
			string textInfo = string.Empty;
			// Values are collected per kind first and applied afterwards, so each kind sets only
			// what it has; any value left at its default hides the matching widget.
			List<bool> flgAttribute = new List<bool> { false, false, false, false, false, false, false, false };
			bool flgElementBoost = false;
			int limitId = 0;
			List<int> limitWeaponTypes = new List<int> ();
			bool flgMagicBoost = false;
			bool flgElementEnchant = false;
			bool dispMystic = false;
			bool dispSlotFree = false;
			bool isLimitBreak = false;
			// Eight slots parallel to statusroots; a non-zero value in status is shown in
			// preference to the rate, and a rate on its own is shown with a percent sign.
			List<int> status = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
			List<int> statusrate = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
			List<GameObject> statusroots = new List<GameObject> { HpRoot, StrRoot, IntRoot, AgiRoot, LukRoot, DefRoot, MdefRoot, ChargeRoot };

			// 武器アビリティ情報
			m_unit_specialy specialy_data = new m_unit_specialy();
			// The character-specific bonus uses the item list menu's current character when that
			// menu exists, and character id 0 when it has no character; without the menu the bonus
			// stays a freshly constructed instance.
			if (Menu_ItemListScript.MenuItemListScriptObject != null) {
				var cha_data = Menu_ItemListScript.MenuItemListScriptObject.transform.GetComponent<Menu_ItemListScript> ().ListCharacterData;
				if (cha_data != null) {
					specialy_data = MenuCommon.GetCharaSpecialyData(cha_data.Cid, itemData.Kind, itemData.Iid);
				} else {
					specialy_data = MenuCommon.GetCharaSpecialyData(0, itemData.Kind, itemData.Iid);
				}
			}

			int rarity = 0;
			// The item's Kind selects the master table that describes it; kinds outside the three
			// cases keep the defaults set above.
			switch ((MasterData.SlotItemKind)item_data.Kind) {
			case MasterData.SlotItemKind.Weapon:
				var wdata = MasterData.UnitWeaponData[itemData.Iid];
				sprIcon = string.Format ("Menu_ArmsIcon_{0:00}", wdata.Kind);
				textName = wdata.Name;
				AttributeRoot.SetActive (true);
				// An element is lit if either the master weapon or this item instance has it, so
				// an element set only on the instance still shows.
				flgAttribute [0] = wdata.Attr1 > 0 || item_data.Attr1 > 0;
				flgAttribute [1] = wdata.Attr2 > 0 || item_data.Attr2 > 0;
				flgAttribute [2] = wdata.Attr3 > 0 || item_data.Attr3 > 0;
				flgAttribute [3] = wdata.Attr4 > 0 || item_data.Attr4 > 0;
				flgAttribute [4] = wdata.Attr5 > 0 || item_data.Attr5 > 0;
				flgAttribute [5] = wdata.Attr6 > 0 || item_data.Attr6 > 0;
				flgAttribute [6] = wdata.Attr7 > 0 || item_data.Attr7 > 0;
				flgAttribute [7] = wdata.Attr8 > 0 || item_data.Attr8 > 0;
				flgElementBoost = wdata.AttrFly > 0;
				flgMagicBoost = wdata.MagicBoost;
				// Weapons always show the enchant marker on lit elements; the boost marker follows
				// the master MagicBoost flag.
				flgElementEnchant = true;
				limitId = wdata.Limits;
				rarity = wdata.Rare;
				// Status
				status[0] = itemData.Hp + specialy_data.HpNum;
				// As with HP above, each stat shown is the item's own value plus the
				// character-specific bonus; slot 7, the charge row, stays 0 for weapons.
				status[1] = itemData.Str + specialy_data.StrNum;
				status[2] = itemData.Int + specialy_data.IntNum;
				status[3] = itemData.Agi + specialy_data.AgiNum;
				status[4] = itemData.Luk + specialy_data.LukNum;
				status[5] = itemData.Def + specialy_data.DefNum;
				status[6] = itemData.Mdef + specialy_data.MdefNum;
				// Any learned additional entry turns on the mystic block, which is laid out
				// further down.
				if ( itemData.LearningAdditional.Count > 0 ) {
					// Mystic Additional
					dispMystic = true;
                }
				// Detail
				textInfo = wdata.Info;
				// The limit-break icon appears when the item reports a positive limit-break
				// damage.
				isLimitBreak = itemData.getLimitBreakDamage () > 0;
				break;
			case MasterData.SlotItemKind.Ability:
				var adata = MasterData.UnitAbilityData[itemData.Iid];
				// Sorcery types 1, 2 and 3 each pick a magic icon; any other value leaves sprMagic
				// empty, so the magic icon is hidden.
				switch (adata.SorceryType) {
				case 1:
					sprMagic = "Menu_MagicIcon_White";
					break;
				case 2:
					sprMagic = "Menu_MagicIcon_Black";
					break;
				case 3:
					sprMagic = "Menu_MagicIcon_Beast";
					break;
				}
				textName = adata.Name;
				AttributeRoot.SetActive (true);
				flgAttribute [0] = adata.Attr1 > 0;
				flgAttribute [1] = adata.Attr2 > 0;
				flgAttribute [2] = adata.Attr3 > 0;
				flgAttribute [3] = adata.Attr4 > 0;
				flgAttribute [4] = adata.Attr5 > 0;
				flgAttribute [5] = adata.Attr6 > 0;
				flgAttribute [6] = adata.Attr7 > 0;
				flgAttribute [7] = adata.Attr8 > 0;
				flgElementBoost = adata.AttrFly > 0;
				// Type 0 marks lit elements with boost and any other type marks them with enchant,
				// so an ability never shows both markers.
				if (adata.SorceryType == 0) {
					flgMagicBoost = true;
				} else {
					flgElementEnchant = true;
				}
				limitId = adata.Limits;
				limitWeaponTypes = adata.LimitsWeapon;
				rarity = adata.Rare;
				// Abilities flagged LeaderStatus show no stat values. Otherwise a fixed value is
				// used first, and the rate only when the fixed value is 0; for example, Str 0 with
				// StrRate 10 shows 10%.
				if (adata.LeaderStatus == false) {
					// Status
					if(adata.Hp != 0){
						status [0] = adata.Hp;
					} else if(adata.HpRate != 0){
						statusrate [0] = adata.HpRate;
                    }
					if(adata.Str != 0){
						status [1] = adata.Str;
					} else if(adata.StrRate != 0){
						statusrate [1] = adata.StrRate;
					}
					if(adata.Int != 0){
						status [2] = adata.Int;
					} else if(adata.IntRate != 0){
						statusrate [2] = adata.IntRate;
					}
					if(adata.Agi != 0){
						status [3] = adata.Agi;
					} else if(adata.AgiRate != 0){
						statusrate [3] = adata.AgiRate;
					}
					if(adata.Luk != 0){
						status [4] = adata.Luk;
					} else if(adata.LukRate != 0){
						statusrate [4] = adata.LukRate;
					}
					if(adata.Def != 0){
						status [5] = adata.Def;
					} else if(adata.DefRate != 0){
						statusrate [5] = adata.DefRate;
					}
					if(adata.Mdef != 0){
						status [6] = adata.Mdef;
					} else if(adata.MdefRate != 0){
						statusrate [6] = adata.MdefRate;
					}
				}
				// The charge count fills row 7 even for leader abilities, so a non-zero count
				// still turns the status rows on.
				status [7] = itemData.getChargeCount();
				// Detail
				textInfo = adata.Info;

				dispSlotFree = adata.SlotFree;
				break;
			case MasterData.SlotItemKind.MaterialObject:
				var mdata = MasterData.UnitMaterialData[itemData.Iid];
				// Materials have no category icon or elements; the sprIcon check further down also
				// hides CategoryIcon, because sprIcon stays empty.
				CategoryIcon.gameObject.SetActive(false);
				textName = mdata.Name;
				rarity = mdata.Rare;
				textInfo = mdata.Info;
				AttributeRoot.SetActive (false);
				break;
			}
			// Common
			// - item status
			Icon.atlas = AssetLoader.GetItemAtlas ();
			// Icon, frame and rarity sprites come from the item's own helpers for every kind.
			Icon.spriteName = itemData.getIconName ();
			RareFrame.atlas = AssetLoader.GetItemAtlas ();
			RareFrame.spriteName = MenuCommon.GetItemRarityFrameSprName (itemData);
			Rare.spriteName = MenuCommon.GetItemRarityIconSprName (itemData);
			// Attribute + Magic
			if (!string.IsNullOrEmpty (sprIcon)) {
				// Category, magic and name widgets are shown only when the per-kind step produced
				// a value, so a sprite or name left from an earlier item does not stay visible.
				CategoryIcon.gameObject.SetActive(true);
				CategoryIcon.spriteName = sprIcon;
			} else {
				CategoryIcon.gameObject.SetActive(false);
			}
			if (!string.IsNullOrEmpty (sprMagic)) {
				MagicIcon.gameObject.SetActive(true);
				MagicIcon.spriteName = sprMagic;
			} else {
				MagicIcon.gameObject.SetActive(false);
			}
			if (!string.IsNullOrEmpty (textName)) {
				Name.gameObject.SetActive(true);
				Name.text = textName;
			} else {
				Name.gameObject.SetActive(false);
			}
			// Fly
			FlyIcon.gameObject.SetActive (flgElementBoost);
			// Limit Icon
			var limitManager = LimitWeaponRoot.GetComponent<CrossFadeObjectManager> ();
			// The cross-fade list and the previously generated weapon-kind icons are cleared
			// before the rebuild. Children are destroyed from the last index down, and Unity
			// defers Destroy until the end of the frame.
			limitManager.ItemList.Clear ();

			// 既存の武器アイコン削除
			var childCount = LimitWeaponRoot.transform.childCount;
			for( var i = childCount-1; i >= 0; i--)
				GameObject.Destroy(LimitWeaponRoot.transform.GetChild(i).gameObject);

			// A character restriction takes priority over weapon-kind restrictions. Ids -1 and -2
			// select their own frame sprites. Any other non-zero id is looked up as a character
			// whose Gid, padded to three digits, names the job icon; Gid 7 gives Menu_Job_007_0.
			if (limitId != 0) {
				LimitFrame.gameObject.SetActive (true);
				LimitWeaponTypeIcon.gameObject.SetActive (false);
				if (limitId == -1) {
					LimitCharIcon.gameObject.SetActive (false);
					LimitFrame.spriteName = "Menu_Private_1";
				} else if (limitId == -2) {
					LimitCharIcon.gameObject.SetActive (false);
					LimitFrame.spriteName = "Menu_Private_2";
				} else {
					var tmpCharacterData = m_unit_character.getCharacterData (limitId);
					if (tmpCharacterData != null) {
						LimitCharIcon.gameObject.SetActive (true);
						LimitCharIcon.atlas = AssetLoader.GetCharaAtlas ();
						LimitCharIcon.spriteName = string.Format ("Menu_Job_{0:D3}_0", tmpCharacterData.Gid);
					} else {
						LimitCharIcon.gameObject.SetActive (false);
					}
					LimitFrame.spriteName = "Menu_Private_0";
				}
			} else if (limitWeaponTypes.Count > 0) {
				// Weapon-kind restrictions get one cloned icon per kind, all placed at the
				// template's position and cycled by the cross-fade manager; kinds 3 and 12 give
				// Menu_ArmsIcon_03 and Menu_ArmsIcon_12.
				LimitFrame.gameObject.SetActive (true);
				LimitCharIcon.gameObject.SetActive (false);

				// 武器の種類表示
				foreach (var limitWeaponKind in limitWeaponTypes) {
					var limitIcon = GameObject.Instantiate (LimitWeaponTypeIcon.gameObject) as GameObject;
					limitIcon.transform.parent = LimitWeaponRoot.transform;
					limitIcon.transform.localPosition = LimitWeaponTypeIcon.transform.localPosition;
					limitIcon.transform.localScale = LimitWeaponTypeIcon.transform.localScale;
					limitIcon.GetComponent<UISprite> ().spriteName = string.Format ("Menu_ArmsIcon_{0:D2}", limitWeaponKind);
					limitIcon.SetActive (true);
					limitManager.ItemList.Add (limitIcon);
				}
				// Initialize runs only after every clone is in ItemList; the timing and fade mode
				// are set after it and before the animation starts.
				limitManager.Initialize ();
				limitManager.dispTime = 60;
				limitManager.fadeTime = 20;
				limitManager.fadeMode = CrossFadeObjectManager.FadeMode.Fast;
				limitManager.startAnimation ();

			} else {
				// With no restriction, the frame and both restriction icons are hidden.
				LimitCharIcon.gameObject.SetActive (false);
				LimitFrame.gameObject.SetActive (false);
				LimitWeaponTypeIcon.gameObject.SetActive (false);
			}
			// Lv/Charge
			if (itemData.Lv >= itemData.getLimitLv ()) {
				// At or above the item's level cap only the max label shows; otherwise the labels
				// read, for example, 12 and / 40.
				Lv.gameObject.SetActive (false);
				LvLimit.gameObject.SetActive (false);
				LvMax.gameObject.SetActive (true);
			} else {
				Lv.gameObject.SetActive (true);
				Lv.text = itemData.Lv.ToString();
				LvLimit.gameObject.SetActive (true);
				LvLimit.text = string.Format("/ {0}",itemData.getLimitLv());
				LvMax.gameObject.SetActive (false);
			}
			// Attribute(Element & Boost)
			for (int i = 0; i < 8; i++) {
				// Lit elements are white and may show the boost and enchant markers; unlit ones
				// take DisabledColor with both markers off. For materials this loop still runs
				// over the hidden AttributeRoot.
				GameObject attribute = AttributeRoot.transform.Find ("Attr" + i).gameObject;
				UISprite sprite = attribute.transform.Find ("Icon").GetComponent<UISprite> ();
				GameObject boost = attribute.transform.Find ("Boost").gameObject;
				GameObject enchant = attribute.transform.Find ("Enchant").gameObject;
				if (flgAttribute [i] == true) {
					sprite.color = Color.white;
					boost.SetActive (flgMagicBoost);
					enchant.SetActive (flgElementEnchant);
				} else {
					sprite.color = DisabledColor;
					boost.SetActive (false);
					enchant.SetActive (false);
				}
			}
			// Status
			bool dispStatus = false;
			// Every row is activated here and hidden again near the end if none has a value;
			// dispStatus records whether any slot had a fixed value or a rate.
			for (int i = 0; i < 8; i++) {
				GameObject statusroot = statusroots [i];
				statusroot.SetActive (true);
				UISprite window = statusroot.transform.Find ("Window").GetComponent<UISprite> ();
				UILabel title = statusroot.transform.Find ("Title").GetComponent<UILabel> ();
				UILabel num = statusroot.transform.Find ("Num").GetComponent<UILabel> ();
				int statnum = status [i];
				int rate = statusrate [i];
				if (statnum != 0) {
					window.color = Color.white;
					title.color = Color.white;
					num.text = statnum.ToString ();
					dispStatus = true;
				} else if(rate != 0) {
					window.color = Color.white;
					title.color = Color.white;
					num.text = rate.ToString () + "%";
					dispStatus = true;
				} else {
					window.color = DisabledColor;
					title.color = DisabledColor;
					num.text = string.Empty;
				}
			}
			// Shown here, and hidden again later only when there is neither a status value nor
			// description text.
			DetailWindow.gameObject.SetActive (true);

			float windowheight;
			float detailwindowheight;
			// Whether any status is present picks the base heights and the description position
			// before description lines are added.
			if (dispStatus) {
				windowheight = DefaultWindowHeight_StatusOn;
				detailwindowheight = DefaultDetailWindowHeight_StatusOn;
				InfoText.transform.localPosition = TextPosition_StatusOn;
			} else {
				windowheight = DefaultWindowHeight_StatusOff;
				detailwindowheight = DefaultDetailWindowHeight_StatusOff;
				InfoText.transform.localPosition = TextPosition_StatusOff;
			}
			int detaillen = 0;
			if (!string.IsNullOrEmpty(textInfo)) {
				var tmpstr = "\n";
				// The line count is the number of newline characters plus one: text of length 5
				// that shrinks to 3 without its newlines gives (5 - 3) / 1 + 1 = 3 lines. Null or
				// empty text counts as zero lines.
				detaillen = (textInfo.Length - textInfo.Replace (tmpstr, string.Empty).Length) / tmpstr.Length + 1;
			}
			for(int i=0;i<detaillen;i++){
				if(i==0){
					windowheight += TextHeightOne;
					detailwindowheight += TextHeightOne;
				} else {
					windowheight += TextHeight;
					detailwindowheight += TextHeight;
				}
			}
			InfoText.text = textInfo;

			// Buttons add height only to the outer window; the detail window height is unchanged.
			switch (b_type) {
			case ButtonType.None:
				Button_OK.gameObject.SetActive (false);
				Button_Yes.gameObject.SetActive (false);
				Button_No.gameObject.SetActive (false);
				break;
			case ButtonType.OK:
				Button_OK.gameObject.SetActive (true);
				Button_Yes.gameObject.SetActive (false);
				Button_No.gameObject.SetActive (false);
				windowheight += ButtonHeight;
				break;
			case ButtonType.YesNo:
				Button_OK.gameObject.SetActive (false);
				Button_Yes.gameObject.SetActive (true);
				Button_No.gameObject.SetActive (true);
				windowheight += ButtonHeight;
				break;
			}
			// Mystic Additional
			// 習得数が0はやらない
			MysticBase.SetActive(dispMystic);
			// Rows generated earlier in all four categories are destroyed and rebuilt, and filled
			// categories are placed on a two-column grid. count tracks how many categories are
			// filled; maxy keeps the tallest of the first two and basey the tallest of the later
			// ones.
			if ( dispMystic ) {
				var count = 0;
				var basey = Vector3.zero;
				var maxy = Vector3.zero;
				for ( var n = 0; n < 4; ++n ) {
					var objcategory = MysticBase.transform.Find(string.Format("Category{0}",n)).gameObject;
					// 前回のSkill行を削除
					for ( var c = objcategory.transform.childCount - 1; c >= 0; --c ) {
						var oldskill = objcategory.transform.GetChild(c).gameObject;
						// Only generated rows, which carry the Additional prefix, are removed;
						// other children of a category stay.
						if ( oldskill.name.StartsWith("Additional") ) {
							GameObject.Destroy(oldskill);
						}
					}
					// A category with no learned entries is hidden and does not count toward grid
					// placement.
					var catlist = itemData.getLearningAdditionalCategory(n);
					if ( catlist.Count > 0 ) {
						objcategory.SetActive(true);
						// Skill列挙
						var vlist = new SortedDictionary<m_mystic_additional.AdditionalType,MysticDetailSkill>();
						foreach ( var id in catlist ) {
							// Ids missing from the mystic master table are skipped.
							if ( MasterData.MysticAdditionalData.ContainsKey(id) == true ) {
								var data = MasterData.MysticAdditionalData[id];
								// 効果内容取得
								if ( vlist.ContainsKey(data.Type) == true ) {
									// Entries are grouped by effect type. For a repeated type,
									// only the name and level of the highest level are kept;
									// levels 1 then 3 leave the level 3 name. The SortedDictionary
									// orders rows by the type's enum value.
									if ( vlist[data.Type].Lv < data.Lv ) {
										vlist[data.Type].Name = data.Name;
										vlist[data.Type].Lv = data.Lv;
									}
								} else {
									var info = new MysticDetailSkill();
									info.Name = data.Name;
									info.Lv = data.Lv;
									vlist.Add(data.Type,info);
								}
								// 属性は別途追加
								if ( data.Type == m_mystic_additional.AdditionalType.ElementAttach ) {
									// Element-attach entries also store the item's element for
									// their level in the row's Attr map; levels other than 1 to 3
									// store 0.
									var attr = 0;
									switch ( data.Lv ) {
									case 1:
										attr = itemData.ElementAttachLv1;
										break;
									case 2:
										attr = itemData.ElementAttachLv2;
										break;
									case 3:
										attr = itemData.ElementAttachLv3;
										break;
									}
									vlist[data.Type].Attr.Add(data.Lv,attr);
								}
							}
						}
						// 追加
						int adc = 0;
						// Height starts at HeightBase.y (30) and gains 28 per row, so a category
						// with two skill types is 30 + 28 * 2 = 86 tall.
						var height = AdditionalCategory_HeightBase;
						foreach ( var entry in vlist ) {
							// 親を作る
							var objskill = GameObject.Instantiate(MysticSkillBase) as GameObject;
							// The Additional prefix is what the cleanup above searches for; the
							// suffix is the type's integer value.
							objskill.name = string.Format("Additional{0}",(int)entry.Key);
							objskill.transform.parent = objcategory.transform;
							// Rows step down by SkillName_Interval, so the third row (adc 2) sits
							// at (40, -13 - 50, 0) = (40, -63, 0).
							objskill.transform.localPosition = SkillName_Start + SkillName_Interval * adc;
							objskill.transform.localScale = Vector3.one;
							objskill.SetActive(true);
							var lblname = objskill.transform.Find("Name").GetComponent<UILabel>();
							lblname.text = entry.Value.Name;
							// 1文字目のRectが取れないので、自力で計算
							// Margin指定は、先の文字分も詰まってしまうので、やらない
							// 主な計算内容としては、
							// - 1文字目の幅を求める = Relative込の文字幅設定と、UILabel本体のスケールを考慮
							// - 元の座標系と微妙に違うので、Labelの座標を読み取ってから、Labelの幅分を足して、それをスタート座標にする。
							var p = lblname.transform.localPosition;
							// The label's right end is its x plus scale x times relativeSize.x.
							// With x 0, scale 20 and relativeSize 5 that is 100; adding
							// SkillElement_Start puts the first icon at 106 and the next at 130.
							var base_pos = new Vector3(p.x + lblname.transform.localScale.x * lblname.relativeSize.x,lblname.transform.localPosition.y,lblname.transform.localPosition.z);
							base_pos += SkillElement_Start;
							int attrc = 0;
							foreach ( var axist in entry.Value.Attr ) {
								var objicon = GameObject.Instantiate(MysticAttrBase) as GameObject;
								objicon.name = string.Format("Element{0}",axist.Key);
								objicon.transform.parent = objskill.transform;
								objicon.transform.localPosition = base_pos + SkillElement_Interval * attrc;
								objicon.transform.localScale = MysticAttrBase.transform.localScale;
								objicon.SetActive(true);
								var sicon = objicon.GetComponent<UISprite>();
								// Icons are added in level order because Attr is sorted by key;
								// the sprite name uses the stored element value minus one.
								sicon.spriteName = string.Format("Attribute_{0}",axist.Value - 1);
								++attrc;
							}
							height += AdditionalCategory_HeightSkill;
							++adc;
						}
						++count;
						// The first two filled categories update maxy and later ones update basey,
						// so each holds the tallest category in its row.
						if ( count < 3 ) {
							if ( maxy.y < height.y ) {
								maxy = height;
							}
						} else {
							if ( basey.y < height.y ) {
								basey = height;
							}
						}
						// Position follows the order in which categories are filled, not the
						// category index. With Start (-285, -190) and a top-row height of 86, the
						// third filled category lands at (-285, -276) and the fourth at (15,
						// -276).
						if ( count == 1 ) {
							objcategory.transform.localPosition = AdditionalCategory_Start;
						} else if ( count == 2 ) {
							objcategory.transform.localPosition = AdditionalCategory_Start + AdditionalCategory_Interval;
						} else if ( count == 3 ) {
							objcategory.transform.localPosition = AdditionalCategory_Start - maxy;
						} else {
							objcategory.transform.localPosition = AdditionalCategory_Start + AdditionalCategory_Interval - maxy;
						}
					} else {
						objcategory.SetActive(false);
					}
				}
				Utility.Log(maxy.ToString());
				Utility.Log(basey.ToString());
				// The window grows by the base plus both row heights: rows 86 and 114 tall add 80
				// + 86 + 114 = 280. With two or fewer filled categories, basey stays zero.
				windowheight += MysticHeightBase + maxy.y + basey.y;
			}

			// サイズ変更
			Window.transform.localScale = new Vector3 (Window.transform.localScale.x, windowheight, Window.transform.localScale.z);
			// Sizes are applied through localScale.y, and the anchoring below reads these scales,
			// so it must run after them.
			DetailWindow.transform.localScale = new Vector3 (DetailWindow.transform.localScale.x, detailwindowheight, DetailWindow.transform.localScale.z);
			// 下端調整
			{
				float edit = DetailWindow.transform.localPosition.y;
				// Position y minus scaled height is taken as the detail window's lower edge; the
				// mystic block goes MysticDetailHeight above it.
				edit = edit - DetailWindow.transform.localScale.y;
				MysticBase.transform.localPosition = new Vector3(MysticBase.transform.localPosition.x,edit + MysticDetailHeight,MysticBase.transform.localPosition.z);
			}
			{
				float edit = Window.transform.localPosition.y;
				edit = edit - Window.transform.localScale.y;
				// All three buttons are moved, whether shown or not, to ButtonBottomHeight above
				// the outer window's lower edge.
				Button_OK.transform.localPosition = new Vector3 (Button_OK.transform.localPosition.x, edit + ButtonBottomHeight, Button_OK.transform.localPosition.z);
				Button_Yes.transform.localPosition = new Vector3 (Button_Yes.transform.localPosition.x, edit + ButtonBottomHeight, Button_Yes.transform.localPosition.z);
				Button_No.transform.localPosition = new Vector3 (Button_No.transform.localPosition.x, edit + ButtonBottomHeight, Button_No.transform.localPosition.z);
			}

			var collider = Window.GetComponent<BoxCollider> ();
			// The window's collider is enabled only while favourites are shown; a window without a
			// BoxCollider is left as it is.
			if (collider != null) {
				collider.enabled = disp_favorite;
			}
			if (disp_favorite) {
				Favorite.Initialize (itemData, item_obj);
			} else {
				Favorite.Initialize (null, null);
			}
			// Status + Detail非表示
			if (dispStatus == false) {
				// With no status value, all eight rows are hidden, and the detail panel too when
				// there is also no description.
				for (int i = 0; i < 8; i++) {
					GameObject statusroot = statusroots [i];
					statusroot.SetActive (false);
				}
				if (string.IsNullOrEmpty(textInfo)) {
					DetailWindow.gameObject.SetActive (false);
				}
			}
			// Button
			if (!string.IsNullOrEmpty (button_text1)) {
				// Non-empty text sets the label of the first button in the chosen set and its
				// look: white with the collider on, or gray with it off. Empty text only restores
				// the default label.
				if (b_type == ButtonType.OK) {
					ButtonLabel_OK.text = button_text1;
					if (button1_enable) {
						ButtonIcon_OK.color = Color.white;
						ButtonLabel_OK.color = Color.white;
						Button_OK.GetComponent<Collider> ().enabled = true;
					} else {
						ButtonIcon_OK.color = Color.gray;
						ButtonLabel_OK.color = Color.gray;
						Button_OK.GetComponent<Collider> ().enabled = false;
					}
				} else if (b_type == ButtonType.YesNo) {
					ButtonLabel_Yes.text = button_text1;
					if (button1_enable) {
						ButtonIcon_Yes.color = Color.white;
						ButtonLabel_Yes.color = Color.white;
						Button_Yes.GetComponent<Collider> ().enabled = true;
					} else {
						ButtonIcon_Yes.color = Color.gray;
						ButtonLabel_Yes.color = Color.gray;
						Button_Yes.GetComponent<Collider> ().enabled = false;
					}
				}
			} else if (b_type == ButtonType.OK) {
				ButtonLabel_OK.text = DefaultButton_OK;
			} else if (b_type == ButtonType.YesNo) {
				ButtonLabel_Yes.text = DefaultButton_YES;
			}
			// The second text applies only to the No button of a YesNo set; with OK or None it is
			// ignored.
			if (!string.IsNullOrEmpty (button_text2)) {
				if (b_type == ButtonType.YesNo) {
					ButtonLabel_No.text = button_text2;
					if (button2_enable) {
						ButtonIcon_No.color = Color.white;
						ButtonLabel_No.color = Color.white;
						Button_No.GetComponent<Collider> ().enabled = true;
					} else {
						ButtonIcon_No.color = Color.gray;
						ButtonLabel_No.color = Color.gray;
						Button_No.GetComponent<Collider> ().enabled = false;
					}
				}
			} else if (b_type == ButtonType.YesNo) {
				ButtonLabel_No.text = DefaultButton_NO;
			}

			SlotFreeIcon.SetActive (dispSlotFree);
			LimitBreakIcon.SetActive (isLimitBreak);

			// The popup object is activated last, after every widget has been set.
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows a stock entry from its master record: only name, icons and description, with no
	/// elements, restriction, level, status values, buttons or mystic block. A null entry hides the
	/// popup.
	/// </summary>
	public void dispDetailData (u_stock item_data)
	{
		// Data
		if (item_data != null) {
			var data = MasterData.UnitStockData [item_data.Iid];
			// dispStatus is never set to true in this method, so the StatusOff sizes always apply
			// and all status rows end up hidden.
			List<GameObject> statusroots = new List<GameObject> { HpRoot, StrRoot, IntRoot, AgiRoot, LukRoot, DefRoot, MdefRoot, ChargeRoot };
			// Common
			// - item status
			CategoryIcon.gameObject.SetActive(false);
			AttributeRoot.SetActive (false);
			Icon.atlas = AssetLoader.GetItemAtlas ();
			// The stock kind reaches all three shared sprite helpers as the literal 21.
			Icon.spriteName = MenuCommon.GetIconSprName (21,item_data.Iid);
			RareFrame.atlas = AssetLoader.GetItemAtlas ();
			RareFrame.spriteName = MenuCommon.GetRarityFrameSprName (21,item_data.Iid);
			Rare.spriteName = MenuCommon.GetItemRarityIconSprName (21,item_data.Iid);
			// Attribute + Magic
			MagicIcon.gameObject.SetActive(false);
			Name.gameObject.SetActive(true);
			Name.text = data.Name;
			// Fly
			FlyIcon.gameObject.SetActive (false);
			// Limit Icon
			LimitCharIcon.gameObject.SetActive (false);
			LimitFrame.gameObject.SetActive (false);
			LimitWeaponTypeIcon.gameObject.SetActive (false);
			// Lv/Charge
			Lv.gameObject.SetActive (false);
			LvLimit.gameObject.SetActive (false);
			// Stock entries have no level, so only the max label is shown.
			LvMax.gameObject.SetActive (true);
			// Attribute(Element & Boost)
			for (int i = 0; i < 8; i++) {
				GameObject attribute = AttributeRoot.transform.Find ("Attr" + i).gameObject;
				UISprite sprite = attribute.transform.Find ("Icon").GetComponent<UISprite> ();
				GameObject boost = attribute.transform.Find ("Boost").gameObject;
				GameObject enchant = attribute.transform.Find ("Enchant").gameObject;
				sprite.color = DisabledColor;
				boost.SetActive (false);
				enchant.SetActive (false);
			}
			// Status
			bool dispStatus = false;
			for (int i = 0; i < 8; i++) {
				GameObject statusroot = statusroots [i];
				statusroot.SetActive (true);
				UISprite window = statusroot.transform.Find ("Window").GetComponent<UISprite> ();
				UILabel title = statusroot.transform.Find ("Title").GetComponent<UILabel> ();
				UILabel num = statusroot.transform.Find ("Num").GetComponent<UILabel> ();
				window.color = DisabledColor;
				title.color = DisabledColor;
				num.text = string.Empty;
			}
			DetailWindow.gameObject.SetActive (true);

			float windowheight;
			float detailwindowheight;
			if (dispStatus) {
				windowheight = DefaultWindowHeight_StatusOn;
				detailwindowheight = DefaultDetailWindowHeight_StatusOn;
				InfoText.transform.localPosition = TextPosition_StatusOn;
			} else {
				windowheight = DefaultWindowHeight_StatusOff;
				detailwindowheight = DefaultDetailWindowHeight_StatusOff;
				InfoText.transform.localPosition = TextPosition_StatusOff;
			}
			string info = data.Info;
			// A non-empty validity string is appended as a new line in color markup, which also
			// adds one description line to the height.
			string validDate = data.getValidDateString ();
			if (!string.IsNullOrEmpty (validDate)) {
				info += string.Format("\n[FF0000]有効期間：{0}[-]",validDate);
			}
			int detaillen = 0;
			if (!string.IsNullOrEmpty(info)) {
				var tmpstr = "\n";
				detaillen = (info.Length - info.Replace (tmpstr, string.Empty).Length) / tmpstr.Length + 1;
			}
			for(int i=0;i<detaillen;i++){
				if(i==0){
					windowheight += TextHeightOne;
					detailwindowheight += TextHeightOne;
				} else {
					windowheight += TextHeight;
					detailwindowheight += TextHeight;
				}
			}
			InfoText.text = info;
				
			// Buttons are hidden; this method does no lower-edge anchoring, so buttons and the
			// mystic block keep their earlier positions.
			Button_OK.gameObject.SetActive (false);
			Button_Yes.gameObject.SetActive (false);
			Button_No.gameObject.SetActive (false);

			// ミスティック
			MysticBase.SetActive(false);

			// サイズ変更
			Window.transform.localScale = new Vector3 (Window.transform.localScale.x, windowheight, Window.transform.localScale.z);
			DetailWindow.transform.localScale = new Vector3 (DetailWindow.transform.localScale.x, detailwindowheight, DetailWindow.transform.localScale.z);

			Favorite.Initialize (null, null);

			// Status + Detail非表示
			if (dispStatus == false) {
				for (int i = 0; i < 8; i++) {
					GameObject statusroot = statusroots [i];
					statusroot.SetActive (false);
				}
				// Unlike the other overloads, this checks InfoText.text, which by now holds the
				// description plus any validity line.
				if (string.IsNullOrEmpty(InfoText.text)) {
					DetailWindow.gameObject.SetActive (false);
				}
			}

			SlotFreeIcon.SetActive (false);
			LimitBreakIcon.SetActive (false);

			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows an ability master record without an owned item. It wraps the record in a level-1
	/// u_item of Ability kind for the current user and calls the u_item overload with favourites
	/// off; that path uses Kind and Iid to reach the same record.
	/// </summary>
	public void dispDetailData(m_unit_ability ability_data, ButtonType b_type = ButtonType.None, string button_text1 = "", string button_text2 = "", bool button1_enable = true, bool button2_enable = true)
	{
		var data = new u_item ();
		data.Id = "0";
		data.Uid = MenuCommon.UserCore.NativeUserID;
		data.Iid = ability_data.Id;
		data.Kind = (int)MasterData.SlotItemKind.Ability;
		data.Lv = 1;
		data.Hp = ability_data.Hp;
		data.Str = ability_data.Str;
		data.Agi = ability_data.Agi;
		data.Int = ability_data.Int;
		data.Luk = ability_data.Luk;
		data.Def = ability_data.Def;
		data.Mdef = ability_data.Mdef;
		dispDetailData (data, false, null, b_type, button_text1, button_text2, button1_enable, button2_enable);
	}

	/// <summary>
	/// Shows a master record by type and id without an owned item. lv, default 0, drives weapon
	/// stats, ability charges and the level label. Unlike the u_item overload, it leaves ItemData
	/// unchanged, has no enable flags or mystic block, and never hides the popup.
	/// </summary>
	public void dispDetailData(Define.eItemType type, int iid, int lv = 0, ButtonType b_type = ButtonType.None, string button_text1 = "", string button_text2 = "" )
	{
		
		string sprIcon = string.Empty;
		string sprMagic = string.Empty;
		string textName = string.Empty;
		string textInfo = string.Empty;
		List<bool> flgAttribute = new List<bool> { false, false, false, false, false, false, false, false };
		bool flgElementBoost = false;
		int limitId = 0;
		List<int> limitWeaponTypes = new List<int> ();
		// limitLv stays 0 for stock, material, chocobo and unknown types, so the level area shows
		// only the max label for them.
		int limitLv = 0;
		bool flgElementEnchant = false;
		bool flgMagicBoost = false;
		bool dispSlotFree = false;
		bool isLimitBreak = false;
		List<int> status = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
		List<int> statusrate = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };
		List<GameObject> statusroots = new List<GameObject> { HpRoot, StrRoot, IntRoot, AgiRoot, LukRoot, DefRoot, MdefRoot, ChargeRoot };

		int rarity = 0;
		// Types outside the listed cases still get icons from the shared helpers below, but no
		// name or description.
		switch (type) {
		case Define.eItemType.stock:
			var sdata = MasterData.UnitStockData [iid];
			textName = sdata.Name;
			rarity = sdata.Rare;
			textInfo = sdata.Info;
			CategoryIcon.gameObject.SetActive (false);
			AttributeRoot.SetActive (false);
			break;
		case Define.eItemType.weapon:
			var wdata = MasterData.UnitWeaponData [iid];
			sprIcon = string.Format ("Menu_ArmsIcon_{0:00}", wdata.Kind);
			textName = wdata.Name;
			AttributeRoot.SetActive (true);
			// Only master elements count here, because there is no item instance.
			flgAttribute [0] = wdata.Attr1 > 0;
			flgAttribute [1] = wdata.Attr2 > 0;
			flgAttribute [2] = wdata.Attr3 > 0;
			flgAttribute [3] = wdata.Attr4 > 0;
			flgAttribute [4] = wdata.Attr5 > 0;
			flgAttribute [5] = wdata.Attr6 > 0;
			flgAttribute [6] = wdata.Attr7 > 0;
			flgAttribute [7] = wdata.Attr8 > 0;
			flgElementBoost = wdata.AttrFly > 0;
			flgMagicBoost = wdata.MagicBoost;
			flgElementEnchant = true;
			limitId = wdata.Limits;
			rarity = wdata.Rare;
			// Status
			status [0] = MenuCommon.calcStatus_Item (lv, wdata.Hp, wdata.UpHp);
			// Like HP above, each stat comes from the shared helper using lv, the base value and
			// the per-level increase; a non-zero result in any slot turns the status rows on.
			status [1] = MenuCommon.calcStatus_Item (lv, wdata.Str, wdata.UpStr);
			status [2] = MenuCommon.calcStatus_Item (lv, wdata.Int, wdata.UpInt);
			status [3] = MenuCommon.calcStatus_Item (lv, wdata.Agi, wdata.UpAgi);
			status [4] = MenuCommon.calcStatus_Item (lv, wdata.Luk, wdata.UpLuk);
			status [5] = MenuCommon.calcStatus_Item (lv, wdata.Def, wdata.UpDef);
			status [6] = MenuCommon.calcStatus_Item (lv, wdata.Mdef, wdata.UpMdef);
			// Detail
			textInfo = wdata.Info;
			// The limit-break icon follows the master weapon's value, not an instance's damage.
			isLimitBreak = wdata.getLimitBreak () > 0;
			limitLv = wdata.LimitLv;
			break;
		case Define.eItemType.ability:
			var adata = MasterData.UnitAbilityData [iid];
			switch (adata.SorceryType) {
			case 1:
				sprMagic = "Menu_MagicIcon_White";
				break;
			case 2:
				sprMagic = "Menu_MagicIcon_Black";
				break;
			case 3:
				sprMagic = "Menu_MagicIcon_Beast";
				break;
			}
			textName = adata.Name;
			AttributeRoot.SetActive (true);
			flgAttribute [0] = adata.Attr1 > 0;
			flgAttribute [1] = adata.Attr2 > 0;
			flgAttribute [2] = adata.Attr3 > 0;
			flgAttribute [3] = adata.Attr4 > 0;
			flgAttribute [4] = adata.Attr5 > 0;
			flgAttribute [5] = adata.Attr6 > 0;
			flgAttribute [6] = adata.Attr7 > 0;
			flgAttribute [7] = adata.Attr8 > 0;
			flgElementBoost = adata.AttrFly > 0;
			if (adata.SorceryType == 0) {
				flgMagicBoost = true;
			} else {
				flgElementEnchant = true;
			}
			limitId = adata.Limits;
			limitWeaponTypes = adata.LimitsWeapon;
			rarity = adata.Rare;
			if (adata.LeaderStatus == false) {
				// Status
				if(adata.Hp != 0){
					status [0] = adata.Hp;
				} else if(adata.HpRate != 0){
					statusrate [0] = adata.HpRate;
                }
				if(adata.Str != 0){
					status [1] = adata.Str;
				} else if(adata.StrRate != 0){
					statusrate [1] = adata.StrRate;
				}
				if(adata.Int != 0){
					status [2] = adata.Int;
				} else if(adata.IntRate != 0){
					statusrate [2] = adata.IntRate;
				}
				if(adata.Agi != 0){
					status [3] = adata.Agi;
				} else if(adata.AgiRate != 0){
					statusrate [3] = adata.AgiRate;
				}
				if(adata.Luk != 0){
					status [4] = adata.Luk;
				} else if(adata.LukRate != 0){
					statusrate [4] = adata.LukRate;
				}
				if(adata.Def != 0){
					status [5] = adata.Def;
				} else if(adata.DefRate != 0){
					statusrate [5] = adata.DefRate;
				}
				if(adata.Mdef != 0){
					status [6] = adata.Mdef;
				} else if(adata.MdefRate != 0){
					statusrate [6] = adata.MdefRate;
				}
			}
			// The ability's charge count for the requested level comes from the shared helper and
			// fills row 7.
			status [7] = MenuCommon.CalcInvocCount (iid, lv);
			// Detail
			textInfo = adata.Info;
			dispSlotFree = adata.SlotFree;
			limitLv = adata.LimitLv;
			break;
		case Define.eItemType.material:
			var mdata = MasterData.UnitMaterialData [iid];
			CategoryIcon.gameObject.SetActive (false);
			textName = mdata.Name;
			rarity = mdata.Rare;
			textInfo = mdata.Info;
			AttributeRoot.SetActive (false);
			break;
		case Define.eItemType.ChocoboItem:
			var cidata = MasterData.ChocoboItemData [iid];
			textName = cidata.Name;
			rarity = cidata.Rare;
			textInfo = cidata.Info;
			CategoryIcon.gameObject.SetActive (false);
			AttributeRoot.SetActive (false);
			break;
		// Unknown types hide the category and element areas.
		default:
			CategoryIcon.gameObject.SetActive (false);
			AttributeRoot.SetActive (false);
			break;
		}

		Icon.atlas = AssetLoader.GetItemAtlas ();
		// The type's enum value is passed as the kind code to the shared sprite helpers.
		Icon.spriteName = MenuCommon.GetIconSprName ((int)type, iid);
		RareFrame.atlas = AssetLoader.GetItemAtlas ();
		RareFrame.spriteName = MenuCommon.GetItemRarityFrameSprName ((int)type, iid);
		Rare.spriteName = MenuCommon.GetItemRarityIconSprName ((int)type, iid);
		if (!string.IsNullOrEmpty (sprIcon)) {
			CategoryIcon.gameObject.SetActive(true);
			CategoryIcon.spriteName = sprIcon;
		} else {
			CategoryIcon.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty (sprMagic)) {
			MagicIcon.gameObject.SetActive(true);
			MagicIcon.spriteName = sprMagic;
		} else {
			MagicIcon.gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty (textName)) {
			Name.gameObject.SetActive(true);
			Name.text = textName;
		} else {
			Name.gameObject.SetActive(false);
		}
		// Fly
		FlyIcon.gameObject.SetActive (flgElementBoost);
		// Limit Icon
		var limitManager = LimitWeaponRoot.GetComponent<CrossFadeObjectManager> ();
		// Generated weapon-kind icons are cleared and rebuilt as in the u_item overload.
		limitManager.ItemList.Clear ();

		// 既存の武器アイコン削除
		var childCount = LimitWeaponRoot.transform.childCount;
		for( var i = childCount-1; i >= 0; i--)
			GameObject.Destroy(LimitWeaponRoot.transform.GetChild(i).gameObject);

		if (limitId != 0) {
			LimitFrame.gameObject.SetActive (true);
			LimitWeaponTypeIcon.gameObject.SetActive (false);
			if (limitId == -1) {
				LimitCharIcon.gameObject.SetActive (false);
				LimitFrame.spriteName = "Menu_Private_1";
			} else if (limitId == -2) {
				LimitCharIcon.gameObject.SetActive (false);
				LimitFrame.spriteName = "Menu_Private_2";
			} else {
				var tmpCharacterData = m_unit_character.getCharacterData (limitId);
				if ( tmpCharacterData != null) {
					LimitCharIcon.gameObject.SetActive (true);
					LimitCharIcon.atlas = AssetLoader.GetCharaAtlas ();
					LimitCharIcon.spriteName = string.Format ("Menu_Job_{0:D3}_0", tmpCharacterData.Gid);
				} else {
					LimitCharIcon.gameObject.SetActive (false);
				}
				LimitFrame.spriteName = "Menu_Private_0";
			}
		} else if (limitWeaponTypes.Count > 0) {
			LimitFrame.gameObject.SetActive (true);
			LimitCharIcon.gameObject.SetActive (false);
			foreach (var limitWeaponKind in limitWeaponTypes) {
				var limitIcon = GameObject.Instantiate (LimitWeaponTypeIcon.gameObject) as GameObject;
				limitIcon.transform.parent = LimitWeaponRoot.transform;
				limitIcon.transform.localPosition = LimitWeaponTypeIcon.transform.localPosition;
				limitIcon.transform.localScale = LimitWeaponTypeIcon.transform.localScale;
				limitIcon.GetComponent<UISprite> ().spriteName = string.Format ("Menu_ArmsIcon_{0:D2}", limitWeaponKind);
				limitIcon.SetActive (true);
				limitManager.ItemList.Add (limitIcon);
			}
			limitManager.Initialize ();
			limitManager.dispTime = 60;
			limitManager.fadeTime = 20;
			limitManager.fadeMode = CrossFadeObjectManager.FadeMode.Fast;
			limitManager.startAnimation ();
		} else {
			LimitCharIcon.gameObject.SetActive (false);
			LimitFrame.gameObject.SetActive (false);
			LimitWeaponTypeIcon.gameObject.SetActive (false);
		}
		// Lv/Charge
		if (lv != 0 && lv >= limitLv) {
			// The max label shows when lv is non-zero and at or above the cap, or when there is no
			// cap. For example, lv 0 with cap 10 shows 0 and / 10, while lv 10 with cap 10 shows
			// max.
			Lv.gameObject.SetActive (false);
			LvLimit.gameObject.SetActive (false);
			LvMax.gameObject.SetActive (true);
		} else if(limitLv == 0) {
			Lv.gameObject.SetActive (false);
			LvLimit.gameObject.SetActive (false);
			LvMax.gameObject.SetActive (true);
		} else {
			Lv.gameObject.SetActive (true);
			Lv.text = lv.ToString();
			LvLimit.gameObject.SetActive (true);
			LvLimit.text = string.Format("/ {0}",limitLv);
			LvMax.gameObject.SetActive (false);
		}
		// Attribute(Element & Boost)
		for (int i = 0; i < 8; i++) {
			GameObject attribute = AttributeRoot.transform.Find ("Attr" + i).gameObject;
			UISprite sprite = attribute.transform.Find ("Icon").GetComponent<UISprite> ();
			GameObject boost = attribute.transform.Find ("Boost").gameObject;
			GameObject enchant = attribute.transform.Find ("Enchant").gameObject;
			if (flgAttribute [i] == true) {
				sprite.color = Color.white;
				boost.SetActive (flgMagicBoost);
				enchant.SetActive (flgElementEnchant);
			} else {
				sprite.color = DisabledColor;
				boost.SetActive (false);
				enchant.SetActive (false);
			}
		}
		// Status
		bool dispStatus = false;
		for (int i = 0; i < 8; i++) {
			GameObject statusroot = statusroots [i];
			statusroot.SetActive (true);
			UISprite window = statusroot.transform.Find ("Window").GetComponent<UISprite> ();
			UILabel title = statusroot.transform.Find ("Title").GetComponent<UILabel> ();
			UILabel num = statusroot.transform.Find ("Num").GetComponent<UILabel> ();
			int statnum = status [i];
			int rate = statusrate [i];
			if (statnum != 0) {
				window.color = Color.white;
				title.color = Color.white;
				num.text = statnum.ToString ();
				dispStatus = true;
			} else if(rate != 0) {
				window.color = Color.white;
				title.color = Color.white;
				num.text = rate.ToString () + "%";
				dispStatus = true;
			} else {
				window.color = DisabledColor;
				title.color = DisabledColor;
				num.text = string.Empty;
			}
		}
		DetailWindow.gameObject.SetActive (true);

		float windowheight;
		float detailwindowheight;
		if (dispStatus) {
			windowheight = DefaultWindowHeight_StatusOn;
			detailwindowheight = DefaultDetailWindowHeight_StatusOn;
			InfoText.transform.localPosition = TextPosition_StatusOn;
		} else {
			windowheight = DefaultWindowHeight_StatusOff;
			detailwindowheight = DefaultDetailWindowHeight_StatusOff;
			InfoText.transform.localPosition = TextPosition_StatusOff;
		}
		int detaillen = 0;
		if (!string.IsNullOrEmpty(textInfo)) {
			var tmpstr = "\n";
			detaillen = (textInfo.Length - textInfo.Replace (tmpstr, string.Empty).Length) / tmpstr.Length + 1;
		}
		for(int i=0;i<detaillen;i++){
			if(i==0){
				windowheight += TextHeightOne;
				detailwindowheight += TextHeightOne;
			} else {
				windowheight += TextHeight;
				detailwindowheight += TextHeight;
			}
		}
		InfoText.text = textInfo;
		switch (b_type) {
		case ButtonType.None:
			Button_OK.gameObject.SetActive (false);
			Button_Yes.gameObject.SetActive (false);
			Button_No.gameObject.SetActive (false);
			break;
		case ButtonType.OK:
			Button_OK.gameObject.SetActive (true);
			Button_Yes.gameObject.SetActive (false);
			Button_No.gameObject.SetActive (false);
			windowheight += ButtonHeight;
			break;
		case ButtonType.YesNo:
			Button_OK.gameObject.SetActive (false);
			Button_Yes.gameObject.SetActive (true);
			Button_No.gameObject.SetActive (true);
			windowheight += ButtonHeight;
			break;
		}

		// ミスティック
		MysticBase.SetActive(false);

		// サイズ変更
		Window.transform.localScale = new Vector3 (Window.transform.localScale.x, windowheight, Window.transform.localScale.z);
		// The mystic block stays hidden but is still anchored below, as in the u_item overload.
		DetailWindow.transform.localScale = new Vector3 (DetailWindow.transform.localScale.x, detailwindowheight, DetailWindow.transform.localScale.z);
		// 下端調整
		{
			float edit = DetailWindow.transform.localPosition.y;
			edit = edit - DetailWindow.transform.localScale.y;
			MysticBase.transform.localPosition = new Vector3(MysticBase.transform.localPosition.x,edit + MysticDetailHeight,MysticBase.transform.localPosition.z);
		}
		{
			float edit = Window.transform.localPosition.y;
			edit = edit - Window.transform.localScale.y;
			Button_OK.transform.localPosition = new Vector3 (Button_OK.transform.localPosition.x, edit + ButtonBottomHeight, Button_OK.transform.localPosition.z);
			Button_Yes.transform.localPosition = new Vector3 (Button_Yes.transform.localPosition.x, edit + ButtonBottomHeight, Button_Yes.transform.localPosition.z);
			Button_No.transform.localPosition = new Vector3 (Button_No.transform.localPosition.x, edit + ButtonBottomHeight, Button_No.transform.localPosition.z);
		}

		// Favourites are always off here; the window collider keeps whatever state an earlier call
		// set.
		Favorite.Initialize (null, null);

		// Status + Detail非表示
		if (dispStatus == false) {
			for (int i = 0; i < 8; i++) {
				GameObject statusroot = statusroots [i];
				statusroot.SetActive (false);
			}
			if (string.IsNullOrEmpty(textInfo)) {
				DetailWindow.gameObject.SetActive (false);
			}
		}
		// Button
		if (!string.IsNullOrEmpty (button_text1)) {
			// Custom texts always make the button white and clickable here, which clears a
			// disabled look left by the u_item overload; empty texts only restore the default
			// label.
			if (b_type == ButtonType.OK) {
				ButtonLabel_OK.text = button_text1;
				ButtonIcon_OK.color = Color.white;
				ButtonLabel_OK.color = Color.white;
				Button_OK.GetComponent<Collider> ().enabled = true;
			} else if (b_type == ButtonType.YesNo) {
				ButtonLabel_Yes.text = button_text1;
				ButtonIcon_Yes.color = Color.white;
				ButtonLabel_Yes.color = Color.white;
				Button_Yes.GetComponent<Collider> ().enabled = true;
			}
		} else if (b_type == ButtonType.OK) {
			ButtonLabel_OK.text = DefaultButton_OK;
		} else if (b_type == ButtonType.YesNo) {
			ButtonLabel_Yes.text = DefaultButton_YES;
		}
		if (!string.IsNullOrEmpty (button_text2)) {
			if (b_type == ButtonType.YesNo) {
				ButtonLabel_No.text = button_text2;
				ButtonIcon_No.color = Color.white;
				ButtonLabel_No.color = Color.white;
				Button_No.GetComponent<Collider> ().enabled = true;
			}
		} else if (b_type == ButtonType.YesNo) {
			ButtonLabel_No.text = DefaultButton_NO;
		}

		SlotFreeIcon.SetActive (dispSlotFree);
		LimitBreakIcon.SetActive (isLimitBreak);

		// Activated unconditionally, because this overload has no null case.
		gameObject.SetActive (true);
	}

	// ミスティック装備用構造体
	private class MysticDetailSkill
	{
		/// <summary>
		/// Per-type summary of one mystic row: the name and level of the highest-level entry seen
		/// so far, plus element values keyed by level. Attr is created here so entries can be added
		/// right after construction, and it is sorted so icons appear lowest level first.
		/// </summary>
		public MysticDetailSkill()
		{
			Attr = new SortedDictionary<int,int>();
		}
		public string Name { get; set; }
		public int Lv { get; set; }
		public SortedDictionary<int,int> Attr { get; set; }
	}
}
