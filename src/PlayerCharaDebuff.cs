/*
 * Shows the child animation objects whose names match a debuff, an animation type and a state
 * number, and hides the rest. Play builds the name from a lookup table and the animation, flips
 * the object for one animation, and reports whether any child matched. End hides every child.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// PlayerCharaDebuff
/// </summary>
public class PlayerCharaDebuff : MonoBehaviour
{
	/// <summary>
	/// Start()
	/// </summary>
	void Start()
	{
		int i;
		for( i=0; i<gameObject.transform.childCount; ++i ) {
			GameObject wkObj = gameObject.transform.GetChild(i).gameObject;
			wkObj.SetActive( false );
		}
	}

	/// <summary>
	/// Indexed by effectId, so Play needs effectId 0 to 9; each entry becomes the three-digit
	/// number in the child name.
	/// </summary>
	private int[] debuffIdTbl = new int[] { 1, 2, 3, 6, 4, 5, 9, -1, 11, 12 };

	public bool Play( int effectId, PlayerChara.EAnim anim, int stateId )
	{
		string baseName = "Status_" + debuffIdTbl[effectId].ToString("000");

		//書き換えたscaleは保存しておいて、最後に書き戻す
		Vector3 saveLocalScale = gameObject.transform.localScale;
		// Starting from 1 undoes an earlier flip, so only the Out case leaves the object mirrored.
		saveLocalScale.x = 1f;

		//あくまでここでタイプを判別するだけ
		switch( anim ) {
		case PlayerChara.EAnim.Stand:
			baseName = baseName + "_Stand";
			break;

		case PlayerChara.EAnim.Out:
			saveLocalScale.x = -1f;
			baseName = baseName + "_Stay";
			break;

		case PlayerChara.EAnim.Freeze:
		case PlayerChara.EAnim.Sleep:
			baseName = baseName + "_Stay";
			break;

		case PlayerChara.EAnim.Stay:
		case PlayerChara.EAnim.Joy:
		case PlayerChara.EAnim.Damage:
		case PlayerChara.EAnim.In:
			baseName = baseName + "_Stay";
			break;

		case PlayerChara.EAnim.Down:
			baseName = baseName + "_Down";
			break;

		default:
			baseName = baseName + "_None";
			break;
		}

		// For effectId 3, Stand and stateId 2 the name is "Status_006_Stand002_Control".
		baseName = baseName + stateId.ToString("000") + "_Control";

		gameObject.transform.localScale = saveLocalScale;

		//全部取得するので、フラグを管理して何もアニメーションしないものは非表示にする

		bool isNoAnim = false;
		int i;
		for( i=0; i<gameObject.transform.childCount; ++i ) {
			GameObject wkObj = gameObject.transform.GetChild(i).gameObject;

			// A substring match, so every child whose name contains the built name is shown and
			// started.
			if( wkObj.name.IndexOf( baseName ) >= 0 ) {
				wkObj.SetActive( true );
				wkObj.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay( -1, 0 );
				isNoAnim = true;
			}	
			else {
				wkObj.SetActive( false );
			}
		}
		return isNoAnim;
	}

	public void End()
	{
		int i;
		for( i=0; i<gameObject.transform.childCount; ++i ) {
			GameObject wkObj = gameObject.transform.GetChild(i).gameObject;
			wkObj.SetActive( false );
		}
	}
}
