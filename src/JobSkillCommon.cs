/*
 * Builds a bonus description for a party member's weapon from an m_unit_instrument record. For
 * Define.eWeaponType.rod it scans MasterData.UnitInstrumentData for a record with the weapon's
 * combined ID and the member's skill level, taking any level when isPremium is true; other types
 * use an ID from rarity plus a type offset. Stats are walked in eSing order, and each positive
 * value groups every not-yet-shown stat with the same value under one "+N％" entry, scaled by the
 * premium rate. Defense stats follow with no percent sign, and a fixed suffix ends the text.
 */
using UnityEngine;

/// <summary>.
/// ジョブスキル共通処理.
/// </summary>
public class JobSkillCommon : MonoBehaviour 
{
	/// <summary>.
	/// 能力アップ項目列挙.
	/// </summary>
	public enum eSing
	{
		str,		// 力.
		intr,		// 知性.
		agi,		// 素早さ.
		luk,		// 運.
		def,		// 物理防御.
		mdef,		// 魔法防御.
		rec,		// 回復.
		fire,		// 炎.
		ice,		// 氷.
		earth,		// 地.
		thunder,	// 雷.
		wind,		// 風.
		saint,		// 聖.
		water,		// 水.
		dark,		// 闇.
		max,
	}

	/// <summary>.
	/// 歌システムの説明文を入手する.
	/// </summary>
	public string GetSingMsg(int id, bool isPremium = false)
	{
        // 武器の武器種でテーブル取得
        int weaponType = GameResData.player[id].weaponType;
        int weaponId = GameResData.player[id].weaponId;
        // Example: type 3, id 25 gives 3025, the key compared against Wid and used to index
        // UnitWeaponData.
        int weaponServerId = weaponType*1000+weaponId;
        m_unit_instrument  instrumentWeaponData = null;
        
        // 精霊杖の場合は
        if( weaponType == (int)Define.eWeaponType.rod )
        {
            int count = 0;
            // Walks integer keys upward from 0 and skips gaps; count grows only on present,
            // non-matching keys, so the scan ends once that many records have been checked.
            for ( int loop = 0 ; count < MasterData.UnitInstrumentData.Count; loop++ )
            {
                if ( !MasterData.UnitInstrumentData.ContainsKey(loop) )
                {
                    continue;
                }
                
                m_unit_instrument instrumentMasterDataWork = MasterData.UnitInstrumentData[ loop ];
                
                if ( instrumentMasterDataWork.Wid == weaponServerId ){
                    // With isPremium, the first record with a matching Wid wins regardless of
                    // level.
                    if ( GameResData.player[id].skillData.lv == instrumentMasterDataWork.Lv ||
                        isPremium == true ){
                        instrumentWeaponData = instrumentMasterDataWork;
                        break;
                    }
                }
                count++;
            }
            
            if ( instrumentWeaponData == null )
            {
                // Returns an empty string when no record matches.
                return string.Empty;
            }
            
        }else{          
            
            m_unit_weapon weaponData = MasterData.UnitWeaponData[weaponServerId];
            // Rarity becomes the base of the instrument ID: cane, rod and wave add 1010 and other
            // types add 1000, so rarity 4 on a cane gives 1014. A positive ExRare replaces this
            // with a fixed ID.
            int masterDateId = weaponData.Rare;
            
            switch ((Define.eWeaponType)weaponType) 
            {
                        
            case Define.eWeaponType.cane:
            case Define.eWeaponType.rod:
            case Define.eWeaponType.wave:
                {
                    masterDateId = masterDateId + 1010;
                    // レア6の封印武器の場合はメタで転職した時に得られる精霊杖（但しLvにより能力違う）を入手したため
                    if ( weaponData.ExRare > 0 )
                    {
                        masterDateId = 1060;
                    }
                    
                    instrumentWeaponData = MasterData.UnitInstrumentData[masterDateId];
                    break;
                }
            default:
                {
                    masterDateId = masterDateId + 1000;
                    // レア6の封印武器の場合はメタで転職した時に得られる精霊杖（但しLvにより能力違う）を入手したため
                    if ( weaponData.ExRare > 0 )
                    {
                        masterDateId = 1050;
                    }
                    
                    instrumentWeaponData = MasterData.UnitInstrumentData[masterDateId];
                    break;
                }
            }
        }

        // 以下の順番で説明文を作成する
        // 力・知性・素早さ・運・物防・魔防・回復・ｘｘ耐性 +

        string msg = string.Empty;
        int dispNum = 10;
        
        float premRate = 1.0f;
        if (isPremium)
        {
            // Example: param0 of 30 gives 1.3; a negative param0 is raised back to 1.0.
            premRate = 1.0f + GameResData.player[id].premiumData.param0/100.0f;
            if (premRate < 1.0f)
            {
                premRate = 1.0f;
            }
        }
        
        // disp marks stats already written, so a stat grouped under an earlier value is not listed
        // again.
        bool[] disp = new bool[(int)eSing.max];
        for (int loop = 0; loop < (int)eSing.max; ++loop)
        {
            disp[loop] = false;
        }
        
        // Records whether any group has been written, so the next group is preceded by a space;
        // str is first and never needs one.
        bool spaceInsert = false;
        for (int loop = 0; loop < (int)eSing.max; ++loop)
        {
            bool spaceInsert2 = false;
            
            dispNum = 0;
            // def and mdef fall to the default case and are handled in the defense loop below.
            switch ((eSing)loop)
            {
            case eSing.str:
                if ( instrumentWeaponData.Str <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Str;
                spaceInsert = true;
                break;
            case eSing.intr:
                if (instrumentWeaponData.Intr <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Intr;
                if (spaceInsert)
                {
                    msg += " ";
                }
                spaceInsert = true;
                break;
            case eSing.agi:
                if (instrumentWeaponData.Agi <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Agi;
                if (spaceInsert)
                {
                    msg += " ";
                }
                spaceInsert = true;
                break;
            case eSing.luk:
                if (instrumentWeaponData.Luk <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Luk;
                if (spaceInsert)
                {
                    msg += " ";
                }
                spaceInsert = true;
                break;
            case eSing.rec:
                if (instrumentWeaponData.Rec <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Rec;
                if (spaceInsert)
                {
                    msg += " ";
                }
                spaceInsert = true;
                break;
            case eSing.fire:
            case eSing.ice:
            case eSing.earth:
            case eSing.thunder:
            case eSing.wind:
            case eSing.saint:
            case eSing.water:
            case eSing.dark:
                int eleIndex = loop - (int)eSing.fire;
                if (instrumentWeaponData.Element[eleIndex] <= 0 || disp[loop])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Element[eleIndex];
                if (spaceInsert)
                {
                    msg += " ";
                }
                spaceInsert = true;
                break;
            default:
                continue;
            }
            
            // Groups every stat sharing this value. Example: Str 10, Agi 10, Intr 5 writes the Str
            // and Agi labels joined by a dot plus "+10％" on the str pass, and marks both; the intr
            // pass then writes "+5％".
            if ( instrumentWeaponData.Str == dispNum && !disp[0])
            {
                msg += "力";
                spaceInsert2 = true;
                dispNum = instrumentWeaponData.Str;
                disp[0] = true;
            }
            if ( instrumentWeaponData.Intr == dispNum && !disp[1])
            {
                if (spaceInsert2)
                {
                    msg += "･";
                }
                msg += "知性";
                spaceInsert2 = true;
                dispNum = instrumentWeaponData.Intr;
                disp[1] = true;
            }
            if ( instrumentWeaponData.Agi == dispNum && !disp[2])
            {
                if (spaceInsert2)
                {
                    msg += "･";
                }
                msg += "素早さ";
                spaceInsert2 = true;
                dispNum = instrumentWeaponData.Agi;
                disp[2] = true;
            }
            if ( instrumentWeaponData.Luk == dispNum && !disp[3])
            {
                if (spaceInsert2)
                {
                    msg += "･";
                }
                msg += "幸運";
                dispNum = instrumentWeaponData.Luk;
                disp[3] = true;
            }
            
            if ( instrumentWeaponData.Rec == dispNum && !disp[6])
            {
                if (spaceInsert2)
                {
                    msg += "･";
                }
                msg += "回復";
                dispNum = instrumentWeaponData.Rec;
                disp[6] = true;
            }
            
            // Checks all eight elements against the same value.
            for (int cntEle = 0; cntEle < (int)eSing.max - (int)eSing.fire; ++cntEle)
            {
                int eleNo = (int)eSing.fire + cntEle;
                string[] eleText = { "炎", "氷", "雷", "風", "土", "聖", "水", "闇" };
                
                if (instrumentWeaponData.Element[cntEle] == dispNum && !disp[eleNo])
                {
                    if (spaceInsert2)
                    {
                        msg += "･";
                    }
                    msg += eleText[cntEle];
                    dispNum = instrumentWeaponData.Element[cntEle];
                    disp[eleNo] = true;
                }
            }
            
            if (dispNum != 0)
            {
                // The premium rate is applied after grouping and truncated: 10 × 1.3 gives 13.
                dispNum = (int)(dispNum * premRate);
                msg = msg + "+" + dispNum.ToString() + "％";
            }
        }
        
        // Inserts one space before the first defense label when any earlier group was written,
        // then clears itself.
        bool spaceInsert3 = false;
        if (spaceInsert)
        {
            spaceInsert3 = true;
        }
        
        // Def on the first pass, Mdef on the second; when they are equal, the first pass writes
        // both and the second skips through disp.
        for (int cntDef = 0; cntDef < 2; cntDef++)
        {
            dispNum = 0;
            bool spaceInsert2 = false;
            if (cntDef == 0)
            {
                if (instrumentWeaponData.Def <= 0 || disp[4])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Def;
                spaceInsert = true;
            }
            else
            {
                if (instrumentWeaponData.Mdef <= 0 || disp[5])
                {
                    continue;
                }
                dispNum = instrumentWeaponData.Mdef;
                spaceInsert = true;
            }
            
            int index = (int)eSing.def;
            if (instrumentWeaponData.Def == dispNum && !disp[index])
            {
                if (spaceInsert3)
                {
                    msg += " ";
                    spaceInsert3 = false;
                }
                msg += "物防";
                spaceInsert2 = true;
                dispNum = instrumentWeaponData.Def;
                disp[index] = true;
            }
            
            index = (int)eSing.mdef;
            if (instrumentWeaponData.Mdef == dispNum && !disp[index])
            {
                if (spaceInsert3)
                {
                    msg += " ";
                    spaceInsert3 = false;
                }
                if (spaceInsert2)
                {
                    msg += "･";
                }
                msg += "魔防";
                spaceInsert2 = true;
                dispNum = instrumentWeaponData.Mdef;
                disp[index] = true;
            }
            
            if (dispNum != 0)
            {
                dispNum = (int)(dispNum * premRate);
                // Defense bonuses are written with no percent sign.
                msg = msg + "+" + dispNum.ToString();
            }
        }
        
        // The suffix is always appended, so a weapon with no positive stats yields only the
        // suffix.
        msg += "アップ！";
        return msg;
    }
}
