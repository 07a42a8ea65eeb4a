/*
 * Computes and applies job-skill damage for one player character, and manages that character's
 * sing (performance) buffs. The damage methods pick a target with SetTarget and compute a result
 * through DamageController. They store it in mDamageParam, apply it with Enemy.SetDamageFast, run
 * the enemy counter check, and add the applied damage to QuestData.exaTurnData.skill_damage. Some
 * skills raise the damage limit with SetDamageLimit before the calculation and put it back
 * afterwards, so the calculation has to sit between those two calls. The sing methods build a
 * SkillBonusData from instrument master data and register it with PlayerJobSkillBonus, keeping the
 * returned id in mSingId. They mark active effects in mSingState, which ResetSingState clears.
 */
using UnityEngine;
using System;

using m_db		= MasterData;
using GameData	= GameResData;
using QuestData	= QuestResData;

/// <summary>
/// プレイヤータワー:プレイヤーキャラ
/// </summary>
public partial class PlayerChara : MonoBehaviour {

	/// <summary>
	/// 回避不能の付与.
	/// </summary>
	private void UpdateAvoid (bool notAvoid) {
		// The status is read, changed and handed back through UpdateStatus. The same
		// read-change-update pattern is used throughout this file.
		var st = gameObject.GetComponent<BattleCharaCommon> ().GetStatus ();
		st.isNotavoid = notAvoid;
		gameObject.GetComponent<BattleCharaCommon> ().UpdateStatus (st);
	}

	/// <summary>
	/// 必ずクリティカルの付与.
	/// </summary>
	private void UpdateCritical (bool isCritical) {
		var st = gameObject.GetComponent<BattleCharaCommon> ().GetStatus ();
		st.isCritical = isCritical;
		gameObject.GetComponent<BattleCharaCommon> ().UpdateStatus (st);
	}

	/// <summary>
	/// スローを取得.
	/// </summary>
	/// <returns>The throw identifier.</returns>
	private int GetThrowId () {
		//DB取得に失敗したら止める
		if (m_db.UnitThrowData.Count == 0) {
			// -1 means there is no throw table. Any other return value is a table key from 1 to 4.
			return -1;
		}

		// Range with int bounds excludes the upper bound, so num runs from 0 to 99. It is compared
		// against the cumulative weights built below.
		int			num		= UnityEngine.Random.Range (0, 100);		//確定演算
		// The table is read with keys 1 to 4. The non-empty check above does not show those keys
		// exist.
		int			com		= m_db.UnitThrowData [1].InvocRate;
		int			inte	= m_db.UnitThrowData [2].InvocRate;
		int			agi		= m_db.UnitThrowData [3].InvocRate;
		int			luk		= m_db.UnitThrowData [4].InvocRate;


		// Each stat total is divided by this to get a shift, in points, for the throw weights.
		int			devide	= 30;

		var st = gameObject.GetComponent<BattleCharaCommon> ().GetStatus ();

		//知性
		float		tInt	= GameData.player [mId].intelligence + st.mementoParam.inte + QuestData.partyBonus.premStatus.intr; 
		float		tIRate	= PlayerJobSkillBonus.GetSkillRate (PlayerJobSkillBonus.eBonus.inte);		//スキル
		float		tGysahl	= QuestData.partyBonus.gysahlParam [2];	//ギャザ
					tInt	= LeaderSkill.GetCalcParam (Define.eLeaderSkillOut.lo003_IntUp, tInt);			//リーダースキル
					tInt   *= tIRate;
					tInt   *= tGysahl;
		// The cast happens before the integer division, so for example tInt 95.7 becomes 95 and 95
		// / 30 gives 3.
		int			intNum	= (int)tInt / devide;

		//素早さ
		float		tAgi	= GameData.player [mId].agility + st.mementoParam.agi + QuestData.partyBonus.premStatus.agi;
		float		tARate	= PlayerJobSkillBonus.GetSkillRate (PlayerJobSkillBonus.eBonus.agi);
		float		tGysahl2 = QuestData.partyBonus.gysahlParam [3];
					// Unlike intelligence and luck, the leader-skill result for agility is
					// truncated to int before the rates are multiplied in.
					tAgi	= (int)LeaderSkill.GetCalcParam (Define.eLeaderSkillOut.lo004_AgiUp, tAgi);		//リーダースキル
					tAgi   *= tARate;
					tAgi   *= tGysahl2;
		int			agiNum	= (int)tAgi / devide;

		//運
		float		tLuk	= GameData.player [mId].luck + st.luckBuffNum + st.mementoParam.luk + QuestData.partyBonus.premStatus.luk;
		float		tLRate	= PlayerJobSkillBonus.GetSkillRate (PlayerJobSkillBonus.eBonus.luk);
		float		tGysahl3 = QuestData.partyBonus.gysahlParam [4];
					tLuk	= LeaderSkill.GetCalcParam (Define.eLeaderSkillOut.lo005_LukUp, tLuk);			//リーダースキル
					tLuk   *= tLRate;
					tLuk   *= tGysahl3;
		int			lukNum	= (int)tLuk / devide;

		//最大30
		lukNum	= (lukNum > 30) ? 30 : lukNum;


		//skip演算
		com		= com - intNum - agiNum - lukNum + 0;
		// Each stat raises its own weight by three times its shift and lowers each of the others
		// by its shift, so the total weight stays the same. Example: weights 40/20/20/20 with
		// shifts int 3, agi 2, luk 1 give com 34, inte 26, agi 22, luk 18, still 100 in all.
		inte	= inte + (intNum * 3) - agiNum - lukNum + 0;
		agi		= agi + (agiNum * 3) - intNum - lukNum + 0;
		luk		= luk + (lukNum * 3) - intNum - agiNum + 0;

		//キャラ分岐
		int			retNum		= 1;
		float		rate		= 0f;
		//クリティカルUP
		int			cri			= (int)( GameData.player[mId].criticalBonus*100 );

		// The ranges are cumulative and tested in the order luck, agility, intelligence, with the
		// rest going to the common throw. With the example weights and num 30, luck (18) fails and
		// luck+agi (40) passes, so the result is 3.
		if( num < luk )
		{
			retNum		= 4;
			rate		= m_db.UnitThrowData[ retNum ].StatusRate;
			GameData.player[mId].skillBonus.damageRate = m_db.UnitThrowData[ retNum ].DamageRate;
			// The damage rate is the table DamageRate plus the floor of stat × StatusRate%. For
			// example tLuk 250 with rate 20 adds 50.
			GameData.player[mId].skillBonus.damageRate += Mathf.FloorToInt( tLuk*(rate/100f) );
		}
		else if( num < (luk+ agi) )
		{
			retNum		= 3;
			rate		= m_db.UnitThrowData[ retNum ].StatusRate;
			GameData.player[mId].skillBonus.damageRate = m_db.UnitThrowData[ retNum ].DamageRate;
			GameData.player[mId].skillBonus.damageRate += Mathf.FloorToInt( tAgi*(rate/100f) );
		}
		else if( num < (luk+ agi+ inte) )
		{
			retNum		= 2;
			rate		= m_db.UnitThrowData[ retNum ].StatusRate;
			GameData.player[mId].skillBonus.damageRate = m_db.UnitThrowData[ retNum ].DamageRate;
			GameData.player[mId].skillBonus.damageRate += Mathf.FloorToInt( tInt*(rate/100f) );
		}
		else
		{
			// The common throw uses only the table DamageRate, with no stat bonus.
			retNum		= 1;
			GameData.player[mId].skillBonus.damageRate = m_db.UnitThrowData[ retNum ].DamageRate;
		}
		// criticalBonus is scaled by 100 and truncated (0.25 becomes 25), then added on every
		// branch.
		GameData.player[mId].skillBonus.damageRate += cri;


		// The damage rate is written into shared player data as a side effect. The caller receives
		// only the throw id.
		return retNum;
	}

	/// <summary>
	/// 攻撃ダメージをセットする.
	/// </summary>
	private bool SetSkillNormalDamage (int atkId = 0, bool random = false, bool isLock = false, bool isCounter = true) {

		// With isLock set, the target chosen earlier is kept.
		if (!isLock) {
			SetTarget (null, random);
		}
		if (gobjTargetObject == null) {
			// When no target is found, the previous hit's target is reused. This path needs atkId
			// to be at least 1.
			gobjSkillTarget [atkId	] = gobjSkillTarget [atkId-1];
			gobjTargetObject = gobjSkillTarget [atkId - 1];
		} else {
			gobjSkillTarget [atkId	] = gobjTargetObject;
		}
		DamageController.PlayerAttackData	atkData = new DamageController.PlayerAttackData ();

		var				st	= gameObject.GetComponent <BattleCharaCommon> ().GetStatus ();
						// This is cleared on every hit, so only the magic-sword branch leaves it
						// set.
						st.isMagicSword	= false;
		Define.eSkill	skill	= GameData.player [mId].skillData.id;
						if (skill == Define.eSkill.s023_MagicSword) {
							// A mMagicSwordId of -1 means no attribute was chosen. The action is
							// ended and false is returned without dealing damage.
							if (mMagicSwordId == -1) {
								gameObject.GetComponent<BattleCharaCommon> ().ActionEnd ();
								return false;
							}
							st.skillAttribute [mMagicSwordId] = GameData.player [mId].skillBonus.skillQuest + 1;
							st.isMagicSword	= true;

							//ブレイクゲージＵＰ
							gobjBreakGauge.GetComponent<BreakGauge> ().AddGaugeFast();

						} else if (skill == Define.eSkill.s032_Throw) {
							// When the target shows the Critical debuff, 100 is added to
							// damageRate. GetThrowId assigns damageRate outright, so it must run
							// before this point or the +100 would be lost.
							bool roughFlag = gobjTargetObject.GetComponent<Enemy>().IsSetDebuff(EnemyDebuffIcon.eType.Critical);
							if(roughFlag)
							{
								//クリティカルダメージの乗算値は100固定
								GameData.player[mId].skillBonus.damageRate += 100;
							}
						}

		// mOptNum is passed to CalcDamageNum as its multiplier.
		float			num		= gameObject.GetComponent <BattleCharaCommon> ().mOptNum;

						// The status is written back before CalcDamageNum so that the calculation
						// sees the magic-sword attribute and flag.
						gameObject.GetComponent <BattleCharaCommon> ().UpdateStatus (st);

		atkData.skillId = skill;

		DamageController.DamageData	retDamage;

		//抑制値の保持
		int tmpDmage	= GameData.player[ mId ].damageLimit;
		// tmpDmage holds the player's own limit so it can be restored after the calculation.
		int TenmpLimit;
		int MPlusTemp;	//モータル・プラス分

		//スキルでのハイリミットバーストレート
		if(	   skill==Define.eSkill.s031_OverRush		//アタックスキル（デュランダル）
			|| skill==Define.eSkill.s038_Dark			//シーフスキル（ダークブロウ）
		)
		{
			// The limit comes from the skill's param3. When both values exceed 9999, the player's
			// excess is added on: param3 19999 with a limit of 12000 gives 22000, before the
			// memoria bonus.
			TenmpLimit = GameData.player[ mId ].skillData.param3;	//スキルより取得
			
			//最大限界値補正
			if( TenmpLimit > 9999 && tmpDmage > 9999 ){ TenmpLimit += tmpDmage-9999; }
			MPlusTemp = gobjPlayerController.GetComponent<PlayerCharaController>().GetSupportMemoriaparam( skill, 0 );

			TenmpLimit += MPlusTemp;

			SetDamageLimit( TenmpLimit );
		}
		else if(	skill==Define.eSkill.s027_Decapitate	//アタッカースキル(デフレイム)
		){	
			// This skill keeps the player's limit and only adds the support memoria bonus to it.
			MPlusTemp = gobjPlayerController.GetComponent<PlayerCharaController>().GetSupportMemoriaparam( skill, 0 );
			SetDamageLimit( tmpDmage+MPlusTemp );
		}


		//ダメージ計算
		retDamage = DamageController.CalcDamageNum (gameObject, gobjTargetObject, num, true);

		//スキルでのハイリミットバーストレートを戻す
		if( 
			skill==Define.eSkill.s031_OverRush	||		//アタックスキル（デュランダル）
			skill==Define.eSkill.s038_Dark				//シーフスキル（ダークブロウ）
		){
			// The saved limit is restored once the damage has been calculated.
			SetDamageLimit( tmpDmage );
		}
				
				
						
		// mDamageParam keeps the calculated damage. The tally further down uses the value returned
		// by SetDamageFast instead.
		mDamageParam [atkId].damage			= retDamage.damageNum;
		mDamageParam [atkId].isCritical		= retDamage.isCritical;

		mDamageParam [atkId].type			= retDamage.param;


		// SetDamageFast returns the damage actually applied to the enemy.
		int damageNum = gobjTargetObject.GetComponent<Enemy>().SetDamageFast(retDamage.damageNum, atkData, retDamage.param);

		if (isCounter)
		{
			// Passing isCounter as false skips the enemy's counter check for this hit.
			gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, atkData);
		}
		
		mNowAttackType = 0;

		//HateUpDamage
		Utility.Log("SetDamageFast : " + retDamage.damageNum);
		QuestData.exaTurnData.skill_damage += damageNum;
		if( GameData.questData.isMulti ){
			int myNum	= PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			PffMultiPlay.PffmpManager mpManager	= PffMultiPlay.PffmpManager.GetPffmpManager();
			// In multiplayer, the applied damage is sent to all clients as hate damage for this
			// player's id.
			mpManager.AddHateDamage( mpManager.myPlayerID ,new int[]{damageNum},PhotonTargets.All );
		}

		return true;
	}

	/// <summary>
	/// 必殺ダメージをセットする.
	/// </summary>
	private void SetSkillDark (Define.eSkill sId, string skillWewponStr) {
		// A new, non-random target is chosen on every call.
		SetTarget (null, false);

		float	num		= gameObject.GetComponent <BattleCharaCommon> ().mOptNum;
		var		st		= gameObject.GetComponent <BattleCharaCommon> ().GetStatus ();
				gameObject.GetComponent <BattleCharaCommon> ().UpdateStatus (st);


		// The status is written back unchanged before this call, so the calculation reads the
		// current state.
		DamageController.DamageData retDamage = DamageController.CalcDamageNum (gameObject, gobjTargetObject, num, true);

		mDamageParam [0].damage			= retDamage.damageNum;
		mDamageParam [0].isCritical		= retDamage.isCritical;
		mDamageParam [0].type			= retDamage.param;

		mNowAttackType = 0;

		DamageController.PlayerAttackData atkData = new DamageController.PlayerAttackData ();
		atkData.skillId = sId;
		// mCalcSkip stays true if either early return below is taken. It is cleared only at the
		// end of the finishing sequence.
		mCalcSkip = true;

		//ドレインだったら削りは無しで即終了
		if( mDamageParam[ 0 ].type == DamageController.eDamageResultType.drain ){
			// A drain result ends here, and no damage is applied.
			return;
		}
		//一撃死でなければスキップ
		if( !gobjTargetObject.GetComponent<Enemy>().IsDeadDamage( retDamage.damageNum ) ){
			// The finishing sequence plays only when the calculated damage would kill the target.
			// Otherwise only mDamageParam has been filled.
			return;
		}

		int DamageNum = gobjTargetObject.GetComponent<Enemy>().SetDamageFast (retDamage.damageNum, atkData, retDamage.param);
		gobjTargetObject.GetComponent<Enemy>().CounterCheck(gameObject, Enemy.eCounterType.JobSkill, atkData);

		SetJobSkillName (true, string.Empty);

		if (sId == Define.eSkill.s018_DarkSword) {
			// The effect name is built from a fixed prefix chosen by skill, plus the weapon
			// string.
			gobjJobSkill.GetComponent<JobSkillController>().Set ((int)sId, "AbiStart_Com_018_" + skillWewponStr + "_Control", Vector3.zero, Vector3.zero, false, false, true);//魔剣士
		} else {
			gobjJobSkill.GetComponent<JobSkillController>().Set ((int)sId, "AbiStart_Com_033_" + skillWewponStr + "_Control", Vector3.zero, Vector3.zero, false, false, true);//シーフ
		}
		
		// The character is hidden and the skill flags are set while the ability effect plays.
		HideChara ();
		mIsAnimDefault						= true;
		mIsSkill							= true;
		mIsSkillAct							= true;
		gobjPlayerController.GetComponent<PlayerCharaController> ().PlaySkillAbility (mId);
		
		mCalcSkip							= false;
		QuestData.exaTurnData.skill_damage += DamageNum;
		
		SetExaSkillId ();
	}

	/// <summary>
	/// アビリティの攻撃ダメージをセットする.
	/// </summary>
	private void SetSkillMagicDamage (Define.eSkill skillId, Define.eAbilityAttackType atkType, GameObject target = null) {
		SetTarget (target, false);

		if (gobjTargetObject == null) {
			// Without a target, nothing is calculated and the skill flags are not set.
			return;
		}

		// Without a break gauge, num stays 100, which the calculation receives as a multiplier of
		// 1.0.
		float num = 100f;

		//ブレイクゲージのチェック
		if (gobjBreakGauge != null) {
			num = gobjBreakGauge.GetComponent<BreakGauge> ().GetBreakNum (false);
		}

		GameResData.CharaAbilityData	abiData;
		abiData							= new GameResData.CharaAbilityData ();
		// A temporary ability is built from the skill parameters: param0 becomes the effect value
		// and param3 the second value.
		abiData.data.effectValue		= GameData.player [mId].skillData.param0;
		abiData.data.attackType			= atkType;
		abiData.data.effectType			= Define.eAbilityEffectType.damage;
		abiData.data.effectArea			= 0;
		abiData.data.effectRate			= 100;
		abiData.data.effectValue2		= GameData.player [mId].skillData.param3;

		mNowAttackType					= 0;
		abiData.type = Define.eAbilityType.max;


		if (atkType == Define.eAbilityAttackType.skillWhite) {
			// White skills set slot 5 of the attribute array.
			abiData.data.attr[5] = 1;	//聖属性
		}
		if (skillId == Define.eSkill.s047_ElementalBurst) {
			//黒魔道書
			GameResData.CharaAbilityData blackMagic = GameData.player [mId].abilityData [1];
			// Elemental burst copies the black magic book in ability slot 1 only when that book is
			// set and is black sorcery. It takes the book's value and attributes.
			if (blackMagic.isSet && blackMagic.data.sorceryType == Define.eSorceryType.black) {
				abiData.data.effectValue = blackMagic.data.effectValue;
				for (int i = 0; i < abiData.data.attr.Length; i++) {
					abiData.data.attr [i] = blackMagic.data.attr [i];
				}

				int tmpDmage = GameData.player[ mId ].damageLimit;
				// The limit rises by the book's excess over 9999. A book limit of 15000 with a
				// player limit of 9999 gives 15000.
				if( blackMagic.data.damageLimit > 9999 ){ tmpDmage += blackMagic.data.damageLimit-9999; }

				SetDamageLimit( tmpDmage );	//限界突破
			}
		}

		if (atkType == Define.eAbilityAttackType.skillSummon) {
			abiData.data.damageType = 2;
			abiData.data.effectValue2 = GameData.player [mId].skillData.param3;
			mNowAttackType = 1;
			// Summon skills hit through SetSkillDamageAll with damage type 2, and mNowAttackType
			// is set to 1.
			SetSkillDamageAll (abiData, true, false);
		} else {
			abiData.data.damageType = 1;
			DamageController.PlayerAttackData atkData = new DamageController.PlayerAttackData ();
			atkData.skillId = skillId;
			DamageController.DamageData	retDamage	= DamageController.CalcAbilityValue (abiData, gameObject, gobjTargetObject, (num / 100f));
			
			// strRate is reset to 100 after the calculation.
			GameData.player [mId].skillBonus.strRate				= 100;
			
			mDamageParam [0].damage			= retDamage.damageNum;
			mDamageParam [0].isCritical		= false;
			
			mDamageParam [0].type			= retDamage.param;

			int DamageNum = gobjTargetObject.GetComponent<Enemy> ().SetDamageFast (retDamage.damageNum, atkData, retDamage.param);
			QuestData.exaTurnData.skill_damage += DamageNum;
			gobjTargetObject.GetComponent<Enemy> ().CounterCheck (gameObject, Enemy.eCounterType.JobSkill, atkData);
		}
		if (skillId == Define.eSkill.s047_ElementalBurst) {
			// The player's limit is restored for elemental burst whether or not the book raised
			// it.
			SetDamageLimit( GameData.player[ mId ].damageLimit );	//限界突破
		}

		mIsSkill						= true;
		mIsSkillEnd						= true;
	}

	/// <summary>
	/// ダメージをセットする.
	/// </summary>
	private void SetSkillDamage (int effectValue, int effectArea) {
		GameResData.CharaAbilityData	abiData		= new GameResData.CharaAbilityData ();
										// The target is chosen first, since the single-target
										// branch below uses gobjTargetObject.
										SetTarget (null, false);
										abiData.data.effectValue		= effectValue;
										abiData.data.attackType			= Define.eAbilityAttackType.max;
										abiData.data.effectType			= Define.eAbilityEffectType.damage;
										abiData.data.effectArea			= effectArea;
										abiData.data.effectRate			= 100;
										abiData.data.damageType			= 2;
										// The effect area doubles as the attack type: 0 means a
										// single target, and any other value goes to
										// SetSkillDamageAll.
										mNowAttackType					= effectArea;

		abiData.type = Define.eAbilityType.max;

		if (abiData.data.effectArea == 0) {

			DamageController.DamageData	retDamage	= DamageController.CalcAbilityValue (abiData, gameObject, gobjTargetObject, 1f);
				
			mDamageParam [0].damage		= retDamage.damageNum;
			mDamageParam [0].isCritical	= false;
			mDamageParam [0].type		= retDamage.param;
			DamageController.PlayerAttackData	atkData		= new DamageController.PlayerAttackData ();
							// The preparation skill id is reported to the enemy as the source of
							// this hit.
							atkData.skillId					= Define.eSkill.s020_Preparation;	//備える

			int DamageNum = gobjTargetObject.GetComponent<Enemy> ().SetDamageFast (retDamage.damageNum, atkData, retDamage.param);
			QuestData.exaTurnData.skill_damage += DamageNum;
			gobjTargetObject.GetComponent<Enemy> ().CounterCheck (gameObject, Enemy.eCounterType.JobSkill, atkData);

			if( GameData.questData.isMulti ){
				int myNum	= PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
				PffMultiPlay.PffmpManager mpManager	= PffMultiPlay.PffmpManager.GetPffmpManager();
				// This path sends the calculated damage as hate, not the value returned by
				// SetDamageFast.
				mpManager.AddHateDamage( mpManager.myPlayerID ,new int[]{(int)mDamageParam[0].damage},PhotonTargets.All );
			}

		} else {
			SetSkillDamageAll (abiData, false, false);
		}
	}

	/// <summary>
	/// 盗む.
	/// </summary>
	public void SetSteal () {
		var gapPos		= gobjSkillName.transform.localPosition;
		// The skill name label is moved to the character's x and y, keeping its own z.
		gobjSkillName.transform.localPosition = new Vector3(gobjCharaPosition.transform.localPosition.x, gobjCharaPosition.transform.localPosition.y, gapPos.z);
		SetJobSkillName (true, string.Empty);
		ChangeAnim (EAnim.CAMotion);

		mIsAnimDefault	= true;
		mIsDown			= false;
	}

	/// <summary>
	///	開戦時の呼出し用(内部で設定した効果を元にデバフ動作させます。)
	/// </summary>
	public void BreakStart ()
	{
		//ブレイクリングの現在の段階を取得
		PlayerCharaDebuffController.DebuffData	breakRingDebuff	= gobjDebuffController.GetComponent <PlayerCharaDebuffController> ().GetDataOne(Define.eStateEffectId.breakRing);
		int										jewelCount		= 0;

		if( breakRingDebuff.isActive )
		{
			// The turn value of an active break ring debuff holds the current jewel count.
			jewelCount	= breakRingDebuff.turn;
		}

		//ブレイクリングを装備しているかチェック
		int weaponLv = (int)IsEquipBreakRing(jewelCount);

		// IsEquipBreakRing returns a level, and 0 means no ring. The count goes up by one and is
		// capped at 3, so 3 stays 3.
		if (weaponLv != 0) 
		{
			//ブレイクリングの増幅
			jewelCount++;
			//最大値
			if (jewelCount > 3)
			{
				jewelCount = 3;
			}

			// The debuff is set with the new count and the ring level.
			SetDebuffState(Define.eStateEffectId.breakRing, jewelCount, weaponLv, -2, 0);
		}
		//ブレイクリングを解除
		GameData.player [mId].skillBonus.skillPlayCnt = 0;
	}

	/// <summary>
	/// 他の召喚の開始終了時に呼ばれる.
	/// </summary>
	public void SetSummonOther (int id, bool isStart) {
		
		//自分の召喚では処理不要
		if (id == mId) { return;  }
			
		// The character's own summon and characters not on the battlefield are ignored.
		if( !mIsBattleField ){ return; }

		// While another character summons, the animation switches and every aura effect is hidden.
		// They are shown again when the summon ends.
		if (isStart) {
			if (mIsDown) {
				ChangeAnim (EAnim.SummonDownStart);
			} else {
				ChangeAnim (EAnim.SummonOtherStart);
			}
			mIsAnimDefault = false;
			EnableOverPowerEffect (false);
			EnableWarCryEffect (false);
			EnableSingEffect (false);
			EnableArithmeticEffect (false);
			SetArousalActive (false);
			SetHissatsuActive (false);
			SetViolentActive (false);
			SetCosmosAuraActive (false);
		} else {
			if (mIsDown) {
				ChangeAnim (EAnim.SummonDownEnd);
			} else {
				ChangeAnim (EAnim.SummonEnd);
			}
			mIsAnimDefault = true;
			EnableOverPowerEffect (true);
			EnableWarCryEffect (true);
			EnableSingEffect (true);
			EnableArithmeticEffect (true);
			SetArousalActive (true);
			SetHissatsuActive (true);
			SetViolentActive (true);
			SetCosmosAuraActive (true);
		}
	}

	/// <summary>
	/// 演奏ターン数を加算.
	/// </summary>
	private void AddSingTurn (int turn) {
		//１ターン延長取得済みチェック
		if (GameData.player[ mId ].skillBonus.singExtension) {
			// The extension is granted only once, until singExtension is cleared by a reset or by
			// a premium sing.
			return;
		}
		//高揚の調べが有効かチェック
		if (mSingId < 0) {
			// A negative mSingId means no sing bonus is registered.
			return;
		}

		mSingTurn += turn;

		//演奏延長取得済み
		GameData.player[ mId ].skillBonus.singExtension = true;
	}

	/// <summary>
	/// 演奏中の状態をセットする.
	/// </summary>
	private void AddSingState(bool isIconSet = true, int premId = -1) {
		
		int weaponType = GameData.player[mId].weaponType;
		int weaponId = GameData.player[mId].weaponId;

		// The key packs the type and id together: weapon type 4 with id 12 gives 4012.
		int mapId = (int)(weaponType * 1000) + weaponId;
		//楽器の効果取得
		m_unit_instrument	playerSing	= null;
		if(weaponType == 4)	//楽器
		{
			// loopIndex advances on every pass, but setCount counts only keys that exist. The loop
			// therefore ends after Count existing entries even when keys are sparse. An entry
			// matches when its Wid equals the key and its Lv equals the skill level, or at any
			// level when premId is given.
			for( int loopIndex = 0, setCount = 0; setCount < MasterData.UnitInstrumentData.Count; loopIndex++)
			{
				
				//DB再取得用に連鎖的に存在判定をかける
				if( !MasterData.UnitInstrumentData.ContainsKey( loopIndex ) )
				{
					
					continue;
				}

				m_unit_instrument loopDat		= MasterData.UnitInstrumentData[loopIndex];

				if( loopDat.Wid == (int)mapId )
				{
					//レベル分岐
					if( GameData.player [mId].skillData.lv == loopDat.Lv || 
					    premId != -1)
					{
						playerSing = loopDat;
						break;
					}
				}
				setCount++;
			}

			//演奏するスキルがない場合 return 終了
			if(playerSing == null)
            {
                // If no instrument entry matches, no sing state is set.
                return;
            }
		}
		else
		{
			//武器のレアリティとExレアリティから楽器データを取得
			m_unit_weapon weaponData = MasterData.UnitWeaponData [mapId];
			int rarePlus = weaponData.Rare;

			//加護武器なら
			switch( (Define.eWeaponType)weaponType )
			{
			    case Define.eWeaponType.cane:
			    case Define.eWeaponType.rod:
			    case Define.eWeaponType.wave:
				{
					// Cane, rod and wave weapons use Rare + 1010 (Rare 3 gives 1013). Any ExRare
					// forces the key to 1060.
					rarePlus += 1 * 1000 + 10;
					//SR武器
					if( weaponData.ExRare > 0 ){
					    rarePlus = 1 * 1000 + 60; 
					}
					playerSing = MasterData.UnitInstrumentData[ rarePlus ];
				}
			    break;

				default:
				{
					// Other weapons use Rare + 1000, and any ExRare forces the key to 1050.
					rarePlus += 1 * 1000;	//武器レア＋１０００の値へ収束
					//SR武器
					if( weaponData.ExRare > 0 ){
						rarePlus = 1 * 1000 + 50; 
					}
					playerSing = MasterData.UnitInstrumentData[ rarePlus ];
				}
				break;

			}
		}
		PlayerJobSkillBonus.SkillBonusData data = new PlayerJobSkillBonus.SkillBonusData();
		float mPlusPersent = 1f;
		if (premId != -1) {
			// A premium sing boosts every value by 1 + param0/100 (param0 30 gives 1.3), and the
			// boost never goes below 1.
			mPlusPersent = 1 + GameData.player[mId].premiumData.param0 / 100f;
			
			//値が100%以下なら100%にする
			if (mPlusPersent < 1f) 
			{
				mPlusPersent = 1f;
			}
		}
		
		data.id				= mSingId;
		// The rates are multipliers: Str 20 with a 1.3 boost gives 20/100 × 1.3 + 1 = 1.26. Def
		// and Mdef are flat values instead.
		data.singStrRate	= playerSing.Str / 100f * mPlusPersent + 1f;		//楽器分の補正を％に変換
		data.singIntRate	= playerSing.Intr / 100f * mPlusPersent + 1f;
		data.singAgiRate	= playerSing.Agi / 100f * mPlusPersent + 1f;
		data.singLukRate	= playerSing.Luk / 100f * mPlusPersent + 1f;
		data.singDefNum 	= (int)(playerSing.Def * mPlusPersent);
		data.singMdefNum	= (int)(playerSing.Mdef * mPlusPersent);
		data.singRecRate	= playerSing.Rec / 100f * mPlusPersent + 1f;

		for (int i = 0; i < 8; i++) {
			data.singElement[i] = playerSing.Element[i] / 100f * mPlusPersent + 1f;
		}
		// A normal sing first clears any premium sing that is playing. It then sets an icon for
		// each raised value, and SetSingIcon also marks mSingState.
		if (isIconSet && premId == -1) {
			if (mIsPlayPremiumSing) {
				ResetSingState (true);
			}

			if (data.singStrRate > 1f) {
				SetSingIcon (Define.eAbilityType.singStr);
			}

			if (data.singIntRate > 1f) {
				SetSingIcon (Define.eAbilityType.singInt);
			}

			if (data.singAgiRate > 1f) {
				SetSingIcon (Define.eAbilityType.singAgi);
			}

			if (data.singLukRate > 1f) {
				SetSingIcon (Define.eAbilityType.singLuk);
			}

			if (data.singDefNum > 0) {
				SetSingIcon (Define.eAbilityType.singDef);
			}
			if (data.singMdefNum > 0) {
				SetSingIcon (Define.eAbilityType.singMdef);
			}
			if (data.singRecRate > 1f) {
				SetSingIcon (Define.eAbilityType.singRec);
			}
			
			for (int i = 0; i < 8; i++) {
				if (data.singElement[i] > 1f) {
					// The element icons follow the seven stat types, at singStr + 7 + i.
					SetSingIcon( (Define.eAbilityType)((int)Define.eAbilityType.singStr + 7 + i) );
				}
			}
		} else {
			// Without icons, or for a premium sing, only mSingState is marked, using the same slot
			// layout: 0 to 6 for stats and 7 to 14 for elements.
			if (data.singStrRate > 1f) {
				mSingState[0] = true;
			}

			if (data.singIntRate > 1f) {
				mSingState[1] = true;
			}

			if (data.singAgiRate > 1f) {
				mSingState[2] = true;
			}

			if (data.singLukRate > 1f) {
				mSingState[3] = true;
			}

			if (data.singDefNum > 0) {
				mSingState[4] = true;
			}
			if (data.singMdefNum > 0) {
				mSingState[5] = true;
			}

			if (data.singRecRate > 1f) {
				mSingState[6] = true;
			}

			for (int i = 0; i < 8; i++) {
				if (data.singElement[i] > 1f) {
					mSingState[7 + i] = true;
				}
			}

			if (premId != -1) {
				if (isIconSet) {
					if (!mIsPlayPremiumSing) {
						// A premium sing with icons first clears a normal sing that is playing. It
						// then shows the premium icon for param1 turns.
						ResetSingState (true);
					}

					SetPremiumSingIcon (GameData.player[mId].premiumData.param1, false);
					gobjPlayerController.GetComponent <PlayerCharaController> ().SingMsgInit ();
					gobjPlayerController.GetComponent <PlayerCharaController> ().SingMsgOne (mId, true);
				}
			}
		}
		
		if (premId != -1) {
			EnableSingEffect (true);

			// A premium sing takes its turn count from param1 and allows a new extension.
			mSingTurn = GameData.player [mId].premiumData.param1;
			GameData.player[ mId ].skillBonus.singExtension = false;
		}

		// The returned id is what ResetSingState and AddSingTurn use later.
		mSingId = gobjSkillBonus.GetComponent <PlayerJobSkillBonus> ().SetSkillState (data);
	}
	
	/// <summary>
	/// プレミアムの演奏アイコンを設定.
	/// </summary>
	private void SetPremiumSingIcon(int turn, bool isExtension) {
		GameResData.CharaAbilityData singState = new GameResData.CharaAbilityData ();

		singState.type				= Define.eAbilityType.premium;
		singState.data.type			= Define.eAbilityType.premium;
		singState.data.effectArea	= 0;
		singState.data.effectTurn	= turn;
		singState.data.id			= GameData.player [mId].jobId;
		singState.data.effectType	= Define.eAbilityEffectType.soulVoice;

		// A soulVoice premium state is registered under the player's job id.
		AbilityStateController.SetState (true, singState, mId, isExtension);

		mIsPlayPremiumSing			= true;
		mSingTurn					= turn;

	}

	/// <summary>
	/// 演奏アイコンを設定.
	/// </summary>
	public void SetSingIcon(Define.eAbilityType singType, int setTurn = 3, bool isExtension = false) {
		GameResData.CharaAbilityData	singState				= new GameResData.CharaAbilityData ();
										singState.type			= Define.eAbilityType.skill;
										singState.data.type		= singType;
										singState.data.effectArea	= 0;
										singState.data.effectTurn	= setTurn;
		// The index is the type's offset from singStr. It selects both the matching effect type
		// and the mSingState slot.
		int								index					= ((int)singType - (int)Define.eAbilityType.singStr);
										singState.data.effectType	= (Define.eAbilityEffectType)(Define.eAbilityEffectType.singStr + index);
										mSingState [0 + index] = true;
										singState.data.id		= (int)singState.data.effectType;

		AbilityStateController.SetState (true, singState, mId, isExtension);

		// Every call overwrites mSingTurn, so the last icon set decides the turn count.
		mSingTurn						= setTurn;

	}

	/// <summary>
	/// 演奏中の状態をリセットする.
	/// </summary>
	public void ResetSingState(bool resetFast = false) {
		// The registered bonus is removed first, whatever else follows.
		gobjSkillBonus.GetComponent <PlayerJobSkillBonus> ().ResetSkillState (mSingId);

		Define.eSkill skill = GameData.player[ mId ].skillData.id;
		if (skill == Define.eSkill.s024_Sing || mIsPlayPremiumSing) {
			// A fast reset keeps mSingId, the effect and the turn count so that a new sing can
			// take over. skillTurn is cleared either way.
			if (!resetFast) {
				//アニメーション終了
				EnableSingEffect (false);
				mSingId = -1;
				mIsSkill = false;
				mIsSkillAct = false;

				mSingTurn = 0;
				GameData.player[ mId ].skillBonus.singExtension = false;
			}
			GameData.player [mId].skillBonus.skillTurn = 0;
		}

		//演奏チェック
		for (int i = 0; i < 15; i++) {
			if (mSingState [i]) {
				mSingState [i] = false;
				gobjPlayerController.GetComponent <PlayerCharaController> ().CheckSing (i, resetFast);
			}
		}
		
		//プレミアム演奏チェック
		if (mIsPlayPremiumSing) {
			//詩人の独特な挙動
			if (GameData.player[ mId ].jobId == 313) {		//詩人：音頭
				// For this job the premium state is left in place, and mIsPlayPremiumSing stays
				// set.
				return;
			}
			
			AbilityStateController.ResetPremiumSingState (mId);
			mIsPlayPremiumSing = false;
		}

	}

	public bool IsSingPlaying(int type) {
		// type is an mSingState slot from 0 to 14.
		return mSingState [type];
	}

	/// <summary>
	/// メロ、雅、歌姫のプレミアムスキルリセット.
	/// </summary>
	private void ResetPremiumSingState () {
		int jobId = GameData.player [mId].jobId;

		for (int i = 0; i < 5; i++) {
			//未配置
			if (GameData.player [mId].enable == false) {
				continue;
			}

			//自分
			if (i == mId) {
				continue;
			}

			//同ジョブで有効なメンバーがいる場合はlock
			if (jobId == GameData.player [i].jobId && QuestData.resumeBattle.premCount [i] > 0) {
				if (jobId == 207) {			//メロ：デッドリーバラード
					QuestData.resumeBattle.premCount [mId] = 0;
				} else if (jobId == 235) {	//雅：ブラックレクイエム
					QuestData.resumeBattle.premCount [mId] = 0;
				} else if (jobId == 108) {	//歌姫：ヒーリングソング
					QuestData.resumeBattle.premCount [mId] = 0;
				}
				return;
			}
		}

		// When no such member exists, the count is zeroed. For two of these jobs the shared
		// premium state is also cleared.
		if (jobId == 207) {			//メロ：デッドリーバラード
			QuestData.resumeBattle.premCount [mId] = 0;
		} else if (jobId == 235) {	//雅：ブラックレクイエム
			AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.blackRequiem, false);
			QuestData.resumeBattle.premCount [mId] = 0;
		} else if (jobId == 108) {	//歌姫：ヒーリングソング
			AbilityStateController.ResetPremiumState (Define.eAbilityEffectType.healSong, false);
			QuestData.resumeBattle.premCount [mId] = 0;
		}
	}
}
