/*
 * Holds the last pressed button index until GetGrandTrineId returns it and resets it to -1, so
 * each press is read once and -1 means none.
 */
using UnityEngine;

public class GrandTrineInput : MonoBehaviour {
	private int mBtnId;

	public void Initialize()
	{
		mBtnId = -1;
	}

	private void OnButton0()
	{
		OnDecision( 0 );
	}
	
	private void OnButton1()
	{
		OnDecision( 1 );
	}
	
	private void OnButton2()
	{
		OnDecision( 2 );
	}
	
	private void OnButton3()
	{
		OnDecision( 3 );
	}
	
	private void OnButton4()
	{
		OnDecision( 4 );
	}

	private void OnDecision( int id )
	{
		mBtnId = id;
		SoundDrv.PlaySe( "se1001" );
	}

	public int GetGrandTrineId()
	{
		int wBtnId = mBtnId;
		mBtnId = -1;
		return wBtnId;
	}

}
