/*
 * Sizes the orthographic cameras once at startup from the screen and a 640x960 layout, then
 * removes itself. Screens narrower than 3:4 take their own pixel size as the layout before the
 * size is chosen.
 */
using UnityEngine;

//画面全体設定
public class OverMaskScript : MonoBehaviour {
	
	//自動調整する場合の比率(端末全体で固定する場合）
	private const float maxWidth  = 720f;
	private const float maxHeight = 1136f;
	
	private int baseWidth;
	public  int fixWidth  = 640;
	public  int fixHeight = 960;
	
	//比率倍率対象
	public Camera[] fixedCamera = null;
	
	//比率
	private float baseAspect = 0.75f;
	private float longAspect = 0.5625f;
	
	void Awake()
	{
		// Kept before the narrow-screen override replaces fixWidth, so get_length can still
		// compare against 640.
		baseWidth = fixWidth;
		

		//例外的なサイズ調整
		if( (float)Screen.width / (float)Screen.height < baseAspect )
		{
			fixHeight = Screen.height;
			fixWidth  = Screen.width;
		}
		
		int width  = fixWidth;
		int height = fixHeight;
		
		
		if( fixedCamera != null )
		{
			float length = get_length( width, height );
			
			foreach( Camera cam in fixedCamera )
			{
				cam.orthographicSize = length;
			}
		}
		
		// Destroying the component after one pass means the sizing never repeats on later frames.
		Destroy(this);
	}
	
	/**
	 * アスペクト比の調整
	 */
	Rect calc_aspect( float width, float height, float set_len, ref float res_scale )
	{
		float aspect   = width / height;
		float scr_len  = (float)Screen.width/(float)Screen.height;
		float add_len  = scr_len / aspect;
		Rect  res_rect = new Rect( 0, 0, 1, 1 );
		
		float use_width  = set_len * (float)Screen.width;
		
		if( maxWidth < use_width )
		{
			//比率を合わせて調整
			aspect   = maxWidth / height;
			add_len  = scr_len / aspect;
			add_len  = 1f / add_len;
			res_rect = new Rect( ( 1f - add_len ) / 2f, 0, add_len, 1f );
		}
		
		float use_height = set_len * (float)Screen.height;
		float set_len2   = (float)fixWidth / (float)fixHeight;
		
		if( maxHeight < use_height && Mathf.Abs( maxHeight - use_height ) > 3f && longAspect != set_len2 )
		{
			//比率を合わせて調整
			aspect   = width / maxHeight;
			add_len  = scr_len / aspect;
			res_rect = new Rect( 0, ( 1f - add_len ) / 2f, 1f, add_len );
			
			//adMobの流れが変わるので固定
			res_scale = maxHeight / (float)Screen.height;
		}
		
		return res_rect;
	}
	
	float get_length( float width, float height )
	{
		//例外処理
		if( (float)Screen.width/(float)Screen.height < baseAspect && width != baseWidth )
		{
			//カメラサイズを頂点横軸で決める場合
			return (float)baseWidth / (float)Screen.width;
		}
		
		// On a 480x640 screen the ratio is exactly 0.75, so the earlier branch is skipped and this
		// returns 640/480, about 1.333.
		if( (float)Screen.width < (float)fixWidth )
		{
			//カメラサイズを頂点横軸で決める場合
			return (float)fixWidth / (float)Screen.width;
		}
		
		//カメラサイズを頂点縦軸で決める場合
		float len = height / Screen.height;
		
		return len;
	}
}
