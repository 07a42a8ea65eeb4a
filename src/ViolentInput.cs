/*
 * Five-button choice with an Init, Next, Main state flow: a press stores its index and sets Next,
 * and reading the ID sets Main.
 */
using UnityEngine;

public class ViolentInput : MonoBehaviour
{
	int mBtnId;
	
	int mState;
	
	public void Initialize()
	{
		mBtnId = -1;
		mState = Define.State.Init;	
	}
	
	//-------------------------------------------------
	// @brief ボタンが押された時
	//-------------------------------------------------
	void OnButton0(){
		OnDecision( 0 );
	}
	void OnButton1(){
		OnDecision( 1 );
	}
	void OnButton2(){
		OnDecision( 2 );
	}
	void OnButton3(){
		OnDecision( 3 );
	}
	void OnButton4(){
		OnDecision( 4 );
	}
	
	//-------------------------------------------------
	// @brief 乱撃決定
	//-------------------------------------------------
	void OnDecision( int id )
	{
		mBtnId = id;
		mState = Define.State.Next;
		
		SoundDrv.PlaySe( "se1001" );
		
		Utility.Log( "OnViolentBtn : " + id );
	}
	
	public int GetState()
	{
		return( mState );	
	}
	
	public int GetViolentId()
	{
		int ret = mBtnId;
		
		// Reading clears the ID to -1, so a second read before another press returns -1.
		mBtnId = -1;
		mState = Define.State.Main;	
		
		return( ret );
	}
}
