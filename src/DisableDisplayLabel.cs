/*
 * Shows a reason text on a label for a limited time: startDisableDisplay fades the label in, the
 * tween's finish callback starts a frame count, and Update fades the label out once dispTime
 * frames have passed.
 */
using UnityEngine;

public class DisableDisplayLabel : MonoBehaviour {
	public bool isEnabled;
	public UILabel label;
	public string reason;

	private bool isDisplay;
	private int dispCount = 0;
	public int dispTime = 120;
	public int fadeTime = 30;

	public void startDisableDisplay() {
		if (this.isEnabled && this.label != null) {
			if (this.isDisplay) {
				this.label.text = this.reason;
				this.label.alpha = 1.0f;

				this.finishDisableDisplayFadein();
			} else {
				this.label.text = this.reason;
				this.label.alpha = 0.0f;
				this.label.gameObject.SetActive(true);
				// The fade lasts fadeTime/60 seconds, so the default 30 gives 0.5 seconds, and the
				// countdown starts only when this tween finishes.
				TweenAlpha ta = TweenAlpha.Begin(this.label.gameObject, (this.fadeTime / 60.0f), 1.0f);
				ta.eventReceiver = this.gameObject;
				ta.callWhenFinished = "finishDisableDisplayFadein";
			}
		}
	}

	private void finishDisableDisplayFadein() {
		this.isDisplay = true;
		this.dispCount = 0;
	}

	// Update is called once per frame
	void Update () {
		if (this.isEnabled && this.isDisplay) {
			this.dispCount++;
			if (this.dispCount >= this.dispTime) {
				this.isDisplay = false;
				TweenAlpha ta = TweenAlpha.Begin(this.label.gameObject, (this.fadeTime / 60.0f), 0.0f);
			}
		}
		else if (!this.isEnabled && this.isDisplay) {
			this.isDisplay = false;
			this.label.alpha = 0f;
			this.label.gameObject.SetActive(false);
		}
	}
}
