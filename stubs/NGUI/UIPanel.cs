// NGUI replacement: a panel, the parent that clips and fades the widgets under it. It keeps its clipping mode,
// its clip rectangle (centre x, centre y, width, height, in its own space), clip softness and alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);
	[SerializeField] float mAlpha = 1f;

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
