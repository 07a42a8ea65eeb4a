/*
 * Shows this object and its child SpriteStudio animation, starts playback, then polls each frame
 * and hides itself once playback stops; IsPlayAnim reports whether that cycle is still in
 * progress.
 */
using UnityEngine;

public class NextQuestion : MonoBehaviour {

	public GameObject gobjSsAnime;

	public GameObject gobjFadeObj;

	private bool mIsPlayAnim;

	/// <summary>
	/// アニメーション再生
	/// </summary>
	public void SetInAnime()
	{
		this.gameObject.SetActive( true );
		gobjSsAnime.SetActive( true );

		gobjSsAnime.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay();
		mIsPlayAnim = true;
	}

	public void Update()
	{
		if( mIsPlayAnim == false) return;

		if( gobjSsAnime.GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying == false )
		{
			mIsPlayAnim = false;
			// Inactive objects get no Update calls, so polling stops here until SetInAnime runs
			// again.
			this.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// アニメ中判定
	/// </summary>
	
	public bool IsPlayAnim()
	{
		return mIsPlayAnim;
	}
		
}
