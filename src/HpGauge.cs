/*
 * Animates a two-layer HP bar built from two UISliders: blue shows the current ratio and red
 * trails behind it. SetHpRatio snaps blue to a new ratio and holds red for a 65-frame wait; during
 * the wait Update recomputes a speed of one thirtieth of the red gap, and after it red moves that
 * much per frame. HealHpRaito instead raises blue frame by frame and drags red up with it.
 * HpController calls Initialize to set every value to full before the first ratio arrives.
 */
using UnityEngine;

public class HpGauge : MonoBehaviour 
{
	// 定数定義.
	private const int c_GaugeAnimFrame = 30;

	// パブリック.
	public GameObject gobjGaugeBlue;	// ゲージ（青）.
	public GameObject gobjGaugeRed;	// ゲージ（赤）.

	// プライベート.
	private float mGaugeOfsBlue;		// あるべきゲージ（青）.
	private float mGaugeDispBlue;		// 表示ゲージ（青）.
	private float mGaugeOfsRed;		// あるべきゲージ（赤）.
	private float mGaugeDispRed;		// 表示ゲージ（赤）.
	/// <summary>
	/// Counts down in Update; while it is positive, red stays still and mGaugeSpeed is recomputed.
	/// </summary>
	private int mGaugeWaitCnt;		// 赤ゲージ反映待ちカウンタ.
	/// <summary>
	/// Shared by both phases: HealHpRaito sets it for blue, and the wait overwrites it for red.
	/// </summary>
	private float mGaugeSpeed;			// 増減速度.

	/// <summary>.
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		mGaugeOfsBlue = 1.0f;
		mGaugeDispBlue = 1.0f;
		mGaugeOfsRed = 1.0f;
		mGaugeDispRed = 1.0f;
	}

	/// <summary>.
	/// 毎フレーム更新.
	/// </summary>
	private void Update ()
	{
		// 青ゲージ有効.
		if (gobjGaugeBlue.activeSelf && mGaugeDispBlue < mGaugeOfsBlue)
		{
			// ゲージ更新（回復）.
			mGaugeDispBlue += mGaugeSpeed;

			// 青ゲージ超過チェック.
			if (mGaugeDispBlue >= mGaugeOfsBlue)
			{
				mGaugeDispBlue = mGaugeOfsBlue;
			}

			// 赤ゲージも超えた場合.
			if (mGaugeDispRed < mGaugeDispBlue)
			{
				// If blue rises past red, red jumps with it, so red is never drawn below blue
				// while healing.
				mGaugeOfsRed = mGaugeDispRed = mGaugeDispBlue;
			}

			// ゲージ反映.
			UpdateGauge();
		}
		else
		{
			// 赤ゲージ反映前.
			if (mGaugeWaitCnt > 0)
			{
				// 赤ゲージ反映待ち.
				--mGaugeWaitCnt;

				// ゲージ増減量（青ゲージに合わせて）更新.
				mGaugeSpeed = Mathf.Abs(mGaugeDispRed - mGaugeOfsRed) / c_GaugeAnimFrame;
				if (mGaugeSpeed <= 0.0f)
				{
					// A minimum step keeps a zero gap from producing a zero speed.
					mGaugeSpeed = 0.001f;
				}
				return;
			}

			// 赤ゲージ有効.
			if (gobjGaugeRed.activeSelf)
			{
				// ゲージ表示合ってない.
				if (mGaugeDispRed != mGaugeOfsRed)
				{
					// まだ小さいか？.
					if (mGaugeDispRed < mGaugeOfsRed)
					{
						// ゲージ更新（回復）.
						mGaugeDispRed += mGaugeSpeed;

						// 赤ゲージ超過チェック.
						if (mGaugeDispRed >= mGaugeOfsRed)
						{
							mGaugeDispRed = mGaugeOfsRed;
						}

						// ゲージ反映.
						UpdateGauge();
					}

					// まだ大きいか？.
					if (mGaugeDispRed > mGaugeOfsRed)
					{
						// ゲージ更新（被ダメ）.
						mGaugeDispRed -= mGaugeSpeed;

						// 赤ゲージ超過チェック.
						if (mGaugeDispRed <= mGaugeOfsRed)
						{
							mGaugeDispRed = mGaugeOfsRed;
						}

						// ゲージ反映.
						UpdateGauge();
					}
				}
			}
		}
	}

	/// <summary>.
	/// ゲージ変更.
	/// </summary>
	/// <param name="ratio">割合.</param>
	/// <param name="isFast">高速反映（ダメージ時は不要.</param>
	public void SetHpRatio(float ratio, bool isFast = false)
	{
		// 被ダメ途中に被ダメされた場合.
		if (mGaugeDispBlue < mGaugeOfsBlue)
		{
			// If a heal animation is still running, red starts from the blue target that heal was
			// heading to.
			mGaugeDispRed = mGaugeOfsBlue;
		}

		mGaugeOfsRed = ratio;
		mGaugeOfsBlue = ratio;
		mGaugeDispBlue = ratio;
		if (isFast)
		{
			// Fast mode skips the trail: red matches the new ratio at once.
			mGaugeDispRed = mGaugeOfsRed;
		}
		// The wait also restarts when HP only rises through this path.
		mGaugeWaitCnt = 65;

		// ゲージ反映.
		UpdateGauge();
	}

	/// <summary>.
	/// 回復のゲージ反映.
	/// ※被ダメ途中の回復は対応してないので注意.
	/// </summary>
	/// <param name="ratio">ゲージ割合（０〜１）.</param>
	public void HealHpRaito(float ratio)
	{
		mGaugeOfsBlue = ratio;
		// No wait, so after blue catches up, red adjusts without a delay.
		mGaugeWaitCnt = 0;	// すぐに反映開始する.
		// ゲージ増減量（青ゲージに合わせて）更新.
		mGaugeSpeed = Mathf.Abs(mGaugeDispBlue - mGaugeOfsBlue) / c_GaugeAnimFrame;
		if (mGaugeSpeed <= 0.0f)
		{
			mGaugeSpeed = 0.001f;
		}

		// ゲージ反映.
		UpdateGauge();
	}

	/// <summary>.
	/// ゲージ反映処理.
	/// </summary>
	private void UpdateGauge()
	{
		// ※青ゲージは必ず有効だが、見た目は赤ゲージが有効とする.
		gobjGaugeBlue.GetComponent<UISlider>().sliderValue = mGaugeDispBlue;
		gobjGaugeRed.GetComponent<UISlider>().sliderValue = mGaugeDispRed;
	}
}
