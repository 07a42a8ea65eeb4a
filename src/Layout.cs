using UnityEngine;

public class Layout : MonoBehaviour {
	
	public enum Anchor {
		Upper_Left,
		Upper_Center,
		Upper_Right,

		Middle_Left,
		Middle_Center,
		Middle_Right,

		Bottom_Left,
		Bottom_Center,
		Bottom_Right,

	};

	public enum StretchLR {
		Non,
		Left,
		Right, 
		Left_Right,
	};

	public enum StretchUB {
		Non,
		Upper,
		Bottom, 
		Upper_Bottom,

	};

	/**
	 * 22リソースに対する実装画面解像度補正
	 */
	private static float m_diffWidth;
	private static float m_diffHeight;

	/**
	 * 解像度が大きい端末でも、大きさを保つように倍率調整を行い、座標位置を割り出す
	 */
	public static void SetResolution( ref float width, ref float height )
	{
		// ディスプレイサイズを取得
		float h = Screen.height;
		float w = Screen.width;

		// 横幅基準
		float baseRateWidth = w / width;
		float baseRateHeight = h / height;

		// リサイズ((1/x) = 縮小、x = 拡大の効果　どちらか日本記述で良い
		width = width * (1f / DefineSize.CalcWidth( baseRateWidth, baseRateHeight ));
		height = height * (1f / DefineSize.CalcHeight( baseRateWidth, baseRateHeight));

		// 22リソースに対する実装画面解像度補正
		m_diffWidth = DefineSize.GAME_WIDTH - DefineSize.GAME_WIDTH_BASE;
		// Half the difference is used because each edge moves by its own share. For example, a
		// difference of 80 gives 40 per side.
		m_diffWidth /= 2f;	//片側だけ
		m_diffHeight = DefineSize.GAME_HEIGHT - DefineSize.GAME_HEIGHT_BASE;
		m_diffHeight /= 2f;	//片側だけ
	}

	/// <summary>
	/// アンカーの幅補正
	/// </summary>
	public static Vector3 Adjust( Vector3 pos, Anchor anchor )
	{
		return Adjust( pos, anchor, 1f, 1f );
	}

	/// <summary>
	/// ratioW and ratioH scale the offset, so 0 disables the shift and 1 applies it in full.
	/// </summary>
	public static Vector3 Adjust( Vector3 pos, Anchor anchor, float ratioW, float ratioH )
	{
		// 22リソースに対する実装画面解像度補正
		float diffW = m_diffWidth * ratioW;
		float diffH = m_diffHeight * ratioH;

		switch( anchor )
		{
			case Anchor.Upper_Left:
			{
				// Left anchors move further left and upper anchors move up, with +y taken as up.
				pos.x -= diffW;
				pos.y += diffH;
				break;
			}
			case Anchor.Upper_Center:
			{
				pos.y += diffH;
				break;
			}
			case Anchor.Upper_Right:
			{
				pos.x += diffW;
				pos.y += diffH;
				break;
			}

			case Anchor.Middle_Left:
			{
				pos.x -= diffW;
				break;
			}
			case Anchor.Middle_Center:
			{
				break;
			}
			case Anchor.Middle_Right:
			{
				pos.x += diffW;
				break;
			}

			case Anchor.Bottom_Left:
			{
				pos.x -= diffW;
				pos.y -= diffH;
				break;
			}
			case Anchor.Bottom_Center:
			{
				pos.y -= diffH;
				break;
			}
			case Anchor.Bottom_Right:
			{
				pos.x += diffW;
				pos.y -= diffH;
				break;
			}
		}

		return pos;
	}

	/// <summary>
	/// シザー矩形領域の幅補正
	/// </summary>
	public static Rect Adjust( Rect rect, StretchLR stretchLR, StretchUB stretchUB )
	{
		return Adjust( rect, stretchLR, stretchUB, 1f, 1f );
	}
	
	public static Rect Adjust( Rect rect, StretchLR stretchLR, StretchUB stretectUB, float ratioW, float ratioH )
	{
		// 22リソースに対する実装画面解像度補正
		float diffW = m_diffWidth * ratioW;
		float diffH = m_diffHeight * ratioH;

		switch( stretchLR )
		{
			case StretchLR.Non	 :	break;
			// When stretching one side, the width grows by diffW, and for Left the origin also moves by diffW.
			// When stretching both sides, the width grows by twice that.
			case StretchLR.Left	 :	rect.x -= diffW; rect.width += diffW; break;
			case StretchLR.Right :	rect.width += diffW; break;
			case StretchLR.Left_Right :	rect.x -= diffW; rect.width += diffW*2f; break;
		}

		switch( stretectUB )
		{
			case StretchUB.Non	 :	break;
			// Upper moves y up and grows the height. Bottom keeps y and grows the height. Either way the rectangle
			// gains diffH on that edge.
			case StretchUB.Upper :	rect.y += diffH; rect.height += diffH; break;
			case StretchUB.Bottom:	rect.height += diffH; break;
			case StretchUB.Upper_Bottom :	rect.y += diffH; rect.height += diffH * 2f; break;
		}

		return rect;
	}
}
