/*
 * Cycles eventLabel through StringList in a loop: fade in over fadeTime frames, hold for dispTime
 * frames counted in Update, fade out, then move to the next string, wrapping at the end.
 * TweenAlpha finish callbacks, named by string, drive each step. A single string is shown at full
 * alpha with no tweens, and an empty list does nothing.
 */
using System.Collections.Generic;

public class EventNewsString : UnityEngine.MonoBehaviour
{
	public UILabel eventLabel;

	public int dispTime = 120;

	public int fadeTime = 30;

	private int dispIndex;

	private int dispCount;

	private bool isCountEnable;

	private List<string> stringList = new List<string>();

	public List<string> StringList
	{
		get
		{
			return this.stringList;
		}
		set
		{
			this.stringList = value;
		}
	}

	public void startAnimation()
	{
		if (this.eventLabel != null && this.stringList.Count > 1)
		{
			this.eventLabel.alpha = 0f;
			this.eventLabel.text = this.stringList[this.dispIndex];
			// fadeTime is in frames at 60 per second: the default 30 gives a 0.5 second tween.
			TweenAlpha tweenAlpha = TweenAlpha.Begin(this.eventLabel.gameObject, (float)this.fadeTime / 60f, 1f);
			tweenAlpha.eventReceiver = base.gameObject;
			tweenAlpha.callWhenFinished = "finishFadein";
			// Counting stays off until finishFadein runs, so the hold starts only after the
			// fade-in completes.
			this.isCountEnable = false;
		}
		else if (this.stringList.Count > 0)
		{
			this.eventLabel.alpha = 1f;
			this.eventLabel.text = this.stringList[0];
		}
	}

	private void finishFadein()
	{
		this.isCountEnable = true;
		this.dispCount = 0;
	}

	private void finishFadeout()
	{
		this.dispIndex++;
		if (this.stringList.Count <= this.dispIndex)
		{
			this.dispIndex = 0;
		}
		this.startAnimation();
	}

	private void Update()
	{
		if (this.isCountEnable)
		{
			// The hold counts frames: 120 lasts two seconds at 60 fps and longer at lower frame
			// rates.
			this.dispCount++;
			if (this.dispCount >= this.dispTime)
			{
				this.isCountEnable = false;
				TweenAlpha tweenAlpha = TweenAlpha.Begin(this.eventLabel.gameObject, (float)this.fadeTime / 60f, 0f);
				tweenAlpha.eventReceiver = base.gameObject;
				tweenAlpha.callWhenFinished = "finishFadeout";
			}
		}
	}
}
