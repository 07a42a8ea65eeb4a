/*
 * Animates the hint character over the board and picks one row and one column to reveal as hints.
 * Initialize places it on a random cell and starts the move state; Update advances a small state
 * machine each frame, wandering between random cells until the player clicks, then jumping,
 * sliding slowly to the nearest cell and finishing. PicrossMain polls IsEnd and then reads
 * GetFixLineX and GetFixLineY.
 */
using UnityEngine;

public class PictMoogleHint : MonoBehaviour {

	//パネル一個当たりのサイズ
	private const int c_panelSize10 = 42;
	private const int c_panelSize15 = 28;

	public GameObject gobjMoogle;
	public GameObject gobjTouchToStart;

	//v値
	private const float c_minSpeed = 2.0f;
	private const float c_maxSpeed = 5.0f;

	//移動音のタイマー
	private const float c_moveSeCnt = 30.0f;

	private const float c_jumpPow = 10.0f;

	private UnityEngine.Vector3 c_baseTrans10 = new Vector3(-100.0f, 202.0f, 0.0f);
	private UnityEngine.Vector3 c_baseTrans15 = new Vector3(-107.0f, 210.0f, 0.0f);
	private UnityEngine.Vector3 baseTrans;
	private int panelSize;
	private float soundCnt = 90.0f;//一回目の音を早くする
	private int mInputWait = 30;//即押されるとあれなので、ちょっと待たせますp


	//モーグル移動速度
	private float moveSpeed;

	private int indexX;
	private int indexY;

	private UnityEngine.Vector3 targetPos;
	private UnityEngine.Vector3 moveVec;

	private bool mIsActive;

	private int mFixLineX;
	private int mFixLineY;

	private eMoogleStat mStat;
	public enum eMoogleStat : int
	{
		none = 0,
		move,
		jump,
		lastMove,
		waitFix,
		waitHide,
		max,
	}

	private bool mIsEnd;

	private float mJumpCnt;

	/// <summary>
	/// Frames to skip before the state machine advances again; any positive value freezes movement
	/// and input.
	/// </summary>
	private int mWaitCnt;

	public void Start()
	{
		this.gameObject.SetActive(false);
		mIsActive = false;

	}

	public void Initialize()
	{
		this.gameObject.SetActive(true);

		//スタート位置は問題の大きさによって決まる
		int size = PictResData.mondaiData.size;

		// Random.Range with ints excludes the upper bound, so indices run from 0 to size-1.
		indexX = UnityEngine.Random.Range(0, size);
		indexY = UnityEngine.Random.Range(0, size);

		// Only 15 uses the 15 layout; every other size, including 5, uses the 10 layout. For size
		// 10 with index (2, 3) the start is (-100+84, 202-126) = (-16, 76).
		if(size == 15)
		{
			baseTrans = c_baseTrans15;
			panelSize = c_panelSize15;
		}
		else
		{
			baseTrans = c_baseTrans10;
			panelSize = c_panelSize10;
		}

		UnityEngine.Vector3 startPos = baseTrans;
		startPos.x += panelSize * indexX;
		startPos.y -= panelSize * indexY;
		
		gobjMoogle.transform.localPosition = startPos;

		//表示
		mIsActive = true;
		mInputWait = 30;//始まったときに消えるとあせるだろうし

		SetNextMove();
		mStat = eMoogleStat.move;
	}

	void Update()
	{
		if(!mIsActive) return;

		if(mWaitCnt > 0)
		{
			mWaitCnt--;
			return;
		}

		UnityEngine.Vector3 pos = gobjMoogle.transform.localPosition;

		switch(mStat)
		{
		case eMoogleStat.move:
			//現在位置から目標位置へ。
			pos -= moveVec;
			gobjMoogle.transform.localPosition = pos;
			CheckSound();

			//目標位置に着いたら再セット
			Vector3 sb = pos - targetPos;
			float dis = UnityEngine.Mathf.Sqrt(sb.x * sb.x + sb.y * sb.y);

			// Within one step of the target a new random target and speed are picked, so the
			// character keeps wandering.
			if(dis <= moveSpeed){
				SetNextMove();
			}

			if(mInputWait > 0)
			{
				mInputWait--;
				return;
			}

			if(Input.GetMouseButtonDown(0))
			{
				mStat = eMoogleStat.jump;
				mJumpCnt = c_jumpPow;
				SoundDrv.PlaySe("se1001");
				gobjTouchToStart.SetActive(false);
			}
			break;
		case eMoogleStat.jump:
			// Starting at 10 and dropping 0.5 a frame, the offsets 10, 9.5, ... -10 sum to zero,
			// so after 41 frames the character is back at its height and the count is -10.5,
			// ending the jump.
			pos.y += mJumpCnt;
			gobjMoogle.transform.localPosition = pos;
			mJumpCnt -= 0.5f;

			if(mJumpCnt < -10)
			{
				mStat = eMoogleStat.lastMove;
				SetFixLine();
				mWaitCnt = 30;
			}
			break;
		case eMoogleStat.lastMove:
			pos -= moveVec;
			gobjMoogle.transform.localPosition = pos;
			CheckSound();
			
			sb = pos - targetPos;
			dis = UnityEngine.Mathf.Sqrt(sb.x * sb.x + sb.y * sb.y);

			// Arrival tolerance is the 0.5 speed set by SetFixLine.
			if(dis <= moveSpeed){
				mWaitCnt = 30;
				mStat = eMoogleStat.waitFix;
			}	
			break;
		case eMoogleStat.waitFix:
			// mIsEnd is raised before hiding, so PicrossMain can start the game while the
			// character stays visible for 30 more frames.
			mIsEnd = true;
			mWaitCnt = 30;
			mStat = eMoogleStat.waitHide;
			break;
		case eMoogleStat.waitHide://消えるまでの待ち時間
			mIsActive = false;
			this.gameObject.SetActive(false);
			// max matches no case, so Update does nothing more until Initialize runs again.
			mStat = eMoogleStat.max;
			break;
		}
	}

	// 効果音処理
	private void CheckSound()
	{
		// The counter drops by the current speed each moving frame; at speed 3 the first sound
		// plays after 31 frames from 90, then every 11 frames from 30.
		soundCnt -= moveSpeed;
		if( soundCnt < 0 ) {
			SoundDrv.PlaySe("se1022");
			soundCnt = c_moveSeCnt;
		}
	}

	/// <summary>
	/// Converts the position to grid units relative to baseTrans and rounds by adding 0.5 before
	/// truncating (subtracting on y, which grows negative downward). With panel 42 and offset (100,
	/// -130), 2.38 becomes 2 and -3.10 becomes -3, so the lines are column 2 and row 3, and the
	/// target is that cell's position.
	/// </summary>
	private void SetFixLine()
	{
		UnityEngine.Vector3 pos = gobjMoogle.transform.localPosition;
		UnityEngine.Vector3 returnValue = pos - baseTrans;
		returnValue /= (float)panelSize;
		returnValue.x += 0.5f;
		returnValue.y -= 0.5f;
		
		UnityEngine.Vector3 vec =  new Vector3((int)returnValue.x,(int)returnValue.y,0);
		mFixLineX = (int)System.Math.Abs(returnValue.x);
		mFixLineY = (int)System.Math.Abs(returnValue.y);
		
		targetPos = baseTrans + vec * (float)panelSize;
		
		moveSpeed = 0.5f;
		moveVec = (pos - targetPos).normalized * moveSpeed;
	}

	private void SetNextMove()
	{
		UnityEngine.Vector3 pos = gobjMoogle.transform.localPosition;
		int size = PictResData.mondaiData.size;
		UnityEngine.Vector3 vec =  new Vector3(UnityEngine.Random.Range(0,size),-UnityEngine.Random.Range(0,size),0);

		targetPos = baseTrans + vec * (float)panelSize;

		// Random.Range with floats gives a speed between 2 and 5.
		moveSpeed = UnityEngine.Random.Range(c_minSpeed,c_maxSpeed);
		moveVec = (pos - targetPos).normalized * moveSpeed;
	}

	public bool IsEnd()
	{
		return mIsEnd;
	}

	public int GetFixLineX()
	{
		return mFixLineX;
	}

	public int GetFixLineY()
	{
		return mFixLineY;
	}

}
