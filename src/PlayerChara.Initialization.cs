/*
 * Builds one player character for battle in steps: Initialize is called repeatedly and returns
 * false while work remains or loading is pending, and true once the character is done, absent or
 * disabled. Each call runs the step held in mInitializeStep, which only moves forward after a step
 * completes. All steps read and write the shared GameResData.player[mId] record and the
 * CharacterLoader data for the same slot. The last step hides the character. SetInvulnerability
 * can later bring the leader back onto the field. SpriteStudio user-data callbacks route animation
 * part events and text commands to effects, sound, movement and ReceiveMessage.
 */
using System;
using UnityEngine;
using static Define;

/// <summary>
/// プレイヤーキャラ制御
/// </summary>
public partial class PlayerChara : MonoBehaviour
{
	/// <summary>初期化</summary>
	public bool Initialize()
	{
		// プレイヤーデータがない場合は処理しない
		if( GameResData.player[mId] == null)
		{
			// Returning true reports initialization as finished, so a slot with no player data
			// never enters the step machine.
			return true;
		}
		
		// Outside an isExa quest, a negative jobId disables the character, except in slot 4; with
		// enable false, later calls stop at the check below.
		if( GameResData.player[mId].jobId < 0 
		 && GameResData.questData.isExa == false
		 && mId != 4)
		{	// 希望者以外はジョブチェンジ済み
			GameResData.player[mId].enable = false;
			return true;
		}
		
		if( GameResData.player[mId].enable == false)
		{
			return true;
		}
		
		CharaMgr charaMgr = this.gameObject.GetComponentInChildren<CharaMgr>();
		// weaponId keeps only the last three decimal digits of the weapon id, e.g. 12034 % 1000
		// gives 34; step 0 uses weaponType 2 to look for an effect material.
		GameResData.player[mId].weaponType = (int)GameResData.player[mId].equipMainWeapon.kind;
		GameResData.player[mId].weaponId = (int)(GameResData.player[mId].equipMainWeapon.id%1000);
		
		CharacterLoader.CharaData data = CharacterLoader.GetData( mId );

		// The wait is skipped only for slot 4 in an isExa quest; otherwise, while a job is set and
		// loading is still running, the call returns false without advancing, so the same step is
		// retried on the next call.
		if( GameResData.questData.isExa == false
		 || mId != 4)
		{
			if( GameResData.player[mId].jobId >= 0 && CharacterLoader.IsLoading( mId ) )
			{	// ジョブチェンジ済みかつ、ロード中
				return false;
			}
		}
		
		// This runs on every call before the switch, so on map 701 outside the tutorial the skill
		// is cleared before step 3 reads it below.
		if( Menu_QuestScript.SelectMapID == 701)
		{
			if( MainMenuScript.IsTutorial == false)
			{
				GameResData.player[mId].skillData.id = eSkill.none;
			}
		}
		
		eSkill skillId = GameResData.player[mId].skillData.id;
		
		// Steps run 0, 1, 2, 3, 4 because mInitializeStep is incremented only after a step
		// completes; case 3 is written before cases 1 and 2 but runs fourth.
		switch( mInitializeStep )
		{
		case 0:
			// プレミアムスキルのロード状態を初期化
			mIsLoadingPremium = false;
			// Both flags are reset here so that step 3 starts the premium load once and then waits
			// for its completion flag.
			mIsFinishLoadPrmeium = false;
			if( GameResData.player[mId].weaponType == 2)
			{
				// エフェクトマテリアルを落としてくる
				int id = GameResData.player[mId].weaponId;
				Material[] materialList = data.weaponEffect.GetComponentInChildren<Script_SpriteStudio_Root>().TableMaterial;
				// Only every fourth entry (0, 4, 8, ...) is checked; the first one whose name
				// contains the weapon effect object's name becomes matWeaponEffect, which step 3
				// passes on for Disturbance.
				for( int i = 0; i < materialList.Length; i += 4 )
				{
					if( materialList[i].name.IndexOf( data.weaponEffect.name ) >= 0 )
					{
						// エフェクトマテリアルの場合
						matWeaponEffect = materialList[i];
						break;
					}
				}
			}
			break;
		
		case 3:
			// The flag keeps repeated calls from starting the coroutine again; the step then
			// returns false until mIsFinishLoadPrmeium is true.
			if( mIsLoadingPremium == false)
			{
				mIsLoadingPremium = true;
				StartCoroutine("JoinPremiumSkill", data);
			}
			if( mIsFinishLoadPrmeium == false)
			{
				return false;
			}
			
			if( skillId == eSkill.s010_Berserk )
			{
				// For Berserk, the skill's param0 becomes the strength rate bonus.
				GameResData.player[mId].skillBonus.strRate = GameResData.player[mId].skillData.param0;
			}
			
			// スキル名演出
			{
				// スキル名取得
				string sSkillName = GameResData.player[mId].skillData.name;
				gobjSkillName.GetComponent<PlayerJobSkill>().Initialize( (int)skillId, sSkillName);
			}
			
			// 彗星用のスキルは
			if( skillId == eSkill.s044_Comet)
			{
				// チョコボダンジョンの場合
				if( GameResData.questData.isChocoboDungeon)
				{
					// 1コスト目
					gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, 1);
					// In a chocobo dungeon, Comet is joined with costs 1 to 4, whatever the
					// abilities are.
					gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, 2);
					// 2コスト目
					gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, 3);
					gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, 4);
				}
				else
				{
					// Each set ability with a nonzero CometNum joins Comet twice, with cometNum
					// and cometNum + 1; e.g. CometNum 3 joins 3 and 4. If no ability has a
					// CometNum, Comet is not joined at all.
					for( int i = 0; i < 4; i++)
					{
						if( GameResData.player[mId].abilityData[i].isSet == false)
						{
							continue;
						}
						int abilityId = GameResData.player[mId].abilityData[i].masterId;
						
						int cometNum = MasterData.UnitAbilityData[abilityId].CometNum;
						
						if( cometNum == 0)
						{
							continue;
						}
						
						// 2段分
						gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, cometNum);
						gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, cometNum + 1);
					}
				}
			}
			else
			{
				// Every other skill, eSkill.none included, is joined once with -1.
				gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( skillId, gobjJobSkill, mId, -1);
			}
			
			// Job 207 with premium equipment also gets Sing; the skillId check keeps Sing from
			// being joined twice.
			if( GameResData.player[mId].jobId == 207
			&& GameResData.player[mId].premiumData.enable
			&& skillId != eSkill.s024_Sing)
			{	// プレミアム装備があり、歌がセットされていないならば
				// 自動的に歌をセットする
				gobjJobSkill.GetComponent<JobSkillController>().JoinSkill( eSkill.s024_Sing, gobjJobSkill, mId, -1);
			}
			
			// ジョブスキル更新初期化
			Material skillEffect = null;
			Material attackEffectMat = null;
			Material effectMat = null;
			// Skills without a case keep all three materials null; only Disturbance passes a third
			// material.
			Define.eSkill eSkillTmp = skillId;
			switch( eSkillTmp )
			{
			case Define.eSkill.s014_Disturbance:	// 錯乱
				skillEffect = data.baseMaterial;
				attackEffectMat = data.weaponMaterial;
				effectMat = matWeaponEffect;
				break;
			case Define.eSkill.s002_Guard:			// ガード
			case Define.eSkill.s012_AlterEgo:		// 分身
			case Define.eSkill.s013_Jump:			// ジャンプ
			case Define.eSkill.s018_DarkSword:		// ダークソード
			case Define.eSkill.s023_MagicSword:		// マジックソード
			case Define.eSkill.s024_Sing:			// 歌
			case Define.eSkill.s027_Decapitate:		// 大駆斬
			case Define.eSkill.s029_FastBoost:		// ファストブースト
			case Define.eSkill.s031_OverRush:		// オーバーラッシュ
			case Define.eSkill.s032_Throw:			// 投てき
			case Define.eSkill.s038_Dark:			// 暗黒
			case Define.eSkill.s039_ShadowAlterEgo: // シャドー分身
			case Define.eSkill.s041_ShootOverlaid:	// 放撃使用
			case Define.eSkill.s043_Sentinel:		// 歩哨
			case Define.eSkill.s045_Sange:			// 散華
				skillEffect = data.baseMaterial;
				attackEffectMat = data.weaponMaterial;
				break;
			case Define.eSkill.s011_Iai:			// 一閃
				skillEffect = data.skill_011_Iai;	
				attackEffectMat = data.weaponMaterial;
				break;
			case Define.eSkill.s015_Charge:			// チャージ
				skillEffect = data.skill_015_Charge;
				break;
			case Define.eSkill.s022_Dance:			// 気炎万丈
				skillEffect = data.skill_022_Dance;	
				attackEffectMat = data.weaponMaterial;
				break;
			case Define.eSkill.s026_Arithmetic:		// 算術士
				skillEffect = data.skill_026_Arithmetic;	
				// The counter is shared by all characters, so it counts each character that sets
				// Arithmetic.
				QuestResData.arithmeticNum ++;
				break;
			case Define.eSkill.s033_Mystery:		// 神秘
				skillEffect = data.skill_033_Mystery;
				attackEffectMat = data.weaponMaterial;
				break;
			case Define.eSkill.s042_Praise:			// ほめる
				skillEffect = data.skill_042_Homeru;
				attackEffectMat = data.weaponMaterial;
				break;
			case Define.eSkill.s046_CatchOut:		// 引っ掛け
				skillEffect = data.skill_046_CatchOut;
				break;
			case Define.eSkill.s048_Meikyo:			// 明鏡止水
				skillEffect = data.skill_048_Meikyo;
				attackEffectMat = data.weaponMaterial;
				break;
			}
			gobjJobSkill.GetComponent<JobSkillController>().Initialize( this.gameObject, skillEffect, attackEffectMat, effectMat);

			break;
		case 1:
			// キャラリスト表更新
			charaMgr.InitListCharacter( mId );
			
			// With isBasicAttack false, this step only updates the character list.
			if( GameResData.isBasicAttack)	// 通常攻撃を設定してあるなら
			{	// 通常攻撃更新初期化
			
				// 攻撃のアニメ設定
				GameObject animation = null;
				GameObject animationExt = null;
				// If the fallback resource also fails to load, only a log line is written and null
				// is passed on.
				if( data.attackAnim == null)
				{	// 攻撃アニメが設定されてないならダミーアニメを置く
					GameObject	objTmp = Resources.Load("Character/BasicAttackAnimation/Job_Common_Attack_00_Control") as GameObject;
					if( objTmp == null)
					{
						Utility.Log("basicAttack == NULL");
					}
					animation = objTmp;
				}
				else
				{
					animation = data.attackAnim;
				}
				
				// 連射確率初期化
				mIsRapidFireRate = 0;
				
				// ミスティック確認
				int mysticNum = (int)GameResData.player[mId].equipMainWeapon.mysticAddition.Count;
				// Each RapidFire addition, when a second animation exists, sets animationExt and
				// the rate; with several such additions the last rate wins, and
				// JoinBasicAttackEffect runs once per addition plus once more below.
				for( int i=0; i < mysticNum; i++)
				{
					GameResData.MysticAdditionData aData = GameResData.player[mId].equipMainWeapon.mysticAddition[i];
					if( aData.type == m_mystic_additional.AdditionalType.RapidFire)	// AT_RapidFireなら
					{
						if(data.attackAnimW != null)	// ２つめがあれば
						{	// オーバーライド
							animationExt = data.attackAnimW;
							
							// エフェクト追加
							JoinBasicAttackEffect();
							
							// 追加確率セット
							mIsRapidFireRate = aData.rate;
						}
					}
				}
				
				// アニメーションセット
				charaMgr.AddAttackAnim(animation, animationExt);
				
				// 武器のマテリアルセット
				if( data.weaponMaterial == null)
				{	// 武器マテリアルが設定されてないならダミーマテリアルを置く
					// Same fallback as the animation: if the load fails, a log line is written and
					// null is set.
					Material matTmp = Resources.Load("Character/WeaponMaterial/Job_Weapon_00_000") as Material;
					if( matTmp == null)
					{
						Utility.Log("weapon == NULL");
					}
					charaMgr.SetWeaponMaterial(matTmp);
				}
				else
				{
					charaMgr.SetWeaponMaterial( data.weaponMaterial );
				}
				
				// 通常攻撃エフェクト張り付け
				JoinBasicAttackEffect();
			}
			break;
			
		case 2:
			// アビリティエフェクト設定
			for( int i = 0; i < 4; i++)
			{
				// An ability whose effect name is already enabled is not joined again, so matching
				// abilities in several slots add one effect.
				if( GameResData.player[mId].abilityData[i].isSet == false)
				{
					continue;
				}
				int abilityId = GameResData.player[mId].abilityData[i].data.id;
				eAbilityType abilityType = GameResData.player[mId].abilityData[i].data.type;
				string abilityName = gobjAttackEffect.GetComponent<AttackEffectController>().GetAbilityName( abilityId, abilityType);
				if( false == gobjAttackEffect.GetComponent<AttackEffectController>().IsEnableAbility( abilityName))
				{	// アビリティエフェクトなし、追加
					gobjAttackEffect.GetComponent<AttackEffectController>().JoinAbility
					( 
						abilityId
					,	abilityType
					,	gobjAttackEffect
					);
				}
			}
			
			// 魔女の指輪
			if( ( mId == QuestResData.leaderId
			 || mId == 4)
			&& GameResData.player[mId].jobId == 265)
			{	// リーダーなら
				// The leader or slot 4 with job 265 and a leader skill gets ability effect 98 as a
				// command; SetInvulnerability later attaches "Ability_098".
				if( GameResData.player[mId].leaderSkillData.id != 0)
				{	// リーダースキルがセットされているなら
					gobjAttackEffect.GetComponent<AttackEffectController>().JoinAbility
					( 
						98
					,	eAbilityType.command
					,	gobjAttackEffect
					);
				}
			}
			break;
			
		case 4:
			// The final step returns true without incrementing the step, so later calls run this
			// step again.
			mIsInitialize  = true;

			gobjAttackEffect.GetComponent<AttackEffectController>().Initialize( this.gameObject );
			
			// キャラは画面右端に散らす
			gobjCharaPosition.transform.localPosition = new Vector3( 500.0f, 0.0f, 0.0f);
			
			// 特定ジョブの場合はプレミアムスキルもまとめてずらす
			int jobId = GameResData.player[ mId ].jobId;
			// Jobs 250, 109 and 68 also move their premium skill object to the same offset.
			if( ( jobId == 250 ) || ( jobId == 109 ) || ( jobId == 68 ) )
			{
				gobjPremiumSkill.transform.localPosition = new Vector3( 500.0f, 0.0f, 0.0f);
			}

			// コスモスのオーラ
			LoadCosmosAura();
				
			// とりあえずステータスを更新
			this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( GameResData.player[ mId ] );

			// The character is left inactive; SetInvulnerability activates it and puts it back at
			// the origin.
			this.gameObject.SetActive( false);
			return true;
		
		}
		
		mInitializeStep++;
		
		return false;
	}
	
	// 再表示（ミスティックビルドをつけた後に走る）
	public void InitializeUpdateStatus()
	{
		// とりあえずステータスを更新
		this.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( GameResData.player[ mId ] );
	}
	
	/// <summary>コスモスのアウラ更新</summary>
	private void LoadCosmosAura( )
	{
		// A masterId of -1 also counts as not Cosmos, so no aura is created.
		if( IsCosmosMemoria( ) == false )
		{	// コスモスのキャラでなければ何もしない
			return;
		}
		
		// エフェクトオブジェクトを有効化した上で
		gobjCosmosAura.SetActive( true );

		// プレハブから生成して
		GameObject prefabTmp = Resources.Load( "AbilityPrefab/Cosmos_001_Control" ) as GameObject;
		// The instance goes under the aura object with unit scale and zero local offset, so it
		// sits at the aura's origin.
		GameObject bufLoadedPrefab = (GameObject)GameObject.Instantiate( prefabTmp );
		
		// シーンに組み込み
		bufLoadedPrefab.transform.parent = gobjCosmosAura.transform;
		bufLoadedPrefab.transform.localScale = Vector3.one;
		bufLoadedPrefab.transform.localPosition = Vector3.zero;
		
		// 自身の座標によらずエフェクトがずれないで出現するために、わざと誤差生まれないような適当な場所に飛ばして描画を行うようにする
		gobjCosmosAura.transform.localPosition = new Vector3( 800.0f, 0.0f, 0.0f );
	}

	/// <summary>コスモスのキャラ情報か確認</summary>
	private bool IsCosmosMemoria( )
	{
	    int masterId = GameResData.player[ mId ].masterId;
	    if( masterId == -1 )	// 何かしらの不具合で、キャラデータがまだ登録されていないならば
		{
			return false;
		}
		
	    m_unit_character unitCharaMaster = MasterData.UnitCharacterData[ masterId ];
		// Kind 3 in the unit character master marks a Cosmos character.
		bool isCosmosMemoria = ( unitCharaMaster.Kind == 3 );
		return isCosmosMemoria;
	}
		
	/// <summary>無敵にする</summary>
	public void SetInvulnerability()
	{
		// Only the leader or slot 4 can act here, and only with job 265.
		if( mId == QuestResData.leaderId
		 || mId == 4)	// リーダーなら
		{	// リーダーのみ復活可能
			if( GameResData.player[mId].jobId == 265)	// 魔女の指輪を装備しているなら
			{
				// An absent character is activated, moved from the 500 offset set in step 4 back
				// to the origin, and taken out of the down state.
				if( mIsBattleField == false)	// バトルフィールドに立っていないなら
				{	// 立たされる
					mIsBattleField = true;
					gameObject.SetActive(true);
					gobjCharaPosition.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f);
					SetDown( false);
				}
				
				// 魔女の指輪のエフェクト
				gobjAttackEffect.GetComponent<AttackEffectController>().SetParent("Ability_098", gameObject, false );
				
				// 通信対戦時は全員に通知
				if( GameResData.questData.isMulti )
				{
					PffMultiPlay.PffmpManager manager = PffMultiPlay.PffmpManager.GetPffmpManager();
					// In multiplayer, the leader id is sent with LsGameOver to all Photon targets.
					manager.SetActionStart( QuestResData.leaderId, PffMultiPlay.ePffmpAction.LsGameOver, 0, PhotonTargets.All);
				}
			}
		}
	}	
	

	/// <summary>モーションからのフレーム連動用のデータを受信</summary>
	private void UserDataFunc(
		Script_SpriteStudio_Root	InstanceRoot,								// コントロールしているインスタンスのルートパーツ
		string						PartsName,									// ユーザーデータを設定してあるパーツ名
		int							PartsID,									// ユーザーデータを設定してあるパーツID
		int 						AnimationNo,								// 再生アニメーション番号
		int 						FrameNoDecode, 								// アニメーションフレーム番号（整数値）
		int 						FrameNoKeyData,								// アニメーションキーフレーム番号
		Library_SpriteStudio.Data.AttributeUserData	Data,					// ユーザーデータ
		bool 						FlagWayBack									// [True:]逆方向再生実行	[False:]通常再生実行
	)
	{
		// Parts with other names are ignored; "UserData" goes to the public overload below, with
		// the root's parent as the parts object.
		switch( PartsName)
		{
		case "Effect_In":	// 開始時の攻撃エフェクトの場合
			EffectDataFunc( InstanceRoot.transform.parent.gameObject, Data);
			break;
		case "Sound":	// 効果音の場合
			SoundDataFunc( Data);
			break;
		case "UserData":
			UserDataFunc( InstanceRoot.transform.parent.gameObject, Data);
			break;
		}
	}
	
	// アニメ終了後のコールバック
	public bool AnimEndCall( Script_SpriteStudio_Root root, GameObject objectColtrol )
	{
		// 一定以上のステータスではアニメーション終了後にオブジェクトを隠す
		if ( (int)mAnimStat >= 15 )
		{
			// At mAnimStat 15 or higher, the control object is hidden once the animation ends; the
			// method returns true in every case.
			objectColtrol.SetActive( false );
		}
		return true;
	}

	// ユーザーデータ
	public void UserDataFunc( GameObject partsObj, Library_SpriteStudio.Data.AttributeUserData ssData )
	{
		AttackEffectController.ReceiveData data = new AttackEffectController.ReceiveData();
		data.str			= ssData.Text;
		data.num			= (int)ssData.Number;
		data.point.x		= ssData.Coordinate.x;
		data.point.y		= ssData.Coordinate.y;
		// The fields are filled before the text check, but the data is used only for text entries.
		data.masterAbiId	= -1;	// ここで送られてくるのはキャラ自身のアビリティではないので、-1確定

		data.gobjSender	= null;

		if( ssData.IsText == false )
		{	// テキストのデータでなければ何もしない
			return;
		}
		// Trimming lets padded text still match the case labels.
		data.str = data.str.Trim();

		switch( data.str )
		{
		case "Trans":
			AnimCallBack( CharaMgr.eStatus.position, data.num);
			break;
		case "MoveTarget":
			SetCharaMove( gobjTargetObject.transform.localPosition, data.num);
			break;
		case "MoveBase":
			SetCharaMove( mBasePosition, data.num);
			break;
		case "MoveCenter":
			SetCharaMove( GameResData.battleFieldCenter, data.num);
			break;
		case "Damage":	//	ダメージ値
			ReceiveMessage( data );
			break;
		case "Heal":	//	回復値
			ReceiveMessage( data );
			break;
		case "Drain":	//	吸収値
			// Drain is renamed to Heal, so the receiver treats it as healing.
			data.str = "Heal";
			ReceiveMessage( data );
			break;
		case "ShakeField":
			ReceiveMessage( data );
			break;
		case "SkillEffect":	//	スキルエフェクト
			SetSkillEffect( data.num);
			break;
		case "SummonOut":
			// SummonOut does nothing when the controller component is missing.
			if( gobjPlayerController.GetComponent<PlayerCharaController>() != null)
			{
				gobjPlayerController.GetComponent<PlayerCharaController>().SetSummonOther(mId, true);
			}
			break;
		case "Rabbit":
		case "NextTarget":
		case "DamageMotionRandom":
		case "DamageMotionOne":
		case "RementoBreak":
		case "AtkDown":
			ReceiveMessage( data );
			break;
		// ChangeBg, ReturnBg and unknown commands are ignored.
		case "ChangeBg":
			break;
		case "ReturnBg":
			break;
		default:
			break;
		}
	}
}
