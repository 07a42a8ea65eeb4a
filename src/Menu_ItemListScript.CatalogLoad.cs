/*
 * Builds the catalog grid of the item list screen in stages. Each of the three coroutines takes a
 * sorted list, builds entry 0 at once, places a sentinel object one row past the end of the grid,
 * yields, and then builds the remaining entries a fixed number per frame. Each frame it picks the
 * next entries from the saved scroll ratio, starting a little before the matching index and
 * wrapping to the start, so entries near the view appear first. loadCharacter and loadItem each
 * create one entry at the grid cell given by its index, set its icons and selectability, append it
 * to itemData and rerun checkEnableItemInList. Scroll saving and reading share the key "catalog"
 * plus the numeric catalogCategory.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// 項目一覧画面
/// </summary>
public partial class Menu_ItemListScript : BodyMenuBase
{
	/// <summary>
	/// キャラカタログの中身読込
	/// </summary>
	IEnumerator catalogCharaLoad(List<SortClass_Memoria> sorted)
	{
		// Objects exempted by an earlier build are dropped here; entry 0 and the new sentinel are
		// added back further down.
		dragSetting.disableExceptObject.Clear();

		// スクロール情報をコモンに送る関数(情報は保持されているので、戻ってきたときに読み込ませればいい)
		dragSetting.loadScrollLater("catalog" + (int)catalogCategory, 2);

		// スクロールを最上部に
		scrollReset();

		// An entry's position in sorted is also its grid index, its name suffix and the count
		// passed to loadCharacter.
		int sorted_item_count = sorted.Count;

		// One flag per sorted entry. The loop below runs until none is false, so each entry is
		// built once.
		List<bool> is_loaded = new List<bool>();
		for (int i = 0; i < sorted_item_count; ++i)
		{
			is_loaded.Add(false);
		}

		// sorted must hold at least one entry, because sorted[0] on an empty list throws before
		// the first yield. Chocobo catalogs look the Id up in UserUnit.Chocobo and every other
		// category uses UserUnit.PossData.
		if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter)
		{
			// プレイアブルデータ
			loadCharacter(MenuCommon.UserUnit.PossData[sorted[0].Id], 0);
		}
		else
		{
			// チョコボ
			loadCharacter(MenuCommon.UserUnit.Chocobo[sorted[0].Id], 0);
		}
		// Entry 0 is built before the sentinel and the first yield, and it joins
		// disableExceptObject inside loadCharacter.
		is_loaded[0] = true;

		// プレースホルダー
		GameObject sentinel = Instantiate(banpeiTemplate) as GameObject;
		// The sentinel takes no part in is_loaded; it only gives the grid an object at its far
		// end.
		sentinel.transform.parent = itemListObject.transform;
		sentinel.name = "sentinel";

		// Grid coordinates are offsets from CatalogItemBasePosition, which is the top-left cell.
		Vector3 temp_pos = CatalogItemBasePosition;

		int length_num;
		// length_num is the number of rows. For example, 11 entries at 4 per row gives 2.75, which
		// is rounded up to 3, and 8 entries gives exactly 2 by integer division.
		if (Utility.isDecimal((float)sorted_item_count / CatalogItemSetSideNum))
		{
			length_num = Mathf.CeilToInt((float)sorted_item_count / CatalogItemSetSideNum);
		}
		else
		{
			length_num = sorted_item_count / CatalogItemSetSideNum;
		}

		// Rows run from 0 to length_num-1, so multiplying by length_num puts the sentinel on the
		// row just past the last one. With 3 rows it sits three row heights from the base.
		sentinel.transform.localPosition = new Vector3(temp_pos.x, temp_pos.y + (CatalogItemSetOffsetHeight * length_num), temp_pos.z);

		sentinel.transform.localScale = characterTemplate.transform.localScale;
		// The sentinel is kept in the exempt list for the life of this grid.
		dragSetting.disableExceptObject.Add(sentinel);

		// Reset again now that entry 0 and the sentinel exist, then wait one frame before the bulk
		// build.
		scrollReset();
		yield return 0;

		// Contains scans the whole flag list on each pass. The inner search also sets is_finished,
		// which ends the loop by break.
		while (is_loaded.Contains(false))
		{
			bool is_finished = false;
			// The ratio is read once per frame, so every entry built in this frame starts its
			// search from the same point. Values outside 0..1 are clamped.
			float scroll_ratio = Mathf.Clamp01(dragSetting.getSaveScroll("catalog" + (int)catalogCategory));

			// 複数個同時に作って処理落ち予防せ。
			for (int i = 0; i < CharaLoadNumPerFrame; ++i)
			{
				bool find_index = false;

				// Maps the scroll ratio to an index. For example, 200 entries at ratio 0.5 give
				// 100, and after backing up 20 the search starts at 80, so rows just above the
				// view fill in too.
				int load_index = (int)(sorted_item_count * scroll_ratio);

				load_index -= 20;
				// Clamped so a ratio near 0 cannot give a negative start, and 1.0 cannot give an
				// index past the end.
				load_index = Mathf.Clamp(load_index, 0, sorted_item_count - 1);

				// ロードしていない配列の箇所を検索
				while (load_index < sorted_item_count)
				{
					// Skips entries already built, including entry 0 and those built earlier in
					// this frame.
					if (!is_loaded[load_index])
					{
						find_index = true;
						break;
					}

					load_index += 1;
				}

				// Nothing unbuilt lies at or after the start point, so the search wraps to index 0
				// to fill the rows above it.
				if (!find_index)
				{
					load_index = 0;
					while (load_index < sorted_item_count)
					{
						if (!is_loaded[load_index])
						{
							find_index = true;
							break;
						}

						load_index += 1;
					}
				}

				// なければ終了
				if (!find_index)
				{
					// Both scans found no unbuilt entry, so the grid is complete and the remaining
					// iterations of this frame are skipped.
					is_finished = true;
					break;
				}

				// ロード
				if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter)
				{
					// プレイアブルデータ
					loadCharacter(MenuCommon.UserUnit.PossData[sorted[load_index].Id], load_index);
				}
				else
				{
					// チョコボ
					loadCharacter(MenuCommon.UserUnit.Chocobo[sorted[load_index].Id], load_index);
				}
				// Marked only after loadCharacter returns, so if the build throws, the entry stays
				// unmarked and the coroutine stops.
				is_loaded[load_index] = true;
			}

			if (!is_finished)
			{
				// Waits one frame between batches, so each frame builds at most
				// CharaLoadNumPerFrame entries.
				yield return 0;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// 装備カタログの中身読込
	/// </summary>
	IEnumerator catalogItemLoad(List<SortClass_Item> sorted)
	{
		// Same staged build as catalogCharaLoad, but for equipment. It uses the equipment grid
		// constants, ItemLoadNumPerFrame, and a back-off of 10 instead of 20.
		dragSetting.disableExceptObject.Clear();

		// スクロール情報をコモンに送る関数(情報は保持されているので、戻ってきたときに読み込ませればいい)
		dragSetting.loadScrollLater("catalog" + (int)catalogCategory, 2);

		// スクロールを最上部に
		scrollReset();

		int sorted_item_count = sorted.Count;

		List<bool> is_loaded = new List<bool>();
		for (int i = 0; i < sorted_item_count; ++i)
		{
			is_loaded.Add(false);
		}

		// プレイアブルデータ
		loadItem(MenuCommon.UserItem.PossData[sorted[0].Id], 0);
		is_loaded[0] = true;

		// プレースホルダー
		GameObject sentinel = Instantiate(banpeiTemplate) as GameObject;
		sentinel.transform.parent = itemListObject.transform;
		sentinel.name = "sentinel";

		Vector3 temp_pos = CatalogItemBasePosition;
		int length_num;
		// Row count for the equipment grid. For example, 10 entries at 3 per row gives 3.33, which
		// rounds up to 4 rows.
		if (Utility.isDecimal((float)sorted_item_count / CatalogItemEquipSetSideNum))
		{
			length_num = Mathf.CeilToInt((float)sorted_item_count / CatalogItemEquipSetSideNum);
		}
		else
		{
			length_num = sorted_item_count / CatalogItemEquipSetSideNum;
		}
		sentinel.transform.localPosition = new Vector3(
			temp_pos.x,
			temp_pos.y + (CatalogItemEquipSetOffsetHeight * length_num),
			temp_pos.z
		);

		// The sentinel keeps banpeiTemplate's own scale here, not the scale of an entry template.
		sentinel.transform.localScale = banpeiTemplate.transform.localScale;
		dragSetting.disableExceptObject.Add(sentinel);

		scrollReset();
		yield return 0;

		while (is_loaded.Contains(false))
		{
			bool is_finished = false;
			float scroll_ratio = Mathf.Clamp01(dragSetting.getSaveScroll("catalog" + (int)catalogCategory));

			// 複数個同時に作って処理落ち予防せ。
			for (int i = 0; i < ItemLoadNumPerFrame; ++i)
			{
				bool find_index = false;

				// For example, 50 entries at ratio 0.2 give 10, which backs up to 0 and then scans
				// forward for the first unbuilt entry.
				int load_index = (int)(sorted_item_count * scroll_ratio);

				load_index -= 10;
				load_index = Mathf.Clamp(load_index, 0, sorted_item_count - 1);

				// ロードしていない配列の箇所を検索
				while (load_index < sorted_item_count)
				{
					if (!is_loaded[load_index])
					{
						find_index = true;
						break;
					}

					load_index += 1;
				}

				if (!find_index)
				{
					load_index = 0;
					while (load_index < sorted_item_count)
					{
						if (!is_loaded[load_index])
						{
							find_index = true;
							break;
						}

						load_index += 1;
					}
				}

				// なければ終了
				if (!find_index)
				{
					is_finished = true;
					break;
				}

				// ロード
				loadItem(MenuCommon.UserItem.PossData[sorted[load_index].Id], load_index);
				is_loaded[load_index] = true;
			}

			if (!is_finished)
			{
				yield return 0;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// 装備カタログの中身読込
	/// </summary>
	IEnumerator catalogStockLoad(List<u_stock> sorted)
	{
		// Stock variant of the staged build. It uses the equipment grid constants and passes each
		// u_stock to loadStock directly instead of looking up an Id.
		dragSetting.disableExceptObject.Clear();

		// スクロール情報をコモンに送る関数(情報は保持されているので、戻ってきたときに読み込ませればいい)
		dragSetting.loadScrollLater("catalog" + (int)catalogCategory, 2);

		// スクロールを最上部に
		scrollReset();

		int sorted_item_count = sorted.Count;

		List<bool> is_loaded = new List<bool>();
		for (int i = 0; i < sorted_item_count; ++i)
		{
			is_loaded.Add(false);
		}

		// プレイアブルデータ
		loadStock(sorted[0], 0);
		is_loaded[0] = true;

		// プレースホルダー
		GameObject sentinel = Instantiate(banpeiTemplate) as GameObject;
		sentinel.transform.parent = itemListObject.transform;
		sentinel.name = "sentinel";

		Vector3 temp_pos = CatalogItemBasePosition;
		int length_num;
		if (Utility.isDecimal((float)sorted_item_count / CatalogItemEquipSetSideNum))
		{
			length_num = Mathf.CeilToInt((float)sorted_item_count / CatalogItemEquipSetSideNum);
		}
		else
		{
			length_num = sorted_item_count / CatalogItemEquipSetSideNum;
		}
		sentinel.transform.localPosition = new Vector3(
			temp_pos.x,
			temp_pos.y + (CatalogItemEquipSetOffsetHeight * length_num),
			temp_pos.z
		);

		sentinel.transform.localScale = banpeiTemplate.transform.localScale;
		dragSetting.disableExceptObject.Add(sentinel);

		scrollReset();
		yield return 0;

		while (is_loaded.Contains(false))
		{
			bool is_finished = false;
			float scroll_ratio = Mathf.Clamp01(dragSetting.getSaveScroll("catalog" + (int)catalogCategory));

			// 複数個同時に作って処理落ち予防せ。
			for (int i = 0; i < ItemLoadNumPerFrame; ++i)
			{
				bool find_index = false;

				// Same start-point rule as the equipment catalog: the index from the scroll ratio
				// minus 10, clamped to a valid index.
				int load_index = (int)(sorted_item_count * scroll_ratio);

				load_index -= 10;
				load_index = Mathf.Clamp(load_index, 0, sorted_item_count - 1);

				// ロードしていない配列の箇所を検索
				while (load_index < sorted_item_count)
				{
					if (!is_loaded[load_index])
					{
						find_index = true;
						break;
					}

					load_index += 1;
				}

				if (!find_index)
				{
					load_index = 0;
					while (load_index < sorted_item_count)
					{
						if (!is_loaded[load_index])
						{
							find_index = true;
							break;
						}

						load_index += 1;
					}
				}

				// なければ終了
				if (!find_index)
				{
					is_finished = true;
					break;
				}

				// ロード
				loadStock(sorted[load_index], load_index);
				is_loaded[load_index] = true;
			}

			if (!is_finished)
			{
				yield return 0;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// キャラカタログデータの読込
	/// </summary>
	private void loadCharacter(u_character char_data, int count)
	{
		// Master data for the unit. It drives the over-fusion count, the grade icon, the frame
		// kind, the sell and fusion rules and the mog point mark.
		m_unit_character m = char_data.getUnitData();

		// テンプレート複製(テンプレートオブジェクトでは、一番左上にあるものになるように調節してある)
		GameObject temp = Instantiate(characterTemplate) as GameObject;
		temp.transform.parent = itemListObject.transform;
		// The name suffix is the grid index, so entries are named CatalogItem0, CatalogItem1 and
		// so on.
		temp.name = "CatalogItem" + count;

		Vector3 temp_pos = CatalogItemBasePosition;
		// Column and row come from the index. For example, with 5 per row, count 7 gives column 2
		// and row 1. Negative height offsets would move later rows downward.
		int set_count = count % CatalogItemSetSideNum;
		int height_count = count / CatalogItemSetSideNum;

		temp.transform.localPosition = new Vector3(
			temp_pos.x + CatalogItemSetOffsetWidth * set_count,
			temp_pos.y + CatalogItemSetOffsetHeight * height_count,
			temp_pos.z
		);

		// スケール調節
		temp.transform.localScale = characterTemplate.transform.localScale;

		// テンプレートについている必要パラメータを読み込んで登録するよ。
		MenuItemUtility mi = temp.GetComponent<MenuItemUtility>();

		// The component's id is the grid index, not the unit's own Id.
		mi.id = count;

		ItemTemplateEnabledManager enabled_manager = temp.GetComponent<ItemTemplateEnabledManager>();

		// キャライラスト
		temp.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
		// The job id is padded to three digits. For example, gid 7 gives "Menu_Job_007_0".
		temp.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", char_data.getGid());

		// 装備アイコン
		temp.transform.Find("ItemIcon").gameObject.SetActive(false);

		// 売却マーク
		temp.transform.Find("SellMark").gameObject.SetActive(false);

		// 素材選択マーク
		temp.transform.Find("SelectMatMark").gameObject.SetActive(false);

		// レベル
		UILabel lv_maxlabel = temp.transform.Find("Text_LvMax").GetComponent<UILabel>();
		UILabel lv_numlabel = temp.transform.Find("Text_LvNum").GetComponent<UILabel>();
		// Exactly one of the two level labels stays visible: MAX at the level cap, otherwise the
		// numeric level.
		if (char_data.isLimitLv())
		{
			// MAX
			lv_maxlabel.gameObject.SetActive(true);
			lv_numlabel.gameObject.SetActive(false);
		}
		else
		{
			// レベル
			lv_numlabel.text = char_data.Lv.ToString();
			lv_numlabel.gameObject.SetActive(true);
			lv_maxlabel.gameObject.SetActive(false);
		}

		// オーバーフュージョン
		if (m.OverFusionLimit > 0)
		{
			GameObject template = temp.transform.Find("OverFusion/Template").gameObject;
			Transform list = temp.transform.Find("OverFusion/List");
			// One icon is made per over-fusion slot and filled while i is below OverFusionNum. For
			// example, a limit of 3 with OverFusionNum 1 gives one filled icon and two empty ones.
			for (int i = 0; i < m.OverFusionLimit; ++i)
			{
				GameObject icon = Instantiate(template) as GameObject;
				icon.transform.parent = list;
				icon.transform.localScale = new Vector3(16f, 24f, 0f);
				icon.transform.localPosition = new Vector3(
					OverFusionNumBasePosition.x + (OverFusionNumOffset * i),
					OverFusionNumBasePosition.y,
					OverFusionNumBasePosition.z
				);

				if (i < char_data.OverFusionNum)
				{
					icon.transform.GetComponent<UISprite>().spriteName = "Menu_OverFusionLv_1";
				}
				else
				{
					icon.transform.GetComponent<UISprite>().spriteName = "Menu_OverFusionLv_0";
				}

				icon.SetActive(true);

				// The icons are registered with the entry's enabled manager so they follow its
				// enabled or greyed state.
				enabled_manager.objectList.Add(icon.GetComponent<UISprite>());
			}
		}

		// メモリグレード
		UISprite grade_sprite = temp.transform.Find("MemoriaGrade").GetComponent<UISprite>();
		string grade_icon = MenuCommon.getGradeIconName(m);
		// An empty or null grade icon name means the unit shows no grade sprite.
		if (!string.IsNullOrEmpty(grade_icon))
		{
			grade_sprite.gameObject.SetActive(true);
			grade_sprite.spriteName = grade_icon;
		}
		else
		{
			grade_sprite.gameObject.SetActive(false);
		}

		// パーティ編成画面から飛んできているかどうか
		int party_index;
		// party_index names the party being viewed, so the preset scan below skips it.
		if (Menu_PartyScript.IsLeaderSelect)
		{
			party_index = Define.LEADER_PID;
		}
		else
		{
			party_index = MenuCommon.UserUnit.CurrentPartyNo;
		}

		// パーティーマーク
		if (char_data.isLeader() && catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter)
		{
			temp.transform.Find("PartyIcon").gameObject.SetActive(true);
			temp.transform.Find("PartyIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_GoldClear_0");
		}
		else
		{
			// メインパーティーメンバーである値を返す
			if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter)
			{
				// isPartyMember returns -1 when the unit is not in the main party. Any other value
				// picks the icon suffix.
				int party_no = MenuCommon.isPartyMember(char_data.Id);
				if (party_no != -1)
				{
					temp.transform.Find("PartyIcon").gameObject.SetActive(true);
					temp.transform.Find("PartyIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_PartyIcon_{0}", party_no);
				}
				else
				{
					bool is_set = false;
					// パーティープリセットメンバーである値を返す
					for (int i = 0; i < 5; i++)
					{
						// 見てるパーティーは返さない
						if (i != party_index)
						{
							// The five presets are checked in order and the first match wins. Its
							// icon suffix is 4 plus the preset index, so a match in preset 2 shows
							// "Menu_PartyIcon_6".
							int party_3rd_no = MenuCommon.isPresetPartyMember(i, char_data.Id);
							if (party_3rd_no != -1)
							{
								is_set = true;
								temp.transform.Find("PartyIcon").gameObject.SetActive(true);
								temp.transform.Find("PartyIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_PartyIcon_{0}", (4 + i));
								break;
							}
						}
					}

					if (!is_set)
					{
						temp.transform.Find("PartyIcon").gameObject.SetActive(false);
					}
				}
			}
			// チョコボチームに入っているか
			else
			{
				int party_idx = -1;
				// Checks the five slots of the chocobo team being edited. The matching slot index
				// becomes the icon suffix.
				for (int i = 0; i < 5; i++)
				{
					if (char_data.Id == Menu_ChocoboParty.ChocoboEdit.TempParty[i])
					{
						party_idx = i;
						break;
					}
				}

				if (party_idx != -1)
				{
					temp.transform.Find("PartyIcon").gameObject.SetActive(true);
					temp.transform.Find("PartyIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_PartyIcon_{0}", party_idx);
				}
				else
				{
					temp.transform.Find("PartyIcon").gameObject.SetActive(false);
				}
			}
		}

		// 能力変動上下矢印
		CatalogItemOption cio = temp.GetComponent<CatalogItemOption>();
		cio.CharacterStatus = char_data;
		// The chocobo flag is set from whether the Id is a key in UserUnit.Chocobo, whichever
		// catalog is shown.
		cio.CharacterStatus.isChocoboData = MenuCommon.UserUnit.Chocobo.ContainsKey(char_data.Id);

		// updown_ref uses 0 for no bonus. The first nonzero bonus is adopted, and any later bonus
		// that differs turns it into 3. For example, a unit bonus of 1 and a weapon bonus of 2
		// give 3.
		int updown_ref = 0;

		if (catalogCategory != MenuCommon.ItemCatalogCategory.ChocoboDungeonCharacter)
		{
			MenuCommon.UnitQuestBonus qb = MenuCommon.GetUnitQuestBonus(char_data.Cid, -1, -1, char_data.WeaponType);
			updown_ref = qb.updown;

			for (int i = 0; i < 5; ++i)
			{
				u_item wep = MenuCommon.UserItem.getItemData(char_data.Id, i);
				if (wep != null)
				{
					int weptype = wep.Kind;
					if (wep.EquipSlot != 0)
					{
						// Equipment whose EquipSlot is nonzero is looked up as kind 2 instead of
						// its own Kind.
						weptype = 2;
					}

					MenuCommon.UnitQuestBonus wqb = MenuCommon.GetUnitQuestBonus(-1, weptype, wep.Iid, -1);
					if (wqb.updown != 0)
					{

						if (updown_ref == 0)
						{
							updown_ref = wqb.updown;
						}
						else if (updown_ref != wqb.updown)
						{
							updown_ref = 3;
						}
					}
				}
			}
		}

		// ウィンドウ部分
		GameObject window = temp.transform.Find("Window").gameObject;

		// カタログ種類
		if (catalogCategory == MenuCommon.ItemCatalogCategory.ExFusionCharacter)
		{
			// EXフュージョン
			if (!char_data.isLimitLv())
			{
				temp.transform.Find("EX").gameObject.SetActive(false);
			}
			else if (!char_data.isPossibleFusionRecipe())
			{
				// 親ならば降順に反映しない
				temp.transform.Find("EX").gameObject.SetActive(false);
			}
			else
			{
				temp.transform.Find("EX").gameObject.SetActive(true);
			}
		}
		else if (catalogCategory == MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter)
		{
			// スキル
			if (char_data.getPremiumSkillData() != null)
			{
				temp.transform.Find("EX").gameObject.SetActive(false);
			}
			else if (!char_data.isPossiblePremiumSkillFusion())
			{
				temp.transform.Find("EX").gameObject.SetActive(false);
			}
			else
			{
				temp.transform.Find("EX").gameObject.SetActive(true);
			}
		}
		else
		{
			temp.transform.Find("EX").gameObject.SetActive(false);
		}

		// Frame rules are checked in order: chocobo dungeon first, then the chrono kinds, other
		// memoria, material units and favourites. A unit matching none keeps the template's frame
		// sprite.
		if (Menu_PartyScript.IsChocoboDungeon)
		{
			window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_7";
		}
		else if (m.Kind == (int)MasterDataDefineLabel.UnitKind.MEMORIA_CHRONO_RECORD
		|| m.Kind == (int)MasterDataDefineLabel.UnitKind.MEMORIA_CHRONO_WALL)
		{
			if (!string.IsNullOrEmpty(m.MaterialInfo))
			{
				window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_2";
			}
			else if (char_data.Favorite)
			{
				window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_6";
			}
			else
			{
				window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_5";
			}

		}
		else if (m.Kind == (int)MasterDataDefineLabel.UnitKind.MEMORIA_OTHER)
		{
			if (char_data.Favorite)
			{
				window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_4";
			}
			else
			{
				window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_3";
			}

		}
		else if (!string.IsNullOrEmpty(m.MaterialInfo))
		{
			window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_2";
		}
		else if (char_data.Favorite)
		{
			window.GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_1";
		}

		// お気に入りマーク
		temp.transform.Find("FavoriteMark").gameObject.SetActive(char_data.Favorite);

		// 上昇下降マーク
		GameObject updown = temp.transform.Find("StateIcon_0").gameObject;
		updown.SetActive(true);
		if (updown_ref == 0)
		{
			updown.SetActive(false);
		}
		else
		{
			// The combined updown value, including 3 for mixed bonuses, is turned into a sprite
			// name by GetBonusUpDown.
			updown.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(updown_ref, false);
		}

		// 一旦黒くしない
		DisableDisplayLabel disable_label = temp.GetComponent<DisableDisplayLabel>();
		// Each entry starts unmarked. Later checks set a reason, and the last check to run decides
		// the text shown.
		disable_label.isEnabled = false;

		ItemTemplateEnabledManager template_manager = temp.GetComponent<ItemTemplateEnabledManager>();
		bool is_enabled = true;

		// キャラ売却画面
		if (catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList
		&& IsSellMode)
		{
			if (char_data.isLeader())
			{
				disable_label.isEnabled = true;
				disable_label.reason = "リーダー"; // リーダー
				is_enabled = false;
			}
			else if (char_data.isPartyMember())
			{
				disable_label.isEnabled = true;
				disable_label.reason = "パーティー"; // パーティー
				is_enabled = false;
			}
			else if (char_data.Favorite)
			{
				disable_label.isEnabled = true;
				disable_label.reason = "お気に入り"; // お気に入り
				is_enabled = false;
			}
			else if (char_data.isGilgamesh())
			{
				// 選択不可
				disable_label.isEnabled = true;
				disable_label.reason = "選択不可"; // 選択不可
				is_enabled = false;
			}
			else if (m.Unsellable)
			{
				// 選択不可
				disable_label.isEnabled = true;
				disable_label.reason = "選択不可"; // 選択不可
				is_enabled = false;
			}
			else if (SellIDList.Contains(char_data.Id))
			{
				temp.transform.Find("SellMark").gameObject.SetActive(true);
			}
		}

		if (m.MogPoint > 0)
		{// そのままのもこポイントよりも上のマークがつく
			// The sprite changes whenever MogPoint is positive, but the mark is shown only where
			// the sell-mode branch activates it.
			temp.transform.Find("SellMark").GetComponent<UISprite>().spriteName = "Menu_SaleMark_2";
		}

		// ジョブスキル付与状態(転職で上書きされるので、転職前の場合に付いているようにする)
		GameObject jobskill_icon = temp.transform.Find("JobSkillIcon").gameObject;
		// The job skill icon appears only when the unit has a skill and inheritance data exists
		// for its Cid. The rate level of the matching skill set picks one of three sprites, with
		// level 0's sprite as the fallback.
		if (char_data.SkillID != 0)
		{
			if (MasterData.PremiumInheritanceData.ContainsKey(char_data.Cid))
			{
				jobskill_icon.SetActive(true);
				m_premium_inheritance pi = MasterData.PremiumInheritanceData[char_data.Cid];
				foreach (m_premium_inheritance.skill_set ss in pi.SkillSet)
				{
					if (ss.SkillID == char_data.SkillID)
					{
						switch (ss.getRateLevel())
						{
							case 0:
								jobskill_icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
								break;

							case 1:
								jobskill_icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_1";
								break;

							case 2:
								jobskill_icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_2";
								break;

							default:
								jobskill_icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
								break;
						}

						break;
					}
				}

				FilterSortSet fss = MenuCommon.Sort.FilterSortSetting[(int)catalogCategory];
				// The icon is animated only when the active filter for this catalog is the
				// job-skill filter set to this unit's skill.
				if (fss.filter == FilterType.Memoria_JobSkill && fss.jobskill == char_data.SkillID)
				{
					temp.GetComponent<JobSkillAnimationManager>().isEnabled = true;
					temp.GetComponent<JobSkillAnimationManager>().anim.Play();
				}
			}
			else
			{
				jobskill_icon.SetActive(false);
			}
		}
		else
		{
			jobskill_icon.SetActive(false);
		}

		// プレミアムスキル付与状態
		GameObject premiumskill_icon = temp.transform.Find("PremiumSkillIcon").gameObject;
		m_unit_premium_skill pps = char_data.getPremiumSkillData();
		// When a premium skill exists but getMemento returns -1, the icon stays active with the
		// template's sprite.
		if (pps != null)
		{
			int memento_id = pps.getMemento();
			if (memento_id != -1)
			{
				premiumskill_icon.GetComponent<UISprite>().spriteName = string.Format("Menu_MeIcon_{0}", memento_id);
			}
		}
		else
		{
			premiumskill_icon.SetActive(false);
		}

		// この時点でセットするべきステータスをすべてセットして、ちらつきを抑える //
		// チュートリアル
		if (MainMenuScript.IsTutorial)
		{
			// During tutorial progress 3 to 7, unit 36 is highlighted and every other unit is
			// disabled. At other tutorial stages, setEnabled is not called at all.
			if (MenuCommon.Tutorial2.Progress >= 3 && MenuCommon.Tutorial2.Progress <= 7)
			{
				if (!MainMenuScript.TutorialUtilityFlag)
				{
					// MasterIDが36ならオレンジ表示
					if (char_data.getMasterID() == 36)
					{
						temp.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
						temp.transform.Find("TutorialSelectCursor").gameObject.SetActive(true);
						TutorialCommon.SetCursorActive(false);
						temp.GetComponent<LongtapButton>().enabled = false;
						window.GetComponent<BoxCollider>().enabled = false;
						window.GetComponent<LongtapButton>().enabled = false;
					}
					else
					{
						temp.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
						temp.GetComponent<LongtapButton>().enabled = false;
						window.GetComponent<BoxCollider>().enabled = false;
						window.GetComponent<LongtapButton>().enabled = false;
						temp.GetComponent<BoxCollider>().enabled = false;
					}
				}
				else
				{
					temp.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
					temp.GetComponent<LongtapButton>().enabled = false;
					window.GetComponent<BoxCollider>().enabled = false;
					window.GetComponent<LongtapButton>().enabled = false;
					temp.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		else
		{
			// Outside the tutorial, each category adds its own rule. These run after the sell-mode
			// rules, so a reason set here replaces an earlier one, and is_enabled keeps any false
			// set above.
			if (catalogCategory == MenuCommon.ItemCatalogCategory.CharacterList || catalogCategory == MenuCommon.ItemCatalogCategory.SelectLeader)
			{
				// 武器
				u_item item_data = MenuCommon.UserItem.getItemData(char_data.Id, 0);
				if (item_data == null)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "武器無し";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.FusionCharacter)
			{
				if (char_data.isLimitLv())
				{// MAX以上は選択できない
					disable_label.isEnabled = true;
					disable_label.reason = "MAX";
					is_enabled = false;
				}

			}

			else if (catalogCategory == MenuCommon.ItemCatalogCategory.ExFusionCharacter)
			{
				if (!m.isTakeEXFusionRecipe())
				{
					// 選択できないものは対応EXレシピがない時点で排除されているのでここにくるのははず
					disable_label.isEnabled = true;
					disable_label.reason = "MAX";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.SkillFusionPremium)
			{
				if (!m.isTakeSkillFusionRecipe())
				{
					// 選択できないものは対応覚醒レシピがない時点で排除されているのでここにくるのははず
					disable_label.isEnabled = true;
					disable_label.reason = "選択不可";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.OverFusionCharacter)
			{
				if (char_data.isOverFusionLimit())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "MAX";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion)
			{
				if (char_data.Favorite)
				{
					// Favourites are disabled as level-up material without a reason label.
					is_enabled = false;
				}
				else if (m.LvUpNoFusion)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "選択不可";
					is_enabled = false;
				}
				else if (m.FusionLimits != 0 && m.FusionLimits != Menu_PartyScript.FusionTarget.Cid)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "選択不可";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.SkillFusionMaterial)
			{
				// 親は再度選択できない
				if (char_data.isLeader())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "リーダー";
					is_enabled = false;
				}
				else if (char_data.isPartyMember())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "パーティー";
					is_enabled = false;
				}
				else if (char_data.Favorite)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "お気に入り";
					is_enabled = false;
				}
				else if (m.SkillID != Menu_PartyScript.FusionSkillID)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "スキル無し";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.OverFusionMaterial)
			{
				// 親は再度選択できない
				if (char_data.isLeader())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "リーダー";
					is_enabled = false;
				}
				else if (char_data.isPartyMember())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "パーティー";
					is_enabled = false;
				}
				else if (char_data.Favorite)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "お気に入り";
					is_enabled = false;
				}

			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter)
			{
				// 親は再度選択できない
				if (char_data.isPremiumSkillLearnSet())
				{
					if (pps != null)
					{
						disable_label.isEnabled = true;
						disable_label.reason = "習得済み";
						is_enabled = false;
					}
				}
				else
				{
					disable_label.isEnabled = true;
					disable_label.reason = "選択不可";
					is_enabled = false;
				}

			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter)
			{
				// 親は再度選択できない
				if (!char_data.isPossiblePlusUp())
				{
					disable_label.isEnabled = true;
					disable_label.reason = "MAX";
					is_enabled = false;
				}
			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial)
			{
				// 親は再度選択できない
				if (char_data.Favorite)
				{
					disable_label.isEnabled = true;
					disable_label.reason = "お気に入り";
					is_enabled = false;
				}

			}
			else if (catalogCategory == MenuCommon.ItemCatalogCategory.PlusUpOverLimitCharacter)
			{
				if (char_data.PlusOverLimit > 0)
				{
					// MAXの文字を出す
					disable_label.isEnabled = true;
					disable_label.reason = "MAX";
					is_enabled = false;
				}
			}

			// The computed state is applied once here, after every category rule has run.
			template_manager.setEnabled(is_enabled);
		}

		// リストに加える
		itemData.Add(temp);
		temp.SetActive(true);

		// Only the first entry joins disableExceptObject, next to the sentinel added by the
		// coroutine.
		if (count == 0)
		{
			dragSetting.disableExceptObject.Add(temp);
		}

		// リスト内の選択可不可設定
		checkEnableItemInList();
	}

	/// <summary>
	/// 装備カタログデータの読込
	/// </summary>
	private void loadItem(u_item item_data, int count)
	{
		// genItemObject builds the object. A null result skips all placement, and no entry is
		// added for this index.
		GameObject temp = genItemObject(item_data, count);
		if (temp != null)
		{
			// 詳細ウィンドウ表示中なら、お気に入り状態を結び付け直す
			if (MainMenuScript.ItemDetailWindow.activeSelf)
			{
				DetailItemData detail = MainMenuScript.ItemDetailWindow.transform.Find("Detail").GetComponent<DetailItemData>();
				// When the open detail window shows this item, its favourite control is bound to
				// the newly built object.
				if (item_data.Id == detail.ItemData.Id)
				{
					detail.Favorite.Initialize(item_data, temp);
				}
			}

			temp.transform.parent = itemListObject.transform;
			temp.name = "CatalogItem" + count;

			Vector3 temp_pos = CatalogItemBasePosition;
			// The equipment grid has its own width. For example, with 3 per row, count 4 gives
			// column 1 and row 1.
			int set_count = count % CatalogItemEquipSetSideNum;
			int height_count = count / CatalogItemEquipSetSideNum;

			temp.transform.localPosition = new Vector3(
				temp_pos.x + CatalogItemEquipSetOffsetWidth * set_count,
				temp_pos.y + CatalogItemEquipSetOffsetHeight * height_count,
				temp_pos.z
			);

			// スケール調節
			temp.transform.localScale = itemTemplate.transform.localScale;

			// リストに加える
			itemData.Add(temp);
			temp.SetActive(true);

			// As with characters, only entry 0 joins disableExceptObject, and the list's enabled
			// check reruns after each entry.
			if (count == 0)
			{
				dragSetting.disableExceptObject.Add(temp);
			}

			// リスト内の選択可不可設定
			checkEnableItemInList();
		}
	}
}
