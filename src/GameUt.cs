/*
 * Decides whether a skill or weapon boosts a given element, and whether a skill qualifies for one
 * of the element leader-skill effects. Each element check reads one of eight per-element values
 * and counts it only when it is above zero. The master-data overloads map each element to a fixed
 * Attr1–Attr8 field, while the combined-skill overload indexes its attr array by the element's
 * enum value. Leader-skill targeting for a master skill row first copies the id, attack type and
 * the eight values into a fresh CommandAbilityData, so both kinds of input share one decision
 * path.
 */
using UnityEngine;
using static GameResData;

/// <summary>
/// ゲーム中で使用する便利メソッド
/// </summary>
public class GameUt : MonoBehaviour {

    private const int PlayerCommandAbilityIdMax = 1000;

    /// <summary>
    /// スキル属性UP判定
    /// </summary>
    public static bool IsElementUp( CommandAbilityData abilityData, m_unit_weapon weaponData, Define.eCharaAttr element ) {
        // Either source carrying the element is enough: the skill's or the weapon's.
        if( IsElementUp( abilityData, element ) || IsElementUp( weaponData, element ) )
            return true;
        // A null skill or weapon simply reads as no boost on that side, because each single-source
        // check returns false on null.
        return false;
    }

    /// <summary>
    /// リーダースキル対象判定(合成後コマンドスキルデータベース)
    /// </summary>
    public static bool IsLeaderSkillTarget( CommandAbilityData abilityData, Define.eLeaderSkillOut ls ) {
        // Each of the eight element leader skills needs two things: a physical attack type and a
        // positive value for its element. For example, lo032_Thunder with a physical skill whose
        // thunder value is 3 returns true, while the same skill with a non-physical type returns
        // false before its element is read.
        switch( ls ) {
        case Define.eLeaderSkillOut.lo030_Fire:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.fire ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo031_Blizzard:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.ice ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo032_Thunder:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.thunder ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo033_Aero:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.wind ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo034_Quake:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.earth ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo061_Dia:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.saint ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo036_Water:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.water ) ) {
                return true;
            }
            break;
        case Define.eLeaderSkillOut.lo037_Dark:
            if( abilityData.attackType != Define.eAbilityAttackType.physical )
                return false;
            if( IsElementUp( abilityData, Define.eCharaAttr.dark ) ) {
                return true;
            }
            break;


        // Any leader-skill kind outside the eight element cases never targets a skill.
        default:
            return false;

        }
        // Reached when the attack type is physical but the matching element value is zero or less.
        return false;
    }

    /// <summary>
    /// リーダースキル対象判定
    /// </summary>
    public static bool IsLeaderSkillTarget( m_unit_ability abilityData, Define.eLeaderSkillOut ls ) {
        // The eight values are gathered in Attr1–Attr8 order and copied by position into attr, so
        // slot i is what the element check reads when an element's enum value equals i.
        int[] attr = {
            abilityData.Attr1,
            abilityData.Attr2,
            abilityData.Attr3,
            abilityData.Attr4,
            abilityData.Attr5,
            abilityData.Attr6,
            abilityData.Attr7,
            abilityData.Attr8
        };
        // Only masterId, attackType and attr are filled in, and the decision path reads just
        // attackType and attr.
        GameResData.CommandAbilityData commandAbilityData = new GameResData.CommandAbilityData();
        commandAbilityData.masterId = abilityData.Id;
        // The raw int is cast straight to the enum with no range check, so any value other than
        // physical fails every element case.
        commandAbilityData.attackType = (Define.eAbilityAttackType)abilityData.AttackType;
        for( int i = 0 ; i < 8 ; i++ ) {
            commandAbilityData.attr[i] = attr[i];
        }

        return IsLeaderSkillTarget( commandAbilityData, ls );
    }

    /// <summary>
    /// スキル属性UP判定
    /// </summary>
    public static bool IsElementUp( GameResData.CommandAbilityData abilityData, Define.eCharaAttr element ) {
        if( null == abilityData )
            return false;

        // The element's enum value is used directly as the array index, so it must fall inside
        // attr's bounds.
        if( abilityData.attr[(int)element] > 0 )
            return true;

        return false;
    }

    /// <summary>
    /// スキル属性UP判定
    /// </summary>
    public static bool IsElementUp( m_unit_ability abilityData, Define.eCharaAttr element) {
        if( null == abilityData )
            return false;

        // Starting at 0 means an element outside the eight mapped cases reads as no boost.
        int attr = 0;
        switch( element ) {
        case Define.eCharaAttr.fire:
            attr = abilityData.Attr1;
            break;
        case Define.eCharaAttr.ice:
            attr = abilityData.Attr2;
            break;
        case Define.eCharaAttr.thunder:
            attr = abilityData.Attr3;
            break;
        case Define.eCharaAttr.wind:
            attr = abilityData.Attr4;
            break;
        case Define.eCharaAttr.earth:
            attr = abilityData.Attr5;
            break;
        case Define.eCharaAttr.saint:
            attr = abilityData.Attr6;
            break;
        case Define.eCharaAttr.water:
            attr = abilityData.Attr7;
            break;
        case Define.eCharaAttr.dark:
            attr = abilityData.Attr8;
            break;
        }
        // Only a positive value counts; a value of zero or below means no boost.
        if( attr > 0 )
            return true;

        return false;
    }

    /// <summary>
    /// スキル属性UP判定
    /// </summary>
    public static bool IsElementUp( m_unit_weapon weaponData, Define.eCharaAttr element ) {
        if( null == weaponData )
            return false;

        // This uses the same field mapping as the skill overload, with fire on Attr1 through dark
        // on Attr8, and an unmapped element stays 0.
        int attr = 0;
        switch( element ) {
        case Define.eCharaAttr.fire:
            attr = weaponData.Attr1;
            break;
        case Define.eCharaAttr.ice:
            attr = weaponData.Attr2;
            break;
        case Define.eCharaAttr.thunder:
            attr = weaponData.Attr3;
            break;
        case Define.eCharaAttr.wind:
            attr = weaponData.Attr4;
            break;
        case Define.eCharaAttr.earth:
            attr = weaponData.Attr5;
            break;
        case Define.eCharaAttr.saint:
            attr = weaponData.Attr6;
            break;
        case Define.eCharaAttr.water:
            attr = weaponData.Attr7;
            break;
        case Define.eCharaAttr.dark:
            attr = weaponData.Attr8;
            break;
        }
        if( attr > 0 )
            return true;

        return false;
    }

}
