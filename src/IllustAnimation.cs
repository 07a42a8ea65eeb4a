/*
 * Plays one entrance for a UI sprite: it is placed at a start position, then tweened to a finish
 * position while its alpha fades from 0 to 1 over the same time. With a wait, startAnimation hides
 * the sprite, and Update counts the wait down in frames and then calls startAnimation again
 * without one.
 */
using UnityEngine;

public class IllustAnimation : MonoBehaviour
{
	private bool        isAnimWait = false;
	private int         animWaitCount = 0;
	private Vector3     startPosition;
	private Vector3     finishPosition;
	private float       animationTime;
	private TweenPosition tweenPos;
	private TweenAlpha tweenAlpha;

	public void Start()
	{
		if(!isAnimWait) {
			isAnimWait  = false;
			animWaitCount = 0;
		}
	}

	void Update()
	{
		if(isAnimWait) {
			GetComponent<UISprite>().alpha = 0.0f;
			--animWaitCount;
			// The wait is in frames, not seconds: a wait of 10 starts the tweens on the tenth
			// Update after the call.
			if(animWaitCount <= 0) {
				isAnimWait = false;
				startAnimation(startPosition, finishPosition, animationTime);
			}
		}
	}

	public void startAnimation(Vector3 pos_from, Vector3 pos_to, float anim_time, int wait = 0)
	{
		startPosition   = pos_from;
		finishPosition  = pos_to;
		animationTime   = anim_time;

		gameObject.transform.localPosition = pos_from;
		GetComponent<UISprite>().alpha = 0.0f;

		if(wait > 0) {
			isAnimWait  = true;
			animWaitCount = wait;
			GetComponent<UISprite>().enabled = false;
		} else {
			isAnimWait  = false;
			animWaitCount = 0;
			GetComponent<UISprite>().enabled = true;

			if(tweenPos != null) {
				tweenPos.enabled = false;
				tweenPos = null;
			}
			tweenPos = TweenPosition.Begin(gameObject, anim_time, finishPosition);
			tweenPos.eventReceiver = gameObject;
			// When the position tween ends it calls finishAnimation by name on this object, which
			// pins the exact finish position and full alpha.
			tweenPos.callWhenFinished = "finishAnimation";
			
			if(tweenAlpha != null) {
				tweenAlpha.enabled = false;
				tweenAlpha = null;
			}
			tweenAlpha = TweenAlpha.Begin(gameObject, anim_time, 1.0f);
		}
	}

	private void finishAnimation() {
		gameObject.transform.localPosition = finishPosition;
		GetComponent<UISprite>().alpha = 1.0f;
	}
}
