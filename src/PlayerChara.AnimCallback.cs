/*
 * Drives the player character's side of battle animation: appearing on and leaving the field,
 * going down, winning, dying, starting an ability, and resolving hits when an animation point
 * fires. Entry methods set the shared flags mIsBattleField, mIsAnimDefault, mIsDown and mIsAttack
 * and pick an animation through ChangeAnim. They also start or stop looping job-skill effects
 * through the JobSkillController on gobjJobSkill. AnimCallBack's damage branch reads the
 * precomputed mDamageParam entries and applies them to one target or to every enemy, adding
 * ailments from attack-addition records and mystic weapon additions. It then feeds the break gauge
 * and, in multiplayer, sends the resulting HP. Private query helpers decide which skill and weapon
 * additions apply under the current skill, ability and slot flags.
 */
using System.Collections.Generic;
using UnityEngine;

///-----------------------------------------------------------------
/// <summary>
///     キャラクター制御.</summary>
///-----------------------------------------------------------------
public partial class PlayerChara : MonoBehaviour
{
    /// 熱血の有効状態
	private void EnableOverPowerEffect(bool enable)
	{
        // Without a job skill object there is nothing to start or stop, and the GetComponent calls
        // below would fail, so the method does nothing.
        if( gobjJobSkill == null )
        {
            return;
        }

		// The equipped skill id is read on every call, so this method acts only while skill 1 is
		// equipped; with any other skill the enable flag is ignored.
		int jobSkillId = (int)GameResData.player[mId].skillData.id;

		if( jobSkillId == 1 )
		{
            /// 熱血
            if( enable != true )
            {
                // Turning the effect off ends the animation whatever the strength bonus is, so an
                // effect started earlier still stops after the bonus drops to zero.
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
            }
            else
            {
                // The looping effect starts only while strUp is positive, so a character with
                // skill 1 but no strength bonus shows nothing.
                if( GameResData.player[mId].skillBonus.strUp > 0 )
                {
                    gobjJobSkill.GetComponent<JobSkillController>().
                        Set( jobSkillId, "Abi_Com_001_During_Control", Vector3.zero, Vector3.zero, false );
                }
            }
		}
	}

    /// 景気づけの有効状態
	private void EnableWarCryEffect(bool enable)
	{
        if( gobjJobSkill == null )
        {
            return;
        }

		// Same pattern as EnableOverPowerEffect, but keyed to skill 36 and its own animation name;
		// it also requires a positive strUp before starting.
		int jobSkillId = (int)GameResData.player[mId].skillData.id;

		if( jobSkillId == 36 )
		{
            /// 景気づけ
            if( enable != true )
            {
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
            }
            else
            {
                if( GameResData.player[mId].skillBonus.strUp > 0 )
                {
                    gobjJobSkill.GetComponent<JobSkillController>().
                        Set( jobSkillId, "Abi_Com_036_During_Control", Vector3.zero, Vector3.zero, false );
                }
            }
		}
	}

    /// 幻影化の有効状態
    private void EnableAlterEgo( bool enable )
    {
        // Unlike the effect methods above, gobjJobSkill is not checked for null here, so it must
        // be assigned whenever skill 12 is equipped and this is called.
        int jobSkillId = (int)GameResData.player[mId].skillData.id;

        if( jobSkillId != 12 )
        {
            /// 幻影化
            return;
        }

        if( enable != true )
        {
            gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
        }
        else
        {
            // Enabling does something only while mIsSkillAct is true; otherwise the call leaves
            // the current animation as it is.
            if( mIsSkillAct == true )
            {
                // The running animation is ended before starting a new one so the crouching and
                // standing variants never play together; the variant follows mIsDown, which
                // InStart, SetDown and SetDie maintain.
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );

                /// 伏せアニメを起動したかどうか
                if( mIsDown == true )
                {
                    gobjJobSkill.GetComponent<JobSkillController>().
                        Set( jobSkillId, "Abi_Com_012_Under_Down_Control", 
                            Vector3.zero, Vector3.zero, false, false, true );
                }
                else
                {
                    gobjJobSkill.GetComponent<JobSkillController>().
                        Set( jobSkillId, "Abi_Com_012_Under_Stand_Control", 
                            Vector3.zero, Vector3.zero, false, false, true );
                }
            }
        }
    }

    /// 影身の幻影化の有効状態
    private void EnableShadowAlterEgo( bool enable )
    {
        int jobSkillId = (int)GameResData.player[mId].skillData.id;

        if( jobSkillId != 39 )
        {
            /// 影身の幻影化
            return;
        }

        if( enable != true )
        {
            // Turning off uses the string overload with "Under", the same word that all four
            // animations started below carry in their names.
            gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( "Under" );            
        }
        else
        {
            // skillQuest selects the variant. At zero or below nothing is shown, at 1 the base
            // Down or Stand animation plays, and above 1 the "2" animation plays. For example,
            // skillQuest 3 while mIsDown is true plays Abi_Com_039_Under_Down2_Control.
            if( GameResData.player[mId].skillBonus.skillQuest > 0 )
            {
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
    
                /// 伏せアニメを起動したかどうか
                if( mIsDown == true )
                {
                    if( GameResData.player[mId].skillBonus.skillQuest == 1 )
                    {
                        gobjJobSkill.GetComponent<JobSkillController>().Set
                            ( jobSkillId, "Abi_Com_039_Under_Down_Control", Vector3.zero, Vector3.zero, false, false, true );
                    }
                    else
                    {
                        gobjJobSkill.GetComponent<JobSkillController>().Set
                            ( jobSkillId, "Abi_Com_039_Under_Down2_Control", Vector3.zero, Vector3.zero, false, false, true );
                    }        
                }
                else
                {
                    if( GameResData.player[mId].skillBonus.skillQuest == 1 )
                    {
                        gobjJobSkill.GetComponent<JobSkillController>().Set
                            ( jobSkillId, "Abi_Com_039_Under_Stand_Control", Vector3.zero, Vector3.zero, false, false, true );
                    }
                    else
                    {
                        gobjJobSkill.GetComponent<JobSkillController>().Set
                            ( jobSkillId, "Abi_Com_039_Under_Stand2_Control", Vector3.zero, Vector3.zero, false, false, true );
                    }
                }
            }
        }
    }

    /// 歌唱の有効状態
    private void EnableSingEffect( bool enable )
    {
        if( gobjJobSkill == null )
        {
            return;
        }

        int jobSkillId = (int)GameResData.player[mId].skillData.id;

        /// 吟遊詩人のプレミアム起動チェック
        if( mIsPlayPremiumSing == true )
        {
            // The premium sing flag overrides the equipped skill, so a character whose own skill
            // is not 24 still gets the song effect while mIsPlayPremiumSing is set.
            jobSkillId = 24;
        }

        if( jobSkillId == 24 )
        {
            /// 歌唱
            if( enable != true )
            {
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
            }
            else
            {
                // The premium sing flag satisfies this check on its own, even when no job skill is
                // active.
                if( mIsSkillAct == true || mIsPlayPremiumSing == true )
                {   // ジョブスキルの起動中のみ起動
                    gobjJobSkill.GetComponent<JobSkillController>().Set
                        (
                            jobSkillId, "Abi_Com_024_During_Control", Vector3.zero, Vector3.zero, 
                            false, false, false
                        );
                }
            }
        }
    }

    /// 計算の有効状態
    private void EnableArithmeticEffect( bool enable )
    {
        if( gobjJobSkill == null )
        {
            return;
        }

        int jobSkillId = (int)GameResData.player[mId].skillData.id;

        if( jobSkillId == 26 )
        {
            /// 計算
            if( enable != true )
            {
                gobjJobSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
            }
            else
            {
                // The effect starts only after SetPanelNum has set mIsPlayArithmetic, which
                // happens when the character's line panel matches the requested sortie number.
                if( mIsPlayArithmetic == true )
                {
                    gobjJobSkill.GetComponent<JobSkillController>().
                        Set
                        (
                            jobSkillId, "Abi_Com_026_During_Control", Vector3.zero,
                            Vector3.zero, false, false, true
                        );
                }
            }
        }
    }

    /// 連撃が装備されているかどうか
    private bool IsSkillContinuous()
    {
        // Each check below returns false on its own, so the job-specific exclusions take effect
        // even when the continuous skill is equipped.
        Define.eSkill jobSkillId = GameResData.player[mId].skillData.id;

        /// クイーンだった場合
        if( GameResData.player[mId].jobId == 178 )
        {
            int type = (int)QuestResData.memento.type;
            // The ability is looked up in the slot chosen by the current memento type; the two
            // master ids tested below turn the continuous skill off for this job.
            int AbilitasId = GameResData.player[mId].abilityData[type].data.masterId;
            if( AbilitasId == 91 || AbilitasId == 92 )
            {
                /// 仮面・ディフェンスソードは連撃はかからない
                return false;
            }
        }

        // For job 121 the skill is disabled only while mIsPremAbility is set; without it, the
        // normal checks below apply.
        if( (GameResData.player[mId].jobId == 121) && (mIsPremAbility == true) )
        {
            /// ホーク（プレミアム）はジョブスキル連撃は無効
            return false;
        }

        if( jobSkillId != Define.eSkill.s009_Continuous )
        {   /// 連撃は無効
            return false;
        }
        // A hidden skill counts as not equipped even when its id matches.
        if( GameResData.player[mId].skillData.isHide == true )
        {   /// 非表示
            return false;
        }
        return true;
    }

    /// 彗星の一撃が装備されているかどうか
    private bool IsSkillComet()
    {
        Define.eSkill jobSkillId = GameResData.player[mId].skillData.id;
        // Comet requires every condition below: the comet skill is equipped, the skill is not
        // skipped, at least one enemy target exists, the character is neither asleep nor frozen,
        // and the ability defines a comet count.
        if( jobSkillId != Define.eSkill.s044_Comet )
        {
            return false;
        }
        if( mIsSkillSkip == true )
        {   /// スキル発動不可
            return false;
        }
        if( BattleCommon.GetEnemyObjects( true ) == null )
        {   /// ターゲット該当なし
            return false;
        }
        if( IsSetBuff( Define.eStateEffectId.sleep ) == true )
        {   /// 眠り状態
            return false;
        }
        if( IsSetBuff( Define.eStateEffectId.freeze ) == true )
        {   /// 凍結
            return false;
        }
        // The master id of the ability in the current memento slot keys into UnitAbilityData; a
        // CometNum of zero means the ability has no comet hit configured.
        int type = (int)QuestResData.memento.type;
        int workId = GameResData.player[mId].abilityData[type].masterId;
        int cometNum = MasterData.UnitAbilityData[workId].CometNum;
        if( cometNum == 0 )
        {   /// 彗星の一撃数値設定なし
            return false;
        }
        return true;
    }

    /// アニメーションコールバック
    public void SetBaseAnim()
    {
        if( mIsAttack == true )
        {
            Utility.Log( "Attack to default" );
        }

        // These resets return the character to a neutral stand state. No line move is pending, no
        // attack is running, the next attack has not yet sent damage, and interrupts are allowed
        // again. BattleCharaCommon is then told the action ended.
        mIsChangeMoveLine = false;
        mIsAnimDefault = false;
        mAnimStat = EAnim.Stand;
        mIsAttack = false;
        mPlayCaInterrupt = true;
        mIsAttackDamageSent = false;
        gameObject.GetComponent<BattleCharaCommon>().ActionEnd();

        // On the field the visual child is recentred and the stand animation plays; off the field
        // it is moved to the x 500 offset, the same offset SetOut uses when removing a character
        // at once.
        if( mIsBattleField == true )
        {   /// バトルフィールドに出ている
            gobjCharaPosition.transform.localPosition = Vector3.zero;
            ChangeAnim( EAnim.Stand );
        }
        else
        {
            gobjCharaPosition.transform.localPosition = new Vector3( 500.0f, 0.0f, 0.0f );
        }
    }

    /// ゲーム開始時に登場
    public void InStart( bool isDown = false )
    {
        // ResetPosition runs before the early return, so even a character already on the field has
        // its position reset.
        ResetPosition( true );

        // A character already on the field is not entered a second time; only the position reset
        // above applies.
        if( mIsBattleField != false )
        {
            return;
        }
        
        gameObject.SetActive( true );
        
        // Entering down skips the entry animation and shows the down pose. The arousal, hissatsu
        // and violent indicators turn on, and the debuff display moves to z -1.
        if( isDown == true )
        {
            ChangeAnim( EAnim.Down );
            EnableSingEffect( true );
            SetArousalActive( true );
            SetHissatsuActive( true );
            SetViolentActive( true );
            gobjDebuffController.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
        }
        else
        {
            ChangeAnim( EAnim.In );
            EnableOverPowerEffect( true );
            EnableWarCryEffect( true );
            EnableSingEffect( true );

            // An entering character that cannot act, per the existing note on paralysis or
            // petrification, gets the same debuff display position and indicators as one entering
            // down.
            if( IsCanNotAction() == true )
            {   /// 麻痺、石化時
                gobjDebuffController.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );
                SetArousalActive( true );
                SetHissatsuActive( true );
                SetViolentActive( true );
            }
        }
        
        // Both child offsets are zeroed so a character moved to x 500 by SetBaseAnim or SetOut
        // appears in place again.
        gobjCharaPosition.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        gobjPremiumSkill.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        mIsBattleField = true;
        mIsAnimDefault = true;

        /// ロード時に処理されない場合があるため再度ここでも設定
        if( GameResData.player[mId].jobId == 354 )
        {   /// コスモス
            gobjCosmosAura.SetActive( true );
        }

        // A character that cannot act is recorded as down even when it entered with isDown false.
        // For example, a paralysed character plays the In animation but ends with mIsDown true.
        if( IsCanNotAction() == true )
        {   /// 行動不可になっているか
            isDown = true;
        }
        mIsDown = isDown;

        // The skill set counter restarts at zero on each entry, and the over-power object is
        // hidden until something turns it on again.
        mSkillSetCnt = 0.0f;

        gobjOverPower.SetActive( false );
    }

    /// 被ダメージ等により戦闘不能に下層
    public void SetDown( bool isPremium = false )
    {
        // The down animation plays at once, and mIsAnimDefault becomes true; SetDie instead leaves
        // it false.
        ChangeAnim( EAnim.Down );

        // A down caused during a premium skill skips the sing effect.
        if( isPremium == false )
        {
            /// 歌唱を有効
            EnableSingEffect( true );
        }

        gobjDebuffController.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.0f );

        mIsDown = true;
        mIsAnimDefault = true;
    }
    
    /// 戦闘不能時の状態に変更
    public void SetDownState()
    {
        // Besides resetting the debuff controller, job 112 also loses its premium counter here;
        // ResetSpritWave does the same and then refreshes the controller.
        gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest( 25 );

        if( GameResData.player[mId].jobId == 112 )
        {
            QuestResData.resumeBattle.premCount[mId] = 0;
        }
    }

    /// 共演の連撃数リセット
    public void ResetSpritWave()
    {
        // Only job 112 keeps this counter; for other jobs the call does nothing.
        if( GameResData.player[mId].jobId != 112 )
        {
            return;
        }

        QuestResData.resumeBattle.premCount[mId] = 0;

        // After the counter is zeroed, the controller refreshes this character's attribute display
        // with the new value.
        gobjPlayerController.GetComponent<PlayerCharaController>().UpdateAttrChara( mId, false );
    }

    /// 出陣順番を更新をセット
    public void SetPanelNum( int linePanelNum, int setNum )
    {
        Define.eSkill jobSkillId = GameResData.player[mId].skillData.id;

        // mIsPlayArithmetic is set only when the two numbers match; a call where they differ
        // leaves any earlier value in place.
        if( jobSkillId == Define.eSkill.s026_Arithmetic )
        {   /// 計算
            if( linePanelNum == setNum )
            {   /// 指定順番のキャラ
                mIsPlayArithmetic = true;
            }
        }

        /// 次の出陣順番
        mSortieNum = setNum;
        
        // -1 means no sortie slot, and GetSortieNum reports it as such, so a character that cannot
        // act drops out of the queued order even though setNum was stored first.
        if( IsCanNotAction() == true )
        {   /// 行動不可
            mSortieNum = -1;        // 出陣指定番号の解除
        }
    }

    /// 出陣順番を取得
    public int GetSortieNum()
    {
        return mSortieNum;
    }

    /// 通常の登場処理
    public void SetIn()
    {
        // The state on entry is saved so SetSingOut can tell whether the character was already
        // fighting. If it was, a later SetSingOut(true) leaves it on the field.
        mIsSingBattleField = mIsBattleField;

        // A character already on the field just returns to the stand animation; none of the entry
        // setup below runs.
        if( mIsBattleField == true )
        {
            ChangeAnim( EAnim.Stand );
            return;
        }
        if( GameResData.questData.isChocoboDungeon == true )
        {   /// チョコボダンジョンで逃走中
            // In the chocobo dungeon, job 46 with escape state 3 has escape cleared and its root
            // moved back to row mId of charaDefaultPos. Its current z is kept.
            if( mEscapeStat == 3 )
            {
                if( GameResData.player[mId].jobId == 46 )
                {   /// チョコボの場合
                    ShowCharaAnimEnd();

                    mEscapeStat = 0;
                    
                    Vector3 basePos = gameObject.transform.localPosition;
                    gameObject.transform.localPosition =
                        new Vector3( (float)PlayerCharaController.charaDefaultPos[mId, 0],
                                        (float)PlayerCharaController.charaDefaultPos[mId, 1],
                                        basePos.z );
                }
            }
        }
        // Offsets are zeroed and the over-power object is hidden before the In animation, matching
        // the end state of InStart.
        gobjCharaPosition.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        gobjPremiumSkill.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        gameObject.SetActive( true );
        gobjOverPower.SetActive( false );
        ChangeAnim( EAnim.In );
        mIsAnimDefault = true;
        mIsBattleField = true;

        /// ロード時に処理されない場合があるため再度ここでも設定
        if( GameResData.player[mId].jobId == 354 )
        {   /// コスモス
            gobjCosmosAura.SetActive( true );
        }
    }

    /// スティール時のキャラチェンジ移動
    public void SetStealMove()
    {
        // The move runs once per request: mIsResetPosition must be set, and it is cleared after
        // the move starts.
        if( mIsResetPosition == false )
        {
            return;
        }

        // Move speed per party slot, indexed by mId, so mId must be 0 to 4. For example, slot 1
        // moves at 20 and slot 3 at 40.
        int[] spd = { 55, 20, 55, 40, 40 };
        int moveSpeed = spd[ mId ];

        if( GameResData.questData.isChocoboDungeon == true )
        {   /// チョコボダンジョンで逃走中
            // In the chocobo dungeon every slot moves at 20 instead.
            moveSpeed = 20;
        }

        // The target is the slot's default position at z 0, unlike SetIn, which keeps the current
        // z.
        SetCharaMove(
            new Vector3( (float)PlayerCharaController.charaDefaultPos[mId, 0],
            (float)PlayerCharaController.charaDefaultPos[mId, 1], 0.0f ),
            moveSpeed );

        mIsResetPosition = false;
    }

    /// 通常の退陣処理
    public void SetOut()
    {
        // A character already off the field is left unchanged.
        if( mIsBattleField == false )
        {
            return;
        }

        /// 支援キャラは退場させない
        if( QuestResData.IsExaSupport( mId ) == true ) return;

        // Support characters returned above keep mIsBattleField true; everyone else is marked off
        // the field before the exit is chosen.
        mIsBattleField = false;
        mIsCounterIn = false;
        // A hidden character, or one unable to act outside a premium skill, is removed at once
        // with no exit animation. It is shown, moved to x 500, deactivated, and every looping
        // effect and indicator is turned off. Any other character plays Out and stays active for
        // the animation to finish.
        if( ( mIsHide == true ) || ( ( IsCanNotAction() == true ) && ( mIsPlayPremiumSkill == false ) ) )
        {
            ShowChara();
            gobjCharaPosition.transform.localPosition = new Vector3( 500.0f, 0.0f, 0.0f );
            gameObject.SetActive( false );
            EnableOverPowerEffect( false );
            EnableWarCryEffect( false );
            SetArousalActive( false );
            SetHissatsuActive( false );
            SetViolentActive( false );
            EnableSingEffect( false );
            mIsAnimDefault = false;
        }
        else
        {
            ChangeAnim( EAnim.Out );
            mIsAnimDefault = true;
        }
    }

    /// 吟遊詩人の出陣順番移動で登場したときの退陣処理
    public void SetSingOut( bool isExaNext )
    {
        // For an extra sortie, a character that was already on the field before the bard's sortie
        // move stays on. Otherwise the controller is told to bring in a character before this one
        // leaves.
        if( isExaNext == true )
        {
            if( mIsSingBattleField == true )
            {
                return;
            }

            gobjPlayerController.GetComponent<PlayerCharaController>().InCHaracterLow( mId );
        }
        mIsBattleField = false;
        ChangeAnim( EAnim.Out );
        mIsAnimDefault = true;
    }

    /// アニメーションポイントで呼ばれるコールバック
    public void AnimCallBack( CharaMgr.eStatus stat, int dataId )
    {
        // Called from animation events with the kind of point reached. The damage case resolves
        // one hit, and the position case alternates between the attack line and the starting spot.
        switch( stat )
        {
        case CharaMgr.eStatus.actionEnd:    /// 行動終了（出陣時）
            mIsAttack = false;
            break;
        
        case CharaMgr.eStatus.damage:       /// ダメージ
            // The sent flag is raised before any early exit below, so it stays true even when the
            // hit is skipped; SetBaseAnim clears it.
            mIsAttackDamageSent = true;
            bool isCritical = false;
            mIsSplitAttack = false;
            float breakGaugeParam = 0.0f;
            bool isDamageHit = false;

            // The split-attack flag is passed to every SetDamage call in this hit and cleared
            // after both branches.
            if( ( GameResData.player[mId].skillData.id == Define.eSkill.s011_Iai ) && ( mIsSkillAct == true ) )
            {   /// 居合斬り
                mIsSplitAttack = true;
            }

            /// 戦闘ダメージ設定
            if( mNowAttackType == 0 )
            {   /// 単体

                // skillCount indexes both mDamageParam and gobjSkillTarget. It is mAttackCnt,
                // which advances per hit for multi-target skills, so consecutive damage points
                // walk through the targets.
                int skillCount = mAttackCnt;
                if( mIsPlayPremiumSkill == true )
                {
                    /// デモで一撃発動の場合
                    if( GameResData.player[mId].jobId == 358 )
                    {   /// アレクサンドリアの双子
                        // For job 358, a premium hit always uses the first damage entry.
                        skillCount = 0;
                    }
                }

                Define.eSkill skillId = GameResData.player[mId].skillData.id;
                if( mIsSkillAct == true )
                {   /// スキル処理の加算分
                    if( ( skillId == Define.eSkill.s014_Disturbance ) ||         /// 霊撃
                        ( skillId == Define.eSkill.s048_Meikyo ) )               /// 明鏡止水
                    {
                        // While one of these skills is active, each hit retargets to the skill
                        // target at the current index instead of the attack's main target.
                        gobjTargetObject = gobjSkillTarget[ skillCount ];
                    }

                    /// 影身の幻影化は攻撃時のターゲットに直接攻撃
                    if( ( skillId == Define.eSkill.s039_ShadowAlterEgo ) &&
                        ( mIsPlayPremiumSkill == false ) && ( mIsCaPlay == false ) )
                    {
                        gobjTargetObject = gobjSkillTarget[ skillCount ];
                    }
                }
                if( mIsMultiTarget == true )
                {   /// 複数対象
                    // An index past the array, a missing target or an inactive target returns from
                    // the whole callback. This skips the crit effect, break gauge, slot, combo and
                    // multiplayer steps below, and mAttackCnt does not advance.
                    if( gobjSkillTarget.Length <= skillCount )
                    {
                        return;
                    }
                    gobjTargetObject = gobjSkillTarget[ skillCount ];
                    if( gobjTargetObject == null )
                    {
                        return;
                    }
                    if( gobjTargetObject.activeSelf == false )
                    {
                        return;
                    }
                }

                bool isPlayerToPLayer = gobjTargetObject.GetComponent<BattleCharaCommon>().IsPlayer();
                // An enemy that is not taking damage ends the case through break, which leaves the
                // switch and the method, with the same effect as the returns above.
                if( ( isPlayerToPLayer == false ) && ( gobjTargetObject.GetComponentInChildren<Enemy>().IsSetDamageTarget() == false ) )
                {
                    break;
                }

                if( ( mIsSkillAct == true ) && ( skillId == Define.eSkill.s022_Dance ) )
                {   /// 舞踏
                    // Dance ends its skill on the first hit it lands. Type 1 also lowers the
                    // target's damage, using param0 for the amount.
                    mIsSkill = false;
                    gobjPlayerController.GetComponent<PlayerCharaController>().EndSkillAbility( mId );

                    if( mJobSkillType == 1 )
                    {
                        gobjTargetObject.GetComponent<Enemy>().SetParamDown
                            ( EnemyDebuffIcon.eType.DamageDown, 1, 0, GameResData.player[mId].skillData.param0, 0 );
                    }
                }

                // Throw type 3 lowers the target's defence by param0; other throw types add
                // nothing here.
                if( ( mIsSkillAct == true ) && ( skillId == Define.eSkill.s032_Throw ) )
                {   /// 投げる
                    if( mJobSkillType == 3 )
                    {
                        int defDownParam = GameResData.player[mId].skillData.param0;
                        gobjTargetObject.GetComponent<Enemy>().SetParamDown
                            ( EnemyDebuffIcon.eType.DefDown, 1, 0, defDownParam, 0 );
                    }
                }

                // The stored damage is truncated to an int. An entry of -1 still gets applied but
                // is not counted as a hit for the break gauge below.
                int damage = (int)mDamageParam[ skillCount ].damage;

                /// 状態異常付与
                List<int> attackAdditionalList = GetAttackAdditionalList();
                // Attack additions are skipped during a premium skill, and ids missing from the
                // master table are skipped one by one.
                if( ( attackAdditionalList.Count > 0 ) && ( mIsPlayPremiumSkill == false ) )
                {
                    for( int i = 0; i < attackAdditionalList.Count; i++ )
                    {
                        int workId = attackAdditionalList[i];

                        if( MasterData.UnitAttackAdditionData.ContainsKey( workId ) != true )
                        {
                            continue;
                        }

                        /// HP回復
                        m_unit_attack_addition addition = MasterData.UnitAttackAdditionData[workId];
                        if( addition.Type == 2 )
                        {
                            // Heal amount. A fixed Param0 wins over the percentage in Param1, then
                            // the memento heal rate boosts the result. For example, damage 1000
                            // with Param0 0 and Param1 20 heals 200; with healRate 50 it heals
                            // 300.
                            int healHp = damage;

                            /// パラメータの設定値のほうを優先
                            if( addition.Param0 > 0 )
                            {   /// ダメージ量固定回復
                                healHp = addition.Param0;
                            }
                            else if( addition.Param1 > 0 )
                            {   /// ダメージ量上昇回復
                                healHp = (int)( healHp * ( addition.Param1 / 100.0f ) );
                            }

                            if( GameResData.player[mId].mementoParam.healRate > 0 )
                            {
                                healHp = (int)( healHp * ( 1.0f + ( GameResData.player[mId].mementoParam.healRate / 100.0f ) ) );
                            }

                            // The heal goes to the whole party through the controller, not to this
                            // character alone.
                            gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll( healHp, false, false );

                        }

                        /// 状態異常付与（毒）
                        if( AtkAdditionCommon.IsHit( addition ) == true )
                        {
                            // Each addition gets its own hit roll. Type 0 applies poison and type
                            // 8 darkness; a heal addition (type 2) also rolls, but neither branch
                            // matches it.
                            if( addition.Type == 0 )
                            {
                                SetPoisonAddBuff( gobjTargetObject, addition, 0 );
                            }
                            if( addition.Type == 8 )
                            {   /// 暗闇
                                SetDarknessAddBuff( gobjTargetObject, addition );
                            }
                        }
                    }
                }

                /// ミスティックウェポン型の特殊アビリティ発生チェック
                GameResData.MysticAdditionData work_addition =
                    GetMysticAddition( m_mystic_additional.AdditionalType.DeathSickle );

                // Weapon additions apply only when IsMysticAttackAddition allows them for the
                // current skill and ability state.
                if( IsMysticAttackAddition() == true )
                {
                    /// デスサイズの追加効果
                    if( mIsDeathAttack == true )
                    {   /// デスサイズ発動準備中
                        // An armed death attack marks the target once, then disarms so the next
                        // hit does not repeat it.
                        gobjTargetObject.GetComponentInChildren<Enemy>().SetDeathCheck();
                        mIsDeathAttack = false;
                    }

                    /// リボルバーの追加効果
                    work_addition = GetMysticAddition( m_mystic_additional.AdditionalType.BlackOut );
                    if( work_addition != null )
                    {
                        if( MysticWeaponCommon.IsHit( work_addition.rate ) == true )
                        {   /// 状態異常付与
                            gobjTargetObject.GetComponentInChildren<Enemy>().
                                SetDarknessBuff( work_addition.turn, (int)work_addition.param, true );
                        }
                    }

                    /// カーバンクルリングの追加効果
                    work_addition = GetMysticAddition( m_mystic_additional.AdditionalType.VenomBite );
                    if( work_addition != null )
                    {
                        if( MysticWeaponCommon.IsHit( work_addition.rate ) == true )
                        {   /// 状態異常付与
                            float maxHp = gobjTargetObject.GetComponent<BattleCharaCommon>().GetStatus().maxHp;
                            // Venom poison per turn is a percentage of the target's max HP, at
                            // least 1, and capped by limit when limit is positive. For example,
                            // max HP 50000 at param 2 gives 1000; with limit 500 it becomes 500.
                            float damage2 = maxHp * ( work_addition.param / 100.0f );
                            if( damage2 <= 0.0f ) damage2 = 1;
                            if( ( damage2 > work_addition.limit ) && ( work_addition.limit > 0 ) ) damage2 = work_addition.limit;

                            gobjTargetObject.GetComponentInChildren<Enemy>().
                                SetPoisonBuff( work_addition.turn, (int)damage2, 0, true );
                        }
                    }

                }

                // For a single target, the critical flag comes straight from this hit's entry.
                isCritical = mDamageParam[ skillCount ].isCritical;
                if( isPlayerToPLayer == false )
                {
                    // The value SetDamage returns, not the raw damage, is what gets added to the
                    // premium skill damage total below.
                    var damageResult = gobjTargetObject.GetComponentInChildren<Enemy>().
                        SetDamage( damage, mDamageParam[ skillCount ].type, mIsSplitAttack );
                    Utility.Log( "SetDamage : " + damage +
                        " ID:" + gobjTargetObject.GetComponentInChildren<Enemy>().GetId() );

                    /// 写真機の追加ライトダメージ
                    if( mPictLightDamage > 0 )
                    {
                        /// ライトダメージ
                        gobjTargetObject.GetComponentInChildren<Enemy>().
                            SetDamage( mPictLightDamage, DamageController.eDamageResultType.light, mIsSplitAttack );

                        // The picture light damage is a one-shot bonus: applied once to this
                        // target, then cleared.
                        mPictLightDamage = 0;
                    }

                    if( mIsPlayPremiumSkill == true )
                    {
                        QuestResData.exaTurnData.characteristic_skill_damage += damageResult;
                    }

                    // The leader skill counter rises when the target is no longer live or acting
                    // after the hit; job 439 never adds to it.
                    if( gobjTargetObject.GetComponentInChildren<Enemy>().IsLiveFastOrNotEndAction() == false )
                    {
                        if( GameResData.player[mId].jobId != 439 )
                        {   /// リリック
                            QuestResData.resumeBattle.leaderSkillCnt[ mId ]++;
                        }
                    }
                }
                else
                {
                    /// 反射呪文時は、敵のように同倍で跳ね返す
                    gobjTargetObject.GetComponentInChildren<PlayerChara>().SetDamageFast( true );
                    // A player target gets the same damage back as a reflection, with its
                    // fast-damage mode set first.
                    gobjTargetObject.GetComponentInChildren<PlayerChara>().
                        SetDamage( damage, DamageController.eDamageResultType.reflection, Define.eDamageType.max, gobjCounterObject );
                }

                /// 毒のエナジーボルトはステータス異常
                if( mDamageParam[ skillCount ].damage != -1.0f ) isDamageHit = true;

                // After a drain hit while the skill request is pending, the skill name is shown,
                // heal-up accessories are checked, and the drain start animation plays.
                if( ( skillId == Define.eSkill.s030_HpDrain ) && ( mIsSkillReq == true ) )
                {   /// 生命の記憶
                    /// 吸収後にHP回復
                    SetJobSkillName( true, string.Empty );
                    gobjPlayerController.GetComponent<PlayerCharaController>().CheckHealUpAccessory();
                    gobjJobSkill.GetComponent<JobSkillController>().Set
                        ( (int)skillId, "AbiStart_Com_030_Control", Vector3.zero, Vector3.zero, false );
                }

                if( mIsPoison == true )
                {   /// 毒付与
                    // The bio buff uses the damage entry at index 0 here, not skillCount.
                    SetBioBuff( gobjTargetObject, 0 );
                }

                if( ( ( mIsSkillAct == true ) &&
                    ( ( skillId == Define.eSkill.s014_Disturbance ) ||
                    ( skillId == Define.eSkill.s048_Meikyo ) ||
                    ( skillId == Define.eSkill.s039_ShadowAlterEgo ) ) ) || ( mIsMultiTarget == true ) )
                {   /// 複数対象攻撃
                    // The counter wraps at 9 so the index stays within nine targets. For example,
                    // 8 becomes 9 and wraps to 0.
                    mAttackCnt++;
                    if( mAttackCnt >= 9 )
                    {
                        mAttackCnt -= 9;
                    }
                }

                /// ミスティックウェポン型の追加ゲージ
                if( IsMysticAttackAddition() == true )
                {
                    work_addition = GetMysticAddition( m_mystic_additional.AdditionalType.HighVoltage );
                    if( work_addition != null )
                    {
                        // High voltage adds its param to the break gauge number directly, separate
                        // from the gauge update done after the branch.
                        BreakGauge.SetGaugeNumberEx( work_addition.param );
                    }
                }
            }
            else
            {    /// 範囲

                // Area hits pair enemies with damage entries by order, so mDamageParam needs at
                // least as many entries as enemies returned. A null list applies nothing and
                // leaves entry 0 unchanged.
                GameObject[] targetObjects = BattleCommon.GetEnemyObjects( false );
                int totalDamage = 0;
                int hitCount = 0;
                if( targetObjects != null )
                {
                    foreach( GameObject workObject in targetObjects )
                    {
                        int workDamage = (int)mDamageParam[ hitCount ].damage;

                        workObject.GetComponentInChildren<Enemy>().
                            SetDamage( workDamage, mDamageParam[ hitCount ].type, mIsSplitAttack );

                        if( mDamageParam[ hitCount ].isCritical == true )
                        {
                            // Area hits count as critical if any single entry was critical.
                            isCritical = true;
                        }

                        totalDamage += workDamage;

                        if( mIsPoison == true )
                        {   /// 毒付与
                            SetBioBuff( workObject, hitCount );
                        }

                        hitCount++;

                        /// 毒のエナジーボルトはステータス異常
                        if( workDamage != -1 ) isDamageHit = true;

                        if( mIsPlayPremiumSkill == true )
                        {
                            QuestResData.exaTurnData.characteristic_skill_damage += workDamage;
                        }

                        // Here the leader count follows mIsLive on each enemy, not the
                        // live-or-acting check used for single targets.
                        if( workObject.GetComponentInChildren<Enemy>().mIsLive == false )
                        {
                            if( GameResData.player[mId].jobId != 439 )
                            {   /// リリック
                                QuestResData.resumeBattle.leaderSkillCnt[ mId ]++;
                            }
                        }
                    }

                    // The summed damage replaces entry 0, so later readers see the area total. For
                    // example, hits of 300 and 500 leave 800.
                    mDamageParam[ 0 ].damage = totalDamage;
                }
            }

            mIsSplitAttack = false;
            mIsPoison = false;

            /// クリティカルエフェクト
            if( ( isCritical == true ) && ( gobjCriticalEffect != null ) )
            {
                gobjCriticalEffect.GetComponent<CriticalEffect>().Play();
            }

            /// ブレイクゲージの制御 
            if( gobjBreakGauge != null )
            {
                // The gauge moves only if at least one hit landed, and not for Meikyo while its
                // skill is active. During a break, the party's dragon power is added to the break.
                // Otherwise AddGauge gets breakGaugeParam, still 0 here, with the ability rate,
                // and the last argument is false during a premium skill.
                if( isDamageHit == true )
                {   /// 戦闘ダメージ
                    if( ( GameResData.player[mId].skillData.id != Define.eSkill.s048_Meikyo ) || ( mIsSkillAct == false ) )
                    {   /// 明鏡止水以外 
                        if( BreakGauge.IsBreakActive( false ) == true )
                        {   /// ブレイク中
                            breakGaugeParam = QuestResData.partyBonus.dragonPower;
                            gobjBreakGauge.GetComponent<BreakGauge>().AddBreak( breakGaugeParam );
                        }
                        else
                        {
                            gobjBreakGauge.GetComponent<BreakGauge>().AddGauge
                                ( breakGaugeParam, mAbilityGaugeRate, !mIsPlayPremiumSkill );
                        }
                    }
                }
            }

            /// ダメージ後のスロット対象キャラを変更
            if( GameResData.player[ mId ].skillData.id == Define.eSkill.s034_Slot )
            {
                // mSlotFeverOfs counts fever hits. Hit 1 sets the toy soldier damage; hit 2 sets
                // the next damage to max HP, or 7777 when the gauge reads 777. The counter then
                // rises, so later hits only count.
                if( mSlotFeverOfs > 0 )
                {
                    if( mSlotFeverOfs == 1 )
                    {
                        SetSlotDamage( eSlotSet.ToySoldier );
                    }
                    else if( mSlotFeverOfs == 2 )
                    {
                        mDamageParam[ 0 ].damage = HpController.GetMaxHp();
                        int gaugeNum = (int)BreakGauge.GetBreakGaugeNum( true );
                        if( ( mSlotFeverOfs > 0 ) && ( gaugeNum == 777 ) )
                        {
                            mDamageParam[ 0 ].damage = 7777.0f;
                        }
                    }
                    mSlotFeverOfs++;
                }
            }

            /// 魔法コンボ
            if( mIsMagicCombo == true )
            {
                // Each damage point counts down the combo. At zero the combo plays with the
                // weapon's element, and entry 2 is copied into entry 0 for the follow-up.
                mIsMagicComboReq--;
                if( mIsMagicComboReq == 0 )
                {
                    int elementId = GameResData.player[ mId ].equipMainWeapon.magicComboElementId;
                    gobjPlayerController.GetComponent<PlayerCharaController>().
                        PlayMagicCombo( gameObject, elementId );

                    mDamageParam[ 0 ] = mDamageParam[ 2 ];
                    mIsMagicCombo = false;
                }
            }

            /// 通信ダメージ進行
            if( GameResData.questData.isMulti == true )
            {
                // In multiplayer, every resolved hit sends the current party and monster HP to all
                // players.
                PffMultiPlay.PffmpManager mpMgr = PffMultiPlay.PffmpManager.GetPffmpManager();
                mpMgr.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp(), PhotonTargets.All );
            }

            break;

        case CharaMgr.eStatus.position:     /// 位置移動
            // Position points alternate. The first moves the visual child to the target's line and
            // offsets the attack effect; the next puts both back at zero.
            Vector3 nowPos = gobjCharaPosition.transform.localPosition;

            if( mIsChangeMoveLine == true )
            {   /// ターン開幕位置へ戻る

                gobjCharaPosition.transform.localPosition = Vector3.zero;
                gobjAttackEffect.GetComponent<AttackEffectController>().SetPositionOfs( 0.0f, 0.0f );
                mIsChangeMoveLine = false;
            }
            else
            {   /// 攻撃位置へ移動

                /// 移動処理
                Vector3 targetPos = gobjTargetObject.transform.localPosition;
                Vector3 basePos = gameObject.transform.localPosition;
                // Only y changes, measured from this character's root. For example, a target at y
                // -120 with the root at y 40 puts the child at y -160.
                nowPos.y = ( targetPos.y - basePos.y );

                gobjCharaPosition.transform.localPosition = nowPos;
                gobjAttackEffect.GetComponent<AttackEffectController>().SetPositionOfs( 0.0f, nowPos.y );
                mIsChangeMoveLine = true;
            }

            break;
        }
    }

    /**
     * ミスティックウェポン型の特殊アビリティ発動チェック
     *
     * 説明 イベントのクリックが完全に分かれていないため
     *      アビリティの場合はミスティック効果を無効にする。
     */
    private bool IsMysticAttackAddition()
    {
        /// デモ、アビリティの場合は無効
        if( ( mIsPlayPremiumSkill == true ) || ( mIsCaPlay == true ) )
        {
            // Premium demos and command abilities never trigger weapon additions.
            return false;
        }

        /// スキルを優先的に調査
        Define.eSkill jobSkillId = GameResData.player[ mId ].skillData.id;
        // Some skills decide outright: over power, alter ego and war cry allow additions, berserk
        // blocks them, and HP drain blocks them only while its request is pending. Iai and the
        // rest fall through to the passive check.
        switch( jobSkillId )
        {
        case Define.eSkill.s001_OverPower:      /// 熱血
        case Define.eSkill.s012_AlterEgo:       /// 幻影化
        case Define.eSkill.s036_WarCry:         /// 景気づけ
            return true;

        case Define.eSkill.s010_Berserk:        /// 狂戦士
            return false;

        case Define.eSkill.s011_Iai:            /// 居合斬り
            break;

        case Define.eSkill.s030_HpDrain:        /// 生命の記憶
            if( mIsSkillReq == true )
            {
                return false;
            }
            break;
        }

        /// ジョブスキルのパッシブ調査
        bool isSkillAction = gobjJobSkill.GetComponent<JobSkillController>().IsPlaying();
        // With no job skill animation playing, additions are allowed. While one plays, they are
        // allowed only for the passive skills listed next.
        if( isSkillAction != true )
        {   /// スキルは発動してない
            return true;
        }

        switch( jobSkillId )
        {
        case Define.eSkill.s002_Guard:          /// かばう
        case Define.eSkill.s003_Mantra:         /// マントラ
        case Define.eSkill.s004_Steal:          /// 盗む
        case Define.eSkill.s005_Blessings:      /// 慈悲
        case Define.eSkill.s007_Fountain:       /// 泉の祈り
        case Define.eSkill.s009_Continuous:     /// 連撃
        case Define.eSkill.s024_Sing:           /// 歌唱
        case Define.eSkill.s026_Arithmetic:     /// 計算
        case Define.eSkill.s028_Aura:           /// 輝く気
        case Define.eSkill.s016_AstralFlow:     /// 星芒
        case Define.eSkill.s049_Encouraged:     /// 心身一体
            return true;
        }

        return false;
    }

    /**
     * 攻撃の追加条件の取得
     *
     * 備考 スキルの状態変化等は、あとで処理する
     */
    private List<int> GetAttackAdditionalList()
    {
        List<int> workIds = new List<int>();

        /// スキルを優先的に調査
        Define.eSkill jobSkillId;
        // While the skill is active, Holy, Flare and Preparation get an empty list, so their hits
        // add no ailments or heals.
        if( mIsSkill == true )
        {
            jobSkillId = GameResData.player[ mId ].skillData.id;
            switch( jobSkillId )
            {
            case Define.eSkill.s006_Holy:       /// ホーリー
            case Define.eSkill.s008_Flare:      /// フレア
            case Define.eSkill.s020_Preparation:    /// 準備
                return workIds;
            }
        }

        /// ミスティックウェポン型パッシブ状態付与効果
        if( mIsCaPlay == false )
        {
            // Outside a command ability, the character's own attackAddition list is returned, so
            // the slot and ability lookups below are used only during abilities.
            return GameResData.player[mId].attackAddition;
        }
        if( mIsPlaySlot == true )
        {   /// スロット召喚
            // A slot summon uses the additions of the summon data the controller holds, not those
            // of the equipped ability.
            GameResData.CharaAbilityData work = gobjPlayerController.GetComponent<PlayerCharaController>().GetPlaySummonData();
            return work.data.atkAddition;
        }
        int type = (int)QuestResData.memento.type;
        // Otherwise the additions come from the ability in the current memento slot.
        return GameResData.player[mId].abilityData[type].data.atkAddition;
    }

    /**
     * ミスティック追加効果の取得
     *
     * 引数 type - "m_mystic_additional.AdditionalType"を指定
     *
     * 戻り値 指定の追加効果があった場合、配列で探して返す
     */
    private GameResData.MysticAdditionData GetMysticAddition( m_mystic_additional.AdditionalType type )
    {
        /// スキルを優先的に調査しスキル以外の条件は省く
        if( mIsSkill == true )
        {
            // While the skill is active, only over power and berserk go on to the weapon lookup;
            // any other skill gets no addition.
            switch( GameResData.player[mId].skillData.id )
            {
            case Define.eSkill.s001_OverPower:      /// 熱血
            case Define.eSkill.s010_Berserk:        /// 狂戦士
                break;

            default:
                return null;
            }
        }
        /// ミスティックウェポン型パッシブ状態付与効果
        else if( ( mIsCaPlay == true ) || ( mIsPlaySlot == true ) )
        {   /// パッシブ召喚状態
            // During a command ability or slot summon, weapon additions are off.
            return null;
        }

        /// ミスティック追加効果発動条件
        for( int i = 0; i < GameResData.player[mId].equipMainWeapon.mysticAddition.Count; i++ )
        {
            // The first entry of the requested type is returned, so a later entry of the same type
            // is never used.
            if( GameResData.player[mId].equipMainWeapon.mysticAddition[i].type == type )
            {
                return GameResData.player[mId].equipMainWeapon.mysticAddition[i];
            }
        }
        return null;
    }

    /**
     * 猛毒付与
     */
    private void SetBioBuff( GameObject tag, int atkId = 0 )
    {
        /// 猛毒用魔法力を求める
        int type = (int)QuestResData.memento.type;
        float param = GameResData.player[mId].abilityData[type].data.effectValue2;
        float enemyVal = GameResData.player[mId].intelligence * GameResData.player[mId].intMul;
        // Bio strength is intelligence times intMul divided by effectValue2, plus one fifteenth of
        // the chosen damage entry, at least 1. For example, 200 × 1.5 = 300, divided by 10 gives
        // 30, and damage 900 adds 60, for 90.
        int value = (int)( enemyVal / param );

        value += (int)( mDamageParam[ atkId ].damage / 15.0f );
        if( value <= 0 ) value = 1;

        /// 赤魔道士のレベルで継続数アップ
        int turn = GameResData.player[mId].abilityData[type].data.effectTurn;

        // The turn count comes from the same memento-slot ability as the divisor above.
        tag.GetComponentInChildren<Enemy>().SetPoisonBuff( turn, value, 0, true, true );    /// 猛毒
    }

    /**
     * 毒付与
     *
     * 説明 ミスティックウェポン型の追加効果に使う
     */
    private void SetPoisonAddBuff( GameObject tag, m_unit_attack_addition addition, int atkId = 0 )
    {
        float maxHp = tag.GetComponent<BattleCharaCommon>().GetStatus().maxHp;

        /// 毒用魔法力を求める
        int value = AtkAdditionCommon.CalcPoisonDamage
            ( addition, maxHp, mDamageParam[ atkId ].damage, GameResData.player[mId].intelligence );
        // The poison value is at least 1 even when the helper computes zero or less.
        if( value <= 0 ) value = 1;

        int turn = addition.Turn;

        tag.GetComponentInChildren<Enemy>().SetPoisonBuff( turn, value, 0, true );    /// 猛毒
    }

    /**
     * 暗闇付与
     *
     * 説明 ミスティックウェポン型の追加効果に使う
     */
    private void SetDarknessAddBuff( GameObject tag, m_unit_attack_addition addition )
    {
        int turn = addition.Turn;

        // Darkness uses the addition's Param0 as its strength and Turn as its duration.
        tag.GetComponentInChildren<Enemy>().SetDarknessBuff( turn, addition.Param0, true );    /// 暗闇
    }

    /**
     * アビリティ発動開始
     */
    public void SetCommandAbility()
    {
        // The ability flag is raised first, so hits from now on use the ability's attack additions
        // and skip weapon additions.
        mIsCaPlay = true;
        
        gameObject.SetActive( true );
        ChangeAnim( EAnim.In );
        EnableOverPowerEffect( true );
        EnableWarCryEffect( true );
        EnableSingEffect( true );

        gobjCharaPosition.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        gobjPremiumSkill.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

        mIsBattleField = true;
        mIsAbilityIn = true;
        // The first ability counter is cleared on every ability start.
        GameResData.player[ mId ].abilityCnt[ 0 ] = 0;

        /// プレミアムアビリティ使用回数設定
        if( GameResData.player[mId].jobId == 331 )
        {   /// バクノワ
            // Job 331 counts each ability start toward its premium use count.
            QuestResData.resumeBattle.premCount[ mId ]++;
        }
        mIsSkillSkip = false;
        // Targeting restarts at index 0, and the ability state machine begins at init.
        mAttackCnt = 0;

        mCaStatus = eAbilityState.init;

        /// 通信状態更新
        if( GameResData.questData.isMulti == true )
        {
            PffMultiPlay.PffmpManager mpMgr = PffMultiPlay.PffmpManager.GetPffmpManager();
            // In multiplayer, the ability start is queued for every player through the server.
            mpMgr.AddQueuePlayerA( mId, PffMultiPlay.ePffmpAction.Ability, PhotonTargets.AllViaServer );
        }
    }

    /**
     * アビリティ発動終了
     */
    public void EndCommandAbility()
    {
        // Only BattleCharaCommon is told the action ended; the flags set in SetCommandAbility stay
        // as they are.
        gameObject.GetComponent<BattleCharaCommon>().ActionEnd();
    }
    
    /**
     * アビリティ発動開始（デバック用）
     */
    public void DebugSetCommandAbility()
    {
        // The initialize flag is forced on before the normal ability start.
        mIsInitialize = true;
        SetCommandAbility();
    }
    
    /**
     * 戦闘終了・勝利
     */
    public void SetWin()
    {
        /// 支援キャラはアニメーションさせない
        if( QuestResData.IsExaSupport( mId ) == true )
        {
            // Support characters clear their attack flag but play no victory animation.
            mIsAttack = false;
            return;
        }

        if( mIsBattleField == true )
        {   /// 退場時はスルー
            // Only characters on the field play Joy, but the attack flag clears either way.
            ChangeAnim( EAnim.Joy );
        }
        mIsAttack = false;
    }

    /**
     * 死亡
     */
    public void SetDie()
    {
        if( mIsBattleField == false )
        {   /// 退場時はスルー
            return;
        }

        /// キャラが倒れるアニメに切り替え
        mIsDown = true;
        // Unlike SetDown, this leaves mIsAnimDefault false and skips the sing effect and debuff
        // repositioning.
        ChangeAnim( EAnim.Down );
        mIsAnimDefault = false;
    }

    /**
     * 死亡時の状態に変更
     */
    public void SetDieState()
    {
        SetReceiveDamageState(false);
        // Dying stops damage reception, clears every debuff, removes the debuff grant and ends
        // magic reflection.
        gobjDebuffController.GetComponent<PlayerCharaDebuffController>().ResetAll();
        
        GameResData.player[ mId ].isDebuffGrant = false;

        mIsMagicReflection = false;
    }

    /**
     * メメントモリによるステータスを再計算
     */
    public void UpdateMementoStatus( float def )
    {
        // The new memento params go both on the status and on GameResData.player, so the heal
        // boost read in AnimCallBack uses them. The status is then pushed back through
        // UpdateStatus.
        GameResData.CharaStatus workStatus = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
        workStatus.defOpt = def;
        workStatus.mementoParam = SetMementoAbilityData();

        GameResData.player[mId].mementoParam = workStatus.mementoParam;
        gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( workStatus );

    }
}
