// NGUI replacement: a scrolled panel. Its scroll position is the panel's local position, with the clip
// rectangle moved the other way so the view stays put; the content is the widgets under it. It resets to
// relativePositionOnReset (0,0: the content's top left in view) along the axes scale allows, keeps its scroll
// bars' size and value (and follows a bar the scripts move), and knows while its contents are pressed. The engine stand-in makes no drags, so no
// momentum arises here; currentMomentum only keeps what the scripts set.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector3 scale = new Vector3(0f, 1f, 0f);
	public bool disableDragIfFits;
	public float momentumAmount = 35f;
	public Vector2 relativePositionOnReset = Vector2.zero;
	public bool repositionClipping;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;
	bool mPressed;

	public bool Pressed { get { return mPressed; } }

	UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>The view's width and height: the clip rectangle less its soft edges.</summary>
	Vector2 ViewSize()
	{
		Vector4 cr = panel.clipRange;
		Vector2 size = new Vector2(cr.z, cr.w);
		if (panel.clipping == UIDrawCall.Clipping.SoftClip) size -= panel.clipSoftness * 2f;
		return new Vector2(Mathf.Max(0f, size.x), Mathf.Max(0f, size.y));
	}

	public bool shouldMoveVertically
	{
		get
		{
			Vector2 min, max;
			return NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max) && max.y - min.y > ViewSize().y;
		}
	}

	/// <summary>Scrolls by the offset: the content moves, the view stays.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		MoveTo(scale.x != 0f, relativePositionOnReset.x, scale.y != 0f, relativePositionOnReset.y);
	}

	/// <summary>Scrolls so the view stands at the share x across and y down the content (0,0: its top left).</summary>
	void MoveTo(bool horizontal, float x, bool vertical, float y)
	{
		Vector2 min, max;
		if (!NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max)) return;
		Vector4 cr = panel.clipRange;
		Vector2 half = ViewSize() * 0.5f;
		float cx = cr.x, cy = cr.y;
		if (horizontal) cx = Mathf.Lerp(min.x + half.x, max.x - half.x, x);
		if (vertical) cy = Mathf.Lerp(max.y - half.y, min.y + half.y, y);
		MoveRelative(new Vector3(cr.x - cx, cr.y - cy, 0f));
	}

	/// <summary>A scroll bar of this panel was moved: the view follows it.</summary>
	internal void OnScrollBar(UIScrollBar bar)
	{
		if (bar == horizontalScrollBar) MoveTo(true, bar.scrollValue, false, 0f);
		else if (bar == verticalScrollBar) MoveTo(false, 0f, true, bar.scrollValue);
	}

	/// <summary>Sets the scroll bars from the content and the view: the bar's size is the share of the content in
	/// view, its value how far the view has scrolled (0 at the top or left). The bounds are measured each time.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		Vector2 min, max;
		if (!NGUIMath.CalculateRelativeWidgetBounds(transform, out min, out max)) return;
		Vector4 cr = panel.clipRange;
		Vector2 view = ViewSize();
		if (horizontalScrollBar != null)
		{
			float content = Mathf.Max(max.x - min.x, view.x);
			float over = content - view.x;
			horizontalScrollBar.Set(content > 0f ? view.x / content : 1f, over > 0f ? (cr.x - view.x * 0.5f - min.x) / over : 0f);
		}
		if (verticalScrollBar != null)
		{
			float content = Mathf.Max(max.y - min.y, view.y);
			float over = content - view.y;
			verticalScrollBar.Set(content > 0f ? view.y / content : 1f, over > 0f ? (max.y - (cr.y + view.y * 0.5f)) / over : 0f);
		}
	}

	internal void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) currentMomentum = Vector3.zero;
	}

	void LateUpdate()
	{
		if (!repositionClipping) return;
		repositionClipping = false;
		ResetPosition();
	}
}
