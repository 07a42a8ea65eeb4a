/*
 * Cursor that follows one enemy. SetTarget on the current ID toggles it off and returns false;
 * otherwise it locks on, chooses a height offset and cursor scale, and returns true. Update keeps
 * it positioned, drops the lock once the enemy's mIsLive is false, and switches from the
 * in-animation to idling when it finishes.
 */
using UnityEngine;

public class TargetLock : MonoBehaviour
{
	GameObject gobjTarget;
	public GameObject gobjCursor;
	
	/// <summary>
	/// -1 means no target, and Update then does nothing.
	/// </summary>
	int mId = -1;
	
	bool mInAnim;
	
	const int c_smallSize = 110;
	const int c_middleSize = 220;
	const int c_largeSize = 330;
	
	Vector3 vec3Ofs;
	
	public bool SetTarget( GameObject target, int id, int size, bool isInAnim )
	{
		if( mId == id ){
			gameObject.SetActive( false );
			
			mId = -1;
			
			return( false );
		}
		
		gameObject.SetActive( true );
		
		gobjTarget = target;
		mId = id;
		
		// size 0 places the cursor 40 above the target, 1 places it 140 above, and any other value
		// 190.
		if( size == 0 ){
			vec3Ofs = new Vector3( 0, 40, 0 );	
		}
		else if( size == 1 ){
			vec3Ofs = new Vector3( 0, 140, 0 );	
		}
		else {
			vec3Ofs = new Vector3( 0, 190, 0 );	

		}

		if( isInAnim ){
			gameObject.GetComponent<Animation>().Play( "TargetLock_IN" );
			mInAnim = true;
		}
		else {
			gameObject.GetComponent<Animation>().Play( "TargetLock_Idling" );
		}
		
		// A positive csize sets the scale directly; otherwise gsize 0, 1 and any other value give
		// 110, 220 and 330, so csize 0 with gsize 1 gives 220.
		int csize = GameResData.enemy[mId].csize;
		if( 0<csize ){
			gobjCursor.transform.localScale = new Vector3( csize, csize, 1.0f );
		}
		else if( GameResData.enemy[mId].gsize==0 ){
			gobjCursor.transform.localScale = new Vector3( c_smallSize, c_smallSize, 1.0f );
		} else if( GameResData.enemy[mId].gsize==1 ){
			gobjCursor.transform.localScale = new Vector3( c_middleSize, c_middleSize, 1.0f );
		} else {
			gobjCursor.transform.localScale = new Vector3( c_largeSize, c_largeSize, 1.0f );
		}

		UpdateTranslate();
		
		return( true );
	}
	
	void UpdateTranslate()
	{
		gameObject.transform.localPosition = gobjTarget.transform.localPosition + vec3Ofs;
	}
	
	public void OutTarget()
	{
		gameObject.SetActive( false );
		mId = -1;
	}
	
	void Update()
	{
		if( mId == -1 ){
			return;	
		}
		
		// Position is refreshed before the liveness check, so it is updated even on the frame the
		// cursor hides.
		UpdateTranslate();
		
		if( !gobjTarget.GetComponent<Enemy>().mIsLive ){
			gameObject.SetActive( false );
			mId = -1;
			return;
		}
		
		if( mInAnim ){
			if( !gameObject.GetComponent<Animation>().isPlaying ){
				gameObject.GetComponent<Animation>().Play( "TargetLock_Idling" );
				mInAnim = false;
			}
		}
	}
	
	public int GetTargetId()
	{
		return( mId );	
	}
}
