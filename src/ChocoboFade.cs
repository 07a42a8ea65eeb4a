/*
 * Fades a black mask for the map through a small state machine. InitFadeIn and InitFadeOut set the
 * starting alpha and a wait state. FadeInStart and FadeOutStrat reset the timer and begin. Update
 * moves the alpha only during a fade and sets the end state when it finishes. Callers poll GetStat
 * to know when a fade is done.
 */
using UnityEngine;

/// <summary>
/// マップのフェード（黒マスクのアルファを時間で変える）
/// </summary>
public class ChocoboFade : MonoBehaviour
{
	public enum FadeStat
	{
		none,
		in_wait,		//!< フェードイン待ち（真っ黒）
		fade_in,		//!< フェードイン中
		in_end,			//!< フェードイン終了（透明）
		out_wait,		//!< フェードアウト待ち（透明）
		fade_out,		//!< フェードアウト中
		out_end			//!< フェードアウト終了（真っ黒）
	}

	public UISprite fadeMask;
	public float fadeTime = 0.5f;

	private FadeStat stat = FadeStat.none;
	private float elapsed;

	public FadeStat GetStat
	{
		get { return stat; }
	}

	public void InitFadeIn()
	{
		SetAlpha(1f);
		stat = FadeStat.in_wait;
	}

	public void FadeInStart()
	{
		elapsed = 0f;
		stat = FadeStat.fade_in;
	}

	public void InitFadeOut()
	{
		SetAlpha(0f);
		stat = FadeStat.out_wait;
	}

	public void FadeOutStrat()
	{
		elapsed = 0f;
		stat = FadeStat.fade_out;
		// InitFadeOut hid the mask at alpha 0, so it is shown again before the fade begins.
		fadeMask.gameObject.SetActive(true);
	}

	void Update()
	{
		if (stat != FadeStat.fade_in && stat != FadeStat.fade_out) return;

		elapsed += Time.deltaTime;
		// A fadeTime of zero or less completes in one frame. Example: 0.25s elapsed of 0.5s gives
		// rate 0.5.
		float rate = fadeTime > 0f ? Mathf.Clamp01(elapsed / fadeTime) : 1f;
		if (stat == FadeStat.fade_in)
		{
			SetAlpha(1f - rate);
			// The end state is set only once the rate reaches 1, so the waiting code sees a fully
			// clear mask.
			if (rate >= 1f) stat = FadeStat.in_end;
		}
		else
		{
			SetAlpha(rate);
			if (rate >= 1f) stat = FadeStat.out_end;
		}
	}

	private void SetAlpha(float alpha)
	{
		fadeMask.alpha = alpha;
		// 透明なときはマスクを消してタップを通す
		fadeMask.gameObject.SetActive(alpha > 0f);
	}
}
