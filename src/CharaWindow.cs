/*
 * Opens the ability detail popup for a battle unit, picking the item equipped in the slot for the
 * current memento type. SetDetailWindow finds that item and moves the tutorial cursor. It then
 * fills DetailItemData with Yes/No buttons when isReady, and otherwise with a single close button.
 * OnCaWindowClose, which Escape also triggers, closes the popup and re-enables the battle scene.
 * OnCaWindowMotion closes it and plays the chosen character's ability.
 */
using UnityEngine;

/// <summary>
/// サポートアビリティリスト.
/// </summary>
public class CharaWindow : MonoBehaviour {
	public GameObject gobjBattleMain;
	public GameObject gobjPicrossMain;
	public GameObject gobjCharaController;
	public GameObject gobjDetailWindow;
	
	/// <summary>
	/// Stored by SetDetailWindow and read by OnCaWindowMotion to choose which character plays.
	/// </summary>
	private int mCharaId = 0;
	/// <summary>
	/// Holds the cursor position saved before the tutorial cursor was moved; OnCaWindowClose moves
	/// it back there.
	/// </summary>
	private Vector3 mTutorialCursorPrev;

	public void Initialize() {
		gameObject.transform.localPosition = Vector3.zero;
		mTutorialCursorPrev = Vector3.zero;
		gobjDetailWindow.SetActive(false);
	}

	public void SetDetailWindow(int id, bool isReady, bool isSilence, int enochianId) {
		mCharaId = id;

		//キャラ毎の能力セット
		u_item item = null;
		// Every branch below reads the slot at memento type + 1.
		int type = (int)QuestResData.memento.type;
		if (GameResData.questData.isChocoboDungeon) {
			item = new u_item( ChocoboCommon.ItemData[ChocoboCommon.PartyData[id].Item[type+1]] );
		} else 	if (id < 4) {
			if (Menu_PartyScript.UseFixParty){ //パーティ固定時は
				item = Menu_PartyScript.FixParty[id].getSlotItem(type+1); 
			} else {
				string partyId = GameResData.player[id].id;
				if (Menu_PartyScript.IsEndless && Menu_PartyScript.IsEndlessReEntry) {		//エンドレス再入場時補正
					item = MenuCommon.UserItem_Endless.getItemData(partyId, type+1);
				} else {
					item = MenuCommon.UserItem.getItemData(partyId, type+1);
				}
			}
		} else {
			if (Menu_PartyScript.UseFixParty){ //パーティ固定時は
				item = Menu_PartyScript.FixParty[id].getSlotItem(type+1); 
			} else {
				// The guest branch takes the first guest item whose EquipSlot matches the slot. If
				// none matches, item stays null and no window opens unless enochianId is positive.
				foreach (u_item sItem in Menu_GuestSelectScript.GuestItem)
				{
					if (sItem.EquipSlot == type + 1)
					{
						item = sItem;
						break;
					}
				}
			}
		}

		//チュートリアルクエスト時
		if (isReady) {
			AbilityTutorialCheck(-175, -285);
		} else {
			AbilityTutorialCheck(-69, -275);
		}

		// A positive enochianId shows a fixed ability entry (92 when the id is 2, otherwise 91)
		// instead of the item, and returns before the item null check.
		if (enochianId > 0) {
			gobjDetailWindow.SetActive(true);
			int abilityId = 91;
			if (enochianId == 2) {
				abilityId = 92;
			}
			if (isReady) {
				gobjDetailWindow.GetComponent<DetailItemData>().dispDetailData(MasterData.UnitAbilityData[abilityId], DetailItemData.ButtonType.YesNo, "発動", "やめる", !isSilence, true);
			} else {
				gobjDetailWindow.GetComponent<DetailItemData>().dispDetailData(MasterData.UnitAbilityData[abilityId], DetailItemData.ButtonType.OK, "とじる", "", true, true);
			}
			return;
		}

		if (item == null)
			return;

		//詳細ウィンドウセット
		gobjDetailWindow.SetActive(true);
		if (isReady) {
			// Silence changes only the flag passed after the button labels, from true to false.
			if (isSilence) {
				gobjDetailWindow.GetComponent<DetailItemData>().dispDetailData(item, false, null, DetailItemData.ButtonType.YesNo, "発動", "やめる", false, true);
			} else {
				gobjDetailWindow.GetComponent<DetailItemData>().dispDetailData(item, false, null, DetailItemData.ButtonType.YesNo, "発動", "やめる", true, true);
			}
		} else {
			gobjDetailWindow.GetComponent<DetailItemData>().dispDetailData(item, false, null, DetailItemData.ButtonType.OK, "とじる", "", true, true);
		}
	}

	private void Update() {
		if (gobjDetailWindow.activeSelf) {
			// While the popup is open, mainBackKeyWait is reset to 5 every frame.
			QuestResData.mainBackKeyWait = 5;
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCaWindowClose();
			}
		}
	}

	private void OnCaWindowClose() {
		gobjDetailWindow.SetActive(false);
		gobjBattleMain.GetComponent<BattleMain>().SceneEnable(true, false);
		SoundDrv.PlaySe("se1002");

		//チュートリアルクエスト時
		AbilityTutorialCheck((int)mTutorialCursorPrev.x, (int)mTutorialCursorPrev.y);
	}

	private void OnCaWindowMotion() {
		gobjDetailWindow.SetActive(false);
		gobjCharaController.GetComponent<PlayerCharaController>().PlayAbility(mCharaId);
		gobjPicrossMain.GetComponent<QuestionController>().SetPlayActive(false, false);
		SoundDrv.PlaySe("se1001");
	}

	public void CloseWindow() {
		gobjDetailWindow.SetActive(false);
	}

	private void AbilityTutorialCheck(int x, int y) {
		// The cursor is moved only in the tutorial quest at progress 7; otherwise
		// mTutorialCursorPrev keeps its old value.
		if (GameResData.questData.isTutorialQuest && MenuCommon.Tutorial2.Progress == 7) {
			Vector3 pos = TutorialCommon.GetCursorPos();
			mTutorialCursorPrev = pos;
			pos.x = x;
			pos.y = y;
			TutorialCommon.SetCursorPos(pos);
		}
	}

}
