/*
 * Handles a player character's turn end and end phase. TurnUpdate ticks the character's debuff
 * controller, then clears each character-side state whose buff, premium effect or party ability
 * has lapsed. SetDebuffState and SetShootOverLaid add states through that same controller after
 * their guard checks, and refresh the player's isDebuffGrant flag afterwards. SetEndPhase routes
 * the end phase into one of three handlers: premium skills, damage-over-time states or ability
 * charge. Most premium cases queue an event action on the battle controller and mark
 * mEndPhaseState as premium. All of this shares per-player slots in GameResData and QuestResData
 * indexed by mId, plus flags such as mIsBattleField and mIsPlayEndPhase.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour
{
	/// <summary>
	/// Runs once per turn end. It fetches the enochian data, then ticks the debuff controller, then
	/// compares the post-tick buff set against each character state and switches off any state
	/// whose buff is gone. Because the setters are called whenever a buff is absent, they run again
	/// on every turn after the state has already ended.
	/// </summary>
	public void TurnUpdate()
    {
		// Fetched before the controller's TurnUpdate below. The enochian check later tests this
		// data's turn against 1 together with the buff being absent after the tick.
		PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.enochian);

		// Runs ahead of the debuff controller's tick.
		NocturneEndCheck();

		//----------------------------------------
		// ターン終了処理
		//----------------------------------------
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().TurnUpdate();

		//----------------------------------------
		// 闇発動時の視界の処理を終了
		//----------------------------------------
		if( ( QuestResData.maskLine[ mId ] == true ) &&
			( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.darkness ) == false ) )
		{
			// The mask is set in SetDebuffState's darkness case. It is cleared only when the flag
			// is still on and darkness is no longer present after the tick.
			QuestResData.maskLine[ mId ] = false;
		}
		// Refreshed after the tick so the flag matches the controller's current debuff set.
		// SetDebuffState and SetShootOverLaid refresh it the same way after adding a state.
		GameResData.player[ mId ].isDebuffGrant = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.debuff);

		//----------------------------------------
		// プレミアムスキルの効果終了
		//----------------------------------------
		int jobId = GameResData.player[ mId ].jobId;
		// Each listed job id is paired with one premium buff. When that buff is no longer set,
		// SetChaosPremState(null) clears the premium state; for example, job 231 with bigBurn gone
		// is cleared here. Jobs not listed are left untouched.
		switch ( jobId )
		{
			//殲滅者
			case 231:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.bigBurn) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//滅亡者
			case 230:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.meteorite10) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//破滅の大地
			case 312:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.completeAltema) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//非収束性
			case 311:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.newtonsRings) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//超新星
			case 96:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.superNova) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//カオスフレア
			case 371:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shadowFlare) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//審判の雷
			case 242:
			if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.thunderOfReferee) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//ビビ
			case 257:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.missing) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//ジェクトシュート
			case 251:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.jechtShoot) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//波動砲
			case 276:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.waveChannon) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//メガフレア
			case 265:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.megaFlare) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//ギガフレアソード
			case 281:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.gigaflareSword) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//終末戦争
			case 323:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.apocalypseChaos) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//グランドクロス
			case 334:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.grandCross) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//L 征天幻武
			case 360:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.impration) == false)
				{
					SetChaosPremState( null );
				}
				break;
			//L 双竜紋
			case 439:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.eyebrowsDragon) == false)
				{
					SetChaosPremState( null );
				}
				break;
		}

		//----------------------------------------
		// アビリティスキルの効果終了
		//----------------------------------------
		// シールドオブライト
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shieldOfLight) == false )
		{
			// The blocks that follow each pair one buff with a state setter. The setter is called
			// with its off value whenever the buff is absent after the tick, whether or not the
			// state was on.
			SetShieldOfLightState(false);
		}
		// 闇属性付与
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.elementDark) == false )
		{
			// -1 is the value passed to SetAddElement once elementDark is gone.
			SetAddElement(-1);
		}
		// エノヒアンの効果終了
		if( ( debuffData.turn == 1 ) && ( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.enochian) == false ) )
		{
			// Ends only when the data fetched before the tick was on turn 1 and the buff is now
			// absent. A buff that was removed some other way while more turns remained does not
			// reach this call.
			SetEnochianState(false, false);
		}
		// ラッキーカードの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.bloodyCard) == false )
		{
			SetLuckUpState(false);
		}
		// プリテンドストロングの効果終了
		if( ( jobId == 110 ) && ( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.pretendStrong) == false ) )
		{
			// Only job 110 is checked for this state; other jobs never reach this reset.
			SetPretendStrongState(false);
		}
		// 攻撃力アップの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.attackUp) == false )
		{
			SetRoundSlashState(false);
		}
		// エンコーエンドドレインの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.encourage) == false )
		{
			// Passes 0 as the second argument when switching encourage off.
			SetEnCourageState(false, 0);
		}
		// リベンジモードの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.revengeMode) == false )
		{
			SetRevengeModeState(false);
		}
		// ドルフィンブロウの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.dolphine) == false )
		{
			SetDolphinBuff(false);
		}
		// 飛行デバフの効果終了
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.massiveAnchor) == false )
		{
			SetPremFlyBuff(false);
		}
		// クルックドロー
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.quickDraw) == false )
		{
			SetQuickDrawEnd();
		}

		//----------------------------------------
		// パーティボーナスの強制終了
		//----------------------------------------
		if( ( QuestResData.partyBonus.addElement == ( int )Define.eCharaAttr.fire ) && ( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.fireAddParty ) == false ) )
		{
			// These three checks each pair a party element with the ability that grants it. The
			// shared element is reset to none only when it matches that pair and the ability is no
			// longer active.
			QuestResData.partyBonus.addElement = ( int )Define.eElement.none;
		}
		if( ( QuestResData.partyBonus.addElement == ( int )Define.eCharaAttr.dark ) && ( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.darkAddParty ) == false ) )
		{
			QuestResData.partyBonus.addElement = ( int )Define.eElement.none;
		}
		if( ( QuestResData.partyBonus.addElement == ( int )Define.eCharaAttr.saint ) && ( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.saintAddParty ) == false ) )
		{
			QuestResData.partyBonus.addElement = ( int )Define.eElement.none;
		}
		// Applies only to job 50 after a premium play this turn. When masterSummon is no longer
		// active, both the flag and the party's masterSummon value are cleared.
		if( ( jobId == 50 ) && ( mIsPlayTurnPremium == true ) && ( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.masterSummon ) == false ) )
		{
			mIsPlayTurnPremium = false;
			QuestResData.partyBonus.masterSummon = 0;
		}

		// mIsSetBreeze is a one-shot request. When it is set, breezeCloak is added for 1 turn at
		// the rank from IsEquipExItem and the flag is cleared; on every other turn the cloak
		// parameter is set to 0.
		if (mIsSetBreeze == true)
		{
			int cloakRank = (int)IsEquipExItem( Define.IID_BREEZECLOAK );
			// Goes through SetDebuffState, so the same guard chain and protect-array check apply.
			SetDebuffState( Define.eStateEffectId.breezeCloak , 1 , cloakRank , 0 , 0 );
			SetBreezeCloakParam( cloakRank );
			mIsSetBreeze = false;
		}
		else
		{
			SetBreezeCloakParam( 0 );
		}

		// The premium party bonus is dropped as soon as seiki is no longer active.
		if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.seiki) == false )
		{
			SetPremiumPartyBonus(false, 0);
		}

		//----------------------------------------
		// 詠唱待機の残りターン処理
		//----------------------------------------
		if ( mSingTurn > 0 )
		{
			// Counts down the chanting wait. With mSingTurn at 2, this turn leaves 1 and the next
			// turn reaches 0, which resets the skill and clears the chanting flags.
			mSingTurn--;
			if( mSingTurn == 0 )
			{
				gobjSkillBonus.GetComponent<PlayerJobSkillBonus>().ResetSkillState( mSingId );
				// -1 marks no chanting skill.
				mSingId = -1;
				mIsSkill = false;
				mIsSkillAct = false;
			}
		}

		// These per-turn flags and the attack count start each new turn cleared.
		mIsSkillFirstPlay = false;
		mIsPremiumFirstPlay = false;
		mIsMultiTarget = false;
		mAttackCnt = 0;
		// Returns a character still in the attack animation to standing.
		if( mAnimStat == EAnim.Attack )
		{
			ChangeAnim( EAnim.Stand );
		}

		// UpdateAvoid(true) is called in SetDebuffState when sleep, freeze or slow is added. It is
		// switched back only once none of the three remains.
		if( ( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep) == false ) &&
			( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.slow) == false ) &&
			( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.freeze ) == false ) )
		{
			UpdateAvoid(false);
		}
	}

	/// <summary>
	/// Appends the current skill's list id to this turn's list. It does not check for duplicates.
	/// </summary>
	private void SetExaSkillId()
	{
		QuestResData.exaTurnData.skill_id_list.Add(GameResData.player[mId].skillData.listId);
	}

	/// <summary>
	/// Clears only the turn-premium flag.
	/// </summary>
	public void ExaRestart()
	{
		mIsPlayTurnPremium = false;
	}


	/// <summary>
	/// Basic debuffs, meaning ids at or below debuff, first pass a chain of guards, and any guard
	/// returns without adding anything. Every id then passes the per-player protect check before
	/// being added. Only the listed cases get a hit effect and a reset of the chanting state. slip
	/// and unlisted ids return before that point, after the state has already been added.
	/// </summary>
	public void SetDebuffState( Define.eStateEffectId stateId , int turn , int param0 , int param1 = 0 , int option = 0 )
	{
		//----------------------------------------
		//基礎デバフなら
		//----------------------------------------
		if( ( int )stateId <= ( int )Define.eStateEffectId.debuff )
		{
			//無敵モードは防ぐ
			if (FFPrsDebug.invincibleMode == (int)Define.eInvincibleMode.enemy)
			{
				// The debug invincible mode set to enemy blocks all basic debuffs.
				return;
			}

			//守護
			if( QuestResData.partyBonus.isProtect == true )
			{
				// The party protect bonus blocks basic debuffs.
				return;
			}

			//アーキテクチャプレイヤー
			int sageResult = (int)AbilityStateController.GetStateValue( true , Define.eAbilityEffectType.architecturePrayer , 1 );
			// Any value above 0 from architecturePrayer's state at index 1 blocks the debuff.
			if( sageResult > 0 )
			{
				return;
			}

			//守護神
			if( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.guardianDeity ) == true )
			{
				return;
			}

			//偵察兵スカウト
			Define.eSkill skillId	= GameResData.player[ mId ].skillData.id;
			// The s043_Sentinel skill blocks basic debuffs only while the character can act, is
			// not down, the next damage is not from an ability, and the player-side break gauge is
			// active. All four must hold.
			if( IsCanNotAction() == false )
			{
				if (mIsDown == false)
				{
					if( ( mIsNextDamageAbility == false ) && ( skillId == Define.eSkill.s043_Sentinel ) )
					{
						if( BreakGauge.IsBreakActive( true ) == true )
						{
							return;
						}
					}
				}
			}
		}

		//個体保護しているデバフなら
		if( ( int )stateId < GameResData.player[ mId ].protect.Length && GameResData.player[ mId ].protect[ ( int )stateId ] )
		{
			// Ids at or beyond the protect array's length are not range-checked against it and so
			// are never blocked here.
			return;
		}

		// Position captured before the add and used for the hit effect at the end.
		Vector3 pos = gameObject.transform.localPosition;
		// The fifth argument is always 0 from this method.
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Add( stateId , turn , param0 , param1 , 0 , option );
		GameResData.player[ mId ].isDebuffGrant =  gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.debuff ) ;

		switch( stateId )
		{
			case Define.eStateEffectId.poison:
				SoundDrv.PlaySe("se2142") ;
				break;

			case Define.eStateEffectId.darkness:
				// Turns on the vision mask for this player; TurnUpdate turns it off once darkness
				// lapses.
				QuestResData.maskLine[ mId ] = true;
				gobjBattleController.GetComponent<BattleMain>().SetDarknessUpdate();
				SoundDrv.PlaySe("se2143") ;
				break;

			case Define.eStateEffectId.slip:
				gobjPlayerController.GetComponent<PlayerCharaController>().CheckSlipData();
				// Returns after refreshing slip data, so slip gets no hit effect and leaves any
				// chanting state intact.
				return ;

			case Define.eStateEffectId.paralysis:
				SoundDrv.PlaySe("se2345") ;
				break;

			case Define.eStateEffectId.silence:
				SoundDrv.PlaySe("se2344") ;
				break;

			case Define.eStateEffectId.sleep:
				SoundDrv.PlaySe("se2343") ;
				UpdateAvoid(true);
				// Flags that sleep was added this turn.
				mIsSetSleepDebuffTurn = true;
				break;

			case Define.eStateEffectId.freeze:
				SoundDrv.PlaySe("se2502") ;
				UpdateAvoid(true);
				break;

			case Define.eStateEffectId.curse:
				SoundDrv.PlaySe("se2503") ;
				break;

			case Define.eStateEffectId.slow:
				SoundDrv.PlaySe("se2504") ;
				UpdateAvoid(true);
				break;

			case Define.eStateEffectId.receiveDamageUp:
				// receiveDamageUp and catchOut play no sound but still fall through to the hit
				// effect and chanting reset.
				break;

			case Define.eStateEffectId.catchOut:
				break;

			default:
				// Any other state stays added but gets no hit effect and no chanting reset.
				return;
		}

		gobjStateHitEffect.GetComponent<StateHitEffectController>().SetEffect( ( int )stateId , pos );

		ResetSingState( false );		// 詠唱スキルの待機状態をオフ
	}


	/// <summary>
	/// Stacks receiveDamageUp. The first hit uses shot1 for 1 turn; if the state is already set, it
	/// uses shot2 for 2 turns. For example, with shot1 10 and shot2 20, the first call adds 10 for
	/// 1 turn and the second adds 20 for 2 turns. Only the party protect and guardianDeity guards
	/// apply here; the other SetDebuffState guards and the protect array are not checked.
	/// </summary>
	public void SetShootOverLaid(int shot1 , int shot2)
	{
		if (QuestResData.partyBonus.isProtect == true)
		{
			return;
		}

		//守護神
		if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity) == true)
		{
			return;
		}

		int value = shot1;
		int turn = 1;

		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.receiveDamageUp ) == true)
		{
			value = shot2;
			turn = 2;
		}

		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Add( Define.eStateEffectId.receiveDamageUp , turn , value , -2 );				// 被ダメージ上昇タイプを累積(独自パラメータを指定するので通常の追加処理を通らず、累積追加関数を呼ぶ)
		GameResData.player[ mId ].isDebuffGrant =  gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.debuff ) ;
		// Passes the same value just added, so the state shows shot1 or shot2 depending on which
		// branch ran.
		SetReceiveDamageState( true , value );
	}

	/// <summary>
	/// Forwards the query to the debuff controller.
	/// </summary>
	public bool IsSetBuff( Define.eStateEffectId stateId )
	{
		return gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( stateId );
	}


	/// <summary>
	/// SetEndPhase_Ability sets mIsPlayEndPhase, so once the ability phase has run, every later
	/// call returns false and does nothing until the flag is cleared. Only the premium route
	/// returns a result of its own; debuff and ability always return false.
	/// </summary>
	public bool SetEndPhase( PlayerCharaController.eEndPhaseStat stat , int category = 0 )
	{
		if( mIsPlayEndPhase == true )
		{
			return false;
		}

		switch( stat )
		{
			case PlayerCharaController.eEndPhaseStat.premium:
				//プレミアム
				return SetEndPhase_Premium( category );

			case PlayerCharaController.eEndPhaseStat.debuff:
				//デバフ
				SetEndPhase_State();
				break;

			case PlayerCharaController.eEndPhaseStat.ability:
				//アビリティ
				SetEndPhase_Ability();
				break;
		}
		return false;
	}


	/// <summary>
	/// Returns the end-phase state last set by the premium handlers, SetEndPhase_State or the
	/// transform and arousal endings.
	/// </summary>
	public PlayerCharaController.eEndPhaseStat GetEndPhaseState()
	{
		return mEndPhaseState;
	}


	/// <summary>
	/// activeCategory is compared with the character's job id, so a case acts only for the matching
	/// job. Most cases queue an event action with an event id, start the battle controller, set
	/// mEndPhaseState to premium, and call SetIn when the character is off the field. Only the
	/// safety guard case returns true; every other path falls through to false.
	/// </summary>
	private bool SetEndPhase_Premium( int activeCategory )
	{
		int jobId = GameResData.player[ mId ].jobId;

		//----------------------------------------
		// キャラが特定のスキルを覚えていたら
		//----------------------------------------

		switch( activeCategory )
		{
			//・リビルド(修理)
			case 35:
				{
					// Acts only on transform's last turn. On the field, the transform ends at
					// once; off the field, the character comes in, the lower character is sent
					// out, and mIsEndReqPremiumSkill records the pending end request.
					if( jobId == 35 )
					{
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.transform);
						if( debuffData.isActive == true )
						{
							if( debuffData.turn == 1 )
							{
								if(mIsBattleField == true)
								{
									//アクション中ならターン終わりの時にリンクが消える
									SetTransEnd();
								}
								else
								{
									//アクション中じゃないなら味方は前に、前衛は後ろに行ってリンクが消えるまで待機
									SetIn();
									gobjPlayerController.GetComponent<PlayerCharaController>().SetLowerCharaOut( mId );
									mIsEndReqPremiumSkill = true;
								}
							}
						}
					}
				}
				break;

			//・光主
			case 250:
				{
					if( jobId == activeCategory )
					{
						//一度限りのブレイク攻撃が全部解除される
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.arousal );
						if( debuffData.isActive == true )
						{
							if( debuffData.turn == 1 )
							{
								// The object is activated before its event action is queued.
								gameObject.SetActive( true );

								BattleController.ActionArg arg = new BattleController.ActionArg();
								arg.eventId = 7;	// 光主
								BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
								BattleCommon.StartBattleController();
								mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
							}
						}
					}
				}
				break;

			//・マフケン
			case 37:
				{
					if( jobId == activeCategory )
					{
						if( mPlayMafuken == true )
						{
							PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.mafuken );
							if( debuffData.isActive == true )
							{
								if( debuffData.turn == 1 )
								{
									// Ends mafuken only when it was played and its state is on its
									// last turn.
									SetMafukenParam( false );
								}
							}
						}
					}
				}
				break;

			//・妖精の助け
			case 269:
				{
					//妖精の助けが解除される
					if( jobId == activeCategory )
					{
						// No turn check here, so the event is queued at every premium end phase
						// while helpOfFairy is active.
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.helpOfFairy );
						if( debuffData.isActive == true )
						{
							BattleController.ActionArg arg = new BattleController.ActionArg();
							arg.eventId = 10;	// 妖精の助け
							BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
							BattleCommon.StartBattleController();
							mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;


							if (mIsBattleField == false)
							{
								SetIn();
							}
						}
					}
				}
				break;

			//・セーフティガード
			case 241:
				{
					if( ( jobId == activeCategory ) && ( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.safetyGuard ) == true ) )
					{
						// イベントアクション
						gameObject.SetActive( true );

						BattleController.ActionArg arg = new BattleController.ActionArg();
						arg.eventId = 6;	// セーフティガードのイベント行動ID
						BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
						BattleCommon.StartBattleController();
						mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
						// The only path in this method that returns true.
						return true;
					}
				}
				break;


			//・ヒーロームード
			case 191:
				{
					if( ( mIsDown == false ) && ( IsCanNotAction() == false ) )
					{
						if( jobId == activeCategory )
						{
							bool IsDamageCharge = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.damageCharge);
							if (IsDamageCharge == true)
							{
								// Needs damage taken this turn and at least one enemy; otherwise
								// nothing is queued and the character stays as it was.
								if ((QuestResData.turnDamageTotal > 0) && (BattleCommon.GetEnemyObjects(true) != null))
								{
									BattleController.ActionArg arg = new BattleController.ActionArg();
									arg.eventId = 3;	// ヒーロームード
									BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
									BattleCommon.StartBattleController();
									mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;

									if( mIsBattleField == false )
									{
										SetIn();
									}
								}
							}
						}
					}
				}
				break;

			//・リベンジモード
			case 57:
				{
					if( jobId == activeCategory )
					{
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.revengeMode);
						if (debuffData.isActive == true)
						{
							// Damage counts are added at every end phase while revengeMode is
							// active. For example, 2 hits and then 3 hits leave premCount at 5
							// when the last turn arrives.
							QuestResData.resumeBattle.premCount[mId] += QuestResData.turnDamageNum;

							if (debuffData.turn == 1)
							{
								if ((mIsDown == false) && (IsCanNotAction() == false) && (BattleCommon.GetEnemyObjects(true) != null))
								{
									BattleController.ActionArg arg = new BattleController.ActionArg();
									arg.eventId = 4;
									BattleCommon.EntryBattleController(gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg, false);
									BattleCommon.StartBattleController();
									mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
								
									if (mIsBattleField == false)
									{
										SetIn();
									}
								}
								else
								{
									// The stored count is cleared if the last turn comes while the
									// character is down, cannot act or has no enemies.
									QuestResData.resumeBattle.premCount[mId] = 0;
								}
							}

						}
					}
				}
				break;

			//・しあわせ
			case 70:
				{
					if( ( mIsDown == false ) && ( IsCanNotAction() == false ) )
					{
						if( jobId == activeCategory )
						{
							PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.friendThrow);
							if( debuffData.isActive == true )
							{
								if (BattleCommon.GetEnemyObjects(true) != null)
								{
									BattleController.ActionArg arg = new BattleController.ActionArg();
									arg.eventId = 12;
									BattleCommon.EntryBattleController(gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg, false);
									BattleCommon.StartBattleController();
									mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;

									if (mIsBattleField == false)
									{
										SetIn();
									}
								}
							}
						}
					}
				}
				break;

			//・みかわし撃
			case 44:
				{
					if( ( mIsDown == false ) && ( IsCanNotAction() == false ) )
					{
						if( jobId == activeCategory )
						{
							PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.angeloStrike);
							if( debuffData.isActive == true )
							{
								//自分が被弾しても攻撃アニメが被らないように位置を戻す
								if( ( mPremiumSkillState == 3 ) || ( mPremiumSkillState == 5 ) )
								{
									// Premium states 3 and 5 ask for the position to be reset.
									mIsResetPosition = true;
								}

								// Adds this turn's hit count to the stored premium count before
								// the event is queued.
								QuestResData.resumeBattle.premCount[ mId ] += QuestResData.turnDamageNum;

								BattleController.ActionArg arg = new BattleController.ActionArg();
								arg.eventId = 8;
								// Unlike the other premium events, this one passes true as the
								// last argument.
								BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , true );
								BattleCommon.StartBattleController();
								mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;

								if( mIsBattleField == false )
								{
									SetIn();
								}
							}
						}
					}
				}
				break;

			//・スプリットウェーブ
			case 112:
				{
					if( jobId == activeCategory )
					{
						//弾が発射される
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.spilitWave );
						if( debuffData.isActive == true )
						{
							gameObject.SetActive( true );

							BattleController.ActionArg arg = new BattleController.ActionArg();
							arg.eventId = 5;	//スプリットウェーブ
							BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
							BattleCommon.StartBattleController();
							mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
						}
					}
				}
				break;

			//・必殺
			case 109:
				{
					if( jobId == activeCategory )
					{
						PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.hissatsu );
						if( debuffData.isActive == true )
						{
							if( debuffData.turn == 1 )
							{
								// Runs only on hissatsu's last turn; without a living, able
								// character and an enemy, the skill's animation is ended instead.
								if( ( mIsDown == true ) || ( IsCanNotAction() == true ) )
								{
									//攻撃できないならアニメ終了にしてHP0にして終わり
									gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
								}
								else
								{
									if( BattleCommon.GetEnemyObjects( true ) != null )
									{
										BattleController.ActionArg arg = new BattleController.ActionArg();
										arg.eventId = 14;	// 必殺
										BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
										BattleCommon.StartBattleController();
										mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;

										if( mIsBattleField == false )
										{
											SetIn();
										}
									}
									else
									{
										//敵がいないのに攻撃できない
										gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
									}
								}
							}
						}
					}
				}
				break;

			//レッドベアード
			case 357:
				{
					if( ( jobId == activeCategory ) && ( mIsPlayTurnPremium == true ) )
					{
						int activeTurn = AbilityStateController.GetActiveAbilityTurn( true , Define.eAbilityEffectType.redBeard );

						// Fires only when redBeard's active turn count is 1. Both premium flags
						// are cleared first, so the job-match check above fails on later calls.
						if( activeTurn == 1 )
						{
							mIsPlayTurnPremium = false;
							mIsPlayPremiumSkill = false;

							BattleController.ActionArg arg = new BattleController.ActionArg();
							arg.eventId = 16 ;		// レッドベアード
							BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg , false );
							BattleCommon.StartBattleController();

							mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
							if( mIsBattleField == false )
							{
								SetIn();
							}
						}
					}
				}
				break;

			default:
				break;
		}

		return false;
	}

	//----------------------------------------
	// リベンジモードを自動発動にする
	//----------------------------------------
	public void SetRevengeCharge()
	{
		// For job 57 with revengeMode set, this starts the impact control animation unless the
		// premium skill is already playing. For example, 57 formats as "057", giving
		// "AbiStart_Prem_0571_Impact_Control".
		int jobId = GameResData.player[ mId ].jobId;

		if ( jobId == 57 )
		{
			bool isSetBuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.revengeMode);
			if( isSetBuff == true )
			{
				if( gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying() == true )
				{
					return;
				}

				string sParam = "AbiStart_Prem_" + jobId.ToString( "000" ) + "1_Impact_Control";
				gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100 , sParam , Vector3.zero , Vector3.zero , false , false , true );
			}
		}
	}

	//----------------------------------------
	//影牙で残り回数確認
	//----------------------------------------
	public void SetShadowFang( GameObject counterObject )
	{
		// Jobs 64 and 389 share the counter path. Job 389 tests bomber in place of shadowFang, and
		// sleep or freeze block either job. The counter is inserted into the battle controller,
		// and if the character is off the field it is brought in at the origin and the lower
		// character is sent out.
		int jobId = GameResData.player[ mId ].jobId;

		switch( jobId )
		{
			//----------------------------------------
			// シャドウファング
			//----------------------------------------
			case 64:
			case 389:
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep) == true)
				{
					return;
				}
				if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze) == true)
				{
					return;
				}

				bool isSetBuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.shadowFang);

				if (jobId == 389)
				{
					isSetBuff = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.bomber);
				}

				if (isSetBuff == false)
				{
					return;
				}

				// Stored before the null check, so a null counterObject clears the current target.
				gobjTargetObject = counterObject;

				// 対象が存在しなければ打ち返しできない
				if( counterObject == null )
				{
					return;
				}

				BattleController.ActionArg arg = new BattleController.ActionArg();
				arg.targetObject = counterObject;
				if (jobId == 64)
				{
					arg.eventId = 9; // 影牙
				}
				else if (jobId == 389)
				{
					arg.eventId = 19; // ボマー
				}
				// Inserted rather than entered, with 1.0f passed as the delay argument.
				BattleCommon.InsertBattleController( gameObject, null, BattleController.ActionType.eventAction, 1.0f , false , arg , false );
				BattleCommon.StartBattleController();

				if( mIsBattleField == false )
				{
					// Puts the character on the field in the In animation so the counter plays
					// from there.
					mIsCounterIn = true;
					gameObject.SetActive( true );
					ChangeAnim( EAnim.In );
					mIsBattleField = true;
					mIsAnimDefault = true;

					mIsPremAbility = true;
					gobjCharaPosition.transform.localPosition = new Vector3( 0.0f , 0.0f , 0.0f );
					gobjPlayerController.GetComponent<PlayerCharaController>().OutCharacterLow( mId );
				}
				break;
		}
	}


	/// <summary>
	/// Only job 121 can reflect. Each guard returns silently: silence, sleep, freeze, no
	/// magicReflection buff, 0 HP, already reflected, ability slot 1 not equipped or not black
	/// magic, no target, or a target that fails the enemy liveness check. mIsMagicReflection limits
	/// it to one reflection until something clears that flag.
	/// </summary>
	public void SetMagicReflection( GameObject counterObject )
	{
		int jobId = GameResData.player[ mId ].jobId;

		if( jobId != 121 )
		{
			return;
		}

		//沈黙
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.silence ) == true )
		{
			return;
		}

		//睡眠
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.sleep ) == true )
		{
			return;
		}

		//凍結
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.freeze ) == true )
		{
			return;
		}

		bool isSet = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.magicReflection );
		if( isSet == false )
		{
			return;
		}

		//HPが残っているか
		if( HpController.GetNowHp() == 0 )
		{
			return;
		}

		//発動済み
		if( mIsMagicReflection == true )
		{
			return;
		}

		//装備してない
		if( GameResData.player[ mId ].abilityData[ 1 ].isEquip == false )
		{
			return;
		}

		//魔法が黒魔法じゃない
		if( GameResData.player[ mId ].abilityData[ 1 ].data.sorceryType != Define.eSorceryType.black )
		{
			return;
		}

		// Stored before the null check, so a null counterObject clears the current target.
		gobjTargetObject = counterObject;

		// 対象が存在しなければ打ち返しできない
		if( counterObject == null )
		{
			return;
		}
		//カウンター対象が生存しているかどうか

		if( counterObject.GetComponent<Enemy>().IsLiveFastOrNotEndAction() == false )
		{
			return;
		}

		//ターゲットに居場所がわかるとこを教えてあげる
		base.gameObject.GetComponent<BattleCharaCommon>().SetTargetObject(gobjTargetObject);

		BattleController.ActionArg arg = new BattleController.ActionArg();
		arg.eventId = 17;
		BattleCommon.InsertBattleController( gameObject, null, BattleController.ActionType.eventAction, 1.0f , false , arg , false );
		BattleCommon.StartBattleController();

		// Set right after queuing, so later calls return at the already-reflected guard.
		mIsMagicReflection = true;

		//アクション中ならそのままPOS移動
		if( mIsBattleField == false )
		{
			gameObject.SetActive( true );
			// Off the field, the character is shown and placed at x 500 for the event.
			gobjCharaPosition.transform.localPosition = new Vector3( 500.0f , 0.0f , 0.0f );
		}
	}

	//----------------------------------------
	// 詩人の秘密の処理が終了時に行われる
	//----------------------------------------
	private void SetArousalEnd()
	{
		// Ends any running premium animation and replays the job's premium control animation from
		// premium state 3 with the character hidden. The flags left behind keep the character on
		// the field waiting. For job 250, the name built is "AbiStart_Prem_2501_01_Control".
		gobjPremiumSkill.SetActive( true );
		gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd( true );

		//プレミアムスキル再生
		int jobId = GameResData.player[ mId ].jobId;
		string animName = "AbiStart_Prem_" + jobId.ToString( "000" ) + "1_01_Control";
		gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100 , animName , Vector3.zero , Vector3.zero , false , false , true );


		//プレミアム再生フラグ
		mIsPlayPremiumSkill = true;

		//動きは基点から
		mPremiumSkillState = 3;

		//表示を消しておく
		HideChara();

		mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
		mIsNotBack = true;

		//これで隔離部屋抜けれないから待機
		mIsEndReqPremiumSkill = false;
		mIsBattleField = true;
	}


	//----------------------------------------
	// リンクが終わってメカニックが戻る処理が終了時に行われる
	//----------------------------------------
	private void SetTransEnd()
	{
		// Called from the transform case when the character is already on the field. It sets up
		// the same playback and flags as SetArousalEnd but does not end a running animation first.
		// For job 35, the name is "AbiStart_Prem_0351_01_Control".
		int jobId = GameResData.player[ mId ].jobId;
		string animName = "AbiStart_Prem_" + jobId.ToString( "000" ) + "1_01_Control";
		gobjPremiumSkill.GetComponent<JobSkillController>().Set( 100 , animName , Vector3.zero , Vector3.zero , false , false , true );

		mIsPlayPremiumSkill = true;		// プレミアム再生フラグ

		//動きは基点から
		mPremiumSkillState = 3;

		HideChara();

		mEndPhaseState = PlayerCharaController.eEndPhaseStat.premium;
		mIsNotBack = true;

		//これで隔離部屋抜けれないから待機
		mIsEndReqPremiumSkill = false;
		mIsBattleField = true;
	}


	/// <summary>
	/// guardianDeity skips all end-phase state damage. Otherwise poison deals its param0 as damage,
	/// shown as a poison damage number at the character's position.
	/// </summary>
	private void SetEndPhase_State()
	{
		//守護神
		if( AbilityStateController.IsActiveState( true , Define.eAbilityEffectType.guardianDeity ) == true )
		{
			return;
		}

		Vector3 pos = gameObject.transform.localPosition;

		//毒
		if( gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff( Define.eStateEffectId.poison ) == true )
		{
			PlayerCharaDebuffController.DebuffData debuffData = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne( Define.eStateEffectId.poison );

			//ダメージ数値が出ている可能性があるので消しておく
			if( gobjDamage != null )
			{
				// SetOut(-1) is called on the previous damage number so the new poison number
				// replaces it.
				gobjDamage.GetComponent<DamageNum>().SetOut( -1 );
			}
			gobjDamage = DamageController.SetDamage( pos , debuffData.param0 , DamageController.eDamageResultType.poison , 1.0f );
			// The same param0 shown on screen is applied through the player controller.
			gobjPlayerController.GetComponent<PlayerCharaController>().SetDamageOne( debuffData.param0 , false );

			//これで死んでも死なない処理
			mEndPhaseState = PlayerCharaController.eEndPhaseStat.none;
		}
	}

	/// <summary>
	/// Sets mIsPlayEndPhase first, which blocks any further SetEndPhase call. Charge is summed over
	/// the four ability slots, and each equipped copy of the breath ability adds its rate. The R6
	/// version takes precedence. Job 323 adds a premium-scaled amount, and CA points are granted
	/// only when the total is above 0.
	/// </summary>
	private void SetEndPhase_Ability()
	{
		mIsPlayEndPhase = true;

		int chargeNum = 0;

		//エーテルの呼吸
		for( int i = 0 ; i < 4 ; i++ )
		{
			if( ( GameResData.player[ mId ].abilityData[ i ].isEquip == true ) && ( GameResData.player[ mId ].abilityData[ i ].masterId == Define.IID_WIZARDBREATH_R6 ))
			{
				chargeNum += GetAbilityRateCharge( MasterData.UnitAbilityData[ Define.IID_WIZARDBREATH_R6 ].EffectRate , false , false , false );
			}
		}
		// The base breath ability is counted only when no R6 copy produced charge.
		if( chargeNum == 0 )
		{
			for( int i = 0 ; i < 4 ; i++ )
			{
				if( ( GameResData.player[ mId ].abilityData[ i ].isEquip == true ) && ( GameResData.player[ mId ].abilityData[ i ].masterId == Define.IID_WIZARDBREATH ))
				{
					chargeNum += GetAbilityRateCharge( MasterData.UnitAbilityData[ Define.IID_WIZARDBREATH ].EffectRate , false , false , false );
				}
			}
		}

		// シヴァ
		if (GameResData.player[mId].jobId == 323)
        {
			if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.apocalypseChaos) == true)
			{
				// The stored premium count selects the value; it is incremented afterwards, so
				// count 0 uses step 0 now and step 1 at the next end phase.
				float value = GetPremiumSkillNumData( QuestResData.resumeBattle.premCount[ mId ] );
				// The float result is truncated to int before being converted to charge.
				chargeNum += GetAbilityRateCharge((int)value, false, false, false);
				QuestResData.resumeBattle.premCount[mId]++;
			}
		}

		//CAポイント獲得
		if( chargeNum > 0 )
		{
			SetAbilityChargeNum( chargeNum , false );
			// The first argument passed is 0, with sorcery type none.
			gobjPlayerController.GetComponent<PlayerCharaController>().UpdateCaPoint( 0 , mId , true , Define.eSorceryType.none );
		}
	}
}
