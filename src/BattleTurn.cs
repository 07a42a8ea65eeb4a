/*
 * Shows the battle number (or floor) and turn count during a quest, in one of three layouts:
 * endless floor, chocobo dungeon, or numbered battles. Initialize must run first, because it sets
 * mBattleNow and gobjBase, which the other methods read. SetFirstBattle or SetNextBattle shows the
 * display and plays the "BattleTurn" animation on gobjBase. Update then refreshes the child labels
 * every frame and hides the display once that animation stops.
 */
using UnityEngine;

public class BattleTurn : MonoBehaviour {
	private GameObject gobjBase;

	public GameObject gobjBattleTurnSet;
	public GameObject gobjEndlessTurnSet;
	public GameObject gobjBattleLine;
	public UILabel textBattleNow;
	public UILabel textBattleMax;
	public GameObject gobjBattleNumSet;
	public UILabel textEndlessFloor;

	public GameObject gobjBattleTurnLow;
	public UILabel textBattleNowLow;
	public UILabel textBattleMaxLow;
	public GameObject gobjBattleFloorLow;
	public UILabel textEndlessFloorLow;

	public UILabel textTurnNum;

	private int mBattleNow;

	private bool mIsActive;
	private bool mFirstInitialize;

	public void Initialize() {
		//クエスト進行状態を反映
		mBattleNow = 1;
		// On a resumed normal quest the count continues after the saved battle and is clamped to
		// the quest's battle total. For example, resuming after battle 3 of 5 shows 4, and
		// resuming after battle 5 of 5 stays at 5.
		if (GameResData.questData.isResume && !GameResData.questData.isChocoboDungeon) {
			mBattleNow = QuestResData.resumeBattle.BattleNum + 1;
			if (mBattleNow > GameResData.questData.battleIdSet.Length) {
				mBattleNow = GameResData.questData.battleIdSet.Length;
			}
		}

		// The endless floor overrides the resume value, and the chocobo check below then forces 1,
		// so the later checks win.
		if(Menu_PartyScript.IsEndless){
			mBattleNow = Menu_Endless.statusData.n_floor + 1;
		}

		if (GameResData.questData.isChocoboDungeon) {
			mBattleNow = 1;
		}

		//機種別調整
		if (GameResData.isIphone5) {
			gobjBattleTurnLow.transform.localPosition = new Vector3(0.0f, -28.0f, 0.0f);
		}

		//バトルターン数初期化
		if (Menu_PartyScript.IsEndless) {
			gobjEndlessTurnSet.SetActive(true);
			gobjBase = gobjEndlessTurnSet;
			gobjBattleTurnSet.SetActive(false);
			SetFloorNow();
		} else if (GameResData.questData.isChocoboDungeon) {
			gobjBattleTurnSet.SetActive(false);
			gobjEndlessTurnSet.SetActive(false);
			// Both sets are hidden here, but gobjBase still points at the battle set, so
			// SetFirstBattle has an object to play the animation on.
			gobjBase = gobjBattleTurnSet;
			SetChocoboNow();
		} else {
			gobjBattleTurnSet.SetActive(true);
			gobjBase = gobjBattleTurnSet;
			gobjEndlessTurnSet.SetActive(false);
			SetBattleNow();
		}
		// The max labels are filled in every mode, even the modes where they stay hidden.
		textBattleMax.text = GameResData.questData.battleIdSet.Length.ToString(); 
		textBattleMaxLow.text = GameResData.questData.battleIdSet.Length.ToString(); 

		//ターン数非表示
		gameObject.SetActive(false);
		if (Menu_PartyScript.IsEndless || GameResData.questData.isChocoboDungeon) {
			gobjBattleNumSet.SetActive(false);
			gobjBattleFloorLow.SetActive(true);
		} else if (GameResData.questData.isExa) {
			gobjBattleNumSet.SetActive(false);
			// The 16-unit raise is added to the position, so on iPhone5 it stacks on the offset
			// set above.
			Vector3 pos = gobjBattleTurnLow.transform.localPosition;
			pos.y += 16f;
			gobjBattleTurnLow.transform.localPosition = pos;
			gobjBattleFloorLow.SetActive(false);
			gobjBattleLine.SetActive(false);
		} else {
			gobjBattleFloorLow.SetActive(false);
		}
	}

	private void Update() {
		if (!mIsActive)
			return;

		Animation anim = (Animation)gobjBase.GetComponent("Animation");
		//更新
		foreach (Transform tf in gobjBase.transform){
			// Only direct children of gobjBase are visited, and children without a UILabel are
			// skipped.
			UILabel label = ((Transform)tf).gameObject.GetComponent<UILabel>();
			if (label == null)
				continue;
			label.MarkAsChanged();
		}
		//アニメーションが終わったら終了処理
		if (!anim.isPlaying) {
			gameObject.SetActive(false);
			mIsActive = false;
		}
	}

	public void SetFirstBattle() {	//初期化
		gameObject.SetActive(true);
		// For Exa quests no animation plays and the stored battleTurn is not clamped.
		if (!GameResData.questData.isExa) {
			Animation anim = (Animation)gobjBase.GetComponent("Animation");
			anim.Play("BattleTurn");
			// A stored turn of zero or less is raised to 1 before it is displayed.
			if (QuestResData.battleTurn <= 0) {
				QuestResData.battleTurn = 1;
			}
		}
		mIsActive = true;
		mFirstInitialize = true;

		UpdateTurn();
	}
	public void SetChocoboInit() {	//初期化
		gameObject.SetActive(true);
		// mIsActive stays false, so Update never auto-hides the chocobo display.
		mIsActive = false;
		mFirstInitialize = true;
		
		UpdateTurn();
	}
	public void SetNextBattle(bool isBoss=false) {	//初期化
		if (GameResData.questData.isExa) {
			return;
		}

		// The first call after Initialize goes through SetFirstBattle instead, so the first battle
		// keeps mBattleNow without an increment.
		if (!mFirstInitialize) {
			SetFirstBattle();
			return;
		}

		gameObject.SetActive(true);
		if (Menu_PartyScript.IsEndless) {
			SetFloorNow();
		} else {
			if (GameResData.questData.isChocoboDungeon) {
				// The chocobo dungeon returns before the animation, so only its labels are
				// refreshed.
				SetChocoboNow();
				return;
			}

			// When isBoss is true the battle number is not advanced.
			if (!isBoss) {
				mBattleNow++;
			}
			SetBattleNow();
		}
		Animation anim = (Animation)gobjBase.GetComponent("Animation");
		anim.Play("BattleTurn");
		mIsActive = true;
	}

	public void UpdateFloor() {
		SetChocoboNow();
	}

	public void UpdateTurn() {
		int turn = QuestResData.battleTurn;
		// Zero is shown as 1, but a negative turn is shown unchanged.
		if (turn == 0) turn = 1;
		textTurnNum.text = turn.ToString();
	}

	private void SetBattleNow() {
		textBattleNow.text = mBattleNow.ToString();
		textBattleNowLow.text = mBattleNow.ToString();
	}
	private void SetFloorNow() {
		// The floor is n_block * 10 + n_floor + 1; for example, block 2 and floor 4 give 25. The
		// main label gets a suffix, and the low label shows the bare number.
		string str = (Menu_Endless.statusData.n_block * 10 + (Menu_Endless.statusData.n_floor + 1)).ToString();
		textEndlessFloor.text = str + "階";
		textEndlessFloorLow.text = str;
	}
	private void SetChocoboNow() {
		textBattleNow.text = mBattleNow.ToString();
		textBattleNowLow.text = mBattleNow.ToString();
		// The floor label comes from chocoboData.nowFloor, while the battle labels show
		// mBattleNow, which Initialize sets to 1 in the chocobo dungeon.
		textEndlessFloorLow.text = GameResData.chocoboData.nowFloor.ToString();
	}

	public bool IsActive() {
		return mIsActive;
	}

}
