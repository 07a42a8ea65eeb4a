/*
 * Manages an enemy's buffs, debuffs and element changes during battle, and turns its scripted
 * operation conditions into parsed data. Each effect is recorded on the EnemyDebuffIcon component
 * of gobjBuffIcon, which holds the on-screen icons along with their turn counts and parameters.
 * Most setters then call BuffStateUpdate, which resets the per-enemy rates in
 * GameResData.enemy[mId], rebuilds them from the active icons and hands the result to
 * BattleCharaCommon. The setters share three gates: the isDebuffCut flag, the comma-separated
 * protectData list read by IsProtectBuff, and the mIsLiveFast/mIsLive flags; the resume variants
 * skip the cut and protect checks so saved state can be restored. TurnStateUpdate ages the icons
 * each turn and re-derives element and hit values from what remains, while CreateOperationInData
 * parses each operation's text scripts into typed conditions and id lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Enemy : MonoBehaviour {

	// 苦手属性設定
	//
	//	引数	attr			苦手属性
	//		downNum			苦手加算値
	//		limit			最大値
	//		turn			ターン数
	public bool SetWeakElementParam( Define.eCharaAttr attr, int downNum, int limit, int turn, bool cutEffect=true, bool isResume=false )
	{
		// A resume restores a saved weakness, so the cut, protect and element checks are skipped
		// and the slot is written directly.
		if( !isResume ) {
			// Each refusal shows the protect effect only when cutEffect is true, and returns false
			// so the caller knows no weakness was set.
			if( GameResData.enemy[mId].isDebuffCut ){
				if( cutEffect ){
					SetProtectEffect();
				}
				return	false;
			}
			if( IsProtectBuff( typeTbl[(int)attr] ) ){
				if( cutEffect ){
					SetProtectEffect();
				}
				return	false;
			}
			if( !IsElementBuff( attr ) ){
				if( cutEffect ){
					SetProtectEffect();
				}
				return false;
			}
		}
		// 苦手属性を設定
		GameResData.enemy[mId].buffAttribute[(int)attr] = -1;

		// The slot now holds -1, and SetWeakElement shows the icon only when this slot is
		// negative, so this method has to run before it.
		return	true;
	}


	//---- モンスタースキル系バフ関数 -----------
	// 苦手属性
	//
	//		isResume	再開時
	public void SetWeakElement( Define.eCharaAttr attr, int downNum, int limit, int turn, bool isResume = false )
	{
		// Both live flags must be set; a dying or dead enemy gets no new icon.
		if( !mIsLiveFast || !mIsLive ){
			return;
		}
		if( !isResume ) {
			if( GameResData.enemy[mId].isDebuffCut ){
				return;
			}
			if( IsProtectBuff( typeTbl[(int)attr] ) ){
				return;
			}
			if( !IsElementBuff( attr ) ){
				return;
			}
		}
		// The icon and operation state follow only if SetWeakElementParam already marked this
		// element negative; otherwise the call changes nothing visible.
		if( GameResData.enemy[mId].buffAttribute[(int)attr] < 0 ){
			// 苦手属性アイコンを表示させる
			gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( typeTbl[(int)attr], turn );
			UpdateOperation_State( typeTbl[(int)attr] );
		}
	}


	//---- デバフ系バフ関数 -----------
	// パラメーターダウン
	public void SetParamDown( EnemyDebuffIcon.eType type, int turn = 1, int count = 0, int param0 = 0, int param1 = 0 )
	{
		if( !mIsLiveFast ){
			return;
		}
		// The debuff-cut flag blocks only types whose index is 6 or more, the same boundary
		// IsProtectBuff uses, so lower-numbered types still land on a debuff-cut enemy.
		if( GameResData.enemy[mId].isDebuffCut && (int)type >= 6 ){
			SetProtectEffect();
			return;
		}
		if( IsProtectBuff( type ) ){
			SetProtectEffect();
			return;
		}
		// ストップ予約
		if( type == EnemyDebuffIcon.eType.Stop ){
			// Stop applies only after SetStopFast has armed mIsStopFast, and the flag is consumed
			// here, so each SetStopFast lets exactly one Stop through.
			if( !mIsStopFast ){
				return;
			}
			mIsStopFast = false;
		}

		// Add records the effect, BuffStateUpdate recomputes the rates from all icons, and
		// UpdateOperation_State is told which type changed; the other setters end with the same
		// steps.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( type, turn, count, param0, param1 );
		BuffStateUpdate();
		UpdateOperation_State( type );
	}

	// パラメーターダウン(CatchResume用)
	public void SetParamDownResume( EnemyDebuffIcon.eType type, int turn = 1, int count = 0, int param0 = 0, int param1 = 0 )
	{
		// Restores a saved effect: only the live check remains, with no cut or protect test and no
		// stop arming.
		if( !mIsLiveFast ){
			return;
		}

		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( type, turn, count, param0, param1 );
		BuffStateUpdate();
		UpdateOperation_State( type );
	}

	// パラメーターアップ
	public void SetParamUp( EnemyDebuffIcon.eType type, int turn = 1, int count = 0, int param0 = 0, int param1 = 0 )
	{
		// Buffs skip the cut and protect checks, which only guard against incoming debuffs.
		if( !mIsLiveFast ){
			return;
		}
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( type, turn, count, param0, param1 );
		BuffStateUpdate();
		UpdateOperation_State( type );
	}


	// パラメーター加算
	public void ParamUpdate( EnemyDebuffIcon.eType type, int turn, int count, int param0 )
	{
		if( !mIsLiveFast ){
			return;
		}
		// Unlike SetParamDown, the cut flag here blocks every type regardless of its index.
		if( IsProtectBuff( type ) || GameResData.enemy[mId].isDebuffCut ){
			SetProtectEffect();
			return;
		}
		EnemyDebuffIcon.IconData data;
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( type );
		// Stacks on an active effect: an existing param0 of 10 plus a new 15 stores 25.
		if( data.isSet ){
			param0 += data.param0;
		}
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( type, turn, count, param0 );
		BuffStateUpdate();
		UpdateOperation_State( type );
	}

	// カード盤面の状態でダメージ上昇
	public void SetDamageRate( float damOpt )
	{
		// Writes the rate straight into the BattleCharaCommon status without going through the
		// icon list.
		if( GameResData.enemy[mId].isDebuffCut ){
			return;
		}
		GameResData.CharaStatus status = base.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		status.debuffRate = damOpt;
		base.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( status );
	}

	// スキルで載せているデバフの重ねがけ数取得
	//	return	Num						重ねがけ数
	public int GetShootOverlaidNum()
	{
		EnemyDebuffIcon.IconData	data;

		// The count is read before ResetElsShootOverlaid is called with this enemy's id, and that
		// call runs even when the icon is unset and 0 is returned.
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.ShootOverlaid );
		gobjEnemyController.GetComponent<EnemyController>().ResetElsShootOverlaid( mId );
		if( !data.isSet ){
			return	0;
		}
		return	data.count;
	}


	// ロック掛け状態のリセット
	public void ResetShootOverlaid()
	{
		// Clears only the ShootOverlaid entry and leaves every other icon in place.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetBuff( EnemyDebuffIcon.eType.ShootOverlaid );
	}


	// ストップ即時発動
	public void SetStopFast()
	{
		if( !mIsLiveFast ){
			return;
		}

		EnemyDebuffIcon.eType		type;

		type = EnemyDebuffIcon.eType.Stop;
		// A cut or protected enemy never gets the flag, so a later SetParamDown with Stop returns
		// early; otherwise only the flag is set and nothing is shown yet.
		if( GameResData.enemy[mId].isDebuffCut ){
			return;
		}
		if( IsProtectBuff( type ) ){
			return;
		}
		// 即時発動フラグのみ立てる。
		mIsStopFast = true;
	}


	// プロテクトあるパラメーターか
	//	return		flag	true/false	付与先に付与されるなら	false, それ以外 true
	private bool IsProtectBuff( EnemyDebuffIcon.eType type )
	{
		int		ct;
		string[]	str_prot;

		// protectData stores indices counted from type 6, so types below 6 can never be protected:
		// type 9 gives ct 3, and protectData "1,3" then returns true.
		ct = (int)type - 6;
		if( ct < 0 ){
			return	false;
		}
		// protectDataは","でくぎられて格納される。
		if( GameResData.enemy[mId].protectData == null ){
			return	false;
		}
		// Null or empty data means nothing is protected; a non-numeric entry makes int.Parse
		// throw.
		if( GameResData.enemy[mId].protectData == string.Empty ){
			return	false;
		}
		str_prot = GameResData.enemy[mId].protectData.Split(',');
		for( int j=0; j<str_prot.Length; j++ ){
			if( ct == int.Parse(str_prot[j]) ){
				return	true;
			}
		}

		return	false;
	}


	// 属性をデバフ
	private bool IsElementBuff( Define.eCharaAttr attr )
	{
		// typeTbl maps each element, the no-element value max included, to its icon type, and a
		// protected icon type blocks the element change.
		EnemyDebuffIcon.eType type = typeTbl[(int)attr];

		if( IsProtectBuff( type ) ){
			return	false;
		}
		// 無属性
		if( attr == Define.eCharaAttr.max ){
			// A no-element change is refused on flying enemies and allowed on all others, without
			// the resist and weak checks below.
			if( GameResData.enemy[mId].isFly ){
				return	false;
			}
			return	true;
		}
		// 無効/弱点になってないか確認
		if( GameResData.enemy[mId].resistAttribute[(int)attr] != 0 ){
			return	false;
		}
		if( GameResData.enemy[mId].weakAttribute[(int)attr] != 0 ){
			return	false;
		}

		return	true;
	}


	//---- デバフアイコン表示 -----------
	// デバフアイコンの表示状態を更新
	public void BreakBuffUpdate()
	{
	}


	// 仕様しているデバフ確認
	//	type		EnemyDebuffIcon.eType	ステ変化の種類
	//	return		bool				true		- 効果発揮中
	public bool IsSetDebuff( EnemyDebuffIcon.eType type )
	{
		// The all value asks whether any debuff is active; every other type is looked up on its
		// own.
		if( type == EnemyDebuffIcon.eType.all ){
			return	gobjBuffIcon.GetComponent<EnemyDebuffIcon>().IsSetDebuff();
		}
		return	gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( type ).isSet;
	}


	//---- ステータスリセット系 -----------
	// 全てリセット
	public void ResetAll()
	{
		// SkillReset clears the element slots and resets the icon component, then the buffs are
		// cleared and rates recomputed; ResetBuff below does only the last two steps.
		SkillReset();
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetBuff();
		BuffStateUpdate();
	}

	public void ResetBuff()
	{
		// Clears the icons but leaves the buffAttribute element slots as they are.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().ResetBuff();
		BuffStateUpdate();
	}

	//	ステータス変化アイコンを更新
	public void BuffStateUpdate()
	{
		GameResData.CharaStatus stat;
		EnemyDebuffIcon.IconData	data;
		// Every rate first returns to a neutral value (1.0 multiplier, 0 offset, false flag) and
		// each active icon then adjusts it, so an icon that is gone stops counting on the next
		// call.
		stat = GameResData.enemy[mId];
		GameResData.enemy[mId].atkBuffRate	= 1.0f;
		GameResData.enemy[mId].mgcBuffRate	= 1.0f;
		GameResData.enemy[mId].defBuffNum = 0;
		GameResData.enemy[mId].mdefBuffRate = 1.0f;
		GameResData.enemy[mId].defSkip	= false;
		GameResData.enemy[mId].mdefSkip	= false;
		GameResData.enemy[mId].defCut	= 1.0f;
		GameResData.enemy[mId].mdefCut	= 1.0f;
		GameResData.enemy[mId].debuffRate = 1.0f;
		GameResData.enemy[mId].hitDown = 0;
		GameResData.enemy[mId].isCriticalDown = false;
		GameResData.enemy[mId].receivePhysicalUp = 1.0f;
		GameResData.enemy[mId].receiveMagicUp = 1.0f;
		GameResData.enemy[mId].catchOut = 0f;

		// 攻撃力ダウン
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.AtkDown );	// 攻撃力ダウン [0]
		if( data.isSet ){
			// param0 is a percentage: AtkDown 20 together with AtkUp 50 gives 1.0 - 0.2 + 0.5 =
			// 1.3.
			stat.atkBuffRate -= (float)data.param0 / 100.0f;
		}
		// ダメージ量ダウン
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DamageDown );	// ダメージ量ダウン [0]
		if( data.isSet ){
			// DamageDown lowers physical and magical output by the same percentage.
			stat.atkBuffRate -= (float)data.param0 / 100.0f;
			stat.mgcBuffRate -= (float)data.param0 / 100.0f;
		}
		// 防御力ダウン(プラスで受けるダメージUP)
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefDown );	// 防御減少 [0]
		if( data.isSet ){
			// Three icons add onto debuffRate: DefDown 10, ReceiveUpStack 5 and ReceiveUp 15 give
			// 1.3.
			stat.debuffRate += (float)data.param0 / 100.0f;
		}
		// 受けるダメージUP
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.ReceiveUpStack ); // 受けるダメージ増加(スタック) [0]
		if( data.isSet ){
			stat.debuffRate += (float)data.param0 / 100.0f;
		}
		// 受けるダメージUP
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.ReceiveUp ); // 受けるダメージ増加 [0]
		if( data.isSet ){
			stat.debuffRate += (float)data.param0 / 100.0f;
		}
		// 攻撃力アップ
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.AtkUp );		// 攻撃力増加 [0]
		if( data.isSet ){
			stat.atkBuffRate += (float)data.param0 / 100.0f;
		}
		// チャージ状態(物理攻撃スキル)
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Charge );	// 捕食チャージ
		if( data.isSet ){
			stat.atkBuffRate += (float)data.param0 / 100.0f;
		}
		// 防御力アップ
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefUp );		// 防御力増加 [0]
		if( data.isSet ){
			// Defence up is a flat amount, not a percentage.
			stat.defBuffNum += data.param0;
		}
		// 魔力アップ
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.MgcUp );	// 魔力増加 [0]
		if( data.isSet ){
			stat.mgcBuffRate += (float)data.param0 / 100.0f;
		}
		// 防魔力ダウン
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.MdefUp );	// 魔防減少 [0]
		if( data.isSet ){
			// MdefUp is subtracted here, so it lowers mdefBuffRate.
			stat.mdefBuffRate -= (float)data.param0 / 100.0f;
		}
		// 防御無視ダメージ付与
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefErase );	// 物理無防御
		if( data.isSet ){
			stat.defSkip = true;
		}
		// 魔防無視ダメージ付与
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.MdefErase );	// 魔法無防御
		if( data.isSet ){
			stat.mdefSkip = true;
		}
		// 防御軽減ダメージ付与
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefCut );		// 防御カット
		if( data.isSet ){
			// Cut values replace the neutral 1.0 instead of adding to it: param0 40 sets defCut to
			// 0.4.
			stat.defCut = (float)data.param0 / 100.0f;
		}
		// 魔防軽減ダメージ付与
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.MdefCut );	// 魔防カット
		if( data.isSet ){
			stat.mdefCut = (float)data.param0 / 100.0f;
		}
		// 命中率を下げる(デバフ)
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Darkness );	// 命中率ダウン
		if( data.isSet ){
			// hitDown takes param0 as it is, with no division.
			stat.hitDown = data.param0;
		}
		// クリティカルを封印
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Critical );	// クリティカル封印
		if( data.isSet ){
			GameResData.enemy[mId].isCriticalDown = true;
		}
		// 物理攻撃に対する被ダメージ増減
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.ReceivePhysicalUp );	// 物理攻撃に対する被ダメージ増減
		if( data.isSet ){
			// These multipliers also replace 1.0 outright: param0 150 gives 1.5.
			GameResData.enemy[mId].receivePhysicalUp = (float)data.param0 / 100.0f;
		}
		// 魔法攻撃に対する被ダメージ増減
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.ReceiveMagicUp );	// 魔法攻撃に対する被ダメージ増減
		if( data.isSet ){
			GameResData.enemy[mId].receiveMagicUp = (float)data.param0 / 100.0f;
		}
		// 捕獲率増減
		data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.CatchOut );	// 捕獲率増減
		if( data.isSet ){
			GameResData.enemy[mId].catchOut = data.param0;
		}
		// 攻撃力がマイナスにならないようにクリップ
		if( stat.atkBuffRate <= 0.0f ){
			// Stacked downs can drive attack to zero or below; 1.0 - 0.6 - 0.5 = -0.1 is raised to
			// 0.01.
			stat.atkBuffRate = 0.01f;
		}
		// ステータスをBattleCharaCommonに渡す
		base.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( stat );
	}

	// 防御系のパラメーターを持っているか
	public bool IsDefenceParam()
	{
		// 物理無防御なら false
		if( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefErase ).isSet ){	// 物理無防御
			return	false;
		}
		// Once past the DefErase check, any one of base def, defRate or an active DefUp is enough
		// to count as defence.
		if( GameResData.enemy[mId].def > 0 ){
			return	true;
		}
		if( GameResData.enemy[mId].defRate > 0.0f ){
			return	true;
		}
		if( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.DefUp ).isSet ){		// 防御力増加 [0]
			return	true;
		}

		return	false;
	}

	//	ステータス変化アイコンの時間を更新
	public void TurnStateUpdate()
	{
		// ステータス変化アイコンのターン経過を更新
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().UpdateTurn();
		// After the turns are aged, the poison counter that AddPoisonCount advances is copied onto
		// the Poison icon.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetParam( EnemyDebuffIcon.eType.Poison, -1, mPoisonCount );

		// フライが切れていたら戻す
		if( GameResData.enemy[mId].buffAttribute[8] == -1 ){
			// Slot 8 carries a -1 tied to Fly, and it is cleared to 0 once no Fly icon remains.
			if( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( EnemyDebuffIcon.eType.Fly ) == 0 ){
				GameResData.enemy[mId].buffAttribute[8] = 0;
			}
		}
		// 命中率を下げる(デバフ)
		GameResData.CharaStatus stat = base.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// hitDown is cleared only when no Darkness icon remains; otherwise the status is passed
		// back unchanged.
		if( stat.hitDown != 0 ){
			int dark = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( EnemyDebuffIcon.eType.Darkness );
			if( dark == 0 ){
				stat.hitDown = 0;
			}
			// ステータスをBattleCharaCommonに渡す
			base.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( stat );
		}
		// 属性変化
		for( int j=0; j<8; j++ ){
			// Element slots 0 to 7 are rebuilt from icon counts, skipping elements whose typeTbl
			// entry is 0: two active icons of one element store -2.
			if( (int)typeTbl[j] == 0 ){
				continue;
			}
			int result = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( typeTbl[j] );
			GameResData.enemy[mId].buffAttribute[j] = -result;
		}

		// Rates are recomputed last so that expired icons no longer count.
		BuffStateUpdate();
	}

	// 属性変化を戻す
	private void BuffResetElement()
	{
		// Slot 8 is cleared and each element's icon count is added back onto its slot, undoing the
		// negative values TurnStateUpdate writes: -2 plus 2 returns to 0.
		GameResData.enemy[mId].buffAttribute[8] = 0;
		for( int j=0; j<8; j++ ){
			if( (int)typeTbl[j] == 0 ){
				continue;
			}
			int result = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( typeTbl[j] );
			GameResData.enemy[mId].buffAttribute[j] += result;
		}
	}

	// アイコン非表示
	public void SetHideWeakElement()
	{
		// Hides both the icon strip and the protect effect.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetActive( false );
		gobjProtectEffect.SetActive( false );
	}

	// 延命するか
	//	type			EnemyDebuffIcon.eType
	//	isExtension		true	延命する
	public void SetExtension( EnemyDebuffIcon.eType type, bool isExtension )
	{
		// Passes the flag through to the icon component for that type.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().SetExtension( type, isExtension );
	}


	// 毒
	// turn   - ターン数
	// damage - 与えるダメージ
	// count  - カウント(侵食時)
	public void SetPoisonBuff( int turn, int damage, int count=0, bool isEffect=true, bool isBio=false )
	{
		if( !mIsLiveFast || !mIsLive ){
			return;
		}

		// デバフカットチェック
		if( GameResData.enemy[mId].isDebuffCut ){
			SetProtectEffect();
			return;
		}
		// プロテクトが掛けられていたら無効
		if( IsProtectBuff( EnemyDebuffIcon.eType.Poison ) ){
			SetProtectEffect();
			return;
		}

		// Bio stores the count and damage that AddPoisonCount uses later; plain poison leaves them
		// untouched.
		if( isBio ){
			// 侵食の場合はカウント減らしあり
			mPoisonCount = count;
			mPoisonDamage = damage;
		}

		// Bio and Poison share this path and differ only in icon type, with the damage per tick
		// carried in param0.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( isBio? EnemyDebuffIcon.eType.Bio : EnemyDebuffIcon.eType.Poison, turn, 0, damage );
		UpdateOperation_State( (isBio ? EnemyDebuffIcon.eType.Bio : EnemyDebuffIcon.eType.Poison) );

		//スリップダメージSEを挿入(だめーじ)
		if( isEffect ){
			// Effect 0 and its sound mark a slip-damage hit; with isEffect false the effect is
			// applied silently.
			Vector3	pos = base.gameObject.transform.localPosition;
			gobjStateHitEffect.GetComponent<StateHitEffectController>().SetEffect( 0, pos );
			SoundDrv.PlaySe( "se2142" );
		}
	}

	// 毒(resume用)
	public void SetPoisonBuffResume( int turn, int damage, int count=0, bool isEffect=true, bool isBio=false ){
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( isBio? EnemyDebuffIcon.eType.Bio : EnemyDebuffIcon.eType.Poison, turn, 0, damage );
		UpdateOperation_State( (isBio ? EnemyDebuffIcon.eType.Bio : EnemyDebuffIcon.eType.Poison) );
	}

	// カウント増やす
	public void AddPoisonCount()
	{
		// While Slip is active, every third call deals mPoisonDamage: calls at counts 0 and 1 only
		// count up, and the call that reaches 3 resets to 0 and hits.
		if( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( EnemyDebuffIcon.eType.Slip ) > 0 ){
			mPoisonCount++;
			if( mPoisonCount >= 3 ){
				mPoisonCount = 0;
				SetDamage( mPoisonDamage, DamageController.eDamageResultType.poison );
				// mCheckHp is synced from mStatus.hp after the hit so GetHpRate and GetHpCur see
				// it, and the damage is added to the turn's debuff total.
				mCheckHp = (int)mStatus.hp;
				QuestResData.exaTurnData.debuff_damage += mPoisonDamage;
			}
		}
	}


	// 暗闇(命中率ダウン)
	public void SetDarknessBuff( int turn, int param, bool isEffect=true )
	{
		if( !mIsLiveFast || !mIsLive ){
			return;
		}
		// デバフカットチェック
		if( GameResData.enemy[mId].isDebuffCut ){
			SetProtectEffect();
			return;
		}
		// プロテクトが掛けられていたら無効
		if( IsProtectBuff( EnemyDebuffIcon.eType.Darkness ) ){
			SetProtectEffect();
			return;
		}
		// Adding the icon here lets BuffStateUpdate and TurnStateUpdate find the Darkness entry
		// later.
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( EnemyDebuffIcon.eType.Darkness, turn, 0, param );
		//命中率レートダウンSEを挿入(だめーじ)//
		Vector3	pos;
		// Effect 2 and its sound mark the hit; with isEffect false only the data changes.
		if( isEffect ){
			pos = base.gameObject.transform.localPosition;
			gobjStateHitEffect.GetComponent<StateHitEffectController>().SetEffect( 2, pos );
			SoundDrv.PlaySe( "se2143" );
		}
		// 基礎能力値に即時反映
		GameResData.CharaStatus stat = base.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// hitDown is written at once instead of waiting for BuffStateUpdate, so the drop applies
		// within the same turn.
		stat.hitDown = param;
		base.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( stat );
		UpdateOperation_State( EnemyDebuffIcon.eType.Darkness );
	}

	// 暗闇(復帰用)
	public void SetDarknessBuffResume( int turn, int param, bool isEffect=true )
	{
		// The resume version skips the cut and protect checks, plays no effect and does not notify
		// UpdateOperation_State.
		if( !mIsLiveFast || !mIsLive ){
			return;
		}
		// 基礎能力値に即時反映
		GameResData.CharaStatus stat = base.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		stat.hitDown = param;
		base.gameObject.GetComponent<BattleCharaCommon>().UpdateStatus( stat );
		// 暗闇アイコン
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Add( EnemyDebuffIcon.eType.Darkness, turn, 0, param );
	}


	//---- 入力関係 -----------

	// ターゲットクリック時処理
	private void OnTargetClick()
	{
		// Clicks are ignored while the enemy is transparent, escaping or dead; otherwise the
		// controller receives OnEnemyClick with this enemy's id.
		if( mIsTransparency ){
			return;
		}
		if( gameObject.GetComponent<EnemySub>().IsEscape() ){
			return;	
		}
		if( !mIsLive ){
			return;
		}
		gobjEnemyController.SendMessage( "OnEnemyClick", mId );
	}


	//---- HPゲージ -----------

	// パラメータ情報表示ＯＮ、ＯＦＦ
	public void SetInfoStat( bool isSet )
	{
		Vector3		ofs;

		ofs = Vector3.zero;
		// Showing info moves the gauges forward by cancelling the enemy's own depth and adding 2,
		// so an enemy at z 10 gets z -8; the HP gauge is turned on only while HP is above 0.
		if( isSet ){
			ofs.z = -gameObject.transform.localPosition.z + 2;
			if( mStatus.hp > 0 ){
				gobjHpGauge.SetActive( true );
			}
		}
		else{
			ofs.z = 0;
		}

		// バフ表示は敵のHPゲージとオプショナル要素の間に
		if( gobjBuffIcon != null ){
			// The buff icons sit at mOptOfsY with no depth shift.
			Vector3 offset = Vector3.zero;
			offset.y = mOptOfsY;
			gobjBuffIcon.transform.localPosition = offset;
		}
		ofs.y = mOptOfsY;
		gobjHpGauge.transform.localPosition = ofs;
		// The turn gauge follows the HP gauge plus the per-enemy abiOfs.
		gobjTurnGauge.transform.localPosition = ofs + GameResData.enemy[mId].abiOfs;
	}

	// HPゲージ左上頂点取得
	//	return	Vector3(x,y,z)
	public Vector3 GetHpGaugeTrans( )
	{
		Vector3		pos;

		// Adds the gauge's offset to the enemy's position, then raises it by 37 to reach the
		// gauge's top-left corner.
		pos = gobjHpGauge.transform.localPosition + gameObject.transform.localPosition;
		pos.y += 37;							// 基本オフセット値
		return	pos;
	}
 

	//---- パラメータ取得用 -----------
 
	// 割合取得(0.0f ～ 1.0f)
	public float GetHpRate( )
	{
		// Uses mCheckHp rather than mStatus.hp, so the rate moves only when mCheckHp is synced:
		// 150 of 600 gives 0.25.
		if( mCheckHp <= 0 ){
			return	0.0f;
		}
		return	(float)mCheckHp / (float)mMaxHp;
	}

	// 現在HP
	//	return		val			現在HP_C
	public int GetHpCur( )
	{
		return	mCheckHp;
	}

	// MaxHP
	public int GetHpMax( )
	{
		return	mMaxHp;
	}

	// 割合ダメージが通ったか(通らなかったらプロテクト判定も)
	//	return	true	通った
	public bool CheckRatioDamage()
	{
		GameResData.CharaStatus stat = base.gameObject.GetComponent<BattleCharaCommon>().GetStatus();
		// Ratio damage fails when the cut flag is set or the status disallows it, and the protect
		// effect is shown in either case.
		if( GameResData.enemy[mId].isDebuffCut || !stat.isRatioDamage ){
			SetProtectEffect();
			return	false;
		}
		return	true;
	}

	// 状態初期化
	public void SkillReset()
	{
		// Clears all nine element slots, slot 8 for Fly included, before resetting the icon
		// component.
		for( int j=0; j<9; j++ ){
			GameResData.enemy[mId].buffAttribute[j] = 0;
		}
		gobjBuffIcon.GetComponent<EnemyDebuffIcon>().Reset();
		BuffStateUpdate();
	}

	// 使用スキルを取得
	public GameResData.CharaAbilityData GetPlayAbilityData()
	{
		int abilityNo;
		// The ability slot is taken from resumeBattle's monsterPlayAbilityId for this enemy.
		abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
		return( GameResData.enemy[mId].abilityData[abilityNo] );
	}

	public float GetPlayAbilityValue()
	{
		// With operations enabled, the value comes from master data for mSpAttackMasterId;
		// otherwise it is the effect value of the slot GetPlayAbilityData uses.
		if( IsEnabledOperation() ){
			m_unit_ability ability = MasterData.UnitAbilityData[mSpAttackMasterId];
			return ability.EffectParam0;
		}
		int abilityNo = QuestResData.resumeBattle.monsterPlayAbilityId[mId];
		return	GameResData.enemy[mId].abilityData[abilityNo].data.effectValue;
	}

	// 使用スキルマスターIdを取得
	public int GetPlayAbilityMasterId()
	{
		return	mSpAttackMasterId;
	}

	// ターン数情報を返す
	//	type		EnemyDebuffIcon.eType
	//	return		num			ターン数
	public int GetDebuffTurn( EnemyDebuffIcon.eType type )
	{
		return	gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetTurn( type );
	}

	// 設定中のデバフ情報を返す
	public EnemyDebuffIcon.IconData[] GetDebuffData()
	{
		return	gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetIconDatas();
	}

	// 設定中の特定デバフ情報を返す
	public EnemyDebuffIcon.IconData GetDebuffData( EnemyDebuffIcon.eType type )
	{
		return	gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( type );
	}


	//---- ターン終了処理 -----------

	// 自分ターン終了処理
	public void SetEndPhase()
	{
		// 毒
		if( gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetSetNum( EnemyDebuffIcon.eType.Poison ) > 0 ){
			EnemyDebuffIcon.IconData	data;
			// Only the Poison icon deals damage here, once per end phase, with param0 as the
			// amount.
			data = gobjBuffIcon.GetComponent<EnemyDebuffIcon>().GetDataOne( EnemyDebuffIcon.eType.Poison );
			// Any damage number still on screen is sent out before the new one appears.
			if( gobjDamage != null ){
				gobjDamage.GetComponent<DamageNum>().SetOut();
			}
			// Both damage calls receive param0, then the battle controller is started and the
			// amount is logged under id 0 so the debuff total can be traced.
			SetDamageFast( data.param0, null, DamageController.eDamageResultType.poison );
			SetDamage( data.param0, DamageController.eDamageResultType.poison );
			BattleCommon.StartBattleController();
			QuestResData.exaTurnData.debuff_damage += data.param0;
			QuestResData.exaTurnData.debuff_id_list.Add( 0 );	// debuff_damageの解析用にidを残す。
		}
	}

	// 自分ターン終了処理完了か
	//	return		bool	true	完了
	public bool IsEndPhaseEnd()
	{
		// Polled after SetEndPhase; the phase counts as finished once the state hit effect stops
		// playing.
		if( gobjStateHitEffect.GetComponent<StateHitEffectController>().IsPlaying() ){
			return	false;
		}
		return	true;
	}

	// オペレーションデータを変換
	public void CreateOperationInData()
	{
		// Each inScript is a comma list whose layout depends on inId; an inId without a case
		// leaves inData as it is, but the lock, unlock and override lists are still built.
		// int.Parse throws on any malformed field.
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			switch( op.inId ){
			// HP残量
			case Define.eCharaOpIn.hp:
			case Define.eCharaOpIn.hpNum:
				{
					GameResData.OpInHp data = new GameResData.OpInHp();
					string[] parse = op.inScript.Split(',');
					data.rate = int.Parse(parse[0]);
					data.compType = (GameResData.OpInHp.Comp)int.Parse(parse[1]);
					data.target = int.Parse(parse[2]);
					// A timing of -1 maps to 0: "30,1,0,-1" gives rate 30, compare 1, target 0 and
					// timing 0.
					int iTemp = int.Parse(parse[3]);
					if( iTemp == -1 ){
						iTemp = 0;
					}
					data.procTiming = (GameResData.OpInHp.Timing)iTemp;
					// hp and hpNum share one layout, and only isCheckNum tells them apart.
					data.isCheckNum = (op.inId == Define.eCharaOpIn.hpNum);
					op.inData.hp = data;
				}
				break;
			// 戦闘開始
			case Define.eCharaOpIn.battleStart:
				{
					GameResData.OpInBattleStart data = new GameResData.OpInBattleStart();
					string[] parse = op.inScript.Split(',');
					// An empty script falls back to turn 1 with an equality
					// compare.
					if( parse[0] == string.Empty ){
						data.turn = 1;
						data.turnNow = data.turn;
						data.compType = GameResData.OpInBattleStart.Comp.equal;	// 1を同一判定
					}
					else{
						// A single number compares with equal: "3" gives turn 3 with equal.
						data.turn = int.Parse(parse[0]);
						data.turnNow = data.turn;
						if( parse.Length > 1 ){
							data.compType = (GameResData.OpInBattleStart.Comp)int.Parse(parse[1]);
						}else{
							data.compType = GameResData.OpInBattleStart.Comp.equal;
						}
					}
					op.inData.battleStart = data;
				}
				break;
			// 現在のターン
			case Define.eCharaOpIn.turn:
				{
					GameResData.OpInTurn data = new GameResData.OpInTurn();
					string[] parse = op.inScript.Split(',');
					data.turn = int.Parse(parse[0]);
					data.turnNow = data.turn;
					data.compType = (GameResData.OpInTurn.Comp)int.Parse(parse[1]);
					// The timing is optional and defaults to turnEnd: "5,2" gives turn 5, compare
					// 2 and turnEnd.
					if( parse.Length >= 3 ){
						data.procTiming = (GameResData.OpInTurn.Timing)int.Parse(parse[2]);
					}
					else{
						data.procTiming = GameResData.OpInTurn.Timing.turnEnd;
					}
					op.inData.turn = data;
				}
				break;
			// ダメージと属性
			case Define.eCharaOpIn.damage:
				{
					GameResData.OpInDamage data = new GameResData.OpInDamage();
					string[] parse = op.inScript.Split(',');
					// Brackets are stripped before splitting, so "[2,5]" and "2,5" both give type
					// 2 and arg1 5.
					if( op.inScript.IndexOf("[") >= 0 ){
						string temp = op.inScript.Replace( "[", string.Empty );
						temp = temp.Replace( "]", string.Empty );
						parse = temp.Split(',');
					}
					data.damageType = (GameResData.OpInDamage.Type)int.Parse(parse[0]);
					data.arg1 = int.Parse(parse[1]);
					op.inData.damage = data;
				}
				break;
			// ブレイク数
			case Define.eCharaOpIn.breakNum:
				{
					GameResData.OpInBreakNum data = new GameResData.OpInBreakNum();
					string[] parse = op.inScript.Split(',');
					data.breakNum = int.Parse(parse[0]);
					// Unlike the other cases, compType stays a plain int.
					data.compType =  int.Parse(parse[1]);
					op.inData.breakNum = data;
				}
				break;
			// ステートを所持していたら
			case Define.eCharaOpIn.state:
				{
					GameResData.OpInState data = new GameResData.OpInState();
					data.stateIdList = new List<int>();
					// In the bracketed form every value but the last is a state id and the last is
					// the timing: "[3,4,1]" gives ids 3 and 4 with timing 1.
					if( op.inScript.IndexOf("]") >= 0 ){
						string temp = op.inScript.Replace( "[", string.Empty );
						temp = temp.Replace( "]", string.Empty );
						string[] parse = temp.Split(',');
						for( int j=0; j<parse.Length-1; j++ ){
							data.stateIdList.Add( int.Parse( parse[j] ) );
						}
						int iTemp = int.Parse( parse[parse.Length-1] );
						if( iTemp == -1 ){
							iTemp = 0;
						}
						data.procTiming = (GameResData.OpInState.Timing)iTemp;
					}
					else{
						// The plain form holds one id and an optional timing; without a timing,
						// procTiming keeps its default.
						string[] parse = op.inScript.Split(',');
						data.stateIdList.Add( int.Parse( parse[0] ) );
						if( parse.Length > 1 ){
							int iTemp = int.Parse(parse[1]);
							if( iTemp == -1 ){
								iTemp = 0;
							}
							data.procTiming = (GameResData.OpInState.Timing)iTemp;
						}
					}
					op.inData.state = data;
				}
				break;
			// プレミアム状態だったら
			case Define.eCharaOpIn.premium:
				{
					GameResData.OpInPremium data = new GameResData.OpInPremium();
					data.premIdList = new List<int>();
					// Bracketed premium lists hold only ids, with no timing field; the plain form
					// reads just the first value.
					if( op.inScript.IndexOf("]") >= 0 ){
						string temp = op.inScript.Replace( "[", string.Empty );
						temp = temp.Replace( "]", string.Empty );
						string[] parse = temp.Split(',');
						for( int j=0; j<parse.Length; j++ ){
							data.premIdList.Add( int.Parse( parse[j] ) );
						}
					}
					else{
						string[] parse = op.inScript.Split(',');
						data.premIdList.Add( int.Parse( parse[0] ) );
					}
					op.inData.premium = data;
				}
				break;
			// スキルが使用可能な状態だったら
			case Define.eCharaOpIn.jobSkill:
				{
					GameResData.OpInJobSkill data = new GameResData.OpInJobSkill();
					data.jobSkillIdList = new List<int>();
					// Follows the premium rule: "[7,8]" gives ids 7 and 8.
					if( op.inScript.IndexOf("]") >= 0 ){
						string temp = op.inScript.Replace( "[", string.Empty );
						temp = temp.Replace( "]", string.Empty );
						string[] parse = temp.Split(',');
						for( int j=0; j<parse.Length; j++ ){
							data.jobSkillIdList.Add( int.Parse( parse[j] ) );
						}
					}
					else{
						string[] parse = op.inScript.Split(',');
						data.jobSkillIdList.Add( int.Parse( parse[0] ) );
					}
					op.inData.jobSkill = data;
				}
				break;
			// 素早さに対する補正値
			case Define.eCharaOpIn.answerSpeed:
				{
					GameResData.OpInAnswerSpeed data = new GameResData.OpInAnswerSpeed();
					string[] parse = op.inScript.Split(',');
					// Speed comes from field 0, and -1 in the compare or timing field picks equal
					// and turnEnd.
					data.speed = int.Parse(parse[0]);

					// 条件式
					if( int.Parse(parse[1]) == -1 ){
						data.compType = GameResData.OpInAnswerSpeed.Comp.equal;
					}else{
						data.compType = (GameResData.OpInAnswerSpeed.Comp)int.Parse(parse[1]);
					}
					// 計算時式
					if( int.Parse(parse[2]) == -1 ){
						data.procTiming = GameResData.OpInAnswerSpeed.Timing.turnEnd;
					}else{
						data.procTiming = (GameResData.OpInAnswerSpeed.Timing)int.Parse(parse[2]);
					}
					op.inData.answer = data;
				}
				break;
			// 思い出の枚数
			case Define.eCharaOpIn.memento:
				{
					GameResData.OpInMemento data = new GameResData.OpInMemento();
					string[] parse = op.inScript.Split(',');
					data.compType = (Define.eMemento)int.Parse(parse[0]);
					// Field 0 is the compare type and field 1 the timing, where -1 means turnEnd.
					if( int.Parse(parse[1]) == -1 ){
						data.procTiming = GameResData.OpInMemento.Timing.turnEnd;
					}else{
						data.procTiming = (GameResData.OpInMemento.Timing)int.Parse(parse[1]);
					}
					op.inData.memento = data;
				}
				break;
			// モンスター数
			case Define.eCharaOpIn.monsterNum:
				{
					GameResData.OpInMonsterNum data = new GameResData.OpInMonsterNum();
					string[] parse = op.inScript.Split(',');
					data.num = int.Parse(parse[0]);
					data.compType = (GameResData.OpInMonsterNum.Comp)int.Parse(parse[1]);
					// Three fields are required; "2,1,-1" gives num 2, compare 1 and turnEnd.
					if( int.Parse(parse[2]) == -1 ){
						data.procTiming = GameResData.OpInMonsterNum.Timing.turnEnd;
					}else{
						data.procTiming = (GameResData.OpInMonsterNum.Timing)int.Parse(parse[2]);
					}
					op.inData.monsterNum = data;
				}
				break;
			}

			// Empty scripts are skipped because splitting an empty string yields one empty entry
			// that int.Parse rejects; ids are appended to the existing lists, so parsing the same
			// data twice leaves duplicates.
			if( op.lockScript != string.Empty ){
				string[] parse = op.lockScript.Split(',');
				for( int j=0; j<parse.GetLength(0); j++ ){
					op.lockOpIdList.Add( int.Parse(parse[j]) );
				}
			}
			if( op.unlockScript != string.Empty ){
				string[] parse = op.unlockScript.Split(',');
				for( int j=0; j<parse.GetLength(0); j++ ){
					op.unlockOpIdList.Add( int.Parse(parse[j]) );
				}
			}
			if( op.overrideScript != string.Empty ){
				string[] parse = op.overrideScript.Split(',');
				for( int j=0; j<parse.GetLength(0); j++ ){
					op.overrideOpIdList.Add( int.Parse(parse[j]) );
				}
			}
		}
	}
}
