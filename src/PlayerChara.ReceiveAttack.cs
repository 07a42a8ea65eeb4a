/*
 * Handles the string-keyed animation event messages that a player character receives while an
 * attack, skill or premium skill plays, and turns each one into damage, healing, buffs, debuffs,
 * gauge changes or visual effects. ReceiveMessage switches on data.str and reads the character's
 * entry GameResData.player[mId] for skill, premium and memento parameters. Many cases chain with
 * goto case: damage variants run "Damage", drain and heal variants run "Heal", and buff cases set
 * eff_type and then jump to "PremParamUp" or "ExceptElement", which apply it. Amounts come mostly
 * from mDamageParam slots filled before the message arrives, and instance flags such as
 * mIsPlayPremiumSkill, mIsDamageSkip and mIsSkillAct pick the branch. Quest-wide state in
 * QuestResData, including the stored random rolls in premSkillRandomAll, is read and then
 * re-rolled so the next message sees a fresh value.
 */
using UnityEngine;

/// <summary>
/// プレイヤーキャラクター
/// </summary>
public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// メッセージ処理
	/// </summary>
	private void ReceiveMessage(AttackEffectController.ReceiveData data)
	{
		// Index into the character's abilityData array, taken from the quest's memento type.
		// Drain, NextTarget, PhysicalMitigation, SetAbilityBuff and ExceptElement all read the
		// ability entry at this index.
		int _memento_id = (int)QuestResData.memento.type;
		Define.eSkill _skillId = GameResData.player[mId].skillData.id;
		// Defaults to damage. The buff cases overwrite it before jumping to PremParamUp or
		// ExceptElement, which pass it on. "paramUp" jumps without changing it, so it arrives
		// there still set to damage.
		Define.eAbilityEffectType eff_type = Define.eAbilityEffectType.damage;
		// A new attack record is built for every message and carries the current skill id. It is
		// handed to SetDamageFast and CounterCheck, and NextTarget also fills abiId before using
		// it.
		DamageController.PlayerAttackData _attackData = new DamageController.PlayerAttackData();
		_attackData.skillId = _skillId;

		int _jobId = GameResData.player[mId].jobId;
		// The match is exact and case-sensitive, and there is no default branch, so an
		// unrecognised message string does nothing.
		switch (data.str)
		{
			//ダメージ計算実行
			case "Damage":
				// DamageSkip sets this flag and DamageSkipEnd clears it. While it is set, Damage,
				// DamageSetId and LostHpDamage do nothing at all, not even the AnimCallBack.
				if (!mIsDamageSkip)
				{
					// Only single-target premium skills take this path. SetTarget and RandomTarget
					// set mIsMultiTarget, and once it is set the message goes straight to
					// AnimCallBack.
					if (mIsPlayPremiumSkill && mIsMultiTarget == false)
					{
						if (gobjTargetObject == null)
						{
							// With no target, this break also skips the AnimCallBack that the
							// other Damage paths reach.
							break;
						}
						// The first premium damage message, with the counter still at 0, lands no
						// extra hit here and only increments the counter. Later messages do hit:
						// with three Damage messages, the 2nd and 3rd each strike once here.
						if (mPremDamageCnt > 0)
						{
							if (gobjTargetObject.GetComponentInChildren<Enemy>().IsSetDamageTarget())
							{
								// This job recomputes the hit through SetPremiumSkillDamage on
								// slot 0. Every other job reapplies the damage already stored in
								// slot 0 and then runs the target's counter check.
								if (GameResData.player[mId].jobId == 115)
								{
									//単体法撃の追加攻撃ダメージ処理
									SetPremiumSkillDamage(0, gobjTargetObject);
								}
								else
								{
									//複数回攻撃
									gobjTargetObject.GetComponent<Enemy>().SetDamageFast((int)mDamageParam[0].damage, _attackData, mDamageParam[0].type);

									//被ダメカウンター（3614）
									gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.Premium, _attackData);
								}
							}
						}

						//スキル「三重の矢」アビリティカット対策
						if (mIsSkillAct && _skillId == Define.eSkill.s045_Sange && !mIsPlayPremiumSkill)
						{
							if (gobjSkillTarget[data.num].GetComponentInChildren<Enemy>().IsSetDamageTarget())
							{
								gobjSkillTarget[data.num].GetComponent<Enemy>().SetDamageFast((int)mDamageParam[data.num].damage, _attackData, mDamageParam[data.num].type);

								//被ダメカウンター（3614）
								gobjSkillTarget[data.num].GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.Premium, _attackData);
							}
						}

						// Counts premium damage messages for the gate above. It rises even when
						// the target refused the hit.
						mPremDamageCnt++;
					}
					// Reached by normal attacks and by multi-target premium skills as well.
					// data.num tells the callback which hit slot this message belongs to.
					AnimCallBack(CharaMgr.eStatus.damage, data.num);
				}
				break;

			//ダメージ計算実行のダメージＩＤ変数指定
			case "DamageSetId":
				// The hit index is reduced modulo 9 by repeated subtraction, so 20 becomes 11 and
				// then 2, while 4 stays 4. After that the message runs exactly like "Damage".
				mAttackCnt = data.num;
				while (mAttackCnt >= 9) { mAttackCnt -= 9; }
				goto case "Damage";

			//エクスカリバー専用エクストラアビリティ
			case "ExDamage":
				// Computes and applies premium damage slot 1 against the current target, then
				// fires the damage callback.
				SetPremiumSkillDamage(1, gobjTargetObject);
				AnimCallBack(CharaMgr.eStatus.damage, data.num);
				break;

			//ダメージ計算実行(割合ダメージ)
			case "RatioDamage":
				// The damage is a percentage of the target's current HP. For example, HP 5000 with
				// param0 10 gives 500, which is then truncated to an int when applied.
				float _ratePer = GameResData.player[mId].premiumData.param0;
				float _targetHp = gobjTargetObject.GetComponent<Enemy>().GetHpCur();
				mDamageParam[0].damage = _targetHp * (_ratePer / 100);
				if (mDamageParam[0].damage <= 0)
				{
					mDamageParam[0].damage = 0;
				}
				// param2 caps the damage, and 0 or less means a cap of 9999. For example, HP 50000
				// at 30% gives 15000, which is cut down to 9999.
				int _ratePerMax = GameResData.player[mId].premiumData.param2;
				if (_ratePerMax <= 0)
				{
					_ratePerMax = 9999;
				}
				if (mDamageParam[0].damage >= _ratePerMax)
				{
					mDamageParam[0].damage = _ratePerMax;
				}
				// Targets that refuse ratio damage still receive the hit, but with a value of 0,
				// so the callback and damage flow still run.
				if (gobjTargetObject.GetComponent<Enemy>().CheckRatioDamage() == false)
				{
					mDamageParam[0].damage = 0;
				}
				// The result type is always forced to normal, so no critical or other result
				// carries over from an earlier calculation in slot 0.
				mDamageParam[0].type = DamageController.eDamageResultType.normal;
				gobjTargetObject.GetComponent<Enemy>().SetDamageFast((int)mDamageParam[0].damage, _attackData, mDamageParam[0].type);
				AnimCallBack(CharaMgr.eStatus.damage, data.num);
				break;

			//防御力デバフのブレイク消費分ダメージ
			case "LostHpDamage":
				// Behaves exactly like "Damage", including the skip flag and the premium
				// single-target handling.
				goto case "Damage";

			//連続ダメージ時のスキップ開始
			case "DamageSkip":
				mIsDamageSkip = true;
				break;

			//連続ダメージ時のスキップ終了
			case "DamageSkipEnd":
				mIsDamageSkip = false;
				break;

			//対象者のHPの割合ダメージ(ヘカトンケイル)
			case "RemainingHpDamage":
				// Fires only the damage animation callback. The damage itself is not computed in
				// this case.
				AnimCallBack(CharaMgr.eStatus.damage, data.num);
				break;

			//「ディスタービング」攻撃行動のトリガー
			case "SkillDamage":
				AnimCallBack(CharaMgr.eStatus.damage, data.num);
				break;

			//ダメージ計算実行：対象単体へモーション
			case "DamageMotionOne":
				// false selects the single-target motion, and "DamageMotionRandom" below passes
				// true for a random target.
				SetTargetDamageMotion(false);
				break;

			//ダメージ計算実行：対象全員へモーション
			case "DamageMotionAll":
				//ふぁいあぼるが専用
				if (mIsPlayPremiumSkill && _jobId == 357)
				{
					// For this job during a premium skill, the party controller plays the damage
					// motion with arguments 5 and true instead of the per-target motion.
					gobjPlayerController.GetComponent<PlayerCharaController>().SetDamageMotion(5, true);
				}
				else
				{
					SetTargetDamageMotionAll();
				}
				break;

			//ダメージ計算実行：対象ランダムへモーション
			case "DamageMotionRandom":
				SetTargetDamageMotion(true);
				break;

			//ディバインストライク・ディバインフレア・ディバインブラスト専用パーティ治療
			case "Rabbit":
				// Clears party debuffs without the premium flag and rechecks slip damage, then
				// heals through "Heal" using the same amount rules.
				gobjPlayerController.GetComponent<PlayerCharaController>().ResetDebuff(false, false);
				gobjPlayerController.GetComponent<PlayerCharaController>().CheckSlipData();
				goto case "Heal";

			//回復計算実行
			case "Heal":
				// The guard only covers the heal itself. "Rabbit" above already used this
				// component without checking it.
				if (gobjPlayerController.GetComponent<PlayerCharaController>() != null)
				{
					Define.eSkill _healSkillId = GameResData.player[mId].skillData.id;
					// The base heal is slot 0's damage truncated to an int. Premium skills with
					// mPremiumSkillState 4 or less use the flat premium param0 instead, except for
					// job 44.
					int _healValue = (int)mDamageParam[0].damage;
					if (mIsPlayPremiumSkill && mPremiumSkillState <= 4 && _jobId != 44)
					{
						_healValue = GameResData.player[mId].premiumData.param0;
					}

					//スキル「激励」の場合は減っているＨＰを記録
					int _lostHp = 0;
					// For the Encouraged skill, the HP missing before the heal is recorded, never
					// less than 0, so the stored bonus can't exceed the HP actually restored. For
					// example, max 1000 and current 700 give 300.
					if (_healSkillId == Define.eSkill.s049_Encouraged && mIsSkill)
					{
						_lostHp = HpController.GetMaxHp() - HpController.GetNowHp();
						if (_lostHp < 0)
						{
							_lostHp = 0;
						}
					}
					// During the BlueMagic skill the heal is applied as a premium heal. The flag
					// is raised only around SetHealAll and set back to false straight after.
					if (mIsSkillAct && _healSkillId == Define.eSkill.s040_BlueMagic)
					{
						mIsPlayPremiumSkill = true;
					}
					// The amount returned by SetHealAll replaces the requested amount, and the
					// Encouraged cap below uses it.
					_healValue = gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healValue, false, mIsPlayPremiumSkill);
					if (mIsSkillAct && _healSkillId == Define.eSkill.s040_BlueMagic)
					{
						mIsPlayPremiumSkill = false;
					}
					if (_healSkillId == Define.eSkill.s049_Encouraged && mIsSkill)
					{
						// For example, a returned heal of 500 with 300 HP missing stores 300. If
						// nothing was missing, nothing is stored and SetEncouragedState is not
						// called.
						int _encouraged = _healValue;
						if (_encouraged > _lostHp)
						{
							_encouraged = _lostHp;
						}
						if (_encouraged > 0)
						{
							QuestResData.partyBonus.encouraged = _encouraged;
							if (QuestResData.partyBonus.encouraged > 0)
							{
								SetEncouragedState();
							}
						}
						// Clearing mIsSkill makes the Encouraged bookkeeping run at most once per
						// skill activation, even if several Heal messages follow.
						mIsSkill = false;
					}
				}
				break;

			//状態異常回復実行
			case "Esuna":
				// Passes the premium flag so that premium casts can clear a wider set of debuffs
				// than normal casts.
				gobjPlayerController.GetComponent<PlayerCharaController>().ResetDebuff(false, mIsPlayPremiumSkill);
				gobjPlayerController.GetComponent<PlayerCharaController>().CheckSlipData();
				break;

			//完全治療計算実行
			case "FullCure":
				// Clears debuffs with the premium flag forced on, rechecks slip damage, then heals
				// the party by this character's max HP as a premium heal.
				gobjPlayerController.GetComponent<PlayerCharaController>().ResetDebuff(false, true);
				gobjPlayerController.GetComponent<PlayerCharaController>().CheckSlipData();
				gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(HpController.GetMaxHp(), false, true);
				break;

			//HPオーバーヒール計算実行
			case "OverHeal":
				if (gobjPlayerController.GetComponent<PlayerCharaController>() != null)
				{
					// Works like Heal, but the second SetHealAll argument is true so healing can
					// pass max HP. Premium skills use the flat param0 instead of slot 0.
					int _damageValue = (int)mDamageParam[0].damage;
					if (mIsPlayPremiumSkill)
					{
						_damageValue = GameResData.player[mId].premiumData.param0;
					}
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_damageValue, true, mIsPlayPremiumSkill);
				}
				break;

			//ドレイン計算実行
			case "Drain":
				//ジャンプ、スキル「ダンス」の場合
				if (_skillId == Define.eSkill.s022_Dance && mIsSkillAct)
				{
					goto case "DanceHeal";
				}

				//スキル「ＨＰドレイン」の場合
				else if (_skillId == Define.eSkill.s030_HpDrain && mIsSkillReq)
				{
					// The request flag is consumed here, so a second Drain in the same action
					// skips this branch.
					mIsSkillReq = false;
					goto case "SkillHpDrain";
				}

				//アビリティカットの場合
				else if (GameResData.player[mId].abilityData[_memento_id].isSet && mIsCaPlay)
				{
					//エフェクト値２がある場合（魔石）
					if (GameResData.player[mId].abilityData[_memento_id].data.effectValue2 > 0)
					{
						// A percentage of the stored drain amount, raised by the memento heal
						// rate. For example, drain 800 with effectValue2 25 gives 200, and a
						// healRate of 50 turns that into 300. The method returns right after
						// healing.
						int _healNum = (int)(((float)mAbilityDrainNum * GameResData.player[mId].abilityData[_memento_id].data.effectValue2) / 100);
						if (GameResData.player[mId].mementoParam.healRate > 0)
						{
							_healNum = (int)((float)_healNum * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
						}
						gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healNum, false, false);
						return;
					}
					// Without effectValue2, the drain amount replaces slot 0's damage and flows on
					// into the premium or Heal handling below.
					mDamageParam[0].damage = mAbilityDrainNum;
				}

				//プレミアムスキルの場合
				if (mIsPlayPremiumSkill)
				{
					// Premium drain heals param0 percent of slot 0 and gets no memento boost. For
					// example, 1200 damage at 30 heals 360.
					int _healNum = (int)((float)(mDamageParam[0].damage * GameResData.player[mId].premiumData.param0) / 100);
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healNum, false, true);
				}

				else
				{
					if (GameResData.player[mId].mementoParam.healRate > 0)
					{
						// The memento heal rate scales the drained amount before Heal reads it.
						// For example, 400 with a healRate of 25 becomes 500.
						mDamageParam[0].damage = (int)((float)mDamageParam[0].damage * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
					}
					goto case "Heal";
				}
				break;

			//ドレイン(対象全体)計算実行
			case "DrainAll":
				// Same boost as Drain's non-premium path, applied to the whole slot 0 amount, then
				// "Heal" runs.
				if (GameResData.player[mId].mementoParam.healRate > 0)
				{
					mDamageParam[0].damage = (int)((float)mDamageParam[0].damage * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
				}
				goto case "Heal";

			//回復計算実行
			case "RateHeal":
				data.str = "Heal";
				// For this job, slot 0's damage is passed to GetHealRate and healed as a premium
				// heal with no memento boost. Every other job converts the skill's param0 and
				// applies the memento boost.
				if (_jobId == 354)
				{
					int _hpNum = (int)mDamageParam[0].damage;
					int _rate = HpController.GetHealRate(_hpNum);
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_rate, false, true);
				}
				else
				{
					if (gobjPlayerController.GetComponent<PlayerCharaController>() != null)
					{
						//スキルの「回転斬り」の場合
						int _healNum = GameResData.player[mId].skillData.param0;
						int _healRate = HpController.GetHealRate(_healNum);
						if (GameResData.player[mId].mementoParam.healRate > 0)
						{
							// For example, a converted rate of 200 with a healRate of 10 becomes
							// 220, truncated to an int.
							_healRate = (int)((float)_healRate * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
						}
						gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healRate, false, false);
					}
				}
				break;

			//ダンス使用時のヒール処理
			case "DanceHeal":
				data.str = "Heal";
				if (gobjPlayerController.GetComponent<PlayerCharaController>() != null)
				{
					// Dance healing uses the skill's param1, converted by GetHealRate, rather than
					// param0.
					int _healNum = GameResData.player[mId].skillData.param1;
					int _healRate = HpController.GetHealRate(_healNum);

					//魔石の場合
					if (GameResData.player[mId].mementoParam.healRate > 0)
					{
						_healRate = (int)((float)_healRate * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
					}
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healRate, false, false);
				}
				break;

			//ＨＰドレイン専用ヒール処理
			case "SkillHpDrain":
				data.str = "Heal";
				if (gobjPlayerController.GetComponent<PlayerCharaController>() != null)
				{
					// Heals param0 percent of slot 0's damage. For example, 900 damage at 20 gives
					// 180, which a healRate of 50 then raises to 270.
					int _healNum = (int)((float)(mDamageParam[0].damage * GameResData.player[mId].skillData.param0) / 100);

					//魔石の場合
					if (GameResData.player[mId].mementoParam.healRate > 0)
					{
						_healNum = (int)((float)_healNum * (1 + (GameResData.player[mId].mementoParam.healRate / 100.0f)));
					}
					gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll(_healNum, false, false);
				}
				break;

			//スキル「ガード」の場合
			case "Guard":
				// For job 68's premium skill, the fairy premium data at index 4 supplies the
				// violentGuard values in place of the normal guard.
				if (mIsPlayPremiumSkill && _jobId == 68)
				{
					m_unit_premium_skill _premSkillData = GetFairyPremiumSkill(4);
					SetPremiumAbilityState(Define.eAbilityEffectType.violentGuard,
						_premSkillData.Param0[0], _premSkillData.Param1[0], 2, false, 2);
				}
				else
				{
					//回避不能攻撃の場合
					if (mCommandSkip)
					{
						mCommandSkip = false;
						break;
					}

					//プレミアム装備で付与された場合
					if (exAbiData != null)
					{
						gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateSimple(exAbiData, mId);
						exAbiData = null;
						break;
					}
					// Plain guard applies a def buff through the shared ExceptElement state path.
					eff_type = Define.eAbilityEffectType.def;
					goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす
				}
				break;

			//シェル（16）の場合
			case "Shell":
				
				if (mIsPlayPremiumSkill)
				{ 
					// For job 68, the fairy premium data at index 3 supplies violentShell. Other
					// premium skills apply shell16 with the premium parameters.
					if(GameResData.player[mId].jobId == 68){
						m_unit_premium_skill _premSkillData = GetFairyPremiumSkill(3);
						SetPremiumAbilityState(Define.eAbilityEffectType.violentShell,
							_premSkillData.Param0[0], _premSkillData.Param1[0], 1, false, 2);
						break;
					}else{
						eff_type = Define.eAbilityEffectType.shell16;
						goto case "PremParamUp";
					}
				}
				else
				{
					//プレミアム装備で付与された場合
					if (exAbiData != null)
					{
						gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateSimple(exAbiData, mId);
						exAbiData = null;
						break;
					}
				}
				// The non-premium fallback applies an mdef buff through the shared ExceptElement
				// path.
				eff_type = Define.eAbilityEffectType.mdef;
				goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす
				
			//パラメータアップの場合
			case "paramUp":
				// eff_type is still the damage default at this point, and ExceptElement applies it
				// as is.
				goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす

			//攻撃力アップ（アビリティ）
			case "AttackUp":
				eff_type = Define.eAbilityEffectType.atk;
				// Premium attack-up takes its values from premium param0 and param1. The
				// non-premium version uses the memento ability entry.
				if (mIsPlayPremiumSkill)
				{
					goto case "PremParamUp";
				}
				goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす

			//応援ダメージ受けるUP
			case "AttackUpOne":
				//ハルマゲドンの場合
				if (_jobId == 266)
				{
					// This job puts attackUp on itself with param1 and param0 and then sets its
					// round-slash state. Every other job asks the party controller to put
					// encourage on the character held in mPraiseBeforeId.
					SetDebuffState(Define.eStateEffectId.attackUp, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
					SetRoundSlashState();
				}
				else
				{
					gobjPlayerController.GetComponent<PlayerCharaController>().SetDebuffState(mPraiseBeforeId, Define.eStateEffectId.encourage, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0);
				}
				break;

			//魔力アップ（アビリティ）
			case "MagicUp":
				if (mIsPlayPremiumSkill)
				{
					eff_type = Define.eAbilityEffectType.mgc;
					// Premium magic-up calls SetPremiumAbilityState directly, the same call
					// PremParamUp makes.
					SetPremiumAbilityState(eff_type,
						GameResData.player[mId].premiumData.param0, GameResData.player[mId].premiumData.param1);
				}
				else
				{
					eff_type = Define.eAbilityEffectType.mgc;
					goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす
				}
				break;

			//リジェネ（16）の場合
			case "Regenerate":
				eff_type = Define.eAbilityEffectType.turnHeal;
				if (mIsPlayPremiumSkill)
				{
					eff_type = Define.eAbilityEffectType.whiteMagicCura;
					// Premium regenerate switches to whiteMagicCura and passes premium param2, not
					// param0, as the first value.
					SetPremiumAbilityState(eff_type,
						GameResData.player[mId].premiumData.param2, GameResData.player[mId].premiumData.param1);
				}
				else
				{
					goto case "ExceptElement"; //定義は正しくないがリソース減らしたいのでコロす
				}
				break;

			//ストンスキン（21）の場合
			case "Stoneskin":
				// Records param0 as the party stoneskin bonus before the buff itself is applied.
				QuestResData.partyBonus.stoneskin = GameResData.player[mId].premiumData.param0;

				eff_type = Define.eAbilityEffectType.stoneskin;
				goto case "PremParamUp";

			//マスターサモンの場合
			case "MasterSummon":
				// This job applies bahamutShin for param1 turns. Every other job records the
				// master-summon bonus, marks the turn premium active and applies the buff.
				if (_jobId == 310)
				{
					SetDebuffState(Define.eStateEffectId.bahamutShin, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				}
				else
				{
					QuestResData.partyBonus.masterSummon = GameResData.player[mId].premiumData.param0;
					eff_type = Define.eAbilityEffectType.masterSummon;
					mIsPlayTurnPremium = true;
					goto case "PremParamUp";
				}
				break;

			//設置型プレミアム：リベンジモード
			case "RevengeMode":
				if (mIsPlayPremiumSkill)
				{
					// Applies nothing unless a premium skill is playing.
					SetDebuffState(Define.eStateEffectId.revengeMode, GameResData.player[mId].premiumData.param1, 0, 0, 0);
					SetRevengeModeState();
				}
				break;

			//設置型プレミアム：シャドーフェング
			case "ShadowFang":
				SetDebuffState(Define.eStateEffectId.shadowFang, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				break;

			//パラメータアップ（プレミアムスキル）
			case "PremParamUp":
				// Shared target for most buff cases: applies whatever eff_type the jumping case
				// set, with premium param0 and param1.
				SetPremiumAbilityState(eff_type,
					GameResData.player[mId].premiumData.param0,
					GameResData.player[mId].premiumData.param1);
				break;

			//ピクトフィーバー
			case "PictFever":
				eff_type = Define.eAbilityEffectType.pictFever;
				SetPremiumAbilityState(eff_type, GameResData.player[mId].premiumData.param0, GameResData.player[mId].premiumData.param1);
				// Besides the buff, the battle controller is asked to set up the 5x5 question.
				gobjBattleController.GetComponent<BattleMain>().Set5x5Question();
				break;

			//グランドトライン
			case "GrandTrine":
				eff_type = Define.eAbilityEffectType.GrandTrine;
				SetPremiumAbilityState(eff_type, GameResData.player[mId].premiumData.param0, GameResData.player[mId].premiumData.param1);
				break;

			//プレミアムスキル発動画面揺れ
			case "ShakeField":
				// data.num selects the background effect for the field shake.
				gobjBattleController.GetComponent<BattleMain>().SetBgEffect(data.num);
				break;

			//継続処理
			//「ディスタービング」攻撃行動のトリガー
			case "Continuity":
				//ターゲット設定
				if (_skillId == Define.eSkill.s014_Disturbance && mIsSkillAct)
				{
					// During the Disturbance skill, each Continuity message moves the attack
					// target to the next entry in gobjSkillTarget, in order, advancing mTargetCnt.
					gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjSkillTarget[mTargetCnt]);
					mTargetCnt++;
				}
				break;

			//キャラクター表示非表示制御
			case "HideChara":
				//キャラクター表示非表示制御
				HideChara2();
				break;
			
			//キャラクター表示させる
			case "ShowChara":
				ShowCharaAnimEnd();
				break;

			//アビリティアタック発動時のＢＲゲージアップ
			case "GaugeUp":
				// Gauge amounts are fractions of the premium parameter, so a value of 50 adds 0.5.
				float _gauge = 0;
				// プレミアムスキル使用時
				if (mIsPlayPremiumSkill == true)
				{
					// This job gains gauge only against flying targets, through AddGaugeSimple. It
					// then breaks out, so the AddGaugeBonus call below never runs for it.
					if (_jobId == 417) // Clarisse
					{
						if (gobjTargetObject.GetComponent<Enemy>().IsFly())
						{
							_gauge = GameResData.player[mId].premiumData.param0 / 100.0f;
							AddGaugeSimple(_gauge);
						}
						break;
					}
					else
					{
						if (GameResData.player[mId].premiumData.enable)
						{
							// クランブ
							_gauge = GameResData.player[mId].premiumData.param2 / 100.0f;
						}
					}
				}
				// Non-premium attacks and disabled premium data still call AddGaugeBonus, with 0.
				AddGaugeBonus(_gauge);
				if (mIsPlayPremiumSkill == true)
				{
					// For this job, the break gauge is hidden while the premium skill plays.
					if (_jobId == 269) // 妖精式：プレミアムスキル使用時はBRゲージを1秒間だけ隠す
					{
						BreakGauge.SetGaugeEnable(false);
					}
				}
				break;
			
			//明鏡止水発動時のゲージ減らし
			case "GaugeDrain":
				// Lowers the break gauge by the skill's param1 and banks param1/100 in meikyoNum.
				// For example, 30 banks 0.3, which "GaugeRecvery" later pays back.
				float _breakDrainNum = GameResData.player[mId].skillData.param1;
				BreakGauge.GaugeDown((int)_breakDrainNum, true);

				//気力分の千分値を加算
				QuestResData.resumeBattle.meikyoNum += (_breakDrainNum / 100f);

				//明鏡の徒輪数取得
				int _recoveryNum = 1;
				// _recoveryNum is still 1 here, so a drain of 100 or more returns before any
				// meikyo state is set.
				if (_breakDrainNum * _recoveryNum >= 100f)    //100%以上で強制終了
				{
					return;
				}
				GameResData.StateEffect _meikyoData = AbilityStateController.GetActiveAbilityData(true, Define.eAbilityEffectType.meikyo);
				if (_meikyoData != null)
				{
					// The ring count becomes the active meikyo count plus one, capped at 10. For
					// example, an active count of 9 gives 10, and 12 also gives 10.
					_recoveryNum = _meikyoData.count + 1;
				}

				//明鏡の徒輪の輪の数がMAX数を超えないようにする
				if (_recoveryNum > 10)
				{
					_recoveryNum = 10;
				}
				SetMeikyoState(_recoveryNum);
				break;

			//ゲージ回復
			case "GaugeRecvery":
				// Adds back all the gauge banked by GaugeDrain and resets the bank to 0, so it is
				// paid out only once.
				AddGaugeSimple(QuestResData.resumeBattle.meikyoNum);
				QuestResData.resumeBattle.meikyoNum = 0;
				break;

			//プレミアムゲージMAX
			case "PremiumGaugeUpAll":
				// Halves the character's current HP with integer division, keeping at least 1. For
				// example, 7 becomes 3, and 1 becomes 0 and then 1. The party's premium gauges
				// then rise by param0.
				int _maxHp = HpController.GetNowHp() / 2;
				if (_maxHp <= 0)
				{
					_maxHp = 1;
				}
				HpController.SetHp(_maxHp);
				int _addGaugeAll = GameResData.player[mId].premiumData.param0;
				gobjPlayerController.GetComponent<PlayerCharaController>().AddPremiumGaugeAll(mId, _addGaugeAll);
				break;

			// 足音発生時
			case "AllDown":
				// リミットカットエフェクト
				if (mIsPlayPremiumSkill)
				{
					// Premium skills only trigger AllDown. Otherwise AllDown runs and, when the
					// skill's param6 is 1, 100 break gauge is also spent unless guardianDeity is
					// active.
					gobjPlayerController.GetComponent<PlayerCharaController>().AllDown(false);
				}
				else
				{
					// スキルエフェクト発生時に属性アシストゲージを消費する
					// ただしガーディアンディーティー効果中は防ぐ
					bool _assistDown = GameResData.player[mId].skillData.param6 == 1;
					gobjPlayerController.GetComponent<PlayerCharaController>().AllDown(false);
					if (_assistDown)
					{
						if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity))
						{
							break;
						}
						BreakGauge.GaugeDown(100, false);
					}
				}
				break;

			//スキル対象切り替え
			case "NextTarget":
				// If no new target can be chosen, both the attack target and slot 1 fall back to
				// the first skill target, and no ability damage is computed.
				if (!SetTarget())
				{
					//対象が居なくなったので元に戻す
					gobjTargetObject = gobjSkillTarget[0];
					gobjSkillTarget[1] = gobjSkillTarget[0];
					gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
					break;
				}

				// The ability result is written into damage slot 1 and skill target slot 1.
				int _setTagetId = 1;
				GameResData.CharaAbilityData _abiData = new GameResData.CharaAbilityData();
				GameResData.CharaAbilityData _targetData = new GameResData.CharaAbilityData();

				//魔石アビリティの参照先変更
				if (mSkillMemento == -1)
				{
					// With no skill memento, the premium ability flag reads entry 1; otherwise the
					// quest memento entry is read. A skill memento that isn't set falls back to
					// the quest memento.
					if (mIsPremAbility) { _memento_id = 1; }
					_targetData = GameResData.player[mId].abilityData[_memento_id];
				}
				else
				{
					if (!GameResData.player[mId].abilityData[mSkillMemento].isSet)
					{
						_targetData = GameResData.player[mId].abilityData[_memento_id].Clone();
					}
					else
					{
						_targetData = GameResData.player[mId].abilityData[mSkillMemento].Clone();
					}
				}
				// The calculation works on a copy made with Clone, with its data cloned
				// separately. isReflection and attackType are then edited on that copy.
				_abiData = _targetData.Clone();
				_abiData.data = _targetData.data.Clone();

				//アビリティ攻撃の場合はリアクションコードを送信
				_attackData.abiId = _abiData.data.masterId;

				//リフレクトの確認
				mIsReflection = false;
				// A reflected ability is turned back on this character. No damage is applied to
				// the enemy and no counter check runs.
				if (gobjTargetObject.GetComponent<Enemy>().IsReflection(0, (int)_abiData.data.sorceryType, false, true))
				{
					gobjTargetObject = gameObject;
					gobjSkillTarget[1] = gameObject;
					gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
					mIsReflection = true;
					_abiData.data.isReflection = true;
				}
				gobjSkillTarget[_setTagetId] = gobjTargetObject;

				//プレミアムスキル：アビリティ攻撃中フラグを立てる
				mIsRfAbility = true;

				// Defaults to a full 100, giving a factor of 1.0. Otherwise the pre-break gauge
				// amount is used, so 60 gives 0.6.
				float _attrGauge = 100f;
				if (gobjBreakGauge != null)
				{
					_attrGauge = gobjBreakGauge.GetComponent<BreakGauge>().GetBreakNum(false); //ブレイク前のゲージ量
				}

				// ダメージ計算
				mNowAttackType = _abiData.data.effectArea;
				mIsPoison = _abiData.data.effectType == Define.eAbilityEffectType.poison;
				if (mIsPremAbility)
				{
					_abiData.data.attackType = Define.eAbilityAttackType.premBlack;
				}

				DamageController.DamageData dmgAbi = DamageController.CalcAbilityValue(_abiData, gameObject, gobjTargetObject, _attrGauge / 100f);
				int _abilityRate = BattleCommon.GetAuraRate(_abiData.data.id, mId); //アビリティダメージ倍率取得
				float _abilityRatePer = _abilityRate / 100.0f;
				// Scaled by the aura rate percentage and truncated. For example, 2000 damage at
				// rate 150 gives 3000.
				mDamageParam[_setTagetId].damage = (int)(dmgAbi.damageNum * _abilityRatePer);

				//白魔法属性の魔力強化
				if (_abiData.data.sorceryType == Define.eSorceryType.white)
				{
					// White sorcery is multiplied again by GetWhiteMagicUp. For example, 3000 with
					// a factor of 1.2 becomes 3600.
					float _upper = GetWhiteMagicUp();

					mDamageParam[_setTagetId].damage = (int)((float)mDamageParam[_setTagetId].damage * _upper);
				}
				mDamageParam[_setTagetId].isCritical = false;
				mDamageParam[_setTagetId].type = dmgAbi.param;

				//ダメージ確定
				bool _setAbiDamage = !mIsReflection && dmgAbi.isDamage;
				if (_setAbiDamage)
				{
					//ダメージ確定
					int _abiDamageSum = gobjTargetObject.GetComponent<Enemy>().SetDamageFast((int)mDamageParam[_setTagetId].damage, _attackData, mDamageParam[_setTagetId].type);

					//エクストラスキル用ターン数値記録
					QuestResData.exaTurnData.magical_damage += _abiDamageSum;
				}

				//被ダメカウンター判定
				if (!mIsReflection && _abiData.data.counter == 1)
				{
					//対象のカウンター判定
					gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.Ability, _attackData);

					//追加行動権利があったら追加行動を行う
					BattleCommon.StartBattleController();
				}
				//マルチプレイ通信対応
				if (GameResData.questData.isMulti)
				{
					// In multiplayer, slot 1's computed value is sent as hate damage to all
					// players. This happens even when the block above applied no damage.
					PffMultiPlay.PffmpManager ppm = PffMultiPlay.PffmpManager.GetPffmpManager();
					ppm.AddHateDamage(ppm.myPlayerID, new int[] { (int)mDamageParam[_setTagetId].damage }, PhotonTargets.All);
				}
				break;
			
			//スキル対象切り替え
			case "SetTarget":
				// The enemy list is fetched once and kept for later SetTarget messages.
				if (gobjEnemyObjects == null)
				{
					gobjEnemyObjects = BattleCommon.GetEnemyObjects();
				}
				mIsMultiTarget = true;
				// The multi-target flag is raised before this range check. An index at or past the
				// enemy count then leaves without assigning a target.
				if (gobjEnemyObjects.Length <= data.num)
				{
					break;
				}
				mTagCnt = data.num;
				gobjSkillTarget[mTagCnt] = gobjEnemyObjects[data.num];

				//プレミアムスキル効果時
				if (mIsPlayPremiumSkill)
				{
					// For these jobs, the multi-target premium damage step is skipped here.
					if (GameResData.player[mId].jobId == 66) //奥義一閃、魔剣一閃、魔王一閃はここに来てはいけない
					{
						break;
					}
					else if (GameResData.player[mId].jobId == 44) //ミザサンはここに来てはいけない
					{
						break;
					}
					else if (GameResData.player[mId].jobId == 318) //シュクレーはここに来てはいけない
					{
						break;
					}
					else if (GameResData.player[mId].jobId == 285) //ヴィクトは東国の炎が描かれていて見えない
					{
						break;
					}
					else
					{
						if (mIsDamageSkip == false)
						{
							// The damage is computed into slot 0 and then moved into the target's
							// slot. Slot 0's previous damage and type are put back, but only for
							// indexes above 0, so index 0 keeps the new result.
							float _backupDamage = mDamageParam[0].damage;
							DamageController.eDamageResultType _backupResult = mDamageParam[0].type;

							//単体法撃の追加攻撃ダメージ処理
							SetPremiumSkillDamage(0, gobjSkillTarget[mTagCnt]);

							//ダメージとダメージ判定を対象に渡して代入を確実にする
							if (mTagCnt > 0)
							{
								mDamageParam[mTagCnt].damage = mDamageParam[0].damage;
								mDamageParam[mTagCnt].type = mDamageParam[0].type;
								mDamageParam[0].damage = _backupDamage;
								mDamageParam[0].type = _backupResult;
							}
						}
					}
				}
				break;

			//スキル対象切り替え（範囲のみ、全体は毎回取得）
			case "RandomTarget":		//ランダムターゲット

				//スキル所持者数の取得
				GameObject[] _targets = BattleCommon.GetEnemyObjects();
				// Without an enemy list, nothing changes, not even the multi-target flag.
				if (_targets == null)
				{
					break;
				}
				mIsMultiTarget = true;
				mTagCnt = data.num;
				// The same modulo-9 reduction as DamageSetId, so 13 maps to slot 4.
				while (mTagCnt >= 9) { mTagCnt -= 9; }
				gobjSkillTarget[mTagCnt] = gameObject.GetComponent<BattleCharaCommon>().GetTargetObject();

				//魔女式：対象が設定されていれば特殊ダメージでオーバーライド
				if (GameResData.player[mId].jobId == 68)
				{
					//何もしない
					break;
				}

				//遊撃兵：コメット玉発射時にターゲットを決定する
				Utility.Log("RandomTarget : " + gobjSkillTarget[mTagCnt].GetComponent<Enemy>().GetId());
				// Ability-cut play fires a comet projectile at the slot's target and copies slot
				// 0's damage, type and critical into that slot.
				if (mIsCaPlay)
				{
					//カウント分発射する
					SetSkillMagicDamage(Define.eSkill.s044_Comet, Define.eAbilityAttackType.skillComet, gobjSkillTarget[mTagCnt]);

					// プレミアムスキルで殲滅可能かどうかの判定(イザヤ・ネオ・ゾーンセイバーのみ2回ヒットだが、問題なし)
					if (gobjTargetObject == null)
					{
						gobjTargetObject = gobjSkillTarget[mTagCnt];
					}

					//ダメージとダメージ判定を対象に渡す
					mDamageParam[mTagCnt].damage = mDamageParam[0].damage;
					mDamageParam[mTagCnt].type = mDamageParam[0].type;
					mDamageParam[mTagCnt].isCritical = mDamageParam[0].isCritical;
				}
				else
				{
					if (mIsSkillAct)
					{
						// During a skill, a fresh target is chosen for each hit. If none remains,
						// the message stops here.
						SetTarget(null, true);

						// ターゲットが居ない can't出るのでリターン
						if (gobjTargetObject == null)
						{
							break;
						}
						gobjSkillTarget[mTagCnt] = gobjTargetObject;
						GameResData.CharaStatus _status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();

						//装備武器の属性加え
						int _flyRate = GameResData.player[mId].flyBonus;
						// A weapon with negative attrFly gets its fly bonus raised by 1 only for
						// this calculation. skillAttrFly is set on the status around
						// SetSkillNormalDamage and then cleared.
						if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
						{
							SetFlyBonus(GameResData.player[mId].flyBonus + 1);
						}
						_status.skillAttrFly = true;
						gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(_status);
						SetSkillNormalDamage(mTagCnt, false, true, true);
						if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
						{
							SetFlyBonus(_flyRate);
							_status.flyBonus = _flyRate;
						}
						_status.skillAttrFly = false;
						gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(_status);
						// A critical hit on any slot marks the whole attack as critical.
						if (mDamageParam[mTagCnt].isCritical)
						{
							mIsCritical = true;
						}
					}
					else
					{
						// Same backup pattern as SetTarget, except the critical flag is saved in
						// place of the result type. Slot 0 is restored only for indexes other than
						// 0.
						float _backupDamage = mDamageParam[0].damage;
						bool _backupCritical = mDamageParam[0].isCritical;

						//単体法撃の追加攻撃ダメージ処理
						SetPremiumSkillDamage(0, gobjSkillTarget[mTagCnt]);

						//ダメージとダメージ判定を対象に渡して代入を確実にする
						mDamageParam[mTagCnt].damage = mDamageParam[0].damage;
						mDamageParam[mTagCnt].type = mDamageParam[0].type;
						mDamageParam[mTagCnt].isCritical = mDamageParam[0].isCritical;

						//ダメージ状態を元に戻す
						if (mTagCnt != 0)
						{
							mDamageParam[0].damage = _backupDamage;
							mDamageParam[0].isCritical = _backupCritical;
						}
					}
				}
				break;

			//予算の問題により魔女式のみ使用可能
			case "RandomHitEffect":
				int _hitRate = 0;

				int _playerCid = GameResData.player[mId].cid;
				int _cnt = 0;
				// Walks the integer keys from 0, skipping missing ones and counting the entries it
				// passes, until the player's cid matches. If nothing matches, the hit rate stays
				// 0.
				for (int j = 0; _cnt < MasterData.UnitPremiumSkill.Count; j++)
				{
					if (!MasterData.UnitPremiumSkill.ContainsKey(j)) { continue; }
					m_unit_premium_skill _skillState = MasterData.UnitPremiumSkill[j];
					if (_skillState.Cid == _playerCid)
					{
						_hitRate = _skillState.Rate;
						break;
					}
					_cnt++;
				}

				//ミス・属性エフェクトの決定
				mAttackCnt++;
				Vector3 _createPos = gobjTargetObject.GetComponent<BattleCharaCommon>().GetTranslate();
				gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);
				// A stored roll below the hit rate plays the hit effect at the target. For
				// example, rate 40 with roll 25 hits, while roll 60 misses.
				if (QuestResData.resumeBattle.premSkillRandomAll[mId][mAttackCnt] < _hitRate)
				{
					//属性攻撃（量に応じてＳＥ変動？）
					gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "Abi_Prem_3581_Hit_Control", _createPos, Vector3.zero, false, false, false);
				}
				else
				{
					//同時ループ分も確率に応じてミス数を増減する
					int _rand = Random.Range(0, 4);
					// Random.Range with int arguments excludes the upper bound, so a miss is drawn
					// 96 units to the right, left, up or down.
					switch (_rand)
					{
						case 0:
							_createPos.x += 96.0f;
							break;
						case 1:
							_createPos.x -= 96.0f;
							break;
						case 2:
							_createPos.y += 96.0f;
							break;
						case 3:
							_createPos.y -= 96.0f;
							break;
					}
					gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, "Abi_Prem_3581_Miss01_Control", _createPos, Vector3.zero, false, false, false);
				}
				// Re-rolls 0 to 99 for the next message that uses this index.
				QuestResData.resumeBattle.premSkillRandomAll[mId][mAttackCnt] = Random.Range(0, 100);
				break;

			case "SetMiss":
				gobjTargetObject.GetComponent<Enemy>().SetMiss();
				break;

			// 3：威嚇（サウンドウェーブ） 1000 無効時 500
			case "SoundWave":
				// The same chance and turn values are applied as damage-down, def-cut and
				// mdef-cut. Note the argument order: param2 goes second and param1 third.
				int _chance = GameResData.player[mId].premiumData.param1;
				int _turn = GameResData.player[mId].premiumData.param2;
				SetTargetParamDown(EnemyDebuffIcon.eType.DamageDown, _turn, _chance);
				SetTargetParamDown(EnemyDebuffIcon.eType.DefCut, _turn, _chance);
				SetTargetParamDown(EnemyDebuffIcon.eType.MdefCut, _turn, _chance);
				break;

			// 4：漆黒（スキル：闇）1000 無効時のスキルダメージ解除は別実装
			case "Darkness":
				int _chDrk = GameResData.player[mId].premiumData.param1;
				int _sinceDrk = GameResData.player[mId].premiumData.param2;
				gobjTargetObject.GetComponent<Enemy>().SetDarknessBuff(_chDrk, _sinceDrk);
				break;

			// 5：デバフ3種ランダム（雲隠れ） 10% スキル・魔法ブレイク 90%沈黙
			case "SetRandomDebuff":
				int _debuffRate = GameResData.player[mId].premiumData.param0;
				int _stunRate = GameResData.player[mId].premiumData.param1;
				// Reads the roll stored 5 places past the attack counter. A roll below param0
				// applies darkness with param1 and param2; otherwise silence is set with param1.
				// The roll is then re-drawn.
				if (QuestResData.resumeBattle.premSkillRandomAll[mId][mAttackCnt + 5] < _debuffRate)
				{
					int _stunTurn = GameResData.player[mId].premiumData.param2;
					gobjTargetObject.GetComponent<Enemy>().SetDarknessBuff(_stunRate, _stunTurn);
				}
				else
				{
					gobjTargetObject.GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Silence, _stunRate);
				}
				QuestResData.resumeBattle.premSkillRandomAll[mId][mAttackCnt + 5] = Random.Range(0, 100);
				break;

			// 補助魔法ブレイク
			case "RementoBreak":
				// Adds 100 skill gauge only when no break is already active.
				if (!BreakGauge.IsBreakActive(true))
				{
					BreakGauge.AddSkillGauge(100);
				}
				break;

			//0：与ダメージ軽減
			case "GivnDamageDown":
				// This and the next six debuff cases do nothing unless a premium skill is playing.
				if (mIsPlayPremiumSkill)
				{
					int _chanceDown = GameResData.player[mId].premiumData.param0;
					int _sinceDown = GameResData.player[mId].premiumData.param1;
					SetTargetParamDown(EnemyDebuffIcon.eType.DamageDown, _chanceDown, _sinceDown);
				}
				break;

			//1：攻撃力低下
			case "AttackDown":
				if (mIsPlayPremiumSkill)
				{
					int _chanceAtkDown = GameResData.player[mId].premiumData.param0;
					int _sinceAtkDown = GameResData.player[mId].premiumData.param1;
					SetTargetParamDown(EnemyDebuffIcon.eType.AtkDown, _chanceAtkDown, _sinceAtkDown);
				}
				break;

			//2：防御力ダウン
			case "DefenceErase":
				if (mIsPlayPremiumSkill)
				{
					int _sinceDefDown = GameResData.player[mId].premiumData.param1;
					// The erase debuffs pass 0 as the chance and only the param1 duration.
					SetTargetParamDown(EnemyDebuffIcon.eType.DefErase, 0, _sinceDefDown);
				}
				break;

			//3：魔法防御力低下
			case "MagicDefenceErase":
				if (mIsPlayPremiumSkill)
				{
					int _sinceMdefDown = GameResData.player[mId].premiumData.param1;
					SetTargetParamDown(EnemyDebuffIcon.eType.MdefErase, 0, _sinceMdefDown);
				}
				break;

			//4：防御力ダウンシールド付き
			case "DefenceCut":
				if (mIsPlayPremiumSkill)
				{
					int _sinceDefDown = GameResData.player[mId].premiumData.param1;
					int _chanceDefDown = GameResData.player[mId].premiumData.param0;
					SetTargetParamDown(EnemyDebuffIcon.eType.DefCut, _chanceDefDown, _sinceDefDown);
				}
				break;

			//5：魔法防御力ダウンシールド付き
			case "MagicDefenceCut":
				if (mIsPlayPremiumSkill)
				{
					int _sinceMdefDown = GameResData.player[mId].premiumData.param1;
					int _chanceMdefDown = GameResData.player[mId].premiumData.param0;
					SetTargetParamDown(EnemyDebuffIcon.eType.MdefCut, _chanceMdefDown, _sinceMdefDown);
				}
				break;

			//6：防御力と魔法防御力ダウン
			case "BothDefenceErase":
				if (mIsPlayPremiumSkill)
				{
					int _sinceDefMdefDown = GameResData.player[mId].premiumData.param1;
					SetTargetParamDown(EnemyDebuffIcon.eType.DefErase, 0, _sinceDefMdefDown);
					SetTargetParamDown(EnemyDebuffIcon.eType.MdefErase, 0, _sinceDefMdefDown);
				}
				break;

			//被魔法ダメージ数値UP
			case "ReceiveMagicUp":
				// The blue-magic master entry for mJobSkillType supplies both the debuff value and
				// its turn count.
				m_unit_job_skill_bluemagic _state = MasterData.UnitJobSkillBlueMagicData[mJobSkillType];
				mTagDebuffId = 0;	//スキルを参照先にするので0固定
				SetTargetParamDown(EnemyDebuffIcon.eType.ReceiveMagicUp, _state.Param, _state.Turn);
				break;

			//被物理ダメージ数値UP
			case "ReceivePhysicalUp":
				m_unit_job_skill_bluemagic _bluestate = MasterData.UnitJobSkillBlueMagicData[mJobSkillType];
				mTagDebuffId = 0;	//スキルを参照先にするので0固定
				SetTargetParamDown(EnemyDebuffIcon.eType.ReceivePhysicalUp, _bluestate.Param, _bluestate.Turn);
				break;

			//即死エフェクトの決定
			case "TargetDeathCheck":
				// Instant death never triggers in extra-skill quests.
				if (GameResData.questData.isExa)
				{
					break;
				}
				int _premRate = mPremDeathRate;
				// Single-target attacks compare stored roll 0 with the premium death rate. For
				// example, rate 30 with roll 17 kills, and roll 45 does not.
				if (mNowAttackType == 0)
				{
					int _randomNum = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
					if (_randomNum < _premRate)
					{
						gobjTargetObject.GetComponentInChildren<Enemy>().SetDeathFast();
						gobjTargetObject.GetComponent<Enemy>().SetDeath();
					}
					QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
				}
				else
				{
					GameObject[] _deathTargets = BattleCommon.GetEnemyObjects();
					if (_deathTargets != null)
					{
						// Area attacks test each enemy against its own stored roll at the same
						// index and re-roll every one.
						for (int i = 0; i < _deathTargets.Length; i++)
						{
							int _addRate = QuestResData.resumeBattle.premSkillRandomAll[mId][i];
							if (_addRate < _premRate)
							{
								_deathTargets[i].GetComponentInChildren<Enemy>().SetDeathFast();
								_deathTargets[i].GetComponentInChildren<Enemy>().SetDeath();
							}
							QuestResData.resumeBattle.premSkillRandomAll[mId][i] = Random.Range(0, 100);
						}
					}
				}
				break;

			//必ず当たる即死
			case "OverDeathAll":
				// In extra-skill quests every enemy simply misses.
				GameObject[] _overDeathTargets = BattleCommon.GetEnemyObjects();
				for (int i = 0; i < _overDeathTargets.Length; i++)
				{
					//エクストラスキル中はターゲットのみミス
					if (GameResData.questData.isExa)
					{
						_overDeathTargets[i].GetComponentInChildren<Enemy>().SetMiss();
						continue;
					}

					//HPチェック
					if (_overDeathTargets[i].GetComponentInChildren<Enemy>().GetHpRate() == 1.0f)
					{
						if (_overDeathTargets[i].GetComponentInChildren<Enemy>().SetDeathFast())
						{
							_overDeathTargets[i].GetComponentInChildren<Enemy>().SetDeath();
						}
						else
						{
							_overDeathTargets[i].GetComponentInChildren<Enemy>().SetMiss();
						}
					}
					else
					{
						_overDeathTargets[i].GetComponentInChildren<Enemy>().SetMiss();
					}
				}
				// Sets the premium counter to 1 once the sweep is done.
				QuestResData.resumeBattle.premCount[mId] = 1;
				break;

			//回復ダウン（回復魔法効果ダウン、被回復効果以外使用しない）
			case "RecoveryEffectDown":
				int _recDownPer = GameResData.player[mId].premiumData.param0;
				int _recDownTurn = GameResData.player[mId].premiumData.param1;
				SetTargetParamDown(EnemyDebuffIcon.eType.HealDown, _recDownPer, _recDownTurn);
				break;

			//歌う
			case "Sing":
				//ファーストスペル、エンジェルハンド専用
				AddSingState(true, _jobId);
				break;

			//アビリティＣＰチャージ（デッドリーデーモン専用）
			case "ChargeAbility":
				// Only premium skills charge anything. A non-premium call passes 0 to
				// ChargeAbilityPointAll.
				int _chargeNum = 0;
				if (mIsPlayPremiumSkill)
				{
					_chargeNum = GameResData.player[mId].premiumData.param2;
				}
				gobjPlayerController.GetComponent<PlayerCharaController>().ChargeAbilityPointAll(mId, _chargeNum);

				break;

			//アビリティＣＰ増加（単体）
			case "ChargeAbilityOne":
				int _chargeNumOne = 0;

				//アビリティ増加数の表示を中央に移動するよう試行変更
				Define.eSorceryType _facility = Define.eSorceryType.none;
				// The charge number is shown at a fixed default position unless job 37 moves it
				// below.
				gobjAbilityCharge.transform.localPosition = new Vector3(
					230.0f,
					280.0f,
					-5.0f);
				//2種
				if (_jobId == 37)
				{
					int _memoriaId = GameResData.player[mId].premiumData.master_id;
					m_unit_premium_skill _premState = MasterData.UnitPremiumSkill[_memoriaId];
					// This job's charge amount comes from the premium master entry's DamageArea
					// field.
					_chargeNumOne = _premState.DamageArea;
					Vector3 _charaPos = Vector3.zero;
					// When mPremiumSkillState is 6, the label sits at the shared centre position;
					// otherwise it sits at this character's default slot. Either way it is offset
					// by 48 and 64.
					if (mPremiumSkillState == 6)
					{
						_charaPos.x = PlayerCharaController.charaCenterPos[0] + 48.0f;
						_charaPos.y = PlayerCharaController.charaCenterPos[1] + 64.0f;
					}
					else
					{
						_charaPos.x = PlayerCharaController.charaDefaultPos[mId, 0] + 48.0f;
						_charaPos.y = PlayerCharaController.charaDefaultPos[mId, 1] + 64.0f;
					}
					_charaPos.z = -5.0f;
					gobjAbilityCharge.transform.localPosition = _charaPos;
				}

				//ナンバー9のみ
				if (_jobId == 359)
				{
					// This job charges the full amount given by GetAbilityFullCharge and marks the
					// summon type.
					_facility = Define.eSorceryType.summon;
					_chargeNumOne = GetAbilityFullCharge(true, true, true);
				}
				// Jobs other than 37 and 359 reach this with a charge of 0.
				gobjPlayerController.GetComponent<PlayerCharaController>().UpdateCaPoint(_chargeNumOne, mId, true, _facility);

				//アビリティ増加数の表示を復活
				gobjAbilityCharge.SetActive(true);
				// The label is reshown in the default colour with the charged number, and its
				// recovery animation plays.
				gobjAbilityCharge.GetComponentInChildren<UILabel>().color = defaultAbiColor;
				gobjAbilityCharge.GetComponentInChildren<UILabel>().text = _chargeNumOne.ToString();
				gobjAbilityCharge.GetComponentInChildren<UILabel>().GetComponent<Animation>().Play("ChargeRecoveryNumber");
				break;

			//敵キャラのアビ使用回数依存でプレミアムスキルの数値で参照先変更
			case "AbilityChargeUp":

				//敵キャラ取得
				int _abiCount = gobjTargetObject.GetComponent<Enemy>().GetAbilityChargeCount();
				int _chargeUpNum = 0;
				// Enemies with 0 or 1 ability charges use param0, 2 uses param1, and any other
				// count uses param2.
				switch (_abiCount)
				{
					case 0: case 1:
						_chargeUpNum = GameResData.player[mId].premiumData.param0;
						break;
					case 2:
						_chargeUpNum = GameResData.player[mId].premiumData.param1;
						break;
					default:
						_chargeUpNum = GameResData.player[mId].premiumData.param2;
						break;
				}

				//敵の数だけ増加数をかけてＣＰを回復（現在はターゲット１体のみで全体参照する仕様になってるので単発で処理）
				//全対象（基本は一人）にインストールされている各種増加数を取得
				GetAbilityRateCharge(_chargeUpNum, true, false);

				//パーティ全体のＣＰを減らす（０を渡して変動数値表示を０にしていおく）
				gobjPlayerController.GetComponent<PlayerCharaController>().UpdateCaPoint(0, mId, true);

				break;
			
			// 対象を画面外へ飛ばす
			case "TargetMoveTrans":
				// data.point holds the move destination and data.num is passed as the first
				// argument of the move.
				Vector2 _point = new Vector2(data.point.x, data.point.y);
				gobjTargetObject.GetComponent<Enemy>().SetMoveAction(data.num, _point);
				break;
			
			// 対象を画面外へ飛ばす(全体)
			case "TargetMoveTransAll":
				GameObject[] _enemies = BattleCommon.GetEnemyObjects();
				// Every enemy gets the same move, with the same destination and argument.
				foreach (GameObject _go in _enemies)
				{
					Vector2 _pos = new Vector2(data.point.x, data.point.y);
					_go.GetComponent<Enemy>().SetMoveAction(data.num, _pos);
				}
				break;
			
			// マイティーガード
			case "MightyGuard":
				eff_type = Define.eAbilityEffectType.mightyGuard;
				goto case "PremParamUp";

			//パーティ全体の能力値を  +サンダガ(vs雷)が強くなる
			case "PartyAllParamUp":
				eff_type = Define.eAbilityEffectType.seiki;
				// mPremMsgCnt goes into the state call and is then reset, so counts built up by
				// SetMsgWindow begin from 0 again.
				SetPremiumAbilityState(
					eff_type, 
					GameResData.player[mId].premiumData.param0,
					GameResData.player[mId].premiumData.param1,
					0,
					false, -1, mPremMsgCnt);
				mPremMsgCnt = 0;
				break;
			
			//物理防御、精神防御アップ
			case "DefMdefUp":
				// Job 86 sets the synchro-drive buff and every other job sets the angelo search.
				if (_jobId == 86)
				{
					SetSynchroDriveBuff();
				}else{
					SetAngeloSearch();
				}
				break;
			
			// ブリンク16
			case "EvasionUpAll":
				eff_type = Define.eAbilityEffectType.blink16;
				goto case "PremParamUp";

			// エン・ファイア
			case "EnFire":
				eff_type = Define.eAbilityEffectType.enFire;
				goto case "PremParamUp";

			// エン・ウォーター
			case "EnWater":
				eff_type = Define.eAbilityEffectType.enWater;
				goto case "PremParamUp";

			// 不在時に行動を軽減
			case "SafetyGuard":
				// Uses premium param2, not param0, as the first value.
				SetPremiumAbilityState(
					Define.eAbilityEffectType.safetyGuard,
					GameResData.player[mId].premiumData.param2,
					GameResData.player[mId].premiumData.param1);
				break;
			// 守護仙聖
			case "GuardianDeity":
				eff_type = Define.eAbilityEffectType.guardianDeity;
				// 不在時効果（ターン終了で消える）
				QuestResData.resumeBattle.premCount[mId] = 1;
				GameResData.player[mId].premiumData.isHide = true;
				goto case "PremParamUp";
			// 夜想曲
			case "Nocturne":
				SetDebuffState(Define.eStateEffectId.noctune, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				break;
			case "HelpOfFairy":
				// ヘルプオブフェアリー
				SetDebuffState(Define.eStateEffectId.helpOfFairy, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				break;
			// バトル背景変化
			case "ChangeBg":
				// The premium background change is skipped in extra-skill quests.
				if(GameResData.questData.isExa == false){
					BattleBgController.ChangeBgPremium();
				}
				break;
			// バトル背景を戻す
			case "ReturnBg":
				if (mIsPlayPremiumSkill)
				{
					// Checks whether the nocturne has ended only while a premium skill is playing.
					NocturneEndCheck();
				}
				break;
			// マザーシップ効果（地属性付与）
			case "ElementFireAddParty":
				// Each party element grant clears a conflicting or repeated state first and then
				// stores the element code. Fire stores 0, dark 7 and saint 5.
				AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.darkAddParty, true);
				QuestResData.partyBonus.addElement = 0;
				eff_type = Define.eAbilityEffectType.fireAddParty;
				goto case "PremParamUp";
			
			// マザーシップ効果（闇属性付与）
			case "ElementDarkAddParty":
				AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.fireAddParty, true);
				QuestResData.partyBonus.addElement = 7;
				eff_type = Define.eAbilityEffectType.darkAddParty;
				goto case "PremParamUp";
			
			// マザーシップ効果（光属性付与）
			case "ElementSaintAddParty":
				AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.saintAddParty, true);
				QuestResData.partyBonus.addElement = 5;
				eff_type = Define.eAbilityEffectType.saintAddParty;
				goto case "PremParamUp";
			
			// コメット押下後上昇率アップ
			case "PartyCometUp":
				// Any active cometUp state is cleared before it is applied again.
				AbilityStateController.ResetPremiumState(Define.eAbilityEffectType.cometUp, true);
				eff_type = Define.eAbilityEffectType.cometUp;
				goto case "PremParamUp";
			
			case "ElementFireDown":
				// The ShootOverlaid skill outside premium rolls 0 to 99 against a border chosen by
				// the overlaid count: param3 for 0, param4 for 1 and param5 for 2 or more. For
				// example, count 1, param4 40 and roll 25 give a fire weakness and a flame effect.
				if (GameResData.player[mId].skillData.id == Define.eSkill.s041_ShootOverlaid && !mIsPlayPremiumSkill)
				{
					//すくいあげる時のみダメージUPを付与する
					int _skillRand = Random.Range(0, 100);
					int _debuffCnt = gobjTargetObject.GetComponent<Enemy>().GetShootOverlaidNum();
					int _borderRate = GameResData.player[mId].skillData.param3;
					if (_debuffCnt == 1)
					{
						_borderRate = GameResData.player[mId].skillData.param4;
					}
					else if (_debuffCnt >= 2)
					{
						_borderRate = GameResData.player[mId].skillData.param5;
					}
					if (_skillRand < _borderRate)
					{
						gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.fire);
						gobjJobSkill.GetComponent<JobSkillController>().Set(41, "Abi_Com_041_Flame_Control", gobjTargetObject.transform.localPosition, Vector3.zero);
					}
				}
				else
				{
					// Everywhere else, a single-target attack gives only the current target a fire
					// weakness, and an area attack gives it to every enemy in the list.
					if (mNowAttackType == 0)
					{
						gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.fire);
					}
					else
					{
						GameObject[] _fireTargets = BattleCommon.GetEnemyObjects(true);
						if (_fireTargets == null)
						{
							break;
						}
						foreach (GameObject _go in _fireTargets)
						{
							_go.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.fire);
						}
					}
				}
				break;
			
			case "ElementIceDown":
				// Ice and thunder weakness only ever apply to the current target.
				gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.ice);
				break;
			
			case "ElementThunderDown":
				gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.thunder);
				break;
			
			case "ElementEarthDown":
				if (mNowAttackType == 0)
				{
					gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.earth);
				}
				else
				{
					GameObject[] _earthTargets = BattleCommon.GetEnemyObjects(true);
					if (_earthTargets == null)
					{
						break;
					}
					foreach (GameObject _go in _earthTargets)
					{
						_go.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.earth);
					}
				}
				break;
			
			case "ElementSaintDown":
				if (mNowAttackType == 0)
				{
				}
				else
				{
					// Saint and dark weakness are applied only on area attacks. Single-target
					// attacks change nothing.
					GameObject[] _saintTargets = BattleCommon.GetEnemyObjects(true);
					if (_saintTargets == null)
					{
						break;
					}
					foreach (GameObject _go in _saintTargets)
					{
						_go.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.saint);
					}
				}
				break;
			
			case "ElementDarkDown":
				if (mNowAttackType == 0)
				{
				}
				else
				{
					GameObject[] _darkTargets = BattleCommon.GetEnemyObjects(true);
					if (_darkTargets == null)
					{
						break;
					}
					foreach (GameObject _go in _darkTargets)
					{
						_go.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.dark);
					}
				}
				break;
			
			case "ElementFlyAdd":
				int _borderFlyOne = GameResData.player[mId].premiumData.param1;
				// Flying is added through the max attribute, with the border taken from premium
				// param1.
				gobjTargetObject.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.max, 1, 1, _borderFlyOne);
				break;
			
			case "ElementFlyUpOne":
				// Applies the massive-anchor state with param1 and param0, then the premium fly
				// buff.
				SetDebuffState(Define.eStateEffectId.massiveAnchor, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetPremFlyBuff(true);
				break;
			
			case "ElementFlyAddAll":
				GameObject[] _flyTargets = BattleCommon.GetEnemyObjects(true);
				if (_flyTargets == null)
				{
					break;
				}
				int _borderFly = GameResData.player[mId].premiumData.param1;
				foreach (GameObject _go in _flyTargets)
				{
					_go.GetComponent<Enemy>().SetWeakElementInit(Define.eCharaAttr.max, 1, 1, _borderFly);
				}
				break;
			
			case "ElementSaintUpParty":
				eff_type = Define.eAbilityEffectType.saintUpParty;
				goto case "PremParamUp";
			
			case "ElementIceUpOne":
				// The number of ice-attribute weapons picks the premium value, which becomes this
				// state's rate.
				int _weponNumIce = GetElementWeaponNum(
					Define.eCharaAttr.ice);
				int _iceRate = (int)GetPremiumSkillNumData(_weponNumIce);
				SetDebuffState(Define.eStateEffectId.elementIceUpOne, GameResData.player[mId].premiumData.param1, _iceRate, 0, 0);
				break;
			
			case "ElementEarthUpOne":
				int _weponNumEarth = GetElementWeaponNum(
					Define.eCharaAttr.earth);
				int _earthRate = (int)GetPremiumSkillNumData(_weponNumEarth);
				SetDebuffState(Define.eStateEffectId.elementEarthUpOne, GameResData.player[mId].premiumData.param1, _earthRate, 0, 0);
				break;
			
			case "FlyDownEraseOne":
				SetDebuffState(Define.eStateEffectId.dolphine, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetDolphinBuff();
				break;
			
			case "CriticalDownAdd":
				int _borderCriticalOne = GameResData.player[mId].premiumData.param1;
				// Critical-down goes to the current target on single-target attacks and to every
				// listed enemy on area attacks, with param1 as the value.
				if (mNowAttackType == 0)
				{
					SetTargetParamDown(EnemyDebuffIcon.eType.Critical, 0, _borderCriticalOne);
				}
				else
				{
					GameObject[] _cAddTargets = BattleCommon.GetEnemyObjects(true);
					if (_cAddTargets == null)
					{
						break;
					}
					foreach (GameObject _go in _cAddTargets)
					{
						_go.GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Critical, _borderCriticalOne);
					}
				}
				break;
			
			case "AllAnimEnd":
				gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
				break;
			
			case "AllCritical":
				// Sets the party's skill-critical flag before applying the final-dance buff.
				QuestResData.partyBonus.skillCritical = true;
				eff_type = Define.eAbilityEffectType.finalDance;
				goto case "PremParamUp";
			
			//グランマ
			case "TransformStart":
				// Swaps in the transform material, shows the stand animation and sets the premium
				// counter and the transform state to param1 turns.
				gobjCharaPosition.GetComponent<CharaMgr>().SetMaterial(matTransMaterial);
				SetTransFormState(true);
				ChangeAnim(EAnim.Stand);
				QuestResData.resumeBattle.premCount[mId] = GameResData.player[mId].premiumData.param1;
				SetDebuffState(Define.eStateEffectId.transform, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				break;
			
			case "TransformEnd":
				// Restores the base material from the character loader. The Joy animation is kept
				// if it was playing, otherwise the stand animation returns. The counter resets to
				// 0.
				CharacterLoader.CharaData _charaData = CharacterLoader.GetData(mId);
				gobjCharaPosition.GetComponent<CharaMgr>().SetMaterial(_charaData.baseMaterial);
				SetTransFormState(false);
				if (mAnimStat == EAnim.Joy)
				{
					ChangeAnim(EAnim.Joy);
				}
				else
				{
					ChangeAnim(EAnim.Stand);
				}
				QuestResData.resumeBattle.premCount[mId] = 0;
				break;
			
			case "ArousalStart":	//ディオル
				SetDebuffState(Define.eStateEffectId.arousal, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				SetArousalState();
				QuestResData.resumeBattle.premCount[mId] = GameResData.player[mId].premiumData.param1;
				break;
			
			case "ArousalEnd":
				SetArousalState(false);
				// When the arousal ends, this character's HP drops to 1.
				HpController.SetHp(1);
				break;
			
			case "AddPoison":
				int _pTurn = GameResData.player[mId].premiumData.param1;
				// The poison damage is param0 percent of the target's max HP, at least 1 and
				// capped at param2 when param2 is positive. For example, 20000 at 5 gives 1000,
				// and a cap of 800 lowers it to 800.
				float _hp = gobjTargetObject.GetComponent<BattleCharaCommon>().GetStatus().maxHp;	//対象のＨＰを読み取りダメージを作る
				float _ratio = _hp * (GameResData.player[mId].premiumData.param0 / 100.0f);
				if (_ratio <= 0)
				{
					_ratio = 1;
				}
				if (_ratio > GameResData.player[mId].premiumData.param2 && GameResData.player[mId].premiumData.param2 > 0)
				{
					_ratio = GameResData.player[mId].premiumData.param2;
				}
				gobjTargetObject.GetComponentInChildren<Enemy>().SetPoisonBuff(_pTurn, (int)_ratio, 0, true, false);
				break;
			
			//--------------------------------------
			// 各種範囲制御
			//--------------------------------------
			case "Silence":
				if (mIsPlayPremiumSkill)
				{
					// The premium death rate is also used as the silence chance. For job 317, a
					// rate of 0 means silence always applies.
					int _randRate = mPremDeathRate;

					//ヴィオルカ
					if (_jobId == 317)
					{
						// Leaves without any effect when the debuff slot index is outside the
						// skill target array.
						if (gobjSkillTarget.Length <= mTagDebuffId)
						{
							break;
						}

						int _sinceSilence = GameResData.player[mId].premiumData.param1;
						GameObject[] _sTargets = BattleCommon.GetEnemyObjects(true);
						if (_sTargets == null)
						{
							break;
						}
						for (int i = 0; i < _sTargets.Length; i++)
						{
							// Each enemy is tested against its own stored roll, and every roll is
							// re-drawn.
							int _addRate = QuestResData.resumeBattle.premSkillRandomAll[mId][i];
							if (_addRate < _randRate || _randRate == 0)
							{
								//ヴィオルカは発射数が多いので処理を特別にしている
								_sTargets[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Silence, _sinceSilence);
							}
							QuestResData.resumeBattle.premSkillRandomAll[mId][i] = Random.Range(0, 100);
						}
					}
					//スティンガー限界突破
					else if (_jobId == 284)
					{
						//アブドゥルが生存しているかで判定
						bool _isOverAbudul = AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.all);
						// Without the required active state, the method returns and applies
						// nothing.
						if (!_isOverAbudul)
						{
							return;
						}
						int _sinceSilence = GameResData.player[mId].premiumData.param1;
						GameObject[] _sTargets = BattleCommon.GetEnemyObjects(true);
						if (_sTargets == null)
						{
							break;
						}
						for (int i = 0; i < _sTargets.Length; i++)
						{
							_sTargets[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Silence, _sinceSilence);
						}
					}
					else
					{
						// Other jobs test only stored roll 0 on the current target and then
						// re-draw it.
						int _randCheck = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
						if (_randCheck < _randRate || _randRate == 0)
						{
							int _sinceSilence = GameResData.player[mId].premiumData.param1;
							SetTargetParamDown(EnemyDebuffIcon.eType.Silence, 0, _sinceSilence);
						}
						QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
					}
				}
				break;
			
			case "Paralysis":
				if (mIsPlayPremiumSkill)
				{
					//ダグラス・トムチャイ
					if (_jobId == 318 || _jobId == 282)
					{
						// These two jobs paralyse every target with no roll.
						int _sinceParalysisAll = GameResData.player[mId].premiumData.param1;
						SetTargetParamDownAll(EnemyDebuffIcon.eType.Paralysis, 0, _sinceParalysisAll);
					}
					else
					{
						int _randRate = mPremDeathRate;
						int _randCheck = QuestResData.resumeBattle.premSkillRandomAll[mId][0];
						// Unlike Silence, a rate of 0 never applies, because the rolls range from
						// 0 to 99.
						if (_randCheck < _randRate)
						{
							int _sinceParalysis = GameResData.player[mId].premiumData.param1;
							SetTargetParamDown(EnemyDebuffIcon.eType.Paralysis, 0, _sinceParalysis);
						}
						QuestResData.resumeBattle.premSkillRandomAll[mId][0] = Random.Range(0, 100);
					}
				}
				break;
			
			case "StopStatus":
				if (mIsPlayPremiumSkill)
				{
					// Single-target attacks stop the current target; area attacks stop every
					// listed enemy for param1 turns.
					if (mNowAttackType == 0)
					{
						int _sinceStop = GameResData.player[mId].premiumData.param1;
						SetTargetParamDown(EnemyDebuffIcon.eType.Stop, 0, _sinceStop);
					}
					else
					{
						GameObject[] _sTargets = BattleCommon.GetEnemyObjects(true);
						int _sinceStop = GameResData.player[mId].premiumData.param1;
						if (_sTargets == null)
						{
							break;
						}
						for (int i = 0; i < _sTargets.Length; i++)
						{
							_sTargets[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Stop, _sinceStop);
						}
					}
				}
				break;
			
			case "ZombieAddOne":
				int _sinceZombie = GameResData.player[mId].premiumData.param1;
				// The four-argument form passes param1 as the last argument and zeros for the
				// others.
				SetTargetParamDown(EnemyDebuffIcon.eType.Zombie, 0, 0, _sinceZombie);
				break;
			
			case "MineBullets":
				int _sinceAkatsuki = GameResData.player[mId].premiumData.param1;
				SetTargetParamDown(EnemyDebuffIcon.eType.MineBullets, 0, 0, _sinceAkatsuki);
				break;
			
			case "Mafuken":
				SetDebuffState(Define.eStateEffectId.mafuken, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetMafukenParam();

				//マフケン状態になった瞬間に属性ゲージが変化するように対策
				gobjPlayerController.GetComponent<PlayerCharaController>().ResetMafukenOther(mId);
				break;
			
			case "PremHaste":
				if (GameResData.player[mId].jobId == 269)
				{
					// Job 269 uses the fairy premium data at index 2 for a fairy haste with a
					// first value of 0. Every other job applies premHaste.
					m_unit_premium_skill _fairyData = GetFairyPremiumSkill(2);
					SetPremiumAbilityState(Define.eAbilityEffectType.premHasteFairy,
						0f, _fairyData.Param1[0], 2, false, 2);
				}
				else
				{
					eff_type = Define.eAbilityEffectType.premHaste;
					goto case "PremParamUp";
				}
				break;
			
			case "PremHasteOne":
				//ジルニトラ
				if (GameResData.player[mId].jobId == 186)
				{
					// The shout level rises by 1 on each use up to 2: 0 becomes 1, 1 becomes 2,
					// and 2 stays 2. That level is passed as the state's second argument.
					if (QuestResData.resumeBattle.premCount[mId] < 2)
					{
						QuestResData.resumeBattle.premCount[mId]++;
					}
					SetDebuffState(Define.eStateEffectId.shout, QuestResData.resumeBattle.premCount[mId], GameResData.player[mId].premiumData.param0, -2, 0);
					SetShoutState();
				}
				else if (GameResData.player[mId].jobId == 328)
				{
					//モラグ
					SetDebuffState(Define.eStateEffectId.hekatonkheires, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				}
				else
				{
					//護法神雷
					SetDebuffState(Define.eStateEffectId.shippujinrai, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				}
				break;
			
			case "ElementAllUp":
				// Reads the fairy premium data at index 1 and applies its first Param0 and Param1
				// values.
				m_unit_premium_skill _watalineData = GetFairyPremiumSkill(1);

				SetPremiumAbilityState(Define.eAbilityEffectType.elementAllUp,
					_watalineData.Param0[0], _watalineData.Param1[0], 1, false, 1);
				break;
			
			case "SensualDance":
				eff_type = Define.eAbilityEffectType.sensualDance;
				goto case "PremParamUp";
			
			case "PretendStrong":
				// The counter grows with every use, without a cap, and is passed as the second
				// argument of the state.
				QuestResData.resumeBattle.premCount[mId]++;
				SetPretendStrongState();
				SetDebuffState(Define.eStateEffectId.pretendStrong, QuestResData.resumeBattle.premCount[mId], GameResData.player[mId].premiumData.param0, -2, 0);
				break;
			
			case "MagicReflection":
				SetDebuffState(Define.eStateEffectId.magicReflection, GameResData.player[mId].premiumData.param1, 0, -2, 0);
				break;
			
			case "DebuffExtension":
				// Every enemy debuff is extended by param1 turns through the enemy controller.
				gobjEnemyController.GetComponent<EnemyController>().AddDebuffTurn(GameResData.player[mId].premiumData.param1);
				break;
			
			case "CriticalUpOne":
				SetDebuffState(Define.eStateEffectId.fiveWayShot, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, GameResData.player[mId].premiumData.param2);
				break;
			
			case "Bomber":
				SetDebuffState(Define.eStateEffectId.bomber, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, GameResData.player[mId].premiumData.param2);
				break;
			
			case "ShieldOfLight":
				SetDebuffState(Define.eStateEffectId.shieldOfLight, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetShieldOfLightState();
				break;
			
			case "Enochian":
				SetEnochianState(true, false);
				SetDebuffState(Define.eStateEffectId.enochian, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				break;
			
			case "LuckUpOne":
				SetDebuffState(Define.eStateEffectId.bloodyCard, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetLuckUpState();
				break;
			
			case "ElementDarkAddOne":
				SetDebuffState(Define.eStateEffectId.elementDark, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				SetAddElement((int)Define.eCharaAttr.dark);
				break;
			
			case "AutoPotion":
				SetDebuffState(Define.eStateEffectId.autoPotion, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, -2, 0);
				break;
			
			case "DamageCharge":
				SetDebuffState(Define.eStateEffectId.damageCharge, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				break;
			
			case "CanonLaser":
				SetDebuffState(Define.eStateEffectId.canonLaser, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				QuestResData.resumeBattle.premCount[mId] = 1;
				break;
			
			case "PsSummon":
				SetDebuffState(Define.eStateEffectId.psSummon, GameResData.player[mId].premiumData.param1, 0, -2, 0);
				// Replaces this character's premium data with the second set of premium parameters
				// and switches the premium skill. Later messages read premiumData, so they see the
				// new values.
				GameResData.player[mId].premiumData.Set(GetPremiumParam(1));
				gobjPlayerController.GetComponent<PlayerCharaController>().ChangePremiumSkill(mId);
				break;
			
			case "Rouse":
				SetDebuffState(Define.eStateEffectId.rouse, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				break;
			
			case "Violent":
				QuestResData.resumeBattle.premCount[mId] = 1;
				SetDebuffState(Define.eStateEffectId.violent, GameResData.player[mId].premiumData.param1, 0, 0, mPremSelectId);
				break;
			
			case "DownOne":
				// Puts this character down; jobs 275 and 113 also gain their own state for param1
				// turns.
				gobjPlayerController.GetComponent<PlayerCharaController>().SetDown(mId);
				if (_jobId == 275)
				{
					SetDebuffState(Define.eStateEffectId.eclipse, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				}
				if (_jobId == 113)
				{
					SetDebuffState(Define.eStateEffectId.enterprise, GameResData.player[mId].premiumData.param1, 0, 0, 0);
				}
				break;
			
			case "SetMsgWindow":
				// Each job shows fixed message ids; jobs 261, 52 and 196 pick one by mPremMsgCnt.
				// For job 66 the id is 104 plus the count, so a count of 2 shows 105... actually
				// 106.
				if (mIsPlayPremiumSkill)
				{
					if (_jobId == 250)
					{
						BattleMsg.SetMsg(100, false, true);
					}
					if (_jobId == 261)
					{
						if (mPremMsgCnt == 0)
						{
							BattleMsg.SetMsg(102, false, false);
						}
						else if (mPremMsgCnt == 1)
						{
							BattleMsg.SetMsg(101, false, false);
							// The second message for this job also adds param0 gil to the quest
							// drops.
							QuestResData.dropData.gil += GameResData.player[mId].premiumData.param0;
						}
						else
						{
							BattleMsg.SetMsg(103, false, false);
						}
					}

					if (_jobId == 66)
					{
						//コイン投げの処理
						BattleMsg.SetMsg(104 + mPremMsgCnt, false, true);
					}

					if (_jobId == 52)
					{
						if (mPremMsgCnt == 0)
						{
							BattleMsg.SetMsg(108, false, false);
						}
						else if (mPremMsgCnt == 1)
						{
							BattleMsg.SetMsg(109, false, false);
						}
					}
					if (_jobId == 196)
					{
						if (mPremMsgCnt == 0)
						{
							BattleMsg.SetMsg(110, false, false);
						}
						else if (mPremMsgCnt == 1)
						{
							BattleMsg.SetMsg(111, false, false);
						}
						// This job advances its own message counter. Every other job relies on the
						// counter being set elsewhere.
						mPremMsgCnt++;
					}
					if (_jobId == 257)
					{
						BattleMsg.SetMsg(112, false, false);
					}
					if (_jobId == 113)
					{
						BattleMsg.SetMsg(113, false, false);
					}
				}
				break;

			//プレミアムスキル再生終了
			case "PremiumPlayEnd":
				// Marks the premium playback as ended. The premium flag itself is left unchanged
				// here.
				mPlayPremiumEnd = true;
				break;

			//スピリットウエーブ
			case "SpiritWave":
				if (mIsPlayPremiumSkill)
				{
					// Applies the spirit wave state for param1 turns, refreshes this character's
					// attribute and sets the premium counter to 1, all only during a premium
					// skill.
					SetDebuffState(Define.eStateEffectId.spilitWave, GameResData.player[mId].premiumData.param1, 0, 0, 0);
					gobjPlayerController.GetComponent<PlayerCharaController>().UpdateAttrChara(mId, false);
					QuestResData.resumeBattle.premCount[mId] = 1;
				}
				break;

			// ヒールソング
			case "HealSong":
				eff_type = Define.eAbilityEffectType.healSong;
				QuestResData.resumeBattle.premCount[mId] = 1;
				// Besides the buff, the party is marked as protected.
				QuestResData.partyBonus.isProtect = true;
				goto case "PremParamUp";
			
			// ブラックレクイエム
			case "BlackRequiem":
				eff_type = Define.eAbilityEffectType.blackRequiem;
				QuestResData.resumeBattle.premCount[mId] = 1;
				goto case "PremParamUp";

			//私の方が～増加
			case "ForceOfMore":
				//5未満のときに発動
				if (QuestResData.partyBonus.forceOfMore < 5)
				{
					QuestResData.partyBonus.forceOfMore++;
					QuestResData.resumeBattle.premCount[mId]++;
					SetForceOfMoreParam();
				}
				break;

			//クリスタルコア
			case "SetCrystalCore":
				// Starts the crystal-core background before the buff is applied.
				BattleBgController.StartCrystalCore();
				eff_type = Define.eAbilityEffectType.crystalCore;
				goto case "PremParamUp";

			//瀕死限定処理
			case "PartyHp1":
				HpController.SetHp(1);
				break;

			//自身にダメージ
			case "PartyHpRateDown":
				//スキル「薔薇の手鏡」の場合
				if (_skillId == Define.eSkill.s038_Dark && mIsSkillAct)
				{
					int _hpRateParam = GameResData.player[mId].skillData.param1;
					int _skillRate = HpController.SetDamageRate(_hpRateParam);
					
					Vector3 _thisPos = gameObject.transform.localPosition;
					DamageController.SetDamage(_thisPos, _skillRate, DamageController.eDamageResultType.normal, 1.0f);
				}
				break;

			//バフ延長
			case "BuffExtension":
				// The same param1 turn extension is given to this character's ability states and
				// to the party's buffs.
				AbilityStateController.AddTurn(true, GameResData.player[mId].premiumData.param1);
				gobjPlayerController.GetComponent<PlayerCharaController>().AddBuffTurn(GameResData.player[mId].premiumData.param1);
				break;

			//プレミアム入力ボタン出現
			case "SetPremInputWindow":
				//ブッ切り丸（ウォッチで代用）
				if (GameResData.player[mId].jobId == 52)
				{
					gobjPlayerController.GetComponent<PlayerCharaController>().SetButigireInput(mId);
				}
				break;
			
			//物理軽減
			case "PhysicalMitigation":
				//歌唱は削除したスキルアイコンと別経路なので分岐
				if (GameResData.player[mId].jobId == 204)
				{
					eff_type = Define.eAbilityEffectType.jobChangeSing;
					goto case "PremParamUp";
				}
				GameResData.CharaAbilityData _calcStat = new GameResData.CharaAbilityData();
				_calcStat.type = Define.eAbilityType.summon;
				_calcStat.data.type = Define.eAbilityType.summon; //効果テーブルのエフェクトタイプが参照するため同じにしておく
				_calcStat.data.id = GameResData.player[mId].abilityData[_memento_id].data.id;
				_calcStat.data.masterId = GameResData.player[mId].abilityData[_memento_id].data.masterId;
				_calcStat.data.effectType = Define.eAbilityEffectType.familiar;
				_calcStat.data.effectValue = GameResData.player[mId].abilityData[_memento_id].data.effectValue2;
				_calcStat.data.effectTurn = GameResData.player[mId].abilityData[_memento_id].data.effectTurn;
				// The area is set to 0 so the built ability is applied as a single-target state.
				_calcStat.data.effectArea = 0; //単体に戻しておく

				gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll(_calcStat, mId, false, mId);
				break;

			//プレミアム装備： トリガーコード：185「天使の一撃」が発動
			case "AngeloStrike":
				SetDebuffState(Define.eStateEffectId.angeloStrike, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				break;

			//スキル：流星（コメット専用）
			case "EndPremLoopAnim":
				gobjPremiumSkill.GetComponent<JobSkillController>().SetLoopAnimEnd();
				break;
			
			//プレミアムスキル：RSの場合は属性も消える
			case "Dispel":
				//アーシェ（機工改造スキル）の魔力限界突破の消去
				if (_jobId == 321)
				{
					// Job 321 removes only the target's buffs; every other job clears everything.
					gobjTargetObject.GetComponent<Enemy>().ResetBuff();
				}
				else
				{
					gobjTargetObject.GetComponent<Enemy>().ResetAll();
				}
				break;
			
			//プレミアムスキル：RSの場合は属性も消える（全体）
			case "DispelOverall":
				// Clears buffs on every side, then tells the party controller to refresh at once.
				ResetBuffAll();

				//即時アップデートを行う
				gobjPlayerController.GetComponent<PlayerCharaController>().DispelResetAll(mId);

				break;
			
			//リミットブレイクアビ
			case "LimitBreak":
				//プレミアム装備スキルで付与されたアビリティ効果数をいったん消去
				int _abiNum = gobjPlayerController.GetComponent<PlayerCharaController>().GetPartyBuffNum();
				gobjPlayerController.GetComponent<PlayerCharaController>().DispelResetAll(mId);

				//必要な情報を積んでアビリティをセットしようと思う
				GameResData.CharaAbilityData _abiProgram = new GameResData.CharaAbilityData();
				_abiProgram.type = Define.eAbilityType.premium; //プレミアム装備ステートで読み込む文字列であり、攻撃エフェクト等とは関係ない
				_abiProgram.data.type = Define.eAbilityType.premium; //プレミアム装備ステートで読み込む文字列であり、攻撃エフェクト等とは関係ない
				_abiProgram.data.effectArea = 0;
				_abiProgram.data.effectTurn = GameResData.player[mId].premiumData.param1;
				_abiProgram.data.id = GameResData.player[mId].jobId;
				_abiProgram.data.effectType = Define.eAbilityEffectType.limitBreak;
				_abiProgram.data.effectValue = (int)GetPremiumSkillNumData(_abiNum);

				//0のままなら何もしない
				if (_abiProgram.data.effectValue > 0)
				{
					AbilityStateController.SetState(true, _abiProgram, mId);
				}
				break;
				
			//リミットゲージ突破（トリガーのドロップ内容に応じてエフェクトを再生する）
			case "PremiumGaugeUp":
				int _addGauge = GetPremiumBreakDamage(GameResData.player[mId].cid, mPremiumGaugeBreakNum);
				// A result of exactly 1 skips the gauge increase.
				if (_addGauge == 1) { break; }
				gobjPlayerController.GetComponent<PlayerCharaController>().AddPremiumGauge(mId, _addGauge);
				break;
			
			//トルトストローカー投げ
			case "MemberShot":
				SetDebuffState(Define.eStateEffectId.friendThrow, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				break;
			
			//トルトストローカー装着
			case "HideFriend":
				// mLastMemoriaId picks which companion to hide, and "ShowFriend" uses the same id
				// to show it again.
				gobjPlayerController.GetComponent<PlayerCharaController>().SetActiveFriend(false, mLastMemoriaId);
				break;
			
			//トルトストローカー再出現
			case "ShowFriend":
				gobjPlayerController.GetComponent<PlayerCharaController>().SetActiveFriend(true, mLastMemoriaId);
				break;
			
			//コスモス武器スキル
			case "SetCosmosSkillBuff":
				SetCosmosAbilityState(false);
				break;
			
			//カオス武器スキル
			case "SetChaosSkillBuff":
				SetChaosAbilityState();
				break;
			
			//すくい上げる
			case "ShootOverlaid":
				// The overlaid count stacks to 2: 0 becomes 1, 1 becomes 2, and an existing 2
				// makes the message do nothing.
				int _debuffNum = gobjTargetObject.GetComponent<Enemy>().GetShootOverlaidNum();
				_debuffNum++;
				if (_debuffNum > 2)
				{
					break;
				}
				mTagDebuffId = 0; //スキルを参照先にするので0固定
				SetTargetParamDown(EnemyDebuffIcon.eType.ShootOverlaid, 0, 0, _debuffNum);
				break;
			
			//賛辞
			case "Praise":
				// Passes this character and the praise before and after ids to the party
				// controller.
				gobjPlayerController.GetComponent<PlayerCharaController>().SetPraiseBuff(mId, mPraiseBeforeId, mPraiseAfterId);
				break;

			// 秘烈刃エフェクト
			case "SetWeaponEffect":
				// The effect plays at the target with its depth zeroed, raised by 64 for size 1 or
				// 96 for size 2. Any other size keeps the target's height.
				string strEffKey = "Job_" + mStrBasicEffect;
				Vector3 targetEffPos = gobjTargetObject.transform.localPosition;
				targetEffPos.z = 0;
				GameResData.CharaStatus stat = gobjTargetObject.GetComponent<BattleCharaCommon>().GetStatus();
				if (stat.gsize == 1)
				{
					targetEffPos.y += 64f;
				}
				else if (stat.gsize == 2)
				{
					targetEffPos.y += 96f;
				}
				gobjAttackEffect.GetComponent<AttackEffectController>().SetFree(strEffKey, targetEffPos, Vector2.zero, false, false);
				break;
			
			case "PartyReceiveDamageUp":
				// 被ダメージ数値UP(最大値指定なし)
				SetDebuffState(Define.eStateEffectId.hissatsu, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0);
				eff_type = Define.eAbilityEffectType.hissatsu;
				QuestResData.resumeBattle.premCount[mId] = GameResData.player[mId].premiumData.param1;
				goto case "PremParamUp";
			
			case "ReceiveDamageUp":
				// Every skill target that is still alive gets a stacking received-damage increase
				// of param1, capped at param0.
				for (int i = 0; i < gobjSkillTarget.Length; i++)
				{
					if (gobjSkillTarget[i] == null)
					{
						continue;
					}
					if (gobjSkillTarget[i].GetComponent<Enemy>().IsLiveFast() == false)
					{
						continue;
					}

					// 上限値付き
					gobjSkillTarget[i].GetComponent<Enemy>().ParamUpdate(EnemyDebuffIcon.eType.ReceiveUpStack, GameResData.player[mId].premiumData.param1, 0, GameResData.player[mId].premiumData.param0);
				}
				break;
			
			case "Earthquake":
				// Passes -1 as the first value with param0 as the second, then sets the earthquake
				// state.
				SetDebuffState(Define.eStateEffectId.earthquake, -1, GameResData.player[mId].premiumData.param0);
				SetEarthquakeState();
				break;
			
			case "BlowOfAkatsuki":
				eff_type = Define.eAbilityEffectType.blowOfAkatsuki;
				goto case "PremParamUp";

			case "Aria":
				SetPremiumStateEx(Define.eAbilityEffectType.aria);
				break;

			case "CatchOut":
				int _param0 = GameResData.player[mId].skillData.param0;
				int _param1 = GameResData.player[mId].skillData.param1;
				mTagDebuffId = 0; //スキルを参照先にするので0固定
				SetTargetParamDown(EnemyDebuffIcon.eType.CatchOut, _param0, _param1);
				break;
				
			case "ReceivePhysicalUpBossBonus":
				eff_type = Define.eAbilityEffectType.redBeard;
				SetPremiumStateEx(Define.eAbilityEffectType.redBeard);
				// Resets the turn premium with the arguments mId and 357 and then marks a turn
				// premium as active.
				gobjPlayerController.GetComponent<PlayerCharaController>().ResetTurnPremium(mId, 357);
				mIsPlayTurnPremium = true;
				break;

			case "UltraBaall":
				eff_type = Define.eAbilityEffectType.ultraBaall;
				SetPremiumStateEx(Define.eAbilityEffectType.ultraBaall);
				break;

			case "SetAbilityBuff":
				// With no ability kills recorded, the method returns and no buff is set. Otherwise
				// the memento entry's turn count is passed to SetKnightsOfRound.
				if (QuestResData.abilityKillNum == 0)
				{
					return;
				}
				SetKnightsOfRound(GameResData.player[mId].abilityData[_memento_id].data.effectTurn);
				break;

			case "SetDebuff" :
				SetChaosDebuff();
				break;
				
			case "Architecture":
				Architecture();
				break;
				
			case "GuidingLight":
				eff_type = Define.eAbilityEffectType.guidingLight;
				SetPremiumStateEx(Define.eAbilityEffectType.guidingLight);
				break;

			//プレミアムスキル：被魔力ダウン
			case "WhiteAbilityUpOne":
				SetDebuffState(Define.eStateEffectId.whiteAbilityUpOne, GameResData.player[mId].premiumData.param1, GameResData.player[mId].premiumData.param0, 0, 0);
				break;

			//--------------------------------------
			// 定義は正しくないがリソース減らしたいのでコロす
			//--------------------------------------
			 
			//属性攻撃の場合			
			case "ExceptElement":
				// Shared target for the plain buff cases. It applies eff_type through a real
				// ability entry: the playing summon slot's data when mIsPlaySlot is set, otherwise
				// the memento ability.
				GameResData.CharaAbilityData _abiState;
				if (mIsPlaySlot)
				{
					//召喚獣スロットはスキルプレミアムではなく
					//召喚獣自身のステータスを見る
					_abiState = gobjPlayerController.GetComponent<PlayerCharaController>().GetPlaySummonData();
				}
				else
				{
					//アビリティ数値の参照配列のみ１２３実装済み
					_abiState = GameResData.player[mId].abilityData[_memento_id];
				}

				//エフェクトタイプがアビリティと合致しない場合があるので値を強制的に与えた内容に切り替え
				Define.eAbilityEffectType _backupEff = _abiState.data.effectType;
				// The entry's effect type and area are swapped for eff_type and 1, so the state is
				// applied to the whole party.
				_abiState.data.effectType = eff_type;

				//単体だと設定が適用されないので強制オーバーライド
				int _backupArea = _abiState.data.effectArea;
				_abiState.data.effectArea = 1;
				gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll(_abiState, mId);

				//ステータスを戻す
				_abiState.data.effectType = _backupEff;
				_abiState.data.effectArea = _backupArea;
				break;
		}
	}
}
