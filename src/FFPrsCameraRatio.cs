/*
 * Sizes the assigned cameras to the device screen once in Awake, then destroys this component. The
 * target is 640 by 960, or the real screen size when the screen is narrower than 3:4. get_length
 * turns the target into an orthographic size, and calc_aspect builds a viewport rect limited
 * against 720 units wide or 1136 tall. Every camera gets the same rect and size, and the first
 * camera's size is copied to GameResData.
 */
using UnityEngine;


public class FFPrsCameraRatio : MonoBehaviour {
	
	const float maxWidth = 720;
	const float maxHeight = 1136;
	
	public Camera[] fixedCamera;
	
	public int fixWidth = 640;
	public int fixHeight = 960;
	
	private int baseWidth;
	
	private float baseAspect = 0.75f;
	private float longAspect = 0.5625f;

	// Use this for initialization
	void Awake ()
	{
		baseWidth = fixWidth;
		float setAspect = (float)Screen.width / (float)Screen.height;
		if( setAspect < baseAspect ) {
			fixHeight = Screen.height;
			fixWidth = Screen.width;
		}
		int width = fixWidth;
		int height = fixHeight;
		if( fixedCamera != null ) {
			float length = get_length( width, height );
			// length goes in both as set_len and by ref, so the checks use the original value
			// while the tall branch may overwrite it.
			Rect rect = calc_aspect( width, height, length , ref length );
			
			foreach(Camera fixCamera in fixedCamera) {
				fixCamera.rect = rect;
				fixCamera.orthographicSize = length;
			}
			// Needs at least one camera whenever the array is non-null.
			GameResData.cameraOrthographicSize = fixedCamera[0].orthographicSize;
		}
		Destroy(this);
		return;
	}
	
	private Rect calc_aspect( float width, float height, float set_len, ref float res_scale ) {
		float aspect 	= width / height ;
		float ScreenAspect 	= (float)Screen.width / (float)Screen.height;
		float scaleheight 	= ScreenAspect / aspect;
		Rect rect 			= new Rect( 0f, 0f, 1.0f, 1.0f);

		float setWidth 	= set_len * Screen.width;
		if( setWidth > maxWidth ) {
			aspect 		= maxWidth / height ;
			scaleheight = ScreenAspect / aspect ;
			scaleheight = 1.0f / scaleheight ;
			
			rect.x 		= (1.0f - scaleheight) / 2f ;
			rect.y 		= 0f;
			rect.height = 1.0f ;
			rect.width 	= scaleheight;
		}
		
		float setHeigh = set_len * Screen.height;
		float defAspect = (float)fixWidth / (float)fixHeight;
		// The tall limit applies only when it is exceeded by more than 3 and the target aspect
		// differs from 9:16.
		if( setHeigh > maxHeight 
		&& Mathf.Abs(maxHeight - setHeigh) > 3f
		&& longAspect != defAspect ) {
			aspect 		= width / maxHeight;
			scaleheight 	= ScreenAspect / aspect;
			rect.x 		= 0f;
			rect.width 	= 1.0f ;
			rect.y 		= (1.0f - scaleheight) / 2f;
			rect.height 	= scaleheight;
			res_scale = maxHeight / Screen.height;
		}
		
		return rect;
	}
	
	private float get_length( float width,float height ) {
		float setAspect = (float)Screen.width / (float)Screen.height;
		if( setAspect < baseAspect && width != baseWidth ) {
			return (float)baseWidth / (float)Screen.width;
		} else if( Screen.width < fixWidth ) {
			return (float)fixWidth / (float)Screen.width;
		}
		float set_len = height / Screen.height;
		return set_len;
	}

}
