/*
 * Computes battle damage, healing and hit results, and shows the resulting numbers on screen.
 * CalcDamageNum handles normal attacks, while CalcAbilityValue and CalcPremiumValue send abilities
 * through CalcAbility. Each one builds a stat total with leader-skill factors, runs CalcAttribute
 * for weakness, resistance and flying and CalcDefence for defence, then applies a random factor of
 * 0.95 to 1.05 and caps the value with Clamp. The result is a DamageData whose param records which
 * kind of hit it was. SetDamage is static and reaches the instance stored by Awake, reusing hidden
 * number objects from a pool before it instantiates new ones.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// ダメージ計算とダメージ数値の表示
//=============================================================================
public class DamageController : MonoBehaviour
{
	// ダメージ数値のテンプレート（シーン上）
	public GameObject			gobjDamageNum;

	/// <summary>
	/// Set by Awake so the static SetDamage can reach this component. It stays null until an
	/// instance has woken, and until then SetDamage returns null.
	/// </summary>
	private static GameObject	thisObj;
	/// <summary>
	/// Pool of number objects made by SetDamageSub. Entries are only added, and an entry is reused
	/// once it has gone inactive.
	/// </summary>
	private List<GameObject>	mNumList = new List<GameObject>();

	/// <summary>
	/// Also caps heals, fixed damage, ratio damage and any ability used by a non-player.
	/// </summary>
	private const int			c_DamageMax		= 99999;	// 敵のダメージ上限
	/// <summary>
	/// For normal attacks, a positive player damageLimit replaces this and the memento limit is
	/// added on top. Abilities use their own damageLimit or premLimit instead.
	/// </summary>
	private const int			c_PlayerLimit	= 9999;		// キャラの与ダメージ基本上限
	private const float			c_WeakRate		= 1.5f;		// 弱点倍率
	private const float			c_CriticalRate	= 1.5f;		// 会心倍率
	private const float			c_FlyRate		= 0.5f;		// 浮遊への非対応攻撃倍率
	/// <summary>
	/// Applied per optNum: optNum 2 gives 1 + 2 × 0.25 = ×1.5.
	/// </summary>
	private const float			c_LineRate		= 0.25f;	// 塗りマス1つ毎の攻撃倍率

	/// <summary>
	/// ダメージ結果の種別
	/// </summary>
	public enum eDamageResultType
	{
		normal,
		weak,
		resist,
		poison,
		light,
		reflection,
		drain,
		max
	}

	/// <summary>
	/// 計算結果
	/// </summary>
	public struct DamageData
	{
		/// <summary>
		/// Final amount after Clamp, which is zero or more. When a blinded or dodged attack fails,
		/// it holds the miss value from Define.eDamageNum instead.
		/// </summary>
		public int					damageNum;
		public eDamageResultType	param;
		public bool					isCritical;
		/// <summary>
		/// True only for a positive damageNum from a damaging calculation. Heals and misses leave
		/// it false.
		/// </summary>
		public bool					isDamage;
	}

	/// <summary>
	/// プレイヤー攻撃の付帯情報（カウンター判定用）
	/// </summary>
	public class PlayerAttackData
	{
		public Define.eSkill		skillId	= Define.eSkill.none;
		public int					abiId	= -1;
	}

	/// <summary>
	/// 攻撃力などの上書きデータ（オペレーション攻撃用）
	/// </summary>
	public class OverrideAtkData
	{
		/// <summary>
		/// The enemy branch of CalcDamageNum keeps the attacker's own atk while this is negative,
		/// and its own damage type while damageType is max.
		/// </summary>
		public float				atk			= -1f;
		public Define.eDamageType	damageType	= Define.eDamageType.max;
	}

	//------------------------------------------------------------------------
	void Awake()
	{
		// The last DamageController to wake becomes the target of every static SetDamage call.
		thisObj = gameObject;
	}

	/// <summary>
	/// ダメージ数値の表示。空きの数値オブジェクトを使い、無ければテンプレートから作る
	/// </summary>
	public static GameObject SetDamage( Vector3 pos, int damage, eDamageResultType type, float scale = 1.0f )
	{
		if( thisObj == null ) return null;
		return thisObj.GetComponent<DamageController>().SetDamageSub( pos, damage, type, scale );
	}

	private GameObject SetDamageSub( Vector3 pos, int damage, eDamageResultType type, float scale )
	{
		// The first inactive pooled object wins. Destroyed entries compare equal to null and are
		// skipped.
		GameObject gobj = null;
		foreach( GameObject num in mNumList ){
			if( num != null && !num.activeSelf ){
				gobj = num;
				break;
			}
		}
		if( gobj == null ){
			// Nothing is free, so the template is cloned and placed under this object with unit
			// scale and zero offset. Initialize runs once before the object joins the pool.
			gobj = (GameObject)Instantiate( gobjDamageNum );
			gobj.transform.parent = gameObject.transform;
			gobj.transform.localScale = Vector3.one;
			gobj.transform.localPosition = Vector3.zero;
			gobj.GetComponent<DamageNum>().Initialize();
			mNumList.Add( gobj );
		}
		// Set runs on every call, for a reused or a new object, to place and fill the number.
		gobj.GetComponent<DamageNum>().Set( pos, damage, type, scale );
		return gobj;
	}

	//------------------------------------------------------------------------
	// 会心判定
	//	isPremium	プレミアムスキル用（運のプレミアム補正を含む）
	public static bool IsCritical( GameObject attacker, bool isPremium = false )
	{
		GameResData.CharaStatus status = attacker.GetComponent<BattleCharaCommon>().GetStatus();
		if( status == null ) return false;
		// A critical-down state wins over a forced critical, so having both gives no critical.
		if( status.isCriticalDown ) return false;
		if( status.isCritical ) return true;

		float luck = status.luck + status.mementoParam.luk;
		luck = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo005_LukUp, luck );
		// 運10で1%、装備と会心率の加算
		float rate = luck / 10f + status.critical + status.mementoParam.critical;
		// criticalBonus is a fraction, so 0.05 adds 5 points to the percent rate.
		rate += status.criticalBonus * 100f;
		// リーダースキルの会心アップは0から加算される（GameResData.LeaderSkillBonus.Initialize）
		if( GameResData.leaderSkill != null ){
			rate += LeaderSkill.GetRate( Define.eLeaderSkillOut.lo029_Critical ) + LeaderSkill.GetNum( Define.eLeaderSkillOut.lo029_Critical );
		}
		if( isPremium ){
			rate += status.luckPremBonus;
		}
		if( rate <= 0f ) return false;
		// The rate is a percent. With luck 200, critical 5 and no other bonus the rate is 20 + 5 =
		// 25, so a roll below 25 in the range 0 to 100 is a critical.
		return Random.Range( 0f, 100f ) < rate;
	}

	//------------------------------------------------------------------------
	// 通常攻撃のダメージ計算
	//	optNum		ラインの塗りマス数-1（多いほど強い）
	//	isSkill		ジョブスキルでの攻撃
	public static DamageData CalcDamageNum( GameObject attacker, GameObject target, float optNum, bool isSkill = false, OverrideAtkData overData = null )
	{
		DamageData ret = new DamageData();
		ret.param = eDamageResultType.normal;
		// If either side is missing, the result is zero, non-damaging and normal.
		if( attacker == null || target == null ) return ret;

		BattleCharaCommon aCommon = attacker.GetComponent<BattleCharaCommon>();
		BattleCharaCommon tCommon = target.GetComponent<BattleCharaCommon>();
		// The status from GetStatus carries the battle buffs. For players, the base stats come
		// from GameResData.player instead.
		GameResData.CharaStatus aStatus = aCommon.GetStatus();
		GameResData.CharaStatus tStatus = tCommon.GetStatus();

		if( aCommon.IsPlayer() ){
			int id = aCommon.GetCharacterId();
			GameResData.CharaStatus player = GameResData.player[id];
			// 攻撃力
			float str = player.strength + player.mementoParam.str + player.skillBonus.strUp;
			str = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo002_StrUp, str );
			// 攻撃力アップの状態（アビリティ）はリーダースキルの後に足す（PlayerChara のスキルの力と同じ）
			str += AbilityStateController.GetStateValue( true, Define.eAbilityEffectType.atk, 0 );
			// strMul applies only when it is set above zero.
			if( player.strMul > 0f ) str *= player.strMul;
			// The buff rate goes through Rate, then the flat encourage rate and the skill-bonus
			// percent are added. atkBuffRate 0.2, encourage 0.1 and strRate 10 give 1.2 + 0.1 +
			// 0.1 = ×1.4.
			str *= Rate( aStatus.atkBuffRate ) + aStatus.atkEnCourageRate + player.skillBonus.strRate / 100f;
			str *= 1f + optNum * c_LineRate;
			// Job-skill attacks take damageRate as an extra percent, so 20 means ×1.2.
			if( isSkill ) str *= 1f + player.skillBonus.damageRate / 100f;

			// 属性（武器＋アビリティ）
			int[] attr = new int[8];
			// Eight attribute slots, each the weapon value plus the ability-added value when the
			// ability array exists.
			for( int i = 0; i < 8; i++ ){
				attr[i] = player.equipMainWeapon.attr[i] + ( player.skillAttribute != null ? player.skillAttribute[i] : 0 );
			}
			int fly = player.equipMainWeapon.attrFly + player.flyBonus;
			// fly is the weapon's anti-air value plus flyBonus. Zero or less lets a flying target
			// halve the hit.
			float rate = CalcAttribute( attr, fly, tStatus, Define.eDamageType.normal, ref ret.param );

			float damage = CalcDefence( str * rate, tStatus, Define.eDamageType.normal, target );
			damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo006_DamageUp );
			damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo007_PhysicalUp );
			// A negative weapon kind is looked up as kind 0.
			damage *= LeaderSkill.GetWeaponRate( player.equipMainWeapon.kind < 0 ? 0 : player.equipMainWeapon.kind );
			// ブレイク倍率
			damage *= BreakGauge.GetBreakGaugeNum( false ) / 100f;
			// 会心
			ret.isCritical = IsCritical( attacker );
			if( ret.isCritical ) damage *= c_CriticalRate;

			int limit = player.damageLimit > 0 ? player.damageLimit : c_PlayerLimit;
			limit += player.mementoParam.limit;
			// The ±5% spread comes before the cap, so the cap always holds. For example, 10000 ×
			// 1.03 = 10300 becomes 9999 with the default limit.
			ret.damageNum = Clamp( damage * Random.Range( 0.95f, 1.05f ), limit );
		}
		else{
			// 敵からの攻撃
			float atk = aStatus.atk;
			Define.eDamageType type = aStatus.damageType;
			if( overData != null ){
				if( overData.atk >= 0f ) atk = overData.atk;
				if( overData.damageType != Define.eDamageType.max ) type = overData.damageType;
			}
			atk *= Rate( aStatus.atkBuffRate );
			// Magic attacks stack the magic buff on top of the general attack buff.
			if( type == Define.eDamageType.magic ) atk *= Rate( aStatus.mgcBuffRate );
			// 暗闇で命中率が下がる
			if( aStatus.hitDown > 0 && Random.Range( 0, 100 ) < aStatus.hitDown ){
				// A miss returns early with isDamage still false, before avoidance, defence or the
				// limit are applied.
				ret.damageNum = (int)Define.eDamageNum.miss;
				return ret;
			}
			// damageRate is a multiplier only when positive. Zero or less leaves the attack as it
			// is.
			atk *= aStatus.damageRate > 0f ? aStatus.damageRate : 1f;

			// 回避
			if( tCommon.IsPlayer() && IsAvoid( tStatus ) ){
				ret.damageNum = (int)Define.eDamageNum.miss;
				return ret;
			}
			float damage = CalcDefence( atk, tStatus, type, target );
			damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo009_DamageGuard );
			if( type == Define.eDamageType.magic ){
				damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo011_MagicGuard );
			}
			else{
				damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo010_PhysicalGuard );
			}
			// Enemies cap at their own positive damageLimit, otherwise at 99999.
			int limit = aStatus.damageLimit > 0 ? aStatus.damageLimit : c_DamageMax;
			ret.damageNum = Clamp( damage * Random.Range( 0.95f, 1.05f ), limit );
		}
		// Misses have already returned, so only this path sets the flag.
		ret.isDamage = ret.damageNum > 0;
		return ret;
	}

	//------------------------------------------------------------------------
	// アビリティの効果量計算
	//	rate		ブレイク倍率など（1.0で等倍）
	public static DamageData CalcAbilityValue( GameResData.CharaAbilityData data, GameObject attacker, GameObject target, float rate )
	{
		// Non-premium path: scaled by abilityDamageRate and never critical.
		return CalcAbility( data, attacker, target, rate, false, false );
	}

	//------------------------------------------------------------------------
	// プレミアムスキルの効果量計算
	//	isMiniBreak	ミニブレイク（会心扱い）
	public static DamageData CalcPremiumValue( GameResData.CharaAbilityData data, GameObject attacker, GameObject target, float rate, bool isMiniBreak = false )
	{
		// Premium path: scaled by premDamageRate and may use premLimit. A mini break counts as a
		// critical and gets ×1.5.
		return CalcAbility( data, attacker, target, rate, true, isMiniBreak );
	}

	private static DamageData CalcAbility( GameResData.CharaAbilityData data, GameObject attacker, GameObject target, float rate, bool isPremium, bool isMiniBreak )
	{
		DamageData ret = new DamageData();
		ret.param = eDamageResultType.normal;
		// Without data or an attacker the result is zero and normal. A null target only matters
		// after the heal branch.
		if( data == null || attacker == null ) return ret;

		BattleCharaCommon aCommon = attacker.GetComponent<BattleCharaCommon>();
		// Players read their stats from GameResData.player, enemies from their own status.
		GameResData.CharaStatus aStatus = aCommon.IsPlayer() ? GameResData.player[ aCommon.GetCharacterId() ] : aCommon.GetStatus();
		GameResData.CommandAbilityData abi = data.data;

		// 知性を使う魔法系かどうか
		bool isMagic = abi.damageType == (int)Define.eDamageType.magic
			|| abi.attackType == Define.eAbilityAttackType.skillBlack
			|| abi.attackType == Define.eAbilityAttackType.skillWhite
			|| abi.attackType == Define.eAbilityAttackType.skillSummon
			|| abi.attackType == Define.eAbilityAttackType.summon
			|| abi.attackType == Define.eAbilityAttackType.premBlack
			|| abi.attackType == Define.eAbilityAttackType.magicCombo;

		// Magic uses intelligence and everything else uses strength, each with its memento and
		// leader-skill bonuses.
		float baseParam;
		if( isMagic ){
			baseParam = aStatus.intelligence + aStatus.mementoParam.inte;
			baseParam = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo003_IntUp, baseParam );
			if( aStatus.intMul > 0f ) baseParam *= aStatus.intMul;
			// Summons take intSummonMul and other magic takes intAttackMul, each only when
			// positive.
			if( abi.attackType == Define.eAbilityAttackType.summon || abi.attackType == Define.eAbilityAttackType.skillSummon ){
				if( aStatus.intSummonMul > 0f ) baseParam *= aStatus.intSummonMul;
			}
			else if( aStatus.intAttackMul > 0f ){
				baseParam *= aStatus.intAttackMul;
			}
		}
		else{
			baseParam = aStatus.strength + aStatus.mementoParam.str;
			baseParam = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo002_StrUp, baseParam );
			if( aStatus.strMul > 0f ) baseParam *= aStatus.strMul;
		}

		// 回復系
		if( abi.effectType == Define.eAbilityEffectType.heal || abi.effectType == Define.eAbilityEffectType.hpHeal
			|| abi.effectType == Define.eAbilityEffectType.turnHeal ){
			// Here effectRate scales only the stat part. effectValue 100, baseParam 300 and
			// effectRate 50 give 100 + 150 = 250, and effectRate 0 means ×1.
			float heal = abi.effectValue + baseParam * ( abi.effectRate > 0 ? abi.effectRate / 100f : 1f );
			heal = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo017_RecoveryUp, heal );
			if( aStatus.intRecoveryMul > 0f ) heal *= aStatus.intRecoveryMul;
			// Heals skip attributes and defence, are multiplied by rate and capped at 99999, and
			// return before any target is needed.
			ret.damageNum = Clamp( heal * rate, c_DamageMax );
			ret.isDamage = false;
			return ret;
		}
		if( target == null ) return ret;

		GameResData.CharaStatus tStatus = target.GetComponent<BattleCharaCommon>().GetStatus();
		// 固定ダメージ
		if( abi.effectType == Define.eAbilityEffectType.fixationDamage || abi.damageType == (int)Define.eDamageType.fixd ){
			// Fixed damage ignores stats, rate, attributes and defence, and is only capped.
			ret.damageNum = Clamp( abi.effectValue, c_DamageMax );
			ret.isDamage = ret.damageNum > 0;
			return ret;
		}
		// 割合ダメージ
		if( abi.effectType == Define.eAbilityEffectType.rateDamage || abi.effectType == Define.eAbilityEffectType.rateDamageMax ){
			float hpBase = abi.effectType == Define.eAbilityEffectType.rateDamage ? tStatus.hp : tStatus.maxHp;
			// Enemies without isRatioDamage are immune and get 0. Player targets are always hit.
			if( !tStatus.isRatioDamage && !target.GetComponent<BattleCharaCommon>().IsPlayer() ){
				ret.damageNum = 0;
				return ret;
			}
			// rateDamage uses current HP and rateDamageMax uses max HP. Max HP 50000 with
			// effectValue 10 gives 5000, capped by the ability's limit or 99999.
			ret.damageNum = Clamp( hpBase * abi.effectValue / 100f, abi.damageLimit > 0 ? abi.damageLimit : c_DamageMax );
			ret.isDamage = ret.damageNum > 0;
			return ret;
		}

		// Unlike heals, effectRate scales the sum here: (100 + 300) × 50 / 100 = 200.
		float power = ( abi.effectValue + baseParam ) * ( abi.effectRate > 0 ? abi.effectRate / 100f : 1f );
		Define.eDamageType dType = isMagic ? Define.eDamageType.magic : Define.eDamageType.normal;
		// An ignored damage type overrides magic or physical, so CalcDefence returns the power
		// untouched.
		if( abi.damageType == (int)Define.eDamageType.ignored ) dType = Define.eDamageType.ignored;

		float attrRate = CalcAttribute( abi.attr, abi.attrFly, tStatus, dType, ref ret.param );
		float damage = CalcDefence( power * attrRate, tStatus, dType, target );
		// rate, where 1.0 is neutral, comes after defence and before the leader-skill and
		// damage-rate factors.
		damage *= rate;
		damage *= LeaderSkill.GetRate( Define.eLeaderSkillOut.lo006_DamageUp );
		damage *= LeaderSkill.GetRate( isMagic ? Define.eLeaderSkillOut.lo008_MagicUp : Define.eLeaderSkillOut.lo007_PhysicalUp );
		if( isPremium ){
			damage *= aStatus.premDamageRate > 0f ? aStatus.premDamageRate : 1f;
		}
		else{
			damage *= aStatus.abilityDamageRate > 0f ? aStatus.abilityDamageRate : 1f;
		}
		// Abilities never roll IsCritical, so only a mini break makes a critical.
		if( isMiniBreak ){
			ret.isCritical = true;
			damage *= c_CriticalRate;
		}

		// Limit order: the ability's limit or 9999, then premLimit for premium, then 99999 for any
		// non-player attacker, which overrides both.
		int limit = abi.damageLimit > 0 ? abi.damageLimit : c_PlayerLimit;
		if( isPremium && aStatus.premLimit > 0 ) limit = aStatus.premLimit;
		if( !aCommon.IsPlayer() ) limit = c_DamageMax;
		ret.damageNum = Clamp( damage * Random.Range( 0.95f, 1.05f ), limit );
		ret.isDamage = ret.damageNum > 0;
		return ret;
	}

	//------------------------------------------------------------------------
	// 属性倍率（弱点・耐性・浮遊）
	private static float CalcAttribute( int[] attr, int fly, GameResData.CharaStatus tStatus, Define.eDamageType type, ref eDamageResultType result )
	{
		float rate = 1.0f;
		bool isAttr = false;
		bool isWeak = false;
		int resist = 0;
		// Only slots with a positive attack value count. A null or short attr array counts as
		// having no attribute.
		for( int i = 0; i < 8; i++ ){
			if( attr == null || attr.Length <= i || attr[i] <= 0 ) continue;
			isAttr = true;
			// Any counted slot the target is weak to, or has lowered by a debuff, marks a
			// weakness.
			if( tStatus.weakAttribute != null && tStatus.weakAttribute[i] > 0 ){
				isWeak = true;
			}
			// デバフで付いた苦手属性
			if( tStatus.buffAttribute != null && tStatus.buffAttribute[i] < 0 ){
				isWeak = true;
			}
			// Resistance is the highest value among the counted slots, not their sum.
			if( tStatus.resistAttribute != null && tStatus.resistAttribute[i] > resist ){
				resist = tStatus.resistAttribute[i];
			}
		}
		// Non-attribute resistance applies only to attacks with no attribute that are not of the
		// ignored type.
		if( !isAttr && tStatus.nonAttributeResist > 0 && type != Define.eDamageType.ignored ){
			resist = tStatus.nonAttributeResist;
		}
		// Weakness wins outright: one weak slot gives ×1.5 even when another slot is resisted.
		if( isWeak ){
			rate *= c_WeakRate;
			result = eDamageResultType.weak;
		}
		else if( resist > 0 ){
			// Resistance is a percent cut: 30 gives ×0.7, and 100 or more gives ×0.
			rate *= Mathf.Max( 0f, 100 - resist ) / 100f;
			result = eDamageResultType.resist;
		}
		// 浮遊している敵は対空の攻撃以外は半減
		if( tStatus.isFly && fly <= 0 ){
			rate *= c_FlyRate;
			if( result == eDamageResultType.normal ) result = eDamageResultType.resist;
		}
		return rate;
	}

	//------------------------------------------------------------------------
	// 防御による軽減
	private static float CalcDefence( float power, GameResData.CharaStatus tStatus, Define.eDamageType type, GameObject target )
	{
		// Ignored and fixed types skip defence and every damage-taken modifier of the target.
		if( type == Define.eDamageType.ignored || type == Define.eDamageType.fixd ) return power;
		// 受けるダメージ増加
		power *= Rate( tStatus.debuffRate );
		float def;
		if( type == Define.eDamageType.magic ){
			// The receive-up factor is applied before the skip check, so a skipped defence still
			// takes it.
			power *= tStatus.receiveMagicUp > 0f ? tStatus.receiveMagicUp : 1f;
			if( tStatus.mdefSkip ) return power;
			// Each rate factor counts only when positive; zero or less leaves the value unchanged.
			def = tStatus.mdef * ( tStatus.mdefRate > 0f ? tStatus.mdefRate : 1f ) * ( tStatus.mdefBuffRate > 0f ? tStatus.mdefBuffRate : 1f );
			def *= tStatus.mdefCut > 0f ? tStatus.mdefCut : 1f;
		}
		else{
			power *= tStatus.receivePhysicalUp > 0f ? tStatus.receivePhysicalUp : 1f;
			if( tStatus.defSkip ) return power;
			// Defence buffs are added before defRate, and defOpt is added after it.
			def = ( tStatus.def + tStatus.defBuffNum ) * ( tStatus.defRate > 0f ? tStatus.defRate : 1f ) + tStatus.defOpt;
			def *= tStatus.defCut > 0f ? tStatus.defCut : 1f;
		}
		if( def < 0f ) def = 0f;
		// Power is reduced by 100 / (100 + def): power 1000 against def 150 gives 400, and def 0
		// leaves it whole.
		return power * 100f / ( 100f + def );
	}

	//------------------------------------------------------------------------
	// 回避判定（キャラが受ける攻撃）
	private static bool IsAvoid( GameResData.CharaStatus status )
	{
		if( status.isNotavoid ) return false;
		float agi = status.agility + status.mementoParam.agi;
		agi = LeaderSkill.GetCalcParam( Define.eLeaderSkillOut.lo004_AgiUp, agi );
		// Evasion percent: agility 400 gives 20, plus the flat avoid and memento evasion.
		float rate = agi / 20f + status.avoid + status.mementoParam.evasion;
		// 回避アップは1.0から加算される
		rate += LeaderSkill.GetRate( Define.eLeaderSkillOut.lo028_Evasion ) - 1f + LeaderSkill.GetNum( Define.eLeaderSkillOut.lo028_Evasion );
		if( rate <= 0f ) return false;
		return Random.Range( 0f, 100f ) < rate;
	}

	// 倍率（1未満は加算値として扱う）
	private static float Rate( float rate )
	{
		// 0.2 gives 1.2, -0.3 gives 0.7 and 1.5 stays 1.5. Exactly 1 stays 1, while 0.99 becomes
		// 1.99.
		return rate >= 1f ? rate : 1f + rate;
	}

	private static int Clamp( float damage, int limit )
	{
		// Truncates toward zero, so 10500.7 becomes 10500.
		int num = (int)damage;
		if( num < 0 ) num = 0;
		// Any positive damage below 1 still counts as 1.
		if( damage > 0f && num == 0 ) num = 1;
		// A limit of zero or less means no cap.
		if( limit > 0 && num > limit ) num = limit;
		return num;
	}
}
