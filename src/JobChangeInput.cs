/*
 * Two-button choice whose state goes Init on Initialize, Next when a button is pressed, and Main
 * once the chosen ID is read.
 */
using UnityEngine;

public class JobChangeInput : MonoBehaviour
{
	int mState;
	int mBtnId;
	
	public void Initialize()
	{
		mState = Define.State.Init;
		mBtnId = -1;
	}
	
	//-------------------------------------------------
	// @brief ボタンコールバック
	//-------------------------------------------------
	void OnBtn0(){
		OnDecision( 0 );
	}
	void OnBtn1(){
		OnDecision( 1 );
	}
	
	//-------------------------------------------------
	// @brief 決定ボタン
	//-------------------------------------------------
	void OnDecision( int btnId )
	{
		mState = Define.State.Next;
		mBtnId = btnId;
		SoundDrv.PlaySe( "se1001" );
	}
	
	//-------------------------------------------------
	// @brief 状態の取得
	//-------------------------------------------------
	public int GetState()
	{
		return( mState );
	}
	
	//-------------------------------------------------
	// @brief ジョブチェンジIDの取得
	//-------------------------------------------------
	public int GetPlayJobChangeId()
	{
		// Reading moves state to Main but keeps mBtnId, so repeated reads return the same ID, or
		// -1 before any press.
		mState = Define.State.Main;
		return( mBtnId );
	}
}
