/*
 * Moves an object to a screen edge or corner chosen by anchor. It can then enlarge its own sprite,
 * its children's sprites, or itself through a child sprite by the distance it moved. InitPosition
 * must run before InitScale because it records that distance in moveVec, which the scaling step
 * reads. If positioning is skipped, moveVec stays zero and scaling adds nothing.
 */
using UnityEngine;

/// <summary>
/// 画像の位置揃え
/// </summary>
/// <remarks>
/// UIAnchorは80端末とかで、ズレるので作りました
/// </remarks>
public class SimpleAnchor : MonoBehaviour {
	
	public enum Anchor {
		Top_Left,
		Top,
		Top_Right,
		Left,
		Center,
		Right,
		Bottom_Left,
		Bottom,
		Bottom_Right,
		Max
	};
	public Anchor anchor = Anchor.Center;

	public Camera UICamera;
	public Vector2 offset = Vector2.zero;
	
	// フラグ
	[System.Serializable]
	public class ScalingFlag
	{
		public bool x = false;
		public bool y = false;

		private ScalingFlag()
		{
		}
	}
	
	public ScalingFlag scaling;
	public bool parentScaling;
	
	private Vector3 moveVec;
	
	// Use this for initialization
	void Start ()
	{
		InitPosition();
		
		InitScale();
	}
	
	// 座標補正
	private void InitPosition()
	{
		if( null == UICamera )
		{
			Utility.Log( gameObject.name + " SimpleAnchor UICamera = null" );
			return;
		}

		// Screens 640 pixels wide or narrower keep the authored position.
		if( Screen.width <= 640 ) return;

		Vector3 pos = gameObject.transform.localPosition;
		moveVec = pos;

		float orthoMeter = UICamera.orthographicSize;
		// Half the screen size times the orthographic size gives the edge coordinate, and an axis
		// whose fix value is 0 keeps its current coordinate.
		float screenWidth = (float)Screen.width * orthoMeter / 2f;
		float screenHeight = (float)Screen.height * orthoMeter / 2f;
		
		// There is one direction pair per Anchor value in declaration order; Max has no entry, so
		// anchor must not be Max.
		Vector2[] fix ={
			new Vector2( -1, 1 ),
			new Vector2(  0, 1 ),
			new Vector2(  1, 1 ),
			new Vector2( -1, 0 ),
			new Vector2(  0, 0 ),
			new Vector2(  1, 0 ),
			new Vector2( -1, -1 ),
			new Vector2(  0, -1 ),
			new Vector2(  1, -1 )
		};
		
		// 画面サイズから、位置を修正
		int i = (int)anchor;
		if( fix[i].x != 0 ) {
			pos.x = fix [i].x * screenWidth;
		}
		if( fix[i].y != 0 ) { 	
			pos.y = fix [i].y * screenHeight;	
		}
		
		pos.x += offset.x;
		pos.y += offset.y;

		// moveVec becomes the absolute distance moved on each axis; moving from x=100 to x=400,
		// for example, gives 300.
		moveVec = pos - moveVec;
		moveVec.x = Mathf.Abs( moveVec.x );
		moveVec.y = Mathf.Abs( moveVec.y );

		// オブジェクトに設定
		gameObject.transform.localPosition = pos;
	}
	
	// 拡縮設定
	private void InitScale()
	{
		if( (false == scaling.x) && (false == scaling.y) )
		{
			return;
		}

		// 自分にスプライトが付属している場合は自分に対して処理
		UISprite sprite = gameObject.GetComponent<UISprite>();
		if( null == sprite )
		{
			sprite = gameObject.GetComponent<UISlicedSprite>();
		}
		
		// Choice order: parentScaling wins, then the object's own sprite, and otherwise every
		// child sprite.
		if( true == parentScaling )
		{
			// 子供から調べる
			InitScaleParent();
		}
		else if( null == sprite )
		{
			// 子供の全てが対象
			InitScaleChildren();
		}
		else
		{	
			// 自分に対して
			Vector3 scale = gameObject.transform.localScale;
			ScalingSet( sprite, ref scale );

			// オブジェクトに設定
			gameObject.transform.localScale = scale;
		}
	}
	
	// 拡縮設定（子供全機能付ける場合（酷い使い方無いわね...）
	private void InitScaleChildren()
	{
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();
		if( null == sprites )
		{
			sprites = gameObject.GetComponentsInChildren<UISlicedSprite>();
		}
		
		if( null != sprites )
		{
			foreach( UISprite sprite in sprites )
			{
				Vector3 scale = sprite.gameObject.transform.localScale;
				ScalingSet( sprite, ref scale );
				
				// オブジェクトに設定
				sprite.gameObject.transform.localScale = scale;
			}
		}
	}
	
	// 拡縮設定（子供から利用）
	private void InitScaleParent()
	{
		UISprite sprite = gameObject.GetComponentInChildren<UISprite>();
		if( null == sprite )
		{
			sprite = gameObject.GetComponentInChildren<UISlicedSprite>();
		}
		
		if( null != sprite )
		{
			Vector3 scale = sprite.gameObject.transform.localScale;
			ScalingSet( sprite, ref scale );
			// Dividing by the child's scale gives the factor the parent needs to reproduce the
			// child's growth. For example, a child x of 10 that grows by a move of 30 becomes 40,
			// so the parent's x becomes 4.
			scale.x /= sprite.gameObject.transform.localScale.x;
			scale.y /= sprite.gameObject.transform.localScale.y;
			gameObject.transform.localScale = scale;
		}
	}
	
	// 拡縮計算処理本体
	private void ScalingSet( UISprite spr, ref Vector3 scale )
	{
		// 拡縮計算
		if( true == scaling.x )
		{
			// The sprite scale is cast to int, so fractions drop. When the scale is the sprite's
			// own whole-number scale, the ratio is 1 and the axis simply grows by the distance
			// moved.
			int spr_scale_x = (int)spr.transform.localScale.x;
			scale.x += ((float)spr_scale_x / scale.x) * moveVec.x;
		}
		
		if( true == scaling.y )
		{
			int spr_scale_y = (int)spr.transform.localScale.y;
			scale.y += ((float)spr_scale_y / scale.y) * moveVec.y;
		}
	}
}
