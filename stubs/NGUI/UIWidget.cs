// NGUI replacement (the NGUI plug-in is served by no registry): the base of every widget. A widget keeps
// its colour, alpha, depth and pivot; its size is its transform's scale times its relative size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; mChanged = true; } } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; mChanged = true; } } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }

	/// <summary>Size in units of the transform's scale (a sprite is as big as its scale).</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public void MarkAsChanged() { mChanged = true; }

	/// <summary>The offset of the widget's bottom-left corner from its transform, in units of the relative size.</summary>
	internal Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			float x = p % 3 == 0 ? 0f : p % 3 == 1 ? -0.5f : -1f;
			float y = p / 3 == 0 ? -1f : p / 3 == 1 ? -0.5f : 0f;
			return new Vector2(x, y);
		}
	}
}
