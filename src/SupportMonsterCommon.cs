/*
 * Turns the assist monster's effect value into a multiplier or plain value for one effect kind. It
 * returns 0 outside exa quests, or when the monster's effect type is not the requested kind.
 */
using UnityEngine;


/// <summary>
/// サポートモンスター 共通処理
/// </summary>
public class SupportMonsterCommon : MonoBehaviour 
{
	/// <summary>
	/// サポートモンスターの効果の種類
	/// </summary>
	public enum EParam{
		none = 0,			//	0	なし
		damageUp,		//	1	攻撃力上昇　
		startGauge,		//	2	開始時必殺ゲージ増加
		time,			//	3	戦闘時間延長(秒)
		startGauge2,	//	4	開始時必殺ゲージ増加
		physicsUp,		//	5	物性攻撃力上昇
		magicUp,		//	6	魔法攻撃力上昇　
		attrFire,		//	7	火属性攻撃力上昇
		attrIce,		//	8	氷属性攻撃力上昇
		attrThumder,	//	9	雷属性攻撃力上昇
		attrWind,		//	10	風属性攻撃力上昇
		attrEarth,		//	11	土属性攻撃力上昇
		attrSaint,		//	12	聖属性攻撃力上昇
		attrWater,		//	13	水属性攻撃力上昇
		attrDark,		//	14	闇属性攻撃力上昇
		max,
	}

	/// <summary>
	/// サポートのパラメータを取得する
	/// </summary>
	public static float GetParam( EParam param ){
		// クエストが外生体では無い場合に置いては効果は発揮されない
		if( GameResData.questData.isExa == false ){
			return 0;	
		}
	
		// 効果の種類とパラメータ種類が違うのなら０を返す
		int effectType = GameResData.exaData.assistMonster.effectType;
		float effectVal = GameResData.exaData.assistMonster.effectValue;
		if( (int)param != effectType ){
			return 0;
		}


		// Example with effectValue 20: damageUp gives 1.2, time gives 20, startGauge gives 0.2 and
		// attrFire gives 1.2.
		switch( param ){
		case EParam.damageUp:
		case EParam.physicsUp:
		case EParam.magicUp:
			return 1 + (effectVal / 100.0f);
		case EParam.time:
			return effectVal;
		case EParam.startGauge:
		case EParam.startGauge2:
			// 0の場合は演算を行わずに値を返す
			if( effectVal == 0 ){ 
				return 0;	
			}else{	
				return effectVal / 100.0f;	
			}
		case EParam.attrFire:
		case EParam.attrIce:
		case EParam.attrThumder:
		case EParam.attrWind:
		case EParam.attrEarth:
		case EParam.attrSaint:
		case EParam.attrWater:
		case EParam.attrDark:
			return 1 + (effectVal / 100.0f);
		}

		// none, max and any unmatched kind give 0; multiplier kinds also return 0, not 1, when the
		// effect does not apply.
		return 0;
	}

}
