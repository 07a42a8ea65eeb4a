// NGUI replacement: a button whose collider says whether it can be tapped (the engine stand-in's tap skips an
// object with a disabled collider), and whose widget shows its default colour, or grey while disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;

	[SerializeField] Color mDefaultColor;
	[SerializeField] bool mInitDone;

	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return col != null && col.enabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col == null || col.enabled == value) return;
			col.enabled = value;
			UpdateColor(value, false);
		}
	}

	UIWidget Widget()
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		return go.GetComponentInChildren<UIWidget>();
	}

	/// <summary>Shows the button enabled (its default colour) or disabled, at once or over a short colour tween.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget w = Widget();
		if (w == null) return;
		if (!mInitDone) { mInitDone = true; mDefaultColor = w.color; }
		Color c = shouldBeEnabled ? mDefaultColor : disabledColor;
		if (immediate) w.color = c;
		else TweenColor.Begin(w.gameObject, 0.15f, c);
	}
}
