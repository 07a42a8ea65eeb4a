/*
 * Each frame turns a held mouse press into paint calls on the QuestionController: the first cell
 * of a stroke goes to OnPaint, each new cell after it to OnPaintMove, and releasing, leaving the
 * board or entering a blocked cell ends the stroke with OnPaintOutSide. GetTouchMasu maps the
 * pointer to a cell through the PaintController's transforms, and IsEnableMasu applies the
 * tutorial locks, where a single-cell lock overrides a row or column lock.
 */
using UnityEngine;

/// <summary>
/// バトルのパズル(5x5)の入力。押したマスを塗り、なぞったマスを塗り足す(QuestionController へ伝える)。
/// チュートリアルでは入力を列・行・1マスに絞る
/// </summary>
public class PrsInput : MonoBehaviour
{
	public GameObject gobjQuestion;		// QuestionController と PaintController のあるオブジェクト
	public Camera uiCamera;				// パズルを映すカメラ

	// 定数.
	private const int c_PicrossSize = 5;
	private const float c_chipSize = 78.0f;	// マスの大きさ(PaintObj と同じ)

	private bool mIsTouch = false;
	private int mLastX = -1;
	private int mLastY = -1;

	// チュートリアルの入力制限
	private bool mIsLock = false;
	private int mLockX = -1;
	private int mLockY = -1;
	private bool mIsMasuLock = false;
	private int mMasuX = -1;
	private int mMasuY = -1;

	void Update()
	{
		QuestionController question = gobjQuestion.GetComponent<QuestionController>();

		// A new press falls through to the code below, so the touched cell is painted in the same
		// frame.
		if( Input.GetMouseButtonDown( 0 ) ) {
			mIsTouch = true;
			mLastX = -1;
			mLastY = -1;
		}
		else if( !Input.GetMouseButton( 0 ) ) {
			if( mIsTouch ) {
				question.OnPaintOutSide();
			}
			mIsTouch = false;
			return;
		}

		if( !mIsTouch ) {
			return;
		}

		int x, y;
		// Resetting the last cell means that coming back onto the board starts a fresh stroke with
		// OnPaint rather than continuing with OnPaintMove.
		if( !GetTouchMasu( out x, out y ) || !IsEnableMasu( x, y ) ) {
			// 盤の外(または制限外)へ出た
			if( mLastX != -1 ) {
				question.OnPaintOutSide();
				mLastX = -1;
				mLastY = -1;
			}
			return;
		}

		// Staying inside one cell sends nothing, so each cell is reported once per visit.
		if( x == mLastX && y == mLastY ) {
			return;
		}

		if( mLastX == -1 ) {
			question.OnPaint( x, y, Analize.eAnalizeState.Nuri );
		}
		else {
			question.OnPaintMove( x, y );
		}
		mLastX = x;
		mLastY = y;
	}

	/// <summary>
	/// タッチ位置のマス(画面の向きのまま)
	/// </summary>
	private bool GetTouchMasu( out int x, out int y )
	{
		PaintController paint = gobjQuestion.GetComponent<PaintController>();
		Vector3 world = uiCamera.ScreenToWorldPoint( Input.mousePosition );
		Vector3 local = paint.paintBox.InverseTransformPoint( world );
		Vector3 basePos = paint.baseTransform.localPosition;

		// FloorToInt, unlike truncation, keeps points just left of or above the board negative: an
		// offset of -10 gives -1 and fails the range check, while 200 gives 200 / 78 = 2.56,
		// column 2. Rows count downward from the base position.
		x = Mathf.FloorToInt( ( local.x - basePos.x ) / c_chipSize );
		y = Mathf.FloorToInt( ( basePos.y - local.y ) / c_chipSize );

		return ( 0 <= x && x < c_PicrossSize && 0 <= y && y < c_PicrossSize );
	}

	private bool IsEnableMasu( int x, int y )
	{
		if( mIsMasuLock ) {
			return ( x == mMasuX && y == mMasuY );
		}

		if( mIsLock ) {
			// When both a column and a row are given, only the column is checked.
			if( mLockX != -1 ) {
				return ( x == mLockX );
			}
			if( mLockY != -1 ) {
				return ( y == mLockY );
			}
			// (-1, -1) は全て受け付けない
			return false;
		}

		return true;
	}

	/// <summary>
	/// 入力の有効/無効(無効にすると今のタッチも終える)
	/// </summary>
	public void SetActive( bool isActive )
	{
		// Ending the stroke first lets QuestionController receive OnPaintOutSide before Update
		// stops running on the disabled object.
		InputOff();
		gameObject.SetActive( isActive );
	}

	/// <summary>
	/// 今のタッチを終える。次に押すまで塗らない
	/// </summary>
	public void InputOff()
	{
		if( mIsTouch ) {
			gobjQuestion.GetComponent<QuestionController>().OnPaintOutSide();
		}
		mIsTouch = false;
		mLastX = -1;
		mLastY = -1;
	}

	/// <summary>
	/// 列 x(-1 以外のとき)か行 y だけを受け付ける。両方 -1 なら何も受け付けない
	/// </summary>
	public void TutorialLock( int x, int y )
	{
		mIsLock = true;
		mLockX = x;
		mLockY = y;
	}

	public void TutorialLockReset()
	{
		mIsLock = false;
		mLockX = -1;
		mLockY = -1;
	}

	/// <summary>
	/// マス (x, y) だけを受け付ける
	/// </summary>
	public void TutorialMasuLock( int x, int y )
	{
		mIsMasuLock = true;
		mMasuX = x;
		mMasuY = y;
	}

	public void TutorialMasuLockReset()
	{
		mIsMasuLock = false;
		mMasuX = -1;
		mMasuY = -1;
	}

	/// <summary>
	/// 制限したマスが塗られた
	/// </summary>
	public bool IsLockMasuFix()
	{
		if( !mIsMasuLock ) {
			return false;
		}

		return gobjQuestion.GetComponent<QuestionController>().IsMasuFix( mMasuX, mMasuY );
	}
}
