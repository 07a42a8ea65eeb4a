// NGUI replacement: zooms the orthographic size of the camera on the object.
using UnityEngine;

/// <summary>
/// Zooms its camera; with no camera it reads 0 and sets nothing, where NGUI throws.
/// </summary>
public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCam;

	public float orthoSize
	{
		get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam != null ? mCam.orthographicSize : 0f; }
		set { if (mCam == null) mCam = GetComponent<Camera>(); if (mCam != null) mCam.orthographicSize = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { orthoSize = Mathf.Lerp(from, to, factor); }

	public static TweenOrthoSize Begin(GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = Begin<TweenOrthoSize>(go, duration);
		comp.from = comp.orthoSize;
		comp.to = to;
		comp.FinishAtOnce();
		return comp;
	}
}
