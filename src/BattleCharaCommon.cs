/*
 * Holds per-battle data shared by player and enemy characters: the status, the pre-battle position
 * id, targets and flags. Each Set...Common method clears mIsActionEnd and forwards the action by
 * SendMessage to other components on the same GameObject. ActionEnd or SetEventEnd sets the flag
 * again, so callers can poll IsActionEnd to wait for an action to finish.
 */
using UnityEngine;

public class BattleCharaCommon : MonoBehaviour {
	/// <summary>
	/// Option value of the latest action. It is stored before dispatch so the receiving component
	/// can read it.
	/// </summary>
	public float mOptNum { get; private set; }
	public GameResData.CharaStatus	mStatus;
	bool		mIsPlayer;
	bool		mIsActionEnd;
	int			mPosId;			// 戦闘開始前のポジションID
	bool		mIsEvent;
	bool		mIsOfsUpdate;
	public bool IsHide { get; set; }

	GameObject	gobjCharaObject;
	GameObject	gobjTargetObject;
	GameObject	gobjAbilityTarget;
	public bool	mIsEnable;

	public void Initialize( GameResData.CharaStatus status, int posId, GameObject charaObject ) {
		// Keeps the result of status.Clone() rather than the passed object, as UpdateStatus also
		// does.
		mStatus = status.Clone();
		mIsActionEnd	= true;
		mIsEnable		= true;
		mIsEvent		= false;
		mPosId			= posId;
		mIsOfsUpdate	= true;
		gobjCharaObject = charaObject;
		gobjAbilityTarget = null;
	}

	public void SetOfsUpdate( bool active ) {
		mIsOfsUpdate = active;
	}

	public Vector3 GetTranslate() {
		Vector3	pos = this.gameObject.transform.localPosition;
		if ( mIsOfsUpdate ) {
			// When enabled, adds the status's dispOfsY to the local y: y 100 with dispOfsY 20
			// returns 120.
			pos.y += mStatus.dispOfsY;
		}
		return pos;
	}

	public void UpdateStatus( GameResData.CharaStatus status ) {
		mStatus = status.Clone();
	}

	public void SetTargetObject( GameObject target ) {
		gobjTargetObject = target;
	}

	public void SetAbilityTarget( GameObject target ) {
		gobjAbilityTarget = target;
	}

	public GameResData.CharaStatus GetStatus() {
		if ( mStatus == null ) {
			// Only logs; null is still returned.
			Utility.Log("Status == null");
		}
		return mStatus;
	}

	//プレイヤーの場合は戦闘開始時に保存したポジションIDになる
	public int GetCharacterId() {
		return mPosId;
	}

	public int GetJobId() {
		return mStatus.jobId;
	}

	public void ActionEnd() {
		mIsActionEnd = true;
	}

	public bool IsActionEnd() {
		return mIsActionEnd;
	}

	public void SetCharacterType( bool isPlayer ) {
		mIsPlayer = isPlayer;
	}

	public bool IsPlayer() {
		return mIsPlayer;
	}

	public void SetAttackCommon( GameObject target, float optNum, BattleController.ActionArg arg ) {
		mIsActionEnd	= false;
		mOptNum			= optNum;
		// SendMessage invokes a method named "SetAttack" on the components of this GameObject,
		// passing arg.
		this.gameObject.SendMessage( "SetAttack", arg );
	}

	public void SetSpAttackCommon( GameObject target, float optNum, BattleController.ActionArg arg ) {
		mIsActionEnd	= false;
		mOptNum			= optNum;
		this.gameObject.SendMessage( "SetSpAttack", arg );
	}

	public void SetCommandAbilityCommon( GameObject target ) {
		mIsActionEnd	= false;
		// Unlike the other dispatchers, this one leaves mOptNum unchanged.
		this.gameObject.SendMessage( "SetCommandAbility", target );
	}

	public void SetSkillAttackCommon( GameObject target, float optNum ) {
		mIsActionEnd	= false;
		mOptNum			= optNum;
		this.gameObject.SendMessage( "SetSkillAttack", target );
	}

	public void SetEventCommon( GameObject target, float optNum, BattleController.ActionArg arg  ) {
		mIsActionEnd	= false;
		mOptNum			= optNum;
		// mIsEvent stays true until SetEventEnd, which also ends the action.
		mIsEvent = true;
		this.gameObject.SendMessage( "SetEvent", arg );
	}

	public void SetOptNum( float optNum ) {
		mOptNum = optNum;
	}

	public void SetEnable( bool enable )  {
		mIsEnable = enable;
	}
	
	public GameObject GetCharaObject() {
		return gobjCharaObject;
	}

	public GameObject GetTargetObject() {
		return gobjTargetObject;
	}
	public GameObject GetAbilityTarget() {
		return gobjAbilityTarget;
	}

	public void AttackSkillCheckCommon( Define.eSkill id ) {
		mIsActionEnd	= false;
		this.gameObject.SendMessage( "AttackSkillCheck", id );
	}

	public bool IsAttackSkillSet() {
		// Non-players always report true, while players defer to PlayerChara.
		if ( !mIsPlayer ) {
			return true;
		}
		if ( !this.gameObject.GetComponent<PlayerChara>().IsSkillActive() ) {
			return false;
		}
		return true;
	}

	public bool IsAttackSkillPlaying() {
		if ( !mIsPlayer ) {
			return true;
		}
		if ( !this.gameObject.GetComponent<PlayerChara>().IsSkillPlaying() ) {
			return false;
		}
		return true;
	}

	public bool IsNotAction() {
		return this.gameObject.GetComponent<PlayerChara>().IsCanNotAction();
	}

	public bool IsPlayEvnet() {
		return mIsEvent;
	}

	public void SetEventStart() {
		mIsEvent = true;
	}

	public void SetEventEnd() {
		mIsEvent = false;
		ActionEnd();
	}
}

//EOF
