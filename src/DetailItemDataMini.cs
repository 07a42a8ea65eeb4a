/*
 * Fills a pop-up detail panel for one item with attribute icons, a fly icon, a restriction badge,
 * level text, eight status rows and a free-text description, then resizes the panel to fit that
 * content. The u_item overload does the main work: it reads the master record picked by the item's
 * Kind and Iid, gathers flags and numbers into local lists indexed 0 to 7, and then applies them
 * to the child objects in a fixed order. The master-record overloads build a temporary level-1
 * u_item or u_stock and pass it on. The u_stock overload clears every attribute and status and
 * shows only the description. A null argument hides the whole panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailItemDataMini : MonoBehaviour {

	public UISprite Window;
	public UISprite DetailWindow;
	public GameObject FlyIcon;
	public UISprite LimitCharIcon;
	public UISprite LimitFrame;
	public UILabel Lv;
	public UILabel LvLimit;
	public UILabel LvMax;
	public GameObject AttributeRoot;

	public GameObject HpRoot;
	public GameObject StrRoot;
	public GameObject IntRoot;
	public GameObject AgiRoot;
	public GameObject LukRoot;
	public GameObject DefRoot;
	public GameObject MdefRoot;
	public GameObject ChargeRoot;

	public UILabel InfoText;

	public UISprite LimitWeaponTypeIcon;
	public GameObject SlotFreeIcon;
	public GameObject LimitWeaponRoot;

	private u_item itemData;
	/// <summary>
	/// Base heights for Window and DetailWindow, picked by whether any status row has a value; each
	/// description line then adds TextHeightOne for the first line and TextHeight for every further
	/// one.
	/// </summary>
	public float DefaultWindowHeight_StatusOn = 155.0f;
	public float DefaultWindowHeight_StatusOff = 75.0f;
	public float DefaultDetailWindowHeight_StatusOn = 95.0f;
	public float DefaultDetailWindowHeight_StatusOff = 12.0f;
	public float TextHeightOne = 28.0f;
	public float TextHeight = 24.0f;
	/// <summary>
	/// Tint for attribute icons and status rows that have no value.
	/// </summary>
	public Color DisabledColor = new Color( 0.2f, 0.2f, 0.2f );
	/// <summary>
	/// The description label moves between these two positions, depending on whether status rows
	/// are shown.
	/// </summary>
	public Vector3 TextPosition_StatusOn = new Vector3( -290.0f, 17.0f, -520.0f );
	public Vector3 TextPosition_StatusOff = new Vector3( -290.0f, 90.0f, -520.0f );

	public u_item ItemData
	{
		get
		{
			return this.itemData;
		}
	}

	public void dispDetailData( u_item item_data )
	{
		this.itemData = item_data;

		if( this.itemData != null )
		{
			string info = string.Empty;
			// enableds marks which of the Attr0..Attr7 children light up, while values and values2
			// follow the order of statusRoots below; values2 holds rates, which are shown with a
			// percent sign.
			List<bool> enableds = new List<bool>(){ false, false, false, false, false, false, false, false };
			bool flyEnabled = false;
			int limit = 0;
			List<int> limitsWeapon = new List<int>() { };
			bool magicBoost = false;
			bool enchant = false;
			bool slotFree = false;
			List<int> values = new List<int>(){ 0, 0, 0, 0, 0, 0, 0, 0 };
			List<int> values2 = new List<int>(){ 0, 0, 0, 0, 0, 0, 0, 0 };
			List<GameObject> statusRoots = new List<GameObject>() {
				this.HpRoot,
				this.StrRoot,
				this.IntRoot,
				this.AgiRoot,
				this.LukRoot,
				this.DefRoot,
				this.MdefRoot,
				this.ChargeRoot
			};

			// A Kind with no case leaves every local at its default, so no attribute lights up, no
			// status row has a value and the description stays empty.
			switch( (MasterData.SlotItemKind)item_data.Kind )
			{
			case MasterData.SlotItemKind.Weapon:
				m_unit_weapon weapon = MasterData.UnitWeaponData[itemData.Iid];
				this.AttributeRoot.SetActive( true );
				// A weapon attribute lights up if either the master record or the owned item has a
				// positive value for it.
				enableds[0] = weapon.Attr1 > 0 || this.itemData.Attr1 > 0;
				enableds[1] = weapon.Attr2 > 0 || this.itemData.Attr2 > 0;
				enableds[2] = weapon.Attr3 > 0 || this.itemData.Attr3 > 0;
				enableds[3] = weapon.Attr4 > 0 || this.itemData.Attr4 > 0;
				enableds[4] = weapon.Attr5 > 0 || this.itemData.Attr5 > 0;
				enableds[5] = weapon.Attr6 > 0 || this.itemData.Attr6 > 0;
				enableds[6] = weapon.Attr7 > 0 || this.itemData.Attr7 > 0;
				enableds[7] = weapon.Attr8 > 0 || this.itemData.Attr8 > 0;
				flyEnabled = weapon.AttrFly > 0;
				magicBoost = weapon.MagicBoost;
				// Weapons always set enchant, so every lit attribute shows its Enchant marker, and
				// the Boost marker follows the master's MagicBoost flag.
				enchant = true;
				limit = weapon.Limits;

				// Weapon stats come from the owned item and not the master record, and slot 7
				// (charge) stays 0.
				values[0] = this.itemData.Hp;
				values[1] = this.itemData.Str;
				values[2] = this.itemData.Int;
				values[3] = this.itemData.Agi;
				values[4] = this.itemData.Luk;
				values[5] = this.itemData.Def;
				values[6] = this.itemData.Mdef;

				info = weapon.Info;
				break;
			case MasterData.SlotItemKind.Ability:
				m_unit_ability ability = MasterData.UnitAbilityData[itemData.Iid];
				this.AttributeRoot.SetActive( true );
				enableds[0] = ability.Attr1 > 0;
				enableds[1] = ability.Attr2 > 0;
				enableds[2] = ability.Attr3 > 0;
				enableds[3] = ability.Attr4 > 0;
				enableds[4] = ability.Attr5 > 0;
				enableds[5] = ability.Attr6 > 0;
				enableds[6] = ability.Attr7 > 0;
				enableds[7] = ability.Attr8 > 0;
				flyEnabled = ability.AttrFly > 0;
				// SorceryType 0 turns on Boost markers and any other value turns on Enchant
				// markers, so an ability never shows both.
				if( ability.SorceryType == 0 )
				{
					magicBoost = true;
				}
				else
				{
					enchant = true;
				}
				limit = ability.Limits;
				limitsWeapon = ability.LimitsWeapon;

				// Leader-status abilities fill no stat rows here. For each other stat a flat value
				// wins over its rate: Str 0 with StrRate 10 shows "10%", while Str 5 with StrRate
				// 10 shows "5".
				if( !ability.LeaderStatus )
				{
					if( ability.Hp != 0 )
					{
						values[0] = ability.Hp;
					}
					else if( ability.HpRate != 0 )
					{
						values2[0] = ability.HpRate;
					}
					if( ability.Str != 0 )
					{
						values[1] = ability.Str;
					}
					else if( ability.StrRate != 0 )
					{
						values2[1] = ability.StrRate;
					}
					if( ability.Int != 0 )
					{
						values[2] = ability.Int;
					}
					else if( ability.IntRate != 0 )
					{
						values2[2] = ability.IntRate;
					}
					if( ability.Agi != 0 )
					{
						values[3] = ability.Agi;
					}
					else if( ability.AgiRate != 0 )
					{
						values2[3] = ability.AgiRate;
					}
					if( ability.Luk != 0 )
					{
						values[4] = ability.Luk;
					}
					else if( ability.LukRate != 0 )
					{
						values2[4] = ability.LukRate;
					}
					if( ability.Def != 0 )
					{
						values[5] = ability.Def;
					}
					else if( ability.DefRate != 0 )
					{
						values2[5] = ability.DefRate;
					}
					if( ability.Mdef != 0 )
					{
						values[6] = ability.Mdef;
					}
					else if( ability.MdefRate != 0 )
					{
						values2[6] = ability.MdefRate;
					}
				}
				// The charge row is filled for every ability, including leader-status ones, so it
				// alone can make the status block visible.
				values[7] = this.itemData.getChargeCount();

				info = ability.Info;
				slotFree = ability.SlotFree;
				break;
			case MasterData.SlotItemKind.MaterialObject:
				m_unit_material material = MasterData.UnitMaterialData[itemData.Iid];
				info = material.Info;
				// Materials hide the whole attribute block and show only the description.
				this.AttributeRoot.SetActive( false );
				break;
			}
			this.FlyIcon.gameObject.SetActive( flyEnabled );

			// A character restriction (limit not 0) takes priority over a weapon-type list, which
			// only the Ability case fills. -1 and -2 each pick their own frame sprite with no
			// character icon, and any other value looks up a character.
			if( limit != 0 )
			{
				this.LimitFrame.gameObject.SetActive( true );
				this.LimitWeaponTypeIcon.gameObject.SetActive( false );
				if( limit == -1 ) {
					this.LimitCharIcon.gameObject.SetActive( false );
					this.LimitFrame.spriteName = "Menu_Private_1";
				}
				else if( limit == -2 ) {
					this.LimitCharIcon.gameObject.SetActive( false );
					this.LimitFrame.spriteName = "Menu_Private_2";
				}
				else {
					m_unit_character chara_data = m_unit_character.getCharacterData( limit );
					if( chara_data != null ) {
						this.LimitCharIcon.gameObject.SetActive( true );
						this.LimitCharIcon.atlas = AssetLoader.GetCharaAtlas();
						// Gid is padded to three digits, so Gid 7 gives "Menu_Job_007_0".
						this.LimitCharIcon.spriteName = string.Format( "Menu_Job_{0:D3}_0", chara_data.Gid );
					}
					else {
						this.LimitCharIcon.gameObject.SetActive( false );
					}
					this.LimitFrame.spriteName = "Menu_Private_0";
				}
			}
			else if( limitsWeapon.Count > 0 )
			{
				this.LimitFrame.gameObject.SetActive( true );
				this.LimitCharIcon.gameObject.SetActive( false );
				// Icons from an earlier call are taken out of the cross-fade list before they are
				// destroyed, so repeated calls neither pile up icons nor leave destroyed objects
				// in the list.
				int childIconCount = this.LimitWeaponRoot.transform.childCount;
				for( int i = childIconCount - 1; i >= 0 ; i-- ) {
					GameObject oldIcon = this.LimitWeaponRoot.transform.GetChild( i ).gameObject;
					this.LimitWeaponRoot.GetComponent<CrossFadeObjectManager>().ItemList.Remove( oldIcon );
					Destroy( oldIcon );
				}
				CrossFadeObjectManager crossFade = this.LimitWeaponRoot.GetComponent<CrossFadeObjectManager>();
				foreach( int limitWeaponCategory in limitsWeapon )
				{
					// The hidden LimitWeaponTypeIcon serves as a template. Each clone copies its
					// position and scale, so all icons stack in one spot and the cross-fade cycles
					// through them. Category 3 gives "Menu_ArmsIcon_03".
					GameObject info_icon = Instantiate( this.LimitWeaponTypeIcon.gameObject ) as GameObject;
					info_icon.transform.parent = this.LimitWeaponRoot.transform;
					info_icon.transform.localPosition = this.LimitWeaponTypeIcon.transform.localPosition;
					info_icon.transform.localScale = this.LimitWeaponTypeIcon.transform.localScale;
					info_icon.GetComponent<UISprite>().spriteName = string.Format( "Menu_ArmsIcon_{0:D2}", limitWeaponCategory );
					info_icon.SetActive( true );
					crossFade.ItemList.Add( info_icon );
				}
				// Initialize runs once the list is filled, and the timing and mode are set before
				// startAnimation.
				crossFade.Initialize();
				crossFade.dispTime = 60;
				crossFade.fadeTime = 20;
				crossFade.fadeMode = CrossFadeObjectManager.FadeMode.Fast;
				crossFade.startAnimation();
			}
			else {
				this.LimitCharIcon.gameObject.SetActive( false );
				this.LimitFrame.gameObject.SetActive( false );
				this.LimitWeaponTypeIcon.gameObject.SetActive( false );
			}
			// At or above the limit level only the LvMax label shows; otherwise Lv 12 with limit
			// 40 shows "12" and "/ 40".
			if( this.itemData.Lv >= this.itemData.getLimitLv() )
			{
				this.Lv.gameObject.SetActive( false );
				this.LvLimit.gameObject.SetActive( false );
				this.LvMax.gameObject.SetActive( true );
			}
			else
			{
				this.Lv.gameObject.SetActive( true );
				this.Lv.text = this.itemData.Lv.ToString();
				this.LvLimit.gameObject.SetActive( true );
				this.LvLimit.text = string.Format( "/ {0}", this.itemData.getLimitLv() );
				this.LvMax.gameObject.SetActive( false );
			}
			for( int i = 0; i < 8; i++ )
			{
				// The attribute root must hold children named Attr0 to Attr7, each with Icon,
				// Boost and Enchant children; a missing name makes .gameObject or GetComponent
				// throw.
				GameObject attr = this.AttributeRoot.transform.Find( "Attr" + i ).gameObject;
				UISprite attrIcon = attr.transform.Find( "Icon" ).GetComponent<UISprite>();
				GameObject boost = attr.transform.Find( "Boost" ).gameObject;
				GameObject enchant2 = attr.transform.Find( "Enchant" ).gameObject;

				if( enableds[i] )
				{
					attrIcon.color = Color.white;
					boost.SetActive( magicBoost );
					enchant2.SetActive( enchant );
				}
				else
				{
					attrIcon.color = DisabledColor;
					boost.SetActive( false );
					enchant2.SetActive( false );
				}
			}
			// active becomes true if any row has a flat or rate value, and it decides the panel's
			// base heights and text position below.
			bool active = false;
			for( int i = 0; i < 8; i++ )
			{
				GameObject root = statusRoots[i];
				// Every row is switched on here, then switched off again after layout if none of
				// them has a value.
				root.SetActive( true );
				UISprite widow = root.transform.Find( "Window" ).GetComponent<UISprite>();
				UILabel title = root.transform.Find( "Title" ).GetComponent<UILabel>();
				UILabel num = root.transform.Find( "Num" ).GetComponent<UILabel>();
				int val = values[i];
				int val2 = values2[i];
				// A flat value is shown before a rate, matching the priority used when the values
				// were filled.
				if( val != 0 )
				{
					widow.color = Color.white;
					title.color = Color.white;
					num.text = val.ToString();
					active = true;
				}
				else if( val2 != 0 )
				{
					widow.color = Color.white;
					title.color = Color.white;
					num.text = val2.ToString() + "%";
					active = true;
				}
				else
				{
					widow.color = DisabledColor;
					title.color = DisabledColor;
					num.text = string.Empty;
				}
			}
			this.DetailWindow.gameObject.SetActive( true );
			float windowHeight;
			float detailWindowHeight;
			if( active )
			{
				windowHeight = this.DefaultWindowHeight_StatusOn;
				detailWindowHeight = this.DefaultDetailWindowHeight_StatusOn;
				this.InfoText.transform.localPosition = this.TextPosition_StatusOn;
			}
			else
			{
				windowHeight = this.DefaultWindowHeight_StatusOff;
				detailWindowHeight = this.DefaultDetailWindowHeight_StatusOff;
				this.InfoText.transform.localPosition = this.TextPosition_StatusOff;
			}
			// The line count is the number of "\n" characters plus one. "A\nB" has length 3, or 2
			// without the newline, so it counts 2 lines. With no status rows Window becomes
			// 75+28+24=127 and DetailWindow 12+28+24=64.
			int heightCount = 0;
			if( !string.IsNullOrEmpty(info) )
			{
				string lineSeparator = "\n";
				heightCount = (info.Length - info.Replace(lineSeparator, string.Empty).Length) / lineSeparator.Length + 1;
			}
			for( int i = 0; i < heightCount; i++ )
			{
				if( i == 0 )
				{
					windowHeight += this.TextHeightOne;
					detailWindowHeight += this.TextHeightOne;
				}
				else
				{
					windowHeight += this.TextHeight;
					detailWindowHeight += this.TextHeight;
				}
			}
			this.InfoText.text = info;

			// The computed height is applied as the Y scale, and X and Z are kept as they were.
			this.Window.transform.localScale = new Vector3(
				this.Window.transform.localScale.x,
				windowHeight,
				this.Window.transform.localScale.z );
			this.DetailWindow.transform.localScale = new Vector3(
				this.DetailWindow.transform.localScale.x,
				detailWindowHeight,
				this.DetailWindow.transform.localScale.z );

			// With no status values all rows are hidden, and if there is also no description
			// DetailWindow is hidden as well.
			if( !active )
			{
				for( int i = 0; i < 8; i++ )
				{
					GameObject root = statusRoots[i];
					root.SetActive( false );
				}
				if( string.IsNullOrEmpty(info) )
				{
					this.DetailWindow.gameObject.SetActive( false );
				}
			}
			this.SlotFreeIcon.SetActive( slotFree );

			// The panel is switched on only after all of its content is set.
			this.gameObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// This overload follows the same layout steps as the u_item overload, but it dims every
	/// attribute and status row and shows LvMax instead of a level. active stays false, so the
	/// status-off heights always apply and only the description sets the size.
	/// </summary>
	public void dispDetailData( u_stock item_data )
	{
		if( item_data != null )
		{
			m_unit_stock stock = MasterData.UnitStockData[item_data.Iid];
			string info = stock.Info;
			List<GameObject> statusRoots = new List<GameObject>() {
				this.HpRoot,
				this.StrRoot,
				this.IntRoot,
				this.AgiRoot,
				this.LukRoot,
				this.DefRoot,
				this.MdefRoot,
				this.ChargeRoot
			};

			this.AttributeRoot.SetActive( false );
			this.FlyIcon.gameObject.SetActive( false );
			this.LimitCharIcon.gameObject.SetActive( false );
			this.LimitFrame.gameObject.SetActive( false );
			this.LimitWeaponTypeIcon.gameObject.SetActive( false );
			this.Lv.gameObject.SetActive( false );
			this.LvLimit.gameObject.SetActive( false );
			this.LvMax.gameObject.SetActive( true );
			for( int i = 0; i < 8; i++ )
			{
				GameObject attr = this.AttributeRoot.transform.Find( "Attr" + i ).gameObject;
				UISprite attrIcon = attr.transform.Find( "Icon" ).GetComponent<UISprite>();
				GameObject boost = attr.transform.Find( "Boost" ).gameObject;
				GameObject enchant2 = attr.transform.Find( "Enchant" ).gameObject;

				attrIcon.color = DisabledColor;
				boost.SetActive( false );
				enchant2.SetActive( false );
			}
			bool active = false;
			for( int i = 0; i < 8; i++ )
			{
				GameObject root = statusRoots[i];
				root.SetActive( true );
				UISprite widow = root.transform.Find( "Window" ).GetComponent<UISprite>();
				UILabel title = root.transform.Find( "Title" ).GetComponent<UILabel>();
				UILabel num = root.transform.Find( "Num" ).GetComponent<UILabel>();

				widow.color = DisabledColor;
				title.color = DisabledColor;
				num.text = string.Empty;
			}
			this.DetailWindow.gameObject.SetActive( true );
			float windowHeight;
			float detailWindowHeight;
			if( active )
			{
				windowHeight = this.DefaultWindowHeight_StatusOn;
				detailWindowHeight = this.DefaultDetailWindowHeight_StatusOn;
				this.InfoText.transform.localPosition = this.TextPosition_StatusOn;
			}
			else
			{
				windowHeight = this.DefaultWindowHeight_StatusOff;
				detailWindowHeight = this.DefaultDetailWindowHeight_StatusOff;
				this.InfoText.transform.localPosition = this.TextPosition_StatusOff;
			}
			int heightCount = 0;
			if( !string.IsNullOrEmpty(info) )
			{
				string lineSeparator = "\n";
				heightCount = (info.Length - info.Replace(lineSeparator, string.Empty).Length) / lineSeparator.Length + 1;
			}
			for( int i = 0; i < heightCount; i++ )
			{
				if( i == 0 )
				{
					windowHeight += this.TextHeightOne;
					detailWindowHeight += this.TextHeightOne;
				}
				else
				{
					windowHeight += this.TextHeight;
					detailWindowHeight += this.TextHeight;
				}
			}
			this.InfoText.text = info;

			this.Window.transform.localScale = new Vector3(
				this.Window.transform.localScale.x,
				windowHeight,
				this.Window.transform.localScale.z );
			this.DetailWindow.transform.localScale = new Vector3(
				this.DetailWindow.transform.localScale.x,
				detailWindowHeight,
				this.DetailWindow.transform.localScale.z );

			for( int i = 0; i < 8; i++ )
			{
				GameObject root = statusRoots[i];
				root.SetActive( false );
			}
			if( string.IsNullOrEmpty(info) )
			{
				this.DetailWindow.gameObject.SetActive( false );
			}
			this.SlotFreeIcon.SetActive( false );

			this.gameObject.SetActive( true );
		}
		else
		{
			this.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// dispDetailData
	/// </summary>
	public void dispDetailData( m_unit_weapon weapon_data )
	{
		// A temporary item with Id "0", the current user's NativeUserID, level 1 and the master's
		// stats; its Kind number decides which case of the u_item overload's switch runs.
		u_item item_data = new u_item();

		item_data.Id   = "0";
		item_data.Uid  = MenuCommon.UserCore.NativeUserID;
		item_data.Iid  = weapon_data.Id;
		item_data.Kind = 0;
		item_data.Lv   = 1;
		item_data.Hp   = weapon_data.Hp;
		item_data.Str  = weapon_data.Str;
		item_data.Agi  = weapon_data.Agi;
		item_data.Int  = weapon_data.Int;
		item_data.Luk  = weapon_data.Luk;
		item_data.Def  = weapon_data.Def;
		item_data.Mdef = weapon_data.Mdef;
		this.dispDetailData(item_data);
	}

	/// <summary>
	/// dispDetailData
	/// </summary>
	public void dispDetailData( m_unit_ability ability_data )
	{
		// The same temporary item as above, built from an ability master record and given its own
		// Kind number.
		u_item item_data = new u_item();

		item_data.Id   = "0";
		item_data.Uid  = MenuCommon.UserCore.NativeUserID;
		item_data.Iid  = ability_data.Id;
		item_data.Kind = 2;
		item_data.Lv   = 1;
		item_data.Hp   = ability_data.Hp;
		item_data.Str  = ability_data.Str;
		item_data.Agi  = ability_data.Agi;
		item_data.Int  = ability_data.Int;
		item_data.Luk  = ability_data.Luk;
		item_data.Def  = ability_data.Def;
		item_data.Mdef = ability_data.Mdef;
		this.dispDetailData(item_data);
	}

	/// <summary>
	/// dispDetailData
	/// </summary>
	public void dispDetailData( m_unit_material material_data )
	{
		// Material items carry no stats, so every stat is set to zero.
		u_item item_data = new u_item();

		item_data.Id   = "0";
		item_data.Uid  = MenuCommon.UserCore.NativeUserID;
		item_data.Iid  = material_data.Id;
		item_data.Kind = 3;
		item_data.Lv   = 1;
		item_data.Hp   = 0;
		item_data.Str  = 0;
		item_data.Agi  = 0;
		item_data.Int  = 0;
		item_data.Luk  = 0;
		item_data.Def  = 0;
		item_data.Mdef = 0;
		this.dispDetailData(item_data);
	}

	/// <summary>
	/// dispDetailData
	/// </summary>
	public void dispDetailData( m_unit_stock stock_data )
	{
		// A temporary stock entry with a count of one, passed to the u_stock overload.
		u_stock item_data = new u_stock();

		item_data.Id   = "0";
		item_data.Uid  = MenuCommon.UserCore.NativeUserID;
		item_data.Iid  = stock_data.Id;
		item_data.Num  = 1;
		this.dispDetailData(item_data);
	}
}
