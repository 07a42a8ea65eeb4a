/*
 * Holds the logical screen size, and its edge coordinates centred on 0, for a 640 by 960 layout
 * whose width and height swap in landscape. SetOrientation stores the orientation, sets
 * Screen.orientation, picks the base size and lets Layout.SetResolution adjust both values by
 * reference; only after that does it recompute the four edges, so they follow the adjusted size.
 * CalcWidth and CalcHeight return 1 on one axis and, on the other, a scale built from the current
 * size and the real screen.
 */
using UnityEngine;

public class DefineSize : MonoBehaviour
{
	//サイズ
	public static readonly float GAME_HEIGHT_BASE = 960;
	public static float GAME_HEIGHT = GAME_HEIGHT_BASE;
	public static readonly float GAME_WIDTH_BASE = 640;
	public static float GAME_WIDTH = GAME_WIDTH_BASE;
	
	//画面の向き
	private static ScreenOrientation m_orientation = ScreenOrientation.Portrait;
	
	//左右
	public static float LEFT_X = 0 - (GAME_WIDTH / 2);
	public static float RIGHT_X = 0 + (GAME_WIDTH / 2);
	//上下
	public static float TOP_Y = 0 + (GAME_HEIGHT / 2);
	public static float BOTTOM_Y = 0 - (GAME_HEIGHT / 2);
	
	//初期化
	public DefineSize()
	{
	}

	void Awake()
	{
		// Applies the stored orientation, which stays portrait until SetOrientation changes it.
		SetOrientation(m_orientation);
	}
	
	// 向きの設定
	public static void SetOrientation(ScreenOrientation orientation)
	{
		m_orientation = orientation;
		
		if(m_orientation == ScreenOrientation.Portrait)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			GAME_WIDTH = GAME_WIDTH_BASE;
			GAME_HEIGHT = GAME_HEIGHT_BASE;
		}
		else
		{
			Screen.orientation = ScreenOrientation.Landscape;
			GAME_WIDTH = GAME_HEIGHT_BASE;
			GAME_HEIGHT = GAME_WIDTH_BASE;
		}

		// レイアウトに画面サイズを設定する
		Layout.SetResolution(ref GAME_WIDTH, ref GAME_HEIGHT);

		LEFT_X = 0 - (GAME_WIDTH / 2);
		RIGHT_X = 0 + (GAME_WIDTH / 2);
		TOP_Y = 0 + (GAME_HEIGHT / 2);
		BOTTOM_Y = 0 - (GAME_HEIGHT / 2);
	}
	
	// 向きの取得
	public static ScreenOrientation GetOrientation()
	{
		return m_orientation;
	}

	public static bool IsRotating()
	{
		// Returns true when the real screen's shape disagrees with the stored orientation; a
		// square screen counts as matching either orientation.
		bool ret = true;
		
		if(m_orientation == ScreenOrientation.Portrait)
		{
			if( Screen.width <= Screen.height )
			{
				ret = false;
			}
		}
		else
		{
			if( Screen.width >= Screen.height )
			{
				ret = false;
			}
		}
		
		return ret;
	}
	
	public static float CalcWidth(float width, float height)
	{
		//縦画面
		if(height > width)
		{
			return 1.0f;
		}
		
		//横画面
		return height * GAME_WIDTH / Screen.width;
	}

	public static float CalcHeight(float width, float height)
	{
		//縦画面
		if(height > width)
		{
			return width * GAME_HEIGHT / Screen.height;
		}
		
		//横画面
		return 1.0f;
	}
}
