// NGUI replacement: the draw call of a panel. Nothing is drawn here; it names the panel's clipping modes.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
