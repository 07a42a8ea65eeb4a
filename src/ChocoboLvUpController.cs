/*
 * Runs the post-battle EXP count-up across the ChocoboLvUp children. Initialize enables and
 * positions one child per enabled player, matching child index to player index. SetBaseData starts
 * a run that waits, then spreads getExp evenly over 90 Update calls, and finally calls EndUpdate
 * on each active child.
 */
using UnityEngine;

public class ChocoboLvUpController : MonoBehaviour {
	public GameObject[] gobjLvUpObjects;

	private bool mIsExpUpdate;
	private float mUpdateWait;
	private float mSetExp;
	private float mUpdateExp;
	private int mUpdateCnt;

	private void Start() {

	}

	public void Initialize() {
		gameObject.transform.localPosition = new Vector3(-40, 0, 0);
		for (int i = 0; i < gobjLvUpObjects.Length; i++) {
			if (!GameResData.player[i].enable) {
				gobjLvUpObjects[i].SetActive(false);
			} else {
				gobjLvUpObjects[i].SetActive(true);
				gobjLvUpObjects[i].GetComponent<ChocoboLvUp>().Initialize(i);
				gobjLvUpObjects[i].transform.localPosition = new Vector3(PlayerCharaController.charaDefaultPos[i, 0], PlayerCharaController.charaDefaultPos[i, 1], 0);
			}
		}
	}

	private void Update() {
		if (!mIsExpUpdate)
			return;


		if (mUpdateWait > 0) {
			// The wait is counted in 60ths of a second, so 30 is about half a second.
			mUpdateWait -= Time.deltaTime * 60;
			return;
		}


		for (int i = 0; i < gobjLvUpObjects.Length; i++) {
			if (!gobjLvUpObjects[i].activeSelf)
				continue;
			gobjLvUpObjects[i].GetComponent<ChocoboLvUp>().ExpUpdate(mUpdateExp);
		}
		// Each Update call after the wait spends one of the 90 ticks.
		mUpdateCnt--;

		if (mUpdateCnt <= 0) {
			mUpdateCnt = 0;
			mIsExpUpdate = false;
		
			for (int i = 0; i < gobjLvUpObjects.Length; i++) {
				if (!gobjLvUpObjects[i].activeSelf)
					continue;
				gobjLvUpObjects[i].GetComponent<ChocoboLvUp>().EndUpdate();
			}
		}
	}

	public void SetBaseData() {
		for (int i = 0; i < gobjLvUpObjects.Length; i++) {
			if (!gobjLvUpObjects[i].activeSelf)
				continue;
			gobjLvUpObjects[i].GetComponent<ChocoboLvUp>().SetBaseData();
		}

		mIsExpUpdate = true;
		mUpdateWait = 30;
		mSetExp = GameResData.chocoboData.getExp;
		mUpdateCnt = 90;
		// For example, a getExp of 450 gives 5 per call over 90 calls.
		mUpdateExp = mSetExp / mUpdateCnt;
	}

	public bool IsActiveUpdate() {
		return mIsExpUpdate;
	}
}
