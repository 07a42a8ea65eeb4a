/*
 * Shows a fill ratio by scaling a sprite along one axis, either at once or through a scale tween.
 * Each setter first reads the sprite's current size along that axis and divides it by
 * fullGaugeLength to get spriteLengthRatio. It then turns the clamped ratio into a target scale of
 * ratio / spriteLengthRatio. isNGUIErrorObject marks a gauge that should be empty: LateUpdate
 * hides the sprite while that flag is set or the scale on the gauge axis is 0, and otherwise shows
 * it and clears the flag. The getters read the scale back and report 0 whenever the sprite is
 * inactive.
 */
using UnityEngine;

/// <summary>
/// ゲージ画像の制御
/// </summary>
public class SimpleGauge : MonoBehaviour {

	public enum GaugeDir {
		Horizontal = 0,	// 横の長さ.
		Vertical,		// 縦の長さ.
	}

	public UISprite gaugeSprite;				// ゲージIMAGE側が影響を受けるのでUIPanelは推奨しない
	public float fullGaugeLength;				// ゲージ切れ切れの長さ
	public GaugeDir gaugeDirect;				// ゲージの位置.
	public GameObject eventReceiver = null;		// アニメーションの招待後の遅延処理
	public string callWhenFinished;
	/// <summary>
	/// This near-zero duration lets skipAnimation jump to the final scale through a fresh tween
	/// that carries the receiver and method name.
	/// </summary>
	public static readonly float SkipNeedTime = 0.001f;			// ゲージ完了アニメーションにかける時間.
	public static readonly float MinimumScaleRate = 0.01f;		// ゲージを0％の際のスケール設定量

	private float spriteDefaultLength;			// スプライトのデフォルトの長さ.
	private float spriteLengthRatio;			// スプライトを検査して正規化した実際のゲージの長さ.
	//ゲージアニメーション関係.
	private TweenScale tweenObject;
	private Vector3 finishTweenScaleSize;		// アニメーションターゲット時のスケール量
	/// <summary>
	/// Once set, this flag stays set through LateUpdate until a setter clears it.
	/// </summary>
	private bool isNGUIErrorObject;				// NGUIの不具合で0の場合は非表示.

	
	private void Awake () {
	}

	private void Start () {
	}

	/// <summary>
	/// A pivot centred on the gauge axis is rejected with a warning and false, which leaves
	/// spriteDefaultLength and spriteLengthRatio at their previous values; callers ignore the
	/// result. An edge pivot keeps one end fixed while the scale changes.
	/// </summary>
	private bool Initialize() {
		// スプライトの長さを見る.
		if (gaugeDirect == GaugeDir.Horizontal) {
			switch (gaugeSprite.pivot) {
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				Utility.LogWarning ("横伸びゲージなのでPivotは左右にしてね.");
				return false;
			default:
				spriteDefaultLength = gaugeSprite.relativeSize.x;
				break;
			}
		} else {
			switch (gaugeSprite.pivot) {
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
				Utility.LogWarning ("縦伸びゲージなのでPivotは上下にしてね.");
				return false;
			default:
				spriteDefaultLength = gaugeSprite.relativeSize.y;
				break;
			}
		}
		//ゲージの長さを正規化する 10(それ以上は200とか:Max)
		spriteLengthRatio = spriteDefaultLength / fullGaugeLength;
		// A zero-size sprite gives a ratio of 0, so the gauge is flagged and hidden straight away.
		if (0.0f == spriteLengthRatio) {
			this.isNGUIErrorObject = true;
			gaugeSprite.gameObject.SetActive (false);
		}

		return true;
	}
	
	// Update is called once per frame
	private void LateUpdate () {
		// NGUIの仕様だとAnchorの関係や反転座標がバグる0指定は消す
		if (gaugeDirect == GaugeDir.Horizontal) {
			if (0.0f == gaugeSprite.transform.localScale.x || true == this.isNGUIErrorObject) {
				this.isNGUIErrorObject = true;
				gaugeSprite.gameObject.SetActive (false);
			} else {
				gaugeSprite.gameObject.SetActive (true);
				this.isNGUIErrorObject = false;
			}
		} else {
			if (0.0f == gaugeSprite.transform.localScale.y || true == this.isNGUIErrorObject) {
				this.isNGUIErrorObject = true;
				gaugeSprite.gameObject.SetActive (false);
			} else {
				gaugeSprite.gameObject.SetActive (true);
				this.isNGUIErrorObject = false;
			}
		}
	}
	
	/// <summary>
	/// 即時ゲージ設定
	/// </summary>
	public void setGauge(float ratio, float duration = 0.0f, float delay = 0.0f) {
		Initialize ();
		// The ratio is clamped to 0..1. With a spriteLengthRatio of 0.5, a ratio of 0.3 gives a
		// target scale of 0.6.
		ratio = Mathf.Max (0.0f, Mathf.Min (1.0f, ratio));


			// 割合からアニメーションターゲットのX座標を算出.
			float animScale = ratio / spriteLengthRatio;
			// A zero target flags the gauge only when it is applied instantly. During a tween the
			// flag stays clear, and LateUpdate hides the sprite once the tweened scale reaches 0.
			if (0.0f == animScale && duration == 0.0f) {
				this.isNGUIErrorObject = true;
			} else {
				gaugeSprite.gameObject.SetActive (true);
				this.isNGUIErrorObject = false;
			}
			// アニメーションターゲットを取得.
			Vector3 targetScale = gaugeSprite.gameObject.transform.localScale;
			Vector3 animTargetScale;
			if (gaugeDirect == GaugeDir.Horizontal) {
				// 横移動.
				animTargetScale = new Vector3 (animScale, targetScale.y, targetScale.z);
			} else {
				// 縦移動.
				animTargetScale = new Vector3 (targetScale.x, animScale, targetScale.z);
			}
			// アニメーションする.
			if (duration == 0.0f) {
				// アニメーションしない.
				if (this.isNGUIErrorObject) {
					gaugeSprite.gameObject.SetActive (false);
				} else {
					gaugeSprite.gameObject.transform.localScale = animTargetScale;
				}
				// コールバック投げて終了.
				if (null != eventReceiver && !string.IsNullOrEmpty (callWhenFinished)) {
					// With no tween, the finish message is sent immediately and passes this gauge
					// as its argument.
					eventReceiver.SendMessage (callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
				}
				tweenObject = null;
			} else {
				// アニメーションする.
				tweenObject = TweenScale.Begin( gaugeSprite.gameObject, duration, animTargetScale);
				tweenObject.delay = delay;
				if (null != eventReceiver && !string.IsNullOrEmpty (callWhenFinished)) {
					tweenObject.eventReceiver = eventReceiver;
					tweenObject.callWhenFinished = callWhenFinished;
				}
				// コールバック作る.
				tweenObject.onFinished = onFinishedAnimation;
				finishTweenScaleSize = animTargetScale;
			}
	}

	/// <summary>
	/// ゲージを指定した数値から指定した数値までアニメーションさせます.
	/// イベントレシーバを登録していた場合は、終了時にそのメソッドをコールします.
	/// もし前にアニメーション中であった場合は、問答無用で割り込みます.
	/// </summary>
	public void setGauge(float from_ratio, float to_ratio, float duration, float delay) {
		Initialize ();
		from_ratio = Mathf.Max (0.0f, Mathf.Min (1.0f, from_ratio));


		// 割合からアニメーションターゲットのScale量を算出.
		float animScale = from_ratio / spriteLengthRatio;
		// Starting from 0 is nudged to MinimumScaleRate and flagged. The setGauge call below
		// recomputes the flag for the end ratio, so a tween from 0 to 0.5 starts at 0.01 with the
		// sprite shown.
		if (0.0f == animScale) {
			this.isNGUIErrorObject = true;
			animScale = MinimumScaleRate;
		} else {
			gaugeSprite.gameObject.SetActive (true);
			this.isNGUIErrorObject = false;
		}
		// アニメーションターゲットを取得.
		Vector3 targetScale = gaugeSprite.gameObject.transform.localScale;
		if (gaugeDirect == GaugeDir.Horizontal) {
			// 横移動.
			gaugeSprite.gameObject.transform.localScale = new Vector3 (animScale, targetScale.y, targetScale.z);
		} else {
			// 縦移動.
			gaugeSprite.gameObject.transform.localScale = new Vector3 (targetScale.x, animScale, targetScale.z);
		}
		
		// The start scale is written first because the tween set up here begins from the object's
		// current scale.
		setGauge (to_ratio, duration, delay);
	}

	/// <summary>
	/// CallBack無しゲージアニメ
	/// </summary>
	public void setGaugeNonCallback(float ratio, float duration = 0.0f, float delay = 0.0f) {
		Initialize ();
		ratio = Mathf.Max (0.0f, Mathf.Min (1.0f, ratio));


		// 割合からアニメーションターゲットのX座標を算出.
		float animScale = ratio / spriteLengthRatio;
		// Unlike setGauge, a ratio of 0 flags the gauge even when tweening, so LateUpdate hides
		// the sprite on the next frame. No finish message or onFinished hook is attached here.
		if (0.0f == animScale || 0.0f == ratio) {
			this.isNGUIErrorObject = true;
		} else {
			gaugeSprite.gameObject.SetActive (true);
			this.isNGUIErrorObject = false;
		}
		// アニメーションターゲットを取得.
		Vector3 targetScale = gaugeSprite.gameObject.transform.localScale;
		Vector3 animTargetScale;
		if (gaugeDirect == GaugeDir.Horizontal) {
			// 横移動.
			animTargetScale = new Vector3 (animScale, targetScale.y, targetScale.z);
		} else {
			// 縦移動.
			animTargetScale = new Vector3 (targetScale.x, animScale, targetScale.z);
		}
		// アニメーションする.
		if (duration == 0.0f) {
			// アニメーションしない.
			if (this.isNGUIErrorObject) {
				gaugeSprite.gameObject.SetActive (false);
			} else {
				gaugeSprite.gameObject.transform.localScale = animTargetScale;
			}

		} else {
			// アニメーションする.
			tweenObject = TweenScale.Begin( gaugeSprite.gameObject, duration, animTargetScale);
			tweenObject.delay = delay;
			// アニメーションの最終サイズを覚えておく.
			finishTweenScaleSize = animTargetScale;
		}
	}

	/// <summary>
	/// アニメーションを強制終了させます.
	/// </summary>
	public void skipAnimation() {
		if (null != tweenObject) {
			// The new tween gets the receiver and method name but not onFinishedAnimation, so
			// tweenObject is cleared here instead.
			TweenScale newTweenObject = TweenScale.Begin (gaugeSprite.gameObject, SkipNeedTime, finishTweenScaleSize);
			newTweenObject.eventReceiver = eventReceiver;
			newTweenObject.callWhenFinished = callWhenFinished;
			tweenObject = null;
		}
	}

	/// <summary>
	/// アニメーションを終了後の処理.
	/// </summary>
	private void onFinishedAnimation(UITweener tween) {
		tweenObject = null;

		// Hides a gauge whose target was flagged as empty once its tween has ended.
		if(this.isNGUIErrorObject)
		{
			gaugeSprite.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// ゲージの長さを取得します.
	/// </summary>
	public float getGaugeLength() {
		float gaugeLength = 0.0f;
		
		// 非表示かチェック.
		if (gaugeSprite.gameObject.activeSelf)
		{
			// 表示してるのでいつもの処理.
			// 現在のゲージの長さを取得する.
			// NGUIを使ったゲージの長さを取得する.
			if (gaugeDirect == GaugeDir.Horizontal) {
				Vector3 gaugeScale =gaugeSprite.gameObject.transform.localScale;
				// This returns the raw scale on the gauge axis, not a ratio.
				gaugeLength = gaugeScale.x;
			} else {
				gaugeLength = gaugeSprite.gameObject.transform.localScale.y;
			}
		}
		else
		{
			// もし非表示だったら、0になってたりするので、0扱いで良い
			gaugeLength = 0.0f;
		}
		
		return gaugeLength;
	}

	/// <summary>
	/// ゲージのの長さを割合で取得します.
	/// それはfullGaugeLengthを割合に変換した時の値です.
	/// 0.0fから1.0fの間になります.
	/// </summary>
	public float getGaugeLengthRatio() {
		// Because the setters use scale = ratio / spriteLengthRatio, this works out to the set
		// ratio divided by spriteDefaultLength. For example, ratio 0.4 with a default length of 1
		// reads back as 0.4.
		float gaugeLengthRatio = 1.0f;
		
		// 非表示かチェック.
		if (gaugeSprite.gameObject.activeSelf)
		{
			// 表示してるのでいつもの処理.
			// 現在のゲージの長さを取得する.
			// NGUIを使ったゲージの長さを取得する.
			if (gaugeDirect == GaugeDir.Horizontal) {
				Vector3 gaugeScale = gaugeSprite.gameObject.transform.localScale;
				gaugeLengthRatio = gaugeScale.x / fullGaugeLength;
			} else {
				gaugeLengthRatio = gaugeSprite.gameObject.transform.localScale.y / fullGaugeLength;
			}
		}
		else
		{
			// もし非表示だったら、0になってたりするので、0扱いで良い
			gaugeLengthRatio = 0.0f;
		}
		
		return gaugeLengthRatio;
	}

}
