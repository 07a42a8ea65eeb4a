/*
 * Passes initialization on to the PrsResultMain component of the assigned object.
 */
using UnityEngine;

public class PrsResultRoot : MonoBehaviour {
	public GameObject gobjResultMain;
	
	public void Initialize() {
		gobjResultMain.GetComponent<PrsResultMain>().Initialize();
	}
}
