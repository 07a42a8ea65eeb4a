/*
 * Drives one status-effect icon. Set shows the icon, records the effect slot it stands for and its
 * panel position, and plays the side's entry animation. UpdateTurn counts turns down. Reset, a
 * turn count reaching zero, and BattleNext all disable the slot in GameResData. Update slides the
 * icon 8 units per frame toward its position. After a 30-frame hide countdown it deactivates the
 * icon and has the controller shift the icons behind it.
 */
using UnityEngine;

public class AbilityStateIcon : MonoBehaviour {

	GameObject gobjBaseObj;		//親オブジェクトの参照
	public GameObject gobjAnimBase;
	public UISprite sprIcon;
	public GameObject gobjNumber;
	public GameObject gobjLv;
	public UISprite sprFrame;

	private bool mIsEnable = false;
    private bool mIsActive = false;
	private bool mIsPlayer;
	/// <summary>
	/// Index of the GameResData slot shown here, -1 while the icon is free; mPosId is the target
	/// position and mNowId the position reached, and Update slides while they differ.
	/// </summary>
	int mId = -1;
	int mPosId = -1;
	int mNowId = -1;
	/// <summary>
	/// A value of -1 means no counted duration; 0 means the countdown has ended.
	/// </summary>
	int mTurnNum = 0;
	int mCount;
	/// <summary>
	/// Frames left before the icon hides; 0 means no hide is pending.
	/// </summary>
	int mHideCnt;
	
	Vector3 mBasePos;	//基準座標

	//idを返す
	public int GetId()
	{
		return mId;
	}
	
	public int GetPosId()
	{
		return mPosId;
	}

	public void Initialize(GameObject baseObj , Vector3 basePos)
	{
		gobjBaseObj = baseObj;
		mBasePos = basePos;

		if (gobjLv != null) 
		{
			gobjLv.SetActive (false);
		}
	}

	public void Set(int id , bool isPlayer , GameResData.CharaAbilityData data 
			, int setId)
	{
		//idが同じだったらターンだけ更新
		if (mId == id)
		{
			SetEffectTurn(data);
			int nowLv = data.data.count;

			if (data.data.id == 269 || data.data.id == 68)	//クルセイドアクションのオプションアビリティだった場合表示なし
			{
				nowLv = 0;
			}

			SetEffectLv (nowLv);
			NumAnimation();
			IconUpdate(data);
			mIsActive = true;
			mHideCnt = 0;
			return;
		}
		
		mId = id;
		mPosId = setId;
		// Setting both ids equal means no slide; the controller has already placed the icon.
		mNowId = setId;

		mIsActive = true;
		mIsEnable = true;
		gameObject.SetActive(true);
		
		//オリジナルのスキル（アロンソ）
		if (data.data.type == Define.eAbilityType.cosmos && data.data.effectType != Define.eAbilityEffectType.aerialPulse)
		{
			sprFrame.spriteName = "Com_SlotFrame_2";
		}else{
			sprFrame.spriteName = "Com_SlotFrame_0";
		}
		mIsPlayer = isPlayer;
		
		//プレイヤーと対戦相手でアニメ変更処理
		if (mIsPlayer)
		{
			gobjAnimBase.GetComponent<Animation>().Play("AbiStateIconR_IN");
		}else{
			gobjAnimBase.GetComponent<Animation>().Play("AbiStateIconL_IN");
		}

		int turn = data.data.effectTurn;	//アビリティの効果ターン

		gobjNumber.SetActive(false);


		// A turn of -1 leaves the number label hidden.
		if (turn != -1)	//短期持続(-1)
		{
			gobjNumber.SetActive(true);
			UILabel num = gobjNumber.GetComponent<UILabel>();
			num.text = turn.ToString();
		}

		int iconLv = data.data.count;

		if (gobjLv != null) 
		{
			gobjLv.SetActive (false);
		}

		if (data.data.id == 269 || data.data.id == 68)	//クルセイドアクションのオプションアビリティだった場合表示なし
		{
			iconLv = 0;
		}

		SetEffectLv (iconLv);

		IconUpdate(data);
		
		SetEffectTurn(data);
		
		mHideCnt = 0;
	}

	public void Reset(bool resetFast)
	{
		//無効設定して
		mIsActive = false;
		if (mIsPlayer)
		{
			GameResData.playerPartyEffect[mId].enable = false;
		}else{
			GameResData.enemyPartyEffect[mId].enable = false;
		}
		
		// The non-fast path lets Update hide the icon after 30 frames; the fast path hides it now
		// and shifts the later icons at once.
		if (!resetFast)	//速攻消去じゃない場合
		{
			mHideCnt = 30;
		}else{
			gobjBaseObj.GetComponent<AbilityStateController>().IconMoveCheck(mIsPlayer , mId);

			mId = -1;
			mIsEnable = false;
			gameObject.SetActive(false);
		}
	}
	
	public void SetTurnNum(int turnNum)
	{
		mTurnNum = turnNum;
		NumAnimation();
	}
	
	public void AddTurnNum(int addTurn)
	{
		mTurnNum += addTurn;
		NumAnimation();
	}

	public void UpdateTurn()
	{
		// Values of -1 and 0 are left alone. E.g. a count of 1 ticks to 0, which disables the slot
		// and starts the 30-frame hide.
		if (mTurnNum == -1)
		{
			return;
		}

		if (mTurnNum == 0)
		{
			return;
		}

		mTurnNum -= 1;
		NumAnimation();

		if (mTurnNum == 0)
		{
			mHideCnt = 30;
			mIsActive = false;
			if (mIsPlayer)
			{
				GameResData.playerPartyEffect[mId].enable = false;
			}else{
				GameResData.enemyPartyEffect[mId].enable = false;
			}
		}
	}
	
	public int GetTurn()
	{
		return mTurnNum;
	}

	void Update()
	{
		if (!mIsEnable)
		{
			return;
		}

		if (mNowId != mPosId)
		{
			Vector3 p = gameObject.transform.localPosition;

			if (mIsPlayer)
			{
				// Target x is the base minus 46 per position, and player icons only slide right.
				// E.g. with a base of 334, moving from position 2 (242) to 1 (288) takes six
				// frames, the last one clamped to 288.
				int dPos = (int)mBasePos.x - mPosId * 46;

				p.x += 8;
				if (p.x >= dPos)
				{
					mNowId = mPosId;
					p.x = dPos;
				}

				gameObject.transform.localPosition = p;
			}else{
				// Opponent targets mirror the player ones, and opponent icons slide left.
				int dPos = (int)mBasePos.x + mPosId * 46;
				
				p.x -= 8;
				if (p.x <= dPos)
				{
					mNowId = mPosId;
					p.x = dPos;
				}
				
				gameObject.transform.localPosition = p;
			}
		}

		if (mHideCnt > 0)
		{
			mHideCnt--;
			if (mHideCnt == 0)
			{
				gobjBaseObj.GetComponent<AbilityStateController>().IconMoveCheck(mIsPlayer , mId);

				mId = -1;
				mIsEnable = false;
				gameObject.SetActive(false);
			}
		}
	}

	//バトル終了処理
	public void BattleNext()
	{
		// `mId` is used as a table index before it is cleared, so it must hold a valid slot here.
		if (mIsPlayer)
		{
			GameResData.playerPartyEffect[mId].enable = false;
		}else{
			GameResData.enemyPartyEffect[mId].enable = false;
		}
		mId = -1;
		mIsEnable = false;
        mIsActive = false;

		mHideCnt = 0;
		gameObject.SetActive(false);
	}
	
	void SetEffectTurn(GameResData.CharaAbilityData data)
	{
		mTurnNum = data.data.effectTurn;
	}

	void SetEffectLv(int count)
	{
		if (gobjLv == null) 
		{
			return;
		}

		// The level sprite index is count - 1; a count of 0 or less leaves the level object as it
		// is.
		if (count > 0) 
		{
			gobjLv.SetActive (true);
			UISprite lv = gobjLv.GetComponent<UISprite> ();
			lv.spriteName = "Bat_BuffLevel_" + (count - 1).ToString ();
		}
	}

	void IconUpdate(GameResData.CharaAbilityData data)
	{
		int id = data.data.id;
		int atkParam = data.data.count;

		sprIcon.spriteName = BattleCommon.GetBattleAbilityIconName(
															data.data.type ,
															id ,
															atkParam ,
															data.data.effectType
															);

		Utility.Log("SetIcon : " + sprIcon.spriteName +  "  type : " + data.data.type + " id : " + id + " param : "+ atkParam + " eType : " + data.data.effectType );
	}

	void NumAnimation()
	{
		if (mTurnNum == -1)
		{
			return;
		}

		UILabel num = gobjNumber.GetComponent<UILabel>();
		num.text = mTurnNum.ToString();
		Animation anim = gobjNumber.GetComponent<Animation>();
		anim.Play("Ability_LeftNum");
	}
	
	public bool IsActive()
	{
		return mIsActive;
	}

	public void SetMove(int moveId)
	{
		// Making mNowId differ from the new mPosId is what triggers the slide in Update.
		mNowId = mPosId;
		mPosId = moveId;
	}
}
