/*
 * Drives one character's portrait in the battle attribute row. It shows the character sprite, the
 * ability charge counter, the skill name and icon animations, the leader skill effect and the
 * premium skill gauge, and it reads and writes the shared records in GameResData.player[mId] and
 * QuestResData. Initialize must run first, because Update does nothing until it sets
 * mIsInitialize. SetOut sends the character away, and Reset or SetIn brings it back. Update then
 * waits for the return animation to end before it applies a pending down state, refreshes the
 * ability display for the current memento and re-enables touch. Touches arrive through
 * OnCharaTouch and OnCharaLongTouch, which open or close the leader and premium skill windows
 * before forwarding a tap to PlayerCharaController.
 */
using UnityEngine;

public class AttrCharaObj : MonoBehaviour {
	/// <summary>
	/// State of the skill icon animation. SetIconAnim sets it and Update advances it: In is
	/// followed by Open or Stay through CheckIdleAnim, and Open becomes Idle once its animation
	/// ends.
	/// </summary>
	public enum eIconStat {
		None = 0,

		Idle = 1,
		Open = 2,
		In = 3,
		Out = 4,
		Stay = 5,

		max,
	}

	public GameObject gobjChara;
	public GameObject gobjAttrCharaController;
	public GameObject gobjChargeNumBase;
	public UILabel textChargeNum;
	public GameObject gobjAbilityNameBase;
	public UILabel textAbilityName;

	public GameObject gobjSkillIcon;
	public GameObject[] gobjSkillIconAnime;
	public GameObject gobjSkillAnime;
	public UILabel textSkillName;

	/// <summary>
	/// Set by SetSkillAnime while the skill name animation plays. When that animation ends, Update
	/// clears it, shows the icon and starts the In animation.
	/// </summary>
	private bool mIsSkillIconAnime = false;

	public GameObject gobjSkillWindow;
	public GameObject gobjPremiumSkill;
	public GameObject gobjPremiumSkillGauge;
	public GameObject gobjPremiumSkillFilter;
	public GameObject gobjPremiumInfoBtn;
	/// <summary>
	/// True from SetPremiumSkill until ResetPremiumSkill or OnPlayPremiumSkill. While it is set, a
	/// long touch opens the premium window instead of the leader skill window.
	/// </summary>
	private bool mIsWaitPremiumSkill = false;
	/// <summary>
	/// Window-open flags. Update clears them and closes their window as soon as no finger touches
	/// the screen, so a window stays up only while pressing.
	/// </summary>
	private bool mIsSetPremiumSkillWindow = false;
	/// <summary>
	/// Gates whether a full gauge shows the filter and info button in SetPremiumSkill. It is
	/// cleared for the cosmos jobs once their skill is spent.
	/// </summary>
	private bool mIsSkillActive = true;

	/// <summary>
	/// True when this slot is the quest leader or slot 4.
	/// </summary>
	private bool mIsLeaderSkill = false;
	public GameObject gobjLeaderSkillBase;
	private bool mIsSetLeaderSkillWindow = false;

	public GameObject gobjDebuffIcon;

	public GameObject gobjSetNum;

	private eIconStat mIconStat;

	private int mId;
	private bool mIsInitialize = false;
	/// <summary>
	/// Set by Reset. Update waits for the character animation to finish, then completes the return.
	/// </summary>
	private bool mIsIn = false;
	/// <summary>
	/// True while the character is away. It blocks enabling the collider and charge updates, and it
	/// forces the icon into Out.
	/// </summary>
	private bool mIsOut = false;
	/// <summary>
	/// A pending request to show the down sprite once the return finishes. SetIn keeps it across
	/// Reset, which clears it.
	/// </summary>
	private bool mIsDown = false;
	private bool mIsAbilitySet = false;
	private int mJobId;
	/// <summary>
	/// A deferred skill name animation, played by the next Reset.
	/// </summary>
	private bool mIsAnimReq = false;
	/// <summary>
	/// Set when more than one finger touches, and cleared once all fingers lift. It also makes the
	/// next OnCharaTouch do nothing.
	/// </summary>
	private bool mIsReleaseWait = false;

	public void Initialize( int id ) {
		mId = id;

		mIsLeaderSkill = false;
		if( mId == QuestResData.leaderId || mId == 4 ) {
			mIsLeaderSkill = true;
		}

		// On resume, restores this slot's saved gauge points before the gauge is built further
		// down.
		if( GameResData.questData.isResume ) {
			GameResData.player[ id ].premiumData.point = QuestResData.resumeBattle.premiumGaugePoint[ id ];
		}

		mJobId = GameResData.player[ mId ].jobId;
		SetCharaSprite();

		mIsInitialize = true;
		// The character starts out, so the collider stays off and any icon request becomes Out
		// until a Reset brings it in.
		mIsOut = true;
		mIsDown = false;
		mIsSkillIconAnime = false;
		mIconStat = eIconStat.None;

		SetBoxColliderEnable( false );

		gobjChargeNumBase.SetActive( false );
		gobjAbilityNameBase.SetActive( false );

		gobjSetNum.SetActive( false );

		int type = ( int )QuestResData.memento.type;
		GameResData.CharaAbilityData data = GameResData.player[ mId ].abilityData[ type ];

		mIsAbilitySet = data.isSet;

		gobjSkillIcon.SetActive( false );
		if( GameResData.player[ id ].skillData.id > 0 ) {
			if( !GameResData.player[ id ].skillData.isHide ) {
				string skillName = GameResData.player[ mId ].skillData.name;
				Vector3 scale = textSkillName.gameObject.transform.localScale;

				// Shrinks the label width by one for each character past eight. A name of 8 or
				// fewer characters gets 17, and a 12-character name gets 17 - (12 - 8) = 13.
				scale.x = 17;
				if( skillName.Length >= 9 ) {
					scale.x = 17 - ( skillName.Length - 8 );
				}

				textSkillName.transform.localScale = scale;

				textSkillName.text = GameResData.player[ mId ].skillData.name;
			}
		}
		gobjSkillAnime.SetActive( false );
		if( mIsLeaderSkill ) {
			// Always hidden first. The effect is shown and initialized again only when a leader
			// skill id is set.
			gobjLeaderSkillBase.GetComponent<LeaderSkillEffectLow>().SetHide( mId );
			gobjLeaderSkillBase.SetActive( false );
			if( GameResData.player[ mId ].leaderSkillData.id > 0 ) {
				gobjLeaderSkillBase.SetActive( true );
				gobjLeaderSkillBase.GetComponent<LeaderSkillEffectLow>().Initialize( mId );
				gobjSkillWindow.SetActive( true );
			}
		}
		CheckSkillColor();
		// Cleared here. InitPremiumSkillGauge sets it back to true when the premium skill is
		// enabled.
		mIsSkillActive = false;

		gobjPremiumSkillGauge.SetActive( false );
		if( GameResData.player[ mId ].premiumData.enable ) {
			InitPremiumSkillGauge();
		}
		gobjPremiumSkillFilter.SetActive( false );
		gobjPremiumInfoBtn.SetActive( false );
		mIsWaitPremiumSkill = false;

		// On resume, the listed jobs that had already used their premium skill (premCount > 0)
		// start with the gauge hidden. The cosmos jobs start hidden too if the cosmos skill was
		// played.
		if( GameResData.questData.isResume ) {
			if( QuestResData.resumeBattle.premCount[ mId ] > 0 ) {
				if( GameResData.player[ mId ].jobId == 122
				||( GameResData.player[ mId ].jobId == 399 )
				||( GameResData.player[ mId ].jobId == 68 )) {
					gobjPremiumSkill.SetActive( false );
					gobjPremiumSkillGauge.SetActive( false );
					GameResData.player[ mId ].premiumData.isHide = true;
				}
			}

			if( QuestResData.resumeBattle.isPlayCosmosSkill ) {
				if( IsCosmosSkill() ) {
					gobjPremiumSkill.SetActive( false );
					gobjPremiumSkillGauge.SetActive( false );
					GameResData.player[ mId ].premiumData.isHide = true;
					mIsSkillActive = false;
				}
			}
		}
	}

	/// <summary>
	/// Shows the gauge and fills it from the stored point, max and memento flags. isPlay then
	/// mirrors whether the gauge is already full.
	/// </summary>
	void InitPremiumSkillGauge() {
		gobjPremiumSkillGauge.SetActive( true );
		mIsSkillActive = true;
		gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().Initialize( GameResData.player[ mId ].premiumData.point,
		                                                                   GameResData.player[ mId ].premiumData.pointMax,
		                                                                   GameResData.player[ mId ].premiumData.memento,
		                                                                   IsCosmosSkill() );
		gobjPremiumSkillFilter.SetActive( true );
		gobjPremiumSkillFilter.GetComponentInChildren<UILabel>().text = GameResData.player[ mId ].premiumData.name;
		GameResData.player[ mId ].premiumData.isPlay = gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().IsGaugeMax();
	}

	/// <summary>
	/// Reuses the gauge setup, then hides the filter and info button that the setup turns on.
	/// </summary>
	public void UpdatePremiumSkillGauge() {
		InitPremiumSkillGauge();
		gobjPremiumSkillFilter.SetActive( false );
		gobjPremiumInfoBtn.SetActive( false );
	}

	/// <summary>
	/// Assigns the atlas and shows the normal (not down) sprite.
	/// </summary>
	public void SetCharaSprite( bool isTrans = false ) {
		UISprite uiSprite = gobjChara.GetComponentInChildren<UISprite>();
		uiSprite.atlas = AssetLoader.GetCharaCutAtlas();
		SetSprite( false );
	}

	/// <summary>
	/// Builds the sprite name from the job id padded to three digits. For example, job 7 down gives
	/// "CharaCut_007_1" and its transformed form gives "CharaCut_007T_1". Job 112 uses the T form
	/// whenever its saved premium count is above zero.
	/// </summary>
	public void SetSprite( bool isDown ) {
		UISprite uiSprite = gobjChara.GetComponentInChildren<UISprite>();
		uiSprite.atlas = AssetLoader.GetCharaCutAtlas();
		string isDownStr = "0";
		if( isDown ) {
			isDownStr = "1";
		}

		if( GameResData.player[ mId ].jobId == 112 &&
			( QuestResData.resumeBattle.premCount[ mId ] > 0 )) {
			uiSprite.spriteName = "CharaCut_"+mJobId.ToString( "000" )+"T_"+isDownStr;
		} else {
			if( !GameResData.player[ mId ].isTransForm ) {
				uiSprite.spriteName = "CharaCut_"+mJobId.ToString( "000" )+"_"+isDownStr;
			} else {
				uiSprite.spriteName = "CharaCut_"+mJobId.ToString( "000" )+"T_"+isDownStr;
			}
		}
	}

	/// <summary>
	/// Rebuilds the gauge only while the premium skill object is active.
	/// </summary>
	public void DebugPremiumSkillInit() {
		if( !gobjPremiumSkill.activeSelf ) {
			return;
		}
		gobjPremiumSkillGauge.SetActive( false );
		if( GameResData.player[ mId ].premiumData.enable ) {
			gobjPremiumSkillGauge.SetActive( true );
			gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().Initialize( GameResData.player[ mId ].premiumData.point,
			                                                                   GameResData.player[ mId ].premiumData.pointMax,
			                                                                   GameResData.player[ mId ].premiumData.memento,
			                                                                   IsCosmosSkill() );
		}
	}

	/// <summary>
	/// Adds points and stores the gauge's resulting value. It returns true only when the full state
	/// flips; for example, false before and full after gives true, while already full stays false.
	/// </summary>
	public bool SetPremiumGauge( int point ) {
		if( !GameResData.player[ mId ].premiumData.enable ) {
			return false;
		}
		if( !gobjPremiumSkill.activeSelf ) {
			return false;
		}
		bool isPlay = GameResData.player[ mId ].premiumData.isPlay;
		GameResData.player[ mId ].premiumData.point = gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().AddGauge( point );
		GameResData.player[ mId ].premiumData.isPlay = gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().IsGaugeMax();
		
		return !( isPlay == GameResData.player[ mId ].premiumData.isPlay );
	}

	/// <summary>
	/// Empties the gauge. Unless isExa is set, the listed jobs hide their gauge for good and the
	/// cosmos jobs go through the controller's cosmos reset. isNext then calls SetContinue to show
	/// them again.
	/// </summary>
	public void ResetPremiumGauge( bool isExa = false, bool isNext = false ) {
		if( !GameResData.player[ mId ].premiumData.enable ) {
			return;
		}
		gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().ResetGauge();
		GameResData.player[ mId ].premiumData.isPlay = false;
		GameResData.player[ mId ].premiumData.point = 0;

		if( isExa == false ) {
			if( GameResData.player[ mId ].jobId == 122 
			||( GameResData.player[ mId ].jobId == 399 )
			||( GameResData.player[ mId ].jobId == 68 )) {
				gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().ResetGauge( true );
				gobjPremiumSkill.SetActive( false );
				gobjPremiumSkillGauge.SetActive( false );
				GameResData.player[ mId ].premiumData.isHide = true;
			}

			if( IsCosmosSkill() ) {
				gobjAttrCharaController.GetComponent<AttrCharaController>().ResetCosmosGauge();
			}
		}

		if( isNext ) {
			SetContinue( isExa );
		}
	}

	/// <summary>
	/// For a cosmos job, hides the gauge and blocks the full-gauge filter.
	/// </summary>
	public void ResetCosmosGauge() {
		if( IsCosmosSkill() ) {
			gobjPremiumSkill.SetActive( false );
			gobjPremiumSkillGauge.SetActive( false );
			GameResData.player[ mId ].premiumData.isHide = true;
			mIsSkillActive = false;
		}
	}

	/// <summary>
	/// Shows the listed jobs' gauge again and zeroes their saved use count. A cosmos job comes back
	/// already full, with isPlay set, when the cosmos skill was played or isExa is given.
	/// </summary>
	public void SetContinue( bool isExa = false )
	{
		if( GameResData.player[ mId ].jobId == 122 
		||( GameResData.player[ mId ].jobId == 399 )
		||( GameResData.player[ mId ].jobId == 68 )) {
			if( GameResData.player[ mId ].premiumData.enable ) {
				gobjPremiumSkill.SetActive( true );
				gobjPremiumSkillGauge.SetActive( true );
				QuestResData.resumeBattle.premCount[ mId ] = 0;
				GameResData.player[ mId ].premiumData.isHide = false;
			}
		}

		if( QuestResData.resumeBattle.isPlayCosmosSkill
		  ||( isExa )) {
			if( IsCosmosSkill() ) {
				gobjPremiumSkill.SetActive( true );
				gobjPremiumSkillGauge.SetActive( true );
				gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().SetCosmos();
				GameResData.player[ mId ].premiumData.isPlay = true;
				GameResData.player[ mId ].premiumData.isHide = false;
				mIsSkillActive = true;
			}
		}
	}

	/// <summary>
	/// Cosmos jobs are recognized only by the job ids listed.
	/// </summary>
	bool IsCosmosSkill() {
		switch( GameResData.player[ mId ].jobId ) {
		case 341:
		case 342:
		case 343:
		case 345:
		case 354:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Defers the skill name animation to the next Reset. Nothing happens when the skill id is 0 or
	/// the skill is hidden.
	/// </summary>
	public void SetSkillAnimeReq() {
		if( ( int )GameResData.player[ mId ].skillData.id == 0 ) {
			return;
		}
		if( GameResData.player[ mId ].skillData.isHide ) {
			return;
		}
		mIsAnimReq = true;
	}

	/// <summary>
	/// Starts the skill name animation. Update detects its end and brings in the icon.
	/// </summary>
	public void SetSkillAnime() {
		if( ( int )GameResData.player[ mId ].skillData.id == 0 ) {
			return;
		}
		if( GameResData.player[ mId ].skillData.isHide ) {
			return;
		}

		gobjSkillAnime.SetActive( true );
		gobjSkillAnime.GetComponent<Animation>().Play( "SkillName" );
		mIsSkillIconAnime = true;
	}

	// Update is called once per frame
	void Update () {
		if( !mIsInitialize ) {
			return;
		}

		// Per-frame color overrides of the charge number for two skills, on top of
		// CheckSkillColor.
		Define.eSkill skillId = GameResData.player[ mId ].skillData.id;
		int type = ( int )QuestResData.memento.type;

		if( skillId == Define.eSkill.s035_FastCast ) {
			textChargeNum.color = new Color( 255, 255, 255 );
			if( GameResData.player[ mId ].abilityData[ type ].data.sorceryType == Define.eSorceryType.black ) {
				if( BreakGauge.IsBreakActive( false ) ) {
					textChargeNum.color = new Color( 0.0f/255, 181.0f/255, 255.0f/255 );
				}
			}
		}

		if( skillId == Define.eSkill.s037_AstralPassage ) {
			textChargeNum.color = new Color( 255, 255, 255 );
			if( GameResData.player[ mId ].abilityData[ type ].data.sorceryType == Define.eSorceryType.summon ) {
				// base1 becomes 10 to the power of type, so the test checks whether that decimal
				// digit of skillQuest is odd. With type 2 and skillQuest 1234: 1234 / 100 = 12,
				// and 12 % 2 = 0, so no highlight.
				int base1 = 1;
				for( int i = 0; i < type; ++i ) {
					base1 = base1 * 10;
				}
				if( ( GameResData.player[ mId ].skillBonus.skillQuest / base1 ) % 2 == 1 ) {
					textChargeNum.color = new Color( 0.0f/255, 181.0f/255, 255.0f/255 );
				}
			}
		}

		if( Input.touchCount > 1 ) {
			mIsReleaseWait = true;
		}
		if( mIsReleaseWait ) {
			if( Input.touchCount == 0 ) {
				mIsReleaseWait = false;
			}
		}

		if( Input.touchCount == 0 ) {
			if( mIsSetPremiumSkillWindow ) {
				mIsSetPremiumSkillWindow = false;
				gobjSkillWindow.GetComponent<LeaderSkillWindow>().EndPremium();
			}
			if( mIsSetLeaderSkillWindow ) {
				mIsSetLeaderSkillWindow = false;
				gobjSkillWindow.GetComponent<LeaderSkillWindow>().End();
			}
		}

		// Moves the icon on to its next state once the main icon animation stops.
		switch( mIconStat ) {
		case eIconStat.In:
			if( !gobjSkillIconAnime[ 0 ].GetComponent<Animation>().isPlaying ) {
				CheckIdleAnim();
				if( mIsLeaderSkill ) {
					gobjLeaderSkillBase.GetComponent<LeaderSkillEffectLow>().CharaIn();
				}
			}
			break;
		case eIconStat.Open:
			if( !gobjSkillIconAnime[ 0 ].GetComponent<Animation>().isPlaying ) {
				SetIconAnim( eIconStat.Idle );
			}
			break;
		}

		if( mIsSkillIconAnime ) {
			if( !gobjSkillAnime.GetComponent<Animation>().isPlaying ) {
				gobjSkillIcon.SetActive( true );
				mIsSkillIconAnime = false;
				SetIconAnim( eIconStat.In );
			}
		}

		// Once the return animation ends, the eclipse or enterprise debuff notifies the
		// controller, any pending down state is applied and the ability display is refreshed.
		// Touch is re-enabled only if HP is above 0.
		if( mIsIn ) {
			if( !gobjChara.GetComponentInChildren<Animation>().isPlaying ) {
				if( gobjDebuffIcon.GetComponent<PlayerCharaDebuffLow>().IsSet( Define.eStateEffectId.eclipse ) ||
					gobjDebuffIcon.GetComponent<PlayerCharaDebuffLow>().IsSet( Define.eStateEffectId.enterprise ) ) {
					gobjAttrCharaController.GetComponent<AttrCharaController>().SetCharaDownSkill( mId );
				}
				if( mIsDown ) {
					mIsDown = false;
					SetDown();
				}
				ChangeMemento();
				mIsIn = false;
				if (HpController.GetNowHp() > 0) {
					SetBoxColliderEnable(true);
				}
			}
		}
	}

	/// <summary>
	/// Being out overrides any requested state. Element 0 plays the main clip, and element 1 is
	/// active only for Idle and Open.
	/// </summary>
	void SetIconAnim( eIconStat stat ) {
		if( mIsOut ) {
			stat = eIconStat.Out;
		}
		mIconStat = stat;
		switch( mIconStat ) {
		case eIconStat.In:
			gobjSkillIconAnime[ 0 ].SetActive( true );
			gobjSkillIconAnime[0].GetComponent<Animation>().Play( "SkillIcon_IN" );
			gobjSkillIconAnime[ 1 ].SetActive( false );
			break;
		case eIconStat.Stay:
			gobjSkillIconAnime[ 0 ].SetActive( true );
			gobjSkillIconAnime[ 0 ].GetComponent<Animation>().Play( "SkillIcon_Stay" );
			gobjSkillIconAnime[ 1 ].SetActive( false );
			break;
		case eIconStat.Idle:
			gobjSkillIconAnime[ 0 ].SetActive( true );
			gobjSkillIconAnime[0].GetComponent<Animation>().Play( "SkillIcon1_Idling" );
			gobjSkillIconAnime[ 1 ].SetActive( true );
			gobjSkillIconAnime[1].GetComponent<Animation>().Play( "SkillIcon2_Idling" );
			break;
		case eIconStat.Open:
			gobjSkillIconAnime[ 0 ].SetActive( true );
			gobjSkillIconAnime[0].GetComponent<Animation>().Play( "SkillIcon1_Open" );
			gobjSkillIconAnime[ 1 ].SetActive( true );
			gobjSkillIconAnime[1].GetComponent<Animation>().Play( "SkillIcon2_Open" );
			break;
		case eIconStat.Out:
			gobjSkillIconAnime[ 0 ].SetActive( true );
			gobjSkillIconAnime[0].GetComponent<Animation>().Play( "SkillIcon_OUT" );
			gobjSkillIconAnime[ 1 ].SetActive( false );
			break;
		}
	}

	/// <summary>
	/// The listed skills open the icon and return true; all others stay.
	/// </summary>
	bool CheckIdleAnim() {
		Define.eSkill skillId = GameResData.player[ mId ].skillData.id;

		switch( skillId ) {
		case Define.eSkill.s003_Mantra:
		case Define.eSkill.s005_Blessings:
		case Define.eSkill.s007_Fountain:
		case Define.eSkill.s010_Berserk:
		case Define.eSkill.s016_AstralFlow:
			SetIconAnim( eIconStat.Open );
			return true;
		default:
			SetIconAnim( eIconStat.Stay );
			break;
		}

		return false;
	}

	/// <summary>
	/// Keeps mIsDown across Reset, refreshes the ability-set flag for the current memento, then
	/// restarts the In animation.
	/// </summary>
	public void SetIn() {
		bool isDown = mIsDown;
		Reset();
		mIsDown = isDown;

		int type = ( int )QuestResData.memento.type;
		GameResData.CharaAbilityData data = GameResData.player[ mId ].abilityData[ type ];
		mIsAbilitySet = data.isSet;

		SetIconAnim( eIconStat.In );
	}

	public void SetOutNum() {
		gobjSetNum.SetActive( false );
	}

	/// <summary>
	/// Does nothing when already out or for ids that QuestResData.IsExaSupport accepts. A setNum of
	/// -1 shows no number; otherwise the sprite index is setNum - 1, so 3 shows "Bat_StartNum_2".
	/// </summary>
	public void SetOut( int setNum = -1 ) {
		if( mIsOut ) {
			return;
		}
		if( QuestResData.IsExaSupport( mId ) ) {
			return;
		}

		gobjChara.GetComponent<CharaMgr>().ChangeAnimation( "Job_Go" );
		SetBoxColliderEnable( false );
		mIsOut = true;
		gobjChargeNumBase.SetActive( false );
		gobjAbilityNameBase.SetActive( false );
		SetIconAnim( eIconStat.Out );

		if( mIsLeaderSkill ) {
			gobjLeaderSkillBase.GetComponent<LeaderSkillEffectLow>().OutSet();
		}

		if( setNum != -1 ) {
			gobjSetNum.SetActive( true );
			gobjSetNum.GetComponentInChildren<UISprite>().spriteName = "Bat_StartNum_"+( setNum - 1 ).ToString( "0" );
		}
	}

	public int GetCharaId() {
		return mId;
	}

	/// <summary>
	/// Refreshes the ability display for the current memento type. Nothing is shown if no ability
	/// is set; a ready ability shows only its name; otherwise the name and the remaining count are
	/// shown.
	/// </summary>
	public void ChangeMemento() {
		if( mIsOut ) {
			return;
		}

		if( gobjPremiumSkillGauge.activeSelf ) {
			gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().ChangeMemento();
		}

		int type = ( int )QuestResData.memento.type;
		GameResData.CharaAbilityData data = GameResData.player[ mId ].abilityData[ type ];

		mIsAbilitySet = false;

		// ステータスのアビリティがセットされてなければ非表示
		if( !data.isSet ) {
			gobjChargeNumBase.SetActive( false );
			gobjAbilityNameBase.SetActive( false );
			return;
		}

		// アビリティ名の表示設定
		textAbilityName.text = GameResData.player[ mId ].abilityData[ type ].data.name;

		// アビリティがセットされてて残りの使用回数0回の場合は、ターンなしで非表示
		if( data.isReady ) {
			gobjChargeNumBase.SetActive( false );
			gobjAbilityNameBase.SetActive( true );
			mIsAbilitySet = true;
			return;
		}

		// ターン数の残りの回数を表示
		gobjChargeNumBase.SetActive( true );
		gobjAbilityNameBase.SetActive( true );
		ChargeNumUpdate();

		CheckSkillColor();
	}

	/// <summary>
	/// A continuous ability (continuousId &gt;= 0), unless its master id is 91 or 92, turns the
	/// number green. Otherwise it turns yellow when the sorcery type matches the boosting skill or
	/// mystic weapon bonus, else it stays white.
	/// </summary>
	void CheckSkillColor() {
		// スキルの色
		int type = ( int )QuestResData.memento.type;
		Define.eSkill skillId = GameResData.player[ mId ].skillData.id;
		textChargeNum.color = new Color( 255, 255, 255 );
		Define.eSorceryType sorceryType = GameResData.player[ mId ].abilityData[ type ].data.sorceryType;
		bool isMasterCracker = false;
		if( GameResData.player[ mId ].abilityData[ type ].data.masterId == 91 ||
			GameResData.player[ mId ].abilityData[ type ].data.masterId == 92 ) {
			isMasterCracker = true;
		}
		if( GameResData.player[ mId ].abilityData[ type ].data.continuousId >= 0 && !isMasterCracker ) {
			textChargeNum.color = new Color( 150.0f/255, 240.0f/255, 30.0f/255 );
		} else {
			// 白魔法の場合
			if( sorceryType == Define.eSorceryType.white ) {
				if( skillId == Define.eSkill.s005_Blessings || MysticWeaponCommon.IsSet( mId, m_mystic_additional.AdditionalType.BlessingOfGoddess ) ) {
					textChargeNum.color = new Color( 255.0f/255, 230.0f/255, 0.0f/255 );
				}
			}

			// 黒魔法の場合
			if( sorceryType == Define.eSorceryType.black ) {
				if( skillId == Define.eSkill.s007_Fountain || MysticWeaponCommon.IsSet( mId, m_mystic_additional.AdditionalType.Manafont ) ) {
					textChargeNum.color = new Color( 255.0f/255, 230.0f/255, 0.0f/255 );
				}
			}

			// 召喚魔法の場合
			if( sorceryType == Define.eSorceryType.summon ) {
				if( skillId == Define.eSkill.s016_AstralFlow || MysticWeaponCommon.IsSet( mId, m_mystic_additional.AdditionalType.AstralFlow ) ) {
					textChargeNum.color = new Color( 255.0f/255, 230.0f/255, 0.0f/255 );
				}
			}
		}
	}

	public void SetChargeNum() {
		// アクティブの場合は更新しない
		if( mIsOut ) {
			return;
		}

		int type = ( int )QuestResData.memento.type;

		GameResData.CharaAbilityData data = GameResData.player[ mId ].abilityData[ type ];

		// ステータスのアビリティがセットされてなければ非表示
		if( !data.isSet ) {
			gobjChargeNumBase.SetActive( false );
			return;
		}

		// アビリティがセットされてて残りの使用回数0回の場合は、ターンなしで非表示
		if( data.isReady ) {
			gobjChargeNumBase.SetActive( false );
			return;
		}

		// ターン数の残りの回数を表示
		gobjChargeNumBase.SetActive( true );
		gobjAbilityNameBase.SetActive( true );
		ChargeNumUpdate();
		textAbilityName.text = GameResData.player[ mId ].abilityData[ type ].data.name;
	}

	public void ChargeNumUpdate() {
		// アクティブの場合は更新しない
		if( mIsOut ) {
			return;
		}

		// ターンの見た目がついてなければ終了
		if( !gobjChargeNumBase.activeSelf ) {
			return;
		}

		int type = ( int )QuestResData.memento.type;

		GameResData.CharaAbilityData data = GameResData.player[ mId ].abilityData[ type ];

		// ターン数が残り0回の場合はターン表示をなしに
		if( !data.isSet ) {
			return;
		}
		// Remaining uses are the set count minus those used: invocSet 3 with abilityCnt 1 shows 2.
		int num = data.invocSet - GameResData.player[ mId ].abilityCnt[ type ];

		if( num <= 0 ) {
			gobjChargeNumBase.SetActive( false );
		}
		textChargeNum.text = num.ToString();
		gobjChargeNumBase.SetActive( true );
		gobjAbilityNameBase.SetActive( true );
		mIsAbilitySet = true;
	}

	/// <summary>
	/// Makes the object active, plays the return animation only if it was out, and sets mIsIn so
	/// Update finishes the return. A deferred skill animation plays here.
	/// </summary>
	public void Reset() {
		this.gameObject.SetActive( true );

		if( mIsOut ) {
			gobjChara.GetComponentInChildren<CharaMgr>().ChangeAnimation( "Job_GoBack" );
		}
		SetSprite( false );

		mIsIn = true;
		mIsOut = false;
		mIsDown = false;
		SetIconAnim( eIconStat.In );

		if( mIsAnimReq ) {
			SetSkillAnime();
			mIsAnimReq = false;
		}
	}

	/// <summary>
	/// Shows the down sprite once, and updates the spilitWave debuff icon with 0 turns.
	/// </summary>
	public void SetDown() {
		if( mIsDown ) {
			return;
		}

		SetSprite( true );
		mIsDown = true;

		UpdateDebuff( Define.eStateEffectId.spilitWave, 0 );
	}

	/// <summary>
	/// Steps in order: a pending release wait swallows the tap, and an open window is closed and
	/// swallows it. Otherwise the tap needs a set ability and an enabled collider before the sound
	/// plays and the controller is told.
	/// </summary>
	public void OnCharaTouch() {

		if (mIsReleaseWait) {
			mIsReleaseWait = false;
			return;
		}
		if( mIsSetPremiumSkillWindow ) {
			mIsSetPremiumSkillWindow = false;
			gobjSkillWindow.GetComponent<LeaderSkillWindow>().EndPremium();
			return;
		}
		if( mIsSetLeaderSkillWindow ) {
			mIsSetLeaderSkillWindow = false;
			gobjSkillWindow.GetComponent<LeaderSkillWindow>().End();
			return;
		}

		if( !mIsAbilitySet ) {
			return;
		}

		if( !gobjChara.GetComponent<BoxCollider>().enabled ) {
			return;
		}

		SoundDrv.PlaySe( "se1001" );
		PlayerCharaController.SetCharacterTouch( mId );
	}

	/// <summary>
	/// Does nothing while a window is open. A waiting premium skill takes priority; otherwise the
	/// leader window opens only for the leader slot when it has a leader skill.
	/// </summary>
	public void OnCharaLongTouch() {
		if( mIsSetLeaderSkillWindow ) {
			return;
		}
		if( mIsSetPremiumSkillWindow ) {
			return;
		}

		if( mIsWaitPremiumSkill ) {
			mIsSetPremiumSkillWindow = true;
			gobjSkillWindow.GetComponent<LeaderSkillWindow>().SetPremium( mId );
			return;
		}

		if( GameResData.player[ mId ].leaderSkillData.id <= 0 ) {
			return;
		}
		if( mId != QuestResData.leaderId && mId != 4 ) {
			return;
		}
		if( gobjSkillWindow == null ) {
			return;
		}

		mIsSetLeaderSkillWindow = true;
		gobjSkillWindow.GetComponent<LeaderSkillWindow>().Set( mId );
	}

	/// <summary>
	/// While out, requests to enable are ignored, but disabling always applies.
	/// </summary>
	public void SetBoxColliderEnable( bool enable ) {
		if( mIsOut ) {
			if( enable ) {
				return;
			}
		}
		gobjChara.GetComponent<BoxCollider>().enabled = enable;
	}

	public bool IsActive() {
		return !mIsOut;
	}

	public void UpdateDebuff( Define.eStateEffectId stateId, int turn ) {
		gobjDebuffIcon.GetComponent<PlayerCharaDebuffLow>().UpdateData( stateId, turn );
	}
	public void ResetDebuffOne( Define.eStateEffectId stateId ) {
		gobjDebuffIcon.GetComponent<PlayerCharaDebuffLow>().ResetOne( stateId );
	}

	/// <summary>
	/// Masks the premium skill when the player or its premium is disabled, or when the current
	/// memento flag is not 1 (outside debug). Job 124 takes its name from skill 0 for memento type
	/// 0, else skill 1.
	/// </summary>
	public void SetPremiumSkill( bool isProhibition = false ) {
		if( !GameResData.player[ mId ].enable ) {
			gobjPremiumSkill.GetComponent<AttrCharaPremium>().Set( false );
			return;
		}
		if( !GameResData.player[ mId ].premiumData.enable ) {
			gobjPremiumSkill.GetComponent<AttrCharaPremium>().Set( false );
			return;
		}
		if( !FFPrsDebug.isPremiumDebug ) {
			int type = ( int )QuestResData.memento.type;
			if( GameResData.player[ mId ].premiumData.memento[ type ] != 1 ) {
				gobjPremiumSkill.GetComponent<AttrCharaPremium>().Set( false );
				return;
			}
		}

		if( GameResData.player[ mId ].jobId == 124 ) {
			int skill_id;
			if( ( int )QuestResData.memento.type == 0 ) {
				skill_id = 0;
			} else {
				skill_id = 1;
			}

			m_unit_premium_skill data = GetPremiumParam( skill_id );
			GameResData.player[ mId ].premiumData.name = data.Name;
			gobjPremiumSkill.GetComponent<AttrCharaPremium>().SetName( GameResData.player[ mId ].premiumData.name );
			gobjPremiumSkillFilter.GetComponentInChildren<UILabel>().text = GameResData.player[ mId ].premiumData.name;
		}

		GameResData.player[ mId ].premiumData.point = gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().GetGaugeNum();
		// A full gauge, not prohibited and still active, shows the filter and info button;
		// otherwise the named label is shown.
		if( gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().IsGaugeMax() 
		&&( !isProhibition )
		&&( mIsSkillActive )) {
			gobjPremiumSkillFilter.SetActive( true );
			gobjPremiumInfoBtn.SetActive( true );
		} else {
			gobjPremiumSkill.GetComponent<AttrCharaPremium>().Set( true, GameResData.player[ mId ].premiumData.name );
		}

		mIsWaitPremiumSkill = true;
	}

	/// <summary>
	/// Touch stays off for the leader slot when no ability is set.
	/// </summary>
	public void ResetPremiumSkill() {
		mIsWaitPremiumSkill = false;
		gobjPremiumSkill.GetComponent<AttrCharaPremium>().Reset();
		gobjPremiumSkillFilter.SetActive( false );
		gobjPremiumInfoBtn.SetActive( false );

		if( !mIsAbilitySet 
		  &&( mIsLeaderSkill )) {
			return;
		}
		SetBoxColliderEnable( true );
	}

	/// <summary>
	/// Searches for the entry matching this unit's Cid and the skill id. When none matches, it
	/// returns a new empty instance.
	/// </summary>
	m_unit_premium_skill GetPremiumParam( int skill_id ) {
		int no_unit = GameResData.player[ mId ].masterId;
		m_unit_character unitData = MasterData.UnitCharacterData[ no_unit ];
		
		m_unit_premium_skill result = new m_unit_premium_skill();

		foreach( m_unit_premium_skill it in MasterData.UnitPremiumSkill.Values )
		{
			if(( unitData.Cid == it.Cid ) && ( it.SkillId == skill_id )) {
				return it;
			}
		}
		return result;
	}

	/// <summary>
	/// Plays the premium skill only in premium debug mode.
	/// </summary>
	void OnPlayPremiumSkillDebug() {
		if( FFPrsDebug.isPremiumDebug ) {
			OnPlayPremiumSkill();
		}
	}

	/// <summary>
	/// Notifies the controller and the battle, sends the character out and ends the wait.
	/// </summary>
	void OnPlayPremiumSkill() {
		gobjAttrCharaController.GetComponent<AttrCharaController>().PlayPremiumSkill( mId );
		BattleCommon.PlayPremiumSkill( mId );
		SetOut();
		mIsWaitPremiumSkill = false;
	}

	/// <summary>
	/// Opens the premium window only while a premium skill is waiting and the window is not already
	/// open.
	/// </summary>
	void OnPremiumWindow() {
		if( mIsSetPremiumSkillWindow ) {
			return;
		}

		if( mIsWaitPremiumSkill ) {
			mIsSetPremiumSkillWindow = true;
			gobjSkillWindow.GetComponent<LeaderSkillWindow>().SetPremium( mId );
			return;
		}
	}

	public void PremiumGaugeAnime( bool active ) {
		gobjPremiumSkillGauge.GetComponent<PremiumSkillGauge>().FullAnimeActive( active );
	}

	public void SetLeaderSkillEffect( bool isSelf ) {
		gobjLeaderSkillBase.GetComponent<LeaderSkillEffectLow>().SetEffect( isSelf );
	}
}
