/*
 * Plays the PlateTapEffect clip on start, then destroys its own object once the Animation
 * component stops playing.
 */
using UnityEngine;
using System.Collections;

public class PlateTapEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Animation>().Play("PlateTapEffect");
		StartCoroutine("AnimationFinishCheck");
	}
	
	IEnumerator AnimationFinishCheck() {
		while (gameObject.GetComponent<Animation>().isPlaying == true) {
			yield return null;
		}
		Destroy(gameObject);
	}
}
