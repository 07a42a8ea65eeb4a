/*
 * Plays "CriticalFade" on gobjEffect and hides it once finished; Stop before Play restarts it when
 * retriggered.
 */
using UnityEngine;

public class CriticalEffect : MonoBehaviour {
	public GameObject gobjEffect;

	private void Update() {
		if (gobjEffect.activeSelf && (gobjEffect.GetComponent("Animation") as Animation).isPlaying==false) {
			gobjEffect.SetActive(false);
		}
	}

	public void Play() {
		gobjEffect.SetActive(true);
		(gobjEffect.GetComponent("Animation") as Animation).Stop();
		(gobjEffect.GetComponent("Animation") as Animation).Play("CriticalFade");
	}
}
