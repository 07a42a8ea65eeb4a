using UnityEngine;

public class FFPrsUIRoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// One UI unit per vertical pixel. It is read once here, so later size changes are not
		// picked up.
		gameObject.GetComponent<UIRoot>().manualHeight = Screen.height;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
