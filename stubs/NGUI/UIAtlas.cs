// NGUI replacement: a sprite atlas. No art is shipped, so an atlas stands for the art its asset holds: it hands
// back a blank sprite (kept) for each name asked, and its texture is a blank one named after the atlas. An atlas
// with a replacement is a reference atlas: it answers with the replacement's sprites and material.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = string.Empty;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] UIAtlas mReplacement;
	readonly List<Sprite> mSprites = new List<Sprite>();

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value;
			for (UIAtlas a = rep; a != null; a = a.mReplacement) if (a == this) { rep = null; break; }
			if (mReplacement == rep) return;
			mReplacement = rep;
			MarkAsDirty();
		}
	}

	public Material spriteMaterial
	{
		get
		{
			if (mReplacement != null) return mReplacement.spriteMaterial;
			if (material == null)
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.name = name;
				material = new Material(Shader.Find("Unlit/Transparent Colored")) { name = name, mainTexture = tex };
			}
			return material;
		}
	}

	public Texture texture { get { return spriteMaterial.mainTexture; } }

	public Sprite GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in mSprites) if (s.name == name) return s;
		Sprite blank = new Sprite { name = name };
		mSprites.Add(blank);
		return blank;
	}

	/// <summary>Marks every sprite drawn from this atlas (directly or through a reference atlas) as changed.</summary>
	public void MarkAsDirty()
	{
		foreach (UISprite s in FindObjectsOfType<UISprite>())
			for (UIAtlas a = s.atlas; a != null; a = a.mReplacement)
				if (a == this) { s.MarkAsChanged(); break; }
	}
}
