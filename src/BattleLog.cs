/*
 * Collects the endless-mode battle setup into comma-separated text records and returns them as one
 * AES-encrypted JSON string. setEndlessBattleData reads the break-gauge and memento master rows.
 * It then walks the four slots of the current endless party plus a fifth guest slot, producing
 * user, master and game-result records per character, a record per equipped item, and master rows
 * for weapons, abilities and the job skill. The supplied turn data is flattened the same way, with
 * inner lists joined by underscores. Each non-empty collection goes under its own key in a
 * dictionary that JsonWriter serializes before encryption.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// The instance fields and nested types describe one logged state and its actions; the static
/// encoder below never reads them and works only from master data, menu state and its argument.
/// </summary>
public class BattleLog : MonoBehaviour {

    /// <summary>
    /// Action categories for a log entry; Non is the default (zero) value.
    /// </summary>
    public enum eActionType
    {

        Non,

        Attack,

        Ability,

        JobSkill,

        PremiumSkill,

        MementEffect,

        Other,

    };

    /// <summary>
    /// Target of an action, a single unit or all units on either side; non is the default value.
    /// </summary>
    public enum eActionTarget
    {

        non,

        Player,

        PlayerAll,

        Enemy,

        EnemyAll,

        Other,

    }

    /// <summary>
    /// Effect categories, including combined ones such as BuffDamage or DebuffRecovery; non is the
    /// default value.
    /// </summary>
    public enum eActionEffectType
    {

        non,

        Damage,

        Recovery,

        DamageRecovery,

        Buff,

        Debuff,

        BuffDamage,

        DebuffDamage,

        BuffRecovery,

        DebuffRecovery,

        Other,

    };

    /// <summary>
    /// One action stored as plain int fields, with argList carrying any extra integer arguments.
    /// </summary>
    public class ActionData
    {

        public int is_enemy;

        public int act_ch_id;

        public int act_type_id;

        public int act_unique_id;

        public List<int> argList;

        /// <summary>
        /// Creates argList up front so callers can Add to it without a null check.
        /// </summary>
        public ActionData()
        {

            argList = new List<int>();

        }

    }

    public int turn;

    public int memento;

    public int hp;

    public float breakRate;

    public int   rem_break_time;

    public int   mondai;

    public int   block_num;

    public List<int> remAbilityCostList;

    public List<int> premiumSkillChargeList;

    public List<int> enemyHpList;

    public List<ActionData> actionList;

    /// <summary>
    /// Allocates every list field empty so code can append at once; the scalar fields stay at their
    /// zero defaults.
    /// </summary>
    public BattleLog()
    {

        remAbilityCostList = new List<int>();

        premiumSkillChargeList = new List<int>();

        enemyHpList = new List<int>();

        actionList = new List<ActionData>();

    }

    /// <summary>
    /// turnDatList may be null, in which case no turn_data key is written. The method reads
    /// MasterData, MenuCommon.UserUnit_Endless, Menu_GuestSelectScript and GameResData, so those
    /// must be loaded before it is called.
    /// </summary>
    public static string setEndlessBattleData( List<JalvodexUtility.BattleTurnData> turnDatList )
    {

        // A key is added only when its collection ended up non-empty, so a receiver must treat
        // every key except break and mement as optional.
        Dictionary<string, object> sendData = new Dictionary<string, object>();

        // ブレイク情報
        string dat = string.Empty;

        // Eight break-gauge fields, each followed by a comma, so the string ends in a comma and
        // splitting it on commas yields nine parts, the last one empty.
        m_battle_break_gauge breakDat = MasterData.BattleBreakGaugeData;

        dat += breakDat.Id          .ToString() + ",";
        dat += breakDat.BreakTime   .ToString() + ",";
        dat += breakDat.DownSpeed   .ToString() + ",";
        dat += breakDat.HealBonus   .ToString() + ",";
        dat += breakDat.MagicBonus  .ToString() + ",";
        dat += breakDat.StartRate   .ToString() + ",";
        dat += breakDat.SummonBonus .ToString() + ",";
        dat += breakDat.SummonInt   .ToString() + ",";

        // 断片情報
        ArrayList mementDataStrList = new ArrayList();

        // Memento master rows are looked up by keys 1 to 4 (n + 1), so BattleMementoData must
        // contain those keys and mement always holds four strings of seven comma-terminated
        // fields.
        for ( int n = 0; n < 4; n++ )
        {

            string mementDat = string.Empty;

            m_battle_memento mementData = MasterData.BattleMementoData[n + 1];

            mementDat += mementData.Id              .ToString() + ",";
            mementDat += mementData.AtkBonus        .ToString() + ",";
            mementDat += mementData.BreakNumUp      .ToString() + ",";
            mementDat += mementData.GaugeDownRate   .ToString() + ",";
            mementDat += mementData.GaugeDownWaitFrame.ToString() + ",";
            mementDat += mementData.GaugeUp         .ToString() + ",";
            mementDat += mementData.MgcBonus        .ToString() + ",";

            mementDataStrList.Add( mementDat );

        }


        // プレイヤー情報
        u_user_party         partyDat = MenuCommon.UserUnit_Endless.getCurrentParty();

        // One list per record type, filled in slot order by the party loop and only for slots that
        // actually hold a character.
        ArrayList           u_charaDatStrList = new ArrayList();
        ArrayList           m_charaDatStrList = new ArrayList();
        ArrayList           u_itemDatStrList  = new ArrayList();
        ArrayList           m_weaponDatStrList= new ArrayList();
        ArrayList           m_abilityDatStrList= new ArrayList();
        ArrayList           m_skillDatStrList = new ArrayList();
        ArrayList           m_resDatStrList   = new ArrayList();

        // Slots 0 to 3 come from the current endless party through PossData, and slot 4 is the
        // guest. A slot whose id is not in PossData, or a missing guest, is skipped entirely, so
        // list positions do not match slot numbers: with slot 1 empty, index 1 of u_charaDat
        // describes slot 2.
        for ( int i = 0; i < 5; i++ )
        {

            u_character u_charaDat = null;

            if ( i != 4 )
            {

                if ( MenuCommon.UserUnit_Endless.PossData.ContainsKey( partyDat.chara[i] ) )
                {

                    u_charaDat = MenuCommon.UserUnit_Endless.PossData[ partyDat.chara[i] ];

                }

            }
            else
            {

                if ( Menu_GuestSelectScript.GuestCharacterData != null )
                {

                    u_charaDat = Menu_GuestSelectScript.GuestCharacterData;

                }

            }

            // Skipping before any record is written keeps the u_charaDat, m_charaDat and
            // game_res_data lists the same length and in step with each other.
            if ( u_charaDat == null )
            {

                continue;

            }

            // キャラクター情報
            { string charaDat = string.Empty;

                // Twenty comma-terminated user-character fields; the order is the wire format, so
                // adding or reordering fields changes what the receiver parses.
                charaDat += u_charaDat.Id           + ",";
                charaDat += u_charaDat.Agi          .ToString() + ",";
                charaDat += u_charaDat.Cid          .ToString() + ",";
                charaDat += u_charaDat.Exp          .ToString() + ",";
                charaDat += u_charaDat.Hp           .ToString() + ",";
                charaDat += u_charaDat.Int          .ToString() + ",";
                charaDat += u_charaDat.Luk          .ToString() + ",";
                charaDat += u_charaDat.Lv           .ToString() + ",";
                charaDat += u_charaDat.Rare         .ToString() + ",";
                charaDat += u_charaDat.SkillID      .ToString() + ",";
                charaDat += u_charaDat.Str          .ToString() + ",";
                charaDat += u_charaDat.Def          .ToString() + ",";
                charaDat += u_charaDat.Mdef         .ToString() + ",";
                charaDat += u_charaDat.PlusHp       .ToString() + ",";
                charaDat += u_charaDat.PlusStr      .ToString() + ",";
                charaDat += u_charaDat.PlusInt      .ToString() + ",";
                charaDat += u_charaDat.PlusLuk      .ToString() + ",";
                charaDat += u_charaDat.PlusAgi      .ToString() + ",";
                charaDat += u_charaDat.OverFusionNum.ToString() + ",";
                charaDat += u_charaDat.WeaponType   .ToString() + ",";

                u_charaDatStrList.Add( charaDat );
            }

            // Master row for this character; its SkillID serves as the fallback for the job skill
            // lookup further down.
            m_unit_character m_charaDat = u_charaDat.getUnitData();

            {
                // 元キャラクター情報

                string charaDat = string.Empty;

                charaDat += m_charaDat.Id             .ToString() + ",";
                charaDat += m_charaDat.IntAttackMul   .ToString() + ",";
                charaDat += m_charaDat.IntMul         .ToString() + ",";
                charaDat += m_charaDat.IntRecoveryMul .ToString() + ",";
                charaDat += m_charaDat.IntSummonMul   .ToString() + ",";
                charaDat += m_charaDat.MergeLv        .ToString() + ",";

                // StrEquip is joined with underscores inside a single comma field, so [3, 5]
                // becomes "3_5".
                string help = string.Empty;

                foreach ( int strEquip in m_charaDat.StrEquip )
                {

                    help += strEquip.ToString() + "_";

                }

                // Drops the trailing underscore. This needs StrEquip to hold at least one element,
                // because Remove(Length - 1) on an empty string throws
                // ArgumentOutOfRangeException.
                help = help.Remove( help.Length - 1 );

                charaDat += help + ",";

                help = string.Empty;

                foreach ( int strWeapon in m_charaDat.StrWeapon )
                {

                    help += strWeapon.ToString() + "_";

                }

                // Same join and trim for StrWeapon, with the same need for at least one element.
                help = help.Remove( help.Length - 1 );

                charaDat += help + ",";

                // This record ends without a trailing comma, unlike every other record type built
                // here.
                charaDat += m_charaDat.StrMul         .ToString();

                m_charaDatStrList.Add( charaDat );

            }

            {
                // ゲーム情報

                GameResData.CharaStatus gameDat = GameResData.player[i];

                // GameResData.player is indexed by slot i (0 to 4, guest at 4), not by the
                // record's position in the output lists.
                string charaDat = string.Empty;

                charaDat += gameDat.id                .ToString() + ",";
                charaDat += gameDat.jobId             .ToString() + ",";
                charaDat += gameDat.lv                .ToString() + ",";
                charaDat += gameDat.hp                .ToString() + ",";
                charaDat += gameDat.strength          .ToString() + ",";
                charaDat += gameDat.intelligence      .ToString() + ",";
                charaDat += gameDat.agility           .ToString() + ",";
                charaDat += gameDat.luck              .ToString() + ",";
                charaDat += gameDat.strMul            .ToString() + ",";
                charaDat += gameDat.intMul            .ToString() + ",";
                charaDat += gameDat.intAttackMul      .ToString() + ",";
                charaDat += gameDat.intRecoveryMul    .ToString() + ",";
                charaDat += gameDat.intSummonMul      .ToString() + ",";
                // atkAttribute entries 0 to 5 are written here and entries 6 and 7 come after the
                // skill parameters, so the array needs at least eight elements and field order is
                // not index order.
                charaDat += gameDat.atkAttribute[ 0 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 1 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 2 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 3 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 4 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 5 ] .ToString() + ",";
                charaDat += gameDat.flyBonus          .ToString() + ",";
                charaDat += gameDat.skillData.id      .ToString() + ",";
                charaDat += gameDat.skillData.listId  .ToString() + ",";
                charaDat += gameDat.skillData.param0  .ToString() + ",";
                charaDat += gameDat.skillData.param1  .ToString() + ",";
                charaDat += gameDat.skillData.param2  .ToString() + ",";
                charaDat += gameDat.skillData.param3  .ToString() + ",";
                charaDat += gameDat.skillData.param4  .ToString() + ",";
                charaDat += gameDat.skillData.param5  .ToString() + ",";
                charaDat += gameDat.skillData.param6  .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 6 ] .ToString() + ",";
                charaDat += gameDat.atkAttribute[ 7 ] .ToString() + ",";
                charaDat += gameDat.def               .ToString() + ",";
                charaDat += gameDat.mdef              .ToString() + ",";

                m_resDatStrList.Add( charaDat );
            }

            // Five equipment slots per character, j = 0 to 4; a slot with no item writes nothing.
            for ( int j = 0; j < 5; j++ )
            {

                u_item u_itemDat = null;

                if ( i != 4 )
                {

                    // User characters look items up by character Id and slot index.
                    u_itemDat = MenuCommon.UserItem_Endless.getItemData( u_charaDat.Id, j );

                }
                else
                {

                    // For the guest, the first GuestItem whose EquipSlot equals j is used, and any
                    // later item in the same slot is ignored.
                    foreach( u_item item in Menu_GuestSelectScript.GuestItem )
                    {

                        if ( item.EquipSlot == j )
                        {

                            u_itemDat = item;
                            break;

                        }

                    }

                }

                if ( u_itemDat != null )
                {

                    // アイテム情報

                    string itemDat = string.Empty;

                    // Id and OwnerId are concatenated without ToString, which produces the same
                    // text as the other fields.
                    itemDat += u_itemDat.Id               + ",";
                    itemDat += u_itemDat.Agi              .ToString() + ",";
                    itemDat += u_itemDat.Attr1            .ToString() + ",";
                    itemDat += u_itemDat.Attr2            .ToString() + ",";
                    itemDat += u_itemDat.Attr3            .ToString() + ",";
                    itemDat += u_itemDat.Attr4            .ToString() + ",";
                    itemDat += u_itemDat.Attr5            .ToString() + ",";
                    itemDat += u_itemDat.Attr6            .ToString() + ",";
                    itemDat += u_itemDat.AttrFly          .ToString() + ",";
                    itemDat += u_itemDat.EquipSlot        .ToString() + ",";
                    itemDat += u_itemDat.Hp               .ToString() + ",";
                    itemDat += u_itemDat.Iid              .ToString() + ",";
                    itemDat += u_itemDat.Int              .ToString() + ",";
                    itemDat += u_itemDat.Kind             .ToString() + ",";
                    itemDat += u_itemDat.Luk              .ToString() + ",";
                    itemDat += u_itemDat.Lv               .ToString() + ",";
                    itemDat += u_itemDat.OwnerId          + ",";
                    itemDat += u_itemDat.Str              .ToString() + ",";
                    itemDat += u_itemDat.Def              .ToString() + ",";
                    itemDat += u_itemDat.Mdef             .ToString() + ",";
                    itemDat += u_itemDat.ElementAttachLv1 .ToString() + ",";
                    itemDat += u_itemDat.ElementAttachLv2 .ToString() + ",";
                    itemDat += u_itemDat.ElementAttachLv3 .ToString() + ",";

                    // Every found item is recorded here regardless of kind; only the Weapon and
                    // Ability kinds also add a master row.
                    u_itemDatStrList.Add( itemDat );

                    // Other kinds pass through the switch without a master record, so m_weaponDat
                    // and m_abilityDat can be shorter than u_itemDat and have to be matched to
                    // items through the Iid in each item record.
                    switch ( (MasterData.SlotItemKind)u_itemDat.Kind )
                    {

                        case MasterData.SlotItemKind.Weapon:

                            // Indexes UnitWeaponData by the item's Iid, so that key must exist in
                            // the table.
                            m_unit_weapon weaponDat = MasterData.UnitWeaponData[ u_itemDat.Iid ];

                            string weaponStr = string.Empty;

                            weaponStr += weaponDat.Id             .ToString() + ",";
                            weaponStr += weaponDat.Attr1          .ToString() + ",";
                            weaponStr += weaponDat.Attr2          .ToString() + ",";
                            weaponStr += weaponDat.Attr3          .ToString() + ",";
                            weaponStr += weaponDat.Attr4          .ToString() + ",";
                            weaponStr += weaponDat.Attr5          .ToString() + ",";
                            weaponStr += weaponDat.Attr6          .ToString() + ",";
                            weaponStr += weaponDat.AttrFly        .ToString() + ",";
                            weaponStr += weaponDat.Kind           .ToString() + ",";
                            weaponStr += weaponDat.Limits         .ToString() + ",";
                            weaponStr += weaponDat.Attr7          .ToString() + ",";
                            weaponStr += weaponDat.Attr8          .ToString() + ",";

                            m_weaponDatStrList.Add( weaponStr );
                            break;

                        case MasterData.SlotItemKind.Ability:

                            // Ability master row, also keyed by Iid, written as thirty-five
                            // comma-terminated fields.
                            m_unit_ability abilityDat = MasterData.UnitAbilityData[ u_itemDat.Iid ];

                            string abilityStr = string.Empty;

                            abilityStr += abilityDat.Id            .ToString() + ",";
                            abilityStr += abilityDat.AttackType    .ToString() + ",";
                            abilityStr += abilityDat.Attr1         .ToString() + ",";
                            abilityStr += abilityDat.Attr2         .ToString() + ",";
                            abilityStr += abilityDat.Attr3         .ToString() + ",";
                            abilityStr += abilityDat.Attr4         .ToString() + ",";
                            abilityStr += abilityDat.Attr5         .ToString() + ",";
                            abilityStr += abilityDat.Attr6         .ToString() + ",";
                            abilityStr += abilityDat.AttrFly       .ToString() + ",";
                            abilityStr += abilityDat.EffectKind    .ToString() + ",";
                            abilityStr += abilityDat.EffectParam0  .ToString() + ",";
                            abilityStr += abilityDat.EffectParam1  .ToString() + ",";
                            abilityStr += abilityDat.EffectParam2  .ToString() + ",";
                            abilityStr += abilityDat.EffectParam3  .ToString() + ",";
                            abilityStr += abilityDat.EffectRate    .ToString() + ",";
                            abilityStr += abilityDat.InvocCount    .ToString() + ",";
                            abilityStr += abilityDat.Kind          .ToString() + ",";
                            abilityStr += abilityDat.ShortPerLevel .ToString() + ",";
                            abilityStr += abilityDat.SorceryType   .ToString() + ",";
                            abilityStr += abilityDat.Hp            .ToString() + ",";
                            abilityStr += abilityDat.HpRate        .ToString() + ",";
                            abilityStr += abilityDat.Str           .ToString() + ",";
                            abilityStr += abilityDat.StrRate       .ToString() + ",";
                            abilityStr += abilityDat.Agi           .ToString() + ",";
                            abilityStr += abilityDat.AgiRate       .ToString() + ",";
                            abilityStr += abilityDat.Int           .ToString() + ",";
                            abilityStr += abilityDat.IntRate       .ToString() + ",";
                            abilityStr += abilityDat.Luk           .ToString() + ",";
                            abilityStr += abilityDat.LukRate       .ToString() + ",";
                            abilityStr += abilityDat.Attr7         .ToString() + ",";
                            abilityStr += abilityDat.Attr8         .ToString() + ",";
                            abilityStr += abilityDat.Def           .ToString() + ",";
                            abilityStr += abilityDat.DefRate       .ToString() + ",";
                            abilityStr += abilityDat.Mdef          .ToString() + ",";
                            abilityStr += abilityDat.MdefRate      .ToString() + ",";

                            m_abilityDatStrList.Add( abilityStr );
                            break;

                    }

                }

            }

            // The user character's SkillID is tried first, then the master character's. If neither
            // is a key, no skill record is written, so m_skillDat can have fewer entries than
            // there are characters.
            m_unit_job_skill skillDat = null;

            if ( MasterData.UnitJobSkillData.ContainsKey( u_charaDat.SkillID ) )
            {

                skillDat = MasterData.UnitJobSkillData[ u_charaDat.SkillID ];

            }
            else if ( MasterData.UnitJobSkillData.ContainsKey( m_charaDat.SkillID ) )
            {

                skillDat = MasterData.UnitJobSkillData[ m_charaDat.SkillID ];

            }

            if ( skillDat != null )
            {

                // ジョブスキル情報

                string skillStr = string.Empty;

                skillStr += skillDat.Id                .ToString() + ",";
                skillStr += skillDat.Param0            .ToString() + ",";
                skillStr += skillDat.Param1            .ToString() + ",";
                skillStr += skillDat.Param2            .ToString() + ",";
                skillStr += skillDat.Param3            .ToString() + ",";
                skillStr += skillDat.Param4            .ToString() + ",";
                skillStr += skillDat.Param5            .ToString() + ",";
                skillStr += skillDat.Param6            .ToString() + ",";
                skillStr += skillDat.SkillKind         .ToString() + ",";

                m_skillDatStrList.Add( skillStr );

            }

        }

        ArrayList turnDatStrList = new ArrayList();

        // A null turnDatList leaves this list empty, so turn_data is left out of the result.
        if ( turnDatList != null )
        {

            foreach ( JalvodexUtility.BattleTurnData turnDat in turnDatList )
            {

                string turnStr = string.Empty;

                // One record per turn in list order: scalar fields are comma-terminated, and each
                // list field is underscore-joined inside one comma field.
                turnStr += turnDat.physical_damage      .ToString() + ",";
                turnStr += turnDat.magical_damage       .ToString() + ",";
                turnStr += turnDat.skill_damage         .ToString() + ",";
                turnStr += turnDat.break_point          .ToString() + ",";
                turnStr += turnDat.critical_num         .ToString() + ",";

                string help = string.Empty;

                // Joined like StrEquip, so [10, 12] becomes "10_12". The trim after each such loop
                // needs the list to be non-empty, and the same holds for the skill, debuff,
                // characteristic skill, gauge and monster HP lists below.
                foreach ( int magicID in turnDat.magic_id_list )
                {

                    help += magicID.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                help = string.Empty;

                foreach ( int skillID in turnDat.skill_id_list )
                {

                    help += skillID.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                // These scalars follow the two joined id lists, so a receiver must read fields by
                // position rather than by name.
                turnStr += turnDat.rem_break_time       .ToString() + ",";
                turnStr += turnDat.mement               .ToString() + ",";
                turnStr += turnDat.block_num            .ToString() + ",";
                turnStr += turnDat.retry_num            .ToString() + ",";
                turnStr += turnDat.elapsed_time         .ToString() + ",";
                turnStr += turnDat.difficulty           .ToString() + ",";
                turnStr += turnDat.leader_skill         .ToString() + ",";

                help = string.Empty;

                foreach ( int debuffID in turnDat.debuff_id_list )
                {

                    help += debuffID.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                turnStr += turnDat.debuff_damage        .ToString() + ",";

                help = string.Empty;

                foreach ( int characteristicSkillID in turnDat.characteristic_skill_id_list )
                {

                    help += characteristicSkillID.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                help = string.Empty;

                foreach ( int characteristicSkillGauge in turnDat.characteristic_skill_gauge )
                {

                    help += characteristicSkillGauge.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                turnStr += turnDat.characteristic_skill_damage.ToString() + ",";
                turnStr += turnDat.party_hp             .ToString() + ",";

                help = string.Empty;

                // Monster HP values close the turn record as the last underscore-joined field,
                // followed by a trailing comma.
                foreach ( int monsterHp in turnDat.monster_hp_list )
                {

                    help += monsterHp.ToString() + "_";

                }

                help = help.Remove( help.Length - 1 );

                turnStr += help + ",";

                turnDatStrList.Add( turnStr );

            }

        }

        // dat always holds the eight break fields at this point, so break is always sent.
        if ( dat.Length > 0 )
        {

            sendData.Add( "break", dat );

        }

        if ( mementDataStrList.Count > 0 )
        {

            sendData.Add( "mement", mementDataStrList );

        }

        // The character, item and skill lists are empty only when every slot was skipped; in that
        // case their keys are omitted.
        if ( u_charaDatStrList.Count > 0 )
        {

            sendData.Add( "u_charaDat", u_charaDatStrList );

        }

        if ( m_charaDatStrList.Count > 0 )
        {

            sendData.Add( "m_charaDat", m_charaDatStrList );

        }

        if ( u_itemDatStrList.Count > 0 )
        {

            sendData.Add( "u_itemDat", u_itemDatStrList );

        }

        if ( m_weaponDatStrList.Count > 0 )
        {

            sendData.Add( "m_weaponDat", m_weaponDatStrList );

        }

        if ( m_abilityDatStrList.Count > 0 )
        {

            sendData.Add( "m_abilityDat", m_abilityDatStrList );

        }

        if ( m_skillDatStrList.Count > 0 )
        {

            sendData.Add( "m_skillDat", m_skillDatStrList );

        }

        if ( turnDatStrList.Count > 0 )
        {

            sendData.Add( "turn_data", turnDatStrList );

        }

        if ( m_resDatStrList.Count > 0 )
        {

            sendData.Add( "game_res_data", m_resDatStrList );

        }

        string json = string.Empty;

        // Because break is always present, sendData is never empty here and json is always a
        // serialized object.
        if ( sendData.Count > 0 )
        {

            json = JsonWriter.Serialize( sendData );

        }

        Utility.Log( "battle_data" + json );  // エンドレス用テスト

        System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();

        // The AES key text comes from decoding Utility.getByte(1) as UTF-8. The receiver must
        // decrypt with the same key before it can parse the JSON.
        string crypt_str = AESCrypt.EncryptString( json, utf8.GetString( Utility.getByte( 1 ) ) );

        Utility.Log( "crypt_battle_data" + crypt_str );  // エンドレス用テスト

        return crypt_str;

    }

}
