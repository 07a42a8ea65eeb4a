/*
 * Starts a player character's job skill for the current attack and provides small setters for
 * single fields of the character's battle status. AttackSkillCheck first confirms that the
 * requested skill is the player's own and resets the per-skill counters. It ends the action if
 * there are no enemies, then branches per skill. Each branch checks that skill's conditions (break
 * gauge, HP rate, play count, critical, weapon) and builds a weapon-dependent effect label. It
 * sets up targets and damage through SetSkillNormalDamage or SetSkillMagicDamage, starts the
 * effect with JobSkillController.Set and raises the flags the rest of the class reads. Shared
 * state runs through GameResData.player[mId].skillBonus: strRate is put in place before the damage
 * setup calls and in some branches restored afterwards, and skillPlayCnt counts plays for the
 * skills that limit or index by it.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour 
{
    /// <summary>
    /// Each case either returns or breaks when its conditions fail, which leaves the character's
    /// flags in the reset state set below. Otherwise it starts an effect and sets flags such as
    /// mIsSkillAct, mIsSkill and mIsSkillEnd, which other PlayerChara code reads.
    /// </summary>
    private void AttackSkillCheck(Define.eSkill skill)
    {
        // Only the skill stored in this player's skillData is handled. Any other id returns before
        // the reset, so the current skill state stays untouched.
        if (skill != GameResData.player[mId].skillData.id)
        {
            return;
        }

        // These counters and flags are cleared before the enemy check. An early exit in any branch
        // below therefore always leaves the skill inactive and the attack count at zero.
        mSkillSetCnt = 0.0f;
        mIsSkillAct = false;
        mIsMultiTarget = false;
        mAttackCnt = 0;

        // When GetEnemyObjects returns null, the battle component is told the action is over and
        // no skill is started.
        if (BattleCommon.GetEnemyObjects(true) == null)
        {
            gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
            return;
        }

        switch (skill)
        {
            case Define.eSkill.s013_Jump:
                {
                    // The spear variant of the effect is the default, and every other weapon type
                    // falls back to the w00 label.
                    string skillLabel = "AbiStart_Com_013_w01_Control";
                    if (GameResData.player[mId].weaponType != (int)Define.eWeaponType.spear)
                    {
                        skillLabel = "AbiStart_Com_013_w00_Control";
                    }

                    SetJobSkillName(true);
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillLabel, Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();

                    // Jump marks the skill as both acting and ended at once and sets mIsTurnEndJs.
                    // It hands off to the arousal and turn-end handling rather than to a damage
                    // path.
                    mIsSkillAct = true;
                    mIsSkillEnd = true;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    SetArousalActive(false);

                    mIsTurnEndJs = true;
                    break;
                }
            case Define.eSkill.s006_Holy:
                {
                    // Holy and Flare take no weapon mapping or target setup here and delegate
                    // everything to PlayJobSkillAbility.
                    PlayJobSkillAbility(skill);
                    break;
                }
            case Define.eSkill.s008_Flare:
                {
                    PlayJobSkillAbility(skill);
                    break;
                }

            case Define.eSkill.s011_Iai:              //居合い
                {
                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //ターゲットを設定
                    SetSkillNormalDamage(0);

                    //ジョブスキルウィンドウに名前を表示
                    SetJobSkillName(true);

                    //攻撃モーションをセット（武器計算）
                    string wpnId = "";

                    // The weapon type picks the suffix of the effect label. Blade-like weapons
                    // share w09, cane and rod share w03, the thrown group shares w18, and unlisted
                    // types get w99.
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                        case Define.eWeaponType.axe:
                            wpnId = "w09";
                            break;

                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.throwing:
                            // This suffix is the weapon type number padded to two digits, so a
                            // weaponType of 1 yields "w01".
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }

                    //忍者は武器によって変わるためここで処理
                    if (GameResData.player[mId].jobId == (int)Define.eJobId.Ninja)
                    {
                        // The job check runs after the weapon switch and overrides whatever suffix
                        // the weapon produced.
                        wpnId = "w23";
                    }

                    //演出をセット＆再生
                    string label = "AbiStart_Com_011_" + wpnId + "_Control";
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, label, Vector3.zero, Vector3.zero, false, false, true);
                    // The effect is set before this party bonus is written, and the ability is
                    // played after it.
                    QuestResData.partyBonus.breakShellingRate = 1.1f;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);

                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    // mIsMultiResult is set only in this branch. The ability was already played
                    // above, so these flags are read after PlaySkillAbility has returned.
                    mIsSkill = true;
                    mIsMultiResult = true;

                    SetExaSkillId();

                    break;
                }

            case Define.eSkill.s014_Disturbance:    //幻惑
                {
                    SetJobSkillName(true);

                    // All nine target slots are cleared so the slots filled below are the only
                    // ones the counter loop and damage code can see.
                    for (int i=0; i<9; i++)
                    {
                        gobjSkillTarget[i] = null;
                    }

                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //ターゲットを設定
                    SetSkillNormalDamage(0);
                    // Slots 0 and 1 are always filled, so every outcome hits at least twice. Slots
                    // 2 and 3 are added only by the longer outcomes below.
                    SetSkillNormalDamage(1, true);

                    int maxP1 = GameResData.player[mId].skillData.param1;   //２連続の確率
                    int maxP2 = GameResData.player[mId].skillData.param2;   //３連続の確率
                    int maxP3 = GameResData.player[mId].skillData.param3;   //４連続の確率
                    // The three params act as weights. For example, 50, 30 and 20 give maxP 100,
                    // and Random.Range(0, 100) returns 0 to 99, since the integer overload
                    // excludes the upper bound.
                    int maxP = maxP1 + maxP2 + maxP3;
                    int rnd = 0;
                    // If all weights are zero, rnd stays 0. That passes the first test below, so
                    // the outcome is two hits.
                    if (maxP > 0)
                    {
                        rnd = Random.Range(0, maxP);
                    }

                    string skillLabel = "";
                    int num = 1;

                    // The effect id is taken from the controller instead of the weapon switch used
                    // by the other skills, and it is formatted into the label as two digits.
                    int disturbId = gobjJobSkill.GetComponent<JobSkillController>().GetDisturbanceId(mId); //演出ＩＤ待避

                    // Continuing the 50/30/20 example: rnd 0 to 50 gives 2 hits, 51 to 80 gives 3,
                    // and 81 to 99 gives 4. The boundaries use <=, so rnd equal to maxP1 still
                    // counts as the first outcome.
                    if (rnd <= maxP1)
                    {
                        //攻撃モーションをセット（武器計算）
                        skillLabel = "AbiStart_Com_014_00_w" + disturbId.ToString("00") + "_Control";
                        num = 2;
                    }
                    else if (rnd <= maxP1 + maxP2)
                    {
                        //攻撃モーションをセット（武器計算）
                        skillLabel = "AbiStart_Com_014_01_w" + disturbId.ToString("00") + "_Control";

                        //ターゲットを設定
                        SetSkillNormalDamage(2, true);

                        num = 3;
                    }
                    else
                    {
                        //攻撃モーションをセット（武器計算）
                        skillLabel = "AbiStart_Com_014_02_w" + disturbId.ToString("00") + "_Control";

                        //ターゲットを設定
                        SetSkillNormalDamage(2, true);
                        SetSkillNormalDamage(3, true);

                        num = 4;
                    }

                    //====================================================
                    //対象を複数持つ場合は、出現する対象にバーストカウンターをチェック
                    DamageController.PlayerAttackData pd = new DamageController.PlayerAttackData();
                    pd.skillId = skill;
                    // num matches the number of slots filled above, so the loop checks a counter
                    // for slots 0 through num-1 only.
                    for (int j = 0; j < num; j++)
                    {
                        gobjSkillTarget[j].GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, pd);
                    }
                    //====================================================


                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillLabel, Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;
                    // The attack and target counters are zeroed again after the target setup, so
                    // the playback starts from the first of the num targets.
                    mAttackCnt = 0;
                    mTargetCnt = 0;

                    //奥義再生
                    mIsSkill = true;
                    mIsSkillAct = true;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);

                    SetExaSkillId();

                    break;
                }

            case Define.eSkill.s031_OverRush:             //オーバーラッシュ
                {
                    // When the blowOfAkatsuki state is active, all three checks are skipped.
                    // Otherwise the power memento, a break gauge of at least param2 and fewer than
                    // param1 earlier plays are all required.
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.blowOfAkatsuki) == false)
                    {
                        if (QuestResData.memento.type != Define.eMemento.power)
                        {
                            return;
                        }

                        if (BreakGauge.GetBreakGaugeNum(true) < GameResData.player[mId].skillData.param2)
                        {
                            return;
                        }

                        if (GameResData.player[mId].skillBonus.skillPlayCnt >= GameResData.player[mId].skillData.param1)
                        {
                            return;
                        }
                    }

                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //ターゲット選択
                    SetSkillNormalDamage(0);

                    //ジョブスキルウィンドウに名前を表示
                    SetJobSkillName(true);

                    // The effect is placed at the target's local position, raised by 64 for gsize
                    // 1 or by 96 for gsize 2. Any other gsize leaves the position unchanged.
                    Vector3 vec = gobjTargetObject.transform.localPosition;
                    GameResData.CharaStatus trgStatus = gobjTargetObject.GetComponent<BattleCharaCommon>().GetStatus();
                    if (trgStatus.gsize == 1)
                    {
                        vec.y += 64.0f;
                    }
                    else if (trgStatus.gsize == 2)
                    {
                        vec.y += 96.0f;
                    }

                    //攻撃モーションをセット（武器計算）
                    string wpnId = "";
                    // This mapping differs from the other skills: gun and the blade types use
                    // their own padded number, while cane and rod share w03.
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.gun:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                        case Define.eWeaponType.axe:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }

                    //侍は武器によって変わるためここで処理
                    if (GameResData.player[mId].jobId == (int)Define.eJobId.Samurai)
                    {
                        // As with the ninja in Iai, the job check overrides the weapon-based
                        // suffix.
                        wpnId = "w17";
                    }

                    //演出をセット＆再生
                    string label = "Abi_Com_031_" + wpnId + "_Control";

                    // This is one of the branches that passes a non-zero position to Set, here the
                    // adjusted target position. Its label also uses the Abi_Com prefix rather than
                    // AbiStart_Com.
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, label, vec, Vector3.zero, false, false, true);

                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsSkillEnd = true;

                    SetExaSkillId();

                    // The play count grows here, and the param1 check above compares against it on
                    // later turns, so the limit applies across turns.
                    mIsDamageSkip = true;
                    GameResData.player[mId].skillBonus.skillPlayCnt++;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    break;
                }
            case Define.eSkill.s018_DarkSword: //ダークソード
                {
                    //攻撃モーションをセット（武器計算）
                    string wpnId = "";
                    // Only the weapon suffix is chosen in this branch. Targeting, naming and
                    // playback are left to SetSkillDark, which receives this suffix.
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                            wpnId = "w00";
                            break;

                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.axe:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }

                    SetSkillDark(Define.eSkill.s018_DarkSword, wpnId);

                    break;
                }
            case Define.eSkill.s033_Mystery: //ミスティック
                {
                    //攻撃モーションをセット（武器計算）
                    string wpnId = "";
                    // There is no case for the thrown weapon group here, so shuriken, blitzBall
                    // and boomerang fall to w99.
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                        case Define.eWeaponType.axe:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }
                    SetSkillDark(Define.eSkill.s033_Mystery, wpnId);

                    break;
                }

            case Define.eSkill.s022_Dance: //踊り子
                {
                    //攻撃モーションをセット（武器計算）
                    string move = string.Empty;
                    // rnd is 0 to 99. The sensualDance state forces it to 100, which always
                    // reaches the last dance below.
                    int rnd = Random.Range(0, 100);
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.sensualDance))
                    {
                        rnd = 100;
                    }

                    // 行動一回分消費
                    if (rnd < 25)
                    {
                        // A roll under 25 spends the action with no effect, and mJobSkillType 0
                        // records that no dance was chosen.
                        gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
                        mJobSkillType = 0;
                        break;
                    }

                    SetJobSkillName(true);

                    // Sword-type weapons get the _w08 variant, and every other type keeps _w99.
                    string str = "_w99";
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                        case Define.eWeaponType.sword:
                            str = "_w08";
                            break;

                        default:
                            break;
                    }

                    string skillMsg = "";
                    // With the roll split into quarters, 25 to 49 gives type 1, 50 to 74 gives
                    // type 2, and 75 and above, including the forced 100, gives type 3.
                    if (rnd < 50)
                    {
                        skillMsg = "ウィークポルカ";
                        move = "AbiStart_Com_022_00" + str + "";
                        mJobSkillType = 1;
                    }
                    else if (rnd < 75)
                    {
                        skillMsg = "ドレインサンバ";
                        move = "AbiStart_Com_022_01" + str + "";
                        mJobSkillType = 2;
                    }
                    else
                    {
                        skillMsg = "剣の舞";
                        move = "AbiStart_Com_022_02" + str + "";
                        // Only the third dance raises strRate, to param2. It is set before
                        // SetSkillNormalDamage below so the damage setup sees it.
                        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param2;
                        mJobSkillType = 3;
                    }

                    // The dance's own name is shown through the message window, in addition to the
                    // job skill name set earlier.
                    MsgWindow.SetMessage(skillMsg, MsgWindow.ePriority.jobSkill, true, 0, 60);

                    SetSkillNormalDamage(0);
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, move, Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();
                    mIsSkill = true;
                    mIsSkillAct = true;
                    // After playback starts, strRate is set back to 100, so the param2 rate from
                    // the third dance applies only to the damage prepared above.
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);

                    //終了してしまえばそれで終わる
                    GameResData.player[mId].skillBonus.strRate = 100;
                    SetExaSkillId();
                    break;
                }
            case Define.eSkill.s023_MagicSword: //魔法剣士
                {
                    // strRate is reset first, so even the early breaks below leave it at 100.
                    GameResData.player[mId].skillBonus.strRate = 100;

                    // 炎陣の魔法剣士
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.fireAddParty))
                    {
                        // If any one of the three party element states is active, the branch stops
                        // here without a target, effect or ActionEnd call.
                        break;
                    }
                    // 闇陣の魔法剣士
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.darkAddParty))
                    {
                        break;
                    }
                    // 聖陣の魔法剣士
                    if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.saintAddParty))
                    {
                        break;
                    }

                    // This is one of the branches that checks the return of SetSkillNormalDamage.
                    // A false result ends the action instead of playing the effect.
                    if (SetSkillNormalDamage(0) == false)
                    {
                        gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
                        break;
                    }

                    string wpnId = "";
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                        case Define.eWeaponType.sword:
                            wpnId = "w00";
                            break;


                        default:
                            wpnId = "w99";
                            break;
                    }

                    SetJobSkillName(true);

                    // The label is made of two padded numbers, mMagicSwordId and the weapon
                    // suffix. For example, an mMagicSwordId of 2 with a sword gives
                    // "AbiStart_Com_023_02_w00_Control".
                    string skillLabel = "AbiStart_Com_023_" + mMagicSwordId.ToString("00") + "_" + wpnId + "_Control";
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillLabel, Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();
                    mIsAnimDefault = true;
                    mIsSkillAct = true;
                    mIsSkillEnd = true;

                    SetExaSkillId();
                    break;
                }

            case Define.eSkill.s027_Decapitate: //超絶技巧
                {
                    // The skill fires only on the last attack and only while the break is active.
                    // Otherwise the reset flags stand.
                    if ((mIsAttackLast == false)
                    ||  (BreakGauge.IsBreakActive(true) == false))
                    {
                        break;
                    }

                    string wpnId = "";
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                            wpnId = "w00";
                            break;

                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.axe:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }

                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //ターゲットを設定
                    SetSkillNormalDamage(0);

                    //ジョブスキルウィンドウに名前を表示
                    SetJobSkillName(true);
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, "AbiStart_Com_027_" + wpnId + "_Control", Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();

                    mIsSkillAct = true;
                    // mIsSkillReq is cleared so the request is not handled a second time. This
                    // branch sets mIsSkillAct but not mIsSkill or mIsSkillEnd.
                    mIsSkillReq = false;

                    SetExaSkillId();
                    break;
                }
            case Define.eSkill.s032_Throw: //ブーメラン
                {
                    // 一度初期化
                    UpdateCritical(false);

                    // Critical state and damageRate are cleared before the check, so a
                    // non-critical result leaves no leftover bonus from an earlier turn.
                    GameResData.player[mId].skillBonus.damageRate = 0;

                    // ディスピが入っていると奥義の形態が分からないので先に判定しておく
                    if (DamageController.IsCritical(gameObject) == false)
                    {
                        // The skill proceeds only on a critical. This check runs before any status
                        // is changed.
                        break;
                    }

                    UpdateCritical(true);

                    // GetThrowId picks the form. Its value selects both the label, a single digit
                    // after a literal 0, so 2 gives "AbiStart_Com_032_02_Control", and the name
                    // row in MasterData.UnitThrowData.
                    mJobSkillType = GetThrowId();
                    string label = "AbiStart_Com_032_0" + mJobSkillType.ToString() + "_Control";
                    string skillMsg = MasterData.UnitThrowData[mJobSkillType].Name;

                    int flyBonus = GameResData.player[mId].flyBonus;

                    // Despite its name, trgStatus is this character's own status. It is
                    // temporarily given skill attributes so that SetSkillNormalDamage sees them.
                    GameResData.CharaStatus trgStatus = gameObject.GetComponent<BattleCharaCommon>().GetStatus();

                    // 特殊形態のみ属性付与
                    if (mJobSkillType == 2)
                    {
                        // 順番が大切
                        trgStatus.isSkillElement = true;
                        // Form 2 gets the thunder element in slot 0 of skillAttribute, with
                        // isSkillElement set first, and it skips the fly changes.
                        trgStatus.skillAttribute[0] = (int)Define.eCharaAttr.thunder;
                    }
                    // 基本形態のみ飛行属性付与
                    else
                    {
                        // BF補正がかかっていたらキャンセル
                        if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
                        {
                            // When the weapon's attrFly is negative, the fly bonus is raised by
                            // one for the damage setup. For example, a flyBonus of 0 becomes 1
                            // until it is restored below.
                            SetFlyBonus(1 + flyBonus);
                        }
                        //順番が大切
                        trgStatus.skillAttrFly = true;
                    }

                    // The temporary status is committed before SetSkillNormalDamage so that the
                    // damage setup reads it. Moving this call after the damage setup would drop
                    // the skill attributes.
                    gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(trgStatus);
                    SetSkillNormalDamage(0);

                    // BF補正がかかっていたら解除
                    if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
                    {
                        // The original fly bonus is restored both through SetFlyBonus and on
                        // trgStatus, so the UpdateStatus call below also carries the restored
                        // value.
                        SetFlyBonus(flyBonus);
                        trgStatus.flyBonus = flyBonus;
                    }

                    //順番が大切
                    trgStatus.skillAttribute[0] = 0;
                    // All temporary skill attributes are cleared and committed back, whichever
                    // form set them, so they affect only the damage prepared above.
                    trgStatus.skillAttrFly = false;
                    trgStatus.isSkillElement = false;
                    gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(trgStatus);

                    // 特殊形態のみデバフ付与(敵に即時適用)
                    if (mJobSkillType == 3)
                    {
                        // Form 3 applies a damage rate of -20 to the current target immediately,
                        // not through the later damage flow.
                        gobjTargetObject.GetComponent<Enemy>().SetDamageRate(-20.0f);
                    }

                    SetJobSkillName(true);

                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, label, Vector3.zero, Vector3.zero, false, false, true);

                    MsgWindow.SetMessage(skillMsg, MsgWindow.ePriority.jobSkill, true, 0, 60);
                    // The first damage entry is forced critical, consistent with the critical
                    // check that allowed this branch to run.
                    mDamageParam[0].isCritical = true;

                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    mIsSkillEnd = true;

                    SetExaSkillId();

                    break;
                }

            case Define.eSkill.s038_Dark:             //アラウンドダーク
                {
                    // Three gates apply in order: a break gauge of at least param2, a max HP of at
                    // least 10, and a current HP rate strictly above param1 percent.
                    if (BreakGauge.GetBreakGaugeNum(true) < GameResData.player[mId].skillData.param2)
                    {
                        break;
                    }

                    // For example, a param1 of 30 gives per 0.3.
                    float per = GameResData.player[mId].skillData.param1 / 100.0f;

                    int maxHp = HpController.GetMaxHp();
                    // A max HP under 10 blocks the skill before the HP rate is read.
                    if (maxHp < 10)
                    {
                        break;
                    }

                    //HP回復確認
                    float rate = HpController.GetHpRate();
                    // With per 0.3, an HP rate of 0.3 or lower blocks the skill and 0.31 lets it
                    // run.
                    if (rate <= per)
                    {
                        break;
                    }

                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //ターゲットを設定
                    SetSkillNormalDamage(0);

                    //ジョブスキルウィンドウに名前を表示
                    SetJobSkillName(true);

                    string wpnId = "";
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                        case Define.eWeaponType.katana:
                            wpnId = "w00";
                            break;

                        case Define.eWeaponType.spear:
                        case Define.eWeaponType.nail:
                        case Define.eWeaponType.axe:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w99";
                            break;
                    }

                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, "AbiStart_Com_038_" + wpnId + "_Control", Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsSkillEnd = true;

                    SetExaSkillId();

                    // The play count grows after SetExaSkillId and before the ability is played.
                    // Other skills, such as Sange below, read this counter from the shared
                    // skillBonus.
                    GameResData.player[mId].skillBonus.skillPlayCnt++;
                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);

                    break;
                }
            case Define.eSkill.s039_ShadowAlterEgo: //シルエット
                {
                    // skillQuest must be at least 1. It sets how many extra hits this skill adds.
                    if (GameResData.player[mId].skillBonus.skillQuest <= 0)
                    {
                        break;
                    }

                    //分身した数だけ攻撃（連続ダメージ）
                    int cntEx = GameResData.player[mId].skillBonus.skillQuest - 1;    //ターゲットに与える回数（繰り返し処理）

                    int id = GameResData.player[mId].weaponType;

                    // For example, skillQuest 3 gives cntEx 2 and a weaponType of 1 gives
                    // "AbiStart_Com_039_02_w01_Control". Unlike the other branches, the weapon
                    // number is used with no mapping.
                    string wpnId = "AbiStart_Com_039_" + cntEx.ToString("00") + "_w" + id.ToString("00") + "_Control";

                    // The alter-ego state is switched off before the effect is set.
                    EnableShadowAlterEgo(false);

                    //演出をセット＆再生
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, wpnId, Vector3.zero, Vector3.zero, false, false, true);

                    //ターゲットを設定
                    SetSkillNormalDamage(0);

                    // Slot 0 is set up before this with the current strRate. Only the extra hits
                    // in slots 1 and 2 use param0, after which the saved rate is put back.
                    int rate = GameResData.player[mId].skillBonus.strRate;
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;
                    // cntEx 0 adds slot 1, and cntEx 1 or more adds slots 1 and 2. The fourth
                    // argument is false for both, unlike the calls in other branches.
                    if (cntEx >= 0)
                    {
                        SetSkillNormalDamage(1,false,true,false);
                    }

                    if (cntEx >= 1)
                    {
                        SetSkillNormalDamage(2, false, true, false);
                    }

                    //====================================================
                    //対象を複数持つ場合は、出現する対象にバーストカウンターをチェック
                    DamageController.PlayerAttackData pd = new DamageController.PlayerAttackData();
                    pd.skillId = skill;
                    // The loop runs cntEx times over slots 0 to cntEx-1. With skillQuest 1, cntEx
                    // is 0 and no counter is checked.
                    for (int j = 0; j < cntEx; j++)
                    {
                        gobjSkillTarget[j].GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, pd);
                    }
                    //====================================================

                    //ダメージ計算用のスキル回数を設定
                    GameResData.player[mId].skillBonus.strRate = rate;

                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsSkillEnd = true;

                    GameResData.player[mId].skillBonus.skillPlayCnt++;

                    break;
                }
            case Define.eSkill.s041_ShootOverlaid: //影ぬい
                {
                    // Targeting runs before any other work. With no target, nothing is set and the
                    // flags stay reset.
                    SetTarget();
                    if (gobjTargetObject == null)
                    {
                        break;
                    }

                    // The target enemy's count chooses both the rate and the label below.
                    int num = gobjTargetObject.GetComponent<Enemy>().GetShootOverlaidNum();

                    //ダメージレートをセット
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    // A count of 0 uses param0, 1 uses param1, and 2 or more uses param2. The
                    // count is capped at 2, so 5 still produces the _02_ label.
                    if (num == 1)
                    {
                        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param1;
                    }
                    else if (num >= 2)
                    {
                        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param2;
                        num = 2;
                    }

                    // The third argument true is the same one Meikyo passes for its second hit,
                    // here used for the single target.
                    SetSkillNormalDamage(0,false,true);

                    SetJobSkillName(true);

                    string wpnId = "";
                    switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                    {
                        case Define.eWeaponType.sword:
                        case Define.eWeaponType.knightSword:
                        case Define.eWeaponType.dagger:
                            wpnId = "w00";
                            break;

                        case Define.eWeaponType.cane:
                        case Define.eWeaponType.rod:
                            wpnId = "w03";
                            break;

                        case Define.eWeaponType.shuriken:
                        case Define.eWeaponType.blitzBall:
                        case Define.eWeaponType.boomerang:
                            wpnId = "w18";
                            break;

                        default:
                            wpnId = "w" + GameResData.player[mId].weaponType.ToString("00");
                            break;
                    }

                    // For example, num 1 with a sword gives "AbiStart_Com_041_01_w00_Control". The
                    // default case pads the raw weapon number, so unlisted types get their own
                    // suffix rather than w99.
                    string skillLabel = "AbiStart_Com_041_" + num.ToString("00") + "_"+ wpnId + "_Control";
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillLabel, Vector3.zero, Vector3.zero, false, false, true);
                    HideChara();
                    mIsAnimDefault = true;
                    mIsSkillAct = true;

                    //奥義再生
                    mIsSkill = true;
                    mIsSkillEnd = true;

                    // The count grows after the damage setup, so the rate choice above is not
                    // affected by this play.
                    GameResData.player[mId].skillBonus.skillPlayCnt++;
                    SetExaSkillId();
                    break;
                }
            case Define.eSkill.s045_Sange: //三業断章
                {
                    // The skill fires only while the break is active.
                    if (BreakGauge.IsBreakActive(true) == false)
                    {
                        break;
                    }

                    // mIsCritical is cleared first and set again below only if the first damage
                    // entry turned out critical.
                    mIsCritical = false;

                    // The label step is one more than the number of earlier plays. For example, a
                    // skillPlayCnt of 0 gives "AbiStart_Com_045_01_Control". The count is not
                    // raised in this branch, so another part of the code advances it.
                    int cnt = GameResData.player[mId].skillBonus.skillPlayCnt + 1;

                    //ジョブスキル演出をセット
                    string skillCType = "AbiStart_Com_045_" + cnt.ToString("00") + "_Control";
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillCType, Vector3.zero, Vector3.zero, false, false, true);
                    SetJobSkillName(true);
                    GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;

                    //飛行キラー効果ON
                    GameResData.CharaStatus trgStatus = gameObject.GetComponent<BattleCharaCommon>().GetStatus();

                    int flyBonus = GameResData.player[mId].flyBonus;

                    // BF補正がかかっていたらキャンセル
                    if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
                    {
                        // The same temporary fly-bonus raise as in the Throw skill is applied for
                        // the duration of the damage setup.
                        SetFlyBonus(1 + flyBonus);
                    }

                    //順番が大切
                    trgStatus.skillAttrFly = true;
                    // The fly attribute must be committed before SetSkillNormalDamage reads the
                    // status, then cleared and committed again afterwards.
                    gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(trgStatus);
                    SetSkillNormalDamage(0);

                    // BF補正がかかっていたら解除
                    if (GameResData.player[mId].equipMainWeapon.attrFly < 0)
                    {
                        SetFlyBonus(flyBonus);
                        trgStatus.flyBonus = flyBonus;
                    }

                    //順番が大切
                    trgStatus.skillAttrFly = false;
                    gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(trgStatus);

                    //クリティカルが発生していたらフィニッシュに伝搬
                    if (mDamageParam[0].isCritical)
                    {
                        // The critical result of the first hit is carried in mIsCritical so that
                        // the finishing part of the skill can use it.
                        mIsCritical = true;
                    }

                    // The attack counter is zeroed after the damage setup so that playback starts
                    // from the first hit.
                    mAttackCnt = 0;
                    HideChara();

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkillAct = true;
                    mIsSkill = true;
                    mIsSkillEnd = true;
                    break;
                }
            case Define.eSkill.s048_Meikyo:  //双龍剣舞
                {
                    mIsCritical = false;

                    // This gate is the same as the one in IsMeikyo. A change to one must be
                    // mirrored in the other, or callers of IsMeikyo will disagree with what this
                    // branch does.
                    float per = GameResData.player[mId].skillData.param1 / 100.0f;
                    if ((mIsAttackLast) &&
                        (gobjBreakGauge.GetComponent<BreakGauge>().GetGaugeNum(true) >= per))
                    {
                        // The initial w01 is always replaced, because the switch below has a
                        // default case.
                        string wpnId = "w01";

                        switch ((Define.eWeaponType)GameResData.player[mId].weaponType)
                        {
                            case Define.eWeaponType.sword:
                            case Define.eWeaponType.knightSword:
                            case Define.eWeaponType.dagger:
                            case Define.eWeaponType.katana:
                            case Define.eWeaponType.axe:
                                wpnId = "w09";
                                break;

                            case Define.eWeaponType.spear:
                                wpnId = "w01";
                                break;

                            case Define.eWeaponType.nail:
                                wpnId = "w05";
                                break;

                            case Define.eWeaponType.cane:
                            case Define.eWeaponType.rod:
                                wpnId = "w03";
                                break;

                            default:
                                wpnId = "w99";
                                break;
                        }

                        string skillLabel = "AbiStart_Com_048_" + wpnId + "_Control";
                        gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, skillLabel, Vector3.zero, Vector3.zero, false, false, true);

                        // param0 is applied to both hits and the previous strRate is restored
                        // after them. The skill name is set between the damage calls and that
                        // restore.
                        int rate = GameResData.player[mId].skillBonus.strRate;
                        GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;
                        SetSkillNormalDamage(0);
                        SetSkillNormalDamage(1, false, true);

                        // This branch passes its own display name to SetJobSkillName instead of
                        // the default one.
                        SetJobSkillName(true,"燕返し");

                        GameResData.player[mId].skillBonus.strRate = rate;

                        mAttackCnt = 0;
                        HideChara();

                        //ディフォルト攻撃再生
                        mIsAnimDefault = true;

                        //奥義再生
                        mIsSkillAct = true;
                        mIsSkill = true;
                        mIsSkillEnd = true;

                        gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    }
                    break;
                }
            case Define.eSkill.s047_ElementalBurst:
                {
                    if (BreakGauge.IsBreakActive(true) == false)
                    {
                        break;
                    }

                    SetJobSkillName(true);

                    // The id is formatted to three digits, giving "AbiStart_Mag_177_Control",
                    // which is a magic label rather than a job skill one.
                    int magicId = 177;
                    string label = "AbiStart_Mag_" + magicId.ToString("000") + "_Control";
                    // The last Set argument is false here and in the Bahamut branch, and true in
                    // the other calls in this method.
                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, label, Vector3.zero, Vector3.zero, false, false, false);
                    // The character is not hidden in this branch. It plays the CAMotion animation
                    // while the magic damage is set up.
                    ChangeAnim(EAnim.CAMotion);

                    Define.eAbilityAttackType attackType = Define.eAbilityAttackType.skillElement;
                    SetSkillMagicDamage(skill, attackType, null);

                    //ディフォルト攻撃再生
                    mIsAnimDefault = true;

                    //奥義再生
                    mIsSkill = true;
                    mIsSkillEnd = true;

                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    SetExaSkillId();
                    break;
                }
            case Define.eSkill.s021_Bahamut:
                {
                    // The branch needs a break gauge of at least param2 and fewer than param1
                    // earlier plays. Each successful play raises the count below.
                    if (BreakGauge.GetBreakGaugeNum(true) < GameResData.player[mId].skillData.param2)
                    {
                        break;
                    }

                    if (GameResData.player[mId].skillBonus.skillPlayCnt >= GameResData.player[mId].skillData.param1)
                    {
                        break;
                    }

                    SetJobSkillName(true);

                    gobjJobSkill.GetComponent<JobSkillController>().Set((int)skill, "AbiStart_Smn_003_Control", Vector3.zero, Vector3.zero, false, false, false);
                    ChangeAnim(EAnim.Summon);
                    SetSkillMagicDamage(skill, Define.eAbilityAttackType.skillSummon, null);

                    // Unlike the other branches, the default animation is off and mIsSkillEnd
                    // stays false. The summon runs through mIsCaPlay with mCaStatus summonSkill.
                    mIsAnimDefault = false;
                    mIsSkill = true;
                    mIsSkillEnd = false;
                    mIsCaPlay = true;
                    mCaStatus = eAbilityState.summonSkill;

                    gobjPlayerController.GetComponent<PlayerCharaController>().PlaySkillAbility(mId);
                    GameResData.player[mId].skillBonus.skillPlayCnt++;
                    SetExaSkillId();
                    break;
                }
        }
    }

    /// <summary>
    /// Returns true only when this player's skill is Meikyo, this is the last attack, and the
    /// instance break gauge is at least param1 percent. This matches the gate that starts Meikyo in
    /// AttackSkillCheck.
    /// </summary>
    public bool IsMeikyo()
    {
        if (GameResData.player[mId].skillData.id != Define.eSkill.s048_Meikyo)
        {
            return false;
        }

        float per = GameResData.player[mId].skillData.param1 / 100.0f;
        if ((mIsAttackLast) &&
            (gobjBreakGauge.GetComponent<BreakGauge>().GetGaugeNum(true) >= per))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a weapon-specific label from the skill id and the raw weapon number. For example, id
    /// 13 with weaponType 1 gives "AbiStart_Com_013_w01_Control". If Set reports failure, it
    /// retries with the generic "AbiStart_Com_013_Control".
    /// </summary>
    private void PlayJobSkill(int id, Vector3 tag, Vector3 ofs, bool ex, bool animTrans, bool mat)
    {
        Define.eWeaponType wType = (Define.eWeaponType)GameResData.player[mId].weaponType;

        string label = "AbiStart_Com_" + id.ToString("000") + "_w" + ((int)wType).ToString("00") + "_Control";

        // Only a false return triggers the fallback, so a weapon-specific label that Set accepts
        // is never replaced by the generic one.
        bool ret = gobjJobSkill.GetComponent<JobSkillController>().Set(id, label, tag, ofs, ex, animTrans, mat);
        if (ret == false)
        {
            label = "AbiStart_Com_" + id.ToString("000") + "_Control";
            gobjJobSkill.GetComponent<JobSkillController>().Set(id, label, tag, ofs, ex, animTrans, mat);
        }
    }

    /// <summary>
    /// This setter and the ones below use the same get, modify, UpdateStatus round trip on this
    /// character's status. Each changes exactly one field and commits it at once.
    /// </summary>
    void SetAddElement(int eleId)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.addElement = eleId;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

    /// <summary>
    /// Only damageLimit changes. The other fields are written back as GetStatus returned them.
    /// </summary>
    void SetDamageLimit(int limit)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.damageLimit = limit;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

    /// <summary>
    /// Only premLimit changes, through the same round trip.
    /// </summary>
    void SetPremDamageLimit(int limit)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.premLimit = limit;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

    /// <summary>
    /// Called by the Throw and Sange skills around SetSkillNormalDamage to raise the fly bonus
    /// temporarily and then restore it.
    /// </summary>
    void SetFlyBonus(int flyBonus)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.flyBonus = flyBonus;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

    /// <summary>
    /// Sets only skillAttrFly, the same field that the Throw and Sange branches set directly on
    /// their own status copy.
    /// </summary>
    void SetFlyStatus(bool active)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.skillAttrFly = active;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

    /// <summary>
    /// The argument is written into the kind field of the status unchanged.
    /// </summary>
    void UpdateDestroyer(int dest)
    {
        GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        status.kind = dest;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
    }

}
