/*
 * Starts title loading once the maker logo animation stops playing or on a mouse press or touch.
 * Without an animation object, only a press moves on.
 */
using UnityEngine;

public class MakerLogoScript : MonoBehaviour
{
	public GameObject logoAnimationObject;

	bool finishLogoAnimation = false;

	void Start()
	{
		Handheld.StopActivityIndicator();
	}

	void Update()
	{
		if ( !this.finishLogoAnimation ) {
			if ( this.logoAnimationObject != null ) {
				Script_SpriteStudio_Root component = this.logoAnimationObject.GetComponentInChildren< Script_SpriteStudio_Root >();
				if ( !component.StatusIsPlaying || Input.GetMouseButtonDown(0) )
				{
					// The flag keeps EntryLoading from being called again on later frames.
					this.finishLogoAnimation = true;
					SeqList.Title.EntryLoading();
				}
			}
			else
			{
				if ( Input.GetMouseButtonDown(0) )
				{
					this.finishLogoAnimation = true;
					SeqList.Title.EntryLoading();
				}
			}
		}
	}
}
