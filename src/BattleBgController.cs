/*
 * Drives the battle background: the first sprite, a cross-fade when a wave's background changes,
 * an overlay sprite that fades in and out, a horizontal scroll and a horizontal shake. Public
 * methods only set flags and targets, and Update advances them once per frame. SetBg polls
 * QuestBgLoader every frame until an atlas is available. Fades step alpha by 0.05 per frame, so a
 * full fade takes 20 frames. The static wrappers reach the instance through thisObj, so Initialize
 * must run before any of them.
 */
using UnityEngine;

public class BattleBgController: MonoBehaviour {
	const string c_bgNameBase	= "Bat_Bg_";
	const float  c_alphaSpeed	= 0.05f;
	/// <summary>
	/// The shake moves 2 units per frame and reverses once the offset reaches 4.
	/// </summary>
	const int	 c_shakeSpeed	= 2;
	const int	 c_shakeLength	= 4;

	public static GameObject	thisObj;		// 便利なのでスタティック参照持たせておきます

	public UISprite sprBg;
	public UISprite sprChangeBg;
	public UISprite sprLoopBgParent;
	public UISprite sprNoctuneBg;
	public Transform transExaParent;
	public GameObject gobjCrystalCoreParent;
	GameObject gobjCrystalCore;
	public GameObject gobjScrollBgParent;
	GameObject gobjScrollBg;
	bool mIsBgSet;
	bool mIsShake;
	bool mIsScroll;
	float mScrollCnt;
	int mShakeFrame;
	bool mIsBgChange;
	float mAlpha;
	int mBgId = 0;
	bool mIsBgLoad;
	int mChangeId;
	/// <summary>
	/// Current shake step. Its sign carries over from one shake to the next.
	/// </summary>
	int mMoveLen = -c_shakeSpeed;
	/// <summary>
	/// Overlay fade state: 2 fades in and 3 fades out, and both end at 1. BgChangeFast sets 0 and
	/// hides the overlay at once. This fade shares mAlpha with the background cross-fade.
	/// </summary>
	int mNoctuneState;
	int mRetId;

	public void Initialize() {
		mIsBgSet = false;
		thisObj = this.gameObject;
		// In Exa quests the plate replaces the background sprite. mIsBgSet is set here so SetBg
		// never assigns a sprite later.
		if ( GameResData.questData.isExa ) {
			Menu_ExaHugePlate.HugePlateLoad( transExaParent, true );
			transExaParent.localPosition = new Vector3( 0, 280, 200 );
			sprBg.gameObject.SetActive( false );
			mIsBgSet = true;
		}
		if ( !GameResData.questData.isChocoboDungeon ) {
			sprLoopBgParent.gameObject.SetActive( false );
		}
		mIsShake	= false;
		mIsScroll	= false;
	}

	public void LoadCrystalCore() {
		// The core is loaded once; later calls return while an instance exists.
		if ( gobjCrystalCore != null ) {
			return;
		}
		GameObject gobj = Resources.Load( "Character/ObjPrefab/Obj_Prem_2391" ) as GameObject;
		gobjCrystalCore = GameObject.Instantiate( gobj ) as GameObject;
		gobjCrystalCore.transform.parent = gobjCrystalCoreParent.transform;
		gobjCrystalCore.transform.localPosition = Vector3.zero;
		gobjCrystalCore.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	}

	public void BgChange( int ofs ) {
		if ( GameResData.questData.isExa ) {
			return;
		}
		// ofs indexes questBattleData. Out-of-range values and an unchanged bgId are ignored.
		if ( ofs >= GameResData.questBattleData.Length ) {
			return;
		}
		int id = GameResData.questBattleData[ ofs ].bgId;
		if ( mBgId == id ) {
			return;
		}
		// The old image is copied to sprChangeBg, which stays opaque on top while the new atlas
		// loads and then fades out to reveal sprBg.
		sprChangeBg.atlas = sprBg.atlas;
		sprChangeBg.spriteName = sprBg.spriteName;
		sprChangeBg.gameObject.SetActive( true );

		QuestBgLoader.BgLoad( id );
		mChangeId = id;
		mIsBgLoad = true;
		mIsBgChange = true;
		mAlpha = 1.0f;
		mBgId = id;
	}

	// イベント時用なので間違ってもセーブデータに保存しないように
	public void BgChangePrem() {
		sprNoctuneBg.transform.gameObject.SetActive( true );
		mNoctuneState = 2;
		mAlpha = 0.0f;
	}

	public void BgReturnPrem() {
		// A fade-out can start only from state 1, after a fade-in has finished.
		if ( mNoctuneState != 1 ) {
			return;
		}
		mNoctuneState = 3;
		mAlpha = 1.0f;
	}

	public void SetResumeBg( int bgId, bool isNocturne ) {
		// Chocobo dungeon quests skip the restore. bgId goes to BgChange, which treats it as an
		// index into questBattleData.
		if ( GameResData.questData.isChocoboDungeon ) {
			return;
		}
		if ( isNocturne ) {
			BgChangePrem();
		} else {
			BgChange( bgId );
		}
	}

	public void SetShake( int frame ) {
		// A shake that is already running is neither restarted nor extended.
		if ( mIsShake ) {
			return;
		}
		mShakeFrame = frame;
		mIsShake = true;
	}

	public void BgChangeFast() {
		mNoctuneState = 0;
		sprNoctuneBg.transform.gameObject.SetActive( false );
	}

	void Update() {
		SetBg();
		UIAtlas atlas;
		// The fade is an else-if, so it cannot advance while loading. The old image stays fully
		// opaque until the new sprite is assigned.
		if ( mIsBgLoad ) {
			atlas = QuestBgLoader.GetAtlas();
			if ( atlas != null ) {
				sprBg.GetComponent<UISprite>().atlas = atlas;
				sprBg.spriteName = c_bgNameBase + mChangeId.ToString( "000" );
				mIsBgLoad = false;
			}
		} else if ( mIsBgChange ) {
			mAlpha -= c_alphaSpeed;
			if ( mAlpha <= 0.0f ) {
				mAlpha = 0.0f;
				sprChangeBg.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
				sprChangeBg.gameObject.SetActive( false );
				mIsBgChange = false;
			} else {
				sprChangeBg.color = new Color( 1.0f, 1.0f, 1.0f, mAlpha );
			}
		}

		if ( mNoctuneState >= 2 ) {
			if ( mNoctuneState == 2 ) {
				mAlpha += c_alphaSpeed;
				if ( mAlpha >= 1.0f ) {
					mAlpha = 1.0f;
					sprNoctuneBg.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					mNoctuneState = 1;
				} else {
					sprNoctuneBg.color = new Color( 1.0f, 1.0f, 1.0f, mAlpha );
				}
			} else {
				mAlpha -= c_alphaSpeed;
				if ( mAlpha <= 0.0f ) {
					mAlpha = 0.0f;
					sprNoctuneBg.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
					sprNoctuneBg.gameObject.SetActive( false );
					mNoctuneState = 1;
				} else {
					sprNoctuneBg.color = new Color( 1.0f, 1.0f, 1.0f, mAlpha );
				}
			}
		}

		if ( mIsScroll ) {
			Vector3	pos;
			pos = sprBg.transform.localPosition;
			// Scaling by deltaTime*60 gives 8 units per 60 Hz frame at any frame rate. A count of
			// 16 yields about 128 units.
			pos.x += ( 8.0f * Time.deltaTime * 60.0f );
			mScrollCnt -= Time.deltaTime * 60.0f;
			if ( mScrollCnt <= 0.0f ) {
				mIsScroll = false;
			}
			// Wraps x every 720 units and places the loop sprite 720 units to the left of sprBg.
			if ( pos.x > 720.0f ) {
				pos.x -= 720.0f;
			}
			sprBg.transform.localPosition = pos;
			pos.x = pos.x - 720.0f;
			sprLoopBgParent.transform.localPosition = pos;
			//ひとまず決め打ちで
		}

		if( mIsShake ) {
			Vector3 pos = this.gameObject.transform.localPosition;
			pos.x += ( float )mMoveLen;
			// Trace from x 0 with step -2: 0, -2, -4 (reverse), -2, 0, 2, 4 (reverse), 2, 0. The
			// shake ends only once the frame count is used up and x truncates to 0.
			if ( Mathf.Abs( pos.x ) >= ( float )c_shakeLength ) {
				if ( mMoveLen < 0 ) {
					mMoveLen = c_shakeSpeed;
				} else {
					mMoveLen = -c_shakeSpeed;
				}
			}
			if ( mShakeFrame > 0 ) {
				mShakeFrame --;
			}
			if ( mShakeFrame == 0 && ( int )pos.x == 0 ) {
				mIsShake = false;
			}

			this.gameObject.transform.localPosition = pos;
		}
	}

	void SetBg() {
		if ( mIsBgSet ) {
			return;
		}
		// Polls until QuestBgLoader returns an atlas, then shows the first battle's bgId. mIsBgSet
		// stops this from running again.
		UIAtlas atlas = QuestBgLoader.GetAtlas();
		if ( atlas != null ) {
			sprBg.atlas = atlas;
			sprChangeBg.atlas = atlas;
			mBgId = GameResData.questBattleData[ 0 ].bgId;
			sprBg.spriteName = c_bgNameBase + mBgId.ToString( "000" );
			mIsBgSet = true;
			// For bgId 88 an extra background effect is instantiated once, and its first child's z
			// rotation is reset to 0.
			if ( mBgId == 88 && gobjScrollBg == null ) {
				GameObject gobj = Resources.Load( "Character/BgEffPrefab/BgEff_088" ) as GameObject;
				gobjScrollBg = GameObject.Instantiate( gobj ) as GameObject;
				gobjScrollBg.transform.parent = gobjScrollBgParent.transform;
				gobjScrollBg.transform.localPosition = Vector3.zero;
				gobjScrollBg.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				Vector3 theta = gobjScrollBg.transform.GetChild( 0 ).transform.localEulerAngles;
				theta.z = 0.0f;
				gobjScrollBg.transform.GetChild( 0 ).transform.localEulerAngles = theta;
			}
			if ( GameResData.questData.isChocoboDungeon ) {
				sprLoopBgParent.atlas = atlas;
				sprLoopBgParent.spriteName = sprBg.spriteName;
			}
		}
	}
	
	// スクロール化
	public void SetBgScroll() {
		mIsScroll		= true;
		// About 16 frames at 60 Hz.
		mScrollCnt		= 16.0f;
	}

	// スクロール中か？
	public bool IsBgScroll() {
		return mIsScroll;
	}

	// 背景クリスタルコア
	public void StartCrystalCoreSub() {
		if ( gobjCrystalCore == null ) {
			return;
		}
		gobjCrystalCore.GetComponent<CrystalCore>().PlayStart();
	}

	public void EndCrystalCoreSub() {
		if ( gobjCrystalCore == null ) {
			return;
		}
		gobjCrystalCore.GetComponent<CrystalCore>().PlayEnd();
	}

	public void SetCrystalCoreActive( bool isActive ) {
		if ( gobjCrystalCore == null ) {
			return;
		}
		gobjCrystalCore.GetComponent<CrystalCore>().SetActive( isActive );
	}

	public static void InitCrystalCore() {
		// The static wrappers go through thisObj, which Initialize sets.
		thisObj.GetComponent<BattleBgController>().LoadCrystalCore();
	}

	public static void StartCrystalCore() {
		thisObj.GetComponent<BattleBgController>().StartCrystalCoreSub();
	}

	public static void EndCrystalCore() {
		thisObj.GetComponent<BattleBgController>().EndCrystalCoreSub();
	}

	public static void ChangeBgPremium() {
		thisObj.GetComponent<BattleBgController>().BgChangePrem();
	}

	public static void ReturnBgPremium() {
		thisObj.GetComponent<BattleBgController>().BgReturnPrem();
	}
}

//EOF
