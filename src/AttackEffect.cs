/*
 * Plays a prefab's SpriteStudio child animations as battle attack effects and moves them around
 * the battlefield. Initialize reads the children once into parallel per-child arrays and must run
 * before anything else; Update does nothing until it has. Set, SetOne, SetAll and SetStartRoot
 * find an inactive child by name and Play it at a spot chosen by that child's anchor kind. While
 * an animation runs, its user-data callbacks can start more effects, play sounds, pick targets or
 * fill MoveData and GuidedData slots. Update advances those slots each frame, tracks each child's
 * play state, and hides the root and resets the shared state once nothing is playing.
 */
using UnityEngine;


public class AttackEffect : MonoBehaviour
{
	//絶対参照と相対参照
	//絶対参照WAVE=ビルボード,相対参照BATTLE=ワールド
		
	private GameObject gobjChara;
	private GameObject gobjPlayer;
	/// <summary>
	/// Anchor kind of each child, set in Initialize from the child's Z rotation; it decides where
	/// Play puts the child.
	/// </summary>
	private eEffectPosition[] mEffectPos = null; //0 Monster,1 Player,2 Field

	/// <summary>
	/// Children in transform order. mPlayStat, mDepth, mMoveData and mGuidedData use the same
	/// index, and their length is mEffectNum.
	/// </summary>
	private GameObject[] gobjEffects;
	private ePlayStat[] mPlayStat;
	/// <summary>
	/// Each child's original local z as a z-only vector. Initialize zeroes the child's position,
	/// and SetObjectTranslate adds this depth back on every placement.
	/// </summary>
	private Vector3[] mDepth;

	/// <summary>
	/// When not null, Play places Monster and Player anchored children on this object, and general
	/// user-data messages go to it instead of gobjChara.
	/// </summary>
	private GameObject mFellowTarget = null;
	/// <summary>
	/// Name of the loop sound effect that SoundDataFunc started. It is stopped when a non-over move
	/// finishes, and again in the full reset.
	/// </summary>
	private string mLoopSe = string.Empty;
	private bool mIsLoopSe = false;

	private int mEffectNum;
	/// <summary>
	/// True only while EffectDataFunc runs. Play then uses mTransSelf for Player-anchored children
	/// that ask for animation placement.
	/// </summary>
	private bool mIsEffectInSelf = false;
	/// <summary>
	/// Set by the SetFriend user data and cleared by Effect_Start entries. When true,
	/// Player-anchored placement uses the owner's target object instead of the owner.
	/// </summary>
	private bool mIsMemberAll = false;
	/// <summary>
	/// Set from outside by SetEffectArea, and set to true by SetFriend when it builds an ally list.
	/// SetFriend only goes on with an enemy list or a cached list when this is true.
	/// </summary>
	private bool mIsAreaAll = false;

	private Vector3 mTransSelf;
	/// <summary>
	/// Extra offset that SetObjectTranslate adds to every placement. Set assigns it for the length
	/// of one call and zeroes it afterwards.
	/// </summary>
	private Vector3 mEffectPointOfs;

	/// <summary>
	/// Target position from the last Set call. It is the destination for the MoveShot, MoveTarget
	/// and Homing user data.
	/// </summary>
	private Vector3 mTargetTrans;
	/// <summary>
	/// Stored by MoveLastMemberPos. EffectDataFunc adds it to effect offsets and takes it back off
	/// hit targets. Initialize and ResetPosition clear it.
	/// </summary>
	private Vector3 mMoveTargetOfs;

	/// <summary>
	/// The three materials stored by SetMaterial and written into all children on every Play. A
	/// null material leaves the matching slots as they are.
	/// </summary>
	private Material mParentCharaMaterial = null;
	private Material mWeaponMaterial = null;
	private Material mEffectMaterial = null;

	/// <summary>
	/// Skip mode: while it is set, SetSub accepts calls without playing anything. mEffectSkipNum
	/// counts down one per call, and the mode ends on the call that finds the count at zero. A
	/// count of 2 swallows two calls and a count of 0 swallows one.
	/// </summary>
	private bool mIsSetSkip = false;
	private int mEffectSkipNum = 0;
	/// <summary>
	/// Target candidates built by SetTarget or SetFriend on first use, so that later entries index
	/// the same list. Cleared when the effect ends and by SetAnimEnd.
	/// </summary>
	private GameObject[] gobjTargetList = null;
	/// <summary>
	/// Set through SetSkillState. Effect_In entries whose Number is uint.MaxValue are handled only
	/// while this is true.
	/// </summary>
	private bool mIsExSet = false;

	private enum eEffectPosition
	{
		Monster = 0,
		Player = 1,
		Field  = 2,
		Max    = 3,
	};

	/// <summary>
	/// Play sets Active. Update turns Active into EndNext once the animation has stopped, then into
	/// End on the next frame, when it also hides the child. ActiveStart is turned into Active one
	/// frame later.
	/// </summary>
	private enum ePlayStat
	{
		None        = 0,
		ActiveStart = 1,
		Active      = 2,
		EndNext     = 3,
		End         = 4,
	};
	
	/// <summary>
	/// One travel slot per child. SetMove fills it for a fixed frame count and SetShot for a fixed
	/// speed. moveCnt counts down in frames normalized to 60 per second.
	/// </summary>
	private struct MoveData
	{
		public bool isActive;

		public Vector3 targetPos;
		public Vector3 moveVec;
		public float moveCnt;
		public GameObject playObject;
		public int mFrameChk;
		public string loopSe;

		public bool isShot;
		public bool isOver;
		public string nextEffect;
		public bool isEffectReq;
		public bool isMoveZ;
	}
	private Vector3 mBasePosition;
	
	private MoveData[] mMoveData = null;
	/// <summary>
	/// Homing slot filled by SetMissile. Update moves playObject by moveVec each frame until it
	/// comes close to targetPos.
	/// </summary>
	private struct GuidedData
	{
		public bool isActive;

		public Vector3 targetPos;

		public float angle;

		public Vector3 moveVec;

		public float movSpeed;
		public float rotSpeed;

		public GameObject playObject;
	}
	private GuidedData[] mGuidedData = null;

	private JobSkillController.eSkillState mSkillState;
	private bool mIsInitialize = false;

	/// <summary>
	/// Read from GameResData when the component is created; Field-anchored children are placed
	/// here.
	/// </summary>
	private Vector3 c_vecCenter = GameResData.battleFieldCenter;
	
	/// <summary>
	/// Each frame runs four passes in order: placement by skill state, MoveData travel, GuidedData
	/// homing, then play-state tracking, which may end the whole effect.
	/// </summary>
	private void Update ()
	{
		int loop;
		Vector3 setTrans;

		if( mIsInitialize == false ) {
			return;
		}
		if( gameObject.activeSelf == false ) {
			return;
		}

        // 状態による場所補正
        switch ( mSkillState )
		{
		// Every playing child except "015_Hit" ones follows the player's animation offset.
		// setTrans is changed cumulatively: starting at z-0.2, each "During" child takes off
		// another 0.2 and each "Under" child adds 0.4, and later children inherit that value. From
		// z=0, a During child gets -0.4, a plain child after it also gets -0.4, then an Under
		// child gets 0.0.
		case JobSkillController.eSkillState.charaLock:	// 指定箇所固定
			setTrans = gobjPlayer.GetComponent<PlayerChara>().GetAnimOfs();
			setTrans.z -= 0.2f;
			for( loop = 0; loop < mEffectNum; loop++ ) {
				if( mPlayStat[loop] == ePlayStat.None ) {
					continue;
				}
				
				if( gobjEffects[loop].name.IndexOf( "015_Hit" ) >= 0 ) {
					continue;
				}
				
				if( gobjEffects[loop].name.IndexOf( "During" ) >= 0 ) {
					setTrans.z -= 0.2f;
				} else if( gobjEffects[loop].name.IndexOf( "Under" ) >= 0 ) {
					setTrans.z += 0.4f;
				}
				gobjEffects[loop].transform.localPosition = setTrans;
			}
			break;
		// Same cumulative z shift as charaLock, but with no starting -0.2 and only "During" and
		// "Under" children are moved.
		case JobSkillController.eSkillState.premium:	// プレミアム時
			setTrans = gobjPlayer.GetComponent<PlayerChara>().GetAnimOfs();
			
			for( loop = 0; loop < mEffectNum; loop++ ) {
				if( mPlayStat[loop] == ePlayStat.None ) {
					continue;
				}

				if( gobjEffects[loop].name.IndexOf( "015_Hit" ) >= 0 ) {
					continue;
				}
				
				if( gobjEffects[loop].name.IndexOf( "During" ) >= 0 ) {
					setTrans.z -= 0.2f;
					gobjEffects[loop].transform.localPosition = setTrans;
				} else if( gobjEffects[loop].name.IndexOf( "Under" ) >= 0 ) {
					setTrans.z += 0.4f;
					gobjEffects[loop].transform.localPosition = setTrans;
				}
			}
			break;
		}


		// 弾の更新
		float localTime;
		// Scaling by deltaTime*60 keeps speeds per 60 fps frame. At 30 fps localTime is about 2,
		// so an object moves two steps and moveCnt drops by 2 in one frame.
		for( loop = 0; loop < mEffectNum; loop++ ) {
			if( mMoveData[loop].isActive == false ) {
				continue;
			}
			
			//調整
			localTime = Time.deltaTime * 60.0f;
			//移動
			mMoveData[loop].playObject.transform.localPosition += mMoveData[loop].moveVec * localTime;
			mMoveData[loop].moveCnt -= localTime;
			// Non-over moves free their slot, stop the loop sound effect and snap to the target.
			// They keep their own z when isMoveZ is false; otherwise they take the full target
			// with z lowered by 1.
			if( mMoveData[loop].moveCnt <= 0 ) {
				//射線でない場合は終了
				if( mMoveData[loop].isOver == false ) {
					mMoveData[loop].isActive = false;
					
					if(mIsLoopSe == true) {
						SoundDrv.StopSe( mLoopSe );
						mIsLoopSe = false;
					}
					if(mMoveData[loop].isMoveZ == false ) {
						Vector3 pos = mMoveData[loop].playObject.transform.localPosition;
						pos.x = mMoveData[loop].targetPos.x;
						pos.y = mMoveData[loop].targetPos.y;
						mMoveData[loop].playObject.transform.localPosition = pos;
					} else {
						Vector3 pos = mMoveData[loop].targetPos;
						pos.z -= 1;
						mMoveData[loop].playObject.transform.localPosition = pos;
					}
				} else {
					// Over shots keep flying past the target until x < -500 or y > 650, and only
					// then free their slot. Until then this branch runs again each frame.
					Vector3 pos = mMoveData[loop].playObject.transform.localPosition;
					if( pos.x < -500.0f
					||  pos.y > 650.0f ) {
						mMoveData[loop].isActive = false;
						mMoveData[loop].playObject = null;
					}
				}
				
				// A shot triggers its follow-up once, guarded by isEffectReq. A non-over shot
				// stops and hides its own animation, then nextEffect plays at the target with
				// isSkipNon true so that skip mode cannot swallow it.
				if( mMoveData[loop].isShot == true && mMoveData[loop].isEffectReq == false ) {
					if( mMoveData[loop].isOver == false ) {
						Script_SpriteStudio_Root sstRoot = mMoveData[loop].playObject.GetComponentInChildren<Script_SpriteStudio_Root>();
						sstRoot.AnimationStop();
						mMoveData[loop].playObject.SetActive(false);
					}
					
					if( mMoveData[loop].nextEffect != string.Empty ) {
						string effect = mMoveData[loop].nextEffect;
						effect = effect.Replace( "_00_ssa", string.Empty );
						Set( effect, mMoveData[loop].targetPos, mEffectPointOfs, false, true );
						
						mMoveData[loop].isEffectReq = true;
					}
				}
			}
		}


		// 誘導
		for( loop = 0; loop < mEffectNum; loop++ ) {
			if( mGuidedData[loop].isActive == false ) {
				continue;
			}

			mGuidedData[loop].playObject.transform.localPosition += mGuidedData[loop].moveVec;
			// The offset from target to object gives the facing angle. The step itself is a fixed
			// moveVec that is not scaled by deltaTime.
			Vector3 pos = mGuidedData[loop].playObject.transform.localPosition - mGuidedData[loop].targetPos;
			float angle = Mathf.Atan2( pos.y, pos.x );
			// The facing angle is Atan2 converted to degrees, plus 90. For
			// example, atan2 = pi/2 gives 180 degrees.
			Vector3 rot = new Vector3( 0, 0, angle * Mathf.Rad2Deg + 90 );
			mGuidedData[loop].playObject.transform.localEulerAngles = rot;

			// 距離判定だけだと行き過ぎるのでちょいオーバーに
			if( (pos.x * pos.x + pos.y * pos.y) < 25.0f ) {
				// Ends when the squared xy distance is below 25 (5 units). Steps of 5 units along
				// a straight line toward the target pass within 2.5 units of it.
				mGuidedData[loop].isActive = false;
				Utility.Log( "End + " + loop );
			}
		}

			
		
		// 再生状態チェック
		bool isPlayingCheck = false;
		// Children without a SpriteStudio root are skipped without counting as playing, so they
		// never keep the effect alive.
		for( loop = 0; loop < mEffectNum; loop++ ) {
			if( mPlayStat[loop] == ePlayStat.None ) {
				continue;
			}

			if( mPlayStat[loop] == ePlayStat.ActiveStart ) {
				mPlayStat[loop] = ePlayStat.Active;
			
			} else if( mPlayStat[loop] == ePlayStat.Active ) {
				Script_SpriteStudio_Root sstRoot = gobjEffects[loop].GetComponentInChildren<Script_SpriteStudio_Root>();
				if( sstRoot == null ) {
					continue;
				}
					
				if( sstRoot.StatusIsPlaying == false ) {
					mPlayStat[loop] = ePlayStat.EndNext;
					sstRoot.AnimationStop();
				}
					
				isPlayingCheck = true;
			} else if( mPlayStat[loop] == ePlayStat.EndNext ) {
				mPlayStat[loop] = ePlayStat.End;
				gobjEffects[loop].SetActive( false );
				isPlayingCheck = true;
			}
		}

		// Once no child is Active or EndNext, the root is hidden and the skip state, target list,
		// member flag, play states, loop sound effect and move slots are all reset.
		if( isPlayingCheck ) {
			return;
		}
		
		//　用意したエフェクトが終了していたら
		gameObject.SetActive( false );	
		mIsExSet = false;
		mIsSetSkip = false;
		mEffectSkipNum = 0;
		gobjTargetList = null;
		mIsMemberAll = false;

		for( loop = 0; loop < mEffectNum; loop++ ) {
			mPlayStat[loop] = ePlayStat.None;
		}

		mIsLoopSe = false;
		if(mLoopSe != string.Empty )
		{
			SoundDrv.StopSe( mLoopSe );
		}
		for( loop = 0; loop < mMoveData.Length; loop++ ) {
			mMoveData[loop].isActive = false;
			mMoveData[loop].playObject = null;
		}
		mLoopSe = string.Empty;
	}
	

	public bool AnimEndCall( Script_SpriteStudio_Root root, GameObject objectColtrol )
	{
		// Registered in Initialize as the play-end callback. It hides the finished animation
		// instead of disabling its object; Play clears the flag again.
		root.FlagHideForce = true;
		
		return( true );
	}

	
	// 親のずらし用
	public void SetPositionOfs( float x, float y )
	{
		// Moves only Player-anchored children, to the player's position plus (x, y). The foreach
		// walks children in the same order Initialize indexed them. z comes from the player alone,
		// so mDepth is not added here.
		Vector3 setPos = new Vector3( x, y );
		int loop = 0;
		foreach( Transform child in gameObject.transform ) {
			if( mEffectPos[loop] == eEffectPosition.Player ) {
				child.localPosition = gobjPlayer.transform.localPosition + setPos;
			}
			
			loop++;
		}
	}

    /// <summary>
    /// Must run before the other methods. It builds every per-child array from the current
    /// children, so the child set must not change afterwards.
    /// </summary>
    public void Initialize(  GameObject playerObj, GameObject msgChara ) {
        gameObject.SetActive( true );
		
        mParentCharaMaterial = null;
        mWeaponMaterial      = null;
        mEffectMaterial      = null;
        gobjChara = msgChara;
        gobjPlayer = playerObj;

        mIsExSet = false;
		
        // 子供からデータを作成
        int childCnt = gameObject.transform.childCount;
        // All parallel arrays are sized to the child count here; MoveData and GuidedData get one
        // slot per child.
        mEffectPos  = new eEffectPosition[childCnt];
        mPlayStat   = new ePlayStat[childCnt];
        gobjEffects = new GameObject[childCnt];
        mDepth      = new Vector3[childCnt];
        mEffectNum = childCnt;
		
        mMoveData = new MoveData[childCnt];
        mGuidedData = new GuidedData[childCnt];
		
        mEffectPointOfs = new Vector3( 0, 0, 0 );
        mMoveTargetOfs = Vector3.zero;

        mSkillState = JobSkillController.eSkillState.none;
		
        for( int loop = 0; loop < childCnt; loop++ ) {
            // 弾用初期化
            mMoveData[loop].isActive = false;
            mGuidedData[loop].isActive = false;
			
            mPlayStat[loop] = ePlayStat.None;
			
            GameObject thisObj = gameObject.transform.GetChild( loop ).gameObject;

            gobjEffects[loop] = thisObj;

            // 回転Zからタイプを見る
            float checkZ;
            // The authored Z rotation encodes the anchor: 0.5–1.5 means Player, 1.5–2.5 means
            // Field, anything else Monster. So z=1 gives Player, z=2 gives Field, and z=0 or 359
            // gives Monster. The rotation is then cleared.
            checkZ = thisObj.transform.localEulerAngles.z;
            if( checkZ > 1.5f && checkZ < 2.5 ) {
                mEffectPos[loop] = eEffectPosition.Field;
            } else if( checkZ > 0.5f && checkZ < 1.5 ) {
                mEffectPos[loop] = eEffectPosition.Player;
            } else {
                mEffectPos[loop] = eEffectPosition.Monster;
            }

            thisObj.transform.localEulerAngles = Vector3.zero;

            // Depth is saved before the position is zeroed, so that SetObjectTranslate can restore
            // it.
            mDepth[loop] = new Vector3( 0, 0, thisObj.transform.localPosition.z );
            thisObj.transform.localPosition = Vector3.zero;

            // 要素
            Script_SpriteStudio_ManagerDraw sstManager = thisObj.GetComponent<Script_SpriteStudio_ManagerDraw>();
            // Children without a draw manager get one, plus a MeshFilter and MeshRenderer.
            if( sstManager == null ) {
                thisObj.AddComponent<Script_SpriteStudio_ManagerDraw>();
                thisObj.AddComponent<MeshFilter>();
                thisObj.AddComponent<MeshRenderer>();
            }

            // ユーザデータ受け取りとアニメ終了のコールバック登録
            if( gobjEffects[loop].GetComponentInChildren<Script_SpriteStudio_Root>() != null ) {
                // The user-data handler is added with +=, so each Initialize call adds another
                // subscription, while the play-end callback is replaced by assignment.
                gobjEffects[loop].GetComponentInChildren<Script_SpriteStudio_Root>().FunctionUserData += new Library_SpriteStudio.FunctionCallBackUserData( UserDataFunc );
				
                gobjEffects[loop].GetComponentInChildren<Script_SpriteStudio_Root>().FunctionPlayEnd 
                = new Library_SpriteStudio.FunctionCallBackPlayEnd( this.AnimEndCall );
            }
			
            // Children start hidden, and the root is hidden after the loop; SetSub and the other
            // play methods take only inactive children.
            gobjEffects[loop].SetActive( false );
            mMoveData[loop].mFrameChk = 0;
        }
        gameObject.SetActive( false );
        mIsInitialize = true;

        mEffectSkipNum = 0; 
        mIsSetSkip = false;
    }

    public bool IsInitialize()
    {
        return mIsInitialize;
    }
	
    public void SetCharacter( GameObject chara )
    {
        // The message target and the owner become the same object.
        gobjChara = chara;
        gobjPlayer = chara;

    }
	
    // エフェクト中のメッセージコールバック
    private void UserDataFunc( Script_SpriteStudio_Root InstanceRoot, string PartsName, int PartsID, int AnimationNo,
                              						    int FrameNoDecode, int FrameNoKeyData, Library_SpriteStudio.Data.AttributeUserData Data,
                              						    bool FlagWayBack )
    {
        // Routes callbacks by the name of the part carrying the data; other part names are
        // ignored.
        switch( PartsName ) {
        case "Effect_In":
        {
            EffectDataFunc( InstanceRoot, Data );
            break;
        }
        case "Sound":
        {
            SoundDataFunc( Data );
            break;
        }
        case "UserData":
        {
            UserDataFunc( InstanceRoot.transform.parent.gameObject, Data );
            break;
        }
        }
    }
	
    private void EffectDataFunc( Script_SpriteStudio_Root InstanceRoot, Library_SpriteStudio.Data.AttributeUserData ssData )
    {
        // The animation's parent object; its local position is the starting point for self-placed
        // effects.
        GameObject par = InstanceRoot.transform.parent.gameObject;
		
        // 自分自身のエフェクト
        mIsEffectInSelf = true;
        mTransSelf = par.transform.localPosition;
        // 自身を決める場合は、ローカル軌道を見て補正しておく
        int idChk = InstanceRoot.IDGetParts( "TraceLine" );
        // A "TraceLine" part adds its local offset. x is mirrored when the parent has a negative x
        // scale, as SetFlipChild sets.
        if( idChk != -1 ) {
            Library_SpriteStudio.Control.Parts partsChk = InstanceRoot.ControlGetParts( idChk );
            if( partsChk != null ) {
                //向き反転
                if( par.transform.localScale.x > 0 ) {
                    mTransSelf.x += partsChk.InstanceTransform.transform.localPosition.x;
                } else {
                    mTransSelf.x -= partsChk.InstanceTransform.transform.localPosition.x;
                }
                mTransSelf.y += partsChk.InstanceTransform.transform.localPosition.y;
                mTransSelf.z += partsChk.InstanceTransform.transform.localPosition.z;
            }
        }

        // プレイヤーかエネミーかによって挙動が変わる状態が多いので、プレイヤーチェック
        bool isPlayer = gobjPlayer.GetComponent<BattleCharaCommon>().IsPlayer();

        // Entries numbered uint.MaxValue are handled only after SetSkillState has turned on
        // mIsExSet.
        if( ssData.Number == uint.MaxValue && mIsExSet == false ) {
            return;
        }
		
        bool isTargetAll = false;	// 範囲対象の値
		
        bool isRandomHit = false;
        string[] splitStr;
        // The text may name several effects. Each is trimmed, has "_00_ssa" removed and "_Control"
        // appended, then is matched as a substring of child names. " Foo_00_ssa" becomes
        // "Foo_Control".
        splitStr = ssData.Text.Split( ',' ); //複数な場合もあり得るのでsplitする

        // エフェクトでひとまとめにしている
        // 1体ずつにエフェクトつけると同じエフェクトが連続再生されてしまうため回避
        for( int loop = 0; loop < splitStr.Length; loop++ ) {
            splitStr[loop] = splitStr[loop].ToString().Trim();
            splitStr[loop] = splitStr[loop].Replace( "_00_ssa", string.Empty );
            splitStr[loop] = splitStr[loop] + "_Control";

            // ランダムエフェクト描画:名前にRandomSetと入っていたら
            if( splitStr[loop].IndexOf( "RandomSet" ) >= 0 ) {
                isRandomHit = true;
                // A RandomSet entry is replaced by one of entries 1..Length-1, because the integer
                // Random.Range excludes its maximum. With 4 entries, Range(0,3) gives 0..2, plus 1
                // gives 1..3. The picked text is only trimmed, and the loop stops after it plays.
                // With one entry the whole method returns.
                int checkRange = splitStr.Length - 1;
                if( checkRange <= 0 ) {
                    return;
                }

                int setCorn = Random.Range( 0, checkRange ) + 1;
                splitStr[loop] = splitStr[setCorn].ToString().Trim();
                splitStr[loop] = splitStr[loop] + "_Control";
            }

            // 味方の場合は開始エフェクトはそのまま上で描画しているので抜ける
            if( splitStr[loop].IndexOf( "Effect_Start" ) >= 0 ) {
                // Effect_Start entries also clear mIsMemberAll, and they are dropped when the
                // owner's IsPlayer is false.
                mIsMemberAll = false;
                if( isPlayer == false ) {
                    continue;
                }
            }

            // TargetAll itself plays nothing. It makes every later entry play once at each
            // opposing character's position through SetOne.
            if( splitStr[loop].IndexOf( "TargetAll" ) >= 0 ) {
                isTargetAll = true;
            } else if( splitStr[loop].IndexOf( "RandomHitEffect" ) >= 0 ) {
                // RandomHitEffect only forwards a message to the message target.
                AttackEffectController.ReceiveData rvData = new AttackEffectController.ReceiveData();
				
                rvData.str = "RandomHitEffect";
                gobjChara.SendMessage( "ReceiveMessage", rvData );
            } else {
                if( isTargetAll ) {
                    if( isPlayer ) {
                        GameObject[] enemyObjs = BattleCommon.GetEnemyObjects( false );
                        for( int idLoop = 0; idLoop < enemyObjs.Length; idLoop++ ) {
                            SetOne( enemyObjs[idLoop].transform.localPosition, splitStr[loop] );
                        }
                    } else {
                        GameObject[] playerObjs = BattleCommon.GetPlayerObjectsActive();
                        for( int idLoop = 0; idLoop < playerObjs.Length; idLoop++ ) {
                            SetOne( playerObjs[idLoop].transform.localPosition, splitStr[loop] );
                        }
                    }
                } else {
                    // ターゲットトランスの確保( 状態系は受けたキャラを参照する )
                    GameObject targetTransObj = gobjPlayer.GetComponent<BattleCharaCommon>().GetTargetObject();
                    // Target position defaults to the origin when there is no target. It is raised
                    // by 64 for gsize 1 and by 96 for gsize 2.
                    Vector3 targetTrans = new Vector3( 0, 0, 0 );
                    if( targetTransObj != null ) {
                        targetTrans = targetTransObj.transform.localPosition;
                        if( targetTransObj.GetComponent<BattleCharaCommon>().GetStatus().gsize == 1 ) {
                            targetTrans.y += 64;
                        } else if( targetTransObj.GetComponent<BattleCharaCommon>().GetStatus().gsize == 2 ) {
                            targetTrans.y += 96;
                        }
                    }
   
                    // FoeDeadがFastMotionAfterHitAction中に出るのを防ぐ
                    if( isPlayer && splitStr[loop].IndexOf("TargetDead") >= 0 && targetTransObj.GetComponent<Enemy>().IsLiveFastOrNotEndAction() ) {
                       // This return ends the whole method, so the entries after it are not
                       // handled.
                       return;
                    }
                    
                    // The point's coordinates become the offset only when the data carries
                    // coordinates.
                    mEffectPointOfs = Vector3.zero;
                    if( ssData.IsCoordinate ) {
                        mEffectPointOfs.x = ssData.Coordinate.x;
                        mEffectPointOfs.y = ssData.Coordinate.y;
                    }
	
                    // Hit entries subtract mMoveTargetOfs, and the offset passed to Set adds it
                    // back, so on a Monster-anchored child they cancel. With mMoveTargetOfs.x=100,
                    // hits land at target+coordinate while other effects land 100 further along x.
                    if( splitStr[loop].IndexOf( "Hit_00" ) >= 0 ) {
                        targetTrans -= mMoveTargetOfs;
                    }

                    if( splitStr[loop].IndexOf( "0701_Hit" ) >= 0 ) {
                        targetTrans -= mMoveTargetOfs;
                    }

                    // Data that carries coordinates also asks for animation placement, which
                    // matters only for Player-anchored children.
                    Set( splitStr[loop].ToString(), targetTrans, mEffectPointOfs + mMoveTargetOfs, ssData.IsCoordinate );
                }

                mEffectPointOfs = Vector3.zero;

                if( isRandomHit ) {
                    break;
                }
            }
        }

        mIsEffectInSelf = false;
    }
	
    // Sound　　　0:通常SE   1:ループSE
    private void SoundDataFunc( Library_SpriteStudio.Data.AttributeUserData ssData )
    {
        // Number 1 marks a loop sound effect; a loop name already recorded is not started again.
        // Any other number just plays once.
        if( ssData.Number == (uint)1 ) {
            if( mLoopSe != string.Empty && mLoopSe == ssData.Text ) {
                return;
            }
            mIsLoopSe = true;
            mLoopSe = ssData.Text;
        }
		
        SoundDrv.PlaySe( ssData.Text );
    }
	
    private void UserDataFunc( GameObject partsObj, Library_SpriteStudio.Data.AttributeUserData ssData )
    {
        AttackEffectController.ReceiveData sendData = new AttackEffectController.ReceiveData();

        // Only text data is handled. Each comma entry is processed in turn and reuses one
        // sendData, whose fields are rewritten per entry.
        if( ssData.IsText ) {
            string[] splitStr;
            splitStr = ssData.Text.Split( ',' ); //複数な場合もあり得るのでsplitする

            sendData.masterAbiId = -1;

            for( int loop = 0; loop < splitStr.Length; loop++ ) {
                string tmpSplit = splitStr[loop].ToString();

                tmpSplit = tmpSplit.Trim();
                sendData.str = tmpSplit;
                sendData.num = ( int )ssData.Number;
                sendData.point.x = ssData.Coordinate.x;
                sendData.point.y = ssData.Coordinate.y;
                sendData.gobjSender = null;
				
                switch( tmpSplit ) {
                    // 移動系はターゲットポインタみればいい
                    case "MoveBase":
                    {
                        // Moves the part to the owner's translate over num frames.
                        Vector3 setTarget = gobjPlayer.GetComponent<BattleCharaCommon>().GetTranslate();
                        SetMove( partsObj, setTarget, sendData.num, true );
                        continue;
                    }
                    case "MoveShot":
                    {
                        // Speed is num, and the follow-up effect name is read straight from
                        // splitStr[1], so the text must have a second entry. That second entry is
                        // later handled as an entry of its own and, matching no case, is sent as a
                        // message.
                        SetShot( partsObj, mTargetTrans, sendData.num, splitStr[1].ToString(), false );
                        continue;
                    }
                    case "MoveShotOver":
                    {
                        string nextEffect = string.Empty;
                        if( splitStr.Length > 1 ) {
                            nextEffect = splitStr[1].ToString();
                        }

                        SetShot( partsObj, mTargetTrans, sendData.num, nextEffect, true );
                        continue;
                    }
                    case "MoveTrans":
                    {
                        // The destination is the data's coordinate point, with z 0.
                        Vector3 setTarget = new Vector3( sendData.point.x, sendData.point.y, 0 );
                        SetMove( partsObj, setTarget, sendData.num, true );
                        continue;
                    }
                    case "MoveCenter":
                    {
                        SetMove( partsObj, GameResData.battleFieldCenter, sendData.num, true );
                        continue;
                    }
                    case "MoveTarget":
                    {
                        SetMove( partsObj, mTargetTrans, sendData.num, true );
                        continue;
                    }
                    case "MoveTargetXY":
                    {
                        // Like MoveTarget, but isMoveZ false keeps the part's own z when it
                        // arrives.
                        SetMove( partsObj, mTargetTrans, sendData.num, false );
                        continue;
                    }
                    case "Homing":
                    {
                        // Starts a homing slot toward the last Set target.
                        SetMissile( partsObj, mTargetTrans );
                        continue;
                    }
                    case "SetTarget":
                    case "SetFriend":
                    case "SetTargetFriend":
                    {
                        // SetTarget builds the opposing list only once; later entries reuse it.
                        // SetTargetFriend builds nothing and relies on the cached list.
                        if( tmpSplit == "SetTarget" ) {
                            bool isPlayer = gobjPlayer.GetComponent<BattleCharaCommon>().IsPlayer();
                            if( gobjTargetList == null ) {
                                if( isPlayer ) {// 敵
                                    gobjTargetList = BattleCommon.GetEnemyObjects( false );
                                } else {// 味方
                                    gobjTargetList = BattleCommon.GetPlayerObjects( 0, true, 0, false );
                                }
                            }
                        } else if( tmpSplit == "SetFriend" ) {
                            // The ally list is used when the owner is a player or the owner's
                            // ability target is a player. Otherwise the enemy list is used only
                            // when mIsAreaAll is set, and the root is moved to the origin.
                            bool isPlayer = gobjPlayer.GetComponent<BattleCharaCommon>().IsPlayer();
                            bool isPlayerTarget = false;
                            GameObject tmpChara = gobjPlayer.GetComponent<BattleCharaCommon>().GetAbilityTarget();
                            if( tmpChara != null ) {
                                isPlayerTarget = tmpChara.GetComponent<BattleCharaCommon>().IsPlayer();
                            }

                            if( gobjTargetList == null ) {
                                if( isPlayer == true || ( isPlayer == false && isPlayerTarget != false ) ) {// 味方
                                    gobjTargetList = BattleCommon.GetPlayerObjects( 0, true, 0, false );
                                    mIsAreaAll = true;
                                } else {// 敵
                                    gobjTargetList = BattleCommon.GetEnemyObjects( false );
                                    if( !mIsAreaAll ) {
                                        continue;
                                    }
                                    this.gameObject.transform.localPosition = Vector3.zero;
                                }
                                mIsMemberAll = true;
                            } else {
                                // When a list already exists, SetFriend goes on only in area mode;
                                // otherwise it turns on skip mode.
                                if( !mIsAreaAll ) {
                                    mIsSetSkip = true;
                                    continue;
                                }
                            }
                        }

                        // 対象がいない
                        if( gobjTargetList == null ) {
                            // Without a list, skip mode starts with the count taken from the
                            // point's x. With x=3, the next three SetSub calls are swallowed.
                            mEffectSkipNum = (int)sendData.point.x;
                            mIsSetSkip = true;
                            continue;
                        }

                        // 数が超えていたら処理はしない
                        if( gobjTargetList.Length <= sendData.num ) {
                            // num is an index into the list; with 3 candidates, num 3 or more
                            // turns on skip mode instead of choosing.
                            mEffectSkipNum = (int)sendData.point.x;
                            mIsSetSkip = true;
                            continue;
                        }
					
                        // A valid choice ends any skip mode before the message is sent and the
                        // target is stored.
                        mIsSetSkip = false;
                        mEffectSkipNum = 0;

                        gobjChara.SendMessage( "ReceiveMessage", sendData );
                        gobjPlayer.GetComponent<BattleCharaCommon>().SetTargetObject( gobjTargetList[sendData.num] );
                        continue;
                    }
                    case "RandomTarget":
                    {
                        bool isPlayer = gobjPlayer.GetComponent<BattleCharaCommon>().IsPlayer();
                        if( isPlayer ) {
                          // A job id of 68 passes false to GetEnemyObjects, any other id passes
                          // true. Unlike SetTarget, the list is rebuilt on every RandomTarget.
                          if( gobjPlayer.GetComponent<BattleCharaCommon>().GetJobId() == 68 ) {
                            gobjTargetList = BattleCommon.GetEnemyObjects( false );
                          } else {
                            gobjTargetList = BattleCommon.GetEnemyObjects( true );
                          }
                        } else {
                            gobjTargetList = BattleCommon.GetPlayerObjectsActive();
                        }

                        if( gobjTargetList == null ) {
                            mEffectSkipNum = 1;
                            mIsSetSkip = true;
                            continue;
                        }

                        // The integer Random.Range excludes its maximum, so the index stays in
                        // 0..Length-1.
                        int setRandom = Random.Range( 0, gobjTargetList.Length );
                        gobjPlayer.GetComponent<BattleCharaCommon>().SetTargetObject( gobjTargetList[setRandom] );
                        gobjChara.SendMessage( "ReceiveMessage", sendData );
                        continue;
                    }
                    case "MoveLastMemberPos":
                    {
                        // 引数3は最終位置
                        // 最終位置はキャラの移動完了値になってるため、
                        // エフェクトの移動位置の更新
                        int lastMemoriaId = gobjPlayer.GetComponent<PlayerChara>().GetLastMemoriaId();
                        Vector3 setTarget = new Vector3( PlayerCharaController.charaDefaultPos[lastMemoriaId, 0], PlayerCharaController.charaDefaultPos[lastMemoriaId, 1], 0.0f );
                        // The destination comes from the charaDefaultPos row for the last memoria
                        // id. The difference from the owner's translate is kept in mMoveTargetOfs
                        // for later effect placement.
                        SetMove( partsObj, setTarget, sendData.num, true );

                        // 見える位置は親が動いてるのでオフセットを足してる
                        mMoveTargetOfs = setTarget - gobjPlayer.GetComponent<BattleCharaCommon>().GetTranslate();
                        continue;
                    }

                    default: {
                        break;
                    }
                }

                // Entries that match no case fall through to here. For a non-player owner, the
                // message also carries the ability master id.
                if( gobjPlayer.GetComponent<BattleCharaCommon>().IsPlayer() == false ) {
                    sendData.masterAbiId = gobjChara.GetComponent<Enemy>().GetPlayAbilityMasterId();
                }

                // With a fellow target, the message names the sender, replaces num with the
                // ability value, and goes to the fellow's BattleCharaCommon object.
                if( mFellowTarget != null ) {
                    sendData.gobjSender = gobjChara;
                    sendData.num = ( int )gobjChara.GetComponent<Enemy>().GetPlayAbilityValue();
					
                    GameObject targetGobj = ( mFellowTarget.GetComponentInChildren<BattleCharaCommon>() ).transform.gameObject;
                    targetGobj.SendMessage( "ReceiveMessage", sendData );
                } else {
                    // メッセージ
                    gobjChara.SendMessage( "ReceiveMessage", sendData );
                }
            }
        }
    }

    void SetMissile( GameObject thisObj, Vector3 targetTrans )
    {
        // Takes the first free slot; when all are busy, nothing happens.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( mGuidedData[loop].isActive == true ) {
                continue;
            }
            mGuidedData[loop].isActive = true;

            mGuidedData[loop].targetPos = targetTrans;
			
            mGuidedData[loop].playObject = thisObj;
			
            Vector3 tarGetPos = targetTrans;
            Vector3 pos = thisObj.transform.localPosition;
			
            mGuidedData[loop].targetPos = tarGetPos;
            // The step is the unit direction times 5 per frame. If the object already sits on the
            // target, the step is zero and Update ends it on the first frame.
            mGuidedData[loop].moveVec = tarGetPos - pos;
            mGuidedData[loop].moveVec.Normalize();
            mGuidedData[loop].moveVec *= 5;

            mGuidedData[loop].targetPos.z = 0;
			
            // Random.Range with integers gives 0..359.
            mGuidedData[loop].angle = Random.Range(0,360);
            break;
        }
    }
	
    // 移動する攻撃
    void SetMove( GameObject thisObj, Vector3 targetTrans, int frame, bool isMoveZ )
    {
        // 前攻撃のエフェクトが終了していなかったら上書きする
        int intMoveData = -1;
        // A move for an object that is already moving reuses its slot, so the new move replaces
        // the old one.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( mMoveData[loop].isActive == false ) {
                continue;
            }

            if( mMoveData[loop].playObject == thisObj ) {
                intMoveData = loop;
                break;
            }
        }
		
        // Without a reused slot the first free slot is taken; when none is free, nothing happens.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( mMoveData[loop].isActive == true && intMoveData != loop ) {
                continue;
            }

            if( intMoveData != -1 ) {
                if( intMoveData != loop ) {
                    continue;
                }
            }

            mMoveData[loop].isActive = true;
			
            mMoveData[loop].isShot = false;
            mMoveData[loop].isOver = false;

            mMoveData[loop].moveCnt = frame;

            mMoveData[loop].isEffectReq = false;
			
            Vector3 tarGetPos = targetTrans;
            Vector3 pos = thisObj.transform.localPosition;

            mMoveData[loop].playObject = thisObj;
            // The step is the xy distance divided by the frame count. From (0,0) to (120,60) over
            // 30 frames it is (4,2) per frame, and Update snaps the object to the target when
            // moveCnt runs out.
            mMoveData[loop].targetPos = tarGetPos - pos;
            mMoveData[loop].targetPos.z = 0;
            mMoveData[loop].moveVec = ( mMoveData[loop].targetPos / ( float )frame );
            mMoveData[loop].moveVec.z = 0;
            mMoveData[loop].targetPos = tarGetPos;
            mMoveData[loop].isMoveZ = isMoveZ;
            break;
        }
    }
    
    // 射線状に飛ぶ攻撃
    void SetShot( GameObject thisObj, Vector3 targetTrans, int speed, string nextEffect, bool isOver )
    {
        // 前攻撃のエフェクトが終了していなかったら何もしない
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            // A new shot is ignored while the same object is still moving.
            if( mMoveData[loop].isActive == false ) {
                continue;
            }

            if( mMoveData[loop].playObject == thisObj ) {
                return;
            }
        }

        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( mMoveData[loop].isActive == true ) {
                continue;
            }
			
            mMoveData[loop].isActive = true;
			
            mMoveData[loop].isShot = true;
            mMoveData[loop].isOver = isOver;

            if( nextEffect == string.Empty ) {
                mMoveData[loop].nextEffect = string.Empty;
            } else {
                mMoveData[loop].nextEffect = nextEffect.Replace( "_00_ssa", string.Empty );
                mMoveData[loop].nextEffect = mMoveData[loop].nextEffect + "_Control";
            }
			
            mMoveData[loop].isEffectReq = false;
			
            Vector3 tarGetPos = targetTrans;
            Vector3 pos = thisObj.transform.localPosition;
            
            mMoveData[loop].playObject = thisObj;
            // The direction uses only the xy difference; z is dropped before normalizing.
            mMoveData[loop].targetPos = tarGetPos - pos;

            mMoveData[loop].targetPos.z = 0;

            mMoveData[loop].moveVec = mMoveData[loop].targetPos;
            mMoveData[loop].moveVec.Normalize();
            mMoveData[loop].moveVec *= speed;
            mMoveData[loop].moveVec.z = 0;
            mMoveData[loop].isMoveZ = false;
            // moveCnt is the x distance divided by the x speed, plus 1. With dx=100 at speed 10 it
            // is 11. When dx is 0 the count is 1, so a purely vertical shot ends after one frame.
            if( mMoveData[loop].targetPos.x == 0 && mMoveData[loop].moveVec.x == 0 ) {
                mMoveData[loop].moveCnt = 1;
            } else {
                mMoveData[loop].moveCnt = ( mMoveData[loop].targetPos.x / mMoveData[loop].moveVec.x );
                mMoveData[loop].moveCnt += 1;
            }
			
            mMoveData[loop].targetPos = tarGetPos;
            break;
        }
    }

    /// <summary>
    /// Returns true when a child was played, or when SetSub accepted the call without playing (skip
    /// mode or an empty name).
    /// </summary>
    public bool Set( string str, Vector3 targetTrans, Vector3 setOfs, bool isAnimTrans = false, bool isSkipNon = false, bool isLeft = false )
    {
        // ローカル変数でずらす
        mEffectPointOfs = setOfs;
 		
        // Remembers whether the root was active, so that it can be restored if nothing plays.
        bool activeChk = gameObject.activeSelf;
        mTargetTrans = targetTrans;
        gameObject.SetActive( true );
		

        // Flipping happens after the play attempt and applies to every child, whether or not one
        // was played.
        bool isSuccessAnim = SetSub( str, targetTrans, isAnimTrans, isSkipNon );
        if( isLeft ) {
            SetFlipChild();
        }
		
        if( isSuccessAnim == false ) {
            isSuccessAnim = SetSub( str, targetTrans, isAnimTrans, isSkipNon );
            if( isSuccessAnim == false ) {
                gameObject.SetActive( activeChk );
            }
        }
		
        // Clearing the offset here keeps it from reaching later placements made outside Set.
        mEffectPointOfs = Vector3.zero;
        return isSuccessAnim;
    }
	
    public bool SetFellow( string str, GameObject fellowTarget )
    {
        // The fellow target stays set until ResetFellow or SetStartRoot changes it.
        mFellowTarget = fellowTarget;
        return( Set( str, Vector3.zero, Vector3.zero ) );
    }
	
    public void ResetFellow()
    {
        mFellowTarget = null;
    }
	
    /// <summary>
    /// Returns true for a skipped or empty request, or when a matching inactive child was played.
    /// </summary>
    private bool SetSub( string str, Vector3 targetTrans, bool isAnimTrans, bool isSkipNon )
    {
        bool isSuccessAnim = false;

        // WAVE参加者でスキップを行う場合はサブトーチ
        if( mIsSetSkip && !isSkipNon ) {
            // isSkipNon lets follow-up effects from Update get past skip mode.
            if( mEffectSkipNum > 0 ) {
                mEffectSkipNum--;
            }

            if( mEffectSkipNum == 0 ) {
                mIsSetSkip = false;
            }
            return true;
        }

        // An empty name counts as success without playing anything.
        if( str == string.Empty ) {
            return true;
        }
		
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].activeSelf == true ) {
                continue;
            }

            // Substring match on the first inactive child in child order, so a shorter name can
            // also match a longer child name.
            if( gobjEffects[loop].name.IndexOf( str ) >= 0 ) {
                Play( loop, targetTrans, isAnimTrans );
                isSuccessAnim = true;
                break;
            }
        }
		
        return( isSuccessAnim );
    }
	
    // 他のエフェクトもひっくり返せるようにセットで処理していますが、必要かどうかは要検討
    public bool SetStartRoot( bool isLeft = false, GameObject fellowTarget = null )
    {
        bool isSuccessAnim = false;
        // Passing no fellow target clears any earlier one.
        mFellowTarget = fellowTarget;
		
        gameObject.SetActive( true );
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].activeSelf == true ) {
                continue;
            }
			
            // Plays the first inactive child whose name contains "AbiStart", at the origin.
            if( gobjEffects[loop].name.IndexOf( "AbiStart" ) >= 0 ) {
                Play( loop, new Vector3( 0, 0, 0 ), false );
                isSuccessAnim = true;
                break;
            }
        }
		
        // The root's scale is saved and put back around the flip, which only touches children.
        Vector3 scl = gameObject.transform.localScale;
		
        if( isLeft ) {
            SetFlipChild();
        }
		
        gameObject.transform.localScale = scl;
		
        return isSuccessAnim;
    }

    // 子供を左右反転
    private void SetFlipChild()
    {
        foreach( Transform child in gameObject.transform ) {
            Vector3 childScl = child.localScale;
            // Sets x scale to exactly -1 rather than negating it, so calling this again leaves
            // children flipped.
            childScl.x = -1;
            child.localScale = childScl;
        }
    }
	
    public void SetAll()
    {
        gameObject.SetActive( true );
		
        // Every inactive child is played at the origin with its own anchor placement.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].activeSelf == true ) {
                continue;
            }
			
            Play( loop, new Vector3( 0, 0, 0 ), false );
        }
    }
	
    public void SetOne( Vector3 trans, string childStr )
    {
        gameObject.SetActive( true );
		
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].activeSelf == true ) {
                continue;
            }
			
            // An empty name plays the first inactive child. At most one child plays per call.
            if( childStr == string.Empty ) {
                Play( loop, trans, false );
                return;
            } else {
                if( gobjEffects[loop].name.IndexOf( childStr ) >= 0 ) {
                    Play( loop, trans, false );
                    return;
                }
            }
        }
        return;
    }

    // エフェクトの発動
    private void Play( int id, Vector3 targetTrans, bool isAnimTrans )
    {
        // Marks the child Active straight away, so Update starts watching it on the next frame.
        gobjEffects[id].SetActive( true );
        mPlayStat[id] = ePlayStat.Active;

        // Placement by anchor. Monster uses the fellow's translate (moving the root by the
        // fellow's size offset) or targetTrans. Player uses the fellow, mTransSelf or the owner.
        // Field uses the field center.
        switch( mEffectPos[id] ) {
            case eEffectPosition.Monster: {
                // 描画位置(開始エフェクトはキャラクターなので、中央に合わせるため)
                if( mFellowTarget != null ) {
                    this.gameObject.transform.localPosition = GetTargetOfs( mFellowTarget );
                    // キャラクター大きさ分の移動値追加
                    SetObjectTranslate( id, mFellowTarget.GetComponent<BattleCharaCommon>().GetTranslate() );
                } else {
                    // キャラクター大きさ分の移動値追加
                    SetObjectTranslate( id, targetTrans );
                }
                break;
            }
            case eEffectPosition.Player: {
                // 友情が確定してる場合はどうやっても友情を見るようにするか
                if( mFellowTarget != null && mIsMemberAll == false ) {
                    SetObjectTranslate( id, mFellowTarget.transform.localPosition );
                } else {
                    // Outside EffectDataFunc, animation placement resolves to the player's local
                    // position, because GetAnimePosition returns zero.
                    if( isAnimTrans ) {
                        if( mIsEffectInSelf ) {
                            SetObjectTranslate( id, mTransSelf );
                        } else {
                            Vector3 checkTrans = GetAnimePosition( gobjPlayer );

                            SetObjectTranslate( id, gobjPlayer.transform.localPosition + checkTrans );
                        }
                    } else {
                        // In member-all mode, the owner's target object must be set, since its
                        // translate is read here.
                        if( mIsMemberAll ) {
                            // 背景の移動分を足さないとダメ
                            SetObjectTranslate( id, gobjPlayer.GetComponent<BattleCharaCommon>().GetTargetObject().GetComponent<BattleCharaCommon>().GetTranslate() );
                        } else {
                            // 背景の移動分を足さないとダメ
                            SetObjectTranslate( id, gobjPlayer.GetComponent<BattleCharaCommon>().GetTranslate() );
                        }
                    }
                }
                break;
            }
            case eEffectPosition.Field: {
                SetObjectTranslate( id, c_vecCenter );
                break;
            }
        }
		
        // Materials are rewritten on all children, not only the one being played.
        if( ChangeCharaMaterial( mParentCharaMaterial, mWeaponMaterial, mEffectMaterial ) ) {
        }
        Script_SpriteStudio_ManagerDraw sstManager = gobjEffects[id].GetComponentInChildren<Script_SpriteStudio_ManagerDraw>();
		
        if( sstManager != null ) {
            // The draw manager is reset before the animation restarts.
            sstManager.ResetDrawObject();
        }
		
        Script_SpriteStudio_Root sstRoot = gobjEffects[id].GetComponentInChildren<Script_SpriteStudio_Root>();
		
        if( sstRoot == null ) {
            return;
        }

        // Restarts the animation, then clears the hide flag that AnimEndCall set when the last
        // play ended.
        sstRoot.AnimationPlay( -1, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue );
        sstRoot.FlagHideForce = false;
    }
	
    // 開始エフェクト用のターゲットの大きさによってオフセット変更
    private Vector3 GetTargetOfs( GameObject fellowObj )
    {
        if( fellowObj == null ) {
            return Vector3.zero;
        }
		
        Vector3 ofs = Vector3.zero;
		
        // gsize 1 raises the root by 64 and gsize 2 by 96; other sizes add nothing.
        if( fellowObj.GetComponent<BattleCharaCommon>().GetStatus().gsize == 1 ) {// 大
            ofs.y += 64;
        } else if( fellowObj.GetComponent<BattleCharaCommon>().GetStatus().gsize == 2 ) { // 特大
            ofs.y += 96;
        }
		
        return ofs;
    }

    //バトルで更新するであろうマテリアルを変更
    private bool ChangeCharaMaterial( Material mat, Material wepMat, Material effMat )
    {
        foreach( Transform child in gameObject.transform ) {
            Script_SpriteStudio_Root sstRoot = child.gameObject.GetComponentInChildren<Script_SpriteStudio_Root>();
            // Returns false at the first child without a SpriteStudio root, and the children after
            // it are left unchanged.
            if( sstRoot == null ) {
                return false;
            }
			
            int loop;
            string tmpMatName;
            for( loop = 0; loop < sstRoot.TableMaterial.Length; loop += 4 ) {
                // Only every fourth material entry (0, 4, 8, …) is checked. Names are tested in
                // order: WeaponEffect, then Weapon_, then Job, then Mon_Dummy. So a WeaponEffect
                // name gets the effect material even though it also contains "Weapon".
                tmpMatName = sstRoot.TableMaterial[loop].name;
				
                // キャラ本体更新
                if( tmpMatName.IndexOf( "WeaponEffect" ) >= 0 ) {
                    if( effMat != null ) {
                        sstRoot.TableMaterial[loop] = effMat;
                    }
                } else if( tmpMatName.IndexOf( "Weapon_" ) >= 0 ) {
                    if( wepMat != null ) {
                        sstRoot.TableMaterial[loop] = wepMat;
                    }
                } else if( tmpMatName.IndexOf( "Job" ) >= 0 ) {
                    if( mat != null ) {
                        sstRoot.TableMaterial[loop] = mat;
                    }
                } else if( tmpMatName.IndexOf( "Mon_Dummy" ) >= 0 ) {// もんすたーの未設定時( 万一のため)
                    if( mat != null ) {
                        sstRoot.TableMaterial[loop] = mat;
                    }
                }
            }
        }
        return ( true );
    }
    public bool ChangeMonsterMaterial( Material mat )
    {
        foreach( Transform child in gameObject.transform ) {
            Script_SpriteStudio_Root sstRoot = child.gameObject.GetComponentInChildren<Script_SpriteStudio_Root>();
            if( sstRoot == null ) {
                return false;
            }
			
            int loop;
            string tmpMatName;
            // Same fourth-entry walk; entries whose name contains "Mon_" get the given material
            // unless it is null.
            for( loop = 0; loop < sstRoot.TableMaterial.Length; loop += 4 ) {
                tmpMatName = sstRoot.TableMaterial[loop].name;
				
                // キャラ本体更新
                if( tmpMatName.IndexOf( "Mon_" ) >= 0 ) {
                    if( mat != null ) {
                        sstRoot.TableMaterial[loop] = mat;
                    }
                }
            }
        }
        return ( true );
    }

    // ユーザーデータから引っ張る
    public Vector3 GetPlayerAnimPosition()
    {
        // Returns the zero vector from GetAnimePosition.
        return GetAnimePosition( gobjPlayer );
    }
	
    private Vector3 GetAnimePosition( GameObject gobj )
    {
        // 標準アニメーションのみ
        GameObject tmpCharaObj = gobj.GetComponent<BattleCharaCommon>().GetCharaObject();
        // Always returns zero, so callers add nothing to the character's position.
        return new Vector3( 0, 0, 0 );
    }

    //空間に描画の煽りを受けて、ワールド/ビルボード関係なく
    //描画オブジェクトはフレームバッファで書き換わる
    //エフェクトは動的（maindynamicframebuffer)
    //相対参照できるものはビルボードでもOK
    //ビルボードで相対参照。
    //wave時背景は動的なのでエフェクトもも動的になる

    // キャラクター大きさ分の移動値追加
    private void SetObjectTranslate( int id, Vector3 setPos )
    {
        // パーツの深度取得用(デフォルトは０以上であるように制作しているが、アニメ上では０以上にはならないので個別取得)
        setPos.z = 0.0f;
        // z from setPos is dropped, so depth comes only from the stored depth and the offset.
        // setPos (10,20,5), depth z -3 and offset (1,0,0) give (11,20,-3).
        gobjEffects[id].transform.localPosition = setPos + mDepth[id] + mEffectPointOfs;
    }
	
    // 表示中のエフェクトの位置を一括設定
    public void SetTranslateAll( Vector3 setPos )
    {
        // Only active children move, and stored depth is not added, unlike SetObjectTranslate.
        for( int loop = 0; loop < gobjEffects.Length; loop++ ) {
            if( gobjEffects[loop].activeSelf == false ) {
                continue;
            }

            gobjEffects[loop].transform.localPosition = setPos;
        }
    }
	
    // アニメーションストップ
    public void SetAnimEnd( bool isParentHide = true )
    {
        int loop;
        // Hides every child and frees the move slots. If the root stays active, the next Update
        // finds nothing playing and runs the full reset anyway.
        for( loop = 0; loop < mEffectNum; loop++ ) {
            gobjEffects[loop].SetActive( false );
            mPlayStat[loop] = ePlayStat.None;
        }
		
        for( loop = 0; loop < mMoveData.Length; loop++ ) {
            mMoveData[loop].isActive = false;
        }

        if( isParentHide ) {
            gameObject.SetActive( false );
        }

        gobjTargetList = null;
    }
	
    // アニメーションストップ
    public void SetAnimEnd( string name )
    {
        // Ends every child whose name contains the given text; the target list is cleared even if
        // none match.
        int loop;
        for( loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].name.IndexOf( name ) >= 0 ) {
                gobjEffects[loop].SetActive( false );
                mPlayStat[loop] = ePlayStat.None;
            }
        }
		
        gobjTargetList = null;
    }
	
    // アニメーションストップ
    public void SetLooppAnimEnd()
    {
        int loop;
        // Ends only children whose name contains "Loop"; their move slots and the target list are
        // left alone.
        for( loop = 0; loop < mEffectNum; loop++ ) {
            if( gobjEffects[loop].name.IndexOf( "Loop" ) >= 0 ) {
                gobjEffects[loop].SetActive( false );
                mPlayStat[loop] = ePlayStat.None;
            }
        }
        return;
    }
	
    // 消去
    public void DestroyChild()
    {
        // Destroys this whole object, children included.
        GameObject.Destroy( gameObject );
    }
	
    // JsonのName_00/もしくはNameから入れたエフェクト名になるので、本体のチェックだけしてもらう
    public bool IsSetEffect( string str )
    {
        // Exact name equality, unlike the substring matching Set uses; each compared name is
        // logged.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            Utility.Log( gobjEffects[loop].name + ":" + str );
            if( gobjEffects[loop].name == str ) {
                return true;
            }
        }
        return false;
    }
	
    public void SetEffectArea( bool isAll )
    {
        // Read by SetFriend when deciding whether to use enemy or cached lists.
        mIsAreaAll = isAll;
    }
	
    public void SetSkillState( JobSkillController.eSkillState state, bool isExSet )
    {
        // The state drives Update's per-frame repositioning. isExSet enables the uint.MaxValue
        // Effect_In entries.
        mSkillState = state;
        mIsExSet = isExSet;
    }
	
    public void SetMaterial( Material mat, Material wepMat, Material effMat )
    {
        // Stored only; the materials are applied on the next Play.
        mParentCharaMaterial = mat;
        mWeaponMaterial = wepMat;
        mEffectMaterial = effMat;
    }
	
    public void ResetPosition()
    {
        // Children return to the root's origin, and the last-member offset is dropped so later
        // effects are no longer shifted.
        for( int loop = 0; loop < mEffectNum; loop++ ) {
            gobjEffects[loop].transform.localPosition = Vector3.zero;
        }
        mMoveTargetOfs = Vector3.zero;
    }
}
