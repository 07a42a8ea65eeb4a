/*
 * Shows an enemy's hate level with a sprite named after the level number.
 */
using UnityEngine;

public class EnemyHate : MonoBehaviour {
	public UISprite sprHate = null;

	public void Initialize() {
		sprHate.spriteName = "HateLv_0";
	}

	public void UpdateHate(int hate) {
		sprHate.spriteName = "HateLv_" + hate.ToString();
	}
}
