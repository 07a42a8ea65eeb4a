// NGUI replacement: maths helpers, and the bounds of the widgets under an object.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The colour as 0xRRGGBBAA.</summary>
	public static int ColorToInt(Color c)
	{
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
		int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f), a = Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f);
		return (r << 24) | (g << 16) | (b << 8) | a;
	}

	/// <summary>The rectangle the active widgets under root cover, in root's local space; false when there are none.</summary>
	internal static bool CalculateRelativeWidgetBounds(Transform root, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			Vector2 size = w.relativeSize, off = w.pivotOffset;
			Vector2 a = new Vector2(off.x * size.x, off.y * size.y), b = a + size;
			foreach (Vector2 corner in new[] { a, b, new Vector2(a.x, b.y), new Vector2(b.x, a.y) })
			{
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
			any = true;
		}
		return any;
	}
}
