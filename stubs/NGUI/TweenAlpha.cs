// NGUI replacement: fades the alpha of the panel on the object, else of the first widget on it or under it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	public float alpha
	{
		get { Find(); return mPanel != null ? mPanel.alpha : mWidget != null ? mWidget.alpha : 0f; }
		set { Find(); if (mPanel != null) mPanel.alpha = value; else if (mWidget != null) mWidget.alpha = value; }
	}

	void Find()
	{
		if (mPanel != null || mWidget != null) return;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) mPanel = panels[0];
		else mWidget = GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.FinishAtOnce();
		return comp;
	}
}
