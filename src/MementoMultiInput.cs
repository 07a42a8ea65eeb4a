/*
 * Turns a left-mouse press and release into one of two calls on the Memento component on the same
 * object, depending on the horizontal drag. OnClick records the start position and arms the
 * gesture. While SetEnable(true) is in effect, Update waits for the button release, records the
 * end point and classifies the drag.
 */
using UnityEngine;

/// <summary>
/// クリック取得用クラス
/// </summary>
public class MementoMultiInput : MonoBehaviour
{
	private bool	mIsEnable	= false;	// 入力受付状態
	private	bool	mIsClick	= false;	// クリック状態
	
	private Vector2	touchStartPos;		// 入力開始座標
	private Vector2	touchEndPos;		// 入力終了座標
	
	void Awake()
	{
		mIsEnable = false;
	}
	
	void Update()
	{
		if( !mIsEnable )
			return;
		
		// 左クリック解除タイミングで入力受け付け
		if( mIsClick && Input.GetKeyUp( KeyCode.Mouse0 ) )
		{
			touchEndPos		= new Vector2( Input.mousePosition.x, Input.mousePosition.y );
			GetDirection();
			
			mIsClick = false;
		}
	}
	
	void GetDirection()
	{
		// Only horizontal travel counts. A release more than 50 pixels left of the start (start
		// 300, end 240 gives -60) calls SetBtnActive, and any other release sends
		// OnOptimaChangeBtn.
		float dis = touchEndPos.x - touchStartPos.x;
		
		if( dis < -50.0f )
		{
			gameObject.GetComponent<Memento>().SetBtnActive( false, true, true, true );
		}
		else
		{
			gameObject.GetComponent<Memento>().SendMessage("OnOptimaChangeBtn");
		}
	}
	
	/// <summary>
	/// クリックイベント
	/// </summary>
	public bool OnClick()
	{
		// Returns false while a gesture is already armed, so the first start point is kept.
		if( mIsClick )
			return false;
		
		touchStartPos	= new Vector2( Input.mousePosition.x, Input.mousePosition.y );
		mIsClick		= true;
		return true;
	}
	
	/// <summary>
	/// 入力受付設定
	/// </summary>
	public void SetEnable( bool enable )
	{
		mIsEnable = enable;
	}
}
