/*
 * Shows one character's level and EXP gauge while chocobo EXP is added. Initialize copies the
 * player's level into chocoboData.baseLv. ExpUpdate adds fractional EXP each tick, and on every
 * level-up it commits the whole EXP gained to baseExp and raises baseLv. EndUpdate commits the
 * remainder. SetNextData recomputes the gauge range from MenuCommon for the current level and EXP.
 */
using UnityEngine;

public class ChocoboLvUp : MonoBehaviour {
	public GameObject gobjNowLv;
	public GameObject gobjLvUpAnime;
	public GameObject gobjLvUpEffect;
	public GameObject gobjExpGauge;

	private int mId;
	private float mGaugeOfs;
	private float mNowExp;
	private float mAddExp;
	private int mMaxExp;
	private int mRestExp;

	private bool mIsLvMax;

	public void Initialize(int id) {
		mId = id;
		mNowExp = 0.0f;
		mMaxExp = 100;
		mAddExp = 0.0f;

		GameResData.chocoboData.baseLv[mId] = GameResData.player[mId].lv;
		gobjLvUpAnime.SetActive(false);
		gobjLvUpEffect.SetActive(false);
		SetNextData();
		mIsLvMax = false;
	}

	public void SetBaseData() {
		//アニメ終了
		gobjLvUpAnime.SetActive(false);
		gobjLvUpEffect.SetActive(false);
		mAddExp = 0.0f;
		SetNextData();
	}

	private void SetNextData() {
		//データ引き継ぎ
		gobjNowLv.GetComponent<UILabel>().text = "LV " + GameResData.chocoboData.baseLv[mId];
		u_character memo = ChocoboCommon.PartyData[mId].Memoria;
		memo.Lv = GameResData.chocoboData.baseLv[mId];
		memo.Exp = GameResData.chocoboData.baseExp[mId];
		mMaxExp = MenuCommon.NeedChocoboExp(memo);
		mRestExp = MenuCommon.RestChocoboExp(memo);
		// A remaining EXP of 0 means max level; the gauge is pinned full at 1/1 and ExpUpdate
		// ignores further EXP.
		if (mRestExp == 0) {
			mIsLvMax = true;
		}
		// For example, needing 200 with 50 remaining gives 150, which fills the gauge to 0.75.
		mNowExp = mMaxExp - mRestExp;
		if (mIsLvMax) {
			mNowExp = 1;
			mRestExp = 1;
			mMaxExp = 1;
		}
		UpdateGauge();
	}

	public void ExpUpdate(float exp) {
		if (mIsLvMax)
			return;
		mNowExp += exp;
		mAddExp += exp;	//経験値は内部上は小数も加算
		if (mNowExp >= mMaxExp) {
			// Overflow carries into the next level; for example, max 100, now 95 and +10 leave 5.
			// At most one level is gained per call.
			mNowExp -= mMaxExp;

			GameResData.chocoboData.baseExp[mId] += Mathf.FloorToInt(mAddExp);
			// Only the whole part is committed; 37.4 adds 37 and keeps 0.4.
			mAddExp %= 1.0f;   //生成経験値の小数点以下はを残しておく
			GameResData.chocoboData.baseLv[mId] ++;
			gobjLvUpAnime.SetActive(true);
			gobjLvUpEffect.SetActive(true);

			SetNextData();

		}
		UpdateGauge();

	}
	public void EndUpdate() {
		//最後のレベルアップ後の経験値も引き継ぐ（小数の誤差は丸める）
		GameResData.chocoboData.baseExp[mId] += Mathf.RoundToInt(mAddExp);
		SetNextData();
	}

	private void UpdateGauge() {
		mGaugeOfs = (float)mNowExp / (float)mMaxExp;
		gobjExpGauge.GetComponent<UISprite>().fillAmount = mGaugeOfs;
	}
}
