/*
 * Plays a master-data battle message line by line in the shared MsgWindow. Static entry points
 * reach the last instance that ran Start. Lines advance on their display timer or, when input wait
 * is set, on a tap; NextMsg ends the message after the last line unless SetNonEnd holds it.
 */
using UnityEngine;

/// <summary>
/// Plays master-data battle text line by line: each line advances on a timer or by tap, and with
/// gauge control on the break gauge is locked while it plays.
/// </summary>
public class BattleMsg : MonoBehaviour
{
	/// <summary>
	/// Set in Start; every static method goes through this object.
	/// </summary>
	private static GameObject	thisObj;
	
	private	const	float	c_defaultWait	= 120;
	/// <summary>
	/// Number of Update calls, not scaled by time, during which a tap is ignored after each line.
	/// </summary>
	private	const	int		c_inputNgTime	= 15;
	
	private bool			mIsActive;
	private bool			mIsMessage;
	private bool			mIsStartWait;
	private int				mMsgOfs;
	private int				mInputWaitCnt;
	private float			mMsgWaitCnt;
	private float			mMsgDispTime;
	private bool			mIsProcStop;
	private bool			mIsInputWait;
	private string[]		mStrPlayMsg;
	private bool			mNonEnd = false;
	
	private bool			mIsGaugeCtrl	= true;

	//====================================================================================
	void Start()
	{
		thisObj	= gameObject;
		mIsStartWait	= false;
		mNonEnd = false;
		mIsGaugeCtrl = true;
	}
	//====================================================================================
	void Update()
	{
		if (!mIsMessage) {
			return;
		}
		if (!mIsActive) {
			return;
		}
		
		// メッセージ表示中だったら待ち
		if (mIsStartWait) {
			// With a start wait, the timers do not run until MsgWindow becomes active.
			if (MsgWindow.IsActive()) {
				mIsStartWait	= false;
			}
			else {
				return;
			}
		}
		
		if (mMsgWaitCnt > 0.0f) {
			mMsgWaitCnt	-= Time.deltaTime * 60;
			if (mMsgWaitCnt <= 0.0f) {
				NextMsg();
				return;
			}
		}
		
		// 操作待ち
		if (mIsInputWait) {
			// The tap guard restarts with every line, so a single tap cannot skip several lines.
			if (mInputWaitCnt > 0) {
				mInputWaitCnt--;
				return;
			}
			if (Input.GetMouseButtonDown(0)) {
				NextMsg();
			}
		}
	}
	//====================================================================================
	private void NextMsg()
	{
		if (mMsgOfs >= mStrPlayMsg.Length) {
			// With SetNonEnd the last line stays on screen and the message remains active.
			if (mNonEnd) {
				return;
			}
			mIsActive		= false;
			mIsMessage		= false;
			mIsProcStop		= false;
			// Re-enables the gauge only if this message locked it, then restores the default of
			// gauge control for the next message.
			if (mIsGaugeCtrl){
				BreakGauge.SetGaugeEnable( true );
			}
			mIsGaugeCtrl = true;
			MsgWindow.EndMessage();
			return;
		}
		MsgWindow.SetMessage( mStrPlayMsg[mMsgOfs] ,MsgWindow.ePriority.premium);
		mMsgOfs++;
		mMsgWaitCnt	= mMsgDispTime;
		mInputWaitCnt	= c_inputNgTime;
	}
	//====================================================================================
	public void SetMsgSub( int msgId, bool isGaugeCtrl )
	{
		// Unknown ids are ignored, and the previous state is kept.
		if( !MasterData.BattleMsgData.ContainsKey( msgId ) ){
			return;
		}

		mIsGaugeCtrl	= isGaugeCtrl;

		m_battle_msg	msg	= MasterData.BattleMsgData[msgId];

		int	iStartWait	= msg.StartWait;

		if(iStartWait > 0){
			mIsStartWait = true;
		}
		mNonEnd = false;
		mMsgOfs			= 0;
		mIsActive		= true;
		mIsMessage		= true;
		mInputWaitCnt	= c_inputNgTime;
		mIsProcStop		= (msg.ProcStop > 0);
		mIsInputWait	= (msg.InputWait > 0);
		mMsgDispTime	= msg.DispFrame;
		// A DispFrame of 0 uses 120 frames (2 seconds); a negative value sets both counters to 0,
		// which turns off automatic advance.
		if( mMsgDispTime == 0 ){
			mMsgDispTime	= c_defaultWait;
		}
		mMsgWaitCnt		= mMsgDispTime;

		if( mMsgDispTime < 0 ){
			mMsgDispTime	= mMsgWaitCnt	= 0;
		}
        
        mStrPlayMsg	= msg.Text.Split( '\n' );

		// The first line is shown at once with the start wait, so mMsgOfs is already 1 when Update
		// begins.
		MsgWindow.SetMessage( mStrPlayMsg[mMsgOfs] ,MsgWindow.ePriority.premium, false, iStartWait );
		mMsgOfs++;
		if (mIsGaugeCtrl){
			BreakGauge.SetGaugeEnable( false );
		}
	}
	//====================================================================================
	public void EntryMsg( int msgId )
	{
		// Queues the message as a BattleController action rather than showing it now.
		gameObject.GetComponent<BattleController>().InsertAction( null, null, BattleController.ActionType.message, msgId,false);
	}
	//====================================================================================
	public bool IsProcStop()
	{
		// Reports a processing stop only while the message is active.
		if( !mIsActive ){
			return false;
		}
		return mIsProcStop;
	}
	//====================================================================================
    public void SetActive(bool isActive) {
        mIsActive = isActive;
	}
	//====================================================================================
	public bool IsActive()
	{
		return mIsActive;
	}
	//====================================================================================
	public static void SetMsg( int msgId, bool isEntry = false, bool isGaugeCtrl = true )
	{
		if( isEntry ){
			thisObj.GetComponent<BattleMsg>().EntryMsg( msgId );
		}
		else{
			thisObj.GetComponent<BattleMsg>().SetMsgSub( msgId, isGaugeCtrl );
		}
	}
	//====================================================================================
	public void ResetFuncSub()
	{
		mIsActive		= false;
		mIsMessage		= false;
	}
	//====================================================================================
	public void SetNonEndSub()
	{
		mNonEnd = true;
	}
	//====================================================================================
	public static void ResetFunc()
	{
		thisObj.GetComponent<BattleMsg>().ResetFuncSub();
	}
	//====================================================================================
	public static void ResetMsg()
	{
		thisObj.GetComponent<BattleMsg>().ResetFuncSub();
		MsgWindow.EndMessage();
	}
	//====================================================================================
	public static void SetNonEnd()
	{
		thisObj.GetComponent<BattleMsg>().SetNonEndSub();
	}
	//====================================================================================
	public void SetLockSub( bool isLock )
	{
		// Locking sets the active and stop flags without a message.
		mIsActive		= isLock;
		mIsProcStop		= isLock;
	}
	//====================================================================================
	public static void SetLock( bool isLock )
	{
		thisObj.GetComponent<BattleMsg>().SetLockSub( isLock );
	}
}
