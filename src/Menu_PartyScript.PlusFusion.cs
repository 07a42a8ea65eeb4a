/*
 * Builds the party menu's plus-fusion, plus-fusion limit-release and weapon-mastery screens for
 * the character held in FusionTarget, and starts the matching server requests. setPlusFusionMenu
 * rebuilds a ten-slot material grid from the MaterialBox dictionary, which keeps its contents
 * between redraws. It then previews five stats before and after the boxed materials are applied,
 * prices the run per material and enables or greys the confirm button. execPlusFusion hands the
 * boxed character ids, the target id and this menu to a new Character_plusfusion component, and
 * finishPlusFusionServer starts the result coroutine. The limit-release screen follows the same
 * draw, exec and finish order with one owned material picked from the user's units, while the
 * weapon-mastery methods show their screen and pass FusionTarget to that component's Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

/* 編成メニュー */
public partial class Menu_PartyScript : BodyMenuBase
{
	//===================================================
	// プラス
	//===================================================

	private void setPlusFusionMenu()
	{
		MainMenuScript.setSubCategoryName("プラスチョコボ", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(
			MenuCommon.UI.Categorie |
			MenuCommon.UI.ReturnButton |
			MenuCommon.UI.ScrollActivity
		);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[41]);

		// Every other party sub-screen is hidden before this one is placed at the origin and
		// shown. The old grid cells are then destroyed, so each redraw builds exactly one new set
		// of ten.
		allPartyMenuObjectDisable();
		plusFusionMenuObject.transform.localPosition = Vector3.zero;
		plusFusionMenuObject.SetActive(true);
		clearPlusUpMaterialItem();

		// The unit data is only read for its Gid, which names the target's icon further down.
		m_unit_character fusionUnit = FusionTarget.getUnitData();

		//作成コストの素材ボックスが無ければ初期化
		if (!MatInitFlag) {
			// Once the flag is set, MaterialBox survives later redraws, so returning to this
			// screen keeps the chosen materials. The first visit creates keys 0 to 9, all null,
			// and the grid loop below indexes MaterialBox[i] directly, so every one of those keys
			// must exist.
			MatInitFlag = true;
			MaterialBox = new Dictionary<int, RecipeMaterial>();
			for (int i = 0; i < 10; i++) {
				MaterialBox.Add(i, null);
			}
		}
				
		//素材ボックスに入っていないならtrue
		bool NotRegister = isMaterialBoxBlank ();

		//素材リスト初期化
		plusUpItemTemplate.SetActive(true);
		// Ten cells are cloned from the template, one per MaterialBox key, and parented under
		// plusUpItemsParent.
		for (int i = 0; i < 10; i++) {
			GameObject itemObj = ((GameObject)Instantiate(plusUpItemTemplate));
			itemObj.transform.parent = plusUpItemsParent.transform;
			itemObj.name = "Material" + i;
			// 座標設定.
			Vector3 basePos = FusionMaterialItemBasePosition;
			// Cells sit in two rows of five: the column is i % 5 and the row is i / 5. Slot 7, for
			// example, lands at column 2 and row 1, which is the base position plus two
			// x-intervals and one y-interval.
			itemObj.transform.localPosition = new Vector3(basePos.x + FusionMaterialItemSetInterval.x * (i % 5), basePos.y + FusionMaterialItemSetInterval.y * (int)(i / 5), basePos.z);
			itemObj.transform.localScale = plusUpItemTemplate.transform.localScale;
			MenuItemUtility itemPanel = itemObj.GetComponent<MenuItemUtility>();
			// The cell's id equals its MaterialBox key.
			itemPanel.id = i;

			// A filled slot shows the material's icon and a rarity frame taken from its master id.
			// An empty slot shows the NonSetting child and the frame returned for 0.
			if (MaterialBox[i] != null) {
				//セット
				itemObj.transform.Find("Character").gameObject.SetActive(true);
				//キャラのアイコン
				itemObj.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
				// D3 pads the group id to three digits, so a Gid of 7 gives Menu_Job_007_0. The
				// same pattern names the target icons on both screens.
				itemObj.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", MaterialBox[i].CharacterData.getGid());
				
				itemObj.transform.Find("NonSetting").gameObject.SetActive(false);
				itemObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(1, MaterialBox[i].CharacterData.getMasterID());
			} else {
				itemObj.transform.Find("NonSetting").gameObject.SetActive(true);
				itemObj.transform.Find("Character").gameObject.SetActive(false);
				itemObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(0);
			}
			//好評価のランクは非表示
			itemObj.transform.Find("ItemIcon").gameObject.SetActive(false);
			
			itemObj.SetActive(true);
		}
		// The template goes back to inactive so that only the clones are visible.
		plusUpItemTemplate.SetActive(false);


		//===================================================
		// ステータスの更新
		//===================================================
		UISprite memoriaSprite = plusFusionMenuObject.transform.Find("PlusChokoboFusion/Memoria").GetComponent<UISprite>();
		memoriaSprite.atlas = AssetLoader.GetCharaAtlas();
		// The large icon always shows the fusion target, whatever is boxed.
		memoriaSprite.spriteName = string.Format("Menu_Job_{0:D3}_0", fusionUnit.Gid);

		//各ステータスの総合値
		int[] allTotalStatus = new int[5]
		{
			FusionTarget.Hp + FusionTarget.getStatus(u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION),
			FusionTarget.Str + FusionTarget.getStatus(u_character.Status.STR, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION),
			FusionTarget.Int + FusionTarget.getStatus(u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION),
			FusionTarget.Agi + FusionTarget.getStatus(u_character.Status.AGI, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION),
			FusionTarget.Luk + FusionTarget.getStatus(u_character.Status.LUK, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION)
		};

		//現在のプラスチョコボ合成ステータス
		int[] allPlusStatus = new int[5]
		{
			FusionTarget.getStatus(u_character.Status.HP, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.STR, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.INT, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.AGI, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.LUK, u_character.GetArea.PLUSFUSION)
		};

		//プラス素材で増えるステータス
		int[] allPlusUpStateus = new int[5];

		//上限増加値
		int[] allUpLimitNum = new int[5]
			{
				MasterData.PlusFusionData.UpHp,
				MasterData.PlusFusionData.UpStr,
				MasterData.PlusFusionData.UpInt,
				MasterData.PlusFusionData.UpAgi,
				MasterData.PlusFusionData.UpLuk
			};

		//プラスチョコボの素材最大数
		int[] allLimitNum = new int[5];
		// The per-stat material cap is the stat limit divided by its per-material gain, using
		// integer division. A limit of 100 with a gain of 30 allows 3 materials. When
		// PlusOverLimit is above zero, the limit comes from that step's PlusFusionOverLimitData
		// entry; at zero it comes from PlusFusionData. The gain always comes from PlusFusionData.
		if (FusionTarget.PlusOverLimit > 0) {
			allLimitNum[0] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitHp / MasterData.PlusFusionData.UpHp;
			allLimitNum[1] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitStr / MasterData.PlusFusionData.UpStr;
			allLimitNum[2] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitInt / MasterData.PlusFusionData.UpInt;
			allLimitNum[3] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitAgi / MasterData.PlusFusionData.UpAgi;
			allLimitNum[4] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitLuk / MasterData.PlusFusionData.UpLuk;
		} else {
			allLimitNum[0] = MasterData.PlusFusionData.LimitHp / MasterData.PlusFusionData.UpHp;
			allLimitNum[1] = MasterData.PlusFusionData.LimitStr / MasterData.PlusFusionData.UpStr;
			allLimitNum[2] = MasterData.PlusFusionData.LimitInt / MasterData.PlusFusionData.UpInt;
			allLimitNum[3] = MasterData.PlusFusionData.LimitAgi / MasterData.PlusFusionData.UpAgi;
			allLimitNum[4] = MasterData.PlusFusionData.LimitLuk / MasterData.PlusFusionData.UpLuk;
		}

		int[] allLimitStetus = new int[5];
		// These are the same limits as above, kept undivided so the current plus stat can be
		// compared with them to decide on MAX.
		if (FusionTarget.PlusOverLimit > 0) {
			//プラスチョコボの各ステータス上限値
			allLimitStetus[0] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitHp;
			allLimitStetus[1] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitStr;
			allLimitStetus[2] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitInt;
			allLimitStetus[3] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitAgi;
			allLimitStetus[4] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitLuk;
		} else {
			//プラスチョコボの各ステータス上限値
			allLimitStetus[0] = MasterData.PlusFusionData.LimitHp;
			allLimitStetus[1] = MasterData.PlusFusionData.LimitStr;
			allLimitStetus[2] = MasterData.PlusFusionData.LimitInt;
			allLimitStetus[3] = MasterData.PlusFusionData.LimitAgi;
			allLimitStetus[4] = MasterData.PlusFusionData.LimitLuk;
		}

		int currentMaterialNum = 0;
		// Empty slots are skipped. The five Plus values of each boxed material are summed, and
		// currentMaterialNum ends as the count of filled slots, which prices the fusion below.
		foreach (KeyValuePair<int, RecipeMaterial> data in MaterialBox) {
			if (data.Value != null) {
				m_unit_character material = data.Value.CharacterData.getUnitData();
				allPlusUpStateus[0] += material.PlusHp;
				allPlusUpStateus[1] += material.PlusStr;
				allPlusUpStateus[2] += material.PlusInt;
				allPlusUpStateus[3] += material.PlusAgi;
				allPlusUpStateus[4] += material.PlusLuk;
				currentMaterialNum++;
			}
		}

		string upText = "[4FE8FB]";   //上限増加時の色
		string maxText = "[FAD300]";   //MAX時の色
		string endText = "[-]"; //テキストの色デフォルトに戻す

		for (int i = 0; i < 5; i++) {
			// Index i reads the child Status_{i+1}, so the arrays' HP, STR, INT, AGI, LUK order
			// has to match the order of those children.
			string titlePath = string.Format("PlusChokoboFusion/Status_{0}/", (i + 1));
			GameObject arrow = plusFusionMenuObject.transform.Find(titlePath + "Arrow").gameObject;
			UILabel beforeNow = plusFusionMenuObject.transform.Find(titlePath + "Text_ChokoboNum_Before").GetComponent<UILabel>();
			UILabel beforeTotal = plusFusionMenuObject.transform.Find(titlePath + "Text_TotalStatus_Before").GetComponent<UILabel>();
			UILabel afterNow = plusFusionMenuObject.transform.Find(titlePath + "Text_ChokoboNum_After").GetComponent<UILabel>();
			UILabel afterTotal = plusFusionMenuObject.transform.Find(titlePath + "Text_TotalStatus_After").GetComponent<UILabel>();

			string beforeLabelText = string.Empty;
			// MAX appears only when the plus stat equals the limit exactly; otherwise the label is
			// materials used over the cap.
			if (allPlusStatus[i] == allLimitStetus[i]) {
				beforeLabelText = string.Format("{0}MAX{1}", maxText, endText);
			} else {
				// Materials used is the plus stat divided by the gain, rounded up. The float cast
				// stops integer division from truncating first, so 70 with a gain of 30 gives
				// 2.33, shown as 3.
				int baseNum = Mathf.CeilToInt((float)allPlusStatus[i] / allUpLimitNum[i]);
				beforeLabelText = string.Format("{0}/{1}", baseNum, allLimitNum[i]);
			}

			beforeNow.text = beforeLabelText;
			beforeTotal.text = string.Format("{0}", allTotalStatus[i]);

			// The after labels are shown only when something is boxed; otherwise the arrow and
			// both after labels are hidden.
			if (!NotRegister) {
				afterNow.gameObject.SetActive(true);
				afterTotal.gameObject.SetActive(true);

				// The after value is the current plus stat plus everything the boxed materials
				// add. With 60 now and 30 added it is 90, which shows MAX only if the limit is
				// exactly 90.
				int afterStatus = allPlusStatus[i] + allPlusUpStateus[i];
				string afterLabelText = string.Empty;
				string afterTotalLabelText = string.Empty;
				// A stat the materials raise gets the arrow and the increase colour. A stat they
				// leave at zero keeps plain text and no arrow, even while other stats change.
				if (allPlusUpStateus[i] > 0) {
					arrow.SetActive(true);
					if (afterStatus == allLimitStetus[i]) {
						afterLabelText = string.Format("{0}MAX{1}", upText, endText);
					} else {
						//今回の見た目崩さないように
						int baseNum = Mathf.CeilToInt((float)afterStatus / allUpLimitNum[i]);
						// Only the material count is coloured; the cap after the slash stays
						// plain.
						afterLabelText = string.Format("{0}{1}{2}/{3}", upText, baseNum, endText, allLimitNum[i]);
					}
					// The after total adds the same material gain to the full total, which already
					// includes the over-fusion and plus-fusion parts.
					afterTotalLabelText = string.Format("{0}{1}{2}", upText, allTotalStatus[i] + allPlusUpStateus[i], endText);
				} else {
					arrow.SetActive(false);
					if (afterStatus == allLimitStetus[i]) {
						afterLabelText = string.Format("{0}MAX{1}", maxText, endText);
					} else {
						//今回の見た目崩さないように
						int baseNum = Mathf.CeilToInt((float)afterStatus / allUpLimitNum[i]);
						afterLabelText = string.Format("{0}/{1}", baseNum, allLimitNum[i]);
					}
					afterTotalLabelText = string.Format("{0}", allTotalStatus[i] + allPlusUpStateus[i]);
				}
				afterNow.text = afterLabelText;
				afterTotal.text = afterTotalLabelText;
			}
			else {
				arrow.SetActive(false);
				afterNow.gameObject.SetActive(false);
				afterTotal.gameObject.SetActive(false);
			}
		}


		//========================================
		// 作成ボタン部分
		//========================================
		int CreateGarlNum = MasterData.PlusFusionData.Gil * currentMaterialNum;
		// The cost shown is PlusFusionData.Gil times the number of filled slots. Three materials
		// at a unit cost of 500 give 1500, and an empty box gives 0.
		plusFusionMenuObject.transform.Find("Window/Gil/Num").GetComponent<UILabel>().text = CreateGarlNum.ToString();

		//ギルが足りない
		if (MenuCommon.UserPoint.Gil < CreateGarlNum) {
			// The gil check comes before the empty-box check. Each branch sets the error text's
			// visibility, the button's BoxCollider, which decides whether taps register, and the
			// window tint, so no state from an earlier draw carries over.
			plusFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			plusFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "ギルが足りません";
			plusFusionMenuObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = false;
			plusFusionMenuObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
		} else if (NotRegister) {
			plusFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
			plusFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "素材が設定されていません";
			plusFusionMenuObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = false;
			plusFusionMenuObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
		} else {
			plusFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(false);
			plusFusionMenuObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = true;
			plusFusionMenuObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.white;
		}

		scrollReset ();
	}


	private void clearPlusUpMaterialItem()
	{
		// Destroy takes effect at the end of the frame, so the child count read here stays valid
		// through the loop. Cells created later in the same call are added after the old ones.
		int length = plusUpItemsParent.transform.childCount;
		for (int i = length - 1; i >= 0; i--) {
			GameObject.Destroy(plusUpItemsParent.transform.GetChild(i).gameObject);
		}
	}
	private void execPlusFusion()
	{
		// The menu window closes, the UI is cleared to None and a sound plays before the request
		// starts.
		MainMenuScript.closeMenuWindow();

		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI (MenuCommon.UI.None);

		SoundDrv.PlaySe ("se1001");
		allPartyMenuObjectDisable ();

		// The static result type is set to plus fusion before the request object is created.
		FAResult_Script.ResultType = FAResult_Script.FAResultType.PlusFusion;

		List<string> materials = new List<string> ();
		foreach(KeyValuePair<int, RecipeMaterial> data in MaterialBox) {
			// Only non-null entries flagged IsCharacter contribute an id; other entries are left
			// out of the request.
			if (data.Value != null && data.Value.IsCharacter == true) {
				materials.Add(data.Value.CharacterData.Id);
			}
		}

		// A new host object is created for each run, and its request component receives the target
		// id, the material ids and this menu.
		GameObject plusFusionObj = new GameObject ("plus_fusion_apiobj");
		Character_plusfusion plusFusionAPi = plusFusionObj.AddComponent<Character_plusfusion> ();
		plusFusionAPi.startFusion(FusionTarget.Id, materials, (Menu_PartyScript)this);

	}


	/// <summary>
	/// finishPlusFusionServer is public and calls dispMenuInputMaskAlpha. It then starts
	/// loadTexture_PlusFusion by name, so a coroutine with exactly that name must exist on this
	/// class.
	/// </summary>
	public void finishPlusFusionServer() {

		MainMenuScript.dispMenuInputMaskAlpha ();

		StartCoroutine ("loadTexture_PlusFusion");
	}


	//プラスチョコボ上限突破
	//===========================
	//プラスチョコボ上限選択画面に移動する
	private void setPlusFusionOverLimitMenu()
	{
		//メニュー画面へ変更
		MainMenuScript.setSubCategoryName("プラスチョコボの上限解放", false);
		// The limit-release screen is set up the same way as the plus screen, with its own
		// sub-title and activity text key.
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(
			MenuCommon.UI.Categorie |
			MenuCommon.UI.ReturnButton |
			MenuCommon.UI.ScrollActivity
		);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[52]);
		
		allPartyMenuObjectDisable ();
		plusUpOverLimitObject.transform.localPosition = Vector3.zero;
		plusUpOverLimitObject.SetActive (true);

		m_unit_character fusionUnit = FusionTarget.getUnitData();


		//なんでもいいからプラスチョイスを一匹探してくる
		plusUpOverLimitMat = null;
		// The material is reset to null first, so a pick from an earlier draw does not remain. The
		// search takes the first owned unit, in dictionary enumeration order, whose unit data is
		// flagged IsPlusOverLimitMaterial, and units marked Favorite are never picked.
		foreach (KeyValuePair<string, u_character> data in MenuCommon.UserUnit.PossData) {
			m_unit_character mat = data.Value.getUnitData ();
			if (mat.IsPlusOverLimitMaterial && !data.Value.Favorite) {
				plusUpOverLimitMat = data.Value;
				break;
			}
		}

		//素材キャラ
		UISprite plusFusionMaterialmemoriaSprite = plusUpOverLimitObject.transform.Find("MaterialTemplate/Character").GetComponent<UISprite>();
		plusFusionMaterialmemoriaSprite.atlas = AssetLoader.GetCharaAtlas();

		//画像設定.
		if (plusUpOverLimitMat != null) {
			m_unit_character mat = plusUpOverLimitMat.getUnitData ();
			// When a material is owned, its icon comes from its master Id in normal colour.
			plusFusionMaterialmemoriaSprite.spriteName = MenuCommon.GetIconSprName (1, mat.Id);
			plusFusionMaterialmemoriaSprite.color = Color.white;

		} else {
			//上限上げるならこのキャラだよという表示だけ出す
			foreach (KeyValuePair<int, m_unit_character> data in MasterData.UnitCharacterData) {
				// With none owned, the first flagged entry in the master unit table is shown
				// greyed. If no entry is flagged, the sprite name is left as it was before.
				if (data.Value.IsPlusOverLimitMaterial) {
					plusFusionMaterialmemoriaSprite.spriteName = MenuCommon.GetIconSprName (1, data.Key);
					plusFusionMaterialmemoriaSprite.color = Color.gray;
					break;
				}
			}
		}


		//==============================================
		//ステータス情報の更新
		//==============================================

		//表示左上の画像アトラス
		UISprite beforeMemoriaSprite = plusUpOverLimitObject.transform.Find("PlusChokoboFusion/Before/Memoria").GetComponent<UISprite>();
		beforeMemoriaSprite.atlas = AssetLoader.GetCharaAtlas();
		// The before and after panels both show the same target icon.
		beforeMemoriaSprite.spriteName = string.Format("Menu_Job_{0:D3}_0", fusionUnit.Gid);

		//表示左上の画像アトラス
		UISprite afterMemoriaSprite = plusUpOverLimitObject.transform.Find("PlusChokoboFusion/After/Memoria").GetComponent<UISprite>();
		afterMemoriaSprite.atlas = AssetLoader.GetCharaAtlas();
		afterMemoriaSprite.spriteName = string.Format("Menu_Job_{0:D3}_0", fusionUnit.Gid);


		//現在のプラスチョコボ合成ステータス
		int[] nowPlusStatus = new int[5]
		{
			FusionTarget.getStatus(u_character.Status.HP, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.STR, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.INT, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.AGI, u_character.GetArea.PLUSFUSION),
			FusionTarget.getStatus(u_character.Status.LUK, u_character.GetArea.PLUSFUSION)
		};

		//上限増加値
		int[] allUpLimitNum = new int[5]
			{
				MasterData.PlusFusionData.UpHp,
				MasterData.PlusFusionData.UpStr,
				MasterData.PlusFusionData.UpInt,
				MasterData.PlusFusionData.UpAgi,
				MasterData.PlusFusionData.UpLuk
			};

		//現在のプラスチョコボの素材最大数
		int[] allLimitNumBefore = new int[5];
		// The current cap uses the same formula and base-or-step choice as the plus-fusion screen.
		if (FusionTarget.PlusOverLimit > 0) {
			allLimitNumBefore[0] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitHp / MasterData.PlusFusionData.UpHp;
			allLimitNumBefore[1] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitStr / MasterData.PlusFusionData.UpStr;
			allLimitNumBefore[2] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitInt / MasterData.PlusFusionData.UpInt;
			allLimitNumBefore[3] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitAgi / MasterData.PlusFusionData.UpAgi;
			allLimitNumBefore[4] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitLuk / MasterData.PlusFusionData.UpLuk;
		} else {
			allLimitNumBefore[0] = MasterData.PlusFusionData.LimitHp / MasterData.PlusFusionData.UpHp;
			allLimitNumBefore[1] = MasterData.PlusFusionData.LimitStr / MasterData.PlusFusionData.UpStr;
			allLimitNumBefore[2] = MasterData.PlusFusionData.LimitInt / MasterData.PlusFusionData.UpInt;
			allLimitNumBefore[3] = MasterData.PlusFusionData.LimitAgi / MasterData.PlusFusionData.UpAgi;
			allLimitNumBefore[4] = MasterData.PlusFusionData.LimitLuk / MasterData.PlusFusionData.UpLuk;
		}

		//次のステップのプラスチョコボの素材最大数
		int[] allLimitNumAfter = new int[5];
		// The next cap always reads entry PlusOverLimit + 1, so a target at 0 reads entry 1. A
		// limit of 150 there with a gain of 30 gives 5. The same next entry supplies the gil cost
		// below.
		allLimitNumAfter[0] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].LimitHp / MasterData.PlusFusionData.UpHp;
		allLimitNumAfter[1] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].LimitStr / MasterData.PlusFusionData.UpStr;
		allLimitNumAfter[2] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].LimitInt / MasterData.PlusFusionData.UpInt;
		allLimitNumAfter[3] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].LimitAgi / MasterData.PlusFusionData.UpAgi;
		allLimitNumAfter[4] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].LimitLuk / MasterData.PlusFusionData.UpLuk;

		//プラスチョコボの各ステータス上限値
		int[] allLimitStetus = new int[5];
		// The current limits feed only the MAX check on the before labels.
		if (FusionTarget.PlusOverLimit > 0) {
			allLimitStetus[0] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitHp;
			allLimitStetus[1] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitStr;
			allLimitStetus[2] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitInt;
			allLimitStetus[3] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitAgi;
			allLimitStetus[4] = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit].LimitLuk;
		} else {
			allLimitStetus[0] = MasterData.PlusFusionData.LimitHp;
			allLimitStetus[1] = MasterData.PlusFusionData.LimitStr;
			allLimitStetus[2] = MasterData.PlusFusionData.LimitInt;
			allLimitStetus[3] = MasterData.PlusFusionData.LimitAgi;
			allLimitStetus[4] = MasterData.PlusFusionData.LimitLuk;
		}

		string upText = "[4FE8FB]";   //上限増加時の色
		string maxText = "[FAD300]";   //MAX時の色
		string endText = "[-]"; //テキストの色デフォルトに戻す


		//現時点のプラスチョコボの素材最大数を表示
		plusUpOverLimitObject.transform.Find("PlusChokoboFusion/Before/LimitNum").GetComponent<UILabel>().text = allLimitNumBefore[0].ToString();

		//現時点のプラスチョコボの素材最大数を上限突破後の素材最大数を表示
		plusUpOverLimitObject.transform.Find("PlusChokoboFusion/After/LimitNum").GetComponent<UILabel>().text = string.Format("{0}{1}{2}", upText, allLimitNumAfter[0], endText);


		//ステータス上昇値のみを表示
		for (int i = 0; i < 5; i++) {
		
			//現時点のステータス
			string titlePathBefore = string.Format("PlusChokoboFusion/Before/Status_{0}/", (i + 1));
			UILabel beforeNow = plusUpOverLimitObject.transform.Find(titlePathBefore + "Text_ChokoboNum").GetComponent<UILabel>();

			string beforeLabelText = string.Empty;
			// The before labels follow the plus screen's rule: MAX on an exact match, otherwise
			// the rounded-up count over the current cap.
			if (nowPlusStatus[i] == allLimitStetus[i]) {
				beforeLabelText = string.Format("{0}MAX{1}", maxText, endText);
			} else {
					int baseNum = Mathf.CeilToInt((float)nowPlusStatus[i] / allUpLimitNum[i]);
				beforeLabelText = string.Format("{0}/{1}", baseNum, allLimitNumBefore[i]);
			}
			beforeNow.text = beforeLabelText;
			
			//上限突破後のステータス
			string titlePathAfter = string.Format("PlusChokoboFusion/After/Status_{0}/", (i + 1));
			UILabel afterNow = plusUpOverLimitObject.transform.Find(titlePathAfter + "Text_ChokoboNum").GetComponent<UILabel>();

			// The after label never shows MAX. It is the current count over the next cap, with
			// only the cap coloured, so 90 with a gain of 30 and a next cap of 5 reads 3/5.
			string afterLabelText = string.Format("{0}/{1}{2}{3}", Mathf.CeilToInt((float)nowPlusStatus[i] / allUpLimitNum[i]), upText, allLimitNumAfter[i], endText);
			afterNow.text = afterLabelText;
		}

		//========================================
		// 上限解放ボタン部分
		//========================================
		int CreateGarlNum = MasterData.PlusFusionOverLimitData[FusionTarget.PlusOverLimit + 1].Gil;
		// The price is the next step's flat Gil value and does not depend on any material count.
		plusUpOverLimitObject.transform.Find("Window/Gil/Num").GetComponent<UILabel>().text = CreateGarlNum.ToString();

		//ギルが足りない
		if (MenuCommon.UserPoint.Gil < CreateGarlNum) {
			// Gil is checked before the material. The missing-material message appears only when
			// the search above found no owned, non-favourite flagged unit.
			plusUpOverLimitObject.transform.Find("ErrorText").gameObject.SetActive(true);
			plusUpOverLimitObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "ギルが足りません";
			plusUpOverLimitObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = false;
			plusUpOverLimitObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
		}
		else if (plusUpOverLimitMat == null) {
			plusUpOverLimitObject.transform.Find("ErrorText").gameObject.SetActive(true);
			plusUpOverLimitObject.transform.Find("ErrorText").GetComponent<UILabel>().text = "素材が不足しています";
			plusUpOverLimitObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = false;
			plusUpOverLimitObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
		}
		else {
			plusUpOverLimitObject.transform.Find("ErrorText").gameObject.SetActive(false);
			plusUpOverLimitObject.transform.Find("OverFusionButton").GetComponent<BoxCollider>().enabled = true;
			plusUpOverLimitObject.transform.Find("OverFusionButton/Window").GetComponent<UISprite>().color = Color.white;
		}
		// The scroll position is reset after the limit-release screen is drawn, as on the
		// plus-fusion screen.
		scrollReset ();
	}


	private void execPlusFusionOverLimit() {
		// The same shutdown steps as execPlusFusion run here before the request, with the result
		// type set to limit release.
		MainMenuScript.closeMenuWindow();

		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI (MenuCommon.UI.None);
		
		SoundDrv.PlaySe ("se1001");
		allPartyMenuObjectDisable ();
		
		FAResult_Script.ResultType = FAResult_Script.FAResultType.PlusFusionOverLimit;
		
		GameObject plusFusionOverLimitObj = new GameObject ("plus_overlimit_apiobj");
		Character_plusoverlimit plusFusionOverLimitAPi = plusFusionOverLimitObj.AddComponent<Character_plusoverlimit> ();
		// The request sends the material picked on the latest draw of the limit-release screen, so
		// that screen must have been set up before this call.
		plusFusionOverLimitAPi.startFusion(FusionTarget.Id, plusUpOverLimitMat.Id, (Menu_PartyScript)this);
		
	}


	/// <summary>
	/// Like finishPlusFusionServer, this starts its coroutine by name, so
	/// loadTexture_PlusFusionOverLimit must exist on this class under that exact string.
	/// </summary>
	public void finishPlusFusionOverLimitServer() {
		
		MainMenuScript.dispMenuInputMaskAlpha ();
		
		StartCoroutine ("loadTexture_PlusFusionOverLimit");
	}




	//===================================================
	// ウェポンマスタリー
	//===================================================

	private void setWeaponMasteryTopMenu()
	{
		// Unlike the plus screens, the mastery screens also include the SelectThumbnail UI flag.
		MainMenuScript.setSubCategoryName("ウェポンマスタリー", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(
			MenuCommon.UI.Categorie |
			MenuCommon.UI.ReturnButton |
			MenuCommon.UI.SelectThumbnail |
			MenuCommon.UI.ScrollActivity
		);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[53]);

		allPartyMenuObjectDisable();
		weaponMasteryTop.transform.localPosition = Vector3.zero;
		weaponMasteryTop.gameObject.SetActive(true);

		// The top screen's content is built entirely by its Initialize call from FusionTarget.
		weaponMasteryTop.Initialize(FusionTarget);

		scrollReset();
	}

	private void setWeaponMasteryMaterialMenu(object gilgamesh_data_obj)
	{
		// The argument arrives as object and is cast with as. The title is the learn variant while
		// Lerning is below LerningMax and the proficiency-up variant from then on, with the weapon
		// name looked up in Define.WeaponTypeStr by the Weapon index.
		u_gilgamesh gilgamesh_data = gilgamesh_data_obj as u_gilgamesh;
		string uiTitleText = string.Empty;
		if(gilgamesh_data.Lerning < MasterData.GilgameshDefineData.LerningMax) {
			uiTitleText = string.Format("【{0}】の習得", Define.WeaponTypeStr[gilgamesh_data.Weapon]);
		} else {
			uiTitleText = string.Format("【{0}】の熟練度アップ", Define.WeaponTypeStr[gilgamesh_data.Weapon]);
		}
		MainMenuScript.setSubCategoryName(uiTitleText, false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(
			MenuCommon.UI.Categorie |
			MenuCommon.UI.ReturnButton |
			MenuCommon.UI.SelectThumbnail |
			MenuCommon.UI.ScrollActivity
		);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[54]);

		allPartyMenuObjectDisable();
		weaponMasteryMaterial.transform.localPosition = Vector3.zero;
		weaponMasteryMaterial.gameObject.SetActive(true);

		// The material screen is initialized with the chosen weapon index and the same fusion
		// target.
		weaponMasteryMaterial.Initialize(gilgamesh_data.Weapon, FusionTarget);
	}
}
