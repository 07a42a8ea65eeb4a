/*
 * Keeps a main-menu character's slot number and owned-character record. A touch on a slot that has
 * a record asks the main menu to play a random animation for that slot.
 */
using UnityEngine;

public class MainMenuCharacterScript : MonoBehaviour {

	int characterIndex;
	u_character characterStatus;

	/**
	 * キャラクターの位置番号.
	 */
	public int CharacterIndex {
		get { return characterIndex; }
		set { characterIndex = value; }
	}

	/**
	 * キャラクターの所持状況.
	 */
	public u_character CharacterStatus {
		get { return characterStatus; }
		set { characterStatus = value; }
	}

	/**
	 * Inspector から呼び出される
	 */
	void OnCharaTouch(){
		if (characterStatus != null) {
			// Random.Range with int arguments excludes the upper bound, so the cast gets one of
			// the enum values 0 to 3.
			int random = UnityEngine.Random.Range(0, 4);
			MainMenuScript.changeCharacterAnimation(this.characterIndex, (CharaMgr.eCharaStat)random);
		}
	}
}
