/*
 * Three-button choice with an Init, Next, Main state flow: Initialize clears it, a button press
 * stores its index and sets Next, and reading the ID sets Main.
 */
using UnityEngine;

public class NinjutsuInput : MonoBehaviour
{
	public GameObject[] gobjButton;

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
	void OnBtn2(){
		OnDecision( 2 );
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
	// @brief 忍術IDの取得
	//-------------------------------------------------
	public int GetPlayNinjutsuId()
	{
		// The stored ID is not cleared here, so it stays readable until the next Initialize or
		// press.
		mState = Define.State.Main;
		return( mBtnId );
	}
}
