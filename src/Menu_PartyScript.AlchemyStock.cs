/*
 * Builds the alchemy screen for a stock-based recipe: the entry at SelectRecipeIndex in
 * AlchemyRecipeList, with AlchemyTargetStock as the base stock. On first use it prepares the
 * shared MaterialBox and two protected lists; on later visits it prunes MaterialBox instead. It
 * then shows the base stock with its required count, the recipe result, and one instantiated slot
 * per material. Each empty slot is filled automatically with the first owned character or item
 * that matches and is neither already used nor protected. Finally it compares the element cost
 * with the user's points and picks which error text, if any, disables the start button, leaving
 * IsNotEnoughMaterial, IsNoMaterialRecipe and the FAResult_Script result fields set as menu state.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Menu_PartyScript : BodyMenuBase {

	//---------------------------------------------------------------------------------------------------------
	#region ---------- 賢者の石 Begin ----------
	// [IN] Note: MenuScript

	// --- 賢者の石 ---
	
	private void setAlchemyMenu_Stock()
	{
		// カテゴリ確定
		MainMenuScript.setSubCategoryName(AlchemyRecipeList[SelectRecipeIndex].Title, false);
		
		// UIの設定
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		// Only the category bar, return button and scroll activity are enabled; the second UI row
		// gets nothing.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		
		// 賢者の石錬金メニューの表示OFF
		allPartyMenuObjectDisable();
		
		// The panel is reset to its parent's local origin before activation, so it shows in place
		// wherever it was left.
		alchemyMenuObject.transform.localPosition = Vector3.zero;
		alchemyMenuObject.SetActive( true );
		
		// 素材メニューの表示位置復帰と素材のクリア
		clearAlchemyMaterialItem();
		
		// --- 素材 ---
		m_recipe_alchemy r = AlchemyRecipeList[SelectRecipeIndex];
		IsSpecialAlchemy = true;
		
		// 素材リストがまだなら作成しておく
		if( !MatInitFlag )
		{
			// MatInitFlag makes this block run once. After that, MaterialBox and the protected
			// lists persist across visits, and only the else branch below runs.
			MatInitFlag = true;
			MaterialBox = new Dictionary<int, RecipeMaterial>();
			// Ten slots with keys 0 to 9 start out null. The material loop uses the recipe
			// position as the key, so a recipe's material list must not exceed ten entries.
			for( int i=0; i<10; ++i ) MaterialBox.Add( i, null );
			
			// Characters in this list are never auto-picked as materials: party members come
			// first, then favourites.
			NonMaterialList_Character = new List<u_character>();
			
			// Only party positions 0 to 3 are read. Ids not present in PossData are skipped, and a
			// character found in two positions is added once.
			u_user_party p = MenuCommon.UserUnit.getCurrentParty();
			for( int i=0; i<4; ++i )
			{
				if( MenuCommon.UserUnit.PossData.ContainsKey( p.chara[i] ) )
				{
					u_character tmp = MenuCommon.UserUnit.PossData[ p.chara[i] ];
					if( tmp!=null && !NonMaterialList_Character.Contains( tmp ) )
					{
						NonMaterialList_Character.Add( tmp );
					}
				}
			}
			// Favourite characters outside the party are appended; ones already added as party
			// members are not repeated.
			foreach( KeyValuePair<string, u_character> tmp in MenuCommon.UserUnit.PossData )
			{
				if( !tmp.Value.Favorite ) continue;
				if( NonMaterialList_Character.Contains( tmp.Value ) ) continue;
				NonMaterialList_Character.Add( tmp.Value );
			}
			
			// Protected items are those with a non-empty OwnerId or, failing that, marked
			// Favorite. Every other owned item stays available for auto-selection.
			NonMaterialList_Item = new List<u_item>();
			foreach( KeyValuePair<string, u_item> tmp in MenuCommon.UserItem.PossData )
			{
				if( !string.IsNullOrEmpty( tmp.Value.OwnerId ) )
				{
					//装備中ならリストへ
					NonMaterialList_Item.Add( tmp.Value );
				}
				else if( tmp.Value.Favorite )
				{
					//装備していないならお気に入りなものをリストへ
					NonMaterialList_Item.Add( tmp.Value );
				}
			}
		}
		else
		{
			// The lists are not rebuilt on later visits, so previously chosen item materials are
			// re-checked instead. Any item that is now favourite, has an OwnerId, or is reported
			// by MenuCommon.isPartyEquipItem is removed from its slot. Character entries are left
			// untouched.
			List<int> rem = new List<int>();
			foreach( KeyValuePair<int, RecipeMaterial> tmp in MaterialBox )
			{
				if( tmp.Value==null ) continue;
				if( !tmp.Value.IsItem ) continue;
				u_item tmpi = tmp.Value.ItemData;
				
				if( tmpi.Favorite || !string.IsNullOrEmpty( tmpi.OwnerId ) || MenuCommon.isPartyEquipItem( tmpi.Id ) )
				{
					// Keys are gathered first and cleared in a second loop, because writing to
					// MaterialBox while enumerating it would invalidate the enumerator.
					rem.Add( tmp.Key );
				}
			}
			foreach( int tmp in rem )
			{
				// Cleared slots become null, so the material loop below can auto-assign them
				// again.
				MaterialBox[tmp] = null;
			}
		}
		
		// 錬金アイテムの表示
		MainMenuScript.updateMaterialWindow( MenuCommon.ActivityTextDataDict[30] );	// 賢者の石の錬金
		// The power-up panel is hidden and the slot-plus panel shown; the remaining preview
		// widgets are found under alchemySlotPlusObject by path.
		alchemyPowerUpObject.SetActive( false );
		alchemySlotPlusObject.SetActive( true );
		//素材のアイコンを表示
		alchemySlotPlusObject.transform.Find( "AlchemyBase/BeforeIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
		// The base stock's icon and rarity frame come from AlchemyTargetStock.Iid, using the same
		// kind code as the Stock result case below.
		alchemySlotPlusObject.transform.Find( "AlchemyBase/BeforeIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 21, AlchemyTargetStock.Iid );
		
		// Rare枠
		alchemySlotPlusObject.transform.Find( "AlchemyBase/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 21, AlchemyTargetStock.Iid );
		
		// 個数
		UILabel lblnum = alchemySlotPlusObject.transform.Find( "AlchemyBase/Num" ).GetComponent<UILabel>();
		UILabel lblnum2 = alchemySlotPlusObject.transform.Find( "AlchemyBase/Num2" ).GetComponent<UILabel>();
		bool isNotEnough = false;
		// The base stock counts as short when the owned Num is below the recipe's BaseParam.
		if( AlchemyTargetStock.Num < r.BaseParam)
		{
			isNotEnough = true;
		}
		// The counters appear only when more than one base stock is needed. Example: BaseParam 3
		// and Num 1 shows a red "1" beside "/ 3". With Num 5 it shows a white "3", so the number
		// shown never exceeds the requirement.
		if( r.BaseParam > 1 )
		{
			lblnum.gameObject.SetActive( true );
			lblnum2.gameObject.SetActive( true );
			lblnum.text = string.Format( "/ {0}" , r.BaseParam );
			if( isNotEnough )
			{
				lblnum2.color = Color.red;
				lblnum2.text = string.Format( "{0}" , AlchemyTargetStock.Num );
			}
			else
			{
				lblnum2.color = Color.white;
				lblnum2.text = string.Format( "{0}" , r.BaseParam );
			}
		}
		else
		{
			lblnum.gameObject.SetActive( false );
			lblnum2.gameObject.SetActive( false );
		}
		
		// 錬金結果
		switch( r.ResKind )
		{
		// Each result kind fills the After preview and the FAResult_Script result fields from its
		// own master table, keyed by r.ResID. An id missing from that table makes the dictionary
		// lookup throw.
		case (int)MasterData.RecipeItemKind.Character:
			var cc = MasterData.UnitCharacterData[r.ResID];
			// Character results use the character-atlas sprite and hide AfterIcon; the other kinds
			// do the reverse.
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).gameObject.SetActive( true );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).gameObject.SetActive( false );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).GetComponent<UISprite>().spriteName = string.Format( "Menu_Job_{0:D3}_0" , cc.Gid );
			
			// Rare枠（背景）
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 1, cc.Id );
			
			// Grade（メモリアの場合）
			UISprite resgrade = alchemySlotPlusObject.transform.Find( "AlchemyAfter/MemoriaGrade" ).GetComponent<UISprite>();
			// The grade icon is shown only when getGradeIconName returns a non-empty name.
			string resgs = MenuCommon.getGradeIconName( cc );
			if( !string.IsNullOrEmpty( resgs ) )
			{
				resgrade.spriteName = resgs;
				resgrade.gameObject.SetActive( true );
			}
			else
			{
				resgrade.gameObject.SetActive( false );
			}
			
			// 錬金結果ポップアップの結果データ（表示形式種別が増えた場合は共通メニュー側に種別を追加し、結果Noを振っておく
			FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
			FAResult_Script.ResultID = r.ResID;
			FAResult_Script.ResultKind = MasterData.SlotItemKind.None;
			FAResult_Script.ResultBeforeExp = 0;
			FAResult_Script.ResultBeforeLv = 1;
			FAResult_Script.ResultBeforeHP = cc.Hp;
			FAResult_Script.ResultBeforeStr = cc.Str;
			FAResult_Script.ResultBeforeInt = cc.Int;
			FAResult_Script.ResultBeforeAgi = cc.Agi;
			FAResult_Script.ResultBeforeLuk = cc.Luk;
			FAResult_Script.ResultBeforeDef = 0;
			FAResult_Script.ResultBeforeMdef = 0;
			break;
		case (int)MasterData.RecipeItemKind.Weapon:
			var cw = MasterData.UnitWeaponData[r.ResID];
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).gameObject.SetActive( false );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).gameObject.SetActive( true );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 2, r.ResID );
			
			// Rare枠（背景）
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 2, cw.Id );
			
			// Grade
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/MemoriaGrade" ).gameObject.SetActive( false );
			
			// 錬金結果ポップアップの結果データ（表示形式種別が増えた場合は共通メ);
			
			FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
			FAResult_Script.ResultID = r.ResID;
			FAResult_Script.ResultKind = MasterData.SlotItemKind.Weapon;
			FAResult_Script.ResultBeforeExp = 0;
			FAResult_Script.ResultBeforeLv = 1;
			// Weapons copy all seven stats, including Def and Mdef, and set the charge value to 0.
			FAResult_Script.ResultBeforeHP = cw.Hp;
			FAResult_Script.ResultBeforeStr = cw.Str;
			FAResult_Script.ResultBeforeInt = cw.Int;
			FAResult_Script.ResultBeforeAgi = cw.Agi;
			FAResult_Script.ResultBeforeLuk = cw.Luk;
			FAResult_Script.ResultBeforeDef = cw.Def;
			FAResult_Script.ResultBeforeMdef = cw.Mdef;
			FAResult_Script.ResultBeforeCharge = 0;
			break;
		case (int)MasterData.RecipeItemKind.Ability:
			var ca = MasterData.UnitAbilityData[r.ResID];
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).gameObject.SetActive( false );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).gameObject.SetActive( true );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 4, r.ResID );
			
			// Rare枠（背景）
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 4, ca.Id );
			
			// Grade
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/MemoriaGrade" ).gameObject.SetActive( false );
			
			// 錬金結果ポップアップの結果データ（表示形式種別が増えた場合は共通メ);

			FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
			FAResult_Script.ResultID = r.ResID;
			FAResult_Script.ResultKind = MasterData.SlotItemKind.Ability;
			FAResult_Script.ResultBeforeExp = 0;
			FAResult_Script.ResultBeforeLv = 1;
			FAResult_Script.ResultBeforeHP = ca.Hp;
			FAResult_Script.ResultBeforeStr = ca.Str;
			FAResult_Script.ResultBeforeInt = ca.Int;
			FAResult_Script.ResultBeforeAgi = ca.Agi;
			FAResult_Script.ResultBeforeLuk = ca.Luk;
			FAResult_Script.ResultBeforeDef = ca.Def;
			FAResult_Script.ResultBeforeMdef = ca.Mdef;
			// Abilities also pass their InvocCount as the charge value.
			FAResult_Script.ResultBeforeCharge = ca.InvocCount;
			break;
		case (int)MasterData.RecipeItemKind.MaterialObject:
			var cm = MasterData.UnitMaterialData[r.ResID];
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).gameObject.SetActive( false );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).gameObject.SetActive( true );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 9, r.ResID );
			
			// Rare枠（背景）
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 9, cm.Id );
			
			// Grade
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/MemoriaGrade" ).gameObject.SetActive( false );
			
			// 錬金結果ポップアップの結果データ（表示形式種別が増えた場合は共通メ);

			FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
			FAResult_Script.ResultID = r.ResID;
			FAResult_Script.ResultKind = MasterData.SlotItemKind.MaterialObject;
			FAResult_Script.ResultBeforeExp = 0;
			FAResult_Script.ResultBeforeLv = 1;
			// Material results carry no stats, so every stat field is zeroed.
			FAResult_Script.ResultBeforeHP = 0;
			FAResult_Script.ResultBeforeStr = 0;
			FAResult_Script.ResultBeforeInt = 0;
			FAResult_Script.ResultBeforeAgi = 0;
			FAResult_Script.ResultBeforeLuk = 0;
			FAResult_Script.ResultBeforeDef = 0;
			FAResult_Script.ResultBeforeMdef = 0;
			FAResult_Script.ResultBeforeCharge = 0;
			break;
		// Stock results also zero every stat; the icon kind matches the one used for the base
		// stock above.
		case (int)MasterData.RecipeItemKind.Stock:
			var cs = MasterData.UnitStockData[r.ResID];
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Character" ).gameObject.SetActive( false );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).gameObject.SetActive( true );
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/AfterIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 21, r.ResID );
			
			// Rare枠（背景）
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/Slot_RareFrame" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 21, cs.Id );
			
			// Grade
			alchemySlotPlusObject.transform.Find( "AlchemyAfter/MemoriaGrade" ).gameObject.SetActive( false );
			
			// 錬金結果ポップアップの結果データ（表示形式種別が増えた場合は共通メ);

			FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
			FAResult_Script.ResultID = r.ResID;
			FAResult_Script.ResultKind = MasterData.SlotItemKind.Stock;
			FAResult_Script.ResultBeforeExp = 0;
			FAResult_Script.ResultBeforeLv = 1;
			FAResult_Script.ResultBeforeHP = 0;
			FAResult_Script.ResultBeforeStr = 0;
			FAResult_Script.ResultBeforeInt = 0;
			FAResult_Script.ResultBeforeAgi = 0;
			FAResult_Script.ResultBeforeLuk = 0;
			FAResult_Script.ResultBeforeDef = 0;
			FAResult_Script.ResultBeforeMdef = 0;
			FAResult_Script.ResultBeforeCharge = 0;
			break;
		// Any other ResKind changes neither the After preview nor the result fields, so whatever
		// an earlier call set stays in place.
		default:
			break;
		}
		
		// The template is active only while cloning, so every clone starts active; it is hidden
		// again after the loop.
		alchemyItemTemplate.SetActive( true );
		IsNotEnoughMaterial = false;
		IsSpecialAlchemy = true;
		// This stays true until the loop finds a material entry whose kind is not None.
		IsNoMaterialRecipe = true;
		
		// 素材リスト作成
		for( int i=0; i<r.MatKind.Count; ++i )
		{
			// MatKind, MatID and MatParam are parallel lists read at the same index, so MatID and
			// MatParam must be at least as long as MatKind.
			MasterData.RecipeItemKind kind = (MasterData.RecipeItemKind)r.MatKind[i];
			int tmpid = r.MatID[i];
			int tmpparam = r.MatParam[i];
			
			// None entries create no slot, but later entries still use their own index i for their
			// name, layout position and MaterialBox key.
			if( kind==MasterData.RecipeItemKind.None ) continue;
			IsNoMaterialRecipe = false;
			
			GameObject titem = GameObject.Instantiate( alchemyItemTemplate ) as GameObject;
			titem.transform.parent = alchemyItemsParent.transform;
			titem.name = "Material" + i;
			var tpos = ExAlchemyMaterialItemBasePosition;
			// Slots form rows of five. Example: i = 7 gives column 7 % 5 = 2 and row 7 / 5 = 1, so
			// the slot sits two X intervals and one Y interval from
			// ExAlchemyMaterialItemBasePosition.
			titem.transform.localPosition = new Vector3( tpos.x + FusionMaterialItemSetInterval.x * (i%5), tpos.y + FusionMaterialItemSetInterval.y * (i/5), tpos.z );
			titem.transform.localScale = alchemyItemTemplate.transform.localScale;
			MenuItemUtility tmpparent = titem.GetComponent<MenuItemUtility>();
			// The slot's MenuItemUtility id equals its MaterialBox key i.
			tmpparent.id = i;
			titem.transform.Find( "NonSetting" ).gameObject.SetActive( false );
			titem.transform.Find( "Index" ).gameObject.SetActive( true );
			// Index badges are numbered from 1, so slot 0 shows Menu_SellNum_1.
			titem.transform.Find( "Index" ).GetComponent<UISprite>().spriteName = string.Format( "Menu_SellNum_{0}" , (i+1) );
			
			// 初期表示画像設定 (1:キャラ, 2:装備, 3:アビリティ, 4:素材)
			m_unit_character charadata = null;
			switch( kind )
			{
				case MasterData.RecipeItemKind.Character:
					{	//内部スコープ化する
						 // A specific character is required here, so the icon comes from the
						 // master entry for tmpid.
						 m_unit_character mc = MasterData.UnitCharacterData[tmpid];
						titem.transform.Find( "Character" ).gameObject.SetActive( true );
						titem.transform.Find( "Character" ).GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
						titem.transform.Find( "Character" ).GetComponent<UISprite>().spriteName = string.Format( "Menu_Job_{0:D3}_0" , mc.Gid );
						titem.transform.Find( "ItemIcon" ).gameObject.SetActive( false );
						
						// Rare枠（背景）
						titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 1, mc.Id );
						
						// Auto-assignment runs only for an empty slot. A slot already holding a
						// material keeps it, and its sprite tint is not changed here.
						if( MaterialBox[i] == null )
						{
							// 素材リストから割り振り可能なものを検索
							foreach (var tmp in MenuCommon.UserUnit.PossData) {
								// A candidate must have Cid equal to tmpid and a level of at least
								// MatParam; for example, MatParam 20 rejects a level-19 copy. The
								// first match in PossData order wins.
								if (tmp.Value.Cid != tmpid || tmp.Value.Lv < tmpparam)
									continue;
								// Any result other than -1 means the unit is already placed in a
								// slot, so it is skipped.
								if (isAlreadySelectedMaterialBox (tmp.Value.Id, true) != -1)
									continue;
								bool ismat = false;
								// The party members and favourites collected above are never
								// offered as materials.
								foreach (var xx in NonMaterialList_Character) {
									if (tmp.Value == xx) {
										ismat = true;
										break;
									}
								}
								if( ismat ) continue;
								RecipeMaterial tmprca = new RecipeMaterial();
								tmprca.IsCharacter = true;
								tmprca.IsItem = false;
								tmprca.CharacterData = tmp.Value;	// 設定中キャラ
								MaterialBox[i] = tmprca;
								break;
							}
							
							// 素材が設定されていない状態なら錬金不可表示
							if (MaterialBox [i] == null) {
								// A single unfilled slot is enough to block the start button
								// later, and the slot's sprites are greyed.
								IsNotEnoughMaterial = true;
								titem.transform.Find ("Character").GetComponent<UISprite> ().color = Color.gray;
								titem.transform.Find ("ItemIcon").GetComponent<UISprite> ().color = Color.gray;
								titem.transform.Find ("Slot_RareFrame_0").GetComponent<UISprite> ().color = Color.gray;
							} else {
								titem.transform.Find ("Character").GetComponent<UISprite> ().color = Color.white;
								titem.transform.Find ("ItemIcon").GetComponent<UISprite> ().color = Color.white;
								titem.transform.Find ("Slot_RareFrame_0").GetComponent<UISprite> ().color = Color.white;
							}
						}
					}
					break;
				case MasterData.RecipeItemKind.Weapon:
				case MasterData.RecipeItemKind.Equip:
					{
						if( kind==MasterData.RecipeItemKind.Equip )
						{	// ごく一部の作成では無条件のステータス効果を利用しているので、その場合は作成不可
							// Equip entries cannot be satisfied here. The slot is marked as
							// missing, and the break leaves the switch, so no icon or
							// auto-assignment is set for it.
							IsNotEnoughMaterial = true;
							titem.transform.Find( "Character" ).gameObject.SetActive( false );
							break;
						}
						
						m_unit_weapon mw = MasterData.UnitWeaponData[tmpid];
						titem.transform.Find( "ItemIcon" ).gameObject.SetActive( true );
						titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
						titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 2, tmpid );
						titem.transform.Find( "Character" ).gameObject.SetActive( false );
						
						// Rare枠（背景）
						titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 2, mw.Id );
						
						if( MaterialBox[i] == null )
						{
							// 素材リストから割り振り可能なものを検索
							foreach( var tmp in MenuCommon.UserItem.PossData )
							{
								// Only owned items with Kind 0 and Iid equal to tmpid qualify. The
								// same already-used and protected checks as for characters follow.
								if( tmp.Value.Kind!=0 || tmp.Value.Iid!=tmpid ) continue;
								if( isAlreadySelectedMaterialBox( tmp.Value.Id, false ) != -1 ) continue;
								bool ismat = false;
								foreach( u_item xx in NonMaterialList_Item )
								{
									if( tmp.Value==xx )
									{
										ismat = true;
										break;
									}
								}
								if( ismat ) continue;
								
								RecipeMaterial tmprca = new RecipeMaterial();
								tmprca.IsCharacter = false;
								tmprca.IsItem = true;
								tmprca.ItemData = tmp.Value;	// 設定中アイテム
								MaterialBox[i] = tmprca;
								break;
							}
							
							// 素材が設定されていない状態なら錬金不可表示
							if( MaterialBox[i] == null )
							{
								IsNotEnoughMaterial = true;
								titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.gray;
								titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.gray;
								titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.gray;
							}
							else
							{
								titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.white;
								titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.white;
								titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.white;
							}
						}
					}
					break;
				case MasterData.RecipeItemKind.Ability:
					{
						m_unit_ability ma = MasterData.UnitAbilityData[tmpid];
						titem.transform.Find( "ItemIcon" ).gameObject.SetActive( true );
						titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
						titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 4, tmpid );
						titem.transform.Find( "Character" ).gameObject.SetActive( false );
						
						// Rare枠（背景）
						titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 4, ma.Id );
						
						if( MaterialBox[i] == null )
						{
							// 素材リストから割り振り可能なものを検索
							foreach( var tmp in MenuCommon.UserItem.PossData )
							{
								// Ability materials use the same search with Kind 2.
								if( tmp.Value.Kind!=2 || tmp.Value.Iid!=tmpid ) continue;
								if( isAlreadySelectedMaterialBox( tmp.Value.Id, false ) != -1 ) continue;
								bool ismat = false;
								foreach( u_item xx in NonMaterialList_Item )
								{
									if( tmp.Value==xx )
									{
										ismat = true;
										break;
									}
								}
								if( ismat ) continue;
								
								RecipeMaterial tmprca = new RecipeMaterial();
								tmprca.IsCharacter = false;
								tmprca.IsItem = true;
								tmprca.ItemData = tmp.Value;	// 設定中アイテム
								MaterialBox[i] = tmprca;
								break;
							}
							
							// 素材が設定されていない状態なら錬金不可表示
							if( MaterialBox[i] == null )
							{
								IsNotEnoughMaterial = true;
								titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.gray;
								titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.gray;
								titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.gray;
							}
							else
							{
								titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.white;
								titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.white;
								titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.white;
							}
						}
					}
					break;
				// Drop entries only change the sprite name and keep the template's atlas. They
				// never fill MaterialBox or mark the recipe as short.
				case MasterData.RecipeItemKind.Drop:
					titem.transform.Find( "ItemIcon" ).gameObject.SetActive( true );
					titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().spriteName = string.Format( "Slot_Drop_{0}", tmpid );
					titem.transform.Find( "Character" ).gameObject.SetActive( false );
					break;
				case MasterData.RecipeItemKind.Class:
					{
						// クラスから代表を割り出す
						foreach (var tmp in MasterData.UnitCharacterData) {
							// The first master character whose Gid equals tmpid supplies the icon
							// and rarity frame for a class requirement.
							if (tmp.Value.Gid == tmpid) {
								charadata = tmp.Value;
								break;
							}
						}
						
						// If no master character has that Gid, the slot keeps the template visuals
						// and is neither auto-filled nor marked short.
						if( charadata != null )
						{
							titem.transform.Find( "Character" ).gameObject.SetActive( true );
							titem.transform.Find( "Character" ).GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
							titem.transform.Find( "Character" ).GetComponent<UISprite>().spriteName = string.Format( "Menu_Job_{0:D3}_0" , charadata.Gid );
							titem.transform.Find( "ItemIcon" ).gameObject.SetActive( false );
							
							// Rare枠（背景）
							titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 1, charadata.Id );
							
							if( MaterialBox[i] == null )
							{
								// 素材リストから割り振り可能なものを検索
								foreach (var tmp in MenuCommon.UserUnit.PossData) {
									// Any owned unit whose getGid() matches the class and whose
									// level reaches MatParam can fill the slot, not just one Cid.
									if (tmp.Value.getGid () != tmpid || tmp.Value.Lv < tmpparam)
										continue;
									if (isAlreadySelectedMaterialBox (tmp.Value.Id, true) != -1)
										continue;
									bool ismat = false;
									foreach (var xx in NonMaterialList_Character) {
										if (tmp.Value == xx) {
											ismat = true;
											break;
										}
									}
									if( ismat ) continue;
									RecipeMaterial tmprca = new RecipeMaterial ();
									tmprca.IsCharacter = true;
									tmprca.IsItem = false;
									tmprca.CharacterData = tmp.Value;	// 設定中キャラ
									MaterialBox [i] = tmprca;
									break;
								}
								
								// 素材が設定されていない状態なら錬金不可表示
								if (MaterialBox [i] == null) {
									IsNotEnoughMaterial = true;
									titem.transform.Find ("Character").GetComponent<UISprite> ().color = Color.gray;
									titem.transform.Find ("ItemIcon").GetComponent<UISprite> ().color = Color.gray;
									titem.transform.Find ("Slot_RareFrame_0").GetComponent<UISprite> ().color = Color.gray;
								} else {
									titem.transform.Find ("Character").GetComponent<UISprite> ().color = Color.white;
									titem.transform.Find ("ItemIcon").GetComponent<UISprite> ().color = Color.white;
									titem.transform.Find ("Slot_RareFrame_0").GetComponent<UISprite> ().color = Color.white;
								}
							}
						}
					}
					break;
				case MasterData.RecipeItemKind.MaterialObject:
					m_unit_material mm = MasterData.UnitMaterialData[tmpid];
					titem.transform.Find( "ItemIcon" ).gameObject.SetActive( true );
					titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
					titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName( 9, tmpid );
					titem.transform.Find( "Character" ).gameObject.SetActive( false );
					
					// Rare枠（背景）
					titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName( 9, mm.Id );
					
					if( MaterialBox[i] == null )
					{
						// 素材リストから割り振り可能なものを検索
						foreach( var tmp in MenuCommon.UserItem.PossData )
						{
							// Material items use Kind 3 with the same search and exclusion rules.
							if( tmp.Value.Kind!=3 || tmp.Value.Iid!=tmpid ) continue;
							if( isAlreadySelectedMaterialBox( tmp.Value.Id, false ) != -1 ) continue;
							bool ismat = false;
							foreach( u_item xx in NonMaterialList_Item )
							{
								if( tmp.Value==xx )
								{
									ismat = true;
									break;
								}
							}
							if( ismat ) continue;
							
							RecipeMaterial tmprca = new RecipeMaterial();
							tmprca.IsCharacter = false;
							tmprca.IsItem = true;
							tmprca.ItemData = tmp.Value;	// 設定中アイテム
							MaterialBox[i] = tmprca;
							break;
						}
						
						// 素材が設定されていない状態なら錬金不可表示
						if( MaterialBox[i] == null )
						{
							IsNotEnoughMaterial = true;
							titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.gray;
							titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.gray;
							titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.gray;
						}
						else
						{
							titem.transform.Find( "Character" ).GetComponent<UISprite>().color = Color.white;
							titem.transform.Find( "ItemIcon" ).GetComponent<UISprite>().color = Color.white;
							titem.transform.Find( "Slot_RareFrame_0" ).GetComponent<UISprite>().color = Color.white;
						}
					}
					break;
				default:
					break;
			}
		}
		
		// The template is hidden again so it does not show as an extra slot.
		alchemyItemTemplate.SetActive( false );
		
		// 消費する元素量
		AlchemyCost = new List<uint>();
		// ElementCost is copied as uint. The six labels and the check below read positions 0 to 5,
		// so the recipe must list at least six costs.
		for( int i=0; i<r.ElementCost.Count; ++i ) AlchemyCost.Add( (uint)r.ElementCost[i] );
		for( int i=0; i<6; ++i ) alchemyElementCost[i].GetComponent<UILabel>().text = AlchemyCost[i].ToString();
		
		bool lackpoint = false;
		for( int i=0; i<6; ++i )
		{
			// Any single element above the user's matching point total blocks the alchemy; a
			// surplus in other elements does not make up for it.
			if( AlchemyCost[i] > MenuCommon.UserPoint.Element[i] )
			{
				lackpoint = true;
				break;
			}
		}
		
		// The first matching check in this chain decides the message: element shortage first, then
		// short base stock, then an empty material box on a recipe that needs materials, then an
		// unfilled slot. The button is enabled only when none of these apply.
		alchemyStartButton.transform.Find( "ButtonText" ).GetComponent<UILabel>().text = "錬金する";
		if( lackpoint )
		{
			alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
			alchemyErrorText.SetActive( true );
			alchemyErrorText.GetComponent<UILabel>().text = "元素が不足しています";
		}
		else if( isNotEnough ) {
			alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
			alchemyErrorText.SetActive( true );
			alchemyErrorText.GetComponent<UILabel>().text = "素材が不足しています";
		}
		else if( isMaterialBoxBlank() && !IsNoMaterialRecipe )
		{
			// IsSpecialAlchemy chooses between the two wordings for the empty-box case.
			if( IsSpecialAlchemy )
			{
				alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
				alchemyErrorText.SetActive( true );
				alchemyErrorText.GetComponent<UILabel>().text = "素材が不足しています";
			}
			else
			{
				alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
				alchemyErrorText.SetActive( true );
				alchemyErrorText.GetComponent<UILabel>().text = "素材が設定されていません";
			}
		}
		else if( IsNotEnoughMaterial && !IsNoMaterialRecipe )
		{
			// IsNotEnoughMaterial covers Equip entries and any slot the auto-search could not
			// fill.
			alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
			alchemyErrorText.SetActive( true );
			alchemyErrorText.GetComponent<UILabel>().text = "素材が不足しています";
		}
		else
		{
			// With no error, the message is hidden as well as the button enabled.
			alchemyStartButton.GetComponent<UIButton>().isEnabled = true;
			alchemyErrorText.SetActive( false );
		}
		
		// 常に中央表示は維持
		if( alchemyErrorText.activeSelf ) alchemyErrorText.transform.localPosition = ExAlchemyErrorTextPosition;
		
		// The scroll view is reset after every slot has been created and placed.
		scrollReset();
	}
	#endregion ---------- 賢者の石 End ----------
	//---------------------------------------------------------------------------------------------------------
}
