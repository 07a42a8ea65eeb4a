/*
 * Manages up to six enemy slots in a battle. It clones a template enemy once, fills each used slot
 * from quest battle and monster master data (or from the saved resume record), and sets their
 * drawing depth. It then passes turn, operation, damage, debuff and targeting requests on to each
 * slot's Enemy component. The per-enemy numbers live in the shared GameResData.enemy array,
 * indexed by the same slot number as gobjEnemy, so the two must stay aligned. The expected order
 * is InitCharacter (which calls Initialize, InitCharacterOne per slot and GameStart), then the
 * turn methods, while Update watches every frame for all enemies being defeated or finished. In
 * multiplayer, several turn hooks either queue an enemy step with the play manager or end the
 * local phase.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	
	// === Object ===
	public GameObject			gobjBattleController;
	/// <summary>
	/// Holds the TargetLock component that receives taps, exit requests and target id queries.
	/// </summary>
	public GameObject			gobjTargetLock;
	/// <summary>
	/// Hidden by Initialize and handed only to slot 0 in EXA quests by InitCharacterOne.
	/// </summary>
	public GameObject			gobjHugePlate;
	public GameObject			gobjExaFeverEffect;
	// パズル
	public GameObject			gobjAttrChara;
	public GameObject			gobjQuestMain;
	
	// コピー用オブジェクト
	public GameObject			gobjCopyObject;
	// === Static ===
	// 敵オブジェクト
	private GameObject[]		gobjEnemy;
	/// <summary>
	/// Number of leading slots used in the current battle. Most loops stop here, while the methods
	/// that loop over all six slots rely on activeSelf instead. The slot array holds each Enemy
	/// child object, not the cloned root, so the root is reached through transform.parent.
	/// </summary>
	private int 				mSetEnemyNum;
	/// <summary>
	/// Index into GameResData.questBattleData, fixed by InitCharacter and read again by
	/// InitCharacterOne and ResetAction.
	/// </summary>
	private int					mBattleId;
	
	// === No Serialized ===
	public bool					mIsEndFast {get; private set;}
	/// <summary>
	/// Set by Update once every used enemy reports IsEnd; Update then stops checking until
	/// InitCharacter clears it.
	/// </summary>
	public bool					mIsEnd {get; private set;}
	/// <summary>
	/// Cleared every frame in Update, so PlayDeadSe plays its sound at most once per frame even
	/// when several enemies die together.
	/// </summary>
	private bool				mIsDeadSe;
	/// <summary>
	/// Gauge-add wait measured in 60ths of a second; TurnEndUpdate sets 60 after a revival and
	/// IsAddingWait counts it down.
	/// </summary>
	private float				mAddingCnt;
	
	// === Field ===
	private bool				mIsInitialize;
	//技による対象者の選択不可（入力制御）をfalse：選択できる、true：選択できない
	private bool mLockTargetClick;
	
	// === Function ===
	// 敵オブジェクトを取得する
	public GameObject[] GetEnemyObject(){
		// Returns the array itself, so callers see and can change the same slots.
		return gobjEnemy;
	}
	
	private void Awake() {
		// Keeps the template hidden until Initialize activates it as slot 0.
		gobjCopyObject.SetActive(false);
	}
	/**
	 * 初期化
	 */
	public void Initialize() {
		// The fever effect is re-evaluated on every call, before the one-time guard, so each new
		// battle picks up the current fever timer.
		gobjExaFeverEffect.SetActive(false);
		
		if( (Menu_ExaBattlia.feverDat != null) && (Menu_ExaBattlia.feverDat.remTime>0) ){
			gobjExaFeverEffect.SetActive(true);
		}
		
		if( mIsInitialize ) return;
		
		
		// Allocated only on the first call; later battles reuse the same six objects.
		gobjEnemy = new GameObject[6];
		
		gobjHugePlate.SetActive(false);
		
		gobjCopyObject.SetActive(true);
		// The template's own Enemy child becomes slot 0, so only five clones are needed for slots
		// 1 to 5.
		gobjEnemy[0] = gobjCopyObject.GetComponentInChildren< Enemy >().gameObject;
		
		// オブジェクトをコピー
		for( int i=1; i<6; i++ ){
			// オブジェクトをコピー
			GameObject gObj = (GameObject)Instantiate (gobjCopyObject);
			// 親オブジェクトを通常攻撃オブジェクトに登録[なぜか兄弟関係になってた.]
			gObj.transform.parent 	= gobjCopyObject.transform.parent;
			// 座標、スケールを合わせる
			gObj.transform.localPosition	= Vector3.zero;
			// Clones are reset to the parent's origin and to unit scale; each enemy's real spot is
			// chosen later in InitCharacterOne.
			gObj.transform.localScale		= Vector3.one;
			
			gobjEnemy[i]			= gObj.GetComponentInChildren< Enemy >().gameObject;
		}
		
		mIsInitialize = true;
		// Nine fresh party effect entries are made only on the first call, because the guard above
		// returns early afterwards.
		GameResData.enemyPartyEffect = new GameResData.StateEffect[9];
		for( int i=0; i<GameResData.enemyPartyEffect.Length; i++ ){
			GameResData.enemyPartyEffect[i] = new GameResData.StateEffect();
		}
			
			// マルチアクション受信
			if( GameResData.questData.isMulti ) {
				// The handler is added only once, since this block also runs only on the first
				// call; MultiUpdate then receives every action result.
				var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
				mpManager.SetActionResultEvent         += MultiUpdate;
			}
	}
	
	/// <summary>
	/// Applies a multiplayer action result. Each used slot takes its HP from monHp by index, so
	/// monHp needs at least mSetEnemyNum entries. Every enemy gets the same hate level, computed
	/// from the local player's hate against the highest hate: 0 when nobody has hate, 2 when the
	/// local player holds the top value, 1 when within 80 percent of it, otherwise 0. For hates 50,
	/// 40 and 10 with the local player at 40, 40/50 is 0.8, giving 1; at 30 it would be 0.6, giving
	/// 0.
	/// </summary>
	void MultiUpdate(int pId,int pHp,int[] monHp){
		// 自分のHPより大きいか
		// 同値か
		
		// 自分はヘイト値から取得
		var mpManager   = PffMultiPlay.PffmpManager.GetPffmpManager();
		
		var maxHate = 0;	
		var hateArray = mpManager.hateManager.Hate;
		for( int i = 0 ; i < hateArray.Length ; i++ ){
			if( maxHate < hateArray[i] ){
				maxHate = hateArray[i];
			}
		}
		
		var hate = mpManager.hateManager.GetHate(mpManager.myPlayerID);
		
		var hateType = 0;
		if( maxHate == 0 ){
			hateType = 0;
		}else if( hate == maxHate ){
			hateType = 2;
		}else if( (float)hate / (float)maxHate >= 0.8f ){
			// 前に出す
			hateType = 1;
		}
		
		for( var i = 0 ; i < mSetEnemyNum ; ++i ){
			gobjEnemy[i].GetComponent< Enemy >().HpUpdate(monHp[i]);
			gobjEnemy[i].GetComponent< Enemy >().SetHate(hateType);
		}
	}
	
	/** 
	 * キャラクター初期化
	 */
	public void InitCharacter( int battleId ) {
		
		// 初期化チェック
		Initialize();
		
		AbilityStateController.BattleReset();
		// Outside a resume the monster turn counter restarts, while a resume keeps the saved count
		// that the charge limit in AddTurn uses.
		if( !GameResData.questData.isResume ) {
			QuestResData.resumeBattle.monsterTurn = 0;
		}
		
		// バトルIDを記録
		mBattleId = battleId;

		// Slots are filled from index 0 until the first -1 id, so a battle's enemies must be
		// listed without gaps; mSetEnemyNum ends as the count filled, at most six.
		mSetEnemyNum = 0;
		// バトルデータから取得
		for( int i=0; i<6; i++ ){
			if( GameResData.questBattleData[mBattleId].enemyId[i] == -1 ) break;
			int id = GameResData.questBattleData[mBattleId].enemyId[i];

			// 使用フラグON
			gobjEnemy[i].SetActive(true);
			// コピー用だったオブジェクトの親をアクティブにする
			gobjEnemy[i].transform.parent.gameObject.SetActive(true);
			
			gobjEnemy[i].transform.localPosition = Vector3.zero;
			
			// [進化]進化モードかどうか
			GameResData.QuestMonsterParam questMonster = null;
			// On resume, a slot saved with a morph id is rebuilt from the unit master table for
			// that id (the endless table in endless mode) instead of from the battle's own monster
			// entry.
			if( GameResData.questData.isResume && QuestResData.resumeBattle.monsterMorphId[i] != -1 ) {
				// [進化]進化先のモンスターID
				int masterId = QuestResData.resumeBattle.monsterMorphId[i];
				m_unit_monster masterData;
				if( Menu_PartyScript.IsEndless ) {
					masterData  = MasterData.UnitEndlessMonsterData[masterId];
				}else{
					masterData  = MasterData.UnitMonsterData[masterId];
				}
				
				questMonster = new GameResData.QuestMonsterParam(masterData);
					
			}else{
				questMonster = GameResData.questMonsterDataList[id];
			}
				
			// 敵１体を初期化
			InitCharacterOne(i, questMonster, false);
			
			mSetEnemyNum++;
		}
		
		// 生存している敵の数を記録する
		QuestResData.monsterNum = mSetEnemyNum;
		// Slots whose Enemy reports not live after setup are subtracted, so monsterNum counts only
		// living enemies.
		for( int i=0; i<mSetEnemyNum; i++ ){
			if (!gobjEnemy[i].GetComponent< Enemy >().mIsLive){
				QuestResData.monsterNum--;
			}
		}
		
		// 敵オブジェクトのソート
		if( GameResData.questBattleData[mBattleId].sortType == 0) {
			// 高さ順
			for( int i=0; i<mSetEnemyNum; i++ ){
				// Height sort: each enemy starts at z 3 and gains 1.5 for every other enemy whose
				// y plus 100 times gauge size is lower; on a tie, only the lower index gains. Two
				// enemies with equal values give slot 0 z 4.5 and slot 1 z 3; three distinct
				// heights give 3, 4.5 and 6 from lowest to highest.
				Vector3 basePos = gobjEnemy[i].transform.localPosition;
				basePos.z = 3f;
				gobjEnemy[i].transform.localPosition = basePos;
				
				int baseSize = 100 * GameResData.enemy[i].gsize;
				for(int j=0; j<mSetEnemyNum; j++) {
					if( i == j ) continue;
					
					Vector3 checkPos = gobjEnemy[j].transform.localPosition;
					int checkSize = 100 * GameResData.enemy[j].gsize;
					
					if( basePos.y+baseSize > checkPos.y+checkSize) {
						// 手前に表示
						basePos.z += 1.5f;
					}
					if( basePos.y+baseSize == checkPos.y+checkSize ) {
						// 優先度が小さい方を手前に
						if( i < j ) {
							basePos.z += 1.5f;
						}
					}
				
					gobjEnemy[i].transform.localPosition = basePos;
				}
			}
		}else {
			// ソートパターン 1 : Z軸並び
			float z = 2f;
			// Any sort type other than 0 orders by slot: z runs 2, 3.5, 5 and so on, rising 1.5
			// per index.
			for( int i=0; i<mSetEnemyNum; i++ ){
				Vector3 pos = gobjEnemy[i].transform.localPosition;
				pos.z = z;
				gobjEnemy[i].transform.localPosition = pos;
				z += 1.5f;
			}
		}
		
		// 未使用オブジェクトのオフ
		for( int i=mSetEnemyNum; i<6; i++ ){
			// Slots past the count are hidden together with their parents, so leftovers from a
			// larger earlier battle do not show.
			gobjEnemy[i].SetActive(false);
			gobjEnemy[i].transform.parent.gameObject.SetActive(false);
		}
		
		// The end flags are cleared before GameStart, so Update starts checking the new battle.
		mIsEnd = false;
		mIsEndFast = false;
		
		// ゲーム処理開始
		GameStart();
	}
	
	// === 再開 ===
	public void SetResumeContinue () {
		// Each used enemy receives the whole slot array so its resume operations can refer to the
		// other slots.
		for( int i=0; i<mSetEnemyNum; i++ ){
			gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_ResumeContinue(gobjEnemy);
		}
	}
	
	/// <summary>
	/// Runs premium skill reactions on every used enemy, then restarts the battle controller so any
	/// queued actions run.
	/// </summary>
	public void CheckPremiumSkillOp(int masterId) {
		for( int i=0; i<mSetEnemyNum; i++ ){
			gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_PremiumSkill(masterId);
		}
		BattleCommon.StartBattleController();
	}
	
	/// <summary>
	/// Same pattern as CheckPremiumSkillOp, for job skills, with the playing object passed along.
	/// </summary>
	public void CheckJobSkillOp(int skillId, GameObject playObject) {
		for( int i=0; i<mSetEnemyNum; i++ ){
			gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_JobSkill(skillId, playObject);
		}
		BattleCommon.StartBattleController();
	}
	
	
	/** 
	 * 敵１体を初期化する
	 */
	public void InitCharacterOne( int id, GameResData.QuestMonsterParam enemyData, bool isMoph) {
		
		// GameResData.enemy[id] is written in place, so every field set below is shared with the
		// rest of the battle code for this slot.
		GameResData.CharaStatus enemy = GameResData.enemy[id];
		
		enemy.jobId 		= enemyData.grapId;
		enemy.name 			= enemyData.name;
		enemy.hp			= enemyData.hp;
		enemy.maxHp 		= enemyData.maxHp;
		enemy.scale			= enemyData.scale;
		// A zero scale from master data is treated as 1.
		if( enemy.scale == 0f ) enemy.scale = 1f;
		
		// EXA
		if( GameResData.questData.isExa && !GameResData.exaData.isFever ) {
			// In EXA outside fever, the size from the EXA monster list replaces the master scale,
			// including the zero fallback.
			enemy.scale		= GameResData.exaData.monsterList[id].size;
		}
		
		enemy.masterId		= enemyData.masterId;
		enemy.atk			= enemyData.atk;
		enemy.damageType 	= (Define.eDamageType)enemyData.damage_type;
		enemy.def			= enemyData.def;
		enemy.defRate		= enemyData.def_rate;
		enemy.mdef			= enemyData.mdef;
		enemy.mdefRate		= enemyData.mdef_rate;
		enemy.kind			= enemyData.kind;
		enemy.gsize			= enemyData.gsize;	// ゲージのサイズ
		enemy.csize			= enemyData.csize;  // 当たり判定のサイズ
		enemy.actOfs		= 1;
		enemy.actInterval	= enemyData.atk_interval;
		enemy.attackArea	= enemyData.atk_kind;
		enemy.attackCharge	= 0;
		enemy.atkGid		= enemyData.atk_grpId;
		// ドロップ情報
		enemy.dropData.gil	= enemyData.gil;
		enemy.dropData.exp	= enemyData.exp;
		// 追加情報
		enemy.actParam0		= enemyData.actParam0;
		enemy.actParam1		= enemyData.actParam1;
		enemy.actParam2		= enemyData.actParam2;
		enemy.addOperation	= enemyData.addOperation;
		// 呼び出しパターンのカウント
		enemy.invocCount = enemyData.actParam1;
		// xy座標の描画位置補正値
		enemy.dispOfsY		= enemyData.dispOfsY;
		// アビリティオフセット
		enemy.abiOfs 		= enemyData.abi_ofs;
		
		// ダメージ限界値
		enemy.damageLimit	= 99999;
		
		// 与ダメージ補正値
		enemy.attackAddition = enemyData.atkAddition;
		
		// ドロップアイテム
		GameResData.DropData dropData = GameResData.questBattleData[mBattleId].dropData[id];
		
		// 落ちる素材
		enemy.dropData.element	= (Define.eElement)enemyData.elementId;
		enemy.dropData.elementNum	= enemyData.elementNum;
		
		// ドロップアイテム
		enemy.dropData.drop			= dropData.drop;
		// Drop items come from the battle's per-slot drop table, while materials above come from
		// the monster entry.
		enemy.dropData.itemId		= dropData.itemId;
		enemy.dropData.itemType		= dropData.itemType;
		enemy.dropData.itemName		= dropData.itemName;
		enemy.dropData.itemNum		= dropData.itemNum;
		
		// 動作の初期化
		if( GameResData.questData.isResume && !isMoph ) {
			// On a resume that is not a morph, the saved operation list and work object are reused
			// as they are, keeping their progress.
			enemy.operationData	= QuestResData.resumeBattle.operationDataList[id];
			enemy.operationWork	= QuestResData.resumeBattle.operationEnemyWork[id];
		}else{
			// Otherwise fresh objects are stored in the resume record first and then referenced,
			// so the enemy and the record share them and later saves see any progress.
			QuestResData.resumeBattle.operationDataList[id]	= new System.Collections.Generic.List< GameResData.CharaOperation >();
			enemy.operationData = QuestResData.resumeBattle.operationDataList[id];
			QuestResData.resumeBattle.operationEnemyWork[id] = new GameResData.EnemyOperationWork();
			enemy.operationWork = QuestResData.resumeBattle.operationEnemyWork[id];
			
			enemy.operationData.Clear();
			
			if( enemy.addOperation != null ){
				// addOperation is a comma list of operation master ids. Empty entries are skipped,
				// so "12,,15," yields ids 12 and 15, while a non-numeric entry makes int.Parse
				// throw.
				string[] opStr = enemy.addOperation.Split(',');
				for( int j=0; j<opStr.GetLength(0); j++ ){
					if( opStr[j] == string.Empty ) continue;
					
					int opId = int.Parse(opStr[j]);
					m_unit_monster_operation opData = MasterData.UnitMonsterOperationData[opId];
					// Each operation starts with its full use count, no plays, empty lock, unlock
					// and override id lists, and resumeActive false.
					GameResData.CharaOperation opt = new GameResData.CharaOperation();
					opt.masterId	= opData.Id;
					opt.inId		= (Define.eCharaOpIn)opData.InId;
					opt.inScript	= opData.InScript;
					opt.inData		= new GameResData.OperationDataIn();
					opt.outId		= (Define.eCharaOpOut)opData.OutId;
					opt.outScript	= opData.OutScript;
					opt.outData		= new GameResData.OperationDataOut();
					opt.validNum	= opData.PlayNum;
					opt.validNumMax	= opt.validNum;
					opt.playCount	= 0;
					opt.lockScript			= opData.LockOp;
					opt.lockOpIdList    	= new System.Collections.Generic.List<int>();
					opt.unlockScript		= opData.UnlockOp;
					opt.unlockOpIdList		= new System.Collections.Generic.List<int>();
					opt.overrideScript		= opData.OverrideOp;
					opt.overrideOpIdList	= new System.Collections.Generic.List<int>();
					opt.continueLock		= opData.ContinueLock;
					
					opt.resumeActive = false;
					
					enemy.operationData.Add(opt);
				}
			}
		}
		
		// 動作がある場合はゲージアビリティと行動パターンを無効にする
		if( enemy.operationData.Count > 0 ) {
			enemyData.abi_id = -1;
			enemyData.actParam0 = enemyData.actParam1 = enemyData.actParam2 = 0;
		}
		
		int index;
		
		// 属性攻撃
		for( index = 0; index < 8; index++ ) {
			// All eight attribute slots are cleared first, so the parsing below only needs to set
			// non-zero values; data numbers 1 to 8 map to slots 0 to 7.
			enemy.atkAttribute[index] 		= 0;
			enemy.resistAttribute[index] 	= 0;
			enemy.weakAttribute[index] 		= 0;
			enemy.attrPriority[index] 		= 0;
		}
		enemy.nonAttributeResist = 0;
		
		// 耐性とかかばうとかの初期化
		enemy.protectData = string.Empty;
		// Resist data has two forms, chosen by whether it contains '['.
		int baseEffect = 20;
		if( enemyData.resistData != string.Empty && enemyData.resistData != null ) {
			string targetStr = enemyData.resistData;
			int offset = targetStr.IndexOf("[");
			
			// 抵抗値が指定無し
			if( offset == -1 ) {
				// 配列注意
				foreach( string rNum in enemyData.resistData.Split(',') ) {
					// Plain list form: each attribute number gets the fixed value 20; 0 is skipped
					// and 20 targets the non-attribute resist. "3,20" sets resistAttribute[2] and
					// nonAttributeResist to 20.
					int num = int.Parse(rNum);
					if( num == 0 ) continue;
			
					if( num == 20 ) {
						enemy.nonAttributeResist = baseEffect;
					}else {
						enemy.resistAttribute[num-1] = baseEffect;
					}
				}
			}else {
				// Pair form: brackets are stripped and the values read as id,rate pairs.
				// "[3,50],[20,30]" becomes "3,50,20,30", setting resistAttribute[2] to 50 and
				// nonAttributeResist to 30; a trailing id without a rate is skipped.
				targetStr = targetStr.Replace("[", string.Empty);
				targetStr = targetStr.Replace("]", string.Empty);
				
				// 配列注意
				string[] list = targetStr.Split(',');
				for( int j=0; j<list.Length; j+=2 ) {
					int num = int.Parse(list[j]);
					if( num == 0 ) continue;
			
					if( num == 20 ) {
						if( list.Length <= j+1 ) continue;
						enemy.nonAttributeResist = int.Parse(list[j+1]);
					}else {
						if( list.Length <= j+1 ) continue;
						int resistRate = int.Parse(list[j+1]);
						enemy.resistAttribute[num-1] = resistRate;
					}
				}
			}
		}
		//	弱点属性
		if( enemyData.weakData != string.Empty && enemyData.weakData != null ) {
			// 配列注意
			foreach( string rWrn in enemyData.weakData.Split(',') ) {
				// Each positive number n marks weakAttribute[n-1]; 0 and negative numbers are
				// skipped, the same as for priorities below.
				int num = int.Parse(rWrn);
				if( num <= 0 ) continue;
				enemy.weakAttribute[num-1] = 1;
				Utility.Log("weak : "+num);
			}
		}
		// 属性優先度
		if( enemyData.attrPriority != string.Empty && enemyData.attrPriority != null ) {
			// 配列注意
			foreach( string rPri in enemyData.attrPriority.Split(',') ) {
				int num = int.Parse(rPri);
				if( num <= 0 ) continue;
				enemy.attrPriority[num-1] = 1;
			}
		}
		// かばう系
		enemy.protectData = enemyData.protectData;
		
		// Defaults before the flags: not flying, debuffs removable, death animation on, ratio
		// damage allowed, no attack timing, no break reflection.
		enemy.isFly				= false;
		enemy.isDebuffCut		= false;
		enemy.isDeath			= true;
		enemy.isRatioDamage		= true;
		enemy.atkTimingParam	= 0;
		enemy.breakReflection	= 0;
		
		if( enemyData.addParam != string.Empty && enemyData.addParam != null ){
			string[] addParam = enemyData.addParam.Split(',');
			
			for( int i=0; i<addParam.Length; i++ ){
				// addParam is a comma list of flag codes; codes not listed below are ignored, and
				// if several timing codes appear the last one wins.
				int paramData  = int.Parse(addParam[i]);
				// 飛行
				if( paramData == 1 ) {
					enemy.isFly = true;
				}
				// デバフ解除無効
				if( paramData == 2 ) {
					enemy.isDebuffCut = true;
				}
				// 死にアニメ無し
				if( paramData == 3 ) {
					enemy.isDeath = false;
				}
				// 比率ダメージ無効
				if( paramData == 4 ) {
					enemy.isRatioDamage = false;
				}
				// 攻撃順
				// フロントがやられていたら、ミドル、バックに攻撃
				if( paramData == 100 ) {
					enemy.atkTimingParam = 100;
				}
				// ミドルがやられていたら、バック
				if( paramData == 101 ) {
					enemy.atkTimingParam = 101;
				}
				// フロントがやられていたら、ミドル
				if( paramData == 102 ) {
					enemy.atkTimingParam = 102;
				}
				// フロントがやられていたらアビリティ
				if( paramData == 103 ) {
					enemy.atkTimingParam = 103;
				}
				
				// 火耐性貫通
				if( paramData == 500 ) {
					// Code 500 overwrites the value with 1111, while 501 to 504 add 1, 10, 100 and
					// 1000. "501,503" gives 101, and a 500 after them replaces the sum.
					enemy.breakReflection = 1111;
				}
				if( paramData == 501 ) {
					enemy.breakReflection += 1;
				}
				if( paramData == 502 ) {
					enemy.breakReflection += 10;
				}
				if( paramData == 503 ) {
					enemy.breakReflection += 100;
				}
				if( paramData == 504 ) {
					enemy.breakReflection += 1000;
				}
				
			}
		}
		// Kind 1 flips the ratio damage setting and turns off the death animation: without flag 4
		// ratio damage ends false, with flag 4 it ends true.
		if( enemy.kind == 1 ) {
			if( !enemy.isRatioDamage ) {
				enemy.isRatioDamage = true;
			}else {
				enemy.isRatioDamage = false;
			}
			enemy.isDeath = false;
		}
		
		// 動作カウント
		enemy.actCount	= 0;
		
		// ゲージアビリティ
		// 動作系がある場合はゲージアビリティを無効にする
		enemy.abilityData	= null;
		// abilityData was cleared just above, so when the list has entries a new four-slot array
		// is built with only slot 0 filled; with an empty list the enemy keeps no gauge ability.
		if( enemyData.abi_id == -1 ){
			enemy.abilityData = null;
		}else{
			if( GameResData.abilityDataList != null && GameResData.abilityDataList.Count > 0 ){
				if( enemy.abilityData == null ){
					enemy.abilityData = new GameResData.CharaAbilityData[ 4 ];
					enemy.abilityData[ 0 ] = new GameResData.CharaAbilityData();
				}
				
				// アビリティID
				int abilityId = enemyData.abi_id;
				enemy.abilityData[ 0 ].isSet	= true;
				enemy.abilityData[ 0 ].isReady	= false;
				enemy.abilityData[ 0 ].data	= GameResData.abilityDataList[ abilityId ].Clone();
				
				// ゲージカウンターの開始値
				enemy.abilityCnt[ 0 ] = enemyData.abi_turn;
				// 行動パターンが「待機」だった場合はゲージアビリティの初期値を1
				if( enemy.actParam0 == 2 ){
					enemy.abilityCnt[ 0 ] = 1;
				}
				
				int turn = enemyData.abi_turn;
				enemy.abilityData[0].data.invocCount = turn;
				// Pattern 7 adds a second ability in slot 1, taken from the list entry at
				// actParam1; its counter starts at abi_turn and its invocCount is actParam2.
				if( enemy.actParam0 == 7 ) {
					enemy.abilityData[1] = new GameResData.CharaAbilityData();
					enemy.abilityData[1].isSet	= true;
					enemy.abilityData[1].isReady	= false;
					enemy.abilityData[1].data	= GameResData.abilityDataList[ enemyData.actParam1 ].Clone();
					enemy.abilityCnt[1] 			= enemyData.abi_turn;
					enemy.abilityData[1].data.invocCount = enemyData.actParam2;
				}
			}
			
			// An ability id of 0 with a zero starting counter leaves no gauge ability.
			if( enemyData.abi_id == 0 && enemy.abilityCnt[ 0 ] == 0 ){
				enemy.abilityData = null;
			}
		}
		
		// 再開
		if( GameResData.questData.isResume ) {
			// On resume the saved HP, act count and invoke count overwrite the master values. The
			// saved charge goes to the ability slot that was playing, and a zero charge drops the
			// gauge ability.
			enemy.hp = QuestResData.resumeBattle.monsterHp[id];
			enemy.maxHp = QuestResData.resumeBattle.monsterHpMax[id];
			enemy.actCount = QuestResData.resumeBattle.monsterActCnt[id];
			
			int chargeId = QuestResData.resumeBattle.monsterPlayAbilityId[id];
			enemy.abilityCnt[chargeId] = QuestResData.resumeBattle.monsterAbilityCharge[id];
			
			if( enemy.abilityCnt[chargeId] == 0 ) enemy.abilityData = null;
			
			enemy.invocCount = QuestResData.resumeBattle.monsterInvocCnt[id];
		}else {
			// A new battle starts from ability slot 0.
			QuestResData.resumeBattle.monsterPlayAbilityId[id] = 0;
		}
		
		Vector3 initPosition = new Vector3(0,0,0);
		// Resume and morph reuse a saved operation position when one is flagged; otherwise the
		// position table entry for this slot is used and written back, so a later resume finds it.
		if( GameResData.questData.isResume || isMoph ){
			if( QuestResData.resumeBattle.monsterUseOpPosition[id] ){
				initPosition = QuestResData.resumeBattle.monsterPosition[id];
			} else {
				int posId = GameResData.questBattleData[mBattleId].positionId[id];
				initPosition.x = GameResData.enemyPosData[posId].x;
				initPosition.y = GameResData.enemyPosData[posId].y;
				initPosition.z = 0f;
				
				QuestResData.resumeBattle.monsterPosition[id] = initPosition;
			}
		} else {
			int posId = GameResData.questBattleData[mBattleId].positionId[id];
			initPosition.x = GameResData.enemyPosData[posId].x;
			initPosition.y = GameResData.enemyPosData[posId].y;
			initPosition.z = 0f;
			
			QuestResData.resumeBattle.monsterPosition[id] = initPosition;
		}{
			GameObject hugePlate = null;
			// Only slot 0 in EXA quests gets the huge plate; other slots pass null.
			if( id == 0 && GameResData.questData.isExa ) {
				hugePlate = gobjHugePlate;
			}
			
			// テクスチャの設定
			gobjEnemy[id].GetComponent< Enemy >().Initialize(id, enemy.jobId, initPosition, enemy, enemyData.gsize, hugePlate, isMoph);
			
			if( GameResData.questData.isResume || isMoph ) {
				if( QuestResData.resumeBattle.monsterUseOpScale[id] ){
					gobjEnemy[id].GetComponent< Enemy >().SetScaleUpdate();
				}
			}
			
			// 再開の場合
			if( GameResData.questData.isResume ) {
				// Up to six saved debuff icons are restored, skipping empty entries. Element types
				// and Fly go through SetWeakElementInit with the matching attribute (Fly uses
				// max), poison and darkness use their own resume setters, and every other type,
				// listed or not, goes through SetParamDownResume.
				for( int d = 0, dCnt = 6; d<dCnt; d++ ) {
					if( !QuestResData.resumeBattle.monsterDebuffData[id][d].isSet ) continue;
					EnemyDebuffIcon.IconData iconData = QuestResData.resumeBattle.monsterDebuffData[id][d];
					
					switch( iconData.type ) {
					case EnemyDebuffIcon.eType.Thunder:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.thunder, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Ice:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.ice, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Earth:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.earth, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Fire:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.fire, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Dark:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.dark, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Saint:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.saint, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.Poison:
						gobjEnemy[id].GetComponent< Enemy >().SetPoisonBuffResume(iconData.turn, iconData.param0, iconData.param1, false, false);
						break;
					case EnemyDebuffIcon.eType.Darkness:
						gobjEnemy[id].GetComponent< Enemy >().SetDarknessBuffResume(iconData.turn, iconData.param0, false);
						break;
					case EnemyDebuffIcon.eType.Fly:
						gobjEnemy[id].GetComponent< Enemy >().SetWeakElementInit(Define.eCharaAttr.max, 1, 1, iconData.turn, true);
						break;
					case EnemyDebuffIcon.eType.AtkUp:
					case EnemyDebuffIcon.eType.MgcUp:
					case EnemyDebuffIcon.eType.DefUp:
					case EnemyDebuffIcon.eType.MdefUp:
					case EnemyDebuffIcon.eType.AtkDown:
					case EnemyDebuffIcon.eType.DefErase:
						gobjEnemy[id].GetComponent<Enemy>().SetParamDownResume(
							iconData.type, iconData.turn, iconData.count, iconData.param0, iconData.param1);
						break;
					default:
						gobjEnemy[id].GetComponent<Enemy>().SetParamDownResume(
							iconData.type, iconData.turn, iconData.count, iconData.param0, iconData.param1);
						break;
					}
					// Extension state and the hidden weak-element display are applied after each
					// restored icon, whatever its type.
					gobjEnemy[id].GetComponent<Enemy>().SetExtension(iconData.type, iconData.isExtension);
					gobjEnemy[id].GetComponent<Enemy>().SetHideWeakElement();
				}
			}
			// The gauge count and vertical display offset are set for every slot, resumed or not.
			gobjEnemy[id].GetComponent< Enemy >().SetInitGaugeCount();
			gobjEnemy[id].GetComponent<Enemy>().SetOptOfsY(enemyData.dispOfsY);
			
			// [進化]召喚モンスター以外は非表示
			if( isMoph ) {
				// A morph shows its gauge at once; other slots stay hidden until GameStart
				// activates them.
				gobjEnemy[id].GetComponent< Enemy >().SetGaugeActive(true);
			}else {
				gobjEnemy[id].SetActive(false);
			}
		}
	}
	
	/**
	 * エネミー初期化終了フラグ取得
	 * @brief 親カメラの描画を終了させるために、初期化待ち
	 */
	public bool IsInitializeEnd() {
		// True only when every used slot reports its own setup done, so a battle with no enemies
		// counts as done.
		for( int i=0; i<mSetEnemyNum; i++ ){
			if( !gobjEnemy[i].GetComponent< Enemy >().IsInitializeEnd() ) {
				return false;
			}
		}
		return true;
	}
	
	/** 
	 * ゲーム状態を開始状態にする
	 */
	public void GameStart() {
		// 使用オブジェクトのオン
		for( int i=0; i<mSetEnemyNum; i++ ){
			// Activates the slots that InitCharacterOne hid and plays their entry without the flag
			// that SetEnemyInOut passes.
			gobjEnemy[i].SetActive(true);
			gobjEnemy[i].GetComponent<Enemy>().SetIn(false);
			
			// [マルチ]ゲーム開始時に実行しない
			if( !GameResData.questData.isMulti && QuestResData.battleTurn <= 1 ){
				// Battle-start operations run here only in single play on turn 1 or earlier;
				// SetBattleStartOperation also runs them and handles the multiplayer sync.
				gobjEnemy[i].GetComponent<Enemy>().UpdateOperation_BattleStart();
			}
		}
	}
	
	// 敵を退場する
	public void SetOutAll() {
		// Each used slot is re-activated so that hidden ones can also play the exit; the target
		// lock is released afterwards.
		for( int i=0; i<mSetEnemyNum; i++ ){
			gobjEnemy[i].SetActive(true);
			gobjEnemy[i].GetComponent<Enemy>().SetOut();
		}
		gobjTargetLock.GetComponent<TargetLock>().OutTarget();
	}
	
	/// <summary>
	/// バトル開始時の動作を行う.テンションバーが使用できるようになったタイミングで呼ぶこと.
	/// </summary>
	public void BattleStartOperation(){
		
		// Runs battle-start operations for every used enemy, with no turn check and no sync.
		for( int i = 0 ; i < mSetEnemyNum ; ++i ){
			gobjEnemy[ i ].GetComponent< Enemy >().UpdateOperation_BattleStart();
		}
	}
	
	/// <summary>
	/// バトル開始時の動作を行う.テンションバーが使用できるようになったタイミングで呼ぶこと.
	/// </summary>
	public bool SetBattleStartOperation(){
		
		// 0ターン目の動作中かどうか
		bool isEntry = false;
		// isEntry records, on turn 1 or earlier only, whether any enemy started a battle-start
		// operation; the method returns true whatever the result.
		if( QuestResData.battleTurn <= 1 ){
			for( int i = 0 ; i < mSetEnemyNum ; ++i ) {
				// [マルチ] 動作があるかどうか
				bool isActive = gobjEnemy[ i ].GetComponent< Enemy >().UpdateOperation_BattleStart();
				if( isActive ){
					isEntry = true;
				}
			}
		}
		// [マルチ] ターン終了時は同期を行う
		if( GameResData.questData.isMulti ) {
			var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			// In multiplayer, a found operation queues a one-second multiNext step and a queue
			// entry for slot 0 before the controller starts; with none, the local client ends its
			// phase.
			if( isEntry ) {
				BattleCommon.EntryBattleController(null, null, BattleController.ActionType.multiNext, 1f);
				
				mpManager.AddQueueEnemy(mpManager.myPlayerID, 0);
				// バトル開始
				BattleCommon.StartBattleController();
				Utility.Log("Entry SetBattleStartOperation");
			}else {
				int pId = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
				
				mpManager.ClearActiveClient();
				mpManager.SetPhaseEnd(pId);
			}
		}
		return true;
	}
	
	// [EXA]動作条件Ｆを実行する
	public void SetEnemyInOut(bool isIn) {
		// true activates and enters every used slot with the in flag; false only plays the exit
		// and leaves the objects active.
		if( isIn ) {
			for( int i=0; i<mSetEnemyNum; i++ ){
				gobjEnemy[i].SetActive(true);
				gobjEnemy[i].GetComponent<Enemy>().SetIn(true);
			}
		}else {
			for( int i=0; i<mSetEnemyNum; i++ ){
				gobjEnemy[i].GetComponent<Enemy>().SetOut();
			}
		}
	}
	
	/** 
	 * ゲーム状態の遷移
	 */
	void Update() {
		// Nothing runs until the first setup is done, nor while no enemy is placed.
		if( !mIsInitialize ) return;
		if( mSetEnemyNum == 0 ) return;
		
		mIsDeadSe = false;
		
		// === ゲームオーバー判定 ===
		// 生存チェック
		if( !mIsEndFast ){
			// Game over means that no used enemy is live or waiting to revive; the first such
			// enemy found stops the scan.
			bool isGameOver = true;
			for( int i = 0 ; i < mSetEnemyNum ; ++i ){
				if( gobjEnemy[ i ].GetComponent< Enemy >().IsLiveFastAndDeadRevival() ){
					isGameOver = false;
					break;
				}
			}
			mIsEndFast = isGameOver;
			// On this change the puzzle collider is disabled, QuestMain is told, and attack
			// objects on all active slots are destroyed; since mIsEndFast then stays set, this
			// happens once per battle.
			if( mIsEndFast ){
				// パズル関連オブジェクトの解放
				if( gobjAttrChara != null ) {
					gobjAttrChara.GetComponent<AttrCharaController>().SetBoxColliderEnable(false);
				}
				if( gobjQuestMain != null ) {
					gobjQuestMain.GetComponent<QuestMain>().SetEndFast();
				}
				
				// キャラとエネミーの攻撃オブジェクトを強制削除
				foreach( GameObject enemy in gobjEnemy ){
					if( !enemy.activeSelf ){
						continue;
					}
					enemy.GetComponentInChildren<Enemy>().AttackDestroy();
				}
				Utility.Log("Enemy EndFast");
			}
		}
		
		// １周目の時に、mIsEnd = trueなので、帰す。
		if( mIsEnd ) return;
		
		// 終了チェック
		bool isEnd = false;
		// isEnd here means some enemy is still running, so mIsEnd becomes true only when every
		// used enemy reports IsEnd.
		for( int i = 0 ; i < mSetEnemyNum ; ++i ){
			if( !gobjEnemy[ i ].GetComponent< Enemy >().IsEnd() ) {
				isEnd = true;
				break;
			}
		}
		mIsEnd = !isEnd;
		
		if( mIsEnd ) {
			Utility.Log("Enemy End");
		}
	}
	
	/// <summary>
	/// 生存しているか行動終了していない敵がいるか
	/// </summary>
	/// <returns><c>true</c> if this instance is live fast or not end action; otherwise, <c>false</c>.</returns>
	public bool IsLiveFastOrNotEndAction(){
		// True as soon as one used enemy is live or still acting.
		for( int i = 0 ; i < mSetEnemyNum ; ++i ){
			if( gobjEnemy[ i ].GetComponent< Enemy >().IsLiveFastOrNotEndAction() ){
				return true;
			}
		}
		
		return false;
	}
	
	// 敵の行動遷移
	public void TurnStateUpdate() {
		
		// Dead enemies are skipped, so only living ones advance their turn state.
		for( int i=0; i<mSetEnemyNum; i++ ){
			if( !gobjEnemy[i].GetComponent< Enemy >().mIsLive ) continue;
			gobjEnemy[i].GetComponent< Enemy >().TurnStateUpdate();
		}
	}
	
	public void TurnEndUpdate() {
		// No revivals happen once all enemies are counted as defeated.
		if( mIsEndFast ) return;
		
		bool messageFlag = false;
		int msgId = -1;
		
		bool[] isRevival 					= new bool[mSetEnemyNum];
		GameResData.RevivalArg[] revivalArg	= new GameResData.RevivalArg[mSetEnemyNum];
		
		// 追加条件
		for( int i=0; i<mSetEnemyNum; i++ ){
			isRevival[i] = false;
			revivalArg[i] = new GameResData.RevivalArg();
			
			// ターン終了動作
			if( gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() ) {
				// 行動パターン「◆◆◆◆」
				isRevival[i] = gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_AddRevival(gobjEnemy, revivalArg[i]);
			}
			// 行動パターン「デス･サレンダー身代わり」
			if( !gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() && !gobjEnemy[i].GetComponent< Enemy >().mIsLive ) {
				// A dead enemy without operations counts invocCount down under patterns 5 and 6;
				// reaching 0 revives it with message 1, and pattern 6 is then set to 0 so it does
				// not count again.
				if( GameResData.enemy[i].actParam0 == 5 || GameResData.enemy[i].actParam0 == 6 ) {
					GameResData.enemy[i].invocCount--;
					
					if( GameResData.enemy[i].invocCount == 0 ) {
						// 行動パターン「サレンダー身代わり」なら、パターン解除
						if( GameResData.enemy[i].actParam0 == 6 ) GameResData.enemy[i].actParam0 = 0;
						
						isRevival[i] = true;
						msgId = 1;
					}
				}
			}
			
			// Message choice: the first operation revival's messageId is kept, but a later
			// countdown revival writes 1 over it. If slot 0 revives by operation with id 7 and
			// slot 1 by countdown, the result is 1; in the reverse order the 1 set by slot 0
			// stays.
			if( isRevival[i] ) {
				messageFlag = true;
				if( msgId == -1 ) {
					msgId = revivalArg[i].messageId;
				}
			}
		}
		
		// 敵の蘇生
		for( int i=0; i<mSetEnemyNum; i++ ){
			// Revivals are applied in a second pass, so every decision above sees the state before
			// any enemy comes back; act counts restart at 0.
			if( !isRevival[i] ) continue;
			
			gobjEnemy[i].GetComponent< Enemy >().SetRevival(revivalArg[i]);
			GameResData.enemy[i].actCount = 0;
		}
		
		if( messageFlag ) {
			BattleMsg.SetMsg(msgId);
			
			// About one second of gauge-add wait, which IsAddingWait consumes at 60 units per
			// second.
			mAddingCnt = 60f;
		}
	}
	
	/// <summary>
	/// ターン終了時の動作をチェックする.
	/// </summary>
	public void TurnEndOperation() {
		// ターン終了動作
		bool isActive = false;
		// Every used enemy runs its turn-end operations; isActive notes whether any of them did.
		for( int i=0; i<mSetEnemyNum; i++ ){
			bool ret = gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_TurnEnd(gobjEnemy);
			if( ret ) isActive = true;
		}
		
		// [マルチ] ターン終了時は同期を行う
		if( GameResData.questData.isMulti ) {
			var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			int pId = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			// In multiplayer an active turn end queues a multiNext step; otherwise the player HP
			// and monster HP are sent as the action result and the phase ends. The controller is
			// started in both cases and in single play.
			if( isActive ) {
				BattleCommon.EntryBattleController(null, null, BattleController.ActionType.multiNext, 1f);
				
				mpManager.AddQueueEnemy(pId, 0);
				Utility.Log("Entry SetBattleEnd");
			}else {
				mpManager.SetActionResult( HpController.GetNowHp(), HpController.GetMonsterHp() );
				mpManager.ClearActiveClient();
				mpManager.SetPhaseEnd(pId);
			}
		}
		
		BattleCommon.StartBattleController();
		
	}
	
	/// <summary>
	/// 他の敵が攻撃された(回数制限アリ)
	/// </summary>
	/// <param name="id">identifier.</param>
	public void UpdateOperationElsMonster( int id ){
		// Every other used enemy reacts to slot id being hit; the returned flag is not used here.
		for( int i = 0 ; i < mSetEnemyNum ; ++i ){
			if( i == id ){
				continue;
			}
			
			// 動作があるかどうか
			bool updateOperation = gobjEnemy[ i ].GetComponent< Enemy >().UpdateOperation_DamageFast_ElsMonster(gobjEnemy, id);
		}
	}
	
	/// <summary>
	/// 他の敵が死亡したとき
	/// </summary>
	/// <param name="id">identifier.</param>
	public void UpdateOperationElsMonsterDead( int id ){
		
		// ターン終了動作
		bool isActive = false;
		// Other enemies react to slot id dying; in multiplayer an operation only adds a queue
		// entry for slot 0, with no multiNext step and no controller start.
		for( int i=0; i<mSetEnemyNum; i++ ){
			if( i == id ) continue;
			
			bool ret = gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_EnemyDead(gobjEnemy);
			if( ret ) isActive = true;
		}
		
		// [マルチ] ターン終了時は同期を行う
		if( GameResData.questData.isMulti ) {
			var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			int pId = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			if( isActive ) {
				mpManager.AddQueueEnemy(pId, 0);
				Utility.Log("Entry UpdateOperationElsMonsterDead");
			}
		}
	}
	
	// [再開]再開ターン終了
	public void ResumeContinueOperation() {
		// Runs turn-end operations without any sync, then starts the controller.
		for( int i=0; i<mSetEnemyNum; i++ ){
			gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_TurnEnd(gobjEnemy);
		}
		
		BattleCommon.StartBattleController();
	}
	
	/// <summary>
	/// ゲージ追加演出の待ちを行うかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is adding wait; otherwise, <c>false</c>.</returns>
	public bool IsAddingWait(){
		// A negative count means no wait. Otherwise 60 units are removed per second, so 60 stays
		// true for about 60 calls at 60 frames per second. Falling below zero clamps to 0 and ends
		// the wait; since 0 is not negative, a resting call subtracts, clamps and returns false.
		if( mAddingCnt < 0.0f ){
			return false;
		}
		
		mAddingCnt -= Time.deltaTime * 60.0f;
		if( mAddingCnt < 0.0f ){
			mAddingCnt = 0.0f;
			return false;
		}
		
		return true;
	}
	
	// 死亡後に蘇生待ちの敵がいるか
	public bool IsDeadRevival() {
		for( int i=0; i<mSetEnemyNum; i++ ){
			if( gobjEnemy[i].GetComponent< Enemy >().IsDeadRevival() ) {
				return true;
			}
		}
		return false;
	}
	
	public void SetDeadRevivalEnd() {
		gobjBattleController.GetComponent< BattleController >().ResetDeadRevialEnd();
	}
	
	/// <summary>
	/// バトルステータスを次へ.
	/// </summary>
	public void SetBattleNextStatus(){
		// Puts the battle controller into the enemy-wait status and restarts it.
		gobjBattleController.GetComponent< BattleController >().SetWaitStatus( BattleController.ActionNext.enemyWait );
		BattleCommon.StartBattleController();
	}
	
	public void SetBattleStart() {
		bool isRet = false;
		// Turn-start operations for every used enemy, followed by the same multiplayer sync
		// pattern as SetBattleStartOperation.
		for( int i=0; i<mSetEnemyNum; i++ ){
			bool ret = gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_TurnStart(gobjEnemy);
			if( ret ) isRet = true;
		}
		
		// [マルチ] ターン終了時は同期を行う
		if( GameResData.questData.isMulti ) {
			var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			int pId = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			if( isRet ) {
				BattleCommon.EntryBattleController(null, null, BattleController.ActionType.multiNext, 1f);
				
				mpManager.AddQueueEnemy(pId, 0);
				BattleCommon.StartBattleController();
				Utility.Log("Entry SetBattleStart");
			}else {
				mpManager.ClearActiveClient();
				mpManager.SetPhaseEnd(pId);
			}
		}
	}
	
	// 行動ゲージターンを加算する
	public void AddTurn() {
		// Every used enemy not under Stop advances its gauge turn, also in EXA, before the EXA
		// return below.
		for( int i=0; i<mSetEnemyNum; i++ ){
			if( gobjEnemy[i].GetComponent< Enemy >().GetDebuffTurn(EnemyDebuffIcon.eType.Stop) > 0 ) continue;
				
			// ターン毎にデバフをカウントしない
			gobjEnemy[i].GetComponent< Enemy >().AddGaugeTurn();
		}
		
		// [EXA]
		if( GameResData.questData.isExa ) return;
		
		// ターン数を加算
		QuestResData.resumeBattle.monsterTurn ++;
		
		// バトルゲージの加算
		for( int i=0; i<mSetEnemyNum; i++ ){
			// Dead enemies that are not transparent, and stopped enemies, gain no charge.
			if( !gobjEnemy[i].GetComponent< Enemy >().IsLiveOrTransparency() ) continue;
			if( gobjEnemy[i].GetComponent< Enemy >().GetDebuffTurn(EnemyDebuffIcon.eType.Stop) > 0 ) continue;
			
			// バトルゲージが溜まらない敵
			if( GameResData.enemy[i].actInterval < 0 ) continue;
			
			// アクション間隔が０なら１の挙動をさせる
			if( GameResData.enemy[i].actInterval == 0 ) {
				// An interval of 0 is written back as 1 in the shared data, so it stays 1
				// afterwards; negative intervals never charge.
				GameResData.enemy[i].actInterval = 1;
			}
			
			// [CBT3.5] チャージ制限ターン
			if( GameResData.enemy[i].actParam0 == 4 ) {
				// Pattern 4 blocks charging on every actParam1-th monster turn and clears
				// actCount; with actParam1 3, turns 3, 6 and 9 give no charge.
				if( QuestResData.resumeBattle.monsterTurn % GameResData.enemy[i].actParam1 == 0 ) {
					GameResData.enemy[i].actCount = 0;
					continue;
				}
			}
			
			// スロー値を乗算
			float addActCount = 1.0f;
			// The slow state value is divided by 10 and taken off one turn's gain: a value of 5
			// gives 0.5 per turn.
			float slowRate = AbilityStateController.GetStateValue( false, Define.eAbilityEffectType.slow, 0 ) / 10f;
			GameResData.enemy[i].actCount += addActCount-slowRate;
			
			// 実際にはモンスターの攻撃ゲージカウントは上限５（この時点で１～５チャージどれかの状態）
			while ( GameResData.enemy[i].actCount >= GameResData.enemy[i].actInterval ){
				// Whole intervals turn into charges and the remainder stays: interval 2 with
				// actCount 1.5 plus 1 gives one charge and 0.5 left over.
				GameResData.enemy[i].attackCharge++;
				GameResData.enemy[i].actCount -= GameResData.enemy[i].actInterval;
			}
			// Charges are capped at 5 after the conversion.
			if( GameResData.enemy[i].attackCharge > 5 ){
				GameResData.enemy[i].attackCharge = 5;
			}
		}
	}
	
	// 連続攻撃回数を加算する
	public void AddAttackCount(int count) {
	}
	
	// すべての敵のアニメが終了したことを確認
	public bool IsEnemyAnimEnd() {
		// キャラ死亡判定
		foreach( GameObject enemy in gobjEnemy ){
			// Inactive slots, and enemies neither live nor waiting to revive, are ignored; any
			// remaining animation keeps the result false.
			if( !enemy.activeSelf ) continue;
			if( !enemy.GetComponent< Enemy >().IsLiveOrDeadRevival() ) continue;
			
			if( enemy.GetComponent< Enemy >().IsAnimPlay() ) {
				return false;
			}
		}
		return true;
	}
	
	// 敵が１体一度に死んだときはこれを有効にすること
	public void SetDead(int id, bool isInit) {
		// 死んだキャラの行動を強制OFF
		
		if( gobjBattleController == null ) return;
		
		// Outside setup, the dead enemy's charge and act count are cleared and every used enemy,
		// the dead one included, runs its enemy-dead operations; in both cases the controller then
		// restarts and checks deaths.
		if( !isInit ) {
			GameResData.enemy[id].attackCharge = 0;
			GameResData.enemy[id].actCount = 0;
			for( int i=0; i<mSetEnemyNum; i++ ){
				// ターン終了動作
				gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_EnemyDead(gobjEnemy);
			}
		}
		
		BattleCommon.StartBattleController();
		gobjBattleController.GetComponent<BattleController>().DeadCheck();
	}
	
	// すべての敵のバトルゲージの表示、非表示
	public void SetScene(bool isBattle) {
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			if( !enemy.GetComponent< Enemy >().mIsLive ) continue;
			
			// The gauge is hidden during battle scenes and shown otherwise, for live active
			// enemies only.
			enemy.GetComponent< Enemy >().SetGaugeActive(!isBattle);
		}
	}
	
	/// <summary>
	/// 攻撃可能な状態ならば攻撃を予約する
	/// </summary>
	public void SetChargeAttackPanel() {
		// [スキップ]攻撃は特殊表示だけど戦闘フローに入る
		if( GameResData.skipOpType == 2 ) return;
		
		// For each live or transparent enemy, at most one kind of reservation is made: a ready
		// gauge ability, an operation turn ability, or one normal attack per stored charge.
		for( int i=0; i<mSetEnemyNum; i++ ) {
			if( !gobjEnemy[i].GetComponent< Enemy >().IsLiveOrTransparency() ) continue;
			bool isFrontAttack = false;
			bool isFrontAbility = false;
			// Timing codes: 100 puts both attacks and abilities in front, 101 only attacks, 102
			// only abilities, and 103 abilities only while the playing ability slot is 0. Front
			// entries use the insert call instead of the entry call.
			if( GameResData.enemy[i].atkTimingParam == 100 ) {
				// フロントアタック
				isFrontAttack = true;
				// フロントアビリティ
				isFrontAbility = true;
			}else if( GameResData.enemy[i].atkTimingParam == 101 ) {
				// フロントアタック
				isFrontAttack = true;
			}else if( GameResData.enemy[i].atkTimingParam == 102 ) {
				// フロントアビリティ
				isFrontAbility = true;
			}else if( GameResData.enemy[i].atkTimingParam == 103 ) {
				// フロントアビリティ
				if( QuestResData.resumeBattle.monsterPlayAbilityId[i] == 0 ) isFrontAbility = true;
			}
			
			bool isActionEnd = false;
			if( !gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() ) {
				// ゲージ技
				if( GameResData.enemy[i].abilityData != null ) {
					int charId = QuestResData.resumeBattle.monsterPlayAbilityId[i];
					// A counter at or below 0 for the playing ability slot reserves the ability,
					// clears the charge and skips normal attacks this turn.
					if( GameResData.enemy[i].abilityCnt[charId] <= 0 ) {
						// ゲージ技予約
						if( isFrontAbility ) {
							BattleCommon.InsertBattleController(gobjEnemy[i], null, BattleController.ActionType.exAttack);
						}else {
							BattleCommon.EntryBattleController(gobjEnemy[i], null, BattleController.ActionType.exAttack);
						}
						isActionEnd = true;
						GameResData.enemy[i].attackCharge = 0;
						continue;
					}
				}
			}else {
				// 行動動作
				bool isOpAnim = gobjEnemy[i].GetComponent< Enemy >().AttackOperationTurnAbility();
				// When an operation enemy's turn ability plays, its charges are dropped and no
				// normal attacks are reserved.
				if( isOpAnim ) {
					GameResData.enemy[i].attackCharge = 0;
					isActionEnd = true;
					continue;
				}
			}
			
			// Each charge becomes one attack reservation, and in multiplayer one queue entry with
			// this slot's index, until the charge reaches 0.
			while( GameResData.enemy[i].attackCharge > 0) {
				// 通常攻撃予約
				if( isFrontAttack ) {
					BattleCommon.InsertBattleController(gobjEnemy[i], null, BattleController.ActionType.attack);
				}else {
					BattleCommon.EntryBattleController(gobjEnemy[i], null, BattleController.ActionType.attack);
				}
				if( GameResData.questData.isMulti ) {
					var mpMan = PffMultiPlay.PffmpManager.GetPffmpManager();
					mpMan.AddQueueEnemy(mpMan.myPlayerID, i);
				}
				GameResData.enemy[i].attackCharge --;
			}
			
			if( gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() ) {
				gobjEnemy[i].GetComponent< Enemy >().UpdateOperation_AttackEntry(gobjEnemy, isActionEnd);
			}
		}
		
		// In multiplayer a closing multiNext step and a slot 0 queue entry are always added and
		// the controller started, even when no enemy reserved anything.
		if( GameResData.questData.isMulti ) {
			int pId = PffMultiPlay.PffmpManager.GetPffmpManager().myPlayerID;
			var mpManager = PffMultiPlay.PffmpManager.GetPffmpManager();
			BattleCommon.EntryBattleController(null, null, BattleController.ActionType.multiNext, 1f);
			mpManager.AddQueueEnemy(mpManager.myPlayerID, 0);
			BattleCommon.StartBattleController();
		}
	}
	
	// 敵の攻撃後に生死チェックを行う
	public void AttackEndLifeCheck() {
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			enemy.GetComponentInChildren<Enemy>().AttackEndLifeCheck();
		}
	}
	
	// 敵のHPをリセットする
	public void ResetHp() {
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			enemy.GetComponentInChildren<Enemy>().ResetHp();
		}
	}
	
	/// <summary>
	/// プレイヤー側が死んだ時の処理
	/// </summary>
	public void PlayerDie(){
		// ターン数のリセット
		QuestResData.resumeBattle.monsterTurn = 0;
	}
	
	// タップされたターゲットをターゲットロックへ送る
	// タップで情報ウィンドウもだすので、モードによってオフさせたい状態になる。
	// ちょいバレてもいいやつはそのまま
	private void OnEnemyClick(int id) {
		// The default tap shows the name, the HP info and the entry animation.
		OnEnemyClick(id, true, true, true);
	}
	
	// プレイスタイルに合わせる形でのターゲットロック
	
	public void OnEnemyClick(int id, bool isName, bool isHpBar, bool isInAnim) {
		// Taps are ignored while SetLockTargetClick holds the lock.
		if( mLockTargetClick ) {
			return;
		}
		
		if( isName ) {
			MsgWindow.SetMessage( GameResData.enemy[id].name, MsgWindow.ePriority.result, true ); 
		}
		
		// SetTarget's result decides whether the tapped enemy shows its info; all other active
		// slots are hidden first, so at most one shows.
		bool isTarget = gobjTargetLock.GetComponent<TargetLock>().SetTarget(gobjEnemy[id], id, GameResData.enemy[id].gsize, isInAnim);
		if( isHpBar ) {
			for( int f=0; f<6; f++ ){
				if( !gobjEnemy[f].activeSelf ) continue;
				gobjEnemy[f].GetComponent<Enemy>().SetInfoStat(false);
			}
			gobjEnemy[id].GetComponent<Enemy>().SetInfoStat(isTarget);
		}
	}
	
	// [マルチアクション予約]ターゲットタップを不許可にする
	public void SetLockTargetClick(bool isLock) {
		mLockTargetClick = isLock;
	}
	
	// ターゲットIDを取得
	public int GetTargetLockId() {
		return gobjTargetLock.GetComponent<TargetLock>().GetTargetId();
	}
	// プレイヤーのＡＰが減少するなど、チャージエフェクトが止まるようなイベントがなければ、
	// エフェクトリセットは必要ないはず。
	public void ResetGauge(bool numOnly = false) {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			
			// && binds tighter than ||, so the gauge is reset either for a gauge-ability enemy, or
			// for an operation enemy with a turn ability; numOnly resets only the number, passing
			// -1.
			if( GameResData.enemy[i].abilityData != null ||
				gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() && gobjEnemy[i].GetComponent< Enemy >().IsTurnAbility() ) {
				if( numOnly ) {
					gobjEnemy[i].GetComponent<Enemy>().ResetTurnGaugeNum(-1);
				}else {
					gobjEnemy[i].GetComponent<Enemy>().ResetTurnGauge();
				}
			}
		}
	}
	
	// 行動情報のリセット
	public void ResetAction() {
		// All six slots are reset here, and the loop stops at the first -1.
		for( int i=0; i<6; i++ ){
			// 無きゃ落ちる>_<
			if( GameResData.questBattleData[mBattleId].enemyId[i] == -1 ) break;
			// Act data is rebuilt from the battle's monster entries rather than from resume or
			// morph data. Charge, act count and ability are cleared first, so a new four-slot
			// array is built for each gauge-ability enemy.
			int id = GameResData.questBattleData[mBattleId].enemyId[i];

			GameResData.QuestMonsterParam enemyData = GameResData.questMonsterDataList[id];
			GameResData.enemy[i].actCount = 0f;
			GameResData.enemy[i].attackCharge = 0;
			GameResData.enemy[i].abilityData = null;
			
			// パラメータ予約を初期化
			gobjEnemy[i].GetComponent<Enemy>().ResetParam();
			
			// 動作がある
			if( gobjEnemy[i].GetComponent< Enemy >().IsEnabledOperation() ){
				// Operation enemies reset through their own component and keep no gauge ability.
				gobjEnemy[i].GetComponent< Enemy >().ResetAction();
				GameResData.enemy[i].abilityData = null;
			}
			else if (enemyData.abi_id == -1){
				GameResData.enemy[ i ].abilityData = null;
			}else{
				
				if (GameResData.enemy[i].abilityData == null) {
					GameResData.enemy[i].abilityData = new GameResData.CharaAbilityData[ 4 ];
					GameResData.enemy[ i ].abilityData[ 0 ] = new GameResData.CharaAbilityData();
				}
				// 再生アビリティ0に戻す
				QuestResData.resumeBattle.monsterPlayAbilityId[ i ] = 0;
				
				// ゲージアビリティのIDを代入
				int abilityId = enemyData.abi_id;
				GameResData.enemy[ i ].abilityData[ 0 ].isSet	= true;
				GameResData.enemy[ i ].abilityData[ 0 ].isReady	= false;
				GameResData.enemy[ i ].abilityData[ 0 ].data	= GameResData.abilityDataList[ abilityId ].Clone();
				
				GameResData.enemy[ i ].abilityCnt[ 0 ] = enemyData.abi_turn;
				// 行動パターンが「待機」だった場合はゲージアビリティの初期値を1
				if( GameResData.enemy[ i ].actParam0 == 2 ){
					GameResData.enemy[ i ].abilityCnt[ 0 ] = 1;
				}else if( GameResData.enemy[ i ].actParam0 == 1 ) {
					// 行動パターン「技回数変更」
					gobjEnemy[i].GetComponent< Enemy >().SetGauseMaster();
				}
				
				int turn = enemyData.abi_turn;
				GameResData.enemy[i].abilityData[0].data.invocCount = turn;
				if( GameResData.enemy[ i ].actParam0 == 7 ) {
					GameResData.enemy[ i ].abilityData[1] = new GameResData.CharaAbilityData();
					GameResData.enemy[ i ].abilityData[1].isSet	= true;
					GameResData.enemy[ i ].abilityData[1].isReady	= false;
					GameResData.enemy[ i ].abilityData[1].data	= GameResData.abilityDataList[ enemyData.actParam1 ].Clone();
					GameResData.enemy[ i ].abilityCnt[1] 			= enemyData.abi_turn;
					GameResData.enemy[ i ].abilityData[1].data.invocCount = enemyData.actParam2;
				}
				
				int iconType = GameResData.enemy[i].abilityData[0].data.iconType;
				Define.eAbilityEffectType effectType = GameResData.enemy[i].abilityData[0].data.effectType;
				// Unlike InitCharacterOne, the gauge is rebuilt and shown here with the reset
				// counter, the full abi_turn and the ability's icon and effect type; pattern 1
				// also restores the gauge master.
				gobjEnemy[i].GetComponent< Enemy >().InitTurnGauge(GameResData.enemy[ i ].abilityCnt[ 0 ], turn, true, iconType, effectType);
				gobjEnemy[i].GetComponent< Enemy >().SetGaugeActive(true);
			}
		}
	}
	
	// 行動情報のリセット
	// バトルに入っていない敵のみ
	public void ResetAttackAction( int id ) {
		// Clears queued attack and gauge-ability actions for every other active slot, while slot
		// id keeps its entries.
		for( int i=0; i<6; i++){
			if( !gobjEnemy[i].activeSelf ) continue;
			if( i == id ) continue;
			
			// [マルチ][行動
			BattleCommon.ResetActionList(false, i, BattleController.ActionType.attack);
			// [マルチ][ゲージ
			BattleCommon.ResetActionList(false, i, BattleController.ActionType.exAttack);
		}
	}

	public void PlayDeadSe() {
		if( mIsDeadSe ) return;
		
		SoundDrv.PlaySe("se1035");
		mIsDeadSe = true;
	}
	
	// ダメージ判定
	public void SetDamageAll(int damage, int rate, bool isDead = false) {
		// A positive rate replaces damage with that percent of each enemy's max HP, so 30 on 5000
		// gives 1500. Each hit is followed by a life check, and isDead uses instant death instead.
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			if( !enemy.GetComponent< Enemy >().mIsLive ) continue;
			
			if( isDead ) {
				enemy.GetComponent< Enemy >().SetDebugInstantDead();
			}else {
				if( rate > 0 ) {
					damage = (int)(enemy.GetComponent< Enemy >().GetHpMax() * (rate/100f));
				}
				enemy.GetComponent< Enemy >().SetDamage(damage, DamageController.eDamageResultType.normal, false, true);
				enemy.GetComponent< Enemy >().AttackEndLifeCheck();
			}
		}
	}
	
	public void SkillReset() {
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			if( !enemy.GetComponent< Enemy >().mIsLive ) continue;
			
			enemy.GetComponent< Enemy >().SkillReset();
		}
	}
	
	public void ExaSkillReset() {
		// Unlike SkillReset, dead enemies on active slots are reset too.
		foreach( GameObject enemy in gobjEnemy ){
			if( !enemy.activeSelf ) continue;
			// [交代]生きていなくても行う mIsLivecheckを変更
			enemy.GetComponent< Enemy >().SkillReset();
		}
	}
	
	public int GetDebuffTurn(int id, EnemyDebuffIcon.eType type ) {
		// Inactive or dead slots report 0 turns.
		if( !gobjEnemy[id].activeSelf ) return 0;
		if( !gobjEnemy[id].GetComponent< Enemy >().mIsLive ) return 0;
		return gobjEnemy[id].GetComponent< Enemy >().GetDebuffTurn(type);
	}
	
	// 敵全体の毒カウントを加算
	public void AddPaintCount() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			// デバフ継続タイプは、キャラ・モンスター行動終了時にターンカウント
			gobjEnemy[i].GetComponent< Enemy >().AddPoisonCount();
		}
		
	}
	
	// 敵のデバフ情報を保存する
	public void SaveDebuffData() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			
			// Six icon entries per active slot are copied into the resume record; inactive slots
			// keep their old entries.
			EnemyDebuffIcon.IconData[] enable = gobjEnemy[i].GetComponent<Enemy>().GetDebuffData();
			for( int n=0; n<6; n++ ){
				QuestResData.resumeBattle.monsterDebuffData[i][n] = enable[n];
			}
		}
	}
	
	// 敵のデバフ情報を保存する
	public void SaveExaDebuffData() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			
			// Appends six type values per active slot in slot order, so three active enemies add
			// 18 entries; the list is not cleared here.
			EnemyDebuffIcon.IconData[] enable = gobjEnemy[i].GetComponent<Enemy>().GetDebuffData();
			for( int n=0; n<6; n++ ){
				QuestResData.exaTurnData.debuff_id_list.Add((int)enable[n].type);
			}
		}
	}
	
	// [マルチ]ラウンド終了状態
	public void SetEndPhase() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			gobjEnemy[i].GetComponent<Enemy>().SetEndPhase();
		}
	}
	
	// [マルチ]ラウンド終了判定
	public bool IsEndPhaseEnd() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			
			// False while any active slot has not finished its end phase.
			if( !gobjEnemy[i].GetComponent<Enemy>().IsEndPhaseEnd() ) {
				return false;
			}
		}
		return true;
	}
	
	public void SetBgEffect(int param) {
		gobjBattleController.GetComponent<BattleMain>().SetBgEffect(param);
	}
	
	// デバフターンを加算する
	public void AddDebuffTurn(int addTurn) {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			gobjEnemy[i].GetComponent<Enemy>().AddDebuffTurn(addTurn);
		}
	}
	
	// ＨＰ比率のモンスターが存在するか
	public bool IsHpRateMonsterActive(int rate) {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			if( gobjEnemy[i].GetComponent< Enemy >().IsTransparency() ) continue;
			
			// Transparent enemies are skipped; the first active enemy at or above rate percent
			// returns true.
			float hpRate = GameResData.enemy[i].hp / GameResData.enemy[i].maxHp * 100f;
			if( hpRate >= rate ) {
				return true;
			}
		}
		
		return false;
	}
	
	public void SetParamDownAll(EnemyDebuffIcon.eType type, int turn=1, int count=0, int param0=0, int param1=0){
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			gobjEnemy[i].GetComponent<Enemy>().SetParamDown(type, turn, count, param0, param1);
		}
	}
	
	public void SetHealAll(int healNum) {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			gobjEnemy[i].GetComponent<Enemy>().SetHeal(healNum);
		}
	}
	
	// 他のモンスターの撃ち抜かられ[ブレイク]をリセットする
	public void ResetElsShootOverlaid(int id) {
		for( int i=0; i<6; i++ ){
			if( i==id ) continue;
			if( !gobjEnemy[i].activeSelf ) continue;
			gobjEnemy[i].GetComponent<Enemy>().ResetShootOverlaid();
		}
	}
	
	public int GetMonsterNum() {
		int num = 0;
		// Counts live enemies over as many slots as GameResData.enemy holds, including any past
		// the current battle's count.
		for( int i=0; i<GameResData.enemy.Length; i++ ) {
			if( gobjEnemy[i].GetComponent< Enemy >().mIsLive ){
				num ++;
			}
		}
		return num;
	}
	
	public void ResetDebuffAll() {
		for( int i=0; i<6; i++ ){
			if( !gobjEnemy[i].activeSelf ) continue;
			// Calls SkillReset on every active slot, dead or alive, the same as ExaSkillReset.
			gobjEnemy[i].GetComponent<Enemy>().SkillReset();
		}
	}
}
