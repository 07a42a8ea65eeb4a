/*
 * Decides whether an incoming hit lands on this player character and drives the skill, guard and
 * premium effects tied to that moment. IsHitAbility runs a chain of negation checks (party
 * protection, guardian deity, evasive skills, quick draw), shows a miss popup through SetMissAnim,
 * and clears sing and earthquake state only for hits that land. Most per-character skill state
 * lives in GameResData.player[mId].skillBonus, so stack counts and attack bonuses written here are
 * read again on later hits and turns. IsSkillArakureInvoc must run before SetSkillEffect, because
 * it sets mIsArakureInvoc and mIsSetAttrSkill, which the Arakure and Snipe cases consume and
 * clear.
 */
using UnityEngine;
using System;

public partial class PlayerChara : MonoBehaviour {

    /// <summary>
    /// Returns false when the hit is negated and true when it lands; the checks run in a fixed
    /// order and the first match returns, so reordering them changes which skill absorbs the hit.
    /// </summary>
    public  bool    IsHitAbility(GameObject counterObject)
    {
		// Party protection cancels the hit but still clears the premium sing state.
		if(QuestResData.partyBonus.isProtect){
			ResetPremiumSingState();
			return false;
		}


		if(AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity)){
			gobjPlayerController.GetComponent<PlayerCharaController>().PlayGurdianGuard(mId, gameObject);
			return false;
		}

		Define.eSkill skillId = GameResData.player[mId].skillData.id;
		// AlterEgo absorbs one hit while hidden, then ends completely: skill flags cleared, damage
		// rate zeroed, character revealed and the skill animation stopped.
		if(skillId == Define.eSkill.s012_AlterEgo){
			if(gameObject.GetComponent<BattleCharaCommon>().IsHide){
				mIsSkill	= false;
				mIsSkillAct	= false;
				GameResData.player[mId].skillBonus.damageRate = 0;
				gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
				gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
				SetMissAnim();
				return false;
			}
		}else if(skillId == Define.eSkill.s039_ShadowAlterEgo){
			// ShadowAlterEgo uses skillQuest as its remaining dodge count: 2 drops to 1 and the
			// shadow is refreshed, 1 drops to 0 and the skill ends; once it is 0 the hit falls
			// through and lands.
			if(GameResData.player[mId].skillBonus.skillQuest > 0){
				GameResData.player[mId].skillBonus.skillQuest--;
				if(GameResData.player[mId].skillBonus.skillQuest <= 0){
					GameResData.player[mId].skillBonus.skillQuest = 0;
					mIsSkill	= false;
					mIsSkillAct	= false;
					gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
					gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
				}else{
					EnableShadowAlterEgo(true);
				}
				SetMissAnim();
				return false;
			}
		}
		else if(skillId == Define.eSkill.s013_Jump){
			// A jumping character that is hidden dodges, but the jump skill itself is left
			// running.
			if(gameObject.GetComponent<BattleCharaCommon>().IsHide){
				SetMissAnim();
                return false;
			}
        }
        // With the quickDraw state set, the hit becomes a counter against the attacker instead of
        // damage.
        if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.quickDraw))
        {
			EntryQuickDraw(counterObject);
			SetMissAnim();
            return false;
        }
		// The auto potion plays without negating the hit; the method goes on to accept it.
		bool isAutoPotion = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.autoPotion);
		if(isAutoPotion){
			PlayAutoPotion();
		}

        // Only hits that land reach this counter.
        QuestResData.turnDamageNum++;

		ResetPremiumSingState();
		ResetSingState();
        SetEarthquakeState(false);

		// For job 313, a premium used this turn loses its aria state when the character is hit.
		if(mIsPlayTurnPremium	&&	GameResData.player[mId].jobId == 313){
			AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.aria);
			mIsPlayTurnPremium = false;
		}

        return true;
    }

   
	/// <summary>
	/// Shows the miss popup at the character's position, passing -1 as the damage value.
	/// </summary>
	private void  SetMissAnim()
	{
		Vector3	pos		= gameObject.transform.localPosition;
		Define.eSkill	skillNo	= GameResData.player[mId].skillData.id;
		if(mIsSkillAct){
			// While Guard or Sentinel is active the character stands displaced, so the popup is
			// moved 24 units left.
			if(skillNo == Define.eSkill.s002_Guard	||	skillNo == Define.eSkill.s043_Sentinel){	
				pos.x	-= 24;
			}
		}
		DamageController.SetDamage(pos, -1, DamageController.eDamageResultType.normal);
	}

	/// <summary>
	/// Clears every debuff and its side effects; with isState false the current animation state is
	/// kept.
	/// </summary>
	public  void    ResetDebuff(bool isState = true)
    {
		// Freeze or Sleep is read before mAnimStat is overwritten below, otherwise the stand
		// animation would never be restored for a frozen character.
		bool isFreeze = false;
		if(mAnimStat == EAnim.Freeze || mAnimStat == EAnim.Sleep){
			isFreeze = true;
		}
		if(isState){
			mAnimStat	= EAnim.Stand;
		}
        gobjDebuffController.GetComponent<PlayerCharaDebuffController>().ResetAll();
		QuestResData.maskLine[mId] = false;
		gobjBattleController.GetComponent<BattleMain>().SetDarknessUpdate();
		GameResData.player[mId].isDebuffGrant = false;
		SetReceiveDamageState(false);
		UpdateAvoid(false);
		gobjPlayerController.GetComponent<PlayerCharaController>().CheckSlipData();
		if(isFreeze){
			ChangeAnim(EAnim.Stand);
			mIsDown		= false;
		}
    }
	/// <summary>
	/// Clears the down flag; SetOut runs only when the continue resumes play.
	/// </summary>
	public void ContinueState(bool isResumeContinue)
	{
		mIsDown		= false;
		if(isResumeContinue){
			SetOut();
		} 
	}

	public	void	UpdateBasePosition()
	{
		mBasePosition	= gameObject.transform.localPosition;
	}

    /// <summary>
    /// Forwards the touch to the party controller together with this character's index.
    /// </summary>
    private void OnCharaTouch()
    {
        gobjPlayerController.SendMessage("OnCharaTouch", mId);
    }

    public  GameObject  GetCharaObject()
    {
        return gobjCharaPosition;
    }

    public  void       SetUnitType(int id)
    {
		return;
    }

    /// <summary>
    /// Adds the animation offset reported by CharaMgr to the character's local position.
    /// </summary>
    public  Vector3    GetAnimOfs()
    {
        Vector3     localPos = gobjCharaPosition.GetComponent<CharaMgr>().GetAnimTrans();
        return gameObject.transform.localPosition + localPos;
    }

    /// <summary>
    /// Only the Jump skill has a landing step here; other skills do nothing.
    /// </summary>
    private void      SetSkillAttack()
    {
        Define.eSkill skillNo = GameResData.player[mId].skillData.id;
        switch(skillNo){
        case Define.eSkill.s013_Jump:
			{
				// Passing null lets SetTarget choose a target; if none remains, the action ends
				// only when no jumps are left, otherwise just the skill-active flag is cleared.
				SetTarget(null, false);
				if(gobjTargetObject == null){
					if(mJumpNum <= 0){
						gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
					}
					mIsSkillAct = false;
					return;
				}

				SetJumpDamage();
				SetExaSkillId();

				string filename	= "Abi_Com_013_Dive_Control";
				// Weapon type 1 uses its own dive effect; every other weapon type uses the w00
				// variant.
				if(GameResData.player[mId].weaponType != 1){
					filename	= "Abi_Com_013_Dive_w00_Control";
				}
				gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, filename, gobjTargetObject.transform.localPosition, Vector3.zero, false, false, true);
				gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
				// In multiplayer the landing is broadcast to all clients so their views play the
				// same skill.
				if(GameResData.questData.isMulti){
					PffMultiPlay.PffmpManager pffMpManager	= PffMultiPlay.PffmpManager.GetPffmpManager();
					pffMpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.JobSkill, (int)skillNo, PhotonTargets.All);
				}
			}
            break;
        }
    }

	/// <summary>
	/// Shows the "+num" bonus label, moving its parent horizontally by posX before playing the
	/// animation.
	/// </summary>
	private void  SetOverPowerNum(int num, int posX = 0)
	{
		gobjOverPower.SetActive(true);
		Vector3	localPos = new Vector3(posX, 0, 0);
		gobjOverPower.transform.parent.gameObject.transform.localPosition	= localPos;
		gobjOverPower.GetComponent<UILabel>().text	= "+" + num.ToString();
		gobjOverPower.GetComponent<UILabel>().gameObject.GetComponent<Animation>().Play("OverPower_Num");
	}

	/// <summary>
	/// Compounds the bonus once per stack, each step taking param0 percent of attack plus the bonus
	/// so far; atk 100, param0 10 and two stacks give 10 then 21, returning 21.
	/// </summary>
	private int   UpdateOverPowerStr()
	{
		float	total	= 0.0f;
		float	atk		= GameResData.player[mId].atk;
		for(int i=0; i<GameResData.player[mId].skillBonus.skillQuest; i++){
			total	+= atk * (GameResData.player[mId].skillData.param0/100f);
			atk		= GameResData.player[mId].atk + total;
		}
		return (int)total;
	}
    /// <summary>
    /// num selects the trigger point; each skill acts only on its own num and otherwise returns
    /// early.
    /// </summary>
    private void      SetSkillEffect(int num)
    {
        Define.eSkill skillNo = GameResData.player[mId].skillData.id;
        int     param1  = GameResData.player[mId].skillData.param1;
        int     param2  = GameResData.player[mId].skillData.param2;
        int     param3  = GameResData.player[mId].skillData.param3;
        switch(skillNo){
        case Define.eSkill.s001_OverPower:
			if(num != 1)	return;

			SetJobSkillName(false);

			string filename = "AbiStart_Com_" + ((int)skillNo).ToString("000") + "_Control";
			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, filename, Vector3.zero, Vector3.zero, false, false, false);
			int		param = GameResData.player[mId].skillData.param1;
			// The cap is the share of attack above 100 percent of param1; atk 200 with param1 150
			// gives 100.
			int		up	= (int)(GameResData.player[mId].atk * (param/100f - 1));
			GameResData.player[mId].skillBonus.skillQuest	+=1;
			GameResData.player[mId].skillBonus.strUp		= UpdateOverPowerStr();
			// The stored bonus is the compounded value limited to that cap.
			if(GameResData.player[mId].skillBonus.strUp > up){
				GameResData.player[mId].skillBonus.strUp	= up;
			}
			SetOverPowerNum(GameResData.player[mId].skillBonus.strUp);
			SetExaSkillId();
			break;
		case Define.eSkill.s010_Berserk:
			if(num != 2)	return;

			SetJobSkillName(true);

			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "AbiStart_Com_010_Control", Vector3.zero, Vector3.zero, false, false, false);

			SetExaSkillId();
			break;
		case Define.eSkill.s015_Charge:
			if(num != 1)	return;

			// Charge only resolves while its charge animation is still playing; it then ends that
			// animation and plays the impact on the target.
			if(!gobjJobSkill.GetComponent<JobSkillController>().IsPlaying())	return;

			gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
			GameResData.player[mId].skillBonus.strRate = 100;
			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "Abi_Com_015_Impact_Control", Vector3.zero, Vector3.zero, false, false, false);
			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "Abi_Com_015_Hit", gobjTargetObject.transform.localPosition, Vector3.zero, false, false, false);
			SetExaSkillId();

			SetDamageType(mBaseDamageType);
			break;
		case Define.eSkill.s019_Arakure:
			if(num != 1)	return;

			// Runs only after a successful IsSkillArakureInvoc roll; the invoke flag is consumed
			// so it fires once.
			if(!mIsArakureInvoc)	break;

			SetJobSkillName(true);

			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "AbiStart_Com_019_Control", Vector3.zero, Vector3.zero, false, false, false);
			mIsArakureInvoc	= false;
			// A weakness prepared by the roll is applied to the target, otherwise the target only
			// shows a protect effect.
			if(mIsSetAttrSkill){
				gobjTargetObject.GetComponent<Enemy>().SetWeakElement(Define.eCharaAttr.thunder, param1, param2, param3);
				mIsSetAttrSkill	= false;
				SetExaSkillId();
			}else{
				gobjTargetObject.GetComponent<Enemy>().SetProtectEffect();
			}
			break;
		case Define.eSkill.s025_Snipe:
			if(num != 1)	return;

			// Same flow as Arakure, applying a fire weakness instead of thunder.
			if(!mIsArakureInvoc)	break;

			SetJobSkillName(true);

			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "AbiStart_Com_025_Control", Vector3.zero, Vector3.zero, false, false, false);
			mIsArakureInvoc	= false;
			if(mIsSetAttrSkill){
				gobjTargetObject.GetComponent<Enemy>().SetWeakElement(Define.eCharaAttr.fire, param1, param2, param3);
				mIsSetAttrSkill	= false;
				SetExaSkillId();
			}else{
				gobjTargetObject.GetComponent<Enemy>().SetProtectEffect();
			}
			break;
		case Define.eSkill.s036_WarCry:
			// Without an active break gauge the War Cry stacks and bonus are cleared, whatever num
			// is.
			if(!BreakGauge.IsBreakActive(false)){
				GameResData.player[mId].skillBonus.strUp	= 0;
				GameResData.player[mId].skillBonus.skillQuest	= 0;
				break;
			}

			if(num != 1)	return;

			SetJobSkillName(false);
			string filenameAbl = "AbiStart_Com_" + ((int)skillNo).ToString("000") + "_Control";

			gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, filenameAbl, Vector3.zero, Vector3.zero, false, false, false);
			// Capped and stacked the same way as OverPower, using param1 as the cap percentage.
			int	breakUpAtk	= (int)(GameResData.player[mId].atk * (GameResData.player[mId].skillData.param1 / 100f - 1));
			GameResData.player[mId].skillBonus.skillQuest	+=1;
			GameResData.player[mId].skillBonus.strUp		= UpdateOverPowerStr();
			if(GameResData.player[mId].skillBonus.strUp > breakUpAtk){
				GameResData.player[mId].skillBonus.strUp	= breakUpAtk;
			}
			SetOverPowerNum(GameResData.player[mId].skillBonus.strUp);
			SetExaSkillId();
			break;
		}
    }

	/// <summary>
	/// Only job 177 reacts, playing the back and front defense effects on the guarded target.
	/// </summary>
	public	void  SetStoneskin(GameObject tagObj)
	{
		int	jobId	= GameResData.player[mId].jobId;
		if(jobId != 177)	return;

		gobjPremiumSkill.GetComponent<JobSkillController>().SetFellow("Abi_Prem_1771_Defense_B_Control", tagObj);
		gobjPremiumSkill.GetComponent<JobSkillController>().SetFellow("Abi_Prem_1771_Defense_F_Control", tagObj);
	}

	/// <summary>
	/// Only job 50 reacts, and not while a premium effect is still playing; the die effect plays
	/// once the masterSummon count reaches zero, the impact effect otherwise.
	/// </summary>
	public	void  SetMasterSummonGuard()
	{
		int	jobId	= GameResData.player[mId].jobId;
		if(jobId != 50)	return;

		if(gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying())	return;
		if(QuestResData.partyBonus.masterSummon <= 0){
			gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "AbiStart_Prem_0501_Die_Control", Vector3.zero, Vector3.zero, false, false, false);
		}else{
			gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "AbiStart_Prem_0501_Impact_Control", Vector3.zero, Vector3.zero, false, false, false);
		}
	}

	public	void  SetEncouragedGuard(GameObject tagObj)
	{
		if(GameResData.player[mId].skillData.id != Define.eSkill.s049_Encouraged)	return;

		gobjJobSkill.GetComponent<JobSkillController>().SetFellow("Abi_Com_049_Impact_Control", tagObj);
	}

	/// <summary>
	/// Same pattern for job 354, choosing the effect by the remaining aerialPulse count.
	/// </summary>
	public	void	SetAerialPulseGuard()
	{
		int	jobId	= GameResData.player[mId].jobId;
		if(jobId != 354)	return;

		if(gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying())	return;
		if(QuestResData.partyBonus.aerialPulse <= 0){
			gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "AbiStart_Prem_3541_03", Vector3.zero, Vector3.zero, false, false, false);
		}else{
			gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "AbiStart_Prem_3541_02", Vector3.zero, Vector3.zero, false, false, false);
		}
	}

	/// <summary>
	/// Returns true only for job 354; outside the battle field the character is re-enabled and its
	/// cosmos aura hidden before the heal effect plays.
	/// </summary>
	public	bool	PlayAerialHeal()
	{
		int	jobId	= GameResData.player[mId].jobId;
		if(jobId != 354)	return	false;

		if(!mIsBattleField){
			gameObject.SetActive(true);
			gobjCosmosAura.SetActive(false);
		}
		gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "AbiStart_Prem_3541_01", Vector3.zero, Vector3.zero, false, false, false);
		// The heal amount from premium param0 is stored as the first damage entry.
		mDamageParam[0].damage	= GameResData.player[mId].premiumData.param0;
		return	true;
	}

	public	void  SetGurdianGuard(GameObject tagObj)
	{
		int	jobId	= GameResData.player[mId].jobId;
		if(jobId != 122)	return;

		gobjPremiumSkill.GetComponent<JobSkillController>().SetFellow("Abi_Prem_1221_Guard_Control", tagObj);
	}


	/// <summary>
	/// Rolls whether Arakure or Snipe triggers this attack, preparing the target's weakness and
	/// damage limit on success.
	/// </summary>
	private bool IsSkillArakureInvoc()
	{

		// Range with int bounds excludes 100, so the roll is 0 to 99; param0 30 plus 5 from
		// support gives a 35 percent chance.
		int     per     = UnityEngine.Random.Range(0, 100);
		int     use     = GameResData.player[mId].skillData.param0;

		// Cleared first so a failed roll leaves the invoke flag false.
		mIsArakureInvoc	= false;

		Define.eSkill		skillNo = GameResData.player[mId].skillData.id;
		int     addConst = gobjPlayerController.GetComponent<PlayerCharaController>().GetSupportMemoriaparam(skillNo, 0);
		use	+= addConst;

		if(per >= use)		return false;


		int     param1  = GameResData.player[mId].skillData.param1;
		int     param2  = GameResData.player[mId].skillData.param2;
		int     param3  = GameResData.player[mId].skillData.param3;
		// The weakness is attempted only when the checked skillAttribute slot is not positive:
		// slot 2 with thunder for Arakure, slot 0 with fire for every other skill.
		if(skillNo == Define.eSkill.s019_Arakure){
			if(GameResData.player[mId].skillAttribute[2] <= 0){
				bool isSelect = gobjTargetObject.GetComponent<Enemy>().SetWeakElementParam(Define.eCharaAttr.thunder, param1, param2, param3);
				if(isSelect){
					mIsSetAttrSkill	= true;
				}
			}
		}else{
			if(GameResData.player[mId].skillAttribute[0] <= 0){
				bool isSelect = gobjTargetObject.GetComponent<Enemy>().SetWeakElementParam(Define.eCharaAttr.fire, param1, param2, param3);
				if(isSelect){
					mIsSetAttrSkill	= true;
				}
			}
		}

		// On success the damage limit is raised by the support bonus for the second parameter.
		int		limit	= GameResData.player[mId].damageLimit;
		int		add		= gobjPlayerController.GetComponent<PlayerCharaController>().GetSupportMemoriaparam(skillNo, 1);
		SetDamageLimit(limit + add);
		mIsArakureInvoc	= true;
		return true;
	}

	/// <summary>
	/// With count above zero, only the countdown is stored, reduced by 2 with a floor of 1 (5
	/// becomes 3, 2 becomes 1); with zero or less the guard starts now.
	/// </summary>
	public void  SetGuardSkill(int tId, int count)
	{
		mGuardPlayCnt	= count;
		mGuardTargetId	= tId;
		if(count > 0){
			mGuardPlayCnt	-= 2;
			if(mGuardPlayCnt < 1){
				mGuardPlayCnt	= 1;
			}
		}else{
			// The guard moves onto the guarded character's default position with z 0.5.
			Vector3  localPos  = gameObject.transform.localPosition;
			localPos.x = PlayerCharaController.charaDefaultPos[tId, 0];
			localPos.y = PlayerCharaController.charaDefaultPos[tId, 1];
			localPos.z = 0.5f;
			gameObject.transform.localPosition = localPos;
			GameResData.CharaStatus	status		= gameObject.GetComponent<BattleCharaCommon>().GetStatus();
			status.skillBonus.guardRate	= GameResData.player[mId].skillData.param1;
			gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);

			int			skillNo	= (int)GameResData.player[mId].skillData.id;
			// Skill 2 uses an effect name without the _01 suffix; every other guard skill uses the
			// _01 variant.
			if(skillNo == 2){
				gobjJobSkill.GetComponent<JobSkillController>().Set(tId, "AbiStart_Com_" + skillNo.ToString("000") + "_Control", Vector3.zero, Vector3.zero, false, false, true);
			}else{
				gobjJobSkill.GetComponent<JobSkillController>().Set(tId, "AbiStart_Com_" + skillNo.ToString("000") + "_01_Control", Vector3.zero, Vector3.zero, false, false, true);
			}
			mTransBackCnt		= 18;
			mIsSkillAct			= true;
			mIsSkillEnd			= true;
			SetJobSkillName(true);
		}
	}
	public void GuardTarget()
	{
		mIsGuardTarget		= true;
	}
	/// <summary>
	/// A guard is pending whenever a target id other than -1 is stored.
	/// </summary>
	public bool IsGuardSkillReq()
	{
		return (mGuardTargetId != -1);
	}

	public void SetBattleOrder(bool isFirst, bool isLast)
	{
		mIsAttackFirst	= isFirst;
		mIsAttackLast	= isLast;
	}

	/// <summary>
	/// Only Sing starts at battle start; the method returns false in every case.
	/// </summary>
	public bool SetBattleFirstSkill(int setId)
	{
        Define.eSkill skillNo = GameResData.player[mId].skillData.id;
        switch(skillNo){
        case Define.eSkill.s024_Sing:
			{
				SetJobSkillName(true);

				mIsSkill		= true;
				mIsSkillAct		= true;
				mIsDown			= false;
				string filename	= "w00";
				// Weapon type 4 uses the w04 effect, every other weapon w00.
				if(GameResData.player[mId].weaponType == 4){
					filename	= "w04";
				}
				gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillNo, "AbiStart_Com_024_" + filename + "_Control", Vector3.zero, Vector3.zero, false, false, true);
				HideChara();

				AddSingState(true, -1);
			}
			break;
		default:
			break;
		}

		return false;
	}

	/// <summary>
	/// Starting the song also clears the down flag; stopping it leaves that flag as is.
	/// </summary>
	public	void	SetSingStart(bool active)
	{
		mIsSingStart	= active;
		if(active){
			mIsDown			= false;
		}
	}

	/// <summary>
	/// FastBoost's multi-target state and attack count are reset at the end of the battle order.
	/// </summary>
	public	void	SetBattleOrderEnd()
	{
        Define.eSkill   skillNo = GameResData.player[mId].skillData.id;
		if(skillNo == Define.eSkill.s029_FastBoost){
			mIsMultiTarget	= false;
			mAttackCnt		= 0;
		}
	}


}
