/*
 * Once a main camera exists, sizes black "Left" and "Right" bars and moves their parents beside a
 * centred 16:9 area, using a child camera's orthographic size to convert pixels to world units;
 * blEnable then stops further work.
 */
using UnityEngine;

public class MaskObject : MonoBehaviour {

	bool blEnable;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		if(blEnable)
		{
			return;
		}
		
		
		if(Camera.main != null)
		{
			Camera ipCamera = Find.FindAnyWay(transform,"Camera").GetComponent<Camera>();
			float baseW = (float)16/9;
			// origRate is pixels per world unit. At height 640 with size 320 it is 1, the 16:9
			// width is about 1137.8, and a 2048-wide screen gives leftW ≈ 455.1.
			float origRate = Screen.height/(ipCamera.orthographicSize*2);
			float baseOrthograpHeight = Screen.height * baseW/origRate;
			float leftW = (((float)Screen.width/origRate) - baseOrthograpHeight) /2;
			float topH = ((float)Screen.height/origRate);
			
			Color col = new Color(0,0,0);
			Transform ipLeft = transform.FindChild("Left");
			ipLeft.GetComponent<Renderer>().material.color = col;
			ipLeft.parent.position +=new Vector3(-(baseOrthograpHeight + leftW)/2,0f,0f);
			ipLeft.parent.localScale = new Vector3(leftW,topH,1f);
			
			Transform ipRight =transform.FindChild("Right");
			ipRight.GetComponent<Renderer>().material.color = col;
			ipRight.parent.position +=new Vector3((baseOrthograpHeight + leftW)/2,0f,0f);
			ipRight.parent.localScale = new Vector3(leftW,topH,1f);
			
			blEnable = true;
		}
	}	
}
