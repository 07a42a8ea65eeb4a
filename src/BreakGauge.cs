/*
 * Drives a battle gauge that fills from 0 to 1 as hits land and, on reaching 1, enters a timed
 * break mode that drains the gauge over a configured number of seconds while a separate break-rate
 * number (100 outside a break) can be raised. The real value (mGaugeOfs) changes at once in the
 * Add/Down methods, and Update animates the displayed slider, a lagging red slider and a bonus
 * slider toward it, measuring time in 60-per-second frame units via Time.deltaTime * 60. "Fast"
 * values (mGaugeFastTmp, mGaugeNumberTmp) hold predicted gains that let callers ask whether a
 * break is about to start before the real add is applied. Initialize must run first because it
 * registers the instance that every static accessor reads.
 */
using UnityEngine;

public class BreakGauge : MonoBehaviour
{
	private const float c_gaugeDownMin = 0.00005f;

	/// <summary>
	/// Set by Initialize; all static helpers reach this component through it, and only
	/// IsBreakActive and GetBreakRate tolerate it still being null.
	/// </summary>
	public static GameObject thisObj = null;
	
	public GameObject gobjGauge;
	public GameObject gobjGaugeRed;
	
	public GameObject gobjGaugeNum;
	public UILabel mTextNumber;
	
	public GameObject gobjGaugeBonus;
	
	public GameObject gobjQuestionController;
	public GameObject gobjPlayerCharaController;
	
	public GameObject gobjParticle;
	public GameObject gobjParticleDown;
	
	/// <summary>
	/// Predicted gauge gain queued by AddGaugeFast; AddGauge subtracts what it really applied, and
	/// a break start clears it.
	/// </summary>
	private float mGaugeFastTmp = 0.0f;
	/// <summary>
	/// Pending gain folded into the gauge early by GaugeDownSub(isFirst); the next AddGauge
	/// subtracts it once so the same hit is not counted twice.
	/// </summary>
	private float mGaugeFastDown = 0.0f;

	/// <summary>
	/// Real gauge fill, kept in 0..1; reaching 1 starts a break.
	/// </summary>
	private float mGaugeOfs = 0.0f;
	/// <summary>
	/// Slider position that Update moves toward mGaugeOfs a little each frame.
	/// </summary>
	private float mDispGaugeOfs = 0.0f;
	private float mGaugeSpeed = 0.0f;
	private bool mIsGaureRedUpdate = false;

	/// <summary>
	/// Target the red slider animates toward once mIsGaureRedUpdate is set.
	/// </summary>
	private float mGaugeRedOfs = 0.0f;
	private float mDispGaugeRedOfs = 0.0f;
	private float mGaugeRedSpeed = 0.0f;
	
	/// <summary>
	/// Lets break draining run; while false a break holds its fill.
	/// </summary>
	private bool mIsBreakActive = false;
	private bool mIsBreak = false;
	private bool mIsUpdateRed = true;
	/// <summary>
	/// Frames counted at the start of a break before draining begins; draining waits until it
	/// reaches 60.
	/// </summary>
	private float mDownWait = 0.0f;
	
	private bool mIsGaugeActive = false;
	
	/// <summary>
	/// Break-rate number shown with one decimal; 100 outside a break, mStartRate when a break
	/// begins.
	/// </summary>
	private float mGaugeNumber = 0;
	private float mGaugeNumberTmp = 0;

	private int mStartRate = 100;

	/// <summary>
	/// Normal drain speed captured in Initialize, so each CheckStart rescales from the same base
	/// instead of compounding.
	/// </summary>
	private float c_gaugeDownBase = 0.0f;
	private float mBreakDownSpeed = 0.0f;
	private float mGaugeDownSpeed = 0.0f;
	/// <summary>
	/// Speed at which the displayed slider falls toward a lower real value; kept at least as fast
	/// as the break drain.
	/// </summary>
	private float mDefaultGaugeDown;
	
	/// <summary>
	/// Frames to hold the gauge before normal draining resumes after CheckStart or a resume.
	/// </summary>
	private float mGaugeDownWait;
	
	private bool mIsTutorialStop = false;
	private bool mIsTutorialAddStop = false;
	
	/// <summary>
	/// Set by CheckStart; normal draining only runs while it is true, and Reset or NextStartWait
	/// clear it.
	/// </summary>
	private bool mIsTouchStart = false;
	
	private float mLuckBonus = 0.0f;

	//連撃時間
	private int mBreakTime = 0;
	
	/// <summary>
	/// Frames left before the red slider starts catching up after a hit in GaugeDownSub.
	/// </summary>
	private float mGaugeRedUpdateWait = 0.0f;

	/// <summary>
	/// With isTmp the result includes pending gains from AddGaugeNumberFast.
	/// </summary>
	public static float GetBreakGaugeNum( bool isTmp = false )
	{
		if ( isTmp == true )
		{
			return thisObj.GetComponent<BreakGauge>().GetBreakTmp();
		}
		else
		{
			return thisObj.GetComponent<BreakGauge>().GetBreakNum( false );
		}
	}

	public static int GetBreakTime()
	{
		return thisObj.GetComponent<BreakGauge>().GetBreakTimeSub();
	}

	/// <summary>
	/// Returns false when no instance has been registered yet.
	/// </summary>
	public static bool IsBreakActive( bool isFast = true )
	{
		if ( thisObj == null )
		{
			return false;
		}
		
		return thisObj.GetComponent<BreakGauge>().IsBreak( isFast );
	}
	
	public static float GetBreakRate()
	{
		if ( thisObj == null )
		{
			return 0;
		}
		
		return thisObj.GetComponent<BreakGauge>().GetBreakRateSub();
	}

	public int GetBreakTimeSub()
	{
		if ( mIsBreak == false ) { return 0; }

		// Approximate seconds left in a break: with mBreakTime 10 and the gauge at 0.55, (int)5.5
		// gives 5.
		return ( int )( mGaugeOfs * mBreakTime );
	}
	
	public float GetBreakRateSub()
	{
		return mGaugeOfs;
	}

	/// <summary>
	/// Restores from a saved battle when resuming, then derives drain speeds and the start rate;
	/// call it before any other method.
	/// </summary>
	public void Initialize()
	{
		thisObj = gameObject;
		
		mIsBreak = false;
		mDownWait = 0;
		mGaugeOfs = 0.0f;
		mIsGaugeActive = true;

		if (GameResData.questData.isResume)
		{
			// On resume the red slider starts level with the restored fill and a 5-frame hold
			// delays draining.
			mDispGaugeOfs = mGaugeOfs = QuestResData.resumeBattle.gaugeNum;

			mDispGaugeRedOfs = mGaugeRedOfs = mDispGaugeOfs;
			mGaugeDownWait = 5.0f;
		}

		mTextNumber.text = "0.0";
		UpdateGauge( gobjGauge, mDispGaugeOfs );
		UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
		UpdateGauge( gobjGaugeBonus, mDispGaugeRedOfs );
		UpdateStatusBonus();
		
		// Must follow UpdateStatusBonus, which sets mGaugeDownSpeed.
		c_gaugeDownBase = mGaugeDownSpeed;

		// ブレイク系 補正
		mStartRate =
		 (QuestResData.breakGaugeData.startRate + LeaderSkill.GetNum(Define.eLeaderSkillOut.lo041_BreakStart));

		mDefaultGaugeDown = mGaugeDownSpeed;
		// The display falls at whichever of the two drain speeds is faster.
		if ( mDefaultGaugeDown < mBreakDownSpeed ) { mDefaultGaugeDown = mBreakDownSpeed; }
		
		mGaugeNumber = 100;
		mGaugeNumberTmp = 0;
		UpdateNumber();
		
		gobjGaugeNum.SetActive( false );
		
		// In this tutorial level breaks hold until TutoStopOff, and the drain speed just computed
		// by UpdateStatusBonus is replaced with a fixed slow value.
		if ( GameResData.questData.isTutorialGroup && GameResData.questData.lv == 4 )
		{
			mIsTutorialStop = true;
			mBreakDownSpeed = 0.00004f;
		}
		
		mIsTouchStart = false;
	}
	
	public void UpdateStatusBonus()
	{
		// Break duration in seconds is the quest value plus the agility bonus minus one, capped at
		// 45; draining a full gauge at 1/(seconds*60) per frame then takes that many seconds, so
		// 11 + 0 - 1 = 10 gives 1/600 per frame, and the 60-frame hold at break start adds one
		// more second.
		float agility = GameResData.GetBattleAgilityBonus();

		//秒数 破綻分は＋1
		float breakTime = QuestResData.breakGaugeData.breakTime + agility - 1;
		// 45秒を超えて失敗対応
		if (breakTime > 45)			breakTime = 45;

		//連撃影響(１秒あたり現象値)
		mBreakDownSpeed = 1 / ( breakTime * 60 );		//60秒で0.0166

		mBreakTime = (int)breakTime;

		//平時影響
		mGaugeDownSpeed = QuestResData.breakGaugeData.downSpeed - LeaderSkill.GetNum(Define.eLeaderSkillOut.lo043_GaugeDown) / 10000f;

		Utility.Log("normal:" + mGaugeDownSpeed + (" break:" + mBreakDownSpeed + " bonus:" + agility));

		// Luck bonus is added to every break-rate raise; luck 5 gives 0.5, and anything at or
		// above 10 gives the cap of 1.
		mLuckBonus = GameResData.GetBattleLuckBonus() / 10f;
		if ( mLuckBonus > 1 ) { mLuckBonus = 1; }
	}

	public void Reset()
	{
		mIsBreak = false;
		mDownWait = 0;
		mGaugeOfs = 0.0f;
		mGaugeFastTmp = 0.0f;
		
		mIsGaugeActive = true;
		
		mIsTouchStart = false;
	}


	/// <summary>
	/// Re-enters a saved break with its saved rate, then applies a support-monster starting gauge;
	/// run it after Initialize.
	/// </summary>
	public void ResumeBreakCheck()
	{
		if (GameResData.questData.isResume)
		{
			if (QuestResData.resumeBattle.isBreak)
			{
				mIsBreak = true;
				mDownWait = 0;
				
				mIsBreakActive = true;
				gobjGaugeNum.SetActive(true);
				
				gobjQuestionController.GetComponent<QuestionController>().SetBreak();
				
				mGaugeNumber = QuestResData.resumeBattle.gaugeRate;
				mGaugeNumberTmp = 0;
				UpdateNumber();

				// In this dungeon mode the gauge and break both stay frozen until re-enabled.
				if (GameResData.questData.isChocoboDungeon)
				{
					SetActive(false);
				}
			}
		}
		
		// startGauge2 is used only when startGauge is zero; a value capped at 1 fills the gauge
		// and starts a break immediately.
		if ( GameResData.questData.isExa == true )
		{
			float gaugeNum = SupportMonsterCommon.GetParam( SupportMonsterCommon.EParam.startGauge );
			
			if ( gaugeNum == 0 )
			{
				gaugeNum = SupportMonsterCommon.GetParam( SupportMonsterCommon.EParam.startGauge2 );
			}

			if ( gaugeNum > 0 )
			{
				if ( gaugeNum > 1 ) { gaugeNum = 1; }//200% ok
				AddGaugeSub( gaugeNum, true );
			}
		}
	}
	
	/// <summary>
	/// startGauge2 is capped at 0.5 here, half the cap used in ResumeBreakCheck.
	/// </summary>
	public void CheckExaSupport()
	{
		if ( GameResData.questData.isExa == true )
		{
			float gaugeNum = SupportMonsterCommon.GetParam( SupportMonsterCommon.EParam.startGauge2 );
			
			if ( gaugeNum > 0 )
			{
				//過去経緯で表記が百分率ではないので、前処理で半分にしています。
				//ここでは表記どおり、の実装で設定し直しています。
				if ( gaugeNum > 0.5f ) { gaugeNum = 0.5f; } 
				AddGaugeSub( gaugeNum, true );
			}
		}
	}


	void Update()
	{
		// Inactive objects do not update the gauge.
		if ( gameObject.activeSelf == false ) { return; }

		// Hides the bonus particle object once its effect has finished.
		if ( gobjParticle.activeSelf == true && gobjParticle.GetComponentInChildren<ParticleSystem>().IsAlive() == false )
		{
			gobjParticle.SetActive( false );
		}

		bool isWait = false;

		// In multiplayer, the memento-select phase skips the whole frame, and the action phases
		// pause gauge logic while the manager is inactive but still animate the sliders.
		if (GameResData.questData.isMulti)
		{
			PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			
			switch (pffmpManager.MyPhase)
			{
			case PffMultiPlay.ePffmpPhase.MementSelect: return;
				
			case PffMultiPlay.ePffmpPhase.BattleStartPlayer:
			case PffMultiPlay.ePffmpPhase.BattleStartEnemy:
			case PffMultiPlay.ePffmpPhase.JsEffectBeforeAction:
			case PffMultiPlay.ePffmpPhase.ActionPlayer:
			case PffMultiPlay.ePffmpPhase.ActionEnemy:
			case PffMultiPlay.ePffmpPhase.JsEffectAfterAction:
				if (pffmpManager.IsActive == false)
				{
					isWait = true;
				}
				break;
			}
		}

		if (isWait == false)
		{
			//連撃時
			if ( mIsBreak == true )
			{
				if ( mIsBreakActive == true )
				{
					if ( mIsTutorialStop == false )
					{
						mIsUpdateRed = true;
						
						// 60 frames is one second at 60 frames per second.
						if ( mDownWait < 60 )
						{
							mDownWait += Time.deltaTime * 60;
						}
						else
						{
							// While the butigire ability state is active the gauge does not drain,
							// in a break or otherwise.
							if ( AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.butigire ) == false )
							{
								mGaugeOfs -= mBreakDownSpeed * ( Time.deltaTime * 60 );
								mDispGaugeRedOfs = mGaugeOfs;
								
								// An emptied break ends and hides the number; the number itself is
								// reset separately by EndBreak.
								if ( mGaugeOfs <= 0 )
								{
									mGaugeOfs = 0;
										
									mIsBreak = false;
									gobjGaugeNum.SetActive( false );
									
								}
							}
						}
					}
				}

			}
			//平時
			else
			{	
				// In the tutorial this disables normal draining until SetGaugeActive re-enables
				// it.
				if(GameResData.questData.isTutorialGroup && mIsTutorialStop)
				{
					mIsGaugeActive = false;
				}
				
				// Normal draining starts only after CheckStart and after its wait frames run out.
				if(mIsTouchStart && mIsGaugeActive)
				{
					if ( mGaugeDownWait > 0 )
					{
						mGaugeDownWait -= Time.deltaTime * 60;
					}
					else
					{
						if ( AbilityStateController.IsActiveState( true, Define.eAbilityEffectType.butigire ) == false )
						{
							mGaugeOfs -= mGaugeDownSpeed * ( Time.deltaTime * 60 );
							if ( mGaugeOfs < 0 ) { mGaugeOfs = 0; }
						}
					}
				}
			}
		}

		//赤ゲージウェート
		if ( mGaugeRedUpdateWait > 0 )
		{
			// When the wait expires, the red slider targets the current real value and starts
			// animating.
			mGaugeRedUpdateWait -= Time.deltaTime * 60;

			if ( mGaugeRedUpdateWait <= 0 )
			{
				mGaugeRedUpdateWait = 0;
				mGaugeRedOfs = mGaugeOfs;
				SetGaugeRedSpeed();
				mIsGaureRedUpdate = true;
				
			}
		}

		// Red speed comes from SetGaugeRedSpeed; the target is snapped to exactly so float steps
		// cannot overshoot.
		if(mIsGaureRedUpdate)
		{
			if ( mDispGaugeRedOfs < mGaugeRedOfs )
			{
				mDispGaugeRedOfs += mGaugeRedSpeed * ( Time.deltaTime * 60 );
				if ( mDispGaugeRedOfs >= mGaugeRedOfs )
				{
					mDispGaugeRedOfs = mGaugeRedOfs;
					mIsGaureRedUpdate = false;
				}
				UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
			}
			else if ( mDispGaugeRedOfs > mGaugeRedOfs )
			{
				mDispGaugeRedOfs -= mGaugeRedSpeed * ( Time.deltaTime * 60 );
				if ( mDispGaugeRedOfs <= mGaugeRedOfs )
				{
					mDispGaugeRedOfs = mGaugeRedOfs;
					mIsGaureRedUpdate = false;
				}
				UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
			}
			else
			{
				UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
				mIsGaureRedUpdate = false;
			}
			
			// While the red slider animates, the main slider and number are not updated that
			// frame.
			return;
		}
		
		
		// Rising uses mGaugeSpeed from the last add; falling uses mDefaultGaugeDown.
		if ( mDispGaugeOfs != mGaugeOfs )
		{
			if ( mDispGaugeOfs < mGaugeOfs )
			{
				mDispGaugeOfs += mGaugeSpeed * ( Time.deltaTime * 60 );
				if ( mDispGaugeOfs >= mGaugeOfs )
				{
					mDispGaugeOfs = mGaugeOfs;
					mDispGaugeRedOfs = mDispGaugeOfs;
					mIsUpdateRed = false;
				}
				UpdateGauge( gobjGauge, mDispGaugeOfs );
			}
			else if ( mDispGaugeOfs > mGaugeOfs )
			{
				// If the real value dropped to zero, the red slider is cleared with it.
				mDispGaugeOfs -= mDefaultGaugeDown * ( Time.deltaTime * 60 );
				if ( mDispGaugeOfs <= mGaugeOfs )
				{
					mDispGaugeOfs = mGaugeOfs;
					mIsUpdateRed = false;
				}
				if ( mDispGaugeOfs <= 0 )
				{
					mDispGaugeRedOfs = 0;
				}
				UpdateGauge( gobjGauge, mDispGaugeOfs );
			}
			
			// With mIsUpdateRed the red slider follows the main slider exactly instead of lagging.
			if(mIsUpdateRed)
			{
				mDispGaugeRedOfs = mDispGaugeOfs;
			}
			
			//addition gauge
			if(gobjGaugeBonus.activeSelf)
			{
				UpdateGauge( gobjGaugeBonus, mDispGaugeOfs );
			}

			UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
			
			UpdateNumber();
		}
	}
	
	/// <summary>
	/// Exact comparison works because every drain clamps the value to 0.
	/// </summary>
	public bool IsGaugeEnd()
	{
		return mGaugeOfs == 0.0f; 
	}
	
	/// <summary>
	/// With isFast, pending gain counts: a gauge of 0.9 with 0.15 queued already reports a break.
	/// </summary>
	public bool IsBreak( bool isFast = true )
	{
		if ( isFast == true )
		{
			return ( mIsBreak == true || mGaugeOfs + mGaugeFastTmp >= 1.0f );
		}
		else
		{
			return mIsBreak;
		}
	}
	
	//addition gauge
	public void AddBreak( float skillBonus = 0 )
	{
		// Only adds during a break; the fill is capped at 1 and the display rises over about 10
		// frames.
		if ( mIsBreak == false ) { return; }

		mGaugeOfs += skillBonus;
		if ( mGaugeOfs >= 1.0f )
		{
			mGaugeOfs = 1.0f;
		}

		mGaugeSpeed = ( mGaugeOfs - mDispGaugeOfs ) / 10;

		if ( skillBonus > 0 )
		{
			gobjGaugeBonus.SetActive( true );
			gobjGaugeBonus.GetComponent<Animator>().Play(0);
			
			gobjParticle.SetActive( true );
			gobjParticle.GetComponentInChildren<ParticleSystem>().Play();
			
			SoundDrv.PlaySe("se1025");
		}
	}
	
	/// <summary>
	/// Sends the red slider toward the current display; ignored during a break.
	/// </summary>
	public void GaugeRedUpdate()
	{
		if ( mIsBreak == true ) { return; }

		
		mGaugeRedOfs = mDispGaugeOfs;
		mIsUpdateRed = false;
		mIsGaureRedUpdate = true;
		SetGaugeRedSpeed();
	}
	
	/// <summary>
	/// Shrinking covers the gap in 10 frames (0.8 to 0.5 moves 0.03 per frame); growing uses a
	/// fixed 0.1 per frame.
	/// </summary>
	private void SetGaugeRedSpeed()
	{
		mGaugeRedSpeed = ( mDispGaugeRedOfs - mGaugeRedOfs ) / 10;
		if ( mGaugeRedSpeed < 0 ) { mGaugeRedSpeed = 0.1f; }
	}
	
	/// <summary>
	/// Queues the gain an AddGauge call would give with no skill or ability bonus, for
	/// IsBreak(true) and GetGaugeNum(true).
	/// </summary>
	public void AddGaugeFast()
	{
		if ( mIsTutorialAddStop == true ) { return; }
		if ( mIsBreak == true ) { return; }

		// Party bonus is breakRate plus breakShellingRate minus one plus the leader skill; 1.2 +
		// 1.0 - 1 + 0 gives 1.2, and a total at or below 0 becomes 1.
		float partyBonus = QuestResData.partyBonus.breakRate + QuestResData.partyBonus.breakShellingRate - 1.0f;
		partyBonus += LeaderSkill.GetNum( Define.eLeaderSkillOut.lo042_GaugeUp );

		if ( partyBonus <= 0 ) { partyBonus = 1.0f; }

		float gaugeValue = (QuestResData.memento.gaugeUp / 100f) * partyBonus;

		mGaugeFastTmp += gaugeValue;
	}
	
	/// <summary>
	/// Returns true only when this call filled the gauge; it returns false while a break is running
	/// or adds are stopped for the tutorial.
	/// </summary>
	public bool AddGauge( float skillBonus = 0, float abilityBonus = 0, bool isBreakStart = true )
	{
		if ( mIsTutorialAddStop == true ) { return false; }
		if ( mIsBreak == true ) { return false; }

		float partyBonus = QuestResData.partyBonus.breakRate + QuestResData.partyBonus.breakShellingRate - 1.0f;
		partyBonus += LeaderSkill.GetNum( Define.eLeaderSkillOut.lo042_GaugeUp );

		if ( partyBonus <= 0 ) { partyBonus = 1.0f; }
		if ( abilityBonus <= 0 ) { abilityBonus = 1.0f; }

		// With gaugeUp 10, skill 0.05, party 1.2 and ability 1: (0.1 + 0.05) * 1.2 = 0.18.
		float gaugeValue = ( ( QuestResData.memento.gaugeUp / 100f ) + skillBonus ) * partyBonus * abilityBonus;

		// Gain already folded in by GaugeDownSub(isFirst) is removed once here.
		if ( mGaugeFastDown > 0 )
		{
			gaugeValue -= mGaugeFastDown;
			mGaugeFastDown = 0;
		}
		
		AddGaugeSub( gaugeValue, isBreakStart );
		mGaugeFastTmp -= gaugeValue;
		if ( mGaugeFastTmp < 0 )
		{
			mGaugeFastTmp = 0;
		}

		if ( skillBonus > 0 ) {
			gobjGaugeBonus.SetActive( true );
			gobjGaugeBonus.GetComponent<Animator>().Play(0);
			
			gobjParticle.SetActive( true );
			gobjParticle.GetComponentInChildren<ParticleSystem>().Play();
			
			SoundDrv.PlaySe("se1025");
		}

		// A break start clamps the fill to exactly 1.0f, so this equality holds.
		return mGaugeOfs == 1;
	}
	
	/// <summary>
	/// Adds without the tutorial or break guards and leaves mIsBreakActive as it is when the fill
	/// reaches 1.
	/// </summary>
	public void AddGaugeOne( float skillBonus )
	{
		AddGaugeSub( skillBonus, false );
		
		if ( skillBonus > 0 ) {
			gobjGaugeBonus.SetActive( true );
			gobjGaugeBonus.GetComponent<Animator>().Play(0);
			
			gobjParticle.SetActive( true );
			gobjParticle.GetComponentInChildren<ParticleSystem>().Play();
			
			SoundDrv.PlaySe("se1025");
		}
	}
	
	/// <summary>
	/// Shared add path: the red slider follows the display unless a hold is pending or it is at
	/// zero, and reaching 1 starts a break.
	/// </summary>
	private void AddGaugeSub( float addGaugeNum, bool isBreakStart = true )
	{
		if ( mGaugeDownWait <= 0 && mDispGaugeRedOfs > 0 )
		{
			mGaugeOfs += addGaugeNum;
			mIsUpdateRed = false;
		}
		else
		{
			mGaugeOfs += addGaugeNum;
			mIsUpdateRed = true;
		}

		// The display reaches the new value in about 10 frames.
		mGaugeSpeed = ( mGaugeOfs - mDispGaugeOfs ) / 10;
		
		// The break rate is set before clamping; the notify calls after it show the break on other
		// components.
		if ( mGaugeOfs >= 1.0f )
		{
			SetBreakNumRate();
			UpdateNumber();
		
			mGaugeOfs = 1.0f;
			
			mIsBreak = true;
			mDownWait = 0;
			
			if ( isBreakStart == true )
			{
				mIsBreakActive = true;
			}
			
			mGaugeFastTmp = 0;
			
			// A tutorial stop overrides isBreakStart, so draining waits for TutoStopOff.
			if ( mIsTutorialStop == true )
			{
				mIsBreakActive = false;
			}
			
			gobjGaugeNum.SetActive( true );
			
			if ( mDefaultGaugeDown < mBreakDownSpeed ) { mDefaultGaugeDown = mBreakDownSpeed; }
			
			gobjQuestionController.GetComponent<QuestionController>().SetBreak();
			
			SoundDrv.PlaySe("se1012");

			gobjPlayerCharaController.GetComponent<PlayerCharaController>().BreakStart();
		}
		
		// Uses the displayed value; Update animates it toward the new real value.
		UpdateGauge( gobjGauge, mDispGaugeOfs );
	}

	/// <summary>
	/// Unlike AddGaugeSub, a break started here always activates draining, and the break-start
	/// steps run only if no break is already in progress.
	/// </summary>
	public void SetGauge( float gauge )
	{
		mGaugeOfs = gauge;
		
		if ( mIsBreak == false && mGaugeOfs >= 1.0f )
		{
			SetBreakNumRate();
			UpdateNumber();
		
			mGaugeOfs = 1.0f;
			
			mIsBreak = true;
			mDownWait = 0;
			
			
			mIsBreakActive = true;
			
			mGaugeFastTmp = 0;
			gobjGaugeNum.SetActive( true );
			
			if ( mDefaultGaugeDown < mBreakDownSpeed ) { mDefaultGaugeDown = mBreakDownSpeed; }
			
			gobjQuestionController.GetComponent<QuestionController>().SetBreak();
			
			SoundDrv.PlaySe("se1012");

			gobjPlayerCharaController.GetComponent<PlayerCharaController>().BreakStart();
		}
		
		UpdateGauge( gobjGauge, mDispGaugeOfs );
	}

	//連撃ゲージ数値UP
	public void AddGaugeNumber()
	{
		// Break-only raise by the memento amount; AddGaugeNumberNormal is the version that works
		// outside a break.
		if ( mIsBreak == false ) { return; }

		AddGaugeNumberSub( QuestResData.memento.breakNumUp );
		UpdateNumber();
	}

	public void AddGaugeNumberNormal()
	{
		if ( mIsBreak == true ) { return; }
		
		AddGaugeNumberSub( QuestResData.memento.breakNumUp );
		UpdateNumber();
	}

	public void AddGaugeNumber( float num )
	{
		if ( mIsBreak == false ) { return; }
		
		AddGaugeNumberSub( num );

		UpdateNumber();
	}

	/// <summary>
	/// Queues a predicted raise read by GetBreakTmp; a later real raise consumes it through
	/// CalcNumberTmp.
	/// </summary>
	public void AddGaugeNumberFast( float num )
	{
		//仮計算
		if ( mIsBreak == false ) { return; }
		
		mGaugeNumberTmp += num;
	}
	
	private void SetBreakNumRate()
	{
		mGaugeNumber = mStartRate;
	}
	//追加UP
	private void AddGaugeNumberSub( float addNum )
	{
		// Each raise adds the amount plus luck plus the leader-skill value divided by 100: 2 + 0.5
		// + 0.1 gives 2.6.
		float debuff = LeaderSkill.GetNum( Define.eLeaderSkillOut.lo048_BreakRate ) / 100f;

		mGaugeNumber += addNum + mLuckBonus + debuff;
		CalcNumberTmp( addNum + mLuckBonus + debuff );

		//念のため 1桁とかにされたら困るので
		if ( mGaugeNumber > 1000 )
		{
			mGaugeNumber = 999.9f;
		}
	}
	
	/// <summary>
	/// Raises by the exact amount, without luck or leader-skill additions.
	/// </summary>
	private void AddGaugeNumberEx( float addNum )
	{
		if ( mIsBreak == false ) { return; }

		mGaugeNumber += addNum;
		CalcNumberTmp( addNum );
		
		//念のため 1桁とかにされたら困るので
		if ( mGaugeNumber > 1000 )
		{
			mGaugeNumber = 999.9f;
		}

		UpdateNumber();
	}
	
	/// <summary>
	/// Pending raise never goes below zero.
	/// </summary>
	private void CalcNumberTmp( float addTmp )
	{
		mGaugeNumberTmp -= addTmp;
		if ( mGaugeNumberTmp < 0 )
		{
			mGaugeNumberTmp = 0;
		}
	}

	private void UpdateGauge( GameObject gaugeObject, float num )
	{
		gaugeObject.GetComponent<UISlider>().sliderValue = num;
	}

	private void UpdateNumber()
	{
		float dispNum = BreakNumFloor( mGaugeNumber );
		mTextNumber.text = dispNum.ToString("0.0");

	}

	//数字は下位桁切捨て
	private float BreakNumFloor( float checkNum )
	{
		// Truncates to one decimal: 123.456 becomes 1234 tenths, shown as 123.4.
		int tmpInt = Mathf.FloorToInt( checkNum * 10.0f );
		float retNum = tmpInt;
		retNum /= 10.0f;
		return retNum;
	}
	
	/// <summary>
	/// Runs once per start until Reset or NextStartWait; ignored during a break.
	/// </summary>
	public void CheckStart( bool active = true )
	{
		if ( mIsTouchStart == true ) { return; }
		if ( mIsBreak == true ) { return; }
		
		SetGaugeActive( active );
		
		// gaugeDownRate is a percentage of the base speed, and the display drain matches it.
		mGaugeDownSpeed = c_gaugeDownBase * ( QuestResData.memento.gaugeDownRate / 100f );
		mGaugeDownWait = QuestResData.memento.gaugeWaitFrame;
		
		mDefaultGaugeDown = mGaugeDownSpeed;
		
		mIsTouchStart = true;
	}

	public void NextStartWait()
	{
		mIsTouchStart = false;
	}

	public void SetActive( bool active )
	{
		SetGaugeActive( active );
		SetBreakActive( active );
	}
	
	public void SetGaugeActive( bool active ) { mIsGaugeActive = active; }
	public void SetBreakActive( bool active ) { mIsBreakActive = active; }
	
	/// <summary>
	/// Both branches behave the same: outside a (predicted) break it returns 100, and a number
	/// still below the start rate reports the start rate.
	/// </summary>
	public float GetBreakNum( bool isFast = false )
	{
		if ( isFast == false )
		{
			if ( IsBreak( true ) == false ) { return 100; }
			if ( mGaugeNumber < mStartRate ) { return mStartRate; }
		}
		else
		{
			//高速処理用(がfalseのケースで呼ばない）
			if ( IsBreak( true ) == false ) { return 100; }
			if ( mGaugeNumber < mStartRate ) { return mStartRate; }
		}

		return BreakNumFloor(mGaugeNumber);
	}
	
	/// <summary>
	/// Same as GetBreakNum but including pending raises from AddGaugeNumberFast.
	/// </summary>
	public float GetBreakTmp()
	{
		if ( IsBreak( true ) == false ) { return 100; }
		if ( mGaugeNumber < mStartRate ) { return mStartRate; }

		return BreakNumFloor(mGaugeNumber + mGaugeNumberTmp);
	}
	
	/// <summary>
	/// With isFast the pending gain is added, so the result can exceed 1.
	/// </summary>
	public float GetGaugeNum( bool isFast = false )			{ if ( isFast ) { return mGaugeOfs + mGaugeFastTmp; } return mGaugeOfs; }
	
	//連撃HIT数表示を終了する
	//連撃HIT数表示数値を戻す
	//表示を消す
	public void EndBreak()
	{
		// Only the number and its label are reset; the gauge and mIsBreak are untouched.
		mGaugeNumber = 100;
		mGaugeNumberTmp = 0;
		UpdateNumber();
		
		gobjGaugeNum.SetActive( false );
	}
	
	/// <summary>
	/// -1 sets 0.99 and 0 clears everything; the following AddGauge then adds one normal hit's
	/// gain, which may start a break.
	/// </summary>
	public void SetDebugGauge( float gauge = -1 )
	{
		if ( gauge == -1 )
		{
			mGaugeOfs = 0.99f;
		}
		else if ( gauge == 0 )
		{
			ResetGauge();
		}
		else
		{
			mGaugeOfs = gauge;
			
		}
		
		// Does nothing during a break or while adds are stopped for the tutorial.
		AddGauge( 0, 0, true );
	}
	
	//チュートリアル用、一定までゲージを溜める
	public void SetTutoGauge( float rate )
	{
		mGaugeOfs = rate;
		AddGauge( 0, 0, true );
	}
	
	/// <summary>
	/// Stopping also freezes break draining; TutoStopOff resumes it.
	/// </summary>
	public void TutoStopOn()
	{
		mIsTutorialStop = true;
		mIsBreakActive = false;
	}
	
	public void TutoStopOff()
	{
		mIsTutorialStop = false;
		mIsBreakActive = true;
	}
	
	public void TutoAddStopOn()
	{
		mIsTutorialAddStop = true;
	}

	public void TutoAddStopOff()
	{
		mIsTutorialAddStop = false;
	}
	
	/// <summary>
	/// num is a percentage of the full gauge.
	/// </summary>
	public static void AddSkillGauge( int num )
	{
		thisObj.GetComponent<BreakGauge>().AddSkillGaugeSub(num);
	}
	
	public void AddSkillGaugeSub( int num )
	{

        // 連撃中はゲージ回復またはUPそのまま依存
		float addGauge = (float)( num / 100.0f );
		
		// Outside a break the gain can start one; during a break it only refills, capped at 1.
		if ( mIsBreak == false )
        {
			AddGaugeSub( addGauge, true );
		}
		else
		{
			mGaugeOfs += addGauge;
			
			if ( mGaugeOfs > 1.0f )
			{
				mGaugeOfs = 1.0f;
			}
		}
	}
	
	public static void GaugeDown(int num, bool isFirst = false)
	{
		thisObj.GetComponent<BreakGauge>().GaugeDownSub(num, isFirst);
	}

	public void GaugeDownSub( float num, bool isFirst)
	{
		// num is a percentage: 10 removes 0.1 of the gauge.
		float downGauge = (float)(num / 100.0f);
		
		// During a break both sliders jump straight to the new value, and an emptied gauge ends
		// the break.
		if ( mIsBreak == true )
        {
			mGaugeOfs -= downGauge;
			mDispGaugeRedOfs = mGaugeOfs;
			mDispGaugeOfs = mGaugeOfs;
			
			if ( mGaugeOfs <= 0 )
			{
				mGaugeOfs = 0;
					
				mIsBreak = false;
				gobjGaugeNum.SetActive( false );
			}
		}
		else
		{
			// On the first hit the queued prediction becomes real and is remembered, so with 0.12
			// queued, 0.5 filled and num 10 the gauge becomes 0.52 and the next AddGauge adds 0.12
			// less.
			if(isFirst)
			{
				mGaugeOfs += mGaugeFastTmp;
				mGaugeFastDown = mGaugeFastTmp;
				mGaugeFastTmp = 0;
			}
			
			mGaugeOfs -= downGauge;
			// The main slider jumps while the red slider stays, showing the lost part.
			mDispGaugeOfs = mGaugeOfs;
			
			if ( mGaugeOfs < 0 ) { mGaugeOfs = 0; }
			
			mIsGaureRedUpdate = false;
			// 75 frames, about 1.25 seconds at 60 frames per second, before the red slider catches
			// up.
			mGaugeRedUpdateWait = 75.0f;
			
		}
		
		// The particle restarts from time 0 on every hit.
		if(!GameResData.questData.isChocoboDungeon)
		{
			gobjParticleDown.SetActive( true );
			gobjParticleDown.GetComponentInChildren<ParticleSystem>().time = 0;
			gobjParticleDown.GetComponentInChildren<ParticleSystem>().Play();
		}
		
		UpdateGauge( gobjGauge, mDispGaugeOfs );
	}
	
	public static void LymmentDown( int num )
	{
		thisObj.GetComponent<BreakGauge>().LymmentDownSub(num);
	}
	
	/// <summary>
	/// Lowers the break rate, clears pending raises and never goes below 150; it works in or out of
	/// a break.
	/// </summary>
	public void LymmentDownSub( int num )
	{
		mGaugeNumber -= num;
		mGaugeNumberTmp = 0;
		
		if ( mGaugeNumber < 150 ) { mGaugeNumber = 150; }
		
		UpdateNumber();
	}
	
	/// <summary>
	/// Clears the break number and both gauge values; the bonus slider is left as it is.
	/// </summary>
	public void ResetGauge()
	{
		EndBreak();
		mDispGaugeRedOfs = mGaugeRedOfs = mDispGaugeOfs = mGaugeOfs = 0;
		UpdateGauge( gobjGaugeRed, mDispGaugeRedOfs );
		UpdateGauge( gobjGauge, mDispGaugeOfs );

		mIsBreak = false;
	}
	
	public static void SetGaugeEnable( bool isActive )
	{
		thisObj.GetComponent<BreakGauge>().SetActive( isActive );
	}
	
	public static void SetGaugeNumberEx( float num )
	{
		thisObj.GetComponent<BreakGauge>().AddGaugeNumberEx( num );
	}
	
	public static void SetGaugeNumberFast( float num )
	{
		thisObj.GetComponent<BreakGauge>().AddGaugeNumberFast( num );
	}
	
}
