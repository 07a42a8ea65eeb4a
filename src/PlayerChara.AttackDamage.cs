/*
 * Handles a player character's side of combat: it totals memento bonuses, carries out a
 * single-target or all-enemy attack, and reacts when the character takes damage. The private
 * SetAttack gets a target through SetTarget and computes hits with DamageController. It applies
 * those hits to Enemy components and rolls follow-ups: a second hit, a light-element bonus and a
 * magic combo through SetMagicCombo. It then switches animation through ChangeAnim and sets
 * mIsAttack, so later attack calls are refused. SetDamage shows the damage number, tries the guard
 * abilities in a fixed order through the Check methods, and then ends in a no-damage pose, a drain
 * effect or the damage animation. State is shared through the mDamageParam slots, gobjTargetObject
 * and flags such as mIsReflection, mIsMafukenDamage and mIsNextDamageAbility.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラクター攻撃コントローラー
/// </summary>
public partial class PlayerChara:MonoBehaviour {

	/// <summary>
	/// キャラステータス
	/// </summary>
	public GameResData.MementoParam SetMementoAbilityData ()
	{
		// Starts from a fresh MementoParam, so when the master table is missing the caller gets
		// all-zero bonuses rather than null.
		GameResData.MementoParam status = new GameResData.MementoParam();
		// The quest's current memento type is cast to int so that it can be compared with each
		// bonus row's Memento column.
		int memento = (int)QuestResData.memento.type;

		if (	null == MasterData.UnitAbilityMementoBonusData)
		{
			return status;
		}

		// Walks the four ability slots of this player. An unequipped slot adds nothing.
		for (int n = 0; n < 4; n++) 
		{
			if (!GameResData.player[mId].abilityData[n].isEquip)
			{
				continue;
			}

			int masterId = GameResData.player[mId].abilityData[n].masterId;
			// Scans every bonus row for each equipped ability. A row counts only when both its Iid
			// matches the ability's masterId and its Memento matches the quest memento. Several
			// matching rows, or the same ability in two slots, add up. For example, two matching
			// rows with Str 5 and 3 give str 8.
			foreach (m_unit_ability_memento_bonus data in MasterData.UnitAbilityMementoBonusData.Values)
			{
				if (data.Iid == masterId)
				{
					if (data.Memento == memento)
					{
						status.str += data.Str;
						status.inte += data.Inte;
						status.agi += data.Agi;
						status.luk += data.Luk;
						status.def += data.Def;
						status.mdef += data.Mdef;
						status.damageUp += data.DamageUp;
						status.damageDown += data.DamageDown;
						status.strMul += data.StrMul;
						status.whiteMul += data.WhiteMul;
						status.whiteStar += data.WhiteStar;
						status.blackMul += data.BlackMul;
						status.summonMul += data.SummonMul;
						status.evasion += data.Evasion;
						status.critical += data.Critical;
						status.physicalUp += data.PhysicalUp;
						status.magicUp += data.MagicUp;
						status.healRate += data.HealRate;
						status.limit += data.Limit;
					}
				}
			}
		}
		return status;
	}

	/// <summary>
	/// 攻撃アニメーション指定
	/// </summary>
	public void SetAttack ()
	{
		//通常攻撃
		mNowAttackType = 0;
		//攻撃
		SetAttack (null);
	}

	/// <summary>
	/// 攻撃アニメーション指定
	/// </summary>
	private bool SetAttack (BattleController.ActionArg arg)
	{
		// Refuses a new attack while one is already flagged. mIsAttack is set to true at the end
		// of a successful attack.
		if (mIsAttack)
		{
			return false;
		}

		GameObject target = null;
		if(arg != null)
		{
			target = arg.targetObject;
		}

		// An attack that starts during the damage animation only logs. The animation is
		// overwritten further down by ChangeAnim.
		if (mAnimStat == EAnim.Damage)
		{
			Utility.Log ("DamageCancel");
		}
		//ターゲットチャラ
		if (!mCalcSkip)
		{
			// With Berserk equipped, the target is chosen at random instead of by the usual rule.
			bool random = false;

			//スキル判定
			if (GameResData.player[mId].skillData.id == Define.eSkill.s010_Berserk)
			{
				random = true;
			}

			// In calc-skip mode no new target is chosen, so gobjTargetObject and mDamageParam keep
			// whatever the previous attack left in them.
			if (!SetTarget (target, random))
			{
				return false;
			}
		}

		// optNum is read once and reused for every damage calculation in this attack, including
		// the second hit.
		float optNum = this.gameObject.GetComponent<BattleCharaCommon>().mOptNum;

		//ジョブスキル
		Define.eSkill jobSkillId = GameResData.player[mId].skillData.id;

		//邪纏い.
		if(jobSkillId == Define.eSkill.s019_Arakure
		|| jobSkillId == Define.eSkill.s025_Snipe
		)
		{
			IsSkillArakureInvoc ();
		}

		// damageCM collects the damage actually dealt, as returned by Enemy.SetDamageFast.
		// isEffect decides whether the follow-ups after the main hit are rolled at all.
		DamageController.DamageData dATmp;
		int damageCM = 0;
		bool isEffect = false;

		//ダメージ計算
		DamageController.PlayerAttackData pData = new DamageController.PlayerAttackData ();

		//練習モード
		if(mCalcSkip)
		{
			// This lookup only checks whether any enemy is still alive. The hit itself still goes
			// to gobjTargetObject with the damage and type stored in slot 0.
			GameObject playerObject = BattleCommon.GetEnemyObject(false, false);

			if (playerObject == null) {
				//対象が死んでいたら攻撃キャンセル.
				gobjTargetObject = null;
				this.gameObject.GetComponent<BattleCharaCommon> ().ActionEnd ();
				return false;
			}

			damageCM = gobjTargetObject.GetComponent<Enemy>().SetDamageFast((int)mDamageParam[0].damage, pData, mDamageParam[0].type);
			gobjTargetObject.GetComponent<Enemy>().CounterCheck(this.gameObject, Enemy.eCounterType.NormalAttack, pData);
			isEffect = true;

			if (GameResData.questData.isMulti)
			{
				PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
				// In multiplayer, the replayed hit is announced as a job-skill action while the
				// skill is active, and as a normal action otherwise.
				if (mIsSkillAct)
				{
					pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.JobSkill, (int)jobSkillId, PhotonTargets.All);
				}
				else
				{
					pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
				}

			}
		}
		else
		{
			// mNowAttackType 0 is the single-target attack. Any other value hits every enemy
			// returned by GetEnemyObjects(true).
			if (mNowAttackType == 0)
			{
				//通常
				dATmp = DamageController.CalcDamageNum (this.gameObject, gobjTargetObject, optNum);
				// Slot 0 of mDamageParam holds the main hit. Calc-skip replays, the light bonus
				// and the Health Drain check all read it later.
				mDamageParam[0].damage = dATmp.damageNum;
				mDamageParam[0].isCritical = dATmp.isCritical;
				mDamageParam[0].type = dATmp.param;
				//敵にダメージ
				damageCM = gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dATmp.damageNum, pData, dATmp.param);
				//プレイヤー攻撃カウンター判定
				//カウンター種類
				Enemy.eCounterType counterType = Enemy.eCounterType.NormalAttack;

				//カウンター種類の選定
				//憤怒の戦鬼
				if(
				(jobSkillId == Define.eSkill.s010_Berserk)
				|| (jobSkillId == Define.eSkill.s015_Charge && gobjJobSkill.GetComponent<JobSkillController>().IsPlaying())
				)
				{
					counterType = Enemy.eCounterType.JobSkill;

					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
					}
				}
				//影澤
				else if((jobSkillId == Define.eSkill.s039_ShadowAlterEgo) && mIsSkillAct)
				{
					counterType = Enemy.eCounterType.JobSkill;

					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
					}
				}
				//ヘルスドレイン
				else if(jobSkillId == Define.eSkill.s030_HpDrain && mDamageParam[0].type == DamageController.eDamageResultType.weak)
				{
					counterType = Enemy.eCounterType.JobSkill;
				}
				else if((jobSkillId == Define.eSkill.s036_WarCry && BreakGauge.IsBreakActive(false))
				|| (jobSkillId == Define.eSkill.s012_AlterEgo && mIsSkillAct)
				|| (jobSkillId == Define.eSkill.s001_OverPower)
				)
				{
					counterType = Enemy.eCounterType.JobSkill;
					isEffect = true;
					//マルチ
					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
					}
				}
				//影澤
				else if((jobSkillId == Define.eSkill.s012_AlterEgo && mIsSkillAct))
				{
					counterType = Enemy.eCounterType.JobSkill;
					isEffect = true;

					//マルチ
					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
					}
				}
				//邪纏い
				else if(mIsArakureInvoc)
				{
					counterType = Enemy.eCounterType.JobSkill;
				}
				else
				{
					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.SetActionStart(mId, PffMultiPlay.ePffmpAction.Normal, 0, PhotonTargets.All);
					}
					isEffect = true;
				}

				//ヘイトダメージ
				if (GameResData.questData.isMulti)
				{
					PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
					pffmpManager.AddHateDamage(pffmpManager.myPlayerID, new int[] {damageCM}, PhotonTargets.All);
				}

				//デスサイズへの付与能力判定
				GameResData.MysticAdditionData disbearingData;
				// The Death Sickle roll needs both the mystic attack addition and this entry, and
				// is never made in exa quests. A success stores the instant-kill result in
				// mIsDeathAttack, which later marks the target as down.
				disbearingData = GetMysticAddition (m_mystic_additional.AdditionalType.DeathSickle);
				if (IsMysticAttackAddition () && disbearingData != null) 
				{
					if(!GameResData.questData.isExa && MysticWeaponCommon.IsHit(disbearingData.rate))
					{
						mIsDeathAttack = gobjTargetObject.GetComponentInChildren<Enemy>().SetDeathFast();
					}
				}
				// skillId is filled in only for job-skill counters, so a normal counter check
				// leaves pData at its defaults.
				if (counterType == Enemy.eCounterType.JobSkill) {
					pData.skillId = jobSkillId;
				}
				gobjTargetObject.GetComponent<Enemy>().CounterCheck(this.gameObject, counterType, pData);
			}
			else
			{
				//全体
				GameObject [] playerObject = BattleCommon.GetEnemyObjects(true);
				// playerNo indexes mDamageParam in the same order as the enemy list, so the array
				// must have at least as many slots as there are enemies.
				int playerNo = 0;
				damageCM = 0;
				foreach(GameObject obj in playerObject)
				{
					dATmp = DamageController.CalcDamageNum (this.gameObject, obj, optNum);
					mDamageParam[playerNo].damage = dATmp.damageNum;
					mDamageParam[playerNo].isCritical = dATmp.isCritical;
					mDamageParam[playerNo].type = dATmp.param;
					//敵にダメージ
					damageCM += obj.GetComponent<Enemy>().SetDamageFast(dATmp.damageNum, pData, dATmp.param);
					obj.GetComponent<Enemy>().CounterCheck(this.gameObject, Enemy.eCounterType.NormalAttack, pData);
					playerNo++;
				}
			}
		}
		//投擲を投げたらCTリセット
		if (jobSkillId == Define.eSkill.s032_Throw)
		{
			// Throwing clears the Throw skill's stored damage rate after every attack that gets
			// this far.
			GameResData.player[mId].skillBonus.damageRate = 0;
		}

		bool isSpAttack = false;

		//対象が倒れていたら追加ゲージ無し
		bool isTargetLive = true;
		// Follow-ups run only when isEffect was set above. An all-enemy attack never sets it, so
		// it gets none.
		if (isEffect)
		{
			// Liveness is read before the second hit. That reading later decides whether the
			// second break-gauge gain is granted.
			if(!gobjTargetObject.GetComponent<Enemy>().IsLiveFast() || mIsDeathAttack)
			{
				isTargetLive = false;
			}
			mIsMultiTarget = false;
			mAttackCnt = 0;
			//2連
			if (mIsRapidFireRate > UnityEngine.Random.Range(0, 100))
			{
				dATmp = DamageController.CalcDamageNum (this.gameObject, gobjTargetObject, optNum);
				mDamageParam[1].damage = dATmp.damageNum;
				mDamageParam[1].isCritical = dATmp.isCritical;
				mDamageParam[1].type = dATmp.param;
				// The second hit is stored in slot 1, and both skill-target entries point at the
				// same enemy for the double-strike presentation.
				gobjSkillTarget[0] = gobjTargetObject;
				gobjSkillTarget[1] = gobjTargetObject;
				mIsMultiTarget = true;
				isSpAttack = true;

				//ハイボルテージ用のゲージ上昇補正
				if (IsMysticAttackAddition ())
				{
					GameResData.MysticAdditionData mysticData = GetMysticAddition (m_mystic_additional.AdditionalType.HighVoltage);
					if (mysticData != null)
					{
						BreakGauge.SetGaugeNumberFast (mysticData.param);
					}
				}
				int damageAdd = gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dATmp.damageNum, pData, dATmp.param);
				damageCM = damageAdd;
				gobjTargetObject.GetComponent<Enemy>().CounterCheck (this.gameObject, Enemy.eCounterType.NormalAttack, pData);
				//ハイボルテージ用のゲージ上昇補正
				if (damageAdd != 0 && dATmp.damageNum > 0 && IsMysticAttackAddition ())
				{
					GameResData.MysticAdditionData mysticData = GetMysticAddition (m_mystic_additional.AdditionalType.HighVoltage);
					if (mysticData != null)
					{
						BreakGauge.SetGaugeNumberFast (mysticData.param);
					}
				}

				//マルチ
				if (GameResData.questData.isMulti)
				{
					PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
					pffmpManager.AddHateDamage(pffmpManager.myPlayerID, new int[] {(int)mDamageParam[1].damage}, PhotonTargets.All);
				}
			}

			GameResData.MysticAdditionData mysticDataL;
			//ピクトロジカの光言語学
			mysticDataL = GetMysticAddition (m_mystic_additional.AdditionalType.PictlogicaOfLight);
			// Pictlogica of Light adds a light-element hit between 1 and one less than the main
			// hit. The upper bound is exclusive, so with a main hit of 50 the bonus is 1 to 49. No
			// bonus is added when the main hit was 0 or negative.
			if (mysticDataL != null)
			{
				if (mDamageParam[0].damage > 0)
				{
					mPictLightDamage = UnityEngine.Random.Range(1, (int)mDamageParam[0].damage);
					damageCM += gobjTargetObject.GetComponent<Enemy>().SetDamageFast(mPictLightDamage, pData, DamageController.eDamageResultType.light);
					//マルチ
					if (GameResData.questData.isMulti)
					{
						PffMultiPlay.PffmpManager pffmpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
						pffmpManager.AddHateDamage(pffmpManager.myPlayerID, new int[] {damageCM}, PhotonTargets.All);
					}
				}
			}

			//生きてたら発動.
			if(gobjTargetObject.GetComponent<Enemy>().IsLiveFast ())
			{
				//魔法、魔力攻撃
				mysticDataL = GetMysticAddition (m_mystic_additional.AdditionalType.MagicCombo);
				mIsMagicCombo = false;
				mIsMagicComboReq = 0;
				if (mysticDataL != null)
				{
					if(MysticWeaponCommon.IsHit (mysticDataL.rate))
					{
						SetMagicCombo (mysticDataL);
						// mIsMagicComboReq is 1 for a combo after a single hit and 2 when the
						// second hit also fired.
						mIsMagicComboReq = 1;
						//ハイボルテージが有効
						if (isSpAttack)
						{
							mIsMagicComboReq = 2;
						}
						mIsMagicCombo = true;
					}
				}
			}
		}

		// Berserk's damage is recorded as skill damage for the exa turn, and everything else as
		// physical damage.
		if(jobSkillId == Define.eSkill.s010_Berserk)
		{
			QuestResData.exaTurnData.skill_damage += damageCM;
		}
		else
		{
			QuestResData.exaTurnData.physical_damage += damageCM;
		}

		//ヘルスドレイン
		if(jobSkillId == Define.eSkill.s030_HpDrain)
		{
			//撃破で発動要求無し
			mIsSkillReq = false;

			//最初の攻撃が弱点ならヘルスドレイン要求
			if(mDamageParam[0].type == DamageController.eDamageResultType.weak)
			{
				mIsSkillReq = true;
			}
		}

		//攻撃アニメーション
		//必殺技の場合はカットイン用のアニメーションに差し替え.
		if(isSpAttack)
		{
			// The second hit swaps in the special attack animation.
			ChangeAnim(EAnim.SpAttack);
		}
		else
		{
			ChangeAnim(EAnim.Attack);
		}

		//レンジボックスOFF 攻撃中に攻撃を受けないように
		gobjCharaPosition.GetComponent<BoxCollider>().enabled = false;
		mAnimStat = EAnim.Attack;

		//明鏡止水は自前で貯める
		if(!(jobSkillId == Define.eSkill.s048_Meikyo
		   && mIsSkillAct)
		)
		{
			//攻撃で獲得できるブレイクゲージ
			gobjBreakGauge.GetComponent<BreakGauge>().AddGaugeFast();
			//2連撃で対象が生きていれば２攻撃分もらえる
			if(isSpAttack)
			{
				// A double strike grants a second gauge gain only if the target was alive before
				// the second hit.
				if(isTargetLive)
				{
					gobjBreakGauge.GetComponent<BreakGauge>().AddGaugeFast();
				}
			}
		}

		mIsAnimDefault = true;
		//攻撃フラグ
		mIsAttack = true;

		//青年の剣士
		if(GameResData.player[mId].jobId == 29)
		{
			// Counts attacks per player slot in the resumable battle data for this job.
			QuestResData.resumeBattle.premCount[mId]++;
		}

		// Arakure and Snipe restore the damage limit from the player data once the attack has been
		// set up.
		if(jobSkillId == Define.eSkill.s019_Arakure
		   || jobSkillId == Define.eSkill.s025_Snipe)
		{
			//光纏って攻撃完了で値クリア
			SetDamageLimit (GameResData.player[mId].damageLimit);
		}

		return true;
	}

	/// <summary>
	/// マジックコンボ時のダメージ受付
	/// </summary>
	private void SetMagicCombo(GameResData.MysticAdditionData mysticData)
	{
		// Builds a one-off ability record for the magic combo and runs it through the normal
		// ability damage path.
		DamageController.PlayerAttackData pData = new DamageController.PlayerAttackData ();
		GameResData.CharaAbilityData data = new GameResData.CharaAbilityData ();
		GameResData.CharaStatus chrStatus = this.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		float baseStr = GameResData.player[mId].equipMainWeapon.strength + GameResData.player[mId].equipMainWeapon.intelligence;
		float addStr = chrStatus.mementoParam.str + chrStatus.mementoParam.inte;

		// effectValue is the mystic param plus a quarter of the weapon, base and memento strength
		// and intelligence. For example, param 10 with baseStr 100, wepnPlus 60 and addStr 40
		// gives 10 + 200 × 0.25 = 60.
		float wepnPlus = GameResData.player[mId].baseStr + GameResData.player[mId].baseInt;
		float partyStat = QuestResData.partyBonus.premStatus.str + QuestResData.partyBonus.premStatus.intr;

		//ピクトロジカの禁句はパーティボーナスの計算を行わない

		data.data.effectValue = mysticData.param + (baseStr + wepnPlus + addStr) * 0.25f;
		data.data.attackType = Define.eAbilityAttackType.magicCombo;
		data.data.effectType = Define.eAbilityEffectType.damage;
		data.data.effectArea = 1;
		data.data.effectRate = 100;
		data.data.damageType = 1;
		// The element comes from the main weapon's magic combo element. A wind element also sets
		// attrFly to -1.
		data.data.attr[GameResData.player[mId].equipMainWeapon.magicComboElementId] = 1;
		data.data.attrFly = 0;
		//風属性は浮遊に-1のスキルを追加
		if (GameResData.player[mId].equipMainWeapon.magicComboElementId == (int)Define.eCharaAttr.wind)
		{
			data.data.attrFly = -1;
		}
		data.type = Define.eAbilityType.magicCombo;

		//ブレイクゲージダメージ
		DamageController.DamageData dATmp;
		// The current break gauge is scaled down by 100 before it is passed in. A gauge of 50
		// becomes 0.5.
		float breakGaugeNum = BreakGauge.GetBreakGaugeNum(false) / 100f;
		dATmp = DamageController.CalcAbilityValue (data, this.gameObject, gobjTargetObject, breakGaugeNum);
		// The combo uses slot 2 of mDamageParam and slot 2 of gobjSkillTarget, and is never
		// critical.
		mDamageParam[2].damage = dATmp.damageNum;
		mDamageParam[2].isCritical = false;
		mDamageParam[2].type = dATmp.param;
		gobjTargetObject.GetComponent<Enemy>().SetDamageFast(dATmp.damageNum, pData, dATmp.param);
		gobjSkillTarget[2] = gobjTargetObject;
	}

	/// <summary>
	/// ターゲットセット
	/// </summary>
	private bool SetTarget (GameObject target = null, bool random = false)
	{
		// An explicit target is used as given. With no target, one is picked by BattleCommon, at
		// random when requested.
		gobjTargetObject = target;

		//ランダムは差し替え.
		bool isRandom = random;
		if (target == null)
		{
			gobjTargetObject = BattleCommon.GetEnemyObject (isRandom, false);
		}

		// The target is registered even when it is null, so BattleCharaCommon is cleared as well
		// before the action is ended.
		base.gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
		if (gobjTargetObject == null)
		{
			//対象生きて無かったらキャンセル.
			base.gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
			return false;
		}
		return true;
	}

	/// <summary>
	/// マフケンスキルのパンチ
	/// </summary>
	/// <param name="enable">If set to <c>true</c> is mafuken damage.</param>
	public void SetMafukenEnable(bool enable)
	{
		// One-shot flag. SetDamage reads it once and resets it on every call.
		mIsMafukenDamage = enable;
	}

	/// <summary>
	/// マフケンリセット.
	/// </summary>
	public void ResetMafuken()
	{
		// Resets the debuff controller entry selected by this code.
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest(34);
	}

	/// <summary>
	/// 遅延ダメージの場合.
	/// </summary>
	/// <param name="isAbility">If set to <c>true</c> is ability.</param> 
	public void SetDamageFast(bool isAbility)
	{
		// Marks the next incoming damage as coming from an ability. SetDamage passes this to the
		// revenge and magic-reflection checks and to the Sentinel test.
		mIsNextDamageAbility = isAbility;
	}

	/// <summary>
	/// ダメージ
	/// </summary>
	/// <param name="damage">ダメージ値</param>
	public void SetDamage(int damage, DamageController.eDamageResultType damageResultType, Define.eDamageType damageType, GameObject counterObject, int abiId = -1)
	{
		// Guard target id is reset at the start of each hit.
		mGuardTargetId = -1;
		if (damageResultType == DamageController.eDamageResultType.reflection)
		{
			// mIsReflection stays set for the revenge call below and is cleared after the
			// magic-reflection check.
			mIsReflection = true;
		}

		bool isStoneskin = false;
		bool isEncouraged = false;
		bool isMasterSummon = false;
		bool isDeity = false;
		bool isAerial = false;
		//アニメーション
		//ダメージ
		Vector3 charaLocation;
		//デバッグ
		bool isDebugResur = (damage == -10);
		bool isDebugComp = (damage == -11);
		if(damage != -2
		&& !isDebugResur
		&& !isDebugComp
		&& damage != -4
		)
		{
			charaLocation = this.gameObject.transform.localPosition;

			//シールド又は避けると背面からダメージ
			Define.eSkill skillId = GameResData.player[mId].skillData.id;
			// While Guard or Sentinel is active, the damage number is shifted 24 units left along
			// x.
			if(mIsSkillAct)
			{
				if(skillId == Define.eSkill.s002_Guard
				|| skillId == Define.eSkill.s043_Sentinel
                )
				{
					charaLocation.x -= 24.0f;
				}
			}

			//回避
			if(damage == -1)
			{
				// Evasion still shows a number using the -1 code, then runs the evasion
				// follow-ups.
				DamageController.SetDamage(charaLocation, damage, damageResultType, 1.0f);
				//マタドール--------
				GameResData.MysticAdditionData mysticDataTmp;
				mysticDataTmp = GetMysticAddition (m_mystic_additional.AdditionalType.Matador);
				if (mysticDataTmp != null)
				{
					// Matador heals the whole party by a percentage of this character's max HP.
					// For example, param 20 with max HP 1000 heals 200.
					float recMatadRate = mysticDataTmp.param / 100f;
					float matadHealTmp = HpController.GetMaxHp () * recMatadRate;
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll((int)matadHealTmp, false, false, mId);
				}

				//影澤
				if(skillId == Define.eSkill.s012_AlterEgo)
				{
					mIsSkill = false;
					mIsSkillAct = false;
					GameResData.player[mId].skillBonus.damageRate = 0;
					this.gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
					gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
				}
				//シャドー影澤
				if(skillId == Define.eSkill.s039_ShadowAlterEgo)
				{
					// Shadow Alter Ego spends one charge per evasion. It ends once charges reach 0
					// (clamped there), and is restored otherwise.
					GameResData.player[mId].skillBonus.skillQuest--;
					if(GameResData.player[mId].skillBonus.skillQuest <= 0)
					{
						GameResData.player[mId].skillBonus.skillQuest = 0;
						mIsSkill = false;
						mIsSkillAct = false;
						this.gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
						gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
					}
					else
					{
						//復活
						EnableShadowAlterEgo(true);
					}
				}

                QuestResData.resumeBattle.avoidCnt[mId]++;
				EntryQuickDraw(counterObject);
			}
			else
			{
				// Only one damage number is kept per character. An existing one is sent out with
				// SetOut(-1) before it is replaced.
				if(gobjDamage == null)
				{
					gobjDamage = DamageController.SetDamage(charaLocation, damage, damageResultType, 1.0f);
					//アビリティ判定
					QuestResData.turnDamageNum ++;
					gobjPlayerController.GetComponent<PlayerCharaController>().SetRevenge (counterObject, mIsNextDamageAbility, mIsReflection);
				}
				else
				{
					gobjDamage.GetComponent<DamageNum>().SetOut(-1);
					gobjDamage = DamageController.SetDamage(charaLocation, damage, damageResultType, 1.0f);
					//アビリティ判定
					QuestResData.turnDamageNum ++;
					gobjPlayerController.GetComponent<PlayerCharaController>().SetRevenge (counterObject, mIsNextDamageAbility, mIsReflection);
				}

				if(damage > 0)
				{
					// Only positive damage is forwarded to the controller's per-hit handling.
					gobjPlayerController.GetComponent<PlayerCharaController>().SetDamageOne(damage, true);
				}
			}

			//記録
			QuestResData.turnDamageTotal += damage;
		}

		//体力リザレクションではなく、攻撃コンプリートでも無ければガードスキルの判定をする
		if(damage != -1)
		{
			// Guard skills are tried in priority order, and the first one that answers true stops
			// the rest. Guardian Deity comes first, then Master Summon, Aerial Pulse, Stoneskin
			// and Encouraged. isReset is false for the -11 and -2 codes, so their counters are not
			// cleared then.
			isDeity = CheckGuardianDeity ();
			if (!isDeity)
			{
				isMasterSummon = CheckMasterSummon (!isDebugComp && damage != -2);
				if (!isMasterSummon)
				{
					isAerial = CheckAerialPulse (!isDebugComp && damage != -2);
				}
				if (!isMasterSummon && !isAerial)
				{
					isStoneskin = CheckStoneskin (!isDebugComp && damage != -2);
				}
				if (!isMasterSummon && !isAerial && !isStoneskin)
				{
					isEncouraged = CheckEncouraged (!isDebugComp && damage != -2);
				}
			}
		}
		else
		{
			// After an evasion, equipping the Breeze Cloak arms mIsSetBreeze.
			int iidTmp = (int)IsEquipExItem (Define.IID_BREEZECLOAK);
			if(iidTmp > 0)
			{
				mIsSetBreeze = true;
			}
		}

		// The mafuken flag is consumed here, before any early return, so it never carries over to
		// the next hit.
		bool isMafuken = mIsMafukenDamage;
		mIsMafukenDamage = false;

		//攻撃アニメーション最優先
		if(mIsAttack)
		{
			Utility.Log ("Attack -> Damage" + mId);
			return;
		}

		//光の盾があったら開放に差し替える.
		bool isOurea = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shieldOfLight);

		// Normal damage against an active Shield of Light plays its release effect.
		if(damageType == Define.eDamageType.normal)
		{
			if(isOurea)
			{
				gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, "AbiStart_Prem_1761_Impact_Control", Vector3.zero, Vector3.zero, false, false, false);
			}
		}

		//ガード守護神判定
		if (!isDeity && damage != -1)
		{
			Define.eSkill jobSkillId = GameResData.player[mId].skillData.id;

            //各苦悩に無敵で堪えるスキルの実装
            if (!IsCanNotAction() && !mIsDown &&
                   (GameResData.player[mId].skillData.id == Define.eSkill.s043_Sentinel)&&
                   BreakGauge.IsBreakActive(true)&&
				   !mIsNextDamageAbility)
			{
				if(mTransBackCnt == 0)
				{
					string path = "AbiStart_Com_" + ((int)jobSkillId).ToString ("000") + "_00_Control";
					gobjJobSkill.GetComponent<JobSkillController>().Set (mId, path, Vector3.zero, Vector3.zero, false, false, true);

					mIsSkillAct = true;
					mIsSkillEnd = true;
					SetJobSkillName (true, string.Empty);
					HideChara ();
				}
			}
		}

		// Read, then cleared, so the debuff-turn step is skipped for exactly one hit after
		// mIsSetSleepDebuffTurn was set.
		bool isSleepDebuffTurn = mIsSetSleepDebuffTurn;
		//1ターンデバフを減らさないようにしないと効果範囲外まで1ターン短くなっちゃう.
		mIsSetSleepDebuffTurn = false;

		//魔法反射id.
		if(!mIsReflection)
		{
			// Skipped for a reflected hit, so a reflection does not trigger another reflection
			// check.
			gobjPlayerController.GetComponent<PlayerCharaController>().CheckMagicReflection(counterObject, mIsNextDamageAbility, mIsReflection);
		}
		mIsReflection = false;

		//体力リザレクション
		if (damage == -1)
		{
			return;
		}

		//ガード守護神発動でダメージ無しに差し替える.
		if ((isStoneskin || isMasterSummon || isEncouraged || isAerial || isDeity) && damage <= 0)
		{
			//ダメージ
			if(mIsDown)
			{
				ChangeAnim(EAnim.Down);
			}
			else
			{
				ChangeAnim(EAnim.Stand);
			}

			//マフケン.
			if (isMafuken)
			{
				SetMafukenDrain();
			}
			return;
		}
		//光の盾発動でダメージ無しに差し替える.
		else if (isOurea && damage == 0)
		{
			//ダメージ
			if(mIsDown)
			{
				ChangeAnim(EAnim.Down);
			}
			else
			{
				ChangeAnim(EAnim.Stand);
			}

			//マフケン.
			if (isMafuken)
			{
				SetMafukenDrain();
			}
			return;
		}
		else if (!mIsGuardTarget)
		{
			if(damage != -10)
			{	
				//ターンかかるスキルを打ち消し
				ResetPremiumSingState();
				ResetSingState(false);
				SetEarthquakeState (false);
				UpdatePsSummon ();
				//グレイツ解除
				gobjPlayerController.GetComponent<PlayerCharaController>().DownSortieSkill ();
				//リジェネ系の現在値リセット.
				SetAngelNecklaceParam(0);

				//アリアを撃ってターンでダメージ受けたらアリア消滅.
				if(mIsPlayTurnPremium)
				{
					// For this job, taking damage during its turn premium ends the aria state.
					if(GameResData.player[mId].jobId == 313)
					{
						AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.aria,true);
						mIsPlayTurnPremium = false;
					}
				}
			}
			// Debuff turns tick down on the hit. Avoid is updated only when neither slow nor
			// freeze is present.
			if(!isSleepDebuffTurn)
			{
				//デバフも減らす
				gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest(4);
				if(!(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.slow)
				   || gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze)))
				{
					UpdateAvoid (false);
				}
			}
			// Ability id -1 is used for boss special attacks. An elemental ability (Attr1 above 0)
			// makes a frozen character go through a Reest call.
			if(abiId != -1 && MasterData.UnitAbilityData.ContainsKey(abiId))//ボスの特殊攻撃などでは-1が入る
			{
				if(MasterData.UnitAbilityData[abiId].Attr1 > 0)//属性攻撃
				{
					if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze))
					{
						gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest (7);
					}
				}
			}
		}

		// The guard-target flag lasts for a single hit.
		mIsGuardTarget = false;
	
		bool isAutoPotion = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.autoPotion);

		if (isAutoPotion)
		{
			PlayAutoPotion();
		}

		//デバッグ
		if(isDebugResur)
		{
			// Debug resurrect stops before any animation change.
			return;
		}
		//マフケン
		if(isMafuken)
		{
			// A mafuken hit plays the drain effect instead of the damage animation.
			SetMafukenDrain();
			return;
		}

		//ダメージ
		if(mTransBackCnt == 0)
		{
			ChangeAnim(EAnim.Damage);
			mIsAnimDefault = true;
		}
		else
		{
			HideChara();
		}
	}

	/// <summary>
	/// プロテクト判定.
	/// </summary>
	public void CheckProtect()
	{
		// Party protection mirrors whether the heal-song state is active.
		QuestResData.partyBonus.isProtect = AbilityStateController.IsActiveState (true,Define.eAbilityEffectType.healSong);
	}

	/// <summary>
	/// マフケン。
	/// </summary>
	private void SetMafukenDrain ()
	{
		// Starts the mafuken drain effect and hides the character.
		string path = "AbiStart_Prem_0371_01_Control";
		gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, path, Vector3.zero, Vector3.zero, false, false, true);
		HideChara ();
		mIsPlayPremiumSkill = true;
		mPlayCaInterrupt = false;
		// State 5 advances to 6 and any other state goes to 4. An active mIsCaPlay overrides both
		// with 7.
		if (mPremiumSkillState == 5)
		{
			mPremiumSkillState = 6;
		}
		else
		{
			mPremiumSkillState = 4;
		}
		//必殺技を使ってた場合.
		if(mIsCaPlay)
		{
			mIsPlayPremiumSkill = true;
			mPremiumSkillState = 7;
		}
	}

	/// <summary>
	/// ガード守護神
	/// </summary>
	public bool CheckStoneskin (bool isReset, bool effectSkip = false)
	{
		//マスターサモンの方が優先

		if (QuestResData.partyBonus.masterSummon > 0)
		{
			return false;
		}

		bool isSet = false;
		isSet = AbilityStateController.IsActiveState (true, Define.eAbilityEffectType.stoneskin);
		if (!isSet)
		{
			return false;
		}
		if (isReset)
		{
			// The counter is checked before the effect plays, so a counter already at zero clears
			// the state on this call.
			if (QuestResData.partyBonus.stoneskin <= 0)
			{
				AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.stoneskin,false); 
			}
		}

		// effectSkip reports the guard as active without playing it or rechecking the counter.
		if (effectSkip)
		{
			return true;
		}

		gobjPlayerController.GetComponent<PlayerCharaController>().PlayStoneskin (mId, this.gameObject);

		// The counter is read again after the effect. At or below zero it is clamped to 0 and
		// reported as not guarding.
		if (QuestResData.partyBonus.stoneskin <= 0)
		{
			QuestResData.partyBonus.stoneskin = 0;
			return false;
		}
		return true;
	}

	/// <summary>
	/// マスターサモン.
	/// </summary>
	public bool CheckMasterSummon (bool isReset, bool effectSkip = false)
	{
		bool isSet = false;
		isSet = AbilityStateController.IsActiveState (true, Define.eAbilityEffectType.masterSummon);
		if(!isSet)
		{
			return false;
		}
		if(isReset)
		{
			// Same flow as Stoneskin. Running out also clears mIsPlayTurnPremium.
			if(QuestResData.partyBonus.masterSummon <= 0)
			{
				AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.masterSummon,false); 
				mIsPlayTurnPremium = false;
			}
		}
		if (effectSkip)
		{
			return true;
		}

		gobjPlayerController.GetComponent<PlayerCharaController>().PlayMasterSummonGuard (mId);

		if(QuestResData.partyBonus.masterSummon <= 0)
		{
			QuestResData.partyBonus.masterSummon = 0;
			mIsPlayTurnPremium = false;
			return false;
		}

		return true;
	}

	/// <summary>
	/// 激励.
	/// </summary>
	public bool CheckEncouraged (bool isReset, bool effectSkip = false)
	{
		bool isSet = false;
		isSet = AbilityStateController.IsActiveState (true, Define.eAbilityEffectType.encouraged);
		if(!isSet)
		{
			return false;
		}
		if(isReset)
		{
			// Encouraged is cleared through ResetState rather than ResetPremiumState.
			if(QuestResData.partyBonus.encouraged <= 0)
			{
				AbilityStateController.ResetState (true, Define.eAbilityEffectType.encouraged,false); 
				mIsPlayTurnPremium = false;
			}
		}

		if (effectSkip)
		{
			return true;
		}

		gobjPlayerController.GetComponent<PlayerCharaController>().PlayEncouragedGuard (mId, this.gameObject);

		if(QuestResData.partyBonus.encouraged <= 0)
		{
			QuestResData.partyBonus.encouraged = 0;
			mIsPlayTurnPremium = false;
			return false;
		}

		return true;
	}

	/// <summary>
	/// エリアルパルス.
	/// </summary>
	public bool CheckAerialPulse (bool isReset, bool effectSkip = false)
	{
		bool isSet = false;
		isSet = AbilityStateController.IsActiveState (true, Define.eAbilityEffectType.aerialPulse);
		if(!isSet)
		{
			return false;
		}
		if(isReset)
		{
			// Same counter flow as Master Summon, using the aerialPulse counter.
			if(QuestResData.partyBonus.aerialPulse <= 0)
			{
				AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.aerialPulse,false); 
				mIsPlayTurnPremium = false;
			}
		}

		if (effectSkip)
		{
			return true;
		}

		gobjPlayerController.GetComponent<PlayerCharaController>().PlayAerialPulseGuard (mId);

		if(QuestResData.partyBonus.aerialPulse <= 0)
		{
			QuestResData.partyBonus.aerialPulse = 0;
			mIsPlayTurnPremium = false;
			return false;
		}

		return true;
	}

	/// <summary>
	/// ガーディアンデーテ
	/// </summary>
	public bool CheckGuardianDeity ()
	{
		// Guardian Deity has no counter here. It plays its guard every time the state is active
		// and always reports true.
		if(!AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity))
		{
			return false;
		}
		//ガードスキル.
		gobjPlayerController.GetComponent<PlayerCharaController>().PlayGurdianGuard (mId, this.gameObject);
		return true;
	}

	/// <summary>
	/// アニメーション切り替え
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void ChangeAnim (int id)
	{
		//int型版.
		ChangeAnim ((EAnim)id);
	}

	/// <summary>
	/// アニメーション変更
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void ChangeAnim (EAnim id)
	{
		CharaMgr chara = gobjCharaPosition.GetComponent<CharaMgr>();

		 // Indexed by the animation id. The first three entries pass true to ChangeSsAnim and the
		 // rest pass false.
		 bool[] animOrpt = new bool[]{
			 true, true, true,
			 false,false,false,false,false,false,false,false,false,false,false,false,false,false,
		 };

		GameObject swapAnimCharacter = null;

		// Premium skills, CA, singing and the summon animations keep their requested animation.
		// Otherwise freeze wins over sleep, and sleep wins over paralysis, which maps to Down.
		bool isGManaSkillUser = mIsPlayPremiumSkill || mIsCaPlay;
		//必殺技、歌、召喚中以外はデバフのアニメーションに差し替え
		if(!isGManaSkillUser
		&& !mIsSingStart
		&& id != EAnim.SummonOtherStart
		&& id != EAnim.SummonDownStart
		&& id != EAnim.SummonDownEnd
		&& id != EAnim.SummonEnd
		)
		{
			if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze))
			{
				id = EAnim.Freeze;
			}
			else if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep))
			{
				id = EAnim.Sleep;
			}
			else if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.paralysis))
			{
				id = EAnim.Down;
			}
		}
		// The sprite animation is swapped only when isBasicAttack is set, but mAnimStat is updated
		// either way.
		if (GameResData.isBasicAttack)
		{
			swapAnimCharacter = chara.ChangeSsAnim((CharaMgr.eCharaStat)((int)id), animOrpt[(int)id]);
		}
		mAnimStat = id;

		if(id == EAnim.Attack
		|| id == EAnim.SpAttack
		)
		{
			//引数取得用
			if(swapAnimCharacter != null
			&& swapAnimCharacter.GetComponentInChildren<Script_SpriteStudio_Root>() != null)
			{
				swapAnimCharacter.GetComponentInChildren<Script_SpriteStudio_Root>().FunctionUserData = this.UserDataFunc;
				swapAnimCharacter.GetComponentInChildren<Script_SpriteStudio_Root>().FunctionPlayEnd = this.AnimEndCall;
			}
		}

		//影澤
		Define.eSkill jopSkillId = GameResData.player[mId].skillData.id;
		if(jopSkillId == Define.eSkill.s012_AlterEgo
		|| jopSkillId == Define.eSkill.s039_ShadowAlterEgo
		)
		{
			//ステータスによって透明化させる
			if(id == EAnim.Stand
			   || id == EAnim.Down)
			{
				if(!mIsPlayPremiumSkill)
				{
					EnableAlterEgo(true);
					EnableShadowAlterEgo(true);
				}
				else
				{
					EnableAlterEgo(false);
					EnableShadowAlterEgo(false);
				}
			}
			else
			{
				EnableAlterEgo(false);
				EnableShadowAlterEgo(false);
			}
		}

		//ジャンプ中はデバフ画像否表示
		if(jopSkillId == Define.eSkill.s013_Jump
		&& this.gameObject.GetComponent<BattleCharaCommon> ().IsHide)
		{
			return;
		}

		ChangeAnimDebuff (id);

		//迅速融合はデバフ発動以外でも上書き
		bool abiIsSpeedOfLight = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.quickDraw);
		// Quick Draw swaps in an overlay matching the animation, using a two-digit index (id 5
		// gives "Under05"). The previous overlay is ended first.
		if(abiIsSpeedOfLight)
		{
			int animTmp = (int)id;
			string path = "Abi_Prem_2491_Under" + animTmp.ToString ("00") + "_Control";
			gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd (true);
			gobjPremiumSkill.GetComponent<JobSkillController>().Set (100, path, Vector3.zero, Vector3.zero, false, false, true);
		}
	}

	/// <summary>
	/// デバフアニメーション
	/// </summary>
	/// <param name="id">アニメーションID</param>
	private void ChangeAnimDebuff (EAnim id)
	{
		//デバフ成功するとアビリティ取り消しデバフ解除していくので、グラップ系はこっちで判定
		int grapStateId = GameResData.player[mId].stateGrapType;

		//状態更新
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().UpdateBuff (id, grapStateId);
	}
		
	/// <summary>
	/// 反撃付与
	/// </summary>
	public void SetRevenge(GameObject counterObject)
	{
		// Forwards the current ability and reflection flags, which are the same ones SetDamage
		// uses for its own revenge call.
		gobjPlayerController.GetComponent<PlayerCharaController>().SetRevenge (counterObject, mIsNextDamageAbility, mIsReflection);
	}
}
