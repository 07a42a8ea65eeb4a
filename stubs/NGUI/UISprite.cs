// NGUI replacement: a sprite widget, a named sprite of an atlas. No art is shipped, so nothing is drawn;
// the sprite keeps its atlas, sprite name and fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;
	[SerializeField] float mFillAmount = 1f;

	// A sprite of a scene or prefab always has its atlas; where none was given it stands for art not shipped: a blank atlas asset.
	public UIAtlas atlas { get { if (mAtlas == null) mAtlas = Resources.Load<UIAtlas>("Atlas/NotShipped"); return mAtlas; } set { if (mAtlas != value) { mAtlas = value; mChanged = true; } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value ?? string.Empty; mChanged = true; } } }
	public float fillAmount { get { return mFillAmount; } set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; mChanged = true; } } }

	/// <summary>The atlas entry the sprite name points at, or null when the atlas lacks it.</summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		return mAtlas == null || string.IsNullOrEmpty(mSpriteName) ? null : mAtlas.GetSprite(mSpriteName);
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }
}
