/*
 * Switches the sprite root among this object's children to one of a set of animation data assets,
 * optionally replacing its first material with a base material.
 */
using UnityEngine;

public class SsAnimMgr : MonoBehaviour {
	private Material mBaseMaterial;
	public Script_SpriteStudio_DataAnimation[] animations;

	public void Initialize(Material baseMat) {
		mBaseMaterial = baseMat;
	}

	/// <summary>
	/// Out-of-range and null entries only log. Material slot 0 is replaced only when Initialize has
	/// supplied a base material.
	/// </summary>
	public void ChangeAnim(int id, bool isLoop = false, bool isSpAttack = false) {

		if(animations.Length <= id) {
			Utility.Log("animations.Length <= id");
			return;
		}
		if(animations[id] == null) {
			Utility.Log("animations[" + id + "] = null");
			return;
		}

		Script_SpriteStudio_Root mySpRoot = gameObject.GetComponentInChildren<Script_SpriteStudio_Root>();

		mySpRoot.DataAnimation = animations[id];

		if(mBaseMaterial != null) {
			mySpRoot.TableMaterial[0] = mBaseMaterial;
		}
	}
}
