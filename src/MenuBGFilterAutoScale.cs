/*
 * Scales the attached sprite once at start, multiplying screen width and height by an orthographic
 * size taken from shared data or, when that is zero, from the Camera object, falling back to 1.
 */
using UnityEngine;

public class MenuBGFilterAutoScale : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		float OrthographicSize = GameResData.cameraOrthographicSize;
		if(OrthographicSize == 0)
		{
			GameObject camera = GameObject.Find("Camera");
			if(camera == null)
			{
				// 見つからないっちゅーコトぢゃ！！(;´Д`)
				OrthographicSize = 1;
				Utility.Log("GameObject.Camera == null");
			} else {
				Camera svc = camera.GetComponent<Camera>();
				if(svc == null)
				{
					OrthographicSize = 1;
					Utility.Log("Camera == null");
				} else {
					OrthographicSize = svc.orthographicSize;
				}
			}
		}

		Utility.Log(OrthographicSize);
		// For example, a 1080-pixel-wide screen with size 0.005 gives an x scale of 5.4.
		float w = Screen.width * OrthographicSize;
		float h = Screen.height * OrthographicSize;
		this.GetComponent<UISprite>().transform.localScale =
			new Vector3(
				w,
				h,
				1f
			);
	}
}
