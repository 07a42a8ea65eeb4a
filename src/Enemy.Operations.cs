/*
 * Runs the enemy's data-driven operations: each entry pairs a trigger (inId with inData) with an
 * action (outId with outData). CreateOperationOutData first turns each outScript into a typed
 * outData record. The UpdateOperation_* methods, called at battle start, turn start and end,
 * attack entry, and on states, skills, deaths and resume, test the triggers and call
 * PlayOperation, which queues battle actions through BattleCommon. RunOperation then records the
 * use: it lowers validNum and locks, unlocks or resets other entries by masterId. The indexes in
 * operationWork (immortal, animations, turn ability) keep the chosen entries in effect across
 * turns.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// エネミーの行動パターン（オペレーション）
// 動作条件（inId）が満たされると、動作（outId）を行う。validNum は残り回数（-1 で無制限）
//=============================================================================
public partial class Enemy : MonoBehaviour
{
	// 行動パターンを持っているか
	public bool IsEnabledOperation()
	{
		// Every operation method checks this first; an enemy without entries uses the plain gauge
		// skills.
		return mStatus != null && mStatus.operationData != null && mStatus.operationData.Count > 0;
	}

	private bool IsOperationValid( GameResData.CharaOperation op )
	{
		// Any value other than 0 is usable, so -1 never runs out; 0 means used up or locked.
		return op.validNum != 0;
	}

	// 指定の動作を持っているか
	private bool IsExistsOperation( Define.eCharaOpOut outId )
	{
		if( !IsEnabledOperation() ) return false;
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			// Unlike IsExistsRevivalOperation, this ignores whether the entry can still be used.
			if( op.outId == outId ) return true;
		}
		return false;
	}

	// 指定の復活系動作がまだ使えるか
	private bool IsExistsRevivalOperation( Define.eCharaOpOut outId )
	{
		if( !IsEnabledOperation() ) return false;
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			if( op.outId == outId && IsOperationValid( op ) ) return true;
		}
		return false;
	}

	// ターン数で発動するアビリティか
	private bool IsTurnAbilityOperation( GameResData.CharaOperation op )
	{
		// Turn abilities are driven by the turn gauge through AttackOperationTurnAbility, so
		// IsOperationCondition skips them.
		return op.inId == Define.eCharaOpIn.turn && op.outId == Define.eCharaOpOut.ability && op.inData.turn != null;
	}

	// ターンゲージで動作するアビリティがあるか
	public bool IsTurnAbility()
	{
		// With operations, this needs at least one turn ability and a current playAbiNo; otherwise
		// it is true when gauge skill data exists.
		if( IsEnabledOperation() ) return GetOperationTurnAbilityNum() > 0 && mStatus.operationWork.playAbiNo != -1;
		return GameResData.enemy[mId].abilityData != null;
	}

	// ターンゲージのアビリティの数
	private int GetOperationTurnAbilityNum()
	{
		int num = 0;
		if( !IsEnabledOperation() ) return 0;
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			if( IsTurnAbilityOperation( op ) ) num++;
		}
		return num;
	}

	// playAbiNo 番目のターンゲージのアビリティの位置（無ければ -1）
	private int GetOperationTurnAbilityIndex( int playAbiNo )
	{
		if( playAbiNo < 0 || !IsEnabledOperation() ) return -1;
		// Counts only turn-ability entries. Example: entries [attack, turnAbi, hp, turnAbi] and
		// playAbiNo 1 give index 3.
		int num = 0;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			if( !IsTurnAbilityOperation( mStatus.operationData[i] ) ) continue;
			if( num == playAbiNo ) return i;
			num++;
		}
		return -1;
	}

	// startNo 番目以降で使えるターンゲージのアビリティの位置。最後まで無ければ先頭から探す
	private int GetOperationTurnAbilityNext( int startNo, out int playAbiNo )
	{
		// Returns -1 and playAbiNo -1 when there are no turn abilities or none can still be used.
		playAbiNo = -1;
		int max = GetOperationTurnAbilityNum();
		for( int n = 0; n < max; n++ ){
			// The search wraps around. Example: max 3 and startNo 2 try 2, then 0, then 1,
			// skipping entries with validNum 0.
			int no = ( startNo + n ) % max;
			int index = GetOperationTurnAbilityIndex( no );
			if( index == -1 ) continue;
			if( !IsOperationValid( mStatus.operationData[index] ) ) continue;
			playAbiNo = no;
			return index;
		}
		return -1;
	}

	//------------------------------------------------------------------------
	// 動作の詳細を変換
	private void CreateOperationOutData()
	{
		// SetAttack, SetSpAttack and PlayOperation read the records built here.
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			int[] p = ParseScript( op.outScript );
			// Values are read by position, and missing positions take the defaults. Example:
			// attack script [500,1] gives damage 500, isFirst true, attackNum 1, attackType 0,
			// messageId -1.
			switch( op.outId ){
			case Define.eCharaOpOut.attack:
			case Define.eCharaOpOut.counter:
				{
					GameResData.OpOutAttack data = new GameResData.OpOutAttack();
					data.damage		= Arg( p, 0, 0 );
					data.isFirst	= Arg( p, 1, 0 ) == 1;
					data.attackNum	= Arg( p, 2, 1 );
					data.attackType	= (GameResData.OpOutAttack.AttackType)Arg( p, 3, 0 );
					data.messageId	= Arg( p, 4, -1 );
					op.outData.attack = data;
				}
				break;
			case Define.eCharaOpOut.ability:
				{
					GameResData.OpOutAbility data = new GameResData.OpOutAbility();
					data.abilityId	= Arg( p, 0, -1 );
					data.targetType	= (GameResData.OpOutAbility.Target)Arg( p, 1, 0 );
					data.targetNo	= Arg( p, 2, -1 );
					data.isFirst	= Arg( p, 3, 0 ) == 1;
					data.deadTarget	= Arg( p, 4, -1 );
					data.entryMsg	= Arg( p, 5, -1 );
					op.outData.ability = data;
				}
				break;
			case Define.eCharaOpOut.morph:
				{
					GameResData.OpOutMorph data = new GameResData.OpOutMorph();
					data.id				= Arg( p, 0, -1 );
					data.animType		= (GameResData.OpOutMorph.Type)Arg( p, 1, 0 );
					data.msgBefore		= Arg( p, 2, -1 );
					data.msgAfter		= Arg( p, 3, -1 );
					data.resetType		= (GameResData.OpOutMorph.ResetType)Arg( p, 4, 0 );
					data.hpType			= Arg( p, 5, 0 );
					data.abilityType	= (GameResData.OpOutMorph.AbilityType)Arg( p, 6, 0 );
					data.buffType		= (GameResData.OpOutMorph.BuffType)Arg( p, 7, 0 );
					data.dir			= Arg( p, 8, 0 );
					op.outData.morph = data;
				}
				break;
			// Revival and addition share one layout. hpRate is a percentage with a default of 100,
			// which UpdateOperation_AddRevival divides by 100.
			case Define.eCharaOpOut.revival:
			case Define.eCharaOpOut.addition:
				{
					GameResData.OpOutRevival data = new GameResData.OpOutRevival();
					data.animId		= Arg( p, 0, 0 );
					data.messageId	= Arg( p, 1, -1 );
					data.hpRate		= Arg( p, 2, 100 );
					op.outData.revival = data;
				}
				break;
			case Define.eCharaOpOut.paramChange:
				{
					GameResData.OpOutParam data = new GameResData.OpOutParam();
					data.type	= (GameResData.OpOutParam.Type)Arg( p, 0, 0 );
					data.arg1	= Arg( p, 1, 0 );
					op.outData.param = data;
				}
				break;
			case Define.eCharaOpOut.abilitySp:
				{
					GameResData.OpOutAbilitySp data = new GameResData.OpOutAbilitySp();
					// A missing type defaults to max.
					data.type		= (GameResData.OpOutAbilitySp.Type)Arg( p, 0, (int)GameResData.OpOutAbilitySp.Type.max );
					data.abilityId	= Arg( p, 1, -1 );
					data.arg1		= Arg( p, 2, -1 );
					data.arg2		= Arg( p, 3, -1 );
					data.arg3		= Arg( p, 4, -1 );
					op.outData.abilitySp = data;
				}
				break;
			case Define.eCharaOpOut.resetOp:
				{
					GameResData.OpOutResetOP data = new GameResData.OpOutResetOP();
					// A missing target type defaults to max, which makes PlayOperation match
					// targets by outId rather than by masterId.
					data.targetType	= (GameResData.OpOutResetOP.Type)Arg( p, 0, (int)GameResData.OpOutResetOP.Type.max );
					data.targetId	= Arg( p, 1, -1 );
					data.isEntry	= Arg( p, 2, 0 ) == 1;
					data.isTurn		= Arg( p, 3, 0 ) == 1;
					data.isValidNum	= Arg( p, 4, 0 ) == 1;
					data.isPlayNum	= Arg( p, 5, 0 ) == 1;
					op.outData.resetOp = data;
				}
				break;
			case Define.eCharaOpOut.selfDamage:
				{
					GameResData.OpOutSelfDamage data = new GameResData.OpOutSelfDamage();
					data.targetId	= Arg( p, 0, -1 );
					data.damage		= Arg( p, 1, 0 );
					op.outData.selfDamage = data;
				}
				break;
			case Define.eCharaOpOut.movePosition:
				{
					GameResData.OpOutMovePosition data = new GameResData.OpOutMovePosition();
					data.posId = Arg( p, 0, -1 );
					op.outData.movePosition = data;
				}
				break;
			}
		}
	}

	private static int[] ParseScript( string script )
	{
		// A null or empty script gives an empty array, so every Arg falls back to its default.
		if( string.IsNullOrEmpty( script ) ) return new int[0];
		// Brackets are removed and the text is split on commas, and text that is not a number
		// becomes 0. Example: [3, x,7] gives 3, 0, 7.
		string[] parse = script.Replace( "[", string.Empty ).Replace( "]", string.Empty ).Split( ',' );
		int[] ret = new int[parse.Length];
		for( int i = 0; i < parse.Length; i++ ){
			int v;
			ret[i] = int.TryParse( parse[i].Trim(), out v ) ? v : 0;
		}
		return ret;
	}

	private static int Arg( int[] p, int index, int def )
	{
		// Falls back to def when the script is shorter than index.
		return index < p.Length ? p[index] : def;
	}

	//------------------------------------------------------------------------
	// 動作の実行を記録（回数、ロック、解除、上書き）
	private void RunOperation( int index )
	{
		if( index < 0 || index >= mStatus.operationData.Count ) return;
		GameResData.CharaOperation op = mStatus.operationData[index];
		// playCount always rises, even for unlimited entries.
		op.playCount++;
		// -1 stays unlimited; 1 becomes 0, which locks the entry.
		if( op.validNum > 0 ) op.validNum--;
		// Locks run before unlocks, so an id in both lists ends up unlocked.
		foreach( int id in op.lockOpIdList ){
			foreach( GameResData.CharaOperation target in mStatus.operationData ){
				if( target.masterId == id ) target.validNum = 0;
			}
		}
		foreach( int id in op.unlockOpIdList ){
			foreach( GameResData.CharaOperation target in mStatus.operationData ){
				if( target.masterId == id ) target.validNum = target.validNumMax;
			}
		}
		foreach( int id in op.overrideOpIdList ){
			foreach( GameResData.CharaOperation target in mStatus.operationData ){
				if( target.masterId == id ){
					target.validNum = target.validNumMax;
					target.playCount = 0;
					// An override also restarts the turn countdown from its configured value.
					if( target.inData.turn != null ) target.inData.turn.turnNow = target.inData.turn.turn;
				}
			}
		}
		// resumeActive marks the entry for UpdateOperation_ResumeContinue when a saved battle is
		// resumed.
		op.resumeActive = true;
	}

	// 動作回数のリセット
	//	outId		対象の動作（none で全て）
	private void ResetOperation( Define.eCharaOpOut outId = Define.eCharaOpOut.none, bool isEntry = true, bool isTurn = true, bool isValidNum = true, bool isPlayNum = true )
	{
		if( !IsEnabledOperation() ) return;
		foreach( GameResData.CharaOperation op in mStatus.operationData ){
			if( outId != Define.eCharaOpOut.none && op.outId != outId ) continue;
			ResetOperationOne( op, isEntry, isTurn, isValidNum, isPlayNum );
		}
		// Queued reserves are dropped even when only one outId was reset.
		mOperationReserveList.Clear();
	}

	private void ResetOperationOne( GameResData.CharaOperation op, bool isEntry, bool isTurn, bool isValidNum, bool isPlayNum )
	{
		// Each flag restores one piece: countdowns go back to their configured turn, uses to
		// validNumMax, and plays to 0.
		if( isEntry && op.inData.battleStart != null ) op.inData.battleStart.turnNow = op.inData.battleStart.turn;
		if( isTurn && op.inData.turn != null ) op.inData.turn.turnNow = op.inData.turn.turn;
		if( isValidNum ) op.validNum = op.validNumMax;
		if( isPlayNum ) op.playCount = 0;
	}

	// 生成時の動作（パラメータ変更など）
	private void UpdateOperation_Init()
	{
		if( !IsEnabledOperation() ) return;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.init ) continue;
			if( !IsOperationValid( op ) ) continue;
			// At creation only paramChange entries act; other actions with an init trigger are
			// ignored here.
			if( op.outId == Define.eCharaOpOut.paramChange ){
				SetParamOperation( i );
			}
		}
	}

	// 不死（HPが1で止まる）
	private bool IsImmortal()
	{
		if( !IsEnabledOperation() ) return false;
		int index = mStatus.operationWork.immortalOpIndex;
		// An index of -1 or any out-of-range value means immortality is off.
		return index >= 0 && index < mStatus.operationData.Count;
	}

	// ダメージモーションを止める設定
	private bool IsImmortalAnimStop()
	{
		if( !IsEnabledOperation() ) return false;
		int index = mStatus.operationWork.animDamageOpIndex;
		if( index < 0 || index >= mStatus.operationData.Count ) return false;
		GameResData.OpOutParam param = mStatus.operationData[index].outData.param;
		// Only an animDamage entry whose arg1 is the stop value blocks the flinch animation.
		return param != null && param.arg1 == (int)GameResData.OpOutParam.eArg.animDamage_Stop;
	}

	// パラメータ変更の動作
	private void SetParamOperation( int index )
	{
		GameResData.OpOutParam param = mStatus.operationData[index].outData.param;
		if( param == null ) return;
		switch( param.type ){
		case GameResData.OpOutParam.Type.immortal:
		case GameResData.OpOutParam.Type.immortalNum:
			// The off values clear the immortal index; any other value points it at this entry, so
			// the newest immortal setting wins.
			mStatus.operationWork.immortalOpIndex = ( param.arg1 == (int)GameResData.OpOutParam.eArg.immortal_Off || param.arg1 == (int)GameResData.OpOutParam.eArg.immortal_AllOff ) ? -1 : index;
			break;
		case GameResData.OpOutParam.Type.animDamage:
			mStatus.operationWork.animDamageOpIndex = index;
			break;
		case GameResData.OpOutParam.Type.animAttack:
			mStatus.operationWork.animAttackOpIndex = index;
			break;
		}
		// Counts as a use, so an entry with validNum 1 locks itself after taking effect.
		RunOperation( index );
	}

	//------------------------------------------------------------------------
	// 条件判定
	private bool IsCompHp( GameResData.OpInHp hp )
	{
		// Uses the early HP. In percent mode, mCheckHp 149 of 300 gives 49 by integer division, so
		// under 50 is true. A max HP of 0 gives 0.
		int now = hp.isCheckNum ? mCheckHp : ( mMaxHp <= 0 ? 0 : mCheckHp * 100 / mMaxHp );
		switch( hp.compType ){
		case GameResData.OpInHp.Comp.over:	return now >= hp.rate;
		case GameResData.OpInHp.Comp.under:	return now <= hp.rate;
		case GameResData.OpInHp.Comp.equal:	return now == hp.rate;
		}
		return false;
	}

	private bool IsCompTurn( GameResData.OpInTurn.Comp comp, int turn, int now )
	{
		switch( comp ){
		// loop fires every turn-th turn; turn 3 matches 3, 6, 9 and also 0. A turn of 0 or less
		// never matches.
		case GameResData.OpInTurn.Comp.loop:	return turn > 0 && now % turn == 0;
		case GameResData.OpInTurn.Comp.over:	return now >= turn;
		case GameResData.OpInTurn.Comp.under:	return now <= turn;
		case GameResData.OpInTurn.Comp.equal:	return now == turn;
		}
		return false;
	}

	private bool IsCompMonsterNum( GameResData.OpInMonsterNum data )
	{
		// Dead enemies lower monsterNum, so this counts the ones left.
		int num = QuestResData.monsterNum;
		switch( data.compType ){
		case GameResData.OpInMonsterNum.Comp.over:	return num >= data.num;
		case GameResData.OpInMonsterNum.Comp.under:	return num <= data.num;
		case GameResData.OpInMonsterNum.Comp.equal:	return num == data.num;
		}
		return false;
	}

	// timing で判定される条件を満たすか（0:ターン終了 1:ターン開始 4:攻撃登録）
	private bool IsOperationCondition( GameResData.CharaOperation op, int timing )
	{
		GameResData.OperationDataIn inData = op.inData;
		switch( op.inId ){
		case Define.eCharaOpIn.hp:
		case Define.eCharaOpIn.hpNum:
			return inData.hp != null && (int)inData.hp.procTiming == timing && IsCompHp( inData.hp );
		case Define.eCharaOpIn.turn:
			// Turn abilities are left to the turn gauge and never fire here.
			if( inData.turn == null || IsTurnAbilityOperation( op ) ) return false;
			if( (int)inData.turn.procTiming != timing ) return false;
			// Compares against monsterTurn from the resume data, not the battle turn.
			return IsCompTurn( inData.turn.compType, inData.turn.turn, QuestResData.resumeBattle.monsterTurn );
		case Define.eCharaOpIn.turnStart:
			return timing == (int)GameResData.OpInTurn.Timing.turnStart;
		case Define.eCharaOpIn.turnEnd:
			return timing == (int)GameResData.OpInTurn.Timing.turnEnd;
		case Define.eCharaOpIn.breakNum:
			// Checked only at turn end. compType 0 means at least breakNum; any other value means
			// at most.
			if( inData.breakNum == null || timing != (int)GameResData.OpInTurn.Timing.turnEnd ) return false;
			int breakNum = (int)BreakGauge.GetBreakGaugeNum( false );
			return inData.breakNum.compType == 0 ? breakNum >= inData.breakNum.breakNum : breakNum <= inData.breakNum.breakNum;
		case Define.eCharaOpIn.state:
			if( inData.state == null ) return false;
			// At the attack-entry timing neither of these two checks applies, so any listed state
			// matches there.
			if( timing == (int)GameResData.OpInTurn.Timing.turnEnd && inData.state.procTiming != GameResData.OpInState.Timing.turnEnd ) return false;
			if( timing == (int)GameResData.OpInTurn.Timing.turnStart && inData.state.procTiming != GameResData.OpInState.Timing.turnStart ) return false;
			foreach( int stateId in inData.state.stateIdList ){
				if( IsSetDebuff( (EnemyDebuffIcon.eType)stateId ) ) return true;
			}
			return false;
		case Define.eCharaOpIn.answerSpeed:
			if( inData.answer == null ) return false;
			// attackEntry is mapped to the answer's own timing value; other timings are compared
			// as they are.
			int answerTiming = timing == (int)GameResData.OpInTurn.Timing.attackEntry ? (int)GameResData.OpInAnswerSpeed.Timing.attackEntry : timing;
			if( (int)inData.answer.procTiming != answerTiming ) return false;
			bool isEqual = QuestResData.resumeBattle.puzzleSpeed == inData.answer.speed;
			return inData.answer.compType == GameResData.OpInAnswerSpeed.Comp.equal ? isEqual : !isEqual;
		case Define.eCharaOpIn.memento:
			// Timings above 1 are refused, so attack entry never fires memento or monster count
			// triggers.
			if( inData.memento == null || timing > 1 ) return false;
			return (int)inData.memento.procTiming == timing && QuestResData.memento.type == inData.memento.compType;
		case Define.eCharaOpIn.monsterNum:
			if( inData.monsterNum == null || timing > 1 ) return false;
			return (int)inData.monsterNum.procTiming == timing && IsCompMonsterNum( inData.monsterNum );
		}
		return false;
	}

	//------------------------------------------------------------------------
	// 動作の実行（アクション登録）。実行したら true
	private bool PlayOperation( int index, GameObject target = null )
	{
		GameResData.CharaOperation op = mStatus.operationData[index];
		// Validity is checked again because some callers only filter by trigger.
		if( !IsOperationValid( op ) ) return false;
		BattleController.ActionArg arg = new BattleController.ActionArg();
		arg.operationIndex = index;
		arg.targetObject = target;
		switch( op.outId ){
		case Define.eCharaOpOut.attack:
		case Define.eCharaOpOut.counter:
			{
				// No attack is queued by an enemy whose early HP is already 0.
				if( !mIsLiveFast ) return false;
				GameResData.OpOutAttack attack = op.outData.attack;
				arg.exParam = attack != null ? attack.attackNum : 1;
				// Counters and isFirst attacks go through InsertBattleController; all other
				// attacks go through EntryBattleController.
				if( op.outId == Define.eCharaOpOut.counter || ( attack != null && attack.isFirst ) ){
					BattleCommon.InsertBattleController( gameObject, target, BattleController.ActionType.attack, 1.0f, false, arg );
				}
				else{
					BattleCommon.EntryBattleController( gameObject, target, BattleController.ActionType.attack, 1.0f, arg );
				}
			}
			break;
		case Define.eCharaOpOut.ability:
		case Define.eCharaOpOut.abilitySp:
			{
				if( !mIsLiveFast ) return false;
				GameResData.OpOutAbility ability = op.outData.ability;
				// abilitySp entries have no ability record, so they always go through
				// EntryBattleController.
				if( ability != null && ability.isFirst ){
					BattleCommon.InsertBattleController( gameObject, target, BattleController.ActionType.exAttack, 1.0f, true, arg );
				}
				else{
					BattleCommon.EntryBattleController( gameObject, target, BattleController.ActionType.exAttack, 1.0f, arg );
				}
			}
			break;
		case Define.eCharaOpOut.morph:
			if( op.outData.morph == null ) return false;
			// The before and after messages are sent around the event registration.
			if( op.outData.morph.msgBefore != -1 ) BattleMsg.SetMsg( op.outData.morph.msgBefore, true );
			arg.eventId = (int)eEnemyEvent.morph;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			if( op.outData.morph.msgAfter != -1 ) BattleMsg.SetMsg( op.outData.morph.msgAfter, true );
			return true;
		case Define.eCharaOpOut.escape:
			arg.eventId = (int)eEnemyEvent.escape;
			// exParam takes the first script value, or -1 when the script is empty.
			arg.exParam = ParseScript( op.outScript ).Length > 0 ? ParseScript( op.outScript )[0] : -1;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			return true;
		case Define.eCharaOpOut.translation:
			arg.eventId = (int)eEnemyEvent.translate;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			break;
		case Define.eCharaOpOut.turnBody:
			arg.eventId = (int)eEnemyEvent.turnBody;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			return true;
		case Define.eCharaOpOut.destruct:
			arg.eventId = (int)eEnemyEvent.destruct;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			return true;
		case Define.eCharaOpOut.selfDamage:
			arg.eventId = (int)eEnemyEvent.selfDamage;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			return true;
		case Define.eCharaOpOut.movePosition:
			arg.eventId = (int)eEnemyEvent.movePosition;
			BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.eventAction, 0.0f, arg );
			return true;
		case Define.eCharaOpOut.message:
			{
				int[] p = ParseScript( op.outScript );
				if( p.Length > 0 ) BattleMsg.SetMsg( p[0], true );
			}
			break;
		case Define.eCharaOpOut.bgmChange:
			{
				int[] p = ParseScript( op.outScript );
				if( p.Length > 0 ){
					QuestResData.resumeBattle.bgmId = p[0];
					SoundDrv.PlayBgmOnLoad( p[0] );
				}
			}
			break;
		case Define.eCharaOpOut.paramChange:
			SetParamOperation( index );
			// SetParamOperation already runs RunOperation, so this returns early to avoid counting
			// the use twice.
			return true;
		case Define.eCharaOpOut.entryReset:
			foreach( GameResData.CharaOperation other in mStatus.operationData ){
				if( other.inData.battleStart != null ) other.inData.battleStart.turnNow = other.inData.battleStart.turn;
			}
			break;
		case Define.eCharaOpOut.resetOp:
			{
				GameResData.OpOutResetOP reset = op.outData.resetOp;
				if( reset == null ) return false;
				foreach( GameResData.CharaOperation other in mStatus.operationData ){
					// Targets are matched by masterId for opId, and otherwise by comparing outId
					// as a number with targetId.
					bool isTarget = reset.targetType == GameResData.OpOutResetOP.Type.opId ? other.masterId == reset.targetId : (int)other.outId == reset.targetId;
					if( isTarget ) ResetOperationOne( other, reset.isEntry, reset.isTurn, reset.isValidNum, reset.isPlayNum );
				}
			}
			break;
		case Define.eCharaOpOut.revival:
		case Define.eCharaOpOut.addition:
			// 復活はターン終了時の確認で行う
			return false;
		// Any other action returns false, so its use is not counted.
		default:
			return false;
		}
		RunOperation( index );
		return true;
	}

	// 条件を満たす動作をまとめて実行
	private bool UpdateOperationTiming( int timing )
	{
		if( !IsEnabledOperation() ) return false;
		// A transparent enemy still checks triggers even when its early HP is 0.
		if( !mIsLiveFast && !mIsTransparency ) return false;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			// Validity is read at each step, so an entry locked by an earlier one in the same pass
			// is skipped.
			if( !IsOperationValid( op ) ) continue;
			if( !IsOperationCondition( op, timing ) ) continue;
			if( PlayOperation( i ) ) isActive = true;
		}
		return isActive;
	}

	//------------------------------------------------------------------------
	// 戦闘開始時
	public bool UpdateOperation_BattleStart()
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return false;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.battleStart || op.inData.battleStart == null ) continue;
			if( !IsOperationValid( op ) ) continue;
			GameResData.OpInBattleStart start = op.inData.battleStart;
			// Uses battleTurn, whereas turn triggers in IsOperationCondition use monsterTurn.
			int turn = QuestResData.battleTurn;
			bool isComp = false;
			switch( start.compType ){
			// Example: start.turn 2 fires on turns 0, 2 and 4.
			case GameResData.OpInBattleStart.Comp.loop:	isComp = start.turn > 0 && turn % start.turn == 0; break;
			case GameResData.OpInBattleStart.Comp.over:	isComp = turn >= start.turn; break;
			case GameResData.OpInBattleStart.Comp.under:	isComp = turn <= start.turn; break;
			// An entry set for turn 1 also fires when battleTurn is 0.
			case GameResData.OpInBattleStart.Comp.equal:	isComp = turn == start.turn || ( turn == 0 && start.turn == 1 ); break;
			}
			if( !isComp ) continue;
			if( PlayOperation( i ) ) isActive = true;
		}
		// The controller starts only when something was queued.
		if( isActive ) BattleCommon.StartBattleController();
		return isActive;
	}

	// ターン開始時
	public bool UpdateOperation_TurnStart( GameObject[] enemys )
	{
		return UpdateOperationTiming( (int)GameResData.OpInTurn.Timing.turnStart );
	}

	// ターン終了時
	public bool UpdateOperation_TurnEnd( GameObject[] enemys )
	{
		return UpdateOperationTiming( (int)GameResData.OpInTurn.Timing.turnEnd );
	}

	// 攻撃登録時
	public void UpdateOperation_AttackEntry( GameObject[] enemys, bool isActionEnd )
	{
		if( isActionEnd ) return;
		// Skipped once the action has ended.
		UpdateOperationTiming( (int)GameResData.OpInTurn.Timing.attackEntry );
	}

	// 状態異常が付いた時
	private void UpdateOperation_State( EnemyDebuffIcon.eType type )
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.state || op.inData.state == null ) continue;
			// Only awake-timing state triggers fire when a state is applied; the others wait for
			// the turn checks in IsOperationCondition.
			if( op.inData.state.procTiming != GameResData.OpInState.Timing.awake ) continue;
			if( !IsOperationValid( op ) ) continue;
			if( !op.inData.state.stateIdList.Contains( (int)type ) ) continue;
			if( PlayOperation( i ) ) isActive = true;
		}
		if( isActive ) BattleCommon.StartBattleController();
	}

	// プレミアムスキルを受けた時
	public void UpdateOperation_PremiumSkill( int masterId )
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.premium || op.inData.premium == null ) continue;
			if( !IsOperationValid( op ) ) continue;
			if( !op.inData.premium.premIdList.Contains( masterId ) ) continue;
			// No target is passed, and the battle controller is not started here.
			PlayOperation( i );
		}
	}

	// ジョブスキルを受けた時
	public void UpdateOperation_JobSkill( int skillId, GameObject playObject )
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.jobSkill || op.inData.jobSkill == null ) continue;
			if( !IsOperationValid( op ) ) continue;
			if( !op.inData.jobSkill.jobSkillIdList.Contains( skillId ) ) continue;
			// The user of the job skill is passed as the target, so the queued action aims at it.
			PlayOperation( i, playObject );
		}
	}

	// 他の敵が攻撃された時（ダメージ条件の「他モンスター」指定）
	public bool UpdateOperation_DamageFast_ElsMonster( GameObject[] enemys, int id )
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return false;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.inId != Define.eCharaOpIn.damage || op.inData.damage == null ) continue;
			if( op.inData.damage.damageType != GameResData.OpInDamage.Type.special ) continue;
			// 特殊条件の arg1 が 0 は「他の敵」
			if( op.inData.damage.arg1 != 0 ) continue;
			// Fires for any usable entry of this kind, with no check on which enemy was hit.
			if( !IsOperationValid( op ) ) continue;
			if( PlayOperation( i ) ) isActive = true;
		}
		if( isActive ) BattleCommon.StartBattleController();
		return isActive;
	}

	// 他の敵が倒れた時
	public bool UpdateOperation_EnemyDead( GameObject[] enemys )
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return false;
		bool isActive = false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( !IsOperationValid( op ) ) continue;
			bool isComp = false;
			// Later checks overwrite isComp, so a dead trigger always fires while hp and
			// monsterNum triggers depend on their comparison.
			if( op.inId == Define.eCharaOpIn.dead ) isComp = true;
			if( op.inId == Define.eCharaOpIn.monsterNum && op.inData.monsterNum != null
				&& op.inData.monsterNum.procTiming == GameResData.OpInMonsterNum.Timing.dead ){
				isComp = IsCompMonsterNum( op.inData.monsterNum );
			}
			if( op.inId == Define.eCharaOpIn.hp && op.inData.hp != null && op.inData.hp.procTiming == GameResData.OpInHp.Timing.dead ){
				isComp = IsCompHp( op.inData.hp );
			}
			if( !isComp ) continue;
			if( PlayOperation( i ) ) isActive = true;
		}
		// Unlike the other event entry points, this does not start the battle controller.
		return isActive;
	}

	// 倒れている時の復活
	public bool UpdateOperation_AddRevival( GameObject[] enemys, GameResData.RevivalArg arg )
	{
		// Applies only to a dead enemy, and the first matching entry wins.
		if( !IsEnabledOperation() || mIsLive ) return false;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			if( op.outId != Define.eCharaOpOut.revival && op.outId != Define.eCharaOpOut.addition ) continue;
			if( !IsOperationValid( op ) ) continue;
			bool isComp = false;
			switch( op.inId ){
			case Define.eCharaOpIn.dead:
			// dead and none triggers revive at once.
			case Define.eCharaOpIn.none:
				isComp = true;
				break;
			case Define.eCharaOpIn.turn:
				if( op.inData.turn != null ){
					// The countdown drops on every call. Example: turn 2 fires on the second call
					// and restarts at 2.
					op.inData.turn.turnNow--;
					isComp = op.inData.turn.turnNow <= 0;
					if( isComp ) op.inData.turn.turnNow = op.inData.turn.turn;
				}
				break;
			case Define.eCharaOpIn.monsterNum:
				isComp = op.inData.monsterNum != null && IsCompMonsterNum( op.inData.monsterNum );
				break;
			}
			if( !isComp ) continue;
			GameResData.OpOutRevival revival = op.outData.revival;
			if( revival != null ){
				arg.animId = revival.animId;
				arg.messageId = revival.messageId;
				// Example: hpRate 50 gives 0.5. Without a revival record, arg keeps its values.
				arg.hpRate = revival.hpRate / 100f;
			}
			RunOperation( i );
			return true;
		}
		return false;
	}

	// 再開時：実行済みだった継続効果を戻す
	public void UpdateOperation_ResumeContinue( GameObject[] enemys )
	{
		if( !IsEnabledOperation() ) return;
		for( int i = 0; i < mStatus.operationData.Count; i++ ){
			GameResData.CharaOperation op = mStatus.operationData[i];
			// Only entries that ran before the save are restored.
			if( !op.resumeActive ) continue;
			if( op.outId == Define.eCharaOpOut.paramChange ){
				GameResData.OpOutParam param = op.outData.param;
				if( param == null ) continue;
				if( param.type == GameResData.OpOutParam.Type.immortal || param.type == GameResData.OpOutParam.Type.immortalNum ){
					// arg1 0 turns immortality off; any other value points the index at this
					// entry.
					mStatus.operationWork.immortalOpIndex = param.arg1 == 0 ? -1 : i;
				}
				if( param.type == GameResData.OpOutParam.Type.animDamage ) mStatus.operationWork.animDamageOpIndex = i;
				if( param.type == GameResData.OpOutParam.Type.animAttack ) mStatus.operationWork.animAttackOpIndex = i;
			}
		}
	}

	// ターンゲージのアビリティが発動するなら登録する
	public bool AttackOperationTurnAbility()
	{
		if( !IsEnabledOperation() || !mIsLiveFast ) return false;
		int index = GetOperationTurnAbilityIndex( mStatus.operationWork.playAbiNo );
		if( index == -1 ) return false;
		GameResData.CharaOperation op = mStatus.operationData[index];
		if( !IsOperationValid( op ) ) return false;
		// The ability waits while turnNow is above 0; it fires only once the countdown reaches 0.
		if( op.inData.turn.turnNow > 0 ) return false;
		BattleController.ActionArg arg = new BattleController.ActionArg();
		arg.operationIndex = index;
		BattleCommon.EntryBattleController( gameObject, null, BattleController.ActionType.exAttack, 1.0f, arg );
		// The use is recorded straight away, since the queued exAttack does not go through
		// PlayOperation.
		RunOperation( index );
		// 次のターンゲージへ
		SetGaugeActive( true );
		return true;
	}
}
