/*
 * Turns gobjMain on once it has been inactive for six Update frames.
 */
using UnityEngine;

public class TitleDebug000 : MonoBehaviour {

	public GameObject gobjMain;
	int cnt;

	void Start() {
		cnt = 0;
	}

	void Update () {
		if (gobjMain.activeSelf) return;

		cnt++;
		if (cnt > 5) {
			gobjMain.SetActive(true);
		}
	}

}
