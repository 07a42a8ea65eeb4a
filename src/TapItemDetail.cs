/*
 * Shows and hides a shared tooltip, MainMenuScript.TapDetailObject, for the item slot being
 * pressed. On press it moves the tooltip 60 units (0x3C) above this item. Then, depending on
 * MenuCommon.nowMenuType, it finds which master-data entry the slot stands for, writes that
 * entry's name into the tooltip's Text label, adds the entry's drop place when it has one, and
 * stretches the Frame sprite to fit the label. Menus that depend on the slot read its index from
 * the MenuItemUtility on the same object. On release the tooltip is deactivated.
 */
using UnityEngine;

public class TapItemDetail : MonoBehaviour{

	/// <summary>
	/// NGUI sends OnPress with true when a touch or click goes down on this object and with false
	/// when it lifts.
	/// </summary>
	private void OnPress(bool isPressed){
		if (isPressed){
			int id;
			// The position is set before the menu type is checked, so the tooltip moves even for
			// menu types or recipes where it is not then activated.
			Vector3 localPosition = base.gameObject.transform.localPosition;
			localPosition.y +=  0x3C;
			MainMenuScript.TapDetailObject.transform.localPosition = localPosition;
			if (MenuCommon.nowMenuType == MenuCommon.MenuType.FusionDetail){
				// When the selected fusion recipe's Id equals 0x98967f nothing is shown, and the
				// tooltip keeps whatever active state it already had.
				if (Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].Id != 0x98967f){
					MainMenuScript.TapDetailObject.SetActive(true);
					// id is this slot's index into the recipe's parallel MatKind and MatID arrays.
					id = base.GetComponent<MenuItemUtility>().id;
					string name = string.Empty;
					string dropPlace = string.Empty;
					// MatKind decides which master table MatID is looked up in; a kind outside
					// these four leaves name empty, so the label is blank.
					switch ((MasterData.RecipeItemKind)Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatKind[id]){
					case MasterData.RecipeItemKind.Character:
						name = MasterData.UnitCharacterData[Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.Weapon:
						name = MasterData.UnitWeaponData[Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.Ability:
						name = MasterData.UnitAbilityData[Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.MaterialObject:
						name = MasterData.UnitMaterialData[Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						// Only material entries carry a drop place, so the other kinds show just
						// their name.
						dropPlace = MasterData.UnitMaterialData[Menu_PartyScript.FusionRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].DropPlace;
						break;
					}
					// The tooltip's children are looked up by the names Text and Frame on every
					// press.
					UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
					component.text = name;
					if (!string.IsNullOrEmpty(dropPlace)){
						// The drop place goes on new lines under a heading coloured with an NGUI
						// colour tag.
						component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
					}
					Vector2 vector2 = component.relativeSize;
					// The label's size in parent units is relativeSize times the label's scale;
					// for example, relativeSize (10, 2) at scale 24 gives 240 by 48.
					float num2 = vector2.x * component.transform.localScale.x;
					vector2 = component.relativeSize;
					float num3 = vector2.y * component.transform.localScale.y;
					UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
					Vector3 localScale = frame.transform.localScale;
					// The frame is padded by 70 horizontally and 30 vertically around the text, so
					// a 240 by 48 label gives a 310 by 78 frame.
					localScale.x = num2 + 70f;
					localScale.y = num3 + 30f;
					frame.transform.localScale = localScale;
				}
			}else if(MenuCommon.nowMenuType == MenuCommon.MenuType.AlchemyDetail){
				// Same flow as the fusion branch, but it reads Menu_PartyScript.AlchemyRecipeList.
				if (Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].Id != 0x98967f){
					MainMenuScript.TapDetailObject.SetActive(true);
					id = base.GetComponent<MenuItemUtility>().id;
					string name = string.Empty;
					string dropPlace = string.Empty;
					switch ((MasterData.RecipeItemKind)Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatKind[id]){
					case MasterData.RecipeItemKind.Character:
						name = MasterData.UnitCharacterData[Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.Weapon:
						name = MasterData.UnitWeaponData[Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.Ability:
						name = MasterData.UnitAbilityData[Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						break;

					case MasterData.RecipeItemKind.MaterialObject:
						name = MasterData.UnitMaterialData[Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].Name;
						dropPlace = MasterData.UnitMaterialData[Menu_PartyScript.AlchemyRecipeList[Menu_PartyScript.SelectRecipeIndex].MatID[id]].DropPlace;
						break;
					}
					UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
					component.text = name;
					if (!string.IsNullOrEmpty(dropPlace)){
						component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
					}
					Vector2 vector4 = component.relativeSize;
					float num5 = vector4.x * component.transform.localScale.x;
					vector4 = component.relativeSize;
					float num6 = vector4.y * component.transform.localScale.y;
					UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
					Vector3 localScale = frame.transform.localScale;
					localScale.x = num5 + 70f;
					localScale.y = num6 + 30f;
					frame.transform.localScale = localScale;
				}
			}
			else if (MenuCommon.nowMenuType == MenuCommon.MenuType.SkillFusionMain){
				// This branch and the ones after it activate the tooltip without any recipe Id
				// check.
				MainMenuScript.TapDetailObject.SetActive(true);
				// Skill fusion always shows the single material set in
				// UserDefaultData.SkillFusionMaterialID, whichever slot is pressed.
				string name = MasterData.UnitMaterialData[MasterData.UserDefaultData.SkillFusionMaterialID].Name;
				string dropPlace = MasterData.UnitMaterialData[MasterData.UserDefaultData.SkillFusionMaterialID].DropPlace;
				UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
				component.text = name;
				if (!string.IsNullOrEmpty(dropPlace)){
					component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
				}
				Vector2 vector6 = component.relativeSize;
				float num7 = vector6.x * component.transform.localScale.x;
				vector6 = component.relativeSize;
				float num8 = vector6.y * component.transform.localScale.y;
				UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
				Vector3 localScale = frame.transform.localScale;
				localScale.x = num7 + 70f;
				localScale.y = num8 + 30f;
				frame.transform.localScale = localScale;
			}
			else if (MenuCommon.nowMenuType == MenuCommon.MenuType.OverFusionMain){
				MainMenuScript.TapDetailObject.SetActive(true);
				id = base.GetComponent<MenuItemUtility>().id;
				// OverFusionExecNum is used as a 1-based number, so a value of 1 reads
				// UnitOverFusionData[0]; the slot index then picks the material id from that
				// entry's Mat array.
				int num9 = MasterData.UnitOverFusionData[Menu_PartyScript.OverFusionExecNum - 1].Mat[id];
				string name = MasterData.UnitMaterialData[num9].Name;
				string dropPlace = MasterData.UnitMaterialData[num9].DropPlace;
				UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
				component.text = name;
				if (!string.IsNullOrEmpty(dropPlace)){
					component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
				}
				Vector2 vector8 = component.relativeSize;
				float num10 = vector8.x * component.transform.localScale.x;
				vector8 = component.relativeSize;
				float num11 = vector8.y * component.transform.localScale.y;
				UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
				Vector3 localScale = frame.transform.localScale;
				localScale.x = num10 + 70f;
				localScale.y = num11 + 30f;
				frame.transform.localScale = localScale;
			}
			else if (MenuCommon.nowMenuType == MenuCommon.MenuType.PremiumSkillFusionMain){
				MainMenuScript.TapDetailObject.SetActive(true);
				// The premium skill recipe is keyed by the current FusionSkillID, and the slot
				// index picks one of its Mat material ids.
				m_recipe_premium_skill skill = MasterData.RecipePremiumSkillData[Menu_PartyScript.FusionSkillID];
				int index = base.GetComponent<MenuItemUtility>().id;
				string name = string.Empty;
				string dropPlace = string.Empty;
				int num14 = skill.Mat[index];
				name = MasterData.UnitMaterialData[num14].Name;
				dropPlace = MasterData.UnitMaterialData[num14].DropPlace;
				UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
				component.text = name;
				if (!string.IsNullOrEmpty(dropPlace)){
					component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
				}
				Vector2 vector10 = component.relativeSize;
				float num15 = vector10.x * component.transform.localScale.x;
				vector10 = component.relativeSize;
				float num16 = vector10.y * component.transform.localScale.y;
				UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
				Vector3 localScale = frame.transform.localScale;
				localScale.x = num15 + 70f;
				localScale.y = num16 + 30f;
				frame.transform.localScale = localScale;
			}
			else if (MenuCommon.nowMenuType == MenuCommon.MenuType.MysticMain){
				MainMenuScript.TapDetailObject.SetActive(true);
				// The mystic main menu always shows the IID_ROSETTA material.
				int iD_ROSETTA = Define.IID_ROSETTA;
				string name = MasterData.UnitMaterialData[iD_ROSETTA].Name;
				string dropPlace = MasterData.UnitMaterialData[iD_ROSETTA].DropPlace;
				UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
				component.text = name;
				if (!string.IsNullOrEmpty(dropPlace)){
					component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
				}
				Vector2 vector12 = component.relativeSize;
				float num18 = vector12.x * component.transform.localScale.x;
				vector12 = component.relativeSize;
				float num19 = vector12.y * component.transform.localScale.y;
				UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
				Vector3 localScale = frame.transform.localScale;
				localScale.x = num18 + 70f;
				localScale.y = num19 + 30f;
				frame.transform.localScale = localScale;
			}
			else if (MenuCommon.nowMenuType == MenuCommon.MenuType.MysticRecycle){
				MainMenuScript.TapDetailObject.SetActive(true);
				id = base.GetComponent<MenuItemUtility>().id;
				Vector3 vector13 = Vector3.zero;
				int itemId;
				// Slot 0 shows IID_RECYCLE at the default spot; any other slot shows IID_ROSETTA
				// and is shifted by (85, 75) after sizing.
				if (id == 0){
					itemId = Define.IID_RECYCLE;
				}else{
					itemId = Define.IID_ROSETTA;
					vector13 = new Vector3(85f, 75f, 0f);
				}
				// Both ids are looked up in UnitMaterialData, so either slot can show a drop
				// place.
				string name = MasterData.UnitMaterialData[itemId].Name;
				string dropPlace = MasterData.UnitMaterialData[itemId].DropPlace;
				UILabel component = MainMenuScript.TapDetailObject.transform.Find("Text").GetComponent<UILabel>();
				component.text = name;
				if (!string.IsNullOrEmpty(dropPlace)){
					component.text = component.text + string.Format("\n[ffea00]【主な入手先】\n{0}", dropPlace);
				}
				Vector2 vector15 = component.relativeSize;
				float num22 = vector15.x * component.transform.localScale.x;
				float num23 = component.relativeSize.y * component.transform.localScale.y;
				UISprite frame = MainMenuScript.TapDetailObject.transform.Find("Frame").GetComponent<UISprite>();
				Vector3 localScale = frame.transform.localScale;
				localScale.x = num22 + 70f;
				localScale.y = num23 + 30f;
				frame.transform.localScale = localScale;
				// The offset is added to the position set at the start of this press, so it
				// applies once per press.
				MainMenuScript.TapDetailObject.transform.localPosition += vector13;
			}
		}else{
			// Releasing hides the tooltip whatever the menu type.
			MainMenuScript.TapDetailObject.SetActive(false);
		}
	}
}
