/*
 * Runs the player character's per-frame action state machine. Each Update first advances skill and
 * movement, then either drives the premium skill or waits until the character animation, any
 * movement and the attack effect have all stopped before it ends the current action. When
 * animation user data never arrives, the end of an action sends the missing "Damage",
 * "SkillEffect" or ability messages itself through SendEffectData, which passes them to
 * ReceiveMessage. Movement is counted in 60 fps frames: SetCharaMove stores a per-frame vector and
 * a remaining count, and UpdateMove uses them up. The file also registers the basic weapon effect
 * and loads the premium skill bundle in a coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// プレイヤーキャラクター（毎フレームの更新、移動、通常攻撃エフェクト）
/// </summary>
public partial class PlayerChara : MonoBehaviour
{
	// この行動でダメージ（AnimCallBack の damage）を入れたか。SetBaseAnim で行動ごとに戻す
	private bool mIsAttackDamageSent;

	/// <summary>
	/// 毎フレームの更新。アニメーションの終了で攻撃や登場を終える
	/// </summary>
	void Update()
	{
		// Nothing advances until the battle controller is set, including movement.
		if( gobjBattleController == null ) return;

		// Movement runs before the checks below, so a move that completes this frame has already
		// cleared mMoveData.isActive when they test it.
		UpdateSkill();
		UpdateMove();

		CharaMgr chara = gobjCharaPosition.GetComponent<CharaMgr>();
		if( mIsPlayPremiumSkill && mPremiumSkillState == (int)eAbilityState.playCommandAction ){
			// プレミアムスキルのカットイン（登場）が終わったらスキル
			if( chara.IsPlaying() || mMoveData.isActive ) return;
			UpdatePremiumSkill();
			return;
		}
		if( mIsPlayPremiumSkill && mPremiumSkillState == (int)eAbilityState.playCommandEnd ){
			// スキルの演出が終わったら戦闘位置に戻って終了
			if( gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying() ) return;
			EndPremiumSkill();
			return;
		}
		if( mIsAttack && !mIsAnimDefault && ( mAnimStat == EAnim.Attack || mAnimStat == EAnim.SpAttack ) ){
			// 通常攻撃（SetAttack）はアニメの終わりで行動を終える。ダメージはアニメのユーザーデータ「Damage」で
			// 入るので、それが来ないまま終わったアニメ（アニメデータが無いとき）は終わりにスキル効果とダメージを入れる
			if( chara.IsPlaying() || mMoveData.isActive ) return;
			// The action stays open until the attack effect has also finished playing, not only
			// the body animation.
			if( gobjAttackEffect.GetComponent<AttackEffectController>().IsPlaying() ) return;
			if( !mIsAttackDamageSent ){
				SendSkillEffectData();
				SendEffectData( "Damage", 0 );
			}
			SetBaseAnim();
			return;
		}
		// 戦場に出ているキャラのアビリティ（SetIn が登場を飛ばす）も登場の終わりで発動する
		if( !mIsAnimDefault && !( mIsCaPlay && mAnimStat == EAnim.In ) ) return;
		if( chara.IsPlaying() ) return;
		if( mMoveData.isActive ) return;

		switch( mAnimStat ){
		case EAnim.Attack:
		case EAnim.SpAttack:
			// 攻撃アニメの終了（アニメのイベントで呼ばれる処理）。通常攻撃のダメージ（ユーザーデータ「Damage」）も
			if( gobjAttackEffect.GetComponent<AttackEffectController>().IsPlaying() ) return;
			SendSkillEffectData();
			// During command ability play the damage is skipped here, because UpdateCommandAbility
			// sends its own messages.
			if( mIsAttack && !mIsCaPlay && !mIsAttackDamageSent ) SendEffectData( "Damage", 0 );
			SetBaseAnim();
			break;
		case EAnim.In:
			mIsAnimDefault = false;
			if( mIsCaPlay ){
				// コマンドアビリティの登場が終わったら発動して終了
				UpdateCommandAbility();
			}
			else if( mIsDown ){
				ChangeAnim( EAnim.Down );
			}
			else{
				ChangeAnim( EAnim.Stand );
			}
			break;
		case EAnim.Out:
			mIsAnimDefault = false;
			// Deactivating the object also stops its Update calls until something reactivates it.
			gameObject.SetActive( false );
			break;
		case EAnim.Damage:
			mIsAnimDefault = false;
			ChangeAnim( mIsDown ? EAnim.Down : EAnim.Stand );
			break;
		default:
			mIsAnimDefault = false;
			break;
		}
	}

	// コマンドアビリティの発動：アビリティの効果を適用して行動を終える
	private void UpdateCommandAbility()
	{
		int memento = (int)QuestResData.memento.type;
		// The ability slot is indexed by the quest's memento type.
		GameResData.CharaAbilityData data = GameResData.player[mId].abilityData[memento];
		mIsAbilityIn = false;
		// Attack abilities are damage or poison effects whose attack type is not heal.
		if( data.isSet && ( data.data.effectType == Define.eAbilityEffectType.damage || data.data.effectType == Define.eAbilityEffectType.poison ) && data.data.attackType != Define.eAbilityAttackType.heal ){
			// 攻撃アビリティ（毒は当たった敵に猛毒も）：効果のユーザーデータ（対象を決めてダメージ、その表示）が届かないので、ここで送る
			SendEffectData( "NextTarget", 0 );
			SendEffectData( "DamageSetId", 1 );
			// With this flag set, the finished Attack animation goes through the switch's Attack
			// case instead of the normal-attack branch.
			mIsAnimDefault = true;	// 攻撃の終わりにジョブスキルの効果（熱血など）を送る
		}
		else if( data.isSet ){
			// 回復・強化・弱体アビリティ：効果のユーザーデータも届かないので、効果の種類のものを送る
			SendAbilityEffectData( data );
			mIsAttackDamageSent = true;	// 敵には当てない（攻撃の終わりにダメージもジョブスキルの効果も送らない）
		}
		// Cleared before ChangeAnim, so the next finished animation is treated as a normal attack
		// end and not as an ability entrance.
		mIsCaPlay = false;
		if( data.isSet ){
			string name = gobjAttackEffect.GetComponent<AttackEffectController>().GetAbilityName( data.data.id, data.data.type );
			if( name != null ){
				// Without a target the effect plays at the battlefield centre.
				Vector3 target = gobjTargetObject != null ? gobjTargetObject.transform.localPosition : GameResData.battleFieldCenter;
				gobjAttackEffect.GetComponent<AttackEffectController>().Set( name, target, Vector3.zero );
			}
			if( !string.IsNullOrEmpty( data.data.name ) ){
				MsgWindow.SetMessage( data.data.name, MsgWindow.ePriority.result, true );
			}
		}
		ChangeAnim( EAnim.Attack );
		mIsAttack = true;
	}

	// プレミアムスキルの発動：演出のユーザーデータ「Damage」（ダメージの表示）はアニメデータが無いので、ここで送る
	private void UpdatePremiumSkill()
	{
		// The state is advanced first, so later Updates take the playCommandEnd branch and wait
		// for the skill's JobSkillController to stop.
		mPremiumSkillState = (int)eAbilityState.playCommandEnd;
		PlayPremiumSkill();
		// Damage is sent here only when the skill is not playing right after PlayPremiumSkill, for
		// example when it has no staging loaded.
		if( gobjTargetObject != null && !gobjPremiumSkill.GetComponent<JobSkillController>().IsPlaying() ) SendEffectData( "Damage", 0 );
	}

	private void EndPremiumSkill()
	{
		mPremiumSkillState = (int)eAbilityState.init;
		mIsPlayPremiumSkill = false;
		mIsAnimDefault = false;
		// Flags the position reset and puts the inner position object back at the origin before
		// the standing or down pose resumes.
		mIsResetPosition = true;
		gobjCharaPosition.transform.localPosition = Vector3.zero;
		SetStealMove();
		ChangeAnim( mIsDown ? EAnim.Down : EAnim.Stand );
	}

	// アビリティの効果の種類に当たるユーザーデータ（回復量は「Heal」が mDamageParam[0] から読む）
	private void SendAbilityEffectData( GameResData.CharaAbilityData data )
	{
		switch( data.data.effectType ){
		case Define.eAbilityEffectType.heal:
		case Define.eAbilityEffectType.hpHeal:
			// The amount is computed with this character as both source and target at factor 1.0,
			// and it must be stored before "Heal" is sent because "Heal" reads it.
			mDamageParam[0].damage = DamageController.CalcAbilityValue( data, gameObject, gameObject, 1.0f ).damageNum;
			SendEffectData( "Heal", 0 );
			break;
		case Define.eAbilityEffectType.atk:			SendEffectData( "AttackUp", 0 );	break;
		case Define.eAbilityEffectType.def:			SendEffectData( "Guard", 0 );		break;
		case Define.eAbilityEffectType.mdef:		SendEffectData( "Shell", 0 );		break;
		case Define.eAbilityEffectType.mgc:			SendEffectData( "MagicUp", 0 );		break;
		case Define.eAbilityEffectType.turnHeal:	SendEffectData( "Regenerate", 0 );	break;
		case Define.eAbilityEffectType.slow:
			// 敵側の状態（EnemyController が行動の溜まりを減らす）
			AbilityStateController.SetState( false, data, mId );
			break;
		}
	}

	// 攻撃アニメのユーザーデータ「SkillEffect」（熱血などのジョブスキルの効果、番号1と2）。アニメデータが無いので終わりに送る
	private void SendSkillEffectData()
	{
		SetSkillEffect( 1 );
		SetSkillEffect( 2 );
	}

	private void SendEffectData( string str, int num )
	{
		AttackEffectController.ReceiveData data = new AttackEffectController.ReceiveData();
		data.str = str;
		data.num = num;
		// -1 marks the message as not tied to a master ability.
		data.masterAbiId = -1;
		ReceiveMessage( data );
	}

	//------------------------------------------------------------------------
	// 移動（speed は1フレームの移動量）
	private void SetCharaMove( Vector3 target, int speed )
	{
		Vector3 pos = gameObject.transform.localPosition;
		Vector3 diff = target - pos;
		// Only x and y move, and z keeps its current value.
		diff.z = 0f;
		float len = diff.magnitude;
		// A zero speed or zero distance snaps to the target at once and marks no move active.
		if( speed <= 0 || len <= 0f ){
			pos.x = target.x;
			pos.y = target.y;
			gameObject.transform.localPosition = pos;
			mMoveData.isActive = false;
			return;
		}
		mMoveData.isActive = true;
		mMoveData.targetPos = new Vector3( target.x, target.y, pos.z );
		mMoveData.moveVec = diff / len * speed;
		// Example: a target 30 units away at speed 5 gives a moveVec of length 5 and a moveCnt of
		// 6 frames.
		mMoveData.moveCnt = len / speed;
	}

	private void UpdateMove()
	{
		if( !mMoveData.isActive ) return;
		// deltaTime is scaled to 60 fps frames. At 30 fps each call counts 2 frames, so a 6-frame
		// move finishes in 3 updates.
		float frame = Time.deltaTime * 60.0f;
		mMoveData.moveCnt -= frame;
		if( mMoveData.moveCnt <= 0f ){
			mMoveData.isActive = false;
			// Snapping to targetPos at the end removes any overshoot from the last fractional
			// step.
			gameObject.transform.localPosition = mMoveData.targetPos;
			return;
		}
		gameObject.transform.localPosition += mMoveData.moveVec * frame;
	}

	// 位置を戻す
	//	isBase		戦闘位置に戻す
	private void ResetPosition( bool isBase )
	{
		// Any move in progress is cancelled before the position is restored.
		mMoveData.isActive = false;
		if( isBase ){
			Vector3 pos = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3( mBasePosition.x, mBasePosition.y, pos.z );
		}
		gobjCharaPosition.transform.localPosition = Vector3.zero;
		mIsResetPosition = false;
	}

	// 隠していたキャラを戻して待機
	private void ShowCharaAnimEnd()
	{
		ShowChara();
		gameObject.GetComponent<BattleCharaCommon>().IsHide = false;
		ChangeAnim( mIsDown ? EAnim.Down : EAnim.Stand );
	}

	//------------------------------------------------------------------------
	// 通常攻撃エフェクトの登録（武器種と武器ID）
	private void JoinBasicAttackEffect()
	{
		// Example: weapon type 3 and weapon ID 12 give "03_012", so the effect object is named
		// "Job_WeaponEffect_03_012_Control".
		string key = GameResData.player[mId].weaponType.ToString( "00" ) + "_" + GameResData.player[mId].weaponId.ToString( "000" );
		mStrBasicEffect = "WeaponEffect_" + key;
		string name = "Job_" + mStrBasicEffect + "_Control";
		// An effect already registered is not loaded again, so repeated calls create no
		// duplicates.
		if( gobjAttackEffect.GetComponent<AttackEffectController>().IsEnableAbility( name ) ) return;
		GameObject prefab = Resources.Load( "Character/WeaponEffect/" + name ) as GameObject;
		if( prefab == null ) return;
		GameObject obj = (GameObject)Instantiate( prefab );
		obj.name = name;
		obj.transform.parent = gobjAttackEffect.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		// The effect stays inactive until AttackEffectController plays it.
		obj.SetActive( false );
	}

	// 攻撃アニメの「エフェクト開始」：通常攻撃エフェクトを対象の位置で再生
	private void EffectDataFunc( GameObject partsObj, Library_SpriteStudio.Data.AttributeUserData ssData )
	{
		// Nothing plays without a target or a registered basic effect.
		if( gobjTargetObject == null || string.IsNullOrEmpty( mStrBasicEffect ) ) return;
		Vector3 pos = gobjTargetObject.transform.localPosition;
		pos.z = 0f;
		gobjAttackEffect.GetComponent<AttackEffectController>().SetCharacter( gameObject );
		gobjAttackEffect.GetComponent<AttackEffectController>().Set( "Job_" + mStrBasicEffect, pos, Vector3.zero );
	}

	// 攻撃アニメの効果音（テキストがSE名、無ければ番号）
	private void SoundDataFunc( Library_SpriteStudio.Data.AttributeUserData ssData )
	{
		if( ssData.IsText && !string.IsNullOrEmpty( ssData.Text ) ){
			SoundDrv.PlaySe( ssData.Text.Trim() );
		}
		else{
			// Example: number 7 plays "se0007".
			SoundDrv.PlaySe( "se" + ssData.Number.ToString( "0000" ) );
		}
	}

	//------------------------------------------------------------------------
	// 実行できなかったプレミアムのイベントを終える
	private void EndPremiumEventState()
	{
		mIsPlayPremiumSkill = false;
		mEndPhaseState = PlayerCharaController.eEndPhaseStat.none;
		// Tells the shared battle component that this character's event is over.
		gameObject.GetComponent<BattleCharaCommon>().SetEventEnd();
	}

	// 発動中のプレミアムのイベントを終える（演出も止めて戦闘位置に戻る）
	private void EndPremiumEventStateActive()
	{
		// The staging is stopped before the shared end steps run.
		gobjPremiumSkill.GetComponent<JobSkillController>().SetAnimEnd( true );
		mIsResetPosition = true;
		SetStealMove();
		EndPremiumEventState();
	}

	/// <summary>
	/// プレミアムスキルの演出をつなぐ（Initialize の手順3から StartCoroutine で呼ばれる）。
	/// クエスト開始時に受け取ったアセットのバージョン（premiumData.assetversion）でバンドルを落とし、
	/// 演出のプレハブを gobjPremiumSkill の下に置いてから JobSkillController を初期化する。
	/// 落とせなかったときも演出なしで戦闘を続けられるように読み込み終了にする。
	/// </summary>
	IEnumerator JoinPremiumSkill( CharacterLoader.CharaData data )
	{
		GameResData.PremiumSkillData prem = GameResData.player[mId].premiumData;
		MenuCommon.PremiumAssetVer ver = prem != null ? prem.assetversion : null;
		// The download runs only for an enabled premium with a version directory and a parent
		// object to hold the staging.
		if( prem != null && prem.enable && ver != null && !string.IsNullOrEmpty( ver.Directory ) && gobjPremiumSkill != null )
		{
			// LoadFromCacheOrDownload is called only after the cache system reports ready.
			while( Caching.ready == false ){
				yield return null;
			}
			WWW www = WWW.LoadFromCacheOrDownload( DefineURL.AssetBundleURL + ver.Directory + ".unity3d", ver.Version );
			yield return www;
			if( www.error == null && www.assetBundle != null )
			{
				GameObject prefab = www.assetBundle.mainAsset as GameObject;
				if( prefab != null )
				{
					GameObject insObj = GameObject.Instantiate( prefab );
					insObj.transform.parent = gobjPremiumSkill.transform;
					insObj.transform.localScale = Vector3.one;
					insObj.transform.localPosition = Vector3.zero;
					insObj.SetActive( false );
				}
				// Unload(false) releases the bundle but keeps the instantiated prefab.
				www.assetBundle.Unload( false );
			}
			else
			{
				Utility.Log( "Premium skill download error:" + www.error );
			}
		}
		// Initialize runs even when the download failed or was skipped, so the controller is set
		// up either way.
		if( gobjPremiumSkill != null )
		{
			gobjPremiumSkill.GetComponent<JobSkillController>().Initialize( this.gameObject,
				data != null ? data.baseMaterial : null, data != null ? data.weaponMaterial : null, matWeaponEffect );
		}
		// Set last and on every path, so waiting code always sees loading end.
		mIsFinishLoadPrmeium = true;
	}
}
