/*
 * Decides whether a player character may start a job skill or premium skill at the start of a
 * battle turn, and drives the per-frame state machines that play some of those skills afterwards.
 * SetBattleStartSkill checks the character's condition, job number, buffs, ability states and
 * break gauge, then arms a skill by setting a start delay and flags. UpdateArithmetic,
 * UpdatePraise, UpdateCatchOut and UpdateSlot then count that delay down, play the effect, wait
 * for it to finish and clear the flags. For the slot skill, GetSlotId picks a result from weighted
 * master data, and SetSlot and SetSlotDamage apply it to the party or to enemies. SetJobSkillName
 * and the gauge helpers are shared steps used along these paths.
 */
using UnityEngine;
using System;

/// <summary>
/// プレイヤーキャラクター.
/// </summary>
public partial class PlayerChara : MonoBehaviour
{
    /// <summary>
    /// プレミアムスキル_戦闘時の設定.
    /// </summary>
    /// <param name="OrderId">何番目のキャラか.</param>
    /// <param name="setId">スキルID.</param>
    public bool SetBattleStartSkill(int OrderId, QuestDefine.eBattleStartSkill setId)
    {
        // Both values are read once from the character's resource data. jobId gates the premium
        // branches by exact number, and skillId chooses the case inside the job-skill switch
        // branches.
        int jobId = GameResData.player[mId].jobId;
        Define.eSkill skillId = GameResData.player[mId].skillData.id;

        // A downed or action-locked character is handled first. MasterSummon falls through to its
        // normal checks, BahamutShin is refused only while sleep is set, and every other id
        // returns false here.
        if (mIsDown || IsCanNotAction() == true)
        {
            if (setId == QuestDefine.eBattleStartSkill.MasterSummon)
            {
            }
            else if (setId == QuestDefine.eBattleStartSkill.BahamutShin)
            {
                PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
                if (debuff.IsSetBuff(Define.eStateEffectId.sleep))
                {
                    return false;
                }
            }
            else
            {
                // A job-6 character that still has the nocturne buff gets NocturneEndCheck before
                // the refusal, so the effect is still checked even though the skill will not
                // start.
                if (jobId == 6 && setId == QuestDefine.eBattleStartSkill.Nocturne)
                {
                    PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
                    if (debuff.IsSetBuff(Define.eStateEffectId.noctune))
                    {
                        NocturneEndCheck();
                    }
                }
                return false;
            }
        }
        // The Slot, Preparation, Shelling, BlueMagic and FastBoost branches set mIsSkillFirstPlay
        // on success, and nothing in this file clears it. After one of them fires, every later
        // call returns false here until other code resets the flag.
        if (mIsSkillFirstPlay == true)
        {
            return false;
        }

        // The premium branches share one pattern. Each needs a non-null enemy list, the matching
        // job number and a buff or ability state. It then arms the skill by setting a start delay,
        // raising mIsPlayPremiumSkill, setting the state to -1 and zeroing the damage count.
        if (setId == QuestDefine.eBattleStartSkill.Nocturne)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
            if (debuff.IsSetBuff(Define.eStateEffectId.noctune) == false)
            {
                return false;
            }
            if (jobId != 6)
            {
                return false;
            }
            // The delay grows with party order so characters start one after another. The update
            // methods in this file subtract deltaTime*60 from this count, about one per frame at
            // 60 fps. OrderId 2 gives 121, roughly two seconds.
            mSkillSetCnt = (float)((OrderId * 60) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.BahamutShin)
        {
            // mIsPremiumFirstPlay is set when this branch succeeds, so BahamutShin starts only
            // once while that flag stays set. Its delay is a fixed 10 whatever the order.
            if (mIsPremiumFirstPlay == true)
            {
                return false;
            }
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
            if (debuff.IsSetBuff(Define.eStateEffectId.bahamutShin) == false)
            {
                return false;
            }
            if (jobId != 310)
            {
                return false;
            }
            mSkillSetCnt = 10f;
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            mIsPremiumFirstPlay = true;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.MasterSummon)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            if (jobId != 50)
            {
                return false;
            }
            // When the masterSummon state is inactive, mIsPlayTurnPremium is also cleared. A later
            // call in the same turn is then refused at the next check too.
            if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.masterSummon) == false)
            {
                mIsPlayTurnPremium = false;
                return false;
            }
            if (mIsPlayTurnPremium == false)
            {
                return false;
            }
            mSkillSetCnt = (float)((OrderId * 60) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.HealSong)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            // This character's premium count in the resume data, indexed by mId, must be nonzero
            // for HealSong, BlackRequiem and CanonLaser.
            if (QuestResData.resumeBattle.premCount[mId] == 0)
            {
                return false;
            }
            if (jobId != 108)
            {
                return false;
            }
            if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.healSong) == false)
            {
                return false;
            }
            mSkillSetCnt = (float)((OrderId * 60) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.BlackRequiem)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            if (QuestResData.resumeBattle.premCount[mId] == 0)
            {
                return false;
            }
            if (jobId != 235)
            {
                return false;
            }
            if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.blackRequiem) == false)
            {
                return false;
            }
            // BlackRequiem uses a step of 150 per order slot. CanonLaser, PsSummon and Violent use
            // 90, and the other premium skills use 60. OrderId 1 here gives 151.
            mSkillSetCnt = (float)((OrderId * 150) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.CanonLaser)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            if (QuestResData.resumeBattle.premCount[mId] == 0)
            {
                return false;
            }
            if (jobId != 168)
            {
                return false;
            }
            PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
            if (debuff.IsSetBuff(Define.eStateEffectId.canonLaser) == false)
            {
                return false;
            }
            mSkillSetCnt = (float)((OrderId * 90) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.PsSummon)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            if (jobId != 314)
            {
                return false;
            }
            PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
            if (debuff.IsSetBuff(Define.eStateEffectId.psSummon) == false)
            {
                return false;
            }
            mSkillSetCnt = (float)((OrderId * 90) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }
        else if (setId == QuestDefine.eBattleStartSkill.Violent)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            if (jobId != 68)
            {
                return false;
            }
            PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
            if (debuff.IsSetBuff(Define.eStateEffectId.violent) == false)
            {
                return false;
            }
            // IsPlayViolent is one more gate, checked only after the violent buff is confirmed.
            if (IsPlayViolent() == false)
            {
                return false;
            }
            mSkillSetCnt = (float)((OrderId * 90) + 1);
            mIsPlayPremiumSkill = true;
            mPremiumSkillState = -1;
            mPremDamageCnt = 0;
            return true;
        }

        else if (setId == QuestDefine.eBattleStartSkill.First)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            // Inside the job-skill switches, a case whose condition fails uses break and ends at
            // the final return false.
            switch (skillId)
            {
                case Define.eSkill.s015_Charge:// 捨て身.
                    // Charge starts only for the character that attacks last.
                    if (mIsAttackLast == true)
                    {
                        SetJobSkillName();
                        gobjJobSkill.GetComponent<JobSkillController>().Set((int)skillId, "AbiStart_Com_015_Control", Vector3.zero, Vector3.zero, false, false, true);
                        // strRate is assigned from param0 and then raised by the support memoria
                        // bonus. Because it is assigned rather than added to, repeated use does
                        // not stack.
                        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;
                        GameResData.player[mId].skillBonus.strRate += gobjPlayerController.GetComponent<PlayerCharaController>().GetSupportMemoriaparam(skillId, 0);

                        //当面そうする.
                        HideChara();
                        mIsSkill = true;
                        mIsSkillEnd = true;
                        // The skill ends after 60. A character that is both first and last
                        // attacker waits 90 instead.
                        mSkillEndWait = 60f;
                        if (mIsAttackLast == true && mIsAttackFirst == true)
                        {
                            mSkillEndWait = 90f;
                        }

                        // A param1 of 1 switches this character's damage type to ignored.
                        if (GameResData.player[mId].skillData.param1 == 1)
                        {
                            this.SetDamageType(Define.eDamageType.ignored);
                        }
                        return true;
                    }
                    break;

                case Define.eSkill.s012_AlterEgo:// オルタナティブ.
                    // mIsSkillAct blocks a second AlterEgo start while one is already active.
                    if (mIsAttackFirst == true && mIsSkillAct == false)
                    {
                        SetJobSkillName();
                        mIsSkill = true;
                        mIsSkillAct = true;
                        mSkillEndWait = 60f;

                        // ステータスを消す.
                        this.gameObject.GetComponent<BattleCharaCommon>().IsHide = true;

                        //アルターエゴのターン数・ダメージ増加率を登録する
                        GameResData.player[mId].skillBonus.skillTurn = GameResData.player[mId].skillData.param0;
                        // The turn count and damage rate are copied from the skill data into the
                        // bonus before EnableAlterEgo runs.
                        GameResData.player[mId].skillBonus.damageRate = GameResData.player[mId].skillData.param1;
                        EnableAlterEgo(true);
                        SetExaSkillId();

                        return true;
                    }
                    break;

                case Define.eSkill.s039_ShadowAlterEgo:// シャドーアルター エゴ.
                    // ShadowAlterEgo needs the first attacker and an active break. skillQuest must
                    // be below 2, and each use adds one, so it starts at most twice while that
                    // counter keeps its value.
                    if (mIsAttackFirst == true && BreakGauge.IsBreakActive(true) == true &&
                        GameResData.player[mId].skillBonus.skillQuest < 2)
                    {
                        SetJobSkillName();
                        mIsSkill = true;
                        mIsSkillAct = true;
                        mSkillEndWait = 60f;

                        // ステータスを消す.
                        this.gameObject.GetComponent<BattleCharaCommon>().IsHide = true;

                        ++GameResData.player[mId].skillBonus.skillQuest;

                        EnableShadowAlterEgo(true);
                        SetExaSkillId();

                        return true;
                    }
                    break;

                case Define.eSkill.s027_Decapitate:// 斬首術.
                    // Decapitate only raises mIsSkillReq. It does not set mIsSkill or a timer
                    // here, so the actual play happens elsewhere.
                    if (mIsAttackLast == true && BreakGauge.IsBreakActive(true) == true)
                    {
                        mIsSkillReq = true;
                        return true;
                    }
                    break;

                default:
                    break;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Praise)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s042_Praise:// ほめる.
                    // Praise is refused when a skill is already active, unless premium sing is
                    // playing.
                    if (mIsPlayPremiumSing == false && mIsSkillAct == true)
                    {
                        return false;
                    }

                    mPraiseBeforeId = gobjPlayerController.GetComponent<PlayerCharaController>().GetPraiseId(mSortieNum, true);
                    mPraiseAfterId = gobjPlayerController.GetComponent<PlayerCharaController>().GetPraiseId(mSortieNum, false);

                    // Each GetPraiseId result is used as a row index into the default position
                    // table in UpdatePraise. -1 is skipped there, and when both are -1 there is
                    // nothing to target.
                    if (mPraiseBeforeId == -1 && mPraiseAfterId == -1)
                    {
                        return false;
                    }

                    // State 1 hands control to UpdatePraise, which counts down this delay. The
                    // step here is 30 per order slot, so OrderId 3 gives 91.
                    mJobSkillPlayStat = 1;
                    mSkillSetCnt = (float)((OrderId * 30) + 1);
                    mIsSkillAct = true;
                    mIsSkill = true;
                    // PlaySkillAbility is called as soon as the skill is armed, not when the
                    // countdown ends.
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    return true;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.CatchOut)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s046_CatchOut:
                    if (mIsPlayPremiumSing == false && mIsSkillAct == true)
                    {
                        return false;
                    }

                    mJobSkillPlayStat = 1;
                    mSkillSetCnt = (float)((OrderId * 90) + 1);
                    mIsSkillAct = true;
                    mIsSkill = true;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    return true;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Slot)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            // breakShellingRate is reset to 1 before the break check, so the reset happens even
            // when the slot is refused afterwards.
            QuestResData.partyBonus.breakShellingRate = 1f;
            if (BreakGauge.IsBreakActive(false) == false)
            {
                return false;
            }
            // skillPlayCnt goes up by one in SetSlot, so param3 caps how many times the slot
            // plays. With param3 = 3, the fourth attempt is refused.
            if (GameResData.player[mId].skillBonus.skillPlayCnt >= GameResData.player[mId].skillData.param3)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s034_Slot:// スロット.
                    if (mIsSkillAct == true)
                    {
                        return false;
                    }

                    mJobSkillPlayStat = 1;
                    // The slot uses a fixed delay of 10. mIsPlaySlot is the flag that lets
                    // UpdateSlot run.
                    mSkillSetCnt = 10f;
                    SetExaSkillId();
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsPlaySlot = true;
                    mIsSkillFirstPlay = true;
                    return true;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Preparation)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s020_Preparation:// 準備.
                    if (mIsSkillAct == true)
                    {
                        return false;
                    }
                    // Range(0, 100) returns 0 to 99, so rand < param0 succeeds param0 percent of
                    // the time. With param0 = 30, values 0 to 29 succeed.
                    int rand = UnityEngine.Random.Range(0, 100);
                    if (GameResData.player[mId].skillData.isHide == true)
                    {
                        return false;
                    }
                    // Because of short-circuit evaluation, SetPreparation is called only when the
                    // roll succeeds.
                    if (rand < GameResData.player[mId].skillData.param0 && SetPreparation() == true)
                    {
                        SetJobSkillName();
                        mIsSkillAct = true;
                        mIsSkill = true;
                        mIsSkillEnd = true;
                        mIsSkillFirstPlay = true;
                        SetExaSkillId();
                        return true;
                    }
                    break;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Shelling)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s017_Shelling:// 砲撃.
                    // Shelling and FastBoost leave mIsSkillEnd false and use a step of 10 per
                    // order slot, so OrderId 4 gives 41.
                    if (mIsDown == true)
                    {
                        return false;
                    }
                    mSkillSetCnt = (float)((OrderId * 10) + 1);
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsSkillEnd = false;
                    mIsSkillFirstPlay = true;
                    SetExaSkillId();
                    return true;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.BlueMagic)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s040_BlueMagic:// ブルーマジック.
                    if (mIsSkillAct == true)
                    {
                        return false;
                    }
                    // A character with sortie number -1 cannot use BlueMagic.
                    if (mSortieNum == -1)
                    {
                        return false;
                    }
                    float breakNum = BreakGauge.GetBreakGaugeNum(false);
                    // While GrandTrine is active, the gauge, play-count and memento checks are all
                    // skipped.
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.GrandTrine) == false)
                    {
                        // The gauge is truncated before the compare. A gauge of 45.8 counts as 45
                        // against param2.
                        if ((int)breakNum < GameResData.player[mId].skillData.param2)
                        {
                            return false;
                        }
                        // Once the play count reaches param3, each further use also needs a gauge
                        // at least equal to the play count. With a count of 5 and a gauge of 4,
                        // the use is refused.
                        if (GameResData.player[mId].skillBonus.skillPlayCnt >= GameResData.player[mId].skillData.param3)
                        {
                            if ((int)breakNum < GameResData.player[mId].skillBonus.skillPlayCnt)
                            {
                                return false;
                            }
                        }
                        // A param4 of 1 limits BlueMagic to quests whose memento type is wisdom.
                        if (GameResData.player[mId].skillData.param4 == 1)
                        {
                            if (QuestResData.memento.type != Define.eMemento.wisdom)
                            {
                                return false;
                            }
                        }
                    }
                    if (SetBlueMagic() == true)
                    {
                        SetJobSkillName();
                        mIsSkillAct = true;
                        mIsSkill = true;
                        mIsSkillEnd = true;
                        mIsSkillFirstPlay = true;
                        SetExaSkillId();
                        return true;
                    }
                    break;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Arithmetic)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s026_Arithmetic:// 算術.
                    // This branch only arms the countdown. mIsPlayArithmetic must already have
                    // been set by other code, or the case falls through to false.
                    if (mIsPlayArithmetic == true)
                    {
                        mJobSkillPlayStat = 1;
                        mSkillSetCnt = (float)((OrderId * 30) + 1);
                        SetExaSkillId();
                        mIsSkillAct = true;
                        mIsSkill = true;
                        return true;
                    }
                    break;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.Meikyo)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            switch (skillId)
            {
                case Define.eSkill.s048_Meikyo:// 明鏡止水.
                    if (mIsDown == true)
                    {
                        return false;
                    }
                    if (mIsAttackFirst == false)
                    {
                        return false;
                    }
                    // Meikyo needs a positive stored meikyoNum from the resume data, and the
                    // character must be the first attacker and not downed.
                    if (QuestResData.resumeBattle.meikyoNum <= 0f)
                    {
                        return false;
                    }

                    string path = "AbiStart_Com_048_Control";
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s048_Meikyo, path, Vector3.zero, Vector3.zero, false, false, true);

                    // 境地生成を止める.
                    AbilityStateController.ResetState(true, (int)Define.eAbilityEffectType.enlightenment, false);

                    PlayerCharaDebuffController debuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>();
                    // The buff controller is told to update for the Skill animation. This happens
                    // before the skill name is shown.
                    debuff.UpdateBuff(PlayerChara.EAnim.Skill, 0);

                    //ジョブスキルの名前登録
                    SetJobSkillName(false, "明鏡止水");

                    //明鏡止水の使用回数はカウントしない
                    SetExaSkillId();

                    mIsSkillAct = true;
                    mIsSkill = true;
                    return true;
            }
        }
        else if (setId == QuestDefine.eBattleStartSkill.FastBoost)
        {
            if (BattleCommon.GetEnemyObjects(true) == null)
            {
                return false;
            }
            // FastBoost is considered only for the last attacker. Otherwise the branch falls
            // through to false.
            if (mIsAttackLast == true)
            {
                switch (skillId)
                {
                    case Define.eSkill.s029_FastBoost:// ファストブースト
                        if (mIsDown == true)
                        {
                            return false;
                        }
                        // The fast boost damage is prepared before the skill flags and delay are
                        // set.
                        SetFastBoostDamage();
                        mSkillSetCnt = (float)((OrderId * 10) + 1);
                        mIsSkillAct = true;
                        mIsSkill = true;
                        mIsSkillEnd = false;
                        mIsSkillFirstPlay = true;
                        SetExaSkillId();
                        return true;
                }
            }
        }
        // Any id with no matching branch, and any job-skill case whose condition failed, ends
        // here.
        return false;
    }

    /// <summary>
    /// ジョブスキル名のセット.
    /// </summary>
    private void SetJobSkillName(bool isMultiEntry = true, string skillName = "")
    {
        // The skill id is read again here because this helper is also called from the update
        // methods.
        Define.eSkill skillId = GameResData.player[mId].skillData.id;

        //ジョブスキルの名前登録
        gobjSkillName.GetComponent<PlayerJobSkill>().Set(skillName);
        // The list id is passed to the enemy controller together with this character's object, so
        // enemies can react to the job skill through CheckJobSkillOp.
        int listId = GameResData.player[mId].skillData.listId;
        gobjEnemyController.GetComponent<EnemyController>().CheckJobSkillOp(listId, this.gameObject);

        //シャドーバージョンをサポートメモリアが引っ掛けれるようにチェック
        gobjPlayerController.GetComponent<PlayerCharaController>().SetSupportMemoria(skillId, GetAnimOfs());

        // In single play only the local name display, enemy check and support memoria registration
        // happen.
        if (GameResData.questData.isMulti)
        {
            // Meikyo passes isMultiEntry false. The name is then shown locally but no action or
            // hate is sent to other players.
            if (isMultiEntry)
            {
                //マルチフラグが立ってたら
                //アニメすらないのにスキルヘイトを登録してやる
                PffMultiPlay.PffmpManager ppm = PffMultiPlay.PffmpManager.GetPffmpManager();
                // Both the action start and the job-skill hate go to PhotonTargets.All, so every
                // client, including this one, receives them.
                ppm.SetActionStart(mId, PffMultiPlay.ePffmpAction.JobSkill, (int)skillId, PhotonTargets.All);
                ppm.AddHateJS(ppm.myPlayerID, PhotonTargets.All);
            }
        }
    }

    /// <summary>
    /// 算術.
    /// </summary>
    bool UpdateArithmetic()
    {
        // Arithmetic runs as a small state machine. State 1 counts down, state 2 waits for the
        // stand animation, and state 0 is idle. It returns true only on the frame that moves from
        // 1 to 2.
        if (mIsPlayArithmetic == true)
        {
            switch (mJobSkillPlayStat)
            {
                case 1:
                    // The count is in sixtieths of a second. A delay of 31 runs out after about
                    // 0.52 seconds whatever the frame rate.
                    mSkillSetCnt -= (Time.deltaTime * 60f);
                    if (mSkillSetCnt <= 0f)
                    {
                        // The count is clamped at zero so the overshoot from the last frame does
                        // not carry into the next use.
                        mSkillSetCnt = 0f;
                        SetJobSkillName();
                        ChangeAnim(EAnim.CAMotion);
                        mIsAnimDefault = true;

                        mJobSkillPlayStat = 2;

                        return true;
                    }
                    break;

                case 2:
                    // The skill is over when the motion has returned to Stand, not when the
                    // JobSkillController stops.
                    if (mAnimStat == EAnim.Stand)
                    {
                        // With no argument, AddGaugeBonus takes its amount from skill param0 or
                        // param1, depending on whether a break is active.
                        this.AddGaugeBonus();
                        gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);

                        mJobSkillPlayStat = 0;
                        mIsSkillAct = false;
                        mIsSkill = false;
                        mIsPlayArithmetic = false;

                        return false;
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// ほめる.
    /// </summary>
    bool UpdatePraise()
    {
        // State 0 means Praise is idle. It is left at 0 by this method and armed to 1 in
        // SetBattleStartSkill.
        if (mJobSkillPlayStat == 0)
        {
            return false;
        }
        switch (mJobSkillPlayStat)
        {
            case 1:
                mSkillSetCnt -= (Time.deltaTime * 60f);
                if (mSkillSetCnt <= 0f)
                {
                    mSkillSetCnt = 0f;
                    SetJobSkillName();
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s042_Praise,
                        "AbiStart_Com_042_Control", Vector3.zero, Vector3.zero, false, false, true);

                    // z is dropped so the offsets to the neighbours stay in the x-y plane.
                    Vector3 charaPos = this.gameObject.transform.localPosition;
                    charaPos.z = 0;
                    Vector3 sortiePos;
                    // Each praise effect is placed at the neighbour's default slot position minus
                    // this character's position. For example, a neighbour at (200, 0) and self at
                    // (100, 0) gives an offset of (100, 0).
                    if (mPraiseBeforeId != -1)
                    {
                        sortiePos = new Vector3(PlayerCharaController.charaDefaultPos[mPraiseBeforeId, 0],
                            PlayerCharaController.charaDefaultPos[mPraiseBeforeId, 1], 0f);
                        gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s042_Praise, "Abi_Com_042_Homeru_Control",
                            Vector3.zero, sortiePos - charaPos, false, false, true);
                    }
                    if (mPraiseAfterId != -1)
                    {
                        sortiePos = new Vector3(PlayerCharaController.charaDefaultPos[mPraiseAfterId, 0],
                            PlayerCharaController.charaDefaultPos[mPraiseAfterId, 1], 0f);
                        gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s042_Praise, "Abi_Com_042_Homeru_Control",
                            Vector3.zero, sortiePos - charaPos, false, false, true);
                    }

                    // The character is hidden while the effects play, and mIsSkillEnd marks the
                    // skill as finishing.
                    this.HideChara();
                    mIsSkillEnd = true;

                    mIsAnimDefault = true;
                    mJobSkillPlayStat = 2;

                    return true;

                }
                break;

            case 2:
                // Praise ends when the JobSkillController reports it is no longer playing, rather
                // than on an animation state.
                if (!gobjJobSkill.GetComponent<JobSkillController>().IsPlaying())
                {
                    gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);

                    mJobSkillPlayStat = 0;
                    mIsSkillAct = false;
                    mIsSkill = false;
                    // mIsPlayArithmetic is cleared here as well as in UpdateArithmetic.
                    mIsPlayArithmetic = false;

                    return false;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// CATCH_OUT.
    /// </summary>
    bool UpdateCatchOut()
    {
        // CatchOut uses the same 0/1/2 states as Praise but plays one effect on a single target.
        if (mJobSkillPlayStat == 0)
        {
            return false;
        }
        switch (mJobSkillPlayStat)
        {
            case 1:
                mSkillSetCnt -= (Time.deltaTime * 60f);
                if (mSkillSetCnt <= 0f)
                {
                    mSkillSetCnt = 0f;

                    // This call runs before gobjTargetObject is read below, so the two must stay
                    // in this order.
                    SetTarget(null, false);//ゲームオブジェから取れないから
                    SetJobSkillName();
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s042_Praise,
                        "AbiStart_Com_046_Control", Vector3.zero, Vector3.zero, false, false, true);

                    // The attack data carries only the CatchOut skill id, and the enemy's counter
                    // check works from that id.
                    var data = new DamageController.PlayerAttackData();
                    data.skillId = Define.eSkill.s046_CatchOut;
                    // The target must carry an Enemy component for GetComponent to return one
                    // here.
                    gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, data);

                    this.HideChara();
                    mIsSkillEnd = true;

                    mIsAnimDefault = true;
                    mJobSkillPlayStat = 2;

                    return true;
                }
                break;

            case 2:
                if (!gobjJobSkill.GetComponent<JobSkillController>().IsPlaying())
                {
                    gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd(true);

                    mJobSkillPlayStat = 0;
                    mIsSkillAct = false;
                    mIsSkill = false;
                    return false;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// スロット.
    /// </summary>
    bool UpdateSlot()
    {
        // UpdateSlot does nothing until SetBattleStartSkill has raised mIsPlaySlot.
        if (mIsPlaySlot == false)
        {
            return false;
        }

        switch (mJobSkillPlayStat)
        {
            case 1:
                mSkillSetCnt -= (Time.deltaTime * 60f);
                if (mSkillSetCnt <= 0f)
                {
                    mSkillSetCnt = 0f;
                    SetJobSkillName();
                    ChangeAnim(EAnim.CAMotion);
                    mIsAnimDefault = true;

                    mJobSkillPlayStat = 2;

                    return true;
                }
                break;

            case 2:
                if (mAnimStat == EAnim.Stand)
                {
                    // SetSlot picks and applies the result and stores it in mJobSkillType, which
                    // the next check reads.
                    this.SetSlot();
                    // A result of 3 moves to state 3 to play a follow-up ability. Every other
                    // result finishes the skill at once.
                    if (mJobSkillType == 3)
                    {
                        mJobSkillPlayStat = 3;
                    }
                    else
                    {
                        mJobSkillPlayStat = 0;
                        mIsSkillEnd = true;
                    }

                    return true;
                }
                break;

            case 3:
                // After the slot effect stops, the shared ability is started and the state becomes
                // 4. No case here handles 4, so later calls return false.
                if (!gobjJobSkill.GetComponent<JobSkillController>().IsPlaying())
                {
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlayShareAbility(mId);
                    mIsSkillSkip = true;
                    mIsCaPlay = true;
                    mCaStatus = eAbilityState.init;
                    mJobSkillPlayStat = 4;
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// スロット用パラメーター.
    /// </summary>
    void SetSlot()
    {
        // The result comes from GetSlotId, using the break gauge value or a weighted roll.
        int skillType = this.GetSlotId();
        // The parameter defaults to 1 when master data has no entry for this result.
        float param = 1f;
        if (MasterData.UnitSlotData.ContainsKey(skillType) == true)
        {
            param = MasterData.UnitSlotData[skillType].Param;
        }

        // This is the default message window size. Only Rabbit enlarges it, to 180 by 90.
        int wid = 140;
        int hei = 60;
        PlayerChara.eSlotSet slotSet = (PlayerChara.eSlotSet)skillType;
        switch (slotSet)
        {
            case PlayerChara.eSlotSet.SevenFlash:  // 7フラッシュ.
                this.SetSlotDamage((PlayerChara.eSlotSet)skillType);
                break;

            case PlayerChara.eSlotSet.ToySoldier:  // トイソルジャー.
                this.SetSlotDamage((PlayerChara.eSlotSet)skillType);
                break;

            case PlayerChara.eSlotSet.RandomSummon:// ランダム召喚.
                // The summon multiplier is the parameter divided by 10, so a param of 15 gives
                // 1.5.
                QuestResData.partyBonus.slotSummonMul = (param / 10f);
                break;

            case PlayerChara.eSlotSet.LuckyGirl:   // ラッキーガール.
                QuestResData.partyBonus.skillCritical = true;
                break;

            case PlayerChara.eSlotSet.MoogleDance: // モーグリダンス.
                // MoogleDance stores the full maximum HP as the value in the first damage slot.
                mDamageParam[0].damage = HpController.GetMaxHp();

                if (GameResData.player[mId].mementoParam.healRate > 0)
                {
                    // A positive memento heal rate scales the value up. A rate of 20 turns 1000
                    // into 1200, truncated to an int.
                    mDamageParam[0].damage = (int)(mDamageParam[0].damage * (1f + ((float)GameResData.player[mId].mementoParam.healRate / 100f)));
                }
                break;

            case PlayerChara.eSlotSet.Fever:       // フィーバー.
                // The fever offset is set before SetSlotDamage, which reads it to raise the rate
                // and to allow the 7777 override.
                mSlotFeverOfs = 1;
                this.SetSlotDamage(PlayerChara.eSlotSet.SevenFlash);  // 7フラッシュ.
                QuestResData.partyBonus.skillCritical = true;
                break;

            case PlayerChara.eSlotSet.Joker:       // ジョーカー.
                break;

            case PlayerChara.eSlotSet.Rabbit:      // ラビット.
                // Rabbit uses param percent of maximum HP. A param of 30 with 1000 max HP gives
                // 300, before the heal rate is applied.
                mDamageParam[0].damage = HpController.GetMaxHp() * (param / 100f);

                if (GameResData.player[mId].mementoParam.healRate > 0)
                {
                    mDamageParam[0].damage = (int)(mDamageParam[0].damage * (1f + ((float)GameResData.player[mId].mementoParam.healRate / 100f)));
                }

                wid = 180;
                hei = 90;
                break;
        }

        // Result 3 shows no message. For every other result, UnitSlotData is indexed without a
        // ContainsKey check, so an entry must exist.
        if (skillType != 3)
        {
            MsgWindow.SetMessage(MasterData.UnitSlotData[skillType].Name, MsgWindow.ePriority.jobSkill, true, wid, hei);
        }

        // The result is stored before the remap for 8 below, so mJobSkillType keeps 8 rather than
        // the random number.
        mJobSkillType = skillType;

        // プレイするスロットを決める.
        string path = "AbiStart_Com_034_" + skillType.ToString("00") + "_01_Control";
        // Result 8 picks a random effect number, because Range(1, 7) returns 1 to 6. A roll of 4
        // gives the path "AbiStart_Com_034_04_02_Control".
        if (skillType == 8)
        {
            // ７フラ SP演出.
            skillType = UnityEngine.Random.Range(1, 7);
            path = "AbiStart_Com_034_" + skillType.ToString("00") + "_02_Control";
        }

        // SP演出開始.
        gobjJobSkill.GetComponent<JobSkillController>().Set((int)Define.eSkill.s034_Slot, path, Vector3.zero, Vector3.zero, false, false, false);
        // This increment is what the param3 limits in the Slot and BlueMagic branches count
        // against.
        GameResData.player[mId].skillBonus.skillPlayCnt++;
    }

    /// <summary>
    /// パラメーター設定.
    /// </summary>
    void SetSlotDamage(PlayerChara.eSlotSet slotId)
    {
        // The damage rate defaults to 100 when master data has no entry for this slot.
        float rate = 100f;
        if (MasterData.UnitSlotData.ContainsKey((int)slotId) == true)
        {
            rate = MasterData.UnitSlotData[(int)slotId].Param;
        }

        // フィーバーオフセット.
        float feverRate;
        // The fever multiplier applies only when it exceeds 1. A Fever param of 150 gives 1.5,
        // turning a rate of 100 into 150.
        if (mSlotFeverOfs > 0 && MasterData.UnitSlotData.ContainsKey((int)PlayerChara.eSlotSet.Fever) == true)
        {
            feverRate = MasterData.UnitSlotData[(int)PlayerChara.eSlotSet.Fever].Param;
            feverRate /= 100f;
            if (feverRate > 1f)
            {
                rate *= feverRate;
            }
        }

        BattleCharaCommon battleCommon = this.gameObject.GetComponent<BattleCharaCommon>();
        GameResData.CharaStatus charaStatus = battleCommon.GetStatus();
        float luckParam = PlayerJobSkillBonus.GetSkillRate(PlayerJobSkillBonus.eBonus.luk);
        // Luck is the base luck plus the buff, memento and party premium bonuses.
        float luk = GameResData.player[mId].luck + charaStatus.luckBuffNum + charaStatus.mementoParam.luk
        + QuestResData.partyBonus.premStatus.luk;
        float gysahl = QuestResData.partyBonus.gysahlParam[(int)Define.eGysahlType.Luk];
        // The leader skill turns that luck into lukUp, which is then scaled by the gysahl luck
        // multiplier.
        float lukUp = LeaderSkill.GetCalcParam(Define.eLeaderSkillOut.lo005_LukUp, luk);
        lukUp *= gysahl;
        GameResData.CharaAbilityData abiData = new GameResData.CharaAbilityData();
        abiData.data.attackType = Define.eAbilityAttackType.slot;
        abiData.data.effectType = Define.eAbilityEffectType.damage;
        abiData.data.effectArea = 0;
        abiData.data.effectRate = 100;
        // The effect value is the rate plus half of lukUp times the job-skill luck rate. A rate of
        // 100, lukUp of 40 and rate of 0.5 give 110.
        abiData.data.effectValue = rate + (lukUp * luckParam / 2f);
        mNowAttackType = 1;
        abiData.type = Define.eAbilityType.max;
        // SevenFlash deals normal damage and every other slot result deals magic damage. Fever
        // passes SevenFlash, so it deals normal damage too.
        if (slotId == PlayerChara.eSlotSet.SevenFlash)
        {
            abiData.data.damageType = (int)Define.eDamageType.normal;
        }
        else
        {
            abiData.data.damageType = (int)Define.eDamageType.magic;
        }

        // When there are no enemies, the method returns before anything is added to the turn's
        // skill damage.
        GameObject[] enes = BattleCommon.GetEnemyObjects(false);
        if (enes == null)
        {
            return;
        }
        // num counts every enemy, including those not damaged, and indexes mDamageParam. That
        // array must hold at least as many entries as there are enemies.
        int num = 0;
        int totalDamage = 0;
        foreach (GameObject ene in enes)
        {
            // The break gauge is passed as a fraction, so a gauge of 50 becomes 0.5.
            DamageController.DamageData damage = DamageController.CalcAbilityValue(
                abiData, gameObject, ene, BreakGauge.GetBreakGaugeNum(false) / 100f);
            int bn = (int)BreakGauge.GetBreakGaugeNum(true);
            // When the fever offset is set and the break gauge reads exactly 777, the damage is
            // replaced with 7777.
            if (mSlotFeverOfs > 0 && bn == 777)
            {
                damage.damageNum = 7777;
            }
            DamageController.PlayerAttackData data = new DamageController.PlayerAttackData();
            data.skillId = Define.eSkill.s034_Slot;
            mDamageParam[num].damage = damage.damageNum;
            mDamageParam[num].isCritical = false;
            mDamageParam[num].type = damage.param;
            // Only enemies the calculation marks as damaged take damage and run the counter check.
            if (damage.isDamage)
            {
                // totalDamage sums the SetDamageFast results across enemies.
                totalDamage += ene.GetComponent<Enemy>().SetDamageFast(
                    (int)mDamageParam[num].damage, data, mDamageParam[num].type);
                ene.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, data);
            }
            num++;
        }

        // In multiplayer, the per-enemy damage list is sent as hate to all clients. It includes
        // zeros for enemies that were not damaged.
        if (GameResData.questData.isMulti)
        {
            //mDamageParamの値を投げて終わり
            int[] damageList = new int[num];
            for (int i = 0; i < num; ++i)
            {
                damageList[i] = (int)mDamageParam[i].damage;
            }
            PffMultiPlay.PffmpManager ppm = PffMultiPlay.PffmpManager.GetPffmpManager();
            ppm.AddHateDamage(ppm.myPlayerID, damageList, PhotonTargets.All);
        }

        // The summed damage is added to the turn's skill damage total.
        QuestResData.exaTurnData.skill_damage += totalDamage;
    }

    int GetSlotId()
    {
        // A break gauge of exactly 777 returns result 6 without rolling.
        int bn = (int)BreakGauge.GetBreakGaugeNum(true);
        if (bn == 777)
        {
            return 6;
        }

        // The roll comes from the stored resume data instead of a fresh random number, so the same
        // stored value always gives the same result.
        int nextRand = QuestResData.resumeBattle.nextSlotRand;
        // HP is converted to a percentage to compare with the skill's thresholds.
        float hpRate = HpController.GetHpRate() * 100f;

        // 選んだパラメーター.
        int paramId = 0;
        // param2 is checked first. With param1 = 50 and param2 = 20, HP of 10% uses Rate3, 30%
        // uses Rate2 and 60% uses Rate.
        if (hpRate < GameResData.player[mId].skillData.param2)
        {
            paramId = 2;
        }
        else if (hpRate < GameResData.player[mId].skillData.param1)
        {
            paramId = 1;
        }
        else
        {
            paramId = 0;
        }
        // The loop reads keys 1 to Count in order, so the slot master data is expected to have
        // contiguous keys starting at 1.
        for (int i = 1; i < (MasterData.UnitSlotData.Count + 1); i++)
        {
            m_unit_slot slotData = MasterData.UnitSlotData[i];
            int rate = 0;
            switch (paramId)
            {
                case 0:
                    rate = slotData.Rate;
                    break;
                case 1:
                    rate = slotData.Rate2;
                    break;
                case 2:
                    rate = slotData.Rate3;
                    break;
                default:
                    break;
            }
            // シャドーバージョンによって、確率を上げる場合.
            if (i == 6) 
            {
                // The support memoria parameter divided by 10 is added to result 6's weight and
                // subtracted from result 7's, with 7 clamped at 0. A parameter of 50 shifts the
                // weights by 5.
                rate += (int)(gobjPlayerController.GetComponent<PlayerCharaController>().
                    GetSupportMemoriaparam(Define.eSkill.s034_Slot, 0) / 10f);
            }
            // シャドーバージョンによって、確率を下げる場合.
            else if (i == 7) 
            {
                rate -= (int)(gobjPlayerController.GetComponent<PlayerCharaController>().
                    GetSupportMemoriaparam(Define.eSkill.s034_Slot, 0) / 10f);
                if (rate < 0)
                {
                    rate = 0;
                }
            }
            // This is a weighted pick. With a roll of 25 and weights 10 and 20, the first check
            // fails and leaves 15, and 15 < 20 returns the second entry's id.
            if (nextRand < rate)
            {
                return slotData.Id;
            }
            nextRand -= rate;
        }
        // Result 8 is returned when the roll is not smaller than the sum of all weights.
        return 8;
    }

    /// <summary>
    /// ブレイクゲージを加算する.
    /// </summary>
    void AddGaugeBonus(float premBonus = 0f)
    {
        // A non-zero premBonus is used as given. Only an exact 0 falls back to the skill
        // parameters.
        float num = premBonus;
        // Nothing is added when there is no break gauge object.
        if (gobjBreakGauge != null)
        {
            if (BreakGauge.IsBreakActive(true) == true)
            {
                // During a break the amount is param1 / 1000, so a param1 of 50 adds 0.05 to the
                // break. Otherwise param0 / 1000 goes to the normal gauge.
                if (premBonus == 0f)
                {
                    num = (GameResData.player[mId].skillData.param1 / 1000f);
                }
                gobjBreakGauge.GetComponent<BreakGauge>().AddBreak(num);
            }
            else
            {
                if (premBonus == 0f)
                {
                    num = (GameResData.player[mId].skillData.param0 / 1000f);
                }
                // The normal gauge gets the amount through AddGauge with a second argument of 0
                // and a true flag.
                gobjBreakGauge.GetComponent<BreakGauge>().AddGauge(num, 0f, true);
            }
        }
    }

    /// <summary>
    /// ブレイクゲージを加算する割合を調整せず、そのままの分だけブレイクゲージを増やす.
    /// </summary>
    /// <param name="addNum">加算する割合の分のブレイクゲージ値.</param>
    void AddGaugeSimple(float addNum)
    {
        // Unlike AddGaugeBonus, the amount is never taken from skill data. It goes to AddBreak
        // during a break and to AddGaugeOne otherwise.
        if (gobjBreakGauge != null)
        {
            if (BreakGauge.IsBreakActive(true) == true)
            {
                gobjBreakGauge.GetComponent<BreakGauge>().AddBreak(addNum);
            }
            else
            {
                gobjBreakGauge.GetComponent<BreakGauge>().AddGaugeOne(addNum);
            }
        }
    }
}
