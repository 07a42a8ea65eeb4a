/*
 * Shows one frame of an animated map chip. The frame index comes from a controller shared by chips
 * of the same tag. Each frame it compares that index with the one on screen and sets the sprite
 * name only when it differs.
 */
using UnityEngine;
using MapFormat;

/// <summary>
/// アニメーションするマップチップ：タグ共通のコントローラのコマに合わせてスプライトを替える
/// </summary>
public class ChocoboChipAnim : MonoBehaviour
{
	public ChipAnim chipAnim;
	public ChipAnimControll chipAnimCtrl;

	private UISprite sprite;
	private int dispIndex = -1;

	public void Set(UIAtlas atlas)
	{
		sprite = GetComponent<UISprite>();
		if (sprite == null)
		{
			sprite = gameObject.AddComponent<UISprite>();
		}
		sprite.atlas = atlas;
		// Resetting to -1 forces the next update to set the sprite name even if the index matches
		// the old one.
		dispIndex = -1;
		UpdateSprite();
	}

	void Update()
	{
		UpdateSprite();
	}

	private void UpdateSprite()
	{
		if (sprite == null || chipAnim == null || chipAnimCtrl == null) return;
		if (chipAnim.sprList == null || chipAnim.sprList.Count == 0) return;

		int index = chipAnimCtrl.animIndex;
		// Out-of-range indices fall back to the first frame. For example, index 7 with 4 frames
		// shows frame 0.
		if (index < 0 || index >= chipAnim.sprList.Count) index = 0;
		if (index == dispIndex) return;

		dispIndex = index;
		sprite.spriteName = chipAnim.sprList[index].name;
	}
}
