/*
 * Applies premium-skill and ability effects to one party member in battle, indexed by mId into
 * GameResData.player. Most members work in start/end pairs: with start true they copy values from
 * premiumData into the character's status, and with start false they restore a neutral value (0,
 * or 1.0 for rates that multiply). Status changes follow a read-modify-write pattern: GetStatus,
 * change one field, then UpdateStatus on the same BattleCharaCommon. Many methods first check the
 * job id and do nothing for any other job. Lasting effects are handed to AbilityStateController,
 * PlayerCharaController or the debuff controller rather than held here.
 */
using UnityEngine;

public partial class PlayerChara : MonoBehaviour
{
	#region ElementCheck
	/// <summary>
	/// Counts how many of the five party slots are enabled and have a main weapon with a positive
	/// value at the given attribute index, so the result is 0 to 5.
	/// </summary>
	int GetElementWeaponNum(Define.eCharaAttr attr)
	{
		int count = 0;
		for(int i = 0; i < 5; i++)
		{
			// メンバーが編成されていない場合は飛ばす
			if(!GameResData.player[i].enable)continue;

			// 該当属性の武器を装備している数をチェック
			if( GameResData.player[i].equipMainWeapon.attr[(int)attr] > 0 ) count ++;
		}
		return count;
	}
	#endregion

	#region Ability
	/// <summary>
	/// 建造スキル-力, 建造スキル-智, 建造スキル-祈り, 建造スキル-守り
	/// </summary>
	private void Architecture()
	{
		// まず、建造ｽｷﾙの合計段数が上限に達していないか確認する
		int num = 0;
		// Adds up the stack counts of all four architecture effects, with a missing effect
		// counting as 0. Once the total reaches 5, no type can gain another stack, even if its own
		// count is below 5.
		GameResData.StateEffect dataPower		= AbilityStateController.GetActiveAbilityData(true, Define.eAbilityEffectType.architecturePower);
		if (dataPower != null)	num += dataPower.count;
		GameResData.StateEffect dataWizdom		= AbilityStateController.GetActiveAbilityData(true, Define.eAbilityEffectType.architectureWizdom);
		if (dataWizdom != null)	num += dataWizdom.count;
		GameResData.StateEffect dataPrayer		= AbilityStateController.GetActiveAbilityData(true, Define.eAbilityEffectType.architecturePrayer);
		if (dataPrayer != null)	num += dataPrayer.count;
		GameResData.StateEffect dataDefence		= AbilityStateController.GetActiveAbilityData(true, Define.eAbilityEffectType.architectureDefence);
		if (dataDefence != null)num += dataDefence.count;
		if (num >= 5) return;

		// 建造Abiを配置する
		int work = (int)QuestResData.memento.type;
		// Picks the architecture effect type by adding a fixed offset to the memento type, so the
		// stack that grows matches the current memento.
		Define.eAbilityEffectType type = (Define.eAbilityEffectType)(149 + work);
		GameResData.StateEffect effectData = AbilityStateController.GetActiveAbilityData(true, type);
		int count = 0;
		if (effectData != null)count = effectData.count;
		// The new stack is the current count plus one, capped at 5. With no active effect it
		// starts at 1.
		count ++;
		if(count > 5)count = 5;

		// The premium skill row is looked up with the memento type plus one, so memento 0 reads
		// row 1.
		m_unit_premium_skill param = GetPremiumParam(work+1);

		GameResData.CharaAbilityData ret = new GameResData.CharaAbilityData();
		ret.type = Define.eAbilityType.premium;
		ret.data.type = Define.eAbilityType.premium;
		
		ret.data.effectArea = 0;
		ret.data.effectTurn = GameResData.player[mId].premiumData.param1;
		ret.data.count = count;
		ret.data.id = GameResData.player[mId].jobId;
		ret.data.effectType = type;
		// Strength grows linearly with the stacks. For example, Param0[0] = 10 at count 3 gives
		// effectValue 30.
		ret.data.effectValue = param.Param0[0] * count;
		// The secondary value Param2 only takes effect from the third stack on. Below that it is
		// cleared to 0.
		if(count >= 3)
		{
			ret.data.effectValue2 = param.Param2;
			// 守り＆＆３のとき
			if(QuestResData.memento.type == Define.eMemento.defence && count == 3)
			{
				// Only at exactly the third defence stack is max HP raised, by Param2 plus the
				// current forceOfMore state value. Later stacks do not raise it again.
				float more = AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.forceOfMore, 0);
				HpController.UpdateHpMax(param.Param2 + more, true);
			}
		}
		else
		{
			ret.data.effectValue2 = 0;
		}
		// Stores the rebuilt effect for the player side with a turn value of -1, passing the
		// memento index so the state is tied to that architecture type.
		AbilityStateController.SetState(true, ret, -1, false, work);
	}
	#endregion スキル[スキル]

	#region チャオスをかける
	//--------------------------------------------------
	// 「チャオスをかける」
	//--------------------------------------------------
    public void SetChaosDebuff()
    {
        //----------------------------------------
        // ラグナ
        //----------------------------------------
        if (GameResData.player[mId].jobId == 334)
        {
            // With no enemy list, nothing is rolled and the stored random values stay unchanged.
            GameObject[] enemy = BattleCommon.GetEnemyObjects(true);
            if (enemy == null) return;

            for (int i = 0; i < enemy.Length; i++)
            {
                // Uses a pre-stored roll for this character and enemy slot, not a fresh random
                // value. This lets a resumed battle reproduce the same outcome.
                int rate = QuestResData.resumeBattle.premSkillRandomAll[mId][i];
                int debuff = -1;
                m_unit_premium_debuff data = new m_unit_premium_debuff();
                for (int j = 0; j < MasterData.UnitPremiumDebuff.Count; j++)
                {
                    // The debuff table is read with keys starting at 1, while j and the switch
                    // cases start at 0. Rates are subtracted in order until the roll is used up.
                    // With rates 20, 20 and a roll of 35: 35-20=15, then 15-20=-5, so j=1
                    // (paralysis).
                    data = MasterData.UnitPremiumDebuff[j + 1];
                    rate -= data.Rate;
                    if (rate <= 0)
                    {
                        debuff = j;
                        break;
                    }
                }
                // If the rates never use up the roll, debuff stays -1 and no case matches, so the
                // enemy is left untouched. data then holds the last table row.
                switch (debuff)
                {
                    //沈黙(Silent)
                    case 0:
                        {
                            enemy[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Silence, data.Turn, 0, 0, 0);
                        }
                        break;
                    //麻痺(Paralysis)
                    case 1:
                        {
                            enemy[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Paralysis, data.Turn, 0, 0, 0);
                        }
                        break;
                    //停止(Stop)
                    case 2:
                        {
                            // Stop takes effect at once through SetStopFast before the timed stop
                            // debuff and its icon are registered.
                            enemy[i].GetComponent<Enemy>().SetStopFast();
                            enemy[i].GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Stop, data.Turn, 0, 0, 0);
                        }
                        break;
                    //猛毒(Poison)
                    case 3:
                        {
                            float hp = enemy[i].GetComponent<BattleCharaCommon>().GetStatus().maxHp;
                            float param = data.Param;
                            // Poison damage is a percentage of the enemy's max HP, capped at
                            // Limit. With maxHp 10000 and Param 5 the damage is 500, and a Limit
                            // of 300 lowers it to 300.
                            int damage = (int)(hp * (param / 100));
                            if (damage > data.Limit)
                            {
                                damage = data.Limit;
                            }
                            enemy[i].GetComponentInChildren<Enemy>().SetPoisonBuff(data.Turn, damage, 0, true, false);
                        }
                        break;
                    //死に至る病(Deadly Fever)
                    case 4:
                        {
                            // Deadly fever kills the enemy outright rather than applying a timed
                            // debuff.
                            enemy[i].GetComponentInChildren<Enemy>().SetDeathFast();
                            enemy[i].GetComponent<Enemy>().SetDeath();
                        }
                        break;
                }
                // Stores a new roll from 0 to 99 for this slot after every enemy, so the next use
                // draws a different debuff.
                QuestResData.resumeBattle.premSkillRandomAll[mId][i] = Random.Range(0, 100);
            }
        }
        //----------------------------------------
        // レインコスモス
        //----------------------------------------
        else if (GameResData.player[mId].jobId == 439)
        {
            // For this job every enemy gets the same ReceiveUp debuff, using Rate and Param2 from
            // the cosmos skill row.
            m_unit_premium_skill param = GetCosmosParam();
            GameObject[] enemy = BattleCommon.GetEnemyObjects(true);
            if (enemy == null) return;

            for (int i = 0; i < enemy.Length; i++)
            {
                enemy[i].GetComponent<Enemy>().ParamUpdate(EnemyDebuffIcon.eType.ReceiveUp, param.Rate, 0, param.Param2);
            }
        }
    }
	#endregion チャオスをかける

	#region 聖騎士団
	/// <summary>
	/// 聖騎士団を使用する
	/// </summary>
	/// <param name="turn"></param>
	/// <param name="isExtension"></param>
	/// <param name="value"></param>
	public void SetKnightsOfRound(int turn, bool isExtension = false, int value = 0)
	{
		// The memento type doubles as the index into this character's ability data, which supplies
		// the ability id and multiplier.
		int work = (int)QuestResData.memento.type;
		GameResData.CharaAbilityData setAbi = new GameResData.CharaAbilityData();
		setAbi.type = Define.eAbilityType.summon;
		setAbi.data.type = Define.eAbilityType.summon;
		setAbi.data.id = GameResData.player[mId].abilityData[work].data.id;
		setAbi.data.effectType = Define.eAbilityEffectType.knightsOfRound;
		if (value == 0)
		{
			// A value of 0 means "compute it": the ability's effectValue2 times the stored kill
			// count. For example, 2 per kill with 7 kills gives 14. Any other value is used as
			// given.
			setAbi.data.effectValue = GameResData.player[mId].abilityData[work].data.effectValue2 * QuestResData.abilityKillNum;
		}
		else
		{
			setAbi.data.effectValue = value;
		}
		setAbi.data.effectTurn	= turn;
		setAbi.data.effectArea	= 1;
		// Area 1 together with SetAbilityStateAll hands the summon state to the party controller,
		// with this character as both source and owner.
		gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll(setAbi, mId, isExtension, mId);
	}
	#endregion 聖騎士団

	#region プレミアムスキルの呪歌を使用する
	/// <summary>
	/// ターン経過型プレミアムスキルの使用フラグをリセットする
	/// </summary>
	public void ResetTurnPremium()
	{
		// Clears the flag that SetPremiumStateEx sets for aria, so the turn-based premium can be
		// played again.
		mIsPlayTurnPremium = false;
	}

	/// <summary>
	/// アリアの行動値をリセットする
	/// </summary>
	public void ResetAria()
	{
		// アリアじゃない
		if (GameResData.player[mId].jobId != 313) return;

		// 回転数をリセット
		AbilityStateController.ResetPremiumSingState(mId);

		// charaPlayerの行動値をリセット
		mIsPlayTurnPremium = false;
	}

	#endregion プレミアムスキルの呪歌を使用する
	#region プレミアムスキルテンプレート

	/// <summary>
	/// Shared template that builds a premium ability from this character's premiumData (param0
	/// value, param1 turns, param2 secondary value) and applies it through the party controller.
	/// </summary>
	private void	SetPremiumStateEx(Define.eAbilityEffectType	type, bool isExtension = false, int turn = -1)
	{
		GameResData.CharaAbilityData ret = new GameResData.CharaAbilityData();
		ret.type = Define.eAbilityType.premium;
		ret.data.type = Define.eAbilityType.premium;
		ret.data.id = GameResData.player[mId].jobId;
		ret.data.effectType = type;
		ret.data.effectValue = GameResData.player[mId].premiumData.param0;
		ret.data.effectTurn = GameResData.player[mId].premiumData.param1;
		// A turn of -1 keeps the duration from param1. Any other value overrides it.
		if(turn != -1)
		{
			ret.data.effectTurn = turn;
		}
		ret.data.effectValue2 = GameResData.player[mId].premiumData.param2;
		ret.data.effectArea = 1;
		gobjPlayerController.GetComponent<PlayerCharaController>().SetAbilityStateAll(ret, mId, isExtension, mId);

		// Aria also marks the turn premium as played and resets the aria state on the controller.
		// This pairs with ResetAria, which clears the same flag.
		if( type == Define.eAbilityEffectType.aria )
		{
			mIsPlayTurnPremium = true;
			gobjPlayerController.GetComponent<PlayerCharaController>().ResetAria( mId );
		}
	}

	#endregion プレミアムスキルテンプレート

	#region 訓練
	/// <summary>
	/// 訓練スキルのパラメータをセット
	/// </summary>
	/// <param name="num"></param>
	public void SetAbilityParam(int num)
	{
		// Only the first damage entry is overwritten. Other entries in mDamageParam keep their
		// values.
		mDamageParam[0].damage = num;
	}
	#endregion 訓練

	#region 稀人「歩く」
	public void SetAbilityData(GameResData.CharaAbilityData data)
	{
		// Stores the given ability object itself as the extra ability, without copying its fields.
		exAbiData = data;
	}
	public void SetAbilityData(m_unit_ability data)
	{
		// Builds a fresh ability from a master row. The numbered effect parameters map in order to
		// value, area, turns and value2, and area and turns are truncated to int.
		exAbiData = new GameResData.CharaAbilityData();
		exAbiData.data.id				= data.EffectGrp;
		exAbiData.data.effectType		= (Define.eAbilityEffectType)data.EffectKind;
		exAbiData.data.effectValue		= data.EffectParam0;
		exAbiData.data.effectArea		= (int)data.EffectParam1;
		exAbiData.data.effectTurn		= (int)data.EffectParam2;
		exAbiData.data.effectValue2		= data.EffectParam3;
		exAbiData.data.effectRate		= data.EffectRate;
	}
	#endregion 稀人「歩く」

	#region プレミアムスキル「超-均一波」
	#region バティギリ
	/// <summary>
	/// バティギリ開始 再生とメッセージ設定
	/// </summary>
	public void SetButigireAbility(int playId, int msg)
	{
		mPremMsgCnt = msg;

		// The play id becomes a two-digit, one-based suffix, so playId 0 selects the "_01_"
		// control effect.
		string effName = "AbiStart_Prem_0521_"+(playId+1).ToString("00")+"_Control";

		gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, effName, Vector3.zero, Vector3.zero);
	}

	/// <summary>
	/// バティギリ戦闘終了直前に呼ばれる
	/// </summary>
	public void SetButigireAbilityEnd(bool isSuccess)
	{
		// The result selects the closing effect: success plays the "_07_" control, failure the
		// "_08_" control.
		string effName = "AbiStart_Prem_0521_07_Control";
		if( isSuccess == false )
		{
			effName = "AbiStart_Prem_0521_08_Control";
		}
		gobjPremiumSkill.GetComponent<JobSkillController>().Set(100, effName, Vector3.zero, Vector3.zero);

		// バティギリの効果を設定
		SetPremiumAbilityState(Define.eAbilityEffectType.butigire, 1.0f, 1, 0, false, -1);

		int start = 0;
		if( isSuccess == false )
		{
			start = 1;
		}
		// The damage start index is 0 on success and 1 on failure, and damage goes to the current
		// target object.
		SetPremiumSkillDamage(start, gobjTargetObject);

		SoundDrv.StopSe( "se2361" );
	}
	#endregion バティギリ

	#region アナザー
	/// <summary>
	/// アナザーが使用するアビリティ
	/// </summary>
	public void AddBuffTurn(int turn)
	{
		// Adds the same number of turns both to the sing state and to every buff tracked by the
		// debuff controller.
		AddSingTurn(turn);
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().AddBuffTurn(turn);
	}
	#endregion アナザー
	/// <summary>
	/// 剣馬は力を込めてセットの使用するアビリティ
	/// </summary>
	private void SetForceOfMoreParam(bool nowHpUpdate = true)
	{
		// The HP bonus scales with the party bonus count. param0 = 5 with forceOfMore = 3 gives
		// 15.
		float value = GameResData.player[mId].premiumData.param0 * QuestResData.partyBonus.forceOfMore;
		SetPremiumAbilityState(Define.eAbilityEffectType.forceOfMore, value, GameResData.player[mId].premiumData.param1, QuestResData.partyBonus.forceOfMore, false, -1);

		// 建造で来た場合の処理を追加
		float archBonus = AbilityStateController.GetStateValue(true, Define.eAbilityEffectType.architectureDefence, 1);
		// A defence architecture value above 100 has 100 removed, so only the excess is added.
		// With 120, 20 is added.
		if(archBonus > 100)
		{
			archBonus -= 100;
		}
		// Max HP is set from a percentage base of 100 plus both bonuses. With the numbers above
		// that is 100 + 15 + 20 = 135. nowHpUpdate is passed through to choose whether current HP
		// is also updated.
		HpController.UpdateHpMax(value + 100 + archBonus, nowHpUpdate);
	}
	#endregion プレミアムスキル[大型]

	#region charge抜け
	/// <summary>
	/// アビリティチャージの回復数値を表示する
	/// </summary>
	/// <param name="point"></param>
	/// <param name="color"></param>
	public void PlayAbilityChargeAnim(int playId, int point, int color = 0)
	{
		// A job id of -1 shows no number at all.
		if (GameResData.player[mId].jobId == -1) return;

		gobjAbilityCharge.SetActive(true);
		// Color 0 uses the default label color. Any other value turns the number red.
		if (color == 0)
		{
			gobjAbilityCharge.GetComponentInChildren<UILabel>().color = defaultAbiColor;
		}
		else
		{
			gobjAbilityCharge.GetComponentInChildren<UILabel>().color = new Color(1f, 0f, 0f);
		}
		gobjAbilityCharge.GetComponentInChildren<UILabel>().text = point.ToString();
		gobjAbilityCharge.GetComponentInChildren<UILabel>().GetComponent<Animation>().Play("ChargeRecoveryNumber");
		Vector3 pos = gameObject.transform.localPosition;
		// The label sits at a fixed offset from the character's default slot position rather than
		// its current position. z = -5 keeps it in front.
		pos.x = PlayerCharaController.charaDefaultPos[mId, 0] + 32f;
		pos.y = PlayerCharaController.charaDefaultPos[mId, 1] + 64f;
		pos.z = -5f;
		gobjAbilityCharge.transform.localPosition = pos;
	}
	#endregion charge抜け

	#region 魔呪-無
	/// <summary>
	/// 魔呪「無」効果セット
	/// </summary>
	/// <param name="param"></param>
	private void SetBreezeCloakParam(int param)
	{
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// A param of 0 means no change (rate 1.0). Otherwise it is a percentage, so 50 gives 0.5.
		if (param == 0)
		{
			status.abilityDamageRate = 1.0f;
		}
		else
		{
			status.abilityDamageRate = param / 100.0f;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 魔呪-無

	#region 光盾
	/// <summary>
	/// 光の盾の効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetShieldOfLightState(bool start = true)
	{
		// ****************************
		// 光の盾の値を設定
		// ****************************
		int jobId = GameResData.player[mId].jobId;

		// Only job 176 gets or loses this defence buff. For other jobs the status is left
		// unchanged.
		if (jobId != 176) return;

		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			status.defBuffNum = GameResData.player[mId].premiumData.param0;
		}
		else
		{
			status.defBuffNum = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 光盾

	#region 震撼
	/// <summary>
	/// 震撼効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetEarthquakeState(bool start = true)
	{
		// ****************************
		// 震撼の値を設定
		// ****************************
		int jobId = GameResData.player[mId].jobId;

		// Only job 307 is handled. Ending the effect also resets debuff entry 54 before the rate
		// is cleared.
		if (jobId != 307) return;

		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// param0 is a percentage, so 30 becomes a rate of 0.3.
			status.tagMdefEraseUpRate = GameResData.player[mId].premiumData.param0 / 100.0f;
		}
		else
		{
			gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest(54);
			status.tagMdefEraseUpRate = 0f;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 震撼

	#region PS招来つぶて
	/// <summary>
	/// PS招来つぶてを更新する
	/// </summary>
	private void UpdatePsSummon()
	{
		// ****************************
		// 判定
		// ****************************
		int jobId = GameResData.player[mId].jobId;

		// Both the job check and an active psSummon buff are required. Otherwise the turn count is
		// not advanced.
		if( jobId != 314 )					return;
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.psSummon) == false) return;

		// ****************************
		// 残りターン数を更新
		// ****************************
		int turn = gobjDebuffController.GetComponent<PlayerCharaDebuffController>().CountUpdate(Define.eStateEffectId.psSummon);

		if(turn == 0)
		{
			// PSのポイントを0に
			GameResData.player[mId].premiumData.point = 0;
			// Resetting loads premium row 0 back into premiumData and zeroes the points.
			// ChangePremiumSkill then makes the party controller show it.
			GameResData.player[mId].premiumData.Set(GetPremiumParam(0));

			// 変更反映
			gobjPlayerController.GetComponent<PlayerCharaController>().ChangePremiumSkill(mId);

			// デバフ削除
			gobjDebuffController.GetComponent<PlayerCharaDebuffController>().Reest(72);
		}
	}
	/// <summary>
	/// PS招来つぶてをリセットする
	/// </summary>
	private void ResetPsSummon()
	{
		// ****************************
		// 判定
		// ****************************
		int jobId = GameResData.player[mId].jobId;

		// Same reset as the expiry path in UpdatePsSummon, but the psSummon buff entry itself is
		// not removed here.
		if( jobId != 314 )					return;
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.psSummon) == false) return;

		// PSのポイントを0に
		GameResData.player[mId].premiumData.point = 0;
		GameResData.player[mId].premiumData.Set(GetPremiumParam(0));

		// 変更反映
		gobjPlayerController.GetComponent<PlayerCharaController>().ChangePremiumSkill(mId);
	}
	#endregion PS招来つぶて

	#region 運UP
	/// <summary>
	/// 運UP効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetLuckUpState(bool start = true)
	{
		// ****************************
		// ラックアップ値の値を設定
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// Unlike the other luck-free setters here, this one has no job check and applies
			// param0 for any character.
			status.luckBuffNum = GameResData.player[mId].premiumData.param0;
		}
		else
		{
			status.luckBuffNum = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 運UP

	#region 魔法軽減
	/// <summary>
	/// 魔法軽減効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetPretendStrongState(bool start = true)
	{
		// ****************************
		// 魔法軽減値の値を設定
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// Rows are matched by character card id, not job id.
		int cId = GameResData.player[mId].cid;
		if (start)
		{
			int count = 0;
			// Keys may have gaps. count walks the keys from 0, and found only rises for keys that
			// exist, so the loop ends after visiting Count existing rows.
			for (int found = 0; found < MasterData.UnitPremiumNum.Count; count++)
			{
				if (!MasterData.UnitPremiumNum.ContainsKey(count)) continue;

				m_unit_premium_num numData = MasterData.UnitPremiumNum[count];
				if (numData.Cid == cId)	// 同一キャラカード
				{
					// The first matching row whose PlayNum the use count has reached sets the rate
					// as a percentage. The stored use count is also clamped down to that PlayNum.
					if ( QuestResData.resumeBattle.premCount[mId] >= numData.PlayNum )
					{
						QuestResData.resumeBattle.premCount[mId] = numData.PlayNum;
						status.mgcBuffRate = numData.Rate / 100.0f;
						break;
					}
				}
				found++;
			}
		}
		else
		{
			// With start true and no matching row, mgcBuffRate is written back unchanged.
			status.mgcBuffRate = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}

	#endregion 魔法軽減

	#region 咆哮
	/// <summary>
	/// 砲哮効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetShoutState(bool start = true)
	{
		// ****************************
		// 咆哮値の値を設定
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if(start)
		{
			// premDamageRate works as a multiplier, so 150 becomes 1.5 and ending resets it to
			// 1.0. SetTransFormState writes the same field, so the later call wins.
			status.premDamageRate = GameResData.player[mId].premiumData.param0 / 100.0f;
		}
		else
		{
			status.premDamageRate = 1.0f;
		}


		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 咆哮

	#region スーパークエイク
	/// <summary>
	/// ラウンドスラッシュ効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetRoundSlashState(bool start = true)
	{
		// ****************************
		// ラウンドスラッシュ値の値を設定
		// ****************************
		int jobId = GameResData.player[mId].jobId;
		// Only job 266 is handled.
		if (jobId != 266) return;

		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			status.atkBuffRate = GameResData.player[mId].premiumData.param0 / 100.0f;
		}
		else
		{
			status.atkBuffRate = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion スーパークエイク

	#region 設定装飾「応援」キャラ効果
	public void SetEnCourageState(bool start, float param = 0)
	{
		// ****************************
		// 応援のパラメータをセット
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// The rate is set once if at least one of the five slots is enabled. With no enabled
			// member, the status is written back unchanged.
			for (int i = 0; i < 5; i++)
			{
				if (!GameResData.player[i].enable) continue;

				status.atkEnCourageRate = param / 100.0f;
				break;
			}
		}
		else
		{
			status.atkEnCourageRate = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 設定装飾「応援」キャラ効果

	#region トランスフォーム
	private void SetTransFormState(bool start)
	{
		// ****************************
		// トランスフォームの効果UP
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// Same multiplier field and reset value as the shout effect. isTransForm on the player
			// record then follows start.
			float value = GameResData.player[mId].premiumData.param0 / 100.0f;
			status.premDamageRate = value;
		}
		else
		{
			status.premDamageRate = 1.0f;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
		GameResData.player[mId].isTransForm = start;
	}
	#endregion トランスフォーム

	#region 魔封剣
	/// <summary>
	/// 魔封剣の効果を付与
	/// </summary>
	/// <param name="start"></param>
	private void SetMafukenParam(bool start = true)
	{
		// ****************************
		// マフケンの値を設定
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// The rate is the complement of the percentage: param0 = 30 gives 0.7. Ending sets 0,
			// not 1.
			float value			= 1.0f - ( GameResData.player[mId].premiumData.param0 / 100.0f);
			status.mdefBuffRate	= value;
		}
		else
		{
			status.mdefBuffRate	= 0;
		}

		// mPlayMafuken records whether the effect is active, matching start.
		mPlayMafuken = start;

		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 魔封剣

	#region リベルジ＝モード
	/// <summary>
	/// リベルジ＝モードの効果を変更
	/// </summary>
	/// <param name="start"></param>
	private void SetRevengeModeState(bool start = true)
	{
		// ****************************
		// 再計算を行うだけで効果が出るはず
		// ****************************
		gobjPlayerController.GetComponent<PlayerCharaController>().CalcSkillPartyBonus();
	}

	/// <summary>
	/// 防御と精神にパーティボーナスを加えた値を返す
	/// </summary>
	public int GetSkillDefMdefBonus()
	{
		// ****************************
		// リベルジ状態ならパーティボーナス
		// ****************************
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.revengeMode) == true)
		{
			// While the revengeMode buff is set, the bonus is param0. Otherwise it is 0.
			return GameResData.player[mId].premiumData.param0;
		}
		return 0;
	}
	#endregion リベルジ＝モード

	#region 奮起
	/// <summary>
	/// 自分のステータスを変更
	/// </summary>
	/// <param name="start"></param>
	private void SetArousalState(bool start = true)
	{
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// 防御・精神の変化量
			int nOffsetPremiumAgi = GameResData.player[mId].premiumData.param2;
			//攻撃力から素の力を引く
			int work = (int)(GameResData.player[mId].atk - GameResData.player[mId].baseStr);
			//攻撃力にはスキル参照の値を元にして振り直す
			int atkNew = (int)(GameResData.player[mId].baseStr * (GameResData.player[mId].premiumData.param0 / 100.0f));
			//攻撃力を再度、戻して元の計算に戻す
			status.atk = atkNew + work;
			status.defBuffNum = nOffsetPremiumAgi;	// 防御
			status.mdefBuffNum = nOffsetPremiumAgi;	// 精神
		}
		else
		{
			// Ending restores attack from the player record rather than undoing the formula.
			status.atk = GameResData.player[mId].atk;           // 攻撃
			status.defBuffNum = 0;								// 防御
			status.mdefBuffNum = 0;								// 精神
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	/// <summary>
	/// プレミアムスキルを表示用に変更
	/// </summary>
	/// <param name="isActive"></param>
	private void SetArousalActive(bool isActive)
	{
		// ジョブで判定
		int jobId = GameResData.player[mId].jobId;
		// The premium object is only toggled for job 250, and only once the skill has been used in
		// this battle or is playing now.
		if (jobId == 250)
		{
			if (QuestResData.resumeBattle.premCount[mId] > 0 || mIsPlayPremiumSkill)
			{
				gobjPremiumSkill.SetActive(isActive);
			}
		}
	}
	#endregion 奮起
	#region 必殺技
	/// <summary>
	/// 必殺技を表示用に変更
	/// </summary>
	/// <param name="isActive"></param>
	private void SetHissatsuActive(bool isActive)
	{
		// ジョブで判定
		int jobId = GameResData.player[mId].jobId;
		// Same visibility rule as SetArousalActive, but for job 109.
		if (jobId == 109)
		{
			if (QuestResData.resumeBattle.premCount[mId] > 0 || mIsPlayPremiumSkill)
			{
				gobjPremiumSkill.SetActive(isActive);
			}
		}
	}
	#endregion 必殺技
	#region バイオレント
	/// <summary>
	/// バイオレントを表示用に変更
	/// </summary>
	/// <param name="isActive"></param>
	private void SetViolentActive(bool isActive)
	{
		// ジョブで判定
		int jobId = GameResData.player[mId].jobId;
		// Same visibility rule, for job 68.
		if (jobId == 68)
		{
			if (QuestResData.resumeBattle.premCount[mId] > 0 || mIsPlayPremiumSkill)
			{
				gobjPremiumSkill.SetActive(isActive);
			}
		}
	}
	#endregion バイオレント

	#region コスモスオーラ
	private void SetCosmosAuraActive(bool isActive)
	{
		// The aura object is toggled only when IsCosmosMemoria holds.
		if (!IsCosmosMemoria()) return;

		gobjCosmosAura.SetActive(isActive);
	}
	#endregion コスモスオーラ
	#region クイックドロー
	/// <summary>
	/// スキルを終了させる
	/// </summary>
	private void SetQuickDrawEnd()
	{
		// Only job 249 shows the character again and ends the skill animation.
		if (GameResData.player[mId].jobId == 249)
		{
			gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
			gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd(true);
		}
	}
	#endregion クイックドロー
	#region	オートポーション
	private void PlayAutoPotion()
	{
		// ジョブで判定
		int jobId = GameResData.player[mId].jobId;
		if( jobId != 47 )	return;	// シルエットミラージュ

		// ****************************
		// ポーション可能な状態か確認
		// ****************************
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep) == true) return;
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze) == true) return;
		if(mIsDown) return;
		if(!mIsBattleField) return;

		BattleController.ActionArg data = new BattleController.ActionArg();
		data.eventId		= 2;
		// Queues event action 2 for this character with no target and then starts the battle
		// controller. The autoPotion counter is only advanced after that.
		BattleCommon.InsertBattleController(gameObject, null, BattleController.ActionType.eventAction, 1f, false, data);
		BattleCommon.StartBattleController();

		// カウンターを減算
		gobjDebuffController.GetComponent<PlayerCharaDebuffController>().CountUpdate(Define.eStateEffectId.autoPotion);
	}
	#endregion オートポーション
	#region defEntry
	private void EntryQuickDraw(GameObject counterObject)
	{
		// ****************************
		// クイックドロー以外は処理しない
		// ****************************
		int jobId = GameResData.player[mId].jobId;
		// Only job 249 reacts, and only while its quickDraw buff is set and it can act.
		if(jobId != 249)return;


		// ****************************
		// クイックドローが可能な状態か確認
		// ****************************
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.sleep) == true)		return;
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.freeze) == true)	return;
		if(gobjDebuffController.GetComponent<PlayerCharaDebuffController>().IsSetBuff(Define.eStateEffectId.quickDraw) == false)return;
		if(mIsDown)return;
		if(!mIsBattleField)return;


		// ****************************
		// クイックドロー攻撃の設定
		// ****************************
		mIsSkillAct = false;
		mIsMultiTarget = false;
		// The counterattack goes at the given object as a single, non-skill action. These fields
		// must be set before event action 11 is queued, because that action reads them.
		gobjTargetObject = counterObject;
		BattleController.ActionArg data = new BattleController.ActionArg();
		data.eventId		= 11;
		BattleCommon.InsertBattleController(gameObject, null, BattleController.ActionType.eventAction, 1f, false, data);
		BattleCommon.StartBattleController();


	}
	#endregion defEntry

	#region イルカ
	private void SetDolphinBuff(bool start = true)
	{
		// ****************************
		// 光属性化
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// Uses slot 8 of buffAttribute. Ending sets it back to 0.
			status.buffAttribute[8] = 1;
		}
		else
		{
			status.buffAttribute[8] = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion イルカ
	#region ナガグツ

	private void SetPremFlyBuff(bool start)
	{
		// ****************************
		// 単体を飛行属性に、通常は敵の単体攻撃対象を飛行属性をターゲットにする
		// ****************************
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// The fly value comes from param2, not param0. Ending clears it to 0.
			status.premAttrFly = GameResData.player[mId].premiumData.param2;
		}
		else
		{
			status.premAttrFly = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion ナガグツ

	#region 火傷効果追加
	// ***********************************
	// 火傷追加
	// ***********************************
	/// <summary>
	/// 受けるダメージを増加させるバフをセット/リセット
	/// </summary>
	/// <param name="start"></param>
	private void SetReceiveDamageState(bool start, float param = 0)
	{
		// 解除時は0を入れる
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		if (start)
		{
			// param is a percentage, so 20 becomes 0.2.
			status.debuffRate = param / 100.0f;
		}
		else
		{
			status.debuffRate = 0;
		}
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion 火傷効果追加
	#region ノクターン
	/// <summary>
	/// ノクターンの切り替わり判定
	/// </summary>
	private void NocturneEndCheck()
	{
		// カウントが一回前(=終了)
		if (gobjDebuffController.GetComponent<PlayerCharaDebuffController>().GetDataOne(Define.eStateEffectId.noctune).turn == 1)
		{
			// プレミアムスキルを使用していない && エクストリームクエストではない
			if (!gobjPlayerController.GetComponent<PlayerCharaController>().IsPlayNocturne(mId)
				&& !GameResData.questData.isExa)
			{
				// 夜空を元の背景に戻す
				//	エクサの時は戻さない
				BattleBgController.ReturnBgPremium();
			}
		}
	}
	#endregion ノクターン
	#region メモリアオーラ
	/// <summary>
	/// ダメージ計算式を変更する
	/// </summary>
	/// <param name="setType"></param>
	private void SetDamageType(Define.eDamageType setType)
	{
		GameResData.CharaStatus status = gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// If the damage type is already set, the method returns before UpdateStatus, so the status
		// is not written again.
		if (status.damageType == setType) return;

		status.damageType = setType;
		gameObject.GetComponent<BattleCharaCommon>().UpdateStatus(status);
	}
	#endregion メモリアオーラ
}
