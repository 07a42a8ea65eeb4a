// NGUI replacement: the camera that turns touches into UI events. The engine stand-in's tap sends those events
// itself; this keeps where the last touch was.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The screen position of the last touch (the engine stand-in's pointer).</summary>
	public static Vector2 lastTouchPosition { get { return Input.mousePosition; } }
}
