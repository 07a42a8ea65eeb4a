/*
 * Drives the options screen's two-way switches for stamina display, sound effects, music, push
 * notifications and frame rate. Each handler writes one field of MenuCommon.Option, moves that
 * setting's highlight frame to the left or right button, saves the options and plays a
 * confirmation sound. Start runs every update method once so the frames match the saved values
 * when the screen opens.
 */
using UnityEngine;

public class Menu_OthersOption : MonoBehaviour
{
	/// <summary>
	/// Local x of the highlight frame when the setting's left-hand choice is active; c_right is the
	/// x for the other choice.
	/// </summary>
	private const int c_left = -15;
	private const int c_right = 160;
	public GameObject gobjStaminaNextBtn;
	public GameObject gobjStaminaMaxBtn;
	public GameObject gobjStaminaFrame;
	public GameObject gobjBgmOnBtn;
	public GameObject gobjBgmOffBtn;
	public GameObject gobjBgmFrame;
	public GameObject gobjSeOnBtn;
	public GameObject gobjSeOffBtn;
	public GameObject gobjSeFrame;
	public GameObject gobjPushOnBtn;
	public GameObject gobjPushOffBtn;
	public GameObject gobjPushFrame;
	public GameObject gobjFps60Btn;
	public GameObject gobjFps30Btn;
	public GameObject gobjFpsFrame;

	// Use this for initialization
	void Start()
	{
		this.StaminaBtnUpdate();
		this.SeBtnUpdate();
		this.BgmBtnUpdate();
		this.PushBtnUpdate();
		this.FpsBtnUpdate();
	}

	//**************************************************************************
	// スタミナ
	//**************************************************************************
	private void OnStaminaNext()
	{
		MenuCommon.Option.StaminaNext = true;
		this.StaminaBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void OnStaminaMax()
	{
		MenuCommon.Option.StaminaNext = false;
		this.StaminaBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void StaminaBtnUpdate()
	{
		// StaminaNext true shows the frame on the left button, false on the right.
		bool staminaNext = MenuCommon.Option.StaminaNext;
		this.SetFramePos( this.gobjStaminaFrame, staminaNext );
	}

	//**************************************************************************
	// 効果音
	//**************************************************************************
	private void OnSeOn()
	{
		MenuCommon.Option.SeOn = true;
		this.SeBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void OnSeOff()
	{
		MenuCommon.Option.SeOn = false;
		this.SeBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void SeBtnUpdate()
	{
		bool seOn = MenuCommon.Option.SeOn;
		this.SetFramePos( this.gobjSeFrame, seOn );
	}

	//**************************************************************************
	// BGM
	//**************************************************************************
	private void OnBgmOn()
	{
		MenuCommon.Option.BgmOn = true;
		this.BgmBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
		// Runs after BgmOn has been set and saved, so by then the stored value already holds the
		// new choice.
		SoundDrv.ChangeBgmOnOff();
	}

	private void OnBgmOff()
	{
		MenuCommon.Option.BgmOn = false;
		this.BgmBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
		SoundDrv.ChangeBgmOnOff();
	}

	private void BgmBtnUpdate()
	{
		bool bgmOn = MenuCommon.Option.BgmOn;
		this.SetFramePos( this.gobjBgmFrame, bgmOn );
	}

	//**************************************************************************
	// プッシュ通知
	//**************************************************************************
	private void OnPushOn()
	{
		MenuCommon.Option.PushNotification = true;
		this.PushBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void OnPushOff()
	{
		MenuCommon.Option.PushNotification = false;
		this.PushBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );

		//設定前の通知キャンセル
		Notification.CancelScheduleNotification( UserData.Option.NotificationType.Max );
	}

	private void PushBtnUpdate()
	{
		// PushNotification true places the frame left; turning it off also cancels scheduled
		// notifications, while turning it on schedules nothing here.
		bool pushOn = MenuCommon.Option.PushNotification;
		this.SetFramePos( this.gobjPushFrame, pushOn );
	}

	//**************************************************************************
	// FPS
	//**************************************************************************
	private void OnFps60()
	{
		MenuCommon.Option.Fps = 60;
		this.FpsBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void OnFps30()
	{
		MenuCommon.Option.Fps = 30;
		this.FpsBtnUpdate();
		MenuCommon.SaveOption();
		SoundDrv.PlaySe( "se1001" );
	}

	private void FpsBtnUpdate()
	{
		// Any Fps other than 60 counts as the right-hand choice; for example 30 puts the frame at
		// x = 160.
		bool fps60 = (MenuCommon.Option.Fps == 60);
		// Applies the stored rate to the engine here, so opening the screen and either Fps handler
		// both set Application.targetFrameRate.
		Application.targetFrameRate = MenuCommon.Option.Fps;
		this.SetFramePos( this.gobjFpsFrame, fps60 );
	}

	//**************************************************************************
	// 枠の位置変更
	//**************************************************************************
	private void SetFramePos( GameObject gobj, bool isLeft )
	{
		Vector3 pos = gobj.transform.localPosition;
		if ( isLeft )
		{
			pos.x = c_left;
		}
		else
		{
			pos.x = c_right;
		}
		gobj.transform.localPosition = pos;
	}
}
