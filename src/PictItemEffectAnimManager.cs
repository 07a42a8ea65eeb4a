/*
 * Deactivates its own object after 61 LateUpdate calls following each enable; every re-enable
 * restarts the countdown at 60.
 */
using UnityEngine;

public class PictItemEffectAnimManager : MonoBehaviour
{
	private int lifeCount = 0;

	private void OnEnable() {
		lifeCount = 60;
	}
	
	private void LateUpdate() {
		if( gameObject.activeSelf == true ) {
			lifeCount--;
			if( lifeCount < 0 ) {
				gameObject.SetActive(false);
			}
		}
	}
}
