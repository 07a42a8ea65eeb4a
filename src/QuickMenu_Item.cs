/*
 * Slides one quick-menu item between OutPosition and BasePosition with a TweenPosition that lasts
 * the main menu's AnimationTime. Its finish callback snaps the item to the end point and clears
 * the playing flag. The collider is switched off for either slide. After a slide in, the collider
 * follows the flag kept by setEnable, which also sets the item's colour state.
 */
using UnityEngine;

public class QuickMenu_Item : MonoBehaviour {
	// 座標セット.
	public Vector3 BasePosition;
	public Vector3 OutPosition;
	// 色.
	public ItemTemplateEnabledManager EnableColorSetting;
	
	private bool isAnimPlaying = false;
	private bool isEnable = true;
	/**
	 * 有効状態取得.
	 */
	public bool IsEnable{
		get{
			return isEnable;
		}
	}
	
	/**
	 * アニメーション中フラグ取得.
	 */
	public bool IsAnimPlaying{
		get{
			return isAnimPlaying;
		}
	}
	
	public void setEnable( bool enable ){
		isEnable = enable;
		EnableColorSetting.setEnabled( enable );
		// A slide forces the collider off whatever this flag is, and finishInAnimation puts it
		// back from isEnable.
		gameObject.GetComponent<Collider>().enabled = enable;
	}
	
	/**
	 * 推移アニメーション
	 */	
	public void startInAnimation(){
		gameObject.GetComponent<Collider>().enabled = false;
		// The item is snapped to the start point first, so the slide runs the full distance even
		// if the item sat elsewhere.
		gameObject.transform.localPosition = OutPosition;
		TweenPosition result = TweenPosition.Begin( gameObject, MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().QuickMenuObject.AnimationTime, BasePosition );
		result.eventReceiver = gameObject;
		// The callback is given by name, so renaming finishInAnimation means isAnimPlaying is
		// never cleared after a slide in.
		result.callWhenFinished = "finishInAnimation";
		isAnimPlaying = true;
	}
	private void finishInAnimation(){
		gameObject.GetComponent<Collider>().enabled = isEnable;
		gameObject.transform.localPosition = BasePosition;
		isAnimPlaying = false;
	}
	
	public void startOutAnimation(){
		gameObject.GetComponent<Collider>().enabled = false;
		gameObject.transform.localPosition = BasePosition;
		TweenPosition result = TweenPosition.Begin( gameObject, MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().QuickMenuObject.AnimationTime, OutPosition );
		result.eventReceiver = gameObject;
		result.callWhenFinished = "finishOutAnimation";
		isAnimPlaying = true;
	}
	/// <summary>
	/// The collider stays off after a slide out and is only turned on again by setEnable or by
	/// finishing a slide in.
	/// </summary>
	private void finishOutAnimation(){
		gameObject.transform.localPosition = OutPosition;
		isAnimPlaying = false;
	}
}
