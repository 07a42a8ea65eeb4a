// NGUI replacement: keeps its object at a side of the screen of the camera it is seen by, offset by relativeOffset
// (a fraction of the screen's width and height).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		if (uiCamera == null) uiCamera = GetComponentInParent<Camera>() ?? Camera.main;
		if (uiCamera == null) return;
		float x, y;
		switch (side)
		{
			case Side.BottomLeft: x = 0f; y = 0f; break;
			case Side.Left: x = 0f; y = 0.5f; break;
			case Side.TopLeft: x = 0f; y = 1f; break;
			case Side.Top: x = 0.5f; y = 1f; break;
			case Side.TopRight: x = 1f; y = 1f; break;
			case Side.Right: x = 1f; y = 0.5f; break;
			case Side.BottomRight: x = 1f; y = 0f; break;
			case Side.Bottom: x = 0.5f; y = 0f; break;
			default: x = 0.5f; y = 0.5f; break;
		}
		Vector3 screen = new Vector3((x + relativeOffset.x) * Screen.width, (y + relativeOffset.y) * Screen.height, 0f);
		Vector3 p = uiCamera.ScreenToWorldPoint(screen);
		p.z = transform.position.z;
		transform.position = p;
	}
}
