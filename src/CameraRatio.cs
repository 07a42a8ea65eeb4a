/// <summary>
/// カメラレンジ調整
/// </summary>
using UnityEngine;

/// <summary>
/// カメラ比率調整
/// </summary>
public class CameraRatio : MonoBehaviour {
	public enum E_RectType{
		eRect_Normal=0,
		eRect_Width,
		eRect_Height,
	}
	
	/// <summary>
	/// Reference game resolution, static and so shared by every instance; SetScreenSize replaces
	/// it, and init, Calc and GetRatio all measure the screen against it.
	/// </summary>
	public static float GameWidth = 960.0f;
	public static float GameHeight = 640.0f;
	public float heightSize = 0;
	public bool isRectChange = true;
	public bool padding = false;
	float preWidth;
	float preHeight;
	public E_RectType rectType;
	
	public bool CamInitRect =false;
	public bool CamInitReStart = true;
	private bool CamStartRectSave = false;
	private Rect CamStartRect = new Rect();
	
	void Awake(){ init();}
	/// <summary>
	/// pauseなどでカメラ切り替えたときに呼び出して下さい。
	/// カメラの比を計算。
	/// </summary>
	public void init(){
		Camera cam =(Camera)GetComponent(typeof(Camera));
		float h = Screen.height;
		float w = Screen.width;
		float hs = h / GameHeight;
		float ws = w / GameWidth;
		// r is the fraction of the screen axis that the fitted game area fills. For a 1920x1080
		// screen, hs = 1.6875 and ws = 2, so r = 1.6875*960/1920 = 0.84375, and the viewport below
		// is centred at x = (1-0.84375)/2 = 0.078125.
		float r =this.Calc();
		
		preWidth = Screen.width;
		preHeight = Screen.height;
		
		// 起動時のカメラRectを記録
		if (!CamStartRectSave){
			CamStartRect = cam.rect;
			CamStartRectSave = true;
		}
		cam.rect = CamStartRect;
		if(CamInitRect)
		{
			cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		}

		
		if(cam.orthographic)
		{
			if(padding)
			{
				// Padding makes one world unit equal one pixel with a full viewport and returns
				// before any letterboxing.
				cam.orthographicSize = h/2;
				cam.rect = new Rect(0,0,1,1);
				return;
			}
			
			if(heightSize <= 0)
			{
				cam.orthographicSize = GameHeight/2;
			}
			else
			{
				cam.orthographicSize = heightSize;
			}
		}
		
		// Screen proportionally taller than the game: with isRectChange, the viewport is shrunk
		// and centred vertically; otherwise the orthographic view is enlarged by hs/ws.
		if(hs > ws && rectType != E_RectType.eRect_Width)
		{
			if(isRectChange)
			{
				float y = cam.rect.y*r;
				float height = cam.rect.height*r;
				
				cam.rect = new Rect(cam.rect.x, (1.0f-r)/2f + y , cam.rect.width, height);
			}
			else
			{
				cam.orthographicSize *= hs / ws;
			}
		}
		else if(hs < ws && rectType != E_RectType.eRect_Height)
		{
			float x = cam.rect.x*r;
			float width = cam.rect.width*r;
			
			cam.rect = new Rect((1.0f-r)/2f + x, cam.rect.y,width, cam.rect.height);
		}
	}
	
	/// <summary>
	/// カメラの比を主に縮小するのを求める。
	/// </summary>
	/// <returns></returns>
	public float Calc(){
		float h = Screen.height;
		float w = Screen.width;
		float hs = h / GameHeight;
		float ws = w / GameWidth;
		if (hs > ws){
			return (ws * GameHeight/h);
		} else {
			return (hs * GameWidth /w);
		}
	}
	/// <summary>
	/// Returns the smaller of the two axis scales, the single factor that fits the whole game area
	/// on screen.
	/// </summary>
	public static float GetRatio(){
		float hs = Screen.height / GameHeight;
		float ws = Screen.width / GameWidth;
		if (hs > ws){
			return ws; 
		} else {
			return hs; 
		}
	}
	
	/// <summary>
	///  Gameサイズを設定
	/// </summary>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public static void SetScreenSize(float width,float height){
		GameWidth = width;
		GameHeight = height;
	}
	
	// 画面サイズ変更周期監視 縦長横長の切り替えへの対応
	void Update(){
		// Polled every frame so a resize or orientation change reruns init.
		if ((preWidth != Screen.width) || (preHeight != Screen.height)) {
			this.init();
		}
	}
}
