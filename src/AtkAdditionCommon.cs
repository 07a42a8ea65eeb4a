/*
 * Applies an attack's add-on effect, described by one m_unit_attack_addition row, to a target.
 * CheckEnemyAttackAddition is the entry point: it rolls the chance with IsHit, maps the add-on
 * type to a status with AtkAddIdToStateEffId, and limits how many party members may carry that
 * status. It then sets a debuff, lowers the break gauge or Karma, or clears debuffs, using
 * CalcPoisonDamage, SetGaugeDown and SetLymmentDown. The shown members are all static and keep no
 * state between calls. An active guardianDeity ability state blocks gauge drops, Karma drops and
 * debuff erasure.
 */
using UnityEngine;

public class AtkAdditionCommon : MonoBehaviour 
{
	/*=========================================================================
		Public関数
	=========================================================================*/
	/*=========================================================================
		ダメージ計算
			addition.Param0 : ダメージ計算式
								0:固定
								1:対象のHPベース
								2:与ダメージベース
								3:妨害ベース
			addition.Param1 : ダメージ量
			addition.Param2 : 最大ダメージ
			mhp    : 対象のHP
			damage : 与ダメージ
			intr	 : 妨害側のパラメータ
	=========================================================================*/
	public static int CalcPoisonDamage(m_unit_attack_addition addition,float mhp,float damage,float intr=0)
	{
		// res starts at 1, so a Param0 outside 0 to 3 skips every case and yields the minimum
		// damage of 1.
		int res = 1;

		switch (addition.Param0)
		{
			//固定ダメージ
			case 0:res = addition.Param1;break;
			//対象の最大HPベース
			case 1:res = (int)(mhp*(addition.Param1/100.0f));break;
			//与ダメージベース
			case 2:res = (int)(damage*(addition.Param1/100.0f));break;
			//妨害ベース
			case 3:res = (int)(intr*(addition.Param1/100.0f));break;
		}

		//最低ダメ1
		if (res <= 0)
		{
			// The floor is applied before the cap, and the cap only applies when Param2 is
			// positive, so the result is never below 1.
			res = 1;
		}
		//上限値まで
		if (addition.Param2>0 && res > addition.Param2)
		{
			// A Param2 of 0 or less means no cap. For example, res 150 with Param2 100 becomes
			// 100.
			res = addition.Param2;
		}
		return res;
	}

	/*=========================================================================
		ブレイクゲージの減少
			addition.Param0 : ブレイク量
			addition.Param1 : 与ダメージに対するブレイク量
	=========================================================================*/
	public static void SetGaugeDown(m_unit_attack_addition addition,float mhp,float damage,float intr=0)
	{
		// While guardianDeity is active, no gauge drop happens at all.
		if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity))
		{
			return;
		}
		int down = 0;
		// Param0 takes priority over Param1. A fixed amount is Param0 divided by 10 and truncated,
		// so Param0 25 drops 2, and values 1 to 9 drop nothing.
		if (addition.Param0 > 0)
		{
			down = (int)(addition.Param0 / 10.0f);
		}
		else if (addition.Param1 > 0)
		{
			// Otherwise the drop is a percentage of the damage dealt. For example, damage 300 with
			// Param1 10 gives 30.
			down = (int)(damage * (addition.Param1 / 100.0f));
		}
		// A zero or negative drop returns before calling BreakGauge.
		if (down <= 0)
		{
			return;
		}
		BreakGauge.GaugeDown(down, false);
	}

	/*=========================================================================
		Karma減少
			addition.Param0 : Karma減少量
	=========================================================================*/
	public static void SetLymmentDown(m_unit_attack_addition addition)
	{
		if (AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity))
		{
			return;
		}
		// Param0 is passed through as the Karma amount without scaling.
		BreakGauge.LymmentDown(addition.Param0);
	}

	/*=========================================================================
		抽選
	=========================================================================*/
	public static bool IsHit(m_unit_attack_addition addition)
	{
		// Random.Range with int arguments excludes the maximum, so rand is 0 to 99. Rate 30 hits
		// on 0 to 29 (30%), Rate 0 never hits, and Rate 100 or more always hits.
		int rand = Random.Range(0,100);
		return rand < addition.Rate;
	}

	/*=========================================================================
		付与効果がステータス異常に対応しているか
	=========================================================================*/
	public static Define.eStateEffectId AtkAddIdToStateEffId( Define.eAttackAddition add )
	{
		// Add-on types with no status counterpart, such as gauge down, Karma down and debuff
		// erase, fall to default and map to none.
		switch( add )
		{
			case Define.eAttackAddition.poison:			return Define.eStateEffectId.poison;
			case Define.eAttackAddition.darkness:		return Define.eStateEffectId.darkness;
			case Define.eAttackAddition.slipDamage:		return Define.eStateEffectId.slip;
			case Define.eAttackAddition.sleep:			return Define.eStateEffectId.sleep;
			case Define.eAttackAddition.silence:		return Define.eStateEffectId.silence;
			case Define.eAttackAddition.paralysis:		return Define.eStateEffectId.paralysis;
			case Define.eAttackAddition.freeze:			return Define.eStateEffectId.freeze;	
			case Define.eAttackAddition.curse:			return Define.eStateEffectId.curse;
			case Define.eAttackAddition.slow:			return Define.eStateEffectId.slow;
			default:break;
		}
		
		return Define.eStateEffectId.none;
	}

	/*=========================================================================
		妨害の実行処理
	=========================================================================*/
	public static bool CheckEnemyAttackAddition(m_unit_attack_addition addition,GameObject gobjTarget,int damageNum)
	{
		// A null addition has no effect and reports false.
		if (addition == null)
		{
			return false;
		}
		if (AtkAdditionCommon.IsHit(addition))
        {
			bool isToPlayer = gobjTarget.GetComponent<BattleCharaCommon>().IsPlayer();
	        // Counts party members who already carry the status that this add-on type maps to.
	        // PartyMax 0 means unlimited.
	        int partyNum = BattleCommon.GetPlayerController().GetComponent<PlayerCharaController>()
													.GetStatePlayerNum(AtkAddIdToStateEffId((Define.eAttackAddition)addition.Type) );   
            //対象者人数が無制限、もしくは対象者人数以内ならば付与する                                        
			if ( addition.PartyMax == 0 || partyNum < addition.PartyMax )
			{
				// effect records whether any of the type branches below matched; it decides the
				// return value.
				bool effect = false;
                //毒
                if (addition.Type == (int)Define.eAttackAddition.poison)
                {
					// Max HP comes from HpController rather than from the target object, and intr
					// stays at its default of 0. So a Param0 of 3 gives 0, which is then raised to
					// 1.
					float mhp = HpController.GetMaxHp();
					int power = AtkAdditionCommon.CalcPoisonDamage(addition,mhp,damageNum);
					if (isToPlayer == true)
					{
			            gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.poison,addition.Turn,power);
					}
					else
					{
						gobjTarget.GetComponent<Enemy>().SetPoisonBuff(addition.Turn, power);
					}
					effect = true;
				}
				//暗闇
				if (addition.Type == (int)Define.eAttackAddition.darkness)
                {
					if (isToPlayer == true)
					{
		                gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.darkness,addition.Turn,addition.Param0);
					}
					else
					{
		                gobjTarget.GetComponent<Enemy>().SetDarknessBuff(addition.Turn,addition.Param0);
					}
					effect = true;
				}
				//ブレイクゲージダウン
				if (addition.Type == (int)Define.eAttackAddition.gaugeDown)
				{
					// mhp is passed as 0 because the gauge drop uses only Param0 or damageNum.
					// effect is set to true even when guardianDeity blocks the drop.
					AtkAdditionCommon.SetGaugeDown(addition,0,damageNum);
					effect = true;
				}
				//スリップダメージ
				if (addition.Type == (int)Define.eAttackAddition.slipDamage)
                {
					float mhp = HpController.GetMaxHp();
					int power = AtkAdditionCommon.CalcPoisonDamage(addition,mhp,damageNum);
					// Slip damage goes through PlayerChara without the isToPlayer branch. Param2
					// both caps the damage and is passed as the extra argument.
					gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.slip,addition.Turn,power,addition.Param2);
					effect = true;
				}
				//サイレス
				if (addition.Type == (int)Define.eAttackAddition.silence)
				{
					if (isToPlayer == true)
					{
			            gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.silence,addition.Turn,addition.Param0);
					}
					else
					{
						gobjTarget.GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Silence,addition.Turn);
					}
					effect = true;
				}
				//麻痺
				if (addition.Type == (int)Define.eAttackAddition.paralysis)
				{
					if (isToPlayer == true)
					{
			            gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.paralysis,addition.Turn,addition.Param0);
					}
					else
					{
						gobjTarget.GetComponent<Enemy>().SetParamDown(EnemyDebuffIcon.eType.Paralysis,addition.Turn);
					}
					effect = true;
				}
				//睡眠
				if (addition.Type == (int)Define.eAttackAddition.sleep)
				{
					if (isToPlayer == true)
					{
			            gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.sleep,addition.Turn,addition.Param0);
					}
					// For a non-player target, sleep sets nothing, yet effect is still set to
					// true.
					effect = true;
				}
                //石化
                if (addition.Type == (int)Define.eAttackAddition.freeze)
                {
                    // Freeze, curse and slow are applied through PlayerChara only, with Param0 as
                    // their strength.
                    gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.freeze,addition.Turn,addition.Param0);
					effect = true;
				}
                //呪い
                if (addition.Type == (int)Define.eAttackAddition.curse)
                {
                    gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.curse,addition.Turn,addition.Param0);
					effect = true;
				}
                //鈍足
                if (addition.Type == (int)Define.eAttackAddition.slow)
                {
                    gobjTarget.GetComponent<PlayerChara>().SetDebuffState(Define.eStateEffectId.slow,addition.Turn,addition.Param0);
					effect = true;
				}
                //Karmaダウン
                if (addition.Type == (int)Define.eAttackAddition.LymmentDown)
                {
					// As with gauge down, this reports an effect even when guardianDeity blocks
					// the Karma drop.
					AtkAdditionCommon.SetLymmentDown(addition);
					effect = true;
				}
                //状態異常解除
                if (addition.Type == (int)Define.eAttackAddition.debuffErase && !AbilityStateController.IsActiveState(true, Define.eAbilityEffectType.guardianDeity))
                {
                    // Here the guardianDeity check sits in the branch condition, so when it is
                    // active effect stays false and the call can return false.
                    gobjTarget.GetComponent<PlayerChara>().ResetDebuff(true);
					effect = true;
				}
				// A missed roll, a full party count or an unmatched type leaves effect false and
				// falls through to the false return.
				if (effect == true)
				{
					return true;
				}
			}
		}
		return false;
	}

}
