/*
 * Records a swipe across eight buttons as a sequence of button indices and matches it against a
 * fixed command table. Initialize resets the effects and sets state Init; each press or drag onto
 * a button appends its index. OnDecision starts the decision animation, and Update sets state Next
 * when it ends. The caller then reads GetPlayHissatuId, which sets Main and returns the matching
 * command index or -1.
 */
using UnityEngine;
using System.Collections.Generic;


public class HissatuInput : MonoBehaviour
{
	/// <summary>
	/// Timeout in 60ths of a second: the counter grows by deltaTime*60 per frame, so 600 is reached
	/// after 10 seconds at any frame rate.
	/// </summary>
	const int c_InputWait = 600;


	public GameObject gobjDecisionEffect;
	public GameObject[] gobjInputBtnBase = new GameObject[8];
	public GameObject[] gobjInputBtnEffect = new GameObject[8];

	/// <summary>
	/// 1 marks the button last entered, and at most one entry is 1, so the same button cannot be
	/// added twice in a row until another is entered or it is released.
	/// </summary>
	int[] onBtn = new int[8]{ 0, 0, 0, 0, 0, 0, 0, 0 };
	int mState = -1;

	bool mIsTap;

	Camera cam;
	List<int> mInputList  = new List<int>();
	/// <summary>
	/// Each row is one command, and its row index is the ID GetPlayHissatuId returns; values are
	/// button indices 0 to 7.
	/// </summary>
	int[][] mHissatuCommand = new int[][]{
		new int[]{ 6, 2, 6 },
		new int[]{ 4, 5, 6 },
		new int[]{ 6, 5, 4, 3, 2 },
		new int[]{ 0, 1, 2, 3, 4, 5, 6 },
		new int[]{ 6, 7, 0, 1, 2, 3, 4, 5, 6 },
		new int[]{ 1, 7, 4, 0 },
		new int[]{ 1, 7, 3, 5, 4, 0 },
		new int[]{ 1, 7, 0, 4, 2, 6 },
	};

	float mInputNoneCnt;		//!< 入力さないカウンタ

	//-------------------------------------------------
	// @brief 状態の取得
	//-------------------------------------------------
	public int GetState()
	{
		return( mState );
	}
	
	public void Initialize( Camera baseCam )
	{
		cam = baseCam;
		
		for( int i=0; i<gobjInputBtnEffect.Length; ++i ){
			gobjInputBtnEffect[i].SetActive( false );
		}
		
		for( int i=0; i<onBtn.Length; ++i ){
			onBtn[i] = 0;	
		}
		
		gobjDecisionEffect.SetActive( false );
		
		mState = Define.State.Init;
		
		mInputNoneCnt = 0;
	}
	
	void Start()
	{
		mInputList.Clear();
	}
	
	void Update()
	{
		// After the timeout the counter is held at c_InputWait, so the message fires once; any
		// button press also sets it there, which cancels the timeout for the rest of the input.
		if( mInputNoneCnt < c_InputWait ){
			mInputNoneCnt += Time.deltaTime*60;
			
			if( mInputNoneCnt > c_InputWait ){
				// 入力されないと強制終了
				BattleMsg.SetMsg( 106, false, true );
				BattleMsg.SetNonEnd();
				
				mInputNoneCnt = c_InputWait;
			}
		}
		
		// ドラッグ値入力
		if( mIsTap ){
			// While a press is held, the touch ray is tested against every button's sphere
			// collider, so dragging across buttons adds them in the order crossed.
			Vector2 pos = UICamera.lastTouchPosition;
			Ray ray = cam.ScreenPointToRay( pos );
			RaycastHit hit;
			for( int i=0; i<gobjInputBtnBase.Length; ++i ){
				GameObject btn = gobjInputBtnBase[i];
				SphereCollider sc = btn.GetComponent<SphereCollider>();
				sc.Raycast( ray, out hit, float.PositiveInfinity );
				if( hit.collider == sc ){
					SetBtnEffect( i );	
				}
			}
		}
		
		// 入力終了
		if( gobjDecisionEffect.activeSelf ){
			if( !gobjDecisionEffect.GetComponent<Animation>().isPlaying ){
				gobjDecisionEffect.SetActive( false );
				
				mState = Define.State.Next;
			}	
		}
	}
	
	//-------------------------------------------------
	// @brief 必殺技IDの取得
	//-------------------------------------------------
	public int GetPlayHissatuId()
	{
		mState = Define.State.Main;
		
		for( int i=0; i<mHissatuCommand.Length; ++i ){
			// Only a command of exactly the input length can match: input 6,2,6 skips rows of
			// other lengths and matches row 0, returning 0, while 6,2 returns -1.
			if( mHissatuCommand[i].Length != mInputList.Count ){
				continue;	
			}
			
			bool isHit = true;
			for( int j=0; j<mInputList.Count; ++j ){
				if( mHissatuCommand[i][j] != mInputList[j] ){
					isHit = false;
					break;	
				}
			}
			
			if( isHit ){
				mInputList.Clear();
				return i;	
			}
		}
		mInputList.Clear();
		return -1;
	}
	
	void OnPress00()
	{
		SetBtnEffect( 0 );
	}
	void OnPress01()
	{
		SetBtnEffect( 1 );
	}
	void OnPress02()
	{
		SetBtnEffect( 2 );
	}
	void OnPress03()
	{
		SetBtnEffect( 3 );
	}
	void OnPress04()
	{
		SetBtnEffect( 4 );
	}
	void OnPress05()
	{
		SetBtnEffect( 5 );
	}
	void OnPress06()
	{
		SetBtnEffect( 6 );
	}
	void OnPress07()
	{
		SetBtnEffect( 7 );
	}
	
	void SetBtnEffect( int btnId )
	{
		if( onBtn[btnId] == 1 ){
			return;	
		}
		
		mIsTap = true;
		mInputNoneCnt = c_InputWait;
		
		for( int i=0; i<onBtn.Length; ++i ){
			onBtn[i] = 0;	
		}
		
		gobjInputBtnEffect[btnId].SetActive( true );
		gobjInputBtnEffect[btnId].GetComponent<Animation>().Play();
		
		onBtn[btnId] = 1;
		// Recording stops at 20 entries; further buttons still light and play a sound.
		if( mInputList.Count < 20 ){
			mInputList.Add( btnId );
		}
		
		SoundDrv.PlaySe( "se1020" );
	}
	
	void OnDecision()
	{
		gobjDecisionEffect.SetActive( true );
		gobjDecisionEffect.GetComponent<Animation>().Play();
		
		BattleMsg.ResetMsg();
		
		SoundDrv.PlaySe( "se1001" );
	}
	
	void OnRelease00()
	{
		ReleaseBtn( 0 );
	}
	
	void OnRelease01()
	{
		ReleaseBtn( 1 );
	}
	
	void OnRelease02()
	{
		ReleaseBtn( 2 );
	}
	
	void OnRelease03()
	{
		ReleaseBtn( 3 );
	}
	
	void OnRelease04()
	{
		ReleaseBtn( 4 );
	}
	
	void OnRelease05()
	{
		ReleaseBtn( 5 );
	}
	
	void OnRelease06()
	{
		ReleaseBtn( 6 );
	}
	
	void OnRelease07()
	{
		ReleaseBtn( 7 );
	}
	
	void ReleaseBtn( int btnId )
	{
		onBtn[btnId] = 0;
		mIsTap = false;
	}
}
