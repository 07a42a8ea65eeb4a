/*
 * Copies syncObject's local position onto this object every LateUpdate.
 */
using UnityEngine;

public class PictItemEffectManager : MonoBehaviour
{
	public GameObject syncObject;

	private void LateUpdate() {
		gameObject.transform.localPosition = syncObject.transform.localPosition;
	}
}
