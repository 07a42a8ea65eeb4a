/*
 * Draws HP as a row of digit sprites and counts the shown value mDispHp toward the target mNowHp
 * in about 15 steps. SetHpNum sets the target and per-frame step, Update advances the shown value,
 * and UpdateHpNum fills sprites from the least significant digit and hides leading zeros. Digits
 * are white, or the over color while shown HP exceeds max, and turn red for a short timer after
 * SetDamageColor.
 */
using UnityEngine;

public class HpNumber : MonoBehaviour 
{
	// 定数定義.
	private const int c_animeFrame = 15;    // HP減少倍速.
	
	// パブリック.
	public UISprite[] gobjHpNumber;			// HP表示用画像.
	public Color c_OverColor = new Color(0.0f, 1.0f, 0.2156863f);		// 上限以上回復色. 
    public Color c_SlipColor = new Color(0.2156863f, 0.0f,0.0f);		// スリップダメージ色. 
	// プライベート.
	private int mMaxHp;
	private int mNowHp;
	/// <summary>
	/// The value currently drawn; it lags mNowHp while counting.
	/// </summary>
	private int mDispHp;
	private int mSubNum;
	/// <summary>
	/// Red-color timer in 60-per-second units; while it is above 0, UpdateHpNum leaves the colors
	/// alone.
	/// </summary>
	private float mColorCnt;

	/// <summary>.
	/// 初期化.
	/// </summary>
	public void Initialize(int maxHp)
	{
		mMaxHp = maxHp;

		foreach (UISprite num in gobjHpNumber)
		{
			num.spriteName = "Bat_HpNum_00";
		}

		mColorCnt = 0;
	}

	/// <summary>.
	/// 毎フレーム更新.
	/// </summary>
	private void Update()
	{
		if (mColorCnt > 0)
		{
			// Scaling by deltaTime × 60 makes 15 units last about a quarter second at any frame
			// rate.
			mColorCnt -= Time.deltaTime * 60;
			if (mColorCnt < 0)
			{
				mColorCnt = 0;

				// When the timer runs out, the white or over color is restored.
				SetColor();
			}
		}

		// 表示と差異はないか？.
		if (mNowHp == mDispHp)
		{
			return;
		}

		// 減少.
		if (mNowHp < mDispHp)
		{
			mDispHp -= mSubNum;
			// 超えない.
			if (mNowHp > mDispHp)
			{
				mDispHp = mNowHp;
			}
			UpdateHpNum(mDispHp);
		}
		else
		{
			if (mNowHp > mDispHp)
			{
				mDispHp += mSubNum;
				// 超えない.
				if (mNowHp < mDispHp)
				{
					mDispHp = mNowHp;
				}
				UpdateHpNum(mDispHp);
			}
		}
	}

	/// <summary>.
	/// HP変更.
	/// </summary>
	/// <param name="hp">現在のHP.</param>
	/// <param name="maxHp">MaxHP.-1の場合は更新しない.</param>
	public void SetHpNum(int hp, int maxHp = -1)
	{
		// MAXの設定が要求されていた場合.
		if (maxHp != -1)
		{
			mMaxHp = maxHp;
		}

		mNowHp = hp;
		// 表示HPとの差異から減算値を取得する.
		mSubNum = Mathf.Abs(mNowHp - mDispHp) / c_animeFrame + 1;
		if (mSubNum < 1)
		{
			mSubNum = 1;
		}

		SetColor();
	}

	/// <summary>.
	/// 数字を更新.
	/// </summary>
	public void UpdateHpNum(int hp)
	{
		bool saiKyu = true;

		foreach (UISprite num in gobjHpNumber)
		{
			// Sprites run from the least significant digit: 305 fills 5, 0, 3 and hides the rest.
			// The first sprite is always shown, so 0 still draws one digit.
			int minus = hp % 10;

			if (hp == 0 && saiKyu == false)
			{
				num.gameObject.SetActive(false);
				continue;
			}
			else
			{
				num.gameObject.SetActive(true);
			}

			num.spriteName = "Bat_HpNum_" + minus.ToString("00");
			hp /= 10;
			saiKyu = false;

			// 赤ではない.
			if (mColorCnt <= 0)
			{
				// Colors are set only while the red timer is idle.
				if (mDispHp > mMaxHp)
				{
					num.color = c_OverColor;
				}
				else
				{
					num.color = Color.white;
				}
			}
		}
	}

	/// <summary>.
	/// ダメージ色設定.
	/// </summary>
	public void SetDamageColor()
	{
		foreach (UISprite num in gobjHpNumber)
		{
			if (!num.gameObject.activeSelf)
			{
				continue;
			}

			num.color = Color.red;
		}

		// Starts the red timer at 15.
		mColorCnt = c_animeFrame;
	}

	/// <summary>.
	/// 色設定.
	/// </summary>
	private void SetColor()
	{
		foreach (UISprite num in gobjHpNumber)
		{
			if (!num.gameObject.activeSelf)
			{
				continue;
			}

			if (mDispHp > mMaxHp)
			{
				num.color = c_OverColor;
			}
			else
			{
				num.color = Color.white;
			}
		}
	}

	/// <summary>.
	/// 上限以上回復ラッピング.
	/// </summary>
	/// <returns><c>true</c> if this instance is over hp; otherwise, <c>false</c>.</returns>
	public bool IsOverHp()
	{
		return mDispHp > mMaxHp;
	}
}
