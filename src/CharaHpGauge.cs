/*
 * Animates an HP bar's fill toward a target HP over c_GaugeFrame Update calls. Initialize or
 * MorphInitialize sets the max and the target. SetHp then sets a new target and a per-frame step,
 * and Update moves mDispHp toward it, writing the ratio into the sprite's fillAmount. After End,
 * the next time a drop finishes the bar waits c_GaugeEndWait frames and then hides itself.
 */
using UnityEngine;

/// <summary>
/// Chara hp gauge.
/// </summary>
public class CharaHpGauge : MonoBehaviour {
	private const int c_GaugeFrame = 10;
	private const int c_GaugeEndWait = 12;

	public GameObject gobjGauge;
	public UISprite sprDamageType;

	private int mMaxHp;
	private int mNowHp;
	private float mDispHp;
	private float mGaugeSpeed;
	private float	mGaugeOfs;
	private bool mIsEnd;
	private int mEndCnt;

	private bool mIsDamage;

	public void Initialize(int maxHp, int nowHp, Define.eDamageType damageType) {
		gameObject.SetActive(true);
		// The fill is drawn full whatever nowHp is, and it stays that way until SetHp sets a
		// different target.
		mDispHp = mNowHp = nowHp;
		mMaxHp = maxHp;
		SetHpRatio(1.0f);
		mIsEnd = false;
		mIsDamage = false;
		mEndCnt = 0;

		if (damageType == Define.eDamageType.normal) {
			sprDamageType.spriteName = "Action_Attack_on";
		} else {
			sprDamageType.spriteName = "Action_Magic_on";
		}

		UpdateGaugeSprite();
	}

	public void MorphInitialize(int maxHp, int nowHp, Define.eDamageType damageType) {
		gameObject.SetActive(true);
		// The previous mDispHp, fill and step are kept, so the bar is not reset by a morph.
		mNowHp = nowHp;
		mMaxHp = maxHp;
		mIsEnd = false;
		mIsDamage = false;
		mEndCnt = 0;
		
		if (damageType == Define.eDamageType.normal) {
			sprDamageType.spriteName = "Action_Attack_on";
		} else {
			sprDamageType.spriteName = "Action_Magic_on";
		}
		UpdateGaugeSprite();
	}

	private void Update() {
		//未入場状態は制御しない
		if (!gameObject.activeSelf)
			return;

		// The comparison truncates mDispHp to an int, so movement stops once its integer part
		// equals the target.
		if (mNowHp != (int)mDispHp) {
			//ゲージを減少させる
			if (mNowHp < (int)mDispHp) {
				mDispHp -= mGaugeSpeed;
				// Any overshoot is snapped to the target. For example, a drop from 100 to 37 uses
				// a step of 6.3, and after 10 frames the display reads 37.
				if (mNowHp >= (int)mDispHp) {
					mDispHp = mNowHp;
					if (mIsEnd) {
						// The hide countdown is armed only when a drop finishes after End was
						// called.
						mEndCnt = c_GaugeEndWait;
						mIsEnd = false;
					}
				}
			}
			
			//ゲージを増加させる
			if (mNowHp > (int)mDispHp) {
				mDispHp += mGaugeSpeed;
				if (mNowHp <= (int)mDispHp) {
					mDispHp = mNowHp;
				}
			}
			
			SetHpRatio((float)mDispHp / (float)mMaxHp);
			UpdateGaugeSprite();
		}
		
		//ゲージ上限制御
		UpdateGauge();

		if (mEndCnt > 0) {
			mEndCnt--;
			if (mEndCnt == 0) {
				mIsDamage = false;
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 戦闘終了時呼び出し.
	/// </summary>
	public void End() {
		mIsEnd = true;
	}

	public void SetHp(int nowHp) {
		if (mMaxHp <= 0)
			return;
		// A full-to-full update is skipped, so IsHpMax keeps returning true.
		if (mDispHp == (float)mMaxHp && nowHp == mMaxHp)
			return;

		mNowHp = nowHp;
		// The step is measured from the current display, so a new hit during an animation restarts
		// the 10-frame move from wherever the bar is.
		mGaugeSpeed = Mathf.Abs(mNowHp - mDispHp) / (float)c_GaugeFrame;
		SetHpRatio((float)mDispHp / (float)mMaxHp);
		UpdateGaugeSprite();
		
		mIsDamage = true;

		//人ゲージは最後は画面から消えるので、そこで調整
		if (mDispHp == 0.0f && nowHp == 0) {
			gameObject.SetActive(false);
		}
	}

	private void SetHpRatio(float ratio) {
		mGaugeOfs = ratio;
		UpdateGauge();
		UpdateGaugeSprite();
	}

	private void UpdateGauge() {
		gobjGauge.GetComponent<UISprite>().fillAmount = mGaugeOfs;
	}

	public bool IsHpMax() {
		if (!mIsDamage) return true;

		return false;
	}

	private void UpdateGaugeSprite() {
		if (mDispHp == (float)mMaxHp) {
			gobjGauge.GetComponent<UISprite>().spriteName = "Bat_HpFull_Mon";
		} else {
			gobjGauge.GetComponent<UISprite>().spriteName = "Bat_HpGauge_Mon";
		}
	}
}
