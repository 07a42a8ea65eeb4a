// NGUI replacement: a scroll bar, the size of its bar and where it stands (both 0 to 1), faded with alpha
// (the widgets of the bar). Moving it scrolls the draggable panel it belongs to.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mSize = 1f;
	[SerializeField] float mScroll;
	[SerializeField] float mAlpha = 1f;

	public float barSize { get { return mSize; } }
	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mScroll) return;
			mScroll = v;
			foreach (UIDraggablePanel p in FindObjectsOfType<UIDraggablePanel>()) p.OnScrollBar(this);
		}
	}

	/// <summary>Set by the draggable panel the bar belongs to, from where the panel stands.</summary>
	internal void Set(float size, float value)
	{
		mSize = Mathf.Clamp01(size);
		mScroll = Mathf.Clamp01(value);
	}

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = Mathf.Clamp01(value);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = mAlpha;
		}
	}
}
