/*
 * Gives other game code static access to the battle. A static GameObject, set in Awake or
 * Initialize, is used to find the BattleController on that same object. This component's fields
 * lead to the enemy and player controllers. Each call returns null, false or nothing when no
 * object has been set. Queue calls forward to BattleController, while the character and enemy
 * queries filter the party and enemy lists by liveness and presence on the field. The class also
 * holds the heal and aura rate formulas and builds status icon sprite names.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// 戦闘の共通処理（アクション登録、キャラ取得）
//=============================================================================
public class BattleCommon : MonoBehaviour
{
	public GameObject			gobjPlayerController;
	public GameObject			gobjEnemyController;

	/// <summary>
	/// Shared by all static methods; whichever Awake or Initialize ran last sets it.
	/// </summary>
	private static GameObject	thisObj;

	//------------------------------------------------------------------------
	void Awake()
	{
		thisObj = gameObject;
	}

	public void Initialize()
	{
		thisObj = gameObject;
	}

	private static BattleController Controller()
	{
		if( thisObj == null ) return null;
		return thisObj.GetComponent<BattleController>();
	}

	private static EnemyController EnemyCtrl()
	{
		if( thisObj == null ) return null;
		return thisObj.GetComponent<BattleCommon>().gobjEnemyController.GetComponent<EnemyController>();
	}

	//------------------------------------------------------------------------
	// アクション登録（最後尾）
	public static void EntryBattleController( GameObject actor, GameObject target, BattleController.ActionType type, float optNum = 0.0f, BattleController.ActionArg arg = null, bool isForce = false )
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return;
		ctrl.EntryAction( actor, target, type, optNum, arg, isForce );
	}

	// アクション登録（先頭）
	public static void InsertBattleController( GameObject actor, GameObject target, BattleController.ActionType type, float optNum = 0.0f, bool isNext = false, BattleController.ActionArg arg = null, bool isForce = false )
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return;
		ctrl.InsertAction( actor, target, type, optNum, isNext, arg, isForce );
	}

	// 登録済みアクションの実行開始
	public static void StartBattleController()
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return;
		ctrl.StartAction();
	}

	// アクションが実行中か登録されているか
	public static bool IsActiveBattleController()
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return false;
		return ctrl.IsAction();
	}

	// 指定キャラのアクションを取り消す（id -1 で全員）
	public static void ResetActionList( bool isPlayer, int id, BattleController.ActionType type, int eventId = -1 )
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return;
		ctrl.ResetAction( isPlayer, id, type, eventId );
	}

	// キャラのアクションをすべて取り消す
	public static void ResetPlayerActionList()
	{
		BattleController ctrl = Controller();
		if( ctrl == null ) return;
		ctrl.ResetPlayerAction();
	}

	// プレミアムスキルの実行登録
	public static void PlayPremiumSkill( int id )
	{
		GameObject player = GetPlayerObject( id );
		if( player == null ) return;
		// Queued at the head of the list (isNext false), so it runs before anything already
		// waiting. The queue is then started and the used gauge emptied.
		InsertBattleController( player, null, BattleController.ActionType.premium );
		StartBattleController();
		// 使ったゲージは空に
		if( AttrCharaController.thisObj != null ) AttrCharaController.thisObj.GetComponent<AttrCharaController>().ResetPremiumGauge( id );
	}

	// エナジーシェア中に完成したラインのキャラへプレミアムゲージを渡す
	public static void GetEnergyCharacter( int id )
	{
		if( AttrCharaController.thisObj == null ) return;
		AttrCharaController attr = AttrCharaController.thisObj.GetComponent<AttrCharaController>();
		// Acts only while the Memento button is in its Out state. Disabled slots and the Energy
		// Share job itself get nothing; any other character gets a full gauge of pointMax.
		if( attr.gobjMemento.GetComponent<Memento>().GetBtnStat() != Memento.eBtnStat.Out ) return;
		if( !GameResData.player[id].enable || GameResData.player[id].jobId == PremiumSkillCommon.c_EnergyShare ) return;
		attr.SetPremiumGaugeOne( id, GameResData.player[id].premiumData.pointMax );
	}

	//------------------------------------------------------------------------
	// プレイヤーコントローラー
	public static GameObject GetPlayerController()
	{
		if( thisObj == null ) return null;
		return thisObj.GetComponent<BattleCommon>().gobjPlayerController;
	}

	public static GameObject GetPlayerObject( int id )
	{
		GameObject pc = GetPlayerController();
		if( pc == null ) return null;
		return pc.GetComponent<PlayerCharaController>().GetPlayerObject( id );
	}

	// キャラの一覧
	//	startId		取得を始めるキャラ番号
	//	isLive		戦闘不能を除くか
	//	ofs			startId から回り込む数（0で全員）
	//	isField		戦場に出ているキャラに限るか
	public static GameObject[] GetPlayerObjects( int startId, bool isLive, int ofs, bool isField )
	{
		List<GameObject> list = new List<GameObject>();
		int max = Define.PartyMax;
		// An ofs of 0 or less visits every slot once. Otherwise ofs slots are visited from
		// startId, wrapping at PartyMax, so startId 2 with ofs 3 visits 2, 3 and 4 modulo
		// PartyMax.
		int num = ofs <= 0 ? max : ofs;
		for( int n = 0; n < num; n++ ){
			int i = ( startId + n ) % max;
			GameObject obj = GetPlayerObject( i );
			if( obj == null ) continue;
			// Empty slots (disabled, or jobId -1) are skipped before the down and battlefield
			// filters are applied.
			if( !GameResData.player[i].enable || GameResData.player[i].jobId == -1 ) continue;
			PlayerChara chara = obj.GetComponent<PlayerChara>();
			if( isLive && chara.IsDownOrDownState() ) continue;
			if( isField && !chara.mIsBattleField ) continue;
			list.Add( obj );
		}
		return list.ToArray();
	}

	// 行動できるキャラの一覧（いなければ null）
	public static GameObject[] GetPlayerObjectsActive()
	{
		GameObject[] objs = GetPlayerObjects( 0, true, 0, false );
		// An empty list becomes null, so callers test for null rather than for length.
		if( objs.Length == 0 ) return null;
		return objs;
	}

	//------------------------------------------------------------------------
	// 敵の一覧（いなければ null）
	//	isFast		ダメージ計算済みの生存で判定する（false は表示上の生存）
	public static GameObject[] GetEnemyObjects( bool isFast = true )
	{
		EnemyController ec = EnemyCtrl();
		if( ec == null ) return null;
		GameObject[] enemys = ec.GetEnemyObject();
		if( enemys == null ) return null;
		List<GameObject> list = new List<GameObject>();
		foreach( GameObject obj in enemys ){
			// Missing, inactive and transparent enemies are left out in both modes.
			if( obj == null || !obj.activeSelf ) continue;
			Enemy enemy = obj.GetComponent<Enemy>();
			if( enemy.IsTransparency() ) continue;
			if( isFast ){
				if( !enemy.IsLiveFast() ) continue;
			}
			else{
				if( !enemy.mIsLive ) continue;
			}
			list.Add( obj );
		}
		if( list.Count == 0 ) return null;
		return list.ToArray();
	}

	// 攻撃対象の敵（ターゲットロック優先）
	public static GameObject GetEnemyObject( bool isRandom, bool isFast )
	{
		GameObject[] enemys = GetEnemyObjects( true );
		// With isFast false, the search falls back to enemies still shown as alive when none are
		// alive by the computed check.
		if( enemys == null && !isFast ) enemys = GetEnemyObjects( false );
		if( enemys == null ) return null;
		if( isRandom ){
			// The int overload of Random.Range excludes its upper bound, so any index from 0 to
			// Length-1 can be picked.
			return enemys[ Random.Range( 0, enemys.Length ) ];
		}
		EnemyController ec = EnemyCtrl();
		int lockId = ec.GetTargetLockId();
		foreach( GameObject obj in enemys ){
			if( obj.GetComponent<Enemy>().GetId() == lockId ) return obj;
		}
		// When no listed enemy has the lock ID, the first one becomes the target.
		return enemys[0];
	}

	//------------------------------------------------------------------------
	// 被ダメージモーション（id -1 かつ isAll で全員）
	public static void SetDamageMotion( int id, bool isAll )
	{
		GameObject pc = GetPlayerController();
		if( pc == null ) return;
		pc.GetComponent<PlayerCharaController>().SetDamageMotion( id, isAll );
	}

	//------------------------------------------------------------------------
	// 回復量：最大HPの割合と回復力（知性）の合計にブレイク倍率をかける
	//	hp			パーティの最大HP
	//	heal		パーティの回復力
	//	rate		倍率
	public static int GetHealRate( int hp, int heal, float rate )
	{
		// Example: hp 1000, heal 50 and rate 1.5 give (50 + 50) × 1.5 = 150. A negative total
		// becomes 0, and fractions are dropped.
		float num = hp * 0.05f + heal;
		num *= rate;
		if( num < 0f ) num = 0f;
		return (int)num;
	}

	// アビリティのダメージ倍率（％）：オーラ状態で対象アビリティが強化される
	public static int GetAuraRate( int abilityId, int charaId )
	{
		int rate = 100;
		GameResData.StateEffect[] states = GameResData.player[charaId].stateEffect;
		if( states == null ) return rate;
		foreach( GameResData.StateEffect state in states ){
			if( state == null || !state.enable ) continue;
			if( state.abiType != Define.eAbilityType.aura && state.effectType != Define.eAbilityEffectType.aura ) continue;
			// A state with id 0 applies to every ability. Each matching, enabled aura state adds
			// its value, truncated, so values 20 and 30 make 150.
			if( state.id != abilityId && state.id != 0 ) continue;
			rate += (int)state.effectValue;
		}
		return rate;
	}

	// 状態アイコンのスプライト名
	public static string GetBattleAbilityIconName( Define.eAbilityType type, int id, int atkParam, Define.eAbilityEffectType effectType )
	{
		switch( type ){
		case Define.eAbilityType.summon:
			return "Bat_Icon_Summon_" + id.ToString( "000" );
		case Define.eAbilityType.monster:
			return "Bat_Icon_Monster_" + ( (int)effectType ).ToString( "000" );
		case Define.eAbilityType.premium:
			return "Bat_Icon_Premium_" + id.ToString( "000" );
		}
		// Other types use the effect type, with the attack parameter appended when it is above 1:
		// effect 5 with parameter 2 gives Bat_Icon_Ability_005_2. Summon and premium icons use id
		// instead, as in Bat_Icon_Summon_007.
		if( atkParam > 1 ){
			return "Bat_Icon_Ability_" + ( (int)effectType ).ToString( "000" ) + "_" + atkParam.ToString( "0" );
		}
		return "Bat_Icon_Ability_" + ( (int)effectType ).ToString( "000" );
	}
}
